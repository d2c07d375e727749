/*
 * Builds the round profile avatar: a square Border in the given colour holding the name's initials
 * in white semibold text, plus the hex colours offered for it.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Views;

/// <summary>The profile avatar: the name's initials on the chosen colour, and the colours to choose from.</summary>
internal static class UserBubble
{
    public static readonly IReadOnlyList<string> Palette =
        ["#f59e0b", "#ef4444", "#ec4899", "#8b5cf6", "#6366f1", "#3b82f6", "#06b6d4", "#10b981", "#84cc16", "#64748b"];

    public static global::Windows.UI.Color FromHex(string hex) => Ui.ColorOf(hex);

    /// <summary>
    /// A corner radius of half the size makes the square a circle; text is 40% of the size but at
    /// least 8, so size 40 gives 16 and size 16 gives 8, not 6.4.
    /// </summary>
    public static UIElement Avatar(string name, global::Windows.UI.Color color, int size) => new Border
    {
        Width = size,
        Height = size,
        CornerRadius = new CornerRadius(size / 2.0),
        Background = new SolidColorBrush(color),
        Child = new TextBlock
        {
            Text = AccountRules.Initials(name),
            FontSize = Math.Max(8, size * 0.4),
            FontFamily = Ui.Font,
            FontWeight = new global::Windows.UI.Text.FontWeight { Weight = 600 },
            Foreground = new SolidColorBrush(Microsoft.UI.Colors.White),
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
        },
    };
}
