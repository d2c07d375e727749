/*
 * Defines plain records that cross a native boundary as byte buffers: thread comments, transferred
 * workspaces, trash entries, trash results and trashed pages. The first four records each have a
 * converter that reads fields in declaration order, adds up per-field sizes so the buffer can be
 * sized, and writes fields back in the same order. Each field goes through a shared converter for
 * strings, optional strings, unsigned 32-bit integers or the trash kind, reached through its
 * static INSTANCE. Read, AllocationSize and Write in one converter must agree on the field list,
 * order and types, or every field after the first mismatch is misread.
 */
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;

namespace Jalrivio.Native {
/// <summary>
/// Timestamps stay as strings here and are never parsed. EditedAt is the only nullable field, so it
/// goes through the optional-string converter rather than the plain one.
/// </summary>
public record ThreadComment(
    string Id, 
    string ThreadId, 
    string AuthorId, 
    string Body, 
    string CreatedAt, 
    string? EditedAt
) {}


class FfiConverterTypeThreadComment: FfiConverterRustBuffer<ThreadComment> {
    /// <summary>
    /// Shared instance used by callers. The converter keeps no state of its own, and every method
    /// works only on its arguments.
    /// </summary>
    public static FfiConverterTypeThreadComment INSTANCE = new FfiConverterTypeThreadComment();

    /// <summary>
    /// C# evaluates named arguments in the order they are written, not in parameter order. This
    /// list therefore fixes the wire read order, and reordering it changes which bytes land in
    /// which field.
    /// </summary>
    public override ThreadComment Read(BigEndianStream stream) {
        return new ThreadComment(
            Id: FfiConverterString.INSTANCE.Read(stream),
            ThreadId: FfiConverterString.INSTANCE.Read(stream),
            AuthorId: FfiConverterString.INSTANCE.Read(stream),
            Body: FfiConverterString.INSTANCE.Read(stream),
            CreatedAt: FfiConverterString.INSTANCE.Read(stream),
            EditedAt: FfiConverterOptionalString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Gives the buffer size needed before Write runs, as the sum of each field's size. A field
    /// added to Write but not here would leave the buffer too small.
    /// </summary>
    public override int AllocationSize(ThreadComment value) {
        return FfiConverterString.INSTANCE.AllocationSize(value.Id) +
            FfiConverterString.INSTANCE.AllocationSize(value.ThreadId) +
            FfiConverterString.INSTANCE.AllocationSize(value.AuthorId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Body) +
            FfiConverterString.INSTANCE.AllocationSize(value.CreatedAt) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.EditedAt);
    }

    /// <summary>
    /// Must write the same fields in the same order that Read consumes them, so a written value
    /// reads back equal.
    /// </summary>
    public override void Write(ThreadComment value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.ThreadId, stream);
            FfiConverterString.INSTANCE.Write(value.AuthorId, stream);
            FfiConverterString.INSTANCE.Write(value.Body, stream);
            FfiConverterString.INSTANCE.Write(value.CreatedAt, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.EditedAt, stream);
    }
}


public record TransferredWorkspace(
    string Id, 
    string Name, 
    string NewOwnerName
) {}


/// <summary>
/// Same three-step pattern with three plain strings and no optional fields.
/// </summary>
class FfiConverterTypeTransferredWorkspace: FfiConverterRustBuffer<TransferredWorkspace> {
    public static FfiConverterTypeTransferredWorkspace INSTANCE = new FfiConverterTypeTransferredWorkspace();

    public override TransferredWorkspace Read(BigEndianStream stream) {
        return new TransferredWorkspace(
            Id: FfiConverterString.INSTANCE.Read(stream),
            Name: FfiConverterString.INSTANCE.Read(stream),
            NewOwnerName: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(TransferredWorkspace value) {
        return FfiConverterString.INSTANCE.AllocationSize(value.Id) +
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterString.INSTANCE.AllocationSize(value.NewOwnerName);
    }

    public override void Write(TransferredWorkspace value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterString.INSTANCE.Write(value.NewOwnerName, stream);
    }
}


/// <summary>
/// Nullable Icon, DeletedBy and DeletedByName each use the optional-string converter; the rest are
/// required strings or unsigned counts.
/// </summary>
public record TrashEntry(
    TrashKind Kind, 
    string Id, 
    string Name, 
    string? Icon, 
    string DeletedAt, 
    string? DeletedBy, 
    string? DeletedByName, 
    string ExpiresAt, 
    uint DaysLeft, 
    string Path, 
    uint Pages, 
    uint Sections
) {}


class FfiConverterTypeTrashEntry: FfiConverterRustBuffer<TrashEntry> {
    public static FfiConverterTypeTrashEntry INSTANCE = new FfiConverterTypeTrashEntry();

    /// <summary>
    /// Kind is decoded first through the trash-kind converter. The next eleven fields follow in
    /// record order, so a buffer holding only a kind cannot build an entry.
    /// </summary>
    public override TrashEntry Read(BigEndianStream stream) {
        return new TrashEntry(
            Kind: FfiConverterTypeTrashKind.INSTANCE.Read(stream),
            Id: FfiConverterString.INSTANCE.Read(stream),
            Name: FfiConverterString.INSTANCE.Read(stream),
            Icon: FfiConverterOptionalString.INSTANCE.Read(stream),
            DeletedAt: FfiConverterString.INSTANCE.Read(stream),
            DeletedBy: FfiConverterOptionalString.INSTANCE.Read(stream),
            DeletedByName: FfiConverterOptionalString.INSTANCE.Read(stream),
            ExpiresAt: FfiConverterString.INSTANCE.Read(stream),
            DaysLeft: FfiConverterUInt32.INSTANCE.Read(stream),
            Path: FfiConverterString.INSTANCE.Read(stream),
            Pages: FfiConverterUInt32.INSTANCE.Read(stream),
            Sections: FfiConverterUInt32.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Twelve terms, one per field and in the same order as Write. Adding a field to the record
    /// means adding it here, in Read and in Write at the same position.
    /// </summary>
    public override int AllocationSize(TrashEntry value) {
        return FfiConverterTypeTrashKind.INSTANCE.AllocationSize(value.Kind) +
            FfiConverterString.INSTANCE.AllocationSize(value.Id) +
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Icon) +
            FfiConverterString.INSTANCE.AllocationSize(value.DeletedAt) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.DeletedBy) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.DeletedByName) +
            FfiConverterString.INSTANCE.AllocationSize(value.ExpiresAt) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.DaysLeft) +
            FfiConverterString.INSTANCE.AllocationSize(value.Path) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Pages) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Sections);
    }

    /// <summary>
    /// DaysLeft, Pages and Sections go through the unsigned 32-bit converter, so they can never be
    /// negative on either side.
    /// </summary>
    public override void Write(TrashEntry value, BigEndianStream stream) {
            FfiConverterTypeTrashKind.INSTANCE.Write(value.Kind, stream);
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Icon, stream);
            FfiConverterString.INSTANCE.Write(value.DeletedAt, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.DeletedBy, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.DeletedByName, stream);
            FfiConverterString.INSTANCE.Write(value.ExpiresAt, stream);
            FfiConverterUInt32.INSTANCE.Write(value.DaysLeft, stream);
            FfiConverterString.INSTANCE.Write(value.Path, stream);
            FfiConverterUInt32.INSTANCE.Write(value.Pages, stream);
            FfiConverterUInt32.INSTANCE.Write(value.Sections, stream);
    }
}

public record Trashed(
    string TrashId, 
    uint Tasks
) {}


/// <summary>
/// Two fields: a string identifier followed by an unsigned count.
/// </summary>
class FfiConverterTypeTrashed: FfiConverterRustBuffer<Trashed> {
    public static FfiConverterTypeTrashed INSTANCE = new FfiConverterTypeTrashed();

    /// <summary>
    /// TrashId is read before Tasks, which matches the order Write emits.
    /// </summary>
    public override Trashed Read(BigEndianStream stream) {
        return new Trashed(
            TrashId: FfiConverterString.INSTANCE.Read(stream),
            Tasks: FfiConverterUInt32.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(Trashed value) {
        return FfiConverterString.INSTANCE.AllocationSize(value.TrashId) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Tasks);
    }

    public override void Write(Trashed value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.TrashId, stream);
            FfiConverterUInt32.INSTANCE.Write(value.Tasks, stream);
    }
}


/// <summary>
/// Both fields are non-nullable strings.
/// </summary>
public record TrashedPage(
    string Id, 
    string Title
) {}

}
