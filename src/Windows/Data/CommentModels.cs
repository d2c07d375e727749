namespace Jalrivio.Windows.Data;

/// <summary>A comment thread anchored to a quoted passage. <see cref="Resolved"/> /
/// <see cref="ResolvedLine"/> describe its state; <see cref="CanDelete"/> gates the whole-thread
/// Delete affordance.</summary>
public sealed record CommentThreadInfo(
    string Id,
    string Quote,
    bool Resolved,
    string ResolvedLine,
    bool CanDelete,
    IReadOnlyList<CommentInfo> Comments);

/// <summary>One entry in a page's version history.</summary>
public sealed record VersionInfo(string Id, string When, string Who, string Detail);
