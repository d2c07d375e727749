using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using Microsoft.Windows.AppLifecycle;
using Microsoft.Windows.AppNotifications;

namespace Jalrivio.Windows.Controls;

/// Reminders as Windows toast notifications: the active source's upcoming reminders are
/// planned and booked with Windows as scheduled toasts, so they fire even while the app is
/// closed. Toast activation (body click or a snooze/complete button) is raised as Activated,
/// and snoozes without a server are kept locally until they fire.
internal static class ReminderToasts
{
    const string Group = "reminders";

    public static event Action? Changed;
    public static event Action<Dictionary<string, string>, IDictionary<string, string>>? Activated;

    public static IReadOnlyList<ReminderEntry> Planned { get; private set; } = [];
    /// <summary>
    /// An empty value means Schedule has not run yet; StatusText treats it like "scheduled" and
    /// adds no warning.
    /// </summary>
    public static string Os { get; private set; } = ""; // "" verifying | "scheduled" | reason it's off

    static readonly List<ReminderEntry> _snoozed = [];
    static DateTime _lastSync = DateTime.MinValue;

    public static string StatusText
    {
        get
        {
            if (Planned.Count == 0) return "No reminders are scheduled on this PC.";
            var next = Planned[0].FireAtUtc.ToLocalTime();
            var s = $"{Planned.Count} reminder{(Planned.Count == 1 ? "" : "s")} scheduled on this PC. Next: {next:ddd d MMM, HH:mm}.";
            return Os.Length == 0 || Os == "scheduled" ? s : s + " Windows toasts are off here (" + Os + ").";
        }
    }

    /// Subscribe to toast activation (body click, or a snooze/complete button). Registered
    /// once for the process.
    public static void RegisterActivation()
    {
        // The flag is set before registering, so a registration that throws is not tried again in
        // this process.
        if (_registered) return;
        _registered = true;
        try
        {
            var manager = AppNotificationManager.Default;
            manager.NotificationInvoked += (_, e) =>
                Activated?.Invoke(ReminderRules.ParseArguments(e.Argument), e.UserInput);
            manager.Register();
        }
        catch { /* without a usable app identity there is no activation */ }
    }
    static bool _registered;

    /// Ask the active source for its reminders and rebook Windows' scheduled set.
    /// `debounce` skips the sync when the last one ran less than 60 s ago.
    public static async Task SyncAsync(INotesSource source, bool debounce = false)
    {
        // The timestamp is taken before the fetch. A call within 60 s is skipped even if this
        // fetch fails, and a failed fetch leaves Planned unchanged.
        if (!source.SchedulesReminders || (debounce && DateTime.UtcNow - _lastSync < TimeSpan.FromSeconds(60))) return;
        _lastSync = DateTime.UtcNow;
        IReadOnlyList<ReminderEntry> all;
        try { all = await source.UpcomingReminders(); }
        catch { return; }
        Replan(all);
    }

    static void Replan(IEnumerable<ReminderEntry> all)
    {
        var now = DateTime.UtcNow;
        _snoozed.RemoveAll(s => s.FireAtUtc <= now); // once a snooze has fired, the server holds the truth again
        Planned = ReminderRules.Plan(all.Concat(_snoozed), now);
        Schedule();
        Changed?.Invoke();
    }

    static void Schedule()
    {
        try
        {
            var notifier = global::Windows.UI.Notifications.ToastNotificationManager.CreateToastNotifier();
            // Only this app's reminder group is removed, and the list is copied before removal.
            // Rebooking from scratch keeps Windows' set equal to Planned.
            foreach (var old in notifier.GetScheduledToastNotifications().Where(n => n.Group == Group).ToList())
                notifier.RemoveFromSchedule(old);
            foreach (var e in Planned)
            {
                var doc = new global::Windows.Data.Xml.Dom.XmlDocument(); doc.LoadXml(ReminderRules.ToastXml(e, null));
                notifier.AddToSchedule(new global::Windows.UI.Notifications.ScheduledToastNotification(doc, new DateTimeOffset(e.FireAtUtc, TimeSpan.Zero)) { Tag = Tag(e), Group = Group });
            }
            Os = "scheduled";
        }
        catch (Exception e)
        {
            // Planned is kept even when booking fails, so StatusText still counts the reminders
            // and appends this reason.
            Os = e is InvalidOperationException or System.Runtime.InteropServices.COMException
                ? "needs the installed app"
                : e.GetType().Name;
        }
    }

    /// <summary>
    /// Ids longer than 64 characters are cut to their first 64, so two ids that share those
    /// characters share a tag.
    /// </summary>
    static string Tag(ReminderEntry e) => e.ReminderId.Length <= 64 ? e.ReminderId : e.ReminderId[..64];

    /// A toast action snoozed to a preset. With a token the source snoozes it; otherwise the
    /// snooze is kept locally and planned alongside the source's reminders until it fires.
    public static async Task<string> SnoozeAsync(INotesSource source, IReadOnlyDictionary<string, string> args, string option)
    {
        var task = args.GetValueOrDefault("task", "");
        // With a token the source owns the snooze. Nothing is kept locally, and a null reply
        // becomes "Snoozed".
        if (args.GetValueOrDefault("token", "") is { Length: > 0 } token)
            return await source.SnoozeReminder(token, option) ?? "Snoozed";
        var today = DateTime.Now;
        var snooze = ReminderRules.SnoozeUntil(option, today, null);
        if (snooze is not { } until || task.Length == 0) return "Couldn't snooze that reminder.";
        var page = args.GetValueOrDefault("page", "");
        // The id depends only on the task, so snoozing the same task again replaces its earlier
        // local snooze.
        var entry = new ReminderEntry("snooze-" + task, task, source.FindTask(task)?.Title ?? "",
            until.ToUniversalTime(), null, null, page.Length > 0 ? page : null,
            args.GetValueOrDefault("ws", ""), false);
        _snoozed.RemoveAll(s => s.ReminderId == entry.ReminderId);
        _snoozed.Add(entry);
        // This replans from the current Planned list without asking the source again. The old
        // entry with this id is dropped because Replan adds the snooze back from _snoozed.
        Replan(Planned.Where(e => e.ReminderId != entry.ReminderId));
        return "Snoozed until " + until.ToString("ddd HH:mm");
    }

    public static void Clear()
    {
        _snoozed.Clear();
        Planned = [];
        try
        {
            var n = global::Windows.UI.Notifications.ToastNotificationManager.CreateToastNotifier();
            foreach (var s in n.GetScheduledToastNotifications().Where(x => x.Group == Group).ToList()) n.RemoveFromSchedule(s);
        }
        catch { }
        Changed?.Invoke();
    }
}
