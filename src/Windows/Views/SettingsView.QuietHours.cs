/*
 * Supplies part of the settings view: click handlers that switch sections or open the trash,
 * one-line setup callbacks for text blocks and borders, the wording of workspace share grants, and
 * two helper classes. StatsLoader fetches server stats through the view's _source, disables its
 * button while waiting, then either rebuilds four card groups or reports the error in its status
 * line. QuietHoursRow binds one quiet window to a switch and two time boxes. Its Show refreshes
 * those controls with the Shown flag lowered, so the changes it makes are not taken as edits.
 * Commit and Toggled send real edits to _source, and a successful clear removes the window from
 * the shared QuietHoursState list.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Jalrivio.Native;
using Task = System.Threading.Tasks.Task;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Views;

sealed partial class SettingsView : ThemedControl
{
    void GoWorkspaces(object a, RoutedEventArgs b) => Show("workspaces");


    void GoActivity(object a, RoutedEventArgs b) => Show("ws-activity");


    /// <summary>
    /// Host may be null, in which case the click does nothing.
    /// </summary>
    void GoTrash(object a, RoutedEventArgs b) => Host?.OpenTrash();

    /// <summary>Small setups handed to the text and border builders.</summary>
    static void NotificationsOfflineId(TextBlock t) => AutomationProperties.SetAutomationId(t, "settings-notifications-offline");

    static void AppsOfflineId(TextBlock t) => AutomationProperties.SetAutomationId(t, "settings-apps-offline");

    static void HairlineSpacing(Border h) => h.Margin = new Thickness(0, 12, 0, 12);

    static void Wrapped(TextBlock t)
    {
        t.TextWrapping = TextWrapping.Wrap;
        t.TextTrimming = TextTrimming.None;
    }

    static void WrappedUnder(TextBlock t)
    {
        // The negative top margin pulls this text up by 12 so it sits close to the element above
        // it.
        t.Margin = new Thickness(0, -12, 0, 0);
        t.TextWrapping = TextWrapping.Wrap;
        t.TextTrimming = TextTrimming.None;
    }

    static void Centered(TextBlock t) => t.VerticalAlignment = VerticalAlignment.Center;

    static void WorkspaceNameId(TextBlock t) => AutomationProperties.SetAutomationId(t, "ws-detail-name");

    static void TopAligned(Border t) => t.VerticalAlignment = VerticalAlignment.Top;

    /// <summary>Who a workspace is shared with, and with what role.</summary>
    static string GrantLine(GrantInfo g)
    {
        // Precedence: a Workspace grant always reads Everyone, then a non-empty Name, then "a
        // Team" for Team grants, else "a member"; e.g. an unnamed Team grant becomes "a Team ("
        // plus its role label plus ")".
        var who = g.Kind == GrantKind.Workspace ? "Everyone" : g.Name.Length > 0 ? g.Name : g.Kind == GrantKind.Team ? "a Team" : "a member";
        return who + " (" + UnifiedRules.RoleLabel(g.Role) + ")";
    }

    static bool CanManage(GrantInfo g) => g.Role == GrantLevel.Manage;

    /// <summary>A click that opens the link in the default browser; a link
    /// that will not open is left alone.</summary>
    static RoutedEventHandler OpenLink(string url) => async (a, b) =>
    {
        // Any exception, from building the Uri or from the launch itself, is swallowed, so a bad
        // link just does nothing.
        try
        {
            await global::Windows.System.Launcher.LaunchUriAsync(new Uri(url));
        }
        catch (Exception)
        {
        }
    };

    /// <summary>Server stats, admin only: the server, its content, what is
    /// live right now, and the requests it has answered.</summary>
    sealed class StatsLoader
    {
        /// <summary>
        /// These fields are set by the code that builds the loader before Load runs; null! only
        /// quiets nullability checks.
        /// </summary>
        public Button Refresh = null!;
        public TextBlock Status = null!;
        public SettingsView View = null!;
        public StackPanel Cards = null!;

        /// <summary>
        /// async void lets this serve as a click handler; Load turns a throwing fetch into a failed
        /// result itself.
        /// </summary>
        internal async void Clicked(object a, RoutedEventArgs b) => await Load();

        internal async Task Load()
        {
            // The button stays disabled until the fetch settles, so repeated clicks cannot start
            // overlapping loads.
            Refresh.IsEnabled = false;
            Say(Status, "Loading…", View.B("TextMuted"));
            PageToolResult<AdminStats> r;
            try
            {
                r = await View._source.LoadServerStats();
            }
            catch (Exception ex)
            {
                // Wrapping the exception as a failed result lets one error path below handle both
                // kinds of failure.
                r = PageToolResult<AdminStats>.Fail(ErrorText.Message(ex, false));
            }
            Refresh.IsEnabled = true;
            // On failure the previous cards are kept; only the status line changes.
            if (!r.Ok || r.Value == null) { Say(Status, r.Error ?? "Could not load the stats.", View.B("Danger")); return; }
            var d = r.Value;
            // Clearing first makes a refresh replace the groups instead of appending more.
            Cards.Children.Clear();
            // Each tuple is a label, its formatted value and an id suffix, handed to StatGroup
            // with the group's own id.
            Cards.Children.Add(View.StatGroup("Server", "admin-stats-server", new (string, string, string)[]
            {
                ("Version", d.Version, "version"),
                ("Uptime", AdminStatsRules.Uptime(d.UptimeSeconds), "uptime"),
                ("Memory", AdminStatsRules.Memory(d.MemoryRssMb, d.MemoryHeapUsedMb), "memory"),
                ("Database size", AdminStatsRules.Mb(d.DbBytes), "db"),
            }));
            Cards.Children.Add(View.StatGroup("Content", "admin-stats-content", new (string, string, string)[]
            {
                ("Users", AdminStatsRules.Count(d.Users), "users"),
                ("Workspaces", AdminStatsRules.Count(d.Workspaces), "workspaces"),
                ("Notebooks", AdminStatsRules.Count(d.Notebooks), "notebooks"),
                ("Pages", AdminStatsRules.Count(d.Pages), "pages"),
                ("Open tasks", AdminStatsRules.Count(d.TasksOpen), "tasks-open"),
                ("Done tasks", AdminStatsRules.Count(d.TasksDone), "tasks-done"),
                ("Signed-in devices", AdminStatsRules.Count(d.ActiveSessions), "sessions"),
            }));
            Cards.Children.Add(View.StatGroup("Live", "admin-stats-live", new (string, string, string)[]
            {
                ("Open pages", AdminStatsRules.Count(d.CollabOpenPages), "open-pages"),
                ("Connections", AdminStatsRules.Count(d.CollabConnections), "connections"),
                ("Event users / sockets", AdminStatsRules.Pair(d.EventUsers, d.EventSockets), "events"),
                ("Sync updates", AdminStatsRules.Updates(d.SyncUpdates, d.SyncUpdateBytes), "updates"),
                ("Saves", AdminStatsRules.Count(d.SyncSaves), "saves"),
                ("Slowest apply", AdminStatsRules.Ms(d.SyncApplyMsMax), "apply-max"),
                ("Slowest save", AdminStatsRules.Ms(d.SyncSaveMsMax), "save-max"),
                ("Largest live page", AdminStatsRules.Mb(d.SyncDocBytesMax), "doc-max"),
            }));
            var requests = new List<(string, string, string)>
            {
                ("Counting since", AdminStatsRules.Since(d.RequestsSince), "since"),
                ("Requests", AdminStatsRules.Count(d.RequestsTotal), "total"),
                ("Health checks", AdminStatsRules.Count(d.HealthChecks), "health"),
            };
            // Adds one row per status entry in the order received; e.g. a status of 404 gives the
            // suffix status-404.
            foreach (var s in d.RequestsByStatus)
                requests.Add((AdminStatsRules.StatusLabel(s.Status), AdminStatsRules.Count(s.Count), "status-" + s.Status));
            requests.Add((AdminStatsRules.LatencyLabel(d.LatencySamples), AdminStatsRules.Latency(d.LatencyP50Ms, d.LatencyP95Ms, d.LatencyP99Ms), "latency"));
            Cards.Children.Add(View.StatGroup("Requests", "admin-stats-requests", requests));
            // A successful load clears the Loading text.
            Say(Status, "", View.B("TextMuted"));
        }
    }

    /// <summary>The quiet hours list and the line that reports on saving it.</summary>
    sealed class QuietHoursState
    {
        public TextBlock Status = null!;
        public SettingsView View = null!;
        /// <summary>
        /// Shared by the rows; holds the last known set of windows and starts empty.
        /// </summary>
        public IReadOnlyList<QuietWindow> List = [];
    }

    /// <summary>One on/off switch and two time boxes. Leaving a box or
    /// pressing Enter saves the times once they read like 22:00.</summary>
    sealed partial class QuietHoursRow
    {
        /// <summary>
        /// False while Show writes the controls; Commit and Toggled return early then, so
        /// programmatic IsOn and Text changes do not count as edits.
        /// </summary>
        public bool Shown;
        public ToggleSwitch On = null!;
        public TextBox Start = null!;
        public TextBox End = null!;
        public TextBlock Dash = null!;
        public string Id = "";
        /// <summary>
        /// Start and end joined, e.g. 22:00 and 07:00 give "22:0007:00", while that save is in
        /// flight, so a repeat commit of the same times is ignored.
        /// </summary>
        public string? Sent;
        public QuietHoursState State = null!;

        /// <summary>Puts a window, or none, into the controls without
        /// treating it as an edit.</summary>
        internal void Show(QuietWindow? q)
        {
            Shown = false;
            On.IsOn = q != null;
            // With no window the old texts stay in the boxes, which are hidden instead.
            if (q != null)
            {
                Start.Text = q.Start;
                End.Text = q.End;
            }
            Start.Visibility = End.Visibility = Dash.Visibility = q == null ? Visibility.Collapsed : Visibility.Visible;
            Shown = true;
        }

        /// <summary>Saves the typed times when they changed and are not
        /// already on their way.</summary>
        internal async void Commit()
        {
            if (!Shown) return;
            // Without a stored window for this Id (switch off) there is nothing to edit.
            var q = NotificationExtrasRules.Find(State.List, Id);
            if (q == null) return;
            var s = AccountRules.NormalizeTime(Start.Text);
            var e = AccountRules.NormalizeTime(End.Text);
            // Bad text is reported and the boxes are put back to the stored times.
            if (s == null || e == null)
            {
                Say(State.Status, "Quiet hours need times like 22:00.", State.View.B("Danger"));
                Show(q);
                return;
            }
            // Skips times equal to the stored ones, or identical to a save still in progress.
            if ((s == q.Start && e == q.End) || Sent == s + e) return;
            Sent = s + e;
            await Save(s, e);
            // Cleared once Save returns, so the same times can be sent again later.
            Sent = null;
        }

        /// <summary>Turning it on starts with 22:00 to 07:00; turning it off
        /// clears the window on the server.</summary>
        internal async void Toggled(object a, RoutedEventArgs b)
        {
            if (!Shown) return;
            if (On.IsOn)
            {
                // Switching on saves the default window through Save.
                await Save("22:00", "07:00");
                return;
            }
            Say(State.Status, "Saving...", State.View.B("TextMuted"));
            var r = await State.View._source.ClearQuietHours(Id);
            if (r.Ok)
            {
                // Only after the server confirms is the window dropped from the shared list and
                // the boxes hidden.
                State.List = NotificationExtrasRules.Without(State.List, Id);
                Show(null);
                Say(State.Status, "Saved.", State.View.B("TextMuted"));
            }
            else
            {
                // On failure the row shows whatever the list still holds, which turns the switch
                // back on if a window remains; Shown is lowered meanwhile, so this does not fire
                // Toggled again.
                Show(NotificationExtrasRules.Find(State.List, Id));
                State.View.SayFail(State.Status, r.Offline, r.Error);
            }
        }

        /// <summary>
        /// Both boxes share Commit, which always reads and checks both times together.
        /// </summary>
        internal void StartLeft(object a, RoutedEventArgs b) => Commit();

        internal void EndLeft(object a, RoutedEventArgs b) => Commit();

        internal void KeyPressed(object a, KeyRoutedEventArgs e)
        {
            if (e.Key == global::Windows.System.VirtualKey.Enter)
            {
                // Marked handled so the Enter key goes no further once it has committed.
                e.Handled = true;
                Commit();
            }
        }
    }
}
