namespace Jalrivio.Windows.Text;

/// <summary>Toggle rules: which toggle a page line is (pure index math over the lines list), open
/// state (document ∓ local flip), the flips' lifetime across renders, and the menu's action text.</summary>
internal static class ToggleRules
{
    /// <summary>The toggle's index among the page's toggles when <paramref name="line"/> heads one or one
    /// sits inside an open body; -1 elsewhere (closed body lines never map).</summary>
    public static int IndexOfLine(IReadOnlyList<(bool Toggle, bool Open)> lines, int line)
    {
        // Lines that are neither a toggle head nor inside an open body give -1.
        if (line < 0 || line >= lines.Count || (!lines[line].Toggle && !lines[line].Open)) return -1;
        var index = -1;
        for (var i = 0; i <= line; i++) if (lines[i].Toggle) index++;
        // An open body line above the first head still gives -1.
        return index;
    }
    /// <summary>The displayed open state: the document's ∓ the local flip parity.</summary>
    public static bool IsOpen(bool inDocument, bool flipped) => inDocument != flipped;
    /// <summary>The next render's flips: kept only while the toggle count is unchanged (a rewrite drifts
    /// the indexes); an empty set otherwise.</summary>
    public static HashSet<int> KeepFlips(HashSet<int> flips, int oldCount, int newCount) =>
        oldCount == newCount ? flips : [];
    /// <summary>The right-click menu text for a toggle: the action the click will take.</summary>
    public static string MenuText(bool open) => open ? "Collapse toggle" : "Expand toggle";
}
