/*
 * Converts enum-like values to and from a big-endian byte stream. Each value is written as a
 * 4-byte integer tag, numbered from 1, followed by the fields of its variant if it has any. Every
 * converter has three matching methods: Read maps a tag back to a variant, AllocationSize gives
 * the byte count Write will produce, and Write emits the tag and the fields. The three must agree
 * on tag numbers and field order, or data written on one side will decode as the wrong variant on
 * the other. Each converter is used through its static INSTANCE field.
 */
using System;

namespace Jalrivio.Native {
/// <summary>
/// Handles NodeKind, which has 25 field-less variants plus Unknown, the only variant that carries
/// data.
/// </summary>
internal class FfiConverterTypeNodeKind: FfiConverterRustBuffer<NodeKind> {
    /// <summary>
    /// Typed as the base converter class, so callers reach it only through the
    /// FfiConverterRustBuffer members.
    /// </summary>
    public static FfiConverterRustBuffer<NodeKind> INSTANCE = new FfiConverterTypeNodeKind();

    /// <summary>
    /// Reads a 4-byte tag and builds a new variant object for it, reading more bytes only for tag
    /// 26.
    /// </summary>
    public override NodeKind Read(BigEndianStream stream) {
        // Consumes exactly four bytes; the stream is then positioned at the variant's fields, if
        // it has any.
        var value = stream.ReadInt();
        switch(value) {
            case 1: return new NodeKind.Text();
            case 2: return new NodeKind.Paragraph();
            case 3: return new NodeKind.Heading();
            case 4: return new NodeKind.Blockquote();
            case 5: return new NodeKind.CodeBlock();
            case 6: return new NodeKind.HorizontalRule();
            case 7: return new NodeKind.HardBreak();
            case 8: return new NodeKind.BulletList();
            case 9: return new NodeKind.OrderedList();
            case 10: return new NodeKind.ListItem();
            case 11: return new NodeKind.TaskList();
            case 12: return new NodeKind.TaskItem();
            case 13: return new NodeKind.TaskRef();
            case 14: return new NodeKind.Callout();
            case 15: return new NodeKind.Details();
            // Unknown is the only tag with a payload: a string read right after the tag, in the
            // same order Write emits it.
            case 16: return new NodeKind.DetailsSummary();
            case 17: return new NodeKind.DetailsContent();
            case 18: return new NodeKind.Table();
            case 19: return new NodeKind.TableRow();
            case 20: return new NodeKind.TableCell();
            case 21: return new NodeKind.TableHeader();
            case 22: return new NodeKind.Image();
            case 23: return new NodeKind.FileAttachment();
            case 24: return new NodeKind.Mention();
            case 25: return new NodeKind.PageLink();
            case 26: return new NodeKind.Unknown(
                FfiConverterString.INSTANCE.Read(stream)
                );
            // A tag outside 1 to 26 means the stream and this table disagree, so decoding stops
            // rather than guessing a variant.
            default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeNodeKind.Read()", value));
        }
    }

    /// <summary>
    /// Each field-less variant needs only its 4-byte tag; Unknown adds the string converter's size
    /// for its name.
    /// </summary>
    public override int AllocationSize(NodeKind value) {
        switch(value) {
            case NodeKind.Text: {
                return 4;
            }
            case NodeKind.Paragraph: {
                return 4;
            }
            case NodeKind.Heading: {
                return 4;
            }
            case NodeKind.Blockquote: {
                return 4;
            }
            case NodeKind.CodeBlock: {
                return 4;
            }
            case NodeKind.HorizontalRule: {
                return 4;
            }
            case NodeKind.HardBreak: {
                return 4;
            }
            case NodeKind.BulletList: {
                return 4;
            }
            case NodeKind.OrderedList: {
                return 4;
            }
            case NodeKind.ListItem: {
                return 4;
            }
            case NodeKind.TaskList: {
                return 4;
            }
            case NodeKind.TaskItem: {
                return 4;
            }
            case NodeKind.TaskRef: {
                return 4;
            }
            case NodeKind.Callout: {
                return 4;
            }
            case NodeKind.Details: {
                return 4;
            }
            case NodeKind.DetailsSummary: {
                return 4;
            }
            case NodeKind.DetailsContent: {
                return 4;
            }
            case NodeKind.Table: {
                return 4;
            }
            case NodeKind.TableRow: {
                return 4;
            }
            case NodeKind.TableCell: {
                return 4;
            }
            case NodeKind.TableHeader: {
                return 4;
            }
            case NodeKind.Image: {
                return 4;
            }
            case NodeKind.FileAttachment: {
                return 4;
            }
            case NodeKind.Mention: {
                return 4;
            }
            case NodeKind.PageLink: {
                return 4;
            }
            // For example, Unknown("x") needs 4 bytes for the tag plus whatever
            // FfiConverterString.AllocationSize reports for "x".
            case NodeKind.Unknown(var name): {
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(name);
            }
            // Reached only for a NodeKind subtype not listed above, including null.
            default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeNodeKind.AllocationSize()", value));
        }
    }

    /// <summary>
    /// Mirrors Read: for example, Heading writes the integer 3, and Read turns 3 back into a new
    /// Heading.
    /// </summary>
    public override void Write(NodeKind value, BigEndianStream stream) {
        switch (value) {
            case NodeKind.Text:
                stream.WriteInt(1);
                break;
            case NodeKind.Paragraph:
                stream.WriteInt(2);
                break;
            case NodeKind.Heading:
                stream.WriteInt(3);
                break;
            case NodeKind.Blockquote:
                stream.WriteInt(4);
                break;
            case NodeKind.CodeBlock:
                stream.WriteInt(5);
                break;
            case NodeKind.HorizontalRule:
                stream.WriteInt(6);
                break;
            case NodeKind.HardBreak:
                stream.WriteInt(7);
                break;
            case NodeKind.BulletList:
                stream.WriteInt(8);
                break;
            case NodeKind.OrderedList:
                stream.WriteInt(9);
                break;
            case NodeKind.ListItem:
                stream.WriteInt(10);
                break;
            case NodeKind.TaskList:
                stream.WriteInt(11);
                break;
            case NodeKind.TaskItem:
                stream.WriteInt(12);
                break;
            case NodeKind.TaskRef:
                stream.WriteInt(13);
                break;
            case NodeKind.Callout:
                stream.WriteInt(14);
                break;
            case NodeKind.Details:
                stream.WriteInt(15);
                break;
            case NodeKind.DetailsSummary:
                stream.WriteInt(16);
                break;
            case NodeKind.DetailsContent:
                stream.WriteInt(17);
                break;
            case NodeKind.Table:
                stream.WriteInt(18);
                break;
            case NodeKind.TableRow:
                stream.WriteInt(19);
                break;
            case NodeKind.TableCell:
                stream.WriteInt(20);
                break;
            case NodeKind.TableHeader:
                stream.WriteInt(21);
                break;
            case NodeKind.Image:
                stream.WriteInt(22);
                break;
            case NodeKind.FileAttachment:
                stream.WriteInt(23);
                break;
            case NodeKind.Mention:
                stream.WriteInt(24);
                break;
            case NodeKind.PageLink:
                stream.WriteInt(25);
                break;
            // Tag 26 is followed by the name string, which Read consumes in the same position.
            case NodeKind.Unknown(var name):
                stream.WriteInt(26);
                FfiConverterString.INSTANCE.Write(name, stream);
                break;
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeNodeKind.Write()", value));
        }
    }
}

/// <summary>
/// Handles the two-member PageKind enum, with Canvas as 1 and Document as 2.
/// </summary>
internal class FfiConverterTypePageKind: FfiConverterRustBuffer<PageKind> {
    public static FfiConverterTypePageKind INSTANCE = new FfiConverterTypePageKind();

    /// <summary>
    /// Only the tags 1 and 2 are accepted; any other integer throws InternalException.
    /// </summary>
    public override PageKind Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            case 1: return PageKind.Canvas;
            case 2: return PageKind.Document;
            default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypePageKind.Read()", value));
        }
    }

    /// <summary>
    /// Returns 4 for any input without checking it, so an out-of-range enum value passes sizing and
    /// only fails later in Write.
    /// </summary>
    public override int AllocationSize(PageKind value) {
        return 4;
    }

    /// <summary>
    /// Switches on the enum's named members, so an integer cast to PageKind that matches neither
    /// member reaches the default case and throws.
    /// </summary>
    public override void Write(PageKind value, BigEndianStream stream) {
        switch (value) {
            case PageKind.Canvas:
                stream.WriteInt(1);
                break;
            case PageKind.Document:
                stream.WriteInt(2);
                break;
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypePageKind.Write()", value));
        }
    }
}

/// <summary>
/// Error type whose cases are nested subclasses; the private constructors mean instances can be
/// created only through those subclasses, and Closed is the only one.
/// </summary>
public class PageUndoException: UniffiException {
    private PageUndoException() {}
    private PageUndoException(string Message): base(Message) {}

    // Each variant is a nested class
    // Flat enums carries a string error message, so no special implementation is necessary.
    public class Closed: PageUndoException {
        /// <summary>
        /// Closed carries no fields, so its wire form is just the tag 1.
        /// </summary>
        public Closed(): base() {}
    }
}

/// <summary>
/// Encodes PageUndoException cases with the same tag scheme as the enum converters, and also
/// implements CallStatusErrorHandler for that exception type.
/// </summary>
class FfiConverterTypePageUndoError : FfiConverterRustBuffer<PageUndoException>, CallStatusErrorHandler<PageUndoException> {
    public static FfiConverterTypePageUndoError INSTANCE = new FfiConverterTypePageUndoError();

    /// <summary>
    /// Turns tag 1 into a new Closed instance; any other tag throws InternalException, not a
    /// PageUndoException.
    /// </summary>
    public override PageUndoException Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            case 1: return new PageUndoException.Closed();
            default: throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypePageUndoError.Read()", value));
        }
    }

    /// <summary>
    /// Closed is sized at 4 bytes for its tag; any other object, including null, throws.
    /// </summary>
    public override int AllocationSize(PageUndoException value) {
        switch(value) {
            case PageUndoException.Closed: {
                return 4;
            }
            default: throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypePageUndoError.AllocationSize()", value));
        }
    }

    /// <summary>
    /// Writes only the tag, because Closed has no payload for Read to consume.
    /// </summary>
    public override void Write(PageUndoException value, BigEndianStream stream) {
        switch (value) {
            case PageUndoException.Closed:
                stream.WriteInt(1);
                break;
            default:
                throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypePageUndoError.Write()", value));
        }
    }
}

/// <summary>
/// Handles PickHit as 1 Outside, 2 Pick and 3 Selection, with a fixed 4-byte size.
/// </summary>
internal class FfiConverterTypePickHit: FfiConverterRustBuffer<PickHit> {
    public static FfiConverterTypePickHit INSTANCE = new FfiConverterTypePickHit();

    /// <summary>
    /// Tags are checked one by one; for example, 3 gives Selection and 0 or 4 throws.
    /// </summary>
    public override PickHit Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            case 1: return PickHit.Outside;
            case 2: return PickHit.Pick;
            case 3: return PickHit.Selection;
            default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypePickHit.Read()", value));
        }
    }

    /// <summary>
    /// No validation happens here; an unlisted value is rejected only in Write.
    /// </summary>
    public override int AllocationSize(PickHit value) {
        return 4;
    }

    public override void Write(PickHit value, BigEndianStream stream) {
        switch (value) {
            case PickHit.Outside:
                stream.WriteInt(1);
                break;
            case PickHit.Pick:
                stream.WriteInt(2);
                break;
            case PickHit.Selection:
                stream.WriteInt(3);
                break;
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypePickHit.Write()", value));
        }
    }
}

/// <summary>
/// Handles QuickAddKind with tags 1 to 7, in order Date, Time, Priority, Recurrence, Assignee, Tag
/// and Team.
/// </summary>
internal class FfiConverterTypeQuickAddKind: FfiConverterRustBuffer<QuickAddKind> {
    public static FfiConverterTypeQuickAddKind INSTANCE = new FfiConverterTypeQuickAddKind();

    /// <summary>
    /// Any tag outside 1 to 7 throws InternalException, which stops the rest of the stream from
    /// being read with a misaligned position.
    /// </summary>
    public override QuickAddKind Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            case 1: return QuickAddKind.Date;
            case 2: return QuickAddKind.Time;
            case 3: return QuickAddKind.Priority;
            case 4: return QuickAddKind.Recurrence;
            case 5: return QuickAddKind.Assignee;
            case 6: return QuickAddKind.Tag;
            case 7: return QuickAddKind.Team;
            default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeQuickAddKind.Read()", value));
        }
    }

    /// <summary>
    /// Every member takes only its 4-byte tag, so the size does not depend on the value.
    /// </summary>
    public override int AllocationSize(QuickAddKind value) {
        return 4;
    }

    /// <summary>
    /// The numbers here must match the Read table exactly; for example, Team writes 7 and Read maps
    /// 7 back to Team.
    /// </summary>
    public override void Write(QuickAddKind value, BigEndianStream stream) {
        switch (value) {
            case QuickAddKind.Date:
                stream.WriteInt(1);
                break;
            case QuickAddKind.Time:
                stream.WriteInt(2);
                break;
            case QuickAddKind.Priority:
                stream.WriteInt(3);
                break;
            case QuickAddKind.Recurrence:
                stream.WriteInt(4);
                break;
            case QuickAddKind.Assignee:
                stream.WriteInt(5);
                break;
            case QuickAddKind.Tag:
                stream.WriteInt(6);
                break;
            case QuickAddKind.Team:
                stream.WriteInt(7);
                break;
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeQuickAddKind.Write()", value));
        }
    }
}




/// <summary>
/// A closed family of reminder choices modeled as nested records, so two values are equal when they
/// are the same variant with equal fields.
/// </summary>
public record ReminderSpec: IEquatable<ReminderSpec>
{
    // Each variant is a nested class
    // Note: Equality compares the contents of the classes, e.g. `ReminderSpec::Counter{x} == ReminderSpec::Counter{x}`
    public record At(
        string  AtValue
        ) : ReminderSpec {}
    /// <summary>
    /// Stores the offset as an unsigned 32-bit count, so it cannot be negative.
    /// </summary>
    public record Before(
        uint  Minutes
        ) : ReminderSpec {}
}


/// <summary>
/// Encodes ReminderSpec as a tag, 1 for At and 2 for Before, followed by that variant's single
/// field.
/// </summary>
class FfiConverterTypeReminderSpec : FfiConverterRustBuffer<ReminderSpec> {
    public static FfiConverterRustBuffer<ReminderSpec> INSTANCE = new FfiConverterTypeReminderSpec();

    /// <summary>
    /// After the tag, reads a string for At or an unsigned 32-bit integer for Before, in that
    /// order.
    /// </summary>
    public override ReminderSpec Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            case 1: return new ReminderSpec.At(
                FfiConverterString.INSTANCE.Read(stream)
                );
            case 2: return new ReminderSpec.Before(
                FfiConverterUInt32.INSTANCE.Read(stream)
                );
            default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeReminderSpec.Read()", value));
        }
    }

    /// <summary>
    /// Adds the 4-byte tag to the size that the field's own converter reports.
    /// </summary>
    public override int AllocationSize(ReminderSpec value) {
        switch(value) {
            case ReminderSpec.At(var AtValue): {
                return 4
                    + FfiConverterString.INSTANCE.AllocationSize(AtValue);
            }
            // For example, Before(15) needs 4 bytes for the tag plus whatever
            // FfiConverterUInt32.AllocationSize reports for 15.
            case ReminderSpec.Before(var Minutes): {
                return 4
                    + FfiConverterUInt32.INSTANCE.AllocationSize(Minutes);
            }
            default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeReminderSpec.AllocationSize()", value));
        }
    }

    /// <summary>
    /// Writes the tag first and then the field through the same converter Read uses, so the bytes
    /// read back to an equal record.
    /// </summary>
    public override void Write(ReminderSpec value, BigEndianStream stream) {
        switch (value) {
            case ReminderSpec.At(var AtValue):
                stream.WriteInt(1);
                FfiConverterString.INSTANCE.Write(AtValue, stream);
                break;
            case ReminderSpec.Before(var Minutes):
                stream.WriteInt(2);
                FfiConverterUInt32.INSTANCE.Write(Minutes, stream);
                break;
            default:
                throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeReminderSpec.Write()", value));
        }
    }
}
}
