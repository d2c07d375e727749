/*
 * Builds the app's navigation rail as a WinUI element tree that is rebuilt, not patched, whenever
 * its inputs change. Build places three route toggles in a star-sized top row and an auto-sized
 * bottom cluster holding the sidebar toggle, search, the notification bell with its unread badge,
 * and the account button. Clicks do not change the rail's own state; they raise RouteChanged,
 * ToggleSidebar or ThemeSelected, or call into Host. Route and SidebarOpen change only through
 * SetRoute and SetSidebarOpen, which, like Refresh, call the inherited Rebuild. Host is read when
 * a handler runs, so anything needing it does nothing while it is null.
 */
namespace Jalrivio.Windows.Views;

using System;
using System.Collections.Generic;
using System.Linq;

using global::Windows.Foundation;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;

using Jalrivio.Windows;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;

using WPoint = global::Windows.Foundation.Point;

/// <summary>
/// The collapsible sidebar: nav icons + account at the bottom, with an expand/
/// collapse toggle.
/// </summary>
internal sealed class RailView : ThemedControl
{
    /// <summary>
    /// _ws re-reads _source.Workspace on each access, so Build and the menu blocks see the
    /// workspace current at that moment rather than a cached one.
    /// </summary>
    private readonly INotesSource _source;
    private readonly Action _signOut;

    private Workspace _ws => _source.Workspace;

    public AppRoute Route { get; private set; }
    public bool SidebarOpen { get; private set; } = true;

    public event Action<AppRoute> RouteChanged;
    public event Action ToggleSidebar;
    public event Action<ThemeMode> ThemeSelected;

    /// <summary>
    /// Asked only when the theme switch is built; with no provider the switch marks
    /// default(ThemeMode) as selected.
    /// </summary>
    public Func<ThemeMode> CurrentTheme { get; set; }

    /// <summary>Owning shell; for badges and popovers.</summary>
    internal ShellHost Host { get; set; }

    /// <summary>
    /// signOut may be null, in which case the account menu has no Sign out entry or the separator
    /// before it.
    /// </summary>
    public RailView(INotesSource source, Action signOut)
    {
        _source = source;
        _signOut = signOut;
        // Rebuild whenever the owner's inbox changes, so the bell badge follows
        // the live unread count while the rail is loaded.
        Loaded += (_, _) => { if (Host is { } h) h.Inbox.Changed += Refresh; };
        // Detaching on Unloaded stops the inbox from rebuilding a rail that is no longer in the
        // tree.
        Unloaded += (_, _) => { if (Host is { } h) h.Inbox.Changed -= Refresh; };
    }

    public void Refresh() { Rebuild(); }

    /// <summary>
    /// Both setters rebuild even when the value is unchanged.
    /// </summary>
    public void SetRoute(AppRoute r) { Route = r; Rebuild(); }
    public void SetSidebarOpen(bool open) { SidebarOpen = open; Rebuild(); }

    protected override UIElement Build()
    {
        var root = new Grid { Padding = new Thickness(0, 10, 0, 10) };
        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

        var nav = new StackPanel { Spacing = 4 };
        nav.Children.Add(ViewButton("book-open", "Notes", AppRoute.Notes));
        nav.Children.Add(ViewButton("list-checks", "Tasks", AppRoute.Tasks));
        nav.Children.Add(ViewButton("calendar-days", "Calendar", AppRoute.Calendar));
        root.Children.Add(nav);

        var bottom = new StackPanel { Spacing = 4, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Bottom };
        // Icon, tooltip and label come from SidebarOpen at build time, so they swap only after
        // SetSidebarOpen triggers a rebuild.
        var toggle = Ui.IconButton(SidebarOpen ? "panel-left-close" : "panel-left-open", 19, 40, 40,
            SidebarOpen ? "Hide sidebar" : "Show sidebar");
        toggle.Click += (_, _) => ToggleSidebar?.Invoke();
        bottom.Children.Add(toggle);
        var search = Ui.IconButton("search", 19, 40, 40, "Search (Ctrl+K)");
        AutomationProperties.SetAutomationId(search, "rail-search");
        AutomationProperties.SetName(search, "Search");
        search.Click += (_, _) => Host?.OpenSearch();
        bottom.Children.Add(search);
        bottom.Children.Add(Bell());
        // The account affordance: a menu reusing the shell's popover surface.
        var acct = new Button
        {
            Style = Ui.Style("GhostButtonStyle"), Width = 40, Height = 40,
            CornerRadius = new CornerRadius(9), Content = Ui.Avatar(_ws.UserInitials, 26, "#f59e0b"),
        };
        ToolTipService.SetToolTip(acct, "Account");
        AutomationProperties.SetAutomationId(acct, "rail-account");
        AutomationProperties.SetName(acct, "Account");
        acct.Click += (_, _) =>
        {
            // Host is checked at click time, not build time, because it may be set after the rail
            // is built.
            if (Host is null) return;
            // The two numbers given to MenuEntry.Block are the block heights. They are counted
            // with the other entries' heights when the popup is placed.
            List<MenuEntry> entries =
            [
                MenuEntry.Block(AccountHeader, 52),
                MenuEntry.Sep(),
                MenuEntry.Label("Theme"),
                MenuEntry.Block(ThemeSwitch, 48),
                MenuEntry.Sep(),
                new MenuEntry("Workspaces", "building-complex", () => Host?.OpenSettingsAt("workspaces"), Id: "menu-workspaces"),
                new MenuEntry("Join with invite link", "link-2", () => { if (Host is { } h1) PeopleDialogs.JoinInvite(h1); }, Id: "menu-join-invite"),
                new MenuEntry("Settings", "settings", () => Host?.OpenSettings(), Id: "menu-settings"),
                new MenuEntry("Keyboard shortcuts", "keyboard", () => Host?.OpenShortcuts(), Hint: "?", Id: "menu-shortcuts"),
            ];
            if (_signOut is not null)
            {
                entries.Add(MenuEntry.Sep());
                entries.Add(new MenuEntry("Sign out", "log-out", () => _signOut()));
            }
            // TransformToVisual(null) maps the button's top-left corner into window-root
            // coordinates, the space used for the overlay position.
            WPoint ar = acct.TransformToVisual(null).TransformPoint(new WPoint(0, 0));
            // The estimated menu height is the sum of the entry heights plus 14. For example,
            // entries summing to 400 give eh = 414.
            double eh = entries.Sum(i => i.Height) + 14;
            // The point is 6 px right of the button, with Y equal to the button's bottom minus eh.
            // The menu therefore opens upward and ends level with the button's bottom. For a 40×40
            // button at (8, 700) with eh = 414, the point is (54, 326).
            PopupMenu.Show(Host.Overlay, entries, null, false, new WPoint(ar.X + acct.ActualWidth + 6, ar.Y + acct.ActualHeight - eh), "menu-account");
        };
        bottom.Children.Add(acct);
        Grid.SetRow(bottom, 1);
        root.Children.Add(bottom);
        return root;
    }

    private UIElement Bell()
    {
        // Unread is read once per build. Without a Host the count is 0, so no badge is drawn; the
        // Inbox.Changed subscription keeps the value current.
        int n = Host?.Inbox.Unread ?? 0;
        var btn = Ui.IconButton("bell", 19, 40, 40, "Notifications");
        AutomationProperties.SetAutomationId(btn, "rail-bell");
        AutomationProperties.SetName(btn, AuditRules.BellLabel(n));
        // ItemStatus exposes the raw count as "unread=N" for UI automation, separately from the
        // spoken name.
        AutomationProperties.SetItemStatus(btn, "unread=" + n);
        btn.Click += (_, _) => { if (Host is { } h) InboxPopover.Show(h, btn); };
        var g = new Grid { Width = 40, Height = 40 };
        g.Children.Add(btn);
        // The badge exists only for a positive count. IsHitTestVisible = false lets clicks on it
        // reach the bell button underneath. The -2 right margin pushes it slightly past the grid's
        // edge.
        if (n > 0)
            g.Children.Add(new Border
            {
                MinWidth = 16, Height = 16, Padding = new Thickness(4, 0, 4, 0), CornerRadius = new CornerRadius(8),
                Background = Ui.Hex("#ef4444"), BorderBrush = B("BgSidebar"), BorderThickness = new Thickness(2),
                HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Top,
                Margin = new Thickness(0, 2, -2, 0), IsHitTestVisible = false,
                Child = Ui.Text(AuditRules.BadgeText(n), 10, new SolidColorBrush(Colors.White), 600).With(t =>
                {
                    t.HorizontalAlignment = HorizontalAlignment.Center;
                    t.TextTrimming = TextTrimming.None;
                }),
            });
        return g;
    }

    /// <summary>
    /// close is unused here; the parameter is needed to match the block-builder shape that
    /// MenuEntry.Block takes.
    /// </summary>
    private UIElement AccountHeader(Func<string, Brush> b, Action close)
    {
        var p = new StackPanel { Spacing = 2, Padding = new Thickness(10, 8, 10, 8) };
        p.Children.Add(Ui.Text(_ws.UserName, 14, b("Text"), 600));
        // An empty email adds no second line, so the header shows only the name.
        if (_ws.UserEmail.Length > 0)
            p.Children.Add(Ui.Text(_ws.UserEmail, 12.5, b("TextMuted")));
        return p;
    }

    private UIElement ThemeSwitch(Func<string, Brush> b, Action close)
    {
        ThemeMode cur = CurrentTheme?.Invoke() ?? default(ThemeMode);
        var row = new Grid
        {
            ColumnSpacing = 2, Padding = new Thickness(2), Margin = new Thickness(4, 0, 4, 2), Height = 46,
            CornerRadius = new CornerRadius(8), Background = b("BgSubtle"), BorderBrush = b("Border"), BorderThickness = new Thickness(1),
        };
        (ThemeMode Mode, string Label, string Icon)[] items =
        [
            (ThemeMode.Light, "Light", "sun"),
            (ThemeMode.Dark, "Dark", "moon"),
            (ThemeMode.Hybrid, "Hybrid", "contrast"),
            (ThemeMode.System, "System", "monitor"),
        ];
        // Each item adds one equal star column and puts its button in column i, so the four
        // options share the row width evenly.
        for (int i = 0; i < items.Length; i++)
        {
            var (mode, label, icon) = items[i];
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // Only the option equal to cur gets the "Text" brush, the "Bg" background and "
            // (selected)" in its automation name. The others use "TextMuted" and no background.
            bool isCurrent = mode == cur;
            var sp = new StackPanel { Spacing = 3, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            sp.Children.Add(new Icon(icon, 14, isCurrent ? b("Text") : b("TextMuted")) { HorizontalAlignment = HorizontalAlignment.Center });
            sp.Children.Add(Ui.Text(label, 11.5, isCurrent ? b("Text") : b("TextMuted"), 500).With(t => t.HorizontalAlignment = HorizontalAlignment.Center));
            var btn = new Button
            {
                Style = Ui.Style("GhostButtonStyle"), HorizontalAlignment = HorizontalAlignment.Stretch, VerticalAlignment = VerticalAlignment.Stretch,
                Padding = new Thickness(0), CornerRadius = new CornerRadius(6), Content = sp, Background = isCurrent ? b("Bg") : null,
            };
            // For example, the automation id is "theme-hybrid" for the Hybrid option.
            AutomationProperties.SetAutomationId(btn, "theme-" + label.ToLowerInvariant());
            AutomationProperties.SetName(btn, label + (isCurrent ? " (selected)" : ""));
            // The menu is closed before the event is raised, so the popup is dismissed before any
            // theme handler runs.
            btn.Click += (_, _) => { close(); ThemeSelected?.Invoke(mode); };
            Grid.SetColumn(btn, i);
            row.Children.Add(btn);
        }
        return row;
    }

    private UIElement ViewButton(string icon, string label, AppRoute route)
    {
        // cur reflects Route as set by SetRoute; the rail's own clicks never assign it.
        bool cur = Route == route;
        var pill = new StackPanel { Spacing = 3, HorizontalAlignment = HorizontalAlignment.Center };
        pill.Children.Add(new Icon(icon, 20) { HorizontalAlignment = HorizontalAlignment.Center });
        pill.Children.Add(Ui.Text(label, 10.5, B("TextMuted"), 600, 10.5).With(t =>
        {
            t.HorizontalAlignment = HorizontalAlignment.Center;
            // Drop the local foreground so the label follows the toggle's
            // (selected/unselected) foreground.
            t.ClearValue(TextBlock.ForegroundProperty);
        }));
        // Clicking a ToggleButton flips its own IsChecked locally. The checked state shown after
        // the next rebuild comes from Route again.
        var tb = new ToggleButton
        {
            Style = Ui.Style("NavToggleStyle"), Width = 52, Padding = new Thickness(0, 7, 0, 6),
            CornerRadius = new CornerRadius(9), IsChecked = cur, Content = pill,
            HorizontalAlignment = HorizontalAlignment.Center, Foreground = B("TextMuted"),
        };
        // For example, the automation id is "rail-calendar" for the Calendar button.
        AutomationProperties.SetAutomationId(tb, "rail-" + label.ToLowerInvariant());
        AutomationProperties.SetName(tb, label);
        tb.Click += (_, _) => RouteChanged?.Invoke(route);
        var wrap = new Grid { HorizontalAlignment = HorizontalAlignment.Stretch };
        wrap.Children.Add(tb);
        // The current route gets a 3 px accent bar on the left edge of its cell, vertically
        // centred.
        if (cur)
            wrap.Children.Add(new Border
            {
                Width = 3, Height = 27, Background = B("Accent"), HorizontalAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Center, CornerRadius = new CornerRadius(0, 3, 3, 0),
            });
        return wrap;
    }
}

internal static class UiExt
{
    /// <summary>
    /// Runs the action on the instance and returns that same instance, so a configured element can
    /// be passed inline where an expression is required, such as a Child property or an Add call.
    /// </summary>
    public static T With<T>(this T t, Action<T> a) { a(t); return t; }
}
