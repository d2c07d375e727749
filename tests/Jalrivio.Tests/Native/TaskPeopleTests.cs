/*
 * End-to-end tests of tasks, quick add, reminders, views, tags, teams, members and sharing. Some
 * go through NvCore's parsers and the rest through Core accounts. Helpers build an owning account,
 * a notebook with one page, and a second account that joins by invite; the inbox test in this
 * document reuses them. Multi-account tests create one store and pass it to every Core, so each
 * sees what the others do. Failures are checked by the status on CoreException.Server: 400 for bad
 * input, 403 for missing rights, 404 for unknown or hidden items and 409 for duplicates.
 */
using Jalrivio.Native;
using Xunit;

namespace Jalrivio.Tests.Native;

/// <summary>Tasks, quick add, people and sharing through the app's own Core and NvCore.</summary>
public class TaskPeopleTests
{
    static readonly string Today = DateTime.UtcNow.ToString("yyyy-MM-dd");
    /// <summary>
    /// Day(n) is the UTC date n days from now, in the yyyy-MM-dd form the task calls take.
    /// </summary>
    static string Day(int days) => DateTime.UtcNow.AddDays(days).ToString("yyyy-MM-dd");

    /// <summary>A signed-up account and the workspace it owns.</summary>
    internal static (Core Core, string Ws, string Id) Owner(string store, string name = "Ada")
    {
        var core = Core.WithStore("http://localhost:1", store);
        var id = core.Register(name, $"{name.ToLowerInvariant()}@example.com", "pw").User.Id;
        // A new account owns exactly one workspace, which Single asserts.
        return (core, core.Workspaces().Single().Id, id);
    }

    /// <summary>A notebook with one section and page, as the tree's Queue calls make them.</summary>
    internal static (string Nb, string Page) Notebook(Core core, string ws, string visibility)
    {
        var nb = core.QueueCreateNotebook(ws, "Plans", "", visibility);
        return (nb, core.QueueCreatePage(core.QueueCreateSection(nb, null, "Q3", ""), "Plan"));
    }

    /// <summary>Invites a second account into the owner's workspace; it accepts on its own core.</summary>
    internal static (Core Core, string Id) Join(string store, Core owner, string ws)
    {
        // The invite address is fixed, and Bo registers with that same address before accepting.
        var invite = owner.InviteMember(ws, "bo@example.com", "member");
        var bo = Core.WithStore("http://localhost:1", store);
        var id = bo.Register("Bo", "bo@example.com", "pw").User.Id;
        // The last path segment of the invite URL is the token AcceptInvite takes.
        bo.AcceptInvite(invite.InviteUrl!.Split('/')[^1]);
        return (bo, id);
    }

    /// <summary>
    /// Asserts that the call throws a server exception and returns it, so the test can check its
    /// status.
    /// </summary>
    static CoreException.Server Refused(Action call) => Assert.Throws<CoreException.Server>(call);

    [Fact]
    public void QuickAddReadsDateTimePriorityTagAndWeeklyRepeat()
    {
        // Quick add reads relative words against the given today. "tomorrow" becomes the next day,
        // "3pm" becomes 15:00, "p1" priority 1, "#work" a tag and "every week" a weekly rule. The
        // remaining words become the title.
        var q = NvCore.ParseQuickAdd("Review proposal tomorrow 3pm p1 #work every week", "2026-03-10");
        Assert.Equal("Review proposal", q.Title);
        Assert.Equal(("2026-03-11", "15:00", (byte?)1), (q.DueDate, q.DueTime, q.Priority));
        Assert.Equal(new[] { "work" }, q.Tags);
        Assert.Equal("week", q.Recurrence.Freq);
        // The description names the weekday of the due date.
        Assert.Equal("Every week on Wednesday", NvCore.DescribeRecurrence(q.Recurrence, q.DueDate));
        // An unknown frequency makes StepAfter throw.
        Assert.ThrowsAny<Exception>(() => NvCore.StepAfter(new TaskRecurrence("fortnight"), "2026-03-10"));
    }

    [Fact]
    public void TaskCreatedCompletedAndListedAsDone()
    {
        var (core, ws, _) = Owner(AccountTests.NewStore());
        var made = core.CreateTaskWith(ws, new NewTaskInput("Write report", Priority: 2));
        core.UpdateTask(made.Id, new TaskChanges(Done: true));
        var listed = Assert.Single(core.Tasks(ws));
        Assert.True(listed.Done);
        // Marking a task done also sets CompletedAt.
        Assert.NotNull(listed.CompletedAt);
        // A title of only spaces is refused with 400.
        Assert.Equal(400, Refused(() => core.CreateTaskWith(ws, new NewTaskInput("  "))).status);
    }

    [Fact]
    public void CompletingAWeeklyTaskStepsItToNextWeek()
    {
        var (core, ws, _) = Owner(AccountTests.NewStore());
        var made = core.CreateTaskWith(ws, new NewTaskInput("Standup notes", DueDate: "2026-03-10",
            Recurrence: new TaskRecurrence("week", 1)));
        // Completing a weekly task does not leave it done: the returned task is open again and due
        // seven days later.
        var next = core.UpdateTask(made.Id, new TaskChanges(Done: true));
        Assert.Equal(("2026-03-17", false), (next.DueDate, next.Done));
    }

    [Fact]
    public void PageTaskHooksAddDeleteAndRestoreThePagesTasks()
    {
        var (core, ws, _) = Owner(AccountTests.NewStore());
        // PageTasks returns task hooks bound to the given page id, which here names no existing
        // page.
        var hooks = core.PageTasks(ws, "page_1");
        var id = hooks.NewId()!;
        hooks.Create(id, "Line on the page", false);
        Assert.Equal("page_1", Assert.Single(core.Tasks(ws)).PageId);
        hooks.Delete(id);
        Assert.Empty(core.Tasks(ws));
        // Restore still knows the deleted id and its title.
        Assert.True(hooks.Restore(id));
        Assert.Equal("Line on the page", hooks.Title(id));
    }

    [Fact]
    public void ReminderAddedAndSnoozed()
    {
        var (core, ws, _) = Owner(AccountTests.NewStore());
        var task = core.CreateTaskWith(ws, new NewTaskInput("Call the bank", DueDate: Day(3), DueTime: "10:00"));
        // Before(60) fires 60 minutes before the due time, so a task due at 10:00 three days ahead
        // fires at 09:00 that day.
        var reminder = core.AddReminder(task.Id, new ReminderSpec.Before(60));
        Assert.StartsWith(Day(3) + "T09:00", reminder.NextFireAt);

        var snoozed = core.SnoozeReminder(reminder.Id, "1h");
        Assert.Equal(task.Id, snoozed.TaskId);
        // The snooze's end time becomes the reminder's next fire time.
        Assert.Equal(snoozed.Until, Assert.Single(core.TaskReminders(task.Id)).NextFireAt);
        // A snooze length it cannot read is refused with 400.
        Assert.Equal(400, Refused(() => core.SnoozeReminder(reminder.Id, "forever")).status);
    }

    [Fact]
    public void TaskViewSavedRenamedAndListed()
    {
        var (core, ws, me) = Owner(AccountTests.NewStore());
        // The filter is a JSON string; plain text such as "priority=1" is refused with 400 below.
        var view = core.CreateTaskView(ws, "Urgent", "{\"priority\":[1]}", shared: false);
        core.UpdateTaskView(view.Id, name: "Urgent first");
        var listed = Assert.Single(core.TaskViews(ws));
        // After the rename, the view's owner is still the account that made it.
        Assert.Equal(("Urgent first", me), (listed.Name, listed.OwnerId));
        Assert.Equal(400, Refused(() => core.CreateTaskView(ws, "Broken", "priority=1", false)).status);
    }

    [Fact]
    public void TagsAndTeamsWithASubTeam()
    {
        var (core, ws, me) = Owner(AccountTests.NewStore());
        var tag = core.CreateTag(ws, "work", null);
        core.RecolorTag(tag.Id, "#123abc");
        // A team given a parent id becomes its sub-team. Here Design has the owner as a member and
        // Web has none.
        var team = core.CreateTeam(ws, "Design", null, null, [me]);
        var sub = core.CreateTeam(ws, "Web", "#00aa00", team.Id, []);
        Assert.Equal(team.Id, sub.ParentId);
        Assert.Equal("#123abc", Assert.Single(core.Tags(ws)).Color);
        // Tag names clash regardless of case, so "Work" after "work" gives 409.
        Assert.Equal(409, Refused(() => core.CreateTag(ws, "Work", null)).status);
        // ResolveTeam reads a slash path from parent to child and matches the names without regard
        // to case.
        Assert.Equal(sub.Id, NvCore.ResolveTeam("design/web", core.Teams(ws)));
    }

    [Fact]
    public void MemberInvitedBySecondAccountWhoAccepts()
    {
        var store = AccountTests.NewStore();
        var (owner, ws, _) = Owner(store);
        var (_, bo) = Join(store, owner, ws);
        var people = owner.WorkspacePeople(ws);
        Assert.Equal("member", people.Members.Single(m => m.Id == bo).Role);
        // Accepting the invite removes it from the pending list.
        Assert.Empty(people.Invites);
        // ResolveMember finds Bo from the lowercase name.
        Assert.Equal(bo, NvCore.ResolveMember("bo", owner.Members(ws), ""));
        // Inviting an address that already belongs to a member gives 409.
        Assert.Equal(409, Refused(() => owner.InviteMember(ws, "bo@example.com", null)).status);
    }

    [Fact]
    public void AnOwnerDeletesAMembersCommentAndAMemberOnlyTheirOwn()
    {
        var store = AccountTests.NewStore();
        var (owner, ws, _) = Owner(store);
        var (bo, boId) = Join(store, owner, ws);
        var (_, page) = Notebook(owner, ws, "private");
        // Bo is given edit rights on the private page before adding a thread to it.
        owner.SharePageWithMember(page, boId, true);
        var ownerThread = owner.AddCommentThread(page, NvCore.NewCommentThreadId(), "plan", "Owner's");
        var boThread = bo.AddCommentThread(page, NvCore.NewCommentThreadId(), "plan", "Bo's");
        // A member may not delete another person's comment (403), but the owner may delete a
        // member's.
        Assert.Equal(403, Refused(() => bo.DeleteComment(ownerThread.Comments[0].Id)).status);
        Assert.True(owner.DeleteComment(boThread.Comments[0].Id));
    }

    [Fact]
    public void AMemberWhoReadsAPageSeesItsTasks()
    {
        var store = AccountTests.NewStore();
        var (owner, ws, _) = Owner(store);
        var (bo, boId) = Join(store, owner, ws);
        var (_, page) = Notebook(owner, ws, "private");
        // A page's task goes out with the page's scope, which the app sends as private.
        var task = owner.CreateTaskWithAudience(ws, new NewTaskInput("Print handouts", PageId: page), TaskAudience.Private);
        // Before the page is shared, its private-audience task is hidden from Bo.
        Assert.Empty(bo.Tasks(ws));
        owner.SharePageWithMember(page, boId, false);
        // Sharing the page, even read-only, makes its task visible to Bo.
        Assert.Equal(task.Id, Assert.Single(bo.Tasks(ws)).Id);
    }

    [Fact]
    public void PageSharedWithAMemberShowsInTheirSharedPages()
    {
        var store = AccountTests.NewStore();
        var (owner, ws, _) = Owner(store);
        var (bo, boId) = Join(store, owner, ws);
        var (_, page) = Notebook(owner, ws, "private");
        var result = owner.SharePageWithMember(page, boId, true);
        // The share result lists one share, marked as a member share.
        Assert.True(Assert.Single(result.Shares.Shares).Member);

        var shared = Assert.Single(bo.SharedPages());
        // SharedByName is the owner's registered name, which is "Ada" by default.
        Assert.Equal((page, ws, true, "Ada"), (shared.Id, shared.WorkspaceId, shared.CanEdit, shared.SharedByName));
        // Both an unknown member and an unknown page give 404.
        Assert.Equal(404, Refused(() => owner.SharePageWithMember(page, "usr_nobody", false)).status);
        Assert.Equal(404, Refused(() => owner.SharePageWithMember("pg_unknown", boId, false)).status);
    }

    [Fact]
    public void APrivateNotebookIsHiddenFromMembersWithoutAGrant()
    {
        var store = AccountTests.NewStore();
        var (owner, ws, _) = Owner(store);
        var (bo, boId) = Join(store, owner, ws);
        var (nb, _) = Notebook(owner, ws, "private");
        Assert.DoesNotContain(bo.Tree(ws).Notebooks, n => n.Id == nb);
        // A member without a grant gets 404 on the notebook's shares, as if the notebook did not
        // exist.
        Assert.Equal(404, Refused(() => bo.NotebookShares(nb)).status);

        // A View grant to Bo makes the notebook appear in Bo's tree.
        var grants = owner.AddNotebookGrant(nb, GrantPrincipalKind.User, boId, GrantRole.View);
        Assert.Equal(("Bo", GrantRole.View), (Assert.Single(grants.Grants).Name, grants.Grants[0].Role));
        Assert.Equal(new[] { boId }, owner.NotebookShares(nb).UserIds);
        Assert.Contains(bo.Tree(ws).Notebooks, n => n.Id == nb);
        // View rights do not let Bo read the grant list, so that call gets 403.
        Assert.Equal(403, Refused(() => bo.NotebookGrants(nb)).status);
        Assert.Equal(404, Refused(() => owner.NotebookGrants("nb_unknown")).status);
    }
}
