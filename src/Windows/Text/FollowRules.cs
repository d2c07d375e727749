namespace Jalrivio.Windows.Text;

/// <summary>
/// Following a collaborator: while someone you're editing with goes on editing, the page is brought to
/// where they are, and a keypress of ours hands it back.
/// </summary>
internal static class FollowRules
{
    /// <summary>The room kept between the caret and the top and bottom edges.</summary>
    public const double Margin = 80;

    /// <summary>
    /// The scroll position that centres a caret, or null when it already has <see cref="Margin"/> of room
    /// above and below.
    /// </summary>
    public static double? ScrollTarget(double caretY, double caretH, double offset, double viewport)
    {
        // The caret's top as measured from the top of the viewport.
        var top = caretY - offset;
        // With viewport 600, a caret at top 100 and height 20 ends at 120 ≤ 520, so it stays put.
        if (top >= Margin && top + caretH <= viewport - Margin) return null;
        // Clamped at 0. With caretY 1000, caretH 20 and viewport 600, the target is 1010 − 300 =
        // 710.
        return Math.Max(0, caretY + caretH / 2 - viewport / 2);
    }

    /// <summary>
    /// True when a key hands the view back: Escape, or any key pressed without Ctrl.
    /// </summary>
    public static bool KeyStops(string key, bool ctrl) => key == "Escape" || !ctrl;

    /// <summary>The pill while following.</summary>
    public static string Label(string name) => "Following " + name;

    /// <summary>
    /// True when a person is still among those present.
    /// </summary>
    public static bool Here(string id, IEnumerable<string> peopleIds) => peopleIds.Contains(id);
}
