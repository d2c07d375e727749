/*
 * Renders one task list surface in a scrolling column: a title, workspace chips, a stats card on
 * Today, a controls row, grouped task rows and an "Add task" row, with a bulk-action bar laid over
 * the bottom. Each view kind's filter state is loaded from app settings on first use, changed by
 * the toolbar menus and popovers, then saved and followed by a full Rebuild through Apply.
 * FillList builds the groups either from the source's ready-made lists or from TaskViewLogic over
 * raw task facts, and records row order and an id map. Row taps, keys and the bulk bar all act on
 * one shared TaskSelection, then redraw with either a full rebuild or an in-place list refill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Native;
using Task = System.Threading.Tasks.Task;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Views;

/// <summary>
/// The built-in task views: Today / My Tasks / Upcoming / All tasks / Team.
/// Same list shell, different computation.
/// </summary>
internal sealed class TasksView : ThemedControl
{
    private readonly INotesSource _source;
    private StackPanel? _list;
    private TextBlock? _count;
    private TextBlock? _summary;
    /// <summary>
    /// Workspace id in effect when team data was last requested. EnsureTeams compares against it so
    /// teams are requested once per workspace; a null workspace id is stored as "".
    /// </summary>
    private string? _teamsAskedFor;
    /// <summary>
    /// Team tree cache. The Team popover reads member counts from it, and the Assignee popover
    /// loads it on first open and refreshes it after each show.
    /// </summary>
    private IReadOnlyList<TeamDetail>? _teamDetails;
    /// <summary>
    /// Bottom-aligned overlay slot for the bulk bar. It is created in Build and then filled or
    /// collapsed by UpdateBulkBar.
    /// </summary>
    private Border? _bulkHost;
    private ScrollViewer? _scrollView;
    /// <summary>
    /// Task id to row element for the current fill. It is cleared on every refill and read by
    /// RefreshSelection to scroll the cursored row into view.
    /// </summary>
    private readonly Dictionary<string, FrameworkElement> _rows = new();
    /// <summary>
    /// One state object per view kind, loaded once by StateOf. Later calls return that same object,
    /// so edits made through captured references persist until Save writes them out.
    /// </summary>
    private readonly Dictionary<TaskViewKind, TaskViewState> _states = new();
    private readonly TaskSelection _sel = new();
    /// <summary>
    /// Set by keyboard moves so the next RefreshSelection scrolls to the cursor. It is reset after
    /// every refresh, so a click-driven refresh never scrolls.
    /// </summary>
    private bool _reveal;
    /// <summary>
    /// The Date and Assign buttons of the bulk bar most recently built. The D and A keys anchor
    /// their menus to these.
    /// </summary>
    private Button? _dateButton;
    private Button? _assignButton;
    /// <summary>
    /// Task in inline rename and its unsaved text. The text outlives list refills because each
    /// refill recreates the box from _renameText.
    /// </summary>
    private string? _renameId;
    private TextBox? _renameBox;
    private string _renameText = "";

    /// Which surface this instance renders.
    public TaskViewKind View { get; private set; }

    internal ShellHost? Host { get; set; }

    public TasksView(INotesSource source)
    {
        _source = source;
        // Lets the view itself hold focus, so OnTasksKey receives keys after the code moves focus
        // back here with Focus(FocusState.Programmatic).
        IsTabStop = true;
        // Buttons inside sit on top of the list and take Tab themselves, so the
        // indicator painted on top of whatever they are made the whole view
        // look selected. Keyboard selection is unaffected.
        UseSystemFocusVisuals = false;
        KeyDown += OnTasksKey;
    }

    public void SetView(TaskViewKind v)
    {
        // View is set first because EnsureTeams and every later State access read the state of the
        // current View.
        View = v;
        EnsureTeams();
        _source.LoadSavedViews(false);
        Rebuild();
    }

    // MARK: - Shell

    private static string Title(TaskViewKind v) => v switch
    {
        TaskViewKind.Today => "Today",
        TaskViewKind.MyTasks => "My Tasks",
        TaskViewKind.Upcoming => "Upcoming",
        TaskViewKind.All => "All tasks",
        _ => "Team",
    };

    protected override UIElement Build()
    {
        // The 120-pixel bottom padding lets the last rows scroll clear of the bulk bar laid over
        // the bottom of the view.
        var col = new StackPanel { Padding = new Thickness(40, 36, 40, 120) };
        var title = Ui.Text(Title(View), 26, B("Text"), 700, 34, -0.02);
        AutomationProperties.SetAutomationId(title, "tasks-title");
        AutomationProperties.SetName(title, Title(View));
        col.Children.Add(title);
        var sub = Ui.Text(_source.TasksSubtitle(View), 14, B("TextMuted"), lineHeight: 21);
        sub.Margin = new Thickness(0, 4, 0, 20);
        col.Children.Add(sub);
        // WorkspaceChips.Row may return null, in which case no chip row is added. Picking chips
        // passes the chosen ids straight to the source's task workspace filter.
        var wsRow = WorkspaceChips.Row(_source.Workspaces, _source.TaskWorkspaceFilter,
            ids => _source.SetTaskWorkspaceFilter(ids), B, "tasks-ws");
        if (wsRow != null) { wsRow.Margin = new Thickness(0, -6, 0, 18); col.Children.Add(wsRow); }

        if (View == TaskViewKind.Today) col.Children.Add(StatsCard());

        // _bulkHost has to exist before FillList runs below, because FillList calls UpdateBulkBar,
        // which does nothing while _bulkHost is null.
        _bulkHost = new Border { HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Bottom,
            Margin = new Thickness(16, 0, 16, 18), Visibility = Visibility.Collapsed };
        // ControlsRow creates _count and _summary, which FillList writes into, so it has to run
        // before FillList.
        col.Children.Add(ControlsRow());
        _list = new StackPanel();
        col.Children.Add(_list);
        FillList();
        var addRow = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8,
            Padding = new Thickness(6, 8, 6, 8),
            Margin = new Thickness(0, 0, 0, 0),
            Children = { new Icon("plus", 15, B("TextMuted")),
                Ui.Text("Add task", 13.5, B("TextMuted")) },
            Background = new SolidColorBrush(Colors.Transparent) };
        addRow.Tapped += (_, _) => Host?.OpenQuickAdd(null);
        AutomationProperties.SetAutomationId(addRow, "tasks-add-task");
        AutomationProperties.SetName(addRow, "Add task");
        col.Children.Add(addRow);
        var sv = new ScrollViewer { Content = col,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        _scrollView = sv;
        // The Grid stacks the bulk host above the scroll viewer. The host's bottom alignment pins
        // the bar to the bottom of the view while the list scrolls beneath it.
        var overlay = new Grid();
        overlay.Children.Add(sv);
        overlay.Children.Add(_bulkHost);
        UpdateBulkBar();
        return overlay;
    }

    /// <summary>
    /// Today gets a three-line "caught up" block. My Tasks, Upcoming and Team each get a one-line
    /// message, and All or any other kind falls to the generic filter message.
    /// </summary>
    private UIElement EmptyState()
    {
        var empty = new StackPanel { HorizontalAlignment = HorizontalAlignment.Center, Spacing = 6,
            Padding = new Thickness(0, 40, 0, 40) };
        if (View == TaskViewKind.Today)
        {
            empty.Children.Add(Ui.Text("☀️", 34, B("Text"), 400, 0, 0).With(t =>
            {
                t.HorizontalAlignment = HorizontalAlignment.Center;
                // Set explicitly so the sun glyph is drawn with the emoji font.
                t.FontFamily = new Microsoft.UI.Xaml.Media.FontFamily("Segoe UI Emoji");
            }));
            empty.Children.Add(Ui.Text("You’re all caught up", 15, B("Text"), 700, 0, 0)
                .With(t => t.HorizontalAlignment = HorizontalAlignment.Center));
            empty.Children.Add(Ui.Text("Nothing due today. Enjoy it — or plan ahead in Upcoming.", 14, B("TextMuted"), 400, 0, 0)
                .With(t => t.HorizontalAlignment = HorizontalAlignment.Center));
        }
        else
        {
            var msg = View switch
            {
                TaskViewKind.MyTasks => "No tasks assigned to you.",
                TaskViewKind.Upcoming => "Nothing scheduled.",
                TaskViewKind.Team => "No tasks for your teams.",
                _ => "No tasks match these filters.",
            };
            empty.Children.Add(Ui.Text(msg, 14, B("TextMuted")).With(t => t.HorizontalAlignment = HorizontalAlignment.Center));
        }
        return empty;
    }

    private UIElement StatsCard()
    {
        // One stats snapshot feeds the three counters, the seven week cells and the progress bar.
        var s = _source.GetTodayStats();
        var grid = new Grid { Padding = new Thickness(16, 14, 16, 14) };
        var left = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 24 };
        void Stat(int n, string label)
        {
            var col = new StackPanel();
            col.Children.Add(Ui.Text(n.ToString(), 22, B("Text"), 700, 28, 0));
            col.Children.Add(Ui.Text(label, 12, B("TextMuted"), 400, 16, 0));
            left.Children.Add(col);
        }
        Stat(s.DoneToday, "done today"); Stat(s.Left, "left"); Stat(s.DayStreak, "day streak");
        grid.Children.Add(left);
        // This week, seven columns.
        var week = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6,
            HorizontalAlignment = HorizontalAlignment.Right };
        // WeekDone[i] pairs with letters[i], so index 0 is the Sunday column and index 6 the
        // Saturday column.
        const string letters = "SMTWTFS";
        for (var i = 0; i < 7; i++)
        {
            var sp = new StackPanel { Spacing = 4, Width = 10 };
            sp.Children.Add(new Border { Width = 10, Height = 32, CornerRadius = new CornerRadius(3),
                Background = s.WeekDone[i] ? B("AccentSolid") : B("BgHover") });
            sp.Children.Add(Ui.Text(letters[i].ToString(), 10.5, B("TextMuted"), 400, 12, 0)
                .With(t => t.HorizontalAlignment = HorizontalAlignment.Center));
            week.Children.Add(sp);
        }
        grid.Children.Add(week);
        // Progress bar along the bottom edge.
        var bar = new Grid { Height = 3, VerticalAlignment = VerticalAlignment.Bottom,
            Margin = new Thickness(1, 0, 1, 0) };
        // The two star columns split the width in the ratio Progress : 1 - Progress. For example,
        // Progress 0.25 gives 1:3, so the green border in column 0 fills a quarter of the bar and
        // column 1 stays empty.
        bar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(s.Progress, GridUnitType.Star) });
        bar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1 - s.Progress, GridUnitType.Star) });
        // The 11-pixel bottom-left radius follows the card's 12-pixel corner inside its 1-pixel
        // border.
        bar.Children.Add(new Border { Background = B("Success"), CornerRadius = new CornerRadius(0, 0, 0, 11) });
        var stackOuter = new Grid(); stackOuter.Children.Add(grid); stackOuter.Children.Add(bar);
        return new Border
        {
            BorderBrush = B("Border"), BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(12), Background = B("BgElevated"),
            Margin = new Thickness(0, 0, 0, 22), Child = stackOuter,
        };
    }

    /// <summary>
    /// Builds a header (title and count) and one Row per task. The header is added only for a
    /// non-empty title, so the untitled Completed block and untitled groups show bare rows. Callers
    /// may append more children to the returned StackPanel.
    /// </summary>
    private UIElement GroupBlock(TaskGroup g)
    {
        var section = new StackPanel { Margin = new Thickness(0, 0, 0, 22) };
        AutomationProperties.SetName(section, "Group " + g.Title);
        var head = new Grid
        {
            Padding = new Thickness(0, 8, 0, 6),
            BorderBrush = B("Border"),
            BorderThickness = new Thickness(0, 0, 0, 1),
        };
        var hc = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
        // Overdue groups colour their title with the danger brush.
        hc.Children.Add(Ui.Text(g.Title, 13.5, g.IsOverdue ? B("Danger") : B("Text"), 650, 0, 0));
        hc.Children.Add(Ui.Text(g.Count.ToString(), 12, B("TextMuted"), 500, 0, 0));
        head.Children.Add(hc);
        if (g.Title.Length > 0) section.Children.Add(head);
        foreach (var t in g.Tasks) section.Children.Add(Row(t));
        return section;
    }

    private UIElement Row(TaskItem t)
    {
        // Selection and cursor are read when the row is built. Every selection change refills the
        // list, so each row is rebuilt with current values.
        var selected = _sel.Contains(t.Id);
        var cursorHere = _sel.Active && _sel.Cursor == t.Id;
        var rest = selected ? B("AccentSoft") : new SolidColorBrush(Colors.Transparent);
        var outer = new Grid
        {
            Padding = new Thickness(12, 11, 12, 11), ColumnSpacing = 10,
            Background = rest,
            BorderBrush = cursorHere ? B("Accent") : B("Border"),
            BorderThickness = cursorHere ? new Thickness(2, 0, 0, 1) : new Thickness(0, 0, 0, 1),
        };
        // In bulk mode a checkbox column comes first and shifts the others right by one. For
        // example, the circle moves from column 0 to 1, the text from 1 to 2 and the avatar from 2
        // to 3.
        var bulkOn = _sel.Active;
        if (bulkOn)
            outer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        outer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });    // circle
        outer.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        outer.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });    // meta
        var hover = B("BgSubtle");
        // Hover tints only unselected rows. Leaving the row restores the brush chosen at build
        // time.
        outer.PointerEntered += (_, _) => { if (!selected) outer.Background = hover; };
        outer.PointerExited += (_, _) => outer.Background = rest;

        if (bulkOn)
        {
            var check = new Button {
                Style = Ui.Style("GhostButtonStyle"), Width = 26, Height = 26,
                Padding = new Thickness(0), CornerRadius = new CornerRadius(6),
                VerticalAlignment = VerticalAlignment.Top,
                Margin = new Thickness(-4, -3, 0, 0),
                Content = CheckBox(selected),
            };
            AutomationProperties.SetAutomationId(check, "task-select-" + t.Id);
            AutomationProperties.SetName(check,
                (selected ? "Deselect: " : "Select: ") + t.Title);
            AutomationProperties.SetItemStatus(check, selected ? "selected=1" : "selected=0");
            // Marking Tapped handled keeps the tap from bubbling to the row's own Tapped handler,
            // which would toggle or open the task again.
            check.Tapped += (_, e) => e.Handled = true;
            // Bulk mode is already on here, so the column layout is unchanged and an in-place
            // refill is enough.
            check.Click += (_, _) => { _sel.Toggle(t.Id); RefreshSelection(); };
            outer.Children.Add(check);
        }
        // A real Button, so a keyboard can reach the action; the tap never
        // reaches the row underneath.
        var circle = new Button {
            Style = Ui.Style("GhostButtonStyle"), Width = 26, Height = 26,
            Padding = new Thickness(0), CornerRadius = new CornerRadius(13),
            VerticalAlignment = VerticalAlignment.Top,
            Margin = new Thickness(-4, -3, 0, 0),
            Content = TaskParts.Circle(B, t.Priority, t.Done, 18),
        };
        Grid.SetColumn(circle, bulkOn ? 1 : 0);
        AutomationProperties.SetAutomationId(circle, "task-circle-" + t.Id);
        AutomationProperties.SetName(circle, (t.Done ? "Mark not done: " : "Mark done: ") + t.Title);
        AutomationProperties.SetItemStatus(circle, t.Done ? "done=1" : "done=0");
        circle.Tapped += (_, e) => e.Handled = true;
        // ToggleDone sends the change to the source and does not redraw this list itself.
        circle.Click += (_, _) => ToggleDone(t);
        outer.Children.Add(circle);
        AutomationProperties.SetAutomationId(outer, "task-row-" + t.Id);
        AutomationProperties.SetName(outer, t.Title);
        AutomationProperties.SetItemStatus(outer, selected ? "selected=1" : "selected=0");
        outer.Tapped += (_, _) => RowTapped(t.Id);
        // Registers the row so RefreshSelection can bring the cursored row into view.
        _rows[t.Id] = outer;

        var text = new StackPanel();
        // While this task is being renamed, the title text is replaced by the inline edit box.
        if (_renameId == t.Id)
        {
            text.Children.Add(RenameBox(t));
        }
        else
        {
            var title = Ui.Text(t.Title, 14, t.Done ? B("TextMuted") : B("Text"), 400, 19.6, 0);
            title.TextWrapping = TextWrapping.Wrap;
            if (t.Done) title.TextDecorations = global::Windows.UI.Text.TextDecorations.Strikethrough;
            text.Children.Add(title);
        }
        var meta = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6,
            Margin = new Thickness(0, 3, 0, 0), MinHeight = 22 };
        // Meta items are added only when present: due label, priority flag (priority above 0),
        // workspace, page, then team. MinHeight keeps rows with no meta at the same height.
        if (t.DueLabel != null)
        {
            var tone = TaskParts.ToneBrush(B, t.Tone);
            meta.Children.Add(TaskParts.IconText("calendar-days", 13, t.DueLabel, 12, tone, tone));
        }
        if (t.Priority > 0)
        {
            var pr = TaskParts.PriorityBrush(B, t.Priority);
            meta.Children.Add(new Icon("flag", 13, pr) { Fill = pr,
                VerticalAlignment = VerticalAlignment.Center });
        }
        if (t.WorkspaceName != null)
            meta.Children.Add(WorkspaceChips.Label(t.WorkspaceName, B));
        if (t.PageTitle != null)
            meta.Children.Add(TaskParts.IconText("file-text", 13, t.PageTitle, 12, B("TextMuted"), B("TextMuted")));
        if (t.Team != null)
            meta.Children.Add(TaskParts.IconText("users-round", 13, t.Team, 12, Ui.Hex("#0ea5e9"), B("TextMuted")));
        text.Children.Add(meta);
        Grid.SetColumn(text, bulkOn ? 2 : 1);
        outer.Children.Add(text);

        if (t.Assignee != null)
        {
            var pill = Ui.Avatar(t.Assignee, 20, "#f59e0b");
            pill.VerticalAlignment = VerticalAlignment.Top;
            pill.Margin = new Thickness(0, 2, 0, 0);
            // The avatar takes the last auto column, which is the fourth column in bulk mode.
            Grid.SetColumn(pill, bulkOn ? 3 : 2);
            outer.Children.Add(pill);
        }
        return outer;
    }

    // MARK: - Filters, grouping, team view

    /// Raised when a control changes this view's state.
    public event Action? StateChanged;

    /// This instance shows ONE view (the tab it was built for, or the saved
    /// view it was opened on), so its toolbar always acts on that surface.
    public TaskViewState State => StateOf(View);

    /// <summary>
    /// Loads the kind's state from settings on first request, caches it, and returns the cached
    /// object afterwards.
    /// </summary>
    public TaskViewState StateOf(TaskViewKind kind)
    {
        if (!_states.TryGetValue(kind, out var s))
            _states[kind] = s = TaskViewState.FromJson(AppSettings.TaskView(kind.ToString()));
        return s;
    }

    private void Save()
    {
        // Persists only the current View's state, under the view kind's name, then notifies
        // listeners.
        AppSettings.SetTaskView(View.ToString(), State.ToJson());
        StateChanged?.Invoke();
    }

    /// <summary>
    /// Used by toolbar controls. A full rebuild is needed because the controls row itself (Clear
    /// button, saved-view chip, segment highlights) depends on the state.
    /// </summary>
    private void Apply() { Save(); Rebuild(); }

    private void EnsureTeams()
    {
        var s = State;
        // Team data matters only for the Team view, team grouping or an active team filter.
        // Otherwise nothing is requested.
        if (View != TaskViewKind.Team && s.Group != TaskGrouping.Team
            && s.Teams.Count == 0) return;
        // Requests once per workspace id, so switching workspace triggers a fresh load.
        if (_teamsAskedFor == _source.CurrentWorkspaceId) return;
        _teamsAskedFor = _source.CurrentWorkspaceId ?? "";
        _source.LoadTaskTeams();
    }

    /// <summary>
    /// Each call takes a fresh snapshot: user id, today's local date, members, teams, a page-title
    /// lookup, and a new tree index over the notebooks.
    /// </summary>
    private TaskContext Context() => new(
        _source.UserId, DateOnly.FromDateTime(DateTime.Now),
        _source.Members(), _source.Teams(),
        id => _source.PageTitleOf(id),
        new TreeIndex(_source.Notebooks));

    /// Search + the view's own controls, then the active-filter summary.
    private UIElement ControlsRow()
    {
        var s = State;
        var root = new StackPanel { Margin = new Thickness(0, 0, 0, 10), Spacing = 8 };

        // Row 1: search, then Mine/Everyone and Select.
        var row1 = new Grid { ColumnSpacing = 10 };
        row1.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        row1.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        var search = new TextBox
        {
            Text = s.Q, PlaceholderText = "Filter tasks…", Height = 34, FontSize = 14,
            Padding = new Thickness(10, 6, 10, 6), CornerRadius = new CornerRadius(8),
            MaxWidth = 360, HorizontalAlignment = HorizontalAlignment.Left,
        };
        AutomationProperties.SetAutomationId(search, "tasks-search");
        AutomationProperties.SetName(search, "Filter tasks");
        // Search writes the state and refills the list directly instead of calling Apply. A full
        // rebuild would replace this TextBox and take the focus and caret away mid-typing.
        search.TextChanged += (_, _) =>
        {
            // Returns when the text already matches the state, so no refill or save happens for an
            // unchanged value.
            if (State.Q == search.Text) return;
            State.Q = search.Text;
            AppSettings.SetTaskView(View.ToString(), State.ToJson());
            FillList();                    // keep the search box focused
            StateChanged?.Invoke();
        };
        row1.Children.Add(search);

        if (View == TaskViewKind.Upcoming)
        {
            var seg = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 2,
                Padding = new Thickness(2), Background = B("BgSubtle"),
                BorderBrush = B("Border"), BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(8) };
            // Two-button segment. The highlighted button is the one matching UpcomingEveryone, and
            // a click applies and rebuilds so the highlight moves.
            foreach (var (label, every) in new[] { ("Mine", false), ("Everyone", true) })
            {
                var on = s.UpcomingEveryone == every;
                var btn = new Button { Style = Ui.Style("GhostButtonStyle"), Height = 28,
                    Padding = new Thickness(10, 0, 10, 0), CornerRadius = new CornerRadius(6),
                    Background = on ? B("Bg") : null,
                    Content = Ui.Text(label, 13, on ? B("Text") : B("TextMuted"), 500, 0, 0) };
                AutomationProperties.SetAutomationId(btn, "tasks-upcoming-" + label.ToLowerInvariant());
                AutomationProperties.SetName(btn, label + (on ? " (selected)" : ""));
                btn.Click += (_, _) => { State.UpcomingEveryone = every; Apply(); };
                seg.Children.Add(btn);
            }
            Grid.SetColumn(seg, 1);
            row1.Children.Add(seg);
        }
        // The Team view has no Select button, matching its lack of bulk mode.
        if (View != TaskViewKind.Team)
        {
            // Select joins the search row; Clear stays on the line beneath it.
            row1.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var select = SelectButton();
            Grid.SetColumn(select, 2);
            row1.Children.Add(select);
        }
        root.Children.Add(row1);

        var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
        // The saved-view chip appears only when All tasks matches a saved view.
        if (ViewChip() is UIElement chip) row.Children.Add(chip);
        _count = Ui.Text("", 13, B("TextMuted"));
        AutomationProperties.SetAutomationId(_count, "tasks-count");
        _summary = Ui.Text("", 13, B("TextMuted"));
        _summary.TextTrimming = TextTrimming.CharacterEllipsis;
        AutomationProperties.SetAutomationId(_summary, "tasks-filter-summary");
        row.Children.Add(_count);
        row.Children.Add(_summary);
        // The Clear button is decided when the row is built. It appears only if some filter was
        // active at that time.
        if (s.AnyFilter)
        {
            var clear = new Button { Style = Ui.Style("GhostButtonStyle"), Height = 24,
                Padding = new Thickness(8, 0, 8, 0), CornerRadius = new CornerRadius(6),
                Content = Ui.Text("Clear", 13, B("Text2"), 500, 0, 0) };
            AutomationProperties.SetAutomationId(clear, "tasks-clear-filters");
            AutomationProperties.SetName(clear, "Clear filters");
            clear.Click += (_, _) => { State.ClearAll(); Apply(); };
            row.Children.Add(clear);
        }
        root.Children.Add(row);
        return root;
    }

    /// Refills the list in place; a rename whose row is gone is dropped.
    private void FillList()
    {
        // Does nothing before Build has created the list.
        if (_list is null) return;
        // Resetting the box reference lets FillListCore show whether the renamed row was rebuilt.
        // RenameBox sets it again only for a listed row; otherwise the rename state is discarded.
        _renameBox = null;
        FillListCore();
        if (_renameBox is null) { _renameId = null; _renameText = ""; }
    }

    private void FillListCore()
    {
        _list!.Children.Clear();
        var s = State;
        IReadOnlyList<TaskGroup> groups;
        UIElement? team = null;
        // Three sources for the list: the Team view builds its own body, a default state uses the
        // source's ready-made groups, and any non-default state is computed locally by Computed.
        if (View == TaskViewKind.Team)
        {
            groups = Array.Empty<TaskGroup>();
            team = TeamBody();
        }
        else if (s.IsDefault) groups = _source.GetTaskGroups(View);
        else groups = Computed();
        var total = groups.Sum(g => g.Count);
        // Ids in display order across all groups. Arrow steps, Shift-range selection and
        // select-all use this order. In the Team view it is empty because there are no groups.
        _order = groups.SelectMany(g => g.Tasks).Select(t => t.Id).ToList();
        _byId = new();
        // TryAdd keeps the first item when an id appears in more than one group.
        foreach (var item in groups.SelectMany(g => g.Tasks)) _byId.TryAdd(item.Id, item);
        // Cleared before the rows are rebuilt, so Row can register each new element.
        _rows.Clear();
        // Selection is pruned against the ids now listed.
        _sel.Prune(_order);
        // The team view has no bulk mode.
        if (team != null && _sel.Active) _sel.Clear();
        UpdateBulkBar();
        if (_count != null)
        {
            // For example, a total of 1 reads "1 task" and 3 reads "3 tasks". The Team view shows
            // no count.
            var countText = View != TaskViewKind.Team ? $"{total} task{(total == 1 ? "" : "s")}" : "";
            _count.Text = countText;
            AutomationProperties.SetName(_count, countText);
            AutomationProperties.SetItemStatus(_count, "count=" + total);
        }
        if (_summary != null)
        {
            var ctx = Context();
            var tags = _source.Tags();
            // Joins one summary per active filter kind with " · ". The status filter is summarised
            // only in All tasks.
            var summary = string.Join(" · ", s.ActiveKinds
                .Where(k => k != "status" || View == TaskViewKind.All)
                .Select(k => s.Summary(k, ctx, tags)));
            _summary.Text = summary;
            AutomationProperties.SetName(_summary, summary);
        }
        // The Team view stops here, so the error, loading and empty messages below never show
        // there.
        if (team != null) { _list.Children.Add(team); return; }
        foreach (var g in groups) _list.Children.Add(GroupBlock(g));
        var error = _source.LoadError;
        // The load error, then "Loading…", then an empty message are each shown only when no
        // groups are listed. With filters active the generic filter message replaces the view's
        // own empty state.
        if (error != null && groups.Count == 0)
        {
            _list.Children.Add(Ui.Text(error, 13.5, B("Danger"), 400, 0, 0).With(t =>
            {
                t.TextWrapping = TextWrapping.Wrap;
                t.TextTrimming = TextTrimming.None;
                t.Margin = new Thickness(0, 24, 0, 24);
            }));
            return;
        }
        if (groups.Count == 0 && _source.Loading)
        {
            _list.Children.Add(Ui.Text("Loading…", 13.5, B("TextMuted"), 400, 0, 0)
                .With(t => t.Margin = new Thickness(0, 24, 0, 24)));
            return;
        }
        if (groups.Count == 0)
            _list.Children.Add(s.AnyFilter
                ? Ui.Text("No tasks match these filters.", 14, B("TextMuted"), 400, 0, 0).With(t =>
                {
                    t.HorizontalAlignment = HorizontalAlignment.Center;
                    t.Margin = new Thickness(0, 40, 0, 40);
                })
                : EmptyState());
    }

    /// The list under non-default filters; in All tasks a Completed block
    /// follows, newest completion first.
    private IReadOnlyList<TaskGroup> Computed()
    {
        var s = State;
        var ctx = Context();
        var facts = _source.TaskFacts();
        // TaskViewLogic.Base narrows all facts to this view's own set before the user filters are
        // applied.
        var baseFacts = TaskViewLogic.Base(View, facts, ctx, s.UpcomingEveryone);
        // In All with the status filter set to Done, the open list is empty and only the completed
        // block below is shown.
        IReadOnlyList<TaskFact> open = View == TaskViewKind.All && s.Status == TaskStatusFilter.Done
            ? Array.Empty<TaskFact>()
            : TaskViewLogic.Filter(baseFacts, s, ctx, true);
        var groups = TaskViewLogic.Grouped(open, s.Group, s.Sort, ctx, View == TaskViewKind.Upcoming).ToList();
        // The completed block is built from every done fact, not from the view's base set. It is
        // ordered by CompletedAt string, compared ordinally and descending.
        if (View == TaskViewKind.All && s.Status != TaskStatusFilter.Open)
        {
            var done = TaskViewLogic.Filter(facts.Where(t => t.Done), s, ctx, true)
                .OrderByDescending(t => t.CompletedAt, StringComparer.Ordinal)
                .Select(t => t.Item)
                .ToList();
            if (done.Count > 0)
                groups.Add(new TaskGroup(s.Status == TaskStatusFilter.Any ? "Completed" : "", done.Count, false, done));
        }
        return groups;
    }

    /// The team view: a card per person (or the list by team), then each
    /// person's open tasks.
    private UIElement TeamBody()
    {
        var s = State;
        var ctx = Context();
        var all = _source.TaskFacts();
        // The By person / By team segment is offered only when teams exist. Without teams, a
        // stored TeamByTeam is ignored.
        var hasTeams = ctx.Teams.Count > 0;
        var byTeam = s.TeamByTeam && hasTeams;
        var body = new StackPanel { Spacing = 14 };
        if (hasTeams)
        {
            var seg = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 2,
                Padding = new Thickness(2), Background = B("BgSubtle"),
                BorderBrush = B("Border"), BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(8), HorizontalAlignment = HorizontalAlignment.Left };
            foreach (var (label, teams) in new[] { ("By person", false), ("By team", true) })
            {
                var on = byTeam == teams;
                var btn = new Button { Style = Ui.Style("GhostButtonStyle"), Height = 28,
                    Padding = new Thickness(10, 0, 10, 0), CornerRadius = new CornerRadius(6),
                    Background = on ? B("Bg") : null,
                    Content = Ui.Text(label, 13, on ? B("Text") : B("TextMuted"), 500, 0, 0) };
                AutomationProperties.SetAutomationId(btn, "team-" + (teams ? "by-team" : "by-person"));
                AutomationProperties.SetName(btn, label + (on ? " (selected)" : ""));
                btn.Click += (_, _) => { State.TeamByTeam = teams; Apply(); };
                seg.Children.Add(btn);
            }
            body.Children.Add(seg);
        }
        // Only unfinished facts feed the By team grouping.
        var open = all.Where(t => !t.Done).ToList();
        if (byTeam)
        {
            // By team: filtered open tasks grouped by team and sorted by due date, or a single "No
            // open tasks" line when nothing remains.
            var teamGroups = TaskViewLogic.Grouped(TaskViewLogic.Filter(open, s, ctx, true),
                TaskGrouping.Team, TaskSort.Due, ctx, false);
            if (teamGroups.Count == 0)
                body.Children.Add(Ui.Text("No open tasks.", 14, B("TextMuted"), 400, 0, 0).With(t =>
                {
                    t.HorizontalAlignment = HorizontalAlignment.Center;
                    t.Margin = new Thickness(0, 30, 0, 30);
                }));
            foreach (var g in teamGroups) body.Children.Add(GroupBlock(g));
            return body;
        }

        // The "none" pseudo-person matches unassigned tasks. Done tasks are kept so PersonStats
        // can count work done this week.
        List<TaskFact> TasksOf((string Id, string Name, string? Color) person) =>
            all.Where(t => person.Id == "none" ? t.AssigneeId == null : t.AssigneeId == person.Id).ToList();

        // Viewers only show up when something is assigned to them.
        var people = ctx.Members
            .Where(m => m.Role != "viewer" || all.Any(t => t.AssigneeId == m.Id))
            .Select(m => (Id: m.Id, Name: m.Name.Length > 0 ? m.Name : m.Email, Color: (string?)m.Color))
            .ToList();
        // Unassigned comes last. Its null colour gives it the grey "?" avatar.
        people.Add(("none", "Unassigned", null));

        var cards = new Grid { ColumnSpacing = 10, RowSpacing = 10 };
        // Three equal columns. Card i goes to column i % 3 and row i / 3, and a row is added
        // whenever i % 3 is 0. For example, five people fill rows 0 and 1, with the fifth at row
        // 1, column 1.
        for (var c = 0; c < 3; c++)
            cards.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        for (var i = 0; i < people.Count; i++)
        {
            var person = people[i];
            var (openCount, overdue, doneWeek) = TaskViewLogic.PersonStats(TasksOf(person), ctx);
            var focused = s.TeamFocus == person.Id;
            var card = new StackPanel { Spacing = 8 };
            var head = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
            head.Children.Add(person.Color == null
                ? Ui.Avatar("?", 28, "#94a3b8")
                : Ui.Avatar(AccountRules.Initials(person.Name, ""), 28, person.Color));
            head.Children.Add(Ui.Text(person.Name, 14, B("Text"), 650, 0, 0));
            card.Children.Add(head);
            var stats = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 10 };
            stats.Children.Add(Ui.Text(openCount + " open", 12.5, B("Text2"), 400, 0, 0));
            if (overdue > 0)
                stats.Children.Add(Ui.Text(overdue + " overdue", 12.5, B("Danger"), 400, 0, 0));
            stats.Children.Add(Ui.Text(doneWeek + " done this week", 12.5, B("Text2"), 400, 0, 0));
            card.Children.Add(stats);
            // The bar splits doneWeek : openCount. For example, 3 done and 1 open gives 0.75 :
            // 0.25. With total 0 it becomes 0.0001 : 1, so the bar shows all grey. Math.Max keeps
            // each star width above zero.
            var total = openCount + doneWeek;
            var bar = new Grid { Height = 4 };
            bar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(
                Math.Max(0.0001, total == 0 ? 0 : (double)doneWeek / total), GridUnitType.Star) });
            bar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(
                Math.Max(0.0001, total == 0 ? 1 : (double)openCount / total), GridUnitType.Star) });
            bar.Children.Add(new Border { Background = B("Success"), CornerRadius = new CornerRadius(2) });
            var remaining = new Border { Background = B("BgHover"), CornerRadius = new CornerRadius(2) };
            Grid.SetColumn(remaining, 1);
            bar.Children.Add(remaining);
            card.Children.Add(bar);
            var button = new Button
            {
                Style = Ui.Style("GhostButtonStyle"),
                HorizontalAlignment = HorizontalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Padding = new Thickness(12), CornerRadius = new CornerRadius(12),
                Background = B("BgElevated"),
                BorderBrush = focused ? B("Accent") : B("Border"),
                BorderThickness = new Thickness(1),
                Content = card,
            };
            AutomationProperties.SetAutomationId(button, "team-card-" + person.Id);
            AutomationProperties.SetName(button, $"{person.Name}, {openCount} open" + (focused ? " (selected)" : ""));
            var id = person.Id;
            button.Click += (_, _) =>
            {
                // Clicking the focused card clears the focus; clicking any other card focuses that
                // person.
                State.TeamFocus = State.TeamFocus == id ? null : id;
                Apply();
            };
            Grid.SetColumn(button, i % 3);
            Grid.SetRow(button, i / 3);
            if (i % 3 == 0)
                cards.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            cards.Children.Add(button);
        }
        body.Children.Add(cards);

        // With no focus, every person with matching open tasks gets a block. With a focus, only
        // that person gets one, even when empty, and then shows "No open tasks".
        foreach (var person in people.Where(x => s.TeamFocus == null || s.TeamFocus == x.Id))
        {
            var tasks = TaskViewLogic.Sorted(
                TaskViewLogic.Filter(TasksOf(person).Where(t => !t.Done), s, ctx, true), TaskSort.Due);
            if (s.TeamFocus == null && tasks.Count == 0) continue;
            var block = GroupBlock(new TaskGroup(person.Name, tasks.Count, false,
                tasks.Select(t => t.Item).ToList()));
            if (tasks.Count == 0 && block is StackPanel sp)
                sp.Children.Add(Ui.Text("No open tasks.", 13, B("TextMuted"), 400, 0, 0)
                    .With(t => t.Margin = new Thickness(6, 10, 0, 10)));
            body.Children.Add(block);
        }
        return body;
    }

    public void ClearFilters()
    {
        // Closes any open filter popover before the state is cleared and the view rebuilt.
        FilterPopover.Close();
        State.ClearAll();
        Apply();
    }

    /// The toolbar's filter menus. Multi-value filters open as a popover;
    /// the rest as a menu of checkable entries.
    public void ShowMenu(string tip, FrameworkElement anchor)
    {
        if (Host == null) return;
        FilterPopover.Close();
        // Popover filters are tried first. The menu below is built only for tips ShowPopover does
        // not handle, or for Tags when no tags exist.
        if (ShowPopover(tip, anchor)) return;
        var s = State;
        var items = new List<MenuEntry>();

        // Each check entry runs its action and then Apply, so every pick is saved and rebuilt at
        // once.
        MenuEntry Check(string text, bool on, Action act, string id, string? icon = null) =>
            new(text, icon, () => { act(); Apply(); }, false, null, false, null, on, Id: id);

        switch (tip)
        {
            case "Group":
                foreach (var g in Enum.GetValues<TaskGrouping>())
                    items.Add(Check(TaskViewState.GroupLabel(g), s.Group == g,
                        () => { s.Group = g; EnsureTeams(); },
                        "menu-group-" + g.ToString().ToLowerInvariant()));
                break;
            case "Sort":
                foreach (var o in Enum.GetValues<TaskSort>())
                    items.Add(Check(TaskViewState.SortLabel(o), s.Sort == o, () => s.Sort = o,
                        "menu-sort-" + o.ToString().ToLowerInvariant()));
                break;
            case "Status":
                foreach (var o in Enum.GetValues<TaskStatusFilter>())
                    items.Add(Check(TaskViewState.StatusLabel(o), s.Status == o, () => s.Status = o,
                        "menu-status-" + o.ToString().ToLowerInvariant()));
                break;
            case "Tags":
                var tags = _source.Tags();
                // Only the disabled placeholder is listed when there are no tags.
                if (tags.Count == 0)
                    items.Add(new MenuEntry("No tags yet", null, null, Id: "menu-tags-none"));
                foreach (var t in tags)
                    items.Add(Check(t.Name, s.Tags.Contains(t.Id), () => TaskViewState.Toggle(s.Tags, t.Id),
                        "menu-tag-" + t.Id, "tag"));
                break;
            case "Team":
                EnsureTeams();
                items.Add(Check("No team", s.Teams.Contains("none"), () => TaskViewState.Toggle(s.Teams, "none"),
                    "menu-team-none"));
                foreach (var t in _source.Teams())
                    items.Add(Check(t.Label, s.Teams.Contains(t.Id), () => TaskViewState.Toggle(s.Teams, t.Id),
                        "menu-team-" + t.Id));
                items.Add(MenuEntry.Sep());
                items.Add(Check("Include subteams", s.IncludeSubteams,
                    () => s.IncludeSubteams = !s.IncludeSubteams, "menu-team-subteams"));
                break;
            case "Priority":
                for (var n = 1; n <= 4; n++)
                {
                    // The loop variable is copied because a for loop's closures share one
                    // variable. Without the copy every entry would see n after the loop, which is
                    // 5.
                    var p = n;
                    items.Add(Check(TaskViewState.PriorityLabel(p), s.Priority.Contains(p),
                        () => TaskViewState.Toggle(s.Priority, p), "menu-priority-" + p, "flag"));
                }
                break;
            case "More filters":
                items.Add(MenuEntry.Label("Due"));
                foreach (var d in Enum.GetValues<TaskDueFilter>())
                    items.Add(Check(TaskViewState.DueLabel(d), s.Due == d, () => s.Due = d,
                        "menu-due-" + d.ToString().ToLowerInvariant()));
                items.Add(MenuEntry.Sep());
                // These entries open their popovers at the same toolbar anchor the menu came from.
                items.Add(new MenuEntry("Source", "chevron-right", () => ShowPopover("Source", anchor),
                    Id: "menu-more-source"));
                items.Add(new MenuEntry("Assigned by", "chevron-right", () => ShowPopover("Assigned by", anchor),
                    Id: "menu-more-assignedby"));
                items.Add(new MenuEntry("Notebook", "chevron-right", () => ShowPopover("Notebook", anchor),
                    Id: "menu-more-notebook"));
                items.Add(new MenuEntry("Section", "chevron-right", () => ShowPopover("Section", anchor),
                    Id: "menu-more-section"));
                items.Add(new MenuEntry("Without tags", "chevron-right", () =>
                {
                    // ShowPopover returns false when there are no tags, and the user is told
                    // instead.
                    if (!ShowPopover("Without tags", anchor)) Host?.Toast("There are no tags yet.");
                }, Id: "menu-more-notags"));
                break;
            case "Clear filters":
                FilterPopover.Close();
                s.ClearAll();
                Apply();
                return;
            default:
                return;
        }
        PopupMenu.Show(Host.Overlay, items, anchor, id: "menu-" + PopupMenu.Slug(tip), width: 240);
    }

    /// <summary>
    /// Returns true when it opened a popover, and false when Host is missing, when Tags or Without
    /// tags has no tags, or for tips it does not know, so ShowMenu can fall back to a menu.
    /// </summary>
    private bool ShowPopover(string tip, FrameworkElement anchor)
    {
        if (Host == null) return false;
        var s = State;

        static PopOption Option(string id, string label, string automationId) =>
            new(id, label, null, 0, false, null, null, automationId, null);

        switch (tip)
        {
            case "Tags":
            {
                var tags = _source.Tags();
                if (tags.Count == 0) return false;
                FilterPopover.Show(Host.Overlay, anchor, new FilterPopoverSpec
                {
                    Id = "menu-tags",
                    Options = tags.Select(t => Option(t.Id, t.Name, "menu-tag-" + t.Id)).ToList(),
                    Get = () => s.Tags,
                    Set = v => { s.Tags = v.ToHashSet(); Apply(); },
                }, null);
                return true;
            }
            case "Notebook":
                FilterPopover.Show(Host.Overlay, anchor, new FilterPopoverSpec
                {
                    Id = "menu-notebook",
                    Options = _source.Notebooks.Select(n => Option(n.Id, n.Name, "menu-notebook-" + n.Id)).ToList(),
                    Get = () => s.Notebooks,
                    Set = v => { s.Notebooks = v.ToHashSet(); Apply(); },
                    Not = () => s.NotebookNot,
                    SetNot = v => { s.NotebookNot = v; if (s.Notebooks.Count > 0) Apply(); },
                }, null);
                return true;
            case "Section":
                FilterPopover.Show(Host.Overlay, anchor, new FilterPopoverSpec
                {
                    Id = "menu-section",
                    Options = SectionFilterRules.Options(_source.Notebooks),
                    Get = () => s.Sections,
                    Set = v => { s.Sections = v.ToHashSet(); Apply(); },
                    Not = () => s.SectionNot,
                    SetNot = v => { s.SectionNot = v; if (s.Sections.Count > 0) Apply(); },
                }, null);
                return true;
            case "Without tags":
            {
                var tags = _source.Tags();
                if (tags.Count == 0) return false;
                FilterPopover.Show(Host.Overlay, anchor, new FilterPopoverSpec
                {
                    Id = "menu-notags",
                    Options = tags.Select(t => Option(t.Id, t.Name, "menu-notag-" + t.Id)).ToList(),
                    Get = () => s.TagsNone,
                    Set = v => { s.TagsNone = v.ToHashSet(); Apply(); },
                }, null);
                return true;
            }
            case "Team":
            {
                EnsureTeams();
                var teams = _source.Teams();
                var options = new List<PopOption> { Option("none", "No team", "menu-team-none") };
                // Member counts come from the cached team tree. Before that tree has loaded, no
                // counts are shown.
                var members = (_teamDetails ?? Array.Empty<TeamDetail>())
                    .ToDictionary(d => d.Id, d => d.MemberIds.Count);
                // Teams are inserted ahead of "No team". Subteams (depth above 0) carry their
                // label, depth and parent id so the popover can nest them.
                options.InsertRange(0, teams.Select(t =>
                {
                    var count = members.GetValueOrDefault(t.Id);
                    return new PopOption(t.Id, t.Name, t.Depth > 0 ? t.Label : null, t.Depth, false, null,
                        count > 0 ? count.ToString() : null, "menu-team-" + t.Id, t.Depth > 0 ? t.ParentId : null);
                }));
                FilterPopover.Show(Host.Overlay, anchor, new FilterPopoverSpec
                {
                    Id = "menu-team",
                    Options = options,
                    Get = () => s.Teams,
                    Set = v => { s.Teams = v.ToHashSet(); Apply(); },
                    Not = () => s.TeamNot,
                    SetNot = v => { s.TeamNot = v; if (s.Teams.Count > 0) Apply(); },
                    CoverParents = () => s.IncludeSubteams,
                    SubteamsOffered = () => FilterPopoverRules.OffersSubteams(s.Teams,
                        teams.Select(t => (t.Id, t.ParentId))),
                    Subteams = () => s.IncludeSubteams,
                    SetSubteams = on => { s.IncludeSubteams = on; Apply(); },
                }, null);
                return true;
            }
            case "Priority":
                FilterPopover.Show(Host.Overlay, anchor, new FilterPopoverSpec
                {
                    Id = "menu-priority",
                    Options = Enumerable.Range(1, 4)
                        .Select(n => Option(n.ToString(), TaskViewState.PriorityLabel(n), "menu-priority-" + n))
                        .ToList(),
                    Get = () => s.Priority.Select(p => p.ToString()).ToList(),
                    Set = v => { s.Priority = v.Select(x => int.Parse(x)).ToHashSet(); Apply(); },
                    Not = () => s.PriorityNot,
                    SetNot = v => { s.PriorityNot = v; if (s.Priority.Count > 0) Apply(); },
                }, null);
                return true;
            case "Source":
                FilterPopover.Show(Host.Overlay, anchor, new FilterPopoverSpec
                {
                    Id = "menu-source",
                    Options = new List<PopOption>
                    {
                        Option("notes", "On pages", "menu-source-notes"),
                        Option("standalone", "Standalone", "menu-source-standalone"),
                    },
                    Get = () => s.Source,
                    Set = v => { s.Source = v.ToHashSet(); Apply(); },
                    Not = () => s.SourceNot,
                    SetNot = v => { s.SourceNot = v; if (s.Source.Count > 0) Apply(); },
                }, null);
                return true;
            case "Assigned by":
            {
                var options = new List<PopOption> { Option("me", "Me", "menu-assignedby-me") };
                foreach (var m in _source.Members())
                    options.Add(Option(m.Id, m.Name.Length > 0 ? m.Name : m.Email, "menu-assignedby-" + m.Id));
                FilterPopover.Show(Host.Overlay, anchor, new FilterPopoverSpec
                {
                    Id = "menu-assignedby",
                    Options = options,
                    Get = () => s.AssignedBy,
                    Set = v => { s.AssignedBy = v.ToHashSet(); Apply(); },
                    Not = () => s.AssignedByNot,
                    SetNot = v => { s.AssignedByNot = v; if (s.AssignedBy.Count > 0) Apply(); },
                }, null);
                return true;
            }
            case "Assignee":
                // Returns true at once. The popover opens once the async load completes.
                ShowAssigneePopover(anchor);
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Wraps the async load. Its caller does not await it, so a failure is shown as a toast with
    /// the exception message.
    /// </summary>
    private async Task ShowAssigneePopover(FrameworkElement anchor)
    {
        try
        {
            await ShowAssigneePopoverCore(anchor);
        }
        catch (Exception ex)
        {
            Host?.Toast("The assignee filter could not open: " + ex.Message, true);
        }
    }

    /// Assignee is a tree filter: members under their teams, with open-task
    /// counts. The team tree loads on first use and is refreshed after.
    private async Task ShowAssigneePopoverCore(FrameworkElement anchor)
    {
        if (Host == null) return;
        // The position is taken from the anchor before any await, so the popover opens where the
        // click was.
        var spot = FilterPopover.Where(anchor);
        var s = State;
        var details = _teamDetails;
        if (details == null)
        {
            // The first open waits for the team tree. A null Value is stored as an empty array, so
            // later opens skip the wait.
            _teamDetails = (await _source.LoadTeams()).Value ?? Array.Empty<TeamDetail>();
            details = _teamDetails;
        }
        // Host is checked again because it may have changed during the await.
        if (Host == null) return;
        Host.Overlay.CloseAll();
        var people = _source.Members()
            .Select(m => (Id: m.Id, Name: m.Name.Length > 0 ? m.Name : m.Email))
            .ToList();
        var names = people.ToDictionary(p => p.Id, p => p.Name);
        // Open-task counts per assignee, used for the count hints on teams and members.
        var open = AssigneeCountRules.OpenByAssignee(_source.TaskFacts().Select(t => (t.AssigneeId, t.Done)));
        var options = new List<PopOption>
        {
            new("me", "Me", null, 0, false, null, null, "menu-assignee-me", null),
            new("others", "Someone else", null, 0, false, null, null, "menu-assignee-others", null),
            new("unassigned", "Unassigned", null, 0, false, null, null, "menu-assignee-unassigned", null),
        };
        var groups = TaskFilterAndLinkRules.FilterGroups(details, people);
        // Maps each member id to a comma-joined list of the distinct named teams that list them
        // directly. This is shown as the member's subtitle.
        var teamsOf = groups
            .Where(fg => fg.Group.Name.Length > 0)
            .SelectMany(fg => fg.Group.Direct.Select(id => (Id: id, Team: fg.Group.Name)))
            .GroupBy(x => x.Id)
            .ToDictionary(g => g.Key, g => string.Join(", ", g.Select(x => x.Team).Distinct()));
        var seen = new Dictionary<string, int>();
        foreach (var fg in groups)
        {
            var group = fg.Group;
            var named = group.Name.Length > 0;
            if (named)
                options.Add(new PopOption("team:" + group.Name, group.Name, null, group.Depth, false, fg.All,
                    AssigneeCountRules.Hint(fg.All, open),
                    "menu-assignee-team-" + PopupMenu.Slug(group.Name), null));
            foreach (var id in group.Direct)
            {
                // A member in several teams appears once per team.
                var n = seen[id] = seen.GetValueOrDefault(id) + 1;
                options.Add(new PopOption(id, names[id], teamsOf.GetValueOrDefault(id),
                    named ? group.Depth + 1 : 0, false, null,
                    AssigneeCountRules.Hint(new[] { id }, open),
                    "menu-assignee-" + id + (n > 1 ? "-" + n : ""), null));
            }
        }
        FilterPopover.Show(Host.Overlay, anchor, new FilterPopoverSpec
        {
            Id = "menu-assignee",
            Options = options,
            Get = () => s.Assignee,
            Set = v => { s.Assignee = v.ToHashSet(); Apply(); },
            Not = () => s.AssigneeNot,
            SetNot = v => { s.AssigneeNot = v; if (s.Assignee.Count > 0) Apply(); },
        }, spot);
        // After the popover is shown, the team tree is refreshed for the next open. A null result
        // keeps the previous cache.
        var fresh = (await _source.LoadTeams()).Value;
        if (fresh != null) _teamDetails = fresh;
    }

    public int Selected => _sel.Count;

    /// Opens a saved view: its query becomes the All tasks filters.
    public void OpenSavedView(SavedView v)
    {
        // The saved view's query overwrites the All tasks state, which is then persisted. This
        // instance is not rebuilt here; StateChanged notifies listeners.
        SavedViewRules.Apply(SavedViewRules.FromQueryJson(v.QueryJson), StateOf(TaskViewKind.All));
        AppSettings.SetTaskView(TaskViewKind.All.ToString(), StateOf(TaskViewKind.All).ToJson());
        _sel.Clear();
        StateChanged?.Invoke();
    }

    public void NewView()
    {
        // A new view starts from cleared filters with due-date sort and grouping, saved to the All
        // tasks slot.
        var s = StateOf(TaskViewKind.All);
        s.ClearAll();
        s.Sort = TaskSort.Due;
        s.Group = TaskGrouping.Due;
        AppSettings.SetTaskView(TaskViewKind.All.ToString(), s.ToJson());
        _sel.Clear();
        StateChanged?.Invoke();
    }

    public void SaveView()
    {
        if (Host == null) return;
        SavedViewsUi.Save(Host, StateOf(TaskViewKind.All));
    }

    public void ShowSavedViews(FrameworkElement anchor)
    {
        if (Host == null) return;
        SavedViewsUi.RibbonMenu(Host, anchor, StateOf(TaskViewKind.All), View == TaskViewKind.All);
    }

    /// The saved view whose filters All tasks currently shows, if any.
    public SavedView? ShownView =>
        View != TaskViewKind.All ? null : SavedViewRules.Matching(_source.SavedViews, State);

    private UIElement? ViewChip()
    {
        var v = ShownView;
        if (v is null) return null;
        var chip = Ui.Text("Saved view: " + v.Name, 13, B("Accent"), 600, 0, 0);
        AutomationProperties.SetAutomationId(chip, "tasks-view-name");
        AutomationProperties.SetName(chip, "Saved view: " + v.Name);
        return chip;
    }

    /// <summary>
    /// Draws the 18-pixel selection box. When on, it is accent-filled with a white check.
    /// </summary>
    private UIElement CheckBox(bool on)
    {
        var box = new Border
        {
            Width = 18, Height = 18, CornerRadius = new CornerRadius(5),
            BorderThickness = new Thickness(1.6),
            BorderBrush = on ? B("Accent") : B("TextMuted"),
            Background = on ? B("AccentSolid") : new SolidColorBrush(Colors.Transparent),
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
        };
        if (on)
            box.Child = new Icon("check", 12, new SolidColorBrush(Colors.White))
            {
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
                StrokeUnits = 3,
            };
        return box;
    }

    private Button SelectButton()
    {
        // Reads as "Done" while bulk mode is open and as "Select" otherwise.
        var on = _sel.Active;
        var content = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
        content.Children.Add(new Icon("square-check-big", 15, B(on ? "Accent" : "Text2")));
        content.Children.Add(Ui.Text(on ? "Done" : "Select", 13, B(on ? "Accent" : "Text2"), 500, 0, 0));
        var b = new Button { Style = Ui.Style("GhostButtonStyle"), Height = 34,
            Padding = new Thickness(10, 0, 10, 0), CornerRadius = new CornerRadius(8),
            Content = content };
        AutomationProperties.SetAutomationId(b, "tasks-select");
        AutomationProperties.SetName(b, on ? "Done selecting" : "Select tasks");
        AutomationProperties.SetItemStatus(b, on ? "selecting=1" : "selecting=0");
        b.Click += (_, _) =>
        {
            // Entering or leaving bulk mode adds or removes the checkbox column on every row, so a
            // full rebuild is needed. Focus then returns to the view so keys keep working.
            if (_sel.Active) _sel.Clear(); else _sel.Begin();
            RebuildKeepScroll();
            Focus(FocusState.Programmatic);
        };
        return b;
    }

    /// Rebuilds without jumping the list back to the top.
    private void RebuildKeepScroll()
    {
        // The offset is read before Rebuild replaces the ScrollViewer.
        var offset = _scrollView?.VerticalOffset ?? 0;
        Rebuild();
        if (offset > 0 && _scrollView is { } sv)
            sv.Loaded += (_, _) => sv.ChangeView(null, offset, null, true);
    }

    /// Keyboard selection can move the cursor: redraw the rows and, only
    /// then, carry the cursored row into view. A click never scrolls.
    private void RefreshSelection()
    {
        // Refills rows in place, so the bulk bar and the _rows map reflect the new selection
        // before the reveal.
        FillList();
        if (_reveal && _sel.Cursor is { } c && _rows.TryGetValue(c, out var row))
            row.StartBringIntoView();
        // Cleared whether or not a row was revealed, so only the refresh right after a keyboard
        // move scrolls.
        _reveal = false;
        Focus(FocusState.Programmatic);
    }

    /// Row ids in list order, and the listed tasks by id.
    private List<string> _order = new List<string>();
    private Dictionary<string, TaskItem> _byId = new();

    /// <summary>
    /// Reads the live key state at the time of the call, so a tap can tell whether Shift or Ctrl is
    /// held.
    /// </summary>
    private static bool KeyDownNow(global::Windows.System.VirtualKey k) =>
        Microsoft.UI.Input.InputKeyboardSource.GetKeyStateForCurrentThread(k)
            .HasFlag(global::Windows.UI.Core.CoreVirtualKeyStates.Down);

    private void RowTapped(string id)
    {
        var extend = KeyDownNow(global::Windows.System.VirtualKey.Shift);
        var toggle = KeyDownNow(global::Windows.System.VirtualKey.Control);
        // Shift extends a range from the selection's anchor to this id along the display order.
        if (extend)                 // ⇧ joins a range whether or not bulk mode is already open
        {
            var was = _sel.Active;
            _sel.ExtendTo(id, _order);
            // Entering bulk mode changes the row columns and needs a rebuild. If bulk mode was
            // already open, an in-place refill is enough.
            if (!was) RebuildKeepScroll(); else RefreshSelection();   // the cursor may move
            Focus(FocusState.Programmatic);
            return;
        }
        // Ctrl, or an already open bulk mode, toggles this row. A plain tap with bulk mode closed
        // opens the task.
        if (toggle || _sel.Active) { var was = _sel.Active; _sel.Toggle(id); if (!was) RebuildKeepScroll(); else RefreshSelection(); Focus(FocusState.Programmatic); return; }
        Host?.OpenTask(id);
    }

    private void OnTasksKey(object sender, KeyRoutedEventArgs e)
    {
        if (e.Handled) return;
        // Rename owns the keyboard while it is open (its TextBox handles Escape
        // itself): without this, an Escape that closes rename would also empty
        // the whole selection in the same keystroke.
        if (_renameId != null) return;
        // A printable key with focus in a text field must type, never act.
        if (FocusManager.GetFocusedElement(XamlRoot) is TextBox or PasswordBox or RichEditBox) return;
        var mod = KeyDownNow(global::Windows.System.VirtualKey.Control);
        var extendKey = KeyDownNow(global::Windows.System.VirtualKey.Shift);
        // j/k move like the arrows, s/x toggle like Space, F2 renames like r.
        var k = e.Key switch
        {
            global::Windows.System.VirtualKey.J => global::Windows.System.VirtualKey.Down,
            global::Windows.System.VirtualKey.K => global::Windows.System.VirtualKey.Up,
            global::Windows.System.VirtualKey.S or global::Windows.System.VirtualKey.X => global::Windows.System.VirtualKey.Space,
            global::Windows.System.VirtualKey.F2 => global::Windows.System.VirtualKey.R,
            _ => e.Key,
        };
        if (mod && k != global::Windows.System.VirtualKey.A) return;   // Ctrl+A is the only chord
        // Only the arrows and Space enter bulk mode; every other key needs it open.
        var enters = k is global::Windows.System.VirtualKey.Space
            or global::Windows.System.VirtualKey.Up or global::Windows.System.VirtualKey.Down;
        // With bulk mode closed, any key other than Space, Up or Down is ignored.
        if (!_sel.Active && !enters) return;
        if (View == TaskViewKind.Team) return;
        // Captured before Begin so Redraw knows whether this key opened bulk mode and needs a full
        // rebuild.
        var was = _sel.Active;
        void Redraw()
        {
            if (!was) RebuildKeepScroll(); else RefreshSelection();
            Focus(FocusState.Programmatic);
        }
        _sel.Begin();
        switch (k)
        {
            case global::Windows.System.VirtualKey.Down or global::Windows.System.VirtualKey.Up:
                // Moves the cursor one row along the display order, extending the selection while
                // Shift is held.
                _sel.Step(_order, k == global::Windows.System.VirtualKey.Down ? 1 : -1, extendKey);
                _reveal = true;
                Redraw(); e.Handled = true; break;
            case global::Windows.System.VirtualKey.Space:
                // Space with no cursor first steps onto a row and then toggles it.
                if (_sel.Cursor == null) _sel.Step(_order, 1, false);
                if (_sel.Cursor is { } c) _sel.Toggle(c);
                _reveal = true;
                Redraw(); e.Handled = true; break;
            case global::Windows.System.VirtualKey.Enter:
                if (_sel.Cursor is { } op) { Host?.OpenTask(op); e.Handled = true; }
                break;
            case global::Windows.System.VirtualKey.A when mod:
                // Ctrl+A selects every listed id.
                _sel.SelectAll(_order); Redraw(); e.Handled = true; break;
            // One-shot bulk ops act on a lone cursored row when nothing is selected.
            case global::Windows.System.VirtualKey.A:
            {
                // RefreshSelection runs before the menu opens so the bar is rebuilt with the new
                // count and _assignButton refers to the button now on screen.
                if (!PickCursorIfNone()) break;
                RefreshSelection();
                if (_assignButton is { } ab) BarMenu(ab, "bulk-assign-menu", AssignMenu());
                e.Handled = true;
                break;
            }
            case global::Windows.System.VirtualKey.Delete:
                if (!PickCursorIfNone()) break;
                BulkDelete();
                e.Handled = true;
                break;
            case global::Windows.System.VirtualKey.Number1: case global::Windows.System.VirtualKey.Number2:
            case global::Windows.System.VirtualKey.Number3: case global::Windows.System.VirtualKey.Number4:
            case global::Windows.System.VirtualKey.NumberPad1: case global::Windows.System.VirtualKey.NumberPad2:
            case global::Windows.System.VirtualKey.NumberPad3: case global::Windows.System.VirtualKey.NumberPad4:
            {
                // The number-pad codes lie above the top-row digit codes, so the larger base is
                // subtracted first. For example, NumberPad3 gives 3 and Number2 gives 2.
                var n = (int)k >= (int)global::Windows.System.VirtualKey.NumberPad1
                    ? (int)k - (int)global::Windows.System.VirtualKey.NumberPad1 + 1
                    : (int)k - (int)global::Windows.System.VirtualKey.Number1 + 1;
                if (!PickCursorIfNone()) break;
                BulkPatch(new TaskPatch(Priority: n), "Priority set");
                e.Handled = true;
                break;
            }
            case global::Windows.System.VirtualKey.R:
                // Rename starts only for a cursored id that is still listed.
                if (_sel.Cursor is { } rc && _byId.ContainsKey(rc))
                { StartRename(rc); e.Handled = true; }
                break;
            case global::Windows.System.VirtualKey.D:
                if (!PickCursorIfNone()) break;
                RefreshSelection();
                if (_dateButton is { } db) BarMenu(db, "bulk-date-menu", DateMenu());
                e.Handled = true;
                break;
            case global::Windows.System.VirtualKey.Escape:
                _sel.Clear(); RebuildKeepScroll(); Focus(FocusState.Programmatic);
                e.Handled = true; break;
            default:
                // Keeps bulk mode from being left on by a key that merely entered it.
                if (!was) _sel.Clear();   // a mis-press must not strand an entered mode
                break;
        }
    }

    /// A bulk key with nothing selected acts on the cursored row; with the
    /// cursor on nothing either, the key acts on nothing.
    private bool PickCursorIfNone()
    {
        // An existing selection is used as it is. Otherwise the cursored row becomes the
        // selection, and with no cursor the caller stops.
        if (_sel.Count > 0) return true;
        if (_sel.Cursor is not { } c) return false;
        _sel.Toggle(c);
        return true;
    }

    /// Bulk reassign: me, nobody, or any other member who can edit.
    private List<MenuEntry> AssignMenu()
    {
        var items = new List<MenuEntry>();
        var me = _source.UserId;
        // "Me" is offered only when a user id is known. Other members who are viewers are left
        // out.
        if (me is not null)
            items.Add(new("Me", "user", () =>
                BulkPatch(new TaskPatch(AssigneeId: me), "Reassigned"),
                Id: "bulk-assign-me"));
        items.Add(new("Unassigned", "user-minus", () =>
            BulkPatch(new TaskPatch(ClearAssignee: true), "Reassigned"), Id: "bulk-assign-none"));
        foreach (var m in _source.Members().Where(m => m.Id != _source.UserId && m.Role != "viewer"))
        {
            var id = m.Id;
            items.Add(new(m.Name.Length > 0 ? m.Name : m.Email, null,
                () => BulkPatch(new TaskPatch(AssigneeId: id), "Reassigned"),
                Id: "bulk-assign-" + id));
        }
        return items;
    }

    /// <summary>
    /// Due dates are offset from today's local date by 0, 1 and 7 days. "No date" clears the due
    /// date.
    /// </summary>
    private List<MenuEntry> DateMenu() => new()
    {
        new("Today", "sun", () => BulkDate(0, "Moved to today"), Id: "bulk-date-today"),
        new("Tomorrow", "calendar-clock", () => BulkDate(1, "Moved to tomorrow"), Id: "bulk-date-tomorrow"),
        new("Next week", "calendar-range", () => BulkDate(7, "Moved to next week"), Id: "bulk-date-nextweek"),
        new("No date", "x", () => BulkPatch(new TaskPatch(ClearDue: true), "Date removed"), Id: "bulk-date-none"),
    };

    /// Shows the bulk bar at the bottom while bulk mode is open: big
    /// labelled buttons where tiny icons were easy to miss.
    private void UpdateBulkBar()
    {
        if (_bulkHost is null) return;
        // Outside bulk mode the bar is discarded and collapsed. Otherwise a fresh bar is built for
        // the current count.
        if (!_sel.Active) { _bulkHost.Child = null; _bulkHost.Visibility = Visibility.Collapsed; return; }
        _bulkHost.Visibility = Visibility.Visible;
        _bulkHost.Child = BulkBar();
    }

    private Button BarButton(string icon, string label, string id,
        Action<Button> click, bool enabled, bool danger = false)
    {
        var fg = danger ? B("Danger") : B("Text2");
        var content = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
        content.Children.Add(new Icon(icon, 15, fg));
        content.Children.Add(Ui.Text(label, 13, fg, 500, 0, 0));
        var b = new Button { Style = Ui.Style("GhostButtonStyle"), Height = 34,
            Padding = new Thickness(10, 0, 10, 0), CornerRadius = new CornerRadius(8),
            Content = content, IsEnabled = enabled };
        AutomationProperties.SetAutomationId(b, id);
        AutomationProperties.SetName(b, label);
        // The button passes itself to its action so menus can anchor to it.
        b.Click += (_, _) => click(b);
        return b;
    }

    private UIElement BulkBar()
    {
        var count = _sel.Count;
        // Selected ids that are no longer listed are skipped. AllDone decides whether the first
        // action reads Complete or Reopen.
        var selected = _sel.Ids.Select(i => _byId.GetValueOrDefault(i)).Where(t => t != null).Select(t => t!).ToList();
        var allDone = BulkRules.AllDone(selected);

        var stack = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 2,
            Padding = new Thickness(8, 6, 8, 6) };
        var countLabel = count == 0 ? "Select tasks" : count + " selected";

        var label = Ui.Text(countLabel, 13.5, B("Text"), 600, 0, 0);
        label.Margin = new Thickness(6, 0, 10, 0);
        label.VerticalAlignment = VerticalAlignment.Center;
        AutomationProperties.SetAutomationId(label, "bulk-count");
        AutomationProperties.SetName(label, countLabel);
        AutomationProperties.SetItemStatus(label, "count=" + count);
        stack.Children.Add(label);

        stack.Children.Add(BarButton(allDone ? "rotate-ccw" : "circle-check", allDone ? "Reopen" : "Complete", "bulk-complete",
            _ => BulkPatch(new TaskPatch(Done: !allDone), allDone ? "Reopened" : "Completed"),
            count > 0));
        var date = BarButton("calendar-days", "Date", "bulk-date",
            b => BarMenu(b, "bulk-date-menu", DateMenu()), count > 0);
        _dateButton = date;
        stack.Children.Add(date);
        stack.Children.Add(BarButton("flag", "Priority", "bulk-priority",
            b => BarMenu(b, "bulk-priority-menu",
                Enumerable.Range(1, 4).Select(n => new MenuEntry(TaskViewState.PriorityLabel(n), "flag",
                    () => BulkPatch(new TaskPatch(Priority: n), "Priority set"), Id: "bulk-priority-" + n)).ToList()),
            count > 0));
        var assign = BarButton("user", "Assign", "bulk-assign",
            b => BarMenu(b, "bulk-assign-menu", AssignMenu()), count > 0);
        _assignButton = assign;
        stack.Children.Add(assign);
        stack.Children.Add(BarButton("trash", "Delete", "bulk-delete", _ => BulkDelete(), count > 0, danger: true));
        // Closes bulk mode, rebuilding without losing the scroll position.
        stack.Children.Add(BarButton("x", "Done", "bulk-done", _ => { _sel.Clear(); RebuildKeepScroll(); Focus(FocusState.Programmatic); }, true));

        var shell = new Border
        {
            Background = B("BgElevated"), BorderBrush = B("Border"),
            BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(14),
            Child = stack, Shadow = null!,
        };
        // The whole bulk bar is its own grouping node: the children carry
        // their own ids, but a single query target needs the container named too.
        var host = new StackPanel { Children = { shell } };
        AutomationProperties.SetAutomationId(host, "bulk-bar");
        AutomationProperties.SetName(host, "Selected tasks");
        AutomationProperties.SetItemStatus(host, "selected=" + count);
        return host;
    }

    private void BarMenu(FrameworkElement anchor, string id, List<MenuEntry> items)
    {
        if (Host == null) return;
        // Opens the menu above the anchor. Its height is the sum of the entry heights plus 14. For
        // example, entries summing to 128 above an anchor at y 700 open at y 552; the top is
        // clamped to 8.
        var h = items.Sum(i => i.Height) + 14;
        var p = anchor.TransformToVisual(null).TransformPoint(new global::Windows.Foundation.Point(0, 0));
        PopupMenu.Show(Host.Overlay, items, null, at: new global::Windows.Foundation.Point(p.X, Math.Max(8, p.Y - h - 6)),
            id: id, width: 220);
    }

    // MARK: - Actions

    private void ToggleDone(TaskItem t)
    {
        // Completing goes through the bulk update, so a recurring task rolls
        // over the same way everywhere; the next occurrence shows up in place,
        // so it gets no announcement.
        var was = _source.BulkUpdateTasks([t.Id], new TaskPatch(Done: !t.Done));
        // The toast appears only when completing a non-recurring task, and it offers undo only
        // when something changed.
        if (!t.Done && !t.Recurring)
            Host?.Toast("Task completed", undo: was.Count > 0 ? () =>
            {
                foreach (var (taskId, patch) in was) _source.UpdateTask(taskId, patch);
            } : null);
    }

    private void StartRename(string id)
    {
        if (!_byId.TryGetValue(id, out var t)) return;
        // Seeds the edit text with the current title. The refill then builds the row with the
        // rename box.
        _renameId = id; _renameText = t.Title;
        RefreshSelection();
    }

    /// The row's inline title field: focused on the next layout pass (the row
    /// is being rebuilt), committed on Enter or focus loss (nothing sits
    /// half-renamed), cancelled on Escape.
    private UIElement RenameBox(TaskItem t)
    {
        var tb = new TextBox
        {
            Text = _renameText, FontSize = 14, MaxLength = 1000,
            Padding = new Thickness(6, 3, 6, 3), MinHeight = 28,
            BorderBrush = B("Accent"), Background = B("Bg"), Foreground = B("Text"),
            FontFamily = Ui.Font,
        };
        _renameBox = tb;
        AutomationProperties.SetAutomationId(tb, "task-rename-input");
        AutomationProperties.SetName(tb, "Task title");
        var id = t.Id;
        // Keeps the text in _renameText so a refill during the rename recreates the box with the
        // typed text.
        tb.TextChanged += (_, _) => { if (_renameId == id) _renameText = tb.Text; };
        tb.Tapped += (_, e) => e.Handled = true;          // never opens the row underneath
        // Nor does a double tap.
        tb.DoubleTapped += (_, e) => e.Handled = true;
        tb.KeyDown += (_, e) =>
        {
            // Enter commits and Escape cancels. Both are marked handled so OnTasksKey never sees
            // them.
            if (e.Key == global::Windows.System.VirtualKey.Enter) { e.Handled = true; FinishRename(id, true); }
            else if (e.Key == global::Windows.System.VirtualKey.Escape) { e.Handled = true; FinishRename(id, false); }
        };
        tb.LostFocus += (_, _) =>
        {
            // Commits on focus loss only if this box is still the live one for this task, so a box
            // replaced by a refill commits nothing.
            if (_renameBox == tb && _renameId == id) FinishRename(id, true, refocus: false);
        };
        // The first layout pass after the rebuild often loses the focus
        // request, so it is retried a few times.
        tb.Loaded += (_, _) => { var tries = 0; void Try() {
            if (_renameBox != tb || _renameId != id) return;
            if (tb.Focus(FocusState.Programmatic)
                && FocusManager.GetFocusedElement(tb.XamlRoot) == tb)
            { tb.SelectAll(); return; }
            if (++tries < 20) tb.DispatcherQueue.TryEnqueue(Try); }; Try(); };
        return tb;
    }

    private void FinishRename(string id, bool save, bool refocus = true)
    {
        // Ignores calls for a rename that has already ended or moved to another task.
        if (_renameId != id) return;
        // RenameRules.Result decides the title to write from the old title, the typed text and the
        // save flag. When it yields null, nothing is written.
        var newTitle = RenameRules.Result(_byId.TryGetValue(id, out var t) ? t.Title : "", _renameText, save);
        // The rename state is cleared before the refill, so the refilled row shows its title
        // again.
        _renameId = null; _renameText = "";
        if (newTitle != null) _source.UpdateTask(id, new TaskPatch(Title: newTitle));
        FillList();
        // After a focus-loss commit the view does not take focus back from where the user clicked.
        if (refocus) Focus(FocusState.Programmatic);
    }

    private void BulkDate(int addDays, string said)
    {
        // BulkRules.Day owns the date rule.
        var day = BulkRules.Day(DateOnly.FromDateTime(DateTime.Now), addDays);
        BulkPatch(new TaskPatch(DueDate: day), said);
    }

    private void BulkPatch(TaskPatch patch, string said)
    {
        // Ids are copied before the selection is cleared below. An empty selection does nothing.
        var ids = _sel.Ids.ToList();
        if (ids.Count == 0) return;
        var was = _source.BulkUpdateTasks(ids, patch);
        // The toast text includes the count, and undo writes back each task's previous values.
        Host?.Toast(BulkRules.Said(said, ids.Count), undo: was.Count > 0 ? () =>
        {
            foreach (var (id, p) in was) _source.UpdateTask(id, p);
        } : null);
        _sel.Clear();
        RebuildKeepScroll();
    }

    private void BulkDelete()
    {
        // Deleting cannot be undone, so it asks first.
        var ids = _sel.Ids.ToList();
        if (ids.Count == 0 || Host == null) return;
        var overlay = Host.Overlay;
        Dialogs.Confirm(overlay, "Delete " + ids.Count + " task" + (ids.Count == 1 ? "" : "s") + "?",
            "Their subtasks go too. This can't be undone.", "Delete", true,
            () =>
            {
                _source.BulkDeleteTasks(ids);
                Host?.Toast("Deleted " + ids.Count + " task" + (ids.Count == 1 ? "" : "s"));
                _sel.Clear(); RebuildKeepScroll();
                return Task.FromResult<string?>(null);
            });
    }

    /// The printable list and its title.
    public (FrameworkElement?, string) PrintTarget() =>
        (_scrollView?.Content as FrameworkElement, Title(View));
}
