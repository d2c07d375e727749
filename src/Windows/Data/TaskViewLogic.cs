/*
 * Turns a collection of TaskFact records into what the task screens show. Base narrows the open
 * tasks to a view, Filter applies the filter strip, and Grouped sorts through Sorted and then puts
 * the tasks into titled groups. PersonStats and DueTodayCount return counts. Due dates are
 * compared as strings with ordinal comparison, which follows the calendar only because they are in
 * the zero-padded year-month-day form that Day produces. Every "today" comes from ctx.Today, so
 * results depend on the context and not on the clock.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalrivio.Windows.Data;

/// <summary>TaskViewLogic — task views, filtering, grouping, stats.</summary>
public static class TaskViewLogic {
    /// <summary>
    /// Invariant culture keeps date strings and priority keys the same in every user locale.
    /// </summary>
    static readonly System.Globalization.CultureInfo Inv = System.Globalization.CultureInfo.InvariantCulture;

    /// <summary>
    /// Uses the same zero-padded form as the due dates, so string.CompareOrdinal orders these
    /// strings by date.
    /// </summary>
    static string Day(DateOnly d) => d.ToString("yyyy-MM-dd", Inv);

    /// <summary>Open tasks + view scoping: Today = mine due by today, Mine = all mine,
    /// Upcoming = mine (or everyone's when asked) due within seven days after today.</summary>
    public static IReadOnlyList<TaskFact> Base(TaskViewKind view, IEnumerable<TaskFact> all,
        TaskContext ctx, bool everyone = false) {
        // Done tasks are dropped in every view, including the default branch.
        var open = all.Where(t => !t.Done).ToList();
        // week is today plus seven days; Upcoming keeps dates after today up to and including that
        // day.
        string today = Day(ctx.Today), week = Day(ctx.Today.AddDays(7));
        // The null check stops a null Me from matching unassigned tasks, since two nulls would
        // compare equal.
        bool Mine(TaskFact t) => t.AssigneeId != null && t.AssigneeId == ctx.Me;
        // Today also takes overdue tasks because any due date up to today passes. Tasks with no
        // due date never appear in Today or Upcoming.
        return view switch {
            TaskViewKind.Today => open.Where(t => Mine(t) && t.Due != null
                && string.CompareOrdinal(t.Due, today) <= 0).ToList(),
            TaskViewKind.MyTasks => open.Where(Mine).ToList(),
            TaskViewKind.Upcoming => open.Where(t => (everyone || Mine(t))
                && t.Due != null && string.CompareOrdinal(t.Due, today) > 0
                && string.CompareOrdinal(t.Due, week) <= 0).ToList(),
            _ => open,
        };
    }

    /// <summary>The filter strip over any base list. <paramref name="includeSearch"/>
    /// false applies everything <i>but</i> the query.</summary>
    public static IReadOnlyList<TaskFact> Filter(IEnumerable<TaskFact> list, TaskViewState s,
        TaskContext ctx, bool includeSearch = true) {
        string today = Day(ctx.Today), weekEnd = Day(ctx.Today.AddDays(7));
        // An empty query makes the search test below skip itself.
        string q = includeSearch ? s.Q.Trim().ToLowerInvariant() : "";
        // Maps each selected team to itself plus its direct children when IncludeSubteams is set.
        // Only one level is added, not grandchildren. The "none" token is handled in the team test
        // instead.
        var scope = new Dictionary<string, HashSet<string>>();
        foreach (var id in s.Teams.Where(x => x != "none")) {
            var set = new HashSet<string> { id };
            if (s.IncludeSubteams)
                foreach (var t in ctx.Teams.Where(t => t.ParentId == id)) set.Add(t.Id);
            scope[id] = set;
        }
        return list.Where(t => {
            if (q.Length > 0 && !t.Item.Title.ToLowerInvariant().Contains(q)
                && !t.Description.ToLowerInvariant().Contains(q)) return false;
            // Each multi-valued filter asks whether any selected value matches, then rejects the
            // task when that answer equals the Not flag. With Not false, tasks matching none are
            // dropped; with Not true, tasks matching any are dropped.
            if (s.Assignee.Count > 0 && s.Assignee.Any(v => v switch {
                "me" => t.AssigneeId != null && t.AssigneeId == ctx.Me,
                "unassigned" => t.AssigneeId == null,
                "others" => t.AssigneeId != null && t.AssigneeId != ctx.Me,
                _ => t.AssigneeId == v }) == s.AssigneeNot) return false;
            // "me" becomes ctx.Me. When Me is null the pattern fails, so that token matches
            // nothing.
            if (s.AssignedBy.Count > 0 && s.AssignedBy.Any(v => (v == "me" ? ctx.Me : v)
                is { } who && who == t.AssignedBy) == s.AssignedByNot) return false;
            if (s.Priority.Count > 0 && s.Priority.Contains(t.Priority) == s.PriorityNot) return false;
            // Overdue keeps due dates before today. Today keeps dates up to today, including
            // overdue ones. Week keeps dates up to today plus seven, also including overdue ones.
            // None keeps undated tasks. Any other value lets every task pass.
            switch (s.Due) {
                case TaskDueFilter.Overdue
                    when t.Due is not { } d || string.CompareOrdinal(d, today) >= 0:
                    return false;
                case TaskDueFilter.Today when t.Due is not { } d || string.CompareOrdinal(d, today) > 0:
                    return false;
                case TaskDueFilter.Week when t.Due is not { } d || string.CompareOrdinal(d, weekEnd) > 0:
                    return false;
                case TaskDueFilter.None when t.Due != null:
                    return false;
            }
            // "notes" matches tasks on a page; any other token matches tasks not on a page.
            if (s.Source.Count > 0 && s.Source.Any(v => v == "notes"
                ? t.PageId != null : t.PageId == null) == s.SourceNot) return false;
            // With no tree, or a page without a notebook, the match is false. Such tasks survive
            // only when NotebookNot is set.
            if (s.Notebooks.Count > 0 && (ctx.Tree?.NotebookOfPage(t.PageId) is { } nb
                && s.Notebooks.Contains(nb)) == s.NotebookNot) return false;
            if (s.Sections.Count > 0 && (ctx.Tree?.SectionOfPage(t.PageId) is { } sec
                && s.Sections.Any(v => ctx.Tree.SectionScope(v).Contains(sec))) == s.SectionNot)
                return false;
            // Tags require at least one shared tag and TagsNone rejects any shared tag; neither
            // has a Not flag.
            if (s.Tags.Count > 0 && !t.TagIds.Any(s.Tags.Contains)) return false;
            if (s.TagsNone.Count > 0 && t.TagIds.Any(s.TagsNone.Contains)) return false;
            if (s.Teams.Count > 0 && s.Teams.Any(v => v == "none"
                ? t.TeamId == null
                : t.TeamId != null && scope.TryGetValue(v, out var set) && set.Contains(t.TeamId))
                == s.TeamNot) return false;
            return true;
        }).ToList();
    }

    /// <summary>
    /// Adds each item's input index as the final tie-break, so tasks that compare equal keep their
    /// incoming order.
    /// </summary>
    public static IReadOnlyList<TaskFact> Sorted(IEnumerable<TaskFact> list, TaskSort key) {
        // Due sort puts undated tasks last via "9999" and timeless ones after timed via "99", then
        // sorts by lower priority number, then by creation. Created sort is newest first because b
        // and a are swapped.
        Comparison<TaskFact> cmp = key switch {
            TaskSort.Due => (a, b) => {
                int c = string.CompareOrdinal(a.Due ?? "9999", b.Due ?? "9999");
                if (c == 0) c = string.CompareOrdinal(a.DueTime ?? "99", b.DueTime ?? "99");
                if (c == 0) c = a.Priority.CompareTo(b.Priority);
                return c == 0 ? string.CompareOrdinal(a.CreatedAt, b.CreatedAt) : c;
            },
            TaskSort.Priority => (a, b) => {
                int c = a.Priority.CompareTo(b.Priority);
                return c == 0 ? string.CompareOrdinal(a.Due ?? "9999", b.Due ?? "9999") : c;
            },
            TaskSort.Created => (a, b) => string.CompareOrdinal(b.CreatedAt, a.CreatedAt),
            _ => (a, b) => string.Compare(a.Item.Title, b.Item.Title,
                StringComparison.CurrentCultureIgnoreCase),
        };
        // Enumerable.OrderBy is stable; ties(title/created) keep store order anyway.
        return list.Select((t, i) => (t, i)).OrderBy(x => x, Comparer<(TaskFact t, int i)>.Create(
            (x, y) => { int c = cmp(x.t, y.t); return c == 0 ? x.i.CompareTo(y.i) : c; }))
            .Select(x => x.t).ToList();
    }

    /// <summary>Friendly day heading for per-day groups, relative to the given date.</summary>
    public static string DayTitle(string day, DateOnly today) {
        // A day string that does not parse comes back unchanged.
        if (TaskLogic.ParseDay(day) is not { } d) return day;
        // A diff of 3 gives the full weekday name; past dates or dates 7 or more days ahead fall
        // to the short date.
        int diff = d.DayNumber - today.DayNumber;
        var culture = System.Globalization.CultureInfo.CurrentCulture;
        return diff switch {
            0 => "Today · " + d.ToString("ddd d MMM", culture),
            1 => "Tomorrow · " + d.ToString("ddd d MMM", culture),
            >= 2 and <= 6 => d.ToString("dddd", culture),
            _ => d.ToString("ddd d MMM", culture),
        };
    }

    /// <summary>Sort, then group; groups come overdue first, ungrouped last and
    /// otherwise in ordinal key order.</summary>
    public static IReadOnlyList<TaskGroup> Grouped(IEnumerable<TaskFact> list,
        TaskGrouping key, TaskSort sort, TaskContext ctx, bool perDay = false) {
        // Groups are filled in sorted order, so items inside each group keep the chosen sort.
        var sorted = Sorted(list, sort);
        // No grouping yields one untitled group, or an empty list when there are no tasks.
        if (key == TaskGrouping.None)
            return sorted.Count == 0 ? [] : [new TaskGroup("", sorted.Count, false,
                sorted.Select(t => t.Item).ToList())];
        var order = new List<string>();
        var blocks = new Dictionary<string, (string Title, bool Overdue, List<TaskItem> Items)>();
        // The first add for a key fixes its title and overdue flag; later adds only append items.
        void add(string k, string title, TaskFact t, bool overdue = false) {
            if (!blocks.ContainsKey(k)) { blocks[k] = (title, overdue, []); order.Add(k); }
            blocks[k].Items.Add(t.Item);
        }
        string today = Day(ctx.Today);
        // At 159 the team's index in this order is padded to five digits, so ordinal key order
        // equals team order: index 12 gives "t00012", which sorts after "t00002".
        var teams = TaskLogic.Order(ctx.Teams);
        foreach (var t in sorted) {
            switch (key) {
                case TaskGrouping.Due: {
                    var d = t.Due;
                    if (d == null) add("~none", "No date", t);
                    else switch (string.CompareOrdinal(d, today)) {
                        case < 0: add("!overdue", "Overdue", t, overdue: true); break;
                        // Per-day groups use the date itself as key, so they sort by date.
                        // Otherwise "0today" sorts before "5later".
                        case 0: add(perDay ? d : "0today", DayTitle(d, ctx.Today), t); break;
                        default: if (perDay) add(d, DayTitle(d, ctx.Today), t);
                                 else add("5later", "Later", t); break;
                    }
                    break;
                }
                case TaskGrouping.Assignee: {
                    var m = ctx.Members.FirstOrDefault(m => m.Id == t.AssigneeId);
                    // Name first sorts these groups by name; the Id keeps same-named members
                    // apart. Ids missing from Members also land in Unassigned.
                    if (m != null) add("a" + m.Name + m.Id, m.Name, t);
                    else add("~", "Unassigned", t);
                    break;
                }
                case TaskGrouping.Priority:
                    // Priorities of 4 or more are titled "No priority" but each value keeps its
                    // own group.
                    add(t.Priority.ToString(Inv),
                        t.Priority >= 4 ? "No priority" : "Priority " + t.Priority, t);
                    break;
                case TaskGrouping.Team:
                    if (t.TeamId is { } id && teams.ToList().FindIndex(x => x.Id == id) is >= 0 and var i)
                        add("t" + i.ToString("D5", Inv), teams[i].Label, t);
                    else add("~", "No team", t);
                    break;
                case TaskGrouping.Page:
                    // A null page title counts as not on a page, while an empty title shows as
                    // "Untitled".
                    if (t.PageId is { } pid && ctx.PageTitle(pid) is { } title)
                        add("p" + title + pid, title.Length == 0 ? "Untitled" : title, t);
                    else add("~", "Not on a page", t);
                    break;
            }
        }
        // Keys carry the sort prefix ("!" overdue, "~" none, "t" team, "a" assignee) so an
        // ordinal ThenBy yields the group order.
        return order.OrderBy(k => k.StartsWith('!') ? 0 : (k.StartsWith('~') ? 2 : 1))
                    .ThenBy(k => k, StringComparer.Ordinal)
                    .Select(k => new TaskGroup(blocks[k].Title, blocks[k].Items.Count,
                        blocks[k].Overdue, blocks[k].Items)).ToList();
    }

    /// <summary>Open load, done this week, overdue — a person's (or your) card.</summary>
    public static (int Open, int Overdue, int DoneWeek) PersonStats(IEnumerable<TaskFact> theirs,
        TaskContext ctx) {
        string today = Day(ctx.Today);
        var weekAgo = ctx.Today.AddDays(-7);
        var list = theirs.ToList();
        var open = list.Where(t => !t.Done).ToList();
        // Only open tasks count as overdue.
        int overdue = open.Count(t => t.Due is { } d && string.CompareOrdinal(d, today) < 0);
        // CompletedAt is read as UTC when it carries no offset, then converted to a local date. A
        // value that does not parse is not counted, and only dates after weekAgo count.
        int done = list.Count(t => t.Done && t.CompletedAt is { } c
            && DateTimeOffset.TryParse(c, Inv,
                   System.Globalization.DateTimeStyles.AssumeUniversal, out var wt)
            && DateOnly.FromDateTime(wt.LocalDateTime) > weekAgo);
        return (open.Count, overdue, done);
    }

    /// <summary>Mine, open, due today or overdue — the tray icon's number.</summary>
    public static int DueTodayCount(IEnumerable<TaskFact> all, TaskContext ctx) {
        string today = Day(ctx.Today);
        // The same test as the Today view, counted directly.
        return all.Count(t => !t.Done && t.AssigneeId != null && t.AssigneeId == ctx.Me
            && t.Due != null && string.CompareOrdinal(t.Due, today) <= 0);
    }
}
