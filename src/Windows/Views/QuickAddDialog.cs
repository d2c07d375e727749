/*
 * Turns one typed line into a new task, showing what will be saved as a row of chip buttons
 * beneath it. Show builds the dialog and Open lays out the card, wires events and runs the first
 * Refresh. Each text change calls Refresh, which parses the line into _q and rebuilds every chip
 * from scratch. Menu picks write override fields that win over the parsed values in Due, Priority,
 * Tags and the team and assignee logic, then refresh again. Submit builds a NewTask from the same
 * merged values, awaits the save, and then either closes the overlay or clears the overrides for
 * the next line.
 */
using System.Globalization;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Native;
using Windows.System;
using Windows.UI.Text;
using CommunityToolkit.WinUI.Controls;

namespace Jalrivio.Windows.Views;

/// <summary>
/// Quick-add: one line in, a task out. Typed tokens ("p1", "today", "@none", "#tag") also appear
/// as chips, and any of them can be picked from menus instead; Enter saves,
/// Ctrl+Enter saves and opens a fresh line (the capture loop).
/// </summary>
internal sealed class QuickAddDialog
{
    /// <summary>
    /// Shell host that supplies the data source, toasts and the overlay the card is shown on.
    /// </summary>
    private readonly ShellHost _h;
    private readonly OverlayHost _o;
    private readonly Seed _seed;

    // Parsed live from the text.
    private QuickAddResult _q = Empty("");

    // Chip overrides; null means "use what the parser found".
    private string? _dueOverride;
    /// <summary>
    /// Set by "No date" in the due menu or by picking no team. It beats every other due source in
    /// Due, including a parsed date, and Submit also drops the parsed time when it is set.
    /// </summary>
    private bool _dueCleared;
    private byte? _priorityOverride;
    /// <summary>
    /// Null means use the parsed token or the current user, and an empty string means explicitly
    /// unassigned. AssigneePick stores "" when the picker returns null, so any pick moves the field
    /// off null.
    /// </summary>
    private string? _assigneeId;
    private string? _teamId;
    /// <summary>
    /// True once the team menu returned no team, so a parsed "+team" token is then ignored both in
    /// the chip label and in Submit.
    /// </summary>
    private bool _teamCleared;
    /// <summary>
    /// Once tags are picked from the menu, this list replaces the parsed tags entirely until a
    /// keep-open submit resets it.
    /// </summary>
    private List<string>? _tagNames;

    private readonly TextBox _text = new();
    private readonly TextBox _desc = new();
    private readonly WrapPanel _chips = new() { HorizontalSpacing = 8, VerticalSpacing = 8 };
    private readonly TextBlock _error = new();
    private Button? _ok;
    /// <summary>
    /// Overlay layer holding the card. Cancel and a plain submit close it.
    /// </summary>
    private OverlayHost.Layer? _layer;
    /// <summary>
    /// True while AddTask is awaited. It makes Ready false, so Enter and the Add button do nothing
    /// during a save.
    /// </summary>
    private bool _busy;
    /// <summary>The workspace the task is created in.</summary>
    private string? _wsId;
    /// <summary>Who can see this task.</summary>
    private TaskAudienceKind _audience;
    /// <summary>
    /// Set only while the audience is Team. Every other audience choice clears both together.
    /// </summary>
    private string? _audienceTeamId, _audienceTeamName;

    private Brush B(string k) => ThemeBrushes.Get(k, _o);
    /// <summary>
    /// Fallback result that carries only the trimmed text as title, with no date, priority,
    /// assignee, tags or recurrence.
    /// </summary>
    private static QuickAddResult Empty(string text) => new(text.Trim(), null, null, null, null, null, [], null, []);

    /// <summary>The day tokens resolve against ("today" is the user's today).</summary>
    private static string TodayString => DateOnly.FromDateTime(DateTime.Now).ToString("yyyy-MM-dd");

    /// <summary>The engine's parser, with the user's real today.</summary>
    internal static QuickAddResult Parse(string text)
    {
        // Any exception from the native parser falls back to Empty, so the whole trimmed line
        // becomes the title and typing never breaks the dialog.
        try { return NvCore.ParseQuickAdd(text, TodayString); }
        catch (Exception) { return Empty(text); }
    }

    /// <summary>
    /// Precedence: a cleared date gives null, else the chip pick, then the parsed date, then the
    /// seed. Typing "tomorrow" and then picking Today from the menu saves today.
    /// </summary>
    private string? Due => _dueCleared ? null : _dueOverride ?? _q.DueDate ?? _seed.DueDate;

    /// <summary>
    /// 4 is the fallback when neither a pick nor a token gives one. The chip and menu treat it as
    /// no priority.
    /// </summary>
    private byte Priority => _priorityOverride ?? _q.Priority ?? 4;

    private bool Ready => _q.Title.Trim().Length > 0 && !_busy;

    /// <summary>What to seed the dialog with. Every field is optional.</summary>
    public sealed record Seed(string? PageId = null, string? DueDate = null, string Text = "");

    public static void Show(ShellHost host, Seed? seed = null)
    {
        // Only one overlay may be open, so a second request is ignored rather than stacked.
        if (host.Overlay.IsOpen) return;
        new QuickAddDialog(host, seed ?? new Seed()).Open();
    }

    private QuickAddDialog(ShellHost h, Seed seed)
    {
        // Stores dependencies only; the controls are built and shown in Open.
        _h = h; _o = h.Overlay; _seed = seed;
    }

    private void Open()
    {
        _text.Style = Ui.Style("PlainTextBoxStyle");
        _desc.Style = Ui.Style("PlainTextBoxStyle");
        // Borderless and transparent: this one sits on the card, so spacing does the separating.
        _text.PlaceholderText = "e.g. Review proposal tomorrow 3pm p1 @alex every week";
        _text.FontSize = 17; _text.FontWeight = new FontWeight(600);
        _text.BorderThickness = new Thickness(0); _text.Background = new SolidColorBrush(Colors.Transparent);
        _text.CornerRadius = new CornerRadius(0); _text.Padding = new Thickness(0, 5, 0, 5);
        // TextChanged is wired only further down, so the seed text is first parsed by the final
        // Refresh call in Open.
        _text.Text = _seed.Text;
        AutomationProperties.SetAutomationId(_text, "quickadd-input");
        AutomationProperties.SetName(_text, "Task");
        _desc.PlaceholderText = "Description"; _desc.FontSize = 14; _desc.AcceptsReturn = true;
        _desc.TextWrapping = TextWrapping.Wrap; _desc.MaxHeight = 110;
        _desc.BorderThickness = new Thickness(0); _desc.Background = new SolidColorBrush(Colors.Transparent);
        _desc.CornerRadius = new CornerRadius(0); _desc.Padding = new Thickness(0, 4, 0, 6);
        AutomationProperties.SetAutomationId(_desc, "quickadd-desc");
        AutomationProperties.SetName(_desc, "Description");
        _error.FontSize = 12.5; _error.Foreground = B("Danger"); _error.TextWrapping = TextWrapping.Wrap;
        _error.Visibility = Visibility.Collapsed;

        var cancel = Dialogs.Btn(_o, "Cancel", false, false, "quickadd-cancel");
        _ok = Dialogs.Btn(_o, "Add task", true, false, "quickadd-ok");
        var actions = new StackPanel
        {
            Orientation = Orientation.Horizontal, Spacing = 8, HorizontalAlignment = HorizontalAlignment.Right,
            Padding = new Thickness(0, 12, 0, 0),
        };
        cancel.Height = 44; _ok.Height = 44; actions.Spacing = 6;
        actions.Children.Add(cancel);
        actions.Children.Add(_ok);

        // The buttons get their own divided area at the card's bottom edge.
        var buttonRow = new Border
        {
            BorderBrush = B("Border"), BorderThickness = new Thickness(0, 1, 0, 0),
            Margin = new Thickness(0, 12, 0, 0), Child = actions,
        };
        var body = new StackPanel();
        body.Children.Add(_text);
        body.Children.Add(_desc);
        body.Children.Add(_chips);
        body.Children.Add(_error);
        body.Children.Add(buttonRow);
        var card = Dialogs.Card(_o, 560, body);
        card.Padding = new Thickness(16, 12, 16, 12);
        AutomationProperties.SetAutomationId(body, "quickadd-card");
        AutomationProperties.SetName(body, "Quick add");

        // The card is pinned to the top centre of the overlay, 98 pixels down.
        _layer = _o.Show(card, HorizontalAlignment.Center, VerticalAlignment.Top,
            new Thickness(0, 98, 0, 0));
        cancel.Click += (_, _) => _layer?.Close();
        _ok.Click += (_, _) => Submit(false);
        _text.TextChanged += (_, _) => Refresh();
        _text.KeyDown += (_, e) => Key(e);
        // The description accepts Return, so plain Enter adds a newline there. Only Ctrl+Enter is
        // caught in the preview pass and submits with the dialog kept open.
        _desc.PreviewKeyDown += (_, e) =>
        {
            if (e.Key == VirtualKey.Enter && Ctrl()) { e.Handled = true; Submit(true); }
        };
        // Focus waits for Loaded so the title box is already in the visual tree.
        _text.Loaded += (_, _) => _text.Focus(FocusState.Programmatic);
        // Starts loading the teams and tags that the team and tag chips and menus look up.
        _h.Source.LoadTaskExtras(null);   // teams and tags back the per-task chips
        Refresh();
    }

    /// <summary>
    /// Reads the live Control key state for the current thread, not the key that raised the event.
    /// </summary>
    private static bool Ctrl() =>
        Microsoft.UI.Input.InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Control)
            .HasFlag(global::Windows.UI.Core.CoreVirtualKeyStates.Down);

    /// <summary>
    /// Every Enter in the title box is handled and submits. Ctrl held decides whether the dialog
    /// stays open for another task; other keys pass through.
    /// </summary>
    private void Key(KeyRoutedEventArgs e)
    {
        if (e.Key != VirtualKey.Enter) return;
        e.Handled = true;
        Submit(Ctrl());
    }

    /// <summary>Re-parses the line and rebuilds the chips to match what will be saved.</summary>
    private void Refresh()
    {
        // _q must be current before Due, Priority, Tags and the chip labels below read it.
        _q = Parse(_text.Text);
        if (_ok is not null) _ok.IsEnabled = Ready;
        _chips.Children.Clear();

        var due = Due;
        // The chip shows the merged date, e.g. a due date of today with a parsed time "15:00"
        // reads "Today 15:00".
        Chip("quickadd-due", "calendar-days", due is null ? "Due date" : DueWords(due, _q.DueTime),
            due is not null, DueMenu);
        var pri = Priority;
        // Priorities 1 to 3 give an active, coloured "P1".."P3" chip; 4 gives the inactive
        // "Priority" label.
        Chip("quickadd-priority", "flag", pri < 4 ? "P" + pri : "Priority", pri < 4,
            ShowPriorityMenu, pri < 4 ? TaskParts.PriorityBrush(B, pri) : null);

        AssigneeChip();

        // A picked team id shows that team's label, or "Team" if it is not among the loaded teams.
        // Otherwise a parsed token shows as "+name" unless the team was cleared.
        var team = _teamId is not null ? _h.Source.Teams().FirstOrDefault(t => t.Id == _teamId)?.Label
            : (_teamCleared ? null : _q.Team is { } parsed ? "+" + parsed : null);
        Chip("quickadd-team", "users", team ?? "Team", team is not null, ShowTeamMenu);

        var tags = Tags;
        // e.g. tags ["work", "home"] read "#work, #home".
        Chip("quickadd-tags", "tag", tags.Count == 0 ? "Tags" : string.Join(", ", tags.Select(x => "#" + x)),
            tags.Count > 0, ShowTagsMenu);

        if (_q.Recurrence is { } rule)
        {
            string label;
            // The rule is described relative to the merged due date. If the native call throws,
            // the label falls back to the frequency, and the chip has no menu.
            try { label = NvCore.DescribeRecurrence(rule, due); }
            catch (Exception) { label = "Repeats " + rule.Freq; }
            Chip("quickadd-repeat", "repeat", label, true, null);
        }
        // A task on a page shows the page instead of the destination and audience chips.
        if (_seed.PageId is { } page)
        {
            // Returning here means tasks on a page never get the workspace or audience chips.
            Chip("quickadd-page", "file-text", _h.Source.PageTitleOf(page) is { Length: > 0 } t ? t : "Untitled",
                false, null);
            return;
        }

        var ws = _h.Source.Workspaces;
        // Chosen only once via ??=, so later refreshes and keep-open submits keep the user's pick.
        _wsId ??= UnifiedRules.TaskWorkspace(_h.Source.TaskWorkspaceFilter, _h.Source.DefaultWorkspaceId, ws);
        var wsName = ws.FirstOrDefault(w => w.Id == _wsId)?.Name;
        // The audience label says what this task's "Workspace" audience means, so the
        // destination area only earns a chip while there is somewhere else to send it.
        if (ws.Count > 1) Chip("quickadd-workspace", "building-complex", wsName ?? "Workspace", false,
            btn => ShowWorkspaceMenu(btn));
        var audienceLabel = _audience switch
        {
            TaskAudienceKind.Team => "Team: " + (_audienceTeamName ?? "?"),
            TaskAudienceKind.Workspace => "Everyone in " + (wsName ?? "the workspace"),
            _ => UnifiedRules.AudienceLabel(_audience),
        };
        Chip("quickadd-audience", _audience == TaskAudienceKind.Private ? "lock" : "users-round",
            audienceLabel, _audience != TaskAudienceKind.Private, ShowAudienceMenu);
    }

    private void AssigneeChip()
    {
        // Cases in order: "" shows Unassigned. An id found among people shows the name with an
        // initials avatar. No override plus a parsed token shows "@token". Anything else,
        // including an id not found, shows Me.
        string label; UIElement icon; var custom = true;
        if (_assigneeId == "")
        { label = "Unassigned"; icon = new Icon("user-round", 13, B("TextMuted")); custom = false; }
        else if (_assigneeId is { } who && _h.Source.People("").FirstOrDefault(x => x.Id == who).Name is { } name)
        { label = name; icon = Ui.Avatar(Initials(name), 14, "#f59e0b"); }
        else if (_assigneeId is null && _q.Assignee is { } tok)
        { label = "@" + tok; icon = new Icon("user-round", 13, B("Accent")); }
        else
        { label = "Me"; icon = Ui.Avatar(_h.Source.Workspace.UserInitials, 14, "#f59e0b"); custom = false; }

        var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
        row.Children.Add(icon);
        // Only the named-person and "@token" cases get the accent text colour.
        row.Children.Add(Ui.Text(label, 13, custom && label != "Me" ? B("Accent") : B("Text2"), 600));
        row.MaxWidth = 220;
        var b = new Button
        {
            Style = Ui.Style("GhostButtonStyle"), Height = 42, Padding = new Thickness(10, 0, 10, 0),
            CornerRadius = new CornerRadius(8), Content = row,
            Background = _assigneeId is { Length: > 0 } || _assigneeId is null && _q.Assignee is not null
                ? B("AccentSoft") : B("Bg"),
            BorderBrush = B("Border"), BorderThickness = new Thickness(1),
        };
        AutomationProperties.SetAutomationId(b, "quickadd-assignee");
        AutomationProperties.SetName(b, label);
        b.Click += (_, _) => AssigneePick(b);
        _chips.Children.Add(b);
    }

    /// <summary>
    /// Two or more words give first and last initials, e.g. "alpha beta gamma" gives "AG". One word
    /// gives its first two letters, "alpha" gives "AL", and an empty name gives "".
    /// </summary>
    private static string Initials(string name)
    {
        var p = name.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        return p.Length < 2 ? name[..Math.Min(2, name.Length)].ToUpperInvariant()
            : (p[0][..1] + p[^1][..1]).ToUpperInvariant();
    }

    /// <summary>
    /// Rebuilds the chips and returns focus to the title so Enter submits straight away.
    /// </summary>
    private void Picked()
    {
        Refresh();
        _text.Focus(FocusState.Programmatic);
    }

    /// <summary>
    /// Pre-selects the override, otherwise the current user only when the parser found no assignee
    /// token.
    /// </summary>
    private void AssigneePick(Button anchor) => TaskPickers.AssigneeMenu(_o, _h.Source, anchor,
        _assigneeId ?? (_q.Assignee is null ? _h.Source.UserId : null),
        id => { _assigneeId = id ?? ""; Picked(); },
        null);
    private void ShowTeamMenu(Button anchor) => TaskPickers.TeamMenu(_o, _h.Source, anchor, _teamId,
        id => { _teamId = id; if (id is null) _teamCleared = true; Picked(); });

    private void ShowTagsMenu(Button anchor)
    {
        // Typed names pre-check only once the workspace's tags are loaded; fresh ones just stay
        // off and can be picked separately.
        var known = _h.Source.Tags();
        // Maps tag names to ids case-insensitively. Typed names with no matching loaded tag are
        // left out of the pre-selection.
        var initial = Tags.Select(n => known.FirstOrDefault(t =>
            string.Equals(t.Name, n, StringComparison.OrdinalIgnoreCase))?.Id).Where(i => i is not null)
            .Select(i => i!).ToList();
        TaskPickers.TagsMenu(_o, _h.Source, anchor, initial, ids =>
        {
            var all = _h.Source.Tags();
            // Ids are mapped back to names against the tags loaded now. Unknown ids are dropped,
            // and the result then overrides the parsed tags.
            _tagNames = ids.Select(i => all.FirstOrDefault(t => t.Id == i)?.Name)
                .Where(n => n is not null).Select(n => n!).ToList();
            Refresh();
        });
    }

    private void ShowWorkspaceMenu(Button anchor)
    {
        // Re-picking the current workspace changes nothing but still refreshes and refocuses.
        PopupMenu.Show(_o, _h.Source.Workspaces.Select(w => new MenuEntry(w.Name,
            Check: w.Id == _wsId, Click: () =>
            {
                if (w.Id != _wsId)
                {
                    _wsId = w.Id;
                    // A team belongs to one workspace, so a team audience does not survive
                    // a change of destination.
                    if (_audience == TaskAudienceKind.Team)
                    {
                        _audience = TaskAudienceKind.Private;
                        _audienceTeamId = _audienceTeamName = null;
                    }
                }
                Picked();
            }, Id: "quickadd-ws-" + PopupMenu.Slug(w.Name))).ToList(),
            anchor, id: "menu-quickadd-workspace", width: 220);
    }

    /// <summary>
    /// Teams are awaited before the menu opens, and with no workspace chosen only Private and
    /// Everyone are offered. Check marks reflect the audience at the moment the menu is built.
    /// </summary>
    private async void ShowAudienceMenu(Button anchor)
    {
        var ws = _wsId;
        var wsName = _h.Source.Workspaces.FirstOrDefault(w => w.Id == ws)?.Name ?? "the workspace";
        var teams = ws is null ? Array.Empty<TeamInfo>() : await _h.Source.TeamsOf(ws);
        var menu = new List<MenuEntry>
        {
            new(UnifiedRules.AudienceLabel(TaskAudienceKind.Private), Icon: "lock",
                Check: _audience == TaskAudienceKind.Private,
                Click: () => { _audience = TaskAudienceKind.Private; _audienceTeamId = _audienceTeamName = null; Picked(); },
                Id: "quickadd-audience-private"),
            new("Everyone in " + wsName, Icon: "globe",
                Check: _audience == TaskAudienceKind.Workspace,
                Click: () => { _audience = TaskAudienceKind.Workspace; _audienceTeamId = _audienceTeamName = null; Picked(); },
                Id: "quickadd-audience-workspace"),
        };
        // The separator and heading appear only when the workspace has teams.
        if (teams.Count > 0)
        {
            menu.Add(MenuEntry.Sep());
            menu.Add(MenuEntry.Label("A Team"));
        }
        foreach (var t in teams)
        {
            var team = t;
            menu.Add(new MenuEntry(t.Label, Icon: "users-round",
                Check: _audience == TaskAudienceKind.Team && _audienceTeamId == t.Id,
                Click: () => { _audience = TaskAudienceKind.Team; _audienceTeamId = team.Id; _audienceTeamName = team.Name; Picked(); },
                Id: "quickadd-audience-team-" + PopupMenu.Slug(t.Name)));
        }
        PopupMenu.Show(_o, menu, anchor, id: "menu-quickadd-audience", width: 260);
    }

    /// <summary>Words for the date chip: today/tomorrow/yesterday or a short date, plus the time.</summary>
    private static string DueWords(string day, string? time)
    {
        // A day that is not in yyyy-MM-dd form is shown as given.
        var words = day;
        if (DateOnly.TryParseExact(day, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var d))
        {
            // Day distance from today, e.g. due one day ahead gives 1 and "Tomorrow". Other
            // distances use the current culture's short weekday, day and month.
            var diff = d.DayNumber - DateOnly.FromDateTime(DateTime.Now).DayNumber;
            words = diff switch { 1 => "Tomorrow", 0 => "Today", -1 => "Yesterday", _ => d.ToString("ddd d MMM") };
        }
        return time is { Length: > 0 } ? words + " " + time : words;
    }

    /// <summary>
    /// Active chips get the soft accent background and no border, inactive ones a plain background
    /// with a 1px border. A null menu leaves a button that does nothing when clicked.
    /// </summary>
    private void Chip(string id, string icon, string label, bool active, Action<Button>? menu,
        Brush? iconBrush = null)
    {
        var content = active ? B("Accent") : B("Text2");
        var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
        row.Children.Add(new Icon(icon, 13, iconBrush ?? content) { VerticalAlignment = VerticalAlignment.Center });
        row.Children.Add(Ui.Text(label, 13, content, 600));
        row.MaxWidth = 220;
        var b = new Button
        {
            Style = Ui.Style("GhostButtonStyle"), Height = 42, Padding = new Thickness(10, 0, 10, 0),
            CornerRadius = new CornerRadius(8), Content = row,
            Background = active ? B("AccentSoft") : B("Bg"), BorderBrush = B("Border"),
            BorderThickness = new Thickness(active ? 0 : 1),
        };
        AutomationProperties.SetAutomationId(b, id);
        AutomationProperties.SetName(b, label);
        if (menu is not null) b.Click += (_, _) => menu(b);
        _chips.Children.Add(b);
    }

    /// <summary>
    /// Without a menu pick this returns a fresh copy of the parsed tags, never the parser's own
    /// list.
    /// </summary>
    private List<string> Tags => _tagNames ?? new List<string>(_q.Tags);

    private void ShowPriorityMenu(Button anchor)
    {
        // Picking "No priority" stores 4 as an override, which also hides a typed p1 to p3 token.
        MenuEntry P(byte n) => new(n == 4 ? "No priority" : "Priority " + n, Icon: "flag", Check: Priority == n,
            Click: () => { _priorityOverride = n; Refresh(); _text.Focus(FocusState.Programmatic); },
            Id: "quickadd-priority-" + n);
        PopupMenu.Show(_o, [P(1), P(2), P(3), P(4)], anchor, id: "menu-quickadd-priority", width: 200);
    }

    private void DueMenu(Button anchor)
    {
        var today = DateOnly.FromDateTime(DateTime.Now);
        void Set(DateOnly d)
        {
            _dueCleared = false; _dueOverride = d.ToString("yyyy-MM-dd");
            Refresh(); _text.Focus(FocusState.Programmatic);
        }
        // Monday after today: Wednesday gives (1-3+7)%7 = 5 days and Sunday gives 1. On a Monday
        // the first test is 0, so it jumps 7 days to the following Monday.
        var nextMonday = today.AddDays(((int)DayOfWeek.Monday - (int)today.DayOfWeek + 7) % 7 is 0
            ? 7 : (1 - (int)today.DayOfWeek + 7) % 7);
        PopupMenu.Show(_o, new MenuEntry[]
        {
            new("Today", Icon: "sun", Click: () => Set(today), Id: "quickadd-due-today"),
            new("Tomorrow", Icon: "calendar-days", Click: () => Set(today.AddDays(1)), Id: "quickadd-due-tomorrow"),
            new("Next week", Icon: "calendar-range", Click: () => Set(nextMonday), Id: "quickadd-due-nextweek"),
            new("No date", Icon: "x", Click: () => { _dueCleared = true; _dueOverride = null; Refresh(); },
                Id: "quickadd-due-none"),
        }, anchor, id: "menu-quickadd-due", width: 200);
    }

    private async void Submit(bool keepOpen)
    {
        // Ready blocks empty titles and a second submit while one is in flight.
        if (!Ready) return;
        var q = _q;
        var due = Due;
        // A time with no day means today.
        if (due is null && !_dueCleared && q.DueTime is not null) due = TodayString;
        // A team audience carries its own team.
        NewTask task = new(
            q.Title.Trim(), _desc.Text.Trim(), Priority, due, _dueCleared ? null : q.DueTime,
            q.Recurrence, q.Assignee, _teamCleared ? null : q.Team, Tags,
            _seed.PageId, _assigneeId, _audience == TaskAudienceKind.Team ? _audienceTeamId : _teamId, _audience,
            _seed.PageId is null ? _wsId : null);

        // Refreshing here disables the Add button while the save runs.
        _busy = true; Refresh();
        var err = await _h.Source.AddTask(task);
        _busy = false;
        // On failure every field is kept so the user can correct and retry, and the error stays
        // visible until a keep-open submit succeeds.
        if (err is not null)
        {
            _error.Text = err; _error.Visibility = Visibility.Visible;
            Refresh();
            return;
        }

        _h.Toast("Task added");
        // Clears the per-task overrides, but the workspace and audience carry over to the next
        // task.
        if (keepOpen)
        {
            // Fresh line for the next task.
            _error.Visibility = Visibility.Collapsed;
            _desc.Text = "";
            _dueOverride = null; _dueCleared = false; _priorityOverride = null;
            _assigneeId = null; _teamId = null; _teamCleared = false; _tagNames = null;
            // Clearing the text raises TextChanged, which re-parses the empty line before the
            // explicit Refresh runs.
            _text.Text = "";
            Refresh();
            _text.Focus(FocusState.Programmatic);
        }
        else
        {
            _layer?.Close();
        }
    }
}
