namespace Jalrivio.Windows.Text;

/// <summary>
/// The number shown on the app's badge, capped at <see cref="Max"/>.
/// </summary>
public static class BadgeRules
{
    /// <summary>The largest number the badge shows.</summary>
    public const int Max = 999;

    /// <summary>What the badge is given for this count: 0 for a count of 0 or less, the count up to the ceiling, the ceiling above it.</summary>
    public static int Value(int count) => count > 0 ? Math.Min(count, Max) : 0;
}
