/*
 * Serves a fixed, in-memory sample workspace of notebooks, pages, tasks, teams, tags and sharing
 * data, built in the constructor and read back through simple lookups. The constructor builds one
 * notebook whose Corpus section holds nine pages and whose second section is empty, seeds each
 * page's canvas boxes, and builds fixed task groups for each task view. When constructed offline
 * it also adds a "uitest" page whose boxes can be created, moved, resized, restacked and deleted.
 * Every box edit goes through EditBoxes, which copies the page's box list, applies the edit and
 * stores a new page record. Offline-created tasks live in _made and are the only tasks FindTask
 * can return.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using Jalrivio.Native;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Data;

/// <summary>Sample notes tree.</summary>
public sealed partial class SampleNotesSource : INotesSource
{
    public Workspace Workspace { get; private set; } = new Workspace("Workspace", "D", "DU", "Demo User", "demo@example.com");

    /// <summary>
    /// The single entry's id matches the initial value of _wsId below.
    /// </summary>
    public IReadOnlyList<WorkspaceInfo> Workspaces { get; private set; } = new[] { new WorkspaceInfo("sample", "Workspace", "owner") };

    private string _wsId = "sample";

    // Page id → page.
    private readonly Dictionary<string, NotePage> _pages = new();
    /// <summary>
    /// Filled only by CreateTask, so tasks that exist only inside the constructor's task groups are
    /// never found through FindTask.
    /// </summary>
    private readonly Dictionary<string, TaskItem> _made = new();
    private readonly Dictionary<string, List<InkStroke>> _ink = new();
    /// <summary>
    /// Each entry pairs an undo stack with a redo stack, and every element of either stack is a
    /// whole list of strokes rather than a single stroke.
    /// </summary>
    private readonly Dictionary<string, (Stack<List<InkStroke>> Undo, Stack<List<InkStroke>> Redo)> _inkHistory = new();
    private readonly Dictionary<string, string> _seedText = new();
    private readonly List<TemplateItem> _savedTemplates = new()
    {
        new("t-weekly", "Weekly review", "🗓️", "Saved template", false, false, false, false, null),
        new("t-one", "1:1 notes", "💬", "Saved template", false, true, false, false, null),
    };
    private IReadOnlyList<QuietWindow> _quiet = Array.Empty<QuietWindow>();
    /// <summary>
    /// Each view's filter is built by passing a lambda to Query that fills in the filter object.
    /// </summary>
    private readonly List<SavedView> _savedViews = new()
    {
        new SavedView("view-urgent", "Urgent this week", Query(s =>
        {
            // Priorities 1 and 2 are both accepted, and the view keeps tasks due this week and
            // sorts them by priority.
            s.Priority.Add(1); s.Priority.Add(2);
            s.Due = TaskDueFilter.Week; s.Sort = TaskSort.Priority;
        }), false, Me, 1),
        new SavedView("view-mine", "Mine, by page", Query(s =>
        {
            s.Assignee.Add("me"); s.Group = TaskGrouping.Page;
        }), true, Me, 2),
    };
    private readonly List<DateTimeOffset> _feedbackSent = new();
    private readonly List<string> _feedbackLog = new();
    private readonly Dictionary<string, NotePage> _trashedPages = new();
    private readonly Dictionary<string, (byte[] Bytes, string ContentType)> _uploads = new();
    private readonly List<SThread> _threads = new();
    private readonly Dictionary<string, List<(string Id, string Origin, string NotebookId, DateTimeOffset At, string? Note)>> _versions = new();
    private readonly Dictionary<string, List<ShareEntry>> _shares = new();
    private readonly Dictionary<string, List<InviteEntry>> _invites = new();
    private readonly Dictionary<string, string> _icons = new();
    private readonly HashSet<string> _lockedPages = new();
    private List<SharedPageInfo> _sharedWithMe = new()
    {
        new SharedPageInfo("shared-q4", "Q4 launch plan", "🚀", "ws-sam", "Sam's workspace", true, "Sam Rivera"),
    };
    private readonly List<TrashRec> _trash = new();
    private readonly Dictionary<string, string> _desc = new();
    private readonly Dictionary<string, (string? Due, string? Target)> _extra = new();
    private readonly Dictionary<string, Extra> _x = new();
    /// <summary>
    /// Seeded with three task ids for the "tasks" page; CreateTask appends further ids through
    /// OnPage.
    /// </summary>
    private readonly Dictionary<string, List<string>> _onPage = new()
    {
        ["tasks"] = new() { "t-welcome", "t-notes", "t-slow" },
    };
    private readonly List<TagInfo> _tagList = new()
    {
        new TagInfo("tag-launch", "launch", "#ef4444"),
        new TagInfo("tag-docs", "docs", "#3b82f6"),
    };
    /// <summary>
    /// Only "team-web" has a parent, "team-eng", and its label carries the parent's name as a path.
    /// </summary>
    private readonly List<TeamInfo> TeamList = new()
    {
        new TeamInfo("team-staff", "Staff", "Staff", "#0ea5e9", null, 0),
        new TeamInfo("team-design", "Design", "Design", "#a855f7", null, 0),
        new TeamInfo("team-eng", "Engineering", "Engineering", "#22c55e", null, 0),
        new TeamInfo("team-web", "Web", "Engineering › Web", "#16a34a", "team-eng", 0),
    };
    /// <summary>
    /// Only the staff and engineering teams have member lists; the design and web teams have no
    /// entry at all.
    /// </summary>
    private readonly Dictionary<string, List<string>> _teamMembers = new()
    {
        ["team-staff"] = new() { Me, "u2" },
        ["team-eng"] = new() { Me },
    };
    private readonly Dictionary<string, string> _assignedTo = new();
    private string _color = "#f59e0b";
    private NotificationPrefs _notes = new("Europe/London", true, "09:00", false, "08:00");
    private readonly List<ActivityItem> _activity = new();
    private readonly List<ConnectedAppInfo> _apps = new()
    {
        new ConnectedAppInfo("chatgpt", "ChatGPT", "Read and write notes", "2026-11-02T10:00:00Z", "2026-11-20T09:30:00Z"),
        new ConnectedAppInfo("claude", "Claude", "Read notes", "2026-11-10T16:20:00Z", null),
    };
    private readonly Dictionary<string, string> _links = new();
    private readonly List<MemberInfo> _people = new(SampleMembers);
    private readonly List<PendingInviteInfo> _pending = new()
    {
        new PendingInviteInfo("jordan@example.com", "member", "2026-12-07T09:00:00Z"),
    };
    private readonly Dictionary<string, List<string>> _nbShares = new();
    /// <summary>
    /// Read once when the object is created; only the exact value "1" sets it.
    /// </summary>
    private readonly bool _forcedOffline = Environment.GetEnvironmentVariable("JALRIVIO_FORCE_OFFLINE") == "1";
    private readonly Dictionary<string, (bool, List<(string, bool)>)> _templateScopes = new();
    private readonly Dictionary<string, string> _sectionDefaults = new();
    private readonly Dictionary<string, List<GrantInfo>> _grants = new();

    public SampleNotesSource(bool offline = false)
    {
        // Set before any page is seeded, because the offline-only "uitest" page below and every
        // box edit depend on it.
        Offline = offline;
        var corpus = new Section("corpus", "Corpus", "#ec4899", new[]
        {
            new PageSummary("canvas", "Canvas", 1, null),
            new PageSummary("sandbox", "Sandbox", 1, null),
            new PageSummary("blocks", "Blocks", 0, null),
            new PageSummary("lists", "Lists", 0, null),
            new PageSummary("tasks", "Tasks", 2, null),
            new PageSummary("settings-ink", "Settings and ink", 0, null),
            new PageSummary("document", "Document page", 0, null),
            new PageSummary("geometry", "Geometry", 0, null),
            new PageSummary("converted", "Converted", 0, null),
        }, Array.Empty<Section>());
        // "Empty section" renders the section row for a section with no pages.
        var empty = new Section("empty", "Empty section", "#14b8a6", Array.Empty<PageSummary>(), Array.Empty<Section>());
        // SearchPages walks this tree, so pages seeded into _pages but absent from these sections,
        // such as "uitest", never appear in search results.
        Notebooks = new[] { new Notebook("look", "Look reference", "L", "#ec4899", false, new[] { corpus, empty }, GrantLevel.Manage) };
        // These three task instances are shared by several view groups below, so the same objects
        // appear under Today, My tasks and All.
        var launch = MakeTask("t-launch", "Review the launch checklist", 1, "Yesterday", DueTone.Overdue, null, "Staff");
        var welcome = MakeTask("t-welcome", "Try checking off this task — it also completes on the Tasks dashboard", 2, "Today", DueTone.Today, "Welcome 👋", null);
        var notes = MakeTask("t-notes", "Send the meeting notes to the team", 2, "Today", DueTone.Today, "Weekly sync · Saturday 21 November", null);
        _pages["canvas"] = new NotePage("canvas", "Canvas", "Edited 10m ago by you", "Look reference", "#ec4899", new[] { "Corpus" },
            PageColour.None, RuleLines.None, new[]
        {
            new CanvasBox(20, 306, 240, false, new[] { new BoxBlock(BlockKind.Paragraph, "Same place as a, id breaks the tie") }, null, null, 0),
            new CanvasBox(20, 337, 240, false, new[] { new BoxBlock(BlockKind.Heading1, "Left lower") }, null, null, 0),
            new CanvasBox(20, 371, 280, false, new[] { new BoxBlock(BlockKind.Task, "",
                new TaskItem("t-box", "", false, 0, null, DueTone.None, false, null, null, "DU", Array.Empty<string>(), 0, 0, null)) }, null, null, 0),
            new CanvasBox(20, 381, 240, false, new[] { new BoxBlock(BlockKind.Paragraph, "Box a") }, null, null, 0),
            new CanvasBox(500, 330, 260, false, new[] { new BoxBlock(BlockKind.Heading2, "Right lower"), new BoxBlock(BlockKind.Paragraph, "Box c") }, null, null, 0),
        }, OpenTasks: 1, Comments: 0);
        // Only the offline constructor adds this page, and it is the one page for which
        // CanEditBoxes returns true.
        if (offline)
        {
            // Editing target: two plain text boxes. Only exists offline.
            _pages["uitest"] = new NotePage("uitest", "UI test", "Edited just now", "Look reference", "#ec4899",
                new[] { "Corpus" }, PageColour.None, RuleLines.None, new[]
                {
                    new CanvasBox(40, 40, 420, false, new[] { new BoxBlock(BlockKind.Paragraph, "") }, "box:a", "a", 0),
                    new CanvasBox(40, 220, 420, false, new[] { new BoxBlock(BlockKind.Paragraph, "Second box") }, "box:b", "b", 1),
                }, OpenTasks: 0, Comments: 0);
        }
        // Skip(1) passes over "canvas", the first corpus page; each remaining page gets one wide
        // box at (20, 20), 560 wide, headed with its own title.
        foreach (var p in corpus.Pages.Skip(1))   // canvas already seeded with the task note
            _pages[p.Id] = new NotePage(p.Id, p.Title, "Edited 2h ago by you", "Look reference", "#ec4899",
                new[] { "Corpus" }, PageColour.None, RuleLines.None, new[] { new CanvasBox(20, 20, 560, true, new[] { new BoxBlock(BlockKind.Heading1, p.Title), new BoxBlock(BlockKind.Paragraph, "Sample text in a canvas box. The real box text view arrives with the editor session.") }, null, null, 0) }, OpenTasks: p.OpenTasks, Comments: 0);
        SeedShared();
        // Settings & ink shows a blue grid.
        _pages["settings-ink"] = _pages["settings-ink"] with { Colour = PageColour.Blue, Rules = RuleLines.Grid };
        // GetTaskGroups indexes this dictionary directly, so every view kind it is asked for needs
        // a key here; Team is present with an empty array so that view shows no groups.
        _groups = new()
        {
            [TaskViewKind.Today] = new[]
            {
                new TaskGroup("Overdue", 1, true, new[] { launch }),
                new TaskGroup("Today · Sat 21 Nov", 2, false, new[] { welcome, notes }),
            },
            [TaskViewKind.MyTasks] = new[]
            {
                new TaskGroup("Overdue", 1, true, new[] { launch }),
                new TaskGroup("Today · Sat 21 Nov", 2, false, new[] { welcome, notes }),
                new TaskGroup("Later", 2, false, new[] {
                    MakeTask("t-plan", "Draft the Q4 roadmap", 3, "30 Nov", DueTone.Later, "Q4 roadmap", null),
                    MakeTask("t-slow", "Look into slow search", 0, "Mon", DueTone.Soon, "Weekly sync", "Staff", done: true) }),
            },
            [TaskViewKind.Upcoming] = new[]
            {
                new TaskGroup("Sunday 22 Nov", 1, false, new[] { MakeTask("t-up1", "Plan the week", 0, "Tomorrow", DueTone.Soon, "Weekly sync", null) }),
                new TaskGroup("Monday 23 Nov", 1, false, new[] { MakeTask("t-up2", "Look into slow search", 2, "Mon", DueTone.Soon, "Weekly sync", null) }),
            },
            [TaskViewKind.All] = new[]
            {
                new TaskGroup("Overdue", 1, true, new[] { launch }),
                new TaskGroup("Today · Sat 21 Nov", 2, false, new[] { welcome, notes }),
                new TaskGroup("No date", 1, false, new[] { MakeTask("t-nodate", "Someday: tidy the sandbox", 0, null, DueTone.None, "Sandbox", null) }),
                new TaskGroup("Later", 1, false, new[] { MakeTask("t-other", "Sam: book the offsite", 3, "Wed", DueTone.Soon, "Weekly sync", null, assignee: "SR") }),
            },
            [TaskViewKind.Team] = Array.Empty<TaskGroup>(),
        };
    }

    /// <summary>
    /// Every task made here has an empty tag list, zero for both counts and a false flag, and is
    /// assigned to "DU" unless another assignee is given.
    /// </summary>
    private static TaskItem MakeTask(string id, string title, int priority, string? due, DueTone tone, string? page,
        string? team, bool done = false, string assignee = "DU")
        => new(id, title, done, priority, due, tone, false, page, team, assignee, Array.Empty<string>(), 0, 0, null);

    /// <summary>
    /// Does nothing unless offline and the page exists; the edit works on a copy of the box list
    /// and the page record is replaced rather than changed in place.
    /// </summary>
    private void EditBoxes(string pageId, Func<List<CanvasBox>, bool> edit)
    {
        if (!Offline || !_pages.TryGetValue(pageId, out var p)) return;
        var l = p.Boxes.ToList();
        if (!edit(l)) return;   // only notify when something changed
        _pages[pageId] = p with { Boxes = l };
        Changed?.Invoke(this, EventArgs.Empty);
    }
    /// <summary>
    /// Replaces the first box whose Id matches; an unknown id leaves the list as it was without any
    /// error.
    /// </summary>
    private static void Replace(List<CanvasBox> l, string id, Func<CanvasBox, CanvasBox> f)
    {
        var i = l.FindIndex(b => b.Id == id);
        if (i >= 0) l[i] = f(l[i]);
    }
    // ── offline test source only: editable boxes on the "uitest" page ──
    public bool CanEditBoxes(string pageId) => Offline && pageId == "uitest";
    /// <summary>
    /// Returns null when the page cannot be edited; otherwise the new id is "n" plus the first
    /// eight hex digits of a GUID, and the box is stored with "box:" plus that id.
    /// </summary>
    public string? CreateBox(string pageId, double x, double y, double w, double z)
    {
        if (!CanEditBoxes(pageId)) return null;
        var id = "n" + Guid.NewGuid().ToString("N")[..8];
        EditBoxes(pageId, l =>
        {
            // Position is rounded, and width is rounded then clamped to 120..2400, so a width of
            // 80.4 becomes 120 and one of 3000 becomes 2400; z is stored exactly as given.
            l.Add(new CanvasBox(Math.Round(x), Math.Round(y), Math.Clamp(Math.Round(w), 120, 2400),
                false, new[] { new BoxBlock(BlockKind.Paragraph, "") }, "box:" + id, id, z));
            return true;
        });
        Log("box create " + id);
        return id;
    }
    /// <summary>
    /// Negative coordinates are pulled to 0 before rounding, so (-15.7, 33.6) becomes (0, 34); the
    /// edit always reports a change, so Changed fires even when no box matches.
    /// </summary>
    public void MoveBox(string pageId, string boxId, double x, double y)
        => EditBoxes(pageId, l => { Replace(l, boxId, b => b with { X = Math.Round(Math.Max(0, x)), Y = Math.Round(Math.Max(0, y)) }); return true; });
    /// <summary>
    /// Clears Wide so the explicit width is the one stored, with the same 120..2400 clamp as
    /// CreateBox.
    /// </summary>
    public void ResizeBox(string pageId, string boxId, double w)
        => EditBoxes(pageId, l => { Replace(l, boxId, b => b with { Width = Math.Clamp(Math.Round(w), 120, 2400), Wide = false }); return true; });
    public void BringBoxToFront(string pageId, string boxId)
        => EditBoxes(pageId, l =>
        {
            // Top is the highest Z among the other boxes, or -1 when there are none; with others
            // at Z 0 and 3, a box at Z 1 moves to 4.
            var top = l.Where(b => b.Id != boxId).Select(b => b.Z).DefaultIfEmpty(-1).Max();
            Replace(l, boxId, b => b.Z > top ? b : b with { Z = top + 1 }); // no-op if already above
            return true;
        });
    public bool DeleteBox(string pageId, string boxId)
    {
        // Stays false when EditBoxes returns early, so the method reports false for pages that
        // cannot be edited as well as for unknown box ids.
        var gone = false;
        // Removes every box with the matching id, not just the first.
        EditBoxes(pageId, l => gone = l.RemoveAll(b => b.Id == boxId) > 0);
        if (gone) Log("box delete " + boxId);
        return gone;
    }

    private IReadOnlyList<InkStroke> DemoInk(string pageId)
    {
        // Only "settings-ink" has demo strokes, and once built they are cached in _demoInk and
        // returned on later calls.
        if (pageId != "settings-ink") return Array.Empty<InkStroke>();
        if (_demoInk != null) return _demoInk;
        try
        {
            // 54 points starting at x = 20 and stepping by 6 reach x = 338, swinging 28 above and
            // below y = 130.
            var squiggle = Enumerable.Range(0, 54).Select(i => (X: 20.0 + i * 6, Y: 130 + 28 * Math.Sin(i * 6 / 28.0)));
            // 43 points on a circle of radius 40 around (420, 150); the last angle is 42 × 0.15 =
            // 6.3 radians, just past a full turn, so the loop closes.
            var orbit = Enumerable.Range(0, 43).Select(i => (X: 420 + 40 * Math.Cos(i * 0.15), Y: 150 + 40 * Math.Sin(i * 0.15)));
            return _demoInk = new[] { Meas("h", 1, 0xfacc1559, 18f, new[] { (0.0, 14.0), (60.0, 14.0), (130.0, 14.0) }), Meas("w", 0, 0x1d4ed8ff, 4f, squiggle), Meas("l", 0, 0xdc2626ff, 2.5f, orbit) };
        }
        catch (Exception)
        {
            // A failure is cached as an empty array, so the strokes are not rebuilt on later
            // calls.
            return _demoInk = Array.Empty<InkStroke>();
        }
    }

    /// <summary>
    /// Always null here, for any page id.
    /// </summary>
    public Jalrivio.Native.LivePage? LivePageOf(string pageId) => null;

    public TaskItem? FindTask(string taskId)
        => _made.GetValueOrDefault(taskId);

    public string? PageTitleOf(string pageId) => _pages.GetValueOrDefault(pageId)?.Title;
    /// <summary>The page's emoji, or null for one that has none or an unknown page.</summary>
    public string? EmojiOfPage(string pageId) => _pages.GetValueOrDefault(pageId)?.Emoji is { Length: > 0 } e ? e : null;

    public string UserId => Me;

    /// <summary>
    /// Does nothing unless offline; an unknown page id leaves the task's page label null but still
    /// adds the id to that page's list, and a repeated id replaces the earlier entry in _made.
    /// </summary>
    public void CreateTask(string id, string title, bool done, string? pageId)
    {
        if (!Offline) return;
        _made[id] = MakeTask(id, title, 0, null, DueTone.None, pageId == null ? null : PageTitleOf(pageId), null, done);
        if (pageId != null) OnPage(pageId).Add(id);
        Log($"create {id} {title}");
    }
    public void DeleteTask(string id)
    {
        // Removal runs whether or not the source is offline; only the log line depends on Offline.
        var removed = RemoveTask(id);
        if (Offline) Log($"delete {id}");
        // The version counter and the change notice happen only when something was actually
        // removed.
        if (removed) { _tasksVersion++; Raise(); }
    }

    /// <summary>
    /// An empty query matches every page; otherwise the title is matched as a case-insensitive
    /// substring, and only the pages listed directly in each notebook's top-level sections are
    /// walked, in tree order, before max cuts the list.
    /// </summary>
    public IReadOnlyList<(string Id, string Title, string Where)> SearchPages(string query, int max)
        => Notebooks.SelectMany(n => n.Sections.SelectMany(s => s.Pages.Select(p => (p.Id, p.Title, Where: n.Name + " › " + s.Name))))
              .Where(p => query.Length == 0 || p.Title.Contains(query, StringComparison.OrdinalIgnoreCase))
              .Take(max).ToList();

    // Share-popover people list: recipients by email, the owner offers themselves.
    public IReadOnlyList<(string Id, string Name, string Email, string? Color)> People(string query)
    {
        var all = new[] { (Me, "Demo User", "demo@example.com", "#6366f1"), ("u2", "Sam Rivera", "sam@example.com", "#14b8a6"), ("u3", "Priya Nair", "priya@example.com", "#ec4899") };
        // Only the display name is matched, so searching by an email address finds nobody.
        return all.Where(p => query.Length == 0 || p.Item2.Contains(query, StringComparison.OrdinalIgnoreCase)).ToList();
    }

    /// <summary>
    /// Trashed pages are returned when no live page has the id; an id found in neither is passed to
    /// Overlay as null.
    /// </summary>
    public NotePage? GetPage(string pageId) => Overlay(_pages.GetValueOrDefault(pageId) ?? _trashedPages.GetValueOrDefault(pageId));

    /// <summary>
    /// Fixed numbers that do not track the task groups or created tasks.
    /// </summary>
    public TaskCounts GetTaskCounts() => new(3, true, 15, 7);

    /// <summary>
    /// Seven day flags with only the last set, matching the one-day streak.
    /// </summary>
    public TodayStats GetTodayStats()
        => new(DoneToday: 1, Left: 3, DayStreak: 1,
            WeekDone: new[] { false, false, false, false, false, false, true },
            Progress: 0.25);

    // Per-view subtitle text.
    public string TasksSubtitle(TaskViewKind view) => view switch
    {
        TaskViewKind.Today => "Due today and overdue, assigned to you.",
        TaskViewKind.MyTasks => "Everything assigned to you.",
        TaskViewKind.Upcoming => "The next seven days.",
        TaskViewKind.All => "Every task in this workspace.",
        _ => "Tasks assigned to your teams."
    };

    /// <summary>
    /// Returns the groups built in the constructor, so tasks created or deleted later do not appear
    /// in or vanish from these lists.
    /// </summary>
    public IReadOnlyList<TaskGroup> GetTaskGroups(TaskViewKind view) => _groups[view];
}
