/*
 * Exercises the sample notes source on its own, with no window: opening notebooks and pages,
 * building and reshaping the section tree, reordering notebooks, tasks across their views, the
 * inbox, tags, calendar, sharing and page locking. Each test builds a fresh SampleNotesSource, so
 * no state carries between tests. The tree assertions find sections at any depth through Flatten
 * and AllSections. The task assertions read TasksVersion before and after a call to tell whether
 * it changed anything.
 */
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using Xunit;

namespace Jalrivio.Tests.Windows;

/// <summary>The sample source's jobs that run without a window.</summary>
public class SampleNotesSourceTests
{
    /// <summary>
    /// Walks the tree depth first, putting each section before its children: A holding B, which
    /// holds C, yields A, B, C.
    /// </summary>
    private static IEnumerable<Section> Flatten(IEnumerable<Section> sections) =>
        sections.SelectMany(s => Flatten(s.Children).Prepend(s));

    /// <summary>
    /// Covers every notebook, so a section moved under another is still found by id.
    /// </summary>
    private static IEnumerable<Section> AllSections(SampleNotesSource src) =>
        src.Notebooks.SelectMany(n => Flatten(n.Sections));

    [Fact]
    public void OpenANotebookAndAPage()
    {
        var src = new SampleNotesSource();
        var changed = 0;
        // Counts Changed raises, so the check below proves one selection fires exactly one event.
        src.Changed += (_, _) => changed++;

        src.SelectNotebook("look");
        Assert.Equal("look", src.CurrentNotebookId);
        Assert.Equal(1, changed);

        var page = src.GetPage("canvas")!;
        Assert.Equal("Canvas", page.Title);
        Assert.Equal("Look reference", page.NotebookName);
        Assert.Equal(PageState.Live, page.State);
        Assert.Equal(5, page.Boxes.Count);
        // A second page is read here so that colour and rule lines are checked on a page other
        // than canvas.
        Assert.Equal((PageColour.Blue, RuleLines.Grid), (src.GetPage("settings-ink")!.Colour, src.GetPage("settings-ink")!.Rules));

        // A notebook id that matches nothing falls back to the first notebook; an unknown page is null.
        src.SelectNotebook("no-such-notebook");
        // The sample holds a single notebook, "look", which is why the fallback lands on it.
        Assert.Equal("look", src.CurrentNotebookId);
        Assert.Null(src.GetPage("no-such-page"));
    }

    [Fact]
    public async Task CreateRenameMoveAndDeleteASectionAndAPage()
    {
        var src = new SampleNotesSource();
        // A null parent puts the section at the top of the notebook, which is why the check below
        // looks only at the notebook's own Sections.
        var section = (await src.CreateSection("look", null, "Plans")).Id!;
        Assert.Contains(src.Notebooks.Single().Sections, s => s.Id == section && s.Name == "Plans");

        var page = (await src.CreatePage(section, "Roadmap")).Id!;
        Assert.Equal("Roadmap", src.GetPage(page)!.Title);
        // A page made without a title is called Untitled.
        var untitled = (await src.CreatePage(section, "")).Id!;
        Assert.Equal("Untitled", src.GetPage(untitled)!.Title);

        await src.Rename(ContentsKind.Section, section, "Plans 2027");
        await src.Rename(ContentsKind.Page, page, "Roadmap 2027");
        // The section is looked up through the whole tree, because later steps move it under
        // another section.
        Assert.Equal("Plans 2027", AllSections(src).Single(s => s.Id == section).Name);
        Assert.Equal("Roadmap 2027", src.GetPage(page)!.Title);

        // A duplicated section's pages take ids of their own.
        var copy = (await src.Duplicate(ContentsKind.Section, section)).Id!;
        // The copy keeps the pages in their order, renamed titles included.
        var copies = AllSections(src).Single(s => s.Id == copy).Pages;
        Assert.Equal(["Roadmap 2027", "Untitled"], copies.Select(p => src.GetPage(p.Id)!.Title));
        Assert.DoesNotContain(copies, p => p.Id == page || p.Id == untitled);

        // Index 0 into "empty", which starts with no pages, leaves the moved page as its only one.
        var moved = await src.MoveTo(ContentsKind.Page, page, "look", "empty", 0);
        Assert.Null(moved.Error);
        Assert.Equal([page], AllSections(src).Single(s => s.Id == "empty").Pages.Select(p => p.Id));
        Assert.DoesNotContain(AllSections(src).Single(s => s.Id == section).Pages, p => p.Id == page);

        // A null index puts the section after the target's existing children, which is what
        // Children.Last() checks.
        await src.MoveTo(ContentsKind.Section, section, "look", "corpus", null);
        Assert.Equal(section, AllSections(src).Single(s => s.Id == "corpus").Children.Last().Id);

        // Moving a page that isn't there says so and changes nothing.
        Assert.Equal("That page is gone.", (await src.MoveTo(ContentsKind.Page, "no-such-page", "look", "empty", 0)).Error);

        await src.Delete(ContentsKind.Page, page);
        Assert.DoesNotContain(AllSections(src).SelectMany(s => s.Pages), p => p.Id == page);
        await src.Delete(ContentsKind.Section, section);
        Assert.DoesNotContain(AllSections(src), s => s.Id == section);
        // A deleted section is listed in the trash under its own id.
        Assert.Contains((await src.LoadTrash()).Items, t => t.Id == section);
    }

    [Fact]
    public async Task ANotebookMovesUpAmongTheOthers()
    {
        var src = new SampleNotesSource();
        // Each new notebook goes after the others, giving look, Work, Home.
        var work = (await src.CreateNotebook("Work")).Id!;
        var home = (await src.CreateNotebook("Home")).Id!;

        // The notebook's own id is the target with no section; index 0 turns look, Work, Home into
        // Home, look, Work.
        Assert.Null((await src.MoveTo(ContentsKind.Notebook, home, home, null, 0)).Error);
        Assert.Equal([home, "look", work], src.Notebooks.Select(n => n.Id));
    }

    [Fact]
    public async Task AddATaskAndCompleteIt()
    {
        var src = new SampleNotesSource();
        // The due date is today's local date as yyyy-MM-dd, so the new task falls in the Today
        // view.
        var today = DateOnly.FromDateTime(DateTime.Now).ToString("yyyy-MM-dd");
        var before = src.TasksVersion;

        // A title of spaces is refused before anything is made.
        Assert.Equal("Give the task a title.", await src.AddTask(Task("   ", today)));
        Assert.Equal(before, src.TasksVersion);

        Assert.Null(await src.AddTask(Task("Book the venue", today)));
        // Single() also proves that adding the task made one entry, not two.
        var made = src.GetTaskGroups(TaskViewKind.Today).SelectMany(g => g.Tasks).Single(t => t.Title == "Book the venue");
        Assert.Equal(("Today", DueTone.Today, false), (made.DueLabel, made.Tone, made.Done));
        Assert.Contains(src.GetTaskGroups(TaskViewKind.MyTasks).SelectMany(g => g.Tasks), t => t.Id == made.Id);

        // The patch sets only Done, so the task keeps the rest of its fields.
        src.UpdateTask(made.Id, new TaskPatch(Done: true));
        Assert.All(new[] { TaskViewKind.Today, TaskViewKind.MyTasks, TaskViewKind.All },
            v => Assert.True(src.GetTaskGroups(v).SelectMany(g => g.Tasks).Single(t => t.Id == made.Id).Done));
        Assert.True(src.TasksVersion > before);

        // Fills only the title and due date; every other field is left empty.
        static NewTask Task(string title, string due) =>
            new(title, "", 0, due, null, null, null, null, [], null!);
    }

    [Fact]
    public void TaskGroupsPerView()
    {
        var src = new SampleNotesSource();
        // Both helpers ask the source again on each call, so a later count sees deletions.
        string[] Titles(TaskViewKind v) => [.. src.GetTaskGroups(v).Select(g => g.Title)];
        int Count(TaskViewKind v) => src.GetTaskGroups(v).Sum(g => g.Tasks.Count);

        // Each Upcoming group's Count matches the tasks it lists.
        Assert.All(src.GetTaskGroups(TaskViewKind.Upcoming), g => Assert.Equal(g.Count, g.Tasks.Count));
        Assert.Equal(["Sunday 22 Nov", "Monday 23 Nov"], Titles(TaskViewKind.Upcoming));
        Assert.Empty(src.GetTaskGroups(TaskViewKind.Team));
        Assert.Contains(src.GetTaskGroups(TaskViewKind.Today), g => g.IsOverdue);

        var all = Count(TaskViewKind.All);
        var version = src.TasksVersion;
        // Deleting a task nobody has is no change at all.
        src.DeleteTask("no-such-task");
        Assert.Equal(version, src.TasksVersion);

        // "t-launch" is a task the sample starts with.
        src.DeleteTask("t-launch");
        // Every view is checked, so the task is gone from each list that could show it.
        Assert.All(Enum.GetValues<TaskViewKind>(),
            v => Assert.DoesNotContain(src.GetTaskGroups(v).SelectMany(g => g.Tasks), t => t.Id == "t-launch"));
        Assert.True(src.TasksVersion > version);
        Assert.True(Count(TaskViewKind.All) < all);
    }

    [Fact]
    public async Task TheInboxLoadsAndMarksAllRead()
    {
        var inbox = new global::Jalrivio.Windows.Views.InboxState(new SampleNotesSource());
        // Load has to finish before Items, Unread and NextBefore hold anything.
        await inbox.Load();
        Assert.Null(inbox.Failure);
        Assert.Equal(5, inbox.Items.Count);
        Assert.Equal(3, inbox.Unread);
        // The sample's inbox is one page: no cursor to an older one.
        Assert.Equal("", inbox.NextBefore);

        inbox.MarkAll();
        Assert.Equal(0, inbox.Unread);
    }

    [Fact]
    public async Task SettingsMakesANewTagWithItsColour()
    {
        INotesSource src = new SampleNotesSource();
        // A null answer means success; the leading # is dropped from the name and the colour is
        // stored in lower case.
        Assert.Null(await src.CreateTag("#Errands", "#34C759"));
        Assert.Equal("#34c759", src.Tags().Single(t => t.Name == "Errands").Color);
        // The duplicate check ignores case, so "errands" clashes with "Errands".
        Assert.Equal("There is already a tag with that name.", await src.CreateTag("errands", "#000000"));
    }

    [Fact]
    public void UndatedTasksReachTheCalendarsNoDateTray() =>
        Assert.Contains(new SampleNotesSource().CalendarTasks(false), t => t.Due is null);

    [Fact]
    public async Task SharedPagesAndTheLockStateAreWhatTheSampleHolds()
    {
        INotesSource src = new SampleNotesSource();
        Assert.Equal(["shared-q4"], src.SharedWithMe.Select(s => s.Id));
        // A fresh sample has no locked pages password, so Lock page offers to set one.
        Assert.Equal(new LockInfo(false, false, 0), src.LockState);
        // Setting a password and then locking one page moves the state from (false, false, 0) to
        // (true, true, 1).
        await src.SetLockPassword("pw", null!);
        await src.LockPage("canvas");
        Assert.Equal(new LockInfo(true, true, 1), src.LockState);
    }
}
