/*
 * Flattens a tree of ContentNode values into an ordered list of print blocks, each tagged with an
 * indent depth. Blocks feeds every node to Walk, which appends to one shared output list by node
 * kind. List and task items go through Item, and inline content goes through Spans and Span, which
 * fold text marks into PSpan records. Attributes are read through Text, Number and Bool. The two
 * constructor functions turn task ids into PTask records and page ids into titles, and a null
 * answer falls back to a placeholder.
 */
using Jalrivio.Native;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Data;

// The page's structured content (`ContentNode`) turned into print blocks, sized for paper.
internal sealed class PrintContent(Func<string, PTask?> task, Func<string, string?> pageTitle) {
    /// <summary>
    /// Output order follows document order because every Walk call appends to the same list; depth
    /// sets the indent of the top-level blocks.
    /// </summary>
    public List<PBlock> Blocks(IEnumerable<ContentNode> nodes, int depth = 0) {
        var o = new List<PBlock>();
        foreach (var n in nodes) Walk(n, o, depth);
        return o;
    }

    private void Walk(ContentNode node, List<PBlock> o, int depth) {
        switch (node.Kind) {
            case NodeKind.Paragraph:
                o.Add(new PText(PKind.Paragraph, Spans(node.Children)) { Indent = depth });
                break;
            case NodeKind.Heading: {
                // A missing level becomes 1, and values outside 1–3 are clamped, so 0 gives 1 and
                // 5 gives 3; a fractional 2.7 stays 2.7 after clamping and the cast truncates it
                // to 2.
                var l = (int)Math.Clamp(Number(node, "level") ?? 1, 1, 3);
                o.Add(new PText(l == 1 ? PKind.H1 : l == 2 ? PKind.H2 : PKind.H3, Spans(node.Children)) { Indent = depth });
                break;
            }
            case NodeKind.CodeBlock:
                o.Add(new PCode(PlainText(node)) { Indent = depth });
                break;
            case NodeKind.HorizontalRule:
                o.Add(new PRule { Indent = depth });
                break;
            case NodeKind.BulletList:
            case NodeKind.OrderedList: {
                var ordered = node.Kind is NodeKind.OrderedList;
                for (var i = 0; i < node.Children.Length; i++) {
                    // An ordered list uses the node's own marker when one exists at that index, so
                    // with 3 markers and 5 items the fourth item gets "4."; bullets alternate by
                    // depth, with "•" at 0, "◦" at 1 and "•" again at 2.
                    var marker = ordered
                        ? (i < node.Markers.Length ? node.Markers[i] : $"{i + 1}.")
                        : (depth % 2 == 0 ? "•" : "◦");
                    Item(node.Children[i], o, depth, marker: marker, check: null);
                }
                break;
            }
            case NodeKind.TaskList:
                // A missing or non-boolean "checked" attribute prints an unchecked box.
                foreach (var item in node.Children) Item(item, o, depth, marker: null, check: Bool(item, "checked") ?? false);
                break;
            case NodeKind.TaskRef: {
                // A missing or unknown taskId gets the placeholder task, and the with expression
                // makes a copy carrying this depth.
                var t = task(Text(node, "taskId") ?? "") ?? new PTask("", false, "", true);
                o.Add(t with { Indent = depth });
                // A task can carry nested blocks; they print one level further in.
                foreach (var child in node.Children) Walk(child, o, depth + 1);
                break;
            }
            case NodeKind.Blockquote:
                // Blocks restarts at depth 0 here, so the quote's contents are indented relative
                // to the quote, not the page.
                o.Add(new PQuote(Blocks(node.Children)) { Indent = depth });
                break;
            case NodeKind.Callout:
                // A missing or empty emoji falls back to the default one.
                o.Add(new PCallout((Text(node, "emoji") is { Length: > 0 } e ? e : "💡"), Blocks(node.Children)) { Indent = depth });
                break;
            case NodeKind.DetailsSummary:
                o.Add(new PText(PKind.Paragraph, Spans(node.Children)) { Indent = depth, Summary = true });
                break;
            case NodeKind.DetailsContent:
                // Details content adds no block of its own; its children simply print one level
                // deeper.
                foreach (var child in node.Children) Walk(child, o, depth + 1);
                break;
            case NodeKind.Table: {
                // Only TableRow children become rows, and each cell's blocks start at depth 0.
                // Colspan and rowspan are at least 1, so a missing value or 0 gives 1, and 2.5
                // truncates to 2.
                var rows = node.Children.Where(r => r.Kind is NodeKind.TableRow).Select(r =>
                    (IReadOnlyList<PCell>)r.Children.Select(c => new PCell(Blocks(c.Children), c.Kind is NodeKind.TableHeader,
                        (int)Math.Max(1, Number(c, "colspan") ?? 1), (int)Math.Max(1, Number(c, "rowspan") ?? 1))).ToList()).ToList();
                o.Add(new PTable(rows) { Indent = depth });
                break;
            }
            case NodeKind.Image:
                // Missing width or height becomes 0, while a missing alt stays null.
                o.Add(new PImage(Text(node, "src") ?? "", Text(node, "alt"), Number(node, "width") ?? 0, Number(node, "height") ?? 0) { Indent = depth });
                break;
            case NodeKind.FileAttachment:
                // Only the file's name is printed.
                o.Add(new PFile(Text(node, "name") ?? "File") { Indent = depth });
                break;
            case NodeKind.Text:
            case NodeKind.Mention:
            case NodeKind.PageLink:
            case NodeKind.HardBreak:
                // An inline node found at block level is wrapped in a paragraph of its own.
                o.Add(new PText(PKind.Paragraph, Spans([node])) { Indent = depth });
                break;
            default:
                // Unhandled kinds are transparent: their children print at the same depth.
                foreach (var child in node.Children) Walk(child, o, depth);
                break;
        }
    }

    // One list/taskList item. A loose item whose first block is a paragraph RIDES on the item's
    // own marker/check box instead of printing them twice; a bullet directly over a nested list
    // gets a bare marker line so the nested list keeps its own.
    private void Item(ContentNode item, List<PBlock> o, int depth, string? marker, bool? check) {
        // first stays true until a child is seen, so it still being true after the loop marks an
        // empty item.
        var first = true;
        foreach (var child in item.Children) {
            if (first && child.Kind is NodeKind.Paragraph) {
                o.Add(new PText(PKind.Paragraph, Spans(child.Children)) { Indent = depth, Marker = marker, Check = check });
            } else {
                // A first block that isn't a paragraph gets a bare marker line above it.
                if (first) o.Add(new PText(PKind.Paragraph, []) { Indent = depth, Marker = marker, Check = check });
                // Later blocks print one level under the marker. For example, a paragraph followed
                // by a bullet list puts the paragraph on the marker at depth d and the nested list
                // at d+1, with the alternate bullet.
                Walk(child, o, depth + 1);
            }
            first = false;
        }
        // An empty item (no children at all) still owns its marker.
        if (first) o.Add(new PText(PKind.Paragraph, []) { Indent = depth, Marker = marker, Check = check });
    }

    private List<PSpan> Spans(IEnumerable<ContentNode> nodes) {
        var o = new List<PSpan>();
        foreach (var n in nodes) {
            switch (n.Kind) {
                case NodeKind.Text:
                    foreach (var run in n.Runs) o.Add(Span(run));
                    break;
                case NodeKind.HardBreak:
                    // A hard break becomes an unstyled newline span.
                    o.Add(new PSpan("\n", false, false, false, false, false, null, null, null));
                    break;
                case NodeKind.Mention:
                    // A missing label leaves just "@", because concatenating null adds nothing.
                    o.Add(new PSpan("@" + Text(n, "label"), true, false, false, false, false, null, null, null));
                    break;
                case NodeKind.PageLink:
                    o.Add(new PSpan(pageTitle(Text(n, "pageId") ?? "") ?? "Page", true, false, false, false, false, null, null, null));
                    break;
                default:
                    // Any other inline container is flattened into its children's spans.
                    o.AddRange(Spans(n.Children));
                    break;
            }
        }
        return o;
    }

    private static PSpan Span(TextRun run) {
        var span = new PSpan(run.Text, false, false, false, false, false, null, null, null);
        foreach (var mark in run.Marks) {
            // Marks are applied in order, so when two marks set the same property the later one
            // wins. A link also sets Underline, and a highlight without a color becomes yellow.
            span = mark switch {
                Mark.Bold => span with { Bold = true },
                Mark.Italic => span with { Italic = true },
                Mark.Underline => span with { Underline = true },
                Mark.Strike => span with { Strike = true },
                Mark.Code => span with { Code = true },
                Mark.Link l => span with { Href = l.Href, Underline = true },
                Mark.TextColor c => span with { Color = c.Color },
                Mark.Highlight h => span with { Highlight = h.Color ?? "yellow" },
                _ => span,
            };
        }
        return span;
    }

    // Plain text of a code block: every run plus embedded newlines.
    private static string PlainText(ContentNode n) {
        var sb = new System.Text.StringBuilder();
        void Go(ContentNode x) {
            // The text is built depth-first: a node's runs, then a newline if it is a hard break,
            // then its children.
            foreach (var r in x.Runs) sb.Append(r.Text);
            if (x.Kind is NodeKind.HardBreak) sb.Append('\n');
            foreach (var c in x.Children) Go(c);
        }
        Go(n);
        return sb.ToString();
    }

    /// <summary>
    /// Only the first attribute with the name counts; numbers are formatted with the invariant
    /// culture, so 3.5 becomes "3.5" in any locale.
    /// </summary>
    private static string? Text(ContentNode n, string name) => n.Attrs.FirstOrDefault(a => a.Name == name)?.Value switch {
        AttrValue.Text t => t.Value,
        AttrValue.Number num => num.Value.ToString(System.Globalization.CultureInfo.InvariantCulture),
        _ => null,
    };

    private static double? Number(ContentNode n, string name) => n.Attrs.FirstOrDefault(a => a.Name == name)?.Value switch {
        AttrValue.Number num => num.Value,
        AttrValue.Text t when double.TryParse(t.Value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var d) => d,
        _ => null,
    };

    /// <summary>
    /// Only a real boolean attribute counts; the text "true" yields null.
    /// </summary>
    private static bool? Bool(ContentNode n, string name) => n.Attrs.FirstOrDefault(a => a.Name == name)?.Value is AttrValue.Bool b ? b.Value : null;
}
