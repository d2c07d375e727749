using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Jalrivio.Windows.Text;

/// <summary>What the print window's <c>requestData</c> returns: one or more print-layout documents.</summary>
/// <param name="Docs">The documents to print, in order.</param>
/// <param name="Name">The document name for the system's print queue.</param>
public sealed record PrintJob(string Name, IReadOnlyList<PrintDoc> Docs);

/// <summary>One line of a page in print's layout: box ids side by side. A row with one id is a full-width band.</summary>
/// <param name="Ids">Box ids left to right. One id is a full-width row.</param>
/// <param name="Widths">Fractions of the unit width, one per box.</param>
public sealed record PRow(IReadOnlyList<string> Ids, IReadOnlyList<double> Widths);

/// <summary>A box's root-space rectangle: what <see cref="PrintFlow"/> reads.</summary>
public readonly record struct PGeom(string Id, double X, double Y, double W, bool Wide, double H);

/// <summary>
/// The print layout. One DOM-free module that orders boxes by one rule: top to bottom, a full-width box is its own line, and a box
/// joins the current line only when it starts above the line's bottom and its horizontal range overlaps none of the line's boxes.
/// Width fractions come from each box's width alone.
/// </summary>
public static class PrintFlow
{
    /// <summary>printFlow's floors and gap: the paper width, the narrowest a column may be, and the gap between columns on one line.</summary>
    public const double PaperWidth = 670;
    /// <summary>
    /// Example with three columns: usable width is 670 - 2 × 24 = 622, and each column's share of
    /// that must reach 200.
    /// </summary>
    public const double MinColumn = 200;
    public const double ColumnGap = 24;

    /// <summary>Read order — top to bottom, then left to right, then by id.</summary>
    public static List<PGeom> ReadingOrder(IEnumerable<PGeom> boxes) =>
        boxes.OrderBy(b => b.Y).ThenBy(b => b.X).ThenBy(b => b.Id, StringComparer.Ordinal).ToList();

    /// <summary>Horizontal overlap. Vertical overlap does <b>not</b> belong here: two boxes can share a height for a bit and still be
    /// different columns.</summary>
    private static bool OverlapsX(PGeom a, PGeom b) => a.X < b.X + b.W && b.X < a.X + a.W;

    /// <summary>Lay the boxes out (root space) as rows of columns. A full-width box is its own row; boxes side by side, with no
    /// horizontal overlap, share one, in order; and a line whose columns would be narrower than <see cref="MinColumn"/> on paper is
    /// stacked, one box per row. The fractions are each box's width over the line's total.</summary>
    public static List<PRow> Rows(IReadOnlyList<PGeom> boxes, double paperWidth = PaperWidth)
    {
        // Group into lines: a box joins the line while it starts above the line's bottom and overlaps none of its boxes
        // horizontally. A full-width box is a line on its own.
        //
        // The line's bottom is tracked, not a per-box overlap test.
        var lines = new List<List<PGeom>>();
        var line = new List<PGeom>();
        // Only read once the line has a box, so the starting value never decides a join.
        var lineBottom = double.NegativeInfinity;
        foreach (var b in ReadingOrder(boxes))
        {
            // A wide box neither joins a line nor takes others into its own. The first box of a
            // line is the one that started it, so checking it is enough.
            if (line.Count > 0 && !b.Wide && !line[0].Wide && b.Y < lineBottom && line.All(o => !OverlapsX(o, b)))
            {
                line.Add(b);
                // The bottom grows to the line's tallest box. A later box that starts below the
                // first box but above a taller neighbour still joins.
                lineBottom = Math.Max(lineBottom, b.Y + b.H);
            }
            else { if (line.Count > 0) lines.Add(line); line = new List<PGeom> { b }; lineBottom = b.Y + b.H; }
        }
        if (line.Count > 0) lines.Add(line);

        var rows = new List<PRow>();
        foreach (var ln in lines)
        {
            // The line's columns, left to right.
            var cols = ln.OrderBy(b => b.X).ThenBy(b => b.Y).ToList();
            if (cols.Count == 1) { rows.Add(new PRow(new[] { cols[0].Id }, new[] { 1.0 })); continue; }
            // A width of zero or less counts as 1. The total is then never zero, and every column
            // keeps some share.
            var total = cols.Sum(b => Math.Max(1, b.W));
            var usable = paperWidth - ColumnGap * (cols.Count - 1);
            var fracs = cols.Select(b => Math.Max(1, b.W) / total).ToList();
            // Example: widths 300 and 100 give fractions 0.75 and 0.25. Usable width is 670 - 24 =
            // 646, and 0.25 × 646 = 161.5, under 200, so the line is stacked.
            if (fracs.All(f => f * usable >= MinColumn)) rows.Add(new PRow(cols.Select(b => b.Id).ToList(), fracs));
            else foreach (var b in ReadingOrder(ln)) rows.Add(new PRow(new[] { b.Id }, new[] { 1.0 })); // too narrow for paper: stack
        }
        return rows;
    }

    /// <summary>Image sources in block order across the page documents, each once, so they can be loaded before page one.</summary>
    public static List<string> ImageSources(PrintJob job)
    {
        // The set keeps a source that appears several times only once.
        var seen = new HashSet<string>();
        void Walk(IEnumerable<PBlock> blocks)
        {
            foreach (var b in blocks)
                switch (b)
                {
                    case PImage img:
                        // An image with an empty source is skipped.
                        if (img.Src.Length > 0) seen.Add(img.Src);
                        break;
                    // Quotes, callouts and table cells are walked recursively. Other block kinds
                    // hold no images.
                    case PQuote q: Walk(q.Blocks); break;
                    case PCallout c: Walk(c.Blocks); break;
                    case PTable tb:
                        foreach (var row in tb.Rows) foreach (var cell in row) Walk(cell.Blocks);
                        break;
                }
        }
        // Contents documents hold no blocks, so only page documents are walked.
        foreach (var page in job.Docs.OfType<PrintPageDoc>())
            foreach (var box in page.Boxes) Walk(box.Blocks);
        return seen.ToList();
    }

    /// <summary>A span's rough height for the offscreen layout pass, which just has to measure tables, code and images.</summary>
    public static double EstimateHeight(IReadOnlyList<PBlock> blocks)
    {
        double h = 16;
        foreach (var b in blocks)
            h += b switch { PImage => 240, PTable tb => 36 * Math.Max(1, tb.Rows.Count), PCode => 120, _ => 30 };
        return h;
    }
}
