namespace Jalrivio.Windows.Data;

/// <summary>A task placed on a day of its month.</summary>
public sealed record CalendarTask(string Due, TaskItem Task, string? DueTime = null);
