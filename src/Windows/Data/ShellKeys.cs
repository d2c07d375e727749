using Windows.System;

namespace Jalrivio.Windows.Data;

/// <summary>
/// What a Ctrl chord means in the shell, as a pure function so a unit test can cover it.
/// </summary>
public static class ShellKeys
{
    /// <summary>Maps a key chord to a shell command, or <see cref="ShellKey.None"/> for anything else.</summary>
    public static ShellKey Of(bool ctrl, bool shift, bool alt, int vk)
    {
        // Ctrl+Alt+N, checked before the bail below: this chord uses the menu modifier, which is exactly what
        // that bail exists to refuse, so reaching it any later means the window never hears Ctrl+Alt+N at all.
        if (ctrl && alt && !shift && vk == (int)VirtualKey.N) return ShellKey.QuickCapture;
        // Past this point, a chord without Ctrl or with Alt means nothing. Ctrl+Alt+N has already
        // returned above.
        if (!ctrl || alt) return ShellKey.None;
        if (shift)
            // Ctrl+Shift+T starts a task.
            return vk == (int)VirtualKey.T ? ShellKey.NewTask : ShellKey.None;

        // Keypad digits count too.
        var digit = vk is >= (int)VirtualKey.Number1 and <= (int)VirtualKey.Number9 ? vk - (int)VirtualKey.Number0
                  : vk is >= (int)VirtualKey.NumberPad1 and <= (int)VirtualKey.NumberPad9 ? vk - (int)VirtualKey.NumberPad0
                  : -1;
        // Digits 7 and 9 have no section. A digit key that matches no case still goes on to the N
        // and settings checks.
        return digit switch
        {
            1 => ShellKey.Today,
            2 => ShellKey.Upcoming,
            3 => ShellKey.MyTasks,
            4 => ShellKey.Team,
            5 => ShellKey.AllTasks,
            6 => ShellKey.Calendar,
            8 => ShellKey.Notes,
            _ => vk == (int)VirtualKey.N ? ShellKey.NewPage
               : vk == 0xBC ? ShellKey.Settings
               : ShellKey.None,
        };
    }

    /// <summary>
    /// The section a new page is filed in, preferring the one the open page lives in, then the first section
    /// of the current notebook, then the first section of any notebook.
    /// </summary>
    public static string? SectionForNewPage(
        IReadOnlyList<Notebook> notebooks, string? currentNotebookId, string? openPageId)
    {
        // The open page is looked for in every notebook, not only the current one.
        if (openPageId is not null)
            foreach (var notebook in notebooks)
            {
                var section = FindSectionOf(notebook.Sections, openPageId);
                if (section is not null) return section.Id;
            }

        // The current notebook is used only if it has at least one section. Otherwise the first
        // notebook that has sections is used.
        var home = notebooks.FirstOrDefault(n => n.Id == currentNotebookId && n.Sections.Count > 0)
                ?? notebooks.FirstOrDefault(n => n.Sections.Count > 0);
        // Returns null when no notebook has any section.
        return home?.Sections[0].Id;
    }

    /// <summary>
    /// Depth first: a section's own pages are checked before its children, and the first match in
    /// list order wins.
    /// </summary>
    internal static Section? FindSectionOf(IReadOnlyList<Section> list, string page)
    {
        foreach (var s in list)
        {
            if (s.Pages.Any(p => p.Id == page)) return s;
            var deep = FindSectionOf(s.Children, page);
            if (deep is not null) return deep;
        }
        return null;
    }
}
