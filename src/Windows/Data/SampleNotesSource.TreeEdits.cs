/*
 * Keeps an in-memory notebook tree and edits it: duplicating, moving and deleting pages, sections
 * and notebooks, with a trash list that can restore or purge them. Each tree edit replaces
 * `Notebooks` or rewrites sections through `MapTree`, calls `Raise`, and returns through `Done` or
 * an error `TreeResult`. Deleted items become `TrashRec` entries that keep the removed object plus
 * its notebook and parent ids, so `Restore` can put them back. Search, tags, reminders, subtasks
 * and task details read and update the task dictionaries, and task extras are stored per id in
 * `_x`.
 */
using Jalrivio.Windows.Text;
using Jalrivio.Native;
using Task = System.Threading.Tasks.Task;

namespace Jalrivio.Windows.Data;

/// <summary>
/// Sample/offline data source.
/// </summary>
public sealed partial class SampleNotesSource : INotesSource
{
    /// <summary>
    /// A page gets copied into its own section. A section gets copied, with its whole subtree,
    /// under the same notebook and parent as the original.
    /// </summary>
    public Task<TreeResult> Duplicate(ContentsKind kind, string id)
    {
        if (kind == ContentsKind.Page)
        {
            var host = AllSections().FirstOrDefault(x => x.Item1.Pages.Any(p => p.Id == id));
            var page = host.Item1?.Pages.FirstOrDefault(p => p.Id == id);
            if (page is null) return Task.FromResult(new TreeResult(null, "That page is gone.", null));
            // Only the id and title change; a title "Plan" becomes "Plan copy".
            var copy = page with { Id = NewId("page"), Title = page.Title + " copy" };
            AddPage(host.Item1!.Id, copy);
            EnsurePage(copy, id);
            Raise();
            return Done(copy.Id, null);
        }
        var found = AllSections().FirstOrDefault(x => x.Item1.Id == id);
        if (found.Item1 is null) return Task.FromResult(new TreeResult(null, "That section is gone.", null));
        var made = new List<(PageSummary, string)>();
        // Renew gives fresh ids to every nested section and page, but only the top section's name
        // gets the " copy" suffix.
        var dup = Renew(found.Item1, made) with { Name = found.Item1.Name + " copy" };
        var result = CreateSectionFrom(found.Item2, found.Item3, dup);
        // Runs after the section is inserted, pairing each new page id with the page it was copied
        // from.
        foreach (var (copy, from) in made) EnsurePage(copy, from);
        return result;
    }

    /// <summary>
    /// Copies a section recursively, recording each (copy, original page id) pair in `made`. A
    /// section with two pages and one child holding one page yields two new section ids, three new
    /// page ids and three entries in `made`.
    /// </summary>
    private Section Renew(Section s, List<(PageSummary, string)> made) => s with
    {
        Id = NewId("sec"),
        Pages = s.Pages.Select(p => { var c = p with { Id = NewId("page") }; made.Add((c, p.Id)); return c; }).ToList(),
        Children = s.Children.Select(c => Renew(c, made)).ToList()
    };

    /// <summary>
    /// A null parentId appends the section at the top level of the notebook. Otherwise it is
    /// appended to the children of the section whose id matches parentId.
    /// </summary>
    private Task<TreeResult> CreateSectionFrom(string notebookId, string? parentId, Section sec)
    {
        if (parentId is null)
            Notebooks = Notebooks.Select(n => n.Id != notebookId ? n : n with { Sections = n.Sections.Append(sec).ToList() }).ToList();
        else
            MapTree(s => s.Id != parentId ? s : s with { Children = s.Children.Append(sec).ToList() });
        Raise();
        return Done(sec.Id, null);
    }

    /// <summary>
    /// A page move needs a sectionId; the notebookId is not read on that path. A page with a null
    /// sectionId, or a notebook, changes nothing but still raises and returns done.
    /// </summary>
    public Task<TreeResult> Move(ContentsKind kind, string id, string notebookId, string? sectionId)
    {
        if (kind == ContentsKind.Page && sectionId != null)
        {
            var host = AllSections().FirstOrDefault(x => x.Item1.Pages.Any(p => p.Id == id));
            var page = host.Item1?.Pages.FirstOrDefault(p => p.Id == id);
            if (page is null) return Task.FromResult(new TreeResult(null, "That page is gone.", null));
            var hostId = host.Item1!.Id;
            // The page is taken out of its current section before being added to the target, so it
            // never sits in both.
            MapTree(s => s.Id != hostId ? s : s with { Pages = s.Pages.Where(p => p.Id != id).ToList() });
            AddPage(sectionId, page);
        }
        else if (kind == ContentsKind.Section)
        {
            var found = AllSections().FirstOrDefault(x => x.Item1.Id == id);
            if (found.Item1 is null) return Task.FromResult(new TreeResult(null, "That section is gone.", null));
            // Refuses a target that is the section itself or any of its descendants. With A
            // holding B holding C, moving A into C is rejected because IsInside(A, C) finds C two
            // levels down.
            if (sectionId == id || sectionId != null && IsInside(found.Item1, sectionId))
                return Task.FromResult(new TreeResult(null, "A section can't go inside itself.", null));
            // Strips the section from every notebook at any depth; CreateSectionFrom then re-adds
            // it and raises.
            Notebooks = Notebooks.Select(n => n with { Sections = WithoutSection(n.Sections, id) }).ToList();
            return CreateSectionFrom(notebookId, sectionId, found.Item1);
        }
        Raise();
        return Done(null, null);
    }

    /// <summary>
    /// Filters the id out at each level and rebuilds the children, so a match nested anywhere is
    /// removed.
    /// </summary>
    private static List<Section> WithoutSection(IEnumerable<Section> sections, string id) =>
        sections.Where(s => s.Id != id).Select(s => s with { Children = WithoutSection(s.Children, id) }).ToList();

    /// <summary>
    /// Checks descendants only, not the section itself, so the caller tests the equal-id case
    /// separately.
    /// </summary>
    private static bool IsInside(Section s, string id) => s.Children.Any(c => c.Id == id || IsInside(c, id));

    /// <summary>
    /// An id that is not found leaves the tree and trash unchanged, but Raise still runs and the
    /// call returns done.
    /// </summary>
    public Task<TreeResult> Delete(ContentsKind kind, string id)
    {
        switch (kind)
        {
            case ContentsKind.Section:
            {
                var found = AllSections().FirstOrDefault(x => x.Item1.Id == id);
                if (found.Item1 is null) break;
                // The path is read before removal, while the section can still be found.
                var path = PathOfSectionSafe(id);
                Notebooks = Notebooks.Select(n => n with { Sections = WithoutSection(n.Sections, id) }).ToList();
                // The record keeps the whole section subtree plus its notebook and parent ids,
                // which Restore uses to put it back.
                _trash.Add(new TrashRec(new TrashItem(ContentsKind.Section, id, found.Item1.Name, path, "You", 60, null), found.Item1, found.Item2, found.Item3));
                break;
            }
            case ContentsKind.Page:
            {
                var host = AllSections().FirstOrDefault(x => x.Item1.Pages.Any(p => p.Id == id));
                var page = host.Item1?.Pages.FirstOrDefault(p => p.Id == id);
                if (page is null) break;
                var hostId = host.Item1!.Id;
                MapTree(s => s.Id != hostId ? s : s with { Pages = s.Pages.Where(p => p.Id != id).ToList() });
                // The page's loaded content is stashed before it leaves `_pages`, so Restore can
                // bring it back.
                StashTrashed(id, page.Title);
                _pages.Remove(id);
                _trash.Add(new TrashRec(new TrashItem(ContentsKind.Page, id, page.Title, PathOfSectionSafe(hostId), "You", 60, null), page, null, hostId));
                break;
            }
            // Every kind other than section or page is handled as a notebook id.
            default:
            {
                var notebook = Notebooks.FirstOrDefault(n => n.Id == id);
                if (notebook is null) break;
                Notebooks = Notebooks.Where(n => n.Id != id).ToList();
                _trash.Add(new TrashRec(new TrashItem(ContentsKind.Notebook, id, notebook.Name, "", "You", 60, null), notebook, null, null));
                break;
            }
        }
        Raise();
        return Done(null, null);
    }

    /// <summary>
    /// Any exception from the lookup becomes an empty path.
    /// </summary>
    private string PathOfSectionSafe(string id)
    {
        try { return PathOfSection(id); }
        catch { return ""; }
    }

    public Task<TrashList> LoadTrash() =>
        Task.FromResult(new TrashList(_trash.Select(t => t.Item).ToList(), null));

    public Task<TreeResult> Restore(TrashItem item)
    {
        // A record matches only when both id and kind agree.
        var rec = _trash.FirstOrDefault(t => t.Item.Id == item.Id && t.Item.Kind == item.Kind);
        if (rec is null) return Task.FromResult(new TreeResult(null, "That item is already gone.", null));
        var where = "";
        switch (rec.Payload)
        {
            case PageSummary page:
            {
                // When stashed content exists, it goes back into `_pages` with fixed display
                // fields and the trashed flag cleared.
                if (_trashedPages.Remove(page.Id, out var stored))
                    _pages[page.Id] = stored with { EditedLine = "Edited just now by you", NotebookName = "Look reference", NotebookColorHex = "#ec4899", SectionPath = new[] { "Corpus" }, CanEdit = true, Trashed = false };
                // Falls back to the first section when the original section no longer exists; with
                // no sections at all the restore fails and the record stays in the trash.
                var target = AllSections().Any(x => x.Item1.Id == rec.ParentId) ? rec.ParentId : AllSections().FirstOrDefault().Item1?.Id;
                if (target is null) return Task.FromResult(new TreeResult(null, "There is no section to restore it to.", null));
                AddPage(target, page);
                EnsurePage(page, null);
                where = AllSections().First(x => x.Item1.Id == target).Item1.Name;
                break;
            }
            case Section sec:
            {
                // Falls back to the first notebook, and to top level when the original parent
                // section is gone.
                var notebookId = Notebooks.Any(n => n.Id == rec.NotebookId) ? rec.NotebookId : Notebooks.FirstOrDefault()?.Id;
                if (notebookId is null) return Task.FromResult(new TreeResult(null, "There is no notebook to restore it to.", null));
                CreateSectionFrom(notebookId, AllSections().Any(x => x.Item1.Id == rec.ParentId) ? rec.ParentId : null, sec);
                where = Notebooks.First(n => n.Id == notebookId).Name;
                break;
            }
            case Notebook notebook:
                Notebooks = Notebooks.Append(notebook).ToList();
                where = notebook.Name;
                break;
        }
        _trash.Remove(rec);
        Raise();
        return Done(null, "Restored to " + where);
    }

    /// <summary>
    /// Removes every matching record without raising a change.
    /// </summary>
    public Task<TreeResult> DeleteForever(TrashItem item)
    {
        if (item.Kind == ContentsKind.Page) _trashedPages.Remove(item.Id);
        _trash.RemoveAll(t => t.Item.Id == item.Id && t.Item.Kind == item.Kind);
        return Done(null, null);
    }

    /// <summary>
    /// Drops all stashed page content and every trash record without raising a change.
    /// </summary>
    public Task<TreeResult> EmptyTrash()
    {
        _trashedPages.Clear();
        _trash.Clear();
        return Done(null, null);
    }

    /// <summary>
    /// A query that is blank after trimming returns null. Otherwise, pages match on their title or
    /// on block text of content loaded in `_pages`, and tasks match on their title.
    /// </summary>
    public Task<SearchOutcome?> SearchAsync(string query)
    {
        var q = query.Trim();
        if (q.Length == 0) return Task.FromResult<SearchOutcome?>(null);
        var pages = new List<SearchPageHit>();
        foreach (var entry in AllSections())
        {
            var sec = entry.Item1;
            foreach (var p in sec.Pages)
            {
                // The snippet is the first block text containing the query; pages with no loaded
                // content can match only by title.
                var snippet = _pages.TryGetValue(p.Id, out var page)
                    ? page.Boxes.SelectMany(b => b.Blocks).Select(b => b.Text).FirstOrDefault(t => t.Contains(q, StringComparison.OrdinalIgnoreCase))
                    : null;
                if (!p.Title.Contains(q, StringComparison.OrdinalIgnoreCase) && snippet is null) continue;
                var parts = new List<(string, bool)>();
                // Highlight parts are built only when the match came from the body and not the
                // title.
                if (snippet != null && p.Title.IndexOf(q, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    // For query "plan" and snippet "Q3 plan draft", at is 3, giving "Q3 ", a
                    // highlighted "plan" and " draft".
                    var at = snippet.IndexOf(q, StringComparison.OrdinalIgnoreCase);
                    parts.Add((snippet[..at], false));
                    parts.Add((snippet.Substring(at, q.Length), true));
                    parts.Add((snippet[(at + q.Length)..], false));
                }
                pages.Add(new SearchPageHit(p.Id, p.Title, PathOfSectionSafe(sec.Id), parts, null));
            }
        }
        // The same task id can come from several groups and from `_made`, so duplicates are
        // collapsed first.
        var tasks = AllTasks().DistinctBy(t => t.Id)
            .Where(t => t.Title.Contains(q, StringComparison.OrdinalIgnoreCase))
            .Select(t => new SearchTaskHit(t.Id, t.Title, t.DueLabel, t.Tone, t.Done, null))
            .ToList();
        return Task.FromResult<SearchOutcome?>(new SearchOutcome(pages, tasks));
    }

    /// <summary>
    /// Walks every group list under every key, then the tasks in `_made`; the result can repeat
    /// ids.
    /// </summary>
    private IEnumerable<TaskItem> AllTasks() =>
        _groups.Values.SelectMany(g => g).SelectMany(g => g.Tasks).Concat(_made.Values);

    private void ReplaceTask(string id, Func<TaskItem, TaskItem> f)
    {
        // Takes a snapshot of the keys so that entries can be reassigned inside the loop.
        foreach (var kind in _groups.Keys.ToList())
            _groups[kind] = _groups[kind].Select(g => g with { Tasks = g.Tasks.Select(t => t.Id == id ? f(t) : t).ToList() }).ToList();
        if (_made.TryGetValue(id, out var made)) _made[id] = f(made);
    }

    /// <summary>
    /// Returns the stored extra, or a fresh default that is not stored; callers that change it must
    /// write it back to `_x`. The id "t-launch" defaults to team "team-staff".
    /// </summary>
    private Extra X(string id)
    {
        var x = _x.GetValueOrDefault(id);
        if (x is not null) return x;
        return id == "t-launch"
            ? new Extra("team-staff", null, null, null, null, null)
            : new Extra(null, null, null, null, null, null);
    }

    private List<string> OnPage(string pageId)
    {
        // The created list is stored before being returned, so callers receive the live list.
        if (_onPage.TryGetValue(pageId, out var ids)) return ids;
        return _onPage[pageId] = new List<string>();
    }

    public IReadOnlyList<TeamInfo> Teams() => TaskLogic.Order(TeamList);

    /// <summary>
    /// Sorted by name, ignoring case, under the current culture.
    /// </summary>
    public IReadOnlyList<TagInfo> Tags() => _tagList.OrderBy(t => t.Name, StringComparer.CurrentCultureIgnoreCase).ToList();

    public Task<TagInfo?> CreateTag(string name)
    {
        // Surrounding spaces and then leading '#' characters are removed, so "  ##Work " becomes
        // "Work".
        var n = name.Trim().TrimStart('#');
        if (n.Length == 0) return Task.FromResult<TagInfo?>(null);
        // A tag with the same name ignoring case is reused, and Raise runs only when a new tag is
        // added.
        var tag = _tagList.FirstOrDefault(t => string.Equals(t.Name, n, StringComparison.OrdinalIgnoreCase));
        if (tag is null)
        {
            tag = new TagInfo(NewId("tag"), n, "#f59e0b");
            _tagList.Add(tag);
            Raise();
        }
        return Task.FromResult<TagInfo?>(tag);
    }

    public IReadOnlyList<ReminderInfo> Reminders(string taskId) => X(taskId).Reminders ?? new List<ReminderInfo>();

    public Task<string?> AddReminder(string taskId, ReminderInput r)
    {
        var x = X(taskId);
        // The stored text comes from TaskLogic.ReminderText, the same call used for the log line
        // below.
        _x[taskId] = x with { Reminders = (x.Reminders ?? new List<ReminderInfo>()).Append(new ReminderInfo(NewId("rem"), TaskLogic.ReminderText(r.BeforeMinutes, r.At), null)).ToList() };
        Log("reminder " + taskId + " " + TaskLogic.ReminderText(r.BeforeMinutes, r.At));
        Raise();
        return Task.FromResult<string?>(null);
    }

    public Task<string?> DeleteReminder(string taskId, string reminderId)
    {
        var x = X(taskId);
        // An unknown reminder id leaves the list unchanged, but the extra is still written back to
        // `_x`.
        _x[taskId] = x with { Reminders = (x.Reminders ?? new List<ReminderInfo>()).Where(r => r.Id != reminderId).ToList() };
        Raise();
        return Task.FromResult<string?>(null);
    }

    public Task<string?> AddSubtask(string parentId, string title)
    {
        title = title.Trim();
        if (title.Length == 0) return Task.FromResult<string?>(null);
        var x = X(parentId);
        _x[parentId] = x with { Subs = (x.Subs ?? new List<SubtaskInfo>()).Append(new SubtaskInfo(NewId("sub"), title, false, 0)).ToList() };
        // Among these methods, only AddSubtask bumps this counter.
        _tasksVersion++;
        Log("subtask " + parentId + " " + title);
        Raise();
        return Task.FromResult<string?>(null);
    }

    public IReadOnlyList<TaskItem> PageTasks(string pageId)
    {
        if (!_onPage.TryGetValue(pageId, out var ids)) return Array.Empty<TaskItem>();
        // Keeps the page's id order and drops ids with no matching task; each id rescans all
        // tasks.
        return ids.Select(i => AllTasks().FirstOrDefault(t => t.Id == i)).Where(t => t is not null).Select(t => t!).ToList();
    }

    /// <summary>
    /// Takes the upper-cased first letter of each space-separated word of the member name, so
    /// "first second" gives "FS".
    /// </summary>
    private static string InitialsOf(string userId) =>
        string.Concat(NameOfMember(userId).Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(w => char.ToUpperInvariant(w[0])));

    private string? AssigneeOf(TaskItem t)
    {
        // An explicit entry in `_assignedTo` wins; otherwise any non-null Assignee is reported as
        // Me.
        if (_assignedTo.TryGetValue(t.Id, out var who)) return who;
        return t.Assignee != null ? Me : null;
    }

    public TaskDetailItem? GetTaskDetail(string id)
    {
        var t = AllTasks().FirstOrDefault(x => x.Id == id);
        if (t is null) return null;
        var extra = _extra.GetValueOrDefault(id);
        var x = X(id);
        var assignee = AssigneeOf(t);
        // A priority of 0 is shown as 4. The missing description becomes "", missing tags an empty
        // array and missing subtasks an empty list.
        return new TaskDetailItem(t.Id, t.Title, _desc.GetValueOrDefault(id, ""), t.Done, t.Priority == 0 ? 4 : t.Priority,
            extra.Item1, t.DueLabel, t.Tone, assignee, assignee != null ? NameOfMember(assignee) : null, null, t.PageTitle,
            "Created by Demo User · 13m ago", x.Time, x.TeamId, x.Tags ?? Array.Empty<string>(), x.Rule,
            x.Rule != null ? TaskLogic.Describe(x.Rule, extra.Item1) : null, null, null,
            x.Subs ?? new List<SubtaskInfo>(), null, true);
    }
}
