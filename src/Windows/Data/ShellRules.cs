using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalrivio.Windows.Data;

/// <summary>
/// The shell's own small rules - theme and accents, tree colours, drop placement, reordering,
/// the offline pill, renames and the global keys. Free of any UI so they can be tested alone.
/// </summary>
public static class ShellRules
{
    // Theme ---------------------------------------------------------------------

    /// <summary>What the app actually renders: a real choice, or the system's setting.</summary>
    public static ThemeMode Resolve(ThemeMode mode, bool systemDark) =>
        mode == ThemeMode.System ? (systemDark ? ThemeMode.Dark : ThemeMode.Light) : mode;

    /// <summary>
    /// The name a theme goes under in the config, and back. Parsed case-insensitively so a config
    /// written by hand still reads.
    /// </summary>
    public static string ThemeKey(ThemeMode m) => m.ToString().ToLowerInvariant();

    /// <summary>Tolerant read-back - anything unrecognised falls to the caller's default.</summary>
    public static ThemeMode ParseTheme(string text, ThemeMode fallback) =>
        Enum.TryParse<ThemeMode>(text, ignoreCase: true, out var m) ? m : fallback;

    /// <summary>The accent by key, falling back to the first.</summary>
    public static AccentChoice AccentOf(string key) =>
        Accents.FirstOrDefault(a => a.Key.Equals(key, StringComparison.OrdinalIgnoreCase)) ?? Accents[0];

    /// <summary>
    /// Dark uses the higher alpha, 0x26 against 0x1A on light.
    /// </summary>
    public static byte SoftAlpha(bool dark) => (byte)(dark ? 0x26 : 0x1A);

    /// <summary>
    /// A disabled accent fill: the base blended toward the surface, because an opaque alphaged fill
    /// leaves the accent foreground unreadable on dark chrome. The base is still recognisable.
    /// </summary>
    public static uint DisabledSolid(uint solid, bool dark)
    {
        // This is the surface the disabled fill is blended toward, one for each theme.
        var bg = dark ? 0x1C1C20u : 0xFFFFFFu;
        uint Mix(int shift)
        {
            var c = (solid >> shift) & 0xFF;
            var b = (bg >> shift) & 0xFF;
            // Each channel is 45% base and 55% surface. For example, 0x4F on light gives 79*0.45 +
            // 255*0.55 = 175.8, which rounds to 176 (0xB0). The result never exceeds 255, so the
            // mask cannot trim it.
            return (uint)Math.Round((c * 0.45) + (b * 0.55)) & 0xFF;
        }
        // Only the low 24 bits of the input are read, so any alpha byte is dropped and the result
        // is plain 0xRRGGBB.
        return (Mix(16) << 16) | (Mix(8) << 8) | Mix(0);
    }

    // Tree colours ---------------------------------------------------------------

    /// <summary>Case-insensitive colour comparison - hex colours may be written in either case.</summary>
    public static bool SameColour(string a, string b) => a is not null && b is not null && a.Equals(b, StringComparison.OrdinalIgnoreCase);

    /// <summary>The presets below, by their hex, for naming a colour - "Custom" when it is none of them.</summary>
    public static string ColourName(string hex) => TreeColours.FirstOrDefault(c => SameColour(c.hex, hex)).name ?? "Custom";

    // Drop placement ---------------------------------------------------------------

    /// <summary>
    /// Where a dropped item lands among its new siblings: relative to the item it was dropped on.
    /// An unknown target falls to the end.
    /// </summary>
    public static int DropIndex(IReadOnlyList<string> siblings, string targetId, bool after)
    {
        // The id match is exact and case-sensitive, and it finds the first occurrence.
        var at = siblings.ToList().IndexOf(targetId);
        // Dropping after the last sibling gives Count, which is still a valid insert position.
        return at < 0 ? siblings.Count : at + (after ? 1 : 0);
    }

    /// <summary>What the middle band of a row means - a drop on it can nest, or it is just a marker either way.</summary>
    public enum Zone { Before, Into, After }

    /// <summary>
    /// Which part of a row a vertical position falls in, by fraction - below 28% and above 72% mean
    /// "as a sibling", the middle "nest inside". Once nesting is off, the row splits in halves.
    /// </summary>
    public static Zone DropZone(double y, double height, bool canNest)
    {
        // A zero or negative height is not divided by; it is treated as a drop after the row.
        if (height <= 0) return Zone.After;
        var f = y / height;
        // Exactly halfway counts as After.
        if (!canNest) return f < 0.5 ? Zone.Before : Zone.After;
        // Both boundaries count as Into. With a 40px row, y below 11.2 is Before, y above 28.8 is
        // After, and everything between is Into.
        return f < 0.28 ? Zone.Before : f > 0.72 ? Zone.After : Zone.Into;
    }

    // Reorder arithmetic -----------------------------------------------------------

    /// <summary>
    /// Where a keyboard move sends an item among its siblings: one step, but nothing off either end.
    /// Null when it is already there - the menu item is then disabled instead of going nowhere.
    /// </summary>
    public static int? StepIndex(IReadOnlyList<string> siblings, string id, int step)
    {
        var at = siblings.ToList().IndexOf(id);
        if (at < 0) return null;
        var to = at + step;
        // A step off either end gives null rather than clamping. For example, the first of three
        // moved by -1 gives null.
        return to >= 0 && to < siblings.Count ? to : null;
    }

    /// <summary>
    /// Move one item to an index among the whole list, as a whole-list reorder would. An unknown id
    /// returns the list untouched; an index past the end lands at the end.
    /// </summary>
    public static List<T> Reorder<T>(IEnumerable<T> list, Func<T, bool> isIt, int? index)
    {
        var l = list.ToList();
        var at = l.FirstOrDefault(isIt) is { } item ? item : default!;
        if (at is null) return l;
        // Every match is removed but only the first is put back, so duplicates collapse to a
        // single entry.
        l.RemoveAll(x => isIt(x));
        // The index counts positions after the item is taken out. For example, moving a in [a,b,c]
        // to 2 gives [b,c,a]. Null means the end, and a negative index is clamped to 0.
        var clamped = index is null ? l.Count : Math.Clamp(index.Value, 0, l.Count);
        l.Insert(clamped, at);
        return l;
    }

    /// <summary>The notebook without the section of this id, wherever it sits in the tree.</summary>
    public static Notebook RemoveSection(Notebook notebook, string sectionId)
    {
        static List<Section> Without(IEnumerable<Section> sections, string id) =>
            sections.Where(s => s.Id != id).Select(s => s with { Children = Without(s.Children, id) }).ToList();
        return notebook with { Sections = Without(notebook.Sections, sectionId) };
    }

    // Offline --------------------------------------------------------------------

    public const string OfflineText = "Offline. Changes sync when you reconnect.";

    /// <summary>
    /// How long the app must be unreachable before the pill appears. Short outages are ordinary - a
    /// resume, a Wi-Fi roam - and saying so every time is noise. Longer than this and waiting in
    /// silence is worse, because state becomes ambiguous.
    /// </summary>
    public static readonly TimeSpan OfflineAfter = TimeSpan.FromSeconds(30);

    /// <summary>Whether the offline pill should show. The caller owns "since" and the dismissal - this owns the rule.</summary>
    public static bool ShowOfflinePill(DateTime? offlineSince, DateTime now, bool dismissed, bool immediate = false) =>
        offlineSince is { } since && !dismissed && (immediate || now - since >= OfflineAfter);

    /// <summary>
    /// Order matters here: AccentOf falls back to the first entry when a key is unknown.
    /// </summary>
    public static readonly IReadOnlyList<AccentChoice> Accents =
    [
        new("blue", "Blue", 0x4F46E5,
            new AccentSet(0x4F46E5, 0x4338CA, 0x4F46E5, 0x4338CA, 0xA5B4FC),
            new AccentSet(0x8B95F9, 0xA5B4FC, 0x5B5BD6, 0x4B4BC4, 0x4F46E5)),
        new("purple", "Purple", 0x9333EA,
            new AccentSet(0x7E22CE, 0x6B21A8, 0x7E22CE, 0x6B21A8, 0xC084FC),
            new AccentSet(0xC084FC, 0xD8B4FE, 0x9333EA, 0x7E22CE, 0x7E22CE)),
        new("teal", "Teal", 0x0D9488,
            new AccentSet(0x0D6D65, 0x115E59, 0x0D6D65, 0x115E59, 0x2DD4BF),
            new AccentSet(0x2DD4BF, 0x5EEAD4, 0x0F766E, 0x115E59, 0x0D6D65)),
        new("green", "Green", 0x16A34A,
            new AccentSet(0x13733A, 0x166534, 0x13733A, 0x166534, 0x4ADE80),
            new AccentSet(0x4ADE80, 0x86EFAC, 0x15803D, 0x166534, 0x13733A)),
        new("orange", "Orange", 0xEA580C,
            new AccentSet(0xB53D0B, 0x9A3412, 0xB53D0B, 0x9A3412, 0xFB923C),
            new AccentSet(0xFB923C, 0xFDBA74, 0xC2410C, 0x9A3412, 0xB53D0B)),
        new("red", "Red", 0xDC2626,
            new AccentSet(0xB91C1C, 0x991B1B, 0xB91C1C, 0x991B1B, 0xFB8585),
            new AccentSet(0xFB8585, 0xFCA5A5, 0xB91C1C, 0x991B1B, 0xB91C1C)),
        new("pink", "Pink", 0xDB2777,
            new AccentSet(0xBE185D, 0x9D174D, 0xBE185D, 0x9D174D, 0xF472B6),
            new AccentSet(0xF472B6, 0xF9A8D4, 0xBE185D, 0x9D174D, 0xBE185D)),
        new("graphite", "Graphite", 0x52525B,
            new AccentSet(0x3F3F46, 0x27272A, 0x3F3F46, 0x27272A, 0xA1A1AA),
            new AccentSet(0xA1A1AA, 0xD4D4D8, 0x52525B, 0x3F3F46, 0x3F3F46)),
    ];

    /// <summary>The preset hex colours a workspace tree can be drawn in, indigo first.</summary>
    public static readonly IReadOnlyList<(string hex, string name)> TreeColours =
    [
        ("#6366f1", "Indigo"),
        ("#0ea5e9", "Sky"),
        ("#10b981", "Green"),
        ("#f59e0b", "Amber"),
        ("#ef4444", "Red"),
        ("#ec4899", "Pink"),
        ("#8b5cf6", "Violet"),
        ("#64748b", "Slate"),
    ];

    // Keyboard shortcuts --------------------------------------------------------

    public sealed record Shortcut(string Title, string[] Keys);
    public sealed record ShortcutGroup(string Title, IReadOnlyList<Shortcut> Items);

    /// <summary>
    /// The "Keyboard shortcuts" entry must stay in step with the keys OpensShortcuts accepts.
    /// </summary>
    public static readonly IReadOnlyList<ShortcutGroup> Shortcuts =
    [
        new("General", [
            new("Search", ["Ctrl", "K"]),
            new("Search (alternative)", ["Ctrl", "Shift", "F"]),
            new("New task", ["Q"]),
            new("New page", ["Ctrl", "N"]),
            new("New task (quick add)", ["Ctrl", "Shift", "T"]),
            new("Settings", ["Ctrl", ","]),
            new("Keyboard shortcuts", ["Ctrl", "/"]),
            new("Close a dialog or menu", ["Esc"])]),
        new("Go to", [
            new("Today", ["Ctrl", "1"]),
            new("Upcoming", ["Ctrl", "2"]),
            new("My Tasks", ["Ctrl", "3"]),
            new("Team", ["Ctrl", "4"]),
            new("All tasks", ["Ctrl", "5"]),
            new("Calendar", ["Ctrl", "6"]),
            new("Notes", ["Ctrl", "8"])]),
        new("Text formatting", [
            new("Bold", ["Ctrl", "B"]),
            new("Italic", ["Ctrl", "I"]),
            new("Underline", ["Ctrl", "U"]),
            new("Strikethrough", ["Ctrl", "Shift", "X"]),
            new("Link", ["Ctrl", "K"])]),
        new("In a page", [
            new("Insert block menu", ["/"]),
            new("Make a task of the line", ["Ctrl", "Enter"]),
            new("Undo", ["Ctrl", "Z"]),
            new("Redo", ["Ctrl", "Y"])]),
    ];

    /// <summary>The name a rename should send, or null for "leave it" - "Untitled" counts as empty.</summary>
    public static string? TitleChange(string current, string typed)
    {
        // A blank entry on a named item comes back as "", not null, so the caller receives an
        // empty name.
        var n = typed.Trim();
        // Only an exact, untrimmed, case-sensitive "Untitled" is treated as empty. Any other
        // current name is trimmed, so " Plan " and "Plan" count as the same.
        var baseName = current == "Untitled" ? "" : current.Trim();
        return n == baseName ? null : n;
    }

    public static bool OpensShortcuts(bool ctrl, bool shift, bool textFocused, string key)
        => ctrl ? key == "/" : key == "?" && !textFocused;
}
