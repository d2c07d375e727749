/*
 * Builds three parts of the settings view: a workspace's notebook list with take-over and delete
 * actions, a status line that follows reminder toasts, and the notification preferences form.
 * FillNotebooks loads from _source and rebuilds the list's children, and calls itself again after
 * a successful take-over or any confirmed delete. FillNotifications keeps the last
 * server-confirmed preferences in a local settled value and guards every control event with a
 * quiet flag. Apply raises that flag while it sets controls, so its own changes send nothing, and
 * each user edit saves a change carrying a single field.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Views;

internal sealed partial class SettingsView
{
    // A workspace's notebooks: each with its owner and who may open it. A notebook that nobody can
    // manage gets a Take over button.
    private async Task FillNotebooks(StackPanel list, TextBlock status, string? wsId)
    {
        // With no workspace id the method returns before clearing, so any earlier rows stay on
        // screen.
        if (wsId == null) return;
        var result = await _source.LoadAdminNotebooks(wsId);
        // Rows are cleared only after the load returns, so the old list stays visible while it
        // loads; on failure the list ends up empty.
        list.Children.Clear();
        if (!result.Ok || result.Value == null)
        {
            Say(status, result.Error ?? "Couldn't load the notebooks.", B("Danger")); return;
        }
        // The empty string clears an earlier error or "No notebooks yet." message once notebooks
        // exist.
        Say(status, result.Value.Count == 0 ? "No notebooks yet." : "", B("TextMuted"));
        // Records the count for UI automation, e.g. three notebooks give "notebooks=3".
        AutomationProperties.SetItemStatus(list, "notebooks=" + result.Value.Count);
        var first = true;
        foreach (var nb in result.Value)
        {
            // A separator goes before every row but the first, so three notebooks get two
            // separators.
            if (!first) list.Children.Add(new Border { Height = 1, Background = B("Border"), Margin = new Thickness(0, 8, 0, 8) });
            first = false;
            var row = new Grid { ColumnSpacing = 10 };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // The stored colour is used only when it looks like "#rrggbb", i.e. starts with '#'
            // and is 7 characters long; anything else falls back to a fixed colour.
            row.Children.Add(Tile(Ui.Hex(nb.ColorHex.StartsWith('#') && nb.ColorHex.Length == 7 ? nb.ColorHex : "#6366f1"), new SolidColorBrush(Colors.White), nb.Name, 24).With(t => t.VerticalAlignment = VerticalAlignment.Top));
            var info = new StackPanel { Spacing = 2 };
            info.Children.Add(Ui.Text(nb.Name + (nb.InTrash ? " (in Trash)" : ""), 14, B("Text"), 600));
            // Mine wins over OwnerName; with no owner name the text reads "a former member".
            info.Children.Add(Ui.Text("Owner: " + (nb.Mine ? "you" : nb.OwnerName ?? "a former member"), 12.5, B("TextMuted")));
            // A workspace grant always shows "Everyone", whatever its name; other grants show
            // their name, or "a Team" / "a member" when the name is empty. A nameless team grant
            // therefore reads "a Team (" plus the role label plus ")".
            var who = nb.Grants.Count == 0 ? "Nobody can open it."
                : string.Join(", ", nb.Grants.Select(g => (g.Kind == GrantKind.Workspace ? "Everyone" : g.Name.Length > 0 ? g.Name : g.Kind == GrantKind.Team ? "a Team" : "a member") + " (" + UnifiedRules.RoleLabel(g.Role) + ")"));
            info.Children.Add(Ui.Text(who, 12.5, B("TextMuted"), 400, 18).With(t => { t.TextWrapping = TextWrapping.Wrap; t.TextTrimming = TextTrimming.None; }));
            Grid.SetColumn(info, 1);
            row.Children.Add(info);
            var actions = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4, VerticalAlignment = VerticalAlignment.Top };
            // A notebook nobody can manage can be taken over.
            if (!nb.Grants.Any(g => g.Role == GrantLevel.Manage))
            {
                var take = Act("Take over", "ws-takeover-" + Slug(nb.Name), false, false, true);
                take.VerticalAlignment = VerticalAlignment.Top;
                take.Click += async (_, _) =>
                {
                    // Disabled while the request runs so repeated clicks send nothing more; it is
                    // re-enabled only on failure, because success rebuilds the whole list and
                    // discards this button.
                    take.IsEnabled = false;
                    // A null message means success; any other value is shown as the error.
                    var msg = await _source.TakeOverNotebook(nb.Id);
                    if (msg == null)
                    {
                        Toast("You can manage “" + nb.Name + "” now");
                        await FillNotebooks(list, status, wsId);
                    }
                    else { Say(status, msg, B("Danger")); take.IsEnabled = true; }
                };
                actions.Children.Add(take);
            }
            var trash = Ui.IconButton("trash", 14, 32, 32, "Delete " + nb.Name);
            trash.Click += async (_, _) =>
            {
                // XamlRoot is asserted non-null, so this relies on the view still being in the
                // visual tree when the button is clicked.
                bool ok = await Dialogs.ConfirmStyled(XamlRoot!, "Delete this notebook?",
                    "“" + nb.Name + "” moves to Trash with its pages.", "Delete", "ws-notebook-delete-confirm");
                if (!ok) return;
                string? err = (await _source.Delete(ContentsKind.Notebook, nb.Id)).Error;
                // The list is refilled whether or not the delete succeeded, so it is re-read from
                // the server either way.
                if (err != null) Toast(err);
                await FillNotebooks(list, status, wsId);
            };
            actions.Children.Add(trash);
            Grid.SetColumn(actions, 2);
            row.Children.Add(actions);
            list.Children.Add(row);
        }
    }

    // The reminder-toast line follows the toast service, which may report from any thread; the view
    // stops listening once it unloads.
    private void FollowReminderToasts(TextBlock localStatus)
    {
        // The text and the automation name are both read from StatusText when the queued work
        // runs, not when the event fired.
        Action refreshLocal = () => DispatcherQueue.TryEnqueue(() =>
        {
            localStatus.Text = ReminderToasts.StatusText;
            AutomationProperties.SetName(localStatus, ReminderToasts.StatusText);
        });
        ReminderToasts.Changed += refreshLocal;
        // The lambda is kept in a local so that the exact same delegate instance can be removed
        // here.
        Unloaded += (_, _) => ReminderToasts.Changed -= refreshLocal;
    }

    /// <summary>
    /// Email reminders and the daily digest, with the time zone they follow. Each change is saved at
    /// once; a save that fails puts back what the account last held.
    /// </summary>
    private async Task FillNotifications(StackPanel body, TextBlock status)
    {
        var loaded = await _source.LoadNotifications();
        // Continues only when the load succeeded and returned a value, which is bound to prefs.
        if (loaded is not { Ok: true, Value: { } prefs })
        {
            body.Children.Add(Ui.Text(loaded.Offline ? "Offline" : loaded.Error ?? "Could not load.", 13.5, B("TextMuted")).With(t => AutomationProperties.SetAutomationId(t, "settings-notifications-offline")));
            if (loaded.Offline) body.Children.Add(Ui.Text("These settings need a connection.", 12.5, B("TextMuted")));
            return;
        }

        // The last preferences the server confirmed; failed saves and rejected times are put back
        // from this value.
        var settled = prefs;
        // Starts raised so events fired while the controls are built and filled save nothing; the
        // final Apply lowers it.
        var quiet = true;
        var zone = new ComboBox { HorizontalAlignment = HorizontalAlignment.Stretch, Height = 36 };
        foreach (var z in AccountRules.ZonesWith(prefs.TimeZone)) zone.Items.Add(z);
        var email = new ToggleSwitch { OnContent = "On", OffContent = "Off" };
        var remind = Box(prefs.DefaultReminderTime);
        var digest = new ToggleSwitch { OnContent = "On", OffContent = "Off" };
        var digestAt = Box(prefs.DigestTime);

        void Apply(NotificationPrefs n)
        {
            quiet = true;
            zone.SelectedItem = n.TimeZone;
            email.IsOn = n.EmailEnabled;
            remind.Text = n.DefaultReminderTime;
            digest.IsOn = n.DigestEnabled;
            digestAt.Text = n.DigestTime;
            // The digest time can only be edited while the digest is switched on.
            digestAt.IsEnabled = n.DigestEnabled;
            quiet = false;
        }

        async Task Save(NotificationChange ch)
        {
            Say(status, "Saving...", B("TextMuted"));
            var r = await _source.UpdateNotifications(ch);
            if (r is { Ok: true, Value: { } saved })
            {
                // The server's copy replaces settled and is applied, so the controls show what was
                // actually stored rather than what was typed.
                settled = saved;
                Apply(saved);
                Say(status, "Saved.", B("TextMuted"));
            }
            else
            {
                // On failure every control returns to settled, e.g. switching email on while
                // offline flips the switch back off.
                Apply(settled);
                SayFail(status, r.Offline, r.Error);
            }
        }

        // A time that doesn't parse is refused and the box goes back to the saved one.
        string? Checked(TextBox box, string field)
        {
            // NormalizeTime gives null for text it can't read as a time.
            var time = AccountRules.NormalizeTime(box.Text);
            if (time == null)
            {
                Say(status, field + " must be a time like 09:00.", B("Danger"));
                // The field label picks which saved time to restore; any label other than
                // "Reminder time" restores the digest time.
                box.Text = field == "Reminder time" ? settled.DefaultReminderTime : settled.DigestTime;
            }
            return time;
        }

        // async void because it is only called from event handlers; the quiet check keeps Apply's
        // own text changes from saving.
        async void SaveReminder()
        {
            if (quiet) return;
            var time = Checked(remind, "Reminder time");
            // Enter followed by a loss of focus calls this twice; once the first save has updated
            // settled, the second call finds the time unchanged and sends nothing. The change
            // carries only the reminder time, in the third position.
            if (time != null && time != settled.DefaultReminderTime)
                await Save(new NotificationChange(null, null, time, null, null));
        }

        async void SaveDigestAt()
        {
            if (quiet) return;
            var time = Checked(digestAt, "Digest time");
            // Same rule as the reminder time, with the digest time in the fifth position.
            if (time != null && time != settled.DigestTime)
                await Save(new NotificationChange(null, null, null, null, time));
        }

        zone.SelectionChanged += async (_, _) =>
        {
            if (quiet) return;
            // Reselecting the zone already saved sends nothing.
            if (zone.SelectedItem is string z && z != settled.TimeZone)
                await Save(new NotificationChange(z, null, null, null, null));
        };
        email.Toggled += async (_, _) =>
        {
            // Toggles are not compared with settled; every user flip sends the new state.
            if (!quiet) await Save(new NotificationChange(null, email.IsOn, null, null, null));
        };
        digest.Toggled += async (_, _) =>
        {
            if (!quiet) await Save(new NotificationChange(null, null, null, digest.IsOn, null));
        };
        remind.LostFocus += (_, _) => SaveReminder();
        remind.KeyDown += (_, e) =>
        {
            // Enter is marked handled and saves without moving focus out of the box.
            if (e.Key == global::Windows.System.VirtualKey.Enter) { e.Handled = true; SaveReminder(); }
        };
        digestAt.LostFocus += (_, _) => SaveDigestAt();
        digestAt.KeyDown += (_, e) =>
        {
            if (e.Key == global::Windows.System.VirtualKey.Enter) { e.Handled = true; SaveDigestAt(); }
        };

        body.Children.Add(Labeled("Time zone", zone, "settings-timezone"));
        body.Children.Add(Labeled("Email reminders", email, "settings-email-reminders"));
        body.Children.Add(Labeled("Reminder time (tasks due on a day, with no time)", remind, "settings-reminder-time"));
        body.Children.Add(Labeled("Daily digest email", digest, "settings-digest"));
        body.Children.Add(Labeled("Digest time", digestAt, "settings-digest-time"));
        // The extras are added before the status line, which ends up last in the body.
        AddNotificationExtras(body, status);
        body.Children.Add(status);
        // Fills every control from the loaded preferences and then lowers quiet, which is what
        // lets user edits save.
        Apply(prefs);
    }
}
