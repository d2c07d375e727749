/*
 * Four end-to-end tests that drive a signed-in Core against a store, reusing helpers from the page
 * editor, account and task people tests. They cover page-level undo of ink versus boxes, picture
 * links that load through DownloadFile, the notifications each account gets from another's
 * actions, and the zip that ExportMyData produces. Each test builds its own store or core, so no
 * state is shared between them.
 */
using System.IO.Compression;
using Jalrivio.Native;
using Xunit;

namespace Jalrivio.Tests.Native;

/// <summary>Ink undo, picture links, the inbox and Export my data through the app's own Core and LivePage.</summary>
public class InkInboxExportTests
{
    [Fact]
    public void PageUndoTakesBackTheLastStrokeNotTheBoxBeforeIt()
    {
        using var core = PageEditorTests.SignedIn();
        using var page = core.OpenLivePage(PageEditorTests.NewPage(core), new PageEditorTests.Heard());
        page.CreateBoxWithId("a", 0, 0, 200, 0);
        using var pen = InkStrokeBuilder.New(0, 0xFF0000FF, 2, false, false);
        pen.PushMany(new double[] { 10, 10, 0.5, 1.57, 0, 0, 50, 10, 0.5, 1.57, 0, 8 });
        page.AddInkStroke(pen);

        // The box was created before the stroke, so one page undo removes only the stroke. The box
        // count stays at one, and redo brings the stroke back.
        Assert.True(page.Undo());
        Assert.Empty(page.InkStrokes());
        Assert.Single(page.Info().Boxes);
        Assert.True(page.Redo());
        Assert.Single(page.InkStrokes());
    }

    [Fact]
    public void APictureLinkLoadsThroughDownloadFile()
    {
        using var core = PageEditorTests.SignedIn();
        var file = core.UploadFile(core.Workspaces().Single().Id, null, "dot.png", new byte[] { 1, 2, 3 });
        var link = core.FileUrl(file.Url);
        // MediaCache fetches an http(s) link itself; any other goes through DownloadFile.
        Assert.False(link.StartsWith("http", StringComparison.OrdinalIgnoreCase));
        Assert.Equal(new byte[] { 1, 2, 3 }, core.DownloadFile(file.Url).Bytes);
    }

    [Fact]
    public void TheInboxHearsOfWhatOthersDoToYou()
    {
        // Ada owns the workspace, Bo joins it and Cy owns a separate one. All three share one
        // store, so each Core sees what the others do.
        var store = AccountTests.NewStore();
        var (ada, ws, adaId) = TaskPeopleTests.Owner(store);
        var (bo, boId) = TaskPeopleTests.Join(store, ada, ws);
        var (cy, _, _) = TaskPeopleTests.Owner(store, "Cy");
        ada.InviteMember(ws, "cy@example.com", "member");
        var task = ada.CreateTaskWith(ws, new NewTaskInput("Review", AssigneeId: boId));
        var (_, page) = TaskPeopleTests.Notebook(ada, ws, "private");
        ada.SharePageWithMember(page, boId, false);
        using (var live = ada.OpenLivePage(page, new PageEditorTests.Heard()))
        {
            live.CreateBoxWithId("b", 0, 0, 320, 0);
            using var box = EditorSession.OpenLive(live, "box:b", new PageEditorTests.Tasks());
            box.InsertText("@b");
            box.Command("pickMention", $"{{\"id\":\"{boId}\",\"title\":\"Bo\"}}");
        }
        var thread = NvCore.NewCommentThreadId();
        // The @[Bo](id) markup in the body is what makes this comment a mention of Bo. The inbox
        // shows it as plain "@Bo take a look".
        ada.AddCommentThread(page, thread, "", $"@[Bo]({boId}) take a look");
        bo.ReplyToCommentThread(thread, "On it");
        bo.AddReminder(task.Id, new ReminderSpec.At("2020-01-01T09:00:00Z"));

        var heard = bo.Notifications(null, null).Items;
        // Bo's notifications come newest first: the reminder, the comment mention, the box
        // mention, the page share and the task assignment. This is the reverse of the order the
        // calls were made.
        Assert.Equal(new[] { "reminder", "mention", "mention", "shared", "assigned" }, heard.Select(n => n.Kind));
        Assert.Equal(("Ada assigned you “Review”", task.Id), (heard[4].Title, heard[4].TaskId));
        Assert.Equal(page, heard[2].PageId);
        Assert.Equal(("@Bo take a look", page, adaId), (heard[1].Body, heard[1].PageId, heard[1].ActorId));
        // Reading the inbox a second time still shows only one reminder, so a read adds no copies.
        Assert.Single(bo.Notifications(null, null).Items, n => n.Kind == "reminder");
        // Ada hears only of Bo's reply to her thread, not of her own actions.
        Assert.Equal("comment", ada.Notifications(null, null).Items.Single().Kind);
        Assert.Equal("invite", cy.Notifications(null, null).Items.Single().Kind);
    }

    [Fact]
    public void ExportMyDataIsAZipOfNotesFilesTasksCommentsAndSettings()
    {
        using var core = PageEditorTests.SignedIn();
        var id = PageEditorTests.NewPage(core, "Trip");
        core.CreateTaskWith(core.Workspaces().Single().Id, new NewTaskInput("Pack bags"));
        core.AddCommentThread(id, NvCore.NewCommentThreadId(), "", "Bring maps");
        var file = core.UploadFile(core.Workspaces().Single().Id, id, "map.png", new byte[] { 1, 2, 3 });

        var export = core.ExportMyData();
        Assert.EndsWith(".zip", export.Filename);
        using var zip = new ZipArchive(new MemoryStream(export.Bytes));
        var data = new StreamReader(zip.GetEntry("data.json")!.Open()).ReadToEnd();
        // data.json carries the task title, the comment body and a time_zone settings key.
        Assert.All(new[] { "Pack bags", "Bring maps", "\"time_zone\"" }, s => Assert.Contains(s, data));
        // The page has no boxes, so its markdown is only the title heading.
        Assert.Equal("# Trip", new StreamReader(zip.GetEntry($"pages/{id}.md")!.Open()).ReadToEnd());
        // The three uploaded bytes are stored under the file's id and its name.
        Assert.Equal(3, zip.GetEntry($"files/{file.Id}/map.png")!.Length);
    }
}
