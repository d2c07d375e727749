using System.Collections.Generic;
using System.Linq;
using Jalrivio.Native;

namespace Jalrivio.Windows.Text;

/// <summary>
/// Shapes takes the widest row as the column count, so [[1,1],[1]] gives "2x2" and an empty table
/// "0x0". Merged counts each spanning cell once, however many cells it covers. Every Menu entry
/// passes "{}" as its arguments.
/// </summary>
public static class TableTools
{
    /// <summary>How many cells in a merge layout actually span more than one cell.</summary>
    public static int Merged(IReadOnlyList<List<List<CellSpan>>> spans) =>
        spans.Sum(t => t.Sum(r => r.Count(c => c.ColSpan > 1 || c.RowSpan > 1)));

    /// <summary>A table layout as "RxC" per table.</summary>
    public static string Shapes(IReadOnlyList<List<List<int>>> tables) =>
        string.Join(",", tables.Select(t => $"{t.Count}x{(t.Count == 0 ? 0 : t.Max(r => r.Count))}"));

    /// <summary>The table context menu as (label, command, arguments); empty entries are separators.</summary>
    public static readonly IReadOnlyList<(string Label, string Command, string Args)> Menu = new (string, string, string)[]
    {
        ("Insert row above", "addRowBefore", "{}"),
        ("Insert row below", "addRowAfter", "{}"),
        ("Insert column left", "addColumnBefore", "{}"),
        ("Insert column right", "addColumnAfter", "{}"),
        ("", "", ""),
        ("Header row", "toggleHeaderRow", "{}"),
        ("", "", ""),
        ("Merge cells", "mergeRight", "{}"),
        ("Merge with cell below", "mergeDown", "{}"),
        ("Split cell", "splitCell", "{}"),
        ("", "", ""),
        ("Delete row", "deleteRow", "{}"),
        ("Delete column", "deleteColumn", "{}"),
        ("Delete table", "deleteTable", "{}"),
    };
}
