namespace Jalrivio.Windows.Text;

/// <summary>
/// Keys may be null; Keywords defaults to empty, not null.
/// </summary>
public sealed record PaletteCommand(
    string Id,
    string Title,
    string Group,
    string Icon,
    string? Keys = null,
    string Keywords = "");
