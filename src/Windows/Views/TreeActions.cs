/*
 * Builds the right-click menus for notebooks, sections and pages, and carries out the actions on
 * them by calling async operations on the host's notes source and reporting through toasts. Each
 * menu is a list of MenuEntry built up according to role, lock state, favourites and whether the
 * page is the one open, then shown with PopupMenu on the overlay. Tree positions come from a
 * depth-first walk of every notebook's sections (Sections and Flatten). PlaceOf, DropPlan, Step
 * and MoveDialog use that walk to find siblings, parents and insertion indexes. Nothing about the
 * tree is cached here: every lookup re-reads S.Notebooks, so results match the tree at the moment
 * of the call. Most actions go through Run, which turns a TreeResult into an error string or null.
 */
using Microsoft.UI.Xaml;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Views;

/// <summary>Right-click menus and the actions behind them: new / rename / duplicate / move / delete.
/// Operates on the tree in the sidebar, or on a page reached from elsewhere.</summary>
internal sealed class TreeActions
{
    /// <summary>
    /// The single host that supplies the notes source, the overlay, toasts, favourites and page
    /// navigation for every action here.
    /// </summary>
    private readonly ShellHost _h;
    public TreeActions(ShellHost host) => _h = host;
    private INotesSource S => _h.Source;
    private OverlayHost O => _h.Overlay;

    /// <summary>
    /// On failure, returns the result's Error without running the callback or toast. On success,
    /// runs the callback first (for example, to open a newly created page), then toasts any Note,
    /// and returns null. NewSection, RenameDialog, DeleteDialog and MoveDialog hand this string
    /// straight back to their dialogs.
    /// </summary>
    private async Task<string?> Run(Task<TreeResult> work, Action<TreeResult>? ok = null)
    {
        var r = await work;
        if (!r.Ok) return r.Error;
        ok?.Invoke(r);
        if (r.Note != null) _h.Toast(r.Note);
        return null;
    }

    // ── menus ────────────────────────────────────────────────────────────

    public void NotebookMenu(FrameworkElement anchor, Notebook nb)
    {
        // Only Manage gets rename, share, colour and delete. Any role other than None may add a
        // section.
        var mine = nb.Role == GrantLevel.Manage;
        var items = new List<MenuEntry>();
        if (nb.Role != GrantLevel.None) items.Add(new MenuEntry("New section", "folder-plus", () => NewSection(nb.Id, null)));
        if (mine)
        {
            items.Add(new MenuEntry("Rename", "pencil", () => RenameDialog(ContentsKind.Notebook, nb.Id, nb.Name)));
            items.Add(new MenuEntry("Share…", "user-plus", () => NotebookShareDialog.Show(_h, nb.Id, nb.Name, false), Id: "menu-notebook-share"));
        }
        items.Add(new MenuEntry("Print…", "printer", () => PrintNotebook(nb), Id: "menu-notebook-print"));
        // Move up / Move down are added only when a step in that direction exists among the node's
        // siblings.
        AddMoveSteps(items, ContentsKind.Notebook, nb.Id);
        if (mine)
        {
            items.Add(MenuEntry.Colours(nb.ColorHex, c => Recolour(ContentsKind.Notebook, nb.Id, c)));
            items.Add(MenuEntry.Sep());
            items.Add(new MenuEntry("Delete notebook", "trash", () => DeleteDialog(ContentsKind.Notebook, nb.Id, nb.Name), Danger: true));
        }
        PopupMenu.Show(O, items, anchor, id: "menu-notebook", width: 252);
    }

    /// <summary>A section's menu. <paramref name="nb"/> says which notebook the folder belongs to;
    /// when it is missing the notebook is looked up from the tree.</summary>
    public void SectionMenu(FrameworkElement anchor, Notebook? nb, Section s, global::Windows.Foundation.Point? at = null)
    {
        // Unlike the notebook menu, the section menu checks no role. Every entry is always
        // offered.
        var items = new List<MenuEntry>
        {
            new("New page", "file-plus", () => NewPage(s.Id)),
            new("New page from template…", "layout-template", () => TemplatePicker.Show(_h, s.Id, s.Name), Id: "menu-new-from-template"),
            new("Default template…", "file-cog", () => TemplateManager.Default(_h, s.Id, s.Name), Id: "menu-default-template"),
            new("Manage templates…", "layout-template", () => TemplateManager.Manage(_h, s.Id, s.Name), Id: "menu-manage-templates"),
            new("New subsection", "folder-plus", () => NewSection(nb?.Id ?? NotebookOf(s.Id) ?? "", s.Id)),
            new("Rename", "pencil", () => RenameDialog(ContentsKind.Section, s.Id, s.Name)),
            new("Duplicate", "copy", () => Duplicate(ContentsKind.Section, s.Id)),
            new("Move to…", "folder-input", () => MoveDialog(ContentsKind.Section, s.Id, s.Name)),
        };
        items.Add(new MenuEntry("Print…", "printer", () => PrintSection(s), Id: "menu-section-print"));
        AddMoveSteps(items, ContentsKind.Section, s.Id);
        items.Add(MenuEntry.Colours(s.ColorHex, c => Recolour(ContentsKind.Section, s.Id, c)));
        items.Add(MenuEntry.Sep());
        items.Add(new MenuEntry("Delete section", "trash", () => DeleteDialog(ContentsKind.Section, s.Id, s.Name), Danger: true));
        PopupMenu.Show(O, items, anchor, id: "menu-section", width: 252, at: at);
    }

    /// <summary>The per-page menu. Favourite changes go through <see cref="ShellHost.SetFavourites"/>.</summary>
    public void PageMenu(FrameworkElement anchor, PageSummary p, global::Windows.Foundation.Point? at = null, bool current = false)
    {
        // The favourites list is read once. Every favourite lambda below captures this snapshot,
        // so the toggle and the moves are computed from the list as it was when the menu opened.
        var favs = _h.Favourites();
        var fav = favs.Contains(p.Id);
        var items = new List<MenuEntry>
        {
            new(fav ? "Remove from favourites" : "Add to favourites", fav ? "star-off" : "star",
                () => _h.SetFavourites(ShellChromeRules.ToggleFavourite(favs, p.Id)), Id: "menu-favourite"),
        };
        // Reordering is offered only for a favourite when there are at least two. For example,
        // with favourites [a, b, c]: for b (index 1) both entries appear, for a only "Move down",
        // and for c only "Move up".
        if (fav && favs.Count > 1)
        {
            int i = favs.IndexOf(p.Id);
            if (i > 0) items.Add(new MenuEntry("Move up in favourites", "arrow-up", () => _h.SetFavourites(ShellChromeRules.MoveFavourite(favs, p.Id, -1)), Id: "menu-favourite-up"));
            if (i < favs.Count - 1) items.Add(new MenuEntry("Move down in favourites", "arrow-down", () => _h.SetFavourites(ShellChromeRules.MoveFavourite(favs, p.Id, 1)), Id: "menu-favourite-down"));
        }
        items.AddRange(new MenuEntry[]
        {
            new("Rename", "pencil", () => RenameDialog(ContentsKind.Page, p.Id, p.Title == "Untitled" ? "" : p.Title)),
            new("Change icon", "star", () => PageDialogs.IconPicker(_h, p.Id, !string.IsNullOrEmpty(p.Emoji)), Id: "menu-page-icon"),
        });
        // For a locked page, Duplicate, Share and the template, print and PDF entries are all left
        // out.
        if (!p.Locked) items.Add(new MenuEntry("Duplicate", "copy", () => Duplicate(ContentsKind.Page, p.Id)));
        items.Add(new MenuEntry("Move to…", "folder-input", () => MoveDialog(ContentsKind.Page, p.Id, p.Title)));
        AddMoveSteps(items, ContentsKind.Page, p.Id);
        items.Add(MenuEntry.Sep());
        if (!p.Locked) items.Add(new MenuEntry("Share…", "user-plus", () => PageDialogs.Share(_h, p.Id, p.Title == "Untitled" ? "" : p.Title), Id: "menu-share"));
        items.Add(new MenuEntry("Version history", "rotate-ccw", () => PageDialogs.VersionHistory(_h, p.Id), Id: "menu-version-history"));
        // current marks the page open in the editor. These entries act on PageView.Current, not on
        // p.Id.
        if (current && !p.Locked) items.Add(new MenuEntry("Use a template…", "layout-template", () => PageView.Current?.OpenTemplates(), Id: "menu-use-template"));
        if (current && !p.Locked) items.Add(new MenuEntry("Save as template…", "layout-template", () => TemplatePicker.Save(_h, p.Id, p.Title == "Untitled" ? "" : p.Title), Id: "menu-save-template"));
        if (current && !p.Locked) items.Add(new MenuEntry("Print…", "printer", () => PageView.Current?.Print(), Hint: "Ctrl+P", Id: "menu-print"));
        if (current && !p.Locked) items.Add(new MenuEntry("Export as PDF", "file-down", () => PageView.Current?.ExportPdf(), Id: "menu-export-pdf"));
        if (current) items.Add(new MenuEntry("Export as Markdown", "download", () => PageDialogs.ExportMarkdown(_h, p.Id, p.Title == "Untitled" ? "" : p.Title), Id: "menu-export-markdown"));
        // Import also needs the source to report that the page's boxes are editable.
        if (current && !p.Locked && S.CanEditBoxes(p.Id)) items.Add(new MenuEntry("Import Markdown…", "file-up", () => PageView.PickAndImport(), Id: "menu-import-markdown"));
        // A locked page always gets "Remove lock". "Lock pages now" appears only while locked
        // pages are unlocked, and its toast shows either the returned error (flagged as an error)
        // or a confirmation.
        if (p.Locked)
        {
            items.Add(new MenuEntry("Remove lock", "lock-open", () => PageDialogs.Lock(_h, LockMode.RemoveLock, p.Id, p.Title), Id: "menu-remove-lock"));
            if (S.LockState.Unlocked) items.Add(new MenuEntry("Lock pages now", "lock", async () => { var e = await S.LockNow(); _h.Toast(e ?? "Locked pages are locked", error: e != null); }, Id: "menu-lock-now"));
        }
        else items.Add(new MenuEntry("Lock page", "lock", () => PageDialogs.Lock(_h, LockMode.LockPage, p.Id, p.Title), Id: "menu-lock-page"));
        items.Add(MenuEntry.Sep());
        items.Add(new MenuEntry("Delete page", "trash", () => DeleteDialog(ContentsKind.Page, p.Id, p.Title), Danger: true));
        PopupMenu.Show(O, items, anchor, at: at, id: "menu-page", width: 252);
    }

    /// <summary>For a page that has no node of its own — reached from search, a stack or a link. Turns
    /// it into a <see cref="PageSummary"/> first (from the tree if it is there, otherwise from the
    /// loaded page), so that <see cref="PageMenu"/> sees its lock state.</summary>
    public void PageMenuFor(FrameworkElement anchor, string pageId)
    {
        // Tries the tree first, then the loaded page. If neither knows the id, no menu is shown.
        // The menu is always opened as the current page.
        var p = FindPage(pageId) ?? (S.GetPage(pageId) is { } page
            ? new PageSummary(pageId, page.Title, page.OpenTasks, page.Emoji, page.Locked)
            : null);
        if (p != null) PageMenu(anchor, p, current: true);
    }

    /// <summary>
    /// Yields every section of every notebook in depth-first, pre-order sequence, together with its
    /// notebook id and its parent section id (null for a top-level section).
    /// </summary>
    private IEnumerable<(Section s, string nb, string? parent)> Sections()
    {
        foreach (var n in S.Notebooks)
            foreach (var s in n.Sections)
                foreach (var x in Flatten(s, n.Id, null)) yield return x;
    }
    /// <summary>
    /// When nothing matches, FirstOrDefault returns a default tuple whose nb is null, so an unknown
    /// section gives null.
    /// </summary>
    private string? NotebookOf(string sectionId) => Sections().FirstOrDefault(x => x.s.Id == sectionId).nb;
    private PageSummary? FindPage(string id) => Sections().SelectMany(x => x.s.Pages).FirstOrDefault(p => p.Id == id);

    /// <summary>
    /// Pre-order: a section is yielded before its children, and each child carries this section's
    /// id as its parent.
    /// </summary>
    internal static IEnumerable<(Section s, string nb, string? parent)> Flatten(Section s, string nb, string? parent)
    {
        yield return (s, nb, parent);
        foreach (var c in s.Children)
            foreach (var x in Flatten(c, nb, s.Id)) yield return x;
    }

    // ── actions ──────────────────────────────────────────────────────────

    public async void Recolour(ContentsKind kind, string id, string? hex)
    {
        // Failures are toasted as errors. Any success note is toasted by Run.
        var e = await Run(S.SetColor(kind, id, hex));
        if (e != null) _h.Toast(e, true);
    }

    /// <summary>Switch a notebook between everyone and an explicit list.</summary>
    private async void SetPrivate(string notebookId, bool isPrivate)
    {
        // The toast text depends on the outcome. A failure with no Error text falls back to a
        // generic message.
        var r = await S.SetNotebookPrivate(notebookId, isPrivate);
        _h.Toast(r.Ok ? (isPrivate ? "Only you and the people you pick can see this notebook" : "Everyone in the workspace can see this notebook")
                      : r.Error ?? "Couldn't change who sees it", error: !r.Ok);
    }

    /// <summary>Where a node currently sits: its siblings, its notebook and its parent.</summary>
    internal (IReadOnlyList<string> siblings, string notebookId, string? parentId) PlaceOf(ContentsKind kind, string id)
    {
        // Notebook siblings are all notebooks, and the notebook id is the node's own id. A page's
        // siblings are the pages of its section. A section's siblings are the sections with the
        // same notebook and parent, in walk order. An unknown page or section gives an empty list,
        // "" and null.
        switch (kind)
        {
            case ContentsKind.Notebook:
                return (S.Notebooks.Select(n => n.Id).ToList(), id, null);
            case ContentsKind.Page:
                var inSec = Sections().FirstOrDefault(x => x.s.Pages.Any(p => p.Id == id));
                return inSec.s != null
                    ? (inSec.s.Pages.Select(p => p.Id).ToList(), inSec.nb, inSec.s.Id)
                    : ([], "", null);
            default:
                var me = Sections().FirstOrDefault(x => x.s.Id == id);
                if (me.s == null) return ([], "", null);
                return (Sections().Where(x => x.nb == me.nb && x.parent == me.parent).Select(x => x.s.Id).ToList(), me.nb, me.parent);
        }
    }

    private void AddMoveSteps(List<MenuEntry> items, ContentsKind kind, string id)
    {
        // Only the sibling list matters here. It decides which step entries are shown.
        var (sibs, _, _) = PlaceOf(kind, id);
        if (ShellRules.StepIndex(sibs, id, -1) != null) items.Add(new MenuEntry("Move up", "arrow-up", () => Step(kind, id, -1), Id: "menu-move-up"));
        if (ShellRules.StepIndex(sibs, id, 1) != null) items.Add(new MenuEntry("Move down", "arrow-down", () => Step(kind, id, 1), Id: "menu-move-down"));
    }

    public async void Step(ContentsKind kind, string id, int step)
    {
        var (sibs, nb, parent) = PlaceOf(kind, id);
        // A null StepIndex means no step is possible, and the method does nothing. Otherwise the
        // node moves to that index within its current notebook and parent.
        if (ShellRules.StepIndex(sibs, id, step) is not { } index) return;
        var e = await Run(S.MoveTo(kind, id, nb, parent, index));
        if (e != null) _h.Toast(e, true);
    }

    // ── drag and drop ────────────────────────────────────────────────────

    public async void Drop(ContentsKind kind, string id, string? notebookId, string? parentId, int? index)
    {
        var e = await Run(S.MoveTo(kind, id, notebookId, parentId, index));
        if (e != null) _h.Toast(e, true);
    }

    /// <summary>A notebook dropped on another one — which is its position in the list, not a filing.</summary>
    public void DropNotebook(string dragId, string targetId, bool after)
    {
        // The dragged notebook is removed first, so the index is computed against the list as it
        // will look once the notebook has left its old place. The dragged id also fills the
        // notebook argument.
        var order = S.Notebooks.Select(n => n.Id).Where(i => i != dragId).ToList();
        Drop(ContentsKind.Notebook, dragId, dragId, null, ShellRules.DropIndex(order, targetId, after));
    }

    internal bool IsSelfOrInside(string id, string candidate)
    {
        var by = Sections().ToList();
        // Walks up the parent chain from candidate, returning true if id is reached. For example,
        // with Z under Y under X, IsSelfOrInside("X", "Z") visits Z, Y, X and returns true. The
        // walk stops at a top-level section or an unknown id, because both give a null parent.
        for (string? cur = candidate; cur != null; cur = by.FirstOrDefault(x => x.s.Id == cur).parent)
            if (cur == id) return true;
        return false;
    }

    /// <summary>
    /// Returns null when the drop is not allowed. Otherwise returns the target notebook, parent
    /// section and index, where a null index means no explicit position is given.
    /// </summary>
    internal (string notebookId, string parentId, int? index)? DropPlan(ContentsKind dragKind, string dragId,
        ContentsKind targetKind, string targetId, ShellRules.Zone zone)
    {
        // ── Dragging a PAGE ──
        if (dragKind == ContentsKind.Page)
        {
            // onto a section header → put it into that section
            if (targetKind == ContentsKind.Section)
                return (NotebookOf(targetId) ?? "", targetId, null);

            // onto a page row → before or after that page, in that page's section
            var targetSection = SectionOfPage(targetId);
            // The target page must be in the tree, and a page dropped on itself gives no plan.
            if (targetSection == null || targetId == dragId) return null;
            var (siblings, _, _) = PlaceOf(ContentsKind.Page, targetId);
            // The dragged page is removed before the index is computed. Any zone other than
            // Before, including Into, places the page after the target.
            var without = siblings.Where(x => x != dragId).ToList();
            return (NotebookOf(targetSection) ?? "", targetSection,
                ShellRules.DropIndex(without, targetId, zone != ShellRules.Zone.Before));
        }

        // ── Dragging a SECTION ──
        if (dragKind == ContentsKind.Section)
        {
            // A section may only land on another section, and never on itself or one of its
            // descendants, which would make a cycle.
            if (targetKind != ContentsKind.Section || IsSelfOrInside(dragId, targetId)) return null;

            var nb = NotebookOf(targetId) ?? "";

            // onto the centre of another section → nest it inside that section
            if (zone == ShellRules.Zone.Into)
                return (nb, targetId, null);

            // onto the top/bottom edge → sit beside it, in that section's parent
            var (siblings, _, _) = PlaceOf(ContentsKind.Section, targetId);
            var without = siblings.Where(x => x != dragId).ToList();
            // Sits beside the target, under the target's parent. Only the After zone places it
            // after the target. Before is the only other zone that reaches this line, and it
            // places it before.
            return (nb, ParentOf(targetId), ShellRules.DropIndex(without, targetId, zone == ShellRules.Zone.After));
        }

        // notebooks have their own handling
        return null;
    }

    /// <summary>
    /// Thin lookups over the section walk. Each returns null when the id is not found.
    /// </summary>
    internal string? SectionNotebook(string sectionId) => NotebookOf(sectionId);
    internal string? ParentOf(string sectionId) => Sections().FirstOrDefault(x => x.s.Id == sectionId).parent;
    internal string? SectionOfPage(string pageId) => Sections().FirstOrDefault(x => x.s.Pages.Any(p => p.Id == pageId)).s?.Id;

    // ── creating / renaming / deleting ───────────────────────────────────
    public void NewNotebook(string? workspaceId = null) => NewNotebookDialog.Show(_h, workspaceId);

    public void OtherNotebookInfo(OtherNotebookInfo nb)
    {
        // Falls back to generic wording when the workspace or the owner name is unknown. The
        // dialog's confirm step does nothing but close.
        var ws = _h.Source.Workspaces.FirstOrDefault(w => w.Id == nb.WorkspaceId)?.Name ?? "this workspace";
        var owner = nb.OwnerName ?? "its owner";
        Dialogs.Confirm(O, nb.Name, $"Notebook in {ws} · not shared with you.\n\nOwner: {owner}\n\nAs an owner or admin of {ws} you see that this notebook exists, not what is in it. Ask {owner} to share it with you.", "OK", false,
            () => Task.FromResult<string?>(null));
    }

    /// <summary>
    /// The prompt title depends on whether a parent section was given. The entered name is passed
    /// to CreateSection unchanged.
    /// </summary>
    public void NewSection(string notebookId, string? parentId)
        => Dialogs.Prompt(O, parentId == null ? "New section" : "New subsection", "Name", "", "Create",
            name => Run(S.CreateSection(notebookId, parentId, name)));

    public async void NewPage(string sectionId)
    {
        // The page is created with an empty title. On success it is opened before any note is
        // toasted.
        var e = await Run(S.CreatePage(sectionId, ""), r => { if (r.Id != null) _h.OpenPage(r.Id); });
        if (e != null) _h.Toast(e, true);
    }

    public void RenameDialog(ContentsKind kind, string id, string current)
        => Dialogs.Prompt(O, "Rename " + kind.ToString().ToLowerInvariant(), kind == ContentsKind.Page ? "Title" : "Name", current, "Rename",
            name => Run(S.Rename(kind, id, name)));

    public async void Duplicate(ContentsKind kind, string id)
    {
        // Only a duplicated page is opened afterwards. Duplicated sections stay where they are.
        var e = await Run(S.Duplicate(kind, id), r => { if (kind == ContentsKind.Page && r.Id != null) _h.OpenPage(r.Id); });
        if (e != null) _h.Toast(e, true);
    }

    public void DeleteDialog(ContentsKind kind, string id, string name)
    {
        var word = kind.ToString().ToLowerInvariant();
        // After a successful delete, the toast carries an undo action that restores the item from
        // the Trash.
        Dialogs.Confirm(O, "Delete " + word + "?",
            "“" + name + "” moves to the Trash. You can restore it from there for 60 days.", "Delete", danger: true,
            () => Run(S.Delete(kind, id), _ => _h.Toast("Moved to the Trash", false, () => UndoDelete(kind, id))));
    }

    /// <summary>
    /// Reloads the Trash and looks for an item matching both kind and id. If none is found, it
    /// toasts the Trash's load error or, failing that, a "no longer there" message.
    /// </summary>
    private async void UndoDelete(ContentsKind kind, string id)
    {
        var trash = await S.LoadTrash();
        var item = trash.Items.FirstOrDefault(i => i.Kind == kind && i.Id == id);
        if (item is null) { _h.Toast(trash.Error ?? "It is no longer in the Trash", true); return; }
        var e = await Run(S.Restore(item));
        if (e != null) _h.Toast(e, true);
    }

    public void MoveDialog(ContentsKind kind, string id, string name)
    {
        // Sections can be filed under the notebook itself or under any other section. Pages can go in
        // any section. Every section from every notebook is listed, indented by depth. The
        // "current" row is whatever it's already filed under.
        var dests = new List<Dialogs.Dest>();
        // For a section this is its parent section, which is null when it sits directly under a
        // notebook. Together with currentNotebook, it marks the row it is already filed under.
        var currentSection = Sections().FirstOrDefault(x => kind != ContentsKind.Page ? x.s.Id == id : x.s.Pages.Any(p => p.Id == id)).parent;
        var currentPageSection = kind == ContentsKind.Page ? Sections().FirstOrDefault(x => x.s.Pages.Any(p => p.Id == id)).s?.Id : null;
        var currentNotebook = kind == ContentsKind.Section ? Sections().FirstOrDefault(x => x.s.Id == id).nb : null;

        foreach (var nb in S.Notebooks)
        {
            // A notebook row is selectable only when moving a section. It is marked current when
            // the section sits at the top level of that notebook.
            dests.Add(new Dialogs.Dest(nb.Name, 0, kind == ContentsKind.Section, nb.Id, null, kind == ContentsKind.Section && nb.Id == currentNotebook && currentSection == null));

            void addSections(IEnumerable<Section> list, string nb, int depth, bool skip)
            {
                foreach (var s in list)
                {
                    // Skipping the moved section also skips its whole subtree, because recursion
                    // happens inside the loop. So a section is never offered its own descendants
                    // as destinations.
                    if (kind == ContentsKind.Section && s.Id == id) continue;
                    dests.Add(new Dialogs.Dest(s.Name, depth, true, nb, s.Id,
                        kind == ContentsKind.Page ? s.Id == currentPageSection : s.Id == currentSection && nb == currentNotebook));
                    // Children are indented one level deeper than their parent. Top-level sections
                    // start at depth 1, under their notebook at depth 0.
                    addSections(s.Children, nb, depth + 1, skip);
                }
            }
            addSections(nb.Sections, nb.Id, 1, false);
        }

        // The chosen row's notebook id and section id go to Move, with a null section id for a
        // notebook row. A "Moved" toast follows success.
        Dialogs.Pick(O, "Move “" + name + "” to…", dests, d => Run(S.Move(kind, id, d.NotebookId, d.SectionId), _ => _h.Toast("Moved")));
    }

    /// <summary>
    /// The page list is computed here, when the menu entry is chosen, and the current unlocked
    /// state of locked pages is passed to PrintPlan.
    /// </summary>
    public void PrintNotebook(Notebook nb) => Ask(notebook: true, nb.Name, PrintPlan.ContentsOf(nb), PrintPlan.PageIds(nb, S.LockState.Unlocked));
    public void PrintSection(Section s) => Ask(notebook: false, s.Name, PrintPlan.ContentsOf(s), PrintPlan.PageIds(s, S.LockState.Unlocked));

    /// <summary>Asks whether to print every page or only the contents list.</summary>
    private void Ask(bool notebook, string name, ContentsNode contents, List<string> ids)
    {
        var kind = notebook ? "notebook" : "section";
        Dialogs.Choose(O, "Print " + kind,
            PrintPlan.Question(notebook, name),
            "All pages", "Contents only", all =>
            {
                if (!all)
                {
                    // "Contents only" with nothing to list shows a toast instead of printing an
                    // empty document.
                    if (contents.Children.Count == 0) { _h.Toast("This " + kind + " has nothing to list yet"); return; }
                    // Printing is started without being awaited, so the choice callback returns at
                    // once.
                    _ = PagePrint.PrintAsync(_h, new PrintJob(name + " contents", new PrintDoc[] { new PrintContentsDoc(contents) }));
                    return;
                }
                _ = PrintPages(ids, name, PrintPlan.NothingToPrint(notebook));
            });
    }

    private async Task PrintPages(List<string> ids, string name, string empty)
    {
        // Progress toasts appear only for more than five pages, once every four pages starting
        // from the first. For example, 10 pages give toasts at 0, 4 and 8.
        if (ids.Count == 0) { _h.Toast(empty); return; }
        var docs = new List<PrintDoc>();
        for (int i = 0; i < ids.Count; i++)
        {
            if (ids.Count > 5 && i % 4 == 0) _h.Toast($"Preparing to print… {i} of {ids.Count} pages");
            // A page that yields no print document is skipped. Only when every page fails does the
            // error toast appear instead of printing.
            if (await S.BuildPrintDoc(ids[i]) is { } doc) docs.Add(doc);
        }
        if (docs.Count == 0) { _h.Toast("Couldn't read those pages to print", true); return; }
        await PagePrint.PrintAsync(_h, new PrintJob(name, docs));
    }
}
