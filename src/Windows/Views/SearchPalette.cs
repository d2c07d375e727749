/*
 * Builds a search card on the shell's overlay: a text box, a status line and a scrolling list of
 * buttons for page hits, task hits and matching commands. Typing starts a delayed search across
 * all of the source's workspaces. A counter discards the answers to older queries, and Fill
 * rebuilds the list from the answer that survives. One palette is open at a time: Show closes the
 * previous one through the static layer field, and the layer's closed callback clears that field.
 * Enter runs the action of the list's first row.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using Windows.System;

namespace Jalrivio.Windows.Views;

/// <summary>
/// Search (Ctrl+K, Ctrl+Shift+F, the rail's magnifier): one box over every workspace, pages and
/// tasks as they match, then the window's commands that match. Enter or a click opens the hit or
/// runs the command; Esc closes.
/// </summary>
internal static class SearchPalette
{
    /// <summary>
    /// The open palette's layer, or null when none is open; because it is static, a second Show
    /// replaces the first palette.
    /// </summary>
    private static OverlayHost.Layer? _open;

    public static void Show(ShellHost h, string query = "")
    {
        _open?.Close();
        var o = h.Overlay;
        Brush B(string k) => ThemeBrushes.Get(k, o);

        var box = new TextBox { Text = query, PlaceholderText = "Search pages, tasks and commands", FontSize = 15, Height = 40,
            Padding = new Thickness(12, 9, 12, 0), CornerRadius = new CornerRadius(8), FontFamily = Ui.Font };
        AutomationProperties.SetAutomationId(box, "search-input");
        AutomationProperties.SetName(box, "Search");
        var status = Ui.Text("", 12.5, B("TextMuted"));
        AutomationProperties.SetAutomationId(status, "search-status");
        var list = new StackPanel { Spacing = 2 };
        var panel = new StackPanel { Spacing = 8 };
        panel.Children.Add(box);
        panel.Children.Add(status);
        panel.Children.Add(new ScrollViewer { Content = list, MaxHeight = 440, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
        // The closed callback resets _open however the layer is closed, whether by a row or
        // otherwise.
        var layer = _open = o.Show(Dialogs.Card(o, 560, panel), HorizontalAlignment.Center, VerticalAlignment.Top,
            new Thickness(0, 90, 0, 0), closed: () => _open = null);

        // The action Enter runs. It is the first row Fill adds, so pages come before tasks and
        // tasks before commands; it is null while the list is empty.
        Action? first = null;
        var asked = 0;   // only the newest query's answer is shown

        Button Row(string icon, UIElement text, string id, string name, Action open)
        {
            var grid = new Grid { ColumnSpacing = 10 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.Children.Add(new Icon(icon, 16, B("TextMuted")) { VerticalAlignment = VerticalAlignment.Top, Margin = new Thickness(0, 2, 0, 0) });
            Ui.Child(grid, text, col: 1);
            var b = new Button
            {
                Style = Ui.Style("GhostButtonStyle"), Padding = new Thickness(10, 6, 10, 6), CornerRadius = new CornerRadius(6),
                HorizontalAlignment = HorizontalAlignment.Stretch, HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Content = grid,
            };
            AutomationProperties.SetAutomationId(b, id);
            AutomationProperties.SetName(b, name);
            b.Click += (_, _) => open();
            return b;
        }

        // The first header in the list gets a top margin of 2, and later ones 12, which separates
        // the groups.
        void Header(string text) => list.Children.Add(Ui.Text(text.ToUpperInvariant(), 11.5, B("TextMuted"), 600, tracking: 0.04)
            .With(t => t.Margin = new Thickness(10, list.Children.Count == 0 ? 2 : 12, 0, 4)));

        void Fill(SearchOutcome? found)
        {
            list.Children.Clear();
            first = null;
            var pages = found?.Pages ?? Array.Empty<SearchPageHit>();
            var tasks = found?.Tasks ?? Array.Empty<SearchTaskHit>();
            // Commands are matched locally against the box's text, not taken from the query's
            // answer, so they still appear when the search failed and found is null.
            var commands = PaletteCommands.Match(box.Text);
            // "No matches." shows only when all three groups are empty; otherwise the status line
            // collapses.
            status.Text = pages.Count + tasks.Count + commands.Count == 0 ? "No matches." : "";
            status.Visibility = status.Text.Length == 0 ? Visibility.Collapsed : Visibility.Visible;
            if (pages.Count > 0) Header("Pages");
            foreach (var p in pages)
            {
                var text = new StackPanel { Spacing = 1 };
                text.Children.Add(Ui.Text(p.Title.Length == 0 ? "Untitled" : p.Title, 14, B("Text"), 500));
                // A workspace "Team" with path "Notes / Ideas" gives "Team · Notes / Ideas"; an
                // empty workspace name leaves just the path, and an empty result adds no line.
                var where = p.WorkspaceName is { Length: > 0 } ws ? ws + " · " + p.Path : p.Path;
                if (where.Length > 0) text.Children.Add(Ui.Text(where, 12, B("TextMuted")));
                if (p.Snippet.Count > 0)
                {
                    var snippet = new TextBlock { FontSize = 12.5, FontFamily = Ui.Font, Foreground = B("Text2"), TextWrapping = TextWrapping.Wrap, MaxLines = 2 };
                    // Each snippet segment carries a matched flag: matched parts are bold at
                    // weight 700, the rest 400, and MaxLines caps the snippet at two lines.
                    foreach (var (segment, matched) in p.Snippet)
                        snippet.Inlines.Add(new Microsoft.UI.Xaml.Documents.Run
                        {
                            Text = segment,
                            FontWeight = new global::Windows.UI.Text.FontWeight { Weight = (ushort)(matched ? 700 : 400) },
                        });
                    text.Children.Add(snippet);
                }
                var id = p.PageId;
                void Open() { layer.Close(); h.OpenPage(id); }
                // ??= keeps only the first row's action across all three groups.
                first ??= Open;
                list.Children.Add(Row("file-text", text, "search-page-" + id, p.Title, Open));
            }
            if (tasks.Count > 0) Header("Tasks");
            foreach (var t in tasks)
            {
                var text = new StackPanel { Spacing = 1 };
                text.Children.Add(Ui.Text(t.Title, 14, t.Done ? B("TextMuted") : B("Text"), 500)
                    .With(x => { if (t.Done) x.TextDecorations = global::Windows.UI.Text.TextDecorations.Strikethrough; }));
                // The due label and workspace name are joined with the empty ones dropped, so a
                // label "Tomorrow" with no workspace gives just "Tomorrow"; an overdue task draws
                // this line in the danger colour.
                var line = string.Join(" · ", new[] { t.DueLabel, t.WorkspaceName ?? "" }.Where(s => s.Length > 0));
                if (line.Length > 0) text.Children.Add(Ui.Text(line, 12, t.Tone == DueTone.Overdue ? B("Danger") : B("TextMuted")));
                var id = t.TaskId;
                void Open() { layer.Close(); h.OpenTask(id); }
                first ??= Open;
                list.Children.Add(Row(t.Done ? "circle-check" : "square-check", text, "search-task-" + id, t.Title, Open));
            }
            // GroupBy keeps groups in the order their first command appears, and each group gets
            // its own header.
            foreach (var g in commands.GroupBy(c => c.Group))
            {
                Header(g.Key);
                foreach (var c in g)
                {
                    var text = new StackPanel { Spacing = 1 };
                    text.Children.Add(Ui.Text(c.Title, 14, B("Text"), 500));
                    if (c.Keys is { } keys) text.Children.Add(Ui.Text(keys, 12, B("TextMuted")));
                    var id = c.Id;
                    void Run() { layer.Close(); h.RunCommand(id); }
                    first ??= Run;
                    list.Children.Add(Row(c.Icon, text, "search-command-" + id, c.Title, Run));
                }
            }
        }

        async void Search()
        {
            var q = box.Text.Trim();
            // Every text change bumps the counter, even to an empty query, so a search still
            // pending from earlier text stops at its next check.
            var mine = ++asked;
            // An empty query clears the list and Enter's action without a request, so no commands
            // are shown either.
            if (q.Length == 0) { list.Children.Clear(); first = null; status.Visibility = Visibility.Collapsed; return; }
            // A short pause lets a quick typist finish the word before the query goes out.
            await Task.Delay(180);
            // After the pause only the newest keystroke's search goes on, so a burst of typing
            // sends one query.
            if (mine != asked) return;
            status.Text = "Searching…";
            status.Visibility = Visibility.Visible;
            SearchOutcome? found;
            // The query goes to every workspace id the source lists.
            try { found = await h.Source.SearchAllAsync(q, h.Source.Workspaces.Select(w => w.Id).ToList()); }
            catch (Exception e)
            {
                // A newer query may have started during the await; a stale failure is dropped
                // instead of overwriting newer results.
                if (mine != asked) return;
                Fill(null);   // the commands still match
                status.Text = ErrorText.Message(e);
                status.Visibility = Visibility.Visible;
                return;
            }
            if (mine != asked) return;
            Fill(found);
        }

        box.TextChanged += (_, _) => Search();
        box.KeyDown += (_, e) =>
        {
            // Enter does nothing while no row exists.
            if (e.Key == VirtualKey.Enter && first is { } open) { e.Handled = true; open(); }
        };
        // Selecting all on load lets typing replace a prefilled query.
        box.Loaded += (_, _) => { box.Focus(FocusState.Programmatic); box.SelectAll(); };
        // The initial text was set before the TextChanged handler was attached, so a prefilled
        // query is searched here.
        if (query.Length > 0) Search();
    }
}
