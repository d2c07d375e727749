namespace Jalrivio.Windows.Data;

/// The rename and add title rules in one place, kept WinUI-free so the
/// store's guards and the dialog cannot drift apart again.
internal static class RenameRules
{
    /// New name to send, or null when the action must do nothing at all.
    public static string? Result(string current, string typed, bool save)
    {
        // Returns null on cancel, on blank input, or when the trimmed name equals the current one.
        if (!save) return null;
        var name = typed.Trim();
        return name.Length == 0 || name == current ? null : name;
    }
}
