/*
 * Drives EditorSession over a live page with typed text, keys and JSON-argument commands, then
 * reads results from the view and suggestion, the document JSON through DocInfo, the page's info
 * and markdown, and backlinks. Each test uses the PageEditorTests helpers and edits the one box
 * Box creates; refused commands return false and must leave text and table shape unchanged.
 */
using Jalrivio.Native;
using Jalrivio.Windows.Text;
using Xunit;

namespace Jalrivio.Tests.Native;

/// <summary>The box editor's suggestions, page links, mentions, tables, callouts and toggles through EditorSession over a live page.</summary>
public class EditorSuggestTableTests
{
    /// <summary>
    /// Creates the box with id b and opens an editor on it by the key box:b, which the second test
    /// reuses to reopen the box.
    /// </summary>
    static EditorSession Box(LivePage page)
    {
        page.CreateBoxWithId("b", 0, 0, 320, 0);
        return EditorSession.OpenLive(page, "box:b", new PageEditorTests.Tasks());
    }

    [Fact]
    public void SlashBracketsAndAtOpenTheSuggestionTheMenuReads()
    {
        using var core = PageEditorTests.SignedIn();
        using var page = core.OpenLivePage(PageEditorTests.NewPage(core), new PageEditorTests.Heard());
        using var box = Box(page);
        box.InsertText("/ca");
        var s = box.ViewRender().Suggestion!;
        // The suggestion spans the trigger as well as the query, so "/ca" runs from 0 to 3, and
        // the slash items narrow to Callout alone.
        Assert.Equal((SuggestionTrigger.Slash, "ca", 0u, 3u), (s.Trigger, s.Query, s.ViewFrom, s.ViewTo));
        Assert.Equal(new[] { "Callout" }, s.SlashItems);
        Assert.Equal("Callout", s.Items.Single().Id);
        Assert.True(box.Key("Escape"));
        Assert.Null(box.ViewRender().Suggestion);

        box.Key("Enter");
        box.InsertText("see [[Road ma");
        Assert.Equal((SuggestionTrigger.PageLink, "Road ma"), (box.ViewRender().Suggestion!.Trigger, box.ViewRender().Suggestion!.Query));
        box.InsertText("]] and @ad");
        // ViewFrom counts the first line and its break: "/ca" and the break take offsets 0 to 3,
        // the second line starts at 4, and "@" sits 20 characters into "see [[Road ma]] and @ad",
        // giving 24.
        Assert.Equal((SuggestionTrigger.Mention, "ad", 24u), (box.ViewRender().Suggestion!.Trigger, box.ViewRender().Suggestion!.Query, box.ViewRender().Suggestion!.ViewFrom));
    }

    [Fact]
    public void APickedPageLinkShowsInBacklinksAndAMentionIsKept()
    {
        using var core = PageEditorTests.SignedIn();
        var target = PageEditorTests.NewPage(core, "Roadmap");
        var id = PageEditorTests.NewPage(core);
        using var page = core.OpenLivePage(id, new PageEditorTests.Heard());
        using (var box = Box(page))
        {
            box.InsertText("see [[Road");
            Assert.True(box.Command("pickPage", $"{{\"id\":\"{target}\"}}"));
            box.InsertText(" with @ad");
            Assert.True(box.Command("pickMention", "{\"id\":\"u1\",\"title\":\"Ada\"}"));
            // Each picked link or mention collapses to one object-replacement character, replacing
            // "[[Road" and "@ad"; that puts the atoms at offsets 4 and 11 below.
            Assert.Equal("see \uFFFC with \uFFFC", box.ViewRender().View.Text);
            Assert.Null(box.ViewRender().Suggestion);
        }
        Assert.Equal(id, core.Backlinks(target).Single().PageId);

        // Reopening by the same key without creating a box shows the atoms were stored in the
        // page, not only in the first session.
        using var again = EditorSession.OpenLive(page, "box:b", new PageEditorTests.Tasks());
        var atoms = again.ViewRender().View.Lines.Single().Atoms;
        Assert.Equal(new[] { ("pageLink", 4u), ("mention", 11u) }, atoms.Select(a => (a.Kind, a.Offset)));
        Assert.Contains($"\"pageId\":\"{target}\"", atoms[0].AttrsJson);
        Assert.Contains("\"label\":\"Ada\"", atoms[1].AttrsJson);
        // After the chord built from "a" with the first flag set, Copy spells each atom out: the
        // link with the target's title Roadmap, not the typed Road, and the mention with its
        // label.
        again.Key(InputMap.ChordOf("a", true, false, false)!);
        Assert.Equal("see [[Roadmap]] with @Ada", again.Copy().Text);
        Assert.IsType<NodeKind.Mention>(page.Info().Content.Last().Nodes[0].Children[3].Kind);
        Assert.Equal("see [[Roadmap]] with @Ada", NvCore.PageMarkdown(page.Document(), "", new()));
        Assert.Equal("see [[Roadmap]] with @Ada", page.Info().Text);
    }

    [Fact]
    public void ATableIsInsertedTypedGrownMergedAndRemoved()
    {
        using var core = PageEditorTests.SignedIn();
        using var page = core.OpenLivePage(PageEditorTests.NewPage(core), new PageEditorTests.Heard());
        using var box = Box(page);
        string Shapes() => TableTools.Shapes(DocInfo.Parse(box.State().DocJson).Tables);
        Assert.Null(box.TableState());
        Assert.True(box.Command("insertTable", "{\"rows\":2,\"cols\":2,\"header\":true}"));
        box.InsertText("Name");
        Assert.True(box.Key("Tab"));
        box.InsertText("Role");
        Assert.Equal(new TableState(true, false, false), box.TableState());
        Assert.Equal(new[] { "table", "tableRow", "tableHeader" }, box.ViewRender().View.Lines[1].Containers);

        Assert.True(box.Command("addRowAfter", "{}"));
        Assert.True(box.Command("addColumnAfter", "{}"));
        Assert.Equal("3x3", Shapes());
        // Row 1, columns 0 to 2, is the whole second row of the 3x3 table, so the merge makes one
        // spanning cell, counted once by Merged.
        Assert.True(box.Command("mergeCells", "{\"r1\":1,\"c1\":0,\"r2\":1,\"c2\":2}"));
        Assert.Equal(1, TableTools.Merged(DocInfo.Parse(box.State().DocJson).TableSpans));
        Assert.True(box.TableState()!.CanSplit);
        Assert.IsType<NodeKind.Table>(page.Info().Content.Last().Nodes[0].Kind);
        Assert.StartsWith("| Name | Role |  |\n| --- | --- | --- |\n|  |", NvCore.PageMarkdown(page.Document(), "", new()));

        Assert.True(box.Command("deleteTable", "{}"));
        Assert.Equal("", Shapes());
        Assert.Null(box.TableState());
    }

    [Fact]
    public void ACalloutAndAToggleComeFromTheSlashMenu()
    {
        using var core = PageEditorTests.SignedIn();
        using var page = core.OpenLivePage(PageEditorTests.NewPage(core), new PageEditorTests.Heard());
        using var box = Box(page);
        box.InsertText("/call");
        Assert.True(box.Key("Enter"));
        box.InsertText("Heads up");
        box.Key("Enter");
        // After the two Enters, "More" no longer sits in the callout, as the containers below
        // show.
        box.Key("Enter");
        box.InsertText("More");
        // With no slash typed, picking Toggle still turns the current line into the toggle's
        // summary and adds an empty content line.
        Assert.True(box.Command("pickSlash", "{\"title\":\"Toggle\"}"));

        var view = box.ViewRender().View;
        Assert.Equal("Heads up\nMore\n", view.Text);
        Assert.Equal(new[] { "callout" }, view.Lines[0].Containers);
        Assert.Equal(new[] { "details", "detailsSummary" }, view.Lines[1].Containers);
        Assert.Equal(new[] { "details", "detailsContent" }, view.Lines[2].Containers);
        var doc = DocInfo.Parse(box.State().DocJson);
        Assert.Equal((1, true), (doc.CalloutLines.Single(), doc.DetailsOpen.Single()));
    }

    [Fact]
    public void EnterPassesAMentionMenuWithNothingToPickAndARefusedSlashPickKeepsTheTyping()
    {
        using var core = PageEditorTests.SignedIn();
        using var page = core.OpenLivePage(PageEditorTests.NewPage(core), new PageEditorTests.Heard());
        using var box = Box(page);
        box.InsertText("hi @zz");
        // "@zz" matches nothing, so Enter is taken as a plain line break and the typed text stays
        // as it was.
        Assert.True(box.Key("Enter"));
        Assert.Equal("hi @zz\n", box.ViewRender().View.Text);

        Assert.True(box.Command("insertTable", "{\"rows\":1,\"cols\":1,\"header\":false}"));
        box.InsertText("/tog");
        // The caret is now in the 1x1 table's cell, where a toggle is refused and the typed "/tog"
        // remains as text.
        Assert.False(box.Command("pickSlash", "{\"title\":\"Toggle\"}"));
        Assert.Equal("hi @zz\n/tog\n", box.ViewRender().View.Text);
    }

    [Fact]
    public void DeletingTheRowAMergedCellStartsInAndADividerInACellKeepEveryRowsCells()
    {
        using var core = PageEditorTests.SignedIn();
        using var page = core.OpenLivePage(PageEditorTests.NewPage(core), new PageEditorTests.Heard());
        using var box = Box(page);
        int[] Rows() => DocInfo.Parse(box.State().DocJson).Tables.Single().Select(r => r.Count).ToArray();
        Assert.True(box.Command("insertTable", "{\"rows\":3,\"cols\":2,\"header\":false}"));
        box.InsertText("a");
        Assert.True(box.Command("mergeCells", "{\"r1\":0,\"c1\":0,\"r2\":1,\"c2\":0}"));
        // The caret sits in row 0, where the cell merged over rows 0 and 1 of column 0 begins;
        // deleting it leaves two rows of two cells and keeps "a" first.
        Assert.True(box.Command("deleteRow", "{}"));
        Assert.Equal(new[] { 2, 2 }, Rows());
        Assert.StartsWith("| a |  |", NvCore.PageMarkdown(page.Document(), "", new()));

        Assert.False(box.Command("pickSlash", "{\"title\":\"Divider\"}"));
        Assert.Equal(new[] { 2, 2 }, Rows());
    }

    [Fact]
    public void ACodeBlocksLanguageIsInTheDocumentItsHeaderReads()
    {
        using var core = PageEditorTests.SignedIn();
        using var page = core.OpenLivePage(PageEditorTests.NewPage(core), new PageEditorTests.Heard());
        using var box = Box(page);
        box.InsertText("let x = 1;");
        Assert.True(box.Command("toggleCodeBlock", "{}"));
        Assert.True(box.Command("setCodeLanguage", "{\"id\":\"rust\"}"));
        // The language set on the code block lives in the document JSON, read back through
        // DocInfo's CodeLanguage.
        Assert.Equal(new[] { "rust" }, DocInfo.Parse(box.State().DocJson).CodeLanguage);
    }
}
