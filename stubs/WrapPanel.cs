// Stands in for CommunityToolkit's WrapPanel (package CommunityToolkit.WinUI.Controls.Primitives,
// namespace CommunityToolkit.WinUI.Controls) off Windows, where the package is not served.
// A small working panel: children flow left to right and wrap to a new row when the width runs out.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Foundation;

namespace CommunityToolkit.WinUI.Controls;

public partial class WrapPanel : Panel
{
    public double HorizontalSpacing { get; set; }
    public double VerticalSpacing { get; set; }

    protected override Size MeasureOverride(Size availableSize)
    {
        double x = 0, y = 0, row = 0, width = 0;
        foreach (var child in Children)
        {
            child.Measure(new Size(availableSize.Width, double.PositiveInfinity));
            var s = child.DesiredSize;
            if (x > 0 && x + s.Width > availableSize.Width)
            {
                y += row + VerticalSpacing;
                x = 0;
                row = 0;
            }
            x += s.Width + HorizontalSpacing;
            width = Math.Max(width, x - HorizontalSpacing);
            row = Math.Max(row, s.Height);
        }
        return new Size(width, y + row);
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        double x = 0, y = 0, row = 0;
        foreach (var child in Children)
        {
            var s = child.DesiredSize;
            if (x > 0 && x + s.Width > finalSize.Width)
            {
                y += row + VerticalSpacing;
                x = 0;
                row = 0;
            }
            child.Arrange(new Rect(x, y, s.Width, s.Height));
            x += s.Width + HorizontalSpacing;
            row = Math.Max(row, s.Height);
        }
        return finalSize;
    }
}
