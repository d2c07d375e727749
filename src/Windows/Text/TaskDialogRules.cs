using System.Text.RegularExpressions;
using Jalrivio.Native;
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Text;

/// <summary>The filter group with its full member set (deleted and unknown members kept out),
/// so inactive members are found without another hashing pass.</summary>
public sealed record AssigneeFilterGroup(AssigneeGroup Group, IReadOnlyList<string> All);

/// <summary>Window-free rules of the assignee picker, the new-notebook templates, calendar drops,
/// the custom repeat builder and task notes.</summary>
public static class TaskDialogRules
{
    /// <summary>People grouped by team for the assignee filter: the teams (ordered for
    /// display), each with its non-deleted members, then a "No team" group for those not
    /// on any team. Teams with no members, counting their sub-teams, are skipped; deleted
    /// accounts are skipped. teamsOf maps a member id to the labels of the teams she is on,
    /// a sub-team labelled with its parent.</summary>
    public static IReadOnlyList<AssigneeGroup> GroupAssignees(
        IReadOnlyList<TeamDetail> teams, IReadOnlyList<(string Id, string Display)> people,
        out IReadOnlyDictionary<string, IReadOnlyList<string>> teamsOf)
    {
        // ToDictionary throws on a duplicate person id.
        var known = people.ToDictionary(p => p.Id);
        var teamsByMember = new Dictionary<string, List<string>>();
        var filterGroups = new List<AssigneeGroup>();
        var inAny = new HashSet<string>();
        IReadOnlyList<string> live(IEnumerable<string> ids) =>
            ids.Distinct().Where(known.ContainsKey).OrderBy(id => known[id].Display,
                StringComparer.CurrentCultureIgnoreCase).ToList();
        foreach ((TeamDetail team, int depth) in AdminRules.OrderTeams(teams))
        {
            IReadOnlyList<string> members = live(team.MemberIds);
            // A parent group filters members of its sub-teams too.
            TeamDetail? parent = depth > 0 ? teams.FirstOrDefault(t => t.Id == team.ParentId) : null;
            // Only the direct parent's name is prefixed. A member on both a team and its sub-team
            // gets both labels in teamsOf.
            string scope = parent is null ? team.Name : parent.Name + " › " + team.Name;
            foreach (string id in members)
            {
                inAny.Add(id);
                if (!teamsByMember.TryGetValue(id, out List<string>? scopes)) teamsByMember[id] = scopes = [];
                scopes.Add(scope);
            }
            IReadOnlyList<string> all = live(team.MemberIds.Concat(
                teams.Where(t => t.ParentId == team.Id).SelectMany(t => t.MemberIds)));
            // Sub-team members only decide whether the group is kept. The group still lists just
            // the team's own members, so a parent with no direct members can appear with an empty
            // list. Only direct sub-teams are counted.
            if (all.Count > 0) filterGroups.Add(new AssigneeGroup(
                "team:" + team.Id, team.Id, team.Name, depth, members));
        }
        IReadOnlyList<string> noTeam = live(people.Where(p => !inAny.Contains(p.Id)).Select(p => p.Id));
        if (noTeam.Count > 0) filterGroups.Add(new AssigneeGroup("none", null, "No team", 0, noTeam));
        teamsOf = teamsByMember.ToDictionary(kv => kv.Key, kv => (IReadOnlyList<string>)kv.Value);
        // When there are no team groups at all, the lone "No team" group loses its label.
        if (filterGroups.Count == 1 && filterGroups[0].TeamId == null)
            return [filterGroups[0] with { Name = "" }];
        return filterGroups;
    }

    /// <summary>The groups of your own team (the team itself and its sub-teams) first, then
    /// the rest, each part in its given order.</summary>
    public static IReadOnlyList<AssigneeGroup> OwnTeamFirst(
        IReadOnlyList<AssigneeGroup> groups, IReadOnlyList<TeamDetail> teams, string? teamId)
    {
        if (teamId is null) return groups;
        // This is a stable partition: your team and its direct sub-teams come first. Deeper
        // descendants and the "No team" group stay with the rest.
        return groups.Where(g => g.TeamId == teamId || g.TeamId != null && teams.FirstOrDefault(t => t.Id == g.TeamId)?.ParentId == teamId)
            .Concat(groups.Where(g => !(g.TeamId == teamId || g.TeamId != null && teams.FirstOrDefault(t => t.Id == g.TeamId)?.ParentId == teamId)))
            .ToList();
    }

    public static readonly IReadOnlyList<NotebookTemplate> NotebookTemplates =
    [
        new("blank", "Blank", "", "One section, one empty page", "\U0001F4C4", "#6366f1",
            [new("General", null, [new("", null)])]),
        new("personal", "Personal", "Personal", "Journal, ideas and a reading list", "\U0001F331", "#10b981",
        [
            new("Journal", "#10b981", [new("Journal", "\U0001F4D3")]),
            new("Ideas", "#f59e0b", [new("Ideas", "\U0001F4A1")]),
            new("Reading", "#0ea5e9", [new("Reading list", "\U0001F4DA")]),
        ]),
        new("project", "Team project", "Project", "Brief, meeting notes, specs and retros", "\U0001F680", "#6366f1",
        [
            new("Planning", "#6366f1", [new("Project brief", "\U0001F3AF"), new("Meeting notes", "\U0001F91D")]),
            new("Docs", "#0ea5e9", [new("Specs", "\U0001F4D0")]),
            new("Retros", "#ec4899", [new("Retro", "\U0001F501")]),
        ]),
        new("meetings", "Meetings", "Meetings", "Weekly syncs and one-on-ones", "\U0001F5D3\uFE0F", "#f59e0b",
        [
            new("Team", "#f59e0b", [new("Weekly sync", "\U0001F91D")]),
            new("1:1s", "#8b5cf6", [new("1:1 notes", "\U0001F4AC")]),
        ]),
        new("studies", "Studies", "Studies", "Lectures, assignments and exam prep", "\U0001F393", "#0ea5e9",
        [
            new("Lectures", "#0ea5e9", [new("Lecture 1", "\U0001F4DD")]),
            new("Assignments", "#f59e0b", [new("Assignments", "✅")]),
            new("Exams", "#ef4444", [new("Exam prep", "\U0001F9E0")]),
        ]),
    ];

    /// <summary>
    /// An unknown or null id falls back to the first entry, so Blank must stay first.
    /// </summary>
    public static NotebookTemplate NotebookTemplate(string? id) =>
        NotebookTemplates.FirstOrDefault(t => t.Id == id) ?? NotebookTemplates[0];

    public static string? TemplateHint(NotebookTemplate t) => t.Id == "blank"
        ? null
        : "Creates " + string.Join(", ", t.Sections.Select(s => s.Name)) + ". Each page offers page templates when you open it.";

    /// <summary>What dropping a task on a calendar day does to its due date. The day arrives
    /// as yyyy-MM-dd, or null for the No-date column; a drop on its own day changes nothing,
    /// and a timed task keeps its time on another day.</summary>
    public static Jalrivio.Windows.Data.TaskPatch? DropPatch(string? currentDue, string? day) =>
        currentDue == day ? null
        : day is { } d ? new(null, null, null, null, d, false, null, false, null, false, null, false, null, null, false)
        : new(null, null, null, null, null, true, null, false, null, true, null, false, null, null, false);

    /// <summary>The custom-repeat builder's state for an existing rule or its new-task
    /// default: weekly on the due date's weekday.</summary>
    public static CustomRepeat StartRepeat(TaskRecurrence? rule, string anchor)
    {
        int weekday = Jalrivio.Windows.Data.TaskLogic.Weekday(anchor);
        int monthDay = Jalrivio.Windows.Data.TaskLogic.MonthDay(anchor);
        // This is the anchor's week of the month, capped at 4 because every month has at least
        // four of each weekday. Day 8 gives 2; day 29 gives (29+6)/7 = 5, capped to 4.
        int nth = Math.Min(4, (monthDay + 6) / 7);
        if (rule is null) return new("week", 1, [weekday], "day", monthDay, nth, weekday, "never", null, 10, false);
        // An nth-weekday rule wins over a month day.
        string mode = rule.ByNthWeekday is not null ? "nth"
            : rule.ByMonthDay == -1 ? "last" : "day";
        // Weekday repeats always load with interval 1, and other intervals are clamped to 1..365.
        // Until wins over Count when both are set.
        return new CustomRepeat(rule.Freq, Math.Clamp((int)(rule.Freq == "weekday" ? 1 : rule.Interval ?? 1u), 1, 365),
            rule.ByWeekday is { Length: > 0 } wd ? wd.Select(x => (int)x).ToList() : [weekday],
            mode, rule.ByMonthDay is > 0 ? rule.ByMonthDay.Value : monthDay,
            rule.ByNthWeekday?.N ?? nth, rule.ByNthWeekday?.Weekday ?? weekday,
            rule.Until is not null ? "until" : rule.Count is not null ? "count" : "never", rule.Until,
            (int)(rule.Count ?? 10u), rule.Basis == "completion");
    }

    /// <summary>The rule for saving the custom repeat, anchored to the due date's weekday.</summary>
    public static TaskRecurrence? BuildRepeat(CustomRepeat f, string anchor)
    {
        int weekday = Jalrivio.Windows.Data.TaskLogic.Weekday(anchor);
        int monthDay = Jalrivio.Windows.Data.TaskLogic.MonthDay(anchor);
        string? until = null;
        uint? count = null;
        if (f.Ends == "until")
        {
            // An unparsable end date means nothing is saved.
            if (Jalrivio.Windows.Data.TaskLogic.ParseDay(f.Until) is null) return null;
            until = f.Until;
        }
        // A count below 1 leaves the rule with no end, and counts above 10000 are capped.
        if (f.Ends == "count" && f.Count >= 1) count = (uint)Math.Min(10000, f.Count);
        string? from = f.FromCompletion ? "completion" : null;
        // Weekday repeats ignore Every and the picked days.
        if (f.Unit == "weekday") return new("weekday", null, null, null, null, until, count, from);
        uint n = (uint)Math.Clamp(f.Every, 1, 365);
        // Week days are deduplicated and ordered by (d+6)%7, which puts 1 first and 0 last, so [0,
        // 3, 1] saves as [1, 3, 0]. With no days picked, the anchor's weekday is used. "last" is
        // stored as month day -1, which StartRepeat reads back as mode "last". Yearly repeats take
        // the anchor's day of the month, not the builder's. An unknown unit saves as daily.
        return f.Unit switch
        {
            "week" => new("week", n,
                f.Days.Count > 0 ? f.Days.Distinct().OrderBy(d => (d + 6) % 7).Select(d => (uint)d).ToArray() : [(uint)weekday],
                null, null, until, count, from),
            "month" when f.MonthMode == "nth" =>
                new("month", n, null, null, new((sbyte)f.Nth, (byte)f.NthDay), until, count, from),
            "month" => new("month", n, null, f.MonthMode == "last" ? -1 : Math.Clamp(f.MonthDay, 1, 31), null, until, count, from),
            "year" => new("year", n, null, monthDay, null, until, count, from),
            _ => new("day", n, null, null, null, until, count, from),
        };
    }

    public static string NthLabel(int n) => n switch
    {
        1 => "1st", 2 => "2nd", 3 => "3rd", 4 => "4th", 5 => "5th", -1 => "last",
        _ => n + "th",
    };

    /// <summary>Markdown to the calm Apple-Notes reading form: lists lose their dashes, checkboxes
    /// stay as glyphs, inline links and emphasis show as text. Blank lines are kept.</summary>
    public static IReadOnlyList<NoteLine> NoteLines(string markdown)
    {
        var lines = new List<NoteLine>();
        // Whitespace-only input yields no lines at all, not blank ones.
        if (string.IsNullOrWhiteSpace(markdown)) return lines;
        // Line endings are normalised so that \r\n and a lone \r split like \n.
        foreach (string raw in markdown.ReplaceLineEndings("\n").Split('\n'))
        {
            string full = raw;
            string line = full.Trim();
            if (line.Length == 0) { lines.Add(new(0, "", "", false, true)); continue; }
            // This is half the count of leading whitespace characters, rounded down: four spaces
            // give 2, and a lone tab gives 0.
            int indent = (full.Length - full.TrimStart().Length) / 2;
            // This is tried before the bullet pattern, which would also match "- [x] ...". Only a
            // lowercase x counts as done, and "* [ ] ..." falls through as a plain bullet.
            Match todo = Regex.Match(line, @"^- \[([ x])\] (.*)$");
            Match bullet = Regex.Match(line, @"^[-*] (.*)$");
            if (todo.Success)
                lines.Add(new(indent, todo.Groups[1].Value == "x" ? "☑" : "☐", PlainInline(todo.Groups[2].Value), todo.Groups[1].Value == "x", false));
            else if (bullet.Success)
                lines.Add(new(indent, "•", PlainInline(bullet.Groups[1].Value), false, false));
            else
                lines.Add(new(indent, "", PlainInline(line), false, false));
        }
        return lines;
    }

    private static string PlainInline(string s)
    {
        // A link keeps its label and drops its target. A label containing ']' is not matched.
        s = Regex.Replace(s, @"\[([^\]]*)\]\(([^)]*)\)", "$1");
        // Every "**", "__" and backtick is removed, even mid-word. Single * or _ emphasis stays as
        // typed.
        return s.Replace("**", "").Replace("__", "").Replace("`", "");
    }
}
