using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace Jalrivio.Windows.Text;

/// Block-level facts about a ProseMirror doc, gathered in ONE walk from the same JSON it was parsed
/// from — so they're in doc order, correlated by index.
public sealed class DocInfo
{
    public List<string> CalloutEmoji { get; } = new();
    public List<int> CalloutLines { get; } = new();
    public List<string> CodeLanguage { get; } = new();
    public List<bool> DetailsOpen { get; } = new();

    /// Each table as rows of cell line-counts.
    public List<List<List<int>>> Tables { get; } = new();

    /// Parses the doc JSON and walks it once; malformed JSON yields an empty DocInfo.
    public static DocInfo Parse(string docJson)
    {
        var d = new DocInfo();
        try
        {
            using var doc = JsonDocument.Parse(docJson);
            Walk(doc.RootElement, d);
        }
        catch (JsonException) { /* malformed JSON leaves every list empty */ }
        return d;
    }
    /// Each table as rows of cell attributes: colspan, rowspan, background and `attrs.colwidth`
    /// (an array of per-cell px widths, dropped when none is positive).
    public List<List<List<CellSpan>>> TableSpans { get; } = new();

    private static string Type(JsonElement e) =>
        e.TryGetProperty("type", out var t) ? t.GetString() ?? "" : "";

    private static IEnumerable<JsonElement> Kids(JsonElement e) =>
        e.TryGetProperty("content", out var c) && c.ValueKind == JsonValueKind.Array
            ? c.EnumerateArray() : Enumerable.Empty<JsonElement>();

    private static string? Attr(JsonElement e, string name) =>
        e.TryGetProperty("attrs", out var a) && a.ValueKind == JsonValueKind.Object && a.TryGetProperty(name, out var v)
            ? v.ValueKind switch
              {
                  JsonValueKind.String => v.GetString(),
                  JsonValueKind.Null => null,
                  _ => v.ValueKind == JsonValueKind.True ? "true" : v.ValueKind == JsonValueKind.False ? "false" : v.ToString()
              } : null;

    private static IReadOnlyList<double>? ColWidths(JsonElement e)
    {
        if (!e.TryGetProperty("attrs", out var a) || a.ValueKind != JsonValueKind.Object ||
            !a.TryGetProperty("colwidth", out var cw) || cw.ValueKind != JsonValueKind.Array)
            return null;
        // Entries that are not numbers become 0 but stay in place, so each width keeps its column
        // position.
        var ws = cw.EnumerateArray().Select(x => x.ValueKind == JsonValueKind.Number ? x.GetDouble() : 0).ToList();
        return ws.Any(x => x > 0) ? ws : null;
    }

    /// <summary>
    /// Attr renders a JSON number as its raw text, so colspan 2 gives 2. A missing value, a
    /// non-integer or anything below 2 gives 1.
    /// </summary>
    private static int Num(JsonElement e, string name) =>
        int.TryParse(Attr(e, name), out var v) && v > 1 ? v : 1;

    private static void Walk(JsonElement e, DocInfo d)
    {
        switch (Type(e))
        {
            case "callout":
                d.CalloutEmoji.Add(Attr(e, "emoji") ?? "💡");
                d.CalloutLines.Add(Kids(e).Sum(LineCount));
                break;
            case "codeBlock":
                d.CodeLanguage.Add(Attr(e, "language")); // null = no language
                break;
            case "details":
                d.DetailsOpen.Add(Attr(e, "open") == "true");
                break;
            case "table":
                // Tables and TableSpans filter rows the same way, so table i and row r line up in
                // both lists. Children that are not rows are ignored.
                d.Tables.Add(Kids(e).Where(r => Type(r) == "tableRow")
                    .Select(r => Kids(r).Select(LineCount).ToList()).ToList());
                d.TableSpans.Add(Kids(e).Where(r => Type(r) == "tableRow")
                    .Select(r => Kids(r).Select(c => new CellSpan(
                        Num(c, "colspan"), Num(c, "rowspan"), Attr(c, "background"), ColWidths(c))).ToList()).ToList());
                break;
        }
        // Recursion enters every block, including the ones just recorded, so nested callouts, code
        // blocks or tables are added after their parent, in document order.
        foreach (var k in Kids(e)) Walk(k, d);
    }

    /// The doc's line count in JSON form: leaves are 1; containers sum; cells are at
    /// least 1; tasks add their card row.
    public static int LineCount(JsonElement e)
    {
        var t = Type(e);
        if (t is "paragraph" or "heading" or "codeBlock" or "horizontalRule" or "image" or "fileAttachment")
            return 1;
        // Any other node without content counts 0.
        var sum = Kids(e).Sum(LineCount);
        if (t == "taskRef")
            sum += 1;
        // An empty cell still counts as one line. Example: a callout with two paragraphs and a
        // code block counts 3; a taskRef holding one paragraph counts 2.
        return t is "tableCell" or "tableHeader" ? Math.Max(1, sum) : sum;
    }
}
