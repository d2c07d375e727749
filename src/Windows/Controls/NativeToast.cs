using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;

namespace Jalrivio.Windows.Controls;

/// <summary>
/// A short message shown at the bottom of a window for a few seconds, for code that has a XamlRoot
/// but no overlay. The theme is named ("Light" or "Dark"); anything else reads as Light.
/// </summary>
internal sealed class NativeToast
{
    private readonly string _message;
    private readonly ElementTheme _theme;

    public NativeToast(string message, string theme = "Light")
    {
        _message = message;
        _theme = theme == nameof(ElementTheme.Dark) ? ElementTheme.Dark : ElementTheme.Light;
    }

    /// <summary>Shows the toast in that root and closes it after four seconds.</summary>
    public NativeToast HostedIn(XamlRoot root)
    {
        var card = new Border
        {
            Padding = new Thickness(14, 9, 14, 9), CornerRadius = new CornerRadius(10), MaxWidth = 520,
            BorderThickness = new Thickness(1), RequestedTheme = _theme,
            Background = ThemeBrushes.Get("BgElevated", _theme), BorderBrush = ThemeBrushes.Get("Border", _theme),
        };
        var text = Ui.Text(_message, 13, ThemeBrushes.Get("Text", _theme), 500);
        text.TextWrapping = TextWrapping.Wrap;
        card.Child = text;
        var popup = new Popup { XamlRoot = root, Child = card, IsLightDismissEnabled = false };
        card.Loaded += (_, _) =>
        {
            popup.HorizontalOffset = Math.Max(0, (root.Size.Width - card.ActualWidth) / 2);
            popup.VerticalOffset = Math.Max(0, root.Size.Height - card.ActualHeight - 28);
        };
        popup.IsOpen = true;
        var timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(4) };
        timer.Tick += (_, _) => { timer.Stop(); popup.IsOpen = false; };
        timer.Start();
        return this;
    }
}
