namespace Jalrivio.Windows.Text;

/// <summary>A cell's merge extent.</summary>
/// <param name="ColSpan">Columns the cell spans.</param>
/// <param name="RowSpan">Rows the cell spans.</param>
/// <param name="Background">The shading behind the cell, or <c>null</c>.</param>
/// <param name="ColWidth">The widths of the merged cell's own columns, or <c>null</c>.</param>
public sealed record CellSpan(int ColSpan, int RowSpan,
	string? Background = null, IReadOnlyList<double>? ColWidth = null);
