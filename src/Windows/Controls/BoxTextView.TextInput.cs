/*
 * Connects this text-drawing control to the Windows text services edit context and to pointer,
 * focus and character input. Focus events create the edit context lazily, track the instance last
 * edited in static state, and run a caret blink timer. After each render, AfterRender tells the
 * service what text or selection changed. It skips this while _inPlatformCall is set, and the
 * service callbacks set that flag around their own edits. Service callbacks read text and
 * selection from the current render _r and push edits into _session, as composition updates during
 * an IME composition or as keys, insertions or range replacements otherwise. Layout requests are
 * answered with glyph rectangles converted to screen pixels, and HitOffset maps a pointer position
 * to a text offset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Graphics.Canvas;
using Microsoft.Graphics.Canvas.Text;
using Microsoft.Graphics.Canvas.UI.Xaml;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Native;
using Jalrivio.Windows.Text;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Text;
using Windows.UI.Text.Core;
using Windows.UI.ViewManagement;

namespace Jalrivio.Windows.Controls;

internal sealed partial class BoxTextView : UserControl
{
    /// <summary>
    /// Raised when editing moves away from this instance: from LeaveEditing, from another instance
    /// gaining focus, or from Unfocus.
    /// </summary>
    public event Action? Left;
    /// <summary>
    /// The shared _lastEdited is cleared before Left is raised, so a later focus change on another
    /// instance does not raise Left on the same control a second time.
    /// </summary>
    public static void LeaveEditing() { var t = _lastEdited; _lastEdited = null; t?.Left?.Invoke(); }

    void InitInput()
    {
        // Cached so StartBlink can create its timer on this thread's queue.
        _dq = DispatcherQueue.GetForCurrentThread();
        IsTabStop = true;
        UseSystemFocusVisuals = false;
        AllowFocusOnInteraction = true;
        // A non-null background makes the whole root area hit-testable for the pointer handlers
        // below.
        _root.Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent);
        ProtectedCursor = InputSystemCursor.Create(InputSystemCursorShape.IBeam);
        GotFocus += (_, _) => OnGotFocus();
        LostFocus += (_, _) => OnLostFocus();
        _root.PointerPressed += OnPointerPressed;
        _root.PointerMoved += OnPointerMoved;
        _root.PointerReleased += OnPointerReleased;
        // Losing capture ends a text drag and clears _rz. An active column drag also forces a
        // redraw, with _textRev set to ulong.MaxValue before Render.
        _root.PointerCaptureLost += (_, _) => { _dragging = false; _rz = null; if (_colDrag != null) { _colDrag = null; _textRev = ulong.MaxValue; Render(); } };
        CharacterReceived += OnCharacter;
        // Unloading stops the timer and popups and drops the static focus references, so they
        // never keep pointing at this control.
        Unloaded += (_, _) =>
        {
            StopBlink();
            HideMenu();
            HideFloatingBar();
            if (ReferenceEquals(LastFocused, this)) LastFocused = null;
            if (ReferenceEquals(Focused, this)) { Focused = null; FocusedStateChanged?.Invoke(); }
        };
        // A size change moves the text on screen, so the service is asked to query layout again.
        SizeChanged += (_, _) => NotifyLayout();
    }

    void OnGotFocus()
    {
        Trace("got focus interactive=" + Interactive);
        // A non-interactive control can hold focus but never becomes the editing target or creates
        // an edit context.
        if (!Interactive) return;
        var prev = _lastEdited;
        // The previously edited instance is told it lost editing before this one takes over.
        if (prev != null && !ReferenceEquals(prev, this)) prev.Left?.Invoke();
        _lastEdited = this;
        _focused = true;
        Focused = this;
        LastFocused = this;
        EnsureContext();
        // Failures from the text service are logged rather than thrown, so focus handling still
        // completes.
        try { _ctx?.NotifyFocusEnter(); } catch (Exception e) { Log("focus enter", e); }
        ResetBlink();
        UpdateMenu(false);
        _canvas.Invalidate();
        FocusedStateChanged?.Invoke();
    }

    void OnLostFocus()
    {
        // Guards against running twice, and skips controls that never set _focused because they
        // were not interactive.
        if (!_focused) return;
        _focused = false;
        // Leaving the block ends a composition.
        try { if (_r?.View.Marked != null) _session.FinishComposition(); } catch (Exception e) { Log("finish composition", e); }
        _composing = false;
        // _ime holds the underline spans reported by OnFormatUpdating; clearing them stops stale
        // composition underlines from being drawn.
        _ime.Clear();
        try { _ctx?.NotifyFocusLeave(); } catch { }
        StopBlink();
        HideMenu();
        Render();
        _canvas.Invalidate();
        ClearLocalCaret();
        if (ReferenceEquals(Focused, this)) { Focused = null; FocusedStateChanged?.Invoke(); }
    }

    public void Unfocus()
    {
        if (ReferenceEquals(_lastEdited, this)) _lastEdited = null;
        HideLinkEditor(false);
        Left?.Invoke();
        // Focus the enclosing ScrollViewer, else move focus on.
        DependencyObject? p = this;
        // Walks up the visual tree; the first ScrollViewer found is made a tab stop so the
        // programmatic focus call can succeed.
        while ((p = VisualTreeHelper.GetParent(p)) is not null)
            if (p is ScrollViewer sv)
            {
                sv.IsTabStop = true;
                sv.Focus(FocusState.Programmatic);
                return;
            }
        FocusManager.TryMoveFocus(FocusNavigationDirection.Next);
    }

    // ---- caret ----

    void StartBlink()
    {
        if (_blink is null)
        {
            // The timer is created once and reused; each tick toggles caret visibility and
            // redraws.
            _blink = (_dq ?? DispatcherQueue.GetForCurrentThread()).CreateTimer();
            _blink.IsRepeating = true;
            _blink.Tick += (_, _) => { _caretOn = !_caretOn; _canvas.Invalidate(); };
        }
        int ms = 530;
        // Defaults to 530 ms. A system blink rate of 0 or above 10000 ms is treated as no
        // blinking, so the caret stays solid.
        try { var ui = new UISettings(); uint rate = ui.CaretBlinkRate; ms = rate == 0 || rate > 10000 ? 0 : (int)rate; } catch { }
        if (ms <= 0) { _blink.Stop(); return; }
        _blink.Interval = TimeSpan.FromMilliseconds(ms);
        _blink.Start();
    }

    void StopBlink()
    {
        _blink?.Stop();
        _caretOn = true;
    }

    void ResetBlink()
    {
        _caretOn = true;
        // Blinking only applies to a collapsed selection (anchor equals head); a range selection
        // stops the timer and keeps _caretOn true.
        if (_focused && _r is { } r && r.View.Selection.Anchor == r.View.Selection.Head) StartBlink(); else StopBlink();
    }

    // ---- notifications to the input service ----

    void AfterRender(ViewRender? prev, ViewRender next)
    {
        if (_focused) ResetBlink();
        if (_focused) SendLocalCaret(next);
        UpdateMenu(false);
        UpdateFloatingBar();
        if (_focused || ReferenceEquals(Focused, this)) FocusedStateChanged?.Invoke();
        // No notifications without a context, for the service's own edits, when unfocused, or on
        // the first render when there is no previous state to diff against.
        if (_ctx is null || _inPlatformCall || !_focused || prev is null) return;
        try
        {
            if (next.TextRevision != prev.TextRevision)
            {
                // The changed span of the old text and the length of its replacement are sent with
                // the new selection as one text-change notification.
                var (s, e, len) = InputMap.DiffRange(prev.View.Text, next.View.Text);
                _ctx.NotifyTextChanged(new CoreTextRange { StartCaretPosition = s, EndCaretPosition = e }, len, SelOf(next));
                if (prev.View.Marked != null && next.View.Marked == null && _composing)
                {
                    // The composition lost its mark without a completion arriving — reset the
                    // service's composition state through the focus pair.
                    _composing = false;
                    _ime.Clear();
                    _ctx.NotifyFocusLeave();
                    _ctx.NotifyFocusEnter();
                }
                // Any text change can move glyphs, so layout is reported as changed too.
                _ctx.NotifyLayoutChanged();
            }
            else if (next.View.Selection != prev.View.Selection)
            {
                _ctx.NotifySelectionChanged(SelOf(next));
                _ctx.NotifyLayoutChanged();
            }
        }
        catch (Exception e) { Log("notify", e); }
    }

    static CoreTextRange SelOf(ViewRender r)
    {
        var s = r.View.Selection;
        // Normalises direction so start is at most end; anchor 7 and head 3 give [3, 7].
        return new CoreTextRange { StartCaretPosition = (int)Math.Min(s.Anchor, s.Head), EndCaretPosition = (int)Math.Max(s.Anchor, s.Head) };
    }

    void NotifyLayout()
    {
        // Exceptions are swallowed because layout notifications come from size changes, where
        // failure has no recovery.
        if (_focused && !_inPlatformCall) { try { _ctx?.NotifyLayoutChanged(); } catch { } }
    }

    // ---- context wiring ----

    void EnsureContext()
    {
        // _ctxFailed makes a failed creation permanent for this control, so later focus events do
        // not retry it.
        if (_ctx != null || _ctxFailed) return;
        try
        {
            var cc = CoreTextServicesManager.GetForCurrentView().CreateEditContext();
            cc.InputScope = CoreTextInputScope.Text;
            cc.InputPaneDisplayPolicy = CoreTextInputPaneDisplayPolicy.Automatic;
            cc.TextRequested += (_, a) => OnTextRequested(a);
            cc.SelectionRequested += (_, a) => OnSelectionRequested(a);
            cc.SelectionUpdating += (_, a) => OnSelectionUpdating(a);
            cc.TextUpdating += (_, a) => OnTextUpdating(a);
            cc.FormatUpdating += (_, a) => OnFormatUpdating(a);
            cc.LayoutRequested += (_, a) => OnLayoutRequested(a);
            cc.CompositionStarted += (_, _) => OnCompositionStarted();
            cc.CompositionCompleted += (_, _) => OnCompositionCompleted();
            cc.FocusRemoved += (_, _) => OnFocusRemoved();
            _ctx = cc;
            Trace("text services ready");
        }
        catch (Exception e)
        {
            _ctxFailed = true;
            Log("text services (typing falls back to key characters)", e);
        }
    }

    /// <summary>
    /// For example Clamp(15, 10) is 10 and Clamp(-2, 10) is 0.
    /// </summary>
    static int Clamp(int v, int len) => Math.Clamp(v, 0, len);

    void OnTextRequested(CoreTextTextRequestedEventArgs a)
    {
        var text = _r?.View.Text ?? "";
        // Both ends are clamped to the current text. A request of [3, 9] on five characters
        // returns characters 3 to 5, and a reversed or empty range returns "".
        int s = Clamp(a.Request.Range.StartCaretPosition, text.Length), e = Clamp(a.Request.Range.EndCaretPosition, text.Length);
        a.Request.Text = e > s ? text.Substring(s, e - s) : "";
    }

    void OnSelectionRequested(CoreTextSelectionRequestedEventArgs a)
    {
        // Before the first render there is no state, so the request is left unanswered.
        if (_r is not { } r) return;
        var s = r.View.Selection;
        a.Request.Selection = new CoreTextRange { StartCaretPosition = (int)Math.Min(s.Anchor, s.Head), EndCaretPosition = (int)Math.Max(s.Anchor, s.Head) };
    }

    void OnSelectionUpdating(CoreTextSelectionUpdatingEventArgs a)
    {
        if (!Interactive) { a.Result = CoreTextSelectionUpdatingResult.Failed; return; }
        _inPlatformCall = true;
        try
        {
            var sel = a.Selection;
            // While composing, the selection is made relative to the marked text and clamped. With
            // a mark of [10, 14) and selection [12, 20], the composition is re-sent with caret
            // range 2 to 4.
            if (_composing && _r!.View.Marked is { } m)
            {
                int mlen = (int)(m.To - m.From);
                var marked = _r!.View.Text.Substring((int)m.From, mlen);
                _session.SetComposition(marked, (uint)Math.Clamp(sel.StartCaretPosition - (int)m.From, 0, mlen),
                    (uint)Math.Clamp(sel.EndCaretPosition - (int)m.From, 0, mlen));
            }
            else if (!_composing)
            {
                // Selection offsets are the core's view-text offsets
                _session.SetViewSelection((uint)sel.StartCaretPosition, (uint)sel.EndCaretPosition);
            }
            a.Result = CoreTextSelectionUpdatingResult.Succeeded;
            Render();
        }
        catch (Exception e) { Log("selection updating", e); a.Result = CoreTextSelectionUpdatingResult.Failed; }
        finally { _inPlatformCall = false; }
    }

    void OnTextUpdating(CoreTextTextUpdatingEventArgs a)
    {
        // Counts every update from the service, including ones rejected below.
        _textUpdates++;
        Trace("TextUpdating \"" + a.Text + "\" interactive=" + Interactive);
        if (!Interactive) { a.Result = CoreTextTextUpdatingResult.Failed; return; }
        _inPlatformCall = true;
        try
        {
            var range = a.Range;
            var incoming = a.Text ?? "";
            var newSel = a.NewSelection;
            var vs = _r!.View;
            var text = vs.Text;
            if (_composing && InsideComposition(range))
            {
                // mark0 is where the composition starts: the marked range if one exists, else the
                // selection start where new composition text will go.
                int mark0 = vs.Marked != null ? (int)vs.Marked.From : SelFrom(vs);
                var oldMarked = vs.Marked != null ? text.Substring((int)vs.Marked.From, (int)(vs.Marked.To - vs.Marked.From)) : "";
                // With no mark yet, the range collapses to 0..0 of an empty string, so the
                // incoming text becomes the whole composition. With a mark at 10 and range [11,
                // 12], the splice covers 1..2 of the marked text.
                int rs = vs.Marked == null ? 0 : range.StartCaretPosition - mark0;
                int re = vs.Marked == null ? 0 : range.EndCaretPosition - mark0;
                var fin = InputMap.Splice(oldMarked, rs, re, incoming);
                // An empty result cancels the existing composition instead of leaving an empty
                // mark.
                if (fin.Length == 0 && vs.Marked != null) _session.CancelComposition();
                else _session.SetComposition(fin, (uint)Math.Clamp(newSel.StartCaretPosition - mark0, 0, fin.Length), (uint)Math.Clamp(newSel.EndCaretPosition - mark0, 0, fin.Length));
            }
            else
            {
                if (_composing)
                {
                    // The edit lies outside the composition: commit it, then apply as a plain edit.
                    _session.FinishComposition();
                    _composing = false;
                    _ime.Clear();
                    // The view is re-read after committing, because the offsets the classification
                    // uses refer to the text after the commit.
                    vs = _session.ViewRender().View;
                    text = vs.Text;
                }
                int selFrom = SelFrom(vs), selTo = SelTo(vs);
                // The update is classified against the current text and selection, so a plain
                // newline, tab, deletion or typed insertion can go through the core's own key and
                // insert paths.
                var kind = InputMap.ClassifyUpdate(text, selFrom, selTo, range.StartCaretPosition, range.EndCaretPosition, incoming);
                bool ok = true;
                switch (kind)
                {
                    case UpdateKind.Enter: _session.Key("Enter"); break;
                    case UpdateKind.Tab: _session.Key("Tab"); break;
                    case UpdateKind.Backspace: _session.Key("Backspace"); break;
                    case UpdateKind.Insert: _session.InsertText(incoming); break;
                    // Any other shape of update replaces the raw view range; if the core refuses
                    // it, the service is told the update failed.
                    default: ok = _session.ReplaceViewRange((uint)range.StartCaretPosition, (uint)range.EndCaretPosition, incoming); break;
                }
                if (!ok) { a.Result = CoreTextTextUpdatingResult.Failed; return; }
                var applied = _session.ViewSelection();
                var wanted = ((uint)newSel.StartCaretPosition, (uint)newSel.EndCaretPosition);
                // For an insertion at [4, 4] of "ab" the expected caret is 6. A collapsed caret at
                // neither 6 nor the requested end was placed by the core and is kept.
                if (kind == UpdateKind.Insert && incoming.Length > 0 && applied.Anchor == applied.Head
                    && (int)applied.Head != Math.Min(range.StartCaretPosition, range.EndCaretPosition) + incoming.Length
                    && applied.Head != wanted.Item2)
                { /* The core placed the caret itself: keep it */ }
                else if (Math.Min(applied.Anchor, applied.Head) != wanted.Item1 || Math.Max(applied.Anchor, applied.Head) != wanted.Item2)
                    _session.SetViewSelection(wanted.Item1, wanted.Item2);
            }
            a.Result = CoreTextTextUpdatingResult.Succeeded;
            Render();
        }
        catch (Exception e) { Log("text updating", e); a.Result = CoreTextTextUpdatingResult.Failed; }
        finally { _inPlatformCall = false; }
    }

    static int SelFrom(ViewState v) => (int)Math.Min(v.Selection.Anchor, v.Selection.Head);
    static int SelTo(ViewState v) => (int)Math.Max(v.Selection.Anchor, v.Selection.Head);

    bool InsideComposition(CoreTextRange r)
    {
        var v = _r!.View;
        // With a mark, the range must lie within it. Without one, the range must equal the current
        // selection exactly, since a new composition replaces the selection.
        if (v.Marked is { } m) return r.StartCaretPosition >= (int)m.From && r.EndCaretPosition <= (int)m.To;
        return r.StartCaretPosition == SelFrom(v) && r.EndCaretPosition == SelTo(v);
    }

    void OnFormatUpdating(CoreTextFormatUpdatingEventArgs a)
    {
        try
        {
            var u = a.UnderlineType ?? UnderlineType.None;
            var target = a.Reason is CoreTextFormatUpdatingReason.CompositionTargetUnconverted or CoreTextFormatUpdatingReason.CompositionTargetConverted;
            // Spans overlapping the updated range are removed first, so each format update
            // replaces the earlier underline for that range instead of stacking on it.
            _ime.RemoveAll(s => s.Start < a.Range.EndCaretPosition && s.End > a.Range.StartCaretPosition);
            // target records whether the segment is the conversion target, converted or not, so
            // drawing can tell it apart from the rest of the composition.
            if (u != UnderlineType.None) _ime.Add(new ImeSpan(a.Range.StartCaretPosition, a.Range.EndCaretPosition, u, target));
            a.Result = CoreTextFormatUpdatingResult.Succeeded;
            _canvas.Invalidate();
        }
        catch (Exception e) { Log("format updating", e); }
    }

    void OnCompositionStarted()
    {
        _composing = true;
        // Spans from an earlier composition are dropped when a new one starts.
        _ime.Clear();
    }

    void OnCompositionCompleted()
    {
        // Set so AfterRender, triggered by the Render in finally, does not echo the commit back to
        // the service.
        _inPlatformCall = true;
        try { if (_r?.View.Marked != null) _session.FinishComposition(); }
        catch (Exception e) { Log("composition completed", e); }
        finally { _composing = false; _ime.Clear(); Render(); _inPlatformCall = false; }
    }

    void OnFocusRemoved()
    {
        // The service withdrew focus on its own, so any marked text is committed and composition
        // state is reset as on a normal focus loss.
        try { if (_r?.View.Marked != null) _session.FinishComposition(); } catch { }
        _composing = false;
        _ime.Clear();
        Render();
    }

    void OnLayoutRequested(CoreTextLayoutRequestedEventArgs a)
    {
        try
        {
            var v = _r;
            if (v is null) return;
            // While composing, report the composition range instead of the requested one
            var range = a.Request.Range;
            int s = Clamp(range.StartCaretPosition, v.View.Text.Length), e = Clamp(range.EndCaretPosition, v.View.Text.Length);
            if (_composing && v.View.Marked is { } m) { s = (int)m.From; e = (int)m.To; }
            var rects = RectsForRange(s, e);
            // With no rectangles, a zero-width, 20-high rectangle at the content origin is
            // reported so the candidate window still has a position.
            var union = rects.Count == 0 ? new Rect(0, 0, 0, 20) : rects.Aggregate((p, q) => RectUnion(p, q));
            a.Request.LayoutBounds.TextBounds = ToScreen(union);
            // Control bounds cover the whole control, at least 1 by 1 DIP.
            a.Request.LayoutBounds.ControlBounds = ToScreen(new Rect(0, 0, Math.Max(1, _width), Math.Max(1, _height)));
        }
        catch (Exception e) { Log("layout requested", e); }
    }

    static Rect RectUnion(Rect a, Rect b)
    {
        // For example (0,0,10,10) and (5,20,10,10) combine to (0,0,15,30).
        double x = Math.Min(a.X, b.X), y = Math.Min(a.Y, b.Y);
        return new Rect(x, y, Math.Max(a.Right, b.Right) - x, Math.Max(a.Bottom, b.Bottom) - y);
    }

    /// Content-DIP rect → absolute screen pixels
    Rect ToScreen(Rect r)
    {
        // The point is found relative to the XAML root in DIPs, scaled to pixels, then offset by
        // the window client origin. At scale 1.5, with point (100,40) and origin (200,300), the
        // result is (350,360) and a width of 10 becomes 15.
        double scale = XamlRoot?.RasterizationScale ?? 1.0;
        var p = TransformToVisual(null).TransformPoint(new Point(r.X, r.Y));
        POINT origin = default;
        // Without a window handle the origin stays at (0,0), giving coordinates relative to the
        // client area.
        if (WindowHandle != IntPtr.Zero) ClientToScreen(WindowHandle, ref origin);
        return new Rect(origin.X + p.X * scale, origin.Y + p.Y * scale, r.Width * scale, r.Height * scale);
    }

    /// Glyph rects for [s, e) within this leaf's canvas coordinates
    List<Rect> RectsForRange(int s, int e)
    {
        var result = new List<Rect>();
        if (_r is null) return result;
        // A collapsed range yields one zero-width rectangle at the caret.
        if (s == e)
        {
            var caret = CaretRect(s);
            if (caret is Rect cr) result.Add(new Rect(cr.X, cr.Y, 0, cr.Height));
            return result;
        }
        foreach (var box in _boxes)
        {
            if (box.Hidden) continue;
            // Hidden boxes are skipped; SelectionIn gives the part of [s, e) that falls in this
            // line, in line-local columns, or null if none does.
            var clip = RunMap.SelectionIn(box.Line, s, e);
            if (clip is null) continue;
            if (box.Text is null || !box.Line.IsText)
            {
                // Lines without a text layout contribute a row-wide rectangle, at least 20 wide
                // and 1 high.
                result.Add(new Rect(box.X, box.Y, Math.Max(20, _width - box.X), Math.Max(1, box.H)));
                continue;
            }
            var (a, b) = clip.Value;
            if (b > a)
            {
                // Character regions are in layout coordinates, so each is shifted by the box
                // origin.
                foreach (var r in box.Text.GetCharacterRegions(a, b - a))
                    result.Add(new Rect(box.X + r.LayoutBounds.X, box.Y + r.LayoutBounds.Y, r.LayoutBounds.Width, r.LayoutBounds.Height));
            }
            else if (CaretRect((int)box.Line.Offset + a) is Rect cr) result.Add(new Rect(cr.X, cr.Y, 1, cr.Height));
        }
        return result;
    }

    Rect? CaretRect(int offset)
    {
        if (_r is null) return null;
        // The line index from ToLine is used directly as the index into _boxes; offsets outside
        // the boxes give null.
        var (line, col) = RunMap.ToLine(_r.View.Lines, offset);
        if (line < 0 || line >= _boxes.Count) return null;
        var box = _boxes[line];
        // A box without a text layout gives a zero-width rectangle spanning the box height.
        if (box.Text is null) return new Rect(box.X, box.Y, 0, Math.Max(1, box.H));
        var p = box.Text.GetCaretPosition(col, false);
        return new Rect(box.X + p.X, box.Y + p.Y, 0, box.M.Pitch);
    }

    // ---- mouse ----

    internal int HitOffset(Point p)
    {
        // With no render or no boxes every point maps to offset 0.
        if (_r is null || _boxes.Count == 0) return 0;
        // Each box is passed with a flag that keeps hidden boxes, boxes whose line Kind is "", and
        // layout-less boxes with no height from being chosen.
        int line = InputMap.NearestRect(_boxes.Select(b => (b.X, b.Y, b.W, Math.Max(1, b.H),
            b.Hidden || b.Line.Kind == "" || (b.Text is null && b.H <= 0))).ToList(), p.X, p.Y);
        if (line < 0) return 0;
        var box = _boxes[line];
        var leaf = box.Line;
        // Non-text lines choose an offset from the x position within the box via ObjectOffset.
        if (!leaf.IsText || box.Text is null) return InputMap.ObjectOffset((int)leaf.Offset, p.X, box.X, box.W);
        // y is clamped inside the layout, so points above or below a line hit its first or last
        // row.
        double ty = Math.Clamp(p.Y - box.Y, 0, Math.Max(0, box.Text.LayoutBounds.Height - 1));
        double tx = p.X - box.X;
        int utf16;
        CanvasTextLayoutRegion hr = default;
        if (leaf.Len == 0) utf16 = 0;
        else if (box.Text.HitTest((float)tx, (float)ty, out hr))
        {
            utf16 = hr.CharacterIndex;
            // A point past the middle of the hit cluster maps after it. A character at index 3
            // spanning x 20 to 30, clicked at 27, gives 4, or more for a multi-unit cluster.
            if (tx > hr.LayoutBounds.X + hr.LayoutBounds.Width / 2) utf16 += Math.Max(1, hr.CharacterCount);
        }
        else utf16 = tx < 0 ? 0 : (int)leaf.Len;
        var text = _r.View.Text;
        int at = (int)leaf.Offset + Math.Clamp(utf16, 0, (int)leaf.Len);
        // Never split a surrogate pair
        if (at > 0 && at < text.Length && char.IsLowSurrogate(text[at]) && char.IsHighSurrogate(text[at - 1])) at--;
        return at;
    }
}
