/*
 * Decides whether a page's text can be edited and words the trash read-only message and the
 * restore notice.
 */
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Text;

internal static class TrashRules
{
    public const string ReadOnlyWords = "This page is in the Trash. It is read-only until you restore it.";

    public static bool CanEditText(bool trashed, bool canEdit, PageState state) =>
        !trashed && canEdit && state == PageState.Live;

    public static bool TasksUsable(bool trashed) => true;

    /// <summary>
    /// For example, "Archive" gives "Restored to Archive", while null or empty gives plain
    /// "Restored".
    /// </summary>
    public static string RestoredNote(string? movedTo) =>
        string.IsNullOrEmpty(movedTo) ? "Restored" : "Restored to " + movedTo;
}
