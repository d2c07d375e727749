using System;
using System.Collections.Generic;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using System.Linq;
using global::Windows.Foundation;

namespace Jalrivio.Windows.Views;

// The page's templates entry, its linked-pages button with a count badge, and its outline:
// the slim heading-density rail (click to open the popup) and the "On this page" popup.
internal sealed partial class PageView
{
    // Offer the templates of the section this page belongs to.
    public void OpenTemplates()
    {
        var pageId = PageId;
        if (pageId == null || Host == null) return;
        var section = Host.Tree.SectionOfPage(pageId);
        if (section == null)
        {
            Host.Toast("This page isn't in a section.", true, null);
            return;
        }
        var sectionName = _source.GetPage(pageId)?.SectionPath.LastOrDefault() ?? "this section";
        TemplatePicker.ShowForPage(Host, pageId, section, sectionName);
    }

    // The backlinks of a page, loaded once per page; a reload redraws the badge.
    private BacklinksModel LinksFor(string pageId)
    {
        if (_links == null || _links.PageId != pageId)
        {
            var model = _links = new BacklinksModel(_source, pageId);
            // Only the model still current redraws the badge, so a late reload from a previous
            // page can't show that page's count.
            model.Changed += () => { if (ReferenceEquals(_links, model)) DrawLinksBadge(); };
            model.Reload();
        }
        return _links;
    }

    private void DrawLinksBadge()
    {
        if (_linksBadge == null) return;
        // Until the model has loaded, the count is 0, which hides the badge.
        var count = _links is { Loaded: true } links ? links.Items.Count : 0;
        _linksBadge.Visibility = count > 0 ? Visibility.Visible : Visibility.Collapsed;
        if (_linksBadge.Child is TextBlock text) text.Text = count.ToString();
    }

    // The linked-pages button: toggles the side panel on its links tab.
    private UIElement LinksButton()
    {
        var btn = Ui.IconButton("link-2", 18, 32, 32, "Linked pages", 8);
        AutomationProperties.SetAutomationId(btn, "page-links-button");
        // The open state is read only when the button is built; the click calls Rebuild, so the
        // button and its status are recreated to match.
        var open = _tasksOpen && _linksTab;
        AutomationProperties.SetItemStatus(btn, open ? "panel=open" : "panel=closed");
        if (open) btn.Background = B("AccentSoft");
        btn.Click += (_, _) =>
        {
            // A click while the links tab is already open closes the panel. From any other state
            // it opens the panel on the links tab and cancels the comments session.
            if (_tasksOpen && _linksTab) _tasksOpen = false;
            else
            {
                _comments?.Cancel(false);
                _tasksOpen = true;
                _commentsTab = false;
                _linksTab = true;
            }
            Rebuild();
        };
        // Loads the backlinks now, so the badge has a count before the panel is ever opened.
        if (PageId is { } pageId) LinksFor(pageId);
        var grid = new Grid { Children = { btn } };
        _linksBadge = new Border
        {
            Height = 16, MinWidth = 16, Padding = new Thickness(4, 0, 4, 0), CornerRadius = new CornerRadius(8), Background = B("AccentSolid"),
            HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Top, Margin = new Thickness(0, 0, -2, 0),
            IsHitTestVisible = false, Visibility = Visibility.Collapsed,
            Child = Ui.Text("0", 10.5, B("TextOnAccent"), 600, 0, 0).With(t => t.HorizontalAlignment = HorizontalAlignment.Center),
        };
        grid.Children.Add(_linksBadge);
        // The model is cached per page and may already be loaded, in which case Changed won't fire
        // again, so draw once here.
        DrawLinksBadge();
        return grid;
    }

    // Every heading on the page: live boxes from their editors, the others from their stored blocks.
    public IReadOnlyList<OutlineEntry> OutlineNow()
    {
        var pageId = PageId; var page = pageId == null ? null : _source.GetPage(pageId);
        if (page == null) return Array.Empty<OutlineEntry>();
        var live = new List<(double X, double Y, IReadOnlyList<OutlineEntry> Blocks)>();
        int staticIndex = 0;
        foreach (var box in page.Boxes)
        {
            // A box with an editor view is read from its live text. If that view has no current
            // render, the box adds no headings.
            if (box.Field != null && _views.TryGetValue(box.Field, out var v))
            {
                if (v.Current is { } render)
                    live.Add((box.X, box.Y, OutlineRules.Of(box.Field, render.View.Text, render.View.Lines)));
            }
            else
            {
                // The key carries the box's index in page.Boxes. ActiveHeading and JumpTo parse it
                // back after the 7-character "static:" prefix. Offset -1 marks an entry with no
                // caret position.
                var key = "static:" + staticIndex; // the box index
                // Headings whose text is only whitespace are left out.
                var bs = box.Blocks.Where(b => b.Kind is BlockKind.Heading1 or BlockKind.Heading2 or BlockKind.Heading3 && b.Text.Trim().Length > 0)
                    .Select(b => new OutlineEntry(key, b.Kind == BlockKind.Heading1 ? 1 : b.Kind == BlockKind.Heading2 ? 2 : 3, b.Text.Trim(), -1)).ToList();
                live.Add((box.X, box.Y, bs));
            }
            // Counts every box, live ones too, so the index in a static key always matches
            // page.Boxes.
            staticIndex++;
        }
        return OutlineRules.Page(live);
    }

    // Where the caret is right now, for seeding the Active marker.
    private (string? id, int offset) CaretNow()
    {
        var c = BoxTextView.Focused; if (c == null) return (null, 0);
        foreach (var kv in _views) if (kv.Value == c) return (kv.Key, c.Current?.View.Selection.Head is { } h ? (int)h : 0);
        return (null, 0);
    }

    // The minimap rail: heading density bars with the active heading highlighted; clicking
    // opens the outline popup.
    private FrameworkElement OutlineRail()
    {
        _railHost = new Border { HorizontalAlignment = HorizontalAlignment.Right, VerticalAlignment = VerticalAlignment.Top, Margin = new Thickness(0, 64, 12, 0) };
        // Clearing the signature forces RefreshRail to draw into the new host.
        _railSig = "";
        RefreshRail();
        return _railHost;
    }

    // Which heading the reader is at: the one nearest the top of the viewport, else the caret's.
    private int ActiveHeading(IReadOnlyList<OutlineEntry> entries)
    {
        // Whichever heading sits nearest the top of the reading viewport — scrolling carries the marker.
        if (_scroll?.Content is UIElement content && entries.Count > 0)
        {
            try
            {
                var top = new List<double>();
                foreach (var e in entries)
                {
                    double? py = null;
                    if (e.Offset >= 0 && _views.TryGetValue(e.Field, out var v) && v.Current is { } render)
                    {
                        // If no text line has this offset, the index is -1.
                        var index = render.View.Lines.ToList().FindIndex(l => l.IsText && l.Offset == e.Offset);
                        if (v.LineBand(index) is { } band)
                            py = v.TransformToVisual(content).TransformPoint(new Point(0, band.Item1)).Y;
                    }
                    else if (e.Field.StartsWith("static:") && int.TryParse(e.Field[7..], out var block))
                    {
                        if (PageId is { } pid && _source.GetPage(pid) is { } sp && block < sp.Boxes.Count && _surface is not null)
                            py = _surface.TransformToVisual(content).TransformPoint(new Point(0, sp.Boxes[block].Y)).Y;
                    }
                    // One heading without a position would leave the list out of step with the
                    // entries. The whole viewport method is abandoned, and the catch falls back to
                    // the caret.
                    if (py == null) throw new InvalidOperationException();
                    top.Add(py.Value);
                }
                // The 96px matches the headroom JumpTo leaves above a heading, so a heading just
                // jumped to reads as active.
                return OutlineRules.ActiveAt(top, _scroll.VerticalOffset + 96);
            }
            catch (Exception) { /* layout not settled — fall through to the caret heuristic */ }
        }
        var (field, offset) = CaretNow();
        return OutlineRules.Active(entries, field, offset);
    }

    private void RefreshRail()
    {
        if (_railHost == null) return;
        var entries = OutlineNow();
        var active = ActiveHeading(entries);
        // The signature covers levels, texts and the active index. If none changed, the rail is
        // not rebuilt.
        var sig = string.Join("|", entries.Select(e => e.Level + e.Text)) + "#" + active;
        if (sig == _railSig) return;
        _railSig = sig;
        // Too little structure to navigate at a glance: show a non-interactive ghost rail instead.
        if (entries.Count < 3)
        {
            // Thin ghost bars keep the right edge signalling "there's a rail here".
            var ghost = new StackPanel { Spacing = 10, HorizontalAlignment = HorizontalAlignment.Right };
            // The first ghost bar takes the accent colour, like an active bar.
            for (int i = 0; i < 3; i++)
                ghost.Children.Add(new Border { Width = 16, Height = 2, Background = i == 0 ? B("Accent") : B("BorderStrong"), HorizontalAlignment = HorizontalAlignment.Right });
            ghost.IsHitTestVisible = false;
            _railHost.Padding = new Thickness(8, 0, 0, 0);
            _railHost.Child = ghost;
            return;
        }
        var stack = new StackPanel { Spacing = 10, HorizontalAlignment = HorizontalAlignment.Right };
        // A negative active index highlights the first bar.
        foreach (var dot in OutlineRules.Bars(entries, 14))
            stack.Children.Add(new Border { Width = 16, Height = 2, Background = dot == System.Math.Max(0, active) ? B("Accent") : B("BorderStrong"), HorizontalAlignment = HorizontalAlignment.Right });
        // The touch target rides in the invisible padding.
        var btn = new Button { Style = Ui.Style("GhostButtonStyle"), Padding = new Thickness(8), CornerRadius = new CornerRadius(6), Content = stack, AllowFocusOnInteraction = false };
        AutomationProperties.SetAutomationId(btn, "page-outline-rail");
        AutomationProperties.SetName(btn, "On this page");
        AutomationProperties.SetItemStatus(btn, "headings=" + entries.Count);
        btn.Click += (_, _) => ShowOutline(btn, true);
        // Undoes the left padding the ghost branch may have set. The button carries its own
        // padding.
        _railHost.Padding = new Thickness(0);
        _railHost.Child = btn;
    }

    // The "On this page" popup: up to 16 headings, indented by level; clicking jumps there.
    public void ShowOutline(FrameworkElement anchor, bool endAlign = false)
    {
        if (Host == null) return;
        var entries = OutlineNow();
        var menu = new List<MenuEntry>();
        if (entries.Count == 0)
            menu.Add(new MenuEntry("No headings on this page", null, null, Id: "outline-empty"));
        else
        {
            menu.Add(MenuEntry.Label("On this page"));
            var active = ActiveHeading(entries);
            // Shows at most 16 items. The loop index is the entry index, so it can be compared
            // with the active index directly.
            for (int i = 0; i < Math.Min(entries.Count, 16); i++)
            {
                var e = entries[i];
                // Three spaces of indent per step returned by OutlineRules.Indent.
                menu.Add(new MenuEntry(new string(' ', 3 * OutlineRules.Indent(entries, e)) + e.Text, null, () => JumpTo(e),
                    false, "H" + e.Level, Check: i == active, Id: "outline-item-" + i));
            }
            if (entries.Count > 16) menu.Add(new MenuEntry("and " + (entries.Count - 16) + " more", null, null, Id: "outline-more"));
        }
        PopupMenu.Show(Host.Overlay, menu, anchor, endAlign, null, "menu-outline", 300);
    }

    // Scroll a heading near the top of the reading viewport; for a live box, move the caret there.
    public void JumpTo(OutlineEntry e)
    {
        // Without a scroll viewer nothing happens, not even a caret move.
        if (_scroll?.Content is not UIElement content) return;
        if (e.Offset >= 0 && _views.TryGetValue(e.Field, out var v))
        {
            // Focus and selection come first, because the band is looked up from the caret line
            // they set.
            v.Focus(FocusState.Programmatic);
            v.SetSelection(e.Offset, e.Offset);
            if (v.LineBand(v.CaretLineIndex) is { } band)
            {
                var top = v.TransformToVisual(content).TransformPoint(new Point(0, band.Item1)).Y;
                // Leaves 96px above the heading. The clamp stops headings near the page top from
                // asking for a negative offset.
                _scroll.ChangeView(null, Math.Max(0, top - 96), null);
            }
        }
        else if (e.Field.StartsWith("static:") && int.TryParse(e.Field[7..], out var block))
        {
            if (PageId is { } pid && _source.GetPage(pid) is { } pageObj && block < pageObj.Boxes.Count && _surface is not null)
            {
                var top = _surface.TransformToVisual(content).TransformPoint(new Point(0, pageObj.Boxes[block].Y)).Y;
                _scroll.ChangeView(null, Math.Max(0, top - 96), null);
            }
        }
    }
}
