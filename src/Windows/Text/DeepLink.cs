namespace Jalrivio.Windows.Text;

/// <summary>A hub link from inside the app: its workspace, what it points at and that item's id.</summary>
public sealed record DeepLink(string WorkspaceId, DeepLinkKind Kind, string Id);
