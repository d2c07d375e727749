/*
 * Records here describe account sync results, tasks, account trees and activity entries, and each
 * has a converter that turns it into and out of a big-endian byte stream for the native boundary.
 * Each converter hands every field to the converter for that field's type, reached through that
 * converter's shared INSTANCE. Read, AllocationSize and Write walk the fields in the same order as
 * the record's constructor, and that shared order is the wire format. Reordering a field in one
 * method but not the others misaligns every field after it. Nested records such as the sync
 * summary or task detail are read and written inline by their own converters.
 */
namespace Jalrivio.Native;

/// <summary>
/// Record equality compares the three string arrays by reference, so two summaries holding equal
/// IDs in separate arrays are not equal.
/// </summary>
public record AccountSyncSummary(SyncSummary Summary, bool Unified, string[] WorkspaceIds, string[] ForgottenWorkspaceIds, string[] FailedWorkspaceIds) : IEquatable<AccountSyncSummary>
{
}
/// <summary>
/// Fields go on the stream as the summary, the unified flag, then the workspace, forgotten and
/// failed ID lists, in that order.
/// </summary>
internal class FfiConverterTypeAccountSyncSummary : FfiConverterRustBuffer<AccountSyncSummary>
{
    /// <summary>
    /// One shared converter instance, the same pattern this code uses to reach every nested
    /// converter.
    /// </summary>
    public static FfiConverterTypeAccountSyncSummary INSTANCE = new FfiConverterTypeAccountSyncSummary();
    
    /// <summary>
    /// Named arguments are evaluated left to right, so the stream is consumed in the listed order,
    /// and each call leaves the stream positioned at the next field.
    /// </summary>
    public override AccountSyncSummary Read(BigEndianStream stream)
    {
        return new AccountSyncSummary(
            Summary: FfiConverterTypeSyncSummary.INSTANCE.Read(stream),
            Unified: FfiConverterBoolean.INSTANCE.Read(stream),
            WorkspaceIds: FfiConverterSequenceString.INSTANCE.Read(stream),
            ForgottenWorkspaceIds: FfiConverterSequenceString.INSTANCE.Read(stream),
            FailedWorkspaceIds: FfiConverterSequenceString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The size is the sum of each field's size from its own converter; for instance, parts of 12,
    /// 1, 8, 8 and 8 bytes total 37. It follows Write field for field.
    /// </summary>
    public override int AllocationSize(AccountSyncSummary value)
    {
        return
            FfiConverterTypeSyncSummary.INSTANCE.AllocationSize(value.Summary) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Unified) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.WorkspaceIds) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.ForgottenWorkspaceIds) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.FailedWorkspaceIds);
    }

    /// <summary>
    /// Writes in the same order Read consumes; a field added to the record needs a matching line
    /// here, in Read and in AllocationSize.
    /// </summary>
    public override void Write(AccountSyncSummary value, BigEndianStream stream)
    {
        FfiConverterTypeSyncSummary.INSTANCE.Write(value.Summary, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Unified, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.WorkspaceIds, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.ForgottenWorkspaceIds, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.FailedWorkspaceIds, stream);
    }
}





/// <summary>
/// The Task field is a whole nested task detail, so the record's size on the stream grows with that
/// detail.
/// </summary>
public record AccountTask(TaskDetail Task, string WorkspaceName, TaskAudience Audience) : IEquatable<AccountTask>
{
}
internal class FfiConverterTypeAccountTask : FfiConverterRustBuffer<AccountTask>
{
    public static FfiConverterTypeAccountTask INSTANCE = new FfiConverterTypeAccountTask();
    
    /// <summary>
    /// Task detail comes first, then the workspace name, then the audience, mirroring Write below.
    /// </summary>
    public override AccountTask Read(BigEndianStream stream)
    {
        return new AccountTask(
            Task: FfiConverterTypeTaskDetail.INSTANCE.Read(stream),
            WorkspaceName: FfiConverterString.INSTANCE.Read(stream),
            Audience: FfiConverterTypeTaskAudience.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(AccountTask value)
    {
        return
            FfiConverterTypeTaskDetail.INSTANCE.AllocationSize(value.Task) +
            FfiConverterString.INSTANCE.AllocationSize(value.WorkspaceName) +
            FfiConverterTypeTaskAudience.INSTANCE.AllocationSize(value.Audience);
    }

    public override void Write(AccountTask value, BigEndianStream stream)
    {
        FfiConverterTypeTaskDetail.INSTANCE.Write(value.Task, stream);
        FfiConverterString.INSTANCE.Write(value.WorkspaceName, stream);
        FfiConverterTypeTaskAudience.INSTANCE.Write(value.Audience, stream);
    }
}





/// <summary>
/// Equality on the three arrays is by reference, as with the ID arrays in the sync summary.
/// </summary>
public record AccountTree(bool Unified, string? DefaultWorkspaceId, TreeWorkspace[] Workspaces, Section[] Sections, PageMeta[] Pages) : IEquatable<AccountTree>
{
}
internal class FfiConverterTypeAccountTree : FfiConverterRustBuffer<AccountTree>
{
    public static FfiConverterTypeAccountTree INSTANCE = new FfiConverterTypeAccountTree();
    
    /// <summary>
    /// The default workspace ID may be null, so it is read through the optional string converter
    /// instead of the plain one; the three lists follow as sequences of their own record types.
    /// </summary>
    public override AccountTree Read(BigEndianStream stream)
    {
        return new AccountTree(
            Unified: FfiConverterBoolean.INSTANCE.Read(stream),
            DefaultWorkspaceId: FfiConverterOptionalString.INSTANCE.Read(stream),
            Workspaces: FfiConverterSequenceTypeTreeWorkspace.INSTANCE.Read(stream),
            Sections: FfiConverterSequenceTypeSection.INSTANCE.Read(stream),
            Pages: FfiConverterSequenceTypePageMeta.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(AccountTree value)
    {
        return
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Unified) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.DefaultWorkspaceId) +
            FfiConverterSequenceTypeTreeWorkspace.INSTANCE.AllocationSize(value.Workspaces) +
            FfiConverterSequenceTypeSection.INSTANCE.AllocationSize(value.Sections) +
            FfiConverterSequenceTypePageMeta.INSTANCE.AllocationSize(value.Pages);
    }

    public override void Write(AccountTree value, BigEndianStream stream)
    {
        FfiConverterBoolean.INSTANCE.Write(value.Unified, stream);
        // This slot must use the optional converter to match Read, which decodes it the same way;
        // switching either side alone breaks every field after it.
        FfiConverterOptionalString.INSTANCE.Write(value.DefaultWorkspaceId, stream);
        FfiConverterSequenceTypeTreeWorkspace.INSTANCE.Write(value.Workspaces, stream);
        FfiConverterSequenceTypeSection.INSTANCE.Write(value.Sections, stream);
        FfiConverterSequenceTypePageMeta.INSTANCE.Write(value.Pages, stream);
    }
}





/// <summary>
/// Id is a 64-bit integer and CreatedAt is kept as a string, so its timestamp text is passed
/// through without parsing here.
/// </summary>
public record ActivityEntry(long Id, string WorkspaceId, string? ActorId, string Verb, string TargetType, string TargetId, string Summary, string CreatedAt) : IEquatable<ActivityEntry>
{
}
internal class FfiConverterTypeActivityEntry : FfiConverterRustBuffer<ActivityEntry>
{
    public static FfiConverterTypeActivityEntry INSTANCE = new FfiConverterTypeActivityEntry();
    
    public override ActivityEntry Read(BigEndianStream stream)
    {
        // ActorId is the only optional field; the other six strings are required and go through
        // the plain string converter.
        return new ActivityEntry(
            Id: FfiConverterInt64.INSTANCE.Read(stream),
            WorkspaceId: FfiConverterString.INSTANCE.Read(stream),
            ActorId: FfiConverterOptionalString.INSTANCE.Read(stream),
            Verb: FfiConverterString.INSTANCE.Read(stream),
            TargetType: FfiConverterString.INSTANCE.Read(stream),
            TargetId: FfiConverterString.INSTANCE.Read(stream),
            Summary: FfiConverterString.INSTANCE.Read(stream),
            CreatedAt: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(ActivityEntry value)
    {
        return
            FfiConverterInt64.INSTANCE.AllocationSize(value.Id) +
            FfiConverterString.INSTANCE.AllocationSize(value.WorkspaceId) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.ActorId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Verb) +
            FfiConverterString.INSTANCE.AllocationSize(value.TargetType) +
            FfiConverterString.INSTANCE.AllocationSize(value.TargetId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Summary) +
            FfiConverterString.INSTANCE.AllocationSize(value.CreatedAt);
    }

    /// <summary>
    /// The order here is Id, workspace, actor, verb, target type, target ID, summary and creation
    /// time, exactly as Read consumes them.
    /// </summary>
    public override void Write(ActivityEntry value, BigEndianStream stream)
    {
        FfiConverterInt64.INSTANCE.Write(value.Id, stream);
        FfiConverterString.INSTANCE.Write(value.WorkspaceId, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.ActorId, stream);
        FfiConverterString.INSTANCE.Write(value.Verb, stream);
        FfiConverterString.INSTANCE.Write(value.TargetType, stream);
        FfiConverterString.INSTANCE.Write(value.TargetId, stream);
        FfiConverterString.INSTANCE.Write(value.Summary, stream);
        FfiConverterString.INSTANCE.Write(value.CreatedAt, stream);
    }
}
