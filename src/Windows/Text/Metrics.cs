/*
 * Turns each ViewLine into layout numbers: its font metrics by kind, the vertical margins its
 * outermost container carries, the gap above it given the line before, and its left, first-line
 * and code-block paddings. Containers is read as a stack in which entry 0 is treated as the
 * top-level container and the last entry as the innermost one. GapAbove is the main consumer: it
 * calls Margins, Continues, ListDepth, StartsNewList and IsTopList to choose one seam per pair of
 * adjacent lines. Everything is a constant or a pure function, so the methods can be called in any
 * order.
 */
using Jalrivio.Native;

namespace Jalrivio.Windows.Text;

/// <summary>
/// The native layout constants the mac reader pins to its editor — per-kind line height and
/// baseline, per-kind left/right margins, the bullet/number/checkbox gutter, and the callout
/// chrome.
/// </summary>
public static class Metrics
{
    /// <summary>
    /// Em is the body font size the other constants scale from: BlockGap is 0.4 × 16 = 6.4 and
    /// ListIndent is 1.6 × 16 = 25.6.
    /// </summary>
    public const double Em = 16;
    public const double BlockGap = 6.4;        // 0.4em, the seam between components

    // Per-level indentation (MacMetrics.LeftIndent) and gutters.
    public const double ListIndent = 1.6 * Em; // list item body
    public const double CheckIndent = 26.2;    // task item body
    public const double QuoteIndent = 19;
    public const double CalloutLeft = 12;      // calloutLeftInset
    public const double CalloutBody = 38;      // calloutOuterPadding + calloutIconWidth
    public const double CalloutRight = 14;
    public const double CodePadTop = 34;       // codeTopPad: 12 panel + 22 language tag
    public const double CodePadSide = 14;
    public const double CodePadBottom = 12;
    public const double TaskNotesIndent = 38;  // TaskReferenceStyle.notesIndent
    public const double ToggleIndent = 24;     // detailsToggleIndent
    public const double CellPadX = 10;
    public const double CellPadY = 6;

    public static LineMetrics Of(ViewLine l)
    {
        switch (l.Kind)
        {
            case "heading":
                // Level 3, and any level that is not 1 or 2, falls to the last arm.
                return l.Level switch
                {
                    1 => new LineMetrics(28, 36.4, 700, -0.02, false),
                    2 => new LineMetrics(21.6, 29.16, 700, -0.01, false),
                    _ => new LineMetrics(17.92, 27.2, 700, 0, false),
                };
            case "codeBlock": return new LineMetrics(13.5, 21, 400, 0, true);
            default: break;
        }
        // The table-header test runs first, so a summary inside a table header gets weight 600.
        var weight = InTableHeader(l) ? 600 : InSummary(l) ? 500 : 400;
        return new LineMetrics(Em, 27.2, weight, 0, false);
    }

    /// The vertical margins the kind carries in its exclusion silhouette (MacMetrics.VerticalInsets).
    public static (double Top, double Bottom) Margins(ViewLine l)
    {
        // With no containers, the line's own kind chooses the margins, so a top-level "image" or
        // "horizontalRule" line gets its own spacing.
        var container = l.Containers.Length > 0 ? l.Containers[0] : l.Kind;
        // Only top-level headings get heading margins; a heading inside a blockquote takes the
        // blockquote's (9.6, 9.6).
        if (l.Containers.Length == 0 && l.Kind == "heading")
            return l.Level switch { 1 => (33.6, 8.4), 2 => (23.76, 5.4), _ => (17.92, 3.584) };
        switch (container)
        {
            case "blockquote": case "callout": case "image": return (9.6, 9.6);
            case "table": return (12.8, 12.8);
            case "horizontalRule": return (22.4, 22.4);
            case "bulletList": case "orderedList": return (4.8, 4.8);
            default: return (0, 0);
        }
    }

    public static bool IsListContainer(string c) => c is "bulletList" or "orderedList" or "taskList";
    /// <summary>
    /// Counts list containers at any depth, so a bullet list nested in an ordered list has depth 2.
    /// </summary>
    public static int ListDepth(ViewLine l) => l.Containers.Count(IsListContainer);

    /// A line that carries on the previous one's containers without a marker, checkbox or task reference of its own.
    static bool Continues(ViewLine prev, ViewLine cur)
        => cur.Containers.Length > 0 && cur.Marker == null && cur.Checked == null && cur.Kind != "taskRef"
            && prev.Containers.SequenceEqual(cur.Containers);

    /// The adjacent-kind seam (MacMetrics.gapAbove).
    public static double GapAbove(ViewLine? prev, ViewLine cur)
    {
        if (prev == null) return Margins(cur).Top;
        // Next to a task reference the gap is 0 when both lines share the same non-empty container
        // stack and the current line is not itself a taskRef; otherwise it is 4.
        if (cur.Kind == "taskRef" || prev.Kind == "taskRef")
            return cur.Containers.Length > 0 && prev.Containers.Length > 0 && cur.Containers.SequenceEqual(prev.Containers) && cur.Kind != "taskRef" ? 0 : 4;
        var kind = cur.Containers.Length > 0 ? cur.Containers[^1] : "";
        // Two checkbox lines in the same containers sit 0.2 × 16 = 3.2 apart.
        if (cur.Checked != null && prev.Checked != null && prev.Containers.SequenceEqual(cur.Containers)) return 0.2 * Em;
        if (cur.Checked != null && prev.Checked == null && prev.Containers.Length > 0 && prev.Containers[0] == "taskRef" && cur.Containers[0] == "taskRef")
            return 0.3 * Em;
        // A continuation inside a list, task or table item stays flush; inside anything else it is
        // spaced by BlockGap.
        if (Continues(prev, cur))
            return kind is "listItem" or "taskItem" or "taskRef" or "tableCell" or "tableHeader" ? 0 : BlockGap;
        if (ListDepth(prev) > 0 && ListDepth(cur) > 0 && prev.Containers[0] == cur.Containers[0] && IsListContainer(cur.Containers[0]))
        {
            if (ListDepth(prev) != ListDepth(cur)) return 0.3 * Em;
            // Within one top-level list, a depth change or a restarted numbering gives 4.8, and
            // the next sibling item gives 0.
            return StartsNewList(prev, cur) ? 0.3 * Em : 0;
        }
        if (prev.Containers.Length > 0 && cur.Containers.Length > 0 && prev.Containers[0] == cur.Containers[0])
        {
            var container = cur.Containers[0];
            if (container is "table" or "details") return 0;
            if (container == "taskRef") return cur.Kind == "taskRef" ? BlockGap : 0;
            if (container is "blockquote" or "callout") return BlockGap;
        }
        // Margins collapse to the larger side. A paragraph after a table gets 12.8, and a
        // paragraph after a paragraph gets the BlockGap floor of 6.4. Next to a top-level list
        // there is no floor, so a paragraph after a list gets 4.8.
        var a = Margins(prev).Bottom; var b = Margins(cur).Top;
        return IsTopList(prev) || IsTopList(cur) ? Math.Max(a, b) : Math.Max(BlockGap, Math.Max(a, b));
    }

    static bool IsTopList(ViewLine l) => l.Containers.Length > 0 && IsListContainer(l.Containers[0]);

    public static bool StartsNewList(ViewLine prev, ViewLine cur)
    {
        // Missing markers and bullets never start a new list.
        if (cur.Marker == null || prev.Marker == null || cur.Marker == "•" || prev.Marker == "•") return false;
        var a = prev.Marker; var b = cur.Marker;
        var pc = a[^1]; var nc = b[^1];
        // A changed final character starts a new list, so "3." followed by "4)" restarts. With the
        // same ending, "3." then "4." continues and "3." then "1." restarts. Non-numeric prefixes
        // such as "a." and "b." count as continuing.
        if (pc != nc) return true;
        if (int.TryParse(a[..^1], out var p) && int.TryParse(b[..^1], out var n)) return n != p + 1;
        return false;
    }

    /// The per-kind indents (MacMetrics.LeftIndent / FirstLineIndent).
    public static LineIndent Indent(ViewLine l)
    {
        // The indents add up across the whole stack; a callout adds 12 + 38 = 50 to the left and
        // 14 to the first line.
        double left = 0, first = 0, padTop = 0, padBottom = 0;
        foreach (var c in l.Containers)
        {
            switch (c)
            {
                case "bulletList": case "orderedList": left += ListIndent; break;
                case "blockquote": left += QuoteIndent; break;
                case "callout": left += CalloutLeft + CalloutBody; first += CalloutRight; break;
                case "taskRef": left += TaskNotesIndent; break;
                case "detailsSummary": left += ToggleIndent; break;
                case "detailsContent": left += 26; break;
            }
        }
        // A summary line adds ToggleIndent on top of any detailsSummary container.
        if (l.Kind == "detailsSummary") left += ToggleIndent;
        if (l.Checked != null) left += CheckIndent;
        if (l.Kind == "codeBlock") { left += CodePadSide; first += CodePadSide; padTop = CodePadTop; padBottom = CodePadBottom; }
        return new LineIndent(left, first, padTop, padBottom);
    }

    /// <summary>
    /// Adds up only list, quote, callout and taskRef indents, stopping before the first container
    /// equal to stop; if stop is absent, it sums the whole stack. For example, ["blockquote",
    /// "bulletList", "callout"] with stop "callout" gives 19 + 25.6 = 44.6.
    /// </summary>
    public static double IndentBefore(ViewLine l, string stop)
    {
        double result = 0;
        foreach (var c in l.Containers)
        {
            if (c == stop) break;
            result += c switch { "bulletList" or "orderedList" => ListIndent, "blockquote" => QuoteIndent, "callout" => CalloutLeft + CalloutBody, "taskRef" => TaskNotesIndent, _ => 0 };
        }
        return result;
    }

    /// <summary>
    /// These tests look at the whole container stack, not only its outermost entry.
    /// </summary>
    public static bool InCallout(ViewLine l) => l.Containers.Contains("callout");
    public static bool InQuote(ViewLine l) => l.Containers.Contains("blockquote");
    public static bool InTable(ViewLine l) => l.Containers.Contains("table");
    public static bool InDetails(ViewLine l) => l.Containers.Contains("details");
    public static bool InSummary(ViewLine l) => l.Kind == "detailsSummary" || l.Containers.Contains("detailsSummary");
    public static bool InDetailsContent(ViewLine l) => l.Containers.Contains("detailsContent");
    public static bool InTableHeader(ViewLine l) => l.Containers.Contains("tableHeader");
}
