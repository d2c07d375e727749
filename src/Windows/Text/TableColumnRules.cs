using System.Text.Json;

namespace Jalrivio.Windows.Text;

/// <summary>
/// Column widths of a table grid: where each column's edges fall, and what dragging one does.
/// </summary>
internal static class TableColumnRules
{
    /// <summary>A column can't be dragged narrower than this.</summary>
    public const double MinWidth = 25;
    /// <summary>The least a column gets, whether its width is set or shared.</summary>
    public const double AutoMin = 25;

    /// <summary>
    /// Where each column's edges fall, as offsets from the grid's left edge — cols+1 of them. A column whose
    /// width is 0 shares what's left of the total with the other unset ones; the ones that have one keep it.
    /// </summary>
    public static double[] Edges(IReadOnlyList<double>? widths, int cols, double total)
    {
        // Fewer than one column counts as one, so there are always at least two edges.
        cols = Math.Max(1, cols);
        var own = new double[cols];
        double set = 0;
        int auto = 0;
        for (int c = 0; c < cols; c++)
        {
            // Missing or non-positive widths count as unset and share the remainder.
            var w = widths != null && c < widths.Count ? widths[c] : 0;
            // A set width under AutoMin is raised to it, and the raised value counts toward the
            // set total.
            if (w > 0) { own[c] = Math.Max(AutoMin, w); set += own[c]; }
            else auto++;
        }
        // With total 600 and widths [200, 0, 0], each unset column gets (600−200)/2 = 200, giving
        // edges 0, 200, 400, 600. When the set widths leave less than AutoMin each, the share
        // stays at AutoMin and the last edge passes the total.
        var share = auto == 0 ? 0 : Math.Max(AutoMin, (total - set) / auto);
        var edges = new double[cols + 1];
        for (int c = 0; c < cols; c++) edges[c + 1] = edges[c] + (own[c] > 0 ? own[c] : share);
        return edges;
    }

    /// <summary>A column's width once dragged: its width then the cursor's way, rounded, at least <see cref="MinWidth"/>.</summary>
    public static double Dragged(double start, double dx) => Math.Max(MinWidth, Math.Round(start + dx));

    /// <summary><c>typeArgs</c> for setting one column's width.</summary>
    public static string Args(int col, double width) => JsonSerializer.Serialize(new { col, width });
}
