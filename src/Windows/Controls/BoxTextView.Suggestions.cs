/*
 * Runs the suggestion popup for slash commands, page links and mentions, and adds IME underlines,
 * toggle bookkeeping and layout helpers to the editor. UpdateMenu reads the current suggestion
 * from _r and takes its rows either from the core's slash items or from _source searches. It
 * rebuilds the Popup only when a signature of the menu changes. A row click goes back to the core
 * through RunCommand, either directly or through PickApp, which can also create a page
 * asynchronously before linking it. The slash highlight comes from the core, while the page and
 * mention highlight is kept locally in _appHi.
 */
using System.Numerics;
using System.Text.Json;
using Microsoft.Graphics.Canvas;
using Microsoft.Graphics.Canvas.Geometry;
using Microsoft.Graphics.Canvas.Text;
using Microsoft.Graphics.Canvas.UI.Xaml;
using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Native;
using Task = System.Threading.Tasks.Task;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Icons;
using Jalrivio.Windows.Text;
using Windows.Foundation;
using Windows.UI.Text;
using static System.Math;

namespace Jalrivio.Windows.Controls;

/// <summary>The custom BoxText editor: a Win2D canvas of line boxes with the suggestion menu
/// shown as a XAML Popup.</summary>
internal sealed partial class BoxTextView : UserControl
{
    // ── menu ──────────────────────────────────────────────────────────

    /// <summary>Shows, refreshes or hides the suggestion popup for slash commands, page links
    /// and mentions.</summary>
    private void UpdateMenu(bool force = false)
    {
        // With no suggestion, or while the view is unfocused, the menu is hidden even if the core
        // still holds a suggestion.
        var s = _r?.Suggestion;
        if (s == null || !_focused)
        {
            HideMenu();
            return;
        }

        var rows = new List<(string Id, string Title, string Desc, string Icon)>();
        // The value stored per person is later drawn by MenuRow as a color dot through Ui.Hex.
        var people = new Dictionary<string, string>(); // id → avatar
        int highlighted;
        if (s.Trigger == SuggestionTrigger.Slash)
        {
            rows.AddRange(s.Items.Select(i => (i.Id, i.Label, i.Description, i.Icon)));
            // The core owns the slash highlight, and a null highlight counts as the first row.
            highlighted = (int)(s.Highlighted ?? 0);
        }
        else
        {
            // The page and mention highlight lives in _appHi, and a new query resets it to the top
            // row.
            if (s.Query != _appQuery)
            {
                _appQuery = s.Query;
                _appHi = 0;
            }
            // Page search asks for at most 8 results, while People is not limited here.
            var items = s.Trigger == SuggestionTrigger.PageLink
                ? _source.SearchPages(s.Query, 8).Select(p => (Id: p.Item1, Label: p.Item2, Description: p.Item3)).ToList()
                : _source.People(s.Query).Select(p => (Id: p.Item1, Label: p.Item2, Description: p.Item3)).ToList();
            // People is queried a second time only to collect dot values keyed by id; if an id
            // appears twice, the last value wins.
            if (s.Trigger != SuggestionTrigger.PageLink)
                foreach (var p in _source.People(s.Query))
                    people[p.Item1] = p.Item4;
            // The create row needs an editable view with a page, a non-blank query and a section
            // to create the page in.
            if (s.Trigger == SuggestionTrigger.PageLink && !ReadOnly && PageId != null
                && s.Query.Trim().Length > 0 && CreatableSection() != null)
                items.Add((CreatePageId, $"Create “{s.Query.Trim()}”", ""));
            _appItems = items;
            // Clamping keeps the local highlight on an existing row when the results shrink. For
            // example, highlight 4 with 2 results becomes 1, and an empty list gives 0.
            _appHi = Math.Clamp(_appHi, 0, Math.Max(0, items.Count - 1));
            // Pages link as a page icon, the create row as a plus, mentions with none.
            rows.AddRange(items.Select(i => (i.Id, i.Label, i.Description,
                s.Trigger == SuggestionTrigger.PageLink ? (i.Id == CreatePageId ? "plus" : "file-text") : "")));
            highlighted = _appHi;
        }

        // Rebuild only when the trigger, anchor, highlight or rows change.
        string sig = $"{s.Trigger}|{s.ViewFrom}|{highlighted}|{string.Join(",",
            rows.Select(r => r.Id))}";
        // The signature holds the trigger, anchor offset, highlight and row ids, but not titles or
        // descriptions. If only a title or description changes, the open popup is left as is
        // unless force is set.
        if (!force && sig == _menuSig && _menu is { IsOpen: true })
            return;
        _menuSig = sig;

        // The whole panel is rebuilt on each change, and the header text depends on the trigger.
        var panel = new StackPanel { Spacing = 0 };
        if (s.Trigger == SuggestionTrigger.Slash)
            panel.Children.Add(new TextBlock
            {
                Text = "INSERT BLOCK", FontSize = 11, FontWeight = new FontWeight(600),
                Foreground = C2("TextMuted"), Margin = new(8, 4, 8, 6), FontFamily = Ui.Font,
                CharacterSpacing = 40
            });
        else
        {
            if (s.Trigger == SuggestionTrigger.PageLink)
                panel.Children.Add(new TextBlock
                {
                    Text = "LINK TO PAGE", FontSize = 11, FontWeight = new FontWeight(600),
                    Foreground = C2("TextMuted"), Margin = new(8, 4, 8, 6), FontFamily = Ui.Font,
                    CharacterSpacing = 40
                });
            // An empty slash list shows only its header, while page links and mentions show a hint
            // row instead.
            if (rows.Count == 0)
                panel.Children.Add(new TextBlock
                {
                    Text = s.Trigger == SuggestionTrigger.PageLink ? "Type a page title…" : "No matching people",
                    FontSize = 12.5, Foreground = C2("TextMuted"), Margin = new(8, 6, 8, 6), FontFamily = Ui.Font
                });
        }
        Border activeRow = null;
        for (int i = 0; i < rows.Count; i++)
        {
            var (id, title, desc, icon) = rows[i];
            // Only slash rows get an icon tile, and the people lookup gives a dot value just for
            // mention ids.
            var row = MenuRow(title, desc, icon, i == highlighted,
                s.Trigger == SuggestionTrigger.Slash, people.GetValueOrDefault(id));
            // The index and id are copied per iteration because the for-loop variable is shared by
            // every closure.
            int idx = i;
            string itemId = id;
            row.PointerPressed += (_, e) =>
            {
                // The press is marked handled so it is not routed on to other handlers.
                e.Handled = true;
                if (s.Trigger == SuggestionTrigger.Slash)
                {
                    // Image and File rows also open the file picker.
                    if (itemId is "Image" or "File")
                        PickSlashMedia(itemId);
                    else
                        RunCommand("pickSlash", JsonSerializer.Serialize(new { id = itemId }));
                }
                else PickApp(idx);
                // Focus goes back to the editor after a pick, so typing continues in the text.
                Focus(FocusState.Programmatic);
            };
            if (i == highlighted)
                activeRow = row;
            panel.Children.Add(row);
        }
        // The scroll viewer's 308 cap plus the card's 6px padding on each side makes up the card's
        // 320 limit.
        var scroll = new ScrollViewer { Content = panel, MaxHeight = 308, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, IsTabStop = false };
        var card = new Border
        {
            Width = 290, MaxHeight = 320, Padding = new(6),
            CornerRadius = new(12), Background = C2("BgElevated"),
            BorderBrush = C2("Border"), BorderThickness = new(1), Child = scroll, IsTabStop = false
        };
        // Any exception from the shadow or translation is ignored, and the card is then shown
        // without them.
        try
        {
            card.Shadow = new ThemeShadow();
            card.Translation = new Vector3(0, 0, 24);
        }
        catch { }

        // Measuring first yields the card's height, capped at 320, which decides whether the menu
        // goes below or above the caret.
        card.Measure(new(290, 320));
        var clampedHeight = Min(320d, card.DesiredSize.Height);
        // Below the caret when the menu fits in the window, otherwise above it.
        var caret = CaretRect((int)s.ViewFrom) ?? new Rect(0, 0, 0, 27);
        double below = caret.Bottom + 6;
        // The spot below the caret is converted to window coordinates to compare it with the
        // root's height. For example, with a root of 800, a spot at 600 and a card of 250, 200 is
        // less than 258, so the card goes above at caret.Y - 6 - 250.
        double belowInWindow = TransformToVisual(null).TransformPoint(new Point(0, below)).Y;
        var xamlH = XamlRoot?.Size.Height ?? 800;
        double y = xamlH - belowInWindow >= clampedHeight + 8 ? below : Max(-1000, caret.Y - 6 - clampedHeight);
        var xamlW = XamlRoot?.Size.Width ?? 1000;
        // x follows the caret but stops where a 300-wide space would run past the window, and it
        // never goes below 0. For example, with a window of 1000, a view left edge of 200 and
        // caret.X of 700, the limit is 500.
        double x = Max(0, Min(caret.X, Max(0, xamlW - 300 - TransformToVisual(null).TransformPoint(new Point(0, 0)).X)));
        // The popup is created once, attached to _root and reused, and each update only replaces
        // its child and offsets.
        if (_menu == null)
        {
            // With light dismiss off, a click elsewhere does not close the menu; closing goes
            // through HideMenu.
            _menu = new Popup { IsLightDismissEnabled = false, IsTabStop = false };
            _menu.IsHitTestVisible = true;
            _root.Children.Add(_menu);
        }

        _menu.XamlRoot = XamlRoot;
        _menu.Child = card;
        _menu.HorizontalOffset = x;
        _menu.VerticalOffset = y;
        _menu.IsOpen = true;
        // Scrolling the highlighted row into view keeps it visible as the highlight moves, and any
        // exception from this is ignored.
        if (activeRow != null)
            try { activeRow.StartBringIntoView(); }
            catch { }
    }

    /// <summary>Menu rows: an optional 36px icon tile plus a title/detail pair, or a color dot
    /// beside the text for people.</summary>
    private Border MenuRow(string title, string desc, string icon, bool active, bool tile, string dotHex = null)
    {
        var row = new Grid { ColumnSpacing = 10 };
        row.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
        row.ColumnDefinitions.Add(new() { Width = new GridLength(1, GridUnitType.Star) });

        // The icon name goes through KebabOf and is looked up in IconData.Paths; an unknown or
        // empty name leaves the tile blank.
        string kebab = KebabOf(icon);
        var iconEl = IconData.Paths.ContainsKey(kebab) ? (UIElement)new Icon(kebab, 18, C2("Text2")) : null;
        var tileEl = new Border
        {
            Width = 36, Height = 36,
            BorderBrush = C2("Border"), BorderThickness = new(1),
            CornerRadius = new(8), Background = C2("Bg"),
            Child = iconEl == null ? null : new Grid { Children = { iconEl } }
        };
        if (iconEl is FrameworkElement fe)
        {
            fe.HorizontalAlignment = HorizontalAlignment.Center;
            fe.VerticalAlignment = VerticalAlignment.Center;
        }
        // The tile is built for every row but added only for slash rows.
        if (tile)
            row.Children.Add(tileEl);
        var text = new StackPanel { VerticalAlignment = VerticalAlignment.Center };
        text.Children.Add(new TextBlock
        {
            Text = title, FontSize = 14, FontWeight = new FontWeight(500), Foreground = C2("Text"),
            FontFamily = Ui.Font, TextTrimming = TextTrimming.CharacterEllipsis
        });
        if (desc.Length > 0)
            text.Children.Add(new TextBlock
            {
                Text = desc, FontSize = 12, Foreground = C2("TextMuted"),
                FontFamily = Ui.Font, TextTrimming = TextTrimming.CharacterEllipsis
            });
        // Without a tile, the text spans both columns.
        Grid.SetColumn(text, tile ? 1 : 0);
        if (!tile)
            Grid.SetColumnSpan(text, 2);
        row.Children.Add(text);
        // For people with a dot value, the dot takes column 0 and the text moves to column 1.
        if (!tile && dotHex != null)
        {
            var dot = new Border
            {
                Width = 10, Height = 10, CornerRadius = new(5),
                Background = Ui.Hex(dotHex), VerticalAlignment = VerticalAlignment.Center,
                Margin = new(0, 0, 8, 0)
            };
            // The dot takes the first column, the text the second.
            text.Orientation = Orientation.Vertical;
            Grid.SetColumnSpan(text, 1);
            Grid.SetColumn(text, 1);
            row.ColumnDefinitions[1].Width = new(1, GridUnitType.Star);
            Grid.SetColumn(dot, 0);
            row.Children.Add(dot);
        }

        // Inactive rows get a transparent brush instead of none, so the whole padded row still
        // receives pointer presses.
        return new()
        {
            Padding = new(8, 6, 8, 6), CornerRadius = new(7),
            Background = active ? C2("BgHover") : new SolidColorBrush(Colors.Transparent),
            Child = row
        };
    }


    /// <summary>
    /// Returns the id of the core's highlighted slash item, clamping an index past the end to the
    /// last item. It returns null when there is no slash suggestion or it has no items.
    /// </summary>
    private string HighlightedSlashId()
    {
        var s = _r?.Suggestion;
        if (s == null || s.Trigger != SuggestionTrigger.Slash || s.Items.Length == 0)
            return null;
        return s.Items[Math.Min((int)(s.Highlighted ?? 0), s.Items.Length - 1)].Id;
    }
    /// <summary>Image/File slash rows: run the slash command, then open the file picker.</summary>
    private void PickSlashMedia(string title)
    {
        // The slash command runs first, then the picker opens without being awaited: true for
        // Image, false for File.
        RunCommand("pickSlash", JsonSerializer.Serialize(new { id = title }));
        PickMediaAsync(title == "Image");
    }

    /// <summary>The section a page link's create row would create the page in: the current
    /// page's section, else the first section of any notebook when offline notebooks are
    /// offered; null when pages can't be created.</summary>
    private string CreatableSection()
    {
        if (PageId == null || !_source.CanEditTree) return null;
        var home = new TreeIndex(_source.Notebooks).SectionOfPage(PageId);
        // When the page has no home section, falling back to the first section of any notebook is
        // allowed only if offline boxes are offered; with no sections at all, FirstOrDefault gives
        // null.
        if (home == null && !_source.OffersOfflineBoxes) return null;
        return home ?? _source.Notebooks.SelectMany(n => n.Sections).Select(s => s.Id).FirstOrDefault();
    }

    /// <summary>
    /// Creates a page named title in CreatableSection, then links it if the page-link query still
    /// matches. Otherwise the user is told how to link it, and an empty title or missing section
    /// does nothing.
    /// </summary>
    private async Task CreateLinkedPageAsync(string title)
    {
        if (CreatableSection() is not { } section || title.Length == 0) return;
        var r = await _source.CreatePage(section, title);
        if (!r.Ok || r.Id == null)
        {
            Tell(r.Error ?? "Couldn't create the page", true);
            return;
        }
        // The suggestion is read again after the await, since the query may have changed or the
        // menu closed while the page was being created.
        if (_r?.Suggestion is { Trigger: SuggestionTrigger.PageLink } s && s.Query.Trim() == title)
            RunCommand("pickPage", JsonSerializer.Serialize(new { id = r.Id }));
        else Tell("Created “" + title + "”, link it with [[");
    }

    /// <summary>
    /// Acts on a row of _appItems by index; an out-of-range index or a missing suggestion does
    /// nothing.
    /// </summary>
    private void PickApp(int index)
    {
        if (index < 0 || index >= _appItems.Count || _r?.Suggestion is not { } s)
            return;
        var item = _appItems[index];
        if (item.Id == CreatePageId)
        {
            // Page creation is started without being awaited, so this handler returns right away.
            _ = CreateLinkedPageAsync(s.Query.Trim());
            return;
        }

        // Mentions send the label along with the id, while page links send only the id.
        if (s.Trigger == SuggestionTrigger.PageLink)
            RunCommand("pickPage", JsonSerializer.Serialize(new { id = item.Id }));
        else
            RunCommand("pickMention", JsonSerializer.Serialize(new { id = item.Id, title = item.Label }));
    }

    // ── drawing ───────────────────────────────────────────────────────

    /// <summary>IME compositions draw underlined: each span with its own underline (one single
    /// underline over the marked range when there are none), dotted or solid, thick where the
    /// span says so.</summary>
    private void DrawIme(CanvasDrawingSession ds, ViewRender r)
    {
        // Without a marked range there is no composition to underline.
        if (r.View.Marked is not { } m)
            return;
        var color = C("Text");
        // If the IME reported no spans, the whole marked range gets one thin, solid underline.
        foreach (var s in _ime.Count > 0
                     ? _ime.Where(s => s.End > s.Start) // an empty span has nothing to draw
                     : [new ImeSpan((int)m.From, (int)m.To, UnderlineType.Single, false)])
            foreach (var rect in RectsForRange(s.Start, s.End))
            {
                if (rect.Width <= 0) continue;
                // The underline is drawn 3px above the bottom of each range rect.
                var underlineY = (float)rect.Bottom - 3;
                var stroke = new CanvasStrokeStyle
                {
                    DashStyle = s.Type == UnderlineType.Dotted ? CanvasDashStyle.Dot : CanvasDashStyle.Solid
                };
                ds.DrawLine((float)rect.X, underlineY, (float)rect.Right, underlineY, color,
                    s.Thick ? 2 : 1, stroke);
            }
    }
    /// <summary>Puts the caret at the end of the text, focuses this view and redraws.</summary>
    public void FocusAtEnd()
    {
        try
        {
            // If reading or setting the selection fails, the error is logged, and focus and
            // rendering still go ahead.
            var end = (uint)_session.ViewRender().View.Text.Length;
            _session.SetViewSelection(end, end);
        }
        catch (Exception e) { Log("focus at end", e); }
        Focus(FocusState.Programmatic);
        Render();
    }

    // ── toggles ───────────────────────────────────────────────────────

    /// <summary>Keeps the user's toggle flips as the number of toggles changes (ToggleRules).</summary>
    private void SyncToggles(int count)
    {
        // KeepFlips receives the old flips, the old count and the new count, and only then is the
        // count updated.
        _toggleFlips = ToggleRules.KeepFlips(_toggleFlips, _toggleCount, count);
        _toggleCount = count;
    }

    /// <summary>
    /// Each toggle appends 'o' or 'c', and ToggleIsOpen reads by position, so these calls must
    /// follow toggle index order.
    /// </summary>
    private void NoteToggle(bool open) => _toggleStates += open ? 'o' : 'c';


    /// <summary>The toggle that the given layout line belongs to, or -1.</summary>
    internal int ToggleOfLine(int line)
    {
        if (_r is not { } r)
            return -1;
        // ToggleRules maps the line to a toggle from each layout line's summary and
        // details-content flags.
        return ToggleRules.IndexOfLine(r.View.Lines
            .Select(l => (Metrics.InSummary(l), Metrics.InDetailsContent(l))).ToList(), line);
    }

    /// <summary>
    /// An index outside the recorded states counts as closed.
    /// </summary>
    internal bool ToggleIsOpen(int index) => index >= 0 && index < _toggleStates.Length && _toggleStates[index] == 'o';

    internal void FlipToggle(int index)
    {
        if (index < 0 || index >= _toggleCount)
            return;
        // Flips are kept as a set, so flipping the same toggle twice removes it again.
        if (!_toggleFlips.Remove(index)) _toggleFlips.Add(index);
        _textRev = ulong.MaxValue;
        Render();
    }


    /// <summary>The toggle whose arrow is at the point, or -1.</summary>
    private int ToggleArrowAt(Point p)
    {
        // The first toggle-arrow decoration containing the point wins, and decorations without a
        // line are skipped.
        foreach (var d in _decos)
            if (d.Kind == DecoKind.ToggleArrow && d.Line >= 0 && d.Rect.Contains(p))
                return ToggleOfLine(d.Line);
        return -1;
    }

    /// <summary>The line drop gutter's width, from the core.</summary>
    public static double LineDropGutter => NvCore.LineDropGutter();

    /// <summary>The static left indent of a line from its containers.</summary>
    private static double IndentOf(IEnumerable<string> containers)
    {
        // Indents add up across nested containers. For example, a bulletList inside a blockquote
        // gives 25.6 + 19 = 44.6, and unknown containers add 0.
        double indent = 0;
        foreach (var c in containers)
            indent += c switch
            {
                "bulletList" or "orderedList" => 25.6,
                "taskItem" => 26.2,
                "blockquote" => 3.5 + 15.5,
                "callout" => 50,
                "taskRef" => 38,
                "detailsSummary" => 16.5 + 7.5,
                "detailsContent" => 26,
                _ => 0,
            };
        return indent;
    }

    private int LineIndexAt(uint offset)
    {
        // Scans _boxes in order and stops at the first box that starts after offset, giving the
        // last box starting at or before it. For example, boxes at 0, 10 and 25 with offset 12
        // give 1, and -1 comes back when there are no boxes or offset is before the first.
        int index = -1;
        for (int i = 0; i < _boxes.Count; i++)
        {
            if (_boxes[i].Line.Offset > offset) break;
            index = i;
        }

        return index;
    }
}
