/*
 * Gives the sample notes source a private record holding optional team, tags, time, recurrence,
 * reminders and subtasks.
 */
using Jalrivio.Native;

namespace Jalrivio.Windows.Data;

public sealed partial class SampleNotesSource : INotesSource
{
    /// <summary>
    /// Every parameter defaults to null, so a caller can name only the values it needs.
    /// </summary>
    private sealed record Extra(
        string? TeamId  = null,
        string[]? Tags  = null,
        string? Time    = null,
        TaskRecurrence? Rule = null,
        List<ReminderInfo>? Reminders = null,
        List<SubtaskInfo>? Subs = null);
}
