/*
 * Turns the native task list into what the task views show and wraps core calls for files, account
 * settings and the section tree. ToItem and DueText turn each task into a display item with a due
 * label relative to today. Visible and Mine pick the tasks in scope, and the count, stats and
 * group methods build on them. Account and media calls go through the session and turn exceptions
 * into result objects with user-facing text. Tree edits either go through Queue or through Change,
 * which stores the workspace's refreshed tree, rebuilds and raises a change.
 */
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Data;

/// <summary>
/// The notes panel over the native core. The section tree and its mutations stay here.
/// </summary>
internal sealed partial class CoreNotesSource : INotesSource, IDisposable
{
    #region Task view arithmetic

    /// <summary>One task as the task views show it. A linked page in the trash reads as such,
    /// with its last title.</summary>
    private TaskItem ToItem(Jalrivio.Native.Task t, DateOnly today)
    {
        // The due label and tone are worked out against the caller's today, so one view pass uses
        // a single date for every item.
        var (dueText, dueTone) = DueText(Due(t), today);
        var pageName = t.PageId == null ? null : AnyPage(t.PageId)?.Title;
        // A linked page not found by AnyPage may be in the trash, where only its last title is
        // kept: an empty title shows as "Untitled (in Trash)", and "Plan" shows as "Plan (in
        // Trash)".
        if (pageName is null && t.PageId is { } pid && IsTrashedPage(pid))
        {
            pageName = (_trashed[pid].Length == 0 ? "Untitled" : _trashed[pid]) + " (in Trash)";
        }

        // The team comes from the task's details; current teams are searched first, then the full
        // team map, and an unknown id leaves the team null.
        var teamId = _details.GetValueOrDefault(t.Id)?.TeamId;
        var team = teamId == null
            ? null
            : _teams.FirstOrDefault(x => x.Id == teamId) ?? _teamsAll.GetValueOrDefault(teamId);

        string? assignee;
        // The current user shows with the workspace's own initials; another assignee who is not in
        // _members shows no initials at all.
        if (t.AssigneeId == null) assignee = null;
        else if (t.AssigneeId == _user!.Id) assignee = Workspace.UserInitials;
        else
        {
            var m = _members.FirstOrDefault(member => member.Id == t.AssigneeId);
            assignee = m == null ? null : Initials(m.Name, m.Email);
        }

        // Priorities of 4 or more read as 0, null tag ids are dropped, and missing checklist
        // counts read as zero; the workspace name appears only when ShowWorkspaceLabel allows it
        // for the workspace count and scope.
        return new TaskItem(
            t.Id,
            t.Title,
            t.Done,
            t.Priority < 4 ? t.Priority : 0,
            dueText,
            dueTone,
            false,
            string.IsNullOrEmpty(pageName) ? null : pageName,
            team?.Name,
            assignee,
            t.TagIds.Select(x => x).Where(n => n != null).Select(n => n!).ToList(),
            (int)(t.ChecklistDone ?? 0),
            (int)(t.ChecklistTotal ?? 0),
            UnifiedRules.ShowWorkspaceLabel(_workspaces.Length, _taskWs)
                ? _workspaces.FirstOrDefault(w => w.Id == t.WorkspaceId)?.Name
                : null);
    }

    private static (string? Text, DueTone Tone) DueText(DateOnly? due, DateOnly today)
    {
        if (due is not { } d) return (null, DueTone.None);
        // The difference is in whole days, and the switch arms are tried in order. With today the
        // 10th, a due date of the 9th gives "Yesterday", the 7th gives its date as Overdue, the
        // 11th "Tomorrow", the 14th (diff 4) a weekday name as Soon, and the 17th (diff 7) a date
        // as Later.
        var diff = d.DayNumber - today.DayNumber;
        return diff switch
        {
            < 0 => (diff == -1 ? "Yesterday" : d.ToString("d MMM", System.Globalization.CultureInfo.CurrentCulture), DueTone.Overdue),
            0 => ("Today", DueTone.Today),
            1 => ("Tomorrow", DueTone.Soon),
            < 7 => (d.ToString("ddd", System.Globalization.CultureInfo.CurrentCulture), DueTone.Soon),
            _ => (d.ToString("d MMM", System.Globalization.CultureInfo.CurrentCulture), DueTone.Later),
        };
    }

    /// <summary>Unlocked top-level tasks in the workspaces in scope; subtasks stay inside their parent.</summary>
    private IEnumerable<Jalrivio.Native.Task> Visible() =>
        _tasks.Where(t => !t.Locked && t.ParentId == null
            && (_taskWs.Count == 0 || _taskWs.Contains(t.WorkspaceId)));

    /// <summary>
    /// Needs a signed-in user, since _user is dereferenced without a check.
    /// </summary>
    private IEnumerable<Jalrivio.Native.Task> Mine() => Visible().Where(t => t.AssigneeId == _user!.Id);

    #endregion

    /// <summary>
    /// Uploads need an open workspace and a page that LivePageOf still finds.
    /// </summary>
    public bool CanUpload(string pageId) => _wsId != null && LivePageOf(pageId) != null;

    public async Task<MediaResult<UploadedMedia>> UploadFile(string pageId, string name, byte[] data)
    {
        // _wsId is copied once so the upload lambda uses the workspace read at the start, even if
        // it changes while awaiting.
        var ws = _wsId;
        if (ws == null) return MediaResult<UploadedMedia>.Fail("Open a workspace first.");
        try
        {
            var file = await _session.CallAsync<Jalrivio.Native.UploadedFile>(c => c.UploadFile(ws, pageId, name, data));
            return new MediaResult<UploadedMedia>(new UploadedMedia(file.Url, file.Name, file.Mime, (long)file.Size), null);
        }
        catch (OperationCanceledException)
        {
            // A cancelled call is shown as a sign-out, the way this file's media calls report
            // cancellation.
            return MediaResult<UploadedMedia>.Fail("You were signed out. Sign in again.");
        }
        catch (Exception e)
        {
            return MediaResult<UploadedMedia>.Fail(ErrorText.Media(e, name));
        }
    }

    public async Task<string?> FileUrl(string stored)
    {
        try
        {
            // Any failure, cancellation included, comes back as null, so callers cannot tell the
            // causes apart.
            return await _session.CallAsync<string>(c => c.FileUrl(stored));
        }
        catch
        {
            return null;
        }
    }

    public async Task<MediaResult<MediaBytes>> DownloadFile(string stored)
    {
        try
        {
            var file = await _session.CallAsync<Jalrivio.Native.FileContents>(c => c.DownloadFile(stored));
            return new MediaResult<MediaBytes>(new MediaBytes(file.Bytes, file.Mime), null);
        }
        catch (OperationCanceledException)
        {
            return MediaResult<MediaBytes>.Fail("You were signed out. Sign in again.");
        }
        catch (Exception e)
        {
            // The error text names only the file-name part of the stored path.
            return MediaResult<MediaBytes>.Fail(ErrorText.Media(e, Path.GetFileName(stored)));
        }
    }

    public TaskCounts GetTaskCounts()
    {
        // Due counts tasks due today and overdue ones; the flag says whether any of them is
        // overdue. The last count covers days 1 to 7 ahead: with today the 10th, tasks due on the
        // 11th and the 17th count, one due on the 18th does not.
        var today = Today();
        var open = Mine().Where(t => !t.Done).ToList();
        var due = open.Where(t => Due(t) is { } d && d <= today).ToList();
        var week = today.AddDays(7);
        return new TaskCounts(
            due.Count,
            due.Any(t => Due(t) < today),
            open.Count,
            open.Count(t => Due(t) is { } d && d > today && d <= week));
    }

    public TodayStats GetTodayStats()
    {
        var today = Today();
        var mine = Mine().ToList();
        // The set holds each distinct day on which one of the user's tasks was completed; tasks
        // without a completion day are skipped.
        var days = mine.Where(t => t.Done)
            .Select(t => CompletedDay(t))
            .Where(d => d.HasValue)
            .Select(d => d!.Value)
            .ToHashSet();
        var doneToday = mine.Count(t => t.Done && CompletedDay(t) == today);
        // Tasks still left are open ones due today or earlier, so overdue work counts against the
        // day's progress.
        var left = mine.Count(t => !t.Done && Due(t) is { } d && d <= today);

        var streak = 0;
        // The streak may start yesterday so an unbroken run is kept before today's first
        // completion. Completions on the 9th and 8th but not the 10th or 7th give a streak of 2.
        for (var day = days.Contains(today) ? today : today.AddDays(-1); days.Contains(day); day = day.AddDays(-1))
        {
            streak++;
        }

        // Index 0 is six days ago and index 6 is today.
        var week = Enumerable.Range(0, 7).Select(i => days.Contains(today.AddDays(i - 6))).ToList();
        return new TodayStats(doneToday, left, streak, week,
            doneToday + left == 0 ? 0d : (double)doneToday / (doneToday + left));
    }

    /// <summary>
    /// Team and any other view kind fall through to the team text.
    /// </summary>
    public string TasksSubtitle(TaskViewKind view) => view switch
    {
        TaskViewKind.Today => "Due today and overdue, assigned to you.",
        TaskViewKind.MyTasks => "Everything assigned to you.",
        TaskViewKind.Upcoming => "The next seven days.",
        TaskViewKind.All => _workspaces.Length > 1
            ? "Every task across your workspaces. Filter by status, sort and group."
            : "Every task in this workspace.",
        _ => "Tasks assigned to your teams.",
    };

    public IReadOnlyList<TaskGroup> GetTaskGroups(TaskViewKind view)
    {
        static string Day(DateOnly d) => d.ToString("ddd d MMM", System.Globalization.CultureInfo.CurrentCulture);

        var today = Today();
        var groups = new List<TaskGroup>();

        // Empty groups are left out, and each group's count equals its item count.
        void Add(string title, bool overdue, IEnumerable<Jalrivio.Native.Task> tasks)
        {
            var items = tasks.Select(t => ToItem(t, today)).ToList();
            if (items.Count > 0) groups.Add(new TaskGroup(title, items.Count, overdue, items));
        }

        switch (view)
        {
            case TaskViewKind.Today:
            {
                var open = Mine().Where(t => !t.Done).ToList();
                // Comparisons with a missing due date are false, so undated tasks fall in neither
                // group here.
                Add("Overdue", true, open.Where(t => Due(t) < today));
                Add("Today · " + Day(today), false, open.Where(t => Due(t) == today));
                break;
            }
            case TaskViewKind.Upcoming:
            {
                var week = today.AddDays(7);
                var upcoming = Mine().Where(t => !t.Done && Due(t) is { } d && d > today && d <= week).ToList();
                // One group per due day within the next seven days, in date order; today's tasks
                // do not appear.
                foreach (var g in upcoming.GroupBy(t => Due(t)!.Value).OrderBy(g => g.Key))
                {
                    Add(g.Key.ToString("dddd d MMM", System.Globalization.CultureInfo.CurrentCulture), false, g);
                }
                break;
            }
            // The team view yields no groups.
            case TaskViewKind.Team:
                break;
            default:
            {
                // My Tasks and All, plus any other kind, split open tasks into four buckets, each
                // undated task landing only in "No date". Done tasks are listed only in All.
                var source = view == TaskViewKind.MyTasks ? Mine() : Visible();
                var open = source.Where(t => !t.Done).ToList();
                Add("Overdue", true, open.Where(t => Due(t) < today));
                Add("Today · " + Day(today), false, open.Where(t => Due(t) == today));
                Add("Later", false, open.Where(t => Due(t) > today));
                Add("No date", false, open.Where(t => !Due(t).HasValue));
                if (view == TaskViewKind.All)
                {
                    // Shows at most the 20 latest done tasks, ordered by an ordinal comparison of
                    // the CompletedAt text, newest first.
                    Add("Done", false, source.Where(t => t.Done)
                        .OrderByDescending(t => t.CompletedAt, StringComparer.Ordinal)
                        .Take(20));
                }
                break;
            }
        }

        return groups;
    }

    public bool CanEditTree => _tree is not null && !_disposed;

    public long TasksVersion => _tasksVersion;

    /// <summary>
    /// Each core call ends as one result: its value on success, "Cancelled." on cancellation, Off()
    /// on a network error, a message with the server's code on a server error, and a message
    /// without a code otherwise. The specific catches must stay ahead of the general one.
    /// </summary>
    private async Task<AccountResult<T>> Account<T>(Func<Jalrivio.Native.Core, T> call)
    {
        try
        {
            return new AccountResult<T>(await _session.CallAsync<T>(call), null, false, null);
        }
        catch (OperationCanceledException)
        {
            return new AccountResult<T>(default, "Cancelled.", false, null);
        }
        catch (Jalrivio.Native.CoreException.Network)
        {
            return AccountResult<T>.Off();
        }
        catch (Jalrivio.Native.CoreException.Server e)
        {
            return new AccountResult<T>(default, ErrorText.Message(e, false), false, e.code);
        }
        catch (Exception e)
        {
            return new AccountResult<T>(default, ErrorText.Message(e, false), false, null);
        }
    }

    private static AccountProfile Map(Jalrivio.Native.User u) => new(u.Name, u.Email, u.Color);

    private static NotificationPrefs Map(Jalrivio.Native.NotificationSettings n) =>
        new(n.TimeZone, n.EmailEnabled, n.DefaultReminderTime, n.DigestEnabled, n.DigestTime);

    public async Task<AccountResult<AccountProfile>> LoadProfile() =>
        Shown(await Account(c => Map(c.Profile())));

    public async Task<AccountResult<AccountProfile>> UpdateProfile(string name, string color) =>
        Shown(await Account(c => Map(c.UpdateProfile(name, color))));

    private AccountResult<AccountProfile> Shown(AccountResult<AccountProfile> r)
    {
        // Only a successful result with a profile, while the source is not disposed, updates the
        // workspace's name, email and initials and raises a change.
        if (r is { Ok: true, Value: { } p } && !_disposed)
        {
            Workspace = Workspace with { UserInitials = Initials(p.Name, p.Email), UserName = p.Name, UserEmail = p.Email };
            Raise();
        }
        return r;
    }

    public async Task<AccountResult<bool>> ChangePassword(string current, string next)
    {
        var r = await Account(c => c.ChangePassword(current, next));
        // A value means the password changed; its refresh token is kept so the session stays
        // signed in under the new password.
        if (r.Value is { } signedIn)
        {
            _session.KeepToken(signedIn.RefreshToken);
            return new AccountResult<bool>(true, null, false, null);
        }
        // The server code "wrong_password" gets a clearer message; other failures keep their
        // error, offline flag and code.
        return r.Code == "wrong_password"
            ? new AccountResult<bool>(false, "That is not your current password.", false, r.Code)
            : new AccountResult<bool>(false, r.Error, r.Offline, r.Code);
    }

    public async Task<AccountResult<NotificationPrefs>> LoadNotifications() =>
        await Account(c => Map(c.NotificationSettings()));

    public async Task<AccountResult<NotificationPrefs>> UpdateNotifications(NotificationChange ch) =>
        await Account(c => Map(c.UpdateNotificationSettings(new Jalrivio.Native.NotificationSettingsChange(
            ch.TimeZone, ch.EmailEnabled, ch.DefaultReminderTime, ch.DigestEnabled, ch.DigestTime))));

    public async Task<AccountResult<IReadOnlyList<ConnectedAppInfo>>> LoadConnectedApps() =>
        await Account<IReadOnlyList<ConnectedAppInfo>>(c => c.ConnectedApps()
            .Select(a => new ConnectedAppInfo(a.ClientId, a.Name, AccountRules.AccessLabel(a.Scopes), a.ConnectedAt, a.LastUsedAt))
            .ToList());

    public async Task<AccountResult<bool>> DisconnectApp(string clientId) =>
        await Account(c =>
        {
            // Returning true gives the result a value, since the disconnect call gives none back.
            c.DisconnectApp(clientId);
            return true;
        });

    private async Task<TreeResult> Change(Func<Jalrivio.Native.Core, (string?, string?)> call, string? inWorkspace = null)
    {
        // An explicit workspace overrides the open one.
        var ws = inWorkspace ?? _wsId;
        if (ws == null) return new TreeResult(null, "No workspace is open.", null);
        try
        {
            // The edit and the tree fetch run in one session call, so the stored tree is read
            // after the edit.
            var (result, tree) = await _session.CallAsync<((string?, string?), Jalrivio.Native.Tree)>(c => (call(c), c.Tree(ws)));
            _netDown = false;
            _trees[ws] = tree;
            // The tree is stored and rebuilt before Raise, so listeners see the new state.
            Rebuild();
            Raise();
            return new TreeResult(result.Item1, null, result.Item2);
        }
        catch (OperationCanceledException)
        {
            return new TreeResult(null, "Cancelled.", null);
        }
        catch (Exception e)
        {
            // NoteNetwork runs first so the failure can update the network state before the
            // message is returned.
            NoteNetwork(e);
            return new TreeResult(null, ErrorText.Message(e, false), null);
        }
    }

    public async Task<TreeResult> CreateNotebook(string name)
    {
        var ws = _wsId;
        var r = await Queue(c => c.QueueCreateNotebook(ws, name, "", "private"), null);
        // The new notebook becomes current only if it already appears in _notebooks after the
        // call.
        if (r.Ok && r.Id != null && _notebooks.Any(n => n.Id == r.Id))
        {
            _notebookId = r.Id;
            Raise();
        }
        return r;
    }

    public Task<TreeResult> CreateSection(string notebookId, string? parentId, string name) =>
        Queue(c => c.QueueCreateSection(notebookId, parentId, name, ""), null);

    public async Task<TreeResult> CreatePage(string sectionId, string title)
    {
        // Titled pages go through the queue; untitled ones try a template-based page through
        // Change first.
        if (title.Length > 0)
        {
            return await Queue(c => c.QueueCreatePage(sectionId, title), null);
        }

        Jalrivio.Native.CreatedPage? created = null;
        var r = await Change(c =>
        {
            created = c.CreatePageFromTemplate(sectionId, null, "default");
            return (created.Id, null);
        }, null);
        if (!r.Ok)
        {
            // If the template call fails, the page is queued instead with the empty title.
            return await Queue(c => c.QueueCreatePage(sectionId, title), null);
        }
        if (created?.PendingTemplate != null && r.Id != null)
        {
            // A page whose template is still pending is marked "claim" under its id.
            _pendingTemplate[r.Id] = "claim";
        }
        return r;
    }

    public Task<TreeResult> Rename(ContentsKind kind, string id, string name) =>
        Queue(c =>
        {
            switch (kind)
            {
                case ContentsKind.Notebook:
                    c.QueueRenameNotebook(id, name);
                    break;
                case ContentsKind.Section:
                    c.QueueRenameSection(id, name);
                    break;
                default:
                    c.QueueRenamePage(id, name);
                    break;
            }
            return null;
        }, null);

    public Task<TreeResult> Duplicate(ContentsKind kind, string id) =>
        Change(c => (kind == ContentsKind.Section ? c.CopySection(id, null, null) : c.CopyPage(id, null, null), null), null);

    public Task<TreeResult> Move(ContentsKind kind, string id, string? notebookId, string? sectionId) =>
        Queue(c =>
        {
            // A page move needs a target section, and a null section queues nothing; only pages
            // and sections queue a move.
            if (kind == ContentsKind.Page)
            {
                if (sectionId != null) c.QueueMovePage(id, sectionId, null);
            }
            else if (kind == ContentsKind.Section)
            {
                c.QueueMoveSection(id, notebookId, sectionId, null);
            }
            return null;
        }, null);

    public Task<TreeResult> Delete(ContentsKind kind, string id)
    {
        // An open page is closed before its deletion is queued.
        if (kind == ContentsKind.Page && _openId == id)
        {
            OpenPage(null);
        }
        return Queue(c =>
        {
            switch (kind)
            {
                case ContentsKind.Notebook:
                    c.QueueDeleteNotebook(id);
                    break;
                case ContentsKind.Section:
                    c.QueueDeleteSection(id);
                    break;
                default:
                    c.QueueDeletePage(id);
                    break;
            }
            return null;
        }, null);
    }

    /// <summary>
    /// Every kind other than notebook and section maps to Page.
    /// </summary>
    private static Jalrivio.Native.TrashKind KindOf(ContentsKind k) => k switch
    {
        ContentsKind.Notebook => Jalrivio.Native.TrashKind.Notebook,
        ContentsKind.Section => Jalrivio.Native.TrashKind.Section,
        _ => Jalrivio.Native.TrashKind.Page,
    };
}
