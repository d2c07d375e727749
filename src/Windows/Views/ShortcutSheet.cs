/*
 * Builds and opens a modal sheet of keyboard shortcuts. It first closes any open overlay, then
 * fills a scrolling list with one heading per ShellRules shortcut group and one row per shortcut,
 * each row showing keycaps, and adds a feedback link at the end. The assembled column is opened as
 * a layer on the shell's overlay. Focus then goes to the header's first button once it loads.
 */
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using static Jalrivio.Windows.Controls.Ui;

namespace Jalrivio.Windows.Views;

/// <summary>Keyboard shortcuts · help — a modal sheet listing the shortcut groups.</summary>
internal static class ShortcutSheet
{
    public static void Show(ShellHost h)
    {
        var o = h.Overlay;
        if (o.IsOpen) o.CloseAll();

        StackPanel column = PageDialogs.Named("shortcuts-sheet", "Keyboard shortcuts", 6);
        // Declared before the header so the close and feedback callbacks can capture it; it is
        // assigned at Open, and the null-conditional calls make a click before then do nothing.
        OverlayHost.Layer? layer = null;

        var head = PageDialogs.Header(o, "Keyboard shortcuts", "For a keyboard. Press Esc to close.", () => layer?.Close(), "shortcuts-x");
        column.Children.Add(head);

        var list = new StackPanel { Spacing = 2, Margin = new Thickness(0, 6, 0, 0) };
        Brush B(string k) => ThemeBrushes.Get(k, o);
        foreach (ShellRules.ShortcutGroup group in ShellRules.Shortcuts)
        {
            // The first heading gets a top margin of 2 because the list is still empty; every
            // later heading gets 16 to separate the groups.
            list.Children.Add(Ui.Text(group.Title.ToUpperInvariant(), 11.5, B("TextMuted"), 600, tracking: 0.04)
                .With(t => t.Margin = new Thickness(2, list.Children.Count == 0 ? 2 : 16, 0, 4)));
            foreach (ShellRules.Shortcut s in group.Items)
            {
                var row = new Grid { Height = 30, Padding = new Thickness(2, 0, 2, 0) };
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                row.Children.Add(Ui.Text(s.Title, 14, B("Text")).With(t => t.VerticalAlignment = VerticalAlignment.Center));
                var keys = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4, VerticalAlignment = VerticalAlignment.Center };
                foreach (string k in s.Keys) keys.Children.Add(Cap(k, B));
                Grid.SetColumn(keys, 1); row.Children.Add(keys);
                // The accessible name joins the title and keys, so "Save" with keys "Ctrl" and "S"
                // reads "Save: Ctrl S".
                AutomationProperties.SetAutomationId(row, "shortcut-" + PopupMenu.Slug(s.Title));
                AutomationProperties.SetName(row, s.Title + ": " + string.Join(" ", s.Keys));
                list.Children.Add(row);
            }
        }
        // Help section — link to send feedback
        list.Children.Add(Ui.Text("HELP", 11.5, B("TextMuted"), 600, tracking: 0.04)
            .With(t => t.Margin = new Thickness(2, 16, 0, 4)));
        var feedbackLink = AuthParts.Link(B, "Send feedback", 14, "shortcuts-feedback", false);
        feedbackLink.Margin = new Thickness(2, 2, 0, 6);
        // The sheet is closed before the feedback view opens, so the two layers are not stacked.
        feedbackLink.Click += (_, _) => {
            layer?.Close();
            h.OpenFeedback();
        };
        list.Children.Add(feedbackLink);

        // The list is capped at 520 high and scrolls past that; the right padding of 8 keeps the
        // scrollbar clear of the keycaps.
        column.Children.Add(new ScrollViewer { MaxHeight = 520, Content = list, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Padding = new Thickness(0, 0, 8, 0) });
        layer = PageDialogs.Open(o, 480, column, 70);

        // initial focus on the close button
        var x = head.Children.OfType<Button>().FirstOrDefault();
        // If the header has no direct Button child, the visual tree is searched after load, when
        // its children exist.
        if (x != null)
            x.Loaded += (_, _) => x.Focus(FocusState.Programmatic);
        else
            head.Loaded += (_, _) => FindFocusable(head)?.Focus(FocusState.Programmatic);
    }

    /// <summary>
    /// Depth-first search in child order that returns the first Button it finds, or null if there
    /// is none.
    /// </summary>
    private static Microsoft.UI.Xaml.Controls.Control? FindFocusable(DependencyObject d)
    {
        for (int i = 0; i < Microsoft.UI.Xaml.Media.VisualTreeHelper.GetChildrenCount(d); i++)
        {
            DependencyObject c = Microsoft.UI.Xaml.Media.VisualTreeHelper.GetChild(d, i);
            if (c is Button) return (Control)c;
            if (FindFocusable(c) is Control found) return found;
        }
        return null;
    }

    /// <summary>A single keycap.</summary>
    private static Border Cap(string key, System.Func<string, Brush> b) => new()
    {
        MinWidth = 22, Height = 22, Padding = new Thickness(6, 0, 6, 0),
        CornerRadius = new CornerRadius(5), Background = b("BgSubtle"), BorderBrush = b("Border"), BorderThickness = new Thickness(1, 1, 1, 2),
        Child = Ui.Text(key, 12, b("Text2"), 500).With(t => { t.HorizontalAlignment = HorizontalAlignment.Center; t.VerticalAlignment = VerticalAlignment.Center; t.FontFamily = Ui.Mono; }),
    };
}
