/*
 * Drives four parts of the page header and canvas: following another person's caret, importing
 * Markdown files, showing who is on the page, and the template strip offered on blank pages.
 * Remote caret changes are posted to the UI thread, split per box view, and then handed to
 * FollowStep. The presence panel and the template strip each rebuild only when a string key built
 * from their state changes, and setting a key to a value no real state produces forces the next
 * rebuild. Imports run one file at a time, and each box is placed below the boxes already loaded.
 * The template strip moves between its pick and applied contents based on _applied and
 * _stripDismissed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Input;
using Windows.Foundation;
using XColor = Windows.UI.Color;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
namespace Jalrivio.Windows.Views;

internal sealed partial class PageView : ThemedControl
{
    /// <summary>
    /// Scrolls so the followed person's caret stays in view. It returns early when nobody is
    /// followed, there is no page, or the scroll viewer has no UIElement content. The caret is
    /// matched to the box view with the same BoxId. The band's first item, a y offset inside that
    /// view, is transformed into content coordinates so it can be compared with VerticalOffset.
    /// ScrollTarget gives null when no scroll is needed.
    /// </summary>
    private void FollowStepCore()
    {
        var follow = _followId;
        if (follow == null || PageId == null || _scroll is not { Content: UIElement content })
            return;
        if (!FollowRules.Here(follow, People.Select(p => p.Id)))
        {
            // They left the page — say so; never follow a stale identity.
            var name = _followName;
            StopFollow();
            Host?.Toast($"{name} left the page.");
            return;
        }
        var caret = _source.RemoteCarets(PageId).FirstOrDefault(c => c.UserId == follow);
        var view = caret == null ? null : _views.Values.FirstOrDefault(v => v.BoxId == caret.BoxId);
        if (caret == null || view == null) return;
        var band = view.CaretBand(caret.Head);
        if (band == null) return;
        var local = view.TransformToVisual(content).TransformPoint(new Point(0, band.Value.Item1));
        var target = FollowRules.ScrollTarget(local.Y, band.Value.Item2,
            _scroll.VerticalOffset, _scroll.ViewportHeight);
        if (target is not { } v) return;
        // Marks the scroll as programmatic until the timer fires 700 ms later. The timer is
        // created once, is non-repeating, and is stopped before it restarts, so each step begins a
        // new window. Removing the handler before adding it keeps exactly one handler attached,
        // however many steps run.
        _followScrolling = true;
        _scroll.ChangeView(null, v, null);
        (_followTimer ??= DispatcherQueue.CreateTimer()).Stop();
        _followTimer.Interval = TimeSpan.FromMilliseconds(700);
        _followTimer.IsRepeating = false;
        _followTimer.Tick -= OnFollowScrolled;
        _followTimer.Tick += OnFollowScrolled;
        _followTimer.Start();
    }

    private void OnFollowScrolled(DispatcherQueueTimer t, object o) => _followScrolling = false;

    /// <summary>
    /// Gives null when nobody is followed, and DrawPresence then adds no chip. Clicking the chip
    /// stops following.
    /// </summary>
    private UIElement? FollowChip()
    {
        if (_followId == null) return null;
        var chip = new Button
        {
            Style = Ui.Style("GhostButtonStyle"), Height = 28,
            Padding = new Thickness(8, 0, 8, 0), CornerRadius = new CornerRadius(8),
            Margin = new Thickness(0, 0, 4, 0),
            Content = Ui.Text(FollowRules.Label(_followName) + "  ×", 12, B("Accent"), 600),
        };
        AutomationProperties.SetAutomationId(chip, "page-following");
        AutomationProperties.SetName(chip, FollowRules.Label(_followName));
        ToolTipService.SetToolTip(chip, "Stop following");
        chip.Click += (_, _) => StopFollow();
        return chip;
    }

    // Imported words wait below every loaded box. Pure
    // rule: Text/MarkdownImportRules.NextY.
    private double NextImportY() => MarkdownImportRules.NextY(
        _frames.Values.Where(f => f.Box != null && f.View.IsLoaded)
            .Select(f => (f.Box!.Y, f.View.ActualHeight)));

    // The encoder names the new box's id, so the next file can wait for the
    // box to show up instead of guessing where it lands. Bounded — a box that
    // never surfaces only gets a gap, never a hang.
    private async Task WaitForBox(string boxId)
    {
        // Polls at most 40 times at 50 ms, so it waits about two seconds in total. A nonzero
        // ActualHeight is required so that NextImportY sees the box's real height.
        for (var i = 0; i < 40; i++)
        {
            if (_frames.Values.Any(f => f.Box?.Id == boxId
                && f.View.IsLoaded && f.View.ActualHeight > 0))
                return;
            await Task.Delay(50);
        }
    }

    // File after file, in order — placements chain, so each one lands on
    // fresh layout below the last. Each file decodes and imports on its
    // own; a failure toasts and ends the run, since later files would bury
    // the errors.
    internal async Task ImportMarkdownFiles(IReadOnlyList<PickedFile> files)
    {
        // PageId and Host are captured once, so the check inside the loop can tell whether the
        // user moved to another page during an await.
        var id = PageId;
        var host = Host;
        if (id == null || host == null || files.Count == 0) return;
        if (!_source.CanEditBoxes(id))
        {
            host.Toast("Markdown can only be imported into a canvas page", true);
            return;
        }
        for (var i = 0; i < files.Count; i++)
        {
            if (PageId != id) return; // they left the page mid-import
            try
            {
                var text = MarkdownImportRules.Decode(await files[i].Read());
                // The placement Y is computed fresh for each file, after the previous file's box
                // has been waited for, so boxes stack instead of overlapping.
                var result = await _source.ImportMarkdown(id, text,
                    MarkdownImportRules.NamesPage(i, _source.PageTitleOf(id)), NextImportY());
                if (!result.Ok)
                {
                    host.Toast(result.Error!, true);
                    break;
                }
                // True when Value is null or when either field is set. A result whose BoxId and
                // Title are both null means nothing was imported, and that case toasts an error
                // but moves on to the next file.
                if (result.Value is not { BoxId: null, Title: null })
                {
                    host.Toast(MarkdownImportRules.Imported(files[i].Name));
                    var placed = result.Value?.BoxId;
                    // There is no wait after the last file or when no box id came back.
                    if (placed != null && i < files.Count - 1)
                        await WaitForBox(placed);
                }
                else
                {
                    host.Toast("That file has no text to import: " + files[i].Name, true);
                }
            }
            catch (Exception ex)
            {
                // A read, decode or import exception toasts with the file name and stops the
                // remaining files.
                host.Toast($"Couldn’t import {files[i].Name}: {ErrorText.Message(ex)}", true);
                break;
            }
        }
    }

    // The shell's Import Markdown entry points.
    // Static — imports into the user's current page, if there is one.
    internal static async Task PickAndImport()
    {
        // Nothing happens when the picker returns no files or no page is current.
        var files = await MediaPicker.PickMarkdownAsync();
        if (files.Count > 0 && Current is { } page)
            await page.ImportMarkdownFiles(files);
    }

    private UIElement PresenceHost()
    {
        _presence = new StackPanel
        {
            Orientation = Orientation.Horizontal, VerticalAlignment = VerticalAlignment.Center,
        };
        // Every key DrawPresence builds contains "|follow:". With no people and no follow, for
        // example, the key is "|follow:", so an empty key is never equal to it and the first draw
        // always happens.
        _presenceKey = ""; // honest first draw
        DrawPresence();
        return _presence;
    }

    /// <summary>
    /// Posts to the UI thread when a DispatcherQueue exists. With no queue, the change is dropped.
    /// </summary>
    private void OnCaretsChanged() =>
        DispatcherQueue?.TryEnqueue(ShowCarets);

    // Each view draws the carets in its own box; then following takes a step.
    private void ShowCarets()
    {
        // Views without a BoxId get an empty list, which clears any carets they drew before.
        var carets = PageId == null ? Array.Empty<RemoteCaret>() : _source.RemoteCarets(PageId);
        foreach (var view in _views.Values)
            view.SetRemoteCarets(view.BoxId == null
                ? Array.Empty<RemoteCaret>()
                : carets.Where(c => c.BoxId == view.BoxId).ToList());
        FollowStep();
    }

    /// <summary>
    /// Empty when no page is open.
    /// </summary>
    private IReadOnlyList<PagePerson> People =>
        PageId == null ? Array.Empty<PagePerson>() : _source.PagePeople(PageId);

    // The avatars, up to four; the count beyond that (or the whole count);
    // one ghost button with an accessible name and status that opens
    // a menu of the page's people.
    private void DrawPresence()
    {
        if (_presence is not { } panel) return;
        var people = People;
        // Joins each person's id, name, colour, edit right and session value, plus the follow
        // target. Any change to these triggers a rebuild, and an unchanged key skips it.
        var key = string.Join("|",
            people.Select(p => p.Id + p.Name + p.Color + p.CanEdit + p.Sessions))
            + "|follow:" + _followId;
        if (key == _presenceKey) return;
        _presenceKey = key;
        panel.Children.Clear();
        // With nobody present the panel stays empty, including the follow chip.
        if (people.Count == 0) return;
        if (FollowChip() is { } chip) panel.Children.Add(chip);
        // Avatars overlap through the negative spacing, and each avatar's Bg-coloured border
        // separates it from the next.
        var shown = PresenceRules.Shown(people.Count, 4);
        var avs = new StackPanel
        {
            Orientation = Orientation.Horizontal, Spacing = -6,
            Padding = new Thickness(2, 0, 2, 0),
        };
        for (var i = 0; i < shown; i++)
        {
            var av = Ui.Avatar(AccountRules.Initials(people[i].Name, ""), 24, people[i].Color);
            av.BorderBrush = B("Bg");
            av.BorderThickness = new Thickness(2);
            avs.Children.Add(av);
        }
        // If Shown gives 4 of 6 people, the badge reads "+2". When everyone is shown, it reads the
        // total, for example "3".
        var more = people.Count - shown;
        avs.Children.Add(new Border
        {
            Width = 24, Height = 24, CornerRadius = new CornerRadius(12),
            Background = B("BgSubtle"), BorderBrush = B("Bg"),
            BorderThickness = new Thickness(2),
            Child = Ui.Text(more > 0 ? "+" + more : people.Count.ToString(), 10, B("Text2"), 600)
                .With(t => { t.HorizontalAlignment = HorizontalAlignment.Center; t.VerticalAlignment = VerticalAlignment.Center; }),
        });
        var btn = new Button
        {
            Style = Ui.Style("GhostButtonStyle"), Height = 32,
            Padding = new Thickness(4, 0, 4, 0), CornerRadius = new CornerRadius(8),
            Content = avs,
            Margin = new Thickness(0, 0, 6, 0),
        };
        var summary = PresenceRules.Label(people);
        AutomationProperties.SetAutomationId(btn, "page-presence");
        AutomationProperties.SetName(btn, summary);
        AutomationProperties.SetItemStatus(btn, "people=" + people.Count);
        ToolTipService.SetToolTip(btn, summary);
        // The click opens the people menu anchored to this button.
        btn.Click += (_, _) => ShowPeople(btn);
        panel.Children.Add(btn);
    }

    private void ShowPeople(FrameworkElement anchor)
    {
        if (Host == null) return;
        var people = People;
        // Starts with a heading, then one entry per person that toggles following. The followed
        // entry is checked and shows the following icon, and a footer hint that depends on follow
        // state closes the list.
        var items = new List<MenuEntry> { MenuEntry.Label("On this page now") };
        foreach (var p in people)
        {
            var who = p;
            items.Add(new MenuEntry(p.Name, null, () => ToggleFollow(who))
            {
                Icon = _followId == p.Id ? "following" : PresenceRules.Role(p),
                TileColor = p.Color, Check = _followId == p.Id,
                Id = "presence-" + PopupMenu.Slug(p.Name),
            });
        }
        items.Add(MenuEntry.Sep());
        items.Add(MenuEntry.Label(_followId == null
            ? "Pick a person to follow them"
            : "Pick them again to stop"));
        PopupMenu.Show(Host.Overlay, items, anchor, true, null, "menu-presence", 290);
    }

    /// <summary>
    /// Starts collapsed with an empty key. If the strip is not wanted, UpdateStrip computes "" too
    /// and returns at once, so the strip stays hidden with no child.
    /// </summary>
    private Border TemplateStrip(NotePage page)
    {
        _strip = new Border
        {
            // Inset to the text margin.
            Margin = new Thickness(51, 0, 0, 18),
            HorizontalAlignment = HorizontalAlignment.Left,
            Visibility = Visibility.Collapsed,
            Background = B("BgElevated"), BorderBrush = B("Border"),
            BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(10),
            Padding = new Thickness(12, 8, 12, 8),
        };
        _stripKey = ""; // honest first draw
        UpdateStrip(page);
        return _strip;
    }

    /// <summary>
    /// Only live, unlocked, editable pages with a host qualify. A template just applied to this
    /// page keeps the strip up even though the page is no longer blank. Otherwise the strip shows
    /// while the page is blank, counting boxes and ink, and has not been dismissed.
    /// </summary>
    private bool StripWanted(NotePage page)
    {
        if (Host == null || PageId == null || page.State != PageState.Live
            || page.Locked || !page.CanEdit) return false;
        if (_applied is { } a && a.pageId == PageId) return true; // keep after applying
        return !_stripDismissed.Contains(PageId)
            && TemplateRules.PageIsBlank(page.Boxes, _source.InkOf(PageId).Count);
    }

    private void UpdateStrip(NotePage page)
    {
        if (_strip is not { } strip) return;
        var want = StripWanted(page);
        // The key is "" when hidden, "pick" for the template choices, and "applied:" plus the
        // template name. Content is rebuilt only when the key changes.
        var key = !want ? "" : (_applied is { } a && a.pageId == PageId)
            ? "applied:" + a.applied.Name : "pick";
        if (key == _stripKey) return;
        _stripKey = key;
        strip.Visibility = want ? Visibility.Visible : Visibility.Collapsed;
        strip.Child = want ? key.StartsWith("applied:") ? AppliedContent() : PickContent() : null;
    }

    private UIElement AppliedContent()
    {
        var row = new StackPanel
        {
            Orientation = Orientation.Horizontal, Spacing = 10,
            VerticalAlignment = VerticalAlignment.Center,
        };
        // Reached only through the "applied:" key, so _applied is set for the current page.
        var applied = _applied!.Value.applied;
        row.Children.Add(new Icon("layout-template", 15, B("TextMuted"))
            { VerticalAlignment = VerticalAlignment.Center });
        row.Children.Add(Ui.Text("Started from " + applied.Name, 13, B("Text2"), 400)
            .With(t => t.VerticalAlignment = VerticalAlignment.Center));
        var blank = Chip("Start blank", "page-start-blank");
        blank.Click += async (_, _) =>
        {
            // The button is disabled to block repeat clicks while the reset runs. A template
            // without StartBlank gives a null error and counts as success.
            blank.IsEnabled = false;
            var err = applied.StartBlank == null ? null : await applied.StartBlank();
            if (err != null)
            {
                blank.IsEnabled = true;
                Host?.Toast(err, true);
                return;
            }
            _applied = null;
            // Clearing the dismissal lets the pick strip return now that the page is blank again.
            if (PageId != null) _stripDismissed.Remove(PageId);
            // "x" matches no key UpdateStrip builds, so the following call always rebuilds.
            _stripKey = "x";
            if (PageId != null && _source.GetPage(PageId) is { } p) UpdateStrip(p);
            Refresh();
        };
        row.Children.Add(blank);
        var keep = Chip("Keep it", "template-strip-keep");
        keep.Click += (_, _) =>
        {
            // Clearing the applied state and dismissing the page makes StripWanted false, so the
            // strip hides.
            _applied = null;
            if (PageId != null)
            {
                _stripDismissed.Add(PageId);
                if (_source.GetPage(PageId) is { } p) UpdateStrip(p);
            }
        };
        row.Children.Add(keep);
        return row;
    }

    private UIElement PickContent()
    {
        var col = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, VerticalAlignment = VerticalAlignment.Center };
        col.Children.Add(Ui.Text("Start with a template", 13, B("Text2"), 500)
            .With(t => t.VerticalAlignment = VerticalAlignment.Center));
        foreach (var builtin in TemplateRules.Builtins)
        {
            var item = builtin;
            var chip = Chip(builtin.Icon + "  " + builtin.Name,
                "empty-template-" + PopupMenu.Slug(builtin.Name));
            chip.Click += async (_, _) =>
            {
                // The page id is captured before the await. NoteTemplateApplied uses that id, so a
                // template finishing after the user leaves is recorded for its own page.
                var pid = PageId;
                if (pid == null) return;
                chip.IsEnabled = false;
                var applied = await _source.ApplyTemplate(pid, item);
                // The chip is enabled again whether the template succeeds or fails.
                chip.IsEnabled = true;
                if (!applied.Ok)
                {
                    Host?.Toast(applied.Error ?? "Couldn't use the template.", true);
                    return;
                }
                NoteTemplateApplied(pid, applied);
            };
            col.Children.Add(chip);
        }
        var more = Chip("More…", "empty-template-more");
        more.Click += (_, _) => OpenTemplates();
        col.Children.Add(more);
        // The escape hatch — dismisses the strip for this page.
        var skip = Chip("Start blank", "template-strip-blank");
        // Dismisses only the current page, and StripWanted then hides the strip there.
        skip.Click += (_, _) =>
        {
            if (PageId is { } pid)
            {
                _stripDismissed.Add(pid);
                if (_source.GetPage(pid) is { } p) UpdateStrip(p);
            }
        };
        col.Children.Add(skip);
        return col;
    }

    private Button Chip(string text, string id)
    {
        var chip = new Button
        {
            Style = Ui.Style("GhostButtonStyle"), Height = 28,
            Padding = new Thickness(10, 0, 10, 0), CornerRadius = new CornerRadius(14),
            Background = B("Bg"), BorderBrush = B("Border"),
            BorderThickness = new Thickness(1),
            Content = Ui.Text(text, 12.5, B("Text"), 500),
        };
        AutomationProperties.SetAutomationId(chip, id);
        // The accessible name is the visible text, icon prefix included.
        AutomationProperties.SetName(chip, text);
        return chip;
    }

    public void NoteTemplateApplied(string pageId, TemplateApplied applied)
    {
        // Recorded even for a page that is not shown. StripWanted compares the stored id with
        // PageId, so the record only takes effect on that page. The key reset makes sure the
        // applied content is drawn.
        _applied = (pageId, applied);
        _stripKey = "";
        if (pageId == PageId && _source.GetPage(pageId) is { } p) UpdateStrip(p);
    }
}
