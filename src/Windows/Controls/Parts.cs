/*
 * Builds the placeholder a list shows while it is empty: a centred stack of icon, bold title and a
 * wrapped explanation capped at 360 wide. Its colours are never fixed when it is built; they are
 * read from the theme on load and again on each theme change.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;

namespace Jalrivio.Windows.Controls;

/// <summary>Small building blocks of lists.</summary>
internal static class Parts
{
    /// <summary>The centred icon, title and explanation a list shows while it has nothing in it.</summary>
    public static UIElement EmptyState(string icon, string title, string body)
    {
        var panel = new StackPanel { Spacing = 6, Padding = new Thickness(16, 24, 16, 24), HorizontalAlignment = HorizontalAlignment.Center };
        var glyph = new Icon(icon, 24) { HorizontalAlignment = HorizontalAlignment.Center };
        var head = Ui.Text(title, 14, null, 600);
        head.HorizontalAlignment = HorizontalAlignment.Center;
        var text = Ui.Text(body, 12.5, null);
        text.TextWrapping = TextWrapping.Wrap;
        text.TextTrimming = TextTrimming.None;
        text.TextAlignment = TextAlignment.Center;
        text.MaxWidth = 360;
        panel.Children.Add(glyph);
        panel.Children.Add(head);
        panel.Children.Add(text);
        // Brushes are looked up against the panel itself, so they match the theme it actually
        // renders in, including one inherited from a parent.
        void Paint()
        {
            glyph.Tint = ThemeBrushes.Get("TextMuted", panel);
            head.Foreground = ThemeBrushes.Get("Text", panel);
            text.Foreground = ThemeBrushes.Get("TextMuted", panel);
        }
        panel.Loaded += (_, _) => Paint();
        panel.ActualThemeChanged += (_, _) => Paint();
        AutomationProperties.SetName(panel, title);
        return panel;
    }
}
