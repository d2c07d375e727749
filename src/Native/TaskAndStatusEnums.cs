/*
 * Defines tagged-union records and plain enums that cross a native boundary, each paired with a
 * converter that serializes it through a big-endian stream. Every converter writes a 4-byte int
 * tag, numbered from 1 in declaration order, followed by the variant's fields in declaration
 * order, each delegated to another converter. Read reverses this exactly, and AllocationSize
 * predicts the byte count Write will produce. The tag numbers and field order in Read,
 * AllocationSize and Write must stay in lockstep, or buffers will be misread or mis-sized. Unknown
 * tags or unmatched values throw InternalException.
 */
using System;

namespace Jalrivio.Native;

/// <summary>
/// Closed set of outcomes; converters tell variants apart by type pattern, so any new nested record
/// also needs a tag in all three converter methods.
/// </summary>
public record ResumeOutcome: IEquatable<ResumeOutcome>
{
    public record Restored(
        SignedIn SignedIn
        ) : ResumeOutcome {}
    public record SignedOut(
        ) : ResumeOutcome {}
    public record Offline(
        string Message
        ) : ResumeOutcome {}
    public record Failed(
        ushort? Status, 
        string Message
        ) : ResumeOutcome {}
}

/// <summary>
/// Wire tags: Restored 1, SignedOut 2, Offline 3, Failed 4; the tag always precedes the variant's
/// fields.
/// </summary>
class FfiConverterTypeResumeOutcome: FfiConverterRustBuffer<ResumeOutcome> {
    /// <summary>
    /// One shared converter instance, exposed as the base converter type so callers only see Read,
    /// Write and AllocationSize.
    /// </summary>
    public static FfiConverterRustBuffer<ResumeOutcome> INSTANCE = new FfiConverterTypeResumeOutcome();

    /// <summary>
    /// The tag is consumed before the switch, so an invalid tag throws with those 4 bytes already
    /// read from the stream.
    /// </summary>
    public override ResumeOutcome Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch (value) {
            case 1:
                return new ResumeOutcome.Restored(
                    FfiConverterTypeSignedIn.INSTANCE.Read(stream)
                );
            case 2:
                return new ResumeOutcome.SignedOut(
                );
            case 3:
                return new ResumeOutcome.Offline(
                    FfiConverterString.INSTANCE.Read(stream)
                );
            case 4:
                // Status is read before Message, matching the order Write emits; swapping them
                // would misparse the buffer.
                return new ResumeOutcome.Failed(
                    FfiConverterOptionalUInt16.INSTANCE.Read(stream),
                    FfiConverterString.INSTANCE.Read(stream)
                );
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeResumeOutcome.Read()", value));
        }
    }

    /// <summary>
    /// Result is 4 bytes for the tag plus the sizes of the fields; for example, SignedOut is
    /// exactly 4, and Offline is 4 plus whatever the string converter reports for Message.
    /// </summary>
    public override int AllocationSize(ResumeOutcome value) {
        switch (value) {
            case ResumeOutcome.Restored(var SignedIn): {
                return 4
                    + FfiConverterTypeSignedIn.INSTANCE.AllocationSize(SignedIn);
            }
            case ResumeOutcome.SignedOut: {
                return 4;
            }
            case ResumeOutcome.Offline(var Message): {
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(Message);
            }
            // The optional status is sized by its own converter, so its contribution depends on
            // whether Status is null.
            case ResumeOutcome.Failed(var Status, var Message): {
                return 4
                    + FfiConverterOptionalUInt16.INSTANCE.AllocationSize(Status)
                    + FfiConverterString.INSTANCE.AllocationSize(Message);
            }
            // A null value matches none of the type patterns and ends up here, so null is rejected
            // rather than written.
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeResumeOutcome.AllocationSize()", value));
        }
    }

    /// <summary>
    /// Tag numbers here must equal the ones Read switches on; fields are written in the same order
    /// AllocationSize counts them.
    /// </summary>
    public override void Write(ResumeOutcome value, BigEndianStream stream) {
        switch (value) {
            case ResumeOutcome.Restored(var SignedIn): {
                stream.WriteInt(1);
                FfiConverterTypeSignedIn.INSTANCE.Write(SignedIn, stream);
                break;
            }
            case ResumeOutcome.SignedOut: {
                stream.WriteInt(2);
                break;
            }
            case ResumeOutcome.Offline(var Message): {
                stream.WriteInt(3);
                FfiConverterString.INSTANCE.Write(Message, stream);
                break;
            }
            case ResumeOutcome.Failed(var Status, var Message): {
                stream.WriteInt(4);
                FfiConverterOptionalUInt16.INSTANCE.Write(Status, stream);
                FfiConverterString.INSTANCE.Write(Message, stream);
                break;
            }
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeResumeOutcome.Write()", value));
        }
    }



}

/// <summary>
/// C# assigns these members the values 0..2, but the wire tags are 1..3; Slash is 0 in memory and
/// travels as 1.
/// </summary>
public enum SuggestionTrigger {
    Slash,
    PageLink,
    Mention,
}

class FfiConverterTypeSuggestionTrigger: FfiConverterRustBuffer<SuggestionTrigger> {
    public static FfiConverterTypeSuggestionTrigger INSTANCE = new FfiConverterTypeSuggestionTrigger();

    /// <summary>
    /// Maps tags 1..3 back to members; a 0 or any other value throws instead of defaulting to
    /// Slash.
    /// </summary>
    public override SuggestionTrigger Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch (value) {
            case 1:
                return SuggestionTrigger.Slash;
            case 2:
                return SuggestionTrigger.PageLink;
            case 3:
                return SuggestionTrigger.Mention;
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeSuggestionTrigger.Read()", value));
        }
    }

    /// <summary>
    /// Every member is sent as a bare 4-byte tag, so the size does not depend on the value.
    /// </summary>
    public override int AllocationSize(SuggestionTrigger value) {
        return 4;
    }

    /// <summary>
    /// The explicit switch keeps wire tags independent of member order, and an out-of-range integer
    /// cast to this enum reaches default and throws.
    /// </summary>
    public override void Write(SuggestionTrigger value, BigEndianStream stream) {
        switch (value) {
            case SuggestionTrigger.Slash:
                stream.WriteInt(1);
                break;
            case SuggestionTrigger.PageLink:
                stream.WriteInt(2);
                break;
            case SuggestionTrigger.Mention:
                stream.WriteInt(3);
                break;
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeSuggestionTrigger.Write()", value));
        }
    }
}

/// <summary>
/// Connected and Synced carry no data; Closed carries a code and reason; Failed carries only a
/// message.
/// </summary>
public record SyncStatus: IEquatable<SyncStatus>
{
    public record Connected(
        ) : SyncStatus {}
    public record Synced(
        ) : SyncStatus {}
    public record Closed(
        ushort Code, 
        string Reason
        ) : SyncStatus {}
    public record Failed(
        string Message
        ) : SyncStatus {}
}

/// <summary>
/// Wire tags: Connected 1, Synced 2, Closed 3, Failed 4.
/// </summary>
class FfiConverterTypeSyncStatus: FfiConverterRustBuffer<SyncStatus> {
    public static FfiConverterRustBuffer<SyncStatus> INSTANCE = new FfiConverterTypeSyncStatus();

    public override SyncStatus Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch (value) {
            case 1:
                return new SyncStatus.Connected(
                );
            case 2:
                return new SyncStatus.Synced(
                );
            case 3:
                // Code is read as a plain ushort, not an optional one, so Closed always has a code
                // on the wire, followed by the reason string.
                return new SyncStatus.Closed(
                    FfiConverterUInt16.INSTANCE.Read(stream),
                    FfiConverterString.INSTANCE.Read(stream)
                );
            case 4:
                return new SyncStatus.Failed(
                    FfiConverterString.INSTANCE.Read(stream)
                );
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeSyncStatus.Read()", value));
        }
    }

    /// <summary>
    /// Fieldless variants take 4 bytes; Closed adds the ushort size plus the reason's string size;
    /// Failed adds only the message size.
    /// </summary>
    public override int AllocationSize(SyncStatus value) {
        switch (value) {
            case SyncStatus.Connected: {
                return 4;
            }
            case SyncStatus.Synced: {
                return 4;
            }
            // Code is sized by the non-optional UInt16 converter, matching how Read and Write
            // handle it.
            case SyncStatus.Closed(var Code, var Reason): {
                return 4
                    + FfiConverterUInt16.INSTANCE.AllocationSize(Code)
                    + FfiConverterString.INSTANCE.AllocationSize(Reason);
            }
            case SyncStatus.Failed(var Message): {
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(Message);
            }
            // A null value matches no case here and throws, just as it does in Write.
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeSyncStatus.AllocationSize()", value));
        }
    }

    public override void Write(SyncStatus value, BigEndianStream stream) {
        switch (value) {
            case SyncStatus.Connected: {
                stream.WriteInt(1);
                break;
            }
            case SyncStatus.Synced: {
                stream.WriteInt(2);
                break;
            }
            // Code is written before Reason; Read expects exactly this order.
            case SyncStatus.Closed(var Code, var Reason): {
                stream.WriteInt(3);
                FfiConverterUInt16.INSTANCE.Write(Code, stream);
                FfiConverterString.INSTANCE.Write(Reason, stream);
                break;
            }
            case SyncStatus.Failed(var Message): {
                stream.WriteInt(4);
                FfiConverterString.INSTANCE.Write(Message, stream);
                break;
            }
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeSyncStatus.Write()", value));
        }
    }



}


/// <summary>
/// Members are 0..2 in C#; the converter sends Workspace as 1, Team as 2 and Private as 3.
/// </summary>
public enum TaskAudience {
    Workspace,
    Team,
    Private,
}

class FfiConverterTypeTaskAudience: FfiConverterRustBuffer<TaskAudience> {
    public static FfiConverterTypeTaskAudience INSTANCE = new FfiConverterTypeTaskAudience();

    /// <summary>
    /// Tag 2 yields Team; any tag outside 1..3 throws.
    /// </summary>
    public override TaskAudience Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch (value) {
            case 1:
                return TaskAudience.Workspace;
            case 2:
                return TaskAudience.Team;
            case 3:
                return TaskAudience.Private;
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTaskAudience.Read()", value));
        }
    }

    /// <summary>
    /// Fixed 4-byte tag for every member.
    /// </summary>
    public override int AllocationSize(TaskAudience value) {
        return 4;
    }

    /// <summary>
    /// Must mirror Read's mapping; an undefined enum value falls to default and throws.
    /// </summary>
    public override void Write(TaskAudience value, BigEndianStream stream) {
        switch (value) {
            case TaskAudience.Workspace:
                stream.WriteInt(1);
                break;
            case TaskAudience.Team:
                stream.WriteInt(2);
                break;
            case TaskAudience.Private:
                stream.WriteInt(3);
                break;
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTaskAudience.Write()", value));
        }
    }
}


/// <summary>
/// Five actions; the converter sends them as tags 1..5 in this order, for example Detach is 3 in C#
/// but 4 on the wire.
/// </summary>
public enum TaskBulkAction {
    Complete,
    Reopen,
    Delete,
    Detach,
    Duplicate,
}

class FfiConverterTypeTaskBulkAction: FfiConverterRustBuffer<TaskBulkAction> {
    public static FfiConverterTypeTaskBulkAction INSTANCE = new FfiConverterTypeTaskBulkAction();

    /// <summary>
    /// Tag 4 returns Detach and tag 5 returns Duplicate; tag 0 or 6 throws.
    /// </summary>
    public override TaskBulkAction Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch (value) {
            case 1:
                return TaskBulkAction.Complete;
            case 2:
                return TaskBulkAction.Reopen;
            case 3:
                return TaskBulkAction.Delete;
            case 4:
                return TaskBulkAction.Detach;
            case 5:
                return TaskBulkAction.Duplicate;
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTaskBulkAction.Read()", value));
        }
    }

    /// <summary>
    /// Always the 4-byte tag alone, since no member carries data.
    /// </summary>
    public override int AllocationSize(TaskBulkAction value) {
        return 4;
    }

    /// <summary>
    /// Each case writes its member's C# value plus one, and the mapping must stay aligned with
    /// Read.
    /// </summary>
    public override void Write(TaskBulkAction value, BigEndianStream stream) {
        switch (value) {
            case TaskBulkAction.Complete:
                stream.WriteInt(1);
                break;
            case TaskBulkAction.Reopen:
                stream.WriteInt(2);
                break;
            case TaskBulkAction.Delete:
                stream.WriteInt(3);
                break;
            case TaskBulkAction.Detach:
                stream.WriteInt(4);
                break;
            case TaskBulkAction.Duplicate:
                stream.WriteInt(5);
                break;
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTaskBulkAction.Write()", value));
        }
    }
}


/// <summary>
/// Cut, Copy and Link map to wire tags 1, 2 and 3.
/// </summary>
public enum TaskClipOp {
    Cut,
    Copy,
    Link,
}

class FfiConverterTypeTaskClipOp: FfiConverterRustBuffer<TaskClipOp> {
    public static FfiConverterTypeTaskClipOp INSTANCE = new FfiConverterTypeTaskClipOp();

    /// <summary>
    /// Unrecognized tags throw InternalException rather than returning a default member.
    /// </summary>
    public override TaskClipOp Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch (value) {
            case 1:
                return TaskClipOp.Cut;
            case 2:
                return TaskClipOp.Copy;
            case 3:
                return TaskClipOp.Link;
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTaskClipOp.Read()", value));
        }
    }

    /// <summary>
    /// Always 4 bytes, the tag alone.
    /// </summary>
    public override int AllocationSize(TaskClipOp value) {
        return 4;
    }

    /// <summary>
    /// Keep these tags identical to Read's switch; any member added to the enum needs a case here
    /// or Write will throw for it.
    /// </summary>
    public override void Write(TaskClipOp value, BigEndianStream stream) {
        switch (value) {
            case TaskClipOp.Cut:
                stream.WriteInt(1);
                break;
            case TaskClipOp.Copy:
                stream.WriteInt(2);
                break;
            case TaskClipOp.Link:
                stream.WriteInt(3);
                break;
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTaskClipOp.Write()", value));
        }
    }
}
