using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Windows.System;
namespace Jalrivio.Windows.Controls;

/// <summary>
/// A full-window layer for popups above the freeform canvas. The scrim click-dismiss and
/// CloseAll / IsOpen handle the feeder / root-click dismissal. Toasts sit on top of any open layer
/// (a chip's undo toast must survive its own popover closing).
/// </summary>
internal sealed class OverlayHost : Grid
{
    /// <summary>stack, not a single slot: a popover can open over another (settings chip opens the
    /// connection panel from inside the scroll tray) and ESC must close the top one.</summary>
    internal sealed class Layer
    {
        /// <summary>
        /// Close only asks the host, because the host owns both the layer list and the child tree.
        /// </summary>
        public required Grid Root { get; init; }
        public Action? Closed { get; init; }
        public OverlayHost Host { get; init; }
        public void Close() => Host.Remove(this);
    }
    private readonly List<Layer> _layers = new();
    private readonly StackPanel _toasts = new()
    {
        VerticalAlignment = VerticalAlignment.Bottom, HorizontalAlignment = HorizontalAlignment.Center,
        Margin = new Thickness(0, 0, 0, 28), Spacing = 8, IsHitTestVisible = true,
    };

    public OverlayHost()
    {
        // Starts collapsed, so the full-window grid takes no input over the canvas until a layer
        // or toast appears.
        Visibility = Visibility.Collapsed;
        Background = null; // transparent overall: scrim is per-layer
        Children.Add(_toasts);
        // This and inserting layers before the toast lane keep toasts drawn above every open
        // layer.
        Microsoft.UI.Xaml.Controls.Canvas.SetZIndex(_toasts, 100);
    }

    public bool IsOpen => _layers.Count > 0;

    /// <param name="h">Horizontal alignment: pass Left/Right for left- or right-anchored chrome chips
    /// (tabs, btn) or Stretch for a full-width content band.</param>
    /// <param name="margin">Applied to the content, not to the full-window layer: margining the layer
    /// would slide the click-catcher.</param>
    /// <param name="closed">Runs when the layer leaves _layers for any reason: the chips
    /// clear their own open-state handles inside their close callbacks, but CloseAll clears them on the
    /// host without informing the chip, so the boot/preview flows could reopen one that already closed.
    /// Mirrors Pop.OnClosed, which is why every Pop layer carries it unconditionally.</param>
    /// <param name="closeOnScrim">True (the default, chip menus) closes on a click anywhere on the scrim.
    /// The Pop surface wires its own bounds-checked dismiss instead and passes false, because its
    /// scrim click is also how it reads a click on another row as an instant mode switch.</param>
    public Layer Show(FrameworkElement content, HorizontalAlignment h, VerticalAlignment v, Thickness margin,
        bool dim = true, Action? closed = null, bool closeOnScrim = true)
    {
        var root = new Grid { Background = dim ? ThemeBrushes.Get("BgOverlay", this) : new SolidColorBrush(Colors.Transparent), IsTabStop = false };
        var layer = new Layer { Root = root, Closed = closed, Host = this };
        // Only a press on the scrim itself counts. A press inside the content bubbles up with a
        // different OriginalSource and must not dismiss.
        if (closeOnScrim) root.PointerPressed += (_, e) => { if (e.OriginalSource == root) layer.Close(); };
        // Key events bubble up from the focused control, so Escape closes the layer that holds
        // focus. Marking it handled stops it from reaching the host and the canvas.
        root.KeyDown += (_, e) => { if (e.Key == VirtualKey.Escape) { e.Handled = true; layer.Close(); } };
        content.HorizontalAlignment = h; content.VerticalAlignment = v; content.Margin = margin;
        root.Children.Add(content);
        _layers.Add(layer);
        // _toasts is always the last child, so inserting at Count - 1 places the new layer above
        // earlier ones but below the toasts. With no layers open that index is 0.
        Children.Insert(Children.Count - 1, root); // beneath the toast lane
        Visibility = Visibility.Visible;
        return layer;
    }

    private void Remove(Layer l)
    {
        // A second close of the same layer stops here, so Closed runs at most once.
        if (!_layers.Remove(l)) return;
        Children.Remove(l.Root);
        // The host stays visible while any toast remains, even with no layers left.
        if (_layers.Count == 0 && _toasts.Children.Count == 0) Visibility = Visibility.Collapsed;
        // This runs last, after the layer has left _layers and the tree. The callback therefore
        // sees IsOpen updated and may open a new layer.
        l.Closed?.Invoke();
    }

    /// <remarks>Snapshot enumeration: Remove mutates _layers, so iterating _layers directly
    /// would throw.</remarks>
    public void CloseAll()
    {
        foreach (var l in _layers.ToList()) Remove(l);
    }

    public void Toast(string text, Brush fg, Brush bg, Brush border, Action? undo = null, Brush? accent = null)
    {
        UIElement content = Ui.Text(text, 13, fg, 500);
        // With an Undo action, Child stays null here and is set to the text-and-button row below.
        var toast = new Border
        {
            Background = bg, BorderBrush = border, BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(10),
            Padding = new Thickness(14, 9, 14, 9), Child = undo is null ? content : null, MaxWidth = 520,
            // An actionable toast is interactive content, so it takes hits (Undo needs the
            // click); informational toasts stay click-through.
            IsHitTestVisible = undo is not null,
        };
        if (undo is not null)
        {
            var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 14 };
            row.Children.Add(content);
            var btn = new Button
            {
                Style = Ui.Style("GhostButtonStyle"), Height = 24, Padding = new Thickness(8, 0, 8, 0), CornerRadius = new CornerRadius(6),
                Content = Ui.Text("Undo", 13, accent ?? fg, 650),
            };
            Microsoft.UI.Xaml.Automation.AutomationProperties.SetAutomationId(btn, "toast-undo");
            Microsoft.UI.Xaml.Automation.AutomationProperties.SetName(btn, "Undo");
            btn.Click += (_, _) =>
            {
                // The timer below still fires for this toast later. Removing an element that is no
                // longer a child just returns false.
                _toasts.Children.Remove(toast);
                if (_layers.Count == 0 && _toasts.Children.Count == 0) Visibility = Visibility.Collapsed;
                undo();
            };
            row.Children.Add(btn);
            toast.Child = row;
        }
        Microsoft.UI.Xaml.Automation.AutomationProperties.SetAutomationId(toast, "toast");
        Microsoft.UI.Xaml.Automation.AutomationProperties.SetName(toast, text);
        _toasts.Children.Add(toast);
        Visibility = Visibility.Visible;
        // Undo toasts stay 7000 ms instead of 3200 ms to leave time for the click. The
        // continuation runs off the UI thread, so the removal is queued back onto the dispatcher.
        _ = Task.Delay(undo is null ? 3200 : 7000).ContinueWith(_ => DispatcherQueue.TryEnqueue(() =>
        {
            _toasts.Children.Remove(toast);
            if (_layers.Count == 0 && _toasts.Children.Count == 0) Visibility = Visibility.Collapsed;
        }));
    }
}
