/*
 * Turns a print job into one HTML string that carries its own stylesheet. Build writes the
 * document shell and one section per doc, sending page docs to Page and contents docs to Contents.
 * Page orders boxes into rows through PrintFlow and renders each box's blocks with Blocks, which
 * recurses into quotes, callouts and table cells. Inline runs go through Spans, and user text
 * passes through Esc on the way out. The optional image callback maps an image source to the value
 * placed in src, and a grey placeholder is drawn when it is absent or yields null.
 */
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;

namespace Jalrivio.Windows.Text;

/// <summary>Builds the print job as one self-contained HTML document.</summary>
public static class PrintHtmlDoc
{
    private const string Css = """
        @page { margin: 0 }
        html { -webkit-print-color-adjust: exact; print-color-adjust: exact; }
        body { margin: 0; font-family: 'Segoe UI', system-ui, sans-serif; font-size: 11pt; line-height: 1.5; color: #111; }
        .doc.next { break-before: page; }
        .head { border-bottom: 0.8px solid #d4d4d8; padding-bottom: 8.5px; margin-bottom: 22.7px; }
        .head h1 { margin: 0; font-size: 20pt; line-height: 1.2; font-weight: 700; }
        .head .sub { margin-top: 5.7px; font-size: 8.5pt; line-height: 1.5; color: #666; }
        .row { display: flex; gap: 24px; margin-top: 15.1px; align-items: flex-start; }
        .doc > .row:first-child { margin-top: 0; }
        .col { min-width: 0; }
        p { margin: 0 0 0.3em; white-space: pre-wrap; overflow-wrap: anywhere; }
        h1, h2, h3 { margin: 0.3em 0 0.25em; font-weight: 700; break-after: avoid; overflow-wrap: anywhere; }
        h1.b { font-size: 1.75em; line-height: 1.3; } h2.b { font-size: 1.35em; line-height: 1.3; } h3.b { font-size: 1.12em; line-height: 1.35; }
        .item { display: flex; margin: 0 0 0.15em; }
        .item .mk { flex: none; width: 1.7em; text-align: right; padding-right: 0.45em; color: #555; }
        .item .tx { flex: 1; min-width: 0; white-space: pre-wrap; overflow-wrap: anywhere; }
        .sum { font-weight: 700; }
        .task { display: flex; margin: 0 0 0.15em; }
        .task .mk { flex: none; width: 1.7em; text-align: right; padding-right: 0.45em; color: #555; }
        .task .meta { font-size: 10pt; color: #666; margin-left: 0.6em; }
        .task.done .tt { color: #666; text-decoration: line-through; }
        .task.miss .tt { color: #666; font-style: italic; }
        pre { margin: 0.6em 0; padding: 0.5em 0.7em; background: #f6f6f7; border: 0.8px solid #d4d4d8; border-radius: 6px; white-space: pre-wrap; overflow-wrap: anywhere; font-family: 'Cascadia Mono', Consolas, monospace; font-size: 10pt; line-height: 1.4; }
        code { font-family: 'Cascadia Mono', Consolas, monospace; font-size: 0.92em; background: #f1f1f3; border-radius: 3px; padding: 0 0.2em; }
        hr { border: 0; border-top: 0.8px solid #d4d4d8; margin: 0.9em 0; }
        blockquote { margin: 0.6em 0; padding-left: 19px; border-left: 3px solid #d4d4d8; }
        .callout { display: flex; gap: 0.7em; margin: 0.6em 0; padding: 9.4px 11.3px; border: 0.8px solid #d4d4d8; border-radius: 7.5px; break-inside: avoid; }
        .callout .em { flex: none; }
        .callout .in { flex: 1; min-width: 0; }
        table { border-collapse: collapse; width: 100%; margin: 0.6em 0; font-size: 10pt; line-height: 1.35; table-layout: fixed; }
        td, th { border: 0.8px solid #c8c8cd; padding: 3.4px 5.3px; vertical-align: top; text-align: left; overflow-wrap: anywhere; }
        th { background: #f3f3f5; font-weight: 700; }
        tr { break-inside: avoid; }
        td p, th p { margin: 0; }
        img { max-width: 100%; height: auto; display: block; margin: 0.4em 0; }
        .ph { background: #ececef; border: 0.8px solid #d4d4d8; margin: 0.4em 0; color: #666; font-size: 9pt; display: flex; align-items: center; justify-content: center; }
        .file { margin: 0.4em 0; padding: 0.35em 0.7em; border: 0.8px solid #d4d4d8; border-radius: 6px; display: inline-block; }
        .muted { color: #666; }
        .cn { margin: 0.15em 0; }
        .cn.sec { font-weight: 700; font-size: 11.5pt; margin-top: 0.5em; }
        a { color: #1d4ed8; text-decoration: underline; }
        """;

    /// <summary>
    /// The callback receives a non-empty image Src, and its result is appended to the src attribute
    /// without escaping, so it must already fit inside double quotes.
    /// </summary>
    public static string Build(PrintJob job, Func<string, string?>? imageUri = null)
    {
        var sb = new StringBuilder();
        sb.Append("<!doctype html><html><head><meta charset=\"utf-8\"><title>")
          .Append(Esc(job.Name)).Append("</title><style>").Append(Css).Append("</style></head><body>");
        // Only the first section lacks "next", so the output has no blank leading page; three docs
        // give "doc", "doc next", "doc next".
        var first = true;
        foreach (var doc in job.Docs)
        {
            sb.Append(first ? "<section class=\"doc\">" : "<section class=\"doc next\">");
            first = false;
            // With no default case, a doc of any other type still produces an empty section that
            // starts a new page.
            switch (doc)
            {
                case PrintPageDoc p: Page(sb, p, imageUri); break;
                case PrintContentsDoc c: Contents(sb, c); break;
            }
            sb.Append("</section>");
        }
        sb.Append("</body></html>");
        return sb.ToString();
    }

    /// <summary>
    /// True when at least one page doc has an Ink collection with items; a null Ink counts as none,
    /// because a null Count compared with 0 is false.
    /// </summary>
    public static bool NeedsPictures(PrintJob job) =>
        job.Docs.OfType<PrintPageDoc>().Any(p => p.Ink?.Count > 0);

    /// <summary>
    /// Null becomes an empty string, and HtmlEncode escapes the markup characters and quotes, so
    /// the result can go in element content or in double-quoted attributes.
    /// </summary>
    static string Esc(string? s) => WebUtility.HtmlEncode(s ?? "");

    /// <summary>
    /// A non-empty icon is prefixed with a space, an empty title shows as "Untitled", and the sub
    /// line is left out when it is null or empty.
    /// </summary>
    static void Head(StringBuilder sb, string title, string? icon, string? sub)
    {
        sb.Append("<div class=\"head\"><h1>")
          .Append(Esc((icon is { Length: > 0 } ? icon + " " : "") + (title.Length == 0 ? "Untitled" : title)))
          .Append("</h1>");
        if (!string.IsNullOrEmpty(sub)) sb.Append("<div class=\"sub\">").Append(Esc(sub)).Append("</div>");
        sb.Append("</div>");
    }

    static void Page(StringBuilder sb, PrintPageDoc p, Func<string, string?>? img)
    {
        // A full page always gets a header with its sub line; a selection gets a header only when
        // it has a title, and never gets the sub line. Selection=true with Title="" prints no
        // header.
        if (!p.Selection || p.Title.Length > 0) Head(sb, p.Title, p.Icon, p.Selection ? null : p.Sub);
        // Boxes in flow order; each box owns its column.
        var order = PrintFlow.Rows(
            p.Boxes.Select(b => new PGeom(b.Id, b.X, b.Y, b.W, b.Wide, b.H > 0 ? b.H : PrintFlow.EstimateHeight(b.Blocks))).ToList(),
            PrintFlow.PaperWidth);
        // Boxes with a height of zero or less were given an estimate from their blocks before
        // flowing. ToDictionary throws if two boxes share an id.
        var byId = p.Boxes.ToDictionary(b => b.Id);
        foreach (var row in order)
        {
            sb.Append("<div class=\"row\">");
            for (var i = 0; i < row.Ids.Count; i++)
            {
                // Each width becomes flex-grow with shrink 1 and basis 0, so columns split the row
                // in proportion to their widths. Widths is indexed in step with Ids. Invariant
                // culture keeps a dot decimal, and "0.####" keeps at most four places, e.g.
                // 0.3333333 gives "0.3333".
                sb.Append("<div class=\"col\" style=\"flex:").Append(row.Widths[i].ToString("0.####", CultureInfo.InvariantCulture)).Append(" 1 0\">");
                Blocks(sb, byId[row.Ids[i]].Blocks, img);
                sb.Append("</div>");
            }
            sb.Append("</div>");
        }
        // The empty note comes after any header, so an untitled empty page still shows "Untitled"
        // above it.
        if (p.Boxes.Count == 0) sb.Append("<p class=\"muted\">This page is empty.</p>");
    }

    /// <summary>
    /// The header uses the root title and a summary line, and the root itself is not listed. Walk
    /// writes every descendant depth-first and indents 28px per level, so a root child sits at 0px
    /// and its child at 28px. Nodes whose Kind is not Page get the bold "sec" style.
    /// </summary>
    static void Contents(StringBuilder sb, PrintContentsDoc d)
    {
        void Walk(IReadOnlyList<ContentsNode> nodes, int depth)
        {
            foreach (var nd in nodes)
            {
                var sec = nd.Kind != ContentsKind.Page;
                sb.Append("<div class=\"cn").Append(sec ? " sec" : "")
                  .Append("\" style=\"margin-left:").Append(depth * 28).Append("px\">")
                  .Append(Esc((nd.Icon is { Length: > 0 } ? nd.Icon + " " : "") + (nd.Title.Length == 0 ? "Untitled" : nd.Title)))
                  .Append("</div>");
                Walk(nd.Children, depth + 1);
            }
        }
        Head(sb, d.Root.Title, null, PrintFormat.ContentsSummary(d.Root));
        Walk(d.Root.Children, 0);
    }

    /// <summary>
    /// Converts indent levels into a left margin of 28px per level, so Indent 2 gives
    /// margin-left:56px, and zero or less adds nothing. The result starts with a space so it can
    /// follow a tag name directly.
    /// </summary>
    static string Pad(PBlock b) => b.Indent > 0 ? " style=\"margin-left:" + (b.Indent * 28) + "px\"" : "";

    /// <summary>
    /// Blocks of any type not listed are skipped. Quotes, callouts and table cells recurse with the
    /// same image callback.
    /// </summary>
    static void Blocks(StringBuilder sb, IReadOnlyList<PBlock> blocks, Func<string, string?>? img)
    {
        foreach (var blk in blocks)
        {
            switch (blk)
            {
                // This case must come before the plain PText case, or marked and checked text
                // would print as paragraphs. Check wins over Marker: true gives a checked ballot
                // box, false an empty one.
                case PText t when t.Marker is not null || t.Check is not null:
                    sb.Append("<div class=\"item\"").Append(Pad(blk)).Append("><span class=\"mk\">")
                      .Append(t.Check is { } c ? (c ? "&#9745;" : "&#9744;") : Esc(t.Marker))
                      .Append("</span><span class=\"tx").Append(t.Summary ? " sum" : "").Append("\">")
                      .Append(Spans(t.Spans)).Append("</span></div>");
                    break;
                case PText t:
                    // Only H1 to H3 become headings with class "b"; every other kind is a
                    // paragraph. An empty span list writes &nbsp; so that a blank line keeps its
                    // height.
                    var tag = t.Kind switch { PKind.H1 => "h1", PKind.H2 => "h2", PKind.H3 => "h3", _ => "p" };
                    sb.Append('<').Append(tag).Append(tag == "p" ? "" : " class=\"b\"").Append(Pad(blk)).Append('>')
                      .Append(t.Spans.Count == 0 ? "&nbsp;" : Spans(t.Spans))
                      .Append("</").Append(tag).Append('>');
                    break;
                case PTask tk:
                    // Missing takes precedence over Done for the class, replaces the title with
                    // fixed text and hides the meta. The checkbox still follows Done.
                    sb.Append("<div class=\"task").Append(tk.Missing ? " miss" : tk.Done ? " done" : "").Append("\"").Append(Pad(blk))
                      .Append("><span class=\"mk\">").Append(tk.Done ? "&#9745;" : "&#9744;").Append("</span><span><span class=\"tt\">")
                      .Append(Esc(tk.Missing ? "Task not available" : tk.Title.Length == 0 ? "Untitled task" : tk.Title)).Append("</span>");
                    if (!tk.Missing && tk.Meta.Length > 0) sb.Append("<span class=\"meta\">").Append(Esc(tk.Meta)).Append("</span>");
                    sb.Append("</span></div>");
                    break;
                case PCode cd:
                    sb.Append("<pre").Append(Pad(blk)).Append('>').Append(Esc(cd.Text)).Append("</pre>");
                    break;
                case PRule:
                    sb.Append("<hr").Append(Pad(blk)).Append('>');
                    break;
                case PImage im:
                    // The callback is called only when Src is non-empty and a callback exists. The
                    // placeholder width is capped at 600 and defaults to 300 when not positive,
                    // and the height is capped at 400 with a default of 150, so 800×0 gives
                    // 600×150.
                    var src = im.Src.Length == 0 || img is null ? null : img(im.Src);
                    if (src is null)
                        sb.Append("<div class=\"ph\" style=\"width:")
                          .Append(Math.Round(im.Width > 0 ? Math.Min(im.Width, 600) : 300).ToString(CultureInfo.InvariantCulture))
                          .Append("px;height:")
                          .Append(Math.Round(im.Height > 0 ? Math.Min(im.Height, 400) : 150).ToString(CultureInfo.InvariantCulture))
                          .Append("px\">").Append(Esc(im.Alt)).Append("</div>");
                    else
                        sb.Append("<img").Append(Pad(blk)).Append(" alt=\"").Append(Esc(im.Alt)).Append("\" src=\"").Append(src).Append("\"")
                          .Append(im.Width > 0 ? " style=\"max-width:" + Math.Round(im.Width).ToString(CultureInfo.InvariantCulture) + "px\"" : "").Append('>');
                    break;
                case PFile fl:
                    // A paperclip glyph goes before the escaped file name.
                    sb.Append("<div class=\"file\"").Append(Pad(blk)).Append(">&#128206; ").Append(Esc(fl.Name)).Append("</div>");
                    break;
                case PQuote q:
                    sb.Append("<blockquote").Append(Pad(blk)).Append('>');
                    Blocks(sb, q.Blocks, img);
                    sb.Append("</blockquote>");
                    break;
                case PCallout cl:
                    sb.Append("<div class=\"callout\"").Append(Pad(blk)).Append("><span class=\"em\">").Append(Esc(cl.Emoji))
                      .Append("</span><div class=\"in\">");
                    Blocks(sb, cl.Blocks, img);
                    sb.Append("</div></div>");
                    break;
                case PTable tb:
                    sb.Append("<table").Append(Pad(blk)).Append('>');
                    // Each row is a list of cells. Header cells become th, and colspan or rowspan
                    // is written only when greater than 1.
                    foreach (var row in tb.Rows)
                    {
                        sb.Append("<tr>");
                        foreach (var cell in row)
                        {
                            var t = cell.Header ? "th" : "td";
                            sb.Append('<').Append(t)
                              .Append(cell.ColSpan > 1 ? " colspan=\"" + cell.ColSpan + "\"" : "")
                              .Append(cell.RowSpan > 1 ? " rowspan=\"" + cell.RowSpan + "\"" : "")
                              .Append('>');
                            Blocks(sb, cell.Blocks, img);
                            sb.Append("</").Append(t).Append('>');
                        }
                        sb.Append("</tr>");
                    }
                    sb.Append("</table>");
                    break;
            }
        }
    }

    /// <summary>
    /// Returns a CSS color or "" for no style. "#1A2b3C" passes the check as written, while "#123"
    /// is not seven characters long, so it is looked up by name.
    /// </summary>
    static string Color(string? name, bool highlight)
    {
        if (string.IsNullOrEmpty(name)) return "";
        // A "#rrggbb" value of hex digits passes through unchanged. Other names are looked up,
        // and an unknown name gives "", which means no style.
        if (name.StartsWith('#') && name.Length == 7 && name.Skip(1).All(ch => ch is >= '0' and <= '9' or >= 'a' and <= 'f' or >= 'A' and <= 'F')) return name;
        // The highlight flag chooses the highlight lookup rather than the text-color one.
        var hex = highlight ? TextColors.Highlight(name, false) : TextColors.Text(name, false);
        return hex ?? "";
    }

    /// <summary>
    /// Each span's text is wrapped in tags opened in a fixed order: link, code, bold, italic,
    /// underline, strike, then the color span innermost. Bold with italic gives
    /// &lt;strong&gt;&lt;em&gt;x&lt;/em&gt;&lt;/strong&gt;.
    /// </summary>
    static string Spans(IReadOnlyList<PSpan> spans)
    {
        var sb = new StringBuilder();
        foreach (var s in spans)
        {
            var open = new StringBuilder();
            var close = new StringBuilder();
            // Closing tags are inserted at the front, so they close in reverse order of opening
            // and the nesting stays valid.
            void Wrap(string o, string c) { open.Append(o); close.Insert(0, c); }
            if (!string.IsNullOrEmpty(s.Href)) Wrap("<a href=\"" + Esc(s.Href) + "\">", "</a>");
            if (s.Code) Wrap("<code>", "</code>");
            if (s.Bold) Wrap("<strong>", "</strong>");
            if (s.Italic) Wrap("<em>", "</em>");
            if (s.Underline) Wrap("<u>", "</u>");
            if (s.Strike) Wrap("<s>", "</s>");
            var style = new StringBuilder();
            var fg = Color(s.Color, false);
            if (!string.IsNullOrEmpty(fg)) style.Append("color:").Append(fg).Append(';');
            var bg = Color(s.Highlight, true);
            if (!string.IsNullOrEmpty(bg)) style.Append("background:").Append(bg).Append(';');
            // Foreground and background share one style attribute, and the span is added only when
            // at least one of them resolved.
            if (style.Length > 0) Wrap("<span style=\"" + style + "\">", "</span>");
            sb.Append(open).Append(Esc(s.Text)).Append(close);
        }
        return sb.ToString();
    }
}
