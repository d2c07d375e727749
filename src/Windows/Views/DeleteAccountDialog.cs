/*
 * Builds and shows a modal for deleting the signed-in account, then fills its preview
 * asynchronously from the notes source while a "Checking…" placeholder is shown. The password box
 * and the delete button stay disabled until the preview loads successfully. The flags ready and
 * busy are shared by the local functions, and UpdateOk recomputes the button state from them and
 * the password length after every change. Confirming sends the typed password to the source.
 * Success closes the layer and signs out; failure clears the password and shows a message so the
 * user can retry.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Windows.System;

namespace Jalrivio.Windows.Views;

/// <summary>
/// Modal that lists what deleting the account will do, then requires the
/// password before the account is deleted. When the preview cannot be loaded
/// (offline or an error), nothing can be deleted.
/// </summary>
internal static class DeleteAccountDialog
{
    /// <param name="signOut">Leaves the app cleanly; null falls back to a toast.</param>
    public static void Show(ShellHost h, System.Action? signOut)
    {
        OverlayHost o = h.Overlay;
        INotesSource src = h.Source;

        // Theme brushes are resolved against the overlay host, so every text colour in the dialog
        // follows the host's theme.
        Microsoft.UI.Xaml.Media.Brush Brush(string k) => ThemeBrushes.Get(k, o);

        StackPanel panel = new() { Spacing = 10 };
        AutomationProperties.SetAutomationId(panel, "delete-account-dialog");
        AutomationProperties.SetName(panel, "Delete account");
        panel.Children.Add(Ui.Text("Delete your account?", 16, Brush("Text"), 650));
        panel.Children.Add(Ui.Text("This can’t be undone. Here is what will happen:", 13.5, Brush("Text2"), 400)
            .With(t => { t.TextWrapping = TextWrapping.Wrap; t.TextTrimming = TextTrimming.None; }));

        StackPanel preview = new() { Spacing = 6 };
        AutomationProperties.SetAutomationId(preview, "delete-account-preview");
        AutomationProperties.SetName(preview, "What will happen");
        panel.Children.Add(preview);

        // The password is required to fire this: no password, no delete.
        PasswordBox pw = new()
        {
            Height = 36, FontSize = 14, Padding = new Thickness(10, 7, 10, 7),
            CornerRadius = new CornerRadius(8), PlaceholderText = "Your password",
            IsEnabled = false,
        };
        AutomationProperties.SetAutomationId(pw, "delete-account-password");
        AutomationProperties.SetName(pw, "Your password");
        panel.Children.Add(Ui.Text("Enter your password to confirm", 12.5, Brush("TextMuted"), 400));
        panel.Children.Add(pw);

        // Shows a wrong password (retry allowed) or a failed delete.
        TextBlock error = Ui.Text("", 12.5, Brush("Danger"), 400)
            .With(t => { t.TextWrapping = TextWrapping.Wrap; t.TextTrimming = TextTrimming.None; });
        error.Visibility = Visibility.Collapsed;
        AutomationProperties.SetAutomationId(error, "delete-account-error");
        panel.Children.Add(error);

        void ShowError(string text)
        {
            error.Text = text;
            error.Visibility = Visibility.Visible;
            AutomationProperties.SetName(error, text);
        }

        StackPanel actions = new()
        {
            Orientation = Orientation.Horizontal, Spacing = 8,
            HorizontalAlignment = HorizontalAlignment.Right,
            Margin = new Thickness(0, 6, 0, 0),
        };
        Button cancel = Dialogs.Btn(o, "Cancel", primary: false, danger: false, id: "delete-account-cancel");
        Button ok = Dialogs.Btn(o, "Delete account", primary: false, danger: true, id: "delete-account-confirm");
        ok.IsEnabled = false;
        actions.Children.Add(cancel);
        actions.Children.Add(ok);
        panel.Children.Add(actions);

        // The card is shown before the preview request starts, and the returned layer is what both
        // Cancel and a successful delete close.
        OverlayHost.Layer layer = o.Show(Dialogs.Card(o, 460, panel),
            HorizontalAlignment.Center, VerticalAlignment.Top, new Thickness(0, 100, 0, 0));
        cancel.Click += (_, _) => layer.Close();

        bool ready = false;          // preview loaded
        bool busy = false;

        // The single gate for deleting. For example, with ready true, busy false and password "a",
        // the button is enabled; while the preview is still loading or a delete is in flight, it
        // is not.
        void UpdateOk() => ok.IsEnabled = ready && !busy && pw.Password.Length > 0;

        // Typing hides the last error.
        pw.PasswordChanged += (_, _) =>
        {
            // An empty password leaves the error visible, so clearing the box after a failure does
            // not hide the message just shown.
            if (pw.Password.Length > 0) error.Visibility = Visibility.Collapsed;
            UpdateOk();
        };
        pw.KeyDown += (_, e) =>
        {
            // Enter only submits when the button itself would be clickable, and marking it handled
            // stops the key from reaching anything else.
            if (e.Key == VirtualKey.Enter && ok.IsEnabled)
            {
                e.Handled = true;
                Confirm();
            }
        };
        ok.Click += (_, _) => Confirm();

        void Bullet(string text)
        {
            Grid row = new() { ColumnSpacing = 8 };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.Children.Add(Ui.Text("•", 13.5, Brush("TextMuted"), 400));
            TextBlock line = Ui.Text(text, 13.5, Brush("Text"), 400);
            line.TextWrapping = TextWrapping.Wrap;
            line.TextTrimming = TextTrimming.None;
            Grid.SetColumn(line, 1);
            row.Children.Add(line);
            preview.Children.Add(row);
        }

        async Task LoadPreview()
        {
            AccountResult<DeletionPreviewInfo?> r = await src.LoadDeletionPreview();
            // Removes the "Checking…" placeholder, or any earlier content, before the result is
            // rendered.
            preview.Children.Clear();
            // A successful result with a null value is treated like a failure, so the account
            // stays undeletable.
            DeletionPreviewInfo? info = r.Ok ? r.Value : null;
            if (r.Ok && info != null)
            {
                IReadOnlyList<string> lines = AuditRules.DeletionLines(info);
                // Guarantees at least one bullet when the rules produce none.
                if (lines.Count == 0) lines = new[] { "Your profile and sign-in will be deleted." };
                foreach (string line in lines) Bullet(line);
                // Exposes the bullet count to UI automation, for example "lines=3" for three
                // bullets; the failure branch reports "lines=0".
                AutomationProperties.SetItemStatus(preview, "lines=" + lines.Count);
                ready = true;
                pw.IsEnabled = true;
                pw.Focus(FocusState.Programmatic);
            }
            else
            {
                string msg = r.Offline
                    ? "Offline: nothing was changed. Try again when you are connected."
                    : r.Error ?? "Something went wrong.";
                preview.Children.Add(
                    Ui.Text(msg, 13, r.Offline ? Brush("TextMuted") : Brush("Danger"), 400)
                        .With(t => { t.TextWrapping = TextWrapping.Wrap; t.TextTrimming = TextTrimming.None; }));
                // ready stays false here, so the password box and delete button remain disabled
                // for the life of the dialog.
                AutomationProperties.SetItemStatus(preview, "lines=0");
            }
            UpdateOk();
        }

        preview.Children.Add(Ui.Text("Checking…", 13, Brush("TextMuted"), 400));
        // The task is discarded on purpose; the dialog is already interactive and LoadPreview
        // updates the controls itself when the request completes.
        _ = LoadPreview();

        async void Confirm()
        {
            // Rechecking here covers the click path and prevents a second submission while busy is
            // true.
            if (!ok.IsEnabled) return;
            // Setting busy before the await disables the button for the whole request.
            busy = true;
            UpdateOk();
            AccountResult<bool> r = await src.DeleteAccount(pw.Password);
            busy = false;
            if (r.Ok)
            {
                layer.Close();
                // The layer is closed before signing out. Without a sign-out callback, a toast
                // reports that nothing was deleted.
                if (signOut != null) signOut();
                else h.Toast("Account deleted (sample data: nothing was deleted)", false, null);
                return;
            }
            // Clearing the box fires PasswordChanged, which disables the button until the user
            // types again.
            pw.Password = "";
            // Offline takes precedence, then the "wrong_password" code, then the source's own
            // error text, then a generic message.
            string msg = r.Offline
                ? "Offline: nothing was changed. Try again when you are connected."
                : r.Code == "wrong_password"
                    ? "That password is not right. Try again."
                    : r.Error ?? "Something went wrong.";
            ShowError(msg);
            pw.Focus(FocusState.Programmatic);
            UpdateOk();
        }
    }
}
