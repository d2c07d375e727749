/*
 * Groups the view's consecutive table lines into tables and gives each line a grid row and column.
 * It walks the per-table shapes (lines per cell, per row) in document order, taking the next shape
 * for each table. Merge spans mark later grid slots as taken, so following cells shift right.
 * Fixed column widths from the spans are gathered per grid column.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalrivio.Native;

namespace Jalrivio.Windows.Text;

/// <summary>Where a table lives on screen and how its cells lay out, lifted from the document
/// model and the engine's per-cell merge spans. A selection (Whole, Row, Column or Cell) is
/// resolved against this, so the handle, the row and column highlights, and the outline agree.</summary>
public static class TableMap
{
    /// <summary>
    /// Returns one layout per table found, in order; the same table index selects both the shape
    /// and the optional spans entry.
    /// </summary>
    public static List<TableLayoutInfo> Find(
        IReadOnlyList<ViewLine> lines,
        IReadOnlyList<List<List<int>>> shapes,
        IReadOnlyList<List<List<CellSpan>>>? spans = null)
    {
        var tables = new List<TableLayoutInfo>();
        int table = 0;
        int i = 0;
        while (i < lines.Count)
        {
            if (!Metrics.InTable(lines[i]))
            {
                i++;
                continue;
            }
            // The end index is one past the last line of this run of adjacent table lines.
            int end = i;
            while (end < lines.Count && Metrics.InTable(lines[end]))
            {
                end++;
            }
            int start = i;
            // One run of table lines can hold several tables back to back; each pass uses up the
            // lines its shape covers, and the next shape starts there.
            while (start < end)
            {
                // When the lines hold more tables than there are shapes, the shape is null and the
                // fallback layout below is used.
                List<List<int>>? shape = table < shapes.Count ? shapes[table] : null;
                List<List<CellSpan>>? spanOfTable = spans is not null && table < spans.Count ? spans[table] : null;
                table++;
                var cells = new List<TableCell>();
                var widths = new Dictionary<int, double>();
                int row = start;
                int rows = 0;
                int columns = 0;
                if (shape is null)
                {
                    // Without a known shape: a single row, one cell per line.
                    while (row < end)
                    {
                        // In this fallback every line is a column of row 0, so columns equals the
                        // number of lines in the run.
                        cells.Add(new TableCell(row, 0, row - start, Metrics.InTableHeader(lines[row])));
                        row++;
                    }
                    rows = 1;
                    columns = end - start;
                }
                else
                {
                    // Columns already covered by a merge from an earlier cell are skipped.
                    var occupied = new HashSet<(int R, int C)>();
                    for (int r = 0; r < shape.Count && row < end; r++)
                    {
                        int column = 0;
                        for (int cell = 0; cell < shape[r].Count && row < end; cell++)
                        {
                            // Example: if cell (0,0) has RowSpan 2, then (1,0) is taken, so the
                            // first cell of row 1 lands in column 1.
                            while (occupied.Contains((r, column)))
                            {
                                column++;
                            }
                            CellSpan span = spanOfTable is not null && r < spanOfTable.Count && cell < spanOfTable[r].Count
                                ? spanOfTable[r][cell] : new CellSpan(1, 1);
                            // Fixed column widths, spread across the columns the cell covers.
                            if (span.ColWidth is not null)
                            {
                                for (int c = 0; c < span.ColSpan && c < span.ColWidth.Count; c++)
                                {
                                    if (span.ColWidth[c] > 0)
                                    {
                                        // The first positive width seen for a column is kept;
                                        // later or non-positive values are ignored.
                                        widths.TryAdd(column + c, span.ColWidth[c]);
                                    }
                                }
                            }
                            for (int dr = 0; dr < span.RowSpan; dr++)
                            {
                                for (int dc = 0; dc < span.ColSpan; dc++)
                                {
                                    occupied.Add((r + dr, column + dc));
                                }
                            }
                            int lines_in_cell = shape[r][cell];
                            // The row < end guard stops at the end of the run even when the shape
                            // lists more lines.
                            for (int line = 0; line < lines_in_cell && row < end; line++)
                            {
                                cells.Add(new TableCell(row, r, column, Metrics.InTableHeader(lines[row]),
                                    span.ColSpan, span.RowSpan, span.Background));
                                row++;
                            }
                            // Columns records the widest row including spans; cells with ColSpan 1
                            // and 2 give 3.
                            columns = Math.Max(columns, column + span.ColSpan);
                            column += span.ColSpan;
                        }
                        rows = Math.Max(rows, r + 1);
                    }
                }
                // A table always reports at least one row and one column, even with an empty
                // shape.
                int n = Math.Max(columns, 1);
                tables.Add(new TableLayoutInfo(start, row - start, Math.Max(rows, 1), n, cells,
                    widths.Count == 0 ? null : Enumerable.Range(0, n)
                        .Select(c => widths.TryGetValue(c, out double v) ? v : 0.0).ToList()));
                // If the shape used no lines, start still moves forward by one, so the loop always
                // progresses.
                start = Math.Max(row, start + 1);
            }
            // Scanning resumes after the run of table lines.
            i = end;
        }
        return tables;
    }
}
