/*
 * Builds the settings pages from an INotesSource. The profile page includes the password, locked
 * notes, export and account-deletion cards; the other pages are notifications, connected apps and
 * the server admin stats. Show and Refresh record the wanted section in _section and call Rebuild.
 * CheckServerAdmin may also move _section back to "profile" before rebuilding. Each form reports
 * through a Note line, and Say shows or hides it. Calls to the source return a result with Ok,
 * Offline and Error; a failure is shown through SayFail, so offline and server errors read the
 * same way on every page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Views;

/// <summary>
/// Settings pages: profile, notifications, connected apps and the server admin stats.
/// </summary>
internal sealed partial class SettingsView : ThemedControl
{
    /// <summary>
    /// The admin answer last applied by CheckServerAdmin; a later answer only triggers a rebuild
    /// when it differs from this.
    /// </summary>
    private bool _serverAdmin;
    /// <summary>
    /// Ticket counter for CheckServerAdmin. Each call takes the next number, and only the call
    /// still holding the latest number may apply its answer.
    /// </summary>
    private int _adminCheck;
    private readonly INotesSource _source;
    private readonly Func<ThemeMode> _theme;
    private readonly Action<ThemeMode> _setTheme;
    private readonly Action _signOut;
    private readonly string _server;
    /// <summary>
    /// Starts on the profile page; Show replaces it and CheckServerAdmin can reset it here.
    /// </summary>
    private string _section = "profile";
    private bool _inDetail;

    public SettingsView(INotesSource source, Func<ThemeMode> theme, Action<ThemeMode> setTheme,
        Action signOut, string server)
    {
        // The constructor only stores the source and callbacks; no page is built until Show or
        // Refresh calls Rebuild.
        _source = source;
        _theme = theme;
        _setTheme = setTheme;
        _signOut = signOut;
        _server = server;
    }

    /// <summary>
    /// Rebuilds the current section as it is, without touching workspace focus.
    /// </summary>
    public void Refresh() => Rebuild();

    public void Show(string section)
    {
        // "workspaces" clears the focus by passing null. A "ws-" section focuses the current
        // workspace only when nothing is focused yet, so an existing focus is kept. The section
        // must not be null, because StartsWith would then throw.
        if (section == "workspaces") _source.FocusWorkspace(null);
        else if (section.StartsWith("ws-", StringComparison.Ordinal) && _source.FocusedWorkspaceId == null)
            _source.FocusWorkspace(_source.CurrentWorkspaceId);
        // The section is stored before Rebuild so the rebuild draws the requested page.
        _section = section;
        Rebuild();
    }

    // ----- Feedback strip: every change the user makes shows up here ------

    /// <summary>A status line under a form: hidden until there is something to say.</summary>
    private Microsoft.UI.Xaml.Controls.TextBlock Note(string id) => Ui.Text("", 12.5, B("TextMuted"), 400, 18).With(t =>
    {
        // Wrapping with no trimming lets long error messages show in full under the form.
        t.TextWrapping = Microsoft.UI.Xaml.TextWrapping.Wrap;
        t.TextTrimming = TextTrimming.None;
        t.Margin = new Thickness(0, 10, 0, 0);
        // The fixed automation id lets each form's status line be found by id.
        AutomationProperties.SetAutomationId(t, id);
        // Starts hidden; Say makes it visible once it has non-empty text.
        t.Visibility = Visibility.Collapsed;
    });

    private static void Say(Microsoft.UI.Xaml.Controls.TextBlock t, string text, Brush brush)
    {
        // An empty string both clears the text and collapses the line. For example, refreshDirty
        // passes "" when nothing changed, which hides the note.
        t.Text = text;
        t.Foreground = brush;
        t.Visibility = text.Length == 0 ? Visibility.Collapsed : Visibility.Visible;
        // The accessible name follows the visible text so screen readers announce the same
        // message.
        AutomationProperties.SetName(t, text);
    }

    /// <summary>One place for how a failed call is worded: an offline change says
    /// clearly that nothing was applied, so there is no "did that save?" guesswork.</summary>
    private void SayFail(Microsoft.UI.Xaml.Controls.TextBlock t, bool offline, string? error) =>
        Say(t,
            offline ? "Offline: nothing was changed. Try again when you are connected."
                    : error ?? "Something went wrong.",
            B(offline ? "TextMuted" : "Danger"));

    private Microsoft.UI.Xaml.Controls.StackPanel Labeled(string label, FrameworkElement input,
        string id)
    {
        // The label sits above the input in a six-pixel stack.
        var box = new Microsoft.UI.Xaml.Controls.StackPanel { Spacing = 6,
            Children = { Ui.Text(label, 13, B("Text"), 600) } };
        // The id and name go on the input itself rather than the panel, so the field is reachable
        // and announced by its label.
        AutomationProperties.SetAutomationId(input, id);
        AutomationProperties.SetName(input, label);
        box.Children.Add(input);
        return box;
    }

    /// <summary>
    /// Shared sizing for single-line text fields, matching Secret below.
    /// </summary>
    private static Microsoft.UI.Xaml.Controls.TextBox Box(string value) => new()
    {
        Text = value, Height = 36, FontSize = 14,
        Padding = new Thickness(10, 7, 10, 7), CornerRadius = new CornerRadius(8),
    };

    /// <summary>
    /// Same height, padding and corners as Box, so password fields line up with text fields.
    /// </summary>
    private static Microsoft.UI.Xaml.Controls.PasswordBox Secret() => new()
    {
        Height = 36, FontSize = 14,
        Padding = new Thickness(10, 7, 10, 7), CornerRadius = new CornerRadius(8),
    };

    // ----- Profile: your name, email, avatar colour; changing the password is below ------

    private FrameworkElement Profile(bool toPassword = false)
    {
        var w = _source.Workspace;
        var page = Page("Profile", "How you appear to your team, and how you sign in.");

        // Stays null until refreshDirty is assigned further down; before that, swatch clicks and
        // name edits only redraw, because of the ?.Invoke.
        Action? dirty = null;
        var name = Box(w.UserName);
        // The colour starts at this fixed value until the saved profile loads (below), and
        // savedColor copies it. The page therefore opens with no unsaved change.
        string color = "#f59e0b";
        var avatar = new ContentControl { VerticalAlignment = VerticalAlignment.Top };
        var swatches = new Microsoft.UI.Xaml.Controls.StackPanel { Orientation = Microsoft.UI.Xaml.Controls.Orientation.Horizontal, Spacing = 4 };
        // Redraws the 54-pixel avatar from the current name text and the captured colour; it is
        // called after every name or colour change.
        void renderAvatar()
        {
            avatar.Content = UserBubble.Avatar(name.Text, UserBubble.FromHex(color), 54);
            AutomationProperties.SetName(avatar, "Avatar");
        }
        // Rebuilds every swatch from the palette each time, so the selected mark always follows
        // the current colour.
        void renderSwatches()
        {
            swatches.Children.Clear();
            foreach (var hex in UserBubble.Palette)
            {
                // Comparison ignores case, so "#F59E0B" and "#f59e0b" both mark the same swatch as
                // selected.
                var on = string.Equals(hex, color, StringComparison.OrdinalIgnoreCase);
                var dot = new Microsoft.UI.Xaml.Controls.Border
                {
                    Width = 26, Height = 26, CornerRadius = new CornerRadius(13),
                    Background = new SolidColorBrush(UserBubble.FromHex(hex)),
                    BorderBrush = B(on ? "Text" : "Border"),
                    BorderThickness = new Thickness(on ? 2 : 1), Margin = new Thickness(2),
                    Child = new TextBlock { Text = "✓", HorizontalAlignment = HorizontalAlignment.Center,
                                        VerticalAlignment = VerticalAlignment.Center, FontSize = 12, Foreground = B("TextInv"),
                                        Visibility = on ? Visibility.Visible : Visibility.Collapsed },
                };
                var tap = new TextButton(hex);
                AutomationProperties.SetName(tap, $"Colour {hex}");
                // The click changes the captured colour shared with LoadSaved and the save
                // handler, then redraws and re-checks for unsaved changes.
                tap.Click += (_, _) => { color = hex; renderSwatches(); renderAvatar(); dirty?.Invoke(); };
                tap.Content = dot; tap.Padding = new Thickness(1); swatches.Children.Add(tap);
            }
        }
        // First draw uses the placeholder colour until the saved profile arrives.
        renderAvatar(); renderSwatches();
        name.TextChanged += (_, _) => { renderAvatar(); dirty?.Invoke(); };

        var body = new Microsoft.UI.Xaml.Controls.StackPanel { Spacing = 14 };
        body.Children.Add(Labeled("Name", name, "settings-name"));
        body.Children.Add(Field("Email", w.UserEmail, "settings-email"));
        body.Children.Add(Ui.Text("Your sign-in email can’t be changed yet.", 12, B("TextMuted"))
            .With(t => t.Margin = new Thickness(0, -8, 0, 0)));
        var colorBox = new Microsoft.UI.Xaml.Controls.StackPanel { Spacing = 6 };
        colorBox.Children.Add(Ui.Text("Avatar colour", 13, B("Text"), 600));
        colorBox.Children.Add(swatches);
        body.Children.Add(colorBox);

        // The avatar takes its natural width on the left, and the fields fill the remaining space.
        var identity = new Microsoft.UI.Xaml.Controls.Grid { ColumnSpacing = 20 };
        identity.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        identity.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        identity.Children.Add(avatar);
        Microsoft.UI.Xaml.Controls.Grid.SetColumn(body, 1);
        identity.Children.Add(body);

        var status = Note("settings-profile-status");
        var save = Dialogs.Btn(_h(), "Save changes", primary: true, id: "settings-profile-save");
        save.HorizontalAlignment = HorizontalAlignment.Right;
        // Baselines for the unsaved-change check. savedColor copies the placeholder colour, so
        // nothing counts as changed before the profile loads.
        string savedName = w.UserName, savedColor = color;

        var identityCard = new Microsoft.UI.Xaml.Controls.Border
        {
            Background = B("BgElevated"), BorderBrush = B("Border"),
            BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(12),
            Child = new Microsoft.UI.Xaml.Controls.StackPanel
            {
                Children =
                {
                    new Microsoft.UI.Xaml.Controls.StackPanel
                    {
                        Padding = new Thickness(20),
                        Children = { identity, status },
                    },
                    Ui.HLine(B("Border")),
                    new Microsoft.UI.Xaml.Controls.Grid
                    {
                        Padding = new Thickness(20, 12, 20, 12),
                        Children = { save },
                    },
                },
            },
        };
        page.Children.Add(identityCard);

        // Enabling the button only when there is an unsaved change to keep.
        void refreshDirty()
        {
            // Names are compared trimmed. With a saved name "Ana", typing "Ana " trims to "Ana"
            // and the note stays hidden. An all-space name shows the empty-name message in the
            // Danger colour.
            Say(status,
                (name.Text.Trim().Length == 0 ? "Your name can’t be empty." :
                 name.Text.Trim() == savedName && color == savedColor ? "" : "You have unsaved changes."),
                B(name.Text.Trim().Length == 0 ? "Danger" : "TextMuted"));
            // A name edit counts only when the trimmed name is non-empty, while a colour change
            // counts on its own; the save handler still refuses an empty name.
            var changed = name.Text.Trim() != savedName && name.Text.Trim().Length > 0
                       || color != savedColor;
            save.IsEnabled = changed;
        }
        name.TextChanged += (_, _) => refreshDirty();
        dirty = refreshDirty;
        // Sets the initial note and button state; with the baselines equal, the button starts
        // disabled.
        refreshDirty();
        // Not awaited: the saved name and colour replace the fields and the baseline once they
        // load, so a save keeps the user's colour.
        _ = LoadSaved();
        async Task LoadSaved()
        {
            // Only a successful result with a profile replaces the baselines and the fields.
            // Setting name.Text fires TextChanged, which redraws and re-checks. An offline result
            // shows "Offline", and other failures leave the fields and the note as they are.
            var r = await _source.LoadProfile();
            if (r is { Ok: true, Value: { } p })
            {
                savedName = p.Name; savedColor = color = p.Color; name.Text = p.Name;
                renderSwatches(); renderAvatar(); refreshDirty();
            }
            else if (r.Offline) Say(status, "Offline", B("TextMuted"));
        }

        save.Click += async (_, _) =>
        {
            // The trimmed name is what gets sent and becomes the new baseline; an empty one
            // returns before any call is made.
            var trimmed = name.Text.Trim();
            if (trimmed.Length == 0) return;
            // The button is disabled for the duration of the call and re-enabled after either
            // outcome, so the same change is not sent twice at once.
            save.IsEnabled = false;
            Say(status, "Saving...", B("TextMuted"));
            var r = await _source.UpdateProfile(trimmed, color);
            save.IsEnabled = true;
            // On success, the baselines become exactly what was sent, so later edits are compared
            // against the stored profile.
            if (r.Ok) { savedName = trimmed; savedColor = color;
                Say(status, "Saved.", B("TextMuted")); }
            else SayFail(status, r.Offline, r.Error);
        };

        var pw = PasswordCard();
        pw.Margin = new Thickness(0, 17, 0, 0);
        page.Children.Add(pw);

        var locks = LockedNotesCard();
        locks.Margin = new Thickness(0, 17, 0, 0);
        page.Children.Add(locks);
        // With toPassword, the page scrolls to the password card once the card is loaded and has a
        // layout.
        if (toPassword) pw.Loaded += (_, _) => pw.StartBringIntoView();
        page.Children.Add(ExportCard());
        // Danger zone: delete account, sign out last
        var del = new Microsoft.UI.Xaml.Controls.StackPanel { Spacing = 10, Padding = new Thickness(20) };
        del.Children.Add(Ui.Text("Delete account", 15, B("Danger"), 700, 22));
        del.Children.Add(Ui.Text("Permanently deletes your account. Workspaces only you run " +
            "are deleted for everyone; the dialog shows what will happen to each.", 13, B("TextMuted"), 400, 18)
            .With(t => { t.TextWrapping = Microsoft.UI.Xaml.TextWrapping.Wrap; t.TextTrimming = TextTrimming.None;
                         t.Margin = new Thickness(0, -6, 0, 0); }));
        var delBtn = Dialogs.Btn(_h(), "Delete account…", primary: false, id: "settings-delete-account");
        delBtn.HorizontalAlignment = HorizontalAlignment.Left;
        // The dialog loads what will happen to each workspace first (LoadDeletionPreview), and
        // only the confirmed password runs the delete.
        delBtn.Click += (_, _) => DeleteAccountDialog.Show(Host, _signOut);
        del.Children.Add(delBtn);
        page.Children.Add(new Microsoft.UI.Xaml.Controls.Border
        {
            Background = B("BgElevated"),
            BorderBrush = B("Border"), BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(12), Child = del,
            Margin = new Thickness(0, 17, 0, 0),
        });
        // The sign-out button is added only when a sign-out callback was supplied.
        if (_signOut != null)
        {
            var so = Dialogs.Btn(_h(), "Sign out", primary: false, id: "settings-signout");
            so.Margin = new Thickness(0, 16, 0, 0);
            so.Click += (_, _) => _signOut();
            page.Children.Add(so);
        }
        return page;
    }

    /// <summary>Change the password on its own, so Profile & security stays about identity.</summary>
    private FrameworkElement PasswordCard()
    {
        // Three separate boxes: the current password, the new password and its confirmation.
        var cur = Secret(); var next = Secret(); var again = Secret();
        var body = new Microsoft.UI.Xaml.Controls.StackPanel { Spacing = 14 };
        body.Children.Add(Ui.Text("Password", 15, B("Text"), 700, 22));
        body.Children.Add(Ui.Text("Changing it signs you out on every other device.", 13, B("TextMuted"), 400, 18)
            .With(t => { t.Margin = new Thickness(0, -12, 0, 0); t.TextWrapping = Microsoft.UI.Xaml.TextWrapping.Wrap; }));
        body.Children.Add(Labeled("Current password", cur, "settings-password-current"));
        body.Children.Add(Labeled("New password", next, "settings-password-new"));
        body.Children.Add(Labeled("Confirm new password", again, "settings-password-confirm"));
        var status = Note("settings-password-status");
        body.Children.Add(status);
        var go = Dialogs.Btn(_h(), "Change password", primary: true, id: "settings-password-change");
        go.HorizontalAlignment = HorizontalAlignment.Right;
        go.Click += async (_, _) =>
        {
            // The account rules run first, then the two new entries are compared. Only when both
            // pass is the server asked, and each rejection shows its own message in Danger.
            var problem = AccountRules.PasswordProblem(cur.Password, next.Password);
            if (problem != null) { Say(status, problem, B("Danger")); return; }
            if (next.Password != again.Password)
            { Say(status, "The new passwords don’t match.", B("Danger")); return; }
            go.IsEnabled = false;
            Say(status, "Changing...", B("TextMuted"));
            var r = await _source.ChangePassword(cur.Password, next.Password);
            // Re-enabled whatever the result, so a failed attempt can be retried with the same
            // entries.
            go.IsEnabled = true;
            if (r.Ok)
            {
                // All three boxes are cleared only after a successful change; on failure they keep
                // their contents.
                cur.Password = next.Password = again.Password = "";
                Say(status, "Password changed. Other devices are signed out.", B("TextMuted"));
            }
            else SayFail(status, r.Offline, r.Error);
        };

        var inner = new Microsoft.UI.Xaml.Controls.StackPanel();
        inner.Children.Add(new Microsoft.UI.Xaml.Controls.Border { Padding = new Thickness(20), Child = body });
        inner.Children.Add(Ui.HLine(B("Border")));
        inner.Children.Add(new Microsoft.UI.Xaml.Controls.Grid
        { Padding = new Thickness(20, 12, 20, 12), Children = { go } });
        var card = new Microsoft.UI.Xaml.Controls.Border
        {
            Background = B("BgElevated"), BorderBrush = B("Border"),
            BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(12), Child = inner,
        };
        // The card gets an id so the password section can be located as one unit.
        AutomationProperties.SetAutomationId(card, "settings-password-card");
        return card;
    }

    // ----- Notifications: what the preferences API actually carries -----

    private FrameworkElement Notifications()
    {
        var page = Page("Notifications", "When Jalrivio reminds you about tasks, and the daily email.");
        var body = new Microsoft.UI.Xaml.Controls.StackPanel { Spacing = 14 };
        var status = Note("settings-notifications-status");

        // Reminders on this PC: the row shows what Windows currently allows and
        // updates whenever that changes.
        var local = new Microsoft.UI.Xaml.Controls.StackPanel { Spacing = 6 };
        local.Children.Add(Ui.Text("Reminders on this PC", 14, B("Text"), 600));
        // The first text comes from ReminderToasts.StatusText; FollowReminderToasts keeps it
        // current afterwards.
        var localStatus = Ui.Text(ReminderToasts.StatusText, 12.5, B("TextMuted"), 400, 18)
            .With(t => { t.TextWrapping = Microsoft.UI.Xaml.TextWrapping.Wrap;
                         t.TextTrimming = TextTrimming.None; });
        AutomationProperties.SetAutomationId(localStatus, "settings-reminders-status");
        AutomationProperties.SetName(localStatus, ReminderToasts.StatusText);
        local.Children.Add(localStatus);
        // Follow Windows' reminder state while the page is shown; the toast service may report
        // from any thread, so the line is updated on the view's own (FollowReminderToasts).
        FollowReminderToasts(localStatus);
        page.Children.Add(Card(local));
        page.Children.Add(Card(body));

        // The card holds what the account's notification settings carry, with quiet hours, the
        // calendar feed and the test notification after them (FillNotifications).
        async void render()
        {
            body.Children.Clear();
            await FillNotifications(body, status);
        }
        // The page is returned at once; the account's settings fill in when FillNotifications
        // finishes.
        render();
        return page;
    }

    // ----- Connected apps: AI clients with access to your notes -----
    private FrameworkElement Apps()
    {
        var page = Page("Connected apps", "AI apps you allowed to read or write your notes.");

        var body = new Microsoft.UI.Xaml.Controls.StackPanel { Spacing = 0 };
        var content = new Microsoft.UI.Xaml.Controls.StackPanel();
        content.Children.Add(body);
        page.Children.Add(Card(content));

        void render()
        {
            body.Children.Clear();
            // The rows are the apps the account has connected, each with Disconnect (Load). The
            // list is one panel for the view, so it leaves the page it was on before.
            if (list.Parent is Microsoft.UI.Xaml.Controls.Panel old) old.Children.Remove(list);
            body.Children.Add(list);
            // Not awaited: the hint and note below are added right away, and the list fills in
            // when loading finishes.
            _ = Load();
            var hint = Ui.Text("Connect Claude or another MCP client with the secure URL " +
                               $"https://{_server}/mcp — approve the access on our server, never at a look-alike address.", 13, B("TextMuted"));
            hint.Margin = new Thickness(0, 8, 0, 0);
            body.Children.Add(hint);
            var note = Ui.Text("If you don't recognise an app, revoke its access at " + _server + ".", 12, B("TextMuted"));
            note.Margin = new Thickness(0, 8, 0, 0);
            body.Children.Add(note);
        }
        render();
        return page;
    }

    /// <summary>Asks the server whether the signed-in user is a server admin; only the
    /// latest answer counts, and the admin page is left when the answer is no.</summary>
    internal async void CheckServerAdmin()
    {
        // Example: call A takes ticket 1 and call B takes ticket 2. If A's answer arrives after
        // B's, 1 no longer equals 2 and A's answer is dropped.
        var ticket = ++_adminCheck;
        bool admin;
        try
        {
            admin = await _source.IsServerAdmin();
        }
        catch (Exception)
        {
            // Any failure of the check counts as "not an admin", which hides the admin page rather
            // than showing it on error.
            admin = false;
        }
        // A stale answer, or an answer equal to the one already applied, changes nothing and
        // avoids a needless rebuild.
        if (ticket != _adminCheck || admin == _serverAdmin) return;
        _serverAdmin = admin;
        // Losing admin rights while on the stats page moves the view to Profile before the
        // rebuild.
        if (!admin && _section == "admin-stats") _section = "profile";
        Rebuild();
    }

    // ----- Admin stats -------
    //
    // Server administrators only: when the admin check says otherwise, the
    // settings fall back to the Profile page.

    private FrameworkElement AdminStatsPage()
    {
        var page = Page("Admin stats", "How this server is doing: its health, what it holds and the requests it has answered. Only server admins see this.");

        // The status text fills the row, and the Refresh button keeps its natural width at the
        // right.
        var header = new Microsoft.UI.Xaml.Controls.Grid { ColumnSpacing = 16, Margin = new Thickness(0, 0, 0, 16) };
        header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        var status = Sentence("Loading…", "admin-stats-status", false);
        status.VerticalAlignment = VerticalAlignment.Center;
        header.Children.Add(status);
        var refresh = Act("Refresh", "admin-stats-refresh", false, false, true);
        refresh.VerticalAlignment = VerticalAlignment.Center;
        Microsoft.UI.Xaml.Controls.Grid.SetColumn(refresh, 1);
        header.Children.Add(refresh);

        var cards = new Microsoft.UI.Xaml.Controls.StackPanel { Spacing = 16 };
        AutomationProperties.SetAutomationId(cards, "admin-stats-cards");
        AutomationProperties.SetName(cards, "Admin stats");
        page.Children.Add(header);
        page.Children.Add(cards);

        // The loader holds the button, the status line, this view and the card panel. The same
        // loader serves the Refresh clicks and the first load, which is started without waiting.
        var loader = new StatsLoader { Refresh = refresh, Status = status, View = this, Cards = cards };
        refresh.Click += loader.Clicked;
        _ = loader.Load();
        return page;
    }


    /// <summary>One card: a heading and the figures for it.</summary>
    private Microsoft.UI.Xaml.Controls.Border StatGroup(string title, string id,
        IEnumerable<(string Label, string Value, string Key)> rows)
    {
        var inner = new Microsoft.UI.Xaml.Controls.StackPanel { Spacing = 12 };
        inner.Children.Add(Ui.Text(title, 15, B("Text"), 700, 22));
        // Each row id is the card id plus the row key; for example, id "admin-health" with key
        // "uptime" gives "admin-health-uptime".
        foreach (var (label, value, key) in rows)
            inner.Children.Add(StatRow(label, value, id + "-" + key));
        var card = Card(inner);
        // The card carries its own id and the group title as its accessible name.
        AutomationProperties.SetAutomationId(card, id);
        AutomationProperties.SetName(card, title);
        return card;
    }

    /// <summary>A short label on the left and its value on the right, on one row.</summary>
    private UIElement StatRow(string label, string value, string id)
    {
        var row = new Microsoft.UI.Xaml.Controls.Grid { ColumnSpacing = 12 };
        // The fixed 220-pixel label column lines up the values of every row in a card.
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(220) });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        row.Children.Add(Ui.Text(label, 13.5, B("TextMuted")));
        var figure = Ui.Text(value, 13.5, B("Text"), 500);
        Microsoft.UI.Xaml.Controls.Grid.SetColumn(figure, 1);
        row.Children.Add(figure);
        AutomationProperties.SetAutomationId(row, id);
        // The accessible name reads "label: value", so a screen reader gets the figure together
        // with its label.
        AutomationProperties.SetName(row, label + ": " + value);
        return row;
    }
}
