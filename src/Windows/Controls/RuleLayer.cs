using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Controls;

/// <summary>The page's ruled lines or grid, drawn under the boxes.</summary>
internal static class RuleLayer
{
    /// <summary>Distance between two rules: the body text's line pitch.</summary>
    public const double Pitch = 27.2;

    /// <summary>Clears the canvas and draws the rules over its current width and the given height.</summary>
    public static void Paint(Canvas layer, RuleLines rules, double height, Brush brush)
    {
        layer.Children.Clear();
        if (rules == RuleLines.None) return;
        var width = layer.ActualWidth;
        for (var y = Pitch; y < height; y += Pitch)
            layer.Children.Add(new Line { X1 = 0, Y1 = y, X2 = width, Y2 = y, Stroke = brush, StrokeThickness = 1 });
        if (rules != RuleLines.Grid) return;
        for (var x = Pitch; x < width; x += Pitch)
            layer.Children.Add(new Line { X1 = x, Y1 = 0, X2 = x, Y2 = height, Stroke = brush, StrokeThickness = 1 });
    }
}
