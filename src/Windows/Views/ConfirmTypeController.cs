using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;

namespace Jalrivio.Windows.Views;

/// <summary>
/// A confirmation for what can't be undone: the consequences as a list, and the action button
/// stays off until the person types the expected text (their e-mail). The run's (ok, error)
/// answer closes the card or keeps it open with the error.
/// </summary>
internal static class ConfirmTypeController
{
    /// <summary>Completes when the card closes: true when the action ran and succeeded.</summary>
    public static Task<bool> Show(OverlayHost host, string title, IEnumerable<string> consequences, string action,
        string expected, Func<Task<(bool Ok, string? Error)>> run)
    {
        var done = new TaskCompletionSource<bool>();
        Brush B(string k) => ThemeBrushes.Get(k, host);
        var panel = new StackPanel { Spacing = 10 };
        panel.Children.Add(Ui.Text(title, 16, B("Text"), 650));
        foreach (var line in consequences)
            panel.Children.Add(Ui.Text("• " + line, 13, B("Text2")).With(t => { t.TextWrapping = TextWrapping.Wrap; t.TextTrimming = TextTrimming.None; }));
        panel.Children.Add(Ui.Text($"Type {expected} to confirm.", 12.5, B("TextMuted")).With(t => t.TextWrapping = TextWrapping.Wrap));
        var input = new TextBox { Height = 36, FontSize = 14, Padding = new Thickness(10, 7, 10, 7), CornerRadius = new CornerRadius(8) };
        AutomationProperties.SetAutomationId(input, "confirm-type-input");
        AutomationProperties.SetName(input, $"Type {expected} to confirm");
        panel.Children.Add(input);
        var error = Ui.Text("", 12.5, B("Danger"));
        error.TextWrapping = TextWrapping.Wrap;
        error.Visibility = Visibility.Collapsed;
        panel.Children.Add(error);
        var actions = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, HorizontalAlignment = HorizontalAlignment.Right };
        var cancel = Dialogs.Btn(host, "Cancel", false, id: "confirm-type-cancel");
        var ok = Dialogs.Btn(host, action, true, true, "confirm-type-ok");
        ok.IsEnabled = false;
        actions.Children.Add(cancel);
        actions.Children.Add(ok);
        panel.Children.Add(actions);
        var succeeded = false;
        var layer = host.Show(Dialogs.Card(host, 440, panel), HorizontalAlignment.Center, VerticalAlignment.Top,
            new Thickness(0, 120, 0, 0), closed: () => done.TrySetResult(succeeded));
        var busy = false;
        bool Matches() => string.Equals(input.Text.Trim(), expected.Trim(), StringComparison.OrdinalIgnoreCase);
        input.TextChanged += (_, _) => ok.IsEnabled = !busy && Matches();
        cancel.Click += (_, _) => layer.Close();
        ok.Click += async (_, _) =>
        {
            if (busy || !Matches()) return;
            busy = true; ok.IsEnabled = false;
            (bool Ok, string? Error) r;
            try { r = await run(); }
            catch (Exception e) { r = (false, Data.ErrorText.Message(e)); }
            busy = false;
            if (r.Ok) { succeeded = true; layer.Close(); return; }
            error.Text = r.Error ?? "That didn’t work. Try again.";
            error.Visibility = Visibility.Visible;
            ok.IsEnabled = Matches();
        };
        input.Loaded += (_, _) => input.Focus(FocusState.Programmatic);
        return done.Task;
    }
}
