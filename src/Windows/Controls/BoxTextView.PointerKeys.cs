using System;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Native;
using Jalrivio.Windows.Text;
using Jalrivio.Windows.Views;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Core;

namespace Jalrivio.Windows.Controls;

internal sealed partial class BoxTextView : UserControl
{
    private static bool Down(VirtualKey k) =>
        InputKeyboardSource.GetKeyStateForCurrentThread(k).HasFlag(CoreVirtualKeyStates.Down);

    // ---------------------------------------------------------------- pointer ----

    private void OnPointerPressed(object sender, PointerRoutedEventArgs e)
    {
        if (!Interactive) return;
        var pp = e.GetCurrentPoint(_root);
        var rightClick = pp.Properties.IsRightButtonPressed;
        if (!pp.Properties.IsLeftButtonPressed && !rightClick) return;

        // Read before Focus() runs, so TryOpenAt learns whether the box already had focus before
        // this click.
        var wasFocused = _focused;
        Focus(FocusState.Pointer);
        try
        {
            // A composition in progress is finished where it is: the click moves the
            // caret, so the session needs the composed text in place first.
            if (_composing || _r?.View.Marked is not null)
            {
                _session.FinishComposition();
                _composing = false;
                _ime.Clear();
                try
                {
                    // Leaving and re-entering focus makes the text services start over instead of
                    // continuing the composition that was just finished. Failures are ignored so
                    // the click still proceeds.
                    _ctx?.NotifyFocusLeave();
                    _ctx?.NotifyFocusEnter();
                }
                catch
                {
                }
                Render();
            }

            var offset = HitOffset(pp.Position);
            var shift = Down(VirtualKey.Shift);
            // Double-click means the same physical spot — measured in DIPs from the
            // system's own slop metric (SM_CXDOUBLECLK), so it agrees with every other
            // widget the system owns.
            var now = (ulong)Environment.TickCount64;
            var dblMs = GetDoubleClickTime();
            // Worked example: if the metric reports 4 px at a scale of 1.5, the slop is max(2, 2)
            // / 1.5 ≈ 1.33 DIPs, and the test below allows about 3.33 DIPs. Scales under 1 never
            // widen it.
            var dblSlop = Math.Max(2, GetSystemMetrics(36) / 2.0)
                        / Math.Max(1.0, XamlRoot?.RasterizationScale ?? 1.0);
            var sameSpot = Math.Abs(pp.Position.X - _lastPressAt.X) <= dblSlop + 2
                        && Math.Abs(pp.Position.Y - _lastPressAt.Y) <= dblSlop + 2;
            // The count is capped at 3, so a fourth quick press still selects the line. A press
            // that is too late or too far away restarts at 1.
            _clicks = now - _lastPressMs <= dblMs && sameSpot ? Math.Min(3, _clicks + 1) : 1;
            _lastPressMs = now;
            _lastPressAt = pp.Position;
            var text = _r.View.Text;
            var sel = _r.View.Selection;
            // The drag granularity restarts as characters. Double and triple clicks below set 1
            // (word) or 2 (line), and OnPointerMoved reads it.
            _unit = 0;

            // Decorations are mouse-only: keyboard still acts on the text itself. A
            // right click opens menus and never operates on them.
            if (!rightClick)
            {
                var langDeco = CodeLanguageAt(pp.Position);
                if (langDeco is not null) { ShowCodeLanguageMenu(langDeco); e.Handled = true; return; }
            }
            if (!rightClick)
            {
                var copyDeco = CodeCopyAt(pp.Position);
                if (copyDeco is not null) { CopyCode(copyDeco); e.Handled = true; return; }
            }
            if (!rightClick)
            {
                var toggleLine = ToggleArrowAt(pp.Position);
                if (toggleLine >= 0) { FlipToggle(toggleLine); e.Handled = true; return; }
            }
            // Column resize is tried before block resize, so a spot that both accept starts a
            // column drag.
            if (!rightClick && BeginColResize(pp.Position, e)) { e.Handled = true; return; }
            if (!rightClick && BeginResize(pp.Position, e)) { e.Handled = true; return; }
            var mediaDeco = MediaAt(pp.Position);

            // A right click on a selected range (or an image) keeps the selection and
            // opens its menu; only a click outside it re-points the caret.
            if (rightClick)
            {
                var selLo = SelFrom(_r.View);
                var selHi = SelTo(_r.View);
                // With picks pending, a right click on a picked run commits the set
                // as the selection.
                var pickOn = PageView.Current?.PicksOnPage() == true;
                if (mediaDeco is { Line: >= 0 })
                    _session.SetViewSelection(_r.View.Lines[mediaDeco.Line].Offset, _r.View.Lines[mediaDeco.Line].Offset + 1);
                else if (pickOn && _session.PickHit((uint)offset) != PickHit.Outside)
                    _session.PickCommitSelection();
                else if (offset < selLo || offset > selHi)
                    _session.SetViewSelection((uint)offset, (uint)offset);
                Render();
                ShowContextMenu(pp.Position, mediaDeco is { Line: >= 0 } ? mediaDeco.Line : -1);
                e.Handled = true;
                return;
            }

            // Opening takes priority over every selection change below. When it handles the press,
            // picks are not cleared and no drag starts.
            if (TryOpenAt(pp.Position, offset, Down(VirtualKey.Control), wasFocused))
            { e.Handled = true; return; }
            // Alt is excluded so AltGr, which reports as Ctrl+Alt, never acts as a ctrl-click.
            var ctrlNow = Down(VirtualKey.Control) && !Down(VirtualKey.Menu) && !shift;
            // Only an unmodified press clears the picks. Ctrl, Shift and Alt presses keep them.
            if (!ctrlNow && !shift && !Down(VirtualKey.Menu))
            {
                _ctrlToggle = false;
                PageView.Current?.ClearAllPicks(false);
            }

            // An image line is a selectable object: a click selects it, a double click
            // opens it. A file card's save glyph, inside its right padding, saves a copy.
            var line = mediaDeco is { Line: >= 0 } ? _r.View.Lines[mediaDeco.Line]
                     : _r.View.Lines.Length == 0 ? null
                     : _r.View.Lines[Math.Max(0, RunMap.LineAt(_r.View.Lines, offset))];
            // The line is the hit media line if there is one. Otherwise it is the line holding the
            // offset, with a negative LineAt clamped to 0. It is null only when the view has no
            // lines.
            if (line is { IsText: false })
            {
                var openIt = _clicks >= 2 && mediaDeco is { Line: >= 0 };
                // The save zone runs from Right − 14 − RuleUnit to Right − 6. If RuleUnit were 16
                // and Right 300, that is x 270…294.
                var saveIt = mediaDeco is { Kind: DecoKind.FileCard, Line: >= 0 } at
                          && pp.Position.X >= at.Rect.Right - 10 - RuleUnit - 4 && pp.Position.X <= at.Rect.Right - 6;
                _session.SetViewSelection(line.Offset, line.Offset + 1);
                _anchor = (int)line.Offset;
                // Reset to 1 so the next quick press counts as a double click. After opening it is
                // set to 0, so a further press restarts at 1 and does not open again.
                _clicks = 1;
                if (openIt) { _clicks = 0; _ = OpenMediaAsync(mediaDeco!.Line); }
                else if (saveIt) _ = SaveMediaAsync(mediaDeco!.Line);
            }
            else if (ctrlNow && _clicks == 1)
            {
                CtrlPress(1, offset);
                _anchor = offset;
            }
            else if (_clicks == 2 && !shift)
            {
                if (ctrlNow) CtrlPress(2, offset);
                var span = InputMap.WordAt(text, offset);
                _session.SetViewSelection((uint)span.Start, (uint)span.End);
                // The original word is kept so a drag grows by whole words in either direction
                // without losing it.
                _unit = 1; _unitSpan = span; _anchor = span.Start;
            }
            else if (_clicks >= 3 && !shift && line is not null)
            {
                if (ctrlNow) CtrlPress(3, offset);
                var span = new Span((int)line.Offset, (int)(line.Offset + line.Len));
                _session.SetViewSelection((uint)span.Start, (uint)span.End);
                _unit = 2; _unitSpan = span; _anchor = span.Start;
            }
            else
            {
                // Shift with a double or triple click also lands here and extends from the
                // existing anchor by characters.
                _anchor = shift ? (int)sel.Anchor : offset;
                _session.SetViewSelection((uint)_anchor, (uint)offset);
            }
            // The next vertical key takes its column from the new caret.
            _stickyX = -1;
            _dragging = true;
            // Capture keeps moves and the release arriving when the pointer leaves the box.
            _root.CapturePointer(e.Pointer);
            e.Handled = true;
            Render();
        }
        catch (Exception ex)
        {
            // After a failure, the drag state is left as it was before the press.
            Log("pointer pressed", ex);
        }
    }

    private void OnPointerMoved(object sender, PointerRoutedEventArgs e)
    {
        // An active resize takes every move, so neither the cursor nor the selection changes
        // during it.
        if (_rz is not null) { MoveResize(e.GetCurrentPoint(_root).Position); return; }
        if (_colDrag is not null) { MoveColResize(e.GetCurrentPoint(_root).Position); return; }
        if (!_dragging && Interactive && _r is not null)
            UpdateCursor(e.GetCurrentPoint(_root).Position);
        if (!_dragging || !Interactive) return;
        try
        {
            var pt = e.GetCurrentPoint(_root).Position;
            var offset = HitOffset(pt);
            var text = _r.View.Text;
            int anchor, head;
            if (_unit == 1)
            {
                var span = InputMap.WordAt(text, offset);
                // Dragging before the original word anchors at its end. Example: word 10–15,
                // pointer in word 0–4 gives anchor 15, head 0.
                if (offset < _unitSpan.Start) { anchor = _unitSpan.End; head = span.Start; }
                else { anchor = _unitSpan.Start; head = span.End; }
            }
            else if (_unit == 2)
            {
                var i = RunMap.LineAt(_r.View.Lines, offset);
                var line = _r.View.Lines[Math.Max(0, i)];
                var span = new Span((int)line.Offset, (int)(line.Offset + line.Len));
                // Staying on the original line takes the else branch and keeps that whole line
                // selected.
                if (span.Start < _unitSpan.Start) { anchor = _unitSpan.End; head = span.Start; }
                else { anchor = _unitSpan.Start; head = span.End; }
            }
            else { anchor = _anchor; head = offset; }
            var cur = _r.View.Selection;
            // An unchanged selection skips SetViewSelection and Render on every move.
            if ((int)cur.Anchor != anchor || (int)cur.Head != head)
            {
                // The gesture turned into a selection: any pending pick set is
                // history, not an operand of what the user is doing now.
                if (anchor != head) UndoCtrlToggle();
                _session.SetViewSelection((uint)anchor, (uint)head);
                Render();
            }
            // Window coordinates, as AutoScroll compares against the ScrollViewer's window
            // position.
            AutoScroll(e.GetCurrentPoint(null).Position);
        }
        catch (Exception ex)
        {
            Log("pointer moved", ex);
        }
    }

    /// <summary>Dragging past the viewport scrolls it, so a selection can reach text that
    /// is not on screen.</summary>
    private void AutoScroll(Point windowPoint)
    {
        DependencyObject? p = this;
        while (p is not null && p is not ScrollViewer) p = VisualTreeHelper.GetParent(p);
        // Without an enclosing ScrollViewer, dragging never scrolls.
        if (p is not ScrollViewer sv) return;
        // DIPs, not this box's content coordinates: the zone edges must correspond to
        // what the box shows, wherever the box sits in a stack.
        var svTop = sv.TransformToVisual(null).TransformPoint(new Point(0, 0)).Y;
        var svBottom = svTop + sv.ActualHeight;
        const double zone = 24, step = 24;
        // Example: top 100, height 500 gives zones above y 124 and below y 576. Each move event
        // inside a zone scrolls 24 DIPs, so scrolling stops when the pointer stops. Upward
        // scrolling is clamped at 0.
        if (windowPoint.Y < svTop + zone)
            sv.ChangeView(null, Math.Max(0, sv.VerticalOffset - step), null, true);
        else if (windowPoint.Y > svBottom - zone)
            sv.ChangeView(null, sv.VerticalOffset + step, null, true);
    }

    private void OnPointerReleased(object sender, PointerRoutedEventArgs e)
    {
        // A release during a resize ends the resize, not a selection drag.
        if (_rz is not null) { EndResize(e); return; }
        if (_colDrag is not null) { EndColResize(e); return; }
        if (!_dragging) return;
        _dragging = false;
        _root.ReleasePointerCapture(e.Pointer);
        // The floating actions bar belongs to a range; committing the gesture is when
        // a selection actually exists to act on.
        UpdateFloatingBar();
    }

    // ------------------------------------------------------------------ keys ----

    private static string? KeyName(VirtualKey k) =>
        k >= VirtualKey.A && k <= VirtualKey.Z ? ((char)('a' + (k - VirtualKey.A))).ToString() :
        k >= VirtualKey.Number0 && k <= VirtualKey.Number9 ? ((char)('0' + (k - VirtualKey.Number0))).ToString() :
        k >= VirtualKey.NumberPad0 && k <= VirtualKey.NumberPad9 ? ((char)('0' + (k - VirtualKey.NumberPad0))).ToString() :
        k switch
        {
            VirtualKey.Enter => "Enter", VirtualKey.Back => "Backspace", VirtualKey.Delete => "Delete",
            VirtualKey.Tab => "Tab", VirtualKey.Escape => "Escape",
            VirtualKey.Left => "ArrowLeft", VirtualKey.Right => "ArrowRight",
            VirtualKey.Up => "ArrowUp", VirtualKey.Down => "ArrowDown",
            VirtualKey.Home => "Home", VirtualKey.End => "End",
            VirtualKey.PageUp => "PageUp", VirtualKey.PageDown => "PageDown",
            // VK_OEM_PERIOD, VK_OEM_COMMA, VK_OEM_MINUS, VK_OEM_PLUS
            (VirtualKey)190 => ".", (VirtualKey)188 => ",",
            (VirtualKey)189 => "-",
            (VirtualKey)187 => "=",
            _ => null,
        };

    protected override void OnKeyDown(KeyRoutedEventArgs e)
    {
        // When unfocused or not interactive, keys go to the base handler untouched.
        if (!Interactive || !_focused) { base.OnKeyDown(e); return; }
        try
        {
            if (HandleKey(e)) e.Handled = true;
            else base.OnKeyDown(e);
        }
        catch (Exception ex)
        {
            Log("key", ex);
        }
    }

    private bool HandleKey(KeyRoutedEventArgs e)
    {
        // A character already sitting behind the timer is inserted here, before
        // this key acts on the text (ordered delivery, whatever the source).
        if (_pendingChars.Length > 0)
        {
            // The timer is stopped so its Tick does not flush the same delivery a second time.
            _charTimer?.Stop();
            FlushPendingChars();
        }
        // While composing, every key belongs to the IME.
        if (_composing || _r?.View.Marked is not null) return false;
        var name = KeyName(e.Key);
        Trace($"KeyDown {e.Key} name={name}");
        // Every character in the current delivery — however its fallback lane
        // learns about it — is the text the user typed; none may replay after.
        if (_pendingChars.Length == 0) _textUpdatesAtKey = _textUpdates;
        // Checked before the name lookup because Space has no KeyName and would otherwise return
        // false.
        if (e.Key == VirtualKey.Space && Down(VirtualKey.Control) && Down(VirtualKey.Shift)
            && !Down(VirtualKey.Menu)) { PickCaretLine(); return true; }
        if (name is null) return false;

        var ctrl = Down(VirtualKey.Control);
        var alt = Down(VirtualKey.Menu);
        var shift = Down(VirtualKey.Shift);
        // AltGr reports as Ctrl+Alt; the character arrives as ordinary text, so no
        // chord may fire on the base letter.
        var altGr = ctrl && alt && Down(VirtualKey.RightMenu);
        if (altGr) { ctrl = false; alt = false; }
        // Pick keys are only considered while no suggestion list is open.
        if (_r.Suggestion is null && !altGr && HandlePickKey(name, ctrl, alt, shift)) return true;
        if (ctrl && !alt)
        {
            switch (name)
            {
                case "c": CopyCut(false); return true;
                case "x": CopyCut(true); return true;
                case "v": _ = PasteAsync(shift); return true;
                // Ctrl+Z undoes and Ctrl+Shift+Z redoes.
                case "z": DoUndoRedo(undo: !shift); return true;
                case "y": DoUndoRedo(undo: false); return true;
                case "k" when !shift: ShowLinkEditor(); return true;
                case "m" when shift: OpenBlockMenu(Jalrivio.Windows.Text.BlockOps.CaretLine(_r.View)); return true;
            }
        }
        // Enter opens a selected image or file only when unmodified and with no suggestion open.
        // Otherwise it reaches the chord table.
        if (name == "Enter" && !ctrl && !alt && !shift && _r.Suggestion is null)
        {
            var m = SelectedMedia();
            if (m is { Line: >= 0 }) { _ = OpenMediaAsync(m.Line); return true; }
        }
        var suggestOpen = _r.Suggestion is not null;
        // The slash menu's Image and File entries take Enter and Tab before the general suggestion
        // navigation.
        if ((name == "Enter" || name == "Tab") && !ctrl && !alt && HighlightedSlashId() is ("Image" or "File") and var slashId)
        {
            PickSlashMedia(slashId);
            return true;
        }
        // The slash menu is the core's: its arrows and Enter go through the chord table below.
        if (suggestOpen && _r.Suggestion != null && _r.Suggestion.Trigger != SuggestionTrigger.Slash && !ctrl && !alt)
        {
            // The count is at least 1, so the modulo never divides by zero. Example: 3 items,
            // highlight 0, ArrowUp gives (0 + 3 − 1) % 3 = 2, wrapping to the last item.
            var count = Math.Max(1, _appItems.Count);
            switch (name)
            {
                case "ArrowDown": _appHi = (_appHi + 1) % count; UpdateMenu(true); return true;
                case "ArrowUp": _appHi = (_appHi + count - 1) % count; UpdateMenu(true); return true;
                // With an empty list, Enter and Tab fall through to the chord table.
                case "Enter" or "Tab": if (_appItems.Count > 0) { PickApp(_appHi); return true; } break;
            }
        }
        var chord = InputMap.ChordOf(name, ctrl, alt, shift, altGr, suggestOpen);
        if (chord is not null)
        {
            var changed = _session.Key(chord);
            Render();
            // Any change ends the sticky column, since the caret now stands where the edit left
            // it.
            if (changed) { _stickyX = -1; return true; }
            // Escape is always navigation; the rest stay with the OS when inert.
            if (name == "Escape") { Unfocus(); Escaped?.Invoke(this); return true; }
            // These three are swallowed even when nothing changed, so they never reach the parent.
            if (name == "Enter" || name == "Backspace" || name == "Delete") return true;
            return false;
        }
        // Navigation keys without a chord are moved here; MoveCaret handles both plain and Shift
        // presses.
        if (name is "ArrowLeft" or "ArrowDown" or "ArrowRight" or "ArrowUp"
            or "Home" or "End" or "PageUp" or "PageDown")
        {
            MoveCaret(name, ctrl, shift);
            return true;
        }
        return false;
    }

    /// <summary>Moves the head the way a native editor does: collapsing a selection on a
    /// bare arrow, Home/End to the visual line's own edges, up/down keeping the column.</summary>
    private void MoveCaret(string name, bool ctrl, bool shift)
    {
        var r = _r;
        if (r is null) return;
        var text = r.View.Text;
        var sel = r.View.Selection;
        var anchor = (int)sel.Anchor;
        var head = (int)sel.Head;
        var lo = SelFrom(r.View);
        var hi = SelTo(r.View);
        int target;
        var vertical = false;
        switch (name)
        {
            case "ArrowLeft":
                // Example: a selection 4–9 with a bare ArrowLeft collapses to 4 rather than moving
                // from the head.
                target = !shift && lo != hi ? lo : ctrl ? InputMap.WordLeft(text, head) : InputMap.Prev(text, head);
                break;
            case "ArrowRight":
                target = !shift && lo != hi ? hi : ctrl ? InputMap.WordRight(text, head) : InputMap.Next(text, head);
                break;
            case "Home": target = ctrl ? 0 : VisualEdge(head, end: false); break;
            case "End": target = ctrl ? text.Length : VisualEdge(head, end: true); break;
            case "ArrowDown" or "ArrowUp" or "PageUp" or "PageDown":
                vertical = true;
                bool up = name is "ArrowUp" or "PageUp", page = name is "PageUp" or "PageDown";
                target = Vertical(head, up, page);
                break;
            default: return;
        }
        // Shift keeps the anchor and moves only the head; otherwise the selection collapses to the
        // target.
        var newAnchor = shift ? anchor : target;
        // The sticky x is saved and restored around SetViewSelection and Render, so vertical moves
        // keep their column. Every other move clears it.
        var sticky = _stickyX;
        _session.SetViewSelection((uint)newAnchor, (uint)target);
        Render();
        _stickyX = vertical ? sticky : -1;
    }

    /// <summary>The start or end of the visual line containing <paramref name="offset"/>,
    /// so Home/End agree with what is drawn.</summary>
    private int VisualEdge(int offset, bool end)
    {
        if (CaretRect(offset) is not { } rc) return offset;
        var y = rc.Y + rc.Height / 2;
        // A hit far left or right at the caret's mid-height lands on that visual line's own edge.
        var at = HitOffset(new Point(end ? 1_000_000 : -1_000_000, y));
        // An end-of-line hit that lands just after the wrap point stands on the wrapped
        // space itself; the caret belongs to that line, not the gap hanging off its end.
        if (end && at > 0 && at <= _r.View.Text.Length && at < _r.View.Text.Length
            && _r.View.Text[at - 1] == ' ' && at - 1 > offset)
            at--;
        return at;
    }

    /// <summary>One line up/down keeping the sticky x; page keys move the viewport height.
    /// Out of the document top/bottom means offset 0 / the end, as a native editor.</summary>
    private int Vertical(int offset, bool up, bool page)
    {
        if (CaretRect(offset) is not { } rc) return offset;
        // The column is taken from the first vertical move only, so passing short lines does not
        // shift it.
        if (_stickyX < 0) _stickyX = rc.X;
        // The page step is the window height minus 200, at least 200. Example: 900 gives 700;
        // without a XamlRoot, 600 gives 400.
        var step = page ? Math.Max(200, (XamlRoot?.Size.Height ?? 600) - 200) : rc.Height;
        var y = up ? rc.Y - step + rc.Height / 2 : rc.Y + rc.Height / 2 + step;
        if (y < 0 && up) return 0;
        var target = HitOffset(new Point(_stickyX, y));
        // No movement means there is no further line that way, so the caret goes to the start or
        // the end.
        if (target == offset) return up ? 0 : _r.View.Text.Length;
        return target;
    }

    // Typed text normally arrives through CoreTextEditContext, which also owns IME
    // composition; the XAML character event is only a fallback.
    // ------------------------------------------------------------------ input ----

    private void OnCharacter(UIElement sender, CharacterReceivedRoutedEventArgs e)
    {
        Trace($"CharacterReceived {(int)e.Character} ctx={_ctx is not null} focused={_focused}");
        if (!Interactive || !_focused) return;
        var ch = e.Character;
        // Control characters are left to OnKeyDown.
        if (char.IsControl(ch)) return;
        // Ctrl+Shift+Space (pick caret line) is its own control, never a typed blank.
        if (ch == ' ' && Down(VirtualKey.Control) && Down(VirtualKey.Shift)) return;
        if (_ctx is not null)
        {
            if (_composing || _r?.View.Marked is not null) return;
            // The text services normally deliver this character; the timer inserts it
            // only if they stayed silent meanwhile. Each keystroke re-arms the window.
            _pendingChars.Append(ch);
            if (_charTimer is null)
            {
                // Created once, single-shot at 60 ms, and reused for every later keystroke.
                _charTimer = (_dq ?? Microsoft.UI.Dispatching.DispatcherQueue.GetForCurrentThread()).CreateTimer();
                _charTimer.IsRepeating = false;
                _charTimer.Interval = TimeSpan.FromMilliseconds(60);
                _charTimer.Tick += (_, _) => FlushPendingChars();
            }
            _charTimer.Stop();
            _charTimer.Start();
            return;
        }
        try
        {
            // Without a text edit context, this event is the only source of typed text.
            _session.InsertText(ch.ToString());
            Render();
            e.Handled = true;
        }
        catch (Exception ex)
        {
            Log("char", ex);
        }
    }

    /// <summary>Inserts the characters held back by the fallback, unless the text services
    /// delivered text since the key that produced them.</summary>
    private void FlushPendingChars()
    {
        var chars = _pendingChars.ToString();
        // Cleared before every check, so held-back characters are dropped rather than replayed
        // later.
        _pendingChars.Clear();
        if (chars.Length == 0 || !Interactive || !_focused) return;
        // Any text-services update since the key means they already inserted these characters.
        if (_textUpdates != _textUpdatesAtKey)
        {
            Trace("chars delivered by the text services: " + chars);
            return;
        }
        Trace("chars typed by the fallback: " + chars);
        try
        {
            _session.InsertText(chars);
            Render();
        }
        catch (Exception ex)
        {
            Log("char fallback", ex);
        }
    }

    /// <summary>Runs a named editor command with its JSON arguments.</summary>
    public bool RunCommand(string name, string argsJson = "{}")
    {
        if (!Interactive) return false;
        try
        {
            // The composed text is committed once, before the command runs on it.
            if (_composing || _r?.View.Marked is not null)
            {
                // A command finishes the composition first: the staged text commits
                // once, where it stood.
                _session.FinishComposition();
                _composing = false;
                _ime.Clear();
            }
            var ok = _session.Command(name, argsJson);
            Render();
            return ok;
        }
        catch (Exception ex)
        {
            Log($"command {name}", ex);
            return false;
        }
    }

    public bool DoUndo() => Interactive && DoUndoRedo(undo: true);
    public bool DoRedo() => Interactive && DoUndoRedo(undo: false);

    /// <summary>While this page is the current page view, its own undo gets the first say;
    /// otherwise the session undoes or redoes.</summary>
    private bool DoUndoRedo(bool undo)
    {
        // A null result from the page view means it declined, so the session handles the request.
        if (PageView.Current is { } pv && pv.PageId == PageId)
            if (pv.Undo(undo) is { } handled) return handled;
        var ok = undo ? _session.Undo() : _session.Redo();
        Render();
        return ok;
    }

    // ------------------------------------------------------------- clipboard ----

    /// <summary>Cut/copy: an active composition is committed first. Plain text and CF_HTML
    /// both travel the clipboard.</summary>
    public void CopyCut(bool cut)
    {
        if (!Interactive) return;
        try
        {
            if (_r.View.Marked is not null)
            {
                _session.FinishComposition();
                Render();
            }
            // Picks on the page are copied instead of the selection.
            if (PageView.Current is { } pv && pv.PicksOnPage())
            {
                PickClipboard(pv.PickViews(this), cut);
                return;
            }
            // Cut removes the text from the session even when Copy returns nothing to write.
            var data = cut ? _session.Cut() : _session.Copy();
            WriteClipboard(data.Text, data.Html, cut);
            Render();
        }
        catch (Exception ex)
        {
            Log("copy", ex);
        }
    }

    private static void WriteClipboard(string text, string html, bool cut)
    {
        // With nothing to write, the clipboard keeps its previous content.
        if (text.Length == 0 && html.Length == 0) return;
        var pkg = new DataPackage { RequestedOperation = cut ? DataPackageOperation.Move : DataPackageOperation.Copy };
        pkg.SetText(text);
        if (html.Length > 0) pkg.SetHtmlFormat(CfHtml.Create(html));
        Clipboard.SetContent(pkg);
        // Flush keeps the data on the clipboard after the app closes. Its failures are ignored
        // because the content is already set.
        try { Clipboard.Flush(); } catch { }
    }

    /// <summary>The selection's rich form as HTML, or null when nothing is selected.</summary>
    public string? SelectionHtml()
    {
        try
        {
            // An empty selection yields null, as does any failure while copying.
            if (!Interactive || _r.View.Selection.Anchor == _r.View.Selection.Head) return null;
            var data = _session.Copy();
            return data.Html.Length > 0 ? data.Html : null;
        }
        catch (Exception)
        {
            return null;
        }
    }

    // ------------------------------------------------------------- context menu ----

    private void ShowContextMenu(Point at, int mediaLine = -1)
    {
        var menu = new MenuFlyout();
        AddSpellItems(menu, at);
        var hasSel = _r is { } rr && rr.View.Selection.Anchor != rr.View.Selection.Head;
        if (mediaLine >= 0)
        {
            // An image under the pointer gets its own actions first.
            menu.Items.Add(MenuItem("Open", () => _ = OpenMediaAsync(mediaLine), enabled: true, accelerator: "Enter"));
            menu.Items.Add(MenuItem("Save as…", () => _ = SaveMediaAsync(mediaLine), enabled: true, accelerator: ""));
            menu.Items.Add(new MenuFlyoutSeparator());
        }
        // Pending picks count as a selection, so Cut, Copy and Print selection act on them.
        hasSel |= PageView.Current?.PicksOnPage() == true;
        menu.Items.Add(MenuItem("Cut", () => CopyCut(true), enabled: hasSel, accelerator: "Ctrl+X"));
        menu.Items.Add(MenuItem("Copy", () => CopyCut(false), enabled: hasSel, accelerator: "Ctrl+C"));
        menu.Items.Add(MenuItem("Paste", () => _ = PasteAsync(false), enabled: true, accelerator: "Ctrl+V"));
        menu.Items.Add(new MenuFlyoutSeparator());
        MenuFlyoutItem printSel = MenuItem("Print selection",
            () => PageView.Current?.PrintSelectionOnly(), enabled: hasSel, accelerator: "");
        // Automation ids let UI automation find these entries regardless of their labels.
        Microsoft.UI.Xaml.Automation.AutomationProperties.SetAutomationId(printSel, "ctx-print-selection");
        menu.Items.Add(printSel);
        menu.Items.Add(new MenuFlyoutSeparator());
        MenuFlyoutItem pickLine = MenuItem("Pick this line", () => PickCaretLine(), enabled: true, accelerator: "Ctrl+Shift+Space");
        Microsoft.UI.Xaml.Automation.AutomationProperties.SetAutomationId(pickLine, "ctx-pick-line");
        menu.Items.Add(pickLine);
        menu.Items.Add(MenuItem("Select all", () => SelectAll(), enabled: true, accelerator: "Ctrl+A"));
        menu.Items.Add(new MenuFlyoutSeparator());
        menu.Items.Add(MenuItem("Block options\u2026", () => OpenBlockMenu(Jalrivio.Windows.Text.BlockOps.CaretLine(_r.View)), enabled: true, accelerator: "Ctrl+Shift+M"));
        menu.ShowAt(_root, new FlyoutShowOptions { Position = at });
    }

    /// <summary>Closes the popup menu and forgets its signature.</summary>
    private void HideMenu()
    {
        if (_menu is not null && _menu.IsOpen) _menu.IsOpen = false;
        _menuSig = "";
    }

    /// <summary>leadLineGap → lead-line-gap.</summary>
    private static string KebabOf(string name)
        => System.Text.RegularExpressions.Regex.Replace(name, "(?<=[a-z])(?=[A-Z0-9])", "-")
            .ToLowerInvariant();
}
