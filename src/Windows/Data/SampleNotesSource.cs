/*
 * Implements INotesSource entirely in memory, as a partial class whose other parts hold the shared
 * lists. Admin calls for workspaces, teams and tags run the shared AdminRules checks first, then
 * change those lists and report through an already-completed task whose string is an error message
 * or null on success. Some changes also add an activity entry through Note, and listeners learn of
 * changes through Changed (fired by SelectWorkspace and SelectNotebook) or Raise. Read calls such
 * as LoadActivity, LoadInbox, TaskFacts and the share-link methods build their results from seeded
 * data plus whatever earlier calls changed. The Offline flag switches the start page, the shown
 * caret and the offline editor boxes to the test setup.
 */
using System.Linq;
using Jalrivio.Native;

namespace Jalrivio.Windows.Data;

public sealed partial class SampleNotesSource : INotesSource
{
    /// <summary>
    /// One counter shared by new workspace ids, new team ids and Note's activity ids, so none of
    /// these repeat within a session.
    /// </summary>
    private int _admins;
    private System.Collections.Generic.List<InboxItem>? _inbox;
    /// <summary>
    /// Numbers new share links; it only grows, so a page whose link was deleted gets a new number
    /// next time.
    /// </summary>
    private int _linkSeq;
    /// <summary>
    /// The chosen notebook id; it may name a notebook that no longer exists, which
    /// CurrentNotebookId allows for.
    /// </summary>
    private string? _nb;
    private readonly System.Collections.Generic.Dictionary<TaskViewKind, System.Collections.Generic.IReadOnlyList<TaskGroup>> _groups;
    private System.Collections.Generic.IReadOnlyList<InkStroke>? _demoInk;
    private int _inkSeq;
    private System.Func<string, string>? _boxText;
    private bool _feedOn;
    private int _feedMade;

    /// <summary>The delete code the reset demo sends when nothing was scripted
    /// (DialogsPage).</summary>
    internal const string SampleResetCode = "123456";

    private bool _resetAsked;
    /// <summary>
    /// Counts log lines written while forced offline, apart from those starting with "sync" (see
    /// Log).
    /// </summary>
    private int _queued;
    /// <summary>
    /// The demo user's key; SampleUser and SampleAssignedBy map the demo people onto it.
    /// </summary>
    private const string Me = "u1";
    private bool _seeded;
    private string? _lockPassword;
    private bool _unlocked;
    private int _ids;
    private long _tasksVersion;
    private int _inviteSerial;

    /// <summary>
    /// Wraps an optional error in a finished task: null means the change went through, text is the
    /// message the dialog shows.
    /// </summary>
    private static System.Threading.Tasks.Task<string?> Fin(string? error = null) =>
        System.Threading.Tasks.Task.FromResult<string?>(error);

    /// <summary>The fake server, for real: the tested rules decide, then the
    /// change lands on the shared lists and the feed, so the dialogs and lists
    /// move the same way they do in production.</summary>
    public System.Threading.Tasks.Task<string?> CreateWorkspace(string name)
    {
        // CheckName returns the cleaned name or an error; the raw name is never stored.
        var (clean, err) = AdminRules.CheckName(name, AdminRules.WorkspaceNameMax, "workspace");
        if (err is not null) return Fin(err);
        // With a fresh counter the new workspace is "ws-n1"; Note then moves the counter to 2, so
        // its activity entry gets id 1002.
        var id = "ws-n" + (++_admins);
        // The list is replaced, not changed in place, so earlier readers keep the list they
        // already hold.
        Workspaces = Workspaces.Append(new WorkspaceInfo(id, clean, "owner")).ToList();
        Note("created", "workspace", id, $"created the workspace “{clean}”");
        // Selecting the new workspace refreshes the header name and initial and fires Changed.
        SelectWorkspace(id);
        return Fin();
    }

    public System.Threading.Tasks.Task<string?> RenameWorkspace(string name)
    {
        var (clean, err) = AdminRules.CheckName(name, AdminRules.WorkspaceNameMax, "workspace");
        if (err is not null) return Fin(err);
        // First requires the current workspace to be in the list; the old name is read before the
        // list is rebuilt so the activity text can show both names.
        var from = Workspaces.First(w => w.Id == _wsId).Name;
        Workspaces = Workspaces.Select(w => w.Id == _wsId ? w with { Name = clean } : w).ToList();
        Note("renamed", "workspace", _wsId!, $"renamed the workspace “{from}” to “{clean}”");
        // Reselecting the same id is how the header picks up the new name.
        SelectWorkspace(_wsId!);
        return Fin();
    }

    public System.Threading.Tasks.Task<string?> DeleteWorkspace()
    {
        // Refuses when only one workspace is left, so there is always one to fall back to.
        if (Workspaces.Count < 2) return Fin("This is your only workspace. Make another one first.");
        var gone = _wsId!;
        Workspaces = Workspaces.Where(w => w.Id != gone).ToList();
        // After the removal the first remaining workspace becomes current.
        SelectWorkspace(Workspaces[0].Id);
        return Fin();
    }

    private TeamInfo MakeTeam(string id, string name, string color, string? parent)
    {
        // Looks up the parent's name for the label; an unknown parent id leaves it null, and the
        // label is then built from the name alone.
        var pn = parent is null ? null : TeamList.FirstOrDefault(t => t.Id == parent)?.Name;
        return new TeamInfo(id, name, TaskLogic.TeamLabel(name, pn), color, parent, 0);
    }

    public System.Threading.Tasks.Task<PageToolResult<System.Collections.Generic.IReadOnlyList<TeamDetail>>>
        LoadTeams() =>
        System.Threading.Tasks.Task.FromResult(new PageToolResult<System.Collections.Generic.IReadOnlyList<TeamDetail>>(
            TeamList.Select(t => new TeamDetail(t.Id, t.Name, t.Color, t.ParentId,
                _teamMembers.GetValueOrDefault(t.Id) ?? new System.Collections.Generic.List<string>()
            )).ToList(), null));

    public System.Threading.Tasks.Task<string?> CreateTeam(string name, string? parentId)
    {
        // Team names go through the same check as workspace names, with their own length limit.
        var (clean, err) = AdminRules.CheckName(name, AdminRules.TeamNameMax, "team");
        if (err is not null) return Fin(err);
        // Teams nest at most two levels: a parent that itself has a parent is refused.
        if (parentId is not null && TeamList.FirstOrDefault(t => t.Id == parentId)?.ParentId is not null)
            return Fin("A subteam can't have subteams.");
        var id = "team-n" + (++_admins);
        // Colours are handed out in turn: with three teams already, the new one takes the colour
        // at index 3 modulo the palette size.
        TeamList.Add(MakeTeam(id, clean,
            AdminRules.Colors[TeamList.Count % AdminRules.Colors.Count], parentId));
        Note("created", "team", id, $"created the team “{clean}”");
        Raise();
        return Fin();
    }

    public System.Threading.Tasks.Task<string?> RenameTeam(string teamId, string name)
    {
        var (clean, err) = AdminRules.CheckName(name, AdminRules.TeamNameMax, "team");
        if (err is not null) return Fin(err);
        // The team is found by index so it can be replaced in place; teams are rebuilt through
        // MakeTeam rather than edited.
        var i = TeamList.FindIndex(t => t.Id == teamId);
        if (i < 0) return Fin("That team is gone.");
        // Rebuilding through MakeTeam recomputes the label from the new name and the kept parent.
        TeamList[i] = MakeTeam(teamId, clean, TeamList[i].Color, TeamList[i].ParentId);
        // A subteam's label carries its parent's name, kept in step here.
        for (var k = 0; k < TeamList.Count; k++)
            if (TeamList[k].ParentId == teamId)
                TeamList[k] = MakeTeam(TeamList[k].Id, TeamList[k].Name, TeamList[k].Color, teamId);
        Raise();
        return Fin();
    }

    public System.Threading.Tasks.Task<string?> RecolorTeam(string teamId, string color)
    {
        // Only the colour changes; name and parent are carried over and the label is rebuilt with
        // them.
        var i = TeamList.FindIndex(t => t.Id == teamId);
        if (i < 0) return Fin("That team is gone.");
        // Colours are stored in lower case, e.g. "#FF0000" becomes "#ff0000".
        TeamList[i] = MakeTeam(teamId, TeamList[i].Name, color.ToLowerInvariant(), TeamList[i].ParentId);
        Raise();
        return Fin();
    }

    public System.Threading.Tasks.Task<string?> DeleteTeam(string teamId)
    {
        // Removes the team together with its direct subteams, which is all there can be since
        // subteams cannot nest.
        TeamList.RemoveAll(t => t.Id == teamId || t.ParentId == teamId);
        _teamMembers.Remove(teamId);
        Raise();
        return Fin();
    }

    public System.Threading.Tasks.Task<string?> SetTeamMembers(string teamId, System.Collections.Generic.IReadOnlyList<string> userIds)
    {
        // A missing team is reported instead of creating a member entry for an id with no team.
        if (TeamList.All(t => t.Id != teamId)) return Fin("That team is gone.");
        // The ids are copied into a new list, so later changes to the caller's list do not reach
        // the stored members.
        _teamMembers[teamId] = userIds.ToList();
        Raise();
        return Fin();
    }

    public System.Threading.Tasks.Task<PageToolResult<System.Collections.Generic.IReadOnlyList<TagInfo>>>
        LoadTags() => System.Threading.Tasks.Task.FromResult(
            new PageToolResult<System.Collections.Generic.IReadOnlyList<TagInfo>>(Tags(), null));

    public System.Threading.Tasks.Task<string?> CreateTag(string name, string color)
    {
        // A leading "#" is dropped before checking, so "#Urgent" and "Urgent" name the same tag.
        var (clean, err) = AdminRules.CheckName(name.TrimStart('#'), AdminRules.TagNameMax, "tag");
        if (err is not null) return Fin(err);
        // Duplicate names are refused regardless of case: "urgent" clashes with an existing
        // "Urgent".
        if (_tagList.Any(t => string.Equals(t.Name, clean, System.StringComparison.OrdinalIgnoreCase)))
            return Fin("There is already a tag with that name.");
        // NewId gives the id; the colour is kept in lower case like team colours.
        _tagList.Add(new TagInfo(NewId("tag"), clean, color.ToLowerInvariant()));
        Raise();
        return Fin();
    }

    public System.Threading.Tasks.Task<string?> RenameTag(string tagId, string name)
    {
        var (clean, err) = AdminRules.CheckName(name.TrimStart('#'), AdminRules.TagNameMax, "tag");
        if (err is not null) return Fin(err);
        // The tag is looked up after the name check, so a bad name is reported even for a tag that
        // is gone.
        var i = _tagList.FindIndex(t => t.Id == tagId);
        if (i < 0) return Fin("That tag is gone.");
        // The tag itself is left out of the clash check, so changing only the case of its own name
        // is allowed.
        if (_tagList.Any(t => t.Id != tagId
            && string.Equals(t.Name, clean, System.StringComparison.OrdinalIgnoreCase)))
            return Fin("There is already a tag with that name.");
        _tagList[i] = _tagList[i] with { Name = clean };
        Raise();
        return Fin();
    }

    public System.Threading.Tasks.Task<string?> RecolorTag(string tagId, string color)
    {
        // Only the colour is replaced; the record's name and id stay as they were.
        var i = _tagList.FindIndex(t => t.Id == tagId);
        if (i < 0) return Fin("That tag is gone.");
        _tagList[i] = _tagList[i] with { Color = color.ToLowerInvariant() };
        Raise();
        return Fin();
    }

    public System.Threading.Tasks.Task<string?> DeleteTag(string tagId)
    {
        // Every box that was using the tag loses it, just as on the server.
        _tagList.RemoveAll(t => t.Id == tagId);
        // Walks a copied key list because entries are reassigned inside the loop.
        foreach (var blockId in _x.Keys.ToList())
        {
            // Boxes with no tag list are skipped; the others get a new array without the tag, the
            // rest kept in order.
            var tags = _x[blockId].Tags;
            if (tags is not null && tags.Contains(tagId))
                _x[blockId] = _x[blockId] with { Tags = tags.Where(i => i != tagId).ToArray() };
        }
        Raise();
        return Fin();
    }

    /// <summary>
    /// Entries go to the front so the newest is first; ids start above 1000 and take the next value
    /// of the shared counter.
    /// </summary>
    private void Note(string verb, string type, string id, string summary) =>
        _activity.Insert(0, new ActivityItem(1000 + ++_admins, "Demo User", "#6366f1",
            verb, type, id, summary, System.DateTimeOffset.UtcNow.ToString("o")));

    public System.Threading.Tasks.Task<PageToolResult<System.Collections.Generic.IReadOnlyList<ActivityItem>>>
        LoadActivity(long? before)
    {
        // The three fixed entries are timed against the current moment, so they always read as
        // minutes, hours and a day ago.
        var now = System.DateTimeOffset.UtcNow;
        var earlier = new[]
        {
            new ActivityItem(12, "Demo User", "#6366f1", "edited", "page", "canvas",
                "edited the page “Welcome”", now.AddMinutes(-4).ToString("o")),
            new ActivityItem(11, "Sample Viewer", "#0ea5e9", "completed", "task", "t-welcome",
                "completed the task “Read the welcome page”", now.AddHours(-3).ToString("o")),
            new ActivityItem(10, "Demo User", "#6366f1", "created", "page", "canvas",
                "created the page “Meeting notes”", now.AddDays(-1).ToString("o")),
        };
        // Session entries (ids over 1000, newest first) come before the fixed ones (12, 11, 10); a
        // cursor of 12 keeps only ids 11 and 10, then the page is cut to AuditRules.PageSize.
        var feed = _activity.Concat(earlier)
            .Where(a => before is null || a.Id < before.Value)
            .Take((int)AuditRules.PageSize)
            .ToList();
        return System.Threading.Tasks.Task.FromResult(
            new PageToolResult<System.Collections.Generic.IReadOnlyList<ActivityItem>>(feed, null));
    }

    /// <summary>The viewer's caret, shown only on the offline test page.</summary>
    public System.Collections.Generic.IReadOnlyList<RemoteCaret> RemoteCarets(string pageId) =>
        Offline && pageId == "uitest" ? ViewerCaret : System.Array.Empty<RemoteCaret>();

    /// <summary>What the page reported, shown in status lines (DialogsPage).</summary>
    public string? LocalCaretSent { get; private set; }

    /// <summary>
    /// Stores the box and selection as text, e.g. box "b1" with anchor 3 and head 7 gives "b1:3-7";
    /// the page id is not kept.
    /// </summary>
    public void SetLocalCaret(string pageId, string boxId, int anchor, int head) =>
        LocalCaretSent = $"{boxId}:{anchor}-{head}";

    /// <summary>
    /// Clearing drops the stored text whatever page is passed.
    /// </summary>
    public void ClearLocalCaret(string pageId) => LocalCaretSent = null;

    /// <summary>A demo task's notes. Only the welcome task has notes, so a mock
    /// never implies every task carries them.</summary>
    public System.Threading.Tasks.Task<string?> LoadTaskNotes(string taskId) =>
        System.Threading.Tasks.Task.FromResult<string?>(taskId == "t-welcome"
            ? string.Join(System.Environment.NewLine, "- Start at the top of the page",
                "  - Then read down", "", "- [x] Open the page", "- [ ] Check this task off")
            : "");

    // A seeded task's due date. A test's override wins when it set one;
    // otherwise the demo's dates, counted from today.
    private System.DateOnly? SeedDue(string id)
    {
        // Uses the local date, so "today" follows the machine's clock and time zone.
        var today = System.DateOnly.FromDateTime(System.DateTime.Now);
        // An override with no due date or an unreadable date makes the task undated; the seeded
        // dates below are not used then.
        if (_extra.TryGetValue(id, out var d))
        {
            if (d.Due is null) return null;
            return System.DateOnly.TryParse(d.Due, out var parsed) ? parsed : (System.DateOnly?)null;
        }
        // Each seeded id lands in one date group relative to today; ids not listed stay undated.
        return id switch
        {
            "t-launch" => today.AddDays(-1), // Overdue
            "t-welcome" or "t-notes" or "t-other" or "t-slow" => today, // Today
            "t-up1" => today.AddDays(1), // Tomorrow
            "t-up2" => today.AddDays(2), // Upcoming
            "t-plan" => today.AddDays(9), // later, beyond next week
            _ => null, // undated
        };
    }

    /// <summary>
    /// Gives the demo tasks an assigner: unassigned tasks have none, tasks for the demo user come
    /// from "u2", and everyone else's come from the demo user.
    /// </summary>
    private static string? SampleAssignedBy(string? assignee) => assignee switch
    {
        null => null,
        Me => "u2",
        _ => Me,
    };

    /// <summary>Demo initials resolved to the picker's keys, so a demo name
    /// shows as a name, not "a member", and anyone else as an unknown member.</summary>
    private static string? SampleUser(string? initials) => initials switch
    {
        "DU" => Me,
        "SR" => "u2",
        null => null,
        _ => "u3",
    };

    /// <summary>The open tasks the filter groups by — assigned or source-linked tasks only
    /// (never personal ones), each once even when both groups list it. Sample
    /// rendering of the shared fact rule (TaskLogic.NormalizeFact).</summary>
    public System.Collections.Generic.IReadOnlyList<TaskFact> TaskFacts()
    {
        // DistinctBy keeps the first copy of a task listed twice; each fact gets due date, time,
        // team, tags (empty when none), source page and description from the per-task data.
        return AllTasks()
            .DistinctBy(t => t.Id)
            .Select(t => new TaskFact(t, t.Priority,
                SeedDue(t.Id) is { } due ? TaskLogic.Day(due) : null, X(t.Id).Time,
                SampleUser(t.Assignee), X(t.Id).TeamId, X(t.Id).Tags ?? [],
                t.PageTitle is { } source ? PageIdOf(source) : null, null, null,
                _desc.GetValueOrDefault(t.Id), SampleAssignedBy(SampleUser(t.Assignee))))
            .ToList();
    }

    /// <summary>A demo title's page id — the rendered title's id is the page
    /// id in this source (the screenshot tour opens "the page titled X"),
    /// found by title here so a source link's workspace check runs on real
    /// data in dialog tests too.</summary>
    private string PageIdOf(string title) =>
        _pages.Values.FirstOrDefault(p => p.Title == title)?.Id ?? title;

    /// <summary>The pages' teams when the lists were fetched — none here. The
    /// scope tests state their teams straight through TaskLogic's signatures.</summary>
    public void LoadTaskTeams() { }

    /// <summary>
    /// Both settings are parsed against their enums ignoring case, e.g. "Blue" or "blue" for
    /// colour; anything else, or an unknown kind, returns an error with nothing changed.
    /// </summary>
    public System.Threading.Tasks.Task<string?> SetPageSetting(string pageId, string kind, string value)
    {
        // A trashed page is refused before the open-page check, so it gets the Trash message
        // rather than "not open".
        if (_trashedPages.ContainsKey(pageId))
            return System.Threading.Tasks.Task.FromResult<string?>(
                "This page is in the Trash. It is read-only until you restore it.");
        if (!_pages.TryGetValue(pageId, out var p))
            return System.Threading.Tasks.Task.FromResult<string?>("That page is not open.");
        if (kind == "colour" && System.Enum.TryParse<PageColour>(value, ignoreCase: true, out var colour))
            _pages[pageId] = p with { Colour = colour };
        else if (kind == "rules" && System.Enum.TryParse<RuleLines>(value, ignoreCase: true, out var rules))
            _pages[pageId] = p with { Rules = rules };
        else
            return System.Threading.Tasks.Task.FromResult<string?>("Not a setting of the page.");
        // Listeners are raised only after a setting was actually stored.
        Raise();
        return System.Threading.Tasks.Task.FromResult<string?>(null);
    }

    /// <summary>
    /// The inbox is seeded on first use and kept for the session, so read marks last until a reset
    /// of the field.
    /// </summary>
    private System.Collections.Generic.List<InboxItem> Inbox => _inbox ??= SeedInbox();
    /// <summary>
    /// Turns an age in minutes into an ISO timestamp, e.g. 1560 is 26 hours ago and 48 * 60 is two
    /// days ago.
    /// </summary>
    private static string Iso(double minutesAgo) =>
        System.DateTimeOffset.UtcNow.AddMinutes(-minutesAgo).ToString("o");
    private static System.Collections.Generic.List<InboxItem> SeedInbox() => new()
    {
        new("n1", "mention", "Sam Rivera", "#14b8a6", "Sam Rivera mentioned you in “Weekly sync”",
            "@Demo can you take the launch checklist?", Iso(6), false, null, "canvas", null),
        new("n2", "assigned", "Priya Nair", "#ec4899", "Priya Nair assigned you “Review the launch checklist”",
            "", Iso(42), false, null, null, "t-launch"),
        new("n3", "comment", "Sam Rivera", "#14b8a6", "Sam Rivera commented on “Canvas”",
            "Looks good, moving the table up.", Iso(180), false, null, "canvas", null),
        new("n4", "shared", "Priya Nair", "#ec4899", "Priya Nair shared “Q4 roadmap” with you",
            "", Iso(1560), true, null, null, null),
        new("n5", "reminder", null, null, "Reminder: Send the meeting notes to the team",
            "Due today", Iso(48 * 60), true, null, null, "t-notes"),
    };
    /// <summary>
    /// `before` is not used: the whole inbox is one page, and the empty cursor says there is no
    /// more.
    /// </summary>
    public System.Threading.Tasks.Task<PageToolResult<InboxPage>> LoadInbox(string? before) =>
        System.Threading.Tasks.Task.FromResult(new PageToolResult<InboxPage>(
            new InboxPage(Inbox.ToList(), Inbox.Count(i => !i.IsRead), ""), null));
    /// <summary>
    /// Counts unread entries each time from the current inbox.
    /// </summary>
    public System.Threading.Tasks.Task<int?> UnreadCount() =>
        System.Threading.Tasks.Task.FromResult<int?>(Inbox.Count(i => !i.IsRead));
    /// <summary>
    /// An unknown id is ignored; the entry is replaced because records are immutable.
    /// </summary>
    public System.Threading.Tasks.Task MarkNotificationRead(string id)
    {
        var i = Inbox.FindIndex(x => x.Id == id);
        if (i >= 0) Inbox[i] = Inbox[i] with { IsRead = true };
        return System.Threading.Tasks.Task.CompletedTask;
    }
    public System.Threading.Tasks.Task MarkAllNotificationsRead()
    {
        // Replaces the whole list with read copies of every entry.
        _inbox = Inbox.Select(i => i with { IsRead = true }).ToList();
        return System.Threading.Tasks.Task.CompletedTask;
    }

    /// <summary>
    /// Returns null when the page has no link yet, which the dialog treats as not shared.
    /// </summary>
    public System.Threading.Tasks.Task<PageToolResult<string?>> LoadShareLink(string pageId) =>
        System.Threading.Tasks.Task.FromResult(new PageToolResult<string?>(
            _links.GetValueOrDefault(pageId), null));

    public System.Threading.Tasks.Task<PageToolResult<string?>> CreateShareLink(string pageId)
    {
        // An existing link is reused; a new one takes the next counter value padded to four
        // digits, e.g. 1 becomes "0001", followed by a fixed suffix.
        if (!_links.TryGetValue(pageId, out var url))
            _links[pageId] = url = "https://example.com/s/sample" + (++_linkSeq).ToString("D4")
                + "0123456789abcdefghij";
        return System.Threading.Tasks.Task.FromResult(new PageToolResult<string?>(url, null));
    }

    /// <summary>
    /// Reports success even when the page had no link.
    /// </summary>
    public System.Threading.Tasks.Task<PageToolResult<bool>> DeleteShareLink(string pageId)
    {
        _links.Remove(pageId);
        return System.Threading.Tasks.Task.FromResult(new PageToolResult<bool>(true, null));
    }

    /// <summary>
    /// Always the same fixed preview, whatever the account holds.
    /// </summary>
    public System.Threading.Tasks.Task<AccountResult<DeletionPreviewInfo>> LoadDeletionPreview() =>
        System.Threading.Tasks.Task.FromResult(new AccountResult<DeletionPreviewInfo>(new(
            new[] { "Demo workspace" },
            new[] { ("Staff", "Sam Rivera") },
            System.Array.Empty<string>(),
            new[] { "Priya’s notes" },
            1), null, false, null));

    public System.Threading.Tasks.Task<AccountResult<bool>> DeleteAccount(string password) =>
        // The dialog's wrong-password path needs a failing sample server:
        // "wrong" stands in for it (AccountDialogs).
        System.Threading.Tasks.Task.FromResult(password == "wrong"
            ? new AccountResult<bool>(false, "That password is not right.", false, "wrong_password")
            : new AccountResult<bool>(true, null, false, null));

    public event System.EventHandler? Changed;

    public string? CurrentWorkspaceId => _wsId;

    /// <summary>
    /// An unknown id changes nothing and raises no event.
    /// </summary>
    public void SelectWorkspace(string id)
    {
        if (Workspaces.Any(w => w.Id == id))
        {
            _wsId = id;
            var ws = Workspaces.First(x => x.Id == id);
            // The header initial is the first character of the name in upper case, e.g. "demo"
            // gives "D".
            Workspace = Workspace with { Name = ws.Name, Initial = ws.Name[..1].ToUpperInvariant() };
            Changed?.Invoke(this, System.EventArgs.Empty);
        }
    }
    /// <summary>
    /// Falls back to the first notebook when none was chosen or the chosen one is gone, and to null
    /// when there are no notebooks.
    /// </summary>
    public string? CurrentNotebookId => Notebooks.Any(n => n.Id == _nb) ? _nb : Notebooks.FirstOrDefault()?.Id;

    /// <summary>
    /// The id is stored unchecked; CurrentNotebookId handles one that does not match.
    /// </summary>
    public void SelectNotebook(string id)
    {
        _nb = id;
        Changed?.Invoke(this, System.EventArgs.Empty);
    }

    /// <summary>
    /// Nothing loads in the background here, so the source never reports loading or a load error.
    /// </summary>
    public bool Loading => false;

    public string? LoadError => null;

    /// <summary>
    /// Pages are already in memory, so opening one needs no work.
    /// </summary>
    public void OpenPage(string pageId)
    {
    }

    // A demo notebook tour for the Home screen list (RecentList).
    public System.Collections.Generic.IReadOnlyList<(
        PageSummary Page, string NotebookName, string SectionName)> RecentPages(int count) =>
        Notebooks.SelectMany(n => n.Sections.SelectMany(s => s.Pages.Select(p => (p, n.Name, s.Name))))
            .Take(count)
            .ToList();

    /// <summary>
    /// Set by the class's other parts; RecentPages and CurrentNotebookId read it.
    /// </summary>
    public System.Collections.Generic.IReadOnlyList<Notebook> Notebooks { get; private set; }

    /// <summary>
    /// Offline runs always start on the test page; otherwise JALRIVIO_SAMPLE_PAGE may pick a start
    /// page, but only when it is non-empty and names a known page, else "canvas".
    /// </summary>
    public string? InitialPageId => Offline
        ? "uitest"
        : (System.Environment.GetEnvironmentVariable("JALRIVIO_SAMPLE_PAGE") is { Length: > 0 } p
            && _pages.ContainsKey(p) ? p : "canvas");

    public bool Offline { get; }

    /// <summary>The same switch as the native mock: on only for the offline
    /// demo, which is what the Windows suite drives.</summary>
    public bool OffersOfflineBoxes => Offline;

    /// <summary>An offline device box: "box:b" opens with fixed text, a box with
    /// saved seed text opens with it, and any other box starts empty.</summary>
    public EditorSession OpenOfflineBox(string pageId, string field, TaskCallbacks tasks)
    {
        // Outside the offline demo no device boxes are offered, so the caller gets null.
        if (!Offline) return null;
        // Every box starts from a fresh session; the text below is then typed in.
        var session = EditorSession.Open(new byte[2], "default", tasks);
        // The seed key is the field after "box:", so "box:guide" looks up "guide"; empty seed text
        // leaves the box empty.
        if (field == "box:b") session.InsertText("Second box");
        else if (field.StartsWith("box:") && _seedText.TryGetValue(field[4..], out var seed) && seed.Length > 0)
            session.InsertText(seed); // a present box (the guide) opens in its saved state: exactly one copy
        return session;
    }

    private void Log(string line)
    {
        // While forced offline, every line except sync lines counts as a queued change.
        if (_forcedOffline && !line.StartsWith("sync", System.StringComparison.Ordinal)) _queued++;
        try
        {
            // The log file is written only when JALRIVIO_OFFLINE_LOG names a path.
            var path = System.Environment.GetEnvironmentVariable("JALRIVIO_OFFLINE_LOG");
            if (path is { Length: > 0 })
                System.IO.File.AppendAllText(path, line + System.Environment.NewLine);
        }
        catch
        {
        }
    }
}
