/*
 * Converts editor HTML into a list of print blocks by scanning tags with a regular expression and
 * tracking open formatting, lists, quotes, tasks and file divs on counters and stacks. Text
 * between tags is added as styled spans to the block being collected. Block and structure tags
 * flush that block into the list on top of the block stack. A blockquote pushes a fresh list that
 * becomes a PQuote when it closes, and any quote still open at the end is wrapped the same way.
 * PlainText walks the resulting blocks back into newline-separated text for searching.
 */
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Jalrivio.Windows.Text;

// Turns the editor's html into a block tree for printing, without a parser
// library. Tags are found with a regular expression; only elements the editor
// can write are recognised, and any other tag is ignored while its text is kept.
public static class PrintHtml
{
    /// <summary>
    /// Both callbacks are optional: task maps a task id to its block, and pageTitle maps a page id
    /// to the title shown for a page link.
    /// </summary>
    public static List<PBlock> Parse(
        string html,
        Func<string, PBlock?>? task = null,
        Func<string, string?>? pageTitle = null)
    {
        // The bottom list is the result, and each open blockquote adds one more list above it.
        var stack = new Stack<List<PBlock>>();
        stack.Push(new List<PBlock>());
        var lists = new Stack<ListState>();

        // What each open div started, so its </div> undoes exactly that.
        var dive = new Stack<string>();

        // block names the tag of the block being collected, or is null when none is open; spans
        // gather its text until Flush.
        string? block = null;
        var spans = new List<PSpan>();
        // Marker and check state for the current list item, used by the first paragraph flushed
        // after its li.
        string? pending = null;
        bool? pendingCheck = null;
        bool haveItem = false;
        // Inline styles are counts of opens minus closes, so nested tags of the same kind stay
        // styled until every one is closed.
        int bold = 0, italic = 0, under = 0, strike = 0, code = 0, skip = 0;

        // Targets of the links we are inside; a page link pushes null.
        var hrefs = new Stack<string?>();

        // Nesting level of the task item being written, so a paragraph inside a
        // task shifts a step further over.
        int taskDepth = 0;

        // Emits the collected spans as one block and resets the collection; it does nothing when
        // no block is open.
        void Flush()
        {
            if (block == null) { return; }
            PKind kind = block switch
            {
                "h1" => PKind.H1,
                "h2" => PKind.H2,
                "h3" => PKind.H3,
                _ => PKind.Paragraph
            };
            // A pre block joins its span texts into one code block, dropping per-span styling.
            if (block == "pre")
            {
                stack.Peek().Add(new PCode(string.Concat(spans.Select(s => s.Text))) { Indent = taskDepth });
                spans.Clear();
                block = null;
                return;
            }
            // Example: the first paragraph in an item of a list nested two deep gets Indent 1 and
            // the marker, while a later paragraph in the same item gets Indent 2 with no marker,
            // so it lines up under the item text.
            bool item = haveItem && lists.Count > 0;
            stack.Peek().Add(new PText(kind, spans.ToList())
            {
                Indent = item ? lists.Count - 1 + taskDepth : lists.Count + taskDepth,
                Marker = item ? pending : null,
                Check = item ? pendingCheck : null
            });
            if (item)
            {
                haveItem = false;
                pending = null;
                pendingCheck = null;
            }
            spans.Clear();
            block = null;
        }

        // Adds decoded text as a span carrying the current style state, unless inside a skipped
        // file div.
        void Text(string raw)
        {
            if (skip > 0 || raw.Length == 0) { return; }
            string text = WebUtility.HtmlDecode(raw);
            if (block == null)
            {
                // Whitespace between tags outside any block is dropped, so source formatting does
                // not produce empty paragraphs.
                if (text.Trim().Length == 0) { return; }
                block = "p";
            }
            // A link with a target is underlined, but a page link pushed null and gets neither
            // underline nor target; code styling is left off inside pre because the whole block is
            // code.
            spans.Add(new PSpan(text, bold > 0, italic > 0,
                under > 0 || (hrefs.Count > 0 && hrefs.Peek() != null), strike > 0,
                code > 0 && block != "pre",
                hrefs.Count > 0 ? hrefs.Peek() : null));
        }

        // Position just after the previous tag; the text from here to the next tag is handed to
        // Text.
        int last = 0;
        foreach (Match m in Tag.Matches(html))
        {
            // Text before a tag is added using the state from before that tag takes effect.
            Text(html[last..m.Index]);
            last = m.Index + m.Length;
            // Group 1 holds only a leading slash, so a self-closing tag such as br/ still counts
            // as opening.
            bool close = m.Groups[1].Value == "/";
            string name = m.Groups[2].Value.ToLowerInvariant();
            var attrs = Attrs(m.Groups[3].Value);
            switch (name)
            {
                case "h1": case "h2": case "h3": case "pre": case "p":
                    // Opening and closing tags both flush, so each p, heading or pre becomes its
                    // own block.
                    if (close) { Flush(); } else { Flush(); block = name; }
                    break;
                case "br":
                    if (!close && skip == 0)
                    {
                        if (block == null) { block = "p"; }
                        // A line break is an unstyled newline span, and it opens a paragraph if
                        // none is open.
                        spans.Add(new PSpan("\n", false, false, false, false, false, null));
                    }
                    break;
                case "strong": case "b": bold += close ? -1 : 1; break;
                case "em": case "i": italic += close ? -1 : 1; break;
                case "u": under += close ? -1 : 1; break;
                case "del": case "strike": case "s": strike += close ? -1 : 1; break;
                case "code": code += close ? -1 : 1; break;
                case "a":
                    if (close)
                    {
                        if (hrefs.Count > 0) { hrefs.Pop(); }
                    }
                    else
                    {
                        hrefs.Push(attrs.TryGetValue("data-type", out string? kind) && kind == "page-link"
                            ? null
                            : attrs.GetValueOrDefault("href"));
                        // A page link shows the linked page's title.
                        if (attrs.TryGetValue("data-page-id", out string? pageId)
                            && pageTitle?.Invoke(pageId) is { Length: > 0 } title)
                        {
                            // The title goes in as an unstyled span at the tag's position, ahead
                            // of any text inside the link.
                            if (block == null) { block = "p"; }
                            spans.Add(new PSpan(title, false, false, false, false, false, null));
                        }
                    }
                    break;
                case "ul": case "ol":
                    // Flushing before the push or pop gives the pending paragraph the indent of
                    // the list it was written in.
                    Flush();
                    if (close) { if (lists.Count > 0) { lists.Pop(); } }
                    else lists.Push(new ListState
                    { Ordered = name == "ol", Task = attrs.GetValueOrDefault("data-type") == "taskList" });
                    break;
                case "li":
                    Flush();
                    if (close) { haveItem = false; break; }
                    if (lists.Count == 0) { break; }
                    var l = lists.Peek();
                    // Count numbers ordered items, so the third li of an ol gets "3."; bullets
                    // alternate by depth, with the top level "•", the second "◦" and the third "•"
                    // again.
                    l.Count++;
                    haveItem = true;
                    // Items of a task list carry a check state instead of a marker.
                    pendingCheck = l.Task ? attrs.GetValueOrDefault("data-checked") == "true" : null;
                    pending = l.Task ? null : l.Ordered ? l.Count + "." : (lists.Count - 1) % 2 == 0 ? "•" : "◦";
                    break;
                case "blockquote":
                    Flush();
                    if (close)
                    {
                        // The count check keeps a stray closing tag from popping the root list.
                        if (stack.Count > 1)
                        {
                            var inner = stack.Pop();
                            stack.Peek().Add(new PQuote(inner) { Indent = taskDepth });
                        }
                    }
                    else stack.Push(new List<PBlock>());
                    break;
                case "hr":
                    if (!close) { Flush(); stack.Peek().Add(new PRule { Indent = taskDepth }); }
                    break;
                case "img":
                    if (!close)
                    {
                        Flush();
                        stack.Peek().Add(new PImage(attrs.GetValueOrDefault("src") ?? "", attrs.GetValueOrDefault("alt"), 0, 0) { Indent = taskDepth });
                    }
                    break;

                // Tasks and files arrive as divs. A task's div nests what
                // follows under the task; a file's div becomes a file entry and
                // everything inside it is skipped.
                case "div":
                    if (close)
                    {
                        // A closing div with no recorded opening pops nothing and is treated as a
                        // plain div.
                        string opened = dive.Count > 0 ? dive.Pop() : "";
                        if (opened == "task")
                        {
                            Flush();
                            taskDepth = Math.Max(0, taskDepth - 1);
                        }
                        else if (opened == "skip") { skip--; }
                        break;
                    }
                    Flush();
                    if (attrs.TryGetValue("data-task-id", out string? tid))
                    {
                        // If there is no task callback or it returns null, an empty PTask at the
                        // current depth is added instead.
                        stack.Peek().Add(task?.Invoke(tid) ?? new PTask("", false, "", true) { Indent = taskDepth });
                        taskDepth++;
                        dive.Push("task");
                    }
                    else if (attrs.GetValueOrDefault("data-type") == "file")
                    {
                        stack.Peek().Add(new PFile(attrs.GetValueOrDefault("data-name") ?? "file") { Indent = taskDepth });
                        // skip is a count, so file divs nested inside one another are all skipped
                        // until the outermost closes.
                        skip++;
                        dive.Push("skip");
                    }
                    else dive.Push("");
                    break;
            }
        }
        // Text after the last tag belongs to the final block.
        Text(html[last..]);
        Flush();
        // Quotes left open are wrapped innermost first, with no indent set.
        while (stack.Count > 1) { var in2 = stack.Pop(); stack.Peek().Add(new PQuote(in2)); }
        // Empty plain paragraphs carry nothing to print.
        return stack.Peek().Where(b => !(b is PText t && t.Plain is { Length: 0 } && t.Marker == null && !t.Check.HasValue)).ToList();
    }

    /// <summary>
    /// Groups: optional leading slash, tag name, attribute text, and optional trailing slash.
    /// </summary>
    static readonly Regex Tag = new(@"<(/?)([a-zA-Z][a-zA-Z0-9]*)((?:\s+[^<>]*?)?)\s*(/?)>",
        RegexOptions.Compiled);

    /// <summary>
    /// A value may be double-quoted, single-quoted or bare; an attribute with no value matches with
    /// no value group.
    /// </summary>
    static readonly Regex Attr = new(@"([a-zA-Z_:][-a-zA-Z0-9_:.]*)(?:\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s""'>]+)))?",
        RegexOptions.Compiled);

    /// <summary>
    /// Keys ignore case, a repeated attribute keeps its last value, and a valueless attribute maps
    /// to an empty string.
    /// </summary>
    static Dictionary<string, string> Attrs(string raw)
    {
        var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (Match m in Attr.Matches(raw))
        {
            d[m.Groups[1].Value] = WebUtility.HtmlDecode(
                m.Groups[2].Success ? m.Groups[2].Value :
                m.Groups[3].Success ? m.Groups[3].Value :
                m.Groups[4].Success ? m.Groups[4].Value : "");
        }
        return d;
    }

    // For the in-app find: what is written on the screen is what is searched.
    public static string PlainText(IEnumerable<PBlock> blocks)
    {
        // Each text, task, code or file block adds one line, quotes and callouts are walked
        // recursively, and the trailing line break is trimmed.
        var sb = new StringBuilder();
        void Go(IEnumerable<PBlock> bs)
        {
            foreach (var b in bs)
            {
                switch (b)
                {
                    case PText t: sb.AppendLine(t.Plain); break;
                    case PTask t: sb.AppendLine(t.Title); break;
                    case PCode c: sb.AppendLine(c.Text); break;
                    case PQuote q: Go(q.Blocks); break;
                    case PCallout c: Go(c.Blocks); break;
                    case PFile f: sb.AppendLine(f.Name); break;
                    // Nothing to find inside an image or a rule.
                }
            }
        }
        Go(blocks);
        return sb.ToString().TrimEnd();
    }

    /// <summary>
    /// A class rather than a struct, so incrementing Count on the result of Peek updates the list
    /// on the stack.
    /// </summary>
    sealed class ListState
    {
        public bool Ordered;
        public bool Task;
        public int Count;
    }
}
