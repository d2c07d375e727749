// Records and converters the bindings name and nothing defined, with the sequence converters
// whose element converter exists.
#nullable enable

namespace Jalrivio.Native {

/// <summary>What deleting the account would do to each workspace it belongs to.</summary>
public record AccountDeletionPreview(
    DeletionWorkspace[] DeletedWorkspaces,
    TransferredWorkspace[] TransferredWorkspaces,
    DeletionWorkspace[] LeftWorkspaces,
    DeletionWorkspace[] SharedOwnership,
    uint PrivateNotebooks
);

/// <summary>
/// Read, AllocationSize and Write must use the same field order. Three fields share the
/// DeletionWorkspace converter, so a wrong order would not fail and would only put lists into the
/// wrong fields.
/// </summary>
class FfiConverterTypeAccountDeletionPreview : FfiConverterRustBuffer<AccountDeletionPreview> {
    public static FfiConverterTypeAccountDeletionPreview INSTANCE = new FfiConverterTypeAccountDeletionPreview();
    public override AccountDeletionPreview Read(BigEndianStream stream) => new AccountDeletionPreview(
        FfiConverterSequenceTypeDeletionWorkspace.INSTANCE.Read(stream),
        FfiConverterSequenceTypeTransferredWorkspace.INSTANCE.Read(stream),
        FfiConverterSequenceTypeDeletionWorkspace.INSTANCE.Read(stream),
        FfiConverterSequenceTypeDeletionWorkspace.INSTANCE.Read(stream),
        FfiConverterUInt32.INSTANCE.Read(stream));
    /// <summary>
    /// Each sequence contributes its own size, and the trailing 4 is the UInt32 PrivateNotebooks.
    /// With all four arrays empty, that is 4+4+4+4+4 = 20 bytes.
    /// </summary>
    public override int AllocationSize(AccountDeletionPreview value) =>
        FfiConverterSequenceTypeDeletionWorkspace.INSTANCE.AllocationSize(value.DeletedWorkspaces) +
        FfiConverterSequenceTypeTransferredWorkspace.INSTANCE.AllocationSize(value.TransferredWorkspaces) +
        FfiConverterSequenceTypeDeletionWorkspace.INSTANCE.AllocationSize(value.LeftWorkspaces) +
        FfiConverterSequenceTypeDeletionWorkspace.INSTANCE.AllocationSize(value.SharedOwnership) + 4;
    /// <summary>
    /// Writes in the same order Read consumes: deleted, transferred, left, shared, then the count.
    /// </summary>
    public override void Write(AccountDeletionPreview value, BigEndianStream stream) {
        FfiConverterSequenceTypeDeletionWorkspace.INSTANCE.Write(value.DeletedWorkspaces, stream);
        FfiConverterSequenceTypeTransferredWorkspace.INSTANCE.Write(value.TransferredWorkspaces, stream);
        FfiConverterSequenceTypeDeletionWorkspace.INSTANCE.Write(value.LeftWorkspaces, stream);
        FfiConverterSequenceTypeDeletionWorkspace.INSTANCE.Write(value.SharedOwnership, stream);
        FfiConverterUInt32.INSTANCE.Write(value.PrivateNotebooks, stream);
    }
}

/// <summary>Search over every workspace of the account.</summary>
public record AccountSearchResults(AccountPageHit[] Pages, TaskSearchHit[] Tasks);

/// <summary>
/// Pages are read before Tasks. Both are sequences, so each starts with its own four-byte count.
/// </summary>
class FfiConverterTypeAccountSearchResults : FfiConverterRustBuffer<AccountSearchResults> {
    public static FfiConverterTypeAccountSearchResults INSTANCE = new FfiConverterTypeAccountSearchResults();
    public override AccountSearchResults Read(BigEndianStream stream) => new AccountSearchResults(
        FfiConverterSequenceTypeAccountPageHit.INSTANCE.Read(stream),
        FfiConverterSequenceTypeTaskSearchHit.INSTANCE.Read(stream));
    /// <summary>
    /// The total is just the two sequence sizes, since the record has no fixed-size fields. With
    /// both arrays empty, it is 4+4 = 8 bytes.
    /// </summary>
    public override int AllocationSize(AccountSearchResults value) =>
        FfiConverterSequenceTypeAccountPageHit.INSTANCE.AllocationSize(value.Pages) +
        FfiConverterSequenceTypeTaskSearchHit.INSTANCE.AllocationSize(value.Tasks);
    public override void Write(AccountSearchResults value, BigEndianStream stream) {
        FfiConverterSequenceTypeAccountPageHit.INSTANCE.Write(value.Pages, stream);
        FfiConverterSequenceTypeTaskSearchHit.INSTANCE.Write(value.Tasks, stream);
    }
}

/// <summary>A page found by the account-wide search, with the workspace it lives in.</summary>
public record AccountPageHit(PageMeta Page, SnippetRun[] Snippet, string WorkspaceId);

/// <summary>
/// The page record comes first, then the snippet runs as a counted sequence, then the workspace id
/// string.
/// </summary>
class FfiConverterTypeAccountPageHit : FfiConverterRustBuffer<AccountPageHit> {
    public static FfiConverterTypeAccountPageHit INSTANCE = new FfiConverterTypeAccountPageHit();
    public override AccountPageHit Read(BigEndianStream stream) => new AccountPageHit(
        FfiConverterTypePageMeta.INSTANCE.Read(stream),
        FfiConverterSequenceTypeSnippetRun.INSTANCE.Read(stream),
        FfiConverterString.INSTANCE.Read(stream));
    public override int AllocationSize(AccountPageHit value) =>
        FfiConverterTypePageMeta.INSTANCE.AllocationSize(value.Page) +
        FfiConverterSequenceTypeSnippetRun.INSTANCE.AllocationSize(value.Snippet) +
        FfiConverterString.INSTANCE.AllocationSize(value.WorkspaceId);
    public override void Write(AccountPageHit value, BigEndianStream stream) {
        FfiConverterTypePageMeta.INSTANCE.Write(value.Page, stream);
        FfiConverterSequenceTypeSnippetRun.INSTANCE.Write(value.Snippet, stream);
        FfiConverterString.INSTANCE.Write(value.WorkspaceId, stream);
    }
}

/// <summary>An accepted invite: the workspace joined, and the page when the invite was for one.</summary>
public record AcceptedInvite(string WorkspaceId, string? PageId);

/// <summary>
/// PageId goes through the optional-string converter, so a null page id is written as an absent
/// value rather than an empty string.
/// </summary>
class FfiConverterTypeAcceptedInvite : FfiConverterRustBuffer<AcceptedInvite> {
    public static FfiConverterTypeAcceptedInvite INSTANCE = new FfiConverterTypeAcceptedInvite();
    public override AcceptedInvite Read(BigEndianStream stream) => new AcceptedInvite(
        FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream));
    public override int AllocationSize(AcceptedInvite value) =>
        FfiConverterString.INSTANCE.AllocationSize(value.WorkspaceId) + FfiConverterOptionalString.INSTANCE.AllocationSize(value.PageId);
    public override void Write(AcceptedInvite value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.WorkspaceId, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.PageId, stream);
    }
}

/// <summary>A page with edits the service has not taken yet.</summary>
public record PageUnsentStats(string PageId, uint Updates);

/// <summary>
/// The id is read first, then a four-byte unsigned count.
/// </summary>
class FfiConverterTypePageUnsentStats : FfiConverterRustBuffer<PageUnsentStats> {
    public static FfiConverterTypePageUnsentStats INSTANCE = new FfiConverterTypePageUnsentStats();
    public override PageUnsentStats Read(BigEndianStream stream) => new PageUnsentStats(
        FfiConverterString.INSTANCE.Read(stream), FfiConverterUInt32.INSTANCE.Read(stream));
    /// <summary>
    /// The string's own size plus 4 for the UInt32 Updates.
    /// </summary>
    public override int AllocationSize(PageUnsentStats value) => FfiConverterString.INSTANCE.AllocationSize(value.PageId) + 4;
    public override void Write(PageUnsentStats value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.PageId, stream);
        FfiConverterUInt32.INSTANCE.Write(value.Updates, stream);
    }
}

/// <summary>Why the local store could not be used.</summary>
public record StoreError(string Path, string Message);

/// <summary>
/// Path is read before Message. Both are plain strings, so swapping the order would not fail and
/// would only swap the fields.
/// </summary>
class FfiConverterTypeStoreError : FfiConverterRustBuffer<StoreError> {
    public static FfiConverterTypeStoreError INSTANCE = new FfiConverterTypeStoreError();
    public override StoreError Read(BigEndianStream stream) => new StoreError(
        FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
    public override int AllocationSize(StoreError value) =>
        FfiConverterString.INSTANCE.AllocationSize(value.Path) + FfiConverterString.INSTANCE.AllocationSize(value.Message);
    public override void Write(StoreError value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Path, stream);
        FfiConverterString.INSTANCE.Write(value.Message, stream);
    }
}

/// <summary>An optional StoreError: a 0 byte, or a 1 byte and the value.</summary>
class FfiConverterOptionalTypeStoreError : FfiConverterRustBuffer<StoreError?> {
    public static FfiConverterOptionalTypeStoreError INSTANCE = new FfiConverterOptionalTypeStoreError();
    /// <summary>
    /// Any byte other than 0 counts as present and is followed by a full StoreError.
    /// </summary>
    public override StoreError? Read(BigEndianStream stream) =>
        stream.ReadByte() == 0 ? null : FfiConverterTypeStoreError.INSTANCE.Read(stream);
    /// <summary>
    /// A null value takes one byte. A present one takes one tag byte plus the record's own size.
    /// </summary>
    public override int AllocationSize(StoreError? value) =>
        value is null ? 1 : 1 + FfiConverterTypeStoreError.INSTANCE.AllocationSize(value);
    public override void Write(StoreError? value, BigEndianStream stream) {
        // The early return keeps a null value to the single 0 byte, with nothing after it.
        if (value is null) { stream.WriteByte(0); return; }
        stream.WriteByte(1);
        FfiConverterTypeStoreError.INSTANCE.Write(value, stream);
    }
}

/// <summary>A sequence: a four-byte count, then each element.</summary>
abstract class FfiConverterSequenceOf<T> : FfiConverterRustBuffer<T[]> {
    /// <summary>
    /// Converter for one element, used for every element in turn. Subclasses supply it through the
    /// protected constructor.
    /// </summary>
    readonly FfiConverterRustBuffer<T> element;
    protected FfiConverterSequenceOf(FfiConverterRustBuffer<T> element) { this.element = element; }
    /// <summary>
    /// The array is sized from the four-byte count before any element is read. A negative count
    /// makes the array creation throw OverflowException.
    /// </summary>
    public override T[] Read(BigEndianStream stream) {
        var result = new T[stream.ReadInt()];
        for (var i = 0; i < result.Length; i++) result[i] = element.Read(stream);
        return result;
    }
    public override int AllocationSize(T[] value) {
        // Starts at 4 for the count. For example, three elements of 10 bytes each give 4 + 3×10 =
        // 34.
        var size = 4;
        foreach (var item in value) size += element.AllocationSize(item);
        return size;
    }
    /// <summary>
    /// The count written is the array length, followed by exactly that many elements in array
    /// order, which is what Read expects.
    /// </summary>
    public override void Write(T[] value, BigEndianStream stream) {
        stream.WriteInt(value.Length);
        foreach (var item in value) element.Write(item, stream);
    }
}

/// <summary>
/// Each subclass only binds an element converter and exposes one INSTANCE. The private constructor
/// stops other instances, and the base class supplies the whole wire format.
/// </summary>
class FfiConverterSequenceTypeRemoteCursor : FfiConverterSequenceOf<RemoteCursor> {
    public static FfiConverterSequenceTypeRemoteCursor INSTANCE = new FfiConverterSequenceTypeRemoteCursor();
    FfiConverterSequenceTypeRemoteCursor() : base(FfiConverterTypeRemoteCursor.INSTANCE) {}
}

class FfiConverterSequenceTypeSection : FfiConverterSequenceOf<Section> {
    public static FfiConverterSequenceTypeSection INSTANCE = new FfiConverterSequenceTypeSection();
    FfiConverterSequenceTypeSection() : base(FfiConverterTypeSection.INSTANCE) {}
}

class FfiConverterSequenceTypeSectionDefaultTemplate : FfiConverterSequenceOf<SectionDefaultTemplate> {
    public static FfiConverterSequenceTypeSectionDefaultTemplate INSTANCE = new FfiConverterSequenceTypeSectionDefaultTemplate();
    FfiConverterSequenceTypeSectionDefaultTemplate() : base(FfiConverterTypeSectionDefaultTemplate.INSTANCE) {}
}

class FfiConverterSequenceTypeSharedPageEntry : FfiConverterSequenceOf<SharedPageEntry> {
    public static FfiConverterSequenceTypeSharedPageEntry INSTANCE = new FfiConverterSequenceTypeSharedPageEntry();
    FfiConverterSequenceTypeSharedPageEntry() : base(FfiConverterTypeSharedPageEntry.INSTANCE) {}
}

class FfiConverterSequenceTypeSnippetRun : FfiConverterSequenceOf<SnippetRun> {
    public static FfiConverterSequenceTypeSnippetRun INSTANCE = new FfiConverterSequenceTypeSnippetRun();
    FfiConverterSequenceTypeSnippetRun() : base(FfiConverterTypeSnippetRun.INSTANCE) {}
}

class FfiConverterSequenceTypeSuggestionItem : FfiConverterSequenceOf<SuggestionItem> {
    public static FfiConverterSequenceTypeSuggestionItem INSTANCE = new FfiConverterSequenceTypeSuggestionItem();
    FfiConverterSequenceTypeSuggestionItem() : base(FfiConverterTypeSuggestionItem.INSTANCE) {}
}

class FfiConverterSequenceTypeTask : FfiConverterSequenceOf<Task> {
    public static FfiConverterSequenceTypeTask INSTANCE = new FfiConverterSequenceTypeTask();
    FfiConverterSequenceTypeTask() : base(FfiConverterTypeTask.INSTANCE) {}
}

class FfiConverterSequenceTypeTaskDetail : FfiConverterSequenceOf<TaskDetail> {
    public static FfiConverterSequenceTypeTaskDetail INSTANCE = new FfiConverterSequenceTypeTaskDetail();
    FfiConverterSequenceTypeTaskDetail() : base(FfiConverterTypeTaskDetail.INSTANCE) {}
}

class FfiConverterSequenceTypeTaskReminder : FfiConverterSequenceOf<TaskReminder> {
    public static FfiConverterSequenceTypeTaskReminder INSTANCE = new FfiConverterSequenceTypeTaskReminder();
    FfiConverterSequenceTypeTaskReminder() : base(FfiConverterTypeTaskReminder.INSTANCE) {}
}

class FfiConverterSequenceTypeTaskSearchHit : FfiConverterSequenceOf<TaskSearchHit> {
    public static FfiConverterSequenceTypeTaskSearchHit INSTANCE = new FfiConverterSequenceTypeTaskSearchHit();
    FfiConverterSequenceTypeTaskSearchHit() : base(FfiConverterTypeTaskSearchHit.INSTANCE) {}
}

class FfiConverterSequenceTypeTaskTag : FfiConverterSequenceOf<TaskTag> {
    public static FfiConverterSequenceTypeTaskTag INSTANCE = new FfiConverterSequenceTypeTaskTag();
    FfiConverterSequenceTypeTaskTag() : base(FfiConverterTypeTaskTag.INSTANCE) {}
}

class FfiConverterSequenceTypeTaskTeam : FfiConverterSequenceOf<TaskTeam> {
    public static FfiConverterSequenceTypeTaskTeam INSTANCE = new FfiConverterSequenceTypeTaskTeam();
    FfiConverterSequenceTypeTaskTeam() : base(FfiConverterTypeTaskTeam.INSTANCE) {}
}

class FfiConverterSequenceTypeTaskViewInfo : FfiConverterSequenceOf<TaskViewInfo> {
    public static FfiConverterSequenceTypeTaskViewInfo INSTANCE = new FfiConverterSequenceTypeTaskViewInfo();
    FfiConverterSequenceTypeTaskViewInfo() : base(FfiConverterTypeTaskViewInfo.INSTANCE) {}
}

class FfiConverterSequenceTypeTaskWas : FfiConverterSequenceOf<TaskWas> {
    public static FfiConverterSequenceTypeTaskWas INSTANCE = new FfiConverterSequenceTypeTaskWas();
    FfiConverterSequenceTypeTaskWas() : base(FfiConverterTypeTaskWas.INSTANCE) {}
}

class FfiConverterSequenceTypeTemplateInfo : FfiConverterSequenceOf<TemplateInfo> {
    public static FfiConverterSequenceTypeTemplateInfo INSTANCE = new FfiConverterSequenceTypeTemplateInfo();
    FfiConverterSequenceTypeTemplateInfo() : base(FfiConverterTypeTemplateInfo.INSTANCE) {}
}

/// <summary>
/// Same shape as the other sequence subclasses, bound to FfiConverterTypePageUnsentStats, which
/// writes one string and one UInt32 per element.
/// </summary>
class FfiConverterSequenceTypePageUnsentStats : FfiConverterSequenceOf<PageUnsentStats> {
    public static FfiConverterSequenceTypePageUnsentStats INSTANCE = new FfiConverterSequenceTypePageUnsentStats();
    FfiConverterSequenceTypePageUnsentStats() : base(FfiConverterTypePageUnsentStats.INSTANCE) {}
}

}
