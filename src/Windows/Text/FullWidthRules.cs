namespace Jalrivio.Windows.Text;

/// <summary>
/// What a full-width box stretches to: from the box's left edge to the canvas's right edge.
/// </summary>
internal static class FullWidthRules
{
    /// <summary>The least width a box is given, so a box dropped at the far right still has
    /// something to click.</summary>
    public const double MinBoxWidth = 120;

    /// <summary>
    /// The width a box settles at, given its left edge and the canvas's width — or the fallback
    /// when the canvas is not measured yet. Rounded down, and never below <see cref="MinBoxWidth"/>.
    /// </summary>
    public static double WideWidth(double x, double canvasWidth, double fallback) =>
        canvasWidth <= 0 ? fallback : Math.Max(MinBoxWidth, Math.Floor(canvasWidth - x));

}
