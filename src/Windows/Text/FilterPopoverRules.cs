namespace Jalrivio.Windows.Text;

/// <summary>One option row of the shared filter popover: pickable value, display text, an
/// optional secondary line, a nesting depth, a heading flag, the parent group's members when the row
/// covers a subtree, a hint, an id and the parent's value.</summary>
public sealed record PopOption(string Value, string Label, string? Sub = null, int Depth = 0,
    bool Heading = false, IReadOnlyList<string>? Group = null, string? Hint = null,
    string? Id = null, string? Parent = null);

/// <summary>The popover's pure rules: the web's <c>popVisible</c> filter, select-all's union semantics,
/// the count summary, parent-row coverage, the search field's show rule, and the keyboard step.</summary>
internal static class FilterPopoverRules
{
    /// <summary>The pickable options: headings and parent group rows carry no value and are skipped by
    /// every action.</summary>
    public static IReadOnlyList<PopOption> Pickable(IEnumerable<PopOption> options) =>
        [.. options.Where(o => !o.Heading && o.Group is null).GroupBy(o => o.Value).Select(g => g.First())];
    /// <summary>The toolbar summary (the web's <c>popCountText</c>): "None selected", "n selected", or
    /// "n left out" when the dropdown is "except" and something is ticked.</summary>
    public static string Count(int n, bool not) =>
        n == 0 ? "None selected" : $"{n} {(not ? "left out" : "selected")}";
    /// <summary>Select-all: the filter's current ticked ids ∪ the currently shown hits' ids.</summary>
    public static IReadOnlyList<string> SelectAll(IEnumerable<string> current, IEnumerable<PopOption> shown) =>
        [.. current.Concat(Pickable(shown).Select(o => o.Value)).Distinct()];
    /// <summary>Select-all enables iff something shows and not every shown selectable is already ticked.</summary>
    public static bool CanSelectAll(IReadOnlyCollection<string> current, IEnumerable<PopOption> shown)
    {
        // Pickable keeps the first row for each value, so duplicates count once.
        var selectable = Pickable(shown);
        // Nothing shown means select-all stays off.
        return selectable.Count > 0 && !selectable.All(o => current.Contains(o.Value));
    }
    /// <summary>The search field's show rule: more than seven values (the web's <c>POP_SEARCH_FROM</c>).</summary>
    public static bool OffersSearch(IEnumerable<PopOption> options) => Pickable(options).Count > 7;
    /// <summary>The filtered, rendered options: label + sublabel contains the trimmed, lowercased
    /// query; parent/heading rows hide while searching (and depth flattens); duplicate values collapse.</summary>
    public static IReadOnlyList<PopOption> Visible(IReadOnlyList<PopOption> options, string? query)
    {
        // A null query acts as empty. Trimming and invariant lowercasing make matching
        // culture-independent.
        var q = (query ?? "").Trim().ToLowerInvariant();
        // An empty query returns the list as given: headings, group rows, depth and duplicate
        // values stay.
        if (q.Length == 0) return options;
        var seen = new HashSet<string>();
        // seen.Add comes last in the chain, so only a row that matches claims its value. A
        // non-matching duplicate can't hide a later matching one.
        return [.. options.Where(o => o.Group is null && !o.Heading
                && (o.Label + " " + o.Sub).ToLowerInvariant().Contains(q) && seen.Add(o.Value))
            .Select(o => o with { Depth = 0 })];
    }
    /// <summary>Whether an option row is covered by a ticked ancestor in its parent chain (followed up to
    /// five levels): a selected ancestor already matches it, so the row is display-only.</summary>
    public static bool CoveredByParent(PopOption row, IEnumerable<PopOption> options, IReadOnlyCollection<string> ticked)
    {
        // Group rows, headings and rows that are ticked themselves are never shown as covered.
        if (row.Group is not null || row.Heading || ticked.Contains(row.Value)) return false;
        // When one value has several parent links, the first row's parent wins.
        var parents = options.Where(o => o.Parent is not null).GroupBy(o => o.Value)
            .ToDictionary(g => g.Key, g => g.First().Parent!);
        var cursor = row.Parent;
        // The guard caps the walk at five ancestors, which also ends a cycle in the parent links.
        for (int guard = 0; cursor is not null && guard < 5; guard++)
        {
            if (ticked.Contains(cursor)) return true;
            // An ancestor with no parent of its own ends the walk.
            cursor = parents.GetValueOrDefault(cursor);
        }
        return false;
    }
    /// <summary>The keyboard landing row: Down from nothing lands the first row, Up the last; Home/End
    /// the ends; Down stops at the last row, Up from the first leaves the list; none on no rows or a
    /// non-nav key.</summary>
    public static int Step(int count, int current, string key) => count <= 0 ? -1 : key switch
    {
        "Home" => 0,
        "End" => count - 1,
        "Down" => current < 0 ? 0 : Math.Min(count - 1, current + 1),
        "Up" => current < 0 ? count - 1 : current == 0 ? -1 : current - 1,
        _ => -1,
    };
    /// <summary>Whether any team's parent is ticked — the subteam offer.</summary>
    public static bool OffersSubteams(IReadOnlyCollection<string> ticked, IEnumerable<(string Id, string? ParentId)> teams) =>
        teams.Any(t => t.ParentId is not null && ticked.Contains(t.ParentId));
}
