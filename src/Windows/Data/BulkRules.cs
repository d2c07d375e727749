using Jalrivio.Native;

namespace Jalrivio.Windows.Data;

/// <summary>How one bulk action resolves, kept away from the model it builds and every control it is read
/// from.</summary>
public static class BulkRules
{
    /// <summary><paramref name="today"/> moved by <paramref name="add"/> days, as a culture-invariant
    /// yyyy-MM-dd date.</summary>
    public static string Day(DateOnly today, int add) =>
        today.AddDays(add).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>True when at least one task is picked and every picked task is done.</summary>
    public static bool AllDone(IEnumerable<TaskItem> picked) =>
        picked.ToList() is { Count: > 0 } list && list.All(t => t.Done);

    /// <summary>What the panel says after an action: "Moved to today · 5 tasks". The change is the subject
    /// and the count is named.</summary>
    public static string Said(string what, int count) => $"{what} · {count} task{(count == 1 ? "" : "s")}";
}

/// <summary>Builds the write that reverses the last edit of a task.</summary>
public static class TaskPatches
{
    /// <summary>The write that puts <paramref name="was"/> back: the same fields, set to what they held and
    /// cleared where they held nothing. A field the patch did not set, or a done flag it did not change,
    /// stays out of the reversal, so undoing a priority change does not also rewrite a due date.</summary>
    public static TaskPatch Undo(TaskPatch patch, TaskDetailItem was)
    {
        // A field counts as touched when the patch set it or cleared it. Both cases need the old
        // value put back.
        var dueTouched = patch.DueDate is not null || patch.ClearDue;
        var assigneeTouched = patch.AssigneeId is not null || patch.ClearAssignee;
        // Done is reversed only if the patch actually flipped it. For due date and assignee, the
        // old value comes back, and the clear flag is set when there was none. So a patch that
        // gave a task its first due date is undone by clearing it.
        return new TaskPatch(
            null,
            null,
            patch.Done is bool done && done != was.Done ? was.Done : null,
            patch.Priority is null ? null : was.Priority,
            dueTouched ? was.DueDate : null,
            dueTouched && was.DueDate is null,
            assigneeTouched ? was.AssigneeId : null,
            assigneeTouched && was.AssigneeId is null,
            null,
            false,
            null,
            false,
            null,
            null,
            false);
    }
}
