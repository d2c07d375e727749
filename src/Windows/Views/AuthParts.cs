using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;

namespace Jalrivio.Windows.Views;

/// <summary>
/// The pieces the sign-in, check-email and help screens share: the logo, the centred card, and
/// the accent, secondary and link buttons. Each takes the screen's brush lookup, so it follows
/// the screen's theme.
/// </summary>
internal static class AuthParts
{
    /// <summary>The app mark and name, centred.</summary>
    public static UIElement Logo(Func<string, Brush> b)
    {
        var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 10, HorizontalAlignment = HorizontalAlignment.Center };
        row.Children.Add(new Border
        {
            Width = 36, Height = 36, CornerRadius = new CornerRadius(9), Background = b("AccentSolid"),
            Child = Ui.Text("J", 20, b("TextOnAccent"), 700).With(t =>
            {
                t.HorizontalAlignment = HorizontalAlignment.Center;
                t.VerticalAlignment = VerticalAlignment.Center;
            }),
        });
        row.Children.Add(Ui.Text("Jalrivio", 20, b("Text"), 700).With(t => t.VerticalAlignment = VerticalAlignment.Center));
        AutomationProperties.SetName(row, "Jalrivio");
        return row;
    }

    /// <summary>The card the form sits in, centred on the screen.</summary>
    public static UIElement Frame(Func<string, Brush> b, StackPanel content) => new Border
    {
        Width = 400, Padding = new Thickness(32), CornerRadius = new CornerRadius(12),
        Background = b("BgElevated"), BorderBrush = b("Border"), BorderThickness = new Thickness(1),
        HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center,
        Child = content,
    };

    /// <summary>The form's main action: full width, in the accent colour.</summary>
    public static Button Accent(Func<string, Brush> b, string text, bool enabled, string id) =>
        Wide(text, id, enabled, b("AccentSolid"), b("TextOnAccent"), null);

    /// <summary>A full-width action under the main one.</summary>
    public static Button Secondary(Func<string, Brush> b, string text, bool enabled, string id) =>
        Wide(text, id, enabled, b("BgElevated"), b("Text"), b("Border"));

    /// <summary>Text that acts as a link.</summary>
    public static Button Link(Func<string, Brush> b, string text, double size, string id, bool bold = true)
    {
        var link = new Button
        {
            Style = Ui.Style("GhostButtonStyle"), Padding = new Thickness(2, 0, 2, 0), MinHeight = 0, MinWidth = 0,
            Content = Ui.Text(text, size, b("Accent"), bold ? 600 : 400),
        };
        AutomationProperties.SetAutomationId(link, id);
        AutomationProperties.SetName(link, text);
        return link;
    }

    private static Button Wide(string text, string id, bool enabled, Brush bg, Brush fg, Brush? border)
    {
        var button = new Button
        {
            Height = 40, HorizontalAlignment = HorizontalAlignment.Stretch, HorizontalContentAlignment = HorizontalAlignment.Center,
            CornerRadius = new CornerRadius(8), IsEnabled = enabled, Background = bg, Foreground = fg,
            BorderBrush = border, BorderThickness = new Thickness(border is null ? 0 : 1),
            Content = Ui.Text(text, 14, fg, 600),
        };
        AutomationProperties.SetAutomationId(button, id);
        AutomationProperties.SetName(button, text);
        return button;
    }
}
