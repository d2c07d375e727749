using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using Jalrivio.Windows.Views;
using VirtualKey = Windows.System.VirtualKey;
using CoreVirtualKeyStates = Windows.UI.Core.CoreVirtualKeyStates;

namespace Jalrivio.Windows;

// The fixed window (RailView.xaml + ShellView.xaml): wires the rail to one screen at a time
// — the page editor (Notes), the task list, the calendar or the settings — keeps ONE secondary
// panel (search, new task, a page menu, ...) open overlaying the window, and drives the shortcuts.
public sealed partial class ShellView : UserControl
{
    private readonly Queue<SharedItem> _shares = new();
    private bool _shareOpen;
    private static bool _updateAsked;


    // A `jalrivio://` link someone followed. Until this window knows its server's
    // workspaces (the first load), the link waits here; the source calls back once
    // they are in.
    private DeepLink? _pendingLink;

    public void FollowLink(DeepLink link)
    {
        if (_source.Workspaces.Count == 0)
        {
            // Subscribes only for the first waiting link. A later link replaces the waiting one,
            // so only the last link followed before the load is acted on.
            if (_pendingLink == null) _source.Changed += RetryLink;
            _pendingLink = link;
            return;
        }
        // Cleared before following, so a RetryLink that runs later cannot follow the same link
        // twice.
        _pendingLink = null;
        _overlay.CloseAll();

        if (link.WorkspaceId is { } workspaceId && workspaceId != _source.CurrentWorkspaceId)
        {
            if (_source.Workspaces.All(w => w.Id != workspaceId))
            {
                _host.Toast("You don’t have access to that workspace.", true);
                return;
            }
            // Dropped before switching workspaces, so the page held from the old workspace is not
            // opened in the new one.
            _pageId = null;
            _source.SelectWorkspace(workspaceId);
        }

        switch (link.Kind)
        {
            case DeepLinkKind.Page when link.Id is { } page:
                _host.OpenPage(page);
                break;
            case DeepLinkKind.Notes:
                RunShellKey(ShellKey.Notes);
                break;
            case DeepLinkKind.Tasks:
                RunShellKey(TaskFilterAndLinkRules.TasksKey(link.Id));
                break;
            case DeepLinkKind.Task when link.Id is { } task:
                // The task sheet opens over Today's task list rather than over whatever screen was
                // showing.
                RunShellKey(ShellKey.Today);
                _host.OpenTask(task);
                break;
            case DeepLinkKind.Settings:
                _host.OpenSettings();
                break;
            case DeepLinkKind.Trash:
                _host.OpenTrash();
                break;
        }
    }

    private void RetryLink(object? sender, EventArgs e)
    {
        if (_source.Workspaces.Count == 0) return;
        // Stays subscribed through every Changed that still has no workspaces, and unsubscribes
        // once they are in.
        _source.Changed -= RetryLink;
        if (_pendingLink is { } link) FollowLink(link);
    }
    private void StartUpdateCheck()
    {
        if (_updateAsked || !UpdateService.Enabled) return;
        // Static, and set before the background check starts: one check per process, however many
        // windows open.
        _updateAsked = true;
        _ = Task.Run(async () =>
        {
            await Task.Delay(TimeSpan.FromSeconds(25));
            // The check runs on a thread-pool thread. The dialog is posted back to this window's
            // dispatcher.
            if (await UpdateService.CheckAsync() is { } offer)
                DispatcherQueue.TryEnqueue(() => AskToUpdate(offer));
        });
    }

    private void AskToUpdate(UpdateOffer offer)
    {
        // Only while this window is open; a background check on a window that
        // closed should be asked again next time, not swallowed.
        if (!IsLoaded) { _updateAsked = false; return; }
        Dialogs.Confirm(_overlay, $"Jalrivio {offer.Version} is available",
            $"You have {UpdateService.CurrentVersion}. Jalrivio will download the update, then close and restart to install it.",
            "Update and restart", false, async () =>
            {
                string? error = await UpdateService.InstallAsync(offer);
                // Quits only on success. A non-null error is handed back to the confirmation
                // instead.
                if (error is null) DispatcherQueue.TryEnqueue(() => MainWindow.Instance?.Quit());
                return error;
            });
    }
    private async void ImportMarkdownIntoNewPage()
    {
        try
        {
            if (!_source.CanEditTree) return;
            var files = await MediaPicker.PickMarkdownAsync();
            if (files.Count == 0) return;
            string? section = ShellKeys.SectionForNewPage(_source.Notebooks, _source.CurrentNotebookId, _pageId);
            if (section == null) { _host.Toast("Create a notebook first"); return; }
            var created = await _source.CreatePage(section, "");
            string? id = created.Id;
            if (id == null) { _host.Toast(created.Error ?? "Couldn’t make a page", true); return; }
            _host.OpenPage(id);
            // OpenPage navigates the window and the editor only starts loading on
            // Loaded; the importer then reads the stale dictionary. Importing onto
            // a page you don't hold the edit key for would seal it and drop every
            // block silently (the locked page reads as empty).
            for (int i = 0; i < 100 && (_page.PageId != id || !_source.CanEditBoxes(id)); i++)
                await Task.Delay(100);
            // The page must be on screen and editable after the wait; otherwise the import does
            // not go ahead.
            if (_page.PageId != id || !_source.CanEditBoxes(id))
            {
                // Say it; don't import into the page still on screen.
                _host.Toast("The new page didn’t open in time; its Markdown wasn’t imported", true);
                return;
            }
            await _page.ImportMarkdownFiles(files);
        }
        catch (Exception e) { _host.Toast("Couldn’t import: " + ErrorText.Message(e), true); }
    }

    // The ribbon's New page / New section act on the section the current
    // notebook offers while no page is open.
    private string? CurrentSectionId()
        => ShellKeys.SectionForNewPage(_source.Notebooks, _source.CurrentNotebookId, null);

    private void SectionRibbonNewPage(bool template)
    {
        if (!_source.CanEditTree) { _host.Toast("Viewers can’t add to this workspace"); return; }
        string? sec = CurrentSectionId();
        if (sec == null) { _host.Toast("Create a notebook first"); return; }
        if (!template) { _host.Tree.NewPage(sec); return; }
        // A lookup across nested sections, to find the section's display name for the template
        // sheet.
        string? nb = _source.Notebooks.SelectMany(n => Flatten(n.Sections))
            .FirstOrDefault(s => s.Id == sec)?.Name;
        // The template sheet is told the section's name.
        TemplatePicker.Show(_host, sec, nb ?? "");
    }

    /// <summary>
    /// Depth first, each section before its children, as deep as the nesting goes.
    /// </summary>
    private static IEnumerable<Section> Flatten(IReadOnlyList<Section> list)
        => list.SelectMany(s => new[] { s }.Concat(Flatten(s.Children)));

    // A new section in the current notebook (or the first one).
    private void SectionRibbonNewSection()
    {
        if (!_source.CanEditTree) { _host.Toast("Viewers can’t add to this workspace"); return; }
        // Falls back to the first notebook when none is current or the current one is gone.
        var notebook = _source.Notebooks.FirstOrDefault(n => n.Id == _source.CurrentNotebookId)
                       ?? _source.Notebooks.FirstOrDefault();
        if (notebook == null) { _host.Toast("Create a notebook first"); return; }
        _host.Tree.NewSection(notebook.Id, null);
    }

    // OneNote import runs in the browser: the workspace's import link opens there,
    // for the roles allowed to import.
    private async void ImportFromOneNote()
    {
        // The role is checked before the workspace, so viewers hear about their role even with no
        // workspace open.
        if (!OneNoteLinkRules.Offered(_source.WorkspaceRole))
        { _host.Toast("Only owners, admins and members can import from OneNote"); return; }
        string? workspaceId = _source.CurrentWorkspaceId;
        if (workspaceId == null) { _host.Toast("Open a workspace first"); return; }
        try
        { await global::Windows.System.Launcher.LaunchUriAsync(
                new Uri(OneNoteLinkRules.Url(_server, workspaceId))); }
        catch (Exception) { _host.Toast("Couldn’t open the browser"); }
    }

    // The desktop's share inbox (ShareInbox.cs): a shared link, picture, PDF, text
    // or a page. Shows its dialog now if this window can; otherwise until it has
    // loaded its workspaces.
    public void OfferShare(SharedItem item)
    {
        _shares.Enqueue(item);
        NextShare();
    }

    private void RetryShare(object? s, EventArgs e)
    {
        // Also waits out a load in progress, not only an empty workspace list.
        if (_source.Workspaces.Count == 0 || _source.Loading) return;
        _source.Changed -= RetryShare;
        NextShare();
    }

    private void NextShare()
    {
        if (_shareOpen || _shares.Count == 0) return;
        if (_source.Workspaces.Count == 0 || _source.Loading)
        {
            // Workspaces arrive on the first load; a window open to its FIRST
            // server has none yet, and the item waits instead of being shown empty.
            _source.Changed -= RetryShare;
            _source.Changed += RetryShare;
            return;
        }
        var item = _shares.Dequeue();
        // Set before the dialog shows, so a share that arrives while it is up only queues. The
        // callback clears it before moving on to the next item.
        _shareOpen = true;
        _overlay.CloseAll();
        ShareDialog.Show(_host, item, choice =>
        {
            _shareOpen = false;
            if (choice is { } c) AcceptShare(item, c);
            // The next queued item follows whatever was chosen, including a dismissal, where
            // choice is null and nothing is added.
            NextShare();
        });
    }

    private async void AcceptShare(SharedItem item, ShareChoice choice)
    {
        try
        {
            if (!_source.CanEditTree) { _host.Toast("You can only view this workspace.", true); return; }
            var content = ShareRules.Content(item);

            // A note lands in Inbox as a new page titled after the shared item.
            if (choice == ShareChoice.Note && ShareRules.InboxSection(_source.Notebooks) is { } section)
            {
                var created = await _source.CreatePage(section, content.Title);
                string? id = created.Id;
                if (id == null) { _host.Toast(created.Error ?? "Couldn’t make a page", true); return; }
                _host.OpenPage(id);
                if (ShareRules.BodyMarkdown(content) is { } body)
                {
                    // OpenPage navigates the window and the editor only starts
                    // loading on Loaded; ImportMarkdown then reads the stale
                    // dictionary, producing no changes while the page shows
                    // "Imported·Saved" -- the shared note arrives empty.
                    for (int i = 0; i < 100
                                 && (_page.PageId != id || !_source.CanEditBoxes(id)); i++)
                        await Task.Delay(100);
                    // The page itself already exists at this point. Only its body is left
                    // unfilled, which is why the toast names where it was saved.
                    if (_page.PageId != id || !_source.CanEditBoxes(id))
                    {
                        _host.Toast(ShareRules.SavedTo(_source.Notebooks, section)
                                    + ", but the page didn’t open in time to fill it", true);
                        return;
                    }
                    var imported = await _source.ImportMarkdown(id, body, namePage: false, y: 0);
                    if (!imported.Ok) { _host.Toast(imported.Error ?? "Couldn’t fill the page", true); return; }
                }
                _host.Toast(ShareRules.SavedTo(_source.Notebooks, section));
                return;
            }

            // To-do: today's quick add, handed the title.
            RunShellKey(ShellKey.Today);
            QuickAddDialog.Show(_host, new QuickAddDialog.Seed(Text: content.QuickAdd));
        }
        catch (Exception e) { _host.Toast("Couldn’t add the shared item: " + ErrorText.Message(e), true); }
    }

    // ShellHost knows this window's place, the window-state actions the
    // palette runs, and what an in-app favourite press reloads.
    private void WireShellHostActions()
    {
        _host.RunCommand = RunCommand;
        // Evaluated on each call, so it always reports the current route.
        _host.Place = () => _route switch
        {
            AppRoute.Notes => "page",
            AppRoute.Tasks => "tasks",
            _ => "other",
        };
        _host.FavouritesChanged += () => _sidebar.Refresh();
    }

    // The palette's Sync actions. Says what it did or what went wrong; the rest of
    // the window follows through the source's Changed.
    private async void SyncFromPalette(bool everything)
    {
        string? error;
        try { error = await _source.SyncNow(everything); }
        catch (Exception e) { error = e.Message; }
        _host.Toast(error ?? "Synced.");
    }

    // The palette (and a :command favourite) runs these. Each mirrors a button or
    // shortcut already in the window, so the results cannot drift apart.
    private void RunCommand(string id)
    {
        switch (id)
        {
            case "app.shortcuts": _host.OpenShortcuts(); break;
            case "app.feedback": _host.OpenFeedback(); break;
            case "app.sidebar":
                // The same steps the rail's sidebar button runs.
                _sidebarOpen = !_sidebarOpen;
                ApplySidebar();
                _rail.SetSidebarOpen(_sidebarOpen);
                break;
            case "app.theme": SetTheme(ShellChromeRules.NextTheme(_theme)); break;
            // The work runs on the source and says what happened or what went
            // wrong; the window's own timer keeps watching.
            case "app.sync": SyncFromPalette(everything: false); break;
            case "app.resync": SyncFromPalette(everything: true); break;
            // The page has its own printer; on tasks the CURRENT filtered view
            // is printed.
            case "view.print" when _route == AppRoute.Notes: _page.Print(); break;
            case "view.print" when _route == AppRoute.Tasks: PrintTasks(); break;
            case "tasks.new": RunShellKey(ShellKey.NewTask); break;
            case "pages.new": RunShellKey(ShellKey.NewPage); break;
            case "notebooks.new": _host.Tree.NewNotebook(); break;
            case "nav.today": RunShellKey(ShellKey.Today); break;
            case "nav.my": RunShellKey(ShellKey.MyTasks); break;
            case "nav.upcoming": RunShellKey(ShellKey.Upcoming); break;
            case "nav.team": RunShellKey(ShellKey.Team); break;
            case "nav.all": RunShellKey(ShellKey.AllTasks); break;
            case "nav.calendar": RunShellKey(ShellKey.Calendar); break;
            case "nav.notes": RunShellKey(ShellKey.Notes); break;
            case "nav.settings": RunShellKey(ShellKey.Settings); break;
            case "nav.activity": _host.OpenSettingsAt("ws-activity"); break;
            case "nav.workspaceSettings": _host.OpenSettingsAt("ws-general"); break;
            case "nav.trash": _host.OpenTrash(); break;
        }
    }

    // The parts F6 visits, in reading order, counting only those this route
    // shows. The rail, the ribbon and the sidebar (when open) give each person a way in
    // apart from clicking; everything else is a page, and each one's controls are
    // visited on their own once you are there.
    private List<FrameworkElement> Regions()
    {
        // Notes and any other route fall back to the page card.
        var content = _route switch
        {
            AppRoute.Tasks => (FrameworkElement)TasksHost,
            AppRoute.Calendar => CalendarHost,
            AppRoute.Settings => SettingsHost,
            _ => PageCard,
        };
        // This is the F6 order: ribbon, rail, sidebar, then the route's content. Collapsed parts
        // are left out, and so is the sidebar while it is closed.
        return new List<FrameworkElement> { RibbonHost, RailHost, SidebarHost, content }
            .Where(r => r.Visibility == Visibility.Visible && (r != SidebarHost || _sidebarOpen))
            .ToList();
    }

    // Moves focus to the next (or previous) part that holds a control to focus —
    // true when one took it, false when none did.
    private bool CycleRegion(bool back)
    {
        var regions = Regions();
        var current = FocusManager.GetFocusedElement(XamlRoot) as DependencyObject;

        // Where focus is now: the part it sits inside, if any.
        int from = -1;
        // Walks up the visual tree from the focused element until it meets one of the regions.
        // from stays -1 when focus is in none of them, for example inside the overlay.
        for (var d = current; d != null && from < 0; d = VisualTreeHelper.GetParent(d))
            from = regions.FindIndex(r => ReferenceEquals(r, d));

        // At most one try per region, so the loop ends even when no region holds anything
        // focusable.
        for (int attempt = 0; attempt < regions.Count; attempt++)
        {
            int to = ShellChromeRules.NextRegion(regions.Count, from, back);
            // A negative index from NextRegion ends the search without moving focus.
            if (to < 0) return false;
            from = to;
            // A part with nothing to focus in it is skipped on to the next.
            if (FocusManager.FindFirstFocusableElement(regions[to]) is Control control
                && control.Focus(FocusState.Keyboard))
                return true;
        }
        return false;
    }

    /// <summary>
    /// Read once per process.
    /// </summary>
    private static readonly bool ForceOffline = Environment.GetEnvironmentVariable("JALRIVIO_FORCE_OFFLINE") == "1";

    private readonly INotesSource _source;
    private readonly RailView _rail;
    private readonly SidebarView _sidebar;
    private readonly PageView _page;
    private readonly TasksView _tasks;
    private readonly CalendarMonthView _calendar;
    private readonly SettingsView _settings;
    private readonly ShellHost _host;
    private readonly RibbonView _ribbon = new();
    private readonly InkBar _inkBar = new() { Visibility = Visibility.Collapsed };
    private AppRoute _route;
    /// <summary>
    /// Back goes to Tasks if Settings is left before any other screen was recorded.
    /// </summary>
    private AppRoute _before = AppRoute.Tasks;
    private readonly OverlayHost _overlay = new();
    /// <summary>
    /// Starts at 216 and is kept within 180 to 420 by the grip.
    /// </summary>
    private double _sidebarWidth = SidebarDefault;
    private bool _sidebarOpen = true;
    private const double SidebarDefault = 216, SidebarMin = 180, SidebarMax = 420;
    private string? _pageId;
    // The trashed page being previewed, which a refresh keeps open.
    private string? _shownTrashed;
    private TaskViewKind _taskView;

    private ThemeMode _theme = ShellRules.ParseTheme(AppSettings.Theme, ThemeMode.Hybrid);
    private readonly global::Windows.UI.ViewManagement.UISettings _ui = new();
    // The quiet notice says how long changes have waited. Going quiet is only
    // honest once the source has drained the queue, which takes another beat;
    // the notice clears visibly when the pending count falls instead.
    private readonly Border _offlinePill = new();
    private TextBlock? _offlineText;
    private StackPanel? _offlineRow;
    private DateTime? _offlineSince;

    private bool _pillDismissed;

    private readonly DispatcherTimer _offlineTimer = new() { Interval = TimeSpan.FromSeconds(5) };
    private readonly DispatcherTimer _inboxTimer = new() { Interval = TimeSpan.FromSeconds(60) };
    private readonly DispatcherTimer _reminderTimer = new() { Interval = TimeSpan.FromMinutes(5) };
    /// <summary>
    /// Starts at -1, so the first Refresh seeing any other tasks version syncs reminders.
    /// </summary>
    private long _remindersFor = -1;
    // Say once when this launch could not take its hotkey.
    private static bool _toldHotkey;

    // JALRIVIO_PAGE: open the first recent page whose title holds this text.
    private string? _devPage = Environment.GetEnvironmentVariable("JALRIVIO_PAGE");



    // Proof the tray icon works on a machine without the binder: a visually hidden
    // element in the main window whose accessible state is the count the icon shows.
    private readonly TextBlock _trayProbe = new()
    {
        Text = "Tray",
        FontSize = 1,
        Width = 1,
        Height = 1,
        Opacity = .01,
        IsHitTestVisible = false,
        HorizontalAlignment = HorizontalAlignment.Left,
        VerticalAlignment = VerticalAlignment.Bottom,
    };

    // The server this window's data sync reaches (the build's own; `--server` picks
    // another). Null keeps the settings' offered value when switching to General.
    private readonly string? _server;

    public ShellView(INotesSource source, Action? signOut = null, string? server = null)
    {
        _server = server;
        _source = source;
        // Applied before InitializeComponent, so the XAML is built with the accent already set.
        ThemeBrushes.ApplyAccent(AppSettings.Accent);
        InitializeComponent();
        AutomationProperties.SetAutomationId(_trayProbe, "tray-state");
        AutomationProperties.SetName(_trayProbe, "Tray");
        _pageId = source.InitialPageId;

        _rail = new RailView(source, signOut);
        _sidebar = new SidebarView(source);
        _page = new PageView(source);
        _tasks = new TasksView(source);
        _calendar = new CalendarMonthView(source);
        _settings = new SettingsView(source, () => _theme,
            m => SetTheme(m), signOut, server);
        // Children added later draw on top. The panels overlay the offline pill, and the tray
        // probe sits above both.
        Root.Children.Add(BuildOfflinePill());
        Root.Children.Add(_overlay);
        Root.Children.Add(_trayProbe);
        // Both span the two rows, so the overlay and the probe cover the ribbon as well as the
        // body.
        Grid.SetRowSpan(_trayProbe, 2);
        Grid.SetRowSpan(_overlay, 2);
        _host = new ShellHost(source, _overlay)
        {
            OpenPage = id => { _overlay.CloseAll(); _source.FollowPage(id); _pageId = id;
                _shownTrashed = _source.IsTrashedPage(id) ? id : null;
                _route = AppRoute.Notes; Refresh(); },
            OpenTask = id => TaskSheet.Show(_host, id),
            OpenSearch = () => { if (!_overlay.IsOpen) SearchPalette.Show(_host); },
            OpenTrash = () => TrashDialog.Show(_host),
            OpenQuickAdd = s => QuickAddDialog.Show(_host, s),
            OpenSettings = () => { _overlay.CloseAll(); GoTo(AppRoute.Settings); },
            OpenSettingsAt = section => { _overlay.CloseAll(); _settings.Show(section); GoTo(AppRoute.Settings); },
            OpenShortcuts = () => ShortcutSheet.Show(_host),
            OpenFeedback = () => FeedbackDialog.Show(_host, FeedbackPagePath),
            // A saved view opens under its name, filtered.
            OpenSavedView = v => { _overlay.CloseAll(); _tasks.OpenSavedView(v);
                _taskView = TaskViewKind.All; _route = AppRoute.Tasks; Refresh(); },
            // New view: a fresh default view, ready to shape. The ribbon's Save view
            // keeps it, named in place as always.
            NewTasksView = () => { _overlay.CloseAll(); _tasks.NewView();
                _taskView = TaskViewKind.All; _route = AppRoute.Tasks; Refresh(); },
            SaveTasksView = () => _tasks.SaveView(),
            TasksState = () => _tasks.StateOf(TaskViewKind.All),
        };
        // Needs _host, so it must come after _host is built.
        WireShellHostActions();
        _rail.Host = _host;
        _sidebar.Host = _host;
        _tasks.Host = _host;
        _page.Host = _host;
        _calendar.Host = _host;
        _settings.Host = _host;

        // F6 moves between the window's parts, and the shell's shortcuts run from here.
        // A screen reader then reaches every button and entry on a page with no pointer,
        // which is the whole point.
        KeyDown += OnShellKey;

        var notice = new Action<string, bool>((t, err) => _host.Toast(t, err));
        var sourceNotice = new Action<string>(t =>
            DispatcherQueue.TryEnqueue(() => _host.Toast(t)));
        // Subscribed on Loaded and removed on Unloaded, so only a window on screen receives source
        // notices, and each notice is posted to this window's dispatcher.
        Loaded += (_, _) => _source.Notice += sourceNotice;
        Unloaded += (_, _) => _source.Notice -= sourceNotice;
        // A page this window's source moved follows the places held on it:
        // the route and the trash preview.
        var remapped = new Action<string, string>((from, to) =>
        {
            // A moved page id is followed, so the route and the trash preview keep pointing at the
            // same page.
            if (_pageId == from) _pageId = to;
            if (_shownTrashed == from) _shownTrashed = to;
        });
        Loaded += (_, _) => _source.PageIdRemapped += remapped;
        Unloaded += (_, _) => _source.PageIdRemapped -= remapped;
        // BoxTextView.Notice is a static event; removing the handler on Unloaded stops it holding
        // a closed window.
        Loaded += (_, _) => BoxTextView.Notice += notice;
        Unloaded += (_, _) => BoxTextView.Notice -= notice;

        // The secondary panels (search, confirmations, ...) overlay the window, dimming
        // and centred. The ribbon is the window's own chrome row, below the title bar.
        var bars = new StackPanel();
        bars.Children.Add(_ribbon);
        bars.Children.Add(_inkBar);
        RibbonHost.Child = bars;
        InkTool.Shared.Changed += UpdateInkBar;
        RailHost.Child = _rail;
        SidebarHost.Child = _sidebar;
        PageCard.Child = _page;
        TasksHost.Child = _tasks;
        CalendarHost.Child = _calendar;
        SettingsHost.Child = _settings;
        SidebarCell.Children.Add(MakeGrip());

        // Screen switching — the rail, ribbon buttons, search results and the
        // sidebar's page list all funnel through these.
        _rail.RouteChanged += r => GoTo(r);
        _ribbon.Invoked += OnRibbon;
        _ribbon.TaskState = () => _tasks.State;
        _ribbon.MenuRequested += (tip, anchor) =>
        {
            // The calendar's Month/Mine buttons live in the same ribbon slot Tasks
            // uses for its menus; on the calendar they drive its own state.
            if (_route == AppRoute.Calendar) _calendar.ShowMenu(tip, anchor, _ribbon.Refresh);
            else if (tip == "Saved views") _tasks.ShowSavedViews(anchor);
            else _tasks.ShowMenu(tip, anchor);
        };
        _tasks.StateChanged += () =>
        {
            _ribbon.Refresh();
            // Saving or renaming a view moves its name in the sidebar — the same
            // single-writer invariant that keeps pages and trash rows current.
            if (_route == AppRoute.Tasks) _sidebar.Refresh();
        };
        _ribbon.PageSettingChosen += OnPageSetting;
        _ribbon.OutlineRequested += anchor => _page.ShowOutline(anchor);
        Action activated = () => DispatcherQueue.TryEnqueue(() =>
        {
            // Coming back to the foreground runs the inbox AND pulls the server.
            _host.Inbox.Refresh();
            // The result of the sync is not awaited here; failures are not toasted.
            _source.SyncNow(everything: false);
        });
        Loaded += (_, _) =>
        {
            MainWindow.WindowActivated += activated;
            _inboxTimer.Start();
            // One pass at open.
            _host.Inbox.Refresh();
        };
        Unloaded += (_, _) =>
        {
            MainWindow.WindowActivated -= activated;
            _inboxTimer.Stop();
            // Zeroes the taskbar badge and the today count once the window is gone.
            TaskbarBadge.Set(0);
            MainWindow.SetTodayCount(0);
        };
        _inboxTimer.Tick += (_, _) => _host.Inbox.Refresh();
        _reminderTimer.Tick += (_, _) => ReminderToasts.SyncAsync(_source);
        // A taskbar toast clicked or one of its buttons pressed: the button snoozes
        // without opening anything; the body opens its task and brings the window
        // forward.
        var toastTapped = new Action<Dictionary<string, string>,
            IDictionary<string, string>?>((a, input) =>
            DispatcherQueue.TryEnqueue(() => OnReminderToast(a, input)));
        Loaded += (_, _) =>
        {
            _reminderTimer.Start();
            ReminderToasts.RegisterActivation();
            ReminderToasts.Activated += toastTapped;
            ReminderToasts.SyncAsync(_source);
        };
        Unloaded += (_, _) =>
        {
            _reminderTimer.Stop();
            ReminderToasts.Activated -= toastTapped;
            ReminderToasts.Clear();
        };
        _rail.ToggleSidebar += () =>
        {
            _sidebarOpen = !_sidebarOpen;
            ApplySidebar();
            _rail.SetSidebarOpen(_sidebarOpen);
        };
        _rail.CurrentTheme = () => _theme;
        _rail.ThemeSelected += m => SetTheme(m);
        _sidebar.PageSelected += id => { _pageId = id; _route = AppRoute.Notes; Refresh(); };
        _page.TaskOpened += id => _host.OpenTask(id);
        // A wikilink spans every notebook, so the editor reaches across sections.
        _page.PageOpened += id => { _pageId = id; _shownTrashed = _source.IsTrashedPage(id) ? id : null; _route = AppRoute.Notes; Refresh(); };
        _source.Changed += (_, _) => Refresh();
        // Leaving the window tells the source no page is open.
        Unloaded += (_, _) => _source.OpenPage(null);
        _sidebar.TaskViewSelected += v => { _taskView = v; Refresh(); };
        _ui.ColorValuesChanged += (_, _) => DispatcherQueue.TryEnqueue(() =>
        {
            // Hybrid keeps the page card light either way (see ApplyTheme), so the
            // system theme only matters where the app theme actually follows it.
            if (_theme == ThemeMode.System) ApplyTheme();
        });

        _offlineTimer.Tick += (_, _) => UpdateOffline();
        Loaded += (_, _) => AppSettings.FullWidthChanged += OnFullWidthChanged;
        Unloaded += (_, _) => AppSettings.FullWidthChanged -= OnFullWidthChanged;
        Loaded += (_, _) => { _offlineTimer.Start(); UpdateOffline(); };
        // Put a keyboard home as soon as this window's content is up, so a screen
        // reader gets the window rather than the empty container.
        Loaded += (_, _) => DispatcherQueue.TryEnqueue(() =>
        {
            try
            {
                // Only when nothing has focus yet, so a focus set elsewhere is not taken away. Any
                // failure here is ignored.
                if (XamlRoot != null && FocusManager.GetFocusedElement(XamlRoot) == null
                    && FocusManager.FindFirstFocusableElement(this) is Control c)
                    c.Focus(FocusState.Programmatic);
            }
            catch (Exception) { }
        });
        // Say once, if this launch could not take its hotkey.
        Loaded += (_, _) =>
        {
            // Static, so the hotkey problem is toasted once per process, not once per window.
            if (!_toldHotkey && MainWindow.HotkeyProblem is { } why)
            {
                _toldHotkey = true;
                _host.Toast(why, true);
            }
        };
        // Once per run, 25 seconds in, so the fetch never holds the first render.
        Loaded += (_, _) => StartUpdateCheck();
        Unloaded += (_, _) => _offlineTimer.Stop();

        SizeChanged += (_, e) => ApplyBreakpoints(e.NewSize.Width);
        ApplyTheme();
        ApplySidebar();
        Refresh();

        DevShow();
    }

    // A small debugging hook, like JALRIVIO_PAGE but for the secondary panels, for
    // checking pixels without a pointer. Only with JALRIVIO_SERVER on 127.0.0.1:
    // JALRIVIO_SHOW=search:delta, =trash, =task:<id>, =menu-page:<id>,
    // =menu-section:<id>. Synthesized pointers close windows before they can be
    // photographed, and a real cursor is not wanted on a shared desk.
    private async void DevShow()
    {
        string? spec = Environment.GetEnvironmentVariable("JALRIVIO_SHOW");
        // JALRIVIO_SHOW only ever does something under the test server, so the check
        // lives in the app rather than in whichever scripts remember to set it.
        if (string.IsNullOrEmpty(spec) || !(Environment.GetEnvironmentVariable("JALRIVIO_SERVER") ?? "")
            .Contains("127.0.0.1")) return;
        // Waits 2.5 seconds before showing anything.
        await Task.Delay(2500);
        // Splits at the first colon: "search:delta" gives kind "search" and arg "delta", and
        // "trash" gives arg "".
        int c = spec.IndexOf(':');
        string kind = c < 0 ? spec : spec[..c], arg = c < 0 ? "" : spec[(c + 1)..];
        // The point every menu opened here is anchored at.
        var at = new global::Windows.Foundation.Point(150, 190);
        switch (kind)
        {
            case "search": SearchPalette.Show(_host, arg); break;
            case "trash":
                await _source.Delete(ContentsKind.Page, "geometry"); // one with no links leaves the trash
                await _source.Delete(ContentsKind.Page, "converted"); // one with a wikilink from 'geometry'
                TrashDialog.Show(_host);
                break;
            case "task": TaskSheet.Show(_host, arg); break;
            case "menu-notebook":
                if (_source.Notebooks.FirstOrDefault() is { } nb) _host.Tree.NotebookMenu(_sidebar, nb);
                break;
            case "menu-section":
                // Only each notebook's own sections are matched, not nested ones.
                foreach (var n in _source.Notebooks) foreach (var s in n.Sections)
                    if (s.Id == arg) _host.Tree.SectionMenu(null, n, s, at);
                break;
            case "menu-page":
                foreach (var n in _source.Notebooks) foreach (var s in n.Sections)
                    foreach (var p in s.Pages) if (p.Id == arg) _host.Tree.PageMenu(null, p, at, false);
                break;
        }
    }

    // The window opens wherever `--page`/`--ipc` asked for.
    // Also how the secondary panels' links send someone somewhere: the window's own
    // search palette and confirmations live only here.
    public void Navigate(AppRoute route, TaskViewKind? view = null)
    {
        if (view is { } v) _taskView = v;
        GoTo(route);
    }

    // Going to Settings remembers the screen it replaces (Back returns there); any
    // other move drops the settings' workspace focus.
    private void GoTo(AppRoute route)
    {
        // The screen to return to is captured only when arriving from another route, so opening
        // Settings twice never makes Back return to Settings itself.
        if (route == AppRoute.Settings && _route != AppRoute.Settings)
        {
            _before = _route;
            // Member-admin controls are decided and loaded here, from one fetch;
            // /server-admin answers only administrators (WASM-F).
            _settings.CheckServerAdmin();
        }
        if (route != AppRoute.Settings) _source.FocusWorkspace(null);
        _route = route;
        Refresh();
    }


    private async void OnReminderToast(Dictionary<string, string> args,
        IDictionary<string, string>? input)
    {
        // A push carries its own payload. Anything that fails to parse is handled as a local
        // reminder below.
        if (PushRules.Parse(args) is { } push)
        {
            if (push.Kind == PushToastKind.Snooze)
            {
                // Worker call off the caller's thread; the toast says what the
                // ack said.
                string? error = await Task.Run(() => PushRegistration.Snooze(
                    PushRegistration.ServerUrl, push.SnoozeToken!, push.Option));
                _host.Toast(error ?? "Snoozed", error != null);
                return;
            }
            // The window comes forward before the link or task opens.
            MainWindow.Instance?.Activate();
            // The phone's link, followed on the device that has the data.
            if (PushRules.LinkOf(push.Url) is { } link
                && TaskFilterAndLinkRules.ParseLink(link) is { } deep)
            {
                FollowLink(deep);
                return;
            }
            // No link (an old push): the task still opens, as it did before.
            if (push.TaskId is { Length: > 0 } pushTask)
                _host.OpenTask(pushTask);
            return;
        }
        // An activation without an action counts as "open".
        if (args.GetValueOrDefault("action", "open")
            == "snooze")
        {
            // "10m" is used when the toast sent no snooze choice.
            string preset = input!.TryGetValue("snooze", out var p) ? p : "10m";
            _host.Toast(await ReminderToasts.SnoozeAsync(_source, args, preset));
            return;
        }
        MainWindow.Instance?.Activate();
        // An empty or absent task id only brings the window forward.
        if (args.GetValueOrDefault("task", "") is { Length: > 0 } task)
            _host.OpenTask(task);
    }
    private void OnRibbon(string tip)
    {
        switch (tip)
        {
            case "New task": QuickAddDialog.Show(_host); break;
            case "Print" when _route == AppRoute.Notes: _page.Print(); break;
            case "Print" when _route == AppRoute.Tasks: PrintTasks(); break;
            case "Templates" when _route == AppRoute.Notes: _page.OpenTemplates(); break;
            // Through the window so the desktop's Markdown import lands here too.
            case "Import Markdown" when _route == AppRoute.Notes: ImportMarkdownIntoNewPage(); break;
            // OneNote: opens the workspace's import link in the browser.
            case "Import OneNote" when _route == AppRoute.Notes: ImportFromOneNote(); break;
            // These four act on the section view, only on Notes with no page open.
            case "New page" when _route == AppRoute.Notes && _pageId == null: SectionRibbonNewPage(false); break;
            // new-page-templates: the section's choices in one sheet.
            case "New page from template" when _route == AppRoute.Notes && _pageId == null: SectionRibbonNewPage(true); break;
            case "New section" when _route == AppRoute.Notes && _pageId == null: SectionRibbonNewSection(); break;
            case "New notebook" when _route == AppRoute.Notes && _pageId == null: _host.Tree.NewNotebook(); break;
            // The full-bleed toggle. The ribbon reads the shared setting again on
            // its way back.
            case "Full width" when _route == AppRoute.Notes: SetFullWidth(!AppSettings.FullWidth); break;
            // "All tasks" falls to the default arm, TaskViewKind.All.
            case "Today" or "Upcoming" or "My Tasks" or "All tasks" when _route == AppRoute.Tasks:
                _taskView = tip switch
                {
                    "Today" => TaskViewKind.Today,
                    "Upcoming" => TaskViewKind.Upcoming,
                    "My Tasks" => TaskViewKind.MyTasks,
                    _ => TaskViewKind.All,
                };
                Refresh(); break;
            case "Today" when _route == AppRoute.Calendar: _calendar.GoToday(); break;
            case "Previous" when _route == AppRoute.Calendar: _calendar.Step(-1); break;
            case "Next" when _route == AppRoute.Calendar: _calendar.Step(1); break;
            case "Month" or "Week" when _route == AppRoute.Calendar: _calendar.SetWeek(tip == "Week"); _ribbon.Refresh(); break;
            case "Everyone" or "Mine" when _route == AppRoute.Calendar: _calendar.SetEveryone(tip == "Everyone"); _ribbon.Refresh(); break;
            // Back to the named view without its edits; Save keeps them.
            case "Clear filters" when _route == AppRoute.Tasks: _tasks.ClearFilters(); break;
            case "Save view" when _route == AppRoute.Tasks: _tasks.SaveView(); break;
            // If the remembered screen is Settings, Back goes to Notes instead.
            case "Back" when _route == AppRoute.Settings: GoTo(_before == AppRoute.Settings ? AppRoute.Notes : _before); break;
        }
    }

    // The single place this window's Full width changes. The Changed event keeps
    // any other open editor in step.
    internal void SetFullWidth(bool on)
    {
        // Setting the value raises FullWidthChanged, which this window handles in
        // OnFullWidthChanged while loaded.
        AppSettings.FullWidth = on;
    }

    private void OnFullWidthChanged()
    {
        _page.ApplyFullWidth();
        _ribbon.Refresh();
    }

    // The task list's current view goes to print, the view itself plus its Markdown.
    private void PrintTasks()
    {
        (FrameworkElement? view, string markdown) = _tasks.PrintTarget();
        // Nothing to print is reported instead of printing an empty sheet.
        if (view == null) { _host.Toast("There is nothing to print yet", true); return; }
        // Printed on this window's page background.
        _ = Views.PagePrint.ShowViewAsync(_host, view, markdown,
            ThemeBrushes.Get("Bg", this));
    }

    // A page setting from the ribbon: a kind and its value.
    private async void OnPageSetting(string kind, string value)
    {
        // The page is captured before the await, so the setting lands on the page it was chosen
        // for even if another page opens meanwhile.
        string? id = _pageId;
        if (id == null) return;
        string? err = await _source.SetPageSetting(id, kind, value);
        if (err != null) _host.Toast(err, true);
    }

    private string FeedbackPagePath()
    {
        string? ws = _source.CurrentWorkspaceId;
        string kind = _route switch
        {
            AppRoute.Tasks => "tasks", AppRoute.Calendar => "calendar", AppRoute.Settings => "settings",
            _ when _pageId != null => "page", _ => "notes",
        };
        return FeedbackRules.PagePath(ws, kind, _pageId);
    }

    public void SetTheme(ThemeMode m, bool persist = true)
    {
        _theme = m;
        ApplyTheme();
        // Through the shared setting: every open window reads the same value.
        if (persist) AppSettings.Theme = ShellRules.ThemeKey(m);
    }

    private bool SystemIsDark()
    {
        // A shell-level override, so the OS theme can be verified without changing it;
        // otherwise read the system's own background colour — a dark one means dark —
        // since UISettings is the documented way.
        string? forced = Environment.GetEnvironmentVariable("JALRIVIO_SYSTEM_THEME")?.ToLowerInvariant();
        if (forced == "dark") return true;
        if (forced == "light") return false;
        try
        {
            var bg = _ui.GetColorValue(global::Windows.UI.ViewManagement.UIColorType.Background);
            // Only the red channel is read: a background with R 32 counts as dark, one with R 240
            // as light.
            return bg.R < 128;
        }
        catch (Exception) { return false; }
    }

    // The quiet notice's contents: a small dot, the text and the dismiss button,
    // wired to the dismissal rule.
    private UIElement BuildOfflinePill()
    {
        var row = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8,
            VerticalAlignment = VerticalAlignment.Center,
        };
        row.Children.Add(new Border
        {
            Width = 7,
            Height = 7,
            CornerRadius = new CornerRadius(3.5),
            Background = ThemeBrushes.Get("Warn", ElementTheme.Dark),
            VerticalAlignment = VerticalAlignment.Center,
        });
        _offlineText = Ui.Text("Offline. Changes sync when you reconnect.", size: 11.5,
                brush: ThemeBrushes.Get("TextMuted", ElementTheme.Dark), weight: 500)
            .With(t => { t.VerticalAlignment = VerticalAlignment.Center; });
        row.Children.Add(_offlineText);
        var x = Ui.IconButton("x", 12, width: 22, height: 22, tooltip: "Dismiss", radius: 6);
        AutomationProperties.SetAutomationId(x, "offline-pill-x");
        x.Click += (_, _) =>
        {
            _pillDismissed = true;
            UpdateOffline();
        };
        row.Children.Add(x);
        AutomationProperties.SetAutomationId(row, "offline-pill");
        AutomationProperties.SetName(row, "Offline. Changes sync when you reconnect.");
        _offlineRow = row;

        _offlinePill.Child = row;
        _offlinePill.Padding = new Thickness(12, 4, 4, 4);
        _offlinePill.CornerRadius = new CornerRadius(16);
        _offlinePill.BorderThickness = new Thickness(1);
        _offlinePill.HorizontalAlignment = HorizontalAlignment.Center;
        _offlinePill.VerticalAlignment = VerticalAlignment.Bottom;
        _offlinePill.Margin = new Thickness(0, 0, 0, 16);
        // The pill is dark in every theme.
        _offlinePill.RequestedTheme = ElementTheme.Dark;
        _offlinePill.Background = ThemeBrushes.Get("BgElevated", ElementTheme.Dark);
        _offlinePill.BorderBrush = ThemeBrushes.Get("Border", ElementTheme.Dark);
        _offlinePill.Visibility = Visibility.Collapsed;
        // Spans both rows, bottom-center of the whole window.
        Grid.SetRowSpan(_offlinePill, 2);
        return _offlinePill;
    }

    // The quiet notice. Shows while changes are saved but not yet on the server,
    // dismissable until that queue empties (the offline shell rule).
    private void UpdateOffline()
    {
        bool off = _source.IsOffline;
        // ??= keeps the moment this offline spell began. Going back online clears it along with
        // the dismissal, so the next spell shows the pill again.
        if (off) _offlineSince ??= DateTime.UtcNow;
        else { _offlineSince = null; _pillDismissed = false; }

        _offlinePill.Visibility = ShellRules.ShowOfflinePill(_offlineSince, DateTime.UtcNow,
            _pillDismissed, ForceOffline)
            ? Visibility.Visible : Visibility.Collapsed;

        string pillText = OfflineRules.PillText(_source.PendingChanges);
        // Written only when the text changes, so the accessible name is not reset every five
        // seconds.
        if (_offlineText is { } pt && pt.Text != pillText)
        {
            pt.Text = pillText;
            // The accessible text the dot and label carry follows the label.
            if (_offlineRow is { } stack) AutomationProperties.SetName(stack, pillText);
        }
    }

    // Brings every part of the window in line with the route, the page and the view.
    private void Refresh()
    {
        // Matches case-insensitively against the 500 most recent pages. It is retried on every
        // Refresh until a page matches, then cleared so it applies once.
        if (_devPage != null && _pageId == null)
        {
            string wanted = _devPage;
            var recent = _source.RecentPages(500)
                .FirstOrDefault(r => r.Item1.Title.Contains(wanted, StringComparison.OrdinalIgnoreCase));
            if (recent.Item1 != null)
            {
                _pageId = recent.Item1.Id;
                _route = AppRoute.Notes;
                _devPage = null;
            }
        }
        // A page gone from the tree is let go, unless it is the trashed page on show.
        if (_pageId != null && _source.CanEditTree && !_source.Loading && _source.PageTitleOf(_pageId) == null
            && (_shownTrashed != _pageId || !_source.IsTrashedPage(_pageId)))
            _pageId = null;

        // The source is told of an open page only on the Notes route; any other screen closes it.
        _source.OpenPage(_route == AppRoute.Notes ? _pageId : null);
        _rail.SetRoute(_route);
        // While Settings shows, the sidebar keeps the screen Settings was opened from.
        _sidebar.Update(_route == AppRoute.Settings ? _before : _route, _pageId, _taskView);
        UpdateOffline();

        int today = _source.GetTaskCounts().Today;
        TaskbarBadge.Set(today);
        MainWindow.SetTodayCount(today);
        AutomationProperties.SetItemStatus(_trayProbe,
            TrayRules.Readout(today, "Jalrivio", "Ctrl+Alt+N", MainWindow.HotkeyProblem));

        // Reminders follow the tasks when they change.
        if (_source.TasksVersion != _remindersFor)
        {
            _remindersFor = _source.TasksVersion;
            // The version is recorded even while unloaded, so the reminder sync runs only for
            // versions seen while the window is loaded.
            if (IsLoaded) ReminderToasts.SyncAsync(_source, true);
        }

        // The same page is refreshed in place; a different page, or null, is loaded fresh.
        if (_page.PageId == _pageId) _page.Refresh();
        else _page.SetPage(_pageId);
        _tasks.SetView(_taskView);

        PageCard.Visibility = _route == AppRoute.Notes ? Visibility.Visible : Visibility.Collapsed;
        TasksHost.Visibility = _route == AppRoute.Tasks ? Visibility.Visible : Visibility.Collapsed;
        CalendarHost.Visibility = _route == AppRoute.Calendar ? Visibility.Visible : Visibility.Collapsed;
        SettingsHost.Visibility = _route == AppRoute.Settings ? Visibility.Visible : Visibility.Collapsed;
        // Only the calendar is refreshed here, and only while it is on screen.
        if (_route == AppRoute.Calendar) _calendar.Refresh();
        // The ribbon regroups for the new route at the current width.
        ApplyBreakpoints(ActualWidth);
    }

    // The slash / question mark key, which has no VirtualKey name.
    private const int SlashKey = 191;

    private static bool IsHeld(VirtualKey key)
        => Microsoft.UI.Input.InputKeyboardSource.GetKeyStateForCurrentThread(key)
            .HasFlag(CoreVirtualKeyStates.Down);

    // The window's own keys: F6 between parts, Q for a quick task, ? for the
    // shortcut sheet, and the Ctrl shortcuts.
    private void OnShellKey(object sender, KeyRoutedEventArgs e)
    {
        // Keys a child already handled are left alone.
        if (e.Handled) return;
        // F6 is only consumed when a region actually took focus. Otherwise the key goes on to the
        // checks below.
        if (e.Key == VirtualKey.F6 && !_overlay.IsOpen && CycleRegion(IsHeld(VirtualKey.Shift)))
        {
            e.Handled = true;
            return;
        }
        bool ctrl = IsHeld(VirtualKey.Control);
        bool shift = IsHeld(VirtualKey.Shift);

        // Q adds a task, unless someone is typing.
        if (!ctrl && e.Key == VirtualKey.Q && e.OriginalSource is not TextBox
            && e.OriginalSource is not RichEditBox && !_overlay.IsOpen
            && BoxTextView.Focused == null && _route != AppRoute.Settings)
        {
            e.Handled = true;
            _host.OpenQuickAdd(null);
            return;
        }

        if ((int)e.Key == SlashKey)
        {
            bool typing = e.OriginalSource is TextBox || e.OriginalSource is RichEditBox
                          || e.OriginalSource is PasswordBox || BoxTextView.Focused != null;
            // The character passed is "/" when Ctrl is held or no modifier is held, and "?" with
            // Shift alone.
            if (ShellRules.OpensShortcuts(ctrl, shift, typing, ctrl ? "/" : shift ? "?" : "/"))
            {
                e.Handled = true;
                ShortcutSheet.Show(_host);
                return;
            }
        }

        // Everything below is a Ctrl shortcut.
        if (!ctrl) return;
        var key = ShellKeys.Of(ctrl, shift, IsHeld(VirtualKey.Menu), (int)e.Key);
        // default(ShellKey) means the chord maps to no shortcut. Shortcuts do nothing while a
        // panel is open.
        if (key != default(ShellKey) && !_overlay.IsOpen)
        {
            e.Handled = true;
            RunShellKey(key);
            return;
        }

        // Undo and redo on the page, outside its text boxes.
        if (_route == AppRoute.Notes && (e.Key == VirtualKey.Z || e.Key == VirtualKey.Y)
            && !_overlay.IsOpen && e.OriginalSource is not TextBox)
        {
            // Z without Shift undoes. Ctrl+Shift+Z and Ctrl+Y pass false. The key is only marked
            // handled when the page did something, but the method returns either way.
            if (_page.Undo(e.Key == VirtualKey.Z && !shift).HasValue) e.Handled = true;
            return;
        }

        if (e.Key == VirtualKey.P && !shift && _route == AppRoute.Tasks && !_overlay.IsOpen)
        {
            e.Handled = true;
            PrintTasks();
            return;
        }
        if (e.Key == VirtualKey.P && !shift && _route == AppRoute.Notes && !_overlay.IsOpen)
        {
            e.Handled = true;
            _page.Print();
            return;
        }
        // Ctrl+K or Ctrl+Shift+F. There is no overlay check here because OpenSearch only opens the
        // palette when no panel is up.
        if ((e.Key == VirtualKey.K && !shift) || (e.Key == VirtualKey.F && shift))
        {
            e.Handled = true;
            _host.OpenSearch();
        }
    }

    public void OpenPageById(string id) => _host.OpenPage(id);

    internal void RunShellKeyPublic(ShellKey k) => RunShellKey(k);

    private void RunShellKey(ShellKey k)
    {
        switch (k)
        {
            case ShellKey.NewPage:
                // The page being read decides the section: Ctrl+N adds a page next
                // to it; with no page open, the current notebook's section stands.
                if (_source.CanEditTree)
                {
                    string? atId = ShellKeys.SectionForNewPage(_source.Notebooks, _source.CurrentNotebookId,
                        _route == AppRoute.Notes ? _pageId : null);
                    if (atId != null) _host.Tree.NewPage(atId);
                    else _host.Toast("Create a notebook first");
                }
                break;
            case ShellKey.NewTask: _host.OpenQuickAdd(null); break;
            case ShellKey.QuickCapture: MainWindow.Instance?.ToggleQuickCapture(); break;
            case ShellKey.Today:
                _taskView = TaskViewKind.Today; GoTo(AppRoute.Tasks); break;
            case ShellKey.Upcoming:
                _taskView = TaskViewKind.Upcoming; GoTo(AppRoute.Tasks); break;
            case ShellKey.MyTasks:
                _taskView = TaskViewKind.MyTasks; GoTo(AppRoute.Tasks); break;
            case ShellKey.Team:
                _taskView = TaskViewKind.Team; GoTo(AppRoute.Tasks); break;
            case ShellKey.AllTasks:
                _taskView = TaskViewKind.All; GoTo(AppRoute.Tasks); break;
            case ShellKey.Settings:
                // Only when not already there, so repeating the shortcut does not close panels or
                // reload Settings.
                if (_route != AppRoute.Settings) _host.OpenSettings();
                break;
            case ShellKey.Calendar: GoTo(AppRoute.Calendar); break;
            case ShellKey.Notes: GoTo(AppRoute.Notes); break;
            // Any other key lands on all tasks.
            default:
                _taskView = TaskViewKind.All; GoTo(AppRoute.Tasks); break;
        }
    }

    // The ink bar: shown in the Notes editor only while the ink tool's bar is open.
    private void UpdateInkBar()
    {
        _inkBar.Visibility = _route == AppRoute.Notes && InkTool.Shared.BarOpen
            ? Visibility.Visible : Visibility.Collapsed;
    }

    // The ribbon regroups into its fixed button orders from these widths.
    private void ApplyBreakpoints(double width)
    {
        // At least 1280 is Wide, above 1023 is Medium, anything else Compact: 1300 gives Wide,
        // 1100 Medium and 1000 Compact.
        var mode = width >= 1280 ? RibbonMode.Full : width > 1023 ? RibbonMode.Compact : RibbonMode.Smallest;
        _ribbon.Update(_route, mode, _taskView,
            _route != AppRoute.Notes || _pageId != null, width);
        UpdateInkBar();
    }

    // Line rail + sidebar follow system by default; Light/Dark fixed locally.
    private void ApplyTheme()
    {
        var effective = ShellRules.Resolve(_theme, SystemIsDark());
        // Chrome is dark for every resolved theme except Light. The card is light for every one
        // except Dark, so Hybrid pairs dark chrome with a light card.
        var chromeTheme = effective == ThemeMode.Light ? ElementTheme.Light : ElementTheme.Dark;
        var cardTheme = effective == ThemeMode.Dark ? ElementTheme.Dark : ElementTheme.Light;

        Root.RequestedTheme = chromeTheme;
        RibbonHost.RequestedTheme = chromeTheme;
        RailHost.RequestedTheme = chromeTheme;
        SidebarHost.RequestedTheme = chromeTheme;
        MainHost.RequestedTheme = chromeTheme;
        TasksHost.RequestedTheme = chromeTheme;
        CalendarHost.RequestedTheme = chromeTheme;
        SettingsHost.RequestedTheme = chromeTheme;
        PageCard.RequestedTheme = cardTheme;

        MainWindow.Instance?.ApplyTitleBar(effective == ThemeMode.Light);
        MainHost.Background = ThemeBrushes.Get(effective == ThemeMode.Light ? "Bg" : "BgSidebar", chromeTheme);
        // Hybrid: content card stays light under a dark chrome.
        PageCard.Background = (effective == ThemeMode.Hybrid)
            ? Ui.Hex("#fcfcfa")
            : ThemeBrushes.Get("Bg", cardTheme);
        bool hybrid = effective == ThemeMode.Hybrid;
        PageCard.Margin = hybrid ? new Thickness(6, 6, 6, 0) : new Thickness(0);
        PageCard.CornerRadius = hybrid ? new CornerRadius(12, 12, 0, 0) : new CornerRadius(0);
        PageCard.BorderBrush = hybrid ? new SolidColorBrush(global::Windows.UI.Color.FromArgb(0x8c, 0, 0, 0))
            : new SolidColorBrush(Microsoft.UI.Colors.Transparent);
    }

    private void ApplySidebar()
    {
        // One pixel more than the sidebar's own width: the default 216 gives the 217 the XAML
        // column starts at. A closed sidebar takes no width at all.
        SidebarColumn.Width = _sidebarOpen ? new GridLength(_sidebarWidth + 1) : new GridLength(0);
        SidebarCell.Visibility = _sidebarOpen ? Visibility.Visible : Visibility.Collapsed;
    }

    // Drag handle over the sidebar's right edge: a thin accent line that shows
    // on hover and follows a horizontal drag. Its width lives in a 6px cell that
    // straddles the seam so the line centres on it.
    private UIElement MakeGrip()
    {
        var grip = new CursorBorder(Microsoft.UI.Input.InputSystemCursorShape.SizeWestEast)
        {
            Width = 6, HorizontalAlignment = HorizontalAlignment.Right,
            Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent),
            // The cell overhangs the seam by 3px so the line sits centred on it.
            Margin = new Thickness(0, 0, -3, 0),
        };
        var line = new Border { Width = 2, HorizontalAlignment = HorizontalAlignment.Center,
            Visibility = Visibility.Collapsed };
        line.Background = ThemeBrushes.Get("Accent", ElementTheme.Dark);
        grip.Children.Add(line);

        bool dragging = false;
        grip.PointerEntered += (_, _) => line.Visibility = Visibility.Visible;
        // While dragging, the line stays visible even after the pointer leaves the cell.
        grip.PointerExited += (_, _) => { if (!dragging) line.Visibility = Visibility.Collapsed; };
        // The pointer is captured so moves keep arriving when the drag leaves the 6px cell.
        grip.PointerPressed += (s, e) => { dragging = true; grip.CapturePointer(e.Pointer); line.Visibility = Visibility.Visible; };
        grip.PointerMoved += (s, e) =>
        {
            if (!dragging) return;
            // The rail is 64px wide from Body's x=0, so map into Body.
            double x = e.GetCurrentPoint(Body).Position.X - 64;
            _sidebarWidth = Math.Clamp(x, SidebarMin, SidebarMax);
            ApplySidebar();
        };
        // Releasing ends the drag and hides the line.
        void release(object sender, PointerRoutedEventArgs e) { dragging = false; grip.ReleasePointerCapture(e.Pointer); line.Visibility = Visibility.Collapsed; }
        grip.PointerReleased += release;
        return grip;
    }
}
