/*
 * Builds the popup pickers a task view opens from an anchor element: assignee, team, tags, due
 * date, repeat rule and reminder. Most pickers come in pairs: a short method maps the chosen value
 * to a TaskPatch, using a Clear flag when the value is null, and hands it to a callback-based menu
 * method that builds entries and shows them with PopupMenu.Show on the OverlayHost. Block entries
 * build live controls inside a closure that receives B, which looks up theme resources by key, and
 * a close action; where a handler closes the menu, it does so before reporting the choice. The
 * assignee and tag lists are rebuilt from scratch on every keystroke, and the tag picker keeps its
 * selection in a local list across rebuilds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using Jalrivio.Native;
using Windows.System;

namespace Jalrivio.Windows.Views;

internal static class TaskPickers
{
    /// <summary>
    /// Read from the local clock on every access, so a picker opened just after midnight already
    /// uses the new day.
    /// </summary>
    private static DateOnly Today => DateOnly.FromDateTime(DateTime.Now);

    /// <summary>
    /// A null task gives no current assignee and no team, so "Unassigned" is checked and no team's
    /// group is moved ahead.
    /// </summary>
    public static void Assignee(OverlayHost o, INotesSource src, FrameworkElement anchor, TaskDetailItem? d,
                                Action<TaskPatch> patch)
        => AssigneeMenu(o, src, anchor, d?.AssigneeId, id => patch(id is null ? new TaskPatch(ClearAssignee: true) : new TaskPatch(AssigneeId: id)), d?.TeamId);

    // People groups: the signed-in user first, then the assignee groups built from the
    // workspace's teams, with the task's own team ahead of the others.
    public static async void AssigneeMenu(OverlayHost o, INotesSource src, FrameworkElement anchor, string? current,
                                          Action<string?> pick, string? teamId = null)
    {
        // A viewer cannot be given a task. A viewer who is already the assignee stays listed, for display.
        var teams = (await src.LoadTeams()).Value ?? Array.Empty<TeamDetail>();
        // May be null; then no row is put first and no row is marked as you.
        var me = src.UserId;
        // An empty display name falls back to the email, so a member with no name and the email
        // a@b is listed as "a@b".
        var members = src.Members().Where(m => m.Role != "viewer" || m.Id == current)
            .Select(m => (m.Id, Name: m.Name.Length > 0 ? m.Name : m.Email, m.Email, Color: m.Color))
            .ToList();
        // In this fallback a person with no color gets the default amber, and names are taken as
        // they are, without the email fallback.
        if (members.Count == 0)
            members = src.People("").Select(p => (p.Id, p.Name, p.Email, p.Color ?? "#f59e0b")).ToList();
        // Ids must be unique: ToDictionary throws on a repeated key. Every id a group lists is
        // later read with the indexer, so it must be among the members.
        var byId = members.ToDictionary(m => m.Id);
        // GroupAssignees also fills teamsOf, which maps a person's id to their team names for
        // search and the "· team" hint; OwnTeamFirst then moves teamId's group to the front.
        var groups = TaskDialogRules.OwnTeamFirst(TaskDialogRules.GroupAssignees(teams,
            members.Select(m => (m.Id, m.Name)).ToList(), out var teamsOf), teams, teamId);

        // The whole picker is one block entry, whose controls are built when the closure runs.
        PopupMenu.Show(o, new[] { MenuEntry.Block((B, close) =>
        {
            // A long list needs a filter; without one you would have to scroll past
            // everybody to find a colleague.
            var stack = new StackPanel { Spacing = 4 };
            // The box is shown only when there are more than six people: six stay collapsed, seven
            // show it. A collapsed box is still wired up, so Filter always runs with empty text.
            var input = new TextBox { PlaceholderText = "Search people…", FontSize = 14, Height = 34,
                                      Margin = new Thickness(0, 0, 0, 2),
                                      Visibility = members.Count > 6 ? Visibility.Visible : Visibility.Collapsed };
            AutomationProperties.SetAutomationId(input, "pick-assignee-search");
            AutomationProperties.SetName(input, "Search people");
            var list = new StackPanel();
            stack.Children.Add(input);
            stack.Children.Add(new ScrollViewer { MaxHeight = 300, Content = list, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
            // Counts the rows built per person in the current rebuild; Filter clears it, so
            // suffixes restart on each rebuild.
            var seen = new Dictionary<string, int>();

            void Row(string who, string name, string color, bool you, string? where)
            {
                // The same person can be listed under more than one group. Each further row
                // gets a numbered suffix on its automation id, which still holds the person's id.
                var n = seen[who] = (seen.GetValueOrDefault(who)) + 1;
                var grid = new Grid { ColumnSpacing = 10 };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.Children.Add(Ui.Avatar(Initials(name), 18, color ?? "#f59e0b"));
                var line = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4, VerticalAlignment = VerticalAlignment.Center };
                line.Children.Add(Ui.Text(name, 14, B("Text")));
                if (you) line.Children.Add(Ui.Text("(you)", 13, B("TextMuted")));
                if (where is not null) line.Children.Add(Ui.Text("· " + where, 12, B("TextMuted")));
                Grid.SetColumn(line, 1);
                grid.Children.Add(line);
                // The check goes on every row of the current assignee, so someone listed in two
                // groups is checked twice.
                if (current == who) { var c = new Icon("check", 14, B("Accent")); Grid.SetColumn(c, 2); grid.Children.Add(c); }
                var b = new Button
                {
                    Style = Ui.Style("GhostButtonStyle"), Height = 32, Padding = new Thickness(10, 0, 10, 0), CornerRadius = new CornerRadius(6),
                    HorizontalAlignment = HorizontalAlignment.Stretch, HorizontalContentAlignment = HorizontalAlignment.Stretch, Content = grid,
                };
                AutomationProperties.SetAutomationId(b, "pick-assignee-" + who + (n > 1 ? "-" + n : ""));
                AutomationProperties.SetName(b, name);
                // Closing first means the menu is gone before the callback patches the task.
                b.Click += (_, _) => { close(); pick(who); };
                list.Children.Add(b);
            }

            // A subheading, not a menu entry, so the list visibly switches groups rather
            // than presenting one undifferentiated run.
            void Heading(string text, int depth) => list.Children.Add(Ui.Text(text.ToUpperInvariant(), 11, B("TextMuted"), 600, 0, 0.04)
                .With(t => t.Margin = new Thickness(10 + 12 * depth, 6, 10, 4))
                .With(t => { AutomationProperties.SetAutomationId(t, "pick-assignee-group-" + PopupMenu.Slug(text)); AutomationProperties.SetName(t, text); }));

            // Rebuilds the whole list. A query gives one flat row per matching person, sorted by
            // name; an empty query gives your own row and then the grouped view.
            void Filter()
            {
                list.Children.Clear();
                seen.Clear();
                // Whitespace-only input counts as empty and shows the grouped view.
                var q = input.Text.Trim();
                if (q.Length > 0)
                {
                    // Match the email and the team names too, not only the display name.
                    var hits = members.Where(m => $"{m.Name} {m.Email} {string.Join(" ", teamsOf.GetValueOrDefault(m.Id) ?? Array.Empty<string>())}".Contains(q, StringComparison.CurrentCultureIgnoreCase))
                                      .OrderBy(m => m.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
                    // The search text is name, email and team names joined by spaces, so "ann
                    // design" matches Ann in the Design team. Each hit appears once, so no
                    // suffixes arise, and all teams show as a hint, e.g. "· Design, Ops".
                    foreach (var m in hits) Row(m.Id, m.Name, m.Color, m.Id == me, teamsOf.TryGetValue(m.Id, out var t) ? string.Join(", ", t) : null);
                    if (hits.Count == 0) list.Children.Add(Ui.Text("No matches.", 13, B("TextMuted")).With(t => t.Margin = new Thickness(10, 6, 10, 6)));
                    return;
                }
                // Your own row first, under no heading.
                if (me is not null && byId.TryGetValue(me, out var mine)) Row(mine.Id, mine.Name, mine.Color, true, null);
                // Only each group's Direct ids get rows. In named groups your own row appears
                // again, marked "(you)".
                foreach (var g in groups)
                {
                    // A group with no name is headed "Assign to". The heading is indented 10 + 12
                    // × depth pixels, so depth 1 gives 22.
                    Heading(g.Name.Length > 0 ? g.Name : "Assign to", g.Depth);
                    // In the unnamed group your own row is skipped; it is already listed above.
                    foreach (var id in g.Direct.Where(id => g.Name.Length > 0 || id != me)) Row(id, byId[id].Name, byId[id].Color, id == me, null);
                }
            }

            // Every edit rebuilds the list, discarding the previous rows and their suffix counts.
            input.TextChanged += (_, _) => Filter();
            // Fills the list once before the popup first shows.
            Filter();
            // "Unassigned" sits in the stack below the scroll area, outside the list, so Filter
            // never removes it and it stays visible during a search.
            var none = new Button
            {
                Style = Ui.Style("GhostButtonStyle"), Height = 32, Padding = new Thickness(10, 0, 10, 0), CornerRadius = new CornerRadius(6),
                HorizontalAlignment = HorizontalAlignment.Stretch, HorizontalContentAlignment = HorizontalAlignment.Stretch,
            };
            var noneGrid = new Grid { ColumnSpacing = 10 };
            noneGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18) });
            noneGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            noneGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            noneGrid.Children.Add(new Icon("user-round", 15, B("TextMuted")) { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center });
            var noneText = Ui.Text("Unassigned", 14, B("Text"));
            Grid.SetColumn(noneText, 1);
            noneGrid.Children.Add(noneText);
            // Checked when the task has no assignee.
            if (current is null) { var check = new Icon("check", 14, B("Accent")); Grid.SetColumn(check, 2); noneGrid.Children.Add(check); }
            none.Content = noneGrid;
            AutomationProperties.SetAutomationId(none, "pick-assignee-none");
            AutomationProperties.SetName(none, "Unassigned");
            none.Click += (_, _) => { close(); pick(null); };
            stack.Children.Add(Ui.HLine(B("Border")).With(l => l.Margin = new Thickness(-6, 4, -6, 4)));
            stack.Children.Add(none);
            // Focus goes to the box only when it is shown, so on short lists no hidden box takes
            // focus.
            input.Loaded += (_, _) => { if (input.Visibility == Visibility.Visible) input.Focus(FocusState.Programmatic); };
            return stack;
        }, 396) }, anchor, false, null, "menu-pick-assignee", 300);
    }

    /// <summary>
    /// First letters of the first and last words, upper-cased: "ada  van lovelace" gives "AL",
    /// "bob" gives "B", and an empty or all-space name gives "?". RemoveEmptyEntries skips runs of
    /// spaces.
    /// </summary>
    private static string Initials(string name)
    {
        var parts = name.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        return parts.Length switch { 0 => "?", 1 => parts[0][..1].ToUpperInvariant(), _ => (parts[0][..1] + parts[^1][..1]).ToUpperInvariant() };
    }

    /// <summary>
    /// A null pick clears the team; any other id sets it.
    /// </summary>
    public static void Team(OverlayHost o, INotesSource src, FrameworkElement anchor, string? current, Action<TaskPatch> patch)
        => TeamMenu(o, src, anchor, current, id => patch(id is null ? new TaskPatch(ClearTeam: true) : new TaskPatch(TeamId: id)));

    public static void TeamMenu(OverlayHost o, INotesSource src, FrameworkElement anchor, string? current, Action<string?> pick)
    {
        // "No team" always comes first and is checked when the task has no team.
        var entries = new List<MenuEntry> { new("No team", "users", () => pick(null), Check: current is null, Id: "pick-team-none") };
        var teams = src.Teams();
        // Each entry's action keeps the id of its own team, and only the current team's entry is
        // checked.
        foreach (var t in teams) { var id = t.Id; entries.Add(new MenuEntry(t.Label, null, () => pick(id), Check: current == id, TileColor: t.Color, Id: "pick-team-" + id)); }
        // With no teams, a heading with no action tells the user why only "No team" is listed.
        if (teams.Count == 0) entries.Add(new MenuEntry("No teams in this workspace", null, null, Heading: true));
        PopupMenu.Show(o, entries, anchor, false, null, "menu-pick-team", 252);
    }

    // Tags is a search box: typing filters the workspace's tags, and a name that matches
    // nothing offers to create it; the new tag is selected at once.
    public static void Tags(OverlayHost o, INotesSource src, FrameworkElement anchor, IEnumerable<string> current, Action<TaskPatch> patch)
        => TagsMenu(o, src, anchor, current, ids => patch(new TaskPatch(TagIds: ids)));

    /// <summary>
    /// sel is a working copy of current. Each change reports the whole selection as a new array,
    /// not the added or removed id, and the menu stays open for more changes.
    /// </summary>
    public static void TagsMenu(OverlayHost o, INotesSource src, FrameworkElement anchor, IEnumerable<string> current, Action<string[]> changed)
    {
        var sel = new List<string>(current);
        PopupMenu.Show(o, new[] { MenuEntry.Block((B, close) =>
        {
            var stack = new StackPanel { Spacing = 4 };
            var input = new TextBox { PlaceholderText = "Find or create a tag…", FontSize = 14, Height = 34, Margin = new Thickness(0, 0, 0, 2) };
            AutomationProperties.SetAutomationId(input, "pick-tag-input");
            AutomationProperties.SetName(input, "Find or create a tag");
            var list = new StackPanel();
            var scroll = new ScrollViewer { MaxHeight = 220, Content = list, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            stack.Children.Add(input);
            stack.Children.Add(scroll);

            void Row(string text, string? color, bool on, string id, Action click)
            {
                var grid = new Grid { ColumnSpacing = 10 };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                // The create row passes no color and so gets a plus icon instead of a color dot.
                grid.Children.Add(color is null ? new Icon("plus", 15, B("TextMuted")) : new Border
                {
                    Width = 10, Height = 10, CornerRadius = new(5), Background = Ui.Hex(color),
                    HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center,
                });
                var label = Ui.Text(text, 14, B("Text"));
                Grid.SetColumn(label, 1);
                grid.Children.Add(label);
                if (on) { var c = new Icon("check", 14, B("Accent")); Grid.SetColumn(c, 2); grid.Children.Add(c); }
                var b = new Button
                {
                    Style = Ui.Style("GhostButtonStyle"), Height = 32, Padding = new Thickness(10, 0, 10, 0), CornerRadius = new CornerRadius(6),
                    HorizontalAlignment = HorizontalAlignment.Stretch, HorizontalContentAlignment = HorizontalAlignment.Stretch, Content = grid,
                };
                AutomationProperties.SetAutomationId(b, id);
                // The accessible name carries the state, e.g. "Urgent (selected)".
                AutomationProperties.SetName(b, text + (on ? " (selected)" : ""));
                b.Click += (_, _) => click();
                list.Children.Add(b);
            }

            void Filter()
            {
                list.Children.Clear();
                // Surrounding spaces and all leading '#' are stripped: " ##Urgent " becomes
                // "Urgent".
                var q = input.Text.Trim().TrimStart('#');
                // Tags are reread from the source on each rebuild, so a tag that was just created
                // appears.
                var all = src.Tags();
                // Case-insensitive substring match; an empty query lists every tag.
                var hits = all.Where(t => q.Length == 0 || t.Name.Contains(q, StringComparison.OrdinalIgnoreCase)).ToList();
                foreach (var t in hits)
                    Row(t.Name, t.Color, sel.Contains(t.Id), "pick-tag-" + PopupMenu.Slug(t.Name), () =>
                    {
                        // Remove returns false when the tag was not selected, and then it is
                        // added, so one click toggles it. The rebuild refreshes the check marks.
                        if (!sel.Remove(t.Id)) sel.Add(t.Id);
                        changed(sel.ToArray());
                        Filter();
                    });
                // Create is offered only when no tag among all of them, not only the hits, has
                // exactly this name ignoring case: with a tag "Urgent", typing "urgent" offers no
                // create row.
                if (q.Length > 0 && !all.Any(t => string.Equals(t.Name, q, StringComparison.OrdinalIgnoreCase)))
                    Row($"Create “{q}”", null, false, "pick-tag-create", () => _ = Create(q));
                // Reached only when the query is empty and the workspace has no tags; any other
                // query yields a hit or the create row.
                if (list.Children.Count == 0)
                    list.Children.Add(Ui.Text("No tags yet. Type a name to make one.", 13, B("TextMuted"))
                        .With(t => t.Margin = new Thickness(10, 6, 10, 6)));
            }

            // A null result leaves the selection alone and only resets the box. Otherwise the new
            // tag is selected once, the whole selection is reported, and the list is rebuilt with
            // an empty query.
            async System.Threading.Tasks.Task Create(string name)
            {
                var t = await src.CreateTag(name);
                if (t is null) { input.Text = ""; Filter(); return; }
                if (!sel.Contains(t.Id)) sel.Add(t.Id);
                changed(sel.ToArray());
                input.Text = "";
                Filter();
            }

            input.TextChanged += (_, _) => Filter();
            // Enter on an empty box closes the menu. An exact name toggles that tag as a click
            // would and clears the box. Any other text creates a tag. Handled stops the key from
            // going further.
            input.KeyDown += (_, e) =>
            {
                if (e.Key != VirtualKey.Enter) return;
                e.Handled = true;
                var q = input.Text.Trim().TrimStart('#');
                var match = src.Tags().FirstOrDefault(t => string.Equals(t.Name, q, StringComparison.OrdinalIgnoreCase));
                if (q.Length == 0) close();
                else if (match is not null) { if (!sel.Remove(match.Id)) sel.Add(match.Id); changed(sel.ToArray()); input.Text = ""; Filter(); }
                else _ = Create(q);
            };
            // Focus goes straight to the box, so the user can type at once.
            input.Loaded += (_, _) => input.Focus(FocusState.Programmatic);
            Filter();
            return stack;
        }, 292) }, anchor, false, null, "menu-pick-tags", 280);
    }

    /// <summary>
    /// A null day clears the due date; any other day sets it.
    /// </summary>
    public static void Due(OverlayHost o, FrameworkElement anchor, string? current, Action<TaskPatch> patch)
        => DueMenu(o, anchor, current, day => patch(day is null ? new TaskPatch(ClearDue: true) : new TaskPatch(DueDate: day)));

    // An open calendar, not month chevrons, so any day is one click away.
    public static void DueMenu(OverlayHost o, FrameworkElement anchor, string? current, Action<string?> pick)
    {
        // Read once, so the presets and their hints agree on the same day.
        var today = Today;
        // With Sunday as 0, this is the number of days to the next Monday. Wednesday (3) gives (8
        // − 3) % 7 = 5. Sunday gives 1. Monday gives 0, which becomes 7, so the Monday a week
        // ahead.
        var days = (7 - (int)today.DayOfWeek + 1) % 7;
        var nextMonday = today.AddDays(days == 0 ? 7 : days);
        var entries = new List<MenuEntry>
        {
            new("Today", "sun", () => pick(TaskLogic.Day(today)), Hint: today.ToString("ddd"), Id: "pick-due-today"),
            new("Tomorrow", "calendar-days", () => pick(TaskLogic.Day(today.AddDays(1))), Hint: today.AddDays(1).ToString("ddd"), Id: "pick-due-tomorrow"),
            new("Next week", "calendar-range", () => pick(TaskLogic.Day(nextMonday)), Hint: nextMonday.ToString("ddd d MMM"), Id: "pick-due-nextweek"),
            MenuEntry.Block((B, close) =>
            {
                // One date at a time, with weeks starting on Monday to match "Next week".
                var cal = new CalendarView
                {
                    SelectionMode = CalendarViewSelectionMode.Single, IsTodayHighlighted = true,
                    Width = 300, MaxWidth = 300, FirstDayOfWeek = global::Windows.Globalization.DayOfWeek.Monday, CornerRadius = new(8),
                };
                // A missing or unparseable current date leaves nothing preselected.
                if (TaskLogic.ParseDay(current) is { } cd)
                {
                    // Noon, not midnight: the calendar works in local time, and a midnight
                    // instant rendered in UTC-8 lands on the previous day.
                    var stamp = new DateTimeOffset(new DateTime(cd.Year, cd.Month, cd.Day, 12, 0, 0, DateTimeKind.Local));
                    cal.SelectedDates.Add(stamp);
                    // Shows the month of the current due date rather than the calendar's own
                    // starting month.
                    cal.SetDisplayDate(stamp);
                }
                AutomationProperties.SetAutomationId(cal, "pick-due-calendar");
                AutomationProperties.SetName(cal, "Pick a date");
                // Attached after the preselection, so adding the current date does not fire a
                // pick. Clicking the selected day again only deselects it; no date is added, so
                // the menu stays open.
                cal.SelectedDatesChanged += (_, e) =>
                {
                    if (e.AddedDates.Count == 0) return;
                    var d = e.AddedDates[0];
                    close();
                    // The day comes from the offset's own year, month and day fields, with no
                    // conversion.
                    pick(TaskLogic.Day(new DateOnly(d.Year, d.Month, d.Day)));
                };
                return new Border { Padding = new Thickness(0, 4, 0, 4), Child = cal };
            }, 372),
            MenuEntry.Sep(),
            new("No date", "x", () => pick(null), Id: "pick-due-none"),
        };
        PopupMenu.Show(o, entries, anchor, false, null, "menu-pick-due", 320);
    }

    // The presets, then a custom rule, then a way back. A rule already set that no preset
    // matches is shown beside Custom… as the option you are on, so opening the picker never
    // silently switches it to something else.
    public static void Repeat(OverlayHost o, FrameworkElement anchor, TaskRecurrence? current, string? due, Action<TaskPatch> patch)
    {
        // Presets are built around the due day, or today when the task has none.
        var anchorDay = due ?? TaskLogic.Day(Today);
        var entries = new List<MenuEntry>();
        var presets = TaskLogic.Presets(anchorDay);
        for (var i = 0; i < presets.Count; i++)
        {
            // Copied per preset, so each entry's action keeps its own rule.
            var rule = presets[i].Rule;
            // A preset is checked when its Key equals the current rule's Key.
            entries.Add(new MenuEntry(presets[i].Label, "repeat", () => pick(rule), Check: current is not null && TaskLogic.Key(current) == TaskLogic.Key(rule), Id: "pick-repeat-" + i));
        }
        // True only when a rule is set and no preset's Key equals it. Custom is then checked and
        // shows the rule's description as its hint.
        var extra = current is not null && presets.All(p => TaskLogic.Key(p.Rule) != TaskLogic.Key(current));
        entries.Add(MenuEntry.Sep());
        // The dialog gets the same local pick, so a custom rule reaches the patch the same way a
        // preset does.
        entries.Add(new MenuEntry("Custom…", null, () => CustomRepeatDialog.Show(o, current, anchorDay, pick), Hint: extra ? TaskLogic.Describe(current, due) : null, Check: extra, Id: "pick-repeat-custom"));
        if (current is not null)
            entries.Add(new MenuEntry("Does not repeat", "x", () => patch(new TaskPatch(Recurrence: null, ClearRecurrence: true)), Id: "pick-repeat-none"));
        PopupMenu.Show(o, entries, anchor, false, null, "menu-pick-repeat", 340);
        // A task with no due date also gets DueDate set to the rule's first occurrence from today.
        // Otherwise DueDate is passed as null and ClearDue is not set.
        void pick(TaskRecurrence rule) => patch(new TaskPatch(Recurrence: rule, DueDate: due is null ? TaskLogic.FirstOccurrence(rule, TaskLogic.Day(Today)) : null));
    }

    public static void Reminder(OverlayHost o, INotesSource src, FrameworkElement anchor, bool hasDue, Action<ReminderInput> add)
    {
        var entries = new List<MenuEntry>();
        // Relative reminders need a due date to count back from, so without one only "At a time…"
        // is offered.
        if (hasDue)
        {
            entries.Add(MenuEntry.Label("Before it is due"));
            foreach (var r in TaskLogic.Relative)
            {
                var mins = r.Minutes;
                // A relative reminder carries only minutes; At is null, and the ! only silences
                // the nullable warning. A preset of m minutes gets the id "pick-reminder-m".
                entries.Add(new MenuEntry(r.Label, "bell", () => add(new ReminderInput(BeforeMinutes: mins, At: null!)), Id: "pick-reminder-" + mins));
            }
            entries.Add(MenuEntry.Sep());
        }
        // Opens a second popup anchored to the same element.
        entries.Add(new MenuEntry("At a time…", "clock", () => AtTime(o, anchor, add), Id: "pick-reminder-at"));
        PopupMenu.Show(o, entries, anchor, false, null, "menu-pick-reminder", 280);
    }

    private static void AtTime(OverlayHost o, FrameworkElement anchor, Action<ReminderInput> add)
    {
        // CalendarDatePicker + TimePicker rather than a hand-typed date string: typing a
        // UTC timestamp is not how anyone sets an alarm.
        PopupMenu.Show(o, new[] { MenuEntry.Block((B, close) =>
        {
            var panel = new StackPanel { Spacing = 8, Padding = new Thickness(4) };
            // Both pickers default to one hour ahead, each read from the clock separately. At
            // 23:30 that gives tomorrow's date and 00:30, which agree. MinDate is local midnight
            // today, so earlier days cannot be chosen.
            var date = new CalendarDatePicker
            {
                Date = DateTimeOffset.Now.AddHours(1),
                MinDate = DateTimeOffset.Now.Date, FirstDayOfWeek = global::Windows.Globalization.DayOfWeek.Monday,
                HorizontalAlignment = HorizontalAlignment.Stretch,
            };
            // A 24-hour clock with 5-minute steps.
            var time = new TimePicker
            {
                Time = DateTime.Now.AddHours(1).TimeOfDay, ClockIdentifier = "24HourClock",
                MinuteIncrement = 5, HorizontalAlignment = HorizontalAlignment.Stretch,
            };
            AutomationProperties.SetAutomationId(date, "pick-reminder-date");
            AutomationProperties.SetName(date, "Reminder date");
            AutomationProperties.SetAutomationId(time, "pick-reminder-time");
            AutomationProperties.SetName(time, "Reminder time");
            var go = Dialogs.Btn(o, "Add", primary: true, false, "pick-reminder-add");
            go.Click += (_, _) =>
            {
                // A cleared date picker falls back to today.
                var d = date.Date ?? DateTimeOffset.Now;
                // Local wall-clock time from the two pickers, with seconds set to zero.
                var when = new DateTime(d.Year, d.Month, d.Day, time.Time.Hours, time.Time.Minutes, 0, DateTimeKind.Local);
                close();
                // Sent as UTC in a fixed ISO form with ".000" milliseconds and invariant culture.
                // For example, 09:00 local at UTC+2 gives "…T07:00:00.000Z".
                add(new ReminderInput(BeforeMinutes: null, At: when.ToUniversalTime().ToString("yyyy-MM-dd'T'HH:mm:ss.000'Z'", System.Globalization.CultureInfo.InvariantCulture)));
            };
            panel.Children.Add(date);
            panel.Children.Add(time);
            panel.Children.Add(go);
            return panel;
        }, 160) }, anchor, false, null, "menu-pick-reminder-at", 280);
    }
}
