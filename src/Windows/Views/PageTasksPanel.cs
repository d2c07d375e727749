/*
 * Builds the right-hand inspector for one page. Build reads the page's tasks from the notes
 * source, splits them into open and finished lists, and lays out a header with a segmented
 * Tasks/Comments/Links switch and a close button. It then either hands the body area to a comments
 * or backlinks view, or draws a progress strip, the task rows, a toggle for finished tasks and an
 * add button inside a scroller. Whenever the panel is loaded, change events from the source and
 * from the link model trigger Rebuild. The completed toggle also triggers Rebuild. Row taps and
 * the add button go to Host, and the done circle writes straight to the source.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Native;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Views;

/// Right-hand inspector listing one page's tasks: an open group, a progress strip, and finished
/// tasks folded behind a count row. Caller adds/removes it.
/// When `Comments` or `Links` is set the panel shows that thread instead, and the
/// Tasks/Comments/Links segmented header switches between them.
internal sealed class PageTasksPanel : ThemedControl
{
    private readonly INotesSource _src;
    private readonly string _pageId;
    private readonly Action _close;
    /// <summary>
    /// Kept as a field rather than rebuilt, so the expanded or collapsed state of finished tasks
    /// survives every Rebuild; only the toggle button flips it.
    /// </summary>
    private bool _showDone;
    /// <summary>
    /// Has no real value until the caller assigns it after construction; the click handlers reach
    /// it through ?. so an unset host makes them do nothing.
    /// </summary>
    internal ShellHost Host { get; set; } = null!;
    /// <summary>
    /// When non-null, Build shows the comments thread instead of tasks, and it is checked before
    /// Links, so it wins if both are set.
    /// </summary>
    internal CommentsModel? Comments { get; set; }
    /// <summary>
    /// Receives true from the Comments tab and false from the Tasks tab; the panel never sets
    /// Comments itself, so the caller must react and rebuild.
    /// </summary>
    internal Action<bool>? SwitchTab { get; set; }
    internal BacklinksModel? Links { get; set; }
    internal Action? SwitchLinks { get; set; }
    /// <summary>
    /// Separate from Links: only feeds the count in the Linked tab label and its change
    /// subscription, and is read when Loaded fires, so a model set later is not subscribed until
    /// the next load.
    /// </summary>
    internal BacklinksModel? LinkModel { get; set; }

    public PageTasksPanel(INotesSource src, string pageId, Action close)
    {
        _src = src; _pageId = pageId; _close = close;
        // Each load adds the handlers and each unload removes them, so repeated load/unload cycles
        // do not stack duplicate subscriptions.
        Loaded += (_, _) =>
        {
            _src.Changed += OnChanged;
            if (LinkModel is not null) LinkModel.Changed += OnLinkChanged;
        };
        Unloaded += (_, _) =>
        {
            _src.Changed -= OnChanged;
            if (LinkModel is not null) LinkModel.Changed -= OnLinkChanged;
        };
    }

    // The Linked tab shows the link count: rebuild when the links change, but only while
    // the thread views (Comments / Links) aren't shown.
    private void OnLinkChanged()
    {
        if (Comments is null && Links is null) Rebuild();
    }

    // The thread views own their own refresh: rebuilding would tear their data view down.
    private void OnChanged(object? s, EventArgs e) { if (Comments is null) Rebuild(); }

    protected override UIElement Build()
    {
        // The task list is re-read on every build; the two Where passes keep the source order
        // within the open and done groups.
        var all = _src.PageTasks(_pageId);
        var open = all.Where(t => !t.Done).ToList();
        var done = all.Where(t => t.Done).ToList();

        // Three rows: header, progress strip, then a star row so only the task list takes the
        // remaining height.
        var root = new Grid { Width = 320, Background = B("Bg") };
        root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

        var header = new Grid { Padding = new Thickness(12, 10, 12, 4) };
        header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        var seg = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 2, Padding = new Thickness(2), CornerRadius = new CornerRadius(8), Background = B("BgHover"), HorizontalAlignment = HorizontalAlignment.Left };
        var showingC = Comments is not null;
        var showingL = Links is not null;
        // Tasks is highlighted only when neither thread view is active.
        seg.Children.Add(Tab("list-todo",      "Tasks",    !showingC && !showingL, "page-tab-tasks",    () => SwitchTab?.Invoke(false)));
        seg.Children.Add(Tab("message-square", "Comments", showingC,              "page-tab-comments", () => SwitchTab?.Invoke(true)));
        seg.Children.Add(Tab("link-2",
            LinkModel is { Loaded: true, Items.Count: > 0 } m ? $"Linked {m.Items.Count}" : "Linked",
            showingL, "page-tab-links", () => SwitchLinks?.Invoke()));
        header.Children.Add(seg);
        var close = Ui.IconButton("x", 14, 28, 28, "Close", 6);
        AutomationProperties.SetAutomationId(close, "page-tasks-close");
        close.Click += (_, _) => _close();
        Grid.SetColumn(close, 1);
        header.Children.Add(close);
        root.Children.Add(header);

        // The thread body spans rows 1 and 2, taking the place of both the strip and the list; the
        // tasks read above are not shown on this path.
        if (Comments is { } com)
        {
            var cbody = new CommentsBody(_src, com) { Host = Host };
            Grid.SetRow(cbody, 1); Grid.SetRowSpan(cbody, 2);
            root.Children.Add(cbody);
            // Wrapping root lets the panel carry its own automation id and name, and the border
            // draws a one-pixel divider on its left edge only.
            var commentsPanel = new StackPanel { Children = { root } };
            AutomationProperties.SetAutomationId(commentsPanel, "page-comments-panel"); AutomationProperties.SetName(commentsPanel, "Comments on this page");
            return new Border { Background = B("Bg"), BorderBrush = B("Border"), BorderThickness = new Thickness(1, 0, 0, 0), Child = commentsPanel };
        }

        if (Links is { } links)
        {
            var lbody = new BacklinksBody(links) { Host = Host };
            Grid.SetRow(lbody, 1); Grid.SetRowSpan(lbody, 2);
            root.Children.Add(lbody);
            var lpanel = new StackPanel { Children = { root } };
            AutomationProperties.SetAutomationId(lpanel, "page-links-panel"); AutomationProperties.SetName(lpanel, "Pages linking to this page");
            return new Border { Background = B("Bg"), BorderBrush = B("Border"), BorderThickness = new Thickness(1, 0, 0, 0), Child = lpanel };
        }

        var strip = new StackPanel { Padding = new Thickness(14, 8, 14, 6) };
        // With no tasks the strip stays in row 1 as an empty padded panel.
        if (all.Count > 0)
        {
            var pg = new Grid { ColumnSpacing = 10 };
            pg.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            pg.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var prog = Ui.Text($"{done.Count}/{all.Count} done", 12.5, B("TextMuted"), 400);
            AutomationProperties.SetAutomationId(prog, "page-tasks-progress"); AutomationProperties.SetName(prog, $"{done.Count}/{all.Count} done");
            pg.Children.Add(prog);
            var bar = new Grid { Height = 6, VerticalAlignment = VerticalAlignment.Center };
            // Star weights follow the counts, e.g. 2 done and 3 open gives 2*:3*, so the green
            // fill covers 40%; the 0.0001 floor gives a zero count a negligible width instead of
            // zero.
            bar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(Math.Max(done.Count, 0.0001), GridUnitType.Star) });
            bar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(Math.Max(open.Count, 0.0001), GridUnitType.Star) });
            // The grey track spans both columns and is added first, so the green segment in column
            // 0 draws over it.
            bar.Children.Add(new Border { Background = B("BgHover"), CornerRadius = new CornerRadius(3) }.With(b => Grid.SetColumnSpan(b, 2)));
            bar.Children.Add(new Border { Background = B("Success"), CornerRadius = new CornerRadius(3) });
            Grid.SetColumn(bar, 1);
            pg.Children.Add(bar);
            strip.Children.Add(pg);
        }
        Grid.SetRow(strip, 1);
        root.Children.Add(strip);

        var lst = new StackPanel { Padding = new Thickness(6, 0, 6, 12) };
        // Open tasks always come first; the hint text appears only when the page has no tasks at
        // all, not when every task is finished.
        foreach (var t in open) lst.Children.Add(Row(t));
        if (all.Count == 0)
            lst.Children.Add(Ui.Text("No tasks yet. Type /task in the page, or select text and press Ctrl+Enter to turn it into a task.", 12.5, B("TextMuted"), 400, 18).With(t => { t.TextWrapping = TextWrapping.Wrap; t.Margin = new Thickness(6, 8, 6, 8); }));

        // Label and name follow the current state, e.g. 4 finished tasks while collapsed read
        // "Show 4 completed"; the click flips the field and rebuilds, and Build reads it back.
        if (done.Count > 0)
        {
            var more = new Button { Style = Ui.Style("GhostButtonStyle"), Height = 30, Padding = new Thickness(10, 0, 10, 0), CornerRadius = new CornerRadius(6), Margin = new Thickness(0, 6, 0, 0), HorizontalAlignment = HorizontalAlignment.Left, Content = Ui.Text($"{(_showDone ? "Hide" : "Show")} {done.Count} completed", 13, B("Text2"), 500) };
            AutomationProperties.SetAutomationId(more, "page-tasks-showdone"); AutomationProperties.SetName(more, $"{(_showDone ? "Hide" : "Show")} {done.Count} completed");
            more.Click += (_, _) => { _showDone = !_showDone; Rebuild(); };
            lst.Children.Add(more);
            // Finished rows are placed below the toggle, after all open rows.
            if (_showDone) foreach (var t in done) lst.Children.Add(Row(t));
        }

        // “Add task” below the task list.
        var add = new Button
        {
            Style = Ui.Style("GhostButtonStyle"), Height = 34,
            Padding = new Thickness(6, 0, 8, 0), CornerRadius = new CornerRadius(6),
            Margin = new Thickness(0, 4, 0, 0), HorizontalAlignment = HorizontalAlignment.Left,
            Content = new StackPanel
            {
                Orientation = Orientation.Horizontal, Spacing = 8,
                Children =
                {
                    new Icon("plus", 15, B("TextMuted")),
                    Ui.Text("Add task", 13.5, B("TextMuted"), 400),
                },
            },
        };
        AutomationProperties.SetAutomationId(add, "page-tasks-add");
        AutomationProperties.SetName(add, "Add task");
        // Opens quick add seeded with this page's id.
        add.Click += (_, _) => Host?.OpenQuickAdd(new QuickAddDialog.Seed(_pageId, null, ""));
        lst.Children.Add(add);

        // Only the list scrolls; the header and progress strip stay in place.
        var scroll = new ScrollViewer { Content = lst, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        Grid.SetRow(scroll, 2);
        root.Children.Add(scroll);

        var panel = new StackPanel { Children = { root } };
        AutomationProperties.SetAutomationId(panel, "page-tasks-panel");
        AutomationProperties.SetName(panel, "Tasks on this page");
        // Exposes the counts to UI automation, e.g. "tasks=5 open=3 done=2".
        AutomationProperties.SetItemStatus(panel, $"tasks={all.Count} open={open.Count} done={done.Count}");
        return new Border { Background = B("Bg"), BorderBrush = B("Border"), BorderThickness = new Thickness(1, 0, 0, 0), Child = panel };
    }

    /// <summary>
    /// Selected tabs get the stronger text brush and an elevated background; the click only calls
    /// the supplied callback, and the caller decides what changes.
    /// </summary>
    private UIElement Tab(string icon, string text, bool on, string id, Action click)
    {
        var c = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
        c.Children.Add(new Icon(icon, 14, on ? B("Text") : B("TextMuted")) { VerticalAlignment = VerticalAlignment.Center });
        c.Children.Add(Ui.Text(text, 13, on ? B("Text") : B("TextMuted"), 500).With(t => t.VerticalAlignment = VerticalAlignment.Center));
        var b = new Button { Style = Ui.Style("GhostButtonStyle"), Padding = new Thickness(10, 0, 10, 0), Height = 28, CornerRadius = new CornerRadius(6), Background = on ? B("BgElevated") : null, Content = c };
        AutomationProperties.SetAutomationId(b, id); AutomationProperties.SetName(b, text); AutomationProperties.SetItemStatus(b, on ? "selected=1" : "selected=0");
        b.Click += (_, _) => click();
        return b;
    }

    private UIElement Row(TaskItem t)
    {
        // One brush per row, restored on pointer exit to undo the hover colour.
        var normal = new SolidColorBrush(Colors.Transparent);
        var row = new Grid { Padding = new Thickness(8, 10, 8, 10), ColumnSpacing = 10, Background = normal, BorderBrush = B("Border"), BorderThickness = new Thickness(0, 0, 0, 1) };
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        var hover = B("BgSubtle");
        row.PointerEntered += (_, _) => row.Background = hover;
        row.PointerExited += (_, _) => row.Background = normal;

        // Ghost style, 26px round, inset under the row padding.
        var circle = new Button { Style = Ui.Style("GhostButtonStyle"), Width = 26, Height = 26, Padding = new Thickness(0), CornerRadius = new CornerRadius(13), VerticalAlignment = VerticalAlignment.Top, Margin = new Thickness(-4, -3, 0, 0), Content = TaskParts.Circle(B, t.Priority, t.Done, 18) };

        AutomationProperties.SetAutomationId(circle, "page-task-circle-" + t.Id);
        AutomationProperties.SetName(circle, (t.Done ? "Mark not done: " : "Mark done: ") + t.Title);
        AutomationProperties.SetItemStatus(circle, t.Done ? "done=1" : "done=0");
        // Marking the tap handled keeps it from bubbling to the row's Tapped handler, so toggling
        // done does not also open the task.
        circle.Tapped += (_, e) => e.Handled = true;
        // Only the Done field is patched, and the row is not changed here; it redraws only if the
        // source raises Changed, which OnChanged turns into a Rebuild.
        circle.Click += (_, _) => _src.UpdateTask(t.Id, new TaskPatch(Done: !t.Done));
        row.Children.Add(circle);

        AutomationProperties.SetAutomationId(row, "page-task-row-" + t.Id);
        AutomationProperties.SetName(row, t.Title);
        // Tapping anywhere else on the row opens the task in the host.
        row.Tapped += (_, _) => Host?.OpenTask(t.Id);

        var col = new StackPanel();
        // An empty title shows as "Untitled"; finished tasks get muted text and a strikethrough.
        var title = Ui.Text(t.Title.Length > 0 ? t.Title : "Untitled", 13.5, t.Done ? B("TextMuted") : B("Text"), 400, 19);
        title.TextWrapping = TextWrapping.Wrap;
        if (t.Done) title.TextDecorations = global::Windows.UI.Text.TextDecorations.Strikethrough;
        col.Children.Add(title);
        // The minimum height keeps the metadata line the same size even with no badges, so rows
        // line up.
        var meta = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6, Margin = new Thickness(0, 3, 0, 0), MinHeight = 20 };
        // Each badge appears only when its data is present: the due date coloured by tone, a flag
        // for priority above zero, a checklist count such as "2/5", and a repeat icon.
        if (t.DueLabel is { } dl) { var tb = TaskParts.ToneBrush(B, t.Tone); meta.Children.Add(TaskParts.IconText("calendar-days", 13, dl, 12, tb, tb)); }
        if (t.Priority > 0) { var pb = TaskParts.PriorityBrush(B, t.Priority); meta.Children.Add(new Icon("flag", 13, pb) { Fill = pb, VerticalAlignment = VerticalAlignment.Center }); }
        if (t.ChecklistTotal > 0) meta.Children.Add(TaskParts.IconText("list-checks", 13, $"{t.ChecklistDone}/{t.ChecklistTotal}", 12, B("TextMuted"), B("TextMuted")));
        if (t.Recurring) meta.Children.Add(new Icon("repeat", 13, B("TextMuted")) { VerticalAlignment = VerticalAlignment.Center });
        col.Children.Add(meta);
        Grid.SetColumn(col, 1);
        row.Children.Add(col);

        // The avatar sits in the third column only when the task has an assignee.
        if (t.Assignee is { } a)
        {
            var av = Ui.Avatar(a, 20, "#f59e0b");
            av.VerticalAlignment = VerticalAlignment.Top; av.Margin = new Thickness(0, 2, 0, 0);
            Grid.SetColumn(av, 2);
            row.Children.Add(av);
        }

        return row;
    }
}
