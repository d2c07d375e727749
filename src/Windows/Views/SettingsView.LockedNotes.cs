/*
 * Builds three parts of the settings screen from the shared source. A locked-notes section
 * rebuilds its rows from the source's lock state each time the source raises Changed. A workspace
 * card offers rename, create, delete or leave, depending on the user's role. A teams card is
 * filled asynchronously and refilled after changes. Buttons that call the source are disabled
 * while the call runs. Most calls return null on success or a message on failure, and on failure
 * the button is turned back on.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Windows.System;

namespace Jalrivio.Windows.Views;


internal sealed partial class SettingsView : ThemedControl
{
    // ---- Locked notes ----------------------------------------------------
    UIElement buildLockSection()
    {
        // The same panel is returned and kept; Refresh only swaps its children, so the section's
        // contents can change without the caller replacing the element.
        var body = new StackPanel { Spacing = 10 };

        // Reads LockState once per run, clears everything and adds every row again from that
        // snapshot. It runs once below and then again on every Changed event.
        void Refresh()
        {
            var info = _source.LockState;
            body.Children.Clear();

            body.Children.Add(Ui.Text("Locked notes", 15, B("Text"), 700, 22));
            body.Children.Add(Ui.Text(
                "Lock a page from its ⋯ menu. Only you can open a locked page, " +
                "with a password separate from your sign-in password; it " +
                "disappears for everyone else in the workspace, admins included, " +
                "and from search, tasks and connected AI apps.",
                13, B("TextMuted"), 400).With(t =>
                {
                    // The negative top margin cancels the panel's 10-pixel spacing so the
                    // description sits tight under the heading.
                    t.Margin = new Thickness(0, -12, 0, 0);
                    t.TextWrapping = TextWrapping.Wrap;
                    t.TextTrimming = TextTrimming.None;
                }));

            var pwLine = PageToolRules.PasswordLine(info.HasPassword, info.LockedPages);
            var pwBtn = Dialogs.Btn(_h(), PageToolRules.PasswordButton(info.HasPassword), false, false,
                "settings-locked-password-button");
            // The mode is fixed from the snapshot taken by this Refresh. With no password set yet,
            // the button opens SetPassword; otherwise it opens ChangePassword.
            pwBtn.Click += (s, e) =>
                PageDialogs.Lock(Host, info.HasPassword ? LockMode.ChangePassword : LockMode.SetPassword, "");
            body.Children.Add(RowOf("Locked-notes password", pwLine, "settings-locked-password", pwBtn));

            if (info.HasPassword)
            {
                // Stays null unless the device is unlocked, so the status row then shows only the
                // status text and no button.
                Button lockNow = null;
                if (info.Unlocked)
                {
                    lockNow = Dialogs.Btn(_h(), "Lock now", false, false, "settings-locked-lock-now");
                    lockNow.Click += async (s, e) =>
                    {
                        // Disabled while LockNow runs. A non-null result is an error message: the
                        // button comes back on and the toast shows that message with the error
                        // flag. On success it stays off and the fixed success text is shown.
                        lockNow.IsEnabled = false;
                        var n = await _source.LockNow();
                        if (n != null) lockNow.IsEnabled = true;
                        Host?.Toast(n ?? "Locked pages are locked", n != null);
                    };
                }
                body.Children.Add(RowOf("Status on this device",
                    PageToolRules.StatusLine(info.Unlocked), "settings-locked-status", lockNow));
                var reset = Dialogs.Btn(_h(), "Reset...", false, false, "settings-locked-reset");
                reset.Click += (s, e) => PageDialogs.LockReset(Host);
                body.Children.Add(RowOf("Forgot it?",
                    "Reset with your sign-in password and a code sent to your email. " +
                    "Your locked pages stay locked.",
                    "settings-locked-reset-line", reset));
            }

            // The biometrics row only appears when the device list is non-null and non-empty.
            if (info.Devices != null && info.Devices.Count > 0)
            {
                var dl = new StackPanel { Spacing = 4 };
                foreach (var d in info.Devices)
                {
                    // Each Remove handler and automation id uses this device's own id, so each
                    // button removes only its own row's device.
                    var id = d.Id;
                    var rm = new Button { Style = Ui.Style("GhostButtonStyle"), Height = 26,
                        Padding = new Thickness(8, 0, 8, 0),
                        Content = Ui.Text("Remove", 12.5, B("Accent"), 500) };
                    AutomationProperties.SetAutomationId(rm, "settings-locked-device-remove-" + id);
                    AutomationProperties.SetName(rm, "Remove " + d.Label);
                    rm.Click += async (s, e) =>
                    {
                        rm.IsEnabled = false;
                        var err = await _source.RemoveLockDevice(id);
                        // On failure the error is toasted and the button is re-enabled. On success
                        // it stays disabled.
                        if (err != null) { Host?.Toast(err, true); rm.IsEnabled = true; }
                    };
                    var row = new StackPanel
                        { Orientation = Orientation.Horizontal, Spacing = 6 };
                    row.Children.Add(Ui.Text(d.Label + " ·", 12.5, B("TextMuted"), 400).With(t =>
                    {
                        t.VerticalAlignment = VerticalAlignment.Center;
                    }));
                    row.Children.Add(rm);
                    dl.Children.Add(row);
                }
                body.Children.Add(RowOf("Devices that unlock with biometrics", null,
                    "settings-locked-devices", null, dl));
            }
        }

        // Refresh is queued on this view's DispatcherQueue, so the rebuild runs on the UI thread
        // whichever thread raises Changed.
        var changed = new EventHandler((s, e) => DispatcherQueue.TryEnqueue(Refresh));
        // One delegate instance is kept so that -= on Unloaded removes exactly the handler that +=
        // attached on Loaded. The view listens only while it is in the tree.
        Loaded += (s, e) => _source.Changed += changed;
        Unloaded += (s, e) => _source.Changed -= changed;
        // Fills the section at once, before Loaded, so it has contents even before any Changed
        // event.
        Refresh();
        return body;
    }

    static void OpenOnClick(Button button, string url)
    {
        // Both building the Uri and launching it sit inside the try. A malformed url or a failed
        // launch is ignored and does nothing.
        button.Click += async (s, e) =>
        {
            try { await Launcher.LaunchUriAsync(new Uri(url)); }
            catch (Exception) { }
        };
    }

    // ---- Teams -----------------------------------------------------------
    UIElement workspaceCard(Workspace ws)
    {
        // Only the owner and admin roles can edit. A null role is neither, and it is labelled as
        // member below.
        var admin = _source.WorkspaceRole == "owner" || _source.WorkspaceRole == "admin";
        var role = PeopleRules.RoleLabel(_source.WorkspaceRole ?? "member");
        var name = Dialogs.Field(Host, "Name", ws.Name);
        var rename = Dialogs.Btn(_h(), "Rename", true); rename.IsEnabled = false;
        var status = Ui.Text("", 12.5, B("Danger"), 500);
        status.Visibility = Visibility.Collapsed;
        // Rename is enabled only for admins, and only when the trimmed text is non-empty and
        // differs from the current name. For example, "  Home " against a current name of "Home"
        // trims to "Home", so the button stays off.
        name.TextChanged += (s, e) =>
            rename.IsEnabled = admin && name.Text.Trim().Length > 0 && name.Text.Trim() != ws.Name;
        async void Save()
        {
            // The button's enabled state doubles as the guard. Enter does nothing when Rename
            // would be disabled, and a second submit during the await is blocked.
            if (!rename.IsEnabled) return;
            rename.IsEnabled = false;
            // The text is sent untrimmed, though the enabling check above trims it.
            var e = await _source.RenameWorkspace(name.Text);
            if (e == null) { Toast("Workspace renamed"); Rebuild(); }
            else { Say(status, e, B("Danger")); rename.IsEnabled = true; }
        }
        rename.Click += (s, e) => Save();
        name.KeyDown += (s, e) => { if (e.Key == VirtualKey.Enter) { e.Handled = true; Save(); } };
        return Ui.Card(new StackPanel { Spacing = 10 }.With(b =>
        {
            b.Children.Add(Ui.Text("Who has a workspace, who fills in on duty, and which details print on the sheet.",
                13, B("TextMuted"), 400).With(t =>
                {
                    t.TextWrapping = TextWrapping.Wrap;
                    t.TextTrimming = TextTrimming.None;
                    AutomationProperties.SetAutomationId(t, "ws-role");
                    AutomationProperties.SetName(t, "Your role: " + role);
                }));
            // Admins get the editable field, which holds the current name. Everyone else sees the
            // name as plain text.
            b.Children.Add(RowOf("Name", admin ? null : ws.Name, "ws-name-current", null,
                admin ? name.With(t => { t.Width = 260; t.HorizontalAlignment = HorizontalAlignment.Left; }) : null));
            b.Children.Add(RowOf("Address", null, "ws-address-current", null,
                AddressBook.ViewOf(Host, AddressBook.ReadLines(ws.AddressLines), admin, false)));
            var createBtn = Dialogs.Btn(_h(), "New workspace", false);
            createBtn.Click += (s, e) => NewWorkspace();
            b.Children.Add(new StackPanel { Spacing = 6 }.With(a =>
            {
                a.Children.Add(Ui.Text("A fresh workspace for unrelated work or testing. Yours stays as it is.",
                    13, B("TextMuted"), 400).With(t => t.TextWrapping = TextWrapping.Wrap));
                a.Children.Add(createBtn);
            }));
            b.Children.Add(status);
            if (admin) b.Children.Add(Row("Rename", null, rename, "ws-rename"));
            // Only the owner gets Delete. Every other role, admins included, gets Leave instead.
            if (_source.WorkspaceRole == "owner") {
                var del = Dialogs.Btn(_h(), "Delete workspace", false, true); // destructive
                // The confirm callback returns null to signal success or an error string to show.
                // On success the view is toasted and rebuilt first.
                del.Click += (s, e) => Dialogs.Confirm(_h(), $"Delete “{ws.Name}”?",
                    "This removes every notebook, page, task and file in it for everyone, and cannot be undone.",
                    "Delete workspace", true, async () =>
                    {
                        var r = await _source.DeleteWorkspace();
                        if (r == null) { Toast("Workspace deleted"); Rebuild(); }
                        return r;
                    });
                b.Children.Add(new StackPanel { Spacing = 6 }.With(a =>
                {
                    a.Children.Add(Ui.Text("Delete the whole workspace and everything in it, for everyone.",
                        13, B("TextMuted"), 400).With(t => t.TextWrapping = TextWrapping.Wrap));
                    a.Children.Add(del);
                }));
            }
            else {
                var leave = Dialogs.Btn(_h(), "Leave", false);
                leave.Click += (s, e) => Dialogs.Confirm(_h(), $"Leave “{ws.Name}”?",
                    "You can only come back if someone invites you again.", "Leave", true, async () =>
                    {
                        var r = await _source.LeaveWorkspace();
                        if (r.Ok) Rebuild();
                        // Converts the Ok/Error result into the null-or-message form that Confirm
                        // expects.
                        return r.Ok ? null : r.Error;
                    });
                b.Children.Add(new StackPanel { Spacing = 6 }.With(a =>
                {
                    a.Children.Add(Ui.Text("Stop being a member of this workspace. You can come back if someone invites you again.",
                        13, B("TextMuted"), 400).With(t => t.TextWrapping = TextWrapping.Wrap));
                    a.Children.Add(leave);
                }));
            }
        }));
    }

    UIElement TeamsSection(IReadOnlyList<TeamDetail> teams, bool admin)
    {
        var list = new StackPanel { Spacing = 14 };
        var status = Ui.Text("", 12.5, B("Danger"), 500);
        status.Visibility = Visibility.Collapsed;
        var newBtn = Dialogs.Btn(_h(), "New team", true);
        // After a successful create, the list is reloaded before the prompt gets its null result.
        // On failure the error goes back to the prompt.
        newBtn.Click += (s, e) => Dialogs.Prompt(_h(), "New team", "Team name", "", "Create", async n =>
        {
            var err = await _source.CreateTeam(n, null);
            if (err == null) await Fill();
            return err;
        });
        // Non-admins still see the button, but it is disabled.
        newBtn.IsEnabled = admin;

        // Fetches the teams and then replaces the list with an error line, an empty-state line, or
        // one row per team. The rows follow the order from AdminRules.OrderTeams with their
        // nesting depth. Fill is passed to each row so a row can trigger a reload.
        async Task Fill()
        {
            var r = await _source.LoadTeams();
            // Clearing happens after the await, so the previous rows stay visible while the load
            // is in flight.
            list.Children.Clear();
            // A failed result and a successful one with a null list both show the error line. The
            // fallback text is used when there is no message.
            if (!r.Ok || r.Value == null)
            {
                list.Children.Add(Sentence(r.Error ?? "Could not load the teams.", "ws-teams-error", true));
                return;
            }
            if (r.Value.Count == 0)
            {
                list.Children.Add(Sentence(admin
                    ? "No teams yet. Make teams like “Elders” or “Staff”, with subteams one level deep."
                    : "No teams yet. Owners and admins can create teams.", "ws-teams-empty", false));
                return;
            }
            foreach (var (t, depth) in AdminRules.OrderTeams(r.Value))
                list.Children.Add(TeamRow(t, depth, admin, Fill, status));
        }

        var card = Ui.Card(new StackPanel { Spacing = 12 }.With(b =>
        {
            b.Children.Add(Ui.Text(
                "Teams are named groups of members. A subteam sits inside one team, and there is one level of nesting.",
                13, B("TextMuted"), 400).With(t => t.TextWrapping = TextWrapping.Wrap));
            b.Children.Add(list);
            b.Children.Add(newBtn);
            b.Children.Add(status);
            // Starts the first load without awaiting it, so the card is returned before the teams
            // arrive.
            _ = Fill();
        }));
        return card;
    }
}
