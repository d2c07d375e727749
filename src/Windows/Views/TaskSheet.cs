/*
 * Builds and runs a right-side overlay editor for one task. The editor reads the task from the
 * host's data source and writes each edit back as a TaskPatch. Open builds the controls once,
 * shows the card in an overlay layer and subscribes to the source's Changed event. Every later
 * change runs Sync, which rereads the task and refreshes each control in place; it rebuilds the
 * subtask list and the note section only when their signatures change. The _syncing flag stops the
 * control updates made inside Sync from being sent back as edits, and closing the layer
 * unsubscribes and commits any pending title and description text.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Jalrivio.Native;
using Task = System.Threading.Tasks.Task;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using System.Globalization;
using System.Linq;
using Windows.Foundation;
using Windows.System;
using CommunityToolkit.WinUI.Controls;

namespace Jalrivio.Windows.Views;

// Per-task editor: title with its checkbox, the property table, description,
// subtasks and (where present) the originating note.
internal sealed class TaskSheet
{
    /// <summary>
    /// Host that supplies the data source, toasts and navigation to other tasks and pages; _o is
    /// its overlay, which holds this sheet and its pickers.
    /// </summary>
    private readonly ShellHost _h;
    private readonly OverlayHost _o;
    private readonly string _id;
    /// <summary>
    /// Overlay layer holding this sheet; it is null until Open shows the card, so each close call
    /// uses ?. to do nothing before then.
    /// </summary>
    private OverlayHost.Layer? _layer;
    /// <summary>
    /// True only while Sync is writing values into controls, so the time picker's change handler
    /// can tell those writes from user input.
    /// </summary>
    private bool _syncing;

    private readonly TextBox _title = new(), _desc = new();
    private readonly Button _tick = new(), _assignee = new(), _team = new(), _tags = new(), _dueBtn = new(),
        _priority = new(), _repeat = new();
    private readonly TimePicker _time = new();
    private readonly Button _clearTime = new();
    private readonly StackPanel _reminders = new() { Spacing = 2 };
    private readonly TextBlock _assignedBy = new();
    private readonly StackPanel _note = new() { Visibility = Visibility.Collapsed, Margin = new Thickness(0, 16, 0, 0) };
    private readonly StackPanel _subs = new(), _subsList = new();
    private readonly TextBox _subInput = new();
    private readonly Grid _subsAdd = new() { Height = 40, ColumnSpacing = 10 };
    private readonly TextBlock _crumb = new();
    private readonly TextBlock _created = new();
    /// <summary>
    /// Last task detail read by Sync; it stays null until the first Sync, and while it is null
    /// CanEdit is false and every edit is dropped.
    /// </summary>
    private TaskDetailItem? _d;

    public static void Show(ShellHost host, string taskId)
    {
        // The sheet is only built when the task exists at the moment it is asked for; an unknown
        // id opens nothing.
        if (host.Source.GetTaskDetail(taskId) is not null) new TaskSheet(host, taskId).Open();
    }

    private TaskSheet(ShellHost host, string id)
    {
        _h = host;
        _o = host.Overlay;
        _id = id;
    }

    private Brush B(string k) => ThemeBrushes.Get(k, _o);
    /// <summary>
    /// Before the first Sync there is no detail, so editing is treated as not allowed.
    /// </summary>
    private bool CanEdit => _d?.Editable ?? false;
    /// <summary>
    /// Uses the local clock, so it is the user's calendar day rather than the UTC day.
    /// </summary>
    private static DateOnly Today => DateOnly.FromDateTime(DateTime.Now);

    /// <summary>
    /// Every edit of this task goes through here; when the task is not editable the patch is
    /// silently dropped, so callers do not check again.
    /// </summary>
    private void Patch(TaskPatch p) { if (CanEdit) _h.Source.UpdateTask(_id, p); }

    // ----- layout ---------------------------------------------------------

    private void Open()
    {
        StackPanel col = new() { Padding = new Thickness(24, 19, 24, 24), Spacing = 2 };

        // Title row: checkbox circle + editable title.
        Grid head = new() { ColumnSpacing = 2, Margin = new Thickness(0, 0, 0, 20) };
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        _tick.Style = Ui.Style("GhostButtonStyle");
        _tick.Width = 26;
        _tick.Height = 26;
        _tick.Padding = new Thickness(0);
        _tick.CornerRadius = new CornerRadius(13);
        _tick.Margin = new Thickness(-4, 0, 0, 0);
        AutomationProperties.SetAutomationId(_tick, "task-sheet-tick");
        // Sends the opposite of the last synced Done value, so clicking twice before a Sync
        // arrives sends the same value twice.
        _tick.Click += (_, _) => { if (_d is { } x) Patch(new TaskPatch(Done: !x.Done)); };
        head.Children.Add(_tick);

        _title.FontSize = 19;
        _title.FontWeight = Microsoft.UI.Text.FontWeights.SemiBold;
        _title.BorderThickness = new Thickness(0);
        _title.Background = new SolidColorBrush(Colors.Transparent);
        _title.TextWrapping = TextWrapping.Wrap;
        _title.AcceptsReturn = false;
        _title.PlaceholderText = "Task title";
        _title.Padding = new Thickness(6, 4, 6, 4);
        AutomationProperties.SetAutomationId(_title, "task-sheet-title");
        AutomationProperties.SetName(_title, "Title");
        Grid.SetColumn(_title, 1);
        head.Children.Add(_title);
        col.Children.Add(head);

        // Enter is marked handled so it is not passed on to the box, and it commits the title at
        // once; focus is then set back on the box.
        _title.KeyDown += (_, e) => { if (e.Key == VirtualKey.Enter) { e.Handled = true; CommitTitle(); _title.Focus(FocusState.Programmatic); } };
        _title.LostFocus += (_, _) => CommitTitle();

        // Properties table.
        foreach (Button b in new[] { _assignee, _team, _tags, _dueBtn, _priority, _repeat })
        {
            b.Style = Ui.Style("GhostButtonStyle");
            b.MinHeight = 30;
            b.Padding = new Thickness(0, 2, 8, 2);
            b.CornerRadius = new CornerRadius(6);
            b.HorizontalAlignment = HorizontalAlignment.Left;
        }
        // Each picker receives Patch as its callback, so its result goes through the same edit
        // check and reaches the source as one TaskPatch.
        _assignee.Click += (_, _) => { if (CanEdit) TaskPickers.Assignee(_o, _h.Source, _assignee, _d!, Patch); };
        _team.Click += (_, _) => { if (CanEdit) TaskPickers.Team(_o, _h.Source, _team, _d!.TeamId, Patch); };
        _tags.Click += (_, _) => { if (CanEdit) TaskPickers.Tags(_o, _h.Source, _tags, _d!.TagIds ?? Array.Empty<string>(), Patch); };
        _dueBtn.Click += (_, _) => { if (CanEdit) TaskPickers.Due(_o, _dueBtn, _d!.DueDate, Patch); };
        _priority.Click += (_, _) => { if (CanEdit) PriorityMenu(); };
        _repeat.Click += (_, _) => { if (CanEdit) TaskPickers.Repeat(_o, _repeat, _d!.Recurrence, _d.DueDate, Patch); };
        StackPanel assigneeCell = new();
        assigneeCell.Children.Add(_assignee);
        _assignedBy.FontSize = 12.5;
        _assignedBy.Foreground = B("TextMuted");
        _assignedBy.FontFamily = Ui.Font;
        _assignedBy.Margin = new Thickness(8, -2, 0, 4);
        assigneeCell.Children.Add(_assignedBy);
        // The assignee cell also holds the "Assigned by" line, so its automation id is set on the
        // button itself rather than passed to Prop.
        col.Children.Add(Prop("user-round", "Assignee", assigneeCell));
        _assignee.IsTabStop = true;
        AutomationProperties.SetAutomationId(_assignee, "task-sheet-assignee");
        col.Children.Add(Prop("users", "Team", _team, "task-sheet-team"));
        col.Children.Add(Prop("tag", "Tags", _tags, "task-sheet-tags"));
        col.Children.Add(Prop("calendar-days", "Due date", _dueBtn, "task-sheet-due"));
        _time.ClockIdentifier = "24HourClock";
        _time.MinuteIncrement = 5;
        _time.SelectedTime = null;
        _time.MinWidth = 150;
        AutomationProperties.SetName(_time, "Time");
        _clearTime.Style = Ui.Style("GhostButtonStyle");
        _clearTime.Width = 28;
        _clearTime.Height = 28;
        _clearTime.CornerRadius = new CornerRadius(6);
        _clearTime.Content = new Icon("x", 13, B("TextMuted"));
        AutomationProperties.SetAutomationId(_clearTime, "task-sheet-time-clear");
        AutomationProperties.SetName(_clearTime, "Clear time");
        ToolTipService.SetToolTip(_clearTime, "Clear time");
        // Only clears the time; the due date stays.
        _clearTime.Click += (_, _) => Patch(new TaskPatch(ClearDueTime: true));
        _time.SelectedTimeChanged += (_, e) =>
        {
            // Skips writes made by Sync and a cleared picker; clearing the time is done only by
            // the clear button.
            if (_syncing || e.NewTime is not { } d) return;
            // Formats the picked time as two-digit hours and minutes; for example 9 hours 5
            // minutes becomes "09:05".
            string time = $"{d.Hours:00}:{d.Minutes:00}";
            // Equal to the stored time means nothing changed, so no patch is sent.
            if (time == _d?.DueTime) return;
            // A time without a date is not sent alone: if the task has no due date, today's date
            // is sent with the time; otherwise the date is left as it is.
            string? date = _d?.DueDate is null ? TaskLogic.Day(Today) : null;
            Patch(new TaskPatch(DueTime: time, DueDate: date));
        };
        StackPanel timeCell = new() { Orientation = Orientation.Horizontal, Spacing = 4 };
        timeCell.Children.Add(_time);
        timeCell.Children.Add(_clearTime);
        col.Children.Add(Prop("clock", "Time", timeCell, "task-sheet-time"));
        col.Children.Add(Prop("flag", "Priority", _priority, "task-sheet-priority"));
        col.Children.Add(Prop("repeat", "Repeat", _repeat, "task-sheet-repeat"));
        AutomationProperties.SetName(_reminders, "Reminders");
        col.Children.Add(Prop("bell", "Reminders", _reminders, "task-sheet-reminders"));

        // Description - a multi-line box, so it leaves the property table.
        _desc.AcceptsReturn = true;
        _desc.TextWrapping = TextWrapping.Wrap;
        _desc.MinHeight = 120;
        _desc.PlaceholderText = "Add details…";
        _desc.CornerRadius = new CornerRadius(8);
        _desc.Background = B("BgSubtle");
        _desc.BorderBrush = B("Border");
        _desc.FontSize = 14;
        _desc.Padding = new Thickness(12, 10, 12, 10);
        _desc.Margin = new Thickness(0, 16, 0, 0);
        AutomationProperties.SetAutomationId(_desc, "task-sheet-description");
        AutomationProperties.SetName(_desc, "Description");
        _desc.LostFocus += (_, _) => CommitDescription();
        col.Children.Add(_desc);

        AutomationProperties.SetAutomationId(_note, "task-sheet-from-note");
        AutomationProperties.SetName(_note, "From the note");
        col.Children.Add(_note);

        _subs.Margin = new Thickness(0, 18, 0, 0);
        AutomationProperties.SetAutomationId(_subs, "task-sheet-subtasks");
        AutomationProperties.SetName(_subs, "Subtasks");
        col.Children.Add(_subs);
        _subsAdd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18) });
        _subsAdd.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        _subsAdd.Children.Add(new Icon("plus", 15, B("TextMuted")) { VerticalAlignment = VerticalAlignment.Center });
        Grid.SetColumn(_subInput, 1);
        _subsAdd.Children.Add(_subInput);
        _subs.Children.Add(_subsList);
        _subs.Children.Add(_subsAdd);
        _subInput.Style = Ui.Style("PlainTextBoxStyle");
        _subInput.PlaceholderText = "Add a subtask…";
        _subInput.FontSize = 14;
        _subInput.BorderThickness = new Thickness(0);
        _subInput.Background = new SolidColorBrush(Colors.Transparent);
        _subInput.Padding = new Thickness(0, 6, 0, 6);
        AutomationProperties.SetAutomationId(_subInput, "task-sheet-subtask-input");
        AutomationProperties.SetName(_subInput, "Add a subtask");
        _subInput.KeyDown += async (_, e) =>
        {
            // Blank or whitespace-only input is ignored and the key is left unhandled.
            if (e.Key != VirtualKey.Enter || _subInput.Text.Trim().Length == 0) return;
            e.Handled = true;
            string t = _subInput.Text;
            // The box is cleared before the await so the next subtask can be typed while this one
            // is added; the untrimmed text is sent, and a returned error message is shown as an
            // error toast.
            _subInput.Text = "";
            if (await _h.Source.AddSubtask(_id, t) is { } err) _h.Toast(err, true);
        };

        _created.FontSize = 12.5;
        _created.Foreground = B("TextMuted");
        _created.Margin = new Thickness(0, 20, 0, 0);
        _created.FontFamily = Ui.Font;
        _created.TextWrapping = TextWrapping.Wrap;
        col.Children.Add(_created);

        // Chrome: breadcrumb, delete, close.
        Grid chrome = new()
        {
            Padding = new Thickness(12, 10, 12, 10),
            BorderBrush = B("Border"),
            BorderThickness = new Thickness(0, 0, 0, 1),
            ColumnSpacing = 4,
        };
        chrome.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        chrome.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        chrome.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        _crumb.FontSize = 13;
        _crumb.Foreground = B("TextMuted");
        _crumb.FontFamily = Ui.Font;
        _crumb.VerticalAlignment = VerticalAlignment.Center;
        _crumb.TextTrimming = TextTrimming.CharacterEllipsis;
        AutomationProperties.SetAutomationId(_crumb, "task-sheet-crumb");
        // Tapping the breadcrumb leaves this sheet for the parent task or the page; a standalone
        // task goes nowhere.
        _crumb.Tapped += (_, _) => OpenCrumb();
        chrome.Children.Add(_crumb);
        Button del = Ui.IconButton("trash", 16, 32, 32, "Delete task");
        AutomationProperties.SetAutomationId(del, "task-sheet-delete");
        del.Click += (_, _) => DeleteTask();
        Grid.SetColumn(del, 1);
        chrome.Children.Add(del);
        Button close = Ui.IconButton("x", 16, 32, 32, "Close");
        AutomationProperties.SetAutomationId(close, "task-sheet-close");
        close.Click += (_, _) => _layer?.Close();
        Grid.SetColumn(close, 2);
        chrome.Children.Add(close);

        Grid panel = new();
        panel.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        panel.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        panel.Children.Add(chrome);
        ScrollViewer scroll = new() { Content = col, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        Grid.SetRow(scroll, 1);
        panel.Children.Add(scroll);

        Border card = new()
        {
            Width = 480,
            Background = B("Bg"),
            BorderBrush = B("Border"),
            BorderThickness = new Thickness(1, 0, 0, 0),
            Child = panel,
        };
        AutomationProperties.SetAutomationId(card, "task-sheet");

        // The same delegate instance is kept so the closed callback can remove exactly this
        // handler.
        EventHandler changed = (_, _) => Sync();
        _h.Source.Changed += changed;
        // Full-height card on the right with a dimmed scrim; clicking the scrim closes it too. The
        // closed callback unsubscribes first and then commits the title and description still in
        // the boxes.
        _layer = _o.Show(card, HorizontalAlignment.Right, VerticalAlignment.Stretch,
            new Thickness(0), closeOnScrim: true, closed: () =>
            {
                _h.Source.Changed -= changed;
                CommitTitle();
                CommitDescription();
            }, dim: true);
        // Runs after _layer is set, so a task that has gone missing by now closes the layer at
        // once instead of leaving an empty card.
        Sync(first: true);
        _h.Source.LoadTaskExtras(_id);
    }

    /// <summary>
    /// Builds one property row: a fixed 120-pixel label column with icon and text, then the value
    /// in the remaining width. The optional id is set on the value element, not on the row.
    /// </summary>
    private UIElement Prop(string icon, string label, UIElement value, string? id = null)
    {
        Grid row = new() { MinHeight = 38 };
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(120) });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        StackPanel lab = new()
        {
            Orientation = Orientation.Horizontal,
            Spacing = 10,
            VerticalAlignment = VerticalAlignment.Center,
        };
        lab.Children.Add(new Icon(icon, 15, B("TextMuted")));
        lab.Children.Add(Ui.Text(label, 13, B("TextMuted")));
        row.Children.Add(lab);
        if (value is FrameworkElement fe)
        {
            fe.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(fe, 1);
        }
        row.Children.Add(value);
        if (id is not null) AutomationProperties.SetAutomationId(value, id);
        return row;
    }

    // ----- data -----------------------------------------------------------

    private void Sync(bool first = false)
    {
        // Runs on every Changed event, so it always rereads the current detail instead of trusting
        // _d.
        TaskDetailItem? d = _h.Source.GetTaskDetail(_id);
        // A task that no longer exists, such as one deleted elsewhere, closes the sheet.
        if (d is null) { _layer?.Close(); return; }
        _d = d;
        _syncing = true;
        // The finally block clears _syncing even when a refresh step throws, so later user edits
        // are not swallowed.
        try
        {
            _tick.Content = TaskParts.Circle(B, d.Priority, d.Done, 18);
            AutomationProperties.SetName(_tick, d.Done ? "Mark not done" : "Mark done");
            AutomationProperties.SetItemStatus(_tick, d.Done ? "done=1" : "done=0");

            // Text is replaced only on the first sync or when the box does not have focus, so a
            // Changed event never overwrites what the user is typing; the equality check avoids
            // resetting the caret needlessly.
            if (first || _title.FocusState == FocusState.Unfocused) if (_title.Text != d.Title) _title.Text = d.Title;
            _title.Foreground = d.Done ? B("TextMuted") : B("Text");
            if (first || _desc.FocusState == FocusState.Unfocused) if (_desc.Text != d.Description) _desc.Text = d.Description;
            _desc.IsEnabled = d.Editable;

            // A parent takes precedence over a page: a subtask shows "Subtask of" and its parent's
            // title; otherwise the page title, or "Standalone task" when there is none.
            _crumb.Text = d.ParentId is not null ? "Subtask of " + d.ParentTitle : d.PageTitle ?? "Standalone task";
            // The brighter brush marks the breadcrumb as something that leads somewhere; this
            // matches the two cases OpenCrumb acts on.
            _crumb.Foreground = d.ParentId is not null || d.PageId is not null ? B("Text2") : B("TextMuted");
            _created.Text = d.CreatedLine;
            foreach (Control c in new Control[] { _assignee, _team, _tags, _dueBtn, _priority, _repeat, _time, _clearTime })
                c.IsEnabled = d.Editable;

            _assignee.Content = Chip(d.AssigneeName is null
                ? new Icon("user-round", 15, B("TextMuted"))
                : Ui.Avatar(Initials(d.AssigneeName), 18, "#f59e0b"),
                d.AssigneeName ?? "Unassigned", d.AssigneeName is null);
            AutomationProperties.SetItemStatus(_assignee, "assignee=" + d.AssigneeId);
            AutomationProperties.SetName(_assignee, "Assignee: " + (d.AssigneeName ?? "Unassigned"));
            _assignedBy.Text = d.AssignedByName is null ? "" : "Assigned by " + d.AssignedByName;
            _assignedBy.Visibility = d.AssignedByName is null ? Visibility.Collapsed : Visibility.Visible;

            // A team id that is missing from the known teams still shows a muted "Team" chip,
            // which is told apart from "No team" when the id is null.
            TeamInfo? team = d.TeamId is null ? null : _h.Source.Teams().FirstOrDefault(t => t.Id == d.TeamId);
            _team.Content = team is null
                ? Chip(null, d.TeamId is null ? "No team" : "Team", true)
                : Chip(new Border
                {
                    Width = 8, Height = 8, CornerRadius = new CornerRadius(4), Background = Ui.Hex(team.Color),
                    VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(5, 0, 5, 0),
                }, team.Label, false);
            AutomationProperties.SetItemStatus(_team, "team=" + d.TeamId);

            IReadOnlyList<TagInfo> known = _h.Source.Tags();
            // Tag ids are resolved against the known tags in the task's own order, and ids with no
            // matching tag are dropped; if none resolve, the task reads as having no tags.
            List<TagInfo> tags = (d.TagIds ?? Array.Empty<string>())
                .Select(id => known.FirstOrDefault(t => t.Id == id)).Where(t => t is not null).Select(t => t!).ToList();
            if (tags.Count == 0)
                _tags.Content = Chip(null, "No tags", true);
            else
            {
                WrapPanel wp = new() { HorizontalSpacing = 4, VerticalSpacing = 4, MaxWidth = 300 };
                foreach (TagInfo t in tags) wp.Children.Add(TagChip(t));
                _tags.Content = wp;
            }
            AutomationProperties.SetItemStatus(_tags, "tags=" + string.Join(",", tags.Select(t => t.Name)));
            AutomationProperties.SetName(_tags,
                tags.Count == 0 ? "Tags" : "Tags: " + string.Join(", ", tags.Select(t => t.Name)));

            // Only 1 to 3 count as a priority; any other value, including 4 from the menu, shows
            // as "No priority" with a muted outline flag.
            int level = d.Priority is >= 1 and <= 3 ? d.Priority : 0;
            _priority.Content = Chip(
                new Icon("flag", 15, level > 0 ? TaskParts.PriorityBrush(B, level) : B("TextMuted")) { Fill = level > 0 ? TaskParts.PriorityBrush(B, level) : null },
                level > 0 ? "Priority " + level : "No priority", level == 0);
            AutomationProperties.SetItemStatus(_priority, "priority=" + level);

            // A null result means no due date to show. Finished tasks use the plain text brush
            // instead of the tone colour.
            string? due = TaskLogic.DueWords(d.DueDate, null, Today);
            _dueBtn.Content = due is null
                ? Ui.Text("No date", 14, B("TextMuted"))
                : Ui.Text(due, 14, d.Done ? B("Text") : TaskParts.ToneBrush(B, d.Tone));
            AutomationProperties.SetItemStatus(_dueBtn, "due=" + d.DueDate);
            AutomationProperties.SetName(_dueBtn, "Due date: " + (due ?? "No date"));

            // Invariant parsing of the stored "HH:mm" string. A null or unparsable time clears the
            // picker, and _syncing stops the resulting change event from sending a patch.
            _time.SelectedTime = TimeSpan.TryParse(d.DueTime, CultureInfo.InvariantCulture, out TimeSpan parsed) ? parsed : null;
            _clearTime.Visibility = d.DueTime is null ? Visibility.Collapsed : Visibility.Visible;
            AutomationProperties.SetItemStatus(_time, "time=" + d.DueTime);

            _repeat.Content = d.RecurrenceText is not null
                ? Ui.Text(d.RecurrenceText, 14, B("Text"))
                : Ui.Text("Does not repeat", 14, B("TextMuted"));
            AutomationProperties.SetItemStatus(_repeat, "repeat=" + d.RecurrenceText);
            AutomationProperties.SetName(_repeat, "Repeat: " + (d.RecurrenceText ?? "Does not repeat"));

            // Reminders are rebuilt on every sync; subtasks and the note skip work when their
            // signatures have not changed.
            SyncReminders(d);

            SyncSubtasks(d);
            LoadNote(d);
        }
        finally
        {
            _syncing = false;
        }
    }

    private string? _noteSig;
    private async void LoadNote(TaskDetailItem d)
    {
        // The note section only shows for a top-level task that belongs to a page; subtasks and
        // standalone tasks hide it.
        if (d.PageTitle is null || d.ParentId is not null) { _note.Visibility = Visibility.Collapsed; return; }
        // The note is reloaded only when the title or done state changes. The signature is stored
        // before the await, so syncs that arrive during the load do not start a second load for
        // the same state.
        string sig = d.Title + "|" + d.Done;
        if (sig == _noteSig) return;
        _noteSig = sig;
        // The lines are cleared and rebuilt only after the notes have arrived, so the old content
        // stays visible while they load.
        IReadOnlyList<NoteLine> lines = TaskDialogRules.NoteLines(await _h.Source.LoadTaskNotes(_id));
        _note.Children.Clear();
        if (lines.Count == 0) { _note.Visibility = Visibility.Collapsed; return; }
        StackPanel head = new() { Orientation = Orientation.Horizontal, Spacing = 8, Margin = new Thickness(0, 0, 0, 4) };
        head.Children.Add(new Icon("file-text", 15, B("TextMuted")) { VerticalAlignment = VerticalAlignment.Center });
        head.Children.Add(Ui.Text("From the note", 13, B("Text2"), 600));
        _note.Children.Add(head);
        StackPanel body = new() { Padding = new Thickness(10, 2, 0, 2), BorderBrush = B("Border"), BorderThickness = new Thickness(2, 0, 0, 0) };
        foreach (NoteLine line in lines)
        {
            // A gap line becomes a 6-pixel spacer rather than a text row.
            if (line.Gap) { body.Children.Add(new Border { Height = 6 }); continue; }
            // Each depth level indents 18 pixels, and the text width shrinks by the same amount;
            // for example depth 2 gives a 36-pixel indent and a 344-pixel maximum width.
            StackPanel row = new() { Orientation = Orientation.Horizontal, Spacing = 6, Margin = new Thickness(18 * line.Depth, 0, 0, 0) };
            if (line.Marker.Length > 0)
                row.Children.Add(Ui.Text(line.Marker, 14, B("TextMuted")).With(t => t.Width = 14));
            TextBlock t = Ui.Text(line.Text, 14, line.Done ? B("TextMuted") : B("Text2"));
            t.TextWrapping = TextWrapping.Wrap;
            t.TextTrimming = TextTrimming.None;
            t.MaxWidth = 380 - 18 * line.Depth;
            if (line.Done) t.TextDecorations = global::Windows.UI.Text.TextDecorations.Strikethrough;
            row.Children.Add(t);
            body.Children.Add(row);
        }
        _note.Children.Add(body);
        // The count skips gap lines, so it matches the number of text rows.
        AutomationProperties.SetItemStatus(_note, "lines=" + lines.Count(l => !l.Gap));
        _note.Visibility = Visibility.Visible;
    }

    private UIElement TagChip(TagInfo t)
    {
        // The tag colour is used at 16% opacity as a tinted background behind normal text.
        Border b = new()
        {
            Height = 22, CornerRadius = new CornerRadius(6),
            Background = new SolidColorBrush(Ui.ColorOf(t.Color)) { Opacity = 0.16 },
            Padding = new Thickness(7, 0, 7, 0),
        };
        b.Child = Ui.Text(t.Name, 12, B("Text"), 500).With(x => x.VerticalAlignment = VerticalAlignment.Center);
        return b;
    }

    private void SyncReminders(TaskDetailItem d)
    {
        // The panel is cleared and rebuilt from the source's reminder list, including the add
        // button at the end.
        _reminders.Children.Clear();
        IReadOnlyList<ReminderInfo> rs = _h.Source.Reminders(_id);
        // Position index used to build automation ids, so the ids follow the list order rather
        // than the reminder ids.
        int i = 0;
        foreach (ReminderInfo r in rs)
        {
            Grid row = new() { MinHeight = 30, ColumnSpacing = 8 };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.Children.Add(new Icon("bell", 13, B("Text2")) { VerticalAlignment = VerticalAlignment.Center });
            StackPanel txt = new()
            {
                Orientation = Orientation.Horizontal, Spacing = 8,
                VerticalAlignment = VerticalAlignment.Center,
                // Sent / done reminders read as settled at a glance.
                Opacity = r.Note is "sent" or "done" ? 0.7 : 1,
            };
            txt.Children.Add(Ui.Text(r.Text, 13, B("Text")));
            if (r.Note is not null) txt.Children.Add(Ui.Text(r.Note, 12, B("TextMuted")));
            Grid.SetColumn(txt, 1);
            row.Children.Add(txt);
            AutomationProperties.SetAutomationId(txt, "task-sheet-reminder-" + i);
            AutomationProperties.SetName(txt, r.Text);
            // The delete button is only added for editable tasks; a returned error is shown as an
            // error toast.
            if (d.Editable)
            {
                Button del = Ui.IconButton("trash", 13, 30, 30, "Remove reminder");
                AutomationProperties.SetAutomationId(del, "task-sheet-reminder-del-" + i);
                AutomationProperties.SetName(del, "Remove reminder: " + r.Text);
                string rid = r.Id;
                del.Click += async (_, _) => { if (await _h.Source.DeleteReminder(_id, rid) is { } err) _h.Toast(err, true); };
                Grid.SetColumn(del, 2);
                row.Children.Add(del);
            }
            _reminders.Children.Add(row);
            i++;
        }
        if (d.Editable)
        {
            Button add = new();
            add.Style = Ui.Style("GhostButtonStyle");
            add.MinHeight = 30;
            add.Padding = new Thickness(0, 0, 8, 0);
            add.CornerRadius = new CornerRadius(6);
            add.HorizontalAlignment = HorizontalAlignment.Left;
            StackPanel ac = new() { Orientation = Orientation.Horizontal, Spacing = 8 };
            ac.Children.Add(new Icon("plus", 15, B("Text2")));
            ac.Children.Add(Ui.Text(rs.Count == 0 ? "Add reminder" : "Add another", 13, B("Text2"), 600));
            add.Content = ac;
            AutomationProperties.SetAutomationId(add, "task-sheet-add-reminder");
            AutomationProperties.SetName(add, "Add reminder");
            // The picker is told whether the task has a due date; its chosen reminder is added
            // asynchronously and any error is toasted.
            add.Click += (_, _) => TaskPickers.Reminder(_o, _h.Source, add, d.DueDate is not null,
                async r =>
                {
                    if (await _h.Source.AddReminder(_id, r) is { } err) _h.Toast(err, true);
                });
            _reminders.Children.Add(add);
        }
        // The count covers reminders only, not the add button.
        AutomationProperties.SetItemStatus(_reminders, "reminders=" + rs.Count);
    }

    private string? _subsSig;
    /// <summary>
    /// Rebuilds the subtask section only when the signature changes. The signature covers parent,
    /// editability and each subtask's id, title, done state and priority.
    /// </summary>
    private void SyncSubtasks(TaskDetailItem d)
    {
        IReadOnlyList<SubtaskInfo> subs = d.Subtasks ?? Array.Empty<SubtaskInfo>();
        string sig = d.ParentId + "|" + d.Editable + "|" +
                     string.Join(";", subs.Select(s => s.Id + s.Title + s.Done + s.Priority));
        if (sig == _subsSig) return;
        _subsSig = sig;
        _subsList.Children.Clear();
        // A subtask cannot have its own subtasks: for one with a parent, the list is emptied and
        // the add row is hidden.
        _subsAdd.Visibility = d.ParentId is null ? Visibility.Visible : Visibility.Collapsed;
        if (d.ParentId is not null) return;

        // Counts finished subtasks for the "done/total" label and the progress bar; for example 3
        // of 5 gives "3/5".
        int done = subs.Count(s => s.Done);
        StackPanel head = new() { Orientation = Orientation.Horizontal, Spacing = 8, Height = 22 };
        head.Children.Add(new Icon("list-checks", 15, B("TextMuted")) { VerticalAlignment = VerticalAlignment.Center });
        head.Children.Add(Ui.Text("Subtasks", 13, B("Text2"), 600).With(t => t.VerticalAlignment = VerticalAlignment.Center));
        if (subs.Count > 0)
            head.Children.Add(Ui.Text($"{done}/{subs.Count}", 12.5, B("TextMuted")).With(t => t.VerticalAlignment = VerticalAlignment.Center));
        AutomationProperties.SetItemStatus(_subs, $"subtasks={done}/{subs.Count}");
        _subsList.Children.Add(head);
        if (subs.Count > 0)
        {
            Grid bar = new() { Height = 4, Margin = new Thickness(0, 8, 0, 4) };
            // Two star columns weighted by done and not done fill the bar; 3 of 5 done gives 3*
            // and 2*, so the green part covers 60%. Math.Max keeps each weight above zero when a
            // side is empty.
            bar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(Math.Max(done, 0.0001), GridUnitType.Star) });
            bar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(Math.Max(subs.Count - done, 0.0001), GridUnitType.Star) });
            // The grey track spans both columns and the green border sits in column 0 only, so it
            // shows just the done share.
            bar.Children.Add(new Border { Background = B("BgHover"), CornerRadius = new CornerRadius(2) }.With(b => Grid.SetColumnSpan(b, 2)));
            bar.Children.Add(new Border { Background = B("Success"), CornerRadius = new CornerRadius(2) });
            _subsList.Children.Add(bar);
        }

        foreach (SubtaskInfo s in subs) _subsList.Children.Add(SubRow(s));
        // With no subtasks there is no progress bar, so the add row gets 8 pixels of top margin to
        // stay apart from the heading.
        _subsAdd.Margin = new Thickness(2, subs.Count == 0 ? 8 : 0, 0, 0);
        _subInput.IsEnabled = d.Editable;
    }

    private UIElement SubRow(SubtaskInfo s)
    {
        Grid row = new() { MinHeight = 36, ColumnSpacing = 10 };
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        Button tick = new();
        tick.Style = Ui.Style("GhostButtonStyle");
        tick.Width = 26;
        tick.Height = 26;
        tick.Padding = new Thickness(0);
        tick.CornerRadius = new CornerRadius(13);
        tick.Content = TaskParts.Circle(B, s.Priority, s.Done, 18);
        // The id and done state are copied at build time, so a click sends the opposite of the
        // state when the row was drawn.
        string sid = s.Id;
        bool sdone = s.Done;
        // Goes through the parent's edit check but patches the subtask's id instead of this task.
        tick.Click += (_, _) => Patch2(sid, new TaskPatch(Done: !sdone));
        AutomationProperties.SetAutomationId(tick, "task-sheet-sub-tick-" + s.Id);
        AutomationProperties.SetName(tick, (s.Done ? "Mark not done: " : "Mark done: ") + s.Title);
        AutomationProperties.SetItemStatus(tick, s.Done ? "done=1" : "done=0");
        row.Children.Add(tick);
        TextBlock title = Ui.Text(s.Title.Length == 0 ? "Untitled" : s.Title, 14, s.Done ? B("TextMuted") : B("Text"));
        title.TextDecorations = s.Done ? global::Windows.UI.Text.TextDecorations.Strikethrough : global::Windows.UI.Text.TextDecorations.None;
        title.VerticalAlignment = VerticalAlignment.Center;
        // Opening a subtask closes this sheet first, so only one task sheet is shown.
        title.Tapped += (_, _) =>
        {
            _layer?.Close();
            _h.OpenTask(sid);
        };
        Grid.SetColumn(title, 1);
        row.Children.Add(title);
        AutomationProperties.SetAutomationId(title, "task-sheet-sub-" + s.Id);
        AutomationProperties.SetName(title, s.Title);
        return row;
    }

    /// <summary>
    /// Same edit check as Patch, for another task's id.
    /// </summary>
    private void Patch2(string taskId, TaskPatch p) { if (CanEdit) _h.Source.UpdateTask(taskId, p); }

    private void OpenCrumb()
    {
        if (_d is null) return;
        // The parent task wins over the page, matching the breadcrumb text; a task with neither
        // does nothing.
        if (_d.ParentId is { } p) { _layer?.Close(); _h.OpenTask(p); }
        else if (_d.PageId is { } pg) { _layer?.Close(); _h.OpenPage(pg); }
    }

    // ----- small helpers --------------------------------------------------

    private UIElement Chip(UIElement? icon, string text, bool muted)
    {
        // Optional icon followed by text; muted text marks an empty value such as "Unassigned" or
        // "No tags".
        StackPanel s = new() { Orientation = Orientation.Horizontal, Spacing = 8 };
        if (icon is not null) s.Children.Add(icon);
        s.Children.Add(Ui.Text(text, 14, muted ? B("TextMuted") : B("Text")));
        return s;
    }

    private static string Initials(string name)
    {
        // Two or more words give the first letters of the first and last word, so "alpha beta
        // gamma" gives "AG". A single word gives its first two characters, such as "bo" to "BO",
        // and a one-character name gives itself upper-cased.
        string[] parts = name.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        return parts.Length < 2
            ? (name.Length > 1 ? name[..2] : name).ToUpperInvariant()
            : (parts[0][..1] + parts[^1][..1]).ToUpperInvariant();
    }

    private void CommitTitle()
    {
        // Trimmed text is compared and sent. An empty title is never sent, so clearing the box
        // does not erase the stored title.
        string t = _title.Text.Trim();
        if (_d is not null && t.Length > 0 && t != _d.Title) Patch(new TaskPatch(Title: t));
    }

    private void CommitDescription()
    {
        // The text is sent as typed, not trimmed, so an empty description is a valid edit.
        if (_d is not null && _desc.Text != _d.Description) Patch(new TaskPatch(Description: _desc.Text));
    }

    private void PriorityMenu()
    {
        // Any value outside 1 to 3 is checked as the fourth entry, "No priority".
        int cur = _d?.Priority is >= 1 and <= 3 ? _d.Priority : 4;
        // Index 0 is never read; the loop runs from 1 to 4, so each entry's index is the priority
        // value it sends.
        string[] names = { "", "Priority 1 (urgent)", "Priority 2 (high)", "Priority 3 (medium)", "No priority" };
        List<MenuEntry> items = new();
        for (int i = 1; i <= 4; i++)
        {
            // A copy per entry, so each menu action sends its own priority value.
            int pp = i;
            items.Add(new MenuEntry(names[i], "flag", () => Patch(new TaskPatch(Priority: pp)),
                Check: cur == i));
        }
        PopupMenu.Show(_o, items, _priority, width: 252);
    }

    private void DeleteTask()
    {
        // Falls back to a generic phrase if the detail has not been loaded.
        string t = _d?.Title ?? "this task";
        Dialogs.Confirm(_o, "Delete task?", "“" + t + "” will be deleted for good. This can't be undone.",
            "Delete", danger: true, run: () =>
            {
                // Runs only when the user confirms. The layer is closed before the task is
                // deleted, and the result is null, which reports no error to the dialog.
                _layer?.Close();
                _h.Source.DeleteTask(_id);
                return Task.FromResult<string?>(null);
            });
    }
}
