/*
 * Handles the page view's block menu, its Trash banner and restore, and printing or PDF export of
 * a whole page or of the current selection. It also holds two nested types: an adapter for the
 * editor's task callbacks and the frame that places one box's editor on the canvas. For printing,
 * SelectionNow supplies either the selected box id or the focused editor's selected HTML. Print
 * asks the user what to print only when such a selection exists. PrintSelectionAsync then builds a
 * document in one of two ways: it filters the page's document down to the one box, or it wraps the
 * parsed HTML in a single box. BoxTasks keeps titles and deleted ids locally and queues every
 * create or delete onto the UI dispatcher queue, while BoxFrame shows its move bar and resize
 * handle from its hover, editing and selection flags.
 */
namespace Jalrivio.Windows.Views;

using System.Collections.Concurrent;
using Jalrivio.Native;
using Task = System.Threading.Tasks.Task;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

internal sealed partial class PageView : ThemedControl
{
    /// <summary>The per-block menu: toggle collapse, move, duplicate, delete and turn into.</summary>
    private void ShowBlockMenu(BoxTextView view, int line, FrameworkElement? anchor)
    {
        // A missing host or a negative line leaves the method without opening any menu.
        if (Host is null || line < 0) return;
        var can = view.BlockCan(line);
        // Nothing is shown for a block that can't be deleted, so every entry below belongs to a
        // deletable block.
        if (!can.delete) return;
        var items = new List<MenuEntry>();
        var tgl = view.ToggleOfLine(line);
        // A toggle entry appears only when the line maps to a non-negative toggle index. Its label
        // and chevron follow whether that toggle is open now.
        if (tgl >= 0)
        {
            var open = view.ToggleIsOpen(tgl);
            items.Add(new MenuEntry(ToggleRules.MenuText(open), open ? "chevron-up" : "chevron-down", () => view.FlipToggle(tgl), Id: "block-menu-toggle"));
        }
        if (can.up) items.Add(new MenuEntry("Move up", "arrow-up", () => view.BlockMove(line, true), Hint: "Alt+Shift+↑", Id: "block-menu-up"));
        if (can.down) items.Add(new MenuEntry("Move down", "arrow-down", () => view.BlockMove(line, false), Hint: "Alt+Shift+↓", Id: "block-menu-down"));
        // Neighbour looks forward (true) or backward (false) through the ordered views. Each
        // cross-box move is offered only when that neighbour exists, and the same direction flag
        // is passed on to MoveToBox.
        var views = OrderedViews();
        var nextBox = PickRules.Neighbour(views, view, true);
        if (nextBox is not null) items.Add(new MenuEntry("Move to next box", "arrow-down", () => MoveToBox(view, line, nextBox, true), Id: "block-menu-next-box"));
        var prevBox = PickRules.Neighbour(views, view, false);
        if (prevBox is not null) items.Add(new MenuEntry("Move to previous box", "arrow-up", () => MoveToBox(view, line, prevBox, false), Id: "block-menu-prev-box"));
        if (can.delete) items.Add(new MenuEntry("Duplicate", "copy", () => view.BlockDuplicate(line), Id: "block-menu-duplicate"));
        items.Add(new MenuEntry("Delete", "trash", () => view.BlockDelete(line), true, Id: "block-menu-delete"));
        items.Add(MenuEntry.Sep());
        items.Add(MenuEntry.Label("Turn into"));
        foreach (var (label, type, key) in BlockOps.TurnInto)
        {
            // Known Turn-into labels get their own icon names and any other label falls back to
            // "pilcrow". The automation id is "block-turn-" plus the label's slug.
            var symbol = label switch { "Heading 1" => "heading-1", "Heading 2" => "heading-2", "Heading 3" => "heading-3",
                "Bulleted list" => "list", "Numbered list" => "list-ordered", "Quote" => "quote", "Code block" => "code", _ => "pilcrow" };
            items.Add(new MenuEntry(label, symbol, () => view.BlockTurn(line, type, key), Id: "block-turn-" + PopupMenu.Slug(label)));
        }
        // With no anchor, the menu opens below the line's band, converted to window coordinates
        // through TransformToVisual(null) and lowered 4 more pixels. For example, a band at y 100
        // with height 20 opens at view y 124. With no band, y counts as 0 and the height as 24, so
        // the menu opens at 28.
        if (anchor is not null) PopupMenu.Show(Host.Overlay, items, anchor, false, null, "menu-block", 240);
        else { var band = view.LineBand(line); var p = view.TransformToVisual(null).TransformPoint(new global::Windows.Foundation.Point(0, (band?.y ?? 0) + (band?.h ?? 24))); PopupMenu.Show(Host.Overlay, items, null, false, new global::Windows.Foundation.Point(p.X, p.Y + 4), "menu-block", 240); }
    }

    /// <summary>The trash banner above a trashed page and its restore action.</summary>
    private Microsoft.UI.Xaml.UIElement TrashBanner()
    {
        // The grid has three columns: the auto-width icon, the star-width wrapping message and the
        // auto-width restore button.
        var grid = new Microsoft.UI.Xaml.Controls.Grid { ColumnSpacing = 10, Padding = new Thickness(14, 8, 14, 8), MinHeight = 48 };
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.Children.Add(new Icon("trash", 15, B("Text")) { VerticalAlignment = VerticalAlignment.Center });
        var message = global::Jalrivio.Windows.Controls.Ui.Text(
            "This page is in the Trash. It is read-only until you restore it.", 13, B("Text"), 400, 0, 0);
        message.TextWrapping = TextWrapping.Wrap;
        message.TextTrimming = TextTrimming.None;
        message.VerticalAlignment = VerticalAlignment.Center;
        Microsoft.UI.Xaml.Controls.Grid.SetColumn(message, 1);
        grid.Children.Add(message);
        // The button's label and enabled state are read from _restoring only when the banner is
        // built, so Restore rebuilds the view whenever that flag changes.
        var restore = Dialogs.Btn(Host!.Overlay, _restoring ? "Restoring…" : "Restore", primary: false, id: "trash-banner-restore");
        restore.IsEnabled = !_restoring;
        restore.Click += (_, _) => Restore();
        Microsoft.UI.Xaml.Controls.Grid.SetColumn(restore, 2);
        grid.Children.Add(restore);
        // The automation id, name and item status expose the trashed, read-only state to UI
        // automation.
        AutomationProperties.SetAutomationId(grid, "trash-banner");
        AutomationProperties.SetName(grid, "This page is in the Trash. It is read-only until you restore it.");
        AutomationProperties.SetItemStatus(grid, "trashed=1;readonly=1");
        return new Border
        {
            Child = grid, Margin = new Thickness(20, 0, 16, 8), Background = B("BgElevated"), BorderBrush = B("Border"),
            BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(8),
        };
    }

    /// <summary>Asks the source to restore this page from the Trash and rebuilds the banner and the
    /// editor from the loaded page.</summary>
    private async void Restore()
    {
        // The _restoring flag stops a second click from starting another restore while one is
        // still pending.
        if (_restoring) return;
        if (PageId is not { } id || Host is not { } host) return;
        // The flag is set and the view rebuilt before the await, so the banner shows a disabled
        // "Restoring…" button while the source works.
        _restoring = true;
        Rebuild();
        var outcome = await _source.RestoreTrashedPage(id);
        // The flag is cleared on both outcomes. The toast uses the source's note or error text
        // when it has one, and the second rebuild then reflects the page as it now is.
        _restoring = false;
        if (outcome.Ok) host.Toast(outcome.Note ?? "Restored", false);
        else host.Toast(outcome.Error ?? "Couldn't restore the page.", true);
        Rebuild();
    }

    /// <summary>The selected box, else the selected text of the focused editor as HTML, else nothing.</summary>
    private Pick? SelectionNow()
    {
        // A selected box takes precedence over selected text, and null or empty HTML counts as no
        // selection.
        if (SelectedId is { } id) return new Pick(id, null);
        var html = BoxTextView.Target?.SelectionHtml();
        if (!string.IsNullOrEmpty(html)) return new Pick(null, html);
        return null;
    }

    public void Print()
    {
        if (PageId is null || Host is null) return;
        // With nothing selected, the whole page is printed without asking; the task is started and
        // not awaited.
        if (SelectionNow() is not { } sel)
        {
            PrintPageAsync();
            return;
        }
        // The wording names a box or text to match the kind of selection. The callback gets true
        // for the first choice, "Print selection".
        Dialogs.Choose(Host.Overlay, "Print",
            sel.BoxId is not null ? "Print the selected box or the whole page?" : "Print the selected text or the whole page?",
            "Print selection", "Whole page", selection =>
            {
                if (selection) PrintSelectionAsync(sel);
                else PrintPageAsync();
            });
    }

    public void PrintSelectionOnly()
    {
        if (PageId is null || Host is null) return;
        // Unlike Print, this never falls back to the whole page; a missing selection only brings a
        // non-error toast.
        if (SelectionNow() is not { } sel)
        {
            Host.Toast("Select some text or a box first", false);
            return;
        }
        PrintSelectionAsync(sel);
    }

    public async void ExportPdf()
    {
        if (PageId is null || Host is null) return;
        // Host is copied before the await, so the toast and the export both use the host that was
        // present when the call began.
        var host = Host;
        var doc = await _source.BuildPrintDoc(PageId);
        if (doc is null)
        {
            host.Toast("Couldn't read the page to export", true);
            return;
        }
        // The export is a one-document job whose title is derived from the page document's title.
        await PagePrint.ExportPdfAsync(host, new PrintJob(PrintFormat.JobTitle(doc.Title), new PrintDoc[] { doc }));
    }

    private async Task PrintPageAsync()
    {
        if (PageId is null || Host is null) return;
        var host = Host;
        var doc = await _source.BuildPrintDoc(PageId);
        if (doc is null)
        {
            host.Toast("Couldn't read the page to print", true);
            return;
        }
        await PagePrint.PrintAsync(host, new PrintJob(PrintFormat.JobTitle(doc.Title), new PrintDoc[] { doc }));
    }

    /// <summary>A task line for the printout; a task that no longer exists prints as an empty, missing one.</summary>
    private PBlock TaskLine(string id)
    {
        // Used as the task resolver when parsing selected HTML. A task the source can't find
        // becomes a line with empty title and meta and its missing flag set.
        var task = _source.FindTask(id);
        if (task is null) return new PTask("", false, "", true);
        return new PTask(task.Title, task.Done, PrintFormat.TaskMeta(task.DueLabel, task.Assignee, task.Priority), false);
    }

    private async Task PrintSelectionAsync(Pick sel)
    {
        if (PageId is null || Host is null) return;
        var host = Host;
        var id = sel.BoxId;
        PrintPageDoc? doc;
        // For a box selection, the full page document is built and then narrowed to the boxes
        // whose id matches. Selection is set, and Sub and Ink are cleared.
        if (id is not null)
        {
            doc = await _source.BuildPrintDoc(PageId);
            if (doc is null)
            {
                host.Toast("Couldn't read the page to print", true);
                return;
            }
            doc = doc with { Selection = true, Sub = null, Ink = null, Boxes = doc.Boxes.Where(b => b.Id == id).ToList() };
        }
        else
        {
            // For a text selection, null HTML parses as an empty string. Task ids and page
            // references are resolved through TaskLine and the source's PageTitleOf.
            var blocks = PrintHtml.Parse(sel.Html ?? "", TaskLine, _source.PageTitleOf);
            var page = _source.GetPage(PageId);
            // A missing page or one titled "Untitled" prints with an empty title.
            var title = page is null || page.Title == "Untitled" ? "" : page.Title;
            // The parsed blocks are wrapped in a single box with the id "selection".
            doc = new PrintPageDoc(PageId, title, page?.Emoji, null,
                new PBox[] { new PBox("selection", 0, 0, 1, true, 0, blocks) }, true, null);
        }
        // The guard stops printing when no box is left, for instance when the selected box id
        // matched none in the document. It also stops when every remaining box's blocks count as
        // empty to CoreNotesSource.Empty.
        if (doc.Boxes.Count == 0 || doc.Boxes.All(b => CoreNotesSource.Empty(b.Blocks)))
        {
            host.Toast("There is nothing selected to print", false);
            return;
        }
        await PagePrint.PrintAsync(host, new PrintJob(PrintFormat.JobTitle(doc.Title), new PrintDoc[] { doc }));
    }

    /// <summary>The editor's task adapter: keeps this pane's task titles and deleted ids and queues the
    /// task row changes onto the UI thread.</summary>
    private sealed class BoxTasks : TaskCallbacks
    {
        /// <summary>
        /// _page is read when a task is created, so each new task gets whatever page this pane
        /// shows at that moment.
        /// </summary>
        private readonly INotesSource _src;
        private readonly DispatcherQueue _ui;
        private readonly Func<string?> _page;
        /// <summary>
        /// _titles answers title lookups before the queued source write has run. _gone hides
        /// deleted ids even while the source may still return them.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> _titles = new();
        private readonly ConcurrentDictionary<string, bool> _gone = new();

        public BoxTasks(INotesSource src, DispatcherQueue ui, Func<string?> page)
        {
            _src = src; _ui = ui; _page = page;
        }

        /// <summary>
        /// Each call yields a new GUID string, so ids never depend on the title.
        /// </summary>
        public string? NewId() => Guid.NewGuid().ToString();

        public void Create(string id, string title, bool done)
        {
            // Creating a task also clears any earlier deletion mark for the same id, so Title
            // answers again.
            _titles[id] = title;
            _gone.TryRemove(id, out _);
            // The page id is captured now, not when the queued action runs, so a later page change
            // can't redirect the task.
            var page = _page();
            _ui.TryEnqueue(() => _src.CreateTask(id, title, done, page));
        }
        public void Delete(string id) { _gone[id] = true; _ui.TryEnqueue(() => _src.DeleteTask(id)); }
        /// <summary>
        /// Restore clears the deletion mark and reports whether the id is still known, either from
        /// the local titles or from the source.
        /// </summary>
        public bool Restore(string id) { _gone.TryRemove(id, out _); return _titles.ContainsKey(id) || _src.FindTask(id) is not null; }
        /// <summary>
        /// Lookup order: a deleted id gives null, then the locally recorded title, then the
        /// source's title.
        /// </summary>
        public string? Title(string id) => _gone.ContainsKey(id) ? null : _titles.TryGetValue(id, out var t) ? t : _src.FindTask(id)?.Title;
        /// <summary>
        /// SetTitle only updates the local record; it queues no write to the source.
        /// </summary>
        public void SetTitle(string id, string title) => _titles[id] = title;
    }

    /// <summary>One box column: the move bar, the editable view, the handle the layout pass sizes and places.</summary>
    private sealed class BoxFrame : Microsoft.UI.Xaml.Controls.Grid
    {
        private readonly Func<string, Brush> _b;
        public readonly BoxTextView View;
        public readonly Microsoft.UI.Xaml.Controls.Grid Bar;
        public readonly Microsoft.UI.Xaml.Controls.Grid Handle;
        private readonly Border _grip;
        public CanvasBox Box;
        private bool _hover, _editing, _selected;

        public BoxFrame(BoxTextView view, bool canDrag, Func<string, Brush> b)
        {
            View = view; _b = b; CanDrag = canDrag;
            // Row 0 is a 9-pixel strip above the editor, and SetGeometry raises the frame by 9 so
            // that the editor row starts at the box's y.
            RowDefinitions.Add(new RowDefinition { Height = new GridLength(9) });
            RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            HorizontalAlignment = HorizontalAlignment.Left;
            VerticalAlignment = VerticalAlignment.Top;

            var host = view.Host;
            host.HorizontalAlignment = HorizontalAlignment.Left;
            // A transparent background still hit-tests.
            host.Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent);
            Microsoft.UI.Xaml.Controls.Grid.SetRow(host, 1);
            Children.Add(host);

            // The bar spans both rows and is 12 pixels high, so it reaches 3 pixels into the
            // editor's row.
            Bar = new CursorBorder(InputSystemCursorShape.SizeAll) { Height = 12, VerticalAlignment = VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Left, CornerRadius = new CornerRadius(6, 6, 0, 0), Visibility = Visibility.Collapsed };
            Microsoft.UI.Xaml.Controls.Grid.SetRowSpan(Bar, 2);

            Handle = new CursorBorder(InputSystemCursorShape.SizeWestEast) { Width = 9, Height = 40, HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Center, Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent), Visibility = Visibility.Collapsed };
            _grip = new Border { Width = 3, Height = 24, CornerRadius = new CornerRadius(2), HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(3, 0, 0, 0) };
            Handle.Children.Add(_grip);
            Microsoft.UI.Xaml.Controls.Grid.SetRow(Handle, 1);
            // Frames that can't be dragged never get the bar or the handle, and Apply stops before
            // it touches them.
            if (canDrag) { Children.Add(Bar); Children.Add(Handle); }

            PointerEntered += delegate { _hover = true; Apply(); };
            PointerExited += delegate { _hover = false; Apply(); };
            // A left press that no child has already handled gives the editor pointer focus and is
            // marked handled so it goes no further.
            PointerPressed += (_, e) =>
            {
                if (e.Handled) return;
                if (e.GetCurrentPoint(this).Properties.IsLeftButtonPressed)
                {
                    view.Focus(FocusState.Pointer);
                    e.Handled = true;
                }
            };
            // Reapplying on a theme change fetches every brush again through _b.
            ActualThemeChanged += (_, _) => Apply();
            Apply();
        }

        public void SetEditing(bool on)
        {
            if (on == _editing) return;
            _editing = on;
            Apply();
        }

        /// <summary>Places the frame on the canvas and sizes the host, the bar and the text view to the box width.</summary>
        public void SetGeometry(double x, double y, double w)
        {
            // For x 100, y 200 and w 300, the frame sits at left 100 and top 191 and is 304 wide.
            // The host and bar are 300 wide and the text view is 278 wide. For a width of 50, the
            // text view is held at 40.
            X = x; Y = y; BoxWidth = w;
            Microsoft.UI.Xaml.Controls.Canvas.SetLeft(this, x);
            Microsoft.UI.Xaml.Controls.Canvas.SetTop(this, y - 9);
            Width = w + 4;
            View.Host.Width = w;
            Bar.Width = w;
            View.SetWidth(Math.Max(40, w - 22));
        }

        public bool CanDrag { get; }
        public double X { get; private set; }
        public double Y { get; private set; }
        public double BoxWidth { get; private set; }

        public bool Selected => _selected;
        public void SetSelected(bool on)
        {
            // Unchanged input returns early. Otherwise the flag is copied to the view's
            // BoxSelected before the visuals are refreshed.
            if (on == _selected) return;
            _selected = on;
            View.BoxSelected = on;
            Apply();
        }

        private void Apply()
        {
            // The border follows a priority: selected gives Accent, then editing gives
            // BorderStrong, then hover gives Border, and otherwise it is transparent. Only editing
            // fills the background.
            var show = _hover || _editing || _selected;
            var host = View.Host;
            host.BorderBrush = _selected ? _b("Accent")
                : _editing ? _b("BorderStrong") : _hover ? _b("Border") : new SolidColorBrush(Microsoft.UI.Colors.Transparent);
            host.Background = _editing ? _b("Bg") : new SolidColorBrush(Microsoft.UI.Colors.Transparent);
            if (!CanDrag) return;
            Bar.Background = _b("BgPressed");
            _grip.Background = _b("BorderStrong");
            // The bar and the handle are visible while any of hover, editing or selection holds.
            Bar.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
            Handle.Visibility = show ? Visibility.Visible : Visibility.Collapsed;
        }
    }

    private sealed partial record Target(BoxFrame Frame, int Line, bool After, double X, double Y, double Width);
}
