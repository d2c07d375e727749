/*
 * Load asks _source for the account's connected apps and rebuilds the list panel from scratch,
 * giving each app a row with its name, access text, connection dates and a Disconnect button. A
 * failed or empty load shows a single muted message in place of rows. The Disconnect button opens
 * a confirmation whose async callback calls DisconnectApp, returns a message when that fails and
 * null when it succeeds, and on success calls Load again so the list redraws.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Windows.UI;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Views;

// What is connected to the account, and how to cut a link.
internal sealed partial class SettingsView : ThemedControl
{
    // Cutting a link takes effect at once, so it always asks first.
    readonly StackPanel list = new()
    {
        Spacing = 12,
        Padding = Dialogs.Inset,
    };

    async Task Load()
    {
        AccountResult<IReadOnlyList<ConnectedAppInfo>> result = await _source.LoadConnectedApps();
        // Clearing only after the await leaves the old rows on screen while the request runs, and
        // lets Load run again after a disconnect without doubling rows.
        list.Children.Clear();
        // Rows are drawn only when all three checks pass; any other outcome falls to the single
        // message in the else branch.
        if (result != null && result.Ok && result.Value != null)
        {
            IReadOnlyList<ConnectedAppInfo> apps = result.Value;
            if (apps.Count == 0)
            {
                list.Children.Add(Ui.Text("No apps are connected.", 13.5, B("TextMuted")));
            }
            var first = true;
            foreach (ConnectedAppInfo app in apps)
            {
                // Dividers go between rows only: three apps give two lines, above the second and
                // third rows.
                if (!first) list.Children.Add(Ui.HLine(B("Border")).With(h => h.Margin = new Thickness(0, 12, 0, 12)));
                first = false;
                var row = new Grid { ColumnSpacing = 12 };
                // The star column gets whatever width the Auto-sized button column leaves, so the
                // button keeps its size.
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                var text = new StackPanel { Spacing = 2 };
                text.Children.Add(Ui.Text(app.Name, 14, B("Text"), 600));
                text.Children.Add(Ui.Text(app.Access, 12.5, B("Text2")));
                // A null LastUsed ends the line with ", never used" in place of a second date.
                text.Children.Add(Ui.Text(
                  "Connected " + AccountRules.DateLabel(app.ConnectedAt)
                    + (app.LastUsed != null ? ", last used " + AccountRules.DateLabel(app.LastUsed) : ", never used"),
                  12.5, B("TextMuted")));
                row.Children.Add(text);
                Button cut = Dialogs.Btn(_h(), "Disconnect", id: "settings-disconnect-" + app.ClientId);
                AutomationProperties.SetName(cut, "Disconnect " + app.Name);
                Grid.SetColumn(cut, 1);
                // The click handler captures this per-row copy, so each button acts on its own
                // app.
                ConnectedAppInfo one = app;
                cut.Click += (_, _) => Dialogs.Confirm(_h(), "Disconnect " + one.Name + "?",
                  "It stops working at once. You can connect it again later.",
                  "Disconnect", true, async () =>
                  {
                      AccountResult<bool> done = await _source.DisconnectApp(one.ClientId);
                      // Offline and server failures get different text, with a generic message
                      // when Error is null.
                      if (!done.Ok) return done.Offline
                        ? "Offline: nothing was changed. Try again when you are connected."
                        : done.Error ?? "Could not disconnect.";
                      // Reloading from the source after success is what removes the disconnected
                      // app from the list.
                      await Load();
                      return null;
                  });
                row.Children.Add(cut);
                list.Children.Add(row);
            }
        }
        else
        {
            list.Children.Add(Ui.Text(result.Offline ? "Offline" : result.Error ?? "Could not load.", 13.5, B("TextMuted")).With(
              t => AutomationProperties.SetAutomationId(t, "settings-apps-offline")));
        }
    }
}
