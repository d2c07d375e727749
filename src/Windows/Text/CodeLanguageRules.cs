using System.Text.Json;

namespace Jalrivio.Windows.Text;

/// <summary>
/// The picker behind a code block's language: how an id maps to what it shows, and the menu rows.
/// </summary>
internal static class CodeLanguageRules
{
    /// <summary>The label behind a language id, or the id itself when the picker doesn't offer it.</summary>
    public static string Label(string? id, IEnumerable<(string Id, string Label)> choices)
    {
        // A null id is looked up as "" and comes back as "" when nothing matches.
        var pick = id ?? "";
        foreach (var (cid, label) in choices)
            if (cid == pick) return label;
        return pick;
    }

    /// <summary>The menu rows: every language, plus the fence's own when the picker doesn't offer it.</summary>
    /// <remarks>Kept at the head of the list, so a fence with a language not on the list is still named in
    /// the menu.</remarks>
    public static IReadOnlyList<(string Id, string Label)> Menu(IEnumerable<(string Id, string Label)> choices, string? current)
    {
        // ToList makes a new list, so the insert below never touches the caller's choices.
        var list = choices.ToList();
        var cur = current ?? "";
        // An empty current language adds no row. An unknown one is labelled by its own id.
        if (cur.Length > 0 && !list.Any(c => c.Id == cur)) list.Insert(0, (cur, cur));
        return list;
    }

    /// <summary><c>typeArgs</c> for choosing one.</summary>
    public static string Args(string id) => JsonSerializer.Serialize(new { id });
}
