using System.Globalization;
using Jalrivio.Native;

namespace Jalrivio.Windows.Data;

/// <summary>
/// Pure, UI-free task rules: day parsing, preset recurrence rules, share wording.
/// Kept framework-free so it can be checked without launching the app.
/// </summary>
internal static class TaskLogic
{
    private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    public static readonly string[] WeekShort = { "Sun", "Mon", "Tue", "Wed", "Thu", "Fri", "Sat" };
    public sealed record RulePreset(string Label, TaskRecurrence Rule);

    /// <summary>
    /// Only the exact yyyy-MM-dd form parses; null or any other shape gives null.
    /// </summary>
    public static DateOnly? ParseDay(string? day)
        => day is { } d && DateOnly.TryParseExact(d, "yyyy-MM-dd", Inv, DateTimeStyles.None, out var x) ? x : null;

    /// <summary>
    /// Writes the same form ParseDay reads, so the two round-trip.
    /// </summary>
    public static string Day(DateOnly d) => d.ToString("yyyy-MM-dd", Inv);

    /// <summary>Sunday 0…Saturday 6 for an ISO day; 0 when unparseable.</summary>
    public static int Weekday(string? day) => ParseDay(day) is { } d ? (int)d.DayOfWeek : 0;

    /// <summary>
    /// Falls back to 1 when the day cannot be parsed.
    /// </summary>
    public static int MonthDay(string? day) => ParseDay(day) is { } d ? d.Day : 1;

    public static string Suffix(int n)
    {
        // 11, 12 and 13 take "th" at any hundred: 112 gives "th", while 22 gives "nd".
        var m = n % 100;
        if (m is >= 11 and <= 13) return "th";
        return (n % 10) switch { 1 => "st", 2 => "nd", 3 => "rd", _ => "th" };
    }

    /// Stable identity for a rule, used to match the saved rule against an
    /// equivalent preset.
    public static string Key(TaskRecurrence r)
        => string.Join("|",
            r.Freq,
            r.Interval ?? 0,
            string.Join(",", r.ByWeekday ?? []),
            r.ByMonthDay ?? 0,
            r.ByNthWeekday is { } n ? $"{n.N}/{n.Weekday}" : "",
            r.Until ?? "",
            r.Count ?? 0,
            r.Basis ?? "");

    /// <summary>Quick-pick rules for an anchor day.</summary>
    public static IReadOnlyList<RulePreset> Presets(string anchor)
    {
        // An unparseable anchor still builds presets, as Sunday and day 1.
        var wd = Weekday(anchor);
        var md = MonthDay(anchor);
        // This is the ordinal of the weekday within its month. Day 15 gives (15+6)/7 = 3, the
        // third; days 29–31 give 5.
        var nth = (md + 6) / 7;
        var presets = new List<RulePreset>
        {
            new("Every day", new TaskRecurrence("day", 1, null, null, null, null, null, null)),
            new("Every weekday (Mon–Fri)", new TaskRecurrence("weekday", null, null, null, null, null, null, null)),
            new($"Every week on {WeekShort[wd]}", new TaskRecurrence("week", 1, [(uint)wd], null, null, null, null, null)),
            new("Every 2 weeks", new TaskRecurrence("week", 2, [(uint)wd], null, null, null, null, null)),
            new($"Every month on the {md}{Suffix(md)}", new TaskRecurrence("month", 1, null, md, null, null, null, null)),
        };
        // A fifth weekday gets no ordinal preset, because the label switch only covers 1–4.
        if (nth <= 4)
        {
            var label = nth switch { 1 => "1st", 2 => "2nd", 3 => "3rd", _ => "4th" };
            presets.Add(new($"Every month on the {label} {WeekShort[wd]}", new TaskRecurrence("month", 1, null, null,
                new TaskNthWeekday((sbyte)nth, (byte)wd), null, null, null)));
        }
        presets.Add(new("Every year", new TaskRecurrence("year", 1, null, md, null, null, null, null)));
        return presets;
    }

    /// <summary>Human wording for a rule, with a plain fallback when the native engine fails.</summary>
    public static string Describe(TaskRecurrence rule, string due)
    {
        // Any exception from the native engine falls back to plain wording. Interval 3 with "week"
        // reads "Repeats every 3 weeks"; null or 1 reads "Repeats every week".
        try { return NvCore.DescribeRecurrence(rule, due); }
        catch { return $"Repeats every {(rule.Interval is > 1 ? rule.Interval + " " : "")}{rule.Freq}{(rule.Interval > 1 ? "s" : "")}"; }
    }

    /// <summary>RFC3339 instant as local date and time for row pills.</summary>
    public static string InstantText(string iso)
        => DateTimeOffset.TryParse(iso, Inv, DateTimeStyles.None, out var d)
            ? d.ToLocalTime().ToString("ddd, d MMM, HH:mm", CultureInfo.CurrentCulture)
            : iso;

    /// <summary>A relative reminder offset with its label.</summary>
    public sealed record RelativeReminder(string Label, uint Minutes);

    /// Built-in relative offsets shown in the picker.
    public static readonly IReadOnlyList<RelativeReminder> Relative =
    [
        new("At due time", 0),
        new("10 minutes before", 10),
        new("30 minutes before", 30),
        new("1 hour before", 60),
        new("1 day before", 1440),
        new("2 days before", 2880),
        new("1 week before", 10080),
    ];

    public static string ReminderText(uint? beforeMinutes, string? at)
    {
        // An absolute time is used only when there is no offset; with neither, the result is
        // empty.
        if (beforeMinutes is not { } m) return at is { } iso ? InstantText(iso) : "";
        // A built-in offset keeps its picker label, so 1440 reads "1 day before" and 0 reads "At
        // due time".
        if (Relative.FirstOrDefault(r => r.Minutes == m) is { } rel) return rel.Label;
        // Days are tested before hours, so 4320 reads "3 days before" rather than 72 hours.
        if (m % 1440 == 0) return $"{m / 1440} days before";
        if (m % 60 == 0) return $"{m / 60} hours before";
        return $"{m} minutes before";
    }

    /// Second-line note for a reminder row: no schedule, why it will not fire.
    public static string? ReminderNote(bool hasNextFire, bool fired, bool taskDone, bool before, bool hasDue)
    {
        // The checks run in order: a pending fire hides every note, and "sent" wins over "done".
        if (hasNextFire) return null;
        if (fired) return "sent";
        if (taskDone) return "done";
        if (before && !hasDue) return "no due date";
        return null;
    }

    /// Teams depth-first with parents before children and the surfacing
    /// fallback for teams whose parent is unknown.
    public static IReadOnlyList<TeamInfo> Order(IEnumerable<TeamInfo> teams)
    {
        static int Cmp(TeamInfo a, TeamInfo b) =>
            string.Compare(a.Name, b.Name, StringComparison.CurrentCultureIgnoreCase);

        var all = teams.ToList();
        // A team surfaces at depth 0 when it has no parent or when its parent is absent from the
        // input.
        var surfaced = all.Where(t => t.ParentId is null || all.All(x => x.Id != t.ParentId)).ToList();
        surfaced.Sort(Cmp);
        var ordered = new List<TeamInfo>();
        foreach (var t in surfaced)
        {
            ordered.Add(t with { Depth = 0 });
            var children = all.Where(c => c.ParentId == t.Id).ToList();
            children.Sort(Cmp);
            ordered.AddRange(children.Select(c => c with { Depth = 1 }));
        }
        return ordered;
    }

    /// Team display label: parent › member when the parent name is known.
    public static string TeamLabel(string name, string? parentName)
        => parentName is null ? name : $"{parentName} › {name}";

    /// Relative wording for a due date:
    /// today/tomorrow/yesterday, this week: weekday name, else date (year when not this year).
    public static string? DueWords(string? day, string? time, DateOnly today)
    {
        if (ParseDay(day) is not { } d) return null;
        // The difference is in whole days. Days 2–6 ahead use the weekday name; 7 or more ahead,
        // or 2 or more back, use the date.
        var diff = d.DayNumber - today.DayNumber;
        var label = diff switch
        {
            0 => "Today",
            1 => "Tomorrow",
            -1 => "Yesterday",
            >= 2 and <= 6 => d.ToString("dddd", CultureInfo.CurrentCulture),
            _ => d.Year == today.Year
                ? d.ToString("d MMM", CultureInfo.CurrentCulture)
                : d.ToString("d MMM yyyy", CultureInfo.CurrentCulture),
        };
        // The time is appended as given, for example "Tomorrow 09:30".
        return string.IsNullOrEmpty(time) ? label : $"{label} {time}";
    }

    /// First occurrence of a rule from the due date — a fresh task only ever
    /// carries the anchor angle, which is wrong for a multi-angle rule.
    public static string? FirstOccurrence(TaskRecurrence rule, string from)
    {
        // On failure the due date itself is the first occurrence.
        try { return NvCore.FirstOccurrence(rule, from); }
        catch { return from; }
    }

    /// Monday of the week containing <paramref name="d"/> — Jalrivio weeks start Monday.
    public static DateOnly WeekStart(DateOnly d)
        => d.AddDays(-(((int)d.DayOfWeek + 6) % 7));

    /// One lifecycle test shared by the calendar and the week summaries so
    /// open / completed / all cannot drift apart.
    public static bool CalendarShows(CalendarStatus status, bool done, bool dated) =>
        dated switch
        {
            false => !done,
            _ => status switch
            {
                CalendarStatus.Open => !done,
                CalendarStatus.Completed => done,
                _ => true,
            },
        };
}
