namespace Jalrivio.Windows.Data;

/// <summary>The result of a page tool: a value, or the reason it was refused.</summary>
public sealed record PageToolResult<T>(T? Value = default, string? Error = null)
{
    /// <summary>
    /// Ok looks only at Error, so an empty error string is still a failure. A success may hold a
    /// default Value.
    /// </summary>
    public bool Ok => Error is null;
    public static PageToolResult<T> Fail(string error) => new(Error: error);
}

/// <summary>A comment on a page, as the comment list shows it.</summary>
public sealed record CommentInfo(
    string Id,
    string AuthorId,
    string Author,
    string AuthorColor,
    string Body,
    string When,
    bool Edited,
    bool Mine,
    bool CanChange);
