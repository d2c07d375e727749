namespace Jalrivio.Windows.Text;

/// <summary>The page's pure layout rules behind the keyboard move/resize: arrow-key nudges clamped to
/// the page and the walk between boxes.</summary>
internal static class BoxKeyRules
{
    /// <summary>Arrow-key step.</summary>
    public const double Step = 10;
    /// <summary>Fine arrow-key step.</summary>
    public const double FineStep = 1;
    /// <summary>The largest coordinate a box may take.</summary>
    public const double MaxCoord = 20000;

    /// <summary>
    /// Clamps to 0..MaxCoord, then rounds to whole units with midpoints away from zero: 12.5 gives
    /// 13, -3 gives 0, 20004 gives 20000.
    /// </summary>
    private static double Clamp(double v) => Math.Round(Math.Min(Math.Max(v, 0), MaxCoord), MidpointRounding.AwayFromZero);

    /// <summary>Arrow key over a box: a ruled box hops between ruled slots vertically; otherwise one step
    /// (<paramref name="fine"/>: the fine step) in the direction, clamped.</summary>
    public static (double X, double Y)? Nudge(double x, double y, string key, bool fine, bool ruled)
    {
        var step = fine ? FineStep : Step;
        // Ruled vertical hops ignore the fine flag. Left and Right on a ruled box still take the
        // plain step.
        if (ruled && key is "Up" or "Down")
            return (Clamp(x), Clamp(PageSettingsRules.NudgeY(y, key == "Up", PageSettingsRules.RuleUnit)));
        // Any key other than the four arrows gives null.
        return key switch
        {
            "Left" => (Clamp(x - step), Clamp(y)),
            "Right" => (Clamp(x + step), Clamp(y)),
            "Up" => (Clamp(x), Clamp(y - step)),
            "Down" => (Clamp(x), Clamp(y + step)),
            _ => null,
        };
    }

    /// <summary>The adjacent box for tab-walking, ordered by (Y, X, id): dir 1 is next, any other
    /// previous; null at the far edge. With no (or an unknown) current box, dir 1 lands on the first and
    /// any other on the last.</summary>
    public static string? Adjacent(IEnumerable<(string Id, double X, double Y)> boxes, string? id, int dir)
    {
        // Ordinal id is the last tiebreak, so boxes at the same point still walk in a fixed,
        // culture-independent order.
        var order = boxes
            .OrderBy(b => b.Y).ThenBy(b => b.X).ThenBy(b => b.Id, StringComparer.Ordinal)
            .Select(b => b.Id).ToList();
        if (order.Count == 0) return null;
        var at = id is null ? -1 : order.IndexOf(id);
        if (at < 0) return dir == 1 ? order[0] : order[^1];
        var next = at + dir;
        // There is no wrap-around: stepping past either end gives null.
        return next < 0 || next >= order.Count ? null : order[next];
    }
}
