namespace Jalrivio.Windows.Data;

/// <summary>
/// Display model for the task detail screen.
/// </summary>
public sealed record TaskDetailItem(
    string Id,
    string Title,
    string Description,
    bool Done,
    int Priority,           // 0 Urgent … 4 No priority
    string? DueDate,        // YYYY-MM-DD, may be null
    string DueLabel,        // formatted ("None", "June 4, 2026", "overdue")
    DueTone Tone,
    string? AssigneeId,
    string AssigneeName,
    string PageId,
    string PageTitle,
    string CreatedLine,     // "created 2026-05-29"
    string? DueTime = null, // HH:mm or null
    string? TeamId = null,  // assigned team, or null (none)
    System.Collections.Generic.IReadOnlyList<string>? TagIds = null,  // applied tags, in tag order
    Native.TaskRecurrence? Recurrence = null,  // structured rule — feeds the form editor
    string? RecurrenceText = null,  // human label for display
    string? ParentId = null,    // parent task id, when this is a subtask
    string? ParentTitle = null, // parent task title, for the parent chip
    System.Collections.Generic.IReadOnlyList<SubtaskInfo>? Subtasks = null,
    string? AssignedByName = null,  // when another member assigned this task
    bool Editable = true);      // false for tasks assigned to this member by others

/// <summary>Display model for one subtask row on the task-detail screen.</summary>
public sealed record SubtaskInfo(string Id, string Title, bool Done, int Priority);

/// <summary>
/// Display model for one team. Depth defaults to 0 when left out, so a team built without it is
/// indented as a root even if ParentId is set. With both given, a root team has a null ParentId and
/// Depth 0, and a nested team sits one indentation step deeper per level.
/// </summary>
public sealed record TeamInfo(
    string Id,
    string Name,
    string Label,
    /// <summary>Hex color (<c>#RRGGBB</c>), or null for no color.</summary>
    string? Color,
    /// <summary>Parent team id, null for root-level teams.</summary>
    string? ParentId,
    /// <summary>Nesting depth (0 = root). Drives UI indentation.</summary>
    int Depth = 0);

/// <summary>
/// Display model for one tag; Color may be null when the tag has no color.
/// </summary>
public sealed record TagInfo(string Id, string Name, string? Color);
