using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Data;

/// <summary>
/// A trash entry the user can restore — a page or task deleted within the retention window.
/// </summary>
/// <param name="Kind">Page or task.</param>
/// <param name="Id">The id used with trash_restore's friendly key.</param>
/// <param name="Name">Title or title.</param>
/// <param name="Path">Page path, or the owning workspace name for tasks.</param>
/// <param name="DeletedBy">Who deleted it, when known.</param>
/// <param name="DaysLeft">Days until it is permanently purged — drives the "expires" caption.</param>
/// <param name="Icon">Glyph for pages; null falls back to the kind's default.</param>
public sealed record TrashItem(ContentsKind Kind, string Id, string Name, string Path,
    string? DeletedBy, int DaysLeft, string? Icon = null);

/// <summary>
/// The Trash view's rows. <see cref="Error"/> non-null = fetch failed (the view renders a calm
/// "couldn't load" rather than the misleading "Nothing everyone has deleted" — same discipline as
/// the other views).
/// </summary>
public sealed record TrashList(IReadOnlyList<TrashItem> Items, string? Error = null);
