/*
 * Converts task edits and task-change results to and from a big-endian byte stream, one field at a
 * time. TaskChanges describes an edit to a task. Most of its fields have a nullable value, and
 * several of those are paired with a separate Clear flag, so "no value given" and "clear this
 * value" are sent as separate fields. Each converter's Read, AllocationSize and Write visit the
 * fields in one fixed order, and that order is the whole layout. A field moved or added in one of
 * the three methods has to be changed the same way in the other two and in whatever reads or
 * writes the other end of the stream.
 */
using System.Runtime.CompilerServices;

namespace Jalrivio.Native;

/**
 * @suppress
 */
public record TaskChanges(string? Title = null, string? Description = null, bool? Done = null, byte? Priority = null, string? DueDate = null, bool ClearDueDate = false, string? DueTime = null, bool ClearDueTime = false, TaskRecurrence? Recurrence = null, bool ClearRecurrence = false, string? ReminderAt = null, bool ClearReminderAt = false, string? AssigneeId = null, bool ClearAssignee = false, string? TeamId = null, bool ClearTeam = false, string[]? TagIds = null, string? PageId = null, bool ClearPage = false, string? ParentId = null, bool ClearParent = false) {
}


/// <summary>
/// UniFfi serializer for <see cref="TaskChanges"/>
/// </summary>
class FfiConverterTypeTaskChanges: FfiConverterRustBuffer<TaskChanges> {
    /// <summary>
    /// Shared instance that the other converters and callers use, rather than creating new
    /// converter objects.
    /// </summary>
    public static FfiConverterTypeTaskChanges INSTANCE = new FfiConverterTypeTaskChanges();

    /// <summary>
    /// Builds the record by reading each field directly from the stream, with no tags or lengths to
    /// mark where fields start.
    /// </summary>
    public override TaskChanges Read(BigEndianStream stream) {
        // C# evaluates call arguments in the order they are written, even when they are named.
        // Reordering these lines would therefore change the read order, even though each value
        // would still go to the right parameter name.
        return new TaskChanges(
            Title: FfiConverterOptionalString.INSTANCE.Read(stream),
            Description: FfiConverterOptionalString.INSTANCE.Read(stream),
            Done: FfiConverterOptionalBoolean.INSTANCE.Read(stream),
            Priority: FfiConverterOptionalUInt8.INSTANCE.Read(stream),
            DueDate: FfiConverterOptionalString.INSTANCE.Read(stream),
            ClearDueDate: FfiConverterBoolean.INSTANCE.Read(stream),
            DueTime: FfiConverterOptionalString.INSTANCE.Read(stream),
            ClearDueTime: FfiConverterBoolean.INSTANCE.Read(stream),
            Recurrence: FfiConverterOptionalTypeTaskRecurrence.INSTANCE.Read(stream),
            ClearRecurrence: FfiConverterBoolean.INSTANCE.Read(stream),
            ReminderAt: FfiConverterOptionalString.INSTANCE.Read(stream),
            ClearReminderAt: FfiConverterBoolean.INSTANCE.Read(stream),
            AssigneeId: FfiConverterOptionalString.INSTANCE.Read(stream),
            ClearAssignee: FfiConverterBoolean.INSTANCE.Read(stream),
            TeamId: FfiConverterOptionalString.INSTANCE.Read(stream),
            ClearTeam: FfiConverterBoolean.INSTANCE.Read(stream),
            TagIds: FfiConverterOptionalSequenceString.INSTANCE.Read(stream),
            PageId: FfiConverterOptionalString.INSTANCE.Read(stream),
            ClearPage: FfiConverterBoolean.INSTANCE.Read(stream),
            ParentId: FfiConverterOptionalString.INSTANCE.Read(stream),
            ClearParent: FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Adds up the encoded size of every field so a buffer can be sized before Write runs. It must
    /// account for exactly the fields Write emits, and in the same set, or the buffer would be too
    /// small or too large.
    /// </summary>
    public override int AllocationSize(TaskChanges value) {
        // The Clear flags use the plain boolean converter, so each one adds a fixed size even when
        // it is false. The nullable fields use the optional converters, whose size depends on
        // whether a value is present.
        return FfiConverterOptionalString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Description) +
            FfiConverterOptionalBoolean.INSTANCE.AllocationSize(value.Done) +
            FfiConverterOptionalUInt8.INSTANCE.AllocationSize(value.Priority) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.DueDate) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.ClearDueDate) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.DueTime) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.ClearDueTime) +
            FfiConverterOptionalTypeTaskRecurrence.INSTANCE.AllocationSize(value.Recurrence) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.ClearRecurrence) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.ReminderAt) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.ClearReminderAt) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.AssigneeId) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.ClearAssignee) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.TeamId) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.ClearTeam) +
            FfiConverterOptionalSequenceString.INSTANCE.AllocationSize(value.TagIds) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.PageId) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.ClearPage) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.ParentId) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.ClearParent);
    }

    /// <summary>
    /// Emits the fields in the same order that Read consumes them. Swapping any two lines here
    /// breaks the pairing with Read and with the other end of the stream.
    /// </summary>
    public override void Write(TaskChanges value, BigEndianStream stream) {
        FfiConverterOptionalString.INSTANCE.Write(value.Title, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Description, stream);
        FfiConverterOptionalBoolean.INSTANCE.Write(value.Done, stream);
        FfiConverterOptionalUInt8.INSTANCE.Write(value.Priority, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.DueDate, stream);
        // ClearDueDate is always written, even when DueDate is also set. The two values travel
        // independently, and this converter does not reject a record that sets both.
        FfiConverterBoolean.INSTANCE.Write(value.ClearDueDate, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.DueTime, stream);
        FfiConverterBoolean.INSTANCE.Write(value.ClearDueTime, stream);
        FfiConverterOptionalTypeTaskRecurrence.INSTANCE.Write(value.Recurrence, stream);
        FfiConverterBoolean.INSTANCE.Write(value.ClearRecurrence, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.ReminderAt, stream);
        FfiConverterBoolean.INSTANCE.Write(value.ClearReminderAt, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.AssigneeId, stream);
        FfiConverterBoolean.INSTANCE.Write(value.ClearAssignee, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.TeamId, stream);
        FfiConverterBoolean.INSTANCE.Write(value.ClearTeam, stream);
        // TagIds has no Clear flag. It goes through the optional converter that wraps a string
        // sequence, so the null case and an array value both pass through that one optional
        // wrapper.
        FfiConverterOptionalSequenceString.INSTANCE.Write(value.TagIds, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.PageId, stream);
        FfiConverterBoolean.INSTANCE.Write(value.ClearPage, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.ParentId, stream);
        FfiConverterBoolean.INSTANCE.Write(value.ClearParent, stream);
    }
}




/**
 * @suppress
 */
public record TaskClip(TaskClipOp Op, string[] TaskIds, string WorkspaceId, string AccountId, string Server, string FromPageId, string FragmentWithoutTasks) {
}




/// <summary>
/// Handles TaskChangeResult in the order Tasks, Changes, Queued, Undo. None of the four uses an
/// optional converter, so every field is always present in the stream.
/// </summary>
class FfiConverterTypeTaskChangeResult: FfiConverterRustBuffer<TaskChangeResult> {
    public static FfiConverterTypeTaskChangeResult INSTANCE = new FfiConverterTypeTaskChangeResult();

    public override TaskChangeResult Read(BigEndianStream stream) {
        // Each argument consumes its part of the stream in turn, so Undo is read only after both
        // sequences and the Queued flag.
        return new TaskChangeResult(
            Tasks: FfiConverterSequenceTypeTask.INSTANCE.Read(stream),
            Changes: FfiConverterSequenceString.INSTANCE.Read(stream),
            Queued: FfiConverterBoolean.INSTANCE.Read(stream),
            Undo: FfiConverterTypeTaskUndo.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(TaskChangeResult value) {
        // The total depends on the number and content of the tasks and change strings, so it is
        // recomputed for every value rather than fixed.
        return FfiConverterSequenceTypeTask.INSTANCE.AllocationSize(value.Tasks) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.Changes) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Queued) +
            FfiConverterTypeTaskUndo.INSTANCE.AllocationSize(value.Undo);
    }

    /// <summary>
    /// Writes in the same order as Read. Changing the order in either method alone misaligns
    /// everything that follows.
    /// </summary>
    public override void Write(TaskChangeResult value, BigEndianStream stream) {
        FfiConverterSequenceTypeTask.INSTANCE.Write(value.Tasks, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.Changes, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Queued, stream);
        // Undo is written through the non-optional converter, so Write assumes the result always
        // carries an undo value.
        FfiConverterTypeTaskUndo.INSTANCE.Write(value.Undo, stream);
    }
}
