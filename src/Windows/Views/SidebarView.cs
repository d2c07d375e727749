/*
 * Builds the left sidebar as a new element tree each time Rebuild runs, and chooses the notes
 * tree, the task views or a mini month from Route. Data is read from the INotesSource. Picking a
 * page or a task view raises PageSelected or TaskViewSelected, and edits, menus and drops go
 * through Host. State that must outlive a rebuild lives in fields: collapsed sections, folded
 * workspaces, the Recent and Shared toggles, the shown month and the drag in progress. Every click
 * handler changes one of those fields and then calls Rebuild, so nothing is patched in place.
 * Host-dependent features stay off until Host is assigned.
 */
using System.Globalization;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;

namespace Jalrivio.Windows.Views;

#pragma warning disable CS0419 // Ref to an ambiguous reference
// Left sidebar: the notebook tree on the notes route, the task views on the
// tasks route and a mini month on the calendar route. Rebuilt on every change.
internal sealed class SidebarView : ThemedControl
{
    /// <summary>
    /// Shared column and row sizes used by the layout helpers: Auto sizes to content, and Star
    /// takes the remaining space.
    /// </summary>
    private static readonly GridLength Auto = GridLength.Auto;
    private static readonly GridLength Star = new(1, GridUnitType.Star);

    /// <summary>
    /// The only data source: the notebooks, tasks, shares and saved views are all read from it on
    /// each rebuild.
    /// </summary>
    private readonly INotesSource _source;
    /// <summary>
    /// Ids of sections the user has collapsed. A section is open unless its id is here, so new
    /// sections start expanded, and the set survives rebuilds.
    /// </summary>
    private readonly HashSet<string> _collapsed = [];
    private readonly HashSet<string> _folded = []; // folded workspace ids in the picker
    /// <summary>
    /// The notebook chosen by the last BuildNotes. Section menus read it with the null-forgiving
    /// operator, so they run only after a notes build has set it.
    /// </summary>
    private Notebook? _nb;
    /// <summary>
    /// Recent starts collapsed (false) and Shared with me starts open (false means not closed);
    /// each header click flips its flag and rebuilds.
    /// </summary>
    private bool _recentOpen;
    private bool _sharedClosed;

    // First day of the month shown in the calendar mini-month.
    private DateOnly _mini = new(DateTime.Now.Year, DateTime.Now.Month, 1);

    /// <summary>
    /// Only the selected page is seeded, from the source's initial page; Route and TaskView keep
    /// their enum defaults until Update is called.
    /// </summary>
    public SidebarView(INotesSource source)
    {
        _source = source;
        SelectedPageId = source.InitialPageId;
    }

    /// <summary>
    /// Route, SelectedPageId and TaskView are changed only by Update, which then rebuilds, so the
    /// sidebar never shows a selection different from these values.
    /// </summary>
    public AppRoute Route { get; private set; }
    public string? SelectedPageId { get; private set; }
    public TaskViewKind TaskView { get; private set; }

    /// <summary>
    /// Navigation goes out through these events; the sidebar does not change SelectedPageId or
    /// TaskView itself, so a listener must call Update back for the highlight to move.
    /// </summary>
    public event Action<string>? PageSelected;
    public event Action<TaskViewKind>? TaskViewSelected;
    /// <summary>
    /// Until Host is set, drag and drop, hover actions, favourites and the notebook picker menu
    /// stay disabled or return early.
    /// </summary>
    internal ShellHost? Host { get; set; }

    /// <summary>
    /// Rebuilds from the current fields without changing route or selection, e.g. after the
    /// source's data changed.
    /// </summary>
    public void Refresh() => Rebuild();
    /// <summary>
    /// All three values are stored before the single Rebuild, so the new tree sees a consistent
    /// route, page and task view.
    /// </summary>
    public void Update(AppRoute route, string? pageId, TaskViewKind view)
    {
        Route = route;
        SelectedPageId = pageId;
        TaskView = view;
        Rebuild();
    }

    /// <summary>
    /// Any route other than Tasks or Calendar, the notes route included, falls back to the notes
    /// tree.
    /// </summary>
    protected override UIElement Build() => Route switch
    {
        AppRoute.Tasks => BuildTasks(),
        AppRoute.Calendar => BuildCalendar(),
        _ => BuildNotes(),
    };

    /// <summary>
    /// Common clickable row: a fixed-height rounded Border whose background marks selection. The
    /// click runs on Tapped, so child buttons that mark Tapped handled keep the row from also
    /// firing.
    /// </summary>
    private Border Row(double height, double radius, bool selected,
        Action? click, UIElement content, Thickness padding)
    {
        // A fresh transparent brush per row, so that PointerExited restores exactly what the row
        // started with.
        var normal = new SolidColorBrush(Colors.Transparent);
        var hover = B("BgHover");
        var row = new Border
        {
            Height = height,
            CornerRadius = new CornerRadius(radius),
            Padding = padding,
            Background = selected ? B("BgActive") : normal,
            Child = content,
        };
        // Selected rows keep BgActive permanently; only unselected rows get the hover swap, so
        // hovering never hides the selection.
        if (!selected)
        {
            row.PointerEntered += (_, _) => row.Background = hover;
            row.PointerExited += (_, _) => row.Background = normal;
        }
        if (click is not null) row.Tapped += (_, _) => click();
        return row;
    }

    // ---- drag and drop -----------------------------------------------------

    private (ContentsKind Kind, string Id)? _drag;

    private Border? _hot;
    private Brush? _hotBg;

    /// <summary>
    /// Undoes ShowHot on the one highlighted row; safe to call when nothing is highlighted, and it
    /// also forgets the saved background.
    /// </summary>
    private void ClearHot()
    {
        if (_hot is null) return;
        _hot.BorderThickness = new Thickness(0);
        if (_hotBg is not null)
            _hot.Background = _hotBg; // restore exactly (page rows are transparent)
        _hot = null;
        _hotBg = null;
    }

    /// <summary>
    /// Draws the drop indicator: a 2px accent line on top for Before, at the bottom for After, and
    /// otherwise a 1px frame with a soft accent fill meaning drop into.
    /// </summary>
    private void ShowHot(Border row, ShellRules.Zone zone)
    {
        // The original background is captured only when the highlight moves to a new row. DragOver
        // fires repeatedly on the same row, and capturing again would store the AccentSoft tint as
        // the original and leave it behind after ClearHot.
        if (!ReferenceEquals(_hot, row))
        {
            ClearHot();
            _hot = row;
            _hotBg = row.Background;
        }
        row.BorderBrush = B("Accent");
        // Before and After put back the saved background, because the pointer can move from the
        // Into zone to an edge zone within the same row.
        switch (zone)
        {
            case ShellRules.Zone.Before:
                row.BorderThickness = new Thickness(0, 2, 0, 0);
                row.Background = _hotBg;
                break;
            case ShellRules.Zone.After:
                row.BorderThickness = new Thickness(0, 0, 0, 2);
                row.Background = _hotBg;
                break;
            default:
                row.BorderThickness = new Thickness(1);
                row.Background = B("AccentSoft"); // "into" tint
                break;
        }
    }

    /// <summary>
    /// Makes a row draggable only when the tree is editable and a Host exists, the same condition
    /// DropTarget checks, so sources and targets appear together.
    /// </summary>
    private void Draggable(Border row, ContentsKind kind, string id)
    {
        if (!_source.CanEditTree || Host is null) return;
        row.CanDrag = true;
        // The kind and id are kept in _drag; the drop logic below reads this field, not the data
        // package, so only drags started from this sidebar can be dropped.
        row.DragStarting += (_, e) =>
        {
            _drag = (kind, id);
            // The package text has the form jalrivio:page:<id> or jalrivio:section:<id>, the kind
            // name lower-cased; nothing in this class parses it back.
            e.Data.SetText("jalrivio:" + kind.ToString().ToLowerInvariant() + ":" + id);
            e.Data.RequestedOperation = DataPackageOperation.Move;
        };
        // Fires on the source row whether or not the drop was accepted, so a cancelled drag also
        // clears the drag state and any leftover highlight.
        row.DropCompleted += (_, _) => { _drag = null; ClearHot(); };
    }

    /// <summary>
    /// Registers a row as a drop target. Each event asks Host.Tree.DropPlan whether the pending
    /// drag may land here, and a null plan means the drop is refused.
    /// </summary>
    private void DropTarget(Border row, ContentsKind kind, string id)
    {
        if (!_source.CanEditTree || Host is null) return;
        row.AllowDrop = true;
        (string Kind, string Id, int? Index)? plan(DragEventArgs e, out ShellRules.Zone zone)
        {
            // The zone defaults to After so the out parameter is assigned even when no drag is
            // pending.
            zone = ShellRules.Zone.After;
            // Without a drag started in this sidebar, or without a Host, there is no plan and the
            // drop is refused.
            if (_drag is not { } d || Host is null) return null;
            bool isSection = kind == ContentsKind.Section;
            var p = e.GetPosition(row);
            zone = ShellRules.DropZone(p.Y, row.ActualHeight, isSection);
            // A page dragged onto a section row always goes into that section, wherever the
            // pointer sits vertically.
            if (d.Kind == ContentsKind.Page && kind == ContentsKind.Section) zone = ShellRules.Zone.Into;
            // The returned plan names the target kind, target id and optional index that are later
            // passed to Host.Tree.Drop.
            return Host.Tree.DropPlan(d.Kind, d.Id, kind, id, zone);
        }
        // The outcome is decided from scratch on every DragOver, so the highlight follows the
        // pointer between zones and rows.
        row.DragOver += (_, e) =>
        {
            var pl = plan(e, out var zone);
            if (pl is null)
            {
                e.AcceptedOperation = DataPackageOperation.None;
                // Only this row's own highlight is cleared, so a refused row does not wipe the
                // highlight of another row.
                if (ReferenceEquals(_hot, row)) ClearHot();
                return;
            }
            e.AcceptedOperation = DataPackageOperation.Move;
            e.DragUIOverride.IsCaptionVisible = false;
            ShowHot(row, zone);
            e.Handled = true;
        };
        // Same guard as in DragOver: leaving a row removes the highlight only if that row owns it.
        row.DragLeave += (_, _) => { if (ReferenceEquals(_hot, row)) ClearHot(); };
        row.Drop += (_, e) =>
        {
            // The plan must be computed before _drag is cleared below, because plan returns null
            // once _drag is null.
            var pl = plan(e, out var _);
            var drag = _drag;
            ClearHot();
            _drag = null;
            e.Handled = true;
            // Drop runs only when both a plan and the drag captured a moment earlier exist; the
            // highlight and drag state are already reset whatever happens.
            if (pl is { } sp && drag is { } d) Host!.Tree.Drop(d.Kind, d.Id, sp.Kind, sp.Id, sp.Index);
        };
    }

    /// <summary>
    /// Grid with one column per width given; for example Cols(Px(14), Star, Auto) makes a 14px
    /// column, a filling column and a content-sized column.
    /// </summary>
    private static Grid Cols(params GridLength[] widths)
    {
        var g = new Grid();
        foreach (var w in widths) g.ColumnDefinitions.Add(new ColumnDefinition { Width = w });
        return g;
    }

    /// <summary>
    /// Fixed pixel width for Cols.
    /// </summary>
    private static GridLength Px(double v) => new(v);

    // ---- notes -------------------------------------------------------------

    private UIElement BuildNotes()
    {
        // Uses the current notebook if its id matches, else the first notebook; with no notebooks
        // at all the empty, loading or error panel is shown instead.
        var nb = _source.Notebooks.FirstOrDefault(n => n.Id == _source.CurrentNotebookId)
            ?? _source.Notebooks.FirstOrDefault();
        if (nb is null) return NoNotebooks();
        // Remembered for section menu callbacks, which receive it as the section's notebook.
        _nb = nb;

        var root = new Grid();
        root.RowDefinitions.Add(new RowDefinition { Height = Auto });
        root.RowDefinitions.Add(new RowDefinition { Height = Star });

        // Notebook picker: a popover of notebooks grouped by workspace,
        // opened from the button below.
        var head = Cols(Star, Auto);
        head.Padding = new Thickness(8, 10, 8, 6);
        head.MinHeight = 52;

        var picker = new Button
        {
            Style = Ui.Style("GhostButtonStyle"), Height = 36,
            Padding = new Thickness(8, 0, 8, 0), CornerRadius = new CornerRadius(8),
            HorizontalAlignment = HorizontalAlignment.Stretch,
            HorizontalContentAlignment = HorizontalAlignment.Stretch,
        };
        var pickGrid = Cols(Auto, Star, Auto);
        pickGrid.ColumnSpacing = 8;
        pickGrid.Children.Add(new Border
        {
            Width = 22, Height = 22, CornerRadius = new CornerRadius(6),
            Background = Ui.Hex(nb.ColorHex), VerticalAlignment = VerticalAlignment.Center,
            Child = Ui.Text(nb.Initial, 12, new SolidColorBrush(Colors.White), 700)
                .With(t => t.HorizontalAlignment = HorizontalAlignment.Center),
        });
        var pickName = Ui.Text(nb.Name, 14, B("Text"), 650, tracking: -0.005);
        pickName.HorizontalAlignment = HorizontalAlignment.Left;
        pickName.ClearValue(TextBlock.ForegroundProperty);
        pickName.Foreground = B("Text");
        Grid.SetColumn(pickName, 1);
        pickGrid.Children.Add(pickName);
        var pickChev = new Icon("chevron-down", 14, B("TextMuted"));
        Grid.SetColumn(pickChev, 2);
        pickGrid.Children.Add(pickChev);
        picker.Content = pickGrid;
        // The menu entries are built when the button is clicked, so fold state and notebook lists
        // are read fresh each time the popover opens.
        picker.Click += (_, _) =>
        {
            if (Host is null) return;
            var entries = new List<MenuEntry>();
            // One heading per workspace; clicking it folds or unfolds the
            // group and reopens the picker.
            foreach (var group in _source.NotebookGroups)
            {
                // The workspace heading is always added, so every group after the first is
                // preceded by a separator.
                if (entries.Count > 0) entries.Add(MenuEntry.Sep());
                var wsId = group.Id;
                var folded = _folded.Contains(wsId);
                entries.Add(MenuEntry.Block((sw, close) => SidebarView.WorkspaceHeader(
                    sw, group.Name, folded, () =>
                    {
                        // Toggles membership: Remove returns false when the id was absent, and
                        // then it is added.
                        if (!_folded.Remove(wsId)) _folded.Add(wsId);
                        close();
                        // The popover closes first; the reopen is queued on the dispatcher so it
                        // runs after the close, and it rebuilds the entries with the new fold
                        // state.
                        picker.DispatcherQueue.TryEnqueue(() => OpenPicker(picker));
                    }), height: 30));
                if (folded) continue;
                foreach (var g in group.Notebooks)
                {
                    // The id is copied into a local so each entry's click and drop handlers use
                    // their own notebook id.
                    var id = g.Id;
                    var current = wsId == _source.CurrentWorkspaceId;
                    // Only rows of the current workspace can be dragged to reorder.
                    entries.Add(new MenuEntry(g.Name, Click: () =>
                    {
                        _source.OpenNotebook(wsId, id);
                        Rebuild();
                    }, Check: id == nb.Id, TileColor: g.ColorHex,
                        Id: "notebook-" + PopupMenu.Slug(g.Name),
                        DragId: _source.CanEditTree & current ? id : null,
                        DropOn: current ? (from, after) =>
                        {
                            // The dragged notebook id, this notebook's id and the before-or-after
                            // flag go to the tree, which reorders.
                            Host?.Tree.DropNotebook(from, id, after);
                        } : null));
                }
                // Notebooks in the workspace that this user cannot open are listed with a hint;
                // clicking shows info rather than opening them.
                foreach (var o in group.Others)
                    entries.Add(new MenuEntry(o.Name,
                        Click: () => Host?.Tree.OtherNotebookInfo(o),
                        Hint: "not shared", TileColor: o.ColorHex,
                        Id: "other-notebook-" + PopupMenu.Slug(o.Name)));
                // The New notebook entry appears only for editable trees and for any group role
                // other than viewer. Its automation id gets the workspace slug only when there is
                // more than one group.
                if (_source.CanEditTree && group.Role != "viewer")
                    entries.Add(new MenuEntry("New notebook", "book-plus",
                        () => Host?.Tree.NewNotebook(wsId),
                        Id: _source.NotebookGroups.Count > 1
                            ? "new-notebook-" + PopupMenu.Slug(group.Name)
                            : "new-notebook"));
            }
            // Host was checked at the start of the handler, so the Overlay access cannot hit a
            // null Host here.
            PopupMenu.Show(Host.Overlay, entries, picker, false, null, "menu-notebook-picker", 272);
        };
        AutomationProperties.SetAutomationId(picker, "notebook-picker");
        head.Children.Add(picker);

        var more = Ui.IconButton("ellipsis", 15, 24, 24, "Notebook options", 6);
        more.Margin = new Thickness(4, 0, 0, 0);
        AutomationProperties.SetAutomationId(more, "notebook-more");
        more.Click += (_, _) => Host?.Tree.NotebookMenu(more, nb);
        Grid.SetColumn(more, 1);
        head.Children.Add(more);

        root.Children.Add(head);

        var stack = new StackPanel { Padding = new Thickness(8, 3, 8, 16) };
        // Order in the scroll area: Favourites (only if any exist), Recent, the Sections heading
        // and tree, then Shared with me only if there are shares.
        if (FavouritesGroup() is { } fav) stack.Children.Add(fav);
        stack.Children.Add(RecentGroup());
        stack.Children.Add(GroupHeading("Sections", plus: true, onPlus: () => Host?.Tree.NewSection(nb.Id, null)));
        // Sections are added from depth 0; AddSection recurses into child sections itself.
        foreach (var s in nb.Sections) AddSection(stack, s, 0);
        if (nb.Sections.Count == 0)
        {
            stack.Children.Add(Ui.Text("No sections yet.", 12.5, B("TextMuted")).With(t => t.Margin = new Thickness(10, 6, 0, 0)));
        }
        if (_source.SharedWithMe.Count > 0) stack.Children.Add(SharedGroup());

        var scroll = new ScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto, HorizontalScrollMode = ScrollMode.Disabled, Content = stack };
        Grid.SetRow(scroll, 1);
        root.Children.Add(scroll);
        return root;
    }

    /// Presses the picker button through its Invoke pattern so the popover
    /// reopens after a workspace heading was folded or unfolded.
    private static void OpenPicker(Button picker)
    {
        // The peer is made when none exists yet; without an Invoke pattern the picker stays closed.
        if (FrameworkElementAutomationPeer.CreatePeerForElement(picker)?.GetPattern(PatternInterface.Invoke) is not IInvokeProvider invoke) return;
        // Runs the button's invoke action, which raises Click and therefore runs the picker
        // handler again with fresh entries.
        invoke.Invoke();
    }

    /// The in-popover workspace heading: a violet badge and name that
    /// click-toggles the workspace's folded state.
    private static UIElement WorkspaceHeader(Func<string, Brush> b, string name, bool folded,
        Action toggle)
    {
        // Three columns: badge, upper-cased name, then a chevron that points right when folded and
        // down when open.
        var grid = new Grid { ColumnSpacing = 8, Padding = new Thickness(10, 0, 10, 0) };
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        // The badge shows the first letter of the name upper-cased, or W when the name is empty.
        grid.Children.Add(new Border
        {
            Width = 18, Height = 18, CornerRadius = new CornerRadius(5),
            Background = Ui.Hex("#6366f1"), VerticalAlignment = VerticalAlignment.Center,
            Child = Ui.Text(name.Length > 0 ? name.Substring(0, 1).ToUpperInvariant() : "W",
                10.5, new SolidColorBrush(Colors.White), 700)
                .With(t => t.HorizontalAlignment = HorizontalAlignment.Center),
        });
        var label = Ui.Text(name.ToUpperInvariant(), 11.5, b("TextMuted"), 600, tracking: 0.04);
        label.VerticalAlignment = VerticalAlignment.Center;
        Grid.SetColumn(label, 1);
        grid.Children.Add(label);
        var chev = new Icon(folded ? "chevron-right" : "chevron-down", 12, b("TextMuted"))
        {
            VerticalAlignment = VerticalAlignment.Center,
        };
        Grid.SetColumn(chev, 2);
        grid.Children.Add(chev);
        var btn = new Button
        {
            Style = Ui.Style("GhostButtonStyle"), Height = 28,
            Padding = new Thickness(0), HorizontalAlignment = HorizontalAlignment.Stretch,
            HorizontalContentAlignment = HorizontalAlignment.Stretch,
            Content = grid, Margin = new Thickness(4, 1, 4, 1),
            CornerRadius = new CornerRadius(6),
        };
        AutomationProperties.SetAutomationId(btn, "ws-header-" + PopupMenu.Slug(name));
        // The accessible name ends in (folded) when the group is folded, so the fold state can be
        // read without the icon.
        AutomationProperties.SetName(btn, name + (folded ? " (folded)" : ""));
        btn.Click += (_, _) => toggle();
        return btn;
    }

    /// Favourites above Recent.
    private UIElement? FavouritesGroup()
    {
        // Returns null with no Host or no surviving favourites, and the caller then adds nothing.
        if (Host is null) return null;
        var all = new Dictionary<string, PageSummary>();
        // Collects every page of every notebook, walking child sections recursively, into an
        // id-to-page map; a duplicate id keeps the last page seen.
        void walk(Section s)
        {
            foreach (var p in s.Pages) all[p.Id] = p;
            foreach (var c in s.Children) walk(c);
        }
        foreach (var nb in _source.Notebooks)
            foreach (var s in nb.Sections) walk(s);

        // Host's favourites are checked against the ids of pages that exist now. Each id returned
        // is looked up in the map below, so it has to be one of its keys.
        var live = ShellChromeRules.LiveFavourites(Host.Favourites(), new HashSet<string>(all.Keys));
        if (live.Count == 0) return null;

        var stack = new StackPanel { Margin = new Thickness(0, 0, 0, 12) };
        var heading = GroupHeading("Favourites", plus: false);
        AutomationProperties.SetAutomationId(heading, "sidebar-favourites");
        AutomationProperties.SetName(heading, "Favourites");
        stack.Children.Add(heading);
        // Depth -1 gives a left padding of 6 + 14 * 0 + 20 = 26, the shallowest page indent, and
        // the fav-row- prefix keeps automation ids apart from the same page's tree row.
        foreach (var id in live) stack.Children.Add(PageRow(all[id], -1, "fav-row-"));
        return stack;
    }

    /// <summary>
    /// Collapsible Recent list: the header toggles _recentOpen and rebuilds, and when open it lists
    /// up to five recent pages as normal page rows.
    /// </summary>
    private UIElement RecentGroup()
    {
        var stack = new StackPanel { Margin = new Thickness(0, 0, 0, 12) };
        var cols = Cols(Px(12), Star, Px(12));
        cols.ColumnSpacing = 6;
        cols.Children.Add(new Icon("clock", 12, B("TextMuted")) { VerticalAlignment = VerticalAlignment.Center });
        var label = Ui.Text("RECENT", 11.5, B("TextMuted"), 600, tracking: 0.04);
        Grid.SetColumn(label, 1);
        cols.Children.Add(label);
        var chev = new Icon(_recentOpen ? "chevron-down" : "chevron-right", 12, B("TextMuted"))
        {
            VerticalAlignment = VerticalAlignment.Center,
        };
        Grid.SetColumn(chev, 2);
        cols.Children.Add(chev);
        var btn = new Button
        {
            Style = Ui.Style("GhostButtonStyle"), Height = 22, Padding = new Thickness(6, 0, 6, 0),
            CornerRadius = new CornerRadius(4), HorizontalAlignment = HorizontalAlignment.Left,
            Content = cols,
        };
        AutomationProperties.SetAutomationId(btn, "sidebar-recent");
        AutomationProperties.SetName(btn, "Recent");
        btn.Click += (_, _) => { _recentOpen = !_recentOpen; Rebuild(); };
        stack.Children.Add(new Grid { MinHeight = 26, Children = { btn } });
        // Only the page part of each tuple returned by RecentPages is used.
        if (_recentOpen)
            foreach (var (p, _, _) in _source.RecentPages(count: 5)) stack.Children.Add(PageRow(p));
        return stack;
    }

    /// <summary>
    /// Placeholder when there is no notebook to show. A load error wins over the loading state, and
    /// the empty message appears only when neither applies.
    /// </summary>
    private UIElement NoNotebooks()
    {
        var stack = new StackPanel { Padding = new Thickness(18, 20, 18, 16), Spacing = 6 };
        if (_source.LoadError is { } error)
        {
            stack.Children.Add(Ui.Text("Couldn't load", 14, B("Text"), 650));
            stack.Children.Add(Ui.Text(error, 12.5, B("Danger")).With(t =>
            {
                t.TextWrapping = TextWrapping.Wrap;
                t.TextTrimming = TextTrimming.None;
            }));
        }
        else if (_source.Loading)
        {
            stack.Children.Add(Ui.Text("Loading…", 12.5, B("TextMuted")));
        }
        else
        {
            stack.Children.Add(Ui.Text("Notebooks", 14, B("Text"), 650));
            stack.Children.Add(Ui.Text("No notebooks yet. Create one in the web app.", 12.5, B("TextMuted")).With(t =>
            {
                t.TextWrapping = TextWrapping.Wrap;
                t.TextTrimming = TextTrimming.None;
            }));
        }
        return stack;
    }

    /// <summary>
    /// Upper-cased group label with an optional plus button. That button is always labelled and
    /// identified as New section, so only the Sections heading passes plus: true.
    /// </summary>
    private UIElement GroupHeading(string text, bool plus, Action? onPlus = null)
    {
        var grid = Cols(Star, Auto);
        grid.MinHeight = 26;
        grid.Margin = new Thickness(0, 0, 0, 2);
        var label = Ui.Text(text.ToUpperInvariant(), 11.5, B("TextMuted"), 600, tracking: 0.04);
        label.Margin = new Thickness(10, 0, 0, 0);
        grid.Children.Add(label);
        if (plus)
        {
            var plusBtn = Ui.IconButton("plus", 15, 24, 24, "New section", 6);
            AutomationProperties.SetAutomationId(plusBtn, "new-section");
            plusBtn.Click += (_, _) => onPlus?.Invoke();
            Grid.SetColumn(plusBtn, 1);
            plusBtn.Margin = new Thickness(0, 0, 0, 0);
            grid.Children.Add(plusBtn);
        }
        return grid;
    }

    /// <summary>
    /// Adds one section row and, when open, an indented panel of its child sections followed by its
    /// pages, recursing so depth grows by one per level.
    /// </summary>
    private void AddSection(Panel parent, Section s, int depth)
    {
        var selected = s.Pages.Any(p => p.Id == SelectedPageId); // holds the current page
        // Open is read once here; the click lambda below flips from this captured value and then
        // rebuilds.
        var open = !_collapsed.Contains(s.Id);
        var cols = Cols(Px(14), Px(4), Star, Auto);
        cols.ColumnSpacing = 6;
        var chev = new Icon(open ? "chevron-down" : "chevron-right", 13, B("TextMuted"))
        {
            HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center,
        };
        cols.Children.Add(chev);
        var bar = new Border
        {
            Width = 4, Height = 14, CornerRadius = new CornerRadius(2),
            Background = Ui.Hex(s.ColorHex), VerticalAlignment = VerticalAlignment.Center,
        };
        Grid.SetColumn(bar, 1);
        cols.Children.Add(bar);
        var label = Ui.Text(s.Name, 14, selected ? B("Accent") : B("Text2"),
            weight: selected ? 600 : 400);
        Grid.SetColumn(label, 2);
        cols.Children.Add(label);

        // Left padding grows 14px per level: 6 at depth 0, 20 at depth 1. Clicking anywhere on the
        // row that is not a child button toggles collapse.
        var row = Row(30, 6, selected, () =>
            {
                if (open) _collapsed.Add(s.Id); else _collapsed.Remove(s.Id);
                Rebuild();
            }, cols, new Thickness(6 + 14 * depth, 0, 4, 0));
        AutomationProperties.SetAutomationId(row, "section-row-" + s.Id);
        AutomationProperties.SetName(row, s.Name);
        // Drag, drop, hover actions and the right-click menu exist only for editable trees with a
        // Host, so read-only rows just expand and collapse.
        if (_source.CanEditTree && Host is not null)
        {
            Draggable(row, ContentsKind.Section, s.Id);
            DropTarget(row, ContentsKind.Section, s.Id);

            // Hover actions: "+" adds a page, "..." opens the section
            // flyout. The slot fades by opacity so it stays arranged —
            // Visibility cuts would move the label.
            var actions = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 0, Opacity = 0 };
            var add = Ui.IconButton("plus", 15, 24, 24, "New page", 6);
            var more = Ui.IconButton("ellipsis", 15, 24, 24, "Section options", 6);
            AutomationProperties.SetAutomationId(add, "section-add-" + s.Id);
            AutomationProperties.SetAutomationId(more, "section-more-" + s.Id);
            AutomationProperties.SetName(more, "Section options: " + s.Name);
            add.Tapped += (_, e) => e.Handled = true; // row's expand click must not fire
            more.Tapped += (_, e) => e.Handled = true;
            add.Click += (_, _) => Host.Tree.NewPage(s.Id);
            // With the button as anchor the flyout opens beside it; the right-click path below
            // passes a null anchor and a point instead.
            more.Click += (_, _) => Host.Tree.SectionMenu(more, _nb!, s);
            actions.Children.Add(add);
            actions.Children.Add(more);
            Grid.SetColumn(actions, 3);
            cols.Children.Add(actions);
            row.PointerEntered += (_, _) => actions.Opacity = 1;
            row.PointerExited += (_, _) => actions.Opacity = 0;

            // Right-click opens the same flyout at the pointer.
            row.RightTapped += (_, e) =>
            {
                e.Handled = true;
                // GetPosition(null) is the pointer position relative to the window content, used
                // to place the flyout.
                Host.Tree.SectionMenu(null, _nb!, s, e.GetPosition(null));
            };
        }
        parent.Children.Add(row);

        // A collapsed section adds only its row; its children and pages are not built at all.
        if (!open) return;
        var children = new StackPanel
        {
            Margin = new Thickness(18, 0, 0, 0), Padding = new Thickness(4, 0, 0, 0),
            BorderBrush = B("Border"), BorderThickness = new Thickness(1, 0, 0, 0),
        };
        // Child sections are listed before pages, and the panel's left border draws the tree guide
        // line.
        foreach (var child in s.Children) AddSection(children, child, depth + 1);
        foreach (var p in s.Pages) children.Children.Add(PageRow(p, depth));
        // An empty section shows a New page row; it only has a click action when the tree is
        // editable and a Host exists.
        if (s.Pages.Count == 0 && s.Children.Count == 0)
        {
            var newPage = Cols(Px(14), Star);
            newPage.ColumnSpacing = 6;
            newPage.Children.Add(new Icon("plus", 14, B("TextMuted")));
            var nl = Ui.Text("New page", 14, B("Text2"));
            Grid.SetColumn(nl, 1);
            newPage.Children.Add(nl);
            // Indent matches a page row at the same depth, 6 + 14 * (depth + 1) + 20, e.g. 40 at
            // depth 0.
            var np = Row(28, 6, false, _source.CanEditTree && Host is not null
                ? () => Host.Tree.NewPage(s.Id) : null, newPage,
                new Thickness(6 + 14 * (depth + 1) + 20, 0, 6, 0));
            AutomationProperties.SetAutomationId(np, "new-page-" + s.Id);
            children.Children.Add(np);
        }
        parent.Children.Add(children);
    }

    /// Page glyph at row scale: the emoji, else file-text tinted by
    /// selection.
    private UIElement PageGlyph(string? emoji, bool selected)
    {
        // Emoji are drawn with the Segoe UI Emoji font so they render in colour; a null or empty
        // emoji falls back to the icon.
        if (!string.IsNullOrEmpty(emoji))
            return new TextBlock
            {
                Text = emoji, FontSize = 13, FontFamily = new FontFamily("Segoe UI Emoji"),
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Center,
            };
        return new Icon("file-text", 14, selected ? B("Text2") : B("TextMuted"))
        {
            VerticalAlignment = VerticalAlignment.Center,
        };
    }

    /// "Shared with me": foreign pages another user shared with this user,
    /// open until the heading toggles it closed (`_sharedClosed`).
    private UIElement SharedGroup()
    {
        // Same toggle pattern as Recent, but open by default; when closed, only the header is
        // returned.
        var stack = new StackPanel { Margin = new Thickness(0, 10, 0, 0) };
        var cols = Cols(Px(12), Star, Px(12));
        cols.ColumnSpacing = 6;
        cols.Children.Add(new Icon("users", 12, B("TextMuted")) { VerticalAlignment = VerticalAlignment.Center });
        var label = Ui.Text("SHARED WITH ME", 11.5, B("TextMuted"), 600, tracking: 0.04);
        Grid.SetColumn(label, 1);
        cols.Children.Add(label);
        var chev = new Icon(_sharedClosed ? "chevron-right" : "chevron-down", 12, B("TextMuted"))
        {
            VerticalAlignment = VerticalAlignment.Center,
        };
        Grid.SetColumn(chev, 2);
        cols.Children.Add(chev);
        var btn = new Button
        {
            Style = Ui.Style("GhostButtonStyle"), Height = 22, Padding = new Thickness(6, 0, 6, 0),
            CornerRadius = new CornerRadius(4), HorizontalAlignment = HorizontalAlignment.Left,
            Content = cols,
        };
        AutomationProperties.SetAutomationId(btn, "sidebar-shared");
        AutomationProperties.SetName(btn, "Shared with me");
        btn.Click += (_, _) => { _sharedClosed = !_sharedClosed; Rebuild(); };
        stack.Children.Add(new Grid { MinHeight = 26, Children = { btn } });
        if (_sharedClosed) return stack;
        // Each row: page glyph + title + workspace caption; the close button
        // leaves the share without deleting the page.
        foreach (var entry in _source.SharedWithMe)
        {
            // Shared pages are highlighted when they are the selected page, like tree pages.
            var current = entry.Id == SelectedPageId;
            var rowCols = Cols(Px(14), Star, Auto, Auto);
            rowCols.ColumnSpacing = 6;
            rowCols.Children.Add(PageGlyph(entry.Icon, current));
            // Empty titles show as Untitled; the automation name further down uses the raw title.
            var title = Ui.Text(entry.Title.Length == 0 ? "Untitled" : entry.Title, 14,
                current ? B("Accent") : B("Text2"), current ? 500 : 400);
            Grid.SetColumn(title, 1);
            rowCols.Children.Add(title);
            var ws = Ui.Text(entry.WorkspaceName, 11.5, B("TextMuted"));
            Grid.SetColumn(ws, 2);
            rowCols.Children.Add(ws);
            var leave = Ui.IconButton("x", 13, 22, 22, "Remove from Shared with me", 6);
            AutomationProperties.SetAutomationId(leave, "shared-remove-" + entry.Id);
            AutomationProperties.SetName(leave, "Remove from Shared with me: " + entry.Title);
            // The tap is marked handled so the row does not open the page;
            // the leave itself runs on Click.
            leave.Tapped += (_, e) => e.Handled = true;
            // The row is not removed here; only a returned error is reported, as an error toast
            // when a Host exists.
            leave.Click += async (_, _) =>
            {
                var error = await _source.LeaveShare(entry.Id);
                if (error is not null) Host?.Toast(error, error: true);
            };
            Grid.SetColumn(leave, 3);
            rowCols.Children.Add(leave);
            // The fixed 40px indent equals a depth-0 page row (6 + 14 + 20), so shared rows line
            // up with top-level pages.
            var row = Row(28, 6, current, () => PageSelected?.Invoke(entry.Id), rowCols,
                new Thickness(40, 0, 4, 0));
            AutomationProperties.SetAutomationId(row, "shared-row-" + entry.Id);
            AutomationProperties.SetName(row, entry.Title);
            stack.Children.Add(row);
        }
        return stack;
    }

    /// <summary>
    /// Page row with glyph, title and one status slot, showing a lock for locked pages or, failing
    /// that, the open task count when above zero. Indent is 6 + 14 * (depth + 1) + 20.
    /// </summary>
    private UIElement PageRow(PageSummary p, int depth = -1, string idPrefix = "page-row-")
    {
        var selected = p.Id == SelectedPageId;
        var cols = Cols(Px(14), Star, Auto, Auto);
        cols.ColumnSpacing = 6;
        cols.Children.Add(PageGlyph(p.Emoji, selected));
        var label = Ui.Text(p.Title, 14, selected ? B("Accent") : B("Text2"),
            weight: selected ? 500 : 400);
        Grid.SetColumn(label, 1);
        cols.Children.Add(label);
        // Locked takes precedence: a locked page with open tasks shows only the lock.
        if (p.Locked)
        {
            var l = new Icon("lock", 12, B("TextMuted")) { VerticalAlignment = VerticalAlignment.Center };
            Grid.SetColumn(l, 2);
            cols.Children.Add(l);
        }
        else if (p.OpenTasks > 0)
        {
            var c = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 3, Opacity = 0.8, VerticalAlignment = VerticalAlignment.Center };
            c.Children.Add(new Icon("circle-check", 11, B("TextMuted")));
            c.Children.Add(Ui.Text(p.OpenTasks.ToString(), 11, B("TextMuted")));
            Grid.SetColumn(c, 2);
            cols.Children.Add(c);
        }
        // Clicking only raises PageSelected; the highlight moves once Update is called with the
        // new page.
        var row = Row(28, 6, selected, () => PageSelected?.Invoke(p.Id), cols,
            new Thickness(6 + 14 * (depth + 1) + 20, 0, 4, 0));
        AutomationProperties.SetAutomationId(row, idPrefix + p.Id);
        // The row's Name is the page title so it can be found by its text.
        AutomationProperties.SetName(row, p.Title);
        if (_source.CanEditTree && Host is not null)
        {
            Draggable(row, ContentsKind.Page, p.Id);
            DropTarget(row, ContentsKind.Page, p.Id);

            var more = Ui.IconButton("ellipsis", 15, 24, 24, "Page options", 6);
            // Tree rows get page-more- ids and every other prefix gets fav-more-, so the same page
            // can appear in Favourites and the tree with distinct ids.
            AutomationProperties.SetAutomationId(more, (idPrefix == "page-row-" ? "page-more-" : "fav-more-") + p.Id);
            AutomationProperties.SetName(more, "Page options: " + p.Title);
            more.Opacity = selected ? 1 : 0; // always shown on the current page
            more.Tapped += (_, e) => e.Handled = true; // row open would steal the tap
            more.Click += (_, _) => Host.Tree.PageMenu(more, p);
            Grid.SetColumn(more, 3);
            cols.Children.Add(more);
            row.PointerEntered += (_, _) => more.Opacity = 1;
            // On exit the button goes back to its resting opacity, which stays visible for the
            // selected page.
            row.PointerExited += (_, _) => more.Opacity = selected ? 1 : 0;
            row.RightTapped += (_, e) =>
            {
                e.Handled = true;
                Host.Tree.PageMenu(null, p, e.GetPosition(null));
            };
        }
        return row;
    }

    // ---- tasks -------------------------------------------------------------

    private UIElement BuildTasks()
    {
        // Counts are read once per build, so the badges refresh only when the sidebar is rebuilt.
        var counts = _source.GetTaskCounts();
        var stack = new StackPanel { Padding = new Thickness(8, 0, 8, 16) };
        var heading = Ui.Text("Tasks", 15, B("Text"), 650);
        heading.Margin = new Thickness(8, 18, 0, 12);
        heading.Height = 24;
        stack.Children.Add(heading);

        var addCols = Cols(Px(16), Star, Auto);
        addCols.ColumnSpacing = 10;
        addCols.Children.Add(new Icon("plus", 16, B("Accent")));
        var addLabel = Ui.Text("Add task", 14, B("Accent"), 500);
        Grid.SetColumn(addLabel, 1);
        addCols.Children.Add(addLabel);
        var badge = new Border
        {
            MinWidth = 18, Height = 18, Padding = new Thickness(4, 0, 4, 0),
            CornerRadius = new CornerRadius(4), Background = B("Bg"),
            BorderBrush = B("Border"), BorderThickness = new Thickness(1, 1, 1, 2),
            VerticalAlignment = VerticalAlignment.Center,
            Child = Ui.Text("Q", 11, B("TextMuted"), 500).With(t => { t.HorizontalAlignment = HorizontalAlignment.Center; t.FontFamily = Ui.Font; }),
        };
        Grid.SetColumn(badge, 2);
        addCols.Children.Add(badge);
        // The Q badge is only drawn in the row; clicking the row opens quick add with a null
        // argument.
        var addRow = Row(32, 7, false, () => Host?.OpenQuickAdd(null), addCols, new Thickness(10, 0, 10, 0));
        AutomationProperties.SetAutomationId(addRow, "sidebar-add-task");
        AutomationProperties.SetName(addRow, "Add task");
        stack.Children.Add(addRow);
        stack.Children.Add(new Border { Height = 14 });

        // Only Today can be shown as danger, when the counts report overdue tasks; All tasks and
        // Team pass 0 and never show a badge.
        stack.Children.Add(TaskItemRow("sun", "Today", TaskViewKind.Today, counts.Today, counts.TodayOverdue));
        stack.Children.Add(TaskItemRow("inbox", "My Tasks", TaskViewKind.MyTasks, counts.MyTasks, false));
        stack.Children.Add(TaskItemRow("calendar-range", "Upcoming", TaskViewKind.Upcoming, counts.Upcoming, false));
        stack.Children.Add(TaskItemRow("list-checks", "All tasks", TaskViewKind.All, 0, false));
        stack.Children.Add(TaskItemRow("users", "Team", TaskViewKind.Team, 0, false));

        var viewsLabel = Ui.Text("VIEWS", 11.5, B("TextMuted"), 600, tracking: 0.04);
        viewsLabel.Margin = new Thickness(10, 22, 0, 6);
        stack.Children.Add(viewsLabel);
        // Asked on every build with force false, and the saved views list is read right after the
        // call.
        _source.LoadSavedViews(force: false);
        var sidebarViews = SavedViewRules.Ordered(_source.SavedViews, _source.UserId);
        // A saved view can be highlighted only on the All view with a Host; Matching then picks
        // the view whose settings match the current tasks state, if any.
        var current = TaskView == TaskViewKind.All ? Host?.TasksState() : null;
        var sidebarSelected = current is null ? null : SavedViewRules.Matching(sidebarViews, current);
        foreach (var v in sidebarViews) stack.Children.Add(SavedViewRow(v, sidebarSelected?.Id == v.Id));
        var newViewCols = Cols(Px(16), Star);
        newViewCols.ColumnSpacing = 10;
        newViewCols.Children.Add(new Icon("plus", 15, B("TextMuted")));
        var nvLabel = Ui.Text("New view", 14, B("Text2"), 500);
        Grid.SetColumn(nvLabel, 1);
        newViewCols.Children.Add(nvLabel);
        // Invisible button stretched over both columns, so the whole row clicks through it while
        // the row itself has no click action.
        var newViewBtn = new Button
        {
            Style = Ui.Style("GhostButtonStyle"), HorizontalAlignment = HorizontalAlignment.Stretch,
            VerticalAlignment = VerticalAlignment.Stretch, Opacity = 0,
            Content = new Border(),
        };
        AutomationProperties.SetAutomationId(newViewBtn, "sidebar-new-view");
        AutomationProperties.SetName(newViewBtn, "New view");
        newViewBtn.Click += (_, _) => Host?.NewTasksView();
        Grid.SetColumnSpan(newViewBtn, 2);
        newViewCols.Children.Add(newViewBtn);
        // A null click means the Row adds no Tapped handler, leaving clicks to the overlay button.
        stack.Children.Add(Row(32, 7, false, null, newViewCols, new Thickness(10, 0, 10, 0)));

        return new ScrollViewer { Content = stack, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
    }

    /// <summary>
    /// Saved view row: an icon that differs for shared views, the name, an invisible full-width
    /// open button and an options button.
    /// </summary>
    private UIElement SavedViewRow(SavedView v, bool selected)
    {
        var cols = Cols(Px(16), Star, Auto);
        cols.ColumnSpacing = 10;
        cols.Children.Add(new Icon(v.Shared ? "users-round" : "bookmark", 15,
            selected ? B("Accent") : B("Text2")) { VerticalAlignment = VerticalAlignment.Center });
        var label = Ui.Text(v.Name, 14, selected ? B("Accent") : B("Text2"), 500);
        Grid.SetColumn(label, 1);
        cols.Children.Add(label);
        // Full-span transparent open button; the ellipsis gets hit-testing first.
        var overlay = new Button
        {
            Style = Ui.Style("GhostButtonStyle"), HorizontalAlignment = HorizontalAlignment.Stretch,
            VerticalAlignment = VerticalAlignment.Stretch, Opacity = 0,
            Content = new Border(),
        };
        AutomationProperties.SetAutomationId(overlay, "sidebar-view-" + v.Id);
        AutomationProperties.SetName(overlay, v.Name);
        // Selection is also exposed as item status, selected=1 or selected=0, for automation to
        // read.
        AutomationProperties.SetItemStatus(overlay, selected ? "selected=1" : "selected=0");
        overlay.Click += (_, _) => Host?.OpenSavedView(v);
        Grid.SetColumnSpan(overlay, 3);
        cols.Children.Add(overlay);
        var more = Ui.IconButton("ellipsis", 15, 24, 24, "View options", 6);
        AutomationProperties.SetAutomationId(more, "sidebar-view-more-" + v.Id);
        AutomationProperties.SetName(more, "View options: " + v.Name);
        // The menu gets the current tasks state only on the All view, otherwise null.
        more.Click += (_, _) =>
        {
            if (Host is not null)
                SavedViewsUi.RowMenu(Host, more, v,
                    TaskView == TaskViewKind.All ? Host.TasksState() : null);
        };
        Grid.SetColumn(more, 2);
        cols.Children.Add(more);
        var row = Row(32, 7, selected, null, cols, new Thickness(10, 0, 4, 0));
        row.Margin = new Thickness(0, 0, 0, 1);
        return row;
    }

    /// <summary>
    /// One built-in task view row; it is highlighted when it is the current TaskView, and the count
    /// badge appears only above zero.
    /// </summary>
    private UIElement TaskItemRow(string icon, string label, TaskViewKind kind, int count, bool danger)
    {
        var current = TaskView == kind;
        var cols = Cols(Px(16), Star, Auto);
        cols.ColumnSpacing = 10;
        cols.Children.Add(new Icon(icon, 16, current ? B("Accent") : B("Text2")));
        var text = Ui.Text(label, 14, current ? B("Accent") : B("Text2"), 500);
        Grid.SetColumn(text, 1);
        cols.Children.Add(text);
        // The danger flag switches the badge to the DangerSoft background and Danger text.
        if (count > 0)
        {
            var b = new Border
            {
                Height = 18, MinWidth = 18, Padding = new Thickness(6, 0, 6, 0),
                CornerRadius = new CornerRadius(9), Background = danger ? B("DangerSoft") : B("BgHover"),
                VerticalAlignment = VerticalAlignment.Center,
                Child = Ui.Text(count.ToString(), 10.5, danger ? B("Danger") : B("Text2"), 600).With(t => t.HorizontalAlignment = HorizontalAlignment.Center),
            };
            Grid.SetColumn(b, 2);
            cols.Children.Add(b);
        }
        // Clicking raises TaskViewSelected; the highlight follows only after Update.
        var row = Row(32, 7, current, () => TaskViewSelected?.Invoke(kind), cols, new Thickness(10, 0, 10, 0));
        row.Margin = new Thickness(0, 0, 0, 1);
        return row;
    }

    // ---- calendar ----------------------------------------------------------

    private UIElement BuildCalendar()
    {
        var stack = new StackPanel { Padding = new Thickness(8, 0, 8, 16) };
        var heading = Ui.Text("Calendar", 15, B("Text"), 650);
        heading.Margin = new Thickness(8, 18, 0, 12);
        heading.Height = 24;
        stack.Children.Add(heading);

        // Today is taken from the local clock at build time, so the today marker changes only on a
        // rebuild.
        var today = DateOnly.FromDateTime(DateTime.Now);
        // Only tasks with a due value count, and those strings are compared with dates written as
        // yyyy-MM-dd in invariant culture below, so differently formatted values never match.
        var hasTasks = new HashSet<string>(_source.CalendarTasks()
            .Where(t => t.Due is not null).Select(t => t.Due!));

        var hdr = Cols(Star, Auto, Auto);
        hdr.Margin = new Thickness(10, 0, 6, 6);
        // The month title uses the current culture, while the weekday initials below are fixed.
        hdr.Children.Add(Ui.Text(_mini.ToString("MMMM yyyy", CultureInfo.CurrentCulture), 12.5, B("Text"), 600));
        var prev = Ui.IconButton("chevron-left", 14, 24, 24, "Previous month", 6);
        var next = Ui.IconButton("chevron-right", 14, 24, 24, "Next month", 6);
        prev.Click += (_, _) => { _mini = _mini.AddMonths(-1); Rebuild(); };
        next.Click += (_, _) => { _mini = _mini.AddMonths(1); Rebuild(); };
        Grid.SetColumn(prev, 1);
        Grid.SetColumn(next, 2);
        hdr.Children.Add(prev);
        hdr.Children.Add(next);
        stack.Children.Add(hdr);

        var grid = new Grid { Margin = new Thickness(5, 0, 4, 0) };
        for (int i = 0; i < 7; i++)
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

        // DayOfWeek counts Sunday as 0, so adding 6 modulo 7 gives Monday 0 through Sunday 6. A
        // month starting on Wednesday (3) gives (3 + 6) % 7 = 2 leading days from the previous
        // month.
        int lead = ((int)_mini.DayOfWeek + 6) % 7; // Monday-first week
        DateOnly gridStart = _mini.AddDays(-lead);
        // Day 1 plus one month minus one day is the month's last day, whatever its length.
        DateOnly lastOfMonth = _mini.AddMonths(1).AddDays(-1);
        // Whole weeks from the grid start to the last day, plus one. A 31-day month starting on
        // Wednesday: gridStart is 2 days before the 1st, the difference is 32 days, 32 / 7 = 4, so
        // 5 rows hold the 33 needed cells.
        int rowCount = (lastOfMonth.DayNumber - gridStart.DayNumber) / 7 + 1;
        // Row 0 is the 24px weekday header; each week row is 27px.
        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(24) });
        for (int r = 0; r < rowCount; r++)
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(27) });

        // fixed Monday-first initials, not locale abbreviations
        for (int i = 0; i < 7; i++)
            grid.Children.Add(Ui.Text("MTWTFSS"[i].ToString(), 11, B("TextMuted"), 600)
                .With(t => { t.HorizontalAlignment = HorizontalAlignment.Center; Grid.SetColumn(t, i); }));

        // Cells run from gridStart in order, so the leading days of the previous month fill the
        // first row and the last row may include days of the next month.
        for (int i = 0; i < rowCount * 7; i++)
        {
            var d = gridStart.AddDays(i);
            var isToday = d == today;
            var cell = new Grid { Width = 24, Height = 24, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            if (isToday) cell.Children.Add(new Border { CornerRadius = new CornerRadius(12), Background = B("AccentSolid") });
            // Today gets white text on the solid accent circle; other days use Text2 inside the
            // shown month and TextMuted outside it.
            Brush dayBrush = isToday ? new SolidColorBrush(Colors.White) : d.Month == _mini.Month ? B("Text2") : B("TextMuted");
            cell.Children.Add(Ui.Text(d.Day.ToString(), 11.5, dayBrush, isToday ? 700 : 400)
                .With(t => { t.HorizontalAlignment = HorizontalAlignment.Center; t.VerticalAlignment = VerticalAlignment.Center; }));
            // The task dot is not drawn on today's cell, where the filled circle already marks the
            // day.
            if (hasTasks.Contains(d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)) && !isToday)
                cell.Children.Add(new Border
                {
                    Width = 3, Height = 3, CornerRadius = new CornerRadius(1.5), Background = B("TextMuted"),
                    HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Bottom,
                    Margin = new Thickness(0, 0, 0, -1),
                });
            // The cell index maps to a week row after the header (1 + i / 7) and a weekday column
            // (i % 7); e.g. i = 9 lands in row 2, column 2.
            Grid.SetRow(cell, 1 + i / 7);
            Grid.SetColumn(cell, i % 7);
            grid.Children.Add(cell);
        }
        stack.Children.Add(grid);
        return stack;
    }
}
#pragma warning restore CS0419
