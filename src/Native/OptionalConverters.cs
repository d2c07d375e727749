/*
 * Converts optional values to and from a byte stream by putting a tag byte in front of each one.
 * Write emits 0 for null, or 1 followed by the value's own encoding from the matching non-optional
 * converter, and Read reverses that. Each class pairs one element type with that converter and
 * repeats the same three steps, so Read, Write and AllocationSize must agree for every type.
 * AllocationSize reports the tag byte plus the inner converter's size, which is exactly what Write
 * puts on the stream. Every class exposes one static INSTANCE and holds no other state.
 */
using System;
using Jalrivio.Native;


namespace Jalrivio.Native {
/// <summary>
/// Handles Int32?. The nullable value type is unwrapped before the inner converter sees it, so
/// FfiConverterInt32 only ever handles a real number and never has to deal with absence.
/// </summary>
internal class FfiConverterOptionalInt32: FfiConverterRustBuffer<Int32?> {
    /// <summary>
    /// Single shared converter reached through this field. The class has no instance fields, so one
    /// object can serve every call.
    /// </summary>
    public static FfiConverterOptionalInt32 INSTANCE = new FfiConverterOptionalInt32();
    

    /// <summary>
    /// The tag byte is consumed first, which leaves the stream at the start of the inner encoding
    /// when FfiConverterInt32 takes over. A tag of 0 yields null; any other tag value, not only 1,
    /// is treated as present.
    /// </summary>
    public override Int32? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterInt32.INSTANCE.Read(stream);
    }

    /// <summary>
    /// Worked sizes: null gives 1, just the tag. A present value gives 1 plus the inner converter's
    /// size, so if that converter reports n bytes the result is n + 1. Zero is a present value and
    /// takes the second branch.
    /// </summary>
    public override int AllocationSize(Int32? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterInt32.INSTANCE.AllocationSize((Int32)value);
        }
    }

    /// <summary>
    /// Layout is tag then payload. Null writes the single byte 0; a value writes 1 and then its
    /// inner encoding, which is the layout Read expects.
    /// </summary>
    public override void Write(Int32? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            // The cast takes the value out of the Nullable<Int32>. It cannot throw here because a
            // null value has already been routed to the other branch.
            FfiConverterInt32.INSTANCE.Write((Int32)value, stream);
        }
    }
}

/// <summary>
/// Same tag-byte scheme for Int64?. Using FfiConverterInt64 on both the read and write side keeps
/// the payload width consistent.
/// </summary>
internal class FfiConverterOptionalInt64: FfiConverterRustBuffer<Int64?> {
    public static FfiConverterOptionalInt64 INSTANCE = new FfiConverterOptionalInt64();
    

    /// <summary>
    /// A zero tag returns at once without reading further bytes, so a null Int64? occupies exactly
    /// one byte in the stream.
    /// </summary>
    public override Int64? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterInt64.INSTANCE.Read(stream);
    }

    /// <summary>
    /// The size must match what Write emits: 1 for null, otherwise 1 plus the inner converter's
    /// count for the unwrapped number.
    /// </summary>
    public override int AllocationSize(Int64? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterInt64.INSTANCE.AllocationSize((Int64)value);
        }
    }

    /// <summary>
    /// The tag must be written before the payload, because Read decides whether to read a payload
    /// at all from that first byte.
    /// </summary>
    public override void Write(Int64? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterInt64.INSTANCE.Write((Int64)value, stream);
        }
    }
}

/// <summary>
/// Handles float?. Any float value, including zero or NaN, counts as present and gets tag 1; only a
/// null float? gets tag 0.
/// </summary>
internal class FfiConverterOptionalFloat: FfiConverterRustBuffer<float?> {
    public static FfiConverterOptionalFloat INSTANCE = new FfiConverterOptionalFloat();
    

    /// <summary>
    /// Read consumes one tag byte and then hands the rest to FfiConverterFloat. On a zero tag the
    /// next byte in the stream belongs to whatever was written after this value.
    /// </summary>
    public override float? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterFloat.INSTANCE.Read(stream);
    }

    /// <summary>
    /// If FfiConverterFloat reports n bytes for the value, the result is n + 1; a null always costs
    /// 1.
    /// </summary>
    public override int AllocationSize(float? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterFloat.INSTANCE.AllocationSize((float)value);
        }
    }

    /// <summary>
    /// The (float) cast unwraps the nullable, and the preceding null check guarantees it has a
    /// value.
    /// </summary>
    public override void Write(float? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterFloat.INSTANCE.Write((float)value, stream);
        }
    }
}

/// <summary>
/// Handles double? the same way. The payload bytes come entirely from FfiConverterDouble; this
/// class adds only the presence byte.
/// </summary>
internal class FfiConverterOptionalDouble: FfiConverterRustBuffer<double?> {
    public static FfiConverterOptionalDouble INSTANCE = new FfiConverterOptionalDouble();
    

    /// <summary>
    /// Because tags are positional and unlabelled, several optionals written in sequence must be
    /// read back in the same order.
    /// </summary>
    public override double? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterDouble.INSTANCE.Read(stream);
    }

    /// <summary>
    /// Worked example: a present double whose inner size is n yields n + 1; null yields 1.
    /// </summary>
    public override int AllocationSize(double? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterDouble.INSTANCE.AllocationSize((double)value);
        }
    }

    /// <summary>
    /// Writes 0 alone for null, so no payload follows and Read must not try to read one.
    /// </summary>
    public override void Write(double? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterDouble.INSTANCE.Write((double)value, stream);
        }
    }
}

/// <summary>
/// Handles bool?. A false value is still present, so it writes tag 1 before the inner boolean
/// encoding, keeping false and null distinct in the stream.
/// </summary>
internal class FfiConverterOptionalBoolean: FfiConverterRustBuffer<bool?> {
    public static FfiConverterOptionalBoolean INSTANCE = new FfiConverterOptionalBoolean();
    

    /// <summary>
    /// Only the tag decides between null and a value. The boolean payload itself is interpreted by
    /// FfiConverterBoolean.
    /// </summary>
    public override bool? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterBoolean.INSTANCE.Read(stream);
    }

    /// <summary>
    /// Null costs 1 byte; true or false costs 1 plus whatever FfiConverterBoolean reports.
    /// </summary>
    public override int AllocationSize(bool? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterBoolean.INSTANCE.AllocationSize((bool)value);
        }
    }

    /// <summary>
    /// Presence and the boolean value are written as two separate pieces: first the tag, then the
    /// inner encoding.
    /// </summary>
    public override void Write(bool? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterBoolean.INSTANCE.Write((bool)value, stream);
        }
    }
}

/// <summary>
/// Handles string?. An empty string is not null, so it takes the present branch and is written with
/// tag 1, staying distinct from null.
/// </summary>
internal class FfiConverterOptionalString: FfiConverterRustBuffer<string?> {
    public static FfiConverterOptionalString INSTANCE = new FfiConverterOptionalString();
    

    /// <summary>
    /// A non-zero tag hands the stream to FfiConverterString, which reads the string's own encoding
    /// that follows the tag.
    /// </summary>
    public override string? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterString.INSTANCE.Read(stream);
    }

    /// <summary>
    /// The (string) cast only drops the nullable annotation; no conversion happens, and the null
    /// check above guarantees a non-null reference.
    /// </summary>
    public override int AllocationSize(string? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterString.INSTANCE.AllocationSize((string)value);
        }
    }

    /// <summary>
    /// Null strings write just the 0 tag. Any other string writes 1 and its inner encoding, whose
    /// length is counted by AllocationSize.
    /// </summary>
    public override void Write(string? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterString.INSTANCE.Write((string)value, stream);
        }
    }
}

/// <summary>
/// Handles byte[]?. An empty array is present: it writes tag 1 followed by whatever
/// FfiConverterByteArray emits for zero bytes, so it does not read back as null.
/// </summary>
internal class FfiConverterOptionalByteArray: FfiConverterRustBuffer<byte[]?> {
    public static FfiConverterOptionalByteArray INSTANCE = new FfiConverterOptionalByteArray();
    

    /// <summary>
    /// Reads the presence tag, then lets the array converter read the array's own encoding from the
    /// same stream position.
    /// </summary>
    public override byte[]? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterByteArray.INSTANCE.Read(stream);
    }

    /// <summary>
    /// Total size is the tag plus the inner size for the array; for null it is the tag alone.
    /// </summary>
    public override int AllocationSize(byte[]? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterByteArray.INSTANCE.AllocationSize((byte[])value);
        }
    }

    /// <summary>
    /// The cast to byte[] changes only the nullable annotation, and the array reference itself is
    /// passed on to the inner converter.
    /// </summary>
    public override void Write(byte[]? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterByteArray.INSTANCE.Write((byte[])value, stream);
        }
    }
}

/// <summary>
/// Optional AccountTree. The value's contents are encoded entirely by FfiConverterTypeAccountTree;
/// this class contributes only the leading presence byte.
/// </summary>
internal class FfiConverterOptionalTypeAccountTree: FfiConverterRustBuffer<AccountTree?> {
    public static FfiConverterOptionalTypeAccountTree INSTANCE = new FfiConverterOptionalTypeAccountTree();
    

    /// <summary>
    /// On tag 0 this returns null without invoking the inner reader; otherwise the inner reader
    /// consumes the value's bytes that follow the tag.
    /// </summary>
    public override AccountTree? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeAccountTree.INSTANCE.Read(stream);
    }

    /// <summary>
    /// The size stays in step with Write: 1 for null, or 1 plus the inner converter's count.
    /// </summary>
    public override int AllocationSize(AccountTree? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeAccountTree.INSTANCE.AllocationSize((AccountTree)value);
        }
    }

    public override void Write(AccountTree? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeAccountTree.INSTANCE.Write((AccountTree)value, stream);
        }
    }
}

/// <summary>
/// Optional BlockSlice, using the same presence byte followed by FfiConverterTypeBlockSlice's
/// encoding when a value is present.
/// </summary>
internal class FfiConverterOptionalTypeBlockSlice: FfiConverterRustBuffer<BlockSlice?> {
    public static FfiConverterOptionalTypeBlockSlice INSTANCE = new FfiConverterOptionalTypeBlockSlice();
    

    public override BlockSlice? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeBlockSlice.INSTANCE.Read(stream);
    }

    /// <summary>
    /// If FfiConverterTypeBlockSlice reports n bytes for the value, this returns n + 1.
    /// </summary>
    public override int AllocationSize(BlockSlice? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeBlockSlice.INSTANCE.AllocationSize((BlockSlice)value);
        }
    }

    /// <summary>
    /// Writing 1 and then the payload mirrors Read, which checks the tag before delegating.
    /// </summary>
    public override void Write(BlockSlice? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeBlockSlice.INSTANCE.Write((BlockSlice)value, stream);
        }
    }
}

/// <summary>
/// Optional EditorSuggestion. The inner converter is called only for a non-null value, so it never
/// receives null.
/// </summary>
internal class FfiConverterOptionalTypeEditorSuggestion: FfiConverterRustBuffer<EditorSuggestion?> {
    public static FfiConverterOptionalTypeEditorSuggestion INSTANCE = new FfiConverterOptionalTypeEditorSuggestion();
    

    /// <summary>
    /// Tag 0 means absent; any other tag byte sends the rest of the read to
    /// FfiConverterTypeEditorSuggestion.
    /// </summary>
    public override EditorSuggestion? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeEditorSuggestion.INSTANCE.Read(stream);
    }

    public override int AllocationSize(EditorSuggestion? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeEditorSuggestion.INSTANCE.AllocationSize((EditorSuggestion)value);
        }
    }

    public override void Write(EditorSuggestion? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeEditorSuggestion.INSTANCE.Write((EditorSuggestion)value, stream);
        }
    }
}

/// <summary>
/// Optional InkBounds. The tag and the inner encoding are written back to back, with no length or
/// label between them.
/// </summary>
internal class FfiConverterOptionalTypeInkBounds: FfiConverterRustBuffer<InkBounds?> {
    public static FfiConverterOptionalTypeInkBounds INSTANCE = new FfiConverterOptionalTypeInkBounds();
    

    public override InkBounds? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeInkBounds.INSTANCE.Read(stream);
    }

    /// <summary>
    /// Null contributes one byte; a present value contributes one byte plus its inner size.
    /// </summary>
    public override int AllocationSize(InkBounds? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeInkBounds.INSTANCE.AllocationSize((InkBounds)value);
        }
    }

    public override void Write(InkBounds? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeInkBounds.INSTANCE.Write((InkBounds)value, stream);
        }
    }
}

/// <summary>
/// Optional InkDrawItem. This follows the same encoding, so a stream position error in the inner
/// converter would also shift any later optional read from the same stream.
/// </summary>
internal class FfiConverterOptionalTypeInkDrawItem: FfiConverterRustBuffer<InkDrawItem?> {
    public static FfiConverterOptionalTypeInkDrawItem INSTANCE = new FfiConverterOptionalTypeInkDrawItem();
    

    public override InkDrawItem? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeInkDrawItem.INSTANCE.Read(stream);
    }

    public override int AllocationSize(InkDrawItem? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeInkDrawItem.INSTANCE.AllocationSize((InkDrawItem)value);
        }
    }

    /// <summary>
    /// Null writes byte 0 and stops; a value writes byte 1 and then its full inner encoding.
    /// </summary>
    public override void Write(InkDrawItem? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeInkDrawItem.INSTANCE.Write((InkDrawItem)value, stream);
        }
    }
}

/// <summary>
/// Optional InkEdit, wrapping FfiConverterTypeInkEdit with the one-byte presence tag.
/// </summary>
internal class FfiConverterOptionalTypeInkEdit: FfiConverterRustBuffer<InkEdit?> {
    public static FfiConverterOptionalTypeInkEdit INSTANCE = new FfiConverterOptionalTypeInkEdit();
    

    public override InkEdit? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeInkEdit.INSTANCE.Read(stream);
    }

    /// <summary>
    /// Worked example: a value whose inner encoding is n bytes gives n + 1; null gives 1.
    /// </summary>
    public override int AllocationSize(InkEdit? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeInkEdit.INSTANCE.AllocationSize((InkEdit)value);
        }
    }

    public override void Write(InkEdit? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeInkEdit.INSTANCE.Write((InkEdit)value, stream);
        }
    }
}

/// <summary>
/// Optional InkRect. Read and Write must agree on the 0 tag for absence, since Read treats only 0
/// as null.
/// </summary>
internal class FfiConverterOptionalTypeInkRect: FfiConverterRustBuffer<InkRect?> {
    public static FfiConverterOptionalTypeInkRect INSTANCE = new FfiConverterOptionalTypeInkRect();
    

    public override InkRect? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeInkRect.INSTANCE.Read(stream);
    }

    public override int AllocationSize(InkRect? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeInkRect.INSTANCE.AllocationSize((InkRect)value);
        }
    }

    public override void Write(InkRect? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeInkRect.INSTANCE.Write((InkRect)value, stream);
        }
    }
}

/// <summary>
/// Optional InkStrokeInfo, with the same tag-then-payload layout as the other converters here.
/// </summary>
internal class FfiConverterOptionalTypeInkStrokeInfo: FfiConverterRustBuffer<InkStrokeInfo?> {
    public static FfiConverterOptionalTypeInkStrokeInfo INSTANCE = new FfiConverterOptionalTypeInkStrokeInfo();
    

    public override InkStrokeInfo? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeInkStrokeInfo.INSTANCE.Read(stream);
    }

    /// <summary>
    /// The extra 1 accounts for the presence byte that Write always emits, whether or not a value
    /// follows.
    /// </summary>
    public override int AllocationSize(InkStrokeInfo? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeInkStrokeInfo.INSTANCE.AllocationSize((InkStrokeInfo)value);
        }
    }

    public override void Write(InkStrokeInfo? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeInkStrokeInfo.INSTANCE.Write((InkStrokeInfo)value, stream);
        }
    }
}

/// <summary>
/// Optional InvitedPage. The inner converter owns the value's layout; this class only decides
/// whether that layout appears at all.
/// </summary>
internal class FfiConverterOptionalTypeInvitedPage: FfiConverterRustBuffer<InvitedPage?> {
    public static FfiConverterOptionalTypeInvitedPage INSTANCE = new FfiConverterOptionalTypeInvitedPage();
    

    public override InvitedPage? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeInvitedPage.INSTANCE.Read(stream);
    }

    public override int AllocationSize(InvitedPage? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeInvitedPage.INSTANCE.AllocationSize((InvitedPage)value);
        }
    }

    /// <summary>
    /// The presence byte comes first so that Read can return null without consuming any payload.
    /// </summary>
    public override void Write(InvitedPage? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeInvitedPage.INSTANCE.Write((InvitedPage)value, stream);
        }
    }
}

/// <summary>
/// Optional LineDropGap, encoded as a tag byte plus, when present, FfiConverterTypeLineDropGap's
/// bytes.
/// </summary>
internal class FfiConverterOptionalTypeLineDropGap: FfiConverterRustBuffer<LineDropGap?> {
    public static FfiConverterOptionalTypeLineDropGap INSTANCE = new FfiConverterOptionalTypeLineDropGap();
    

    public override LineDropGap? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeLineDropGap.INSTANCE.Read(stream);
    }

    public override int AllocationSize(LineDropGap? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeLineDropGap.INSTANCE.AllocationSize((LineDropGap)value);
        }
    }

    public override void Write(LineDropGap? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeLineDropGap.INSTANCE.Write((LineDropGap)value, stream);
        }
    }
}

/// <summary>
/// Optional PageShareLink. A present value is written as tag 1 followed by its inner encoding.
/// </summary>
internal class FfiConverterOptionalTypePageShareLink: FfiConverterRustBuffer<PageShareLink?> {
    public static FfiConverterOptionalTypePageShareLink INSTANCE = new FfiConverterOptionalTypePageShareLink();
    

    public override PageShareLink? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypePageShareLink.INSTANCE.Read(stream);
    }

    /// <summary>
    /// For null this returns 1; otherwise it returns 1 plus the inner converter's size for the
    /// value.
    /// </summary>
    public override int AllocationSize(PageShareLink? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypePageShareLink.INSTANCE.AllocationSize((PageShareLink)value);
        }
    }

    public override void Write(PageShareLink? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypePageShareLink.INSTANCE.Write((PageShareLink)value, stream);
        }
    }
}

/// <summary>
/// Optional PendingTemplate, delegating the value's bytes to FfiConverterTypePendingTemplate after
/// the tag.
/// </summary>
internal class FfiConverterOptionalTypePendingTemplate: FfiConverterRustBuffer<PendingTemplate?> {
    public static FfiConverterOptionalTypePendingTemplate INSTANCE = new FfiConverterOptionalTypePendingTemplate();
    

    public override PendingTemplate? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypePendingTemplate.INSTANCE.Read(stream);
    }

    public override int AllocationSize(PendingTemplate? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypePendingTemplate.INSTANCE.AllocationSize((PendingTemplate)value);
        }
    }

    public override void Write(PendingTemplate? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypePendingTemplate.INSTANCE.Write((PendingTemplate)value, stream);
        }
    }
}

/// <summary>
/// Optional TableState. Any non-zero tag is read as present, so the payload must follow whenever
/// the tag is not 0.
/// </summary>
internal class FfiConverterOptionalTypeTableState: FfiConverterRustBuffer<TableState?> {
    public static FfiConverterOptionalTypeTableState INSTANCE = new FfiConverterOptionalTypeTableState();
    

    public override TableState? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeTableState.INSTANCE.Read(stream);
    }

    public override int AllocationSize(TableState? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeTableState.INSTANCE.AllocationSize((TableState)value);
        }
    }

    public override void Write(TableState? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeTableState.INSTANCE.Write((TableState)value, stream);
        }
    }
}

/// <summary>
/// Optional Task, resolved from the namespaces in scope here. It wraps FfiConverterTypeTask with
/// the presence byte.
/// </summary>
internal class FfiConverterOptionalTypeTask: FfiConverterRustBuffer<Task?> {
    public static FfiConverterOptionalTypeTask INSTANCE = new FfiConverterOptionalTypeTask();
    

    public override Task? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeTask.INSTANCE.Read(stream);
    }

    /// <summary>
    /// Size is the tag byte plus the inner size when present, or the tag alone for null.
    /// </summary>
    public override int AllocationSize(Task? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeTask.INSTANCE.AllocationSize((Task)value);
        }
    }

    public override void Write(Task? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeTask.INSTANCE.Write((Task)value, stream);
        }
    }
}

/// <summary>
/// Optional TaskClip, using the same presence byte scheme over FfiConverterTypeTaskClip.
/// </summary>
internal class FfiConverterOptionalTypeTaskClip: FfiConverterRustBuffer<TaskClip?> {
    public static FfiConverterOptionalTypeTaskClip INSTANCE = new FfiConverterOptionalTypeTaskClip();
    

    public override TaskClip? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeTaskClip.INSTANCE.Read(stream);
    }

    public override int AllocationSize(TaskClip? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeTaskClip.INSTANCE.AllocationSize((TaskClip)value);
        }
    }

    public override void Write(TaskClip? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeTaskClip.INSTANCE.Write((TaskClip)value, stream);
        }
    }
}

/// <summary>
/// Optional TaskDetail. The cast below drops the nullable annotation only after the null branch has
/// been ruled out.
/// </summary>
internal class FfiConverterOptionalTypeTaskDetail: FfiConverterRustBuffer<TaskDetail?> {
    public static FfiConverterOptionalTypeTaskDetail INSTANCE = new FfiConverterOptionalTypeTaskDetail();
    

    public override TaskDetail? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeTaskDetail.INSTANCE.Read(stream);
    }

    public override int AllocationSize(TaskDetail? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeTaskDetail.INSTANCE.AllocationSize((TaskDetail)value);
        }
    }

    public override void Write(TaskDetail? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeTaskDetail.INSTANCE.Write((TaskDetail)value, stream);
        }
    }
}

/// <summary>
/// Optional TaskNthWeekday, wrapping FfiConverterTypeTaskNthWeekday with the leading presence byte.
/// </summary>
internal class FfiConverterOptionalTypeTaskNthWeekday: FfiConverterRustBuffer<TaskNthWeekday?> {
    public static FfiConverterOptionalTypeTaskNthWeekday INSTANCE = new FfiConverterOptionalTypeTaskNthWeekday();
    

    public override TaskNthWeekday? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeTaskNthWeekday.INSTANCE.Read(stream);
    }

    public override int AllocationSize(TaskNthWeekday? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeTaskNthWeekday.INSTANCE.AllocationSize((TaskNthWeekday)value);
        }
    }

    public override void Write(TaskNthWeekday? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeTaskNthWeekday.INSTANCE.Write((TaskNthWeekday)value, stream);
        }
    }
}

/// <summary>
/// Optional TaskPlace. Read consumes the tag and then passes the stream on at the payload's first
/// byte.
/// </summary>
internal class FfiConverterOptionalTypeTaskPlace: FfiConverterRustBuffer<TaskPlace?> {
    public static FfiConverterOptionalTypeTaskPlace INSTANCE = new FfiConverterOptionalTypeTaskPlace();
    

    public override TaskPlace? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeTaskPlace.INSTANCE.Read(stream);
    }

    public override int AllocationSize(TaskPlace? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeTaskPlace.INSTANCE.AllocationSize((TaskPlace)value);
        }
    }

    public override void Write(TaskPlace? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeTaskPlace.INSTANCE.Write((TaskPlace)value, stream);
        }
    }
}

/// <summary>
/// Optional TaskRecurrence, with null stored as the single byte 0.
/// </summary>
internal class FfiConverterOptionalTypeTaskRecurrence: FfiConverterRustBuffer<TaskRecurrence?> {
    public static FfiConverterOptionalTypeTaskRecurrence INSTANCE = new FfiConverterOptionalTypeTaskRecurrence();
    

    public override TaskRecurrence? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeTaskRecurrence.INSTANCE.Read(stream);
    }

    public override int AllocationSize(TaskRecurrence? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeTaskRecurrence.INSTANCE.AllocationSize((TaskRecurrence)value);
        }
    }

    public override void Write(TaskRecurrence? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeTaskRecurrence.INSTANCE.Write((TaskRecurrence)value, stream);
        }
    }
}

/// <summary>
/// Optional TemplateContent. Its payload size comes from FfiConverterTypeTemplateContent, and
/// AllocationSize adds one byte for the tag.
/// </summary>
internal class FfiConverterOptionalTypeTemplateContent: FfiConverterRustBuffer<TemplateContent?> {
    public static FfiConverterOptionalTypeTemplateContent INSTANCE = new FfiConverterOptionalTypeTemplateContent();
    

    public override TemplateContent? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeTemplateContent.INSTANCE.Read(stream);
    }

    public override int AllocationSize(TemplateContent? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeTemplateContent.INSTANCE.AllocationSize((TemplateContent)value);
        }
    }

    public override void Write(TemplateContent? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeTemplateContent.INSTANCE.Write((TemplateContent)value, stream);
        }
    }
}

/// <summary>
/// Optional TextRange. A present range is written as tag 1 followed by the inner encoding.
/// </summary>
internal class FfiConverterOptionalTypeTextRange: FfiConverterRustBuffer<TextRange?> {
    public static FfiConverterOptionalTypeTextRange INSTANCE = new FfiConverterOptionalTypeTextRange();
    

    public override TextRange? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeTextRange.INSTANCE.Read(stream);
    }

    public override int AllocationSize(TextRange? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeTextRange.INSTANCE.AllocationSize((TextRange)value);
        }
    }

    public override void Write(TextRange? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeTextRange.INSTANCE.Write((TextRange)value, stream);
        }
    }
}

/// <summary>
/// Optional Tree, using the same 0/1 tag ahead of FfiConverterTypeTree's bytes.
/// </summary>
internal class FfiConverterOptionalTypeTree: FfiConverterRustBuffer<Tree?> {
    public static FfiConverterOptionalTypeTree INSTANCE = new FfiConverterOptionalTypeTree();
    

    public override Tree? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeTree.INSTANCE.Read(stream);
    }

    public override int AllocationSize(Tree? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeTree.INSTANCE.AllocationSize((Tree)value);
        }
    }

    public override void Write(Tree? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeTree.INSTANCE.Write((Tree)value, stream);
        }
    }
}

/// <summary>
/// Optional User. Null is stored as a single 0 byte, and a present value as 1 followed by the inner
/// encoding.
/// </summary>
internal class FfiConverterOptionalTypeUser: FfiConverterRustBuffer<User?> {
    public static FfiConverterOptionalTypeUser INSTANCE = new FfiConverterOptionalTypeUser();
    

    public override User? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeUser.INSTANCE.Read(stream);
    }

    public override int AllocationSize(User? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeUser.INSTANCE.AllocationSize((User)value);
        }
    }

    public override void Write(User? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeUser.INSTANCE.Write((User)value, stream);
        }
    }
}

/// <summary>
/// Optional ViewMarked. The payload appears only after a non-zero tag.
/// </summary>
internal class FfiConverterOptionalTypeViewMarked: FfiConverterRustBuffer<ViewMarked?> {
    public static FfiConverterOptionalTypeViewMarked INSTANCE = new FfiConverterOptionalTypeViewMarked();
    

    public override ViewMarked? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeViewMarked.INSTANCE.Read(stream);
    }

    public override int AllocationSize(ViewMarked? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeViewMarked.INSTANCE.AllocationSize((ViewMarked)value);
        }
    }

    public override void Write(ViewMarked? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeViewMarked.INSTANCE.Write((ViewMarked)value, stream);
        }
    }
}

/// <summary>
/// Optional ViewRange. Its AllocationSize, Write and Read agree on one tag byte plus the inner
/// converter's bytes.
/// </summary>
internal class FfiConverterOptionalTypeViewRange: FfiConverterRustBuffer<ViewRange?> {
    public static FfiConverterOptionalTypeViewRange INSTANCE = new FfiConverterOptionalTypeViewRange();
    

    public override ViewRange? Read(BigEndianStream stream) {
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterTypeViewRange.INSTANCE.Read(stream);
    }

    public override int AllocationSize(ViewRange? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterTypeViewRange.INSTANCE.AllocationSize((ViewRange)value);
        }
    }

    /// <summary>
    /// Null writes only the 0 byte; a value writes 1 and then FfiConverterTypeViewRange's encoding,
    /// matching what Read above consumes.
    /// </summary>
    public override void Write(ViewRange? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterTypeViewRange.INSTANCE.Write((ViewRange)value, stream);
        }
    }
}


}
