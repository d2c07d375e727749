/*
 * Builds the settings view's extras: saving quiet-hours windows, managing a calendar feed link,
 * and exporting or importing the account's data. Each action awaits a call on _source and treats a
 * result as success only when it exists, is Ok and carries a non-null value; otherwise SayFail
 * reports the result's offline flag and error on a status line. Quiet-hours saves update the
 * cached _extras, so a failed save falls back to the last stored window. Export and import share
 * one busy flag that disables both buttons while either runs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using global::Windows.ApplicationModel.DataTransfer;
using global::Windows.System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Views;

/// <summary>
/// Quiet hours, the calendar feed link and the account's data export/import. Every
/// action reports what the server said rather than what the button hoped for.
/// </summary>
internal sealed partial class SettingsView : ThemedControl
{
    /// <summary>
    /// Saves one quiet-hours window. On success the saved window is shown; otherwise the
    /// last known window for that id comes back together with the reason it failed.
    /// </summary>
    private async Task SaveQuiet(string id, string start, string end, Action<QuietWindow> show)
    {
        // The status is set before the await so it shows during the server call.
        Say(_extrasNotice, "Saving...", B("TextMuted"));
        var took = await _source.SetQuietHours(id, start, end);
        var window = took != null && took.Ok ? took.Value : null;
        if (window != null)
        {
            // The cache is updated before show, so a later failed save for this id falls back to
            // this window.
            _extras = NotificationExtrasRules.With(_extras, window); show(window); Say(_extrasNotice, "Saved.", B("TextMuted")); return;
        }
        // On failure the editor is reset to what _extras holds for this id, so the unsaved input
        // is dropped.
        show(NotificationExtrasRules.Find(_extras, id));
        SayFail(_extrasNotice, took.Offline, took.Error);
    }

    /// <summary>
    /// The calendar feed: one private link that calendar apps subscribe to. Creating it
    /// again resets it, turning it off drops it, and the link can be copied or opened.
    /// </summary>
    private void CalendarFeed(bool enabled, string shownUrl, TextBlock hint, Button create, Button off,
        StackPanel link, TextBox url, TextBlock status, Button copy, Button open)
    {
        // Show redraws every control from the captured enabled and shownUrl locals. Each handler
        // below changes those locals first and then calls Show, so the closure state is what all
        // four buttons read.
        void Show()
        {
            // FeedHint gets whether the feed is on and whether a link is known, which can differ:
            // the feed can be enabled while shownUrl is still null.
            var words = NotificationExtrasRules.FeedHint(enabled, shownUrl != null);
            hint.Text = words;
            AutomationProperties.SetName(hint, words);
            create.Content = Ui.Text(enabled ? "Reset link" : "Create link", 13.5, B("Text"), 600, 0, 0);
            AutomationProperties.SetName(create, enabled ? "Reset link" : "Create link");
            off.Visibility = enabled ? Visibility.Visible : Visibility.Collapsed;
            // The link panel and the text box are shown or hidden together, based only on whether
            // a URL is known.
            link.Visibility = shownUrl == null ? Visibility.Collapsed : Visibility.Visible;
            url.Visibility = link.Visibility;
            url.Text = shownUrl ?? "";
        }

        create.Click += async (_, __) =>
        {
            // The button is disabled during the await so a double click cannot send a second
            // reset.
            create.IsEnabled = false;
            var took = await _source.ResetCalendarFeed();
            create.IsEnabled = true;
            var made = took != null && took.Ok ? took.Value : null;
            if (made != null)
            {
                // Only a returned link turns the feed on, and the new URL replaces any earlier
                // one.
                enabled = true;
                shownUrl = made;
                Show();
            }
            else SayFail(status, took.Offline, took.Error);
        };

        off.Click += async (_, __) =>
        {
            var took = await _source.DisableCalendarFeed();
            if (took.Ok)
            {
                enabled = false;
                // Clearing the link here makes the copy and open handlers return early.
                shownUrl = null;
                Show();
            }
            else SayFail(status, took.Offline, took.Error);
        };

        copy.Click += (_, __) =>
        {
            if (shownUrl == null) return;
            try
            {
                var data = new DataPackage();
                data.SetText(shownUrl);
                // Any clipboard exception is caught and ignored, and the status line then keeps
                // its previous text.
                Clipboard.SetContent(data);
                Say(status, "Link copied.", B("TextMuted"));
            }
            catch (Exception) { }
        };

        open.Click += async (_, __) =>
        {
            // If the JALRIVIO_TEST_NOLAUNCH environment variable is set to any value, the link is
            // never launched.
            if (shownUrl == null || Environment.GetEnvironmentVariable("JALRIVIO_TEST_NOLAUNCH") != null) return;
            try
            {
                // The shown link goes through WebcalUrl before the launcher opens it.
                await Launcher.LaunchUriAsync(new Uri(NotificationExtrasRules.WebcalUrl(shownUrl)));
            }
            catch (Exception) { }
        };

        // The first render uses the enabled and shownUrl values passed in.
        Show();
    }

    /// <summary>
    /// Every row the account has as one file, and the way back in from another app's
    /// export. Both share one status line and one busy flag, so neither starts while
    /// the other is running.
    /// </summary>
    private FrameworkElement Data()
    {
        // The buttons are declared before either is created because SetBusy and both handlers
        // refer to both of them.
        bool busy = false;
        Button export = null, import = null;
        var status = Ui.Text("", 12.5, B("TextMuted"), 400, 17, 0);

        // The title and description fill the star column, and the button sits in the auto-sized
        // column on the right.
        FrameworkElement Row(string title, string words, Button go)
        {
            var grid = new Grid { ColumnSpacing = 16 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            var text = new StackPanel { Spacing = 2, VerticalAlignment = VerticalAlignment.Center };
            text.Children.Add(Ui.Text(title, 14, B("Text"), 500, 0, 0));
            text.Children.Add(Ui.Text(words, 13, B("TextMuted"), 400, 18, 0).With(t =>
            {
                t.TextWrapping = TextWrapping.Wrap;
                t.TextTrimming = TextTrimming.None;
            }));
            grid.Children.Add(text);
            go.VerticalAlignment = VerticalAlignment.Center;
            Grid.SetColumn(go, 1);
            grid.Children.Add(go);
            return grid;
        }

        void SetBusy(bool on)
        {
            busy = on;
            export.IsEnabled = !on;
            import.IsEnabled = !on;
        }

        export = Ui.Button(new Icon(Icons.Directions.ChevronDown), async (_, __) =>
        {
            // A click while either action is running is ignored.
            if (busy) return;
            SetBusy(true);
            Say(status, "Exporting…", B("TextMuted"));
            try
            {
                var took = await _source.ExportWorkspace();
                var bundle = took != null && took.Ok ? took.Value : null;
                if (bundle != null)
                {
                    var saved = await MediaPicker.SaveAsync(bundle.FileName, bundle.Bytes);
                    // If the save is cancelled (saved is false), the status line is cleared rather
                    // than showing an error.
                    Say(status, saved ? $"Saved {bundle.FileName}." : "", B("TextMuted"));
                }
                else SayFail(status, took.Offline, took.Error);
            }
            catch (Exception e) { Say(status, ErrorText.Message(e, false), B("Danger")); }
            // This line runs after the try/catch, so the buttons are enabled again on both success
            // and failure.
            SetBusy(false);
        });

        import = Ui.Button(new Icon(Icons.Directions.ChevronUp), async (_, __) =>
        {
            if (busy) return;
            SetBusy(true);
            Say(status, "", B("TextMuted"));
            try
            {
                // Only the first picked file is used; when nothing is picked, FirstOrDefault gives
                // null.
                var picked = (await MediaPicker.PickAsync(false)).FirstOrDefault();
                if (picked == null) { SetBusy(false); return; }
                // The file's name and size are checked before any bytes are read, and a non-null
                // reason stops the import.
                var reason = WorkspaceDataRules.ImportProblem(picked.Name, picked.Size);
                if (reason != null) { Say(status, reason, B("Danger")); SetBusy(false); return; }
                Say(status, "Importing…", B("TextMuted"));
                var bytes = await picked.Read();
                var took = await _source.ImportWorkspace(bytes);
                var made = took != null && took.Ok ? took.Value : null;
                if (made != null)
                {
                    Toast(WorkspaceDataRules.Imported(made));
                    // A successful import shows a toast, then Rebuild redraws the view, and the
                    // handler returns here.
                    Rebuild();
                    return;
                }
                SayFail(status, took.Offline, took.Error);
            }
            catch (Exception e) { Say(status, ErrorText.Message(e, false), B("Danger")); }
            // This line is reached after a failed or thrown import and enables both buttons again.
            SetBusy(false);
        });

        var page = new StackPanel { Spacing = 10 };
        page.Children.Add(Row("Export your data",
            "Download every note, folder, reminder, backup, template and list as one file. Self-hosted servers too.", export));
        page.Children.Add(Divider());
        page.Children.Add(Row("Import from another app",
            "Reads an Apple Notes or Jalrivio export. Your other points add to this device from the next sync.", import));
        // The status line goes last, under both rows, because export and import share it.
        page.Children.Add(status);
        return page;
    }
}
