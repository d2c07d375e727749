using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Shapes;
using Windows.Foundation;
using Windows.System;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Views;

internal sealed partial class PageView : ThemedControl
{
    // One task line on a page: its circle and title with the due label, or - when
    // untitled - the flag and calendar chips, the assignee and a checklist affordance.
    private UIElement TaskLine(TaskItem t)
    {
        UIElement Chip(string icon) => new Border
        {
            Height = 22, Width = 26, CornerRadius = new CornerRadius(6), Background = B("BgHover"),
            VerticalAlignment = VerticalAlignment.Center,
            Child = new Icon(icon, 13, B("TextMuted"))
            { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center }
        };
        var bar = new StackPanel
        {
            Orientation = Orientation.Horizontal, Spacing = 8,
            Padding = new Thickness(4, 3, 6, 3), MinHeight = 36, Margin = new Thickness(0)
        };
        var circle = TaskParts.Circle(B, t.Priority, t.Done, 18);
        ((FrameworkElement)circle).VerticalAlignment = VerticalAlignment.Center;
        bar.Children.Add(circle);
        // An empty title selects the untitled layout with chips.
        if (t.Title.Length > 0)
        {
            var title = Ui.Text(t.Title, 16, t.Done ? B("TextMuted") : B("Text"), 400, 24);
            if (t.Done) title.TextDecorations = global::Windows.UI.Text.TextDecorations.Strikethrough;
            title.MaxWidth = 460;
            bar.Children.Add(title);
            if (t.DueLabel is { } due)
                bar.Children.Add(Ui.Text(due, 12,
                    t.Tone == DueTone.Overdue ? B("Danger") : t.Tone == DueTone.Today ? B("Accent") : B("TextMuted"),
                    600).With(x => x.Margin = new Thickness(4, 2, 0, 0)));
            return bar;
        }
        // Untitled: the flag and calendar chips, the assignee and the checklist affordance.
        var chips = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(0, 2, 0, 0) };
        chips.Children.Add(Chip("flag"));
        chips.Children.Add(Chip("calendar-days"));
        // An unassigned task shows the "DU" avatar.
        chips.Children.Add(Ui.Avatar(t.Assignee ?? "DU", 20, "#f59e0b"));
        var nestedRow = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(4, 0, 0, 0) };
        nestedRow.Children.Add(new Icon("list-plus", 13, B("Text2")));
        nestedRow.Children.Add(Ui.Text("Add checklist", 11.5, B("Text2"), 600));
        chips.Children.Add(nestedRow);
        chips.Children.Add(new Icon("maximize-2", 13, B("Text2")) { Margin = new Thickness(6, 0, 0, 0) });
        bar.Children.Add(chips);
        return bar;
    }

    // The boxes as one readable order: top to bottom by on-screen position, never by
    // how fast each one's text loaded. Only loaded boxes run - indexes over the whole
    // set would point at boxes the handler can't reach.
    internal IReadOnlyList<BoxTextView> OrderedViews() => PickRules
        .ReadingOrder(_frames.Values.Where(f => f.View.IsLoaded), f => (f.X, f.Y))
        .Select(f => f.View).ToList();

    // Whether any box on the page has a pick.
    internal bool PicksOnPage() => _views.Values.Any(v => v.HasPicks);

    // The boxes a page pick reaches: every box keeping its own picks, plus - when
    // the given box is editable without one - that box.
    internal IReadOnlyList<BoxTextView> PickViews(BoxTextView with) => OrderedViews()
        .Where(v => v.HasPicks || (v == with && v.Editable)).ToList();

    internal void ClearAllPicks(bool collapse)
    {
        // With collapse set, every box is cleared, including boxes with no picks.
        foreach (var v in _views.Values)
            if (v.HasPicks || collapse) v.ClearPicks(collapse);
    }

    // Moves a block to the start of the next box or to the end of the previous one.
    private bool MoveToBox(BoxTextView from, int line, BoxTextView to, bool next)
    {
        // Moving back lands after the previous box's last line. For an empty box the index clamps
        // to 0.
        int at = next ? 0 : Math.Max(0, to.LineCount - 1);
        return BoxTextView.MoveAcross(from, line, false, to, at, !next,
            PageId == null ? null : _source.LivePageOf(PageId));
    }

    private UIElement NewDropLine()
    {
        _dropLine = new Border
        {
            Height = 2, CornerRadius = new CornerRadius(1),
            Visibility = Visibility.Collapsed, IsHitTestVisible = false,
            Background = B("Accent")
        };
        AutomationProperties.SetAutomationId(_dropLine, "drop-line");
        _dropRing = new Border
        {
            Width = 8, Height = 8, CornerRadius = new CornerRadius(4),
            BorderThickness = new Thickness(2), BorderBrush = B("Accent"), Background = B("BgElevated"),
            Visibility = Visibility.Collapsed, IsHitTestVisible = false
        };
        // Names the drop's target while a block move is under way.
        _dropHint = new Border
        {
            Height = 18, Padding = new Thickness(7, 0, 7, 0), CornerRadius = new CornerRadius(9),
            Background = B("Accent"), Visibility = Visibility.Collapsed, IsHitTestVisible = false,
            Child = new TextBlock
            {
                FontSize = 12, LineHeight = 18, Foreground = new SolidColorBrush(Colors.White),
                VerticalAlignment = VerticalAlignment.Center, TextTrimming = TextTrimming.CharacterEllipsis
            }
        };
        AutomationProperties.SetAutomationId(_dropHint, "drop-hint");
        var cv = new Canvas
        {
            IsHitTestVisible = false,
            Children = { _dropLine, _dropRing, _dropHint }
        };
        // The overlay draws above the boxes. With hit testing off, the pointer still reaches the
        // boxes beneath.
        Canvas.SetZIndex(cv, 9000);
        return cv;
    }

    private void HideDropLine()
    {
        if (_dropLine != null) _dropLine.Visibility = Visibility.Collapsed;
        if (_dropRing != null) _dropRing.Visibility = Visibility.Collapsed;
        if (_dropHint != null) _dropHint.Visibility = Visibility.Collapsed;
    }

    // Where, on the dragged block's own box, p would drop between its lines or
    // items. Null off that box's band, and when the pointer is over another box.
    private (LineDropTarget At, Point BoxOrigin, double Right)? LineTargetAt(
        (BoxFrame From, int Line, bool Picks) src, Point p)
    {
        if (src.Picks || _surface == null) return null;   // runs drop between blocks, not into them
        var from = src.From.View;
        if (!from.IsLoaded || !from.Editable) return null;
        Point origin;
        // The transform can throw when the box is not in the surface's visual tree, so the drop
        // target is then treated as absent.
        try { origin = from.TransformToVisual(_surface).TransformPoint(new Point(0, 0)); }
        catch (Exception) { return null; }
        const double slop = 16;
        // 16 of slack on every side keeps the line target while the pointer drifts slightly off
        // the box.
        if (p.X < origin.X - slop || p.X > origin.X + from.ActualWidth + slop
            || p.Y < origin.Y - slop || p.Y > origin.Y + from.ActualHeight + slop) return null;
        var over = DropTargetAt(p);
        if (over != null && over.Frame != src.From) return null;   // that box's line to drop at is the one under the pointer
        var at = from.LineDropAt(src.Line, new Point(p.X - origin.X, p.Y - origin.Y));
        return at == null ? null : (at, origin, origin.X + from.ActualWidth);
    }

    private void ShowLineDrop((LineDropTarget At, Point BoxOrigin, double Right) d)
    {
        if (_dropLine == null || _dropRing == null || _dropHint == null) return;
        double left = d.BoxOrigin.X + d.At.X, top = d.BoxOrigin.Y + d.At.Y;
        // The line is kept at least 24 wide so it stays visible at a box's right edge. For
        // example, left 290 and right 300 give 24, not 10.
        double width = Math.Max(24, d.Right - left);
        Canvas.SetLeft(_dropLine, left);
        Canvas.SetTop(_dropLine, top - 1);
        _dropLine.Width = width;
        _dropLine.Visibility = Visibility.Visible;
        // The 8 by 8 ring is shifted by half its size so it centres on the line's start.
        Canvas.SetLeft(_dropRing, left - 4);
        Canvas.SetTop(_dropRing, top - 4);
        _dropRing.Visibility = Visibility.Visible;
        if (d.At.Hint is { } hint && _dropHint.Child is TextBlock label)
        {
            label.Text = hint;
            _dropHint.MaxWidth = Math.Max(60, width);
            // The hint is measured at unbounded width to get its natural size, then capped at
            // MaxWidth and right-aligned to the line's end.
            _dropHint.Measure(new Size(double.PositiveInfinity, 18));
            double w = Math.Min(_dropHint.DesiredSize.Width, _dropHint.MaxWidth);
            Canvas.SetLeft(_dropHint, left + width - w);
            // The 18-high hint sits 5 above the 2-high line. With top 100, the line spans 99 to
            // 101 and the hint spans 76 to 94.
            Canvas.SetTop(_dropHint, top - 1 - 5 - 18);
            _dropHint.Visibility = Visibility.Visible;
        }
        else _dropHint.Visibility = Visibility.Collapsed;
    }

    // The pressed handle itself moves the block: a hold starts a drag, and release
    // over a block moves it there.
    private void BeginHandleDrag(PointerRoutedEventArgs e)
    {
        // The state is reset first, so a press that is rejected below leaves no earlier drag
        // behind.
        _dragSrc = null;
        _dragMoving = false;
        if (_surface == null || !e.GetCurrentPoint(_handle).Properties.IsLeftButtonPressed
            || HandleTarget() is not (BoxFrame fr, int line) || line < 0 || !fr.View.Editable) return;
        // Dragging from a picked line carries the picks; from any other line it is
        // a block move.
        bool picks = fr.View.HasPicks
            && fr.View.BlockSpanAt(line) is { } span && PickRules.Touches(fr.View.PickSpans, span.From, span.To);
        _dragSrc = (fr, line, picks);
        _dragStart = e.GetCurrentPoint(_surface).Position;
    }

    private void MoveHandleDrag(PointerRoutedEventArgs e)
    {
        if (_dragSrc is not { } src || _surface == null || _dropLine == null) return;
        Point p = e.GetCurrentPoint(_surface).Position;
        if (!_dragMoving)
        {
            // The pointer must move 6 or more on some axis before a hold becomes a drag. Smaller
            // moves stay a press.
            if (Math.Abs(p.X - _dragStart.X) < 6 && Math.Abs(p.Y - _dragStart.Y) < 6) return;
            _dragMoving = true;
            src.From.View.SetDragHighlight(src.Picks ? -1 : src.Line);   // picked runs stand in for the line
        }
        if (LineTargetAt(src, p) is { } ld) { ShowLineDrop(ld); return; }   // beside, or between, a line's items
        if (_dropRing != null) _dropRing.Visibility = Visibility.Collapsed;
        if (_dropHint != null) _dropHint.Visibility = Visibility.Collapsed;
        var tgt = DropTargetAt(p);
        if (tgt != null)
        {
            Canvas.SetLeft(_dropLine, tgt.X);
            Canvas.SetTop(_dropLine, tgt.Y - 1);
            _dropLine.Width = tgt.Width;
            _dropLine.Visibility = Visibility.Visible;
        }
        else _dropLine.Visibility = Visibility.Collapsed;
    }

    private void EndHandleDrag(PointerRoutedEventArgs e, bool cancelled)
    {
        if (_dragSrc is not { } src) return;
        // The moving flag is read before the drag state is reset, because the reset clears it.
        bool moving = _dragMoving;
        _dragSrc = null;
        _dragMoving = false;
        HideDropLine();
        src.From.View.SetDragHighlight(-1);
        if (!moving) return;            // an unmoving hold is just a press
        // This is set even when the drag is then cancelled, so a moved-then-cancelled drag never
        // counts as a click.
        _suppressClick = true;          // the release click that follows must do nothing
        if (cancelled || _surface == null) return;
        Point p = e.GetCurrentPoint(_surface).Position;
        // A line drop inside the source box ends the drag here, whether or not it succeeds. The
        // handle is re-placed only when the drop changed something.
        if (LineTargetAt(src, p) is { } ld) { if (src.From.View.LineDrop(ld.At)) PlaceHandle(); return; }
        if (DropTargetAt(p) is not { } tgt) return;
        var moved = DropBlock(src.From.View, src.Line, src.Picks, tgt.Frame.View, tgt.Line, tgt.After);
        // Null means the block was dropped beside itself, so there is no toast and no
        // re-placement.
        if (moved == null) return;
        if (moved == false) Host?.Toast("That block can't go there");
        PlaceHandle();
    }

    // Moves the block at line - or the picks - beside toLine in to. Null when a drop
    // beside its own block changes nothing; false when the move can't be made.
    internal bool? DropBlock(BoxTextView from, int line, bool picks, BoxTextView to, int toLine, bool after)
    {
        // Picks spread over more than one box move together.
        if (picks && OrderedViews().Where(v => v.HasPicks).ToList() is { Count: > 1 } picked)
            return !to.HasPicks && BoxTextView.MovePicksAcross(picked, to, toLine, after,
                PageId == null ? null : _source.LivePageOf(PageId));
        var span = from.BlockSpanAt(line);
        // A line with no block can't be moved, and the caller shows the refusal toast.
        if (span == null) return false;
        var move = PickRules.Plan(from == to, toLine, span.FirstLine, span.LastLine);
        if (move == PickRules.Drop.None && !picks) return null;   // beside own block
        return move == PickRules.Drop.Across
            ? BoxTextView.MoveAcross(from, line, picks, to, toLine, after,
                PageId == null ? null : _source.LivePageOf(PageId))
            : picks ? from.PickMoveTo(toLine, after) : from.BlockMoveTo(line, toLine, after);
    }

    // The box under the pointer and the nearest block edge of it - what a drop lands
    // on - across every measured box.
    private Target DropTargetAt(Point p)
    {
        if (_surface == null) return null;
        // The first box whose padded bounds hold the point wins.
        foreach (var frame in _frames.Values)
        {
            var tv = frame.View;
            if (!tv.IsLoaded || !tv.Editable) continue;
            Point o;
            try { o = tv.TransformToVisual(_surface).TransformPoint(new Point(0, 0)); }
            catch (Exception) { continue; }
            // The hit area extends 14 past each side and 8 past the top and bottom. This lets a
            // drop land just outside a box's edge.
            if (p.X < o.X - 14 || p.X > o.X + tv.ActualWidth + 14 || p.Y < o.Y - 8 || p.Y > o.Y + tv.ActualHeight + 8) continue;
            double ly = p.Y - o.Y;
            int hit = Math.Max(0, tv.LineAtY(ly));   // the same band the hit test uses, so the line can't disagree with the edge
            if (tv.LineBand(hit) is not (double top, double height) || tv.BlockSpanAt(hit) is not { } sp) continue;
            // A pointer above the hit band's top, in the box's top margin, counts as before the
            // block, never after.
            bool after = ly >= top && PickRules.After(top, height, ly);
            // The drop edge is the block's outer edge: the bottom of its last line or the top of
            // its first. When that line has no band, the hit band is used.
            var (edgeTop, edgeHeight) = tv.LineBand(after ? sp.LastLine : sp.FirstLine) ?? (top, height);
            // For example, an edge band at top 40 with height 20 puts an after-drop at y 60.
            double blockY = after ? edgeTop + edgeHeight : edgeTop;
            return new Target(frame, hit, after, o.X, o.Y + blockY, tv.ActualWidth);
        }
        return null;
    }

    // Batches box moves while dragging: only the latest position is written, once
    // the pointer has rested for the quiet interval.
    private void QueueNudge(string pageId, string boxId, double x, double y)
    {
        _nudgePending = (pageId, boxId, x, y);
        // The timer is made once and reused. Stopping and restarting it on every nudge pushes the
        // write back, so it fires only after NudgeQuietMs with no new position. Each call
        // overwrites _nudgePending, so earlier positions are dropped, never written.
        if (_nudgeTimer == null)
        {
            _nudgeTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(NudgeQuietMs) };
            _nudgeTimer.Tick += (_, _) => FlushNudge();
        }
        _nudgeTimer.Stop();
        _nudgeTimer.Start();
    }

    private void FlushNudge()
    {
        _nudgeTimer?.Stop();
        // A tick with nothing pending writes nothing. The pending value is cleared before MoveBox,
        // so NudgeWrites counts only real writes.
        if (_nudgePending is not (var pageId, var boxId, var x, var y)) return;
        _nudgePending = null;
        NudgeWrites++;
        _source.MoveBox(pageId, boxId, x, y);
    }

    // An avatar click toggles following that person.
    private void ToggleFollow(PagePerson p)
    {
        // Clicking the person already followed ends the follow.
        if (_followId == p.Id) { StopFollow(); return; }
        _followId = p.Id;
        _followName = p.Name;
        _presenceKey = "";         // redraw the strip with its follow chrome
        DrawPresence();
        FollowStep();
    }

    private void StopFollow()
    {
        if (_followId == null) return;
        _followId = null;
        _followName = "";
        _presenceKey = "";
        DrawPresence();
    }

    // The reader's own gestures end following - scrolling, pressing, typing -
    // while the follow's own scrolls do not.
    private void WireFollow(ScrollViewer sv)
    {
        // Passing true for handledEventsToo means presses and wheel turns that a child already
        // handled still end following.
        sv.AddHandler(UIElement.PointerPressedEvent, new PointerEventHandler((_, _) => StopFollow()), true);
        sv.AddHandler(UIElement.PointerWheelChangedEvent, new PointerEventHandler((_, _) => StopFollow()), true);
        sv.AddHandler(UIElement.KeyDownEvent, new KeyEventHandler((_, e) =>
        {
            // The key args carry no modifier state, so Control is read from the current thread's
            // keyboard state.
            bool ctrl = InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Control)
                .HasFlag(global::Windows.UI.Core.CoreVirtualKeyStates.Down);
            if (FollowRules.KeyStops(e.Key.ToString(), ctrl)) StopFollow();
        }), true);
        sv.ViewChanging += (_, e) =>
        {
            // Only a change of vertical offset counts. Scrolls made while _followScrolling is set
            // are the follow's own and keep it going.
            if (_followId != null && !_followScrolling && e.FinalView.VerticalOffset != sv.VerticalOffset) StopFollow();
        };
    }

    // One follow move; a failure leaves the view as it is.
    private void FollowStep()
    {
        // Any exception from the follow move is swallowed.
        try { FollowStepCore(); }
        catch (Exception) { }
    }
}
