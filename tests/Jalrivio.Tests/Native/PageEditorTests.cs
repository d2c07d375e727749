/*
 * End-to-end tests of the live page and box editor, plus helpers the other test classes reuse: a
 * listener that records callbacks, two task hook implementations, a signed-in Core and a fresh
 * page. A test opens a page from Core and creates a box with CreateBoxWithId. It then opens an
 * EditorSession on that box by its "box:" prefixed id, so the box must exist before its session.
 * Edits made in the session show up in the page document, the page info and search. Undo works at
 * both box and page level.
 */
using Jalrivio.Native;
using Xunit;

namespace Jalrivio.Tests.Native;

/// <summary>Pages, boxes and the box editor through the app's own Core, LivePage and EditorSession.</summary>
public class PageEditorTests
{
    /// <summary>
    /// Records every status and change callback a LivePage makes, so tests can check the first,
    /// last or count.
    /// </summary>
    internal sealed class Heard : LivePageListener
    {
        public readonly List<LiveStatus> Statuses = new();
        public readonly List<PageInfo> Changes = new();
        /// <summary>
        /// Each add takes a lock on its own list, so callbacks that arrive together cannot
        /// interleave inside List.Add.
        /// </summary>
        public void OnStatus(LiveStatus status) { lock (Statuses) Statuses.Add(status); }
        public void OnChange(PageInfo page) { lock (Changes) Changes.Add(page); }
    }

    /// <summary>
    /// Task hooks that only record Create calls. Restore always reports success, Title always
    /// returns null, and Delete and SetTitle do nothing.
    /// </summary>
    internal sealed class Tasks : TaskCallbacks
    {
        public readonly List<(string id, string title)> Made = new();
        /// <summary>
        /// Ids follow the number of recorded creates, so the first is "task-1". Calling NewId twice
        /// with no Create in between returns the same id.
        /// </summary>
        public string? NewId() => "task-" + (Made.Count + 1);
        public void Create(string id, string title, bool done) => Made.Add((id, title));
        public void Delete(string id) { }
        public bool Restore(string id) => true;
        public string? Title(string id) => null;
        public void SetTitle(string id, string title) { }
    }

    /// <summary>The app's box task hooks as its source carries them out: each a Core call.</summary>
    sealed class CoreTasks(Core core, string ws, string page) : TaskCallbacks
    {
        /// <summary>
        /// Titles this instance has created or renamed. Restore reports true only for ids found
        /// here, and Delete leaves their entries in place.
        /// </summary>
        readonly Dictionary<string, string> _titles = new();
        public string? NewId() => Guid.NewGuid().ToString();
        public void Create(string id, string title, bool done)
        {
            _titles[id] = title;
            core.CreateTaskWith(ws, new NewTaskInput(title, id, page, Done: done));
        }
        public void Delete(string id) => core.DeleteTask(id);
        public bool Restore(string id) => _titles.ContainsKey(id);
        public string? Title(string id) => _titles.GetValueOrDefault(id);
        public void SetTitle(string id, string title) => _titles[id] = title;
    }

    internal static Core SignedIn()
    {
        // Each call builds a new store and registers Ada with a fresh random address, so no two
        // tests share an account.
        var core = Core.WithStore("http://localhost:1", AccountTests.NewStore());
        core.Register("Ada", $"ada{Guid.NewGuid():N}@example.com", "pw");
        return core;
    }

    /// <summary>A page made as the tree's Queue calls make it, in a new notebook and section of the home workspace.</summary>
    internal static string NewPage(Core core, string title = "Notes")
    {
        // Each Queue call returns the new item's id, which the next call takes as its parent.
        var nb = core.QueueCreateNotebook(core.Workspaces().Single().Id, "Work", "", "private");
        return core.QueueCreatePage(core.QueueCreateSection(nb, null, "Plans", ""), title);
    }

    [Fact]
    public void TypeTwoLinesInABoxRenderThemAndUndo()
    {
        using var core = SignedIn();
        var heard = new Heard();
        using var page = core.OpenLivePage(NewPage(core), heard);
        // The Synced status has already been recorded by the time OpenLivePage returns.
        Assert.IsType<LiveStatus.Synced>(heard.Statuses.Single());

        var id = NvCore.NewBoxId();
        page.CreateBoxWithId(id, 40, 60, 320, 1);
        using var box = EditorSession.OpenLive(page, "box:" + id, new Tasks());
        box.InsertText("Groceries");
        box.Key("Enter");
        // Typing "- " at the start of the second line turns it into a bullet item. The view text
        // therefore shows "milk" without the dash, and the line's marker is "•".
        box.InsertText("- milk");

        var view = box.ViewRender().View;
        Assert.Equal("Groceries\nmilk", view.Text);
        Assert.Equal("bulletList", view.Lines[1].Containers[0]);
        Assert.Equal("•", view.Lines[1].Marker);
        // The typed text also reaches the page's own document, not only the box session.
        Assert.Contains("milk", NvCore.ReadPage(page.Document()).Text);
        // The listener's latest change lists the one box just created.
        Assert.Equal(id, heard.Changes.Last().Boxes.Single().Id);

        // Box undo takes back only the last insert, leaving the first line and the line break.
        Assert.True(box.Undo());
        Assert.Equal("Groceries\n", box.ViewState().Text);
        page.Close();
        Assert.IsType<LiveStatus.Ended>(heard.Statuses.Last());
    }

    [Fact]
    public void PageUndoTakesBackTextTypedInALiveBoxAndRedoBringsItBack()
    {
        using var core = SignedIn();
        var heard = new Heard();
        using var page = core.OpenLivePage(NewPage(core), heard);
        var ws = core.Workspaces().Single().Id;
        page.CreateBoxWithId("n", 0, 0, 300, 0);
        using var box = EditorSession.OpenLive(page, "box:n", new Tasks());
        box.InsertText("Pick up ");
        box.InsertText("zucchini");
        // Search finds the typed word while the page is still open.
        Assert.Single(core.Search(ws, "zucchini", null).Pages);

        // The change count is kept so the test can check that the undo notified the listener.
        var heardBefore = heard.Changes.Count;
        Assert.True(page.Undo()); // the run of typing is one page step
        Assert.Equal("", box.ViewRender().View.Text);
        Assert.DoesNotContain("zucchini", box.State().DocJson);
        Assert.DoesNotContain("zucchini", NvCore.ReadPage(page.Document()).Text);
        // The search index drops the word once the undo has run.
        Assert.Empty(core.Search(ws, "zucchini", null).Pages);
        Assert.True(heard.Changes.Count > heardBefore);
        // Undoing the typing leaves the box itself in place.
        Assert.Single(page.Info().Boxes);

        Assert.True(page.Redo());
        Assert.Equal("Pick up zucchini", box.ViewRender().View.Text);
        Assert.Contains("zucchini", NvCore.ReadPage(page.Document()).Text);
        // Page history holds the box creation and the typing run as two separate steps, and this
        // first undo removes the typing again.
        Assert.True(page.Undo());
        Assert.True(page.Undo()); // then the box's own step
        Assert.Empty(page.Info().Boxes);
    }

    [Fact]
    public void BoxesMoveUndoAndRefuseMistakes()
    {
        using var core = SignedIn();
        using var page = core.OpenLivePage(NewPage(core), new Heard());
        // An unknown page id is refused with status 404.
        Assert.Equal(404, Assert.Throws<CoreException.Server>(() => core.OpenLivePage("pg_unknown", new Heard())).status);
        page.CreateBoxWithId("a", 10, 10, 200, 0);
        page.MoveBox("a", 300, 40);
        Assert.Equal(300, page.Info().Boxes.Single().X);
        // Undoing a move puts the box back at its earlier x.
        Assert.True(page.Undo());
        Assert.Equal(10, page.Info().Boxes.Single().X);

        // Box ids must be unique on a page, and moving an unknown id throws rather than creating a
        // box.
        Assert.Throws<BoxException.Exists>(() => page.CreateBoxWithId("a", 0, 0, 100, 0));
        Assert.Throws<BoxException.NoSuchBox>(() => page.MoveBox("nope", 1, 1));
    }

    [Fact]
    public void ConvertToTaskTellsTheAppAndAnUnknownCommandIsRefused()
    {
        using var core = SignedIn();
        using var page = core.OpenLivePage(NewPage(core), new Heard());
        page.CreateBoxWithId("t", 0, 0, 300, 0);
        var tasks = new Tasks();
        using var box = EditorSession.OpenLive(page, "box:t", tasks);
        box.InsertText("Call Bo");
        // The created task takes its id from the hooks' NewId, so it is "task-1", and the page
        // then lists that id in TaskIds.
        Assert.True(box.Command("convertToTask", "{}"));
        Assert.Equal(("task-1", "Call Bo"), tasks.Made.Single());
        Assert.Equal("task-1", page.Info().TaskIds.Single());

        // An unknown command name throws instead of returning false.
        Assert.Throws<EditorException.UnknownCommand>(() => box.Command("makeCoffee", "{}"));
    }

    [Fact]
    public void UndoAndRedoOfATaskLineTakeItsTaskAwayAndBringItBack()
    {
        using var core = SignedIn();
        var (ws, pageId) = (core.Workspaces().Single().Id, NewPage(core));
        using var page = core.OpenLivePage(pageId, new Heard());
        page.CreateBoxWithId("p", 0, 0, 300, 0);
        // CoreTasks makes the box's task line a real Core task that the test can list and change.
        using var box = EditorSession.OpenLive(page, "box:p", new CoreTasks(core, ws, pageId));
        box.InsertText("Call the printer");
        Assert.True(box.Key("Mod+Enter"));
        // The task is marked done in Core, outside the editor, so the redo check can show the
        // restored task keeps that state.
        var task = core.UpdateTask(Assert.Single(core.Tasks(ws)).Id, new TaskChanges(Done: true));

        // Undoing the conversion deletes the task from Core. Redoing brings back the same id,
        // title and done flag.
        Assert.True(box.Undo());
        Assert.Empty(core.Tasks(ws));
        Assert.True(box.Redo());
        var back = Assert.Single(core.Tasks(ws));
        Assert.Equal((task.Id, "Call the printer", true), (back.Id, back.Title, back.Done));
    }

    [Fact]
    public void EditorKeysAndListCommandsAsTheViewSendsThem()
    {
        using var core = SignedIn();
        using var page = core.OpenLivePage(NewPage(core), new Heard());
        page.CreateBoxWithId("k", 0, 0, 300, 0);
        var tasks = new Tasks();
        using var box = EditorSession.OpenLive(page, "box:k", tasks);
        box.InsertText("- a");
        box.Key("Enter");
        box.InsertText("b");

        Assert.True(box.Command("indent", "{}"));
        // After indent the second item sits in a nested list, so its line reports four containers.
        Assert.Equal(4, box.ViewRender().View.Lines[1].Containers.Length);
        Assert.True(box.Command("outdent", "{}"));
        // Alt+Shift+ArrowUp moves the current line up, putting b above a.
        Assert.True(box.Key("Alt+Shift+ArrowUp"));
        Assert.Equal("b\na", box.ViewRender().View.Text);
        // The editor does not handle Escape, so Key returns false.
        Assert.False(box.Key("Escape"));

        // A selection is placed in the first line, which now holds "b", before converting it.
        box.SetViewSelection(0, 1);
        Assert.True(box.Key("Mod+Enter"));
        Assert.Equal(("task-1", "b"), tasks.Made.Single());
        // The converted line renders as a task reference.
        Assert.Equal("taskRef", box.ViewRender().View.Lines[0].Kind);
    }

    [Fact]
    public void PageMarkdownReadsTheDocument()
    {
        using var core = SignedIn();
        var id = NewPage(core);
        using var page = core.OpenLivePage(id, new Heard());
        page.CreateBoxWithId("m", 0, 0, 300, 0);
        using var box = EditorSession.OpenLive(page, "box:m", new Tasks());
        box.InsertText("# Plan");
        // PageMarkdown takes its heading from the title argument, not from the page's stored
        // title. The box's markdown follows after a blank line.
        var md = NvCore.PageMarkdown(core.PageDocument(id), "Week", new());
        Assert.Equal("# Week\n\n# Plan", md);
        // Bytes that are not a page document throw InvalidPage.
        Assert.Throws<CoreException.InvalidPage>(() => NvCore.ReadPage(new byte[] { 1, 2, 3 }));
    }
}
