/*
 * Immutable records hold task data: single tasks, titled task groups with a count and overdue
 * flag, task counts, daily progress stats, and a result carrying an id or error.
 */
using System.Collections.Generic;

namespace Jalrivio.Windows.Data;

public sealed record TaskItem(
    string Id,
    string Title,
    bool Done,
    int Priority,
    string DueLabel,
    DueTone Tone,
    bool Recurring,
    string PageTitle,
    string Team,
    string Assignee,
    IReadOnlyList<string> Tags,
    int ChecklistDone,
    int ChecklistTotal,
    string? WorkspaceName = null);

public sealed record TaskGroup(string Title, int Count, bool IsOverdue, IReadOnlyList<TaskItem> Tasks);

public sealed record TaskCounts(int Today, bool TodayOverdue, int MyTasks, int Upcoming);

public sealed record TodayStats(int DoneToday, int Left, int DayStreak, IReadOnlyList<bool> WeekDone, double Progress);

public sealed record TreeResult(string? Id = null, string? Error = null, string? Note = null)
{
    /// <summary>
    /// Only Error decides success, so a TreeResult with no Id and no Error still counts as Ok.
    /// </summary>
    public bool Ok => Error is null;
}
