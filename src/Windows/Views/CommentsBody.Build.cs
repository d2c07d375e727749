/*
 * Builds the comments rail from the comment model _m and the source _src, creating a new element
 * tree each time Build runs. The status line shows "Loading comments…" before the first load, the
 * model's failure text after a failed one, and otherwise a hint only when there are no open
 * threads and no pending selection. Open threads always show, and resolved threads show only after
 * the toggle is switched on.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Jalrivio.Windows.Controls;

namespace Jalrivio.Windows.Views;

internal sealed partial class CommentsBody
{
    // The rail: the composer for a pending selection, the open threads, and the resolved ones
    // behind a toggle. Rebuilt whole on every model change.
    protected override UIElement Build()
    {
        var col = new StackPanel { Padding = new Thickness(10, 6, 10, 12), Spacing = 10 };
        // One permission check covers both the composer and every card, so a read-only viewer gets
        // neither a composer nor card actions.
        var canComment = _src.CanComment(_m.PageId);
        if (canComment && _m.Pending is { } pending) col.Children.Add(Composer(pending.Quote));

        // The lists are copied once so the cards, the toggle label and the automation counts all
        // come from the same snapshot.
        var open = _m.Open.ToList();
        var resolved = _m.Resolved.ToList();
        // Before the first load lands the rail says so; a failure keeps the threads already shown.
        var status = !_m.Loaded ? "Loading comments…"
            : _m.Failure ?? (open.Count == 0 && _m.Pending is null
                ? "No open comments. Select text on the page and choose Comment to start one." : null);
        if (status != null)
        {
            // Only a failure shows in the Danger colour; the loading and empty-state lines are
            // muted.
            var line = Ui.Text(status, 12.5, _m.Failure == null ? B("TextMuted") : B("Danger"));
            line.TextWrapping = TextWrapping.Wrap;
            line.TextTrimming = TextTrimming.None;
            line.Margin = new Thickness(6, 4, 6, 0);
            AutomationProperties.SetAutomationId(line, "comments-status");
            col.Children.Add(line);
        }

        foreach (var t in open) col.Children.Add(Card(t, canComment));

        // The toggle label always counts every resolved thread, even while they are hidden, for
        // example "Show resolved (3)".
        if (resolved.Count > 0)
        {
            var toggle = new Button
            {
                Style = Ui.Style("GhostButtonStyle"), Height = 28, Padding = new Thickness(8, 0, 8, 0),
                CornerRadius = new CornerRadius(6), HorizontalAlignment = HorizontalAlignment.Left,
                Content = Ui.Text((_m.ShowResolved ? "Hide resolved" : "Show resolved") + $" ({resolved.Count})",
                    12.5, B("Accent"), 600),
            };
            AutomationProperties.SetAutomationId(toggle, "comments-show-resolved");
            toggle.Click += ToggleResolved;
            col.Children.Add(toggle);
            if (_m.ShowResolved)
                foreach (var t in resolved) col.Children.Add(Card(t, canComment));
        }

        // Counts for UI automation, such as "open=2;resolved=1", include resolved threads even
        // while they are hidden.
        AutomationProperties.SetItemStatus(col, $"open={open.Count};resolved={resolved.Count}");
        return new ScrollViewer { Content = col, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
    }
}
