/*
 * End-to-end tests of page features beyond boxes and text: ink strokes, comment threads, page
 * versions, locked notes, templates, presence and file upload. Each test runs on a fresh signed-in
 * Core from the page editor tests. Most tests change a LivePage and read the result back through
 * both the live page and separate Core calls. They then check that bad input is refused with a
 * typed exception. The template and presence tests also run the app's TemplateRules and
 * PresenceRules against real Core output.
 */
using Jalrivio.Native;
using Jalrivio.Windows.Text;
using Xunit;

namespace Jalrivio.Tests.Native;

/// <summary>Ink, comments, versions and locked pages through the app's own Core and LivePage.</summary>
public class PageExtrasTests
{
    [Fact]
    public void AStrokeIsAddedAndErased()
    {
        using var core = PageEditorTests.SignedIn();
        using var page = core.OpenLivePage(PageEditorTests.NewPage(core), new PageEditorTests.Heard());
        using var pen = InkStrokeBuilder.New(0, 0xFF0000FF, 2, false, false);
        pen.PushMany(new double[] { 10, 10, 0.5, 1.57, 0, 0, 50, 10, 0.5, 1.57, 0, 8 });
        // Twelve pushed values make two points, as PointCount confirms.
        Assert.Equal(2u, pen.PointCount());

        // The result type is nullable; the test uses it directly as the new stroke.
        var stroke = page.AddInkStroke(pen)!;
        // A hit test at this spot returns the new stroke's id.
        Assert.Equal(stroke.Id, page.InkHitPoint(30, 11, 2).Single());
        // The stored stroke data turns into a non-empty list of outline operations.
        Assert.NotEmpty(NvCore.InkOutlineOps(page.InkStrokes().Single().Data));

        // Erasing at a point on the stroke removes it and reports its id.
        var erased = page.EraseInk(new float[] { 30, 10 }, 3, false);
        Assert.Equal(stroke.Id, erased.Removed.Single());
        Assert.Empty(page.InkStrokes());
        // Deleting a stroke that is already gone throws Invalid rather than doing nothing.
        Assert.Throws<InkException.Invalid>(() => page.DeleteInkStrokes(new[] { stroke.Id }));
    }

    [Fact]
    public void ACommentThreadIsAddedRepliedToAndResolved()
    {
        using var core = PageEditorTests.SignedIn();
        var pageId = PageEditorTests.NewPage(core);
        using var page = core.OpenLivePage(pageId, new PageEditorTests.Heard());
        var id = NvCore.NewCommentThreadId();
        // The thread is anchored to the quoted text and opens with its first comment.
        core.AddCommentThread(pageId, id, "milk", "Oat or dairy?");
        core.ReplyToCommentThread(id, "Oat");
        var done = core.ResolveCommentThread(id);
        Assert.True(done.Resolved);
        // The reply is stored after the first comment, in order.
        Assert.Equal(new[] { "Oat or dairy?", "Oat" }, core.PageComments(pageId).Single().Comments.Select(c => c.Body));
        // A reply of only spaces is refused, here on a thread that is already resolved.
        Assert.Throws<CoreException.Server>(() => core.ReplyToCommentThread(id, "  "));
    }

    [Fact]
    public void AVersionIsRestored()
    {
        using var core = PageEditorTests.SignedIn();
        var id = PageEditorTests.NewPage(core);
        var first = core.OpenLivePage(id, new PageEditorTests.Heard());
        first.CreateBoxWithId("b", 0, 0, 300, 0);
        using (var box = EditorSession.OpenLive(first, "box:b", new PageEditorTests.Tasks())) box.InsertText("first");
        first.Close();
        using var page = core.OpenLivePage(id, new PageEditorTests.Heard());
        using (var box = EditorSession.OpenLive(page, "box:b", new PageEditorTests.Tasks()))
        {
            // End moves the cursor past "first", so the new text is appended.
            box.Key("End");
            box.InsertText(" and second");
        }
        Assert.Contains("first and second", page.Info().Text);

        // After the second edit the page has exactly one version.
        var version = core.PageVersions(id).Single();
        // RestoreVersion brings the live page back to that version's text.
        core.RestoreVersion(page, version.Id);
        Assert.Equal("first", page.Info().Text);
        // The app tags a "restore" version "before restore": it holds what the restore replaced.
        var kept = core.PageVersions(id).First();
        Assert.Equal(("restore", "first and second"), (kept.Reason, NvCore.ReadPage(core.PageVersion(id, kept.Id).Document).Text));
        // An unknown version id is refused.
        Assert.Throws<CoreException.Server>(() => core.RestoreVersion(page, "ver_nope"));
    }

    [Fact]
    public void ALockedPageOpensWithTheRightPasswordOnly()
    {
        using var core = PageEditorTests.SignedIn();
        var id = PageEditorTests.NewPage(core);
        core.OpenLivePage(id, new PageEditorTests.Heard()).Close();
        core.SetLockedNotesPassword("secret", null);
        core.LockPage(id);
        Assert.True(core.Tree(core.Workspaces().Single().Id).Pages.Single().Locked);
        // Locking the notes again after setting the password makes the locked page's document fail
        // with 403.
        core.LockLockedNotes();
        var shut = Assert.Throws<CoreException.Server>(() => core.PageDocument(id));
        Assert.Equal(403, shut.status);

        // A wrong password returns 401 and counts one failure, and the status still reports the
        // notes as not unlocked.
        var wrong = Assert.Throws<CoreException.Server>(() => core.UnlockLockedNotes("guess"));
        Assert.Equal(401, wrong.status);
        Assert.Equal((true, false, 1u), (core.LockedNotesStatus().HasPassword, core.LockedNotesStatus().Unlocked, core.LockedNotesStatus().Failures));
        core.UnlockLockedNotes("secret");
        using var page = core.OpenLivePage(id, new PageEditorTests.Heard());
        Assert.NotEmpty(core.PageDocument(id));
        // Removing a page's lock needs the password again: a wrong one gets 401 even while the
        // notes are unlocked.
        Assert.Equal(401, Assert.Throws<CoreException.Server>(() => core.RemovePageLock(id, "guess")).status);
        Assert.Throws<CoreException.Server>(() => core.RemoveUnlockDevice("dev_nope"));
    }

    [Fact]
    public void APageSavedAsATemplateFillsAnotherPage()
    {
        using var core = PageEditorTests.SignedIn();
        var ws = core.Workspaces().Single().Id;
        var sourceId = PageEditorTests.NewPage(core);
        using var source = core.OpenLivePage(sourceId, new PageEditorTests.Heard());
        source.CreateBoxWithId("b", 0, 0, 300, 0);
        // The {{date}} placeholder in the box is filled in when the template is used.
        using (var box = EditorSession.OpenLive(source, "box:b", new PageEditorTests.Tasks())) box.InsertText("Standup {{date}}");
        var saved = core.SavePageAsTemplate(sourceId, "Standup", null, source.CanvasTemplateJson(), "canvas", null);
        Assert.Equal(("Standup", ws), (core.Templates(ws).Single().Name, saved.WorkspaceId));
        var made = core.CreatePageFromTemplate(core.Tree(ws).Pages.Single().SectionId, null, saved.Id);
        // Creating a page from the template fills in the current date. The text therefore starts
        // with the title and a date beginning "20".
        Assert.StartsWith("Standup 20", NvCore.ReadPage(core.PageDocument(made.Id)).Text);
        var used = core.UseTemplate(saved.Id, made.Id);
        Assert.Equal(("Standup", "canvas", saved.Id), (used.Title, used.Kind, used.TemplateId));

        using var target = core.OpenLivePage(PageEditorTests.NewPage(core), new PageEditorTests.Heard());
        // InsertTemplateContent returns one id per inserted box and fills {{date}} from the date
        // string passed in.
        Assert.Single(target.InsertTemplateContent(source.CanvasTemplateJson(), "canvas", "2024-05-01", "09:00"));
        Assert.Equal("Standup 2024-05-01", target.Info().Text);
        // Content that is not JSON throws Invalid.
        Assert.Throws<BoxException.Invalid>(() => target.InsertTemplateContent("not json", "canvas", "", ""));

        // A built-in template, as the app builds and inserts it.
        var now = new DateTime(2024, 5, 1, 9, 0, 0);
        using var meeting = core.OpenLivePage(PageEditorTests.NewPage(core), new PageEditorTests.Heard());
        // ContentJson builds the meeting layout, and LongDate and ShortTime supply the date and
        // time text.
        var ids = meeting.InsertTemplateContent(TemplateRules.ContentJson("builtin:meeting", now), "canvas", TemplateRules.LongDate(now), TemplateRules.ShortTime(now));
        // The meeting template makes three boxes. BoxesJson shows one placed at x 380 and one
        // holding an ordered list.
        Assert.Equal(3, ids.Length);
        Assert.Contains("Date: " + TemplateRules.LongDate(now), meeting.Info().Text);
        Assert.Contains("Action items", meeting.Info().Text);
        var boxes = meeting.BoxesJson(ids);
        Assert.Contains("\"x\":380", boxes);
        Assert.Contains("\"list\":\"orderedList\"", boxes);
    }

    [Fact]
    public void PresenceCarriesEachAnnouncedClientAsTheAppReadsIt()
    {
        using var core = PageEditorTests.SignedIn();
        var id = PageEditorTests.NewPage(core);
        using var mine = core.OpenLivePage(id, new PageEditorTests.Heard());
        using var other = core.OpenLivePage(id, new PageEditorTests.Heard());
        // No client has announced itself yet, so presence is empty.
        Assert.Empty(mine.Presence());
        other.AnnouncePresence(false);
        // Both live pages belong to Ada, so the other page's announcement reads as Ada with one
        // session. CanEdit is false, as announced.
        var person = Jalrivio.Windows.Data.PresenceRules.From(mine.Presence(), "").Single();
        Assert.Equal((core.User().Id, "Ada", false, 1), (person.Id, person.Name, person.CanEdit, person.Sessions));
    }

    [Fact]
    public void UploadedBytesComeBack()
    {
        using var core = PageEditorTests.SignedIn();
        var file = core.UploadFile(core.Workspaces().Single().Id, null, "notes.txt", new byte[] { 1, 2, 3 });
        Assert.Equal(new byte[] { 1, 2, 3 }, core.DownloadFile(file.Url).Bytes);
        // A file path that does not exist is refused.
        Assert.Throws<CoreException.Server>(() => core.DownloadFile("/files/nope/x.txt"));
    }
}
