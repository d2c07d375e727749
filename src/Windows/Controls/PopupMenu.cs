/*
 * Builds a floating menu from a list of MenuEntry values and shows it as a layer on an
 * OverlayHost. Show turns each entry into a separator, a custom element, a heading, or a clickable
 * row. A row can carry an icon, a colored letter tile, check, partial or lock marks, and a hint.
 * The rows are wrapped in a card, which is placed at an explicit point or under its anchor and
 * clamped inside the window. Clicking a row closes the layer before running its action. Rows with
 * both a drag id and a drop handler become reorder targets that share one static drag-source
 * field.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;

namespace Jalrivio.Windows.Controls;

internal static class PopupMenu
{
    /// <summary>
    /// Lowercases the text, turns every non-letter-or-digit into a hyphen, collapses runs of
    /// hyphens and trims them from both ends, so "Move to Trash!" becomes "move-to-trash".
    /// </summary>
    public static string Slug(string text) =>
        Regex.Replace(new string(text.ToLowerInvariant().Select(c => char.IsLetterOrDigit(c) ? c : '-').ToArray()),
            "-+", "-").Trim('-');

    /// <summary>
    /// Gives the first character uppercased, or "N" for an empty name, as white bold text for an 18
    /// px tile.
    /// </summary>
    static TextBlock LetterOf(string name)
    {
        var letter = Ui.Text(name.Length > 0 ? name[..1].ToUpperInvariant() : "N", 10,
            new SolidColorBrush(Colors.White), 700);
        letter.HorizontalAlignment = HorizontalAlignment.Center;
        return letter;
    }

    /// <summary>
    /// Drag id of the row being dragged, set on DragStarting and cleared on Drop or DropCompleted.
    /// Because it is static, all rows share it, and DragOver trusts it rather than the data
    /// package.
    /// </summary>
    static string? _dragging;

    static void MakeReorderable(Button b, string dragId, Action<string, bool> dropOn, Func<string, Brush> brush,
        Action close)
    {
        b.CanDrag = true;
        b.AllowDrop = true;
        b.DragStarting += (_, e) =>
        {
            _dragging = dragId;
            e.Data.SetText("jalrivio:notebook:" + dragId);
            e.Data.RequestedOperation = DataPackageOperation.Move;
        };
        b.DropCompleted += (_, _) =>
        {
            _dragging = null;
            b.BorderThickness = new Thickness(0);
        };
        b.DragOver += (_, e) =>
        {
            // Refuses drags that did not start from a reorderable row, and a row hovering over
            // itself.
            if (_dragging == null || _dragging == dragId)
            {
                e.AcceptedOperation = DataPackageOperation.None;
                return;
            }
            e.AcceptedOperation = DataPackageOperation.Move;
            e.DragUIOverride.IsCaptionVisible = false;
            // The pointer's half of the row picks the insert side. With a 32 px row and Y of 20,
            // 20 > 16 means after, so the accent line is drawn along the bottom edge.
            var after = e.GetPosition(b).Y > b.ActualHeight / 2;
            b.BorderBrush = brush("Accent");
            b.BorderThickness = after ? new Thickness(0, 0, 0, 2) : new Thickness(0, 2, 0, 0);
            e.Handled = true;
        };
        b.DragLeave += (_, _) => b.BorderThickness = new Thickness(0);
        b.Drop += (_, e) =>
        {
            // The source is captured and the field cleared before anything else, so the shared
            // state is reset even when the drop is ignored.
            var src = _dragging;
            _dragging = null;
            b.BorderThickness = new Thickness(0);
            e.Handled = true;
            if (src == null || src == dragId) return;
            var after = e.GetPosition(b).Y > b.ActualHeight / 2;
            // The menu closes before dropOn runs, so the callback sees it already gone; after
            // tells it to insert below rather than above.
            close();
            dropOn(src, after);
        };
    }

    public static void Show(OverlayHost host, IReadOnlyList<MenuEntry> items, FrameworkElement anchor,
        bool endAlign = false, Point? at = null, string? id = null, double width = 252)
    {
        // Resolves a theme brush key against the host, so the menu follows the host's theme.
        Brush B(string k) => ThemeBrushes.Get(k, host);
        var list = new StackPanel();
        // Assigned only once every row is built. Row lambdas capture this variable, so they close
        // the final layer, and the null-conditional call makes any earlier call do nothing.
        OverlayHost.Layer? layer = null;
        foreach (var item in items)
        {
            if (item.Separator)
            {
                var line = Ui.HLine(B("Border"));
                line.Margin = new Thickness(-6, 6, -6, 6);
                list.Children.Add(line);
                continue;
            }
            if (item.Custom != null)
            {
                list.Children.Add(item.Custom(B, () => layer?.Close()));
                continue;
            }
            if (item.Heading)
            {
                var heading = Ui.Text(item.Text.ToUpperInvariant(), 11, B("TextMuted"), 600, 0, 0.04);
                heading.Margin = new Thickness(10, 6, 10, 4);
                list.Children.Add(heading);
                continue;
            }
            var fg = item.Danger ? B("Danger") : B("Text");
            // Indent moves the whole row right by 14 px per level.
            var grid = new Grid
            {
                ColumnSpacing = 10,
                Margin = new Thickness(14 * item.Indent, 0, 0, 0),
            };
            // Column 0 is an 18 px slot for the icon or tile, column 1 takes the label, and column
            // 2 sizes to the hint.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(18) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            if (item.Icon != null)
                grid.Children.Add(new Icon(item.Icon, 15, item.Danger ? B("Danger") : B("TextMuted"))
                { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center });
            if (item.TileColor != null)
                grid.Children.Add(new Border
                {
                    Width = 18, Height = 18, CornerRadius = new CornerRadius(5),
                    Background = Ui.Hex(item.TileColor), VerticalAlignment = VerticalAlignment.Center,
                    Child = LetterOf(item.Text)
                });
            UIElement label = Ui.Text(item.Text, 14, fg);
            // The marks sit right after the label text rather than at the row's far edge, because
            // they share the label's horizontal panel.
            if (item.Check || item.Lock || item.Partial)
            {
                var p = new StackPanel
                {
                    Orientation = Orientation.Horizontal, Spacing = 8,
                    VerticalAlignment = VerticalAlignment.Center
                };
                p.Children.Add(label);
                if (item.Check)
                    p.Children.Add(new Icon("check", 14, B("Accent")) { VerticalAlignment = VerticalAlignment.Center });
                if (item.Partial)
                    p.Children.Add(new Icon("minus", 14, B("Accent")) { VerticalAlignment = VerticalAlignment.Center });
                if (item.Lock)
                    p.Children.Add(new Icon("lock", 13, B("TextMuted"))
                    { VerticalAlignment = VerticalAlignment.Center });
                label = p;
            }
            // The label is either the TextBlock or the wrapping StackPanel, and both are
            // FrameworkElements, so the cast holds.
            Grid.SetColumn((FrameworkElement)label, 1);
            grid.Children.Add(label);
            if (item.Hint != null)
            {
                var h = Ui.Text(item.Hint, 12, B("TextMuted"));
                Grid.SetColumn(h, 2);
                grid.Children.Add(h);
            }
            var b = new Button
            {
                Style = Ui.Style("GhostButtonStyle"), Height = 32, Padding = new Thickness(10, 0, 10, 0),
                CornerRadius = new CornerRadius(6), HorizontalAlignment = HorizontalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch, Content = grid, Foreground = fg,
            };
            // Without an explicit Id, the automation id is derived from the text, for example
            // "menu-move-to-trash".
            AutomationProperties.SetAutomationId(b, item.Id ?? "menu-" + Slug(item.Text));
            AutomationProperties.SetName(b, item.Text);
            var click = item.Click;
            b.Click += (_, _) =>
            {
                layer?.Close();
                click?.Invoke();
            };
            if (item.DragId != null && item.DropOn != null)
                MakeReorderable(b, item.DragId, item.DropOn, B, () => layer?.Close());
            list.Children.Add(b);
        }
        var card = new Border
        {
            Background = B("BgElevated"), BorderBrush = B("Border"), BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(12), Padding = new Thickness(6),
            MinWidth = Math.Min(220, width), Child = list
        };
        if (id != null)
        {
            AutomationProperties.SetAutomationId(list, id);
            AutomationProperties.SetName(list, id);
        }
        // The estimated height is the sum of the entries' Height values plus 14, which covers the
        // 6 px padding and 1 px border on both top and bottom.
        var height = items.Sum(i => i.Height) + 14;
        // MinWidth is Math.Min(220, width), so this comes out as width itself, for example 252.
        card.Width = Math.Max(card.MinWidth, width);
        var winW = host.XamlRoot!.Size.Width;
        var winH = host.XamlRoot.Size.Height;
        double left, top;
        if (at is Point point)
        {
            left = point.X;
            top = point.Y;
        }
        else
        {
            var aPos = anchor.TransformToVisual(null).TransformPoint(new Point(0, 0));
            left = endAlign ? aPos.X + anchor.ActualWidth - width : aPos.X;
            top = aPos.Y + anchor.ActualHeight + 6;
        }
        // Keeps an 8 px margin on both sides. In an 800 px window with width 252, a left of 700 is
        // pulled back to 540.
        left = Math.Max(8, Math.Min(left, winW - width - 8));
        // A menu that would run past the bottom edge is lifted to end 8 px above it, but never
        // above 8 px from the top.
        if (top + height > winH - 8) top = Math.Max(8, winH - height - 8);
        layer = host.Show(card, HorizontalAlignment.Left, VerticalAlignment.Top,
            new Thickness(left, top, 0, 0), dim: false);
        // Focus is set on Loaded, because before that the button is not yet in the visual tree;
        // this lets arrow keys and Enter work at once.
        card.Loaded += (_, _) =>
        {
            var firstButton = list.Children.OfType<Button>().FirstOrDefault();
            firstButton?.Focus(FocusState.Keyboard);
        };
    }
}
