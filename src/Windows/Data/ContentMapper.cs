/*
 * Flattens a tree of ContentNode values into a flat list of BoxBlock display blocks, turning
 * nesting into Indent values and a quote flag. Blocks is the entry point and hands each top-level
 * node to Walk, which picks a block kind per node kind and recurses. Item lays out list and task
 * entries, Spans and Span turn inline nodes and marks into styled TextSpan values, and PlainText
 * is the fallback that keeps the words. Instances hold two lookup delegates, while the static
 * Unknown callback is shared by every instance.
 */
using System.Text;
using Jalrivio.Native;

namespace Jalrivio.Windows.Data;

/// <summary>
/// Converts the shared content model into display blocks.
/// </summary>
internal sealed class ContentMapper
{
    /// <summary>
    /// Resolves a task id to a TaskItem; a null result renders the italic "Task not shown"
    /// placeholder.
    /// </summary>
    private readonly Func<string, TaskItem?> _task;
    /// <summary>
    /// Maps a page id to the text shown for a page link; it receives "" when the pageId attribute
    /// is absent.
    /// </summary>
    private readonly Func<string, string> _pageTitle;
    /// <summary>
    /// Receives the kind name of each unhandled node, and "Kind: message" when a top-level node
    /// throws; when null, these reports are dropped.
    /// </summary>
    public static Action<string>? Unknown;

    public ContentMapper(Func<string, TaskItem?> task, Func<string, string> pageTitle)
    {
        _task = task;
        _pageTitle = pageTitle;
    }

    /// <summary>
    /// Each top-level node is walked on its own at depth 0 and outside a quote, so an exception
    /// only affects that node's contribution.
    /// </summary>
    public List<BoxBlock> Blocks(IEnumerable<ContentNode> nodes)
    {
        var output = new List<BoxBlock>();
        foreach (var node in nodes)
        {
            try
            {
                Walk(node, output, 0, false);
            }
            catch (Exception e)
            {
                // A rendering problem must not empty the page. Keep the
                // document's words and continue.
                Unknown?.Invoke($"{node.Kind}: {e.Message}");
                // The failed node is flattened to plain text, and it adds nothing when that text
                // is empty.
                var text = PlainText(node);
                if (text.Length > 0) output.Add(new BoxBlock(BlockKind.Paragraph, text));
            }
        }
        // Callers always get at least one block: empty input, or input that yields nothing,
        // becomes one empty paragraph.
        if (output.Count == 0) output.Add(new BoxBlock(BlockKind.Paragraph, ""));
        return output;
    }

    /// <summary>
    /// depth becomes the block Indent, and quote turns paragraphs into Quote blocks; headings,
    /// code, rules, rows, images and attachments ignore both.
    /// </summary>
    private void Walk(ContentNode node, List<BoxBlock> o, int depth, bool quote)
    {
        switch (node.Kind)
        {
            case NodeKind.Paragraph:
            case NodeKind.DetailsSummary:
                Add(o, quote ? BlockKind.Quote : BlockKind.Paragraph, node, depth);
                break;

            case NodeKind.Heading:
                // A missing or non-numeric level gives 1. The value is clamped before the int
                // cast, so 5 gives 3, 0 gives 1 and 2.7 gives 2.
                var level = (int)Math.Clamp(Number(node, "level") ?? 1, 1, 3);
                Add(o, level == 2 ? BlockKind.Heading2 : level == 1 ? BlockKind.Heading1 : BlockKind.Heading3, node, depth);
                break;

            case NodeKind.CodeBlock:
                {
                    // Code is literal, so do not let whitespace normalization
                    // erase indentation or blank lines from the original doc.
                    o.Add(new BoxBlock(BlockKind.Code, PlainText(node)));
                    break;
                }

            case NodeKind.HorizontalRule:
                o.Add(new BoxBlock(BlockKind.Rule, ""));
                break;

            case NodeKind.BulletList:
            case NodeKind.OrderedList:
                {
                    var ordered = node.Kind is NodeKind.OrderedList;
                    for (var i = 0; i < node.Children.Length; i++)
                    {
                        // Ordered lists use the node's own marker when one exists at that index,
                        // or else "i+1."; a third item without a marker shows "3.". Bullet lists
                        // show • at even depth and ◦ at odd depth.
                        var marker = ordered && i < node.Markers.Length ? node.Markers[i] : ordered ? $"{i + 1}." : depth % 2 == 0 ? "•" : "◦";
                        Item(node.Children[i], o, depth, marker, null);
                    }
                    break;
                }

            case NodeKind.TaskList:
                // Task entries get no marker, and a missing or non-boolean "checked" attribute
                // counts as unchecked.
                foreach (var task in node.Children) Item(task, o, depth, null, Bool(task, "checked") ?? false);
                break;

            case NodeKind.TaskRef:
                var id = Text(node, "taskId") ?? "";
                // When taskId is absent, the lookup is called with "".
                var item = _task(id);
                if (item is null)
                    o.Add(new BoxBlock(BlockKind.Paragraph, "Task not shown", Spans: [new TextSpan("Task not shown", Italic: true)]));
                else
                    o.Add(new BoxBlock(BlockKind.Task, item.Title, Task: item));
                // Children of a task reference sit one level deeper and keep the surrounding quote
                // flag.
                foreach (var child in node.Children) Walk(child, o, depth + 1, quote);
                break;

            case NodeKind.Blockquote:
            case NodeKind.Callout:
                // Every descendant is walked with quote set and depth unchanged; Item resets the
                // flag, so list contents inside a quote render unquoted.
                foreach (var child in node.Children) Walk(child, o, depth, true);
                break;

            case NodeKind.TableRow:
                // Header and body cells alike are flattened to plain text, so each row becomes one
                // paragraph with the cells joined by the separator.
                var cells = node.Children.Select(PlainText);
                o.Add(new BoxBlock(BlockKind.Paragraph, string.Join("  │  ", cells)));
                break;

            case NodeKind.Image:
                // A missing alt yields null, and the concatenation then gives just "[Image] ".
                var alt = "[Image] " + Text(node, "alt");
                o.Add(new BoxBlock(BlockKind.Paragraph, alt, Spans: [new TextSpan(alt, Italic: true)]));
                break;

            case NodeKind.FileAttachment:
                o.Add(new BoxBlock(BlockKind.Paragraph, "📎 " + (Text(node, "name") ?? "File")));
                break;

            // An inline node met at block level becomes a paragraph of its own.
            case NodeKind.Text or NodeKind.Mention or NodeKind.PageLink or NodeKind.HardBreak:
                {
                    var spans = Spans([node]);
                    o.Add(new BoxBlock(BlockKind.Paragraph, string.Concat(spans.Select(s => s.Text)), Spans: spans));
                    break;
                }

            case NodeKind.Details:
            case NodeKind.DetailsContent:
            case NodeKind.Table:
            case NodeKind.TableCell:
            case NodeKind.TableHeader:
                // Hidden disclosure content is still document content. Tables
                // are retained row-by-row.
                foreach (var child in node.Children) Walk(child, o, depth, quote);
                break;

            default:
                // Unknown additions preserve their prose.
                Unknown?.Invoke(node.Kind.ToString());
                // Any non-inline child makes the node a container whose children are walked.
                // Otherwise the whole node becomes one paragraph, or one quote, which is skipped
                // when empty.
                if (node.Children.Any(c => c.Kind is not (NodeKind.Text or NodeKind.HardBreak or NodeKind.Mention or NodeKind.PageLink)))
                {
                    foreach (var child in node.Children) Walk(child, o, depth, quote);
                }
                else
                {
                    var text = PlainText(node);
                    if (text is not "")
                        o.Add(new BoxBlock(quote ? BlockKind.Quote : BlockKind.Paragraph, text, Indent: depth));
                }
                break;
        }
    }

    /// <summary>
    /// A first child that is a paragraph becomes the entry's own line, with its marker. Otherwise
    /// an empty marker line comes first and the children are walked one level deeper, outside any
    /// quote. An entry with no children still yields one empty line. A null check means a list
    /// item; any value means a task item in that state.
    /// </summary>
    private void Item(ContentNode item, List<BoxBlock> o, int depth, string? marker, bool? check)
    {
        var kind = check is null ? BlockKind.ListItem : BlockKind.TaskItem;
        var first = true;
        foreach (var child in item.Children)
        {
            if (first && child.Kind is NodeKind.Paragraph)
            {
                var spans = Spans(child.Children);
                o.Add(new BoxBlock(kind, string.Concat(spans.Select(s => s.Text)), Spans: spans, Marker: marker, Indent: depth, Checked: check ?? false));
            }
            else
            {
                if (first) o.Add(new BoxBlock(kind, "", Marker: marker, Indent: depth, Checked: check ?? false));
                Walk(child, o, depth + 1, false);
            }
            first = false;
        }
        if (first) o.Add(new BoxBlock(kind, "", Marker: marker, Indent: depth, Checked: check ?? false));
    }

    private void Add(List<BoxBlock> o, BlockKind kind, ContentNode node, int depth)
    {
        var spans = Spans(node.Children);
        o.Add(new BoxBlock(kind, string.Concat(spans.Select(s => s.Text)), Spans: spans, Indent: depth));
    }

    /// <summary>
    /// Kinds not listed here contribute their children's spans recursively, so wrapper nodes keep
    /// their text.
    /// </summary>
    private List<TextSpan> Spans(IEnumerable<ContentNode> nodes)
    {
        var spans = new List<TextSpan>();
        foreach (var node in nodes)
        {
            switch (node.Kind)
            {
                case NodeKind.Text:
                    foreach (var run in node.Runs) spans.Add(Span(run));
                    break;
                case NodeKind.HardBreak:
                    spans.Add(new TextSpan("\n"));
                    break;
                case NodeKind.Mention:
                    {
                        // A missing label renders as a bare "@".
                        var label = "@" + Text(node, "label");
                        spans.Add(new TextSpan(label, Bold: true, ColorHex: "#3b82f6"));
                        break;
                    }
                case NodeKind.PageLink:
                    spans.Add(new TextSpan(_pageTitle(Text(node, "pageId") ?? ""), Underline: true, ColorHex: "#3b82f6"));
                    break;
                default:
                    spans.AddRange(Spans(node.Children));
                    break;
            }
        }
        return spans;
    }

    /// <summary>
    /// Applies every mark of a run, in order, to one span; no text is split or lost.
    /// </summary>
    private static TextSpan Span(TextRun run)
    {
        var span = new TextSpan(run.Text);
        foreach (var mark in run.Marks)
        {
            // Later marks overwrite earlier ones on the same property. For example, Link followed
            // by TextColor "red" gives red link text, while a TextColor with an unrecognised name
            // sets ColorHex to null. A Highlight with no color uses yellow, and an unrecognised
            // name falls back to the yellow hex.
            span = mark switch
            {
                Mark.Bold => span with { Bold = true },
                Mark.Italic => span with { Italic = true },
                Mark.Underline => span with { Underline = true },
                Mark.Strike => span with { Strike = true },
                Mark.Code => span with { Code = true },
                Mark.Link link => span with { Href = link.Href, Underline = true, ColorHex = "#3b82f6" },
                Mark.TextColor color => span with { ColorHex = Named(color.Color) },
                Mark.Highlight hl => span with { HighlightHex = Named(hl.Color ?? "yellow") ?? "#fcf0b0" },
                _ => span,
            };
        }
        return span;
    }

    /// <summary>
    /// Values starting with '#' pass through unchecked. Names match case-sensitively, "grey" and
    /// "gray" are the same colour, and anything else gives null.
    /// </summary>
    private static string? Named(string c) => c switch
    {
        _ when c.StartsWith('#') => c,
        "red" => "#dc2626",
        "orange" => "#ea580c",
        "yellow" => "#fcf0b0",
        "green" => "#16a34a",
        "blue" => "#2563eb",
        "purple" => "#7c3aed",
        "pink" => "#db2777",
        "grey" or "gray" => "#6b7280",
        _ => null,
    };

    /// <summary>
    /// Plain text with document separators preserved. Paragraphs followed by
    /// another child end with a line break, and hard breaks remain single breaks.
    /// </summary>
    private static string PlainText(ContentNode n)
    {
        var sb = new StringBuilder();
        void Go(ContentNode x)
        {
            foreach (var r in x.Runs) sb.Append(r.Text);
            if (x.Kind is NodeKind.HardBreak) sb.Append('\n');
            for (var i = 0; i < x.Children.Length; i++)
            {
                Go(x.Children[i]);
                // Paragraph children are separated but not terminated, so children [Paragraph "a",
                // Paragraph "b"] give "a\nb". A node's own runs come before its children's text.
                if (x.Children[i].Kind is NodeKind.Paragraph && i < x.Children.Length - 1)
                    sb.Append('\n');
            }
        }
        Go(n);
        return sb.ToString();
    }

    /// <summary>
    /// The first attribute with a matching name wins, and numbers are formatted with the current
    /// culture; any other value type gives null.
    /// </summary>
    private static string? Text(ContentNode n, string name) => n.Attrs.FirstOrDefault(a => a.Name == name)?.Value switch
    {
        AttrValue.Text t => t.Value,
        AttrValue.Number num => num.Value.ToString(),
        _ => null,
    };

    /// <summary>
    /// Text values are parsed with the current culture, and unparseable text gives null.
    /// </summary>
    private static double? Number(ContentNode n, string name) => n.Attrs.FirstOrDefault(a => a.Name == name)?.Value switch
    {
        AttrValue.Number num => num.Value,
        AttrValue.Text t when double.TryParse(t.Value, out var d) => d,
        _ => null,
    };

    /// <summary>
    /// Only real boolean values count, so a text value "true" gives null.
    /// </summary>
    private static bool? Bool(ContentNode n, string name) => (n.Attrs.FirstOrDefault(a => a.Name == name)?.Value as AttrValue.Bool)?.Value;
}
