/*
 * Builds the settings screen as a scrollable two-column grid: a fixed 200-pixel section list on
 * the left and, on the right, the page chosen from _section. Each section row is a button that
 * calls Show with its key. Keys starting with "ws-" open a workspace detail and keep the
 * Workspaces row highlighted. Any key the switch does not match, including "password", falls
 * through to Profile. Page, Card and Field are shared building blocks for the section pages. Theme
 * and accent clicks store the new value and then call Rebuild, so the whole view is redrawn from
 * the saved state.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Native;

namespace Jalrivio.Windows.Views;

/// <summary>Settings: profile/workspaces/appearance/security/notifications/apps
/// on the left, the detail on the right.</summary>
internal sealed partial class SettingsView : ThemedControl
{
    /// <summary>
    /// Reads Host.Overlay on every call, so Host must already be assigned before any page that
    /// builds a dialog button, such as About, is created.
    /// </summary>
    private Jalrivio.Windows.Controls.OverlayHost _h() => Host.Overlay;
    /// <summary>
    /// Assigned by the owner after construction; the null! initialiser only satisfies nullable
    /// analysis, so reading it before assignment would throw.
    /// </summary>
    internal ShellHost Host { get; set; } = null!;

    /// <summary>
    /// Lays out the list and the selected page from the current field values, so the view shows a
    /// different page only when it is built again.
    /// </summary>
    protected override UIElement Build()
    {
        var root = new Grid
        {
            Padding = new Thickness(40, 37, 32, 24),
            ColumnSpacing = 40,
        };
        // Column 0 holds the section list at a fixed 200 pixels, and column 1 takes all remaining
        // width for the page.
        root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(200) });
        root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        // Automation IDs and names let UI Automation clients find the root and each control by a
        // stable key, independent of its visual text.
        AutomationProperties.SetAutomationId(root, "settings-root");
        AutomationProperties.SetName(root, "Settings");

        // Left: section list.
        var nav = new StackPanel { Spacing = 2 };
        nav.Children.Add(Ui.Text("Settings", 20, B("Text"), 700, 28).With(t => t.Margin = new Thickness(0, 0, 0, 20)));
        nav.Children.Add(Ui.Text("Account", 12, B("TextMuted"), 600).With(t => t.Margin = new Thickness(0, 0, 0, 7)));
        nav.Children.Add(NavRow("profile", "user", "Profile"));
        nav.Children.Add(NavRow("workspaces", "building-complex", "Workspaces"));
        nav.Children.Add(NavRow("appearance", "palette", "Appearance"));
        nav.Children.Add(NavRow("password", "lock", "Security"));
        nav.Children.Add(NavRow("notifications", "bell", "Notifications"));
        nav.Children.Add(NavRow("apps", "plug", "Connected apps"));
        nav.Children.Add(Ui.Text("App", 12, B("TextMuted"), 600).With(t => t.Margin = new Thickness(0, 18, 0, 7)));
        nav.Children.Add(NavRow("about", "info", "About"));
        // The admin row exists only when _serverAdmin is true, and the switch below guards
        // "admin-stats" the same way, so a leftover key falls through to Profile.
        if (_serverAdmin) nav.Children.Add(NavRow("admin-stats", "layout-dashboard", "Admin stats"));
        root.Children.Add(nav);

        // Right: the selected page.
        var page = (_section switch
        {
            "workspaces" => WorkspacesList(),
            string s when s.StartsWith("ws-", StringComparison.Ordinal) => WorkspaceDetail(),
            "notifications" => Notifications(),
            "apps" => Apps(),
            "appearance" => Appearance(),
            "about" => About(),
            "admin-stats" when _serverAdmin => AdminStatsPage(),
            _ => Profile(_section == "password"),
        });
        // Stretch plus the star column lets the page fill whatever width the grid gives column 1.
        page.HorizontalAlignment = HorizontalAlignment.Stretch;
        Grid.SetColumn(page, 1);
        root.Children.Add(page);

        // The scroll viewer wraps the whole grid, so the section list scrolls together with a long
        // page.
        return new ScrollViewer { Content = root, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
    }

    private UIElement NavRow(string key, string icon, string label)
    {
        // Marks the row as selected on an exact key match; the Workspaces row also counts as
        // selected while any "ws-" detail is open, e.g. when _section is "ws-team".
        var current = _section == key || (key == "workspaces" && _section.StartsWith("ws-", StringComparison.Ordinal));
        var row = new Grid { ColumnSpacing = 9 };
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15) });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        row.Children.Add(new Icon(icon, 15, current ? B("Accent") : B("TextMuted")) { VerticalAlignment = VerticalAlignment.Center });
        row.Children.Add(Ui.Text(label, 14, current ? B("Accent") : B("Text2"), current ? 500 : 400)
            .With(t => Grid.SetColumn(t, 1)));
        var button = new Button
        {
            Style = Ui.Style("GhostButtonStyle"),
            Height = 32,
            Padding = new Thickness(10, 0, 10, 0),
            CornerRadius = new CornerRadius(7),
            HorizontalAlignment = HorizontalAlignment.Stretch,
            HorizontalContentAlignment = HorizontalAlignment.Stretch,
            Content = row,
            Margin = new Thickness(-8, 0, 8, 0),
            Background = current ? B("AccentSoft") : null,
        };
        // The ID uses the key, not the label, so the Security row is "settings-section-password".
        AutomationProperties.SetAutomationId(button, "settings-section-" + key);
        AutomationProperties.SetName(button, label);
        button.Click += (_, _) => Show(key);
        return button;
    }

    /// <summary>
    /// Returns the open StackPanel so each section appends its own content below the heading. When
    /// _inDetail is set, the title is dropped and the subtitle margins shrink from 5/23 to 0/16.
    /// </summary>
    private StackPanel Page(string title, string sub)
    {
        var page = new StackPanel { Spacing = 0 };
        if (!_inDetail)
            page.Children.Add(Ui.Text(title, 19, B("Text"), 700, 28).With(t => t.Margin = new Thickness(0, 3, 0, 0)));
        page.Children.Add(Ui.Text(sub, 13.5, B("TextMuted"), 400, 20).With(t =>
        { t.TextWrapping = TextWrapping.Wrap; t.TextTrimming = TextTrimming.None; t.Margin = new Thickness(0, _inDetail ? 0 : 5, 0, _inDetail ? 16 : 23); }));
        return page;
    }

    /// <summary>
    /// Shared container for grouped content, using the same elevated background, 1-pixel border, 12
    /// radius and 20 padding on every page.
    /// </summary>
    private Border Card(UIElement content) => new()
    {
        Background = B("BgElevated"),
        BorderBrush = B("Border"),
        BorderThickness = new Thickness(1),
        CornerRadius = new CornerRadius(12),
        Padding = new Thickness(20),
        Child = content,
    };

    /// <summary>
    /// Shows a value as a labelled read-only text box; the id and label become the box's automation
    /// ID and name, not the stack's.
    /// </summary>
    private UIElement Field(string label, string value, string id)
    {
        var stack = new StackPanel
        {
            Spacing = 6,
            Children = { Ui.Text(label, 13, B("Text"), 600) },
        };
        var box = new TextBox
        {
            Text = value,
            IsReadOnly = true,
            Height = 36,
            FontSize = 14,
            Padding = new Thickness(10, 7, 10, 7),
            CornerRadius = new CornerRadius(8),
        };
        AutomationProperties.SetAutomationId(box, id);
        AutomationProperties.SetName(box, label);
        stack.Children.Add(box);
        return stack;
    }

    /// <summary>Theme selection: Light, Dark, Hybrid or System.</summary>
    private FrameworkElement Appearance()
    {
        var page = Page("Appearance",
            "Light, Dark, Hybrid (dark chrome around a light page) or System, which follows Windows.");
        // The theme is read once per build, so the highlighted tile stays the same until a
        // rebuild.
        var selected = _theme();
        var grid = new Grid { ColumnSpacing = 8 };
        // The array order sets the column order; each entry adds one star column, so the four
        // tiles share the width equally.
        var modes = new[] { (ThemeMode.Light, "Light", "sun"), (ThemeMode.Dark, "Dark", "moon"), (ThemeMode.Hybrid, "Hybrid", "contrast"), (ThemeMode.System, "System", "monitor") };
        for (var i = 0; i < modes.Length; i++)
        {
            var (mode, label, icon) = modes[i];
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var chosen = mode == selected;
            var tile = new StackPanel { Spacing = 8, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
            tile.Children.Add(new Icon(icon, 22, chosen ? B("Accent") : B("TextMuted")) { HorizontalAlignment = HorizontalAlignment.Center });
            tile.Children.Add(Ui.Text(label, 13.5, chosen ? B("Accent") : B("Text"), 500)
                .With(t => t.HorizontalAlignment = HorizontalAlignment.Center));
            var button = new Button
            {
                Style = Ui.Style("GhostButtonStyle"),
                Height = 84,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                CornerRadius = new CornerRadius(10),
                Content = tile,
                Background = chosen ? B("AccentSoft") : B("BgElevated"),
                BorderBrush = chosen ? B("Accent") : B("Border"),
                BorderThickness = new Thickness(1),
            };
            // IDs come from the lower-cased label, e.g. "settings-theme-hybrid".
            AutomationProperties.SetAutomationId(button, $"settings-theme-{label.ToLowerInvariant()}");
            AutomationProperties.SetName(button, $"{label}{(chosen ? " (selected)" : "")}");
            // The rebuild after saving is what moves the highlight, since each tile's colours were
            // fixed when it was built.
            button.Click += (_, _) => { _setTheme(mode); Rebuild(); };
            Grid.SetColumn(button, i);
            grid.Children.Add(button);
        }
        page.Children.Add(grid);

        // Accent colour, kept on this device.
        page.Children.Add(Ui.Text("Accent colour", 14, B("Text"), 600).With(t => t.Margin = new Thickness(0, 28, 0, 4)));
        page.Children.Add(Ui.Text("The colour of links, selected rows and buttons. Kept on this device.",
            13, B("TextMuted"), 400).With(t => { t.TextWrapping = TextWrapping.Wrap; t.TextTrimming = TextTrimming.None; t.Margin = new Thickness(0, 0, 0, 12); }));
        var swatches = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 12 };
        AutomationProperties.SetAutomationId(swatches, "settings-accents");
        AutomationProperties.SetName(swatches, "Accent colour");
        // Comparison uses the key that AccentOf returns for the stored setting, not the raw stored
        // string.
        var currentAccent = ShellRules.AccentOf(AppSettings.Accent).Key;
        foreach (var choice in ShellRules.Accents)
        {
            var chosen = choice.Key == currentAccent;
            var dot = new Grid { Width = 28, Height = 28 };
            // X6 formatting gives six upper-case hex digits, zero-padded, so a swatch value of
            // 0x0A0B0C becomes "#0A0B0C".
            dot.Children.Add(new Microsoft.UI.Xaml.Shapes.Ellipse { Fill = Ui.Hex("#" + choice.Swatch.ToString("X6")) });
            if (chosen)
                dot.Children.Add(new Icon("check", 14, new SolidColorBrush(Colors.White))
                { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center });
            // A 38-pixel button with radius 19 is a circle around the 28-pixel dot; the selected
            // swatch also gets a 2-pixel ring in the Text brush.
            var swatch = new global::Microsoft.UI.Xaml.Controls.Button
            {
                Style = Ui.Style("GhostButtonStyle"),
                Width = 38,
                Height = 38,
                Padding = new Thickness(0),
                CornerRadius = new CornerRadius(19),
                Content = dot,
                BorderBrush = chosen ? B("Text") : null,
                BorderThickness = new Thickness(chosen ? 2 : 0),
            };
            AutomationProperties.SetAutomationId(swatch, "settings-accent-" + choice.Key);
            AutomationProperties.SetName(swatch, choice.Label + (chosen ? " (selected)" : ""));
            swatch.Click += (_, _) =>
            {
                // The choice is stored first and then applied to the theme brushes, so the rebuilt
                // view reads the new accent from both.
                AppSettings.Accent = choice.Key;
                ThemeBrushes.ApplyAccent(choice.Key);
                // A rebuild rather than a patch: the accent is drawn all over the chrome.
                Rebuild();
            };
            swatches.Children.Add(swatch);
        }
        page.Children.Add(swatches);

        // Full width, left to the user. A page drops to its readable width while this is off,
        // and fills the window while it is on.
        page.Children.Add(Ui.Text("Page width", 14, B("Text"), 600).With(t => t.Margin = new Thickness(0, 28, 0, 4)));
        page.Children.Add(Ui.Text("Full width lets a page use the whole width of the window; off keeps the page at a readable width. Kept on this device.",
            13, B("TextMuted"), 400).With(t => { t.TextWrapping = TextWrapping.Wrap; t.TextTrimming = TextTrimming.None; t.Margin = new Thickness(0, 0, 0, 12); }));
        // On and off labels are the same, so the visible text does not change when the switch
        // flips.
        var full = new ToggleSwitch { OnContent = "Full width", OffContent = "Full width", IsOn = AppSettings.FullWidth };
        AutomationProperties.SetAutomationId(full, "settings-full-width");
        AutomationProperties.SetName(full, "Full width");
        // Writes the setting on every toggle, including toggles caused by sync below.
        full.Toggled += (_, _) => AppSettings.FullWidth = full.IsOn;
        // Kept in step with the setting, so a change made elsewhere shows up here too.
        Action sync = () => { if (full.IsOn != AppSettings.FullWidth) full.IsOn = AppSettings.FullWidth; };
        // Subscribing on Loaded and unsubscribing on Unloaded keeps the settings event from
        // holding the switch after it leaves the tree. The sync call on load picks up any change
        // made while it was unloaded, and the inequality check skips setting IsOn when it already
        // matches.
        full.Loaded += (_, _) => { AppSettings.FullWidthChanged += sync; sync(); };
        full.Unloaded += (_, _) => AppSettings.FullWidthChanged -= sync;
        page.Children.Add(full);
        return page;
    }

    /// <summary>Version and legal links, and where a report goes.</summary>
    private FrameworkElement About()
    {
        var page = Page("About", "This app and the server it talks to.");
        string core;
        // A throwing core call shows "unavailable" instead of stopping the page from building.
        try { core = NvCore.CoreVersion(); }
        catch (Exception) { core = "unavailable"; }
        var version = typeof(SettingsView).Assembly.GetName().Version?.ToString(3) ?? "0.0.1";
        var facts = new StackPanel { Spacing = 14 };
        // A null _server is shown as "offline sample data".
        facts.Children.Add(Line("Server", _server ?? "offline sample data", "settings-server"));
        facts.Children.Add(Line("App version", "Native preview " + version, "settings-version"));
        facts.Children.Add(Line("Core version", core, "settings-core"));
        facts.Children.Add(LegalLine());
        page.Children.Add(Card(facts));

        // Reporting a problem goes to the team behind the app.
        var help = new StackPanel { Spacing = 10 };
        help.Children.Add(Ui.Text("Help", 15, B("Text"), 700, 22));
        help.Children.Add(Ui.Text("A bug, an idea or something confusing? It goes to the Jalrivio team.",
            13, B("TextMuted"), 400, 18).With(t => { t.TextWrapping = TextWrapping.Wrap; t.TextTrimming = TextTrimming.None; }));
        // The button is built through the overlay host from _h(), so Host must be set before About
        // runs.
        var feedback = Dialogs.Btn(_h(), "Send feedback", false, false, "settings-feedback");
        feedback.HorizontalAlignment = HorizontalAlignment.Left;
        // The click uses a null-conditional call, so the button does nothing if Host is null when
        // it is clicked.
        feedback.Click += (_, _) => Host?.OpenFeedback();
        help.Children.Add(feedback);
        page.Children.Add(Card(help).With(c => c.Margin = new Thickness(0, 17, 0, 0)));
        return page;
    }
}
