/*
 * Builds the modal cards and buttons shown on the overlay host. Each card method fills a
 * StackPanel, wraps it with Card, passes it to host.Show and wires its buttons to the returned
 * layer, whose Close dismisses the card. Prompt, Confirm and Pick await a caller callback. A null
 * result closes the layer; a message appears in an error line that stays collapsed until needed,
 * and the card stays open. Choose closes before calling back, and ConfirmStyled uses the system
 * ContentDialog and returns the answer as a bool.
 */
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Windows.System;
using Windows.UI;

namespace Jalrivio.Windows.Views;

/// <summary>Dialog primitives on the overlay host: prompt / confirm / choose /
/// destination picker. Behavior mirrors the unified Dialog in Shared.tsx
/// (same labels, ids and button roles), re-expressed as native cards.</summary>
internal static class Dialogs
{
    /// <summary>The padding inside a settings list or dialog body.</summary>
    public static readonly Thickness Inset = new(20);

    /// <summary>
    /// Builds a dialog button. Primary gets the solid style and accent fill. Danger without primary
    /// keeps the ghost style but is filled with the Danger brush. Both filled kinds use
    /// TextOnAccent text and no border, while plain buttons get a 1-pixel border on BgElevated.
    /// When both flags are set, danger wins the background.
    /// </summary>
    public static Button Btn(OverlayHost host, string text, bool primary = false, bool danger = false, string? id = null)
    {
        // Local shorthand that resolves a theme brush key against this host; the card builders
        // below repeat it.
        Brush B(string k) => ThemeBrushes.Get(k, host);
        var b = new Button
        {
            Style = Ui.Style(primary ? "SolidButtonStyle" : "GhostButtonStyle"),
            Height = 32,
            Padding = new Thickness(14, 0, 14, 0),
            CornerRadius = new CornerRadius(8),
            Content = Ui.Text(text, 13.5, primary || danger ? B("TextOnAccent") : B("Text"), 600),
            Background = danger ? B("Danger") : primary ? B("AccentSolid") : B("BgElevated"),
            BorderBrush = primary || danger ? B("Border") : B("Border"),
            BorderThickness = new Thickness(primary || danger ? 0 : 1),
        };
        // The automation id is set only when one is passed. The spoken name is always the button
        // text, because the content is whatever element Ui.Text returns.
        if (id is not null) AutomationProperties.SetAutomationId(b, id);
        AutomationProperties.SetName(b, text);
        return b;
    }

    /// <summary>A one-line text field in the dialogs' look; the label is its spoken name.</summary>
    public static TextBox Field(ShellHost host, string label, string value)
    {
        // Only the foreground is themed, resolved against the shell's overlay host. Unlike the
        // prompt box, it sets no automation id.
        var box = new TextBox
        {
            Text = value, Height = 36, FontSize = 14,
            Padding = new Thickness(10, 7, 10, 7), CornerRadius = new CornerRadius(8),
            Foreground = ThemeBrushes.Get("Text", host.Overlay),
        };
        AutomationProperties.SetName(box, label);
        return box;
    }

    /// <summary>
    /// A yes/no question in the system dialog, themed like the window it opens over: the action
    /// button, or Cancel (the default). True when the action was chosen.
    /// </summary>
    public static async Task<bool> ConfirmStyled(XamlRoot root, string title, string body, string action, string id)
    {
        // Takes the theme from the root's content when that is a FrameworkElement, so the system
        // dialog matches the window; otherwise ElementTheme.Default applies. DefaultButton Close
        // makes Enter pick Cancel.
        var dialog = new ContentDialog
        {
            XamlRoot = root, Title = title,
            Content = new TextBlock { Text = body, TextWrapping = TextWrapping.Wrap },
            PrimaryButtonText = action, CloseButtonText = "Cancel", DefaultButton = ContentDialogButton.Close,
            RequestedTheme = (root.Content as FrameworkElement)?.ActualTheme ?? ElementTheme.Default,
        };
        AutomationProperties.SetAutomationId(dialog, id);
        // Only the action button yields true. Cancel, Escape or any other dismissal give
        // ContentDialogResult.None and so false.
        return await dialog.ShowAsync() == ContentDialogResult.Primary;
    }

    /// <summary>
    /// Fixed-width rounded frame shared by every card here; callers pass 400 or 420, and the height
    /// follows the content.
    /// </summary>
    public static Border Card(OverlayHost host, double width, UIElement content) => new()
    {
        Width = width,
        Background = ThemeBrushes.Get("BgElevated", host),
        BorderBrush = ThemeBrushes.Get("Border", host),
        BorderThickness = new Thickness(1),
        CornerRadius = new CornerRadius(14),
        Padding = new Thickness(20, 18, 20, 16),
        Child = content,
    };

    /// <summary>Modal text prompt. <c>submit</c> returns null on success or an
    /// error message to show inline (mirrors Dialog.submit + error).</summary>
    public static void Prompt(OverlayHost host, string title, string label, string initial, string okText,
        Func<string, Task<string?>> submit)
    {
        Brush B(string k) => ThemeBrushes.Get(k, host);
        var panel = new StackPanel { Spacing = 10 };
        panel.Children.Add(Ui.Text(title, 16, B("Text"), 650));
        panel.Children.Add(Ui.Text(label, 12.5, B("TextMuted")));
        var input = new TextBox
        {
            Text = initial, Height = 36, FontSize = 14,
            Padding = new Thickness(10, 7, 10, 7), CornerRadius = new CornerRadius(8),
        };
        AutomationProperties.SetAutomationId(input, "prompt-input");
        AutomationProperties.SetName(input, label);
        panel.Children.Add(input);
        // The error line starts collapsed so it takes no space until a submit fails. Wrapping with
        // no trimming lets long messages show in full.
        var error = Ui.Text("", 12.5, B("Danger"));
        error.TextWrapping = TextWrapping.Wrap;
        error.TextTrimming = TextTrimming.None;
        error.Visibility = Visibility.Collapsed;
        panel.Children.Add(error);
        var actions = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8,
            HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 6, 0, 0) };
        var cancel = Btn(host, "Cancel", false, id: "prompt-cancel");
        var ok = Btn(host, okText, true, id: "prompt-ok");
        actions.Children.Add(cancel);
        actions.Children.Add(ok);
        panel.Children.Add(actions);

        // Centers the card 140 pixels from the top; the returned layer is what every close path
        // below uses.
        var layer = host.Show(Card(host, 400, panel), HorizontalAlignment.Center, VerticalAlignment.Top,
            new Thickness(0, 140, 0, 0));

        // busy blocks a second submit while one is awaited. It matters for Enter, because
        // disabling ok does not stop the text box's key handler.
        bool busy = false;
        async void Submit()
        {
            // submit receives the trimmed text and whitespace-only input is ignored, so "  " does
            // nothing and "  a " submits "a".
            var v = input.Text.Trim();
            if (busy || v.Length == 0) return;
            busy = true; ok.IsEnabled = false;
            var err = await submit(v);
            busy = false; ok.IsEnabled = true;
            // A null result closes the card. Any message keeps it open with the text as typed, so
            // it can be corrected and submitted again.
            if (err is null) layer.Close();
            else { error.Text = err; error.Visibility = Visibility.Visible; }
        }
        ok.Click += (_, _) => Submit();
        cancel.Click += (_, _) => layer.Close();
        // Enter is marked handled before submitting, so the key is not routed any further.
        input.KeyDown += (_, e) => { if (e.Key == VirtualKey.Enter) { e.Handled = true; Submit(); } };
        // Focus and select-all wait for Loaded, since the box cannot take focus before it is in
        // the visual tree. Selecting all lets typing replace the initial value.
        input.Loaded += (_, _) => { input.Focus(FocusState.Programmatic); input.SelectAll(); };
    }

    /// <summary>Confirmation card (delete / discard / replace). OK runs the
    /// async action; a non-null result keeps it open and shows the error.</summary>
    public static void Confirm(OverlayHost host, string title, string body, string okText, bool danger,
        Func<Task<string?>> run)
    {
        Brush B(string k) => ThemeBrushes.Get(k, host);
        var panel = new StackPanel { Spacing = 8 };
        panel.Children.Add(Ui.Text(title, 16, B("Text"), 650).With(t =>
        {
            t.TextWrapping = TextWrapping.Wrap; t.TextTrimming = TextTrimming.None;
        }));
        panel.Children.Add(Ui.Text(body, 13.5, B("Text2")).With(t =>
        {
            t.TextWrapping = TextWrapping.Wrap; t.TextTrimming = TextTrimming.None;
        }));
        // Same collapsed, wrapping error line as in Prompt; it sits between the body and the
        // buttons.
        var error = Ui.Text("", 12.5, B("Danger"));
        error.TextWrapping = TextWrapping.Wrap;
        error.TextTrimming = TextTrimming.None;
        error.Visibility = Visibility.Collapsed;
        panel.Children.Add(error);
        var actions = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8,
            HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 8, 0, 0) };
        var cancel = Btn(host, "Cancel", false, id: "confirm-cancel");
        // ok gets the primary look unless danger is set; then it is a Danger-filled ghost button
        // (see Btn).
        var ok = Btn(host, okText, !danger, danger, id: "confirm-ok");
        actions.Children.Add(cancel);
        actions.Children.Add(ok);
        panel.Children.Add(actions);

        var layer = host.Show(Card(host, 400, panel), HorizontalAlignment.Center, VerticalAlignment.Top,
            new Thickness(0, 140, 0, 0));
        // Disabling ok while run is awaited stops a double click from starting a second run. A
        // failure message replaces any earlier one and the card stays open.
        ok.Click += async (_, _) =>
        {
            ok.IsEnabled = false;
            var err = await run();
            ok.IsEnabled = true;
            if (err is null) layer.Close();
            else { error.Text = err; error.Visibility = Visibility.Visible; }
        };
        cancel.Click += (_, _) => layer.Close();
        // Cancel, not ok, receives focus once ok is loaded, so pressing Enter or Space straight
        // away does not run the action.
        ok.Loaded += (_, _) => cancel.Focus(FocusState.Programmatic);  // safe default
    }

    /// <summary>Binary choice card (e.g. "Don't save" / "Save and apply").
    /// <paramref name="pick"/> receives true for the primary action, false for
    /// the secondary; the card always closes after a pick.</summary>
    public static void Choose(OverlayHost host, string title, string body, string confirmText,
        string otherText, Action<bool> pick)
    {
        Brush B(string k) => ThemeBrushes.Get(k, host);
        var panel = new StackPanel { Spacing = 8 };
        panel.Children.Add(Ui.Text(title, 16, B("Text"), 650).With(t =>
        {
            t.TextWrapping = TextWrapping.Wrap; t.TextTrimming = TextTrimming.None;
        }));
        panel.Children.Add(Ui.Text(body, 13.5, B("Text2")).With(t =>
        {
            t.TextWrapping = TextWrapping.Wrap; t.TextTrimming = TextTrimming.None;
        }));
        var actions = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8,
            HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 8, 0, 0) };
        // There is no Cancel button here; the only ways out wired in this method are these two
        // buttons.
        var other = Btn(host, otherText, false, id: "choose-secondary");
        var ok = Btn(host, confirmText, true, id: "choose-primary");
        actions.Children.Add(other);
        actions.Children.Add(ok);
        panel.Children.Add(actions);

        var layer = host.Show(Card(host, 400, panel), HorizontalAlignment.Center, VerticalAlignment.Top,
            new Thickness(0, 140, 0, 0));
        // The layer is closed before pick runs, so pick can open another card without this one
        // still showing.
        ok.Click += (_, _) => { layer.Close(); pick(true); };
        other.Click += (_, _) => { layer.Close(); pick(false); };
        // Unlike Confirm, focus goes to the primary button, so Enter or Space takes the primary
        // action.
        ok.Loaded += (_, _) => ok.Focus(FocusState.Programmatic);
    }

    /// <summary>One destination row.</summary>
    internal sealed record Dest(string Label, int Depth, bool Pickable,
        string? NotebookId, string? SectionId, bool Current = false);

    /// <summary>Mode B post-edit destination picker (mirrors MoveToPicker):
    /// notebook/section tree list; choosing a section invokes <c>choose</c>,
    /// which closes the card on success or shows the failure inline.</summary>
    public static void Pick(OverlayHost host, string title, IReadOnlyList<Dest> dests,
        Func<Dest, Task<string?>> choose)
    {
        Brush B(string k) => ThemeBrushes.Get(k, host);
        var panel = new StackPanel { Spacing = 8 };
        panel.Children.Add(Ui.Text(title, 16, B("Text"), 650));
        var list = new StackPanel();
        // layer is declared before the rows because each row's click handler captures it. It is
        // assigned only after host.Show, below.
        OverlayHost.Layer? layer = null;
        var error = Ui.Text("", 12.5, B("Danger"));
        error.TextWrapping = TextWrapping.Wrap;
        error.TextTrimming = TextTrimming.None;
        error.Visibility = Visibility.Collapsed;
        foreach (var dest in dests)
        {
            // Rows that are not pickable render as uppercase headers with no button. The first
            // child gets a 2-pixel top margin and later ones 12, to set groups apart.
            if (!dest.Pickable)
            {
                // Disabled notebook header — the .npicker-nb equivalent.
                list.Children.Add(Ui.Text(dest.Label.ToUpperInvariant(), 11.5, B("TextMuted"), 600,
                    tracking: 0.04).With(t => t.Margin = new Thickness(10, list.Children.Count == 0 ? 2 : 12, 0, 4)));
                continue;
            }
            // picked holds this iteration's entry for the click handler below.
            var picked = dest;
            // Indent is 14 pixels per depth level, so a Depth of 2 starts 28 pixels in.
            var row = new Grid { ColumnSpacing = 8, Margin = new Thickness(14 * dest.Depth, 0, 0, 0) };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // A row without a SectionId gets the book icon; one with a SectionId gets the folder
            // icon.
            row.Children.Add(new Icon(dest.SectionId is null ? "book-open" : "folder", 14, B("TextMuted"))
            { VerticalAlignment = VerticalAlignment.Center });
            // The current destination is suffixed and muted, and its button is disabled below, so
            // it cannot be chosen again.
            var name = Ui.Text(dest.Label + (dest.Current ? "  (current)" : ""), 14,
                dest.Current ? B("TextMuted") : B("Text"));
            Grid.SetColumn(name, 1);
            row.Children.Add(name);
            var button = new Button
            {
                Style = Ui.Style("GhostButtonStyle"), Height = 32, Padding = new Thickness(10, 0, 10, 0),
                CornerRadius = new CornerRadius(6), IsEnabled = !dest.Current,
                HorizontalAlignment = HorizontalAlignment.Stretch, HorizontalContentAlignment = HorizontalAlignment.Stretch,
                Content = row,
            };
            // The automation id is "dest-" plus PopupMenu.Slug of the label. The spoken name is
            // the raw label, without the "(current)" suffix.
            AutomationProperties.SetAutomationId(button, "dest-" + PopupMenu.Slug(dest.Label));
            AutomationProperties.SetName(button, dest.Label);
            // A null result from choose closes the card. A message is shown under the list and the
            // card stays open for another choice.
            button.Click += async (_, _) =>
            {
                var err = await choose(picked);
                if (err is null) layer?.Close();
                else { error.Text = err; error.Visibility = Visibility.Visible; }
            };
            list.Children.Add(button);
        }
        // The list scrolls once it passes 360 pixels, while the title, error line and Cancel stay
        // outside the scroll area.
        panel.Children.Add(new ScrollViewer
        {
            MaxHeight = 360, Content = list,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
        });
        panel.Children.Add(error);
        var actions = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right,
            Margin = new Thickness(0, 4, 0, 0) };
        var cancel = Btn(host, "Cancel", false, id: "pick-cancel");
        actions.Children.Add(cancel);
        panel.Children.Add(actions);

        // This card is wider than the others (420) and sits higher, 100 pixels from the top.
        layer = host.Show(Card(host, 420, panel), HorizontalAlignment.Center,
            VerticalAlignment.Top, new Thickness(0, 100, 0, 0));
        // layer has been assigned by the time Cancel can be clicked, which is why the
        // null-forgiving operator is used here.
        cancel.Click += (_, _) => layer!.Close();
    }
}
