using System.Text.Json.Nodes;
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Text;

/// <summary>
/// Pure rules for the template picker: titles, scoping, default selection,
/// the blank-page guard and the built-in templates' content as document JSON.
/// </summary>
internal static class TemplateRules
{
    /// <summary>The built-in templates.</summary>
    public static readonly IReadOnlyList<TemplateItem> Builtins =
    [
        new("builtin:meeting", "Meeting notes", "🤝", "Attendees, agenda, notes and action items", true),
        new("builtin:project", "Project", "🎯", "Goal, scope, milestones and open questions", true),
        new("builtin:journal", "Daily journal", "📓", "Focus, notes and a short review", true),
    ];

    /// <summary>
    /// Ordinal and case-sensitive, so only the exact lowercase "builtin:" prefix counts. A null id
    /// throws.
    /// </summary>
    public static bool IsBuiltin(string id) => id.StartsWith("builtin:", StringComparison.Ordinal);

    /// <summary>Dated titles follow <paramref name="now"/>; the rest take the
    /// template's own title, which the caller already has.</summary>
    public static string TitleOf(string id, DateTime now) => id switch
    {
        "builtin:meeting" => "Meeting · " + now.ToString("MMM d, yyyy"),
        "builtin:project" => "New project",
        "builtin:journal" => LongDate(now),
        _ => "",
    };

    /// <summary>
    /// "D" and "t" follow the current culture, so dated titles and the meeting "Date:" line change
    /// with the user's locale.
    /// </summary>
    public static string LongDate(DateTime d) => d.ToString("D");
    public static string ShortTime(DateTime d) => d.ToString("t");

    /// <summary>
    /// Shown when there is no scope, or a scope is bound to a section in
    /// <paramref name="chain"/>: the first section of the chain directly,
    /// any further one only when that scope includes sub-sections.
    /// </summary>
    public static bool Offered(bool scoped,
        IEnumerable<(string Section, bool IncludeSub)> scopes,
        IReadOnlyList<string> chain) =>
        !scoped || scopes.ToList() is var ss
            && Enumerable.Range(0, chain.Count).Any(i =>
                ss.Any(s => s.Section == chain[i] && (i == 0 || s.IncludeSub)));

    /// <summary>
    /// Default selection, keyed by section id: the first section in
    /// <paramref name="chain"/> that has its own default wins.
    /// </summary>
    public static string? EffectiveDefault(
        IReadOnlyList<string> chain, IReadOnlyDictionary<string, string> own) =>
        chain.Where(own.ContainsKey).Select(id => own[id]).FirstOrDefault();

    /// <summary>
    /// The save guard: a page is blank while no box holds text, a task or a
    /// rule and nothing has been drawn.
    /// </summary>
    public static bool PageIsBlank(IEnumerable<CanvasBox> boxes, int inkStrokes) =>
        inkStrokes == 0 && boxes.All(b =>
            b.Blocks.All(k => k.Task == null && k.Kind != BlockKind.Rule && string.IsNullOrWhiteSpace(k.Text)));

    public static string ScopeText(bool scoped, IReadOnlyList<(string Section, bool IncludeSub)> scopes, Func<string, string?> sectionName)
    {
        if (!scoped) return "Offered in every section";
        // A null scope list counts as empty. Sections whose name lookup returns null are dropped.
        var names = (scopes ?? [])
            .Select(s => sectionName(s.Section)).Where(n => n != null).Select(n => n!).ToList();
        // If every name drops out, the text stays vague rather than listing nothing.
        return names.Count > 0 ? "Offered in " + string.Join(", ", names) : "Offered in some sections";
    }

    /// <summary>
    /// Editing rebuilds by section id: drop the entry for the id, keep
    /// every other entry verbatim, and add the id back when it is offered.
    /// </summary>
    public static List<(string Section, bool IncludeSub)> WithScope(
        IEnumerable<(string Section, bool IncludeSub)> current, string sectionId, bool offered, bool includeSub = true)
    {
        // Removes every entry for the id, so duplicates collapse to at most one. The others keep
        // their order and flags. E.g. [(a,true),(b,false)] with a, offered, includeSub false gives
        // [(b,false),(a,false)].
        var kept = (current ?? []).Where(s => s.Section != sectionId).ToList();
        // The re-added entry always goes last, whatever its earlier position.
        if (offered) kept.Add((sectionId, includeSub));
        return kept;
    }

    /// <summary>
    /// An unknown id yields a doc with an empty content array, never null.
    /// </summary>
    public static string ContentJson(string id, DateTime now)
    {
        // BoxesOf builds fresh nodes on every call. A JsonNode can have only one parent, so nodes
        // reused across calls would throw when added again.
        var boxes = BoxesOf(id, now);
        var content = new JsonArray();
        for (var i = 0; i < boxes.Count; i++)
        {
            var (x, y, w, children) = boxes[i];
            // z runs 1..n in list order, so later boxes stack above earlier ones. E.g. the meeting
            // template's action-items box gets z = 3.
            content.Add(new JsonObject
            {
                ["type"] = "canvasBox",
                ["attrs"] = new JsonObject { ["x"] = x, ["y"] = y, ["w"] = w, ["z"] = i + 1 },
                ["content"] = new JsonArray(children.ToArray()),
            });
        }
        return new JsonObject { ["type"] = "doc", ["content"] = content }.ToJsonString();
    }

    // The boxes of each built-in template, one box per panel; a panel's
    // title is a level 3 heading inside its box.

    private static List<TBox> BoxesOf(string id, DateTime now) => id switch
    {
        "builtin:meeting" =>
        [
            // Left column, stacked like the design's flow.
            Box(0, 0, 340,
                P(T("Date: ", "bold"), T(LongDate(now))),
                H(3, "Attendees"), Bullets(""),
                H(3, "Agenda"), Numbered("")),
            Box(380, 0, 460,
                H(3, "Notes"), P(),
                H(3, "Decisions"), Bullets("")),
            Box(0, 360, 840,
                H(3, "Action items"),
                Callout("✅",
                    P(T("Type "), T("/task", "code"), T(" for a task. Action items land on everyone’s dashboard."))),
                P()),
        ],
        "builtin:project" =>
        [
            Box(0, 0, 840,
                Callout("🎯", P(T("Goal: ", "bold"), T("what does success look like?"))),
                Muted("Why are we doing this, and for whom?")),
            Box(0, 180, 400, H(3, "Scope"), Table([["In scope", "Out of scope"], ["", ""]])),
            Box(440, 180, 400, H(3, "Milestones"), Table([["Milestone", "Target date"], ["", ""], ["", ""]])),
            Box(0, 480, 400, H(3, "Tasks"), Muted("Type /task to add a task: “Draft spec friday p2 @sam”."), P()),
            Box(440, 480, 400, H(3, "Open questions"), Bullets(""), H(3, "Links"), Bullets("")),
        ],
        "builtin:journal" =>
        [
            Box(0, 0, 320, H(3, "Top 3 today"), Checklist("", "", "")),
            Box(360, 0, 480, H(3, "Notes"), P()),
            Box(0, 240, 320, H(3, "Grateful for"), Bullets("")),
            Box(0, 440, 320, Toggle("End-of-day review",
                P(T("What went well? What would I change?", "italic")))),
        ],

        _ => [],
    };

    private static TBox Box(double x, double y, double w, params JsonNode[] content) =>
        new(x, y, w, [.. content]);

    // ── ProseMirror JSON builders ──────────────────────────────────────────

    private static JsonNode T(string s, params string[] marks)
    {
        var o = new JsonObject { ["type"] = "text", ["text"] = s };
        // With no marks the key is left out entirely rather than written as an empty array.
        if (marks.Length > 0) o["marks"] = new JsonArray(marks.Select(m => (JsonNode)new JsonObject { ["type"] = m }).ToArray());
        return o;
    }

    /// <summary>
    /// An empty paragraph carries no "content" key at all. Every empty cell, list item and toggle
    /// body relies on this form.
    /// </summary>
    private static JsonNode P(params JsonNode[] c) => c.Length > 0
        ? new JsonObject { ["type"] = "paragraph", ["content"] = new JsonArray(c) }
        : new JsonObject { ["type"] = "paragraph" };

    private static JsonNode H(int level, string s) => new JsonObject
    {
        ["type"] = "heading",
        ["attrs"] = new JsonObject { ["level"] = level },
        ["content"] = new JsonArray(T(s)),
    };

    private static JsonNode Item(string kind, string s, bool? check = null)
    {
        // An empty string becomes a bare paragraph, so no text node is ever built with empty text.
        var n = new JsonObject { ["type"] = kind, ["content"] = new JsonArray(s.Length == 0 ? P() : P(T(s))) };
        // Only task items pass a value, so only they get attrs. Their "checked" is always written,
        // false included.
        if (check is { } b) n["attrs"] = new JsonObject { ["checked"] = b };
        return n;
    }

    private static JsonNode Bullets(params string[] items) => new JsonObject
        { ["type"] = "bulletList", ["content"] = new JsonArray(items.Select(i => Item("listItem", i)).ToArray()) };

    private static JsonNode Numbered(params string[] items) => new JsonObject
        { ["type"] = "orderedList", ["content"] = new JsonArray(items.Select(i => Item("listItem", i)).ToArray()) };

    private static JsonNode Checklist(params string[] items) => new JsonObject
        { ["type"] = "taskList", ["content"] = new JsonArray(items.Select(i => Item("taskItem", i, false)).ToArray()) };

    private static JsonNode Callout(string emoji, params JsonNode[] c) => new JsonObject
    {
        ["type"] = "callout",
        ["attrs"] = new JsonObject { ["emoji"] = emoji },
        ["content"] = new JsonArray(c),
    };

    private static JsonNode Table(string[][] rows)
    {
        var r = new JsonArray();
        for (var i = 0; i < rows.Length; i++)
        {
            var cells = new JsonArray();
            // The first row is always the header row. Every row has the same width only if the
            // caller's arrays do.
            foreach (var c in rows[i])
                cells.Add(new JsonObject
                {
                    ["type"] = i == 0 ? "tableHeader" : "tableCell",
                    ["content"] = new JsonArray(c.Length == 0 ? P() : P(T(c))),
                });
            r.Add(new JsonObject { ["type"] = "tableRow", ["content"] = cells });
        }
        return new JsonObject { ["type"] = "table", ["content"] = r };
    }

    /// <summary>
    /// A toggle with no body still gets one empty paragraph, so detailsContent is never empty.
    /// </summary>
    private static JsonNode Toggle(string summary, params JsonNode[] c) => new JsonObject
    {
        ["type"] = "details",
        ["content"] = new JsonArray(
            new JsonObject { ["type"] = "detailsSummary", ["content"] = new JsonArray(T(summary)) },
            new JsonObject { ["type"] = "detailsContent", ["content"] = new JsonArray(c.Length > 0 ? c : [P()]) }),
    };

    /// <summary>
    /// A muted line is an italic paragraph.
    /// </summary>
    private static JsonNode Muted(string s) => P(T(s, "italic"));

    private sealed record TBox(double X, double Y, double W, List<JsonNode> Content);
}
