using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Views;

// State and small pieces the settings parts share.
internal sealed partial class SettingsView
{
    /// <summary>The quiet-hours windows last confirmed by the server, one per workspace.</summary>
    private IReadOnlyList<QuietWindow> _extras = [];

    /// <summary>The line under the quiet-hours rows that says how the last save went.</summary>
    private readonly TextBlock _extrasNotice = new() { FontSize = 12.5, TextWrapping = TextWrapping.Wrap };

    /// <summary>A thin rule between two rows of a card.</summary>
    private FrameworkElement Divider() => Ui.HLine(B("Border")).With(h => h.Margin = new Thickness(0, 4, 0, 4));

    /// <summary>A titled row with an optional hint over its control.</summary>
    private StackPanel Row(string title, string? hint, UIElement control, string? hintId = null) =>
        NsRow(title, hint ?? "", hintId, control);

    /// <summary>Puts a list row on a surface that lights up under the pointer.</summary>
    private Border HoverHighlight(FrameworkElement row)
    {
        var surface = new Border { Child = row, CornerRadius = new CornerRadius(6), Padding = new Thickness(6, 0, 6, 0) };
        surface.PointerEntered += (_, _) => surface.Background = B("BgHover");
        surface.PointerExited += (_, _) => surface.Background = null;
        return surface;
    }

    /// <summary>
    /// Asks for a colour from the tree colours; the pick runs with the chosen "#rrggbb", and a
    /// message it returns keeps the card open to show it.
    /// </summary>
    private void PromptColour(Controls.OverlayHost host, string title, string label, string initial, Func<string, Task<string?>> pick)
    {
        var panel = new StackPanel { Spacing = 10 };
        panel.Children.Add(Ui.Text(title, 16, B("Text"), 650));
        panel.Children.Add(Ui.Text(label, 12.5, B("TextMuted")));
        var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
        var error = Ui.Text("", 12.5, B("Danger"));
        error.Visibility = Visibility.Collapsed;
        var cancel = Dialogs.Btn(host, "Cancel", id: "colour-cancel");
        cancel.HorizontalAlignment = HorizontalAlignment.Right;
        panel.Children.Add(row);
        panel.Children.Add(error);
        panel.Children.Add(cancel);
        var layer = host.Show(Dialogs.Card(host, 360, panel), HorizontalAlignment.Center, VerticalAlignment.Top, new Thickness(0, 140, 0, 0));
        cancel.Click += (_, _) => layer.Close();
        foreach (var (hex, name) in Jalrivio.Windows.Data.ShellRules.TreeColours)
        {
            var chosen = Jalrivio.Windows.Data.ShellRules.SameColour(hex, "#" + initial.TrimStart('#'));
            var swatch = new Button
            {
                Width = 28, Height = 28, Padding = new Thickness(0), CornerRadius = new CornerRadius(14),
                Background = Ui.Hex(hex), BorderBrush = B(chosen ? "Text" : "Border"), BorderThickness = new Thickness(chosen ? 2 : 1),
            };
            Microsoft.UI.Xaml.Automation.AutomationProperties.SetName(swatch, name);
            Microsoft.UI.Xaml.Automation.AutomationProperties.SetAutomationId(swatch, "colour-" + hex.TrimStart('#'));
            swatch.Click += async (_, _) =>
            {
                var err = await pick(hex);
                if (err is null) layer.Close();
                else { error.Text = err; error.Visibility = Visibility.Visible; }
            };
            row.Children.Add(swatch);
        }
    }

    sealed partial class QuietHoursRow
    {
        /// <summary>
        /// Saves one window. The row then shows what the server kept, or, when it refused, the
        /// last window it had for this workspace and the reason.
        /// </summary>
        internal async Task Save(string start, string end)
        {
            Say(State.Status, "Saving...", State.View.B("TextMuted"));
            var r = await State.View._source.SetQuietHours(Id, start, end);
            if (r.Ok && r.Value is { } saved)
            {
                State.List = NotificationExtrasRules.With(State.List, saved);
                Show(saved);
                Say(State.Status, "Saved.", State.View.B("TextMuted"));
                return;
            }
            Show(NotificationExtrasRules.Find(State.List, Id));
            State.View.SayFail(State.Status, r.Offline, r.Error);
        }
    }
}
