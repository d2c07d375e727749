namespace Jalrivio.Windows.Data;

/// <summary>Summary of one page.</summary>
public sealed record PageSummary(
    string Id, string Title, int OpenTasks, string? Emoji = null, bool Locked = false);
