/*
 * Renders the backlinks panel from a BacklinksModel: a status line, a short explainer when a
 * successful load finds nothing, then one clickable row per linking page. The control listens to
 * the model's Changed event only while it is in the visual tree and calls Rebuild on every change.
 * Clicking a row asks Host to open that page, so clicks do nothing while Host is null.
 */
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Views;

/// <summary>Backlinks body — pages whose text links to the active page.</summary>
internal sealed class BacklinksBody : ThemedControl
{
    private readonly BacklinksModel _m;

    internal ShellHost? Host { get; set; }

    public BacklinksBody(BacklinksModel m)
    {
        _m = m;
        // Each Loaded adds one handler and each Unloaded removes it, so the model does not keep
        // calling a control that has left the tree.
        Loaded += (_, _) => _m.Changed += OnChanged;
        Unloaded += (_, _) => _m.Changed -= OnChanged;
    }

    private void OnChanged() => Rebuild();

    protected override UIElement Build()
    {
        var col = new StackPanel { Padding = new Thickness(10, 6, 10, 12), Spacing = 2 };

        // Status line — loaded / failed / empty. Before the first load lands
        // we show "Looking for links…".
        var status = _m.Loaded ? (_m.Failure ?? BacklinksModel.Line(_m.Items.Count)) : "Looking for links…";
        // A non-null Failure switches the status to the Danger brush and shows the failure text in
        // place of the count line.
        var statusRow = Ui.Text(status, 12.5, _m.Failure == null ? B("TextMuted") : B("Danger"));
        statusRow.TextWrapping = TextWrapping.Wrap;
        statusRow.TextTrimming = TextTrimming.None;
        statusRow.Margin = new Thickness(6, 4, 6, 8);
        AutomationProperties.SetAutomationId(statusRow, "backlinks-summary");
        // The accessible name repeats the visible status, and ItemStatus carries the raw count,
        // for example "count=3" for three items.
        AutomationProperties.SetName(statusRow, statusRow.Text);
        AutomationProperties.SetItemStatus(statusRow, "count=" + _m.Items.Count);
        col.Children.Add(statusRow);

        // Empty state — short explainer when nothing links in.
        if (_m.Loaded && _m.Failure == null && _m.Items.Count == 0)
        {
            // This appears only after a load that succeeded with zero items; a pending or failed
            // load shows the status line alone.
            col.Children.Add(Ui.Text("Type [[ in another page and pick this one to link to it.", 12.5, B("TextMuted"), lineHeight: 18)
                .With(t =>
                {
                    t.TextWrapping = TextWrapping.Wrap;
                    t.TextTrimming = TextTrimming.None;
                    t.Margin = new Thickness(6, 0, 6, 0);
                }));
        }

        foreach (var item in _m.Items)
        {
            var row = new Grid { ColumnSpacing = 10 };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // A page with an icon string shows it as emoji text; otherwise the file-text icon is
            // used, shifted down 2 pixels.
            row.Children.Add(!string.IsNullOrEmpty(item.Icon)
                ? new TextBlock { Text = item.Icon, FontSize = 15, FontFamily = new FontFamily("Segoe UI Emoji"), VerticalAlignment = VerticalAlignment.Top }
                : new Icon("file-text", 16, B("TextMuted")) { VerticalAlignment = VerticalAlignment.Top, Margin = new Thickness(0, 2, 0, 0) });
            var stack = new StackPanel();
            stack.Children.Add(Ui.Text(item.Title.Length == 0 ? "Untitled" : item.Title, 14, B("Text"), weight: 500, lineHeight: 19));
            // For example, Where "Inbox" with Updated "yesterday" gives "Inbox · yesterday"; an
            // empty Updated drops the separator.
            stack.Children.Add(Ui.Text(item.Where + (item.Updated.Length > 0 ? " · " + item.Updated : ""), 12, B("TextMuted"), lineHeight: 16));
            Grid.SetColumn(stack, 1);
            row.Children.Add(stack);
            var btn = new Button { Style = Ui.Style("GhostButtonStyle"), HorizontalAlignment = HorizontalAlignment.Stretch, HorizontalContentAlignment = HorizontalAlignment.Stretch, Padding = new Thickness(8), CornerRadius = new CornerRadius(8), Content = row };
            AutomationProperties.SetAutomationId(btn, "backlink-" + item.PageId);
            AutomationProperties.SetName(btn, item.Title);
            var id = item.PageId;
            // Clicking a backlink opens its page.
            btn.Click += (_, _) => Host?.OpenPage(id);
            col.Children.Add(btn);
        }
        // The vertical scroll bar shows only when the list is taller than the panel.
        return new ScrollViewer { Content = col, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
    }
}
