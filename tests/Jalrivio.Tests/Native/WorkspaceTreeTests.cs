/*
 * Tests that sign up a Core and drive it as the app's notes source does: workspaces, the notebook
 * tree and its trash, offline queuing and sync, session resume, search, the inbox, account
 * settings and server admin. Most tests use a fresh store. A test passes one store to two Cores
 * when a second account or a later start must see the same data. Other test classes import the
 * static helpers SignedUp, Home and Build, so changing their defaults changes those tests too.
 */
using Jalrivio.Native;
using Xunit;

namespace Jalrivio.Tests.Native;

/// <summary>Workspaces, the notebook tree, trash, sync, search, the inbox, account settings and
/// admin, through the app's own Core over the nv_core stand-in, taking the calls CoreNotesSource makes.</summary>
public class WorkspaceTreeTests
{
    /// <summary>
    /// Creates a Core over the given store, or a new one, then registers an account. Tests that
    /// check or change the password rely on the fixed password set here. Passing the same store
    /// lets a second account or a later Core share the data.
    /// </summary>
    internal static Core SignedUp(string email = "ada@example.com", string? store = null)
    {
        var core = Core.WithStore("http://localhost:1", store ?? AccountTests.NewStore());
        core.Register("Ada Lovelace", email, "correct horse");
        return core;
    }

    /// <summary>
    /// Relies on a newly registered account holding exactly one workspace. Single throws once a
    /// test has created another, so call this before that.
    /// </summary>
    internal static string Home(Core core) => core.Workspaces().Single().Id;

    /// <summary>A notebook, a section and a page, as CreateNotebook / CreateSection / CreatePage queue them.</summary>
    internal static (string Nb, string Sec, string Page) Build(Core core, string ws, string title = "Quarterly budget review")
    {
        // Sections are created with a null parent, so Plans is top level. The ids come back in the
        // order notebook, section, page.
        var nb = core.QueueCreateNotebook(ws, "Work", "", "private");
        var sec = core.QueueCreateSection(nb, null, "Plans", "");
        return (nb, sec, core.QueueCreatePage(sec, title));
    }

    [Fact]
    public void WorkspacesCreateRenameDefaultAndDelete()
    {
        using var core = SignedUp();
        var home = core.Workspaces().Single();
        // The workspace made at registration is owned by the new account.
        Assert.Equal("owner", home.Role);

        var id = core.CreateWorkspace("Team");
        core.RenameWorkspace(id, "Team notes");
        core.SetDefaultWorkspace(id);
        Assert.Equal(id, core.CachedAccountTree()!.DefaultWorkspaceId);
        Assert.Contains(core.Workspaces(), w => w.Name == "Team notes");

        // The owner cannot leave its own workspace. Deleting it is what removes it.
        Assert.Throws<CoreException.Server>(() => core.LeaveWorkspace(id));
        core.DeleteWorkspace(id);
        // After the delete, the cached list already holds only the home workspace, without another
        // call to Workspaces.
        Assert.Equal([home.Id], core.CachedWorkspaces()!.Select(w => w.Id));
        // Deleting the same id a second time gets 404.
        Assert.Equal(404, Assert.Throws<CoreException.Server>(() => core.DeleteWorkspace(id)).status);
    }

    [Fact]
    public void TreeCreateRenameMoveCopyAndDeleteToTrashAndRestore()
    {
        using var core = SignedUp();
        var ws = Home(core);
        var (nb, sec, page) = Build(core, ws);
        // Passing sec as the parent nests Q3 inside Plans, which the ParentId check below
        // confirms.
        var sub = core.QueueCreateSection(nb, sec, "Q3", "");
        core.QueueRenamePage(page, "Budget");
        core.QueueMovePage(page, sub, null);
        core.SetNotebookColor(nb, "#4FC3F7");
        core.CopyPage(page, null, null);

        // Falls back to a fetch when nothing is cached for the workspace.
        var tree = core.CachedTree(ws) ?? core.Tree(ws);
        Assert.Equal("#4FC3F7", tree.Notebooks.Single().Color);
        Assert.Equal(sec, tree.Sections.Single(s => s.Id == sub).ParentId);
        // The copy lands right after its original, in the section the original was moved to.
        Assert.Equal(["Budget", "Budget (copy)"], tree.Pages.Where(p => p.SectionId == sub).Select(p => p.Title));

        core.QueueDeletePage(page);
        // The deleted page drops out of the live tree and shows in the trash under its renamed
        // title.
        Assert.DoesNotContain(core.Tree(ws).Pages, p => p.Id == page);
        Assert.Equal("Budget", core.Trash(ws).Single().Name);
        // When the page's old section is still live, the restore returns null and the page goes
        // back into that section.
        Assert.Null(core.RestoreFromTrash(ws, TrashKind.Page, page));
        Assert.Contains(core.Tree(ws).Pages, p => p.Id == page && p.SectionId == sub);
        // Creating a page in an unknown section throws a server 404 at the call.
        Assert.Equal(404, Assert.Throws<CoreException.Server>(() => core.QueueCreatePage("sec_unknown", "x")).status);
    }

    [Fact]
    public void TrashDeleteForeverAndEmpty()
    {
        using var core = SignedUp();
        var ws = Home(core);
        var (nb, sec, page) = Build(core, ws);
        var other = core.QueueCreateNotebook(ws, "Old", "", "private");
        core.QueueDeleteNotebook(nb);
        core.QueueDeleteNotebook(other);
        // Deleting the notebooks carries their pages into the trash. Work's one page is listed,
        // and Old had none.
        Assert.Equal([page], core.CachedTrashedPages(ws)!.Select(p => p.Id));
        var entry = core.Trash(ws).Single(e => e.Id == nb);
        // The notebook's trash entry counts what went with it: one section and one page.
        Assert.Equal((1u, 1u), (entry.Pages, entry.Sections));

        core.DeleteForever(ws, TrashKind.Notebook, nb);
        // Work is already gone for good, so emptying the trash removes only Old and returns 1.
        Assert.Equal(1u, core.EmptyTrash(ws));
        Assert.Empty(core.Trash(ws));
        // The section went with its notebook, so it can no longer be restored.
        Assert.Throws<CoreException.Server>(() => core.RestoreFromTrash(ws, TrashKind.Section, sec));
    }

    /// <summary>
    /// Records what Core reports: each offline change in order and each rotated refresh token. Id
    /// remaps are ignored.
    /// </summary>
    private sealed class Heard : SyncListener, TokenListener
    {
        public readonly List<bool> Offline = [];
        public readonly List<string> Tokens = [];
        public void OnIdsRemapped(IdRemap[] remaps) { }
        public void OnOfflineChanged(bool offline) => Offline.Add(offline);
        public void OnTokenRotated(string refreshToken) => Tokens.Add(refreshToken);
    }

    [Fact]
    public void OfflineChangesWaitForSyncAndSessionResumes()
    {
        var store = AccountTests.NewStore();
        using var core = SignedUp(store: store);
        var ws = Home(core);
        var (_, sec, _) = Build(core, ws);
        var heard = new Heard();
        core.SetSyncListener(heard);
        // Marking the network unreachable makes Core report offline at once and tells the listener
        // true.
        core.SetNetworkReachable(false);
        Assert.True(core.IsOffline());

        var page = core.QueueCreatePage(sec, "Written on the train");
        // While offline, the new page counts as a local node and as one pending change, and it
        // shows in the cached tree at once.
        Assert.True(core.IsLocalNode(page));
        Assert.Equal(1u, core.PendingChanges().Total);
        Assert.Contains(core.CachedTree(ws)!.Pages, p => p.Id == page);
        // A live tree fetch needs the network, so it throws a network error instead of reading the
        // cache.
        Assert.Throws<CoreException.Network>(() => core.Tree(ws));

        core.SetNetworkReachable(true);
        // The listener heard going offline and then coming back online, in that order.
        Assert.Equal([true, false], heard.Offline);
        // Syncing sends the one queued create. After that the page no longer counts as local, and
        // the server's tree holds the same id.
        Assert.Equal(1u, core.SyncAll().Summary.Sent);
        Assert.False(core.IsLocalNode(page));
        Assert.Contains(core.Tree(ws).Pages, p => p.Id == page);
        core.ClearSyncListener();

        core.SetTokenListener(heard);
        // Resuming with the current refresh token restores the session with a new token, which the
        // token listener reports exactly once.
        var resumed = Assert.IsType<ResumeOutcome.Restored>(core.ResumeSession(core.RefreshToken()!));
        Assert.Equal(resumed.SignedIn.RefreshToken, heard.Tokens.Single());
        // An unknown token yields a signed-out outcome rather than an exception.
        Assert.IsType<ResumeOutcome.SignedOut>(core.ResumeSession("rt_forged"));

        // A later start on the same store opens offline from what it holds, as AppSession.Restore does.
        using var next = Core.WithStore("http://localhost:1", store);
        // The second Core reads the cached workspaces from the shared store before any sign-in.
        Assert.Single(next.CachedWorkspaces()!);
        // Resuming offline takes the first Core's current, rotated token and its user. The cached
        // tree then includes the page synced earlier.
        next.ResumeOffline(core.RefreshToken()!, core.User());
        Assert.Contains(next.CachedTree(ws)!.Pages, p => p.Id == page);
    }

    [Fact]
    public void SearchFindsAPageByAWordOfItsTitleOrTypedInIt()
    {
        using var core = SignedUp();
        var ws = Home(core);
        var (_, _, page) = Build(core, ws);
        core.QueueCreatePage(Build(core, ws, "Holiday").Sec, "Packing list");

        // Search ignores case: the upper-case query finds the lower-case title word.
        var hit = core.Search(ws, "BUDGET", null).Pages.Single();
        Assert.Equal(page, hit.PageId);
        // The path joins the notebook and section names with ›.
        Assert.Equal("Work › Plans", hit.Path);
        // The snippet marks the matched run as it appears in the title.
        Assert.Contains(hit.Snippet, r => r.Matched && r.Text == "budget");
        // Given an empty list, SearchAll matches both words even though they appear in the reverse
        // order in the title.
        Assert.Equal(page, core.SearchAll("review budget", [], null).Pages.Single().Page.Id);
        using (var live = core.OpenLivePage(page, new PageEditorTests.Heard()))
        {
            // The using block closes the box session and the live page before the next search,
            // which then finds the typed word in the page's snippet.
            live.CreateBoxWithId("b", 0, 0, 300, 0);
            using var box = EditorSession.OpenLive(live, "box:b", new PageEditorTests.Tasks());
            box.InsertText("Figures for the auditors");
        }
        Assert.Contains(core.Search(ws, "auditors", null).Pages.Single().Snippet, r => r.Matched && r.Text == "auditors");
        // An unknown workspace id gets 404 instead of an empty result.
        Assert.Equal(404, Assert.Throws<CoreException.Server>(() => core.Search("ws_unknown", "budget", null)).status);
    }

    [Fact]
    public void InboxMarksANotificationRead()
    {
        using var core = SignedUp();
        core.ChangePassword("correct horse", "battery staple");
        // Changing the password leaves exactly one unread notification, which the rest of the test
        // reads and marks.
        Assert.Equal(1u, core.UnreadNotificationCount());
        var first = core.Notifications(20, null).Items.Single();

        core.MarkNotificationRead(first.Id);
        Assert.Equal(0u, core.UnreadNotificationCount());
        // The item stays in the list after marking. Only its read flag and the unread count
        // change.
        Assert.True(core.Notifications(20, null).Items.Single().IsRead);
        // Marking an id that doesn't exist is a server error.
        Assert.Throws<CoreException.Server>(() => core.MarkNotificationRead("ntf_unknown"));
    }

    [Fact]
    public void NotificationSettingsAndQuietHours()
    {
        using var core = SignedUp();
        var ws = Home(core);
        // The returned settings already carry the new time zone, email flag and reminder time, and
        // a later read agrees.
        var s = core.UpdateNotificationSettings(new NotificationSettingsChange("Europe/Paris", false, "08:30", null, null));
        Assert.Equal(("Europe/Paris", false, "08:30"), (s.TimeZone, s.EmailEnabled, s.DefaultReminderTime));

        Assert.Equal("08:30", core.NotificationSettings().DefaultReminderTime);

        // Quiet hours are set per workspace, and the returned entry echoes the start time.
        Assert.Equal("22:00", core.SetQuietHours(ws, "22:00", "07:00").Start);
        Assert.Contains(core.QuietHours(), q => q.Start == "22:00");
        core.ClearQuietHours(ws);
        // Clearing the workspace's quiet hours removes that entry from the account-wide list.
        Assert.DoesNotContain(core.QuietHours(), q => q.Start == "22:00");
        Assert.False(core.CalendarFeedEnabled());
        // Resetting the calendar feed returns a non-empty value and turns the feed on.
        Assert.NotEmpty(core.ResetCalendarFeed());
        Assert.True(core.CalendarFeedEnabled());
        // An hour past 23 is rejected with 400.
        Assert.Equal(400, Assert.Throws<CoreException.Server>(() => core.SetQuietHours(ws, "25:00", "07:00")).status);
    }

    [Fact]
    public void ChangePasswordThenSignInWithTheNewOne()
    {
        var store = AccountTests.NewStore();
        using var core = SignedUp(store: store);
        var wrong = Assert.Throws<CoreException.Server>(() => core.ChangePassword("nope", "battery staple"));
        // A wrong current password fails with the server code wrong_password, and the old password
        // still works for the change below.
        Assert.Equal("wrong_password", wrong.code);

        core.ChangePassword("correct horse", "battery staple");
        Assert.Equal("#4DB6AC", core.UpdateProfile("Ada", "#4DB6AC").Color);
        Assert.Equal("#4DB6AC", core.Profile().Color);
        using var second = Core.WithStore("http://localhost:1", store);
        // A second Core on the same store signs in with the new password, and the name set by
        // UpdateProfile comes back. The old password is then refused.
        Assert.Equal("Ada", second.SignIn("ada@example.com", "battery staple").User.Name);
        Assert.Throws<CoreException.Server>(() => second.SignIn("ada@example.com", "correct horse"));
    }

    [Fact]
    public void DeleteAccountAfterItsPreview()
    {
        using var core = SignedUp();
        var home = Home(core);
        // Registering and then removing a push device both complete without an error. Neither
        // returns anything to check.
        core.RegisterPushDevice("push-uri", "windows");
        core.UnregisterPushDevice("push-uri");
        Assert.True(core.SendFeedback("Lovely app", null, "1.0", "windows").Delivered);
        // The export is UTF-8 text that holds the account's display name in quotes.
        Assert.Contains("\"Ada Lovelace\"", System.Text.Encoding.UTF8.GetString(core.ExportMyData().Bytes));
        // The deletion preview lists the home workspace as the one that would go.
        Assert.Equal(home, core.AccountDeletionPreview().DeletedWorkspaces.Single().Id);

        // A wrong password refuses the deletion. After the right one, signing in with the same
        // credentials fails.
        Assert.Throws<CoreException.Server>(() => core.DeleteAccount("wrong"));
        core.DeleteAccount("correct horse");
        Assert.Throws<CoreException.Server>(() => core.SignIn("ada@example.com", "correct horse"));
    }

    [Fact]
    public void AdminCountsTakesOverAndExportsAndImports()
    {
        var store = AccountTests.NewStore();
        using var core = SignedUp(store: store);
        var ws = Home(core);
        var (nb, _, _) = Build(core, ws);
        var stats = core.ServerAdminStats();
        // The stats cover the whole store: one user, plus Build's one notebook and one page.
        Assert.Equal((1ul, 1ul, 1ul), (stats.Users, stats.Notebooks, stats.Pages));
        // Taking over returns the notebook's workspace. The admin list then marks the notebook as
        // the caller's.
        Assert.Equal(ws, core.TakeOverNotebook(nb).WorkspaceId);
        Assert.True(core.AdminNotebooks(ws).Single().Mine);
        Assert.Contains(core.Activity(ws, null, null), a => a.Verb == "created" && a.TargetId == nb);

        // The export's bytes feed straight into import, which creates a new workspace holding a
        // copy of the Work notebook.
        var imported = core.ImportWorkspace(core.ExportWorkspace(ws).Bytes);
        Assert.Equal(["Work"], core.Tree(imported.WorkspaceId).Notebooks.Select(n => n.Name));

        using var other = SignedUp("bo@example.com", store);
        // Only the service's first account is its admin (the wrapper declares no CoreError, so the
        // refusal arrives as an undeclared error).
        Assert.ThrowsAny<Exception>(() => other.ServerAdminStats());
        Assert.Equal((true, false), (core.IsServerAdmin(), other.IsServerAdmin()));
    }
}
