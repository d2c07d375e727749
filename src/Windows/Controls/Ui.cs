using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;

namespace Jalrivio.Windows.Controls;

/// <summary>The small builders the code-built views share: text, buttons, colours and lines.</summary>
internal static class Ui
{
    public static readonly FontFamily Font = new("Segoe UI Variable Text, Segoe UI");
    public static readonly FontFamily Mono = new("Cascadia Mono, Consolas");

    /// <summary>
    /// A text line. Weight is the CSS-style number (400 regular, 600 semibold); a lineHeight of 0
    /// keeps the font's own; tracking is in em (0.04 is 4% of the size), as the designs give it.
    /// </summary>
    public static TextBlock Text(string text, double size, Brush? brush, int weight = 400, double lineHeight = 0, double tracking = 0)
    {
        var t = new TextBlock
        {
            Text = text,
            FontSize = size,
            FontFamily = Font,
            FontWeight = new global::Windows.UI.Text.FontWeight { Weight = (ushort)weight },
            TextTrimming = TextTrimming.CharacterEllipsis,
        };
        if (brush != null) t.Foreground = brush;
        if (lineHeight > 0)
        {
            t.LineHeight = lineHeight;
            t.LineStackingStrategy = LineStackingStrategy.BlockLineHeight;
        }
        // CharacterSpacing is in thousandths of an em.
        if (tracking != 0) t.CharacterSpacing = (int)Math.Round(tracking * 1000);
        return t;
    }

    /// <summary>A style from App.xaml's resources; a missing key throws.</summary>
    public static Style Style(string key) => (Style)Application.Current.Resources[key];

    /// <summary>A borderless square button holding one icon, named by its tooltip.</summary>
    public static Button IconButton(string icon, double size, double width = 28, double height = 28, string tooltip = "", double radius = 6)
    {
        var b = new Button
        {
            Content = new Icon(icon, size),
            Width = width,
            Height = height,
            Padding = new Thickness(0),
            CornerRadius = new CornerRadius(radius),
            Style = Style("GhostButtonStyle"),
        };
        if (tooltip.Length > 0)
        {
            ToolTipService.SetToolTip(b, tooltip);
            AutomationProperties.SetName(b, tooltip);
        }
        return b;
    }

    /// <summary>A button with any content and a click handler, in the ghost style.</summary>
    public static Button Button(UIElement content, RoutedEventHandler click)
    {
        var b = new Button { Content = content, Style = Style("GhostButtonStyle") };
        b.Click += click;
        return b;
    }

    /// <summary>"#rrggbb" or "#aarrggbb" as a colour; anything else is grey.</summary>
    public static global::Windows.UI.Color ColorOf(string hex)
    {
        var h = (hex ?? "").TrimStart('#');
        try
        {
            if (h.Length == 6) return PrintRender.Hex(h);
            if (h.Length == 8)
                return global::Windows.UI.Color.FromArgb(Convert.ToByte(h[..2], 16),
                    Convert.ToByte(h[2..4], 16), Convert.ToByte(h[4..6], 16), Convert.ToByte(h[6..8], 16));
        }
        catch (FormatException) { }
        return global::Windows.UI.Color.FromArgb(0xFF, 0x88, 0x88, 0x88);
    }

    public static Brush Hex(string hex) => new SolidColorBrush(ColorOf(hex));

    /// <summary>A round badge with white initials on the given colour.</summary>
    public static Border Avatar(string initials, int size, string hex) => new()
    {
        Width = size,
        Height = size,
        CornerRadius = new CornerRadius(size / 2.0),
        Background = Hex(hex),
        Child = new TextBlock
        {
            Text = initials,
            FontSize = Math.Max(8, size * 0.42),
            FontFamily = Font,
            FontWeight = new global::Windows.UI.Text.FontWeight { Weight = 600 },
            Foreground = new SolidColorBrush(Microsoft.UI.Colors.White),
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
        },
    };

    /// <summary>A one-pixel horizontal rule.</summary>
    public static FrameworkElement HLine(Brush brush) => new Border
    {
        Height = 1,
        Background = brush,
        HorizontalAlignment = HorizontalAlignment.Stretch,
    };

    /// <summary>A bordered, rounded card around the panel, coloured for the theme it is shown in.</summary>
    public static Border Card(StackPanel content)
    {
        var card = new Border
        {
            Child = content,
            Padding = new Thickness(16),
            CornerRadius = new CornerRadius(8),
            BorderThickness = new Thickness(1),
        };
        void Paint()
        {
            card.Background = ThemeBrushes.Get("BgElevated", card);
            card.BorderBrush = ThemeBrushes.Get("Border", card);
        }
        card.Loaded += (_, _) => Paint();
        card.ActualThemeChanged += (_, _) => Paint();
        return card;
    }

    /// <summary>Adds the element to the grid in the given cell.</summary>
    public static void Child(Grid grid, UIElement element, int col = 0, int row = 0)
    {
        Grid.SetColumn((FrameworkElement)element, col);
        Grid.SetRow((FrameworkElement)element, row);
        grid.Children.Add(element);
    }

    /// <summary>A vertical stack of the elements.</summary>
    public static StackPanel Stack(params UIElement[] children)
    {
        var s = new StackPanel();
        foreach (var c in children) s.Children.Add(c);
        return s;
    }

    /// <summary>Opens the menu under the element.</summary>
    public static void Menu(MenuFlyout menu, FrameworkElement target) =>
        menu.ShowAt(target, new FlyoutShowOptions { Placement = FlyoutPlacementMode.BottomEdgeAlignedLeft });
}
