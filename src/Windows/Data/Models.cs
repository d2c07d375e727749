/*
 * Immutable records that carry uploaded media, raw media bytes, the outcome of a media operation,
 * and a workspace with its notebooks and their nested sections.
 */
namespace Jalrivio.Windows.Data;

public sealed record UploadedMedia(string Url, string Name, string Mime, long Size);

public sealed record MediaBytes(byte[] Bytes, string Mime);

public sealed record MediaResult<T>(T? Value, string? Error = null)
{
    /// <summary>
    /// Success needs both no error and a non-null value, so a result built with a null value and no
    /// error still reports failure.
    /// </summary>
    public bool Ok => Error is null && Value is not null;
    public static MediaResult<T> Fail(string error) => new(default, error);
}

public sealed record Workspace(
    string Name,
    string Initial,
    string UserInitials,
    string UserName,
    string UserEmail,
    /// <summary>The workspace's address as text, one line per line; null when it has none.</summary>
    string? AddressLines = null);

public sealed record Notebook(
    string Id,
    string Name,
    string Initial,
    string ColorHex,
    bool IsPrivate,
    IReadOnlyList<Section> Sections,
    GrantLevel Role = GrantLevel.Manage,
    bool OnlyMe = false,
    string? WorkspaceId = null);

/// <summary>
/// Children nests sections into a tree, with each level holding its own pages.
/// </summary>
public sealed record Section(
    string Id,
    string Name,
    string ColorHex,
    IReadOnlyList<PageSummary> Pages,
    IReadOnlyList<Section> Children);
