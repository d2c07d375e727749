namespace Jalrivio.Windows.Text;

/// <summary>
/// The table-grid pick's geometry: which half of a box a point falls in, whether picks overlap a
/// block, where a drop goes, how picked parts join for the clipboard, the reading order of boxes
/// and the neighbour that takes focus.
/// </summary>
public static class PickRules
{
    /// Which half of a box counts as "after", in that box's own coordinates.
    public static bool After(double top, double height, double y) => y > top + height / 2;

    /// Whether any non-empty pick overlaps the block; an empty block counts as touched by a pick
    /// that spans its position.
    public static bool Touches(IEnumerable<(int From, int To)> picks, int blockFrom, int blockTo)
        => picks.Any(p => p.To > p.From && (blockFrom == blockTo
            ? p.From <= blockFrom && p.To >= blockFrom
            : p.From < blockTo && p.To > blockFrom));

    /// One drop, decided: across when the boxes differ, within when the target line lies outside
    /// the picked lines, otherwise none.
    public static Drop Plan(bool sameBox, int targetLine, int firstLine, int lastLine)
    {
        // A drop across boxes always goes ahead, even onto a line that is picked.
        if (!sameBox) return Drop.Across;
        // The picked range is inclusive at both ends, so dropping onto the first or last picked
        // line does nothing.
        return targetLine < firstLine || targetLine > lastLine ? Drop.Within : Drop.None;
    }

    public enum Drop { None, Within, Across }

    /// The clipboard parts, joined: markdown on line breaks and plain text concatenated, blanks dropped.
    public static (string Markdown, string Plain) Join(IEnumerable<(string Markdown, string Plain)> parts)
    {
        // A part stays if either form has text. Plain parts are concatenated without a separator,
        // so each must carry its own.
        var kept = parts.Where(p => p.Markdown.Length > 0 || p.Plain.Length > 0).ToList();
        return (string.Join("\n", kept.Select(p => p.Markdown)), string.Concat(kept.Select(p => p.Plain)));
    }

    /// The reading order of sibling boxes — top before bottom in bands of 20 units, left before
    /// right within a band.
    public static IEnumerable<T> ReadingOrder<T>(IEnumerable<T> boxes, Func<T, (double X, double Y)> at)
        => boxes.OrderBy(b => Math.Round(at(b).Y / 20)).ThenBy(b => at(b).X);

    /// The neighbour to hand focus to, next or previous in the given order; null when there is none.
    public static T? Neighbour<T>(IReadOnlyList<T> ordered, T from, bool next) where T : class
    {
        // The first equal element wins, using T's own equality.
        var i = ordered.ToList().IndexOf(from);
        if (i < 0) return null;
        var at = next ? i + 1 : i - 1;
        // There is no wrap-around, so the first item has no previous and the last has no next.
        return at < 0 || at >= ordered.Count ? null : ordered[at];
    }
}
