/*
 * Opens the notification drawer as an overlay layer next to the given anchor. Show builds the
 * card, hooks the local Fill to the inbox's Changed event, places the card, fills it with the
 * inbox's current state, and then starts a fresh load. Fill rebuilds the rows each time, so the
 * drawer follows every later change to the inbox while the layer is open. When the layer closes,
 * the handler is unhooked and the shared _open field is cleared.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Views;

/// <summary>
/// The notification drawer the rail's bell opens, beside the bell: newest first, "Mark all read",
/// and "Show older". Opening a row marks it read and follows it to its page or task.
/// </summary>
internal static class InboxPopover
{
    /// <summary>
    /// The layer currently shown, or null. It lets a new Show close the old drawer and lets a row
    /// close the drawer before it navigates.
    /// </summary>
    private static OverlayHost.Layer? _open;

    public static void Show(ShellHost h, FrameworkElement anchor)
    {
        // Closing the old layer runs its closed callback, which unhooks its Fill, so only one
        // drawer listens to the inbox at a time.
        _open?.Close();
        var o = h.Overlay;
        var inbox = h.Inbox;
        Brush B(string k) => ThemeBrushes.Get(k, o);

        var list = new StackPanel { Spacing = 2 };
        var status = Ui.Text("Loading…", 12.5, B("TextMuted"));
        var markAll = new Button
        {
            Style = Ui.Style("GhostButtonStyle"), Height = 26, Padding = new Thickness(8, 0, 8, 0),
            CornerRadius = new CornerRadius(6), Content = Ui.Text("Mark all read", 12.5, B("Accent"), 600),
        };
        AutomationProperties.SetAutomationId(markAll, "inbox-mark-all");
        // MarkAll updates the inbox at once and raises Changed, so the drawer refills with every
        // row shown as read.
        markAll.Click += (_, _) => inbox.MarkAll();
        var older = new Button
        {
            Style = Ui.Style("GhostButtonStyle"), Height = 28, HorizontalAlignment = HorizontalAlignment.Center,
            Content = Ui.Text("Show older", 12.5, B("Accent"), 600), Visibility = Visibility.Collapsed,
        };
        AutomationProperties.SetAutomationId(older, "inbox-older");
        // More does nothing when there is no older cursor; its result arrives through Changed.
        older.Click += async (_, _) => await inbox.More();

        var header = new Grid { Margin = new Thickness(6, 0, 0, 6) };
        header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        header.Children.Add(Ui.Text("Notifications", 15, B("Text"), 600).With(t => t.VerticalAlignment = VerticalAlignment.Center));
        Ui.Child(header, markAll, col: 1);

        var body = new StackPanel { Spacing = 4 };
        body.Children.Add(header);
        body.Children.Add(status);
        // Only the rows scroll; the header, status line and "Show older" button stay in view.
        body.Children.Add(new ScrollViewer { Content = list, MaxHeight = 420 });
        body.Children.Add(older);
        var card = new Border
        {
            Width = 360, Padding = new Thickness(10), CornerRadius = new CornerRadius(10),
            Background = B("BgElevated"), BorderBrush = B("Border"), BorderThickness = new Thickness(1),
            Child = body,
        };
        AutomationProperties.SetAutomationId(card, "inbox-popover");

        // Each run clears and rebuilds every row. The status reads "Loading…" before the first
        // load, then the failure text, then "You're all caught up." for an empty inbox; otherwise
        // it is empty and collapsed.
        void Fill()
        {
            list.Children.Clear();
            status.Text = !inbox.Loaded ? "Loading…"
                : inbox.Failure ?? (inbox.Items.Count == 0 ? "You're all caught up." : "");
            status.Visibility = status.Text.Length == 0 ? Visibility.Collapsed : Visibility.Visible;
            // Mark all read is only enabled while the unread count is above zero.
            markAll.IsEnabled = inbox.Unread > 0;
            // Show older stays visible only while the inbox holds a cursor for an older page.
            older.Visibility = inbox.NextBefore.Length > 0 ? Visibility.Visible : Visibility.Collapsed;
            foreach (var item in inbox.Items) list.Children.Add(Row(item));
        }

        UIElement Row(InboxItem item)
        {
            var grid = new Grid { ColumnSpacing = 10 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // An unread row shows an accent icon and a bold title, and a read row shows a muted
            // icon and a normal title.
            grid.Children.Add(new Icon(AuditRules.InboxIcon(item.Kind), 16, item.IsRead ? B("TextMuted") : B("Accent"))
                { VerticalAlignment = VerticalAlignment.Top, Margin = new Thickness(0, 2, 0, 0) });
            var text = new StackPanel { Spacing = 1 };
            text.Children.Add(Ui.Text(item.Title, 13.5, B("Text"), item.IsRead ? 400 : 600));
            if (item.Body.Length > 0)
                text.Children.Add(Ui.Text(item.Body, 12.5, B("Text2")).With(t => { t.TextWrapping = TextWrapping.Wrap; t.MaxLines = 3; }));
            // The relative time is computed when the row is built and only changes when the next
            // Changed refills the drawer.
            text.Children.Add(Ui.Text(item.ActorName + " · " + AuditRules.Ago(item.CreatedAt, DateTimeOffset.Now), 12, B("TextMuted")));
            Ui.Child(grid, text, col: 1);
            var btn = new Button
            {
                Style = Ui.Style("GhostButtonStyle"), Padding = new Thickness(8, 6, 8, 6), CornerRadius = new CornerRadius(6),
                HorizontalAlignment = HorizontalAlignment.Stretch, HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Content = grid,
            };
            AutomationProperties.SetAutomationId(btn, "inbox-item-" + item.Id);
            AutomationProperties.SetName(btn, item.Title);
            btn.Click += (_, _) =>
            {
                // The row is marked read before anything else. A page link wins over a task link,
                // and the drawer closes before navigating. A row with neither link is only marked
                // read, and the drawer stays open.
                inbox.MarkRead(item.Id);
                if (item.PageId is { Length: > 0 } page) { _open?.Close(); h.OpenPage(page); }
                else if (item.TaskId is { Length: > 0 } task) { _open?.Close(); h.OpenTask(task); }
            };
            return btn;
        }

        // A named local is used so the closed callback can remove this exact handler.
        void OnChanged() => Fill();
        inbox.Changed += OnChanged;
        // This fallback position is used if the transform throws. Otherwise the card sits 6 px
        // right of the anchor and 8 px above its top, but never above y = 8.
        var (x, y) = (72.0, 8.0);
        try
        {
            var p = anchor.TransformToVisual(null).TransformPoint(new global::Windows.Foundation.Point(0, 0));
            (x, y) = (p.X + anchor.ActualWidth + 6, Math.Max(8, p.Y - 8));
        }
        catch { }
        _open = o.Show(card, HorizontalAlignment.Left, VerticalAlignment.Top, new Thickness(x, y, 0, 0), dim: false,
            closed: () => { inbox.Changed -= OnChanged; _open = null; });
        // Rows the inbox already holds show at once, and the load's result refills the drawer
        // through Changed.
        Fill();
        _ = inbox.Load();
    }
}
