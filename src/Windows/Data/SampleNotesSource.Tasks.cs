/*
 * In-memory task, account, people, invite, print and colour operations for the sample workspace,
 * each editing private collections and answering with already-completed tasks. Edits to tasks
 * touch three views of the same data: the per-task extra record in _x, the side maps for
 * descriptions, assignees and due dates, and the displayed TaskItem rows replaced through
 * ReplaceTask or added through Inject. Each task edit ends by bumping _tasksVersion, writing a log
 * line and calling Raise, in that order, so listeners see the finished state. People and invite
 * calls return PageToolResult values built by the PDone and PFail helpers, with failures carried
 * as user-facing messages rather than exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Data;

/// <summary>
/// The built-in sample workspace. Everything in it lives in memory. It
/// implements <see cref="INotesSource"/> itself — the sample is a source, not
/// a special case. UpdateTask is a small local edit so the Tasks view can be
/// exercised without the network.
/// </summary>
public sealed partial class SampleNotesSource : INotesSource
{
    /// <summary>
    /// Applies a partial patch in which null fields mean no change and the Clear flags win over any
    /// value given for the same field.
    /// </summary>
    public void UpdateTask(string id, TaskPatch p)
    {
        // If this row is a subtask, edit it there too.
        foreach (var kv in _x.ToList())
        {
            var subs = kv.Value.Subs;
            if (subs != null && subs.Any(s => s.Id == id))
            {
                // Replaces the parent's record with a new subtask list in which only the matching
                // row takes the patched title and done state.
                _x[kv.Key] = kv.Value with
                {
                    Subs = subs.Select(s => s.Id == id
                        ? s with { Title = p.Title ?? s.Title, Done = p.Done ?? s.Done }
                        : s).ToList(),
                };
            }
        }
        if (p.Description != null) _desc[id] = p.Description;
        if (p.ClearAssignee) _assignedTo[id] = null;
        else if (p.AssigneeId != null) _assignedTo[id] = p.AssigneeId;
        // ClearDue takes precedence, so a patch carrying both a date and ClearDue stores a null
        // date.
        if (p.DueDate != null || p.ClearDue) _extra[id] = (p.ClearDue ? null : p.DueDate, null);
        var x = X(id);
        // ClearDue also drops the due time, since a time without a day has nothing to attach to.
        _x[id] = x with
        {
            TeamId = p.ClearTeam ? null : p.TeamId ?? x.TeamId,
            Tags = p.TagIds ?? x.Tags,
            Rule = p.ClearRecurrence ? null : p.Recurrence ?? x.Rule,
            Time = p.ClearDueTime || p.ClearDue ? null : p.DueTime ?? x.Time,
        };
        // Names are read back from the record just written, so team and tag labels reflect the
        // patched ids; tag ids with no matching tag are dropped.
        var teamId = _x[id].TeamId;
        var teamLabel = teamId is null ? null : TeamList.FirstOrDefault(tm => tm.Id == teamId)?.Name;
        var tagNames = (_x[id].Tags ?? [])
            .Select(i => _tagList.FirstOrDefault(g => g.Id == i)?.Name)
            .Where(n => n != null).Select(n => n!).ToList();
        ReplaceTask(id, t =>
        {
            string? dueLabel = t.DueLabel; var tone = t.Tone;
            // Only a date that DateOnly.TryParse accepts changes the label and tone; an
            // unparseable date leaves the row's existing label in place.
            if (p.ClearDue) { dueLabel = null; tone = DueTone.None; }
            else if (p.DueDate is { } ds && DateOnly.TryParse(ds, out var d))
            { dueLabel = d.ToString("d MMM"); tone = DueTone.Later; }
            return t with
            {
                Title = p.Title ?? t.Title,
                Done = p.Done ?? t.Done,
                Priority = p.Priority is { } pr ? pr >= 4 ? 0 : pr : t.Priority,
                DueLabel = dueLabel,
                Tone = tone,
                Assignee = p.ClearAssignee ? null
                    : p.AssigneeId is { } asg ? InitialsOf(asg) : t.Assignee,
                Team = (p.TeamId != null || p.ClearTeam) ? teamLabel : t.Team,
                Tags = p.TagIds == null ? t.Tags : tagNames,
                Recurring = (p.Recurrence != null || p.ClearRecurrence)
                    ? p.Recurrence != null : t.Recurring,
            };
        });
        _tasksVersion++;
        // The log word is "done" or "open" when the patch sets Done, and "edit" for every other
        // patch.
        Log($"task {id} {(p.Done is bool d ? (d ? "done" : "open") : "edit")}");
        Raise();
    }

    /// <summary>
    /// Today is taken from the local clock, so the day boundary follows the machine's time zone.
    /// </summary>
    private static DateOnly TodayDay => DateOnly.FromDateTime(DateTime.Now);

    /// <summary>
    /// Returns null on success and a message string when the input is rejected.
    /// </summary>
    public Task<string?> AddTask(NewTask t)
    {
        var title = t.Title.Trim();
        // A title of only whitespace trims to empty and is rejected before any id is allocated.
        if (title.Length == 0) return Task.FromResult<string?>("Give the task a title.");
        var newId = NewId("t");
        // Resolve the due day to a whole-day number once, so the label can say
        // whether it is later than today, today, or already overdue.
        DateOnly? day = t.DueDate is not null
                        && DateOnly.TryParseExact(t.DueDate, "yyyy-MM-dd",
                           System.Globalization.CultureInfo.InvariantCulture,
                           System.Globalization.DateTimeStyles.None, out var d) ? d : null;
        // rel is the day difference from today: -1 is overdue, 0 today, 1 tomorrow, and 10 gives a
        // dated label with Later tone because it is not under 7.
        var rel = day is { } day0 ? day0.DayNumber - TodayDay.DayNumber : 0;
        var (dueLabel, tone) = day is not null
            ? (rel < 0 ? (day.Value.ToString("d MMM"), DueTone.Overdue)
               : rel == 0 ? ("Today", DueTone.Today)
               : rel == 1 ? ("Tomorrow", DueTone.Soon)
               : (day.Value.ToString("d MMM"), rel < 7 ? DueTone.Soon : DueTone.Later))
            : ((string?)null, DueTone.None);
        var teamName = t.TeamId is { } addTeamId
            ? TeamList.FirstOrDefault(tm => tm.Id == addTeamId)?.Name : t.TeamText;
        var item = new TaskItem(
            newId, title, false,
            t.Priority is < 4 ? t.Priority : 0,
            dueLabel, tone,
            t.Recurrence != null,
            t.PageId is { } titlePageId ? PageTitleOf(titlePageId) : null,
            teamName,
            t.AssigneeId is { } a0 ? (a0.Length == 0 ? null
                : a0 == Me ? "DU" : "SR") : "DU",
            t.Tags, 0, 0, null);
        // Attaching the id to the page's task list makes the task show on that page as well as in
        // the views.
        if (t.PageId is { } pid) OnPage(pid).Add(newId);
        // Ids for the typed tag names; create any that don't exist yet.
        var tagIds = new List<string>();
        // Tag names match existing tags case-insensitively, so "Work" reuses a tag named "work"; a
        // repeated name yields the same id twice.
        foreach (var name in t.Tags)
        {
            var existing = _tagList.FirstOrDefault(g => string.Equals(g.Name, name,
                StringComparison.OrdinalIgnoreCase));
            if (existing is null)
            {
                // New tags are created with one fixed colour and added to the shared list so later
                // lookups find them.
                existing = new TagInfo(NewId("tag"), name, "#f59e0b");
                _tagList.Add(existing);
            }
            tagIds.Add(existing.Id);
        }
        // The extra record holds tag ids, while the TaskItem row above holds the typed names.
        _x[newId] = new Extra(t.TeamId, tagIds.ToArray(), t.DueTime,
            t.Recurrence, null, null);
        if (t.Description.Length > 0) _desc[newId] = t.Description;
        // The due date is stored re-formatted as yyyy-MM-dd, so later parsing sees one format.
        if (day is { } dDue) _extra[newId] = (dDue.ToString("yyyy-MM-dd"), null);
        // Where a new task should surface. No date, or a date after today,
        // goes on My Tasks; today and overdue ones also go on Today.
        var bucket = day is null ? "No date" : rel < 0 ? "Overdue" : rel == 0 ? "Today" : "Later";
        // The third argument is true only for overdue tasks, and the All view receives every new
        // task regardless of date.
        if (rel <= 0 && day is not null) Inject(TaskViewKind.Today, bucket, rel < 0, item);
        Inject(TaskViewKind.MyTasks, bucket, bucket == "Overdue", item);
        Inject(TaskViewKind.All, bucket, bucket == "Overdue", item);
        _tasksVersion++;
        Log("quickadd " + newId + " " + title);
        Raise();
        return Task.FromResult<string?>(null);
    }

    /// <summary>Open tasks only; used when nothing asked for finished ones.</summary>
    public IReadOnlyList<CalendarTask> CalendarTasks() =>
        CalendarTasks(false).Where(t => !t.Task.Done).ToList();

    /// <summary>
    /// Undated tasks carry a null day that callers must expect despite the non-nullable type.
    /// </summary>
    public IReadOnlyList<CalendarTask> CalendarTasks(bool everyone)
    {
        // DistinctBy keeps the first occurrence of each id. Undated tasks come with no date, for
        // the No-date tray, and finished ones appear only when everyone is true.
        return AllTasks().DistinctBy(t => t.Id)
            .Where(t => !t.Done || everyone)
            .Select(t => (Task: t, Day: SeedDue(t.Id)))
            .Select(x => new CalendarTask(x.Day is { } d ? TaskLogic.Day(d) : null!, x.Task, X(x.Task.Id).Time))
            .ToList();
    }

    public Task<AccountResult<AccountProfile>> LoadProfile() =>
        Task.FromResult(new AccountResult<AccountProfile>(
            new AccountProfile(Workspace.UserName, Workspace.UserEmail, _color),
            null, false, null));

    /// <summary>
    /// Null arguments leave the colour or name unchanged, and the updated profile is returned by
    /// reading it back through LoadProfile.
    /// </summary>
    public Task<AccountResult<AccountProfile>> UpdateProfile(string? name, string? color)
    {
        if (color != null) _color = color;
        if (name != null)
        {
            // Initials come from the first and last words, so "red fox" gives "RF"; a single word
            // gives its first two letters, so "sky" gives "SK".
            var parts = name.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            var initials = parts.Length >= 2
                ? (parts[0][..1] + parts[^1][..1]).ToUpperInvariant()
                : name[..Math.Min(2, name.Length)].ToUpperInvariant();
            Workspace = Workspace with { UserName = name, UserInitials = initials };
            // Raise fires only when the name changed, not for a colour-only update.
            Raise();
        }
        return LoadProfile();
    }

    /// <summary>
    /// Only the literal current password "wrong" is refused, with a reason code alongside the
    /// message; every other pair succeeds.
    /// </summary>
    public Task<AccountResult<bool>> ChangePassword(string current, string next) =>
        Task.FromResult(current == "wrong"
            ? new AccountResult<bool>(false, "That is not your current password.", false, "wrong_password")
            : new AccountResult<bool>(true, null, false, null));

    public Task<AccountResult<NotificationPrefs>> LoadNotifications() =>
        Task.FromResult(new AccountResult<NotificationPrefs>(_notes, null, false, null));

    public Task<AccountResult<NotificationPrefs>> UpdateNotifications(
        NotificationChange c)
    {
        // Each null field in the change keeps the current preference, so a change with only
        // DigestTime set alters just that one value.
        _notes = new NotificationPrefs(
            TimeZone: c.TimeZone ?? _notes.TimeZone,
            EmailEnabled: c.EmailEnabled ?? _notes.EmailEnabled,
            DefaultReminderTime: c.DefaultReminderTime ?? _notes.DefaultReminderTime,
            DigestEnabled: c.DigestEnabled ?? _notes.DigestEnabled,
            DigestTime: c.DigestTime ?? _notes.DigestTime);
        return LoadNotifications();
    }

    public Task<AccountResult<IReadOnlyList<ConnectedAppInfo>>> LoadConnectedApps() =>
        Task.FromResult(new AccountResult<IReadOnlyList<ConnectedAppInfo>>(
            _apps.ToList(), null, false, null));

    public Task<AccountResult<bool>> DisconnectApp(string clientId)
    {
        // Removing an app that is not connected still reports success.
        _apps.RemoveAll(a => a.ClientId == clientId);
        return Task.FromResult(new AccountResult<bool>(true, null, false, null));
    }

    /// <summary>A tool call that succeeded.</summary>
    private static PageToolResult<T> POk<T>(T v) => new(v, null);
    /// <summary>
    /// PDone wraps a value in a completed successful result and PFail wraps a message in a
    /// completed failure.
    /// </summary>
    private static Task<PageToolResult<T>> PDone<T>(T v) => Task.FromResult(POk(v));
    private static Task<PageToolResult<T>> PFail<T>(string e) =>
        Task.FromResult(PageToolResult<T>.Fail(e));

    public Task<PageToolResult<PeopleInfo>> LoadPeople() => PDone(new PeopleInfo(
        _people.ToList(), _pending.ToList()));

    public Task<PageToolResult<InviteOutcome>> InviteToWorkspace(string email, string role)
    {
        email = email.Trim();
        if (!PageToolRules.LooksLikeEmail(email))
            return PFail<InviteOutcome>("That doesn't look like an email address.");
        if (_people.Any(m => m.Email.Equals(email, StringComparison.OrdinalIgnoreCase)))
            return PFail<InviteOutcome>("That person is already a member.");

        // Any earlier pending invite for the address is dropped first, so inviting again replaces
        // it instead of adding a second entry.
        _pending.RemoveAll(i => i.Email.Equals(email, StringComparison.OrdinalIgnoreCase));
        _pending.Add(new PendingInviteInfo(email, role,
            DateTimeOffset.UtcNow.AddDays(14).ToString("o")));
        Log($"people invite {email} {role}");
        // The serial increments on every invite and resend, so each returned link differs from the
        // last.
        return PDone(new InviteOutcome("invited", false,
            $"https://app.example.com/invite/sample-link-{++_inviteSerial}"));
    }

    public Task<PageToolResult<InviteOutcome>> ResendWorkspaceInvite(string email)
    {
        if (!_pending.Any(i => i.Email.Equals(email, StringComparison.OrdinalIgnoreCase)))
            return PFail<InviteOutcome>("No pending invite for that address.");
        Log($"people resend {email}");
        return PDone(new InviteOutcome("invited", false,
            $"https://app.example.com/invite/sample-link-{++_inviteSerial}"));
    }

    public Task<PageToolResult<bool>> RevokeWorkspaceInvite(string email)
    {
        // Revoking an address with no pending invite still reports success.
        _pending.RemoveAll(i => i.Email.Equals(email, StringComparison.OrdinalIgnoreCase));
        Log($"people revoke {email}");
        return PDone(true);
    }

    public Task<PageToolResult<bool>> SetMemberRole(string userId, string role)
    {
        var i = _people.FindIndex(m => m.Id == userId);
        if (i < 0) return PFail<bool>("That person is no longer a member.");
        // Demoting the only owner is refused: with one owner, setting that person to "member"
        // fails, while with two owners it succeeds.
        if (_people[i].Role == "owner" && role != "owner"
            && _people.Count(m => m.Role == "owner") == 1)
            return PFail<bool>("A workspace needs at least one owner.");
        _people[i] = _people[i] with { Role = role };
        Log($"people role {_people[i].Name} {role}");
        return PDone(true);
    }

    public Task<PageToolResult<bool>> RemoveMember(string userId)
    {
        var m = _people.FirstOrDefault(x => x.Id == userId);
        if (m is null) return PFail<bool>("That person is no longer a member.");
        // The same last-owner rule applies to removal; members of other roles can always be
        // removed.
        if (m.Role == "owner" && _people.Count(x => x.Role == "owner") == 1)
            return PFail<bool>("A workspace needs at least one owner.");
        _people.Remove(m);
        Log($"people remove {m.Name}");
        return PDone(true);
    }

    /// <summary>
    /// Leaving always fails with the owner message.
    /// </summary>
    public Task<PageToolResult<bool>> LeaveWorkspace() => PFail<bool>(
        "A workspace needs at least one owner. Make someone else an owner first.");

    /// <summary>
    /// Three fixed tokens are recognised; "sample-page" also carries a page title, and
    /// "sample-expired" differs from "sample-invite" in one flag.
    /// </summary>
    public Task<PageToolResult<InviteLinkInfo>> LookUpInvite(string token) => token switch
    {
        "sample-invite" => PDone(new InviteLinkInfo("ws-sam", "Sam's workspace",
            "Sam Rivera", "demo@example.com", "member", false, null, false)),
        "sample-page" => PDone(new InviteLinkInfo("ws-sam", "Sam's workspace",
            "Sam Rivera", "demo@example.com", "member", false, "Q4 launch plan", true)),
        "sample-expired" => PDone(new InviteLinkInfo("ws-sam", "Sam's workspace",
            "Sam Rivera", "demo@example.com", "member", true, null, false)),
        _ => PFail<InviteLinkInfo>("This invite is no longer valid."),
    };

    public Task<PageToolResult<JoinedInfo>> AcceptInvite(string token)
    {
        // The expired token gets its own message before the general unknown-token check.
        if (token == "sample-expired")
            return PFail<JoinedInfo>("This invite has expired. Ask for a new one.");
        if (token != "sample-invite" && token != "sample-page")
            return PFail<JoinedInfo>("This invite is no longer valid.");
        Log($"people accept {token}");
        // Only the page token returns a page id, so accepting it can open the shared page.
        return PDone(new JoinedInfo("ws-sam", token == "sample-page" ? "shared-q4" : null));
    }

    /// <summary>
    /// The page id is ignored, so every page reports the same viewers.
    /// </summary>
    public IReadOnlyList<PagePerson> PagePeople(string pageId) => SampleViewer;

    public Task<PrintPageDoc?> BuildPrintDoc(string pageId)
    {
        var page = Overlay(_pages.GetValueOrDefault(pageId));
        // Missing and locked pages yield null rather than a print document.
        if (page is null || page.State == PageState.Locked)
            return Task.FromResult<PrintPageDoc?>(null);
        return Task.FromResult<PrintPageDoc?>(PrintBlocksOf(page));
    }

    internal static PrintPageDoc PrintBlocksOf(NotePage page)
    {
        var boxes = new List<PBox>();
        var index = 0;
        // Boxes whose blocks are all empty are skipped, but index still counts them, so the third
        // box falls back to "box2" even if an earlier one was skipped.
        foreach (var box in page.Boxes)
        {
            var blocks = box.Blocks.Select(Block).ToList();
            if (!CoreNotesSource.Empty(blocks))
                boxes.Add(new PBox(box.Id ?? "box" + index, box.X, box.Y, box.Width, box.Wide,
                    PrintFlow.EstimateHeight(blocks), blocks));
            index++;
        }
        // The breadcrumb is the notebook name followed by the section path, joined with " › ",
        // with empty parts left out.
        var crumb = string.Join(" › ", new[] { page.NotebookName }.Concat(page.SectionPath)
            .Where(s => !string.IsNullOrEmpty(s)));
        // A page still titled "Untitled" prints with an empty title.
        return new PrintPageDoc(page.Id, page.Title == "Untitled" ? "" : page.Title, page.Emoji,
            PrintFormat.Sub(crumb, null, null), boxes, false, null);
    }

    private static IReadOnlyList<PSpan> Spans(BoxBlock b)
    {
        var spans = b.Spans;
        // Blocks with no styled spans become one plain span holding the block's raw text.
        if (spans == null || spans.Count <= 0)
            return [new PSpan(b.Text, false, false, false, false, false, null, null, null)];
        return spans.Select(x => new PSpan(x.Text, x.Bold, x.Italic, x.Underline, x.Strike,
            x.Code, x.Href, x.ColorHex, x.HighlightHex)).ToList();
    }

    private static PBlock Block(BoxBlock b) => b.Kind switch
    {
        BlockKind.Heading1 => new PText(PKind.H1, Spans(b)),
        BlockKind.Heading2 => new PText(PKind.H2, Spans(b)),
        BlockKind.Heading3 => new PText(PKind.H3, Spans(b)),
        BlockKind.ListItem => new PText(PKind.Paragraph, Spans(b))
            { Marker = b.Marker ?? "•", Indent = b.Indent },
        BlockKind.CheckItem => new PText(PKind.Paragraph, Spans(b))
            { Check = b.Checked, Indent = b.Indent },
        BlockKind.Quote => new PQuote([new PText(PKind.Paragraph, Spans(b))]),
        BlockKind.Code => new PCode(b.Text),
        BlockKind.Rule => new PRule(),
        BlockKind.Task => b.Task is { } task
            ? new PTask(task.Title, task.Done,
                PrintFormat.TaskMeta(task.DueLabel, task.Assignee, task.Priority), false)
            : new PTask("", false, "", true),
        _ => new PText(PKind.Paragraph, Spans(b)) { Indent = b.Indent },
    };

    public bool IsOffline => _forcedOffline;

    public Task<TreeResult> SetColor(ContentsKind kind, string id, string hex)
    {
        // Only notebooks and sections take a colour; for other kinds the call still logs, raises
        // and reports success.
        if (kind == ContentsKind.Notebook)
            Notebooks = Notebooks.Select(n => n.Id == id ? n with { ColorHex = hex } : n).ToList();
        else if (kind == ContentsKind.Section)
            MapTree(s => s.Id == id ? s with { ColorHex = hex } : s);
        Log($"color {kind.ToString().ToLowerInvariant()} {id} {hex}");
        Raise();
        return Done(null, null);
    }
}
