namespace Jalrivio.Windows.Controls;

/// <summary>Text helpers for messages about boxes and pages.</summary>
internal static class BoxText
{
    /// <summary>The longest message a toast shows; longer ones are cut with an ellipsis.</summary>
    public const int MaxLength = 160;

    /// <summary>A message fit for a toast: trimmed, first letter capital, at most MaxLength characters.</summary>
    public static string Cap(string message)
    {
        var s = (message ?? "").Trim();
        if (s.Length == 0) return s;
        s = char.ToUpperInvariant(s[0]) + s[1..];
        return s.Length <= MaxLength ? s : s[..(MaxLength - 1)].TrimEnd() + "…";
    }
}
