/*
 * Builds the dialogs and popup menus for saved task views and sends their edits to h.Source. Save,
 * Rename and Delete open a prompt or confirm on the overlay. Each of their async callbacks calls
 * the source and returns an error string, or null on success, and toasts only on success. Update
 * reports through a toast either way. RowMenu and RibbonMenu build MenuEntry lists and show them
 * with PopupMenu, picking entries by the filters on screen, the workspace role and whether the
 * screen is the all-tasks list.
 */
using System.Collections.Generic;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Views;
using Windows.Foundation;

namespace Jalrivio.Windows.Views;

// Saved task views. A view is a filter preset, per user or shared with the
// workspace; the rules for naming, ordering and matching live in SavedViewRules.
internal static class SavedViewsUi
{
    /// <summary>
    /// The current user's id, which RibbonMenu passes to SavedViewRules.Ordered.
    /// </summary>
    private static string Me(ShellHost h) => h.Source.UserId;

    // Save the filters on screen as a view; the name is asked for.
    public static void Save(ShellHost h, TaskViewState state)
    {
        // Checked before the prompt so no name is asked for when saving can't happen. The true
        // flag matches how Update passes err != null for failures.
        if (!h.Source.CanSaveViews)
        {
            h.Toast("Saved views aren't available here.", true);
            return;
        }
        // The suggested name comes from SavedViewRules.FreeName over the existing views, with "My
        // view" as its base.
        var suggest = SavedViewRules.FreeName(h.Source.SavedViews, "My view");
        Dialogs.Prompt(h.Overlay, "Save view", "Name", suggest, "Save",
            async name =>
            {
                // New views are created with shared set to false. A failure returns result.Error
                // to Dialogs.Prompt, while null means success.
                var result =
                    await h.Source.CreateSavedView(name, SavedViewRules.ToQueryJson(state), false);
                if (!result.Ok)
                    return result.Error;
                h.Toast("View saved");
                return null;
            });
    }

    public static void Rename(ShellHost h, SavedView v)
    {
        Dialogs.Prompt(h.Overlay, "Rename view", "Name", v.Name, "Rename",
            async name =>
            {
                // Only the name argument is given, so queryJson and shared stay at their defaults
                // in this call.
                var err = await h.Source.UpdateSavedView(v.Id, name: name);
                if (err == null) h.Toast("View renamed");
                return err;
            });
    }

    public static void Delete(ShellHost h, SavedView v)
    {
        // The message wording follows v.Shared, telling whether the view goes for everyone or only
        // for this user.
        Dialogs.Confirm(h.Overlay, "Delete view?",
            $"“{v.Name}” is deleted for " +
            (v.Shared ? "everyone it is shared with." : "you.") + " The tasks stay.",
            "Delete", danger: true,
            run: async () =>
            {
                var err = await h.Source.DeleteSavedView(v.Id);
                if (err == null) h.Toast("View deleted");
                return err;
            });
    }

    /// <summary>
    /// This is async void, so menu actions start it without awaiting it. The toast shows err if
    /// any, else done, else "View updated". For example, a successful share with done "Shared with
    /// the workspace" shows that text as a non-error toast.
    /// </summary>
    private static async void Update(ShellHost h, SavedView v, string? query = null,
                                     bool? shared = null, string? done = null)
    {
        var err = await h.Source.UpdateSavedView(v.Id, queryJson: query, shared: shared);
        h.Toast(err ?? done ?? "View updated", err != null);
    }

    // The “…” menu on a view row.
    public static void RowMenu(ShellHost h, FrameworkElement anchor, SavedView v,
                               TaskViewState? current)
    {
        var entries = new List<MenuEntry>
        {
            new("Open", "list-checks", () => h.OpenSavedView(v), Id: "menu-view-open"),
            new("Rename…", "pencil", () => Rename(h, v), Id: "menu-view-rename"),
        };
        // Offered only when there is filter state and it differs from the view's stored query.
        if (current != null && !SavedViewRules.Same(current, v.QueryJson))
            entries.Add(new MenuEntry("Update to the filters on screen", "rotate-cw",
                () => Update(h, v, query: SavedViewRules.ToQueryJson(current),
                    done: "View updated"), Id: "menu-view-update"));
        // Only owners and admins get the share toggle. Its label, icon and toast flip on v.Shared,
        // and the action sends !v.Shared.
        if (h.Source.WorkspaceRole is "owner" or "admin")
            entries.Add(new MenuEntry(v.Shared ? "Only me" : "Share with the workspace",
                v.Shared ? "user" : "users-round",
                () => Update(h, v, shared: !v.Shared,
                    done: v.Shared ? "Only you see this view" : "Shared with the workspace"),
                Id: "menu-view-share"));
        entries.Add(MenuEntry.Sep());
        entries.Add(new MenuEntry("Delete view…", "trash", () => Delete(h, v),
            Danger: true, Id: "menu-view-delete"));
        PopupMenu.Show(h.Overlay, entries, anchor, endAlign: true,
            width: 252, id: "menu-view");
    }

    // The dropdown in the saved-views ribbon. Picking a view opens it at once;
    // with the filters on screen there is a way to save them as a view.
    public static void RibbonMenu(ShellHost h, FrameworkElement anchor,
                                  TaskViewState? current, bool onAll)
    {
        h.Source.LoadSavedViews(false); // make sure the list is there
        var entries = new List<MenuEntry>();
        var views = SavedViewRules.Ordered(h.Source.SavedViews, Me(h));
        // A check mark is only computed on the all-tasks screen with filter state; otherwise
        // active stays null and no entry is checked.
        var active = current == null || !onAll
            ? null : SavedViewRules.Matching(views, current);
        // An empty list gets a placeholder entry, which the separator and "New view" still follow.
        if (views.Count == 0)
            entries.Add(new MenuEntry("No saved views yet", Id: "menu-views-none"));
        foreach (var v in views)
            entries.Add(new MenuEntry(v.Name, v.Shared ? "users-round" : "bookmark",
                () => h.OpenSavedView(v), Check: active?.Id == v.Id,
                Id: "menu-view-" + v.Id));
        entries.Add(MenuEntry.Sep());
        entries.Add(new MenuEntry("New view", "plus", () => h.NewTasksView(),
            Id: "menu-views-new"));
        // The property pattern also rules out a null current, so saving needs the all-tasks screen
        // and non-default filters.
        if (onAll && current is { IsDefault: false })
            entries.Add(new MenuEntry("Save the filters as a view…", "bookmark-plus",
                () => Save(h, current), Id: "menu-views-save"));
        PopupMenu.Show(h.Overlay, entries, anchor, endAlign: false, width: 260,
            id: "menu-saved-views");
    }
}
