using System.Text.Json.Serialization;

namespace Jalrivio.Windows.Data;

/// <summary>
/// Who a notebook is shared with, for the Share dialog: whether it is private, who created it, and the
/// users it is shared with.
/// </summary>
public sealed record NotebookSharesInfo(bool IsPrivate, string? CreatedBy, IReadOnlyList<string> UserIds);
