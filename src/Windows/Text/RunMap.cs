using System;
using System.Collections.Generic;
using System.Linq;
using Jalrivio.Native;

namespace Jalrivio.Windows.Text;

/// <summary>
/// One run of a line: a span of view text with one resolved style. A single styled text node
/// can own only one format, so a line with mixed formatting is several of these, laid side by
/// side in a horizontal panel.
/// </summary>
public readonly record struct StyledRange(int Start, int Len, RunStyle Style)
{
    /// <summary>The view offset one past the run's last character.</summary>
    public int End => Start + Len;
}

/// <summary>
/// How the editor's line-major view maps to the RUI text tree, and back: one
/// <see cref="ViewLine"/> per block, a few runs per line, and the editor's offsets carry over
/// unchanged.
/// </summary>
public static class RunMap
{
    /// <summary>A line cut into runs that together cover the whole line with no gaps.</summary>
    public static List<StyledRange> Resolve(ViewLine line)
    {
        var len = (int)line.Len;
        var runs = new List<StyledRange>();
        var at = 0;
        // Runs are sorted by start, and each start is raised to the end of the previous one, so
        // where runs overlap the earlier run keeps the overlapped text.
        foreach (var run in line.Runs.OrderBy(r => r.From))
        {
            var from = Math.Max(at, (int)run.From);
            var to = Math.Min(len, (int)(run.From + run.Len));
            // Skips runs that are empty, fully covered by earlier runs, or past the line's end.
            if (to <= from)
                continue;
            // Fills a gap before this run with plain text. With length 10 and one run at 2..5, the
            // result is plain 0..2, styled 2..5, plain 5..10.
            if (from > at)
                runs.Add(new StyledRange(at, from - at, RunStyle.Plain));
            runs.Add(new StyledRange(from, to - from, RunStyle.Of(run.Marks)));
            at = to;
        }
        if (at < len)
            runs.Add(new StyledRange(at, len - at, RunStyle.Plain));
        return runs;
    }

    /// <summary>The index of the line containing <paramref name="offset"/> — start-inclusive, so
    /// the shared offset at a block boundary belongs to the block after it.</summary>
    public static int LineAt(IReadOnlyList<ViewLine> lines, int offset)
    {
        // -1 tells callers there are no lines.
        if (lines.Count == 0)
            return -1;
        var lo = 0;
        var hi = lines.Count - 1;
        while (lo < hi)
        {
            // Rounding up makes lo advance when hi is lo + 1, so the loop cannot stall. An offset
            // before the first line gives 0.
            var mid = (lo + hi + 1) / 2;
            if (lines[mid].Offset <= offset)
                lo = mid;
            else
                hi = mid - 1;
        }
        return lo;
    }

    /// <summary>The (line index, column) for a view offset.</summary>
    public static (int Index, int Col) ToLine(IReadOnlyList<ViewLine> lines, int offset)
    {
        var i = LineAt(lines, offset);
        if (i < 0)
            return (-1, 0);
        // The column is clamped to the line, so an offset past the last line lands at its end.
        return (i, Math.Clamp(offset - (int)lines[i].Offset, 0, (int)lines[i].Len));
    }

    /// <summary>The view offset of a position on a line.</summary>
    public static int ToView(ViewLine line, int col) => (int)line.Offset + col;

    /// <summary>The text of a line, clamped to the view.</summary>
    public static string TextOf(string view, ViewLine line)
    {
        // Clamping makes a line that reaches past the view text give a shorter or empty string
        // instead of throwing.
        var start = Math.Clamp((int)line.Offset, 0, view.Length);
        var len = Math.Clamp((int)line.Len, 0, view.Length - start);
        return view[start..(start + len)];
    }

    /// <summary>The style active at a column; a column at the end of the last run takes that
    /// run's style.</summary>
    public static RunStyle StyleAt(IReadOnlyList<StyledRange> runs, int col)
    {
        foreach (var run in runs)
        {
            if (col >= run.Start && col < run.End)
                return run.Style;
        }
        return runs.Count > 0 && col == runs[^1].End ? runs[^1].Style : RunStyle.Plain;
    }

    /// <summary>The part of a view-offset range that falls on a line, as columns clamped to the
    /// line — <c>null</c> when the range misses the line.</summary>
    public static (int From, int To)? SelectionIn(ViewLine line, int anchor, int head)
    {
        var lo = Math.Min(anchor, head);
        var hi = Math.Max(anchor, head);
        var at = (int)line.Offset;
        var end = at + (int)line.Len;
        // A range that ends exactly at the line's start misses the line. One that starts exactly
        // at its end still gives an empty (Len, Len).
        if (hi <= at || lo > end)
            return null;
        // At offset 10 with length 5, the range 12..20 gives (2, 5).
        return (Math.Max(lo, at) - at, Math.Min(hi, end) - at);
    }
}

/// <summary>
/// One editable cell of a streamed table: its line, its row and column, and how it spans.
/// </summary>
public sealed record TableCell(
    int Line,
    int Row,
    int Col,
    bool Header,
    int ColSpan = 1,
    int RowSpan = 1,
    string? Background = null);

/// <summary>A streamed table's structure: one line per cell, rows and columns as recorded at
/// creation.</summary>
public sealed record TableLayoutInfo(
    int FirstLine,
    int LineCount,
    int Rows,
    int Cols,
    IReadOnlyList<TableCell> Cells,
    IReadOnlyList<double>? ColWidths = null);
