/*
 * Turns a print job into plain text lines, one per document, row, block and contents entry. For a
 * page document it writes a header line, then the rows that PrintFlow.Rows builds from the boxes'
 * geometry, then each box's blocks. For a contents document it writes a header with
 * PrintFormat.ContentsSummary, then the indented tree. Documents that are neither kind add
 * nothing. Blocks calls itself for quotes and callouts, one level deeper each time.
 */
using System;
using System.Linq;
using System.Text;

namespace Jalrivio.Windows.Text;

/// <summary>
/// The job as text lines: one per document, row, block and contents entry. Rows are read out of the real packer instead of
/// restating its rules.
/// </summary>
public static class PrintReadout
{
    /// <summary>
    /// Everything goes into one StringBuilder, and Contents and Blocks append to that same builder.
    /// </summary>
    public static string Of(PrintJob job)
    {
        var sb = new StringBuilder();
        sb.Append("job=").Append(job.Name).Append(";docs=").Append(job.Docs.Count).Append('\n');
        foreach (var doc in job.Docs)
        {
            if (doc is PrintPageDoc page)
            {
                sb.Append(page.Selection ? "selection=" : "page=").Append(page.Title)
                  .Append(";icon=").Append(page.Icon ?? "")
                  .Append(";sub=").Append(page.Sub ?? "")
                  .Append(";boxes=").Append(page.Boxes.Count)
                  .Append(";ink=").Append(page.Ink?.Count ?? 0).Append('\n');
                // Rows runs at the default PaperWidth, so a line too narrow for paper shows up as
                // single-id rows here.
                var geom = page.Boxes.Select(b => new PGeom(b.Id, b.X, b.Y, b.W, b.Wide, b.H)).ToList();
                foreach (var r in PrintFlow.Rows(geom))
                    sb.Append("row:").Append(string.Join("+", r.Ids)).Append('\n');
                // Blocks start at depth 1, so a top-level block with Indent 0 gets two spaces.
                foreach (var b in page.Boxes) Blocks(sb, b.Blocks, 1);
            }
            else if (doc is PrintContentsDoc contents)
            {
                sb.Append("contents=").Append(contents.Root.Title)
                  .Append(";summary=").Append(PrintFormat.ContentsSummary(contents.Root)).Append('\n');
                Contents(sb, contents.Root.Children, 1);
            }
        }
        return sb.ToString();
    }

    /// <summary>One line per entry in tree order: <c>section: Work</c>, <c>  page: Notes</c>. Icons ride along when present.</summary>
    private static void Contents(StringBuilder sb, System.Collections.Generic.IReadOnlyList<ContentsNode> nodes, int depth)
    {
        foreach (var n in nodes)
        {
            // Any kind other than Page prints as a section.
            sb.Append(' ', depth * 2).Append(n.Kind == ContentsKind.Page ? "page: " : "section: ");
            sb.Append(n.Icon is { Length: > 0 } i ? i + " " : "")
              .Append(n.Title.Length == 0 ? "Untitled" : n.Title).Append('\n');
            Contents(sb, n.Children, depth + 1);
        }
    }

    public static void Blocks(StringBuilder sb, System.Collections.Generic.IReadOnlyList<PBlock> blocks, int depth)
    {
        foreach (var b in blocks)
        {
            // Depth and the block's own Indent add up: depth 1 with Indent 2 gives six spaces.
            string pad = new(' ', (depth + b.Indent) * 2);
            switch (b)
            {
                case PText t:
                    // A Check value wins over a Marker, so a checked item prints "[x] " even when
                    // it also has a marker.
                    var mark = t.Check is { } check ? (check ? "[x] " : "[ ] ") : t.Marker is { } m ? m + " " : "";
                    // Kinds other than H1 to H3 print as "p:". Newlines become " / " so each block
                    // stays on one line.
                    sb.Append(pad).Append(t.Kind is PKind.H1 ? "h1: " : t.Kind is PKind.H2 ? "h2: " : t.Kind is PKind.H3 ? "h3: " : "p: ")
                      .Append(mark).Append(t.Plain.Replace("\n", " / ")).Append('\n');
                    break;
                case PTask k:
                    sb.Append(pad).Append(k.Missing ? "task: Task not available"
                        : $"task[{(k.Done ? "x" : " ")}]: {k.Title}{(k.Meta.Length > 0 ? " · " + k.Meta : "")}").Append('\n');
                    break;
                case PCode c: sb.Append(pad).Append("code: ").Append(c.Text.Replace("\n", " / ")).Append('\n'); break;
                case PRule: sb.Append(pad).Append("rule\n"); break;
                case PImage im: sb.Append(pad).Append("image: ").Append(im.Alt ?? im.Src).Append('\n'); break;
                case PFile f: sb.Append(pad).Append("file: ").Append(f.Name).Append('\n'); break;
                // Nested blocks go one level below this block's own depth, Indent included, so the
                // indentation carries through.
                case PQuote q: sb.Append(pad).Append("quote:\n"); Blocks(sb, q.Blocks, depth + b.Indent + 1); break;
                case PCallout call: sb.Append(pad).Append("callout ").Append(call.Emoji).Append(":\n"); Blocks(sb, call.Blocks, depth + b.Indent + 1); break;
                // The column count is the longest row's cell count, or 0 with no rows: rows of 2
                // and 3 cells print "table 2x3". Each cell shows only its text blocks' Plain
                // strings, joined by spaces.
                case PTable tb: sb.Append(pad).Append("table ").Append(tb.Rows.Count).Append('x').Append(tb.Rows.Count == 0 ? 0 : tb.Rows.Max(r => r.Count)).Append('\n');
                    foreach (var row in tb.Rows) sb.Append(pad).Append("  | ").Append(string.Join(" | ", row.Select(cell => string.Join(" ", cell.Blocks.OfType<PText>().Select(x => x.Plain))))).Append('\n');
                    break;
            }
        }
    }
}
