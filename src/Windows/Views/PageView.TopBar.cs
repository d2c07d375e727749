/*
 * Builds the page view's chrome and fallback states: the top bar of breadcrumbs and action
 * buttons, the overview shown when no page is open, the not-found message, rule lines drawn under
 * boxes, and count badges on buttons. Button handlers flip the shared panel flags (_tasksOpen,
 * _commentsTab, _linksTab) and call Rebuild, so each click regenerates the bar, and the bar's
 * highlight and status come from those flags at build time. SyncViews keeps _views, one
 * BoxTextView per box field, in step with the page's boxes. It opens editor sessions against a
 * live page or offline, and releases views and frames whose fields have gone. BoxWidthOf resolves
 * a canvas box's column width from the surface's measured width and the full-width setting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Panel = Microsoft.UI.Xaml.Controls.Panel;
using Button = Microsoft.UI.Xaml.Controls.Button;
using StackPanel = Microsoft.UI.Xaml.Controls.StackPanel;
using TextBlock = Microsoft.UI.Xaml.Controls.TextBlock;
using Jalrivio.Native;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Views;

/// <summary>Hosts every open text box on a page. Each one is a real text editor,
/// rich text and all; the canvas only handles where it sits.</summary>
internal sealed partial class PageView : ThemedControl
{
    /// <summary>The shell this page is showing in, for things that need cross-pane
    /// coordination: the sidebar tree owns the selection, not the page.</summary>
    internal ShellHost Host { get; set; }
    /// <summary>
    /// Raised with a page id when a recently edited card is tapped; subscribers do the navigation.
    /// </summary>
    public event Action<string> PageOpened;
    public event Action<string> TaskOpened;

    /// <summary>Page colours as soft tints of the palette, one per theme.</summary>
    static Color? PageTint(PageColour c, ElementTheme theme)
    {
        bool dark = theme == ElementTheme.Dark;
        // Any colour not listed here yields null, meaning no tint.
        string hex = c switch
        {
            PageColour.Yellow => dark ? "#221f1a" : "#fdf8e3",
            PageColour.Green => dark ? "#1a1f1c" : "#eff7f0",
            PageColour.Blue => dark ? "#1a1d24" : "#eef4fb",
            PageColour.Purple => dark ? "#1e1b24" : "#f5f1fb",
            PageColour.Pink => dark ? "#221b1f" : "#fcf1f5",
            PageColour.Grey => dark ? "#1f1f22" : "#f4f4f5",
            _ => null,
        };
        // A null hex passes straight through; only a matched hex is converted to a Color.
        return hex is null ? null : Ui.ColorOf(hex);
    }

    /// <summary>Under-box rule lines</summary>
    UIElement RuleLayer(RuleLines rules, double height)
    {
        // Hit testing is off so clicks fall through the lines to whatever lies above. The negative
        // right margin lets the layer run 40 past its slot's right edge.
        var layer = new Canvas { Height = height, Margin = new Thickness(0, 15, -40, 0), IsHitTestVisible = false };
        Grid.SetRow(layer, 4);
        var brush = B("PageRule");
        // Painting waits for SizeChanged because the canvas width is unknown until layout. Each
        // resize repaints with the same rules, height and brush captured here.
        layer.SizeChanged += (_, _) => Controls.RuleLayer.Paint(layer, rules, height, brush);
        return layer;
    }

    UIElement Missing()
    {
        var panel = new StackPanel {
            Children = {
                Ui.Text("Page not found", 20, B("Text"), 700),
                Ui.Text("It may have been moved or deleted.", 14, B("TextMuted")),
            },
            HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center,
            Spacing = 6,
        };
        // Spanning two rows lets the message centre across both.
        Grid.SetRowSpan(panel, 2);
        return panel;
    }

    UIElement Overview()
    {
        var panel = new StackPanel { Padding = new Thickness(40, 36, 40, 60) };
        panel.Children.Add(Ui.Text("Notes", 26, B("Text"), 700, 34, -0.02));

        // Branch order sets priority: a load error beats the loading flag, which beats an empty
        // notebook list. The recent list is considered only when notebooks exist.
        if (_source.LoadError is { } error)
        {
            var status = Ui.Text(error, 14, B("Danger"), lineHeight: 21);
            status.TextWrapping = TextWrapping.Wrap;
            status.Margin = new Thickness(0, 12, 0, 12);
            panel.Children.Add(status);
            var retry = new Button
            {
                Content = "Try again",
                Style = Ui.Style("GhostButtonStyle"),
                Padding = new Thickness(12, 0, 12, 0),
                Height = 32,
                Background = B("BgElevated"),
                BorderBrush = B("Border"),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(8),
                Foreground = B("Text"),
            };
            // Retry re-selects the current workspace id; with no current workspace the click does
            // nothing.
            retry.Click += (_, _) => { if (_source.CurrentWorkspaceId is { } wid) _source.SelectWorkspace(wid); };
            panel.Children.Add(retry);
        }
        else if (_source.Loading)
            panel.Children.Add(Ui.Text("Loading your notes…", 14, B("TextMuted")).With(t =>
            {
                t.Margin = new Thickness(0, 12, 0, 0);
            }));
        else if (_source.Notebooks.Count == 0)
            panel.Children.Add(Ui.Text("No notebooks yet. Create one in the web app.", 14, B("TextMuted")).With(t =>
            {
                t.Margin = new Thickness(0, 12, 0, 0);
            }));
        else
        {
            // Recently edited: up to eight pages, each with its notebook and
            // section for context.
            var recent = _source.RecentPages(8);
            // With notebooks but no recent pages, only the "Notes" heading shows.
            if (recent.Count > 0)
            {
                panel.Children.Add(Ui.Text("Recently edited", 15, B("Text"), 650).With(t =>
                {
                    t.Margin = new Thickness(0, 24, 0, 10);
                }));
                // Cells are 200 by 84 while cards are 188 by 72, which leaves a 12 gap on each
                // axis.
                var grid = new VariableSizedWrapGrid { Orientation = Microsoft.UI.Xaml.Controls.Orientation.Horizontal, ItemWidth = 200, ItemHeight = 84 };
                foreach (var (page, notebook, section) in recent)
                {
                    var card = new Border {
                        Width = 188, Height = 72, Padding = new Thickness(14, 10, 14, 10),
                        CornerRadius = new CornerRadius(12), BorderThickness = new Thickness(1),
                        BorderBrush = B("Border"), Background = B("BgElevated"),
                    };
                    var stack = new StackPanel { Spacing = 2, VerticalAlignment = VerticalAlignment.Center };
                    stack.Children.Add(Ui.Text(page.Title, 14, B("Text"), 600));
                    stack.Children.Add(Ui.Text(notebook, 12, B("TextMuted")));
                    stack.Children.Add(Ui.Text(section, 11.5, B("TextMuted")));
                    card.Child = stack;
                    // The tap handler captures just the id string rather than the whole page.
                    string id = page.Id;
                    card.Tapped += (_, _) => PageOpened?.Invoke(id);
                    grid.Children.Add(card);
                }
                panel.Children.Add(grid);
            }
        }

        return new ScrollViewer { Content = panel, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
    }

    UIElement TopBar(NotePage page)
    {
        // The star column gives the breadcrumbs all leftover width, while the auto column sizes to
        // the action buttons.
        var bar = new Grid { Height = 48, Padding = new Thickness(20, 0, 16, 0), ColumnSpacing = 12 };
        bar.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        bar.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        var crumbs = new StackPanel { Orientation = Microsoft.UI.Xaml.Controls.Orientation.Horizontal, Spacing = 6, VerticalAlignment = VerticalAlignment.Center };
        crumbs.Children.Add(new Border {
            Width = 8, Height = 8, CornerRadius = new CornerRadius(4),
            Background = Ui.Hex(page.NotebookColorHex), VerticalAlignment = VerticalAlignment.Center,
        });
        crumbs.Children.Add(Ui.Text(page.NotebookName, 13, B("Text2"), lineHeight: 19.5));
        // Each section-path segment adds a chevron and then its name. A two-section path gives
        // dot, notebook, chevron, section, chevron, section.
        foreach (string part in page.SectionPath)
        {
            crumbs.Children.Add(new Icon("chevron-right", 14, B("TextMuted")) { VerticalAlignment = VerticalAlignment.Center });
            crumbs.Children.Add(Ui.Text(part, 13, B("Text2"), lineHeight: 19.5));
        }
        // On a trashed page the breadcrumb becomes a way back to the Trash. The transparent
        // background makes the gaps between crumbs take taps too. Left alignment keeps the tap
        // area to the crumbs' own width rather than the whole column.
        if (page.Trashed)
        {
            crumbs.Tapped += (_, _) => Host?.OpenTrash();
            crumbs.Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent);
            crumbs.HorizontalAlignment = HorizontalAlignment.Left;
            AutomationProperties.SetAutomationId(crumbs, "trash-crumb");
            AutomationProperties.SetName(crumbs, "Back to the Trash");
        }
        bar.Children.Add(crumbs);

        var actions = new StackPanel { Orientation = Microsoft.UI.Xaml.Controls.Orientation.Horizontal, Spacing = 6, VerticalAlignment = VerticalAlignment.Center };
        // Presence, comments, links, share and options are all left out on trashed pages; only the
        // tasks button stays.
        if (!page.Trashed) actions.Children.Add(PresenceHost());

        var saved = new StackPanel {
            Orientation = Microsoft.UI.Xaml.Controls.Orientation.Horizontal, Spacing = 4,
            Margin = new Thickness(0, 0, 6, 0), VerticalAlignment = VerticalAlignment.Center,
        };
        // The field is set before DrawSave is called. On a trashed page the panel is built but
        // never added, and the field is cleared afterwards.
        _saved = saved;
        DrawSave();
        AutomationProperties.SetAutomationId(saved, "page-status");
        if (!page.Trashed) actions.Children.Add(saved);
        else _saved = null;

        var tasks = Ui.IconButton("list-todo", 18, 32, 32, "Tasks on this page", 8);
        AutomationProperties.SetAutomationId(tasks, "page-tasks-button");
        // The tasks panel counts as open only when _tasksOpen holds and neither the comments tab
        // nor the links tab is chosen. The same test drives the status text, the highlight and the
        // click.
        AutomationProperties.SetItemStatus(tasks, _tasksOpen && !_commentsTab && !_linksTab ? "panel=open" : "panel=closed");
        if (_tasksOpen && !_commentsTab && !_linksTab) tasks.Background = B("AccentSoft");
        tasks.Click += (_, _) =>
        {
            // A click while the tasks tab is showing closes the panel. Otherwise it calls
            // Cancel(false) on _comments if present, opens the panel and switches to tasks.
            // Rebuild then redraws the bar from the new flags.
            if (_tasksOpen && !_commentsTab && !_linksTab) _tasksOpen = false;
            else
            {
                _comments?.Cancel(false);
                _tasksOpen = true;
                _commentsTab = false;
                _linksTab = false;
            }
            Rebuild();
        };
        // The badge shows the page's open task count.
        actions.Children.Add(WithBadge(tasks, page.OpenTasks));

        var commentsButton = Ui.IconButton("message-square", 18, 32, 32, "Comments", 8);
        AutomationProperties.SetAutomationId(commentsButton, "page-comments-button");
        // The status carries both panel state and comment count, for example "panel=open;open=3"
        // when the comments tab is showing with three comments.
        AutomationProperties.SetItemStatus(commentsButton,
            (_tasksOpen && _commentsTab && !_linksTab ? "panel=open" : "panel=closed") + ";open=" + page.Comments);
        if (_tasksOpen && _commentsTab) commentsButton.Background = B("AccentSoft");
        commentsButton.Click += (_, _) => ToggleComments();
        if (!page.Trashed)
        {
            actions.Children.Add(WithBadge(commentsButton, page.Comments));
            actions.Children.Add(LinksButton());
        }

        var share = new Button
        {
            Style = Ui.Style("GhostButtonStyle"),
            Height = 28,
            Padding = new Thickness(10, 0, 10, 0),
            CornerRadius = new CornerRadius(8),
            Background = B("BgElevated"),
            BorderBrush = B("Border"),
            BorderThickness = new Thickness(1),
            Foreground = B("Text"),
        };
        var shareContent = new StackPanel { Orientation = Microsoft.UI.Xaml.Controls.Orientation.Horizontal, Spacing = 6 };
        shareContent.Children.Add(new Icon("user-plus", 14, null));
        shareContent.Children.Add(new TextBlock {
            Text = "Share", FontSize = 13, FontWeight = new FontWeight(500),
            VerticalAlignment = VerticalAlignment.Center, FontFamily = Ui.Font,
        });
        share.Content = shareContent;
        AutomationProperties.SetAutomationId(share, "page-share");
        AutomationProperties.SetName(share, "Share");
        share.Click += (_, _) =>
        {
            // Nothing happens without a page id or a host. A page titled exactly "Untitled"
            // reaches the share dialog with an empty title.
            if (PageId != null && Host != null)
                PageDialogs.Share(Host, PageId, page.Title == "Untitled" ? "" : page.Title);
        };
        if (!page.Trashed) actions.Children.Add(share);

        var options = Ui.IconButton("ellipsis", 18, 32, 32, "Page options", 8);
        AutomationProperties.SetAutomationId(options, "page-options");
        options.Click += (_, _) =>
        {
            // The page menu comes from the sidebar tree, anchored to this button.
            if (PageId != null) Host?.Tree.PageMenuFor(options, PageId);
        };
        if (!page.Trashed) actions.Children.Add(options);

        // Actions sit in the auto-width second column, to the right of the breadcrumbs.
        Grid.SetColumn(actions, 1);
        bar.Children.Add(actions);
        return bar;
    }

    UIElement WithBadge(Button button, int count)
    {
        var wrap = new Grid();
        wrap.Children.Add(button);
        // A count of zero or less adds no badge, leaving only the button. The badge is not
        // hit-testable, so taps reach the button beneath it. Its negative margins push it out past
        // the button's top-right corner.
        if (count > 0)
            wrap.Children.Add(new Border {
                Height = 16, MinWidth = 16, Padding = new Thickness(4, 0, 4, 0),
                CornerRadius = new CornerRadius(8), Background = B("AccentSolid"),
                HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Top,
                Margin = new Thickness(0, -2, -4, 0), IsHitTestVisible = false,
                Child = Ui.Text(count.ToString(), 10, B("TextOnAccent"), 600).With(t =>
                {
                    t.HorizontalAlignment = HorizontalAlignment.Center;
                }),
            });
        return wrap;
    }

    void SyncViews(NotePage page)
    {
        // Views exist only in text-view mode with a page open; otherwise every view is disposed.
        if (!UseTextView || PageId is null) { DisposeViews(); return; }

        var live = _source.LivePageOf(PageId);  // null = offline / pure-C# mode
        bool offlineBoxes = live is null && _source.OffersOfflineBoxes;
        // A change of source (one live page to another, or live to offline) disposes every view,
        // so no view keeps a session from the old source. Offline to offline keeps them, since
        // both sides are null.
        if (!ReferenceEquals(live, _viewsFor)) { DisposeViews(); }
        // Views kept from an earlier offline sync survive this early return, and the removal pass
        // below is skipped.
        if (live is null && !offlineBoxes) return;  // nothing this client can open into
        _viewsFor = live;
        // Collects every field the page still has, so views for any other field can be removed at
        // the end.
        var wanted = new HashSet<string>();
        foreach (var box in page.Boxes)
        {
            // A box without a field gets no editor.
            if (box.Field is null) continue;
            wanted.Add(box.Field);
            // An existing view only has its ruled flag refreshed; any nonzero Rules value means
            // ruled.
            if (_views.TryGetValue(box.Field, out var existing)) existing.Ruled = (uint)page.Rules != 0;
            else try
                {
                    // Resolve the page's id at call time, not when this view
                    // was built.
                    var uploads = new BoxTasks(_source, this.DispatcherQueue, () => PageId);
                    EditorSession session = live is not null
                        ? EditorSession.OpenLive(live, box.Field, uploads)
                        : _source.OpenOfflineBox(PageId, box.Field, uploads);
                    // A null session skips the box without recording a view. The field stays
                    // wanted, so the next sync tries to open it again.
                    if (session is null) continue;
                    // Trashed pages open read-only. BoxId drops a leading "box:" prefix, so field
                    // "box:abc" gives "abc"; other fields keep their full text.
                    _views[box.Field] = new BoxTextView(session, _source)
                    {
                        ReadOnly = page.Trashed,
                        Ruled = (uint)page.Rules != 0,
                        PageId = PageId,
                        BoxId = box.Field.StartsWith("box:") ? box.Field["box:".Length..] : box.Field,
                    };
                    var bv = _views[box.Field];
                    // Colons become dashes, so field "box:abc" gets automation id "box-box-abc".
                    AutomationProperties.SetAutomationId(bv, "box-" + box.Field.Replace(':', '-'));
                    AutomationProperties.SetName(bv, "Text box");
                }
                catch (Exception ex) { BoxTextView.Log($"open {box.Field}", ex); }
        }

        // _seeded is set before the script runs, so no later sync reruns it, even if the script
        // throws.
        if (SeedScript is { } script && _views.Count > 0 && !_seeded)
        {
            _seeded = true;
            // The seed script runs once, into the first box.
            _views.Values.First().RunScript(File.ReadAllLines(script));
        }
        // The pipeline UI suite needs a typing surface focused without a
        // keyboard. Only on the self-hosted core: shared builds must not
        // have strangers editing surprise documents.
        if (Environment.GetEnvironmentVariable("JALRIVIO_FOCUS") is not null
            && (Environment.GetEnvironmentVariable("JALRIVIO_SERVER") ?? "").Contains("127.0.0.1")
            && _views.Count > 0)
        {
            // The six-second delay runs as a background continuation, then hands the work to the
            // page's dispatcher queue to run on the UI thread; the returned task is discarded. If
            // SelectHook is set, its two items go to SetSelection after focusing.
            _ = System.Threading.Tasks.Task.Delay(6000).ContinueWith(_ => this.DispatcherQueue.TryEnqueue(() =>
            {
                var bv = _views.Values.First();
                bool f = bv.Focus(FocusState.Programmatic);
                if (SelectHook is { } sel) bv.SetSelection(sel.Item1, sel.Item2);
                if (Environment.GetEnvironmentVariable("JALRIVIO_LINKEDITOR") is not null) bv.ShowLinkEditor();
                BoxTextView.Trace($"focus hook {f}");
            }));
        }
        // Carets are shown after the views are opened.
        ShowCarets();

        // Stale keys are copied into a list first, so _views is not changed while its keys are
        // being enumerated.
        foreach (var gone in _views.Keys.Where(k => !wanted.Contains(k)).ToList())
        {
            // A removed box that was selected clears the selection. Its view is released, and its
            // frame is detached from the panel it sits in.
            if (gone == _selectedBox) _selectedBox = null;
            _views[gone].Release();
            _views.Remove(gone);
            if (_frames.Remove(gone, out var frame) && frame.Parent is Panel p)
                p.Children.Remove(frame);
        }
    }

    /// <summary>Effective width of a canvas box column: its own width normally;
    /// a wide box takes the reading width, or a wider one when full width is on
    /// and the surface has been measured.</summary>
    double BoxWidthOf(CanvasBox box)
    {
        // Boxes that are not wide use their own width.
        if (!box.Wide) return box.Width;
        double vp = _surface?.ActualWidth ?? 0;
        // With full width off, or before the surface is measured (no surface or zero width), a
        // wide box gets 819.
        if (!AppSettings.FullWidth || vp <= 0) return 819;
        // Otherwise the width comes from FullWidthRules, given the box's x, the surface width and
        // 819.
        return Text.FullWidthRules.WideWidth(box.X, vp, 819);
    }

}
