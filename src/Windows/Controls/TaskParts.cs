using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Controls;

/// Shared task visuals: the priority checkbox circle and the due-date colouring
/// (overdue red, today green, soon amber).
internal static class TaskParts
{
    /// Task checkbox: P1–P3 draw a ring in the priority colour over its soft tint; other
    /// priorities a muted ring. Done fills the circle with the ring colour and a white check.
    public static UIElement Circle(Func<string, Brush> b, int priority, bool done, double size = 18)
    {
        // Priorities other than 1–3 have no tint, so an open circle for them is transparent.
        var (border, tint) = priority switch
        {
            1 => (b("P1"), b("P1Soft")),
            2 => (b("P2"), b("P2Soft")),
            3 => (b("P3"), b("P3Soft")),
            _ => (b("TextMuted"), (Brush?)null),
        };
        // A radius of half the size makes a circle. At 18 the radius is 9 and the check is about
        // 11.2 wide.
        return new Border
        {
            Width = size, Height = size, CornerRadius = new(size / 2), BorderBrush = border, BorderThickness = new(1.6),
            Background = done ? border : tint ?? new SolidColorBrush(Colors.Transparent),
            Child = done
                ? new Icon("check", size * 0.62, new SolidColorBrush(Colors.White))
                    { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, StrokeUnits = 3 }
                : null,
        };
    }

    /// Overdue red / today green / soon amber / otherwise secondary.
    public static Brush ToneBrush(Func<string, Brush> b, DueTone tone) => tone switch
    {
        DueTone.Overdue => b("Danger"),
        DueTone.Today => b("Success"),
        DueTone.Soon => b("Warn"),
        _ => b("Text2"),
    };

    /// <summary>
    /// This uses the same priority-to-key mapping as Circle's ring, so the two must change
    /// together.
    /// </summary>
    public static Brush PriorityBrush(Func<string, Brush> b, int p) => p switch
    {
        1 => b("P1"), 2 => b("P2"), 3 => b("P3"), _ => b("TextMuted"),
    };

    /// An icon followed by a text, side by side.
    public static StackPanel IconText(string icon, double iconSize, string text, double textSize,
        Brush iconBrush, Brush textBrush, int weight = 400)
        => new()
        {
            Orientation = Orientation.Horizontal, Spacing = 4, VerticalAlignment = VerticalAlignment.Center,
            Children =
            {
                new Icon(icon, iconSize, iconBrush) { VerticalAlignment = VerticalAlignment.Center },
                Ui.Text(text, textSize, textBrush, weight),
            },
        };
}
