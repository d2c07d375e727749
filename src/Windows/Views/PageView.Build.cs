/*
 * Builds the visual tree for one page. A root grid holds a top bar above one of three things: an
 * overview or missing-page placeholder, an unlock prompt for locked pages, or a scrolling column
 * with the title, status line, template strip and a box canvas sized to fit its boxes and ink.
 * Each build resets per-build fields (scroll, rules, ink layers, read-only boxes) and records a
 * signature before syncing views. The flags _tasksOpen, _commentsTab and _linksTab are set by
 * BeginComment, ToggleComments and the panel callbacks, which then call Rebuild; they decide
 * whether a tasks panel fills the right column. One CommentsModel is cached and replaced when the
 * page id changes.
 */
using System.Linq;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Windows.System;
using M = System.Math;
using V = Microsoft.UI.Xaml.VerticalAlignment;
using Gd = Microsoft.UI.Xaml.GridUnitType;
using Visibility = Microsoft.UI.Xaml.Visibility;
using Thickness = Microsoft.UI.Xaml.Thickness;
using ScrollBarVisibility = Microsoft.UI.Xaml.Controls.ScrollBarVisibility;

namespace Jalrivio.Windows.Views;

/// <summary>One page: its canvas, pickers and the locked screen.</summary>
internal sealed partial class PageView : ThemedControl
{
    protected override UIElement Build()
    {
        _scroll = null; // a page rebuilt in place starts a fresh scroll
        // A null PageId means the overview is showing; GetPage may also return null for an id that
        // doesn't resolve.
        var page = PageId is null ? null : _source.GetPage(PageId);
        // With no page, rules fall back to None, so nothing from an earlier page's rules carries
        // over.
        _rules = page?.Rules ?? RuleLines.None;
        var root = new Grid
        {
            // Transparent, so tapping the empty page background (outside every box) reaches
            // the page and clears whichever box was last focused.
            Background = new SolidColorBrush(global::Microsoft.UI.Colors.Transparent),
        };
        // PageTint can yield no colour, in which case the transparent background set above stays.
        if (page is not null && PageTint(page.Colour, ActualTheme) is { } tint)
            root.Background = new SolidColorBrush(tint);
        // Tapping the empty page background clears whichever box was last focused, so keyboard
        // nudges and size readouts stop.
        root.PointerPressed += (_, _) =>
        {
            // Closes the link editor first, then drops focus, then leaves editing mode.
            BoxTextView.CloseLinkEditor();
            BoxTextView.Focused?.Unfocus();
            BoxTextView.LeaveEditing();
        };
        // Row 0 is sized to the top bar and row 1 takes the rest; column 1 is sized to content and
        // is only filled by the tasks panel.
        root.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        root.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, Gd.Star) });
        root.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, Gd.Star) });
        root.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        if (page is null) // the overview, or a page that can't be found
        {
            // The overview shows when there is no page id, while loading or after a load error;
            // only a settled load with an unknown id shows Missing.
            var empty = PageId is null || _source.Loading || _source.LoadError is not null
                ? Overview() : Missing();
            // No top bar is built in this case, so the placeholder spans both rows.
            Grid.SetRowSpan((FrameworkElement)empty, 2);
            root.Children.Add(empty);
            return root;
        }
        // A trashed page stacks the banner under the top bar, both in row 0.
        if (page.Trashed)
        {
            var body = new StackPanel();
            body.Children.Add(TopBar(page)); // restore / delete still work
            body.Children.Add(TrashBanner());
            root.Children.Add(body);
        }
        else
            root.Children.Add(TopBar(page));
        if (page.State == PageState.Locked)
        {
            // No editing surface at all.
            DisposeViews();
            // The signature is still recorded so a later comparison sees this locked state.
            _sig = Signature(page);
            var locked = UnlockPrompt(page);
            Grid.SetRow(locked, 1);
            root.Children.Add(locked);
            return root;
        }
        // 40px right pad keeps the column clear of the scrollbar gutter.
        var column = new Grid { Padding = new Thickness(0, 37, 40, 0) };
        // Row 0 is a fixed 28 px spacer, row 1 the title, row 2 the subtitle or status line, row 3
        // the template strip and row 4 the canvas.
        column.RowDefinitions.Add(new RowDefinition { Height = new GridLength(28) });
        column.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        column.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        column.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        column.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

        var title = TitleHost(page);
        title.Margin = new Thickness(51, 0, 0, 0);
        Grid.SetRow(title, 1);
        if (!string.IsNullOrEmpty(page.Emoji))
        {
            // 48 px button height, 32 px font; vertically centred.
            var emoji = new Button
            {
                Style = Ui.Style("GhostButtonStyle"), Padding = new Thickness(4, 0, 4, 0),
                Height = 48, CornerRadius = new CornerRadius(8), VerticalAlignment = V.Center,
                Content = new TextBlock { Text = page.Emoji, FontSize = 32,
                    FontFamily = new FontFamily("Segoe UI Emoji"),
                    VerticalAlignment = V.Center },
            };
            AutomationProperties.SetAutomationId(emoji, "page-icon");
            AutomationProperties.SetName(emoji, "Page icon " + page.Emoji);
            AutomationProperties.SetItemStatus(emoji, "icon=" + page.Emoji);
            emoji.Click += (_, _) =>
            {
                // PageId and Host are checked at click time, since they may differ from when the
                // button was built.
                if (PageId is not null && Host is not null) PageDialogs.IconPicker(Host, PageId, true);
            };
            // With an icon, the row starts at 47 and the button adds 4 px padding, so the glyph
            // lines up near the 51 px edge used by the title otherwise.
            title.Margin = new Thickness(8, 0, 0, 0);
            var row = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(47, 0, 0, 0) };
            row.Children.Add(emoji);
            row.Children.Add(title);
            Grid.SetRow(row, 1);
            column.Children.Add(row);
        }
        else column.Children.Add(title);
        var subtitle = Ui.Text(page.EditedLine, 12.5, B("PageTextMuted"),
            lineHeight: 18.75);
        subtitle.Margin = new Thickness(51, 4, 0, 22);
        Grid.SetRow(subtitle, 2);
        // Any state other than Live replaces the plain subtitle with the edited line plus a
        // coloured status message.
        if (page.State != PageState.Live)
        {
            // For example, Offline with no StateMessage reads "Offline Trying again…" in the
            // warning brush; unlisted states use the danger brush.
            var (message, tone) = page.State switch
            {
                PageState.Connecting => ("Opening the page…", B("PageTextMuted")),
                PageState.Offline => ((page.StateMessage ?? "Offline") + " Trying again…", B("Warn")),
                _ => (page.StateMessage ?? "This page can't be shown.", B("Danger")),
            };
            var line = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6,
                Margin = new Thickness(51, 4, 0, 22) };
            line.Children.Add(Ui.Text(page.EditedLine + " · ", 12.5, B("PageTextMuted"), lineHeight: 18.75));
            line.Children.Add(Ui.Text(message, 12.5, tone, 600, 18.75));
            Grid.SetRow(line, 2);
            column.Children.Add(line);
        }
        else column.Children.Add(subtitle);

        // The signature is taken before SyncViews so both reflect the same page snapshot.
        _sig = Signature(page);
        SyncViews(page);
        var strokes = PageId is not null ? _source.InkOf(PageId) : Array.Empty<InkStroke>();
        // Height is the largest of 320, the lowest box Y plus 320, and the lowest ink point plus
        // 40. Boxes at Y 100 and 500 with ink reaching 900 give max(320, 820, 940) = 940; an empty
        // page gets 320.
        var height = M.Max(320, M.Max((page.Boxes.Count == 0 ? 0 : page.Boxes.Max(b => b.Y)) + 320,
            (double)(strokes.Count == 0 ? 0f : strokes.Max(i => i.MaxY) + 40f)));
        var surface = new Canvas { Height = height, Margin = new Thickness(40, 15, 0, 0),
            // Transparent, as on the root, so presses on the empty canvas reach its handlers.
            Background = new SolidColorBrush(global::Microsoft.UI.Colors.Transparent) };
        _surface = surface;
        // A genuine width change is when the layout should re-fit; the threshold ignores
        // sub-pixel jitter.
        surface.SizeChanged += (_, e) =>
        {
            // Re-fitting only happens when full width is on, and only for changes over half a
            // pixel, e.g. 800 → 800.3 is ignored.
            if (!AppSettings.FullWidth) return;
            if (M.Abs(e.NewSize.Width - e.PreviousSize.Width) > .5) ApplyFullWidth();
        };
        surface.PointerPressed += OnSurfacePressed;
        surface.RightTapped += OnSurfaceRightTapped;
        // Clearing these first means this canvas's resize handler never resizes ink layers left
        // over from an earlier build.
        _inkUnder = null; _inkOver = null; _inkOverlay = null;
        // Keep the ink layers as wide as the canvas.
        surface.SizeChanged += (_, e) =>
        {
            if (_inkUnder is not null) _inkUnder.Width = e.NewSize.Width;
            if (_inkOver is not null) _inkOver.Width = e.NewSize.Width;
            if (_inkOverlay is not null) _inkOverlay.Width = e.NewSize.Width;
        };
        UpdateInk(page);
        // This is the first box in list order, not the lowest or highest by Z.
        _firstBox = page.Boxes.FirstOrDefault();

        // Maps each box to its rank by Z, so Z values 10, 3, 7 become z-indexes 2, 0, 1; boxes
        // with equal Z keep their list order because OrderBy is stable. The same box instance
        // appearing twice would make ToDictionary throw.
        var zOrder = page.Boxes.OrderBy(b => b.Z).Select((b, i) => (b: b, i)).ToDictionary(x => x.b, x => x.i);
        // Cleared before the boxes are built, so entries from a previous build do not carry over.
        _readOnlyBoxes.Clear();
        foreach (var box in page.Boxes)
        {
            var view = Box(box);
            Canvas.SetZIndex(view, zOrder[box]);
            surface.Children.Add(view);
        }
        surface.Children.Add(NewHandle());
        surface.Children.Add(NewDropLine());
        Grid.SetRow(surface, 4);

        // Ruled lines sit behind the canvas.
        if (page.Rules != RuleLines.None)
            column.Children.Add(RuleLayer(page.Rules, height));

        var strip = TemplateStrip(page);
        Grid.SetRow(strip, 3);
        // The strip is built either way but only placed for pages that aren't trashed.
        if (!page.Trashed) column.Children.Add(strip);

        column.Children.Add(surface);
        var scroll = new ScrollViewer
        {
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
            Content = column,
        };
        // Stored so other members can reach the current scroll viewer; Build cleared it at the
        // start.
        _scroll = scroll;
        WireFollow(scroll);
        scroll.ViewChanged += (_, _) => RefreshRail();
        // A saved offset can't be applied yet because the column has no extent until layout runs.
        if (_offset > 0)
        {
            // restore through the loaded event; sets the offset once layout has extent
            var want = _offset;
            RoutedEventHandler? once = null;
            // The handler unhooks itself so it runs once, forces layout so the offset is
            // reachable, then jumps without animation.
            once = (_, _) =>
            {
                scroll.Loaded -= once;
                scroll.UpdateLayout();
                scroll.ChangeView(null, want, null, true);
            };
            scroll.Loaded += once;
        }
        Grid.SetRow(scroll, 1);
        root.Children.Add(scroll);
        {
            // The rail sits in row 1, column 0, on top of the scroll viewer.
            var rail = OutlineRail();
            Grid.SetRow(rail, 1);
            root.Children.Add(rail);
        }

        if (_tasksOpen)
        {
            var pageId = PageId; // a panel opened here is on this page
            if (pageId is not null)
            {
                // Closing the panel cancels any comment draft before clearing the flag and
                // rebuilding.
                var panel = new PageTasksPanel(_source, pageId, () => { _comments?.Cancel(); _tasksOpen = false; Rebuild(); }) { Host = Host };
                if (_commentsTab) panel.Comments = CommentsFor(pageId);
                // Leaving the comments tab cancels a draft; either choice turns the links tab off.
                panel.SwitchTab = comments =>
                {
                    if (!comments) _comments?.Cancel();
                    _commentsTab = comments; _linksTab = false;
                    Rebuild();
                };
                panel.SwitchLinks = () => { _comments?.Cancel(); _commentsTab = false; _linksTab = true; _ = LinksFor(pageId); Rebuild(); };
                if (_linksTab) panel.Links = LinksFor(pageId);
                // LinkModel is set whichever tab is shown, while Links is only set on the links
                // tab.
                panel.LinkModel = LinksFor(pageId);
                panel.VerticalAlignment = V.Stretch;
                Grid.SetColumn(panel, 1);
                Grid.SetRowSpan(panel, 2);
                root.Children.Add(panel);
            }
        }
        return root;
    }

    /// <summary>The page's discussion model, loaded on first need; reopened on any other page.</summary>
    private CommentsModel CommentsFor(string pageId)
    {
        // A model is created and reloaded only when none exists or it belongs to another page;
        // otherwise the cached one is returned unreloaded.
        if (_comments is null || _comments.PageId != pageId)
        {
            // The model's callback removes a deleted thread's marks from the boxes.
            _comments = new CommentsModel(_source, pageId, id => RemoveCommentMark(id));
            _comments.Reload();
        }
        return _comments;
    }

    /// <summary>Opens the page's tasks panel on its comments tab with a thread being drafted.</summary>
    public void BeginComment(string threadId, string quote)
    {
        if (PageId is not { } pageId) return;
        _tasksOpen = true; _commentsTab = true; _linksTab = false;
        // The draft is started on the model before rebuilding, so the new panel shows it.
        CommentsFor(pageId).Begin(threadId, quote);
        Rebuild();
    }

    /// <summary>Removes a deleted thread's mark from the page's boxes.</summary>
    public void RemoveCommentMark(string threadId)
    {
        // The argument is JSON of the form {"id": threadId}, sent to every box view.
        var args = System.Text.Json.JsonSerializer.Serialize(new { id = threadId });
        foreach (var view in _views.Values)
        {
            // Failures are swallowed per view, so one view without a bridge doesn't stop the rest.
            try { view.RunCommand("unsetComment", args); } catch { /* no bridge, nothing to clean */ }
        }
    }

    private void ToggleComments()
    {
        // Acts as a toggle: closing only happens when the comments tab is the one open; opening
        // always reloads comments.
        if (_tasksOpen && _commentsTab) { _comments?.Cancel(); _tasksOpen = false; }
        else { _tasksOpen = true; _commentsTab = true; _linksTab = false; if (PageId is { } pageId) CommentsFor(pageId).Reload(); }
        Rebuild();
    }

    private FrameworkElement UnlockPrompt(NotePage page)
    {
        var column = new StackPanel { Spacing = 8, HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = V.Center, Width = 300 };
        column.Children.Add(new Icon("lock", 28, B("TextMuted")) { HorizontalAlignment = HorizontalAlignment.Center });
        column.Children.Add(Ui.Text("Locked page", 22, B("Text"), 700).With(t =>
        { t.HorizontalAlignment = HorizontalAlignment.Center; }));
        column.Children.Add(Ui.Text("Enter your locked pages password to open it.", 14, B("TextMuted"))
            .With(t => { t.HorizontalAlignment = HorizontalAlignment.Center; t.TextWrapping = TextWrapping.Wrap; t.TextTrimming = TextTrimming.None; t.TextAlignment = TextAlignment.Center; }));
        var secret = new PasswordBox { PlaceholderText = "Password", Height = 36, FontSize = 14,
            Padding = new Thickness(10, 7, 10, 7), CornerRadius = new CornerRadius(8),
            Margin = new Thickness(0, 8, 0, 0) };
        AutomationProperties.SetAutomationId(secret, "unlock-password");
        AutomationProperties.SetName(secret, "Locked pages password");
        column.Children.Add(secret);
        var error = Ui.Text("", 12.5, B("Danger")).With(t =>
        { t.TextWrapping = TextWrapping.Wrap; t.TextTrimming = TextTrimming.None; t.TextAlignment = TextAlignment.Center; t.Visibility = Visibility.Collapsed; });
        AutomationProperties.SetAutomationId(error, "unlock-error");
        column.Children.Add(error);
        var ok = new Button { Style = Ui.Style("SolidButtonStyle"), Height = 32,
            Padding = new Thickness(18, 0, 18, 0), CornerRadius = new CornerRadius(8),
            HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(0, 4, 0, 0),
            Background = B("AccentSolid"), Content = Ui.Text("Unlock", 14, B("TextOnAccent"), 600) };
        AutomationProperties.SetAutomationId(ok, "unlock-ok");
        AutomationProperties.SetName(ok, "Unlock");
        column.Children.Add(ok);
        // Captured by the click handler so repeated clicks or Enter presses during an unlock are
        // ignored.
        bool busy = false;
        ok.Click += async (_, _) =>
        {
            if (busy) return;
            // The button's original content is kept so it can be restored on every path.
            busy = true; var from = ok.Content; ok.Content = Host.ToolWashed("Busy");
            try
            {   // the slow KDF runs off the UI thread and the wait is showed in the button
                // A null outcome means success; any string is an error message to show.
                var outcome = await _source.UnlockLocked(secret.Password);
                busy = false; ok.Content = from;
                // Only a clean unlock (no message) proceeds. Any other answer is shown under the
                // password box.
                if (outcome == null) Rebuild();
                else { error.Text = outcome; error.Visibility = Visibility.Visible; }
            }
            catch (Exception ex)
            {
                // On an exception the button is restored and the capped message appears as a
                // toast, not in the error line.
                busy = false; ok.Content = from;
                new NativeToast(BoxText.Cap(ex.Message), theme: Host.Theme.ToString()).HostedIn(Host.Root.XamlRoot);
                return;
            }
        };
        // Enter goes through the same click path, so the busy guard applies to it too.
        secret.KeyDown += (_, e) => { if (e.Key == VirtualKey.Enter) ok.RaiseClick(); };
        secret.Loaded += (_, _) =>
            // without this the password prompt would not take the keyboard when a locked page gets opened
            BoxTextView.ForceFocus(secret);
        var wrap = new StackPanel { VerticalAlignment = V.Center, HorizontalAlignment = HorizontalAlignment.Stretch, Children = { column } };
        AutomationProperties.SetAutomationId(wrap, "locked-page");
        AutomationProperties.SetName(wrap, "Locked page");
        return wrap;
    }
}
