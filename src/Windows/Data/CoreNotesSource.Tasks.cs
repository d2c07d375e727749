using System.Globalization;
using Windows.UI.ViewManagement;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;

namespace Jalrivio.Windows.Data;

internal sealed partial class CoreNotesSource : INotesSource
{
    /// <summary>
    /// Returns null when the page is not live or building or committing the edit throws; callers
    /// must check for null, not for an empty list.
    /// </summary>
    private IReadOnlyList<string> CommitInk(string pageId, Func<Jalrivio.Native.InkPageModel, Jalrivio.Native.InkEdit> make)
    {
        var page = LivePageOf(pageId);
        if (page == null)
        {
            return null!; // a page whose ink the client could not work on says nothing
        }

        try
        {
            // The ink model is disposed when this block ends, so the edit is built and committed
            // while it is still open.
            using var ink = page.InkModel();
            var edit = make(ink);
            page.CommitInkEdit(edit);
            // Only strokes the edit added are reported. A successful edit that adds none gives an
            // empty list, which is distinct from the null returned on failure.
            return edit.Added.Select(b => b.Id).ToList();
        }
        catch (Exception)
        {
            return null!;
        }
    }

    public IReadOnlyList<string> TransformInk(string pageId, IReadOnlyList<string> ids, float[] matrix) =>
        CommitInk(pageId, m => m.Transform(ids.ToArray(), matrix, true));

    public IReadOnlyList<string> RestyleInk(string pageId, IReadOnlyList<string> ids, uint color) =>
        CommitInk(pageId, m => m.Restyle(ids.ToArray(), color, null));

    public IReadOnlyList<string> DuplicateInk(string pageId, IReadOnlyList<string> ids, float dx, float dy) =>
        CommitInk(pageId, m => m.Duplicate(ids.ToArray(), dx, dy));

    public IReadOnlyList<string> InkToFront(string pageId, IReadOnlyList<string> ids) =>
        CommitInk(pageId, m => m.BringToFront(ids.ToArray()));

    public IReadOnlyList<string> InkToBack(string pageId, IReadOnlyList<string> ids) =>
        CommitInk(pageId, m => m.SendToBack(ids.ToArray()));

    public async void CreateTask(string id, string title, bool done, string pageId)
    {
        // Where the task belongs: on its page's workspace when there is one, the
        // viewed one otherwise.
        var ws = (pageId is null ? null : WorkspaceOfPage(pageId)) ?? _wsId;
        if (ws is null)
        {
            return;
        }

        try
        {
            var made = await _session.CallAsync(c => c.CreateTaskWith(ws, new Jalrivio.Native.NewTaskInput(title, id, pageId, null, done, null, null, null, null, null, null, null, null, null)));
            if (_disposed)
            {
                return; // the client is closed; its task is in storage, not in this folded copy
            }
            // Any copy with the same id is dropped before appending, so a task already folded in
            // by another path is listed once, not twice.
            _tasks = [.. _tasks.Where(t => t.Id != made.Id), made];
            _tasksVersion++;
            Raise();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>One faulty read must not discard everything the others returned; so
    /// each read is tried on its own and never throws.</summary>
    private static T? Try<T>(Func<T> f) where T : class
    {
        // A null result means either the read threw or it returned null; the two cannot be told
        // apart.
        try
        {
            return f();
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>Whatever of the extras the task's workspace holds, and the open task's
    /// current fields. It goes to the workspace the task is in, or the open one.</summary>
    public async void LoadTaskExtras(string? taskId)
    {
        // The task's own workspace is used when it is in the folded list; otherwise the open one
        // is.
        var ws = (taskId is null ? null : _tasks.FirstOrDefault(t => t.Id == taskId)?.WorkspaceId) ?? _wsId;
        if (ws is null)
        {
            return;
        }
        try
        {
            // All reads share one session call, and each is wrapped in Try, so a failing read
            // leaves only its own slot null. With no task id only teams and tags are read.
            var (d, details, teams, tags, r) = await _session.CallAsync(c => (
                taskId is null ? null : Try(() => c.CachedTaskDetail(taskId)),
                taskId is null ? null : Try(() => c.TaskDetails(ws)),
                Try(() => c.Teams(ws)),
                Try(() => c.Tags(ws)),
                taskId is null ? null : Try(() => c.TaskReminders(taskId))));
            if (_disposed)
            {
                return; // the client is closed; these would be kept under a key nothing reads
            }
            // This only adds an entry when none exists; details for a key already present are left
            // untouched.
            if (d is not null && taskId is not null && !_details.ContainsKey(taskId))
            {
                // Only minted once; a later read could be the NEWER copy, and
                // replacing it from this bundled one would print a stale date.
                _details[taskId] = d;
            }
            if (details is not null)
            {
                // Not workspace-bound: a subtask may live in another workspace
                // than its parent.
                foreach (var x in details)
                {
                    _details[x.Id] = x;
                }
            }
            // Null here means the read failed, so the previous list is kept rather than emptied.
            if (teams is not null)
            {
                _teams = teams;
            }
            if (tags is not null)
            {
                _tags = tags;
            }
            if (r is not null && taskId is not null)
            {
                _reminders[taskId] = r;
            }
            Raise();
        }
        catch (Exception)
        {
            // A failed read shows as empty; it must not crash.
        }
    }

    /// <summary>A child is a team with a parent.</summary>
    public IReadOnlyList<TeamInfo> Teams() =>
        TaskLogic.Order(_teams
            .Select(t => new TeamInfo(t.Id, t.Name, TaskLogic.TeamLabel(t.Name, t.ParentId is { } p ? _teams.FirstOrDefault(x => x.Id == p)?.Name : null), t.Color, t.ParentId, 0)).ToList());

    /// <summary>Name, A-Z and deterministic.</summary>
    public IReadOnlyList<TagInfo> Tags() =>
        _tags.OrderBy(t => t.Name, StringComparer.CurrentCultureIgnoreCase)
            .Select(t => new TagInfo(t.Id, t.Name, t.Color)).ToList();

    /// <summary>Create one for the open workspace. The caller assigns it.</summary>
    public async Task<TagInfo?> CreateTag(string name)
    {
        var ws = _wsId;
        if (ws is null)
        {
            return null;
        }
        try
        {
            var t = await _session.CallAsync(c => c.CreateTag(ws, name, null));
            // The workspace may have changed during the await; the tag is only folded in if it has
            // not, and only if a refresh has not already added it. The caller gets the tag either
            // way.
            if (FoldTag(ws, t))
            {
                Raise();
            }
            return new TagInfo(t.Id, t.Name, t.Color);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>Adds a new tag to the folded list when it is the open workspace's and no refresh has
    /// added it; whether it did.</summary>
    private bool FoldTag(string ws, Jalrivio.Native.TaskTag t)
    {
        if (ws != _wsId || _tags.Any(x => x.Id == t.Id)) return false;
        _tags = [.. _tags, t];
        return true;
    }

    /// <summary>A task's reminders as its panel lists them.</summary>
    public IReadOnlyList<ReminderInfo> Reminders(string taskId)
    {
        // Reminders appear only after LoadTaskExtras or AddReminder has filled this cache; until
        // then the list is empty.
        if (!_reminders.TryGetValue(taskId, out var got))
        {
            return [];
        }
        var t = _tasks.FirstOrDefault(x => x.Id == taskId);
        return got.Select(r =>
        {
            var spec = r.Spec as Jalrivio.Native.ReminderSpec.Before;
            var text = TaskLogic.ReminderText(spec?.Minutes, (r.Spec as Jalrivio.Native.ReminderSpec.At)?.AtValue);
            // A task missing from the folded list counts as not done and without a due date.
            return new ReminderInfo(r.Id, text, TaskLogic.ReminderNote(r.NextFireAt is not null, r.LastFiredAt is not null, t?.Done ?? false, spec is not null, t?.DueDate is not null));
        }).ToList();
    }

    public async Task<string?> AddReminder(string taskId, ReminderInput input)
    {
        // Minutes take precedence; without them an At spec is sent even when At is null.
        var spec = input.BeforeMinutes is { } minutes
            ? (Jalrivio.Native.ReminderSpec)new Jalrivio.Native.ReminderSpec.Before(minutes)
            : new Jalrivio.Native.ReminderSpec.At(input.At ?? "");
        try
        {
            var made = await _session.CallAsync(c => c.AddReminder(taskId, spec));
            // Appends to the cached list, starting one if none was loaded.
            _reminders[taskId] = [.. (_reminders.TryGetValue(taskId, out var got) ? got : []), made];
            Raise();
            return null;
        }
        catch (Exception x)
        {
            return ErrorText.Message(x, false);
        }
    }

    /// <summary>Gone locally at once, and put back if the delete fails.</summary>
    public async Task<string?> DeleteReminder(string taskId, string reminderId)
    {
        // The previous list is kept so a failed delete can restore it exactly.
        var before = _reminders.TryGetValue(taskId, out var got) ? got : [];
        _reminders[taskId] = [.. before.Where(r => r.Id != reminderId)];
        Raise();
        try
        {
            // CallAsync needs a result, so the delete returns a dummy 0.
            await _session.CallAsync(c => { c.DeleteReminder(reminderId); return 0; });
            return null;
        }
        catch (Exception x)
        {
            _reminders[taskId] = before;
            Raise();
            return ErrorText.Message(x, false);
        }
    }

    public async Task<string?> AddSubtask(string parentId, string title)
    {
        var parent = _tasks.FirstOrDefault(t => t.Id == parentId);
        var ws = parent?.WorkspaceId ?? _wsId;
        title = title.Trim();
        // A blank title or an unknown parent returns null, the same as success, and sends nothing.
        if (ws is null || parent is null || title.Length == 0)
        {
            return null;
        }
        try
        {
            // The subtask inherits its parent's page and workspace.
            var (made, counted) = await _session.CallAsync(c => (c.CreateTaskWith(ws, new Jalrivio.Native.NewTaskInput(title, null, parent.PageId, parentId, false, null, null, null, null, null, null, null, null, null)), c.CachedTasks(ws)?.FirstOrDefault(t => t.Id == parentId)));
            if (!_disposed)
            {
                // The parent's new record carries the new subtask counts.
                _tasks = [.. _tasks.Where(t => t.Id != made.Id).Select(t => t.Id == parentId ? counted ?? t : t), made];
                _tasksVersion++;
                Raise();
            }
            return null;
        }
        catch (Exception x)
        {
            return ErrorText.Message(x, false);
        }
    }

    /// <summary>Only tasks pinned to <paramref name="pageId"/> — the column shows
    /// what this page holds, not everything else that is due. Locked ones stay out:
    /// a locked task's text is a blob and it is gated on its own page anyway.</summary>
    public IReadOnlyList<TaskItem> PageTasks(string pageId)
    {
        var today = Today();
        // Dated tasks come first, then by DueDate ordinally, which matches calendar order for
        // yyyy-MM-dd strings, then by ascending priority.
        return _tasks
            .Where(t => t.PageId == pageId && !t.Locked)
            .OrderBy(t => t.DueDate is null ? 1 : 0)
            .ThenBy(t => t.DueDate, StringComparer.Ordinal)
            .ThenBy(t => t.Priority)
            .Select(t => ToItem(t, today))
            .ToList();
    }

    public IReadOnlyList<CalendarTask> CalendarTasks(bool everyone)
    {
        return (everyone ? Visible() : Mine())
            .Select(t => new CalendarTask(t.DueDate, ToItem(t, Today()), t.DueTime))
            .ToList();
    }

    /// <summary>
    /// Only the caller's own tasks that are not done.
    /// </summary>
    public IReadOnlyList<CalendarTask> CalendarTasks() =>
        Mine().Where(t => !t.Done)
            .Select(t => new CalendarTask(t.DueDate, ToItem(t, Today()), t.DueTime)).ToList();

    /// <summary>
    /// The local list changes only after the delete succeeds; on failure the task stays listed and
    /// nothing is reported.
    /// </summary>
    public async void DeleteTask(string id)
    {
        try
        {
            await _session.CallAsync(c => { c.DeleteTask(id); return 0; });
            _tasks = _tasks.Where(t => t.Id != id).ToArray();
            _tasksVersion++;
            Raise();
        }
        catch (Exception)
        {
        }
    }

    public NotePage? GetPage(string pageId)
    {
        var meta = _tree?.Pages.FirstOrDefault(p => p.Id == pageId);
        var current = pageId == _openId;

        // Boxes and settings only for the page that is open.
        var boxes = current && _info is not null
            ? BoxesOf(_info) : Array.Empty<CanvasBox>();
        // Settings are only known for the open page; others get None colour and rules.
        var settings = current ? _info?.Settings : null;

        // A page outside the folded tree is shown only if it is trashed or shared; otherwise there
        // is nothing to describe.
        if (meta is null)
        {
            // In the Trash, or shared with you — never open here, but its name, its
            // settings and whatever it held still render.
            if (IsTrashedPage(pageId))
            {
                var name = _trashed[pageId];
                return new NotePage(pageId, name.Length == 0 ? "Untitled" : name,
                    "In the Trash", "Trash", "#71717a", [], ParseColour(settings?.Color),
                    ParseRules(settings?.Rules), boxes,
                    _tasks.Count(x => !x.Done && x.PageId == pageId),
                    0, current ? _state : PageState.Missing, current ? _stateMessage : null,
                    false, null, false, Trashed: true);
            }

            var shared = _shared.FirstOrDefault(s => s.Id == pageId);
            if (shared is null)
            {
                return null;
            }

            return new NotePage(pageId, shared.Title.Length == 0 ? "Untitled" : shared.Title,
                shared.SharedBy is null ? "Shared with you" : "Shared by " + shared.SharedBy,
                shared.WorkspaceName, "#6366f1", [], ParseColour(settings?.Color),
                ParseRules(settings?.Rules), boxes, 0,
                OpenCommentCount(pageId),
                current ? _state : PageState.Missing, current ? _stateMessage : null,
                false, shared.Icon, shared.CanEdit, false);
        }

        // The section path, outermost first, from the folded tree.
        var sec = _tree!.Sections.FirstOrDefault(s => s.Id == meta.SectionId);
        // Each parent is inserted at the front, so a section B inside A gives [A, B].
        var path = new List<string>();
        for (var s = sec; s is not null; s = s.ParentId is { } p
                 ? _tree.Sections.FirstOrDefault(x => x.Id == p) : null)
        {
            path.Insert(0, s.Name);
        }
        // Without a section the notebook name is empty and the default colour is used.
        var nb = sec is null ? null : _tree.Notebooks.FirstOrDefault(n => n.Id == sec.NotebookId);

        return new NotePage(
            pageId,
            meta.Title.Length == 0 ? "Untitled" : meta.Title,
            "Edited " + Ago(meta.UpdatedAt),
            nb?.Name ?? "",
            nb?.Color ?? "#6366f1",
            path,
            ParseColour(settings?.Color),
            ParseRules(settings?.Rules),
            boxes,
            _tasks.Count(x => !x.Done && x.PageId == pageId),
            OpenCommentCount(pageId),
            current ? _state : PageState.Missing,
            current ? _stateMessage : null,
            meta.Locked,
            meta.Icon is { Length: > 0 } ? meta.Icon : null,
            // A viewer's workspace wins over whatever the page says.
            WorkspaceRole != "viewer",
            false);
    }

    /// <summary>Unknown or missing names are None.</summary>
    private static PageColour ParseColour(string? c) =>
        Enum.TryParse<PageColour>(c, ignoreCase: true, out var got) ? got : PageColour.None;

    /// <summary>
    /// Same rule as ParseColour: null or unknown names give None.
    /// </summary>
    private static RuleLines ParseRules(string? r) =>
        Enum.TryParse<RuleLines>(r, ignoreCase: true, out var got) ? got : RuleLines.None;

    private IReadOnlyList<CanvasBox> BoxesOf(Jalrivio.Native.PageInfo info) =>
        PageBoxes.Of(info,
            new ContentMapper(
                id => TaskLine(id),
                id => PageTitle(id)));

    private TaskItem? TaskLine(string id)
    {
        var t = _tasks.FirstOrDefault(x => x.Id == id);
        // Locked or unknown tasks give null, so a box never shows a locked task's text.
        return t is null || t.Locked ? null : ToItem(t, Today());
    }

    /// <summary>Today's local date.</summary>
    private static DateOnly Today() => DateOnly.FromDateTime(DateTime.Now);

    /// <summary>
    /// Only an exact yyyy-MM-dd value parses; anything else is null.
    /// </summary>
    private static DateOnly? Due(Jalrivio.Native.Task t) =>
        t.DueDate is { } d && DateOnly.TryParseExact(d, "yyyy-MM-dd",
            CultureInfo.InvariantCulture, DateTimeStyles.None, out var got) ? got : null;
}
