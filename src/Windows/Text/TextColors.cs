namespace Jalrivio.Windows.Text;

/// <summary>
/// The editor palette, resolved per theme — color and highlight, each with a light and a dark
/// variant. Apply writes the stored name; the draw maps it through here, so a color stays right
/// across a theme switch.
/// </summary>
public static class TextColors
{
    /// <summary>
    /// Columns are text light, text dark, highlight light and highlight dark. Keys must stay lower
    /// case because lookups lower-case the name first.
    /// </summary>
    static readonly Dictionary<string, (string Light, string Dark, string HighlightLight, string HighlightDark)> Table = new()
    {
        ["gray"] = ("#6b6b74", "#a3a3ad", "#e9e9ec", "#3a3a41"),
        ["red"] = ("#c42b2b", "#f47c7c", "#fde0de", "#5b2727"),
        ["orange"] = ("#b4500c", "#f5a05a", "#fde6cf", "#563318"),
        ["yellow"] = ("#8c6400", "#e9c53a", "#fcf0b0", "#4f4313"),
        ["green"] = ("#22783a", "#5fcf80", "#d9f2dc", "#1f4529"),
        ["blue"] = ("#1f62c4", "#6ea8f7", "#dbe8fd", "#1e3a5c"),
        ["purple"] = ("#7a3fd6", "#b893f5", "#ebe2fc", "#3c2b5e"),
        ["pink"] = ("#bb2a75", "#f07fb6", "#fbdeec", "#552240"),
    };

    /// <summary>
    /// These names must match the Table keys. Text returns null for any name missing there.
    /// </summary>
    public static readonly string[] Names = ["gray", "red", "orange", "yellow", "green", "blue", "purple", "pink"];

    /// A text color by name and theme — null when the name is unknown, so the kind keeps its own ink.
    public static string? Text(string? name, bool dark)
        => name != null && Table.TryGetValue(name.ToLowerInvariant(), out var c) ? (dark ? c.Dark : c.Light) : null;

    /// The format command that applies a color, or clears it for nothing.
    public static (string Command, string Payload) Command(bool highlight, string? name)
        => name != null
            ? (highlight ? "setHighlight" : "setColor", "{\"color\":\"" + name + "\"}")
            : (highlight ? "unsetHighlight" : "unsetColor", "{}");

    /// <summary>
    /// Unknown or null names fall back to yellow rather than null, so a highlight mark always
    /// paints something.
    /// </summary>
    public static string Highlight(string? name, bool dark)
    {
        var c = Table[name != null && Table.ContainsKey(name.ToLowerInvariant()) ? name.ToLowerInvariant() : "yellow"];
        return dark ? c.HighlightDark : c.HighlightLight;
    }
}
