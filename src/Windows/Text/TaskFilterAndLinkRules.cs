using Jalrivio.Native;
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Text;

/// <summary>Window-free rules of the task filters, the custom repeat preview, the calendar filter and app links.</summary>
public static partial class TaskFilterAndLinkRules
{
    /// <summary>Filter groups to show (known directory people, ordered by name) —
    /// the rule lives once in <see cref="TaskDialogRules.GroupAssignees"/>; this maps to the display shape.</summary>
    public static IReadOnlyList<AssigneeFilterGroup> FilterGroups(IReadOnlyList<TeamDetail> teams, IReadOnlyList<(string Id, string Name)> people)
    {
        // ToDictionary throws when two people share an id, so ids must be unique; the map also
        // drops group members who aren't known people.
        var known = people.ToDictionary(p => p.Id, p => p);
        return [.. TaskDialogRules.GroupAssignees(teams, people, out var teamsByMember).Select(g =>
        {
            IEnumerable<string> pool = g.Direct;
            // A team group also takes in members of its direct child teams. This goes one level
            // only, so grandchild teams' members are not included.
            if (g.TeamId is { } team) pool = pool.Concat(teams.Where(c => c.ParentId == team).SelectMany(c => c.MemberIds));
            // Distinct runs first, so someone in several child teams is listed once. Ordering is
            // by display name, case-insensitive under the current culture.
            var ids = pool.Distinct().Where(known.ContainsKey)
                .OrderBy(id => known[id].Name, StringComparer.CurrentCultureIgnoreCase).ToList();
            return new AssigneeFilterGroup(g, ids);
        })];
    }

    /// <summary>The tri-state tick of a parent row (the web's <c>tickState</c>).</summary>
    public static string TickState(IReadOnlyCollection<string> all, ISet<string> ticked)
    {
        // An empty group counts as "none", because the zero test comes before the "all" test.
        var taken = all.Count(ticked.Contains);
        return taken == 0 ? "none" : taken == all.Count ? "all" : "some";
    }
    /// <summary>Whole group toggles as a unit: if all are ticked -> clear; otherwise -> all.</summary>
    public static void ToggleGroup(IReadOnlyCollection<string> all, ISet<string> ticked)
    {
        // Both "some" and "none" tick every member, so a partly ticked group fills up instead of
        // clearing.
        if (TickState(all, ticked) == "all") foreach (var id in all) ticked.Remove(id);
        else foreach (var id in all) ticked.Add(id);
    }
    /// <summary>The next due date after one completion (the web's <c>nvStepAfter</c>) — the dialog's preview.</summary>
    public static DateOnly? StepAfter(TaskRecurrence rule, DateOnly d) =>
        TaskLogic.ParseDay(NvCore.StepAfter(rule, TaskLogic.Day(d)));
    /// <summary>The next upcoming occurrences from a start (the web's <c>nvPreviewOccurrences</c>).</summary>
    public static IReadOnlyList<DateOnly> Preview(TaskRecurrence rule, DateOnly start, int limit = 4) =>
        [.. NvCore.PreviewOccurrences(rule, TaskLogic.Day(start), (uint)Math.Max(0, limit)).Select(TaskLogic.ParseDay).Where(x => x.HasValue).Select(x => x!.Value)];
    /// <summary>The dialog's preview line (the web's <c>recurPreviewText</c>).</summary>
    public static string PreviewText(IReadOnlyList<DateOnly> dates) =>
        "Next: " + (dates.Count == 0 ? "—" : string.Join(", ", dates.Select(TaskLogic.Day)));

    /// <summary>Whether a task passes the calendar's Tags and Team filters: any chosen tag keeps it;
    /// the team "none" keeps a task with no team, any other team keeps its own tasks and those of its
    /// direct subteams (one level, as the task views' team filter).</summary>
    public static bool CalendarPasses(IReadOnlyList<string> tagIds, string? teamId, IReadOnlyList<string> tags, string? team, IReadOnlyList<TeamInfo> teams)
    {
        if (tags.Count > 0 && !tagIds.Any(tags.Contains)) return false;
        if (team is null) return true;
        if (team == "none") return teamId is null;
        return teamId is not null && (teamId == team || teams.Any(t => t.Id == teamId && t.ParentId == team));
    }

    /// <summary>The one place turning a task page's view name into a rail entry.</summary>
    public static ShellKey TasksKey(string view) => view switch
    {
        "my" => ShellKey.MyTasks,
        "upcoming" => ShellKey.Upcoming,
        "all" => ShellKey.AllTasks,
        "team" => ShellKey.Team,
        "calendar" => ShellKey.Calendar,
        _ => ShellKey.Today,
    };

    /// <summary>The first argument that parses as a link (the web's <c>nvOpenLinkFromArgs</c>),
    /// or null when none is a link.</summary>
    public static string? LinkFromArgs(IEnumerable<string> args) => args.FirstOrDefault(a => ParseLink(a) is not null);
}
