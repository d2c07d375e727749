namespace Jalrivio.Windows.Text;

/// <summary>A workspace's quiet window, from its start to its end.</summary>
public sealed record QuietWindow(string WorkspaceId, string Start, string End);
