/*
 * Pure helpers for task reminder toasts. Plan picks which entries to schedule. TitleOf, BodyOf and
 * ToastXml build the toast XML. Arguments encodes the activation data that ParseArguments later
 * decodes into a map, and SnoozeUntil turns a chosen snooze id into a local time.
 */
using System.Security;

namespace Jalrivio.Windows.Text;

/// <summary>One scheduled reminder occurrence: an armed task's deadline.</summary>
public sealed record ReminderEntry(string ReminderId, string TaskId, string Title,
    DateTime FireAtUtc, string? DueDate, string? DueTime, string? PageId, string? WorkspaceId,
    bool Locked = false);

internal static class ReminderRules
{
    /// <summary>
    /// Plan keeps at most this many entries, taking the earliest after it drops entries due within
    /// five seconds and duplicate reminder ids.
    /// </summary>
    public const int MaxScheduled = 50;

    /// <summary>Toast title: the task title, or a generic one when locked or untitled.</summary>
    public static string TitleOf(ReminderEntry e) =>
        e.Locked || string.IsNullOrWhiteSpace(e.Title) ? "Task reminder" : e.Title.Trim();

    /// <summary>
    /// A missing due date gives just "Reminder"; otherwise the date and time strings are inserted
    /// as given, and " at " is added only for a non-empty time.
    /// </summary>
    public static string BodyOf(ReminderEntry e) =>
        e.DueDate is null ? "Reminder" : "Due " + e.DueDate + (e.DueTime is { Length: > 0 } ? " at " + e.DueTime : "");

    /// <summary>The pending set = future entries, one per reminder id, earliest first, capped.</summary>
    public static IReadOnlyList<ReminderEntry> Plan(IEnumerable<ReminderEntry> all, DateTime nowUtc) =>
        all.Where(e => e.FireAtUtc > nowUtc.AddSeconds(5)).GroupBy(e => e.ReminderId).Select(g => g.First())
           .OrderBy(e => e.FireAtUtc).Take(MaxScheduled).ToList();

    /// <summary>Snooze targets from the toast's selection. null = unknown.</summary>
    public static DateTime? SnoozeUntil(string option, DateTime nowLocal, TimeSpan? tomorrowAt = null) => option switch
    {
        "10m" => nowLocal.AddMinutes(10),
        "1h" => nowLocal.AddHours(1),
        "tomorrow" => nowLocal.Date.AddDays(1) + (tomorrowAt ?? TimeSpan.FromHours(9)),
        _ => null,
    };

    /// <summary>
    /// A string without an offset is read as UTC, and one with an offset is converted to UTC. Text
    /// that cannot be parsed gives null.
    /// </summary>
    public static DateTime? ParseInstant(string iso) =>
        DateTime.TryParse(iso, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal
            | System.Globalization.DateTimeStyles.AdjustToUniversal, out var v) ? v : null;

    /// <summary>
    /// Percent-encoding keeps any '&amp;' or '=' inside ids from splitting pairs when
    /// ParseArguments reads them back.
    /// </summary>
    static string Q(string s) => Uri.EscapeDataString(s);

    /// <summary>Serialized toast activation arguments.</summary>
    public static string Arguments(string action, ReminderEntry e, string? snoozeToken = null) =>
        $"action={action}&task={Q(e.TaskId)}&ws={Q(e.WorkspaceId ?? "")}&page={Q(e.PageId ?? "")}"
        + (snoozeToken is null ? "" : "&token=" + Q(snoozeToken));

    /// <summary>
    /// Every text and attribute value passes through Xml. The launch and "Open task" arguments are
    /// identical, and Snooze differs only in its action. The selection input "snooze" lists
    /// SnoozeOptions, with "10m" as the default.
    /// </summary>
    public static string ToastXml(ReminderEntry e, string? snoozeToken = null)
    {
        var choices = string.Concat(SnoozeOptions.Select(o => $"<selection id=\"{o.Id}\" content=\"{Xml(o.Label)}\"/>"));
        return $"<toast launch=\"{Xml(Arguments("open", e, snoozeToken))}\"><visual><binding template=\"ToastGeneric\"><text>{Xml(TitleOf(e))}</text><text>{Xml(BodyOf(e))}</text></binding></visual>"
            + $"<actions><input id=\"snooze\" type=\"selection\" defaultInput=\"10m\">{choices}</input>"
            + $"<action content=\"Snooze\" arguments=\"{Xml(Arguments("snooze", e, snoozeToken))}\"/>"
            + $"<action content=\"Open task\" arguments=\"{Xml(Arguments("open", e, snoozeToken))}\"/></actions></toast>";
    }

    /// <summary>
    /// Splits on '&amp;' and then at the first '='. Pieces with no '=' or an empty key are skipped,
    /// and later duplicates overwrite earlier ones. Null gives an empty map, and "task=a%26b"
    /// yields task "a&amp;b".
    /// </summary>
    public static Dictionary<string, string> ParseArguments(string? args)
    {
        var map = new Dictionary<string, string>();
        foreach (var part in (args ?? "").Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            var eq = part.IndexOf('=');
            if (eq > 0) map[Uri.UnescapeDataString(part[..eq])] = Uri.UnescapeDataString(part[(eq + 1)..]);
        }
        return map;
    }

    /// <summary>
    /// These ids must match the SnoozeUntil cases, because an id it does not know returns null.
    /// </summary>
    public static readonly (string Id, string Label)[] SnoozeOptions =
    {
        ("10m", "Snooze 10 minutes"), ("1h", "Snooze 1 hour"), ("tomorrow", "Tomorrow morning")
    };

    /// <summary>
    /// SecurityElement.Escape replaces &lt;, &gt;, &amp;, " and ', which fits both attribute values
    /// and text; any null result becomes "".
    /// </summary>
    internal static string Xml(string s) => SecurityElement.Escape(s) ?? "";
}
