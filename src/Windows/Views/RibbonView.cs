/*
 * Builds a ribbon strip from route-dependent Group and Item records and keeps its buttons in step
 * with the note editor. Update stores route, density, task view, page flag and width, and rebuilds
 * only when one of these or the width fitter's result changes. Build clears per-build state,
 * BuildCore lays out left groups, the right cluster and the hide chevron, and MakeButton turns
 * each Item into a wired button. Editor-bound buttons are kept in _bound so RefreshStates, fired
 * by focus and undo events, can re-enable and re-check them. Other clicks run editor commands
 * directly or surface through the public events.
 */
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using Jalrivio.Native;
using Jalrivio.Windows.Controls;
using static Jalrivio.Windows.Controls.Ui;
using Windows.UI;

namespace Jalrivio.Windows.Views;

/// <summary>
/// The ribbon: one horizontal strip of grouped buttons whose groups follow the route.
/// Three densities — <c>Compact</c> (the default), <c>Full</c> (group names and word labels)
/// and <c>Smallest</c>. The strip can be collapsed to a one-line summary of its groups.
/// </summary>
internal sealed class RibbonView : ThemedControl
{
    /// <summary>
    /// Ink bar state at the last build, so OnInkChanged rebuilds only when the Draw button's
    /// Pressed look is out of date.
    /// </summary>
    bool _drawShown;

    /// <summary>
    /// Every editor-bound button from the current build, with its tip and optional Spec.
    /// RefreshStates walks this list, and Build clears it so buttons from a discarded tree are
    /// never updated.
    /// </summary>
    readonly List<(ButtonBase Button, string Tip, Spec? Spec)> _bound = [];
    // Block-type button label — kept live by RefreshStates.
    Button? _blockButton;
    /// <summary>
    /// Text of the "Normal ▾" text-style dropdown. It is null until MakeButton builds a BlockType
    /// item.
    /// </summary>
    TextBlock? _blockLabel;
    /// <summary>
    /// Last positive width passed to Update. It feeds the fitter and the per-group word decision.
    /// </summary>
    double _width;
    /// <summary>
    /// Fitter result the current tree was built with. Update compares a fresh fit against it to
    /// decide whether a rebuild is needed.
    /// </summary>
    Jalrivio.Windows.Text.RibbonTight _tight;
    /// <summary>
    /// Table state seen by the last RefreshStates. It decides whether NotesGroups adds the Table
    /// group and drops the Insert group's Table button.
    /// </summary>
    bool _inTable;
    /// <summary>
    /// Drives the Header row toggle's Pressed state, since that toggle has no Spec predicate to
    /// refresh it live.
    /// </summary>
    bool _tableHeader;
    /// <summary>
    /// Drives whether "Split cell" is enabled, both at build time and in RefreshStates.
    /// </summary>
    bool _tableSplit;
    /// <summary>
    /// Changed only through Update, which rebuilds when it differs.
    /// </summary>
    public RibbonMode Mode { get; private set; } = RibbonMode.Compact;
    /// <summary>
    /// False when the selected notes node is a section rather than a page. Left then shows
    /// SectionGroups, and Right returns no items.
    /// </summary>
    public bool HasPage { get; private set; } = true;
    /// <summary>
    /// Whether the group being built shows its word labels; set per group from the width fitter.
    /// </summary>
    bool _groupWords = true;

    /// <summary>
    /// Subscribes to the static editor focus and page undo events so bound buttons track them.
    /// </summary>
    public RibbonView()
    {
        BoxTextView.FocusedStateChanged += RefreshStates;
        PageView.UndoStateChanged += RefreshStates;
        // The shared ink tool is subscribed only while the view is in the tree. Unloaded removes
        // the handler, so the shared object stops calling a detached view.
        Loaded += (_, _) => { Jalrivio.Windows.Data.InkTool.Shared.Changed += OnInkChanged; };
        Unloaded += (_, _) => { Jalrivio.Windows.Data.InkTool.Shared.Changed -= OnInkChanged; };
    }

    /// <summary>
    /// Rebuilds only on a real change of the ink bar's open state, and records that state first so
    /// the rebuilt Draw toggle and the next comparison agree.
    /// </summary>
    void OnInkChanged()
    {
        if (_drawShown == Jalrivio.Windows.Data.InkTool.Shared.BarOpen) return;
        _drawShown = Jalrivio.Windows.Data.InkTool.Shared.BarOpen;
        Rebuild();
    }

    /// <summary>Live state: selection marks light their icons, undo/redo track their
    /// stacks. Every control that binds echoes the editor's <c>selectionState</c>.</summary>
    static bool Mark(ViewActive a, ViewMarkKind k) => a.Marks.Any(m => m.Kind == k);

    /// <summary>
    /// Runs only on the Notes route, the only route where MakeButton binds anything. It first
    /// tracks table state, then pushes enabled and checked state into every bound button and the
    /// block-type label.
    /// </summary>
    void RefreshStates()
    {
        if (Route != AppRoute.Notes) return;
        var f = BoxTextView.Focused;
        var active = f?.Active;
        // Table state comes from the focused editor, or from BoxTextView.Target when nothing has
        // focus. A null result means the caret is outside any table.
        var table = (f ?? BoxTextView.Target)?.TableStateNow();
        bool inTable = table is not null;
        bool hdr = table?.HeaderRow ?? false, split = table?.CanSplit ?? false;
        // A rebuild is needed only when table presence, the header flag or split capability
        // changes. These reshape the strip or set build-time states such as Header row's Pressed
        // and Split cell's Disabled.
        bool changed = inTable != _inTable || hdr != _tableHeader || split != _tableSplit;
        _inTable = inTable;
        _tableHeader = hdr;
        _tableSplit = split;
        if (changed)
            DispatcherQueue.TryEnqueue(Rebuild);
        foreach (var (b, tip, spec) in _bound)
        {
            // Undo and Redo track the PAGE's the way the other controls track the editor's.
            if (tip == "Undo") b.IsEnabled = PageView.Current?.CanUndo(true) ?? (f?.CanUndo ?? false);
            else if (tip == "Redo") b.IsEnabled = PageView.Current?.CanUndo(false) ?? (f?.CanRedo ?? false);
            else
            {
                // With an editor focused, every other bound button is enabled, except "Split
                // cell", which also needs the table to allow splitting. With no focus, all of them
                // are disabled, overriding their build-time Disabled flags.
                b.IsEnabled = f is not null && (tip != "Split cell" || _tableSplit);
                // Only toggles whose Spec has an Active predicate are re-checked. For example,
                // "Numbered list" is lit while active.List is "orderedList", and everything is
                // unlit when the editor reports no active state.
                if (b is ToggleButton tb && spec?.Active is { } sel)
                    tb.IsChecked = active is not null && sel(active);
            }
        }
        // The text-style dropdown follows focus the same way as the other bound buttons.
        if (_blockButton is not null) _blockButton.IsEnabled = f is not null;
        // Maps the caret's block to the dropdown text. For example, heading level 2 shows "Heading
        // 2", a code block shows "Code", a quote (either InQuote or a blockquote block) shows
        // "Quote", and anything else shows "Normal".
        if (_blockLabel is not null)
            _blockLabel.Text = active is null ? "Normal"
                : active.Block == "heading" ? "Heading " + active.HeadingLevel
                : active.Block == "codeBlock" ? "Code"
                : active.InQuote || active.Block == "blockquote" ? "Quote"
                : "Normal";
    }

    /// <summary>Text-colour flyout with a live swatch per name — the swatch IS the colour,
    /// core's hex fed straight in, so it can't drift.</summary>
    MenuFlyout TextColourMenu(bool highlight = false)
    {
        // One menu serves both text colour and highlight. The theme is read once, so swatches
        // reflect the theme at the moment the menu is built.
        var f = new MenuFlyout();
        bool dark = ActualTheme == ElementTheme.Dark;
        string kind = highlight ? "highlight" : "text";
        void Item(string label, string? name)
        {
            var m = new MenuFlyoutItem { Text = label };
            // Highlight items get a square swatch only for named colours, so "Default" has no
            // icon. Text items get an "A" whenever TextColors.Text yields a hex for the name.
            if (highlight)
            {
                if (name is not null) m.Icon = new FontIcon
                {
                    Glyph = "■", FontSize = 14,
                    Foreground = Hex(Jalrivio.Windows.Text.TextColors.Highlight(name, dark))
                };
            }
            else if (Jalrivio.Windows.Text.TextColors.Text(name, dark) is { } hex)
                m.Icon = new FontIcon
                {
                    Glyph = "A", FontWeight = new global::Windows.UI.Text.FontWeight(700), FontSize = 14,
                    Foreground = Hex(hex)
                };
            // Builds ids such as "colour-highlight-default" for the first highlight item or
            // "colour-text-" plus a colour name.
            AutomationProperties.SetAutomationId(m, "colour-" + kind + "-" + (name ?? "default"));
            AutomationProperties.SetName(m, label);
            m.Click += (_, _) =>
            {
                var target = BoxTextView.Target;
                // TextColors.Command turns the highlight flag and name into the editor command and
                // its args. After running, the editor is refocused so typing continues there.
                var (cmd, args) = Jalrivio.Windows.Text.TextColors.Command(highlight, name);
                target?.RunCommand(cmd, args);
                target?.Focus(FocusState.Programmatic);
            };
            f.Items.Add(m);
        }
        Item("Default", null);
        foreach (var n in Jalrivio.Windows.Text.TextColors.Names)
            Item(char.ToUpperInvariant(n[0]) + n[1..], n);
        return f;
    }

    /// <summary>The Import tab's one flyout now holds both sources, each labelled with the
    /// format it brings in.</summary>
    MenuFlyout ImportMenu()
    {
        // Both entries surface as Invoked strings for the host to act on, rather than editor
        // commands.
        var f = new MenuFlyout();
        var one = new MenuFlyoutItem { Text = "From OneNote…" };
        AutomationProperties.SetAutomationId(one, "import-onenote");
        AutomationProperties.SetName(one, "From OneNote…");
        one.Click += (_, _) => Invoked?.Invoke("Import OneNote");
        f.Items.Add(one);
        var md = new MenuFlyoutItem { Text = "Markdown files…" };
        AutomationProperties.SetAutomationId(md, "import-markdown-files");
        AutomationProperties.SetName(md, "Markdown files…");
        md.Click += (_, _) => Invoked?.Invoke("Import Markdown");
        f.Items.Add(md);
        return f;
    }

    /// <summary>The table ribbon's Tools flyout.</summary>
    MenuFlyout TableToolsMenu()
    {
        // Entries come from TableTools.Menu in order. An entry with an empty command becomes a
        // separator instead of a clickable item.
        var f = new MenuFlyout();
        foreach (var (label, cmd, args) in Jalrivio.Windows.Text.TableTools.Menu)
        {
            if (cmd.Length == 0)
            {
                f.Items.Add(new MenuFlyoutSeparator());
                continue;
            }
            var it = new MenuFlyoutItem { Text = label };
            // Automation ids are "table-" plus the slugged label.
            AutomationProperties.SetAutomationId(it, "table-" + PopupMenu.Slug(label));
            AutomationProperties.SetName(it, label);
            it.Click += (_, _) =>
            {
                var t = BoxTextView.Target;
                switch (cmd)
                {
                    // "pickSlash" entries carry a JSON object whose "title" property is handed to
                    // RibbonInsert. Merges go through MergeCells, where false merges right and
                    // true merges down. All else runs as a plain editor command.
                    case "pickSlash": t?.RibbonInsert(System.Text.Json.JsonDocument.Parse(args).RootElement.GetProperty("title").GetString() ?? ""); break;
                    case "mergeRight": t?.MergeCells(false); break;
                    case "mergeDown": t?.MergeCells(true); break;
                    default: t?.RunCommand(cmd, args); break;
                }
                t?.Focus(FocusState.Programmatic);
            };
            f.Items.Add(it);
        }
        // "Split cell" is only enabled while the current table can split.
        f.Opening += (_, _) =>
        {
            // Split availability is read again on each opening, because the flyout is built once
            // per rebuild while the caret can move between tables in the meantime.
            var ts = BoxTextView.Target?.TableStateNow();
            foreach (var mi in f.Items.OfType<MenuFlyoutItem>())
                if (mi.Text == "Split cell") mi.IsEnabled = ts?.CanSplit ?? false;
        };
        return f;
    }

    /// <summary>
    /// Builds the Page colour or Rule lines flyout; any tip other than "Page colour" gets the rule
    /// options. Picking "grey" shows "Grey", has id "page-colour-grey" and raises
    /// PageSettingChosen("colour", "grey").
    /// </summary>
    MenuFlyout PageMenu(string tip)
    {
        var f = new MenuFlyout();
        bool colour = tip == "Page colour";
        var options = colour
            ? new[] { "none", "yellow", "green", "blue", "purple", "pink", "grey" }
            : new[] { "none", "lines", "grid" };
        foreach (var option in options)
        {
            // Each click handler captures its own option value.
            var o = option;
            var it = new MenuFlyoutItem { Text = char.ToUpperInvariant(o[0]) + o[1..] };
            AutomationProperties.SetAutomationId(it, (colour ? "page-colour-" : "rule-lines-") + o);
            AutomationProperties.SetName(it, it.Text);
            it.Click += (_, _) => PageSettingChosen?.Invoke(colour ? "colour" : "rules", o);
            f.Items.Add(it);
        }
        return f;
    }

    /// <summary>The text-style flyout — block types ride the same commands the keybinds use.</summary>
    void BlockTypeMenu(Button b)
    {
        // Items target BoxTextView.Target and then refocus it, so the caret returns to the editor
        // after a pick.
        var f = new MenuFlyout();
        void M(string text, string cmd, string args = "{}")
        {
            var it = new MenuFlyoutItem { Text = text };
            AutomationProperties.SetAutomationId(it, "block-" + PopupMenu.Slug(text));
            AutomationProperties.SetName(it, text);
            it.Click += (_, _) =>
            {
                var t = BoxTextView.Target;
                switch (cmd)
                {
                    // Callout and Toggle are not editor commands. Their JSON args carry a "title"
                    // that is passed to RibbonInsert, the same path the table tools use.
                    case "pickSlash": t?.RibbonInsert(System.Text.Json.JsonDocument.Parse(args).RootElement.GetProperty("title").GetString() ?? ""); break;
                    default: t?.RunCommand(cmd, args); break;
                }
                t?.Focus(FocusState.Programmatic);
            };
            f.Items.Add(it);
        }
        M("Normal", "setParagraph");
        // Heading items share one command and differ only in the level carried in args.
        M("Heading 1", "setHeading", "{\"level\":1}");
        M("Heading 2", "setHeading", "{\"level\":2}");
        M("Heading 3", "setHeading", "{\"level\":3}");
        M("Quote", "toggleQuote");
        M("Code block", "toggleCodeBlock");
        M("Callout", "pickSlash", "{\"title\":\"Callout\"}");
        M("Toggle", "pickSlash", "{\"title\":\"Toggle\"}");
        // The flyout is attached to the dropdown passed in by MakeButton.
        b.Flyout = f;
    }

    /// <summary>One ribbon control's fixed behaviour — built here, bound with the rest.</summary>
    sealed record Spec(string Command, string Args = "{}", Func<ViewActive, bool>? Active = null);

    /// <summary>
    /// A ribbon control's look and role. Tip doubles as the tooltip and the lookup key for Specs
    /// and click wiring. Word is the optional visible label, Menu adds a chevron, Bar adds a colour
    /// bar under the icon, BlockType selects the text-style dropdown, and Id overrides the
    /// automation id.
    /// </summary>
    sealed record Item(string Icon, string Tip, bool Disabled = false, string? Word = null, bool Menu = false,
        bool Pressed = false, string? Bar = null, bool BlockType = false, string? Id = null);

    /// <summary>
    /// Name is shown under the buttons in Full mode, joined into the collapsed summary, and "Table"
    /// marks the context group.
    /// </summary>
    sealed record Group(string Name, IReadOnlyList<Item> Items);

    /// <summary>
    /// Keyed by Item.Tip. A tip found here becomes an editor-bound button that runs Command with
    /// Args. When Active is present, the button becomes a toggle lit from the editor's active
    /// state, for example Bold while the marks include Bold.
    /// </summary>
    static readonly Dictionary<string, Spec> Specs = new()
    {
        ["Bold"] = new("toggleMark", "{\"mark\":\"bold\"}", a => Mark(a, ViewMarkKind.Bold)),
        ["Italic"] = new("toggleMark", "{\"mark\":\"italic\"}", a => Mark(a, ViewMarkKind.Italic)),
        ["Underline"] = new("toggleMark", "{\"mark\":\"underline\"}", a => Mark(a, ViewMarkKind.Underline)),
        ["Strikethrough"] = new("toggleMark", "{\"mark\":\"strike\"}", a => Mark(a, ViewMarkKind.Strike)),
        ["Bulleted list"] = new("toggleBulletList", Active: a => a.List == "bulletList"),
        ["Numbered list"] = new("toggleOrderedList", Active: a => a.List == "orderedList"),
        ["Decrease indent"] = new("outdent"),
        ["Increase indent"] = new("indent"),
        ["Task"] = new("convertToTask"),
        ["Table"] = new("insertTable", "{\"rows\":3,\"cols\":3,\"header\":true}"),
        ["Insert row above"] = new("addRowBefore"),
        ["Insert row below"] = new("addRowAfter"),
        ["Insert column left"] = new("addColumnBefore"),
        ["Insert column right"] = new("addColumnAfter"),
        ["Header row"] = new("toggleHeaderRow"),
        ["Split cell"] = new("splitCell"),
        ["Delete row"] = new("deleteRow"),
        ["Delete column"] = new("deleteColumn"),
        ["Delete table"] = new("deleteTable"),
    };

    /// <summary>
    /// Changed only through Update. It selects which groups Left and Right produce.
    /// </summary>
    public AppRoute Route { get; private set; }
    public Jalrivio.Windows.Data.TaskViewKind TaskView { get; private set; }
    /// <summary>
    /// Raised with the tip of an unbound button, such as "New page", "Print" or "Today", and with
    /// "Import OneNote" or "Import Markdown" from the import flyout.
    /// </summary>
    public event Action<string>? Invoked;
    /// <summary>
    /// Raised on the Tasks and Calendar routes for menu items, passing the tip and the button as an
    /// anchor for the host's menu.
    /// </summary>
    public event Action<string, FrameworkElement>? MenuRequested;
    /// <summary>
    /// First argument is "colour" or "rules", second the chosen option in lower case.
    /// </summary>
    public event Action<string, string>? PageSettingChosen;
    public event Action<FrameworkElement>? OutlineRequested;
    /// <summary>
    /// Set only by the hide chevron and the Show ribbon button, each of which rebuilds.
    /// </summary>
    public bool Collapsed { get; private set; }

    /// <summary>
    /// Forces a rebuild for state the view cannot observe, such as Calendar or Tasks filter Pressed
    /// flags.
    /// </summary>
    public void Refresh() => Rebuild();

    /// <summary>
    /// A width of zero or less keeps the previously stored width, so callers can update route and
    /// mode without measuring.
    /// </summary>
    public void Update(AppRoute route, RibbonMode mode, Jalrivio.Windows.Data.TaskViewKind view,
        bool hasPage = true, double width = 0)
    {
        // Only a real layout change rebuilds — the shell sends these on every mouse-up
        // (selection sync) and `Rebuild` recreates the control. Rebuilding here tore a
        // ribbon button out of the tree between its PointerPressed and PointerReleased,
        // so the click never reached the button that started it.
        bool same = route == Route && mode == Mode && view == TaskView && hasPage == HasPage;
        // The new values are stored before the fit check so FitNow measures the incoming layout.
        // For example, the same route with a width that now crosses a fitter threshold still
        // rebuilds.
        Route = route;
        Mode = mode;
        TaskView = view;
        HasPage = hasPage;
        // Stored only when positive.
        if (width > 0) _width = width;
        // Rebuilds only when a layout input or the fitter's result changed.
        if (same && FitNow() == _tight) return;
        Rebuild();
    }

    /// <summary>Bar groups shaped for the width fitter.</summary>
    static Jalrivio.Windows.Text.RibbonShape Shape(Item it) =>
        new(it.BlockType, it.Bar is not null, it.Menu, it.Word);

    /// <summary>
    /// While collapsed, this returns the stored result, so width changes alone never rebuild the
    /// summary line. Otherwise it builds the current groups and right items just to measure them.
    /// </summary>
    Jalrivio.Windows.Text.RibbonTight FitNow() => Collapsed ? _tight : Jalrivio.Windows.Text.RibbonRules.Fit(
        Left().Select(g => new Jalrivio.Windows.Text.RibbonGroupShape(g.Items.Select(Shape).ToList(), IsContext(g))).ToList(),
        Right().Select(Shape).ToList(),
        Mode == RibbonMode.Full, Mode == RibbonMode.Smallest, _width);

    /// <summary>
    /// Only the "Table" group on a notes page, with the caret in a table, counts as context. That
    /// gets it the tinted frame and its own word decision.
    /// </summary>
    bool IsContext(Group g) => _inTable && Route == AppRoute.Notes && HasPage && g.Name == "Table";

    /// <summary>
    /// Routes other than Tasks, Calendar and Settings fall to the notes branch.
    /// </summary>
    IReadOnlyList<Group> Left()
    {
        // Calendar Pressed flags read CalendarMonthView's static state at build time. For example,
        // Tags is lit while any tag filter is set and Team while a team is chosen.
        return Route switch
        {
            AppRoute.Tasks => TasksGroups(),
            AppRoute.Calendar =>
            [
                new("New", [new("plus", "New task", false, "New task")]),
                new("Navigate", [new("calendar-days", "Today"), new("chevron-left", "Previous"), new("chevron-right", "Next")]),
                new("View", [
                    new("calendar-range", "Week", Pressed: CalendarMonthView.Week),
                    new("calendar-days", "Month", Pressed: !CalendarMonthView.Week)]),
                new("Filter", [
                    new("user", "Mine", Pressed: !CalendarMonthView.Everyone),
                    new("users", "Everyone", Pressed: CalendarMonthView.Everyone),
                    new("tag", "Tags", Menu: true, Pressed: CalendarMonthView.Tags.Count > 0),
                    new("users-round", "Team", Menu: true, Pressed: CalendarMonthView.Team is not null)]),
            ],
            AppRoute.Settings => [new("Settings", [new("arrow-left", "Back", false, "Back")])],
            // A non-page node is a section: New and Import only.
            _ => HasPage ? NotesGroups() : SectionGroups(),
        };
    }

    /// <summary>The section ribbon — New / Import.</summary>
    IReadOnlyList<Group> SectionGroups() =>
    [
        new Group("New", [new("file-plus", "New page", false, "New page"),
            new("layout-template", "New page from template", false, "From template"),
            new("folder-plus", "New section", false, "New section"),
            new("book-plus", "New notebook", false, "New notebook")]),
        new Group("Import", [new Item("upload", "Import", false, "Import", true)]),
    ];

    /// <summary>
    /// The order is Text, Lists, Insert, Table only while in a table, then Page and View. All
    /// editing items start disabled until RefreshStates sees a focused editor.
    /// </summary>
    IReadOnlyList<Group> NotesGroups()
    {
        var groups = new List<Group>
        {
            new("Text", [
                new("pilcrow", "Normal", Disabled: true, Menu: true, BlockType: true),
                new("letter-b", "Bold", Disabled: true), new("italic", "Italic", Disabled: true),
                new("underline", "Underline", Disabled: true),
                new("strikethrough", "Strikethrough", Disabled: true),
                new("baseline", "Text colour", Disabled: true, Bar: "text"),
                new("highlighter", "Highlight", Disabled: true, Bar: "hl"),
                new("remove-formatting", "Clear formatting", Disabled: true)]),
            new("Lists", [
                new("list", "Bulleted list", Disabled: true), new("list-ordered", "Numbered list", Disabled: true),
                new("list-indent-decrease", "Decrease indent", Disabled: true),
                new("list-indent-increase", "Increase indent", Disabled: true),
                new("circle-check", "Task", Disabled: true, Word: "Task", Menu: true)]),
            new("Insert", [
                .. _inTable ? Array.Empty<Item>() : new Item[] { new("table", "Table", Disabled: true, Word: "Table") },
                new("image-plus", "Picture", Disabled: true, Word: "Picture"),
                new("paperclip", "File", Disabled: true, Word: "File"),
                new("link-2", "Link", Disabled: true),
                new("file-symlink", "Link to page", Disabled: true),
                new("minus", "Divider", Disabled: true),
            ]),
        };
        // Inserting here keeps the Table group directly after Insert, whose Table button was
        // dropped for the same condition.
        if (_inTable) groups.Add(TableGroup());
        groups.AddRange(
        [
            new Group("Page", [
                new("paint-bucket", "Page colour"),
                new("rows-3", "Rule lines"),
                new("layout-template", "Templates"),
                new("printer", "Print")]),
            new Group("View", [
                new("list-tree", "Outline", Word: "Outline"),
                new("move-horizontal", "Full width", Pressed: Jalrivio.Windows.Data.AppSettings.FullWidth)]),
        ]);
        // Page and View items are not editor-bound, so they stay enabled and route through
        // Invoked, flyouts or OutlineRequested.
        return groups;
    }

    /// <summary>
    /// The table group — shown while the caret is in a table, in place of the Insert
    /// group's Table button.
    /// </summary>
    Group TableGroup() => new("Table",
    [
        new("between-horizontal-start", "Insert row above", Disabled: true),
        new("between-horizontal-end", "Insert row below", Disabled: true, Id: "ribbon-add-row"),
        new("between-vertical-start", "Insert column left", Disabled: true),
        new("between-vertical-end", "Insert column right", Disabled: true, Id: "ribbon-add-column"),
        new("panel-top", "Header row", Disabled: true, Pressed: _tableHeader),
        new("table-cells-merge", "Merge cells", Disabled: true),
        new("table-cells-split", "Split cell", Disabled: !_tableSplit),
        new("rows-3", "Delete row", Disabled: true),
        new("columns-3", "Delete column", Disabled: true),
        new("trash", "Delete table", Disabled: true),
        new("table", "Table tools", Disabled: true, Menu: true),
    ]);

    /// <summary>
    /// Set by the host and read on each TasksGroups call. When it is unset, nothing task-related is
    /// lit, and Clear filters and Save view are disabled.
    /// </summary>
    public Func<Jalrivio.Windows.Data.TaskViewState>? TaskState { get; set; }

    /// <summary>
    /// Reads the task state once per build. Pressed flags show non-default state: Group and Sort
    /// are lit when not grouped or sorted by due date, and More filters is lit when any of its six
    /// folded filters is on.
    /// </summary>
    Group[] TasksGroups()
    {
        var st = TaskState?.Invoke();
        return
        [
            new("New", [new("plus", "New task", Word: "New task")]),
            new("Show", [
                new("sun", "Today", Pressed: TaskView == Jalrivio.Windows.Data.TaskViewKind.Today),
                new("calendar-range", "Upcoming", Pressed: TaskView == Jalrivio.Windows.Data.TaskViewKind.Upcoming),
                new("inbox", "My Tasks", Pressed: TaskView == Jalrivio.Windows.Data.TaskViewKind.MyTasks),
                new("list-checks", "All tasks", Pressed: TaskView == Jalrivio.Windows.Data.TaskViewKind.All),
            ]),
            new("Organise", [
                new("layers", "Group", Menu: true,
                    Pressed: st is not null && st.Group != Jalrivio.Windows.Data.TaskGrouping.Due),
                new("arrow-up-down", "Sort", Menu: true,
                    Pressed: st is not null && st.Sort != Jalrivio.Windows.Data.TaskSort.Due),
            ]),
            new("Filter", [
                new("eye", "Status", Disabled: TaskView != Jalrivio.Windows.Data.TaskViewKind.All,
                    Menu: true, Pressed: st is not null && st.IsOn("status")),
                new("user", "Assignee", Menu: true, Pressed: st is not null && st.IsOn("assignee")),
                new("tag", "Tags", Menu: true, Pressed: st is not null && st.IsOn("tags")),
                new("users-round", "Team", Menu: true, Pressed: st is not null && st.IsOn("team")),
                new("flag", "Priority", Menu: true, Pressed: st is not null && st.IsOn("priority")),
                // Due / Source / No tags / Notebook / Section / Assigned by folded in here —
                // lit while any of them filters.
                new("sliders-horizontal", "More filters", Menu: true,
                    Pressed: st is not null && (st.IsOn("due") || st.IsOn("source") || st.IsOn("notags") || st.IsOn("notebook") || st.IsOn("section"))
                        || st is not null && st.IsOn("assignedby")),
                new("funnel-x", "Clear filters", Disabled: st is null || !st.AnyFilter),
            ]),
            new("Views", [
                new("bookmark", "Saved views", Menu: true),
                new("bookmark-plus", "Save view", Disabled: TaskView != Jalrivio.Windows.Data.TaskViewKind.All || st is null || st.IsDefault, Word: "Save view"),
            ]),
            new("Print", [new("printer", "Print")]),
        ];
    }

    /// <summary>
    /// The right cluster, Draw, Undo and Redo, exists only on a notes page. Undo and Redo are then
    /// enabled live by RefreshStates.
    /// </summary>
    IReadOnlyList<Item> Right()
    {
        if (Route != AppRoute.Notes || !HasPage) return [];
        return
        [ new("pen", "Draw", Pressed: Jalrivio.Windows.Data.InkTool.Shared.BarOpen),
          new("undo-2", "Undo", Disabled: true), new("redo-2", "Redo", Disabled: true) ];
    }

    /// <summary>
    /// Resets per-build state so bindings and labels point only at the new controls, and records
    /// the ink state the Draw toggle is built with.
    /// </summary>
    protected override UIElement Build()
    {
        _bound.Clear();
        _blockButton = null;
        _blockLabel = null;
        _drawShown = Jalrivio.Windows.Data.InkTool.Shared.BarOpen;
        var root = BuildCore();
        // Runs after the tree exists so fresh buttons get their enabled and checked state
        // immediately, instead of waiting for the next focus or undo event.
        RefreshStates();
        return root;
    }

    /// <summary>
    /// The fitter result is recorded here before any button is made, because MakeButton and
    /// ContextFrame size themselves from it.
    /// </summary>
    UIElement BuildCore()
    {
        bool full = Mode == RibbonMode.Full;
        bool smallest = Mode == RibbonMode.Smallest;
        _tight = FitNow();
        // Whether a context group exists anywhere in the strip. It is passed to the word decision
        // of every group, including the right cluster.
        bool context = _inTable && Route == AppRoute.Notes && HasPage;
        var host = new Grid
        {
            Padding = Collapsed ? new Thickness(16, 0, 10, 0)
                : full ? new Thickness(12, 6, 10, 3)
                : smallest ? new Thickness(6, 5, 4, 5)
                : new Thickness(12, 5, 10, 5),
        };
        // Collapsed mode keeps only the padding chosen above and skips the columns.
        if (Collapsed) return BuildCollapsed(host);
        // The star column holds the groups, and the auto column keeps the right cluster at its
        // natural width at the far edge.
        host.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        host.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        var left = new StackPanel { Orientation = Orientation.Horizontal, VerticalAlignment = VerticalAlignment.Center };
        var groups = Left();
        for (int g = 0; g < groups.Count; g++)
        {
            // Separators go between groups, never before the first.
            if (g > 0) left.Children.Add(Separator(full));
            // Each group decides its own label width, not one flag for the whole strip.
            _groupWords = Jalrivio.Windows.Text.RibbonRules.Words(full, _width, context, IsContext(groups[g]));
            left.Children.Add(IsContext(groups[g]) ? ContextFrame(BuildGroup(groups[g], full), full) : BuildGroup(groups[g], full));
        }
        host.Children.Add(new Border { Child = left,
            Margin = new Thickness(0, 0, 8, 0), HorizontalAlignment = HorizontalAlignment.Stretch });

        // Right-hand cluster + the perpetual up chevron closing the bar.
        var right = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Top };
        Grid.SetColumn(right, 1);
        var rightGroups = Right();
        _groupWords = Jalrivio.Windows.Text.RibbonRules.Words(full, _width, context, false);
        // The right items are wrapped as a "History" group, whose name shows only in Full mode.
        if (rightGroups.Count > 0) right.Children.Add(BuildGroup(new Group("History", rightGroups), full));

        var chevron = IconButton("chevron-up", 16, 28, 28, "Hide ribbon");
        chevron.Margin = new Thickness(smallest ? 2 : 8, full ? 4 : 4, 0, 0);
        // Collapsing rebuilds into the summary line. FitNow then stops refitting until the strip
        // is shown again.
        chevron.Click += (_, _) => { Collapsed = true; Rebuild(); };
        right.Children.Add(chevron);

        host.Children.Add(right);
        return host;
    }

    /// <summary>The strip rolled away: the group names and a slim "Show ribbon" with a down chevron.</summary>
    UIElement BuildCollapsed(Grid host)
    {
        // The collapsed bar lists the group names. On a notes page outside a table it reads "Text
        // · Lists · Insert · Page · View".
        host.Height = 30;
        var labels = string.Join(" · ", Left().Select(g => g.Name));
        host.Children.Add(Ui.Text(labels, 11.5, B("TextMuted"), 400)
            .With(t => t.HorizontalAlignment = HorizontalAlignment.Left));
        var show = new Button { Style = Ui.Style("GhostButtonStyle"), Height = 26,
            Padding = new Thickness(8, 0, 6, 0), HorizontalAlignment = HorizontalAlignment.Right, FontSize = 12.5 };
        show.Content = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4,
            Children = { new TextBlock { Text = "Show ribbon", FontSize = 12.5, FontWeight = new global::Windows.UI.Text.FontWeight(500), VerticalAlignment = VerticalAlignment.Center },
                new Icon("chevron-down", 14) } };
        // Expanding rebuilds, which refits against the stored width.
        show.Click += (_, _) => { Collapsed = false; Rebuild(); };
        host.Children.Add(show);
        return host;
    }

    /// <summary>
    /// In Full mode the line is 50 tall and top-aligned to span buttons and group name. Otherwise
    /// it is 22 tall and centred.
    /// </summary>
    UIElement Separator(bool full)
    {
        var line = new Border { Width = 1, Background = B("Border"),
            Margin = new Thickness(full ? 6 : 5, 0, full ? 6 : 5, 0), Height = full ? 50 : 22,
            VerticalAlignment = full ? VerticalAlignment.Top : VerticalAlignment.Center };
        // Full mode replaces the margin set above, nudging the line down by 2.
        if (full) line.Margin = new Thickness(6, 2, 6, 0);
        return line;
    }

    /// <summary>Wraps the table group's colour frame around the same content the
    /// untinted spells out — off the table the strip is byte-for-byte what it was.</summary>
    UIElement ContextFrame(UIElement group, bool full)
    {
        // At the tightest fit the frame pads less, so the group keeps the slice the
        // fitter reserved for it.
        int p = _tight == Jalrivio.Windows.Text.RibbonTight.Tightest ? 2 : full ? 6 : 4;
        // The negative top and bottom margins equal the host padding for each density: 6 and 3 in
        // Full, 5 and 5 otherwise. The tint therefore reaches the strip's edges without adding
        // height.
        var frame = new Border
        {
            Background = B("AccentSoft"),
            BorderBrush = B("Accent"),
            BorderThickness = new Thickness(0, 2, 0, 0),
            Child = group,
            // Negative margins stop the frame from re-sizing the strip.
            Margin = full ? new Thickness(0, -6, 0, -3) : new Thickness(0, -5, 0, -5),
            Padding = full ? new Thickness(p, 4, p, 3) : new Thickness(p, 3, p, 5),
        };
        // Only Full mode rounds the frame's bottom corners.
        frame.CornerRadius = full ? new CornerRadius(0, 0, 6, 6) : new CornerRadius(0);
        AutomationProperties.SetAutomationId(frame, "ribbon-context-table");
        AutomationProperties.SetName(frame, "Table");
        return frame;
    }

    /// <summary>
    /// Buttons sit in one row, with the group name under them only in Full mode. The context
    /// group's name uses the accent brush and a heavier weight.
    /// </summary>
    UIElement BuildGroup(Group g, bool full)
    {
        var col = new StackPanel { Spacing = 2, VerticalAlignment = VerticalAlignment.Top };
        // Compact packs buttons with no gap, and the other densities use 2.
        var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = Mode == RibbonMode.Compact ? 0 : 2 };
        foreach (var it in g.Items) row.Children.Add(MakeButton(it));
        col.Children.Add(row);
        if (full)
        {
            // The group's name under its buttons.
            var label = Ui.Text(g.Name, 10.5,
                IsContext(g) ? B("Accent") : B("TextMuted"),
                IsContext(g) ? 600 : 400, 14);
            label.HorizontalAlignment = HorizontalAlignment.Center;
            col.Children.Add(label);
        }
        return col;
    }

    /// <summary>
    /// Sizes come from the density and the recorded fitter result, so one narrowing step shrinks
    /// every button alike.
    /// </summary>
    UIElement MakeButton(Item it)
    {
        bool smallest = Mode == RibbonMode.Smallest;
        bool full = Mode == RibbonMode.Full;
        // Sizing steps down when the strip runs out of width.
        var sz = Jalrivio.Windows.Text.RibbonRules.Sizing(smallest, _tight);
        double icon = sz.Icon;
        double height = sz.Height;
        double minWidth = sz.MinWidth;
        var pad = new Thickness(sz.Pad, 0, sz.Pad, 0);

        // The text-style item becomes a bordered dropdown rather than an icon button.
        if (it.BlockType)
        {
            // A labelled "Normal ▾" flyout — the text-style dropdown.
            var content = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, HorizontalAlignment = HorizontalAlignment.Center };
            _blockLabel = new TextBlock { Text = "Normal", FontSize = 13, FontWeight = new global::Windows.UI.Text.FontWeight(500),
                VerticalAlignment = VerticalAlignment.Center, FontFamily = Ui.Font };
            content.Children.Add(_blockLabel);
            content.Children.Add(new Icon("chevron-down", 14));
            var select = new Button
            {
                Style = Ui.Style("GhostButtonStyle"), Height = height, MinWidth = sz.Block,
                Padding = sz.Block < 124 ? new Thickness(6, 0, 4, 0) : new Thickness(10, 0, 10, 0),
                CornerRadius = new CornerRadius(6), Background = B("Bg"), BorderBrush = B("Border"),
                BorderThickness = new Thickness(1), Foreground = B("Text"),
                Content = content, IsEnabled = !it.Disabled,
                Margin = new Thickness(0, 0, smallest ? 2 : 4, 0),
            };
            ToolTipService.SetToolTip(select, it.Tip);
            // Only on the Notes route does the dropdown get its flyout and get tracked for
            // RefreshStates. Elsewhere it stays a plain button.
            if (Route == AppRoute.Notes)
            {
                // The selection stays live while the flyout is open.
                select.AllowFocusOnInteraction = false;
                select.IsTabStop = false;
                _blockButton = select;
                BlockTypeMenu(select);
                AutomationProperties.SetAutomationId(select, "ribbon-block-type");
                AutomationProperties.SetName(select, "Text style");
            }
            return select;
        }

        var stack = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = full ? 6 : 0,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
        };
        UIElement iconEl = new Icon(it.Icon, icon);
        // Bar items use a fixed 16 icon over a 3-high bar, ignoring the sizing step. Highlight's
        // bar uses a fixed hex colour and text colour's bar uses the theme text brush.
        if (it.Bar is not null)
        {
            // A short coloured bar under the icon — text colour or highlight, live swatch.
            iconEl = new Grid { Width = 16, Height = 22, Children =
            {
                new Icon(it.Icon, 16) { VerticalAlignment = VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(0, 1, 0, 0) },
                new Border { Height = 3, VerticalAlignment = VerticalAlignment.Bottom, CornerRadius = new CornerRadius(1),
                    Background = it.Bar == "hl" ? Hex("#facc15") : B("Text") },
            } };
        }
        stack.Children.Add(iconEl);
        // A word label needs Full mode, the item's Word and the current group's word decision from
        // BuildCore.
        if (full && _groupWords && it.Word is not null) stack.Children.Add(new TextBlock
        {
            Text = it.Word, FontSize = 13, FontWeight = new global::Windows.UI.Text.FontWeight(500),
            VerticalAlignment = VerticalAlignment.Center, FontFamily = Ui.Font
        });
        // Menu items get a chevron: 14 when the item has a Word outside Full mode, otherwise 12.
        // Without a Word it is pulled 2 closer to the icon.
        if (it.Menu) stack.Children.Add(new Icon("chevron-down", it.Word is not null && !full ? 14 : 12)
        {
            Opacity = .7, Margin = new Thickness(it.Word is not null ? 0 : -2, 0, 0, 0)
        });

        Specs.TryGetValue(it.Tip, out var spec);
        // These tips are bound to the editor despite having no Spec. They get a flyout or a direct
        // editor call below.
        bool menuTip = it.Tip is "Text colour" or "Highlight" or "Table tools" or "Merge cells"
            or "Clear formatting" or "Link to page" or "Divider";
        // Binding happens only on the Notes route. The same tip elsewhere falls to the unbound
        // branch.
        bool wired = Route == AppRoute.Notes && (spec is not null || menuTip
            || it.Tip is "Undo" or "Redo" or "Picture" or "File");
        // A button is a toggle when it starts pressed or has an Active predicate. Text colour,
        // Highlight, Table tools, Page colour, Rule lines and Import are never either, which is
        // what makes the Button casts below hold.
        ButtonBase button = it.Pressed || spec?.Active is not null
            ? new ToggleButton { Style = Ui.Style("RibbonToggleStyle"), IsChecked = it.Pressed }
            : new Button { Style = Ui.Style("GhostButtonStyle") };
        button.Height = height;
        button.MinWidth = minWidth;
        button.Padding = pad;
        button.CornerRadius = new CornerRadius(6);
        button.Content = stack;
        button.IsEnabled = !it.Disabled;
        ToolTipService.SetToolTip(button, it.Tip);

        // Bound buttons are kept out of focus and tab order so clicking them leaves the editor's
        // selection in place.
        if (wired)
        {
            // The selection must stay live while a ribbon flyout is open (Text colour etc.).
            button.AllowFocusOnInteraction = false;
            button.IsTabStop = false;
            _bound.Add((button, it.Tip, spec));
            if (it.Tip == "Undo") button.Click += (_, _) =>
            {
                // The page's undo runs first. When there is no current page or its Undo yields
                // null, the focused editor's own undo runs instead, mirroring how RefreshStates
                // enables the button.
                if (PageView.Current?.Undo(true) is null) BoxTextView.Focused?.DoUndo();
            };
            else if (it.Tip == "Redo") button.Click += (_, _) =>
            {
                if (PageView.Current?.Undo(false) is null) BoxTextView.Focused?.DoRedo();
            };
            else if (it.Tip is "Picture" or "File")
            {
                AutomationProperties.SetAutomationId(button, it.Id ?? "ribbon-" + PopupMenu.Slug(it.Tip));
                bool picture = it.Tip == "Picture";
                // Picture and File share one picker call on the focused editor, with the flag
                // choosing images or files. No editor focus means no action.
                button.Click += (_, _) => { if (BoxTextView.Focused is { } bv) bv.PickMediaAsync(picture); };
            }
            else if (spec is not null)
            {
                AutomationProperties.SetAutomationId(button, it.Id ?? "ribbon-" + PopupMenu.Slug(it.Tip));
                button.Click += (_, _) =>
                {
                    // Spec commands go to the focused editor, which then regains focus.
                    BoxTextView.Focused?.RunCommand(spec.Command, spec.Args);
                    BoxTextView.Focused?.Focus(FocusState.Programmatic);
                };
            }
            else if (menuTip)
            {
                AutomationProperties.SetAutomationId(button, it.Id ?? "ribbon-" + PopupMenu.Slug(it.Tip));
                if (it.Tip == "Text colour") ((Button)button).Flyout = TextColourMenu();
                else if (it.Tip == "Highlight") ((Button)button).Flyout = TextColourMenu(highlight: true);
                else if (it.Tip == "Table tools") ((Button)button).Flyout = TableToolsMenu();
                else button.Click += (_, _) =>
                {
                    var t = BoxTextView.Focused;
                    // Merge cells from the button always merges to the right. Divider and Link to
                    // page are inserted by name through RibbonInsert.
                    if (it.Tip == "Clear formatting") t?.ClearFormatting();
                    else if (it.Tip == "Merge cells") t?.MergeCells(false);
                    else t?.RibbonInsert(it.Tip == "Divider" ? "divider" : "page-link");
                    t?.Focus(FocusState.Programmatic);
                };
            }
        }
        else if (!it.Disabled)
        {
            // Unbound buttons always use the slugged tip as their automation id, ignoring Item.Id.
            AutomationProperties.SetAutomationId(button, "ribbon-" + PopupMenu.Slug(it.Tip));
            if (it.Tip == "Draw")
            {
                button.AllowFocusOnInteraction = false;
                button.IsTabStop = false;
                // The Draw toggle only flips the shared ink bar. OnInkChanged then rebuilds so the
                // toggle's Pressed state follows.
                button.Click += (_, _) => Jalrivio.Windows.Data.InkTool.Shared.ToggleBar();
            }
            else if (it.Tip == "Outline" && Route == AppRoute.Notes)
            {
                // Opens its own popover — the selection stays live, like the colour menus.
                button.AllowFocusOnInteraction = false;
                button.IsTabStop = false;
                // The button itself is passed so the host can place the outline popover against
                // it.
                button.Click += (_, _) => OutlineRequested?.Invoke(button);
            }
            else
            {
                // Flyouts are authored on the notes route only — on another route a
                // "Page colour" button would pop the NOTES page's own menu at itself.
                if (Route == AppRoute.Notes && it.Tip is "Page colour" or "Rule lines") ((Button)button).Flyout = PageMenu(it.Tip);
                else if (Route == AppRoute.Notes && it.Tip == "Import") ((Button)button).Flyout = ImportMenu();
                else if (it.Menu && Route is AppRoute.Tasks or AppRoute.Calendar) button.Click += (_, _) => MenuRequested?.Invoke(it.Tip, button);
                else button.Click += (_, _) => Invoked?.Invoke(it.Tip);
            }
        }
        // Disabled unbound items, such as Status outside the All tasks view, return with no click
        // handler. Re-enabling them takes a rebuild.
        return button;
    }
}
