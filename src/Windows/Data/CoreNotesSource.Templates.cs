/*
 * Covers the notes backend's trash, workspace search, task details, box clipboard work on a live
 * page, page templates, task reminders, and account, locked-notes and saved-view settings. Most
 * methods read the workspace id once, before awaiting a call through _session.CallAsync, and use
 * that captured value afterwards, so a workspace switch during the await does not mix results.
 * Changes to the tree are handed to Change, account settings to Account, and locked-notes settings
 * to Lock. Templates take two steps: CreatePageFromTemplate records an entry in _pendingTemplate
 * under the new page id, and TryApplyPending consumes it once that page is open and its live page
 * exists. Failures mostly come back as a message, an empty list or null rather than as exceptions.
 */
using Jalrivio.Native;
using Jalrivio.Windows.Text;
using Task = System.Threading.Tasks.Task;

using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Jalrivio.Windows.Data;

/// <summary>
/// The Notes notes backend, over the native core.
///
/// All of this is internal because it is an implementation detail behind <see cref="INotesSource"/>. A
/// public class here would make the generated .winmd reference <see cref="Jalrivio.Native.Core"/>, and
/// xaml generation would have to compile that assembly as metadata it never opens.
/// </summary>
internal sealed partial class CoreNotesSource : INotesSource
{
    // MARK: Trash

    /// <summary>The Trash of the workspace that <see cref="AdminWs"/> picks.</summary>
    public async Task<TrashList> LoadTrash()
    {
        // AdminWs is read once, so the check below and the call refer to the same workspace even
        // if the property changes during the await.
        var mine = AdminWs;
        if (mine is null)
        {
            return new TrashList([], "No workspace is open.");
        }
        try
        {
            var entries = await _session.CallAsync(c => c.Trash(mine));
            // AdminWs can differ from the open workspace _wsId. Trashed page names are cached in
            // _trashed by id only when the two match, and notebooks and sections are not cached.
            if (mine == _wsId)
            {
                foreach (var e in entries)
                {
                    if (e.Kind == TrashKind.Page)
                    {
                        _trashed[e.Id] = e.Name;
                    }
                }
            }
            // Any kind other than Notebook or Section maps to Page. An empty name shows as
            // "Untitled", a null deleter becomes an empty string, and DaysLeft is cast to int.
            return new TrashList(entries.Select(e => new TrashItem(
                e.Kind switch
                {
                    TrashKind.Notebook => ContentsKind.Notebook,
                    TrashKind.Section => ContentsKind.Section,
                    _ => ContentsKind.Page,
                },
                e.Id,
                e.Name.Length == 0 ? "Untitled" : e.Name,
                e.Path,
                e.DeletedByName ?? "",
                (int)e.DaysLeft,
                e.Icon)).ToList(),
                null);
        }
        catch (Exception e)
        {
            // Any failure gives an empty list carrying the error text instead of throwing.
            return new TrashList([], ErrorText.Message(e));
        }
    }

    /// <summary>Back where it came from, or to the place the message names.</summary>
    public Task<TreeResult> Restore(TrashItem item)
    {
        // The same captured workspace goes both into the core call and to Change as its second
        // argument.
        var mine = AdminWs;
        return Change(c =>
        {
            var restoredInto = c.RestoreFromTrash(mine!, KindOf(item.Kind), item.Id);
            // The first tuple item is null because no new id results. The message names the place
            // only when the core returns one, for example "Restored to" followed by that name.
            return (null, restoredInto is null ? "Restored" : "Restored to " + restoredInto);
        }, mine);
    }

    /// <summary>
    /// Removes one item permanently, with its kind translated through KindOf.
    /// </summary>
    public Task<TreeResult> DeleteForever(TrashItem item)
    {
        var mine = AdminWs;
        return Change(c =>
        {
            c.DeleteForever(mine!, KindOf(item.Kind), item.Id);
            return (null, null);
        }, mine);
    }

    /// <summary>
    /// Empties the whole trash of the workspace that AdminWs picks.
    /// </summary>
    public Task<TreeResult> EmptyTrash()
    {
        var mine = AdminWs;
        return Change(c =>
        {
            c.EmptyTrash(mine!);
            return (null, null);
        }, mine);
    }

    /// <summary>One call across the workspace. A failed query shows nothing rather than "No results", which
    /// would be a lie about what it looked at.</summary>
    public async Task<SearchOutcome?> SearchAsync(string query)
    {
        // Search uses the open workspace _wsId, not AdminWs. No workspace or a blank query returns
        // null, the same "show nothing" that a failure gives.
        var mine = _wsId;
        if (mine is null || string.IsNullOrWhiteSpace(query))
        {
            return null;
        }

        SearchResults found;
        try
        {
            found = await _session.CallAsync(c => c.Search(mine, query.Trim(), null));
            // Today is taken once, so every task hit's due label is measured against the same day.
            var today = Today();
            return new SearchOutcome(
                found.Pages.Select(h => new SearchPageHit(
                    h.PageId,
                    h.Title.Length == 0 ? "Untitled" : h.Title,
                    h.Path,
                    h.Snippet.Select(s => (s.Text, s.Matched)).ToList(),
                    null)).ToList(),
                found.Tasks.Select(h =>
                {
                    // Only an exact yyyy-MM-dd value in the invariant culture parses. Anything
                    // else, such as a single-digit month, is treated as no due date.
                    var due = h.Task.DueDate is { } d && DateOnly.TryParseExact(d, "yyyy-MM-dd",
                        System.Globalization.CultureInfo.InvariantCulture,
                        System.Globalization.DateTimeStyles.None, out var parsed) ? parsed : (DateOnly?)null;
                    var (label, tone) = DueText(due, today);
                    return new SearchTaskHit(
                        h.Task.Id,
                        h.Task.Title.Length == 0 ? "Untitled task" : h.Task.Title,
                        label,
                        tone,
                        h.Task.Done,
                        null);
                }).ToList());
        }
        catch (Exception)
        {
            // Any failure, including a failure while mapping the hits, returns null.
            return null;
        }
    }

    // MARK: Tasks in the page footer

    /// <summary>Whose name to show for a task: you, a member of the workspace, or nobody we know.</summary>
    private string? NameOf(string? userId)
    {
        // Returns null for a null id and for an id that is neither the current user nor a listed
        // member. Callers substitute their own fallback, such as "a former member". A member with
        // an empty name is shown by email.
        if (userId is null) return null;
        if (userId == _user.Id)
        {
            return string.IsNullOrEmpty(_user.Name) ? "You" : _user.Name;
        }
        var member = _members.FirstOrDefault(m => m.Id == userId);
        return member is null ? null : member.Name.Length == 0 ? member.Email : member.Name;
    }

    /// <summary>
    /// Builds the detail from in-memory _tasks, _details and Workspaces only, with no core call. It
    /// returns null for an unknown task or a locked one.
    /// </summary>
    public TaskDetailItem? GetTaskDetail(string id)
    {
        var task = _tasks.FirstOrDefault(t => t.Id == id);
        if (task is null || task.Locked) return null;

        var (due, tone) = DueText(Due(task), Today());
        var pageTitle = task.PageId is { } pageId ? AnyPage(pageId)?.Title : null;
        _details.TryGetValue(id, out var detail);

        // Only direct children are listed, and locked subtasks are left out.
        var subtasks = _tasks
            .Where(s => s.ParentId == id && !s.Locked)
            .Select(s => new SubtaskInfo(s.Id, s.Title, s.Done, s.Priority))
            .ToList();

        var parentTitle = task.ParentId is null
            ? null
            : _tasks.FirstOrDefault(t => t.Id == task.ParentId)?.Title;

        // The last argument is false only for the role "viewer". A workspace that is not found
        // gives a null role, which counts as editable.
        var role = Workspaces.FirstOrDefault(w => w.Id == task.WorkspaceId)?.Role;

        // With no cached detail, the creator falls back to the current user. "Assigned by" is
        // filled only when the assigner differs from the assignee.
        return new TaskDetailItem(
            task.Id,
            task.Title,
            task.Description,
            task.Done,
            task.Priority,
            task.DueDate,
            due,
            tone,
            task.AssigneeId,
            NameOf(task.AssigneeId),
            task.PageId,
            task.PageId is null ? null : string.IsNullOrEmpty(pageTitle) ? "Untitled" : pageTitle,
            "Created by " + (NameOf(detail?.CreatedBy ?? _user.Id) ?? "a former member") + " · "
                + Ago(task.CreatedAt),
            task.DueTime,
            detail?.TeamId,
            task.TagIds,
            detail?.Recurrence,
            detail?.Recurrence is { } r ? TaskLogic.Describe(r, task.DueDate) : null,
            task.ParentId,
            task.ParentId is null ? null : string.IsNullOrEmpty(parentTitle) ? "a task" : parentTitle,
            subtasks,
            detail?.AssignedBy is { } by && by != task.AssigneeId
                ? NameOf(by) ?? "a former member"
                : null,
            role != "viewer");
    }

    /// <summary>A quiet reassurance after an action that succeeded in a way worth saying plainly.</summary>
    public event Action<string>? Notice;
    public bool SchedulesReminders => true;

    /// <summary>
    /// _disposed is set first because LoadSavedViews checks it before starting a fetch.
    /// </summary>
    public void Dispose()
    {
        _disposed = true;
        StopSync();
        CloseLive();
    }

    /// <summary>
    /// Fails at once when the page has no live page yet. After a successful call, _info is
    /// refreshed from the live page and Raise is called so listeners see the change. A BoxException
    /// with an empty message gets generic text.
    /// </summary>
    private PageToolResult<T> BoxCall<T>(string pageId, Func<LivePage, T> call)
    {
        var live = LivePageOf(pageId);
        if (live is null)
        {
            return PageToolResult<T>.Fail("Wait until the page has loaded.");
        }
        try
        {
            var value = call(live);
            _info = live.Info();
            Raise();
            return new PageToolResult<T>(value, null);
        }
        catch (BoxException e)
        {
            return PageToolResult<T>.Fail(e.Message.Length == 0 ? "That didn't work." : e.Message);
        }
        catch (Exception e)
        {
            return PageToolResult<T>.Fail(ErrorText.Message(e));
        }
    }

    public PageToolResult<string> BoxClip(string pageId, IReadOnlyList<string> boxIds) =>
        BoxCall(pageId, l => l.BoxesJson(boxIds.ToArray()));

    /// <summary>
    /// Each paste passes a new, empty dictionary.
    /// </summary>
    public PageToolResult<IReadOnlyList<string>> PasteBoxes(string pageId, string clipJson, double? x, double? y) =>
        BoxCall<IReadOnlyList<string>>(pageId, l => l.PasteBoxes(clipJson, x, y, new Dictionary<string, string>()));

    public PageToolResult<IReadOnlyList<string>> DuplicateBoxes(string pageId, IReadOnlyList<string> boxIds) =>
        BoxCall<IReadOnlyList<string>>(pageId, l => l.DuplicateBoxes(boxIds.ToArray()));

    /// <summary>
    /// Boxes are deleted one at a time. If one throws, the earlier deletions stay in place and the
    /// whole call reports failure.
    /// </summary>
    public PageToolResult<bool> DeleteBoxesWithContent(string pageId, IReadOnlyList<string> boxIds) =>
        BoxCall(pageId, l =>
        {
            foreach (var id in boxIds)
            {
                l.DeleteBoxWithContent(id);
            }
            return true;
        });

    /// <summary>
    /// Walks from the given section up through its parents, starting with the section itself. For
    /// example, C inside B inside A gives [C, B, A]. An id that is not in the tree is still
    /// included, and the walk then stops. The walk stops at 24 ids, which also bounds it if parent
    /// links loop.
    /// </summary>
    private IReadOnlyList<string> SectionChain(string sectionId)
    {
        var ids = new List<string>();
        var sections = _tree?.Sections ?? [];
        var cur = sectionId;
        while (cur is not null && ids.Count < 24)
        {
            ids.Add(cur);
            cur = sections.FirstOrDefault(s => s.Id == cur)?.ParentId;
        }
        return ids;
    }

    /// <summary>The built-ins first, in their own order, then the saved ones by name. A saved template
    /// that fails to decode drops out silently: the built-ins are still there to use.</summary>
    public async Task<PageToolResult<IReadOnlyList<TemplateItem>>> LoadTemplates(string sectionId)
    {
        // The built-ins are copied in first, so they remain in the list if the fetch fails.
        var items = new List<TemplateItem>(TemplateRules.Builtins);
        var mine = _wsId;
        if (mine is null)
        {
            return PageToolResult<IReadOnlyList<TemplateItem>>.Fail("No workspace is open.");
        }
        try
        {
            var all = await _session.CallAsync(c => c.Templates(mine));
            var chain = SectionChain(sectionId);
            foreach (var t in all)
            {
                // TemplateRules.Offered decides from the template's scoped flag, its sections with
                // their include-subsections flags, and the chain computed once above.
                if (TemplateRules.Offered(
                    t.Scoped,
                    t.Sections.Select(s => (s.SectionId, s.IncludeSubsections)),
                    chain))
                {
                    items.Add(ToItem(t));
                }
            }
            return new PageToolResult<IReadOnlyList<TemplateItem>>(items, null);
        }
        catch (OperationCanceledException)
        {
            // A cancelled call is reported as sign-out, and the built-ins are not returned.
            return PageToolResult<IReadOnlyList<TemplateItem>>.Fail("You were signed out. Sign in again.");
        }
        catch (Exception)
        {
            // Any other failure returns just the built-ins, with no error shown.
            return new PageToolResult<IReadOnlyList<TemplateItem>>(items, null);
        }
    }

    /// <summary>
    /// Built-ins are made here: the page is created with a title from this machine's clock, and filled
    /// in the next time it is opened.
    /// </summary>
    public async Task<TreeResult> CreatePageFromTemplate(
        string sectionId, Jalrivio.Windows.Text.TemplateItem template)
    {
        // The title comes from TemplateRules.TitleOf with local DateTime.Now. The template id is
        // kept in _pendingTemplate so the page can be filled when it is opened.
        if (template.Builtin)
        {
            var made = await Change(c =>
                (c.CreatePage(sectionId, TemplateRules.TitleOf(template.Id, DateTime.Now)), null));
            if (made.Ok && made.Id is { } newPage)
            {
                _pendingTemplate[newPage] = template.Id;
            }
            return made;
        }
        // created is assigned inside the lambda that Change runs, and it is read only after the
        // await.
        CreatedPage? created = null;
        var result = await Change(c =>
        {
            created = c.CreatePageFromTemplate(sectionId, null, template.Id);
            return (created.Id, null);
        });
        if (result.Ok)
        {
            // When the core reports a pending template, the page is marked with the "claim" marker
            // rather than with a template id.
            if (created?.PendingTemplate is not null && result.Id is { } newPage)
            {
                _pendingTemplate[newPage] = "claim";
            }
        }
        return result;
    }

    /// <summary>
    /// Does nothing unless the open page has a pending entry and a live page. If the live page is
    /// not ready yet, the entry stays for a later attempt.
    /// </summary>
    private void TryApplyPending()
    {
        if (_openId is not { } open || _pendingTemplate.Count == 0)
        {
            return;
        }
        if (!_pendingTemplate.TryGetValue(open, out var what))
        {
            return;
        }
        var live = LivePageOf(open);
        if (live is null)
        {
            return;
        }
        // The entry is removed before ApplyTemplateAsync starts, so the template is applied at
        // most once for this entry.
        _pendingTemplate.Remove(open);
        // The returned value is not awaited, so TryApplyPending returns before the template is
        // applied.
        ApplyTemplateAsync(open, what, live);
    }

    /// <summary>
    /// Matching ignores case, so "{DATE}" and "{Time}" are replaced too.
    /// </summary>
    private static string FillWords(string s, DateTime now) =>
        s.Replace("{date}", TemplateRules.LongDate(now), StringComparison.OrdinalIgnoreCase)
            .Replace("{time}", TemplateRules.ShortTime(now), StringComparison.OrdinalIgnoreCase);

    /// <summary>Your open tasks' reminders that still have a time to fire, at most eighty tasks.</summary>
    public async Task<IReadOnlyList<ReminderEntry>> UpcomingReminders()
    {
        var ws = _wsId;
        if (ws is null)
        {
            return [];
        }
        // This is a snapshot taken before the call: only tasks from Mine() that are not done, and
        // at most the first eighty of them.
        var mine = Mine().Where(t => !t.Done).Take(80).ToList();
        try
        {
            var found = await _session.CallAsync(c =>
            {
                var pairs = new List<(Jalrivio.Native.Task Task, TaskReminder Reminder)>();
                foreach (var task in mine)
                {
                    try
                    {
                        // Every task's reminders are read inside one session call. A network error
                        // is rethrown, which ends the whole call and, through the outer catch,
                        // gives an empty list.
                        foreach (var reminder in c.TaskReminders(task.Id))
                        {
                            if (reminder.NextFireAt is not null)
                            {
                                pairs.Add((task, reminder));
                            }
                        }
                    }
                    catch (CoreException.Network)
                    {
                        throw;
                    }
                    catch (Exception)
                    {
                        // A task whose reminders cannot be read is left out; the rest still show.
                    }
                }
                return pairs;
            });
            var entries = new List<ReminderEntry>();
            foreach (var (task, reminder) in found)
            {
                // A reminder whose next-fire time does not parse is skipped.
                if (ReminderRules.ParseInstant(reminder.NextFireAt) is { } at)
                {
                    entries.Add(new ReminderEntry(
                        reminder.Id,
                        task.Id,
                        task.Title,
                        at,
                        task.DueDate,
                        task.DueTime,
                        task.PageId,
                        ws,
                        IsLockedPage(task.PageId ?? "")));
                }
            }
            return entries;
        }
        catch (Exception)
        {
            // Any failure gives an empty list rather than a partial one.
            return [];
        }
    }

    /// <summary>
    /// Returns null on success, and otherwise a message to show.
    /// </summary>
    public async Task<string?> SnoozeReminder(string snoozeToken, string option)
    {
        try
        {
            await _session.CallAsync(c => c.SnoozeReminder(snoozeToken, option));
            return null;
        }
        catch (OperationCanceledException)
        {
            return "You were signed out. Sign in again.";
        }
        catch (Exception e)
        {
            return ErrorText.Message(e);
        }
    }

    // MARK: Account settings

    public async Task<AccountResult<IReadOnlyList<QuietWindow>>> LoadQuietHours() =>
        await Account<IReadOnlyList<QuietWindow>>(c => c.QuietHours().Select(q => new QuietWindow(q.WorkspaceId, q.Start, q.End)).ToList());

    /// <summary>
    /// Returns the window as the core stored it, which may not be the exact strings sent.
    /// </summary>
    public async Task<AccountResult<QuietWindow>> SetQuietHours(string workspaceId, string start, string end) =>
        await Account(c =>
        {
            var q = c.SetQuietHours(workspaceId, start, end);
            return new QuietWindow(q.WorkspaceId, q.Start, q.End);
        });

    public async Task<AccountResult<bool>> ClearQuietHours(string workspaceId) =>
        await Account(c => { c.ClearQuietHours(workspaceId); return true; });

    /// <summary>False when the link has never been turned on, which is normal rather than a failure.</summary>
    public async Task<AccountResult<bool>> LoadCalendarFeed() =>
        await Account(c => c.CalendarFeedEnabled());

    /// <summary>Replaces the link whether or not one already exists.</summary>
    public async Task<AccountResult<string>> ResetCalendarFeed() =>
        await Account(c => c.ResetCalendarFeed());

    public async Task<AccountResult<bool>> DisableCalendarFeed() =>
        await Account(c => { c.DisableCalendarFeed(); return true; });

    /// <summary>
    /// Returns the Sent value reported by the core.
    /// </summary>
    public async Task<AccountResult<uint>> SendTestNotification() =>
        await Account(c => c.SendTestNotification().Sent);

    // MARK: Locked notes settings

    public Task<string?> StartLockedReset(string accountPassword) =>
        Lock(c => { c.StartLockedNotesReset(accountPassword); return null; });

    /// <summary>
    /// The code goes through LockResetRules.Clean before it is sent. Both steps return null from
    /// their lambdas on success.
    /// </summary>
    public Task<string?> FinishLockedReset(string code, string newPassword) =>
        Lock(c => { c.FinishLockedNotesReset(LockResetRules.Clean(code), newPassword); return null; });

    public bool CanSaveViews => true;

    /// <summary>
    /// The cached views are returned only when they were loaded for the open workspace, and
    /// otherwise an empty list.
    /// </summary>
    public IReadOnlyList<SavedView> SavedViews => _viewsFor == _wsId ? _views! : [];

    private static SavedView Map(TaskViewInfo v) => new(v.Id, v.Name, v.QueryJson, v.Shared, v.OwnerId, v.Position);

    /// <summary>
    /// async void means callers cannot await this method, and errors are swallowed. Without force,
    /// it skips when views are already loaded for this workspace, or when this workspace was asked
    /// for less than 30 seconds ago. For example, a fetch that failed at 0 seconds is retried only
    /// from 30 seconds on.
    /// </summary>
    public async void LoadSavedViews(bool force = false)
    {
        if (_disposed || _wsId is not { } ws)
        {
            return;
        }
        if (!force && (_viewsFor == ws || (_viewsAsked == ws && DateTime.UtcNow - _viewsTried < TimeSpan.FromSeconds(30))))
        {
            return;
        }
        // The attempt is recorded before the await, so repeat calls within 30 seconds do not start
        // a second fetch.
        _viewsAsked = ws;
        _viewsTried = DateTime.UtcNow;
        try
        {
            var found = await _session.CallAsync(c => c.TaskViews(ws));
            // The result is dropped if the open workspace changed while the fetch was running.
            if (ws != _wsId)
            {
                return;
            }
            // Views are cached in Position order.
            _views = found.Select(Map).OrderBy(v => v.Position).ToList();
            _viewsFor = ws;
            Raise();
        }
        catch (Exception)
        {
        }
    }
}
