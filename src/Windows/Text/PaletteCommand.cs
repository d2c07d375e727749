/*
 * Defines the command palette entries (id, title, group, icon, optional shortcut text and search
 * keywords) and filters them by the words typed.
 */
namespace Jalrivio.Windows.Text;

/// <summary>
/// Keys is only shown as text; nothing here binds it to a key. Keywords widen what Match searches
/// beyond the title.
/// </summary>
public sealed record PaletteCommand(
    string Id,
    string Title,
    string Group,
    string Icon,
    string? Keys = null,
    string Keywords = "");

/// <summary>The window's commands as the palette lists them: one for each id ShellView.RunCommand
/// handles, titled and keyed as the window's own buttons, menus and shortcut sheet name them.</summary>
public static class PaletteCommands
{
    /// <summary>
    /// Match filters without sorting, so this order is the order results appear in, with each
    /// Group's entries kept together.
    /// </summary>
    public static readonly IReadOnlyList<PaletteCommand> All =
    [
        new("pages.new", "New page", "General", "file-plus", "Ctrl+N"),
        new("tasks.new", "New task", "General", "plus", "Q", "quick add"),
        new("notebooks.new", "New notebook", "General", "book-plus"),
        new("view.print", "Print", "General", "printer", "Ctrl+P"),
        new("app.sync", "Sync now", "General", "rotate-cw", Keywords: "refresh"),
        new("app.resync", "Resync everything", "General", "rotate-ccw", Keywords: "sync refresh"),
        new("app.theme", "Theme", "General", "sun", Keywords: "light dark hybrid system"),
        new("app.sidebar", "Show or hide sidebar", "General", "panel-left-open"),
        new("app.shortcuts", "Keyboard shortcuts", "General", "keyboard", "Ctrl+/", "help keys"),
        new("app.feedback", "Send feedback", "General", "message-square", Keywords: "help"),
        new("nav.today", "Today", "Go to", "sun", "Ctrl+1"),
        new("nav.upcoming", "Upcoming", "Go to", "calendar-range", "Ctrl+2"),
        new("nav.my", "My Tasks", "Go to", "inbox", "Ctrl+3"),
        new("nav.team", "Team", "Go to", "users-round", "Ctrl+4"),
        new("nav.all", "All tasks", "Go to", "list-checks", "Ctrl+5"),
        new("nav.calendar", "Calendar", "Go to", "calendar-days", "Ctrl+6"),
        new("nav.notes", "Notes", "Go to", "book-open", "Ctrl+8"),
        new("nav.settings", "Settings", "Go to", "settings", "Ctrl+,"),
        new("nav.activity", "Activity", "Go to", "activity"),
        new("nav.workspaceSettings", "Workspace settings", "Go to", "building-complex"),
        new("nav.trash", "Trash", "Go to", "trash"),
    ];

    /// <summary>The commands whose title or keywords hold every word typed, in any case; none for blank text.</summary>
    public static IReadOnlyList<PaletteCommand> Match(string typed)
    {
        // The split is on spaces only, so a tab stays inside a word.
        var words = typed.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Each word must be a substring of the title plus keywords. For example, "refr" matches
        // Sync now and Resync everything through their keywords, while "sync now" needs both words
        // and so matches only Sync now.
        return words.Length == 0 ? [] : All.Where(c => words.All(w =>
            (c.Title + " " + c.Keywords).Contains(w, StringComparison.OrdinalIgnoreCase))).ToList();
    }
}
