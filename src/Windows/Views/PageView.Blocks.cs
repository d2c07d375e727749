using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using System.Linq;
using global::Windows.Foundation;

namespace Jalrivio.Windows.Views;

// The block-level platform of the page: the drag handle anchored to the hovered or caret line,
// and its menu targeting with a 450ms hover timer.
internal sealed partial class PageView
{
    // Ctrl+Shift+M from a layout: open the handle's menu for the focused block's current line.
    private void OnBlockMenu(BoxTextView view, int line)
    {
        // The shortcut may name a view that has unloaded or whose box is gone; such calls are
        // ignored.
        if (view.IsLoaded && _views.ContainsValue(view)) ShowBlockMenu(view, line, null);
    }

    /// <summary>
    /// The 450ms grace lets the pointer travel from a line to the handle without the handle
    /// vanishing.
    /// </summary>
    private static DispatcherTimer MakeHoverTimer() => new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(450) };

    // The grip handle — the one block verb list, wherever it is opened.
    private UIElement NewHandle()
    {
        var b = new Button { Style = Ui.Style("GhostButtonStyle"), Width = 22, Height = 26, Padding = new Thickness(0), CornerRadius = new CornerRadius(6), Visibility = Visibility.Collapsed, Content = new Icon("grip-vertical", 15, B("TextMuted")), AllowFocusOnInteraction = false, IsTabStop = false };
        AutomationProperties.SetAutomationId(b, "block-handle");
        AutomationProperties.SetName(b, "Block options");
        ToolTipService.SetToolTip(b, "Block options (Ctrl+Shift+M)");
        Microsoft.UI.Xaml.Controls.Canvas.SetZIndex(b, 10000); // above the text
        // The drag-to-reorder gesture.
        b.PointerPressed += (_, e) => e.Handled = true;          // a press on the handle goes no further
        // These are registered for handled events, so the drag handlers still run after the press
        // is marked handled.
        b.AddHandler(PointerPressedEvent, new PointerEventHandler((_, e) => BeginHandleDrag(e)), true);
        b.AddHandler(PointerMovedEvent, new PointerEventHandler((_, e) => MoveHandleDrag(e)), true);
        b.AddHandler(PointerReleasedEvent, new PointerEventHandler((_, e) => EndHandleDrag(e, false)), true);
        // Losing pointer capture ends the drag as cancelled.
        b.AddHandler(PointerCaptureLostEvent, new PointerEventHandler((_, e) => EndHandleDrag(e, true)), true);
        b.PointerEntered += (_, _) => { _overHandle = true; _hoverTimer.Stop(); };
        b.PointerExited += (_, _) => { _overHandle = false; _hoverTimer.Start(); };
        b.Click += (_, _) =>
        {
            // A set flag swallows exactly one click and then clears itself.
            if (_suppressClick) { _suppressClick = false; return; }
            if (HandleTarget() is { } target) ShowBlockMenu(target.frame.View, target.line, b);
        };
        _handle = b;
        // NewHandle can run again for a new handle, but the timer is shared. Wiring Tick once
        // avoids piling up handlers.
        if (!_hoverTimerWired)
        {
            _hoverTimerWired = true;
            _hoverTimer.Tick += (_, _) =>
            {
                _hoverTimer.Stop();
                // While the pointer rests on the handle, the hovered line stays.
                if (_overHandle) return;
                _hoverFrame = null; _hoverLine = -1; PlaceHandle();
            };
        }
        return b;
    }

    // Tracking is per-frame, not global: the current pointer surface decides whose line is hovered.
    private void WireHandle(BoxFrame f)
    {
        f.AddHandler(PointerMovedEvent, new PointerEventHandler((_, e) =>
        {
            if (!f.CanDrag) return; // a frame that can't be dragged shows no handle
            var p = e.GetCurrentPoint(f.View).Position;
            _hoverTimer.Stop();
            int line = f.View.LineAtY(p.Y);
            // Same frame and line: the handle is already in place.
            if (ReferenceEquals(_hoverFrame, f) && _hoverLine == line) return;
            _hoverFrame = f; _hoverLine = line; PlaceHandle();
        }), true);
        // Only the frame that owns the hover starts the timer, so leaving a frame the hover
        // already moved off changes nothing.
        f.PointerExited += (_, _) => { if (ReferenceEquals(_hoverFrame, f)) _hoverTimer.Start(); };
    }

    // Which line the handle addresses: a hovered line in another box if any, else the focused block's caret line.
    private (BoxFrame frame, int line)? HandleTarget()
    {
        BoxFrame focusedFrame = null;
        var caret = BoxTextView.Focused;
        // A focused frame counts only if it can be dragged.
        if (caret != null) foreach (var f in _frames.Values) if (ReferenceEquals(f.View, caret) && f.CanDrag) focusedFrame = f;
        var hover = _hoverFrame;
        // Hover wins only in a box other than the focused one; inside the focused box the caret
        // line wins. A hover frame that has unloaded or been removed is ignored.
        if (hover != null && _hoverLine >= 0 && hover.View.IsLoaded && _frames.ContainsValue(hover) && !ReferenceEquals(hover, focusedFrame)) return (hover, _hoverLine);
        if (focusedFrame != null) return (focusedFrame, focusedFrame.View.CaretLineIndex);
        return null;
    }

    // Pin the handle to the top of its line, centred within at most the first 40px of it —
    // a tall line never gets its handle pushed to its middle.
    private void PlaceHandle()
    {
        if (_handle is null || _surface is null) return;
        (BoxFrame frame, int line)? target;
        if (HandleTarget() is { } t && t.line >= 0 && t.frame.View.LineBand(t.line) is { } band && t.frame.View.IsLoaded) target = t;
        else { _handle.Visibility = Visibility.Collapsed; return; }
        try
        {
            var p = target.Value.frame.View.TransformToVisual(_surface).TransformPoint(new Point(0, band.Item1));
            // Sits 26px left of the frame: the 22px handle plus a 4px gap, clamped at the surface
            // edge.
            Microsoft.UI.Xaml.Controls.Canvas.SetLeft(_handle, Math.Max(0, target.Value.frame.X - 26));
            // For example, a 20px line gives max(0, -3) = 0 and sits flush at the top. A 30px line
            // gives 2. A 100px line is capped at 40, giving 7.
            Microsoft.UI.Xaml.Controls.Canvas.SetTop(_handle, p.Y + Math.Max(0, (Math.Min(band.Item2, 40) - 26) / 2));
            _handle.Visibility = Visibility.Visible;
        }
        catch (Exception) { _handle.Visibility = Visibility.Collapsed; } // layout not settled yet
    }
}
