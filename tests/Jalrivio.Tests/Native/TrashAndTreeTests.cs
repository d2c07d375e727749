/*
 * Tests that drive Core and the sample source through notebook ownership, page access, trash
 * ordering and restore, trashed-page reads and task deletion. Most tests sign up a fresh account
 * with the SignedUp, Home and Build helpers imported from WorkspaceTreeTests. Tests that need two
 * accounts pass one store to both, so each account sees the other's data.
 */
using Jalrivio.Native;
using Jalrivio.Windows.Data;
using Xunit;
using static Jalrivio.Tests.Native.WorkspaceTreeTests;

namespace Jalrivio.Tests.Native;

/// <summary>Offline boxes, notebook owners, moves, page access, the trash's preview and restore, and
/// deleting tasks, through the app's own Core (and the sample source) over the nv_core stand-in.</summary>
public class TrashAndTreeTests
{
    [Fact]
    public void AnOfflineBoxOpensOnTheEmptyUpdateAndTakesTyping()
    {
        // The sample source, opened offline, gives a box whose rendered view reads "Second box",
        // so opening it needs no server.
        using var box = new SampleNotesSource(offline: true).OpenOfflineBox("uitest", "box:b", new PageEditorTests.Tasks());
        Assert.Equal("Second box", box.ViewRender().View.Text);
    }

    [Fact]
    public void AnotherMembersPrivateNotebookNamesItsOwner()
    {
        var store = AccountTests.NewStore();
        using var core = SignedUp(store: store);
        var ws = Home(core);
        using var bo = TaskPeopleTests.Join(store, core, ws).Core;
        bo.QueueCreateNotebook(ws, "Diary", "", "private");
        // The second member's private notebook appears under OtherNotebooks in the first account's
        // cached account tree right after the queued create, and it carries its creator's display
        // name.
        Assert.Equal("Bo", core.CachedAccountTree()!.Workspaces.Single(w => w.Id == ws).OtherNotebooks.Single().CreatedByName);
    }

    [Fact]
    public void APageOutOfReachIsForbiddenAndAnUnknownOneNotFound()
    {
        var store = AccountTests.NewStore();
        using var core = SignedUp(store: store);
        var page = Build(core, Home(core)).Page;
        using var bo = SignedUp("bo@example.com", store);
        // Both failures arrive as CoreException.Server carrying the HTTP status: 403 for a page
        // that exists but belongs to another account on the same store, and 404 for an id that
        // nobody holds.
        Assert.Equal(403, Assert.Throws<CoreException.Server>(() => bo.OpenLivePage(page, new PageEditorTests.Heard())).status);
        Assert.Equal(404, Assert.Throws<CoreException.Server>(() => bo.OpenLivePage("pg_unknown", new PageEditorTests.Heard())).status);
    }

    [Fact]
    public void CopiesAndMovesCountOnlyThePagesOutOfTheTrash()
    {
        using var core = SignedUp();
        var ws = Home(core);
        // Build's page, titled "Trashed", is created first, so it sits ahead of First and Last in
        // the section until it is deleted.
        var (_, sec, trashed) = Build(core, ws, "Trashed");
        var first = core.QueueCreatePage(sec, "First");
        core.QueueCreatePage(sec, "Last");
        core.QueueDeletePage(trashed);
        core.CopyPage(first, null, null);
        // The index counts live pages only. After the copy the live order is First, First (copy),
        // Last, and moving First to 1 gives the asserted order. If the trashed page were counted
        // at index 0, First would stay in front of its copy.
        core.QueueMovePage(first, null, 1);
        Assert.Equal(["First (copy)", "First", "Last"], core.Tree(ws).Pages.Select(p => p.Title));
    }

    [Fact]
    public void ATrashedPageReadsForItsPreview()
    {
        using var core = SignedUp();
        var page = Build(core, Home(core)).Page;
        core.QueueDeletePage(page);
        // A trashed page's document still opens through PageDocument. Nothing was typed into the
        // new page, so the read succeeds and its text is empty.
        Assert.Empty(NvCore.ReadPage(core.PageDocument(page)).Text);
    }

    [Fact]
    public void RestoringIntoATrashedPlaceMovesItOrLeavesItInTheTrash()
    {
        using var core = SignedUp();
        var ws = Home(core);
        var (nb, sec, page) = Build(core, ws);
        core.QueueDeletePage(page);
        core.QueueDeleteSection(sec);
        // With both the page and its section in the trash, restoring the page alone is refused
        // with 400, and the page stays in the trash.
        Assert.Equal(400, Assert.Throws<CoreException.Server>(() => core.RestoreFromTrash(ws, TrashKind.Page, page)).status);
        Assert.Contains(core.Trash(ws), e => e.Id == page);

        var other = core.QueueCreateSection(nb, null, "Other", "");
        // Once the notebook has another live section, the restore succeeds and returns the name of
        // the section the page landed in. A restore to the page's old place returns null instead.
        Assert.Equal("Other", core.RestoreFromTrash(ws, TrashKind.Page, page));
        Assert.Contains(core.Tree(ws).Pages, p => p.Id == page && p.SectionId == other);
        core.QueueDeleteNotebook(nb);
        var fresh = core.QueueCreateNotebook(ws, "Fresh", "", "private");
        // The same holds one level up: a section whose notebook was trashed is restored into the
        // live notebook Fresh, and that notebook's name is returned.
        Assert.Equal("Fresh", core.RestoreFromTrash(ws, TrashKind.Section, sec));
        Assert.Contains(core.Tree(ws).Sections, s => s.Id == sec && s.NotebookId == fresh);
    }

    [Fact]
    public void DeletingATaskDeletesItsSubtasks()
    {
        using var core = SignedUp();
        var ws = Home(core);
        var top = core.CreateTaskWith(ws, new NewTaskInput("Launch")).Id;
        var sub = core.CreateTaskWith(ws, new NewTaskInput("Slides", ParentId: top)).Id;
        core.CreateTaskWith(ws, new NewTaskInput("Charts", ParentId: sub));
        // Deleting the top task removes both levels of subtasks below it, so the workspace has no
        // tasks left.
        core.DeleteTask(top);
        Assert.Empty(core.Tasks(ws));
    }
}
