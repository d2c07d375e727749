/*
 * Shows the source's calendar tasks as a Monday-first month grid or a single week row, with a side
 * tray for tasks that have no due date. All filter and mode settings (week, everyone, status,
 * tags, team) live in AppSettings and are read afresh on every Build, so each change only needs to
 * store the setting and call Rebuild. Build filters the tasks, groups the dated ones by their due
 * string and hands them to MonthGrid, which builds one Cell per day, and to Tray. Chips start
 * drags whose text is the prefixed task id; DropTarget reads that text back and MoveTask writes
 * the new date through the source and rebuilds. Editing hooks (drag, drop, double-tap to add) are
 * wired only when the workspace role is not "viewer".
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using Windows.UI.Text;

namespace Jalrivio.Windows.Views;

/// <summary>Month Calendar: hero title + status filter; Mon-first month grid or a one-row week.
/// Dragging a chip onto another day dates that task.</summary>
internal sealed class CalendarMonthView : ThemedControl
{
    /// <summary>
    /// Marks drag text as a task id from this view; a drop whose text lacks this prefix is ignored,
    /// so ordinary text dragged in does nothing.
    /// </summary>
    private const string DragPrefix = "jalrivio-task:";

    public static bool Week => AppSettings.CalendarWeek;

    /// <summary>
    /// Passed to CalendarTasks in Build; MoveTask instead always asks with true so it can find the
    /// task whichever way this is set.
    /// </summary>
    public static bool Everyone => AppSettings.CalendarEveryone;

    /// <summary>Tag-ids that narrow the calendar to tasks carrying one of them.</summary>
    public static IReadOnlyList<string> Tags => AppSettings.CalendarTags;

    /// <summary>Team-id that narrows the calendar; null = no Team filter.</summary>
    public static string? Team => AppSettings.CalendarTeam;

    private readonly INotesSource _source;

    /// <summary>
    /// First day of the month shown; FirstOf, or AddMonths applied to a day-1 date, keeps it on day
    /// 1.
    /// </summary>
    private DateOnly _month;

    /// <summary>
    /// Workspace id for which Build last asked the source to LoadTaskTeams; while it matches, the
    /// load is not repeated.
    /// </summary>
    private string? _factsAskedFor;

    /// <summary>The host, for anything the calendar's own controls need to show (picker menus, tasks, Quick Add).</summary>
    internal ShellHost? Host { get; set; }

    public CalendarMonthView(INotesSource source)
    {
        _source = source;
        _month = FirstOf(Today);
    }

    /// <summary>
    /// The stored int is clamped to 0–2 before the cast, so a stored 5 reads as 2 and -1 reads as
    /// 0.
    /// </summary>
    public static CalendarStatus Status => (CalendarStatus)Math.Clamp(AppSettings.CalendarStatus, 0, 2);

    /// <summary>A workspace viewer is read-only.</summary>
    private bool CanEdit => _source.WorkspaceRole != "viewer";

    /// <summary>
    /// Day the week view is anchored on; WeekStart of it gives the first column shown.
    /// </summary>
    private DateOnly _cursor = Today;

    /// <summary>
    /// Read from the local clock on each access, so a view left open past midnight shows the new
    /// day on its next build.
    /// </summary>
    private static DateOnly Today => DateOnly.FromDateTime(DateTime.Now);

    private static DateOnly FirstOf(DateOnly d) => new DateOnly(d.Year, d.Month, 1);

    /// <summary>
    /// Invariant culture keeps the zero-padded year-month-day form whatever the user's locale; grid
    /// lookups, drop targets, Quick Add seeds and automation ids all use this key.
    /// </summary>
    private static string Key(DateOnly d) => d.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

    public void Refresh() => Rebuild();

    public void GoToday()
    {
        _month = FirstOf(Today);
        _cursor = Today;
        Rebuild();
    }

    public void Step(int n)
    {
        // Week mode moves the cursor 7·n days and keeps _month on the cursor's month, so leaving
        // week mode shows that month; month mode moves whole months and puts the cursor on day 1.
        // For n = -1 in week mode, the cursor goes back seven days.
        if (Week) { _cursor = _cursor.AddDays(7 * n); _month = FirstOf(_cursor); }
        else { _month = _month.AddMonths(n); _cursor = _month; }
        Rebuild();
    }

    public void SetWeek(bool week)
    {
        if (week == Week) { return; }
        // Entering week mode shows the week containing today when the current month is on screen,
        // otherwise the week containing the month's first day; leaving it shows the cursor's
        // month.
        if (week) { _cursor = _month.Year == Today.Year && _month.Month == Today.Month ? Today : _month; }
        else { _month = FirstOf(_cursor); }
        // Stored only after the positions are adjusted, because Week reads this setting.
        AppSettings.CalendarWeek = week;
        Rebuild();
    }

    /// <summary>Opens the Tags or Team filter menu under the given button.</summary>
    public void ShowMenu(string tip, FrameworkElement anchor, Action changed)
    {
        // Without a host there is no overlay to show the menu in.
        if (Host is null) { return; }
        var items = new List<MenuEntry>();
        if (tip == "Tags")
        {
            var tags = _source.Tags();
            if (tags.Count == 0) { items.Add(new MenuEntry("No tags yet", Id: "menu-tags-none")); }
            foreach (var t in tags)
            {
                var id = t.Id;
                // Each tag entry toggles its id: Remove returns false when the id is absent, and
                // then it is added.
                items.Add(new MenuEntry(t.Name, "tag", () =>
                {
                    var list = Tags.ToList();
                    if (!list.Remove(id)) { list.Add(id); }
                    AppSettings.CalendarTags = list;
                    // The caller's callback runs before the rebuild so it can update its own
                    // button state.
                    changed();
                    Rebuild();
                }, Check: Tags.Contains(id), Id: "menu-tag-" + id));
            }
            if (Tags.Count > 0)
            {
                items.Add(MenuEntry.Sep());
                items.Add(new MenuEntry("Remove Tags filter", "funnel-x", () =>
                {
                    AppSettings.CalendarTags = Array.Empty<string>();
                    changed();
                    Rebuild();
                }, Id: "menu-tags-remove"));
            }
        }
        else if (tip == "Team")
        {
            // Loads the team data before Teams() is read for the menu.
            _source.LoadTaskTeams();
            var teams = _source.Teams();
            if (teams.Count == 0) { items.Add(new MenuEntry("No teams yet", Id: "menu-team-none-yet")); }
            else
            {
                foreach (var t in teams) { Add(t.Label, null, t.Id); }
                // Stored as the filter value "none" like any other team id; Check marks it when it
                // is the current filter.
                Add("No team", null, "none");
            }
            if (Team is not null) { items.Add(MenuEntry.Sep()); items.Add(new MenuEntry("Remove Team filter", "funnel-x", () =>
            {
                AppSettings.CalendarTeam = null;
                changed();
                Rebuild();
            }, Id: "menu-team-remove")); }
        }
        // Both branches always add at least one entry, so this returns only when tip is neither
        // "Tags" nor "Team".
        if (items.Count == 0) { return; }
        PopupMenu.Show(Host.Overlay, items, anchor, id: $"menu-{PopupMenu.Slug(tip)}");

        // Local function capturing items and changed; picking a team replaces the single Team
        // filter instead of toggling it.
        void Add(string label, string? icon, string id) => items.Add(new MenuEntry(label, icon, () =>
        {
            AppSettings.CalendarTeam = id;
            changed();
            Rebuild();
        }, Check: Team == id, Id: "menu-team-" + id));
    }

    public void SetEveryone(bool everyone)
    {
        // Skips the setting write and rebuild when nothing changes.
        if (everyone == Everyone) { return; }
        AppSettings.CalendarEveryone = everyone;
        Rebuild();
    }

    private void SetStatus(CalendarStatus s) { AppSettings.CalendarStatus = (int)s; Rebuild(); }

    protected override UIElement Build()
    {
        var today = Today;
        var status = Status;
        // Status filter first: CalendarShows decides from the done flag and whether a due date is
        // set.
        var all = _source.CalendarTasks(Everyone).Where(t => TaskLogic.CalendarShows(status, t.Task.Done, t.Due is not null)).ToList();
        if (Tags.Count > 0 || Team != null)
        {
            // The cached facts back the filter; one batched load per workspace, not per task.
            if (_factsAskedFor != _source.CurrentWorkspaceId) { _factsAskedFor = _source.CurrentWorkspaceId; _source.LoadTaskTeams(); }
            // Keyed by item id for the lookup below.
            var facts = _source.TaskFacts().ToDictionary(f => f.Item.Id);
            var teams = _source.Teams();
            // Tasks with no facts entry are kept, so the Tags and Team filters only drop tasks
            // whose facts say they fail.
            all = all.Where(t => !facts.TryGetValue(t.Task.Id, out var f) || TaskFilterAndLinkRules.CalendarPasses(f.TagIds, f.TeamId, Tags, Team, teams)).ToList();
        }
        var undated = all.Where(t => t.Due is null).ToList();
        // Grouped by the raw Due string; MonthGrid looks days up with Key(day), so a day finds its
        // tasks only when Due is in that same form.
        var byDay = all.Where(t => t.Due is not null).GroupBy(t => t.Due!).ToDictionary(g => g.Key, g => g.ToList());

        // Two columns: the grid takes the remaining width, the tray a fixed 220; the header spans
        // both.
        var page = new Grid { Padding = new Thickness(40, 26, 40, 24), ColumnSpacing = 16 };
        page.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        page.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(220) });
        page.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        page.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

        var header = new Grid { Margin = new Thickness(0, 0, 0, 23), ColumnSpacing = 8 };
        header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        var weekView = Week;
        var weekStart = TaskLogic.WeekStart(_cursor);
        // Week view titles the Monday-to-Sunday range (start plus six days); month view titles
        // month and year in the user's culture.
        var title = Ui.Text(weekView
            ? $"{weekStart:MMM d} – {weekStart.AddDays(6):MMM d, yyyy}"
            : _month.ToString("MMMM yyyy", System.Globalization.CultureInfo.CurrentCulture), 24, B("Text"), 700, 32, -0.02);
        AutomationProperties.SetAutomationId(title, "calendar-title");
        // The accessible name repeats the visible title text.
        AutomationProperties.SetName(title, title.Text);
        header.Children.Add(title);
        var sel = StatusSelect(status);
        Grid.SetColumn(sel, 1);
        header.Children.Add(sel);
        Grid.SetColumnSpan(header, 2);
        page.Children.Add(header);

        var grid = MonthGrid(today, byDay, weekView);
        Grid.SetRow(grid, 1);
        page.Children.Add(grid);

        var tray = Tray(undated);
        Grid.SetRow(tray, 1);
        Grid.SetColumn(tray, 1);
        // The negative top margin pulls the tray up by 6 pixels.
        tray.Margin = new Thickness(0, -6, 0, 0);
        page.Children.Add(tray);

        // The whole page scrolls vertically, which the 320-pixel week rows or a six-row month may
        // need.
        return new ScrollViewer { Content = page, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
    }

    /// <summary>A "Status" label beside a button that opens the status menu.</summary>
    private Microsoft.UI.Xaml.FrameworkElement StatusSelect(CalendarStatus status)
    {
        var select = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, VerticalAlignment = VerticalAlignment.Top };
        var label = Ui.Text("Status", 13, B("TextMuted")).With(t => t.VerticalAlignment = VerticalAlignment.Center);
        select.Children.Add(label);
        // Every value other than Open and Completed is labelled All.
        var name = status == CalendarStatus.Open ? "Open" : status == CalendarStatus.Completed ? "Completed" : "All";
        var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
        row.Children.Add(Ui.Text(name, 13.5, B("Text")));
        row.Children.Add(new Icon("chevron-down", 13, B("TextMuted")) { VerticalAlignment = VerticalAlignment.Center });
        var chip = new Button { Style = Ui.Style("GhostButtonStyle"), Height = 32, MinWidth = 96, Padding = new Thickness(10, 0, 10, 0), CornerRadius = new CornerRadius(6), Content = row, Background = B("BgElevated"), BorderBrush = B("Border"), BorderThickness = new Thickness(1) };
        AutomationProperties.SetAutomationId(chip, "calendar-status");
        AutomationProperties.SetName(chip, $"Status: {name}");
        AutomationProperties.SetItemStatus(chip, $"status={name.ToLowerInvariant()}");
        // Each entry's Check uses the status captured when this build ran; picking one stores it
        // through SetStatus, which rebuilds.
        chip.Click += (_, _) => PopupMenu.Show(Host!.Overlay, new[]
        {
            new MenuEntry("Open", null, () => SetStatus(CalendarStatus.Open), Check: status == CalendarStatus.Open, Id: "calendar-status-open"),
            new MenuEntry("Completed", null, () => SetStatus(CalendarStatus.Completed), Check: status == CalendarStatus.Completed, Id: "calendar-status-completed"),
            new MenuEntry("All", null, () => SetStatus(CalendarStatus.All), Check: status == CalendarStatus.All, Id: "calendar-status-all")
        }, chip, true, id: "menu-calendar-status", width: 180);
        select.Children.Add(chip);
        return select;
    }

    /// <summary>One row when <paramref name="weekView"/> — each day taller so its tasks fit.</summary>
    private StackPanel MonthGrid(DateOnly today, Dictionary<string, List<CalendarTask>> byDay, bool weekView)
    {
        // DayOfWeek counts Sunday as 0, so (+6) % 7 maps Monday to 0 and Sunday to 6; a month
        // starting on Wednesday (3) gets lead 2, and the grid starts two days earlier.
        int lead = ((int)_month.DayOfWeek + 6) % 7; // Monday-first
        var first = weekView ? TaskLogic.WeekStart(_cursor) : _month.AddDays(-lead);
        var monthEnd = _month.AddMonths(1).AddDays(-1);
        // Week rows from the first shown Monday through the month's last day. A 31-day month
        // starting on Sunday has lead 6, so the span is 30 + 6 = 36 days, 36 / 7 = 5, plus 1 gives
        // 6 rows.
        int rows = weekView ? 1 : (monthEnd.DayNumber - first.DayNumber) / 7 + 1;

        var stack = new StackPanel { VerticalAlignment = VerticalAlignment.Top };
        AutomationProperties.SetAutomationId(stack, "calendar-grid");
        // Named after _month even in week view.
        AutomationProperties.SetName(stack, $"Calendar {_month.ToString("MMMM yyyy", System.Globalization.CultureInfo.CurrentCulture)}");
        var head = new Grid { Margin = new Thickness(0, 0, 0, 8) };
        for (int i = 0; i < 7; i++)
        {
            head.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var hd = first.AddDays(i);
            if (weekView)
            {
                // Day-of-week beside a day-number badge, in the day's column — so the 7 columns stay aligned below.
                var isToday = hd == today;
                // Today's number is white on the accent badge, padded 6 on each side; other days
                // have no padding or fill.
                var dom = Ui.Text(hd.Day.ToString(), 12, isToday ? new SolidColorBrush(Colors.White) : B("TextMuted"), 600);
                var badge = new Border
                {
                    Padding = new Thickness(isToday ? 6 : 0, 0, isToday ? 6 : 0, 0), CornerRadius = new CornerRadius(8),
                    Background = isToday ? B("AccentSolid") : null, Child = dom,
                };
                AutomationProperties.SetAutomationId(badge, "cal-daynum-" + Key(hd) + (isToday ? "-today" : ""));
                AutomationProperties.SetName(badge, (isToday ? "Today, " : "") + hd.ToString("d MMMM", System.Globalization.CultureInfo.CurrentCulture));
                var cell = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6, Margin = new Thickness(10, 0, 0, 0) };
                cell.Children.Add(Ui.Text(hd.ToString("ddd", System.Globalization.CultureInfo.CurrentCulture), 12, B("TextMuted"), 600));
                cell.Children.Add(badge);
                Grid.SetColumn(cell, i);
                head.Children.Add(cell);
            }
            else
            {
                var h = Ui.Text(hd.ToString("ddd", System.Globalization.CultureInfo.CurrentCulture), 12, B("TextMuted"), 600);
                h.Margin = new Thickness(10, 0, 0, 0);
                Grid.SetColumn(h, i);
                head.Children.Add(h);
            }
        }
        stack.Children.Add(head);

        var body = new Grid { BorderBrush = B("Border"), BorderThickness = new Thickness(1, 1, 0, 0) };
        for (int i = 0; i < 7; i++) body.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        // Week rows are 320 tall so up to 99 chips can show; month rows are 110.
        for (int r = 0; r < rows; r++) body.RowDefinitions.Add(new RowDefinition { Height = new GridLength(weekView ? 320 : 110) });
        for (int i = 0; i < rows * 7; i++)
        {
            var d = first.AddDays(i);
            // In week view every day counts as in the month, so none is shaded; days with no tasks
            // get null from GetValueOrDefault.
            var cell = Cell(d, weekView || d.Month == _month.Month, d == today, today, byDay.GetValueOrDefault(Key(d)), weekView);
            // Cell i falls in row i / 7 and column i % 7, filling each week left to right.
            Grid.SetRow(cell, i / 7); Grid.SetColumn(cell, i % 7);
            body.Children.Add(cell);
        }
        stack.Children.Add(body);
        if (CanEdit)
        {
            // The hint describes drag and double-click, which are wired only for editors.
            stack.Children.Add(Ui.Text("Drag tasks between days to reschedule. Double-click a day to add a task.", 12.5, B("TextMuted")).With(t => t.Margin = new Thickness(0, 10, 0, 0)));
        }
        return stack;
    }

    private Border Cell(DateOnly day, bool inMonth, bool isToday, DateOnly today, List<CalendarTask>? items, bool weekView)
    {
        var stack = new StackPanel { Spacing = 3, Padding = new Thickness(6, 6, 6, 4) };
        var top = new Grid { Height = 22 };
        // Today's number is white on the accent badge; days outside the month are muted.
        var num = Ui.Text(day.Day.ToString(), 12.5, isToday ? new SolidColorBrush(Colors.White) : inMonth ? B("Text") : B("TextMuted"), 600);
        var badge = new Microsoft.UI.Xaml.Controls.Border
        {
            MinWidth = isToday ? 26 : 0, Height = isToday ? 20 : 22, CornerRadius = new CornerRadius(10),
            Padding = new Thickness(isToday ? 4 : 2, 0, isToday ? 4 : 2, 0), HorizontalAlignment = HorizontalAlignment.Left,
            Background = isToday ? B("AccentSolid") : null, Child = num.With(t => t.HorizontalAlignment = HorizontalAlignment.Center),
        };
        // The week view shows the day numbers in its header row, so only the month view puts the badge in the cell.
        if (!weekView)
        {
            AutomationProperties.SetAutomationId(badge, "cal-daynum-" + Key(day) + (isToday ? "-today" : ""));
            AutomationProperties.SetName(badge, (isToday ? "Today, " : "") + day.ToString("d MMMM", System.Globalization.CultureInfo.CurrentCulture));
            top.Children.Add(badge);
        }

        // Only appears on hover, so it costs a busy day no row.
        var add = Ui.IconButton("plus", 14, 22, 22, "Add a task on this day", 6);
        add.HorizontalAlignment = HorizontalAlignment.Right;
        add.Opacity = 0;
        AutomationProperties.SetAutomationId(add, "cal-add-" + Key(day));
        AutomationProperties.SetName(add, "Add a task on " + day.ToString("d MMMM", System.Globalization.CultureInfo.CurrentCulture));
        // Opens Quick Add seeded with this day's key as the date.
        add.Click += (_, _) => Host?.OpenQuickAdd(new QuickAddDialog.Seed(null, Key(day), ""));
        // Swallowed so a fast second click is not read as a double-tap on the cell and opens Quick Add twice.
        add.DoubleTapped += (_, e) => e.Handled = true;
        top.Children.Add(add);
        stack.Children.Add(top);
        // Month cells show at most 3 chips; week cells effectively all.
        int cap = weekView ? 99 : 3;
        if (items is not null)
        {
            // Tasks without a time sort as "99", after times that begin with a lower digit. A chip
            // is drawn late when its day is before today and the task is not done.
            foreach (var t in items.OrderBy(x => x.DueTime ?? "99").Take(cap)) stack.Children.Add(TaskChip(t, day < today && !t.Task.Done));
            // With 5 tasks and a cap of 3 this shows "+2 more".
            if (items.Count > cap) stack.Children.Add(Ui.Text($"+{items.Count - cap} more", 12, B("TextMuted")).With(t => t.Margin = new Thickness(6, 0, 0, 0)));
        }

        var cellBorder = new Border
        {
            BorderBrush = B("Border"), BorderThickness = new Thickness(0, 0, 1, 1),
            Background = inMonth ? new SolidColorBrush(Colors.Transparent) : B("BgSubtle"), Child = stack,
        };
        AutomationProperties.SetAutomationId(cellBorder, "cal-day-" + Key(day));
        // Given the same brush as the cell's background so a finished or abandoned drag restores
        // it.
        DropTarget(cellBorder, Key(day), inMonth ? new SolidColorBrush(Colors.Transparent) : B("BgSubtle"));
        if (CanEdit)
        {
            cellBorder.DoubleTapped += (_, e) =>
            {
                // Skips double-taps already handled by a chip or the add button, and those landing
                // on a TextBlock.
                if (!e.Handled && e.OriginalSource is not TextBlock) { Host?.OpenQuickAdd(new QuickAddDialog.Seed(null, Key(day), "")); }
            };
        }
        // Hover toggles the add button's visibility through opacity.
        cellBorder.PointerEntered += (_, _) => add.Opacity = 1;
        cellBorder.PointerExited += (_, _) => add.Opacity = 0;
        return cellBorder;
    }

    private Grid TaskChip(CalendarTask t, bool late)
    {
        var item = t.Task;
        // Priorities 1 to 3 get their priority colour on the 3-pixel bar; any other value uses the
        // muted brush.
        var bar = item.Priority is >= 1 and <= 3 ? TaskParts.PriorityBrush(B, item.Priority) : B("TextMuted");
        var g = new Grid { Height = 22, CornerRadius = new CornerRadius(5), Background = B("BgHover"), Opacity = item.Done ? 0.65 : 1 };
        g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3) });
        g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        g.Children.Add(new Microsoft.UI.Xaml.Controls.Border { Background = bar });
        // A non-empty due time is put before the title; an empty title shows as "Untitled". Done
        // chips are muted and struck through, late ones use the danger brush.
        var t2 = Ui.Text((t.DueTime is { Length: > 0 } tm ? tm + " " : "") + (item.Title.Length == 0 ? "Untitled" : item.Title), 12,
            item.Done ? B("TextMuted") : late ? B("Danger") : B("Text"), 400);
        t2.Margin = new Thickness(6, 0, 4, 0);
        if (item.Done) { t2.TextDecorations = TextDecorations.Strikethrough; }
        Grid.SetColumn(t2, 1);
        g.Children.Add(t2);
        AutomationProperties.SetAutomationId(g, "cal-task-" + item.Id);
        AutomationProperties.SetName(g, item.Title);
        AutomationProperties.SetItemStatus(g, item.Done ? "done=1" : "done=0");
        // A single tap opens the task, for viewers too.
        g.Tapped += (_, _) => Host?.OpenTask(item.Id);
        // DoubleTapped bubbles, so without this a quick pair of task taps read as a double-tap on the day cell
        // and opened Quick Add dated to that day.
        g.DoubleTapped += (_, e) => e.Handled = true;
        if (CanEdit)
        {
            g.CanDrag = true; // moving a task is an edit — a viewer's chips still open, they just do not carry a drag
            g.DragStarting += (_, e) =>
            {
                // Payload is DragPrefix plus the id, as read back by DropTarget.
                e.Data.SetText(DragPrefix + item.Id);
                e.Data.RequestedOperation = DataPackageOperation.Move;
            };
        }
        return g;
    }

    /// <summary>Tasks with no date, draggable onto a day; a dated task dropped here loses its date.</summary>
    private Microsoft.UI.Xaml.Controls.Border Tray(List<CalendarTask> undated)
    {
        var stack = new StackPanel { Spacing = 2, Padding = new Thickness(8, 16, 8, 8) };
        var head = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, Margin = new Thickness(2, 0, 0, 7) };
        head.Children.Add(Ui.Text("No date", 13.5, B("Text"), 650));
        // The count appears only when the tray has tasks.
        if (undated.Count > 0) head.Children.Add(Ui.Text(undated.Count.ToString(), 12, B("TextMuted"), 500));
        stack.Children.Add(head);
        stack.Children.Add(Ui.HLine(B("Border")));
        // Tray chips are 26 tall, against 22 in the grid, and never marked late.
        foreach (var t in undated) stack.Children.Add(TaskChip(t, false).With(c => { c.Margin = new Thickness(0, 2, 0, 0); c.Height = 26; }));
        // The empty-tray hint is shown only to editors, since only they can drop.
        if (undated.Count == 0 && CanEdit) stack.Children.Add(Ui.Text("Drop a task here to clear its date.", 12.5, B("TextMuted"))
            .With(t => { t.TextWrapping = TextWrapping.Wrap; t.TextTrimming = TextTrimming.None; t.Margin = new Thickness(2, 6, 2, 0);  }));
        var tray = new Microsoft.UI.Xaml.Controls.Border { BorderBrush = B("Border"), BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(12), VerticalAlignment = VerticalAlignment.Top, Child = stack };
        AutomationProperties.SetAutomationId(tray, "cal-tray");
        // A null day makes MoveTask clear the date; null rest means the tray has no fill once a
        // drag leaves.
        DropTarget(tray, null, null);
        return tray;
    }

    /// <summary>Accepts a dragged chip carrying a <see cref="DragPrefix"/> task id.</summary>
    private void DropTarget(Microsoft.UI.Xaml.Controls.Border target, string? day, Brush? rest)
    {
        // A viewer's targets never accept drops.
        if (!CanEdit) { return; }
        target.AllowDrop = true;
        target.DragOver += (_, e) =>
        {
            // Any text drag is accepted and highlighted here; the task prefix is checked only on
            // drop.
            if (!e.DataView.Contains(StandardDataFormats.Text)) { return; }
            e.AcceptedOperation = DataPackageOperation.Move;
            e.DragUIOverride.IsGlyphVisible = false;
            target.Background = B("AccentSoft");
        };
        // Puts back the background the cell had before the highlight.
        target.DragLeave += (_, _) => target.Background = rest;
        target.Drop += async (_, e) =>
        {
            target.Background = rest;
            if (!e.DataView.Contains(StandardDataFormats.Text)) { return; }
            // The deferral keeps the drop open across the await; finally completes it even if
            // reading the text throws.
            var deferral = e.GetDeferral();
            try
            {
                var text = await e.DataView.GetTextAsync();
                // Cuts the prefix off to leave the task id.
                if (text.StartsWith(DragPrefix, StringComparison.Ordinal)) { MoveTask(text[DragPrefix.Length..], day); }
            }
            finally { deferral.Complete(); }
        };
    }

    /// <summary>Dates the dragged task to <paramref name="day"/>, or clears its date when dropped on the tray (null).</summary>
    internal void MoveTask(string id, string? day)
    {
        // Looks in every calendar task regardless of the Everyone setting, so any dragged chip can
        // be found.
        var task = _source.CalendarTasks(true).FirstOrDefault(t => t.Task.Id == id);
        if (task is null) { return; }
        // A null patch leaves the task unwritten and the view as it is.
        var patch = TaskDialogRules.DropPatch(task.Due, day);
        if (patch is null) { return; }
        _source.UpdateTask(id, patch);
        Rebuild();
    }
}
