using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Data;

/// <summary>The sample source's own helpers: seeding, the task lists, the tree and the page overlay.</summary>
public sealed partial class SampleNotesSource : INotesSource
{
    /// <summary>A saved view's query, built from a fresh state the way the task page saves one.</summary>
    private static string Query(Action<TaskViewState> set)
    {
        var s = new TaskViewState { Group = TaskGrouping.None };
        set(s);
        return SavedViewRules.ToQueryJson(s);
    }

    /// <summary>Pages shared with the demo user open like any other: each gets a page of its own,
    /// editable when the share allows it.</summary>
    private void SeedShared()
    {
        foreach (var s in _sharedWithMe)
            _pages[s.Id] = new NotePage(s.Id, s.Title, "Shared by " + s.SharedBy, s.WorkspaceName, "#14b8a6",
                Array.Empty<string>(), PageColour.None, RuleLines.None,
                new[] { new CanvasBox(20, 20, 560, true, new[] { new BoxBlock(BlockKind.Heading1, s.Title), new BoxBlock(BlockKind.Paragraph, "A page " + s.SharedBy + " shared with you.") }, null, null, 0) },
                0, 0, Emoji: s.Icon, CanEdit: s.CanEdit);
    }

    /// <summary>Takes the task out of every view's groups, the made tasks and the pages it sits on;
    /// false when it was in none of them.</summary>
    private bool RemoveTask(string id)
    {
        var found = AllTasks().Any(t => t.Id == id);
        foreach (var kind in _groups.Keys.ToList())
            _groups[kind] = _groups[kind].Select(g => g.Tasks.Any(t => t.Id == id)
                ? g with { Tasks = g.Tasks.Where(t => t.Id != id).ToList(), Count = g.Tasks.Count(t => t.Id != id) }
                : g).ToList();
        _made.Remove(id);
        foreach (var ids in _onPage.Values) ids.Remove(id);
        return found;
    }

    /// <summary>Puts a new task into a view's group of that title, making the group when the view has
    /// none yet (an overdue group goes first, any other last).</summary>
    private void Inject(TaskViewKind view, string bucket, bool overdue, TaskItem item)
    {
        var groups = _groups.GetValueOrDefault(view)?.ToList() ?? new List<TaskGroup>();
        var i = groups.FindIndex(g => g.Title == bucket);
        if (i >= 0) groups[i] = groups[i] with { Tasks = groups[i].Tasks.Append(item).ToList(), Count = groups[i].Count + 1 };
        else if (overdue) groups.Insert(0, new TaskGroup(bucket, 1, true, new[] { item }));
        else groups.Add(new TaskGroup(bucket, 1, false, new[] { item }));
        _groups[view] = groups;
    }

    /// <summary>The stored page with what changed since it was seeded laid over it: its icon and its
    /// lock (locked pages stay shut until locked notes are unlocked). Null stays null.</summary>
    private NotePage? Overlay(NotePage? page)
    {
        if (page is null) return null;
        if (_icons.TryGetValue(page.Id, out var icon)) page = page with { Emoji = icon };
        if (_lockedPages.Contains(page.Id))
            page = page with { Locked = true, State = _unlocked ? page.State : PageState.Locked };
        return page;
    }

    /// <summary>A thread as the comments panel shows it; the demo user may change their own comments.</summary>
    private Task<PageToolResult<CommentThreadInfo>> Ok(SThread t) =>
        PDone(new CommentThreadInfo(t.Id, t.Quote, t.Resolved,
            t.Resolved ? "Resolved" + (t.ResolvedBy is { } who ? " by " + NameOfMember(who) : "") : null!,
            true,
            t.Comments.Select(c => new CommentInfo(c.Id, c.Author, NameOfMember(c.Author),
                SampleMembers.FirstOrDefault(m => m.Id == c.Author)?.Color ?? "#888888", c.Body,
                PageToolRules.Ago(c.At.ToString("o")), c.Edited, c.Author == Me, c.Author == Me)).ToList()));

    /// <summary>A sample member's name; "Former member" for an id nobody has.</summary>
    private static string NameOfMember(string userId) =>
        SampleMembers.FirstOrDefault(m => m.Id == userId)?.Name ?? "Former member";

    /// <summary>Keeps a page's content while it is in the trash, so restoring brings it back.</summary>
    private void StashTrashed(string id, string title)
    {
        if (_pages.TryGetValue(id, out var page)) _trashedPages[id] = page with { Title = title, Trashed = true, CanEdit = false };
    }

    /// <summary>Puts a section into a notebook's top level or under a parent section, at an index
    /// among its new siblings (the end when null).</summary>
    private void InsertSection(string notebookId, string? parentId, Section section, int? index)
    {
        static List<Section> Into(IEnumerable<Section> siblings, Section s, int? at) =>
            ShellRules.Reorder(siblings.Append(s), x => x.Id == s.Id, at);
        if (parentId is null)
            Notebooks = Notebooks.Select(n => n.Id == notebookId ? n with { Sections = Into(n.Sections, section, index) } : n).ToList();
        else
            MapTree(s => s.Id == parentId ? s with { Children = Into(s.Children, section, index) } : s);
    }
}
