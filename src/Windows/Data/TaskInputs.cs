using System.Collections.Generic;
using Jalrivio.Native;

namespace Jalrivio.Windows.Data;

/// <summary>Minimal reminder info returned after add.</summary>
public sealed record ReminderInfo(string Id, string Text, string Note);

/// <summary>Reminder add body.</summary>
public sealed record ReminderInput(uint? BeforeMinutes, string At);

/// <summary>Task patch body.</summary>
/// <param name="DueDate">Omit or set <paramref name="ClearDue"/> to clear server due date.</param>
/// <param name="DueTime">Patch task-level due time. Set <paramref name="ClearDueTime"/> to remove it server-side.</param>
/// <param name="TeamId">Patch shared team. Set <paramref name="ClearTeam"/> to remove it server-side.</param>
public sealed record TaskPatch(
    string? Title = null,
    string? Description = null,
    bool? Done = null,
    int? Priority = null,
    string? DueDate = null,
    bool ClearDue = false,
    string? AssigneeId = null,
    bool ClearAssignee = false,
    string? DueTime = null,
    bool ClearDueTime = false,
    string? TeamId = null,
    bool ClearTeam = false,
    string[]? TagIds = null,
    TaskRecurrence? Recurrence = null,
    bool ClearRecurrence = false);

/// <summary>New task body.</summary>
public sealed record NewTask(
    string Title,
    string Description,
    byte Priority,
    string? DueDate,
    string? DueTime,
    TaskRecurrence? Recurrence,
    string? AssigneeMention,
    string? TeamText,
    IReadOnlyList<string> Tags,
    string PageId,
    string? AssigneeId = null,
    string? TeamId = null,
    TaskAudienceKind Audience = TaskAudienceKind.Private,
    string? WorkspaceId = null);
