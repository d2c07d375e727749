/*
 * Converts nullable values and arrays to and from the byte layout carried by a BigEndianStream.
 * Each optional converter writes one tag byte, 0 for absent and 1 for present, and hands the
 * payload to an inner converter; most of those inner converters are the array converters below, so
 * an optional array becomes a tag byte, a 4-byte count and then the items. Each array converter
 * writes an int count and then every element through a per-element converter, and reads them back
 * in that same index order. AllocationSize lets a caller size a buffer before calling Write, so
 * for every value it has to equal the number of bytes Write emits. Each converter is reached
 * through its static INSTANCE field.
 */
using System.Linq;

namespace Jalrivio.Native;

/// <summary>
/// Wraps the single-value TaskAudience converter, where every other optional converter in this file
/// wraps an array converter.
/// </summary>
internal class FfiConverterOptionalTypeTaskAudience : FfiConverterRustBuffer<TaskAudience?> {
    /// <summary>
    /// Shared instance that callers and other converters use; the class keeps no fields of its own,
    /// so one instance serves every call.
    /// </summary>
    public static FfiConverterOptionalTypeTaskAudience INSTANCE = new FfiConverterOptionalTypeTaskAudience();

    public override TaskAudience? Read(BigEndianStream stream) {
        // The tag byte is always consumed first, even for an absent value, so the stream ends up
        // positioned after this field in both cases.
        if (stream.ReadByte() == 0) {
            return null;
        }
        // Only a tag of 0 means absent, so any other tag value is read as present; the inner
        // converter then consumes the payload bytes that follow.
        return FfiConverterTypeTaskAudience.INSTANCE.Read(stream);
    }

    public override int AllocationSize(TaskAudience? value) {
        // An absent value costs just its tag: 1 byte.
        if (value == null) {
            return 1;
        } else {
            // A present value costs 1 tag byte plus the inner size. Write emits exactly these
            // bytes, and a mismatch would leave a buffer sized from this too small or too large.
            return 1 + FfiConverterTypeTaskAudience.INSTANCE.AllocationSize((TaskAudience)value);
        }
    }

    public override void Write(TaskAudience? value, BigEndianStream stream) {
        if (value == null) {
            // A null value is the tag alone with no payload, which matches the early return in
            // Read.
            stream.WriteByte(0);
        } else {
            // Tag 1 marks presence, and the payload has to follow it directly because Read hands
            // the next bytes to the inner converter.
            stream.WriteByte(1);
            FfiConverterTypeTaskAudience.INSTANCE.Write((TaskAudience)value, stream);
        }
    }
}

/// <summary>
/// A present value is tag 1 followed by the uint sequence layout. An empty array is therefore tag 1
/// with count 0 (1 + 4 = 5 bytes), which Read keeps apart from null, sent as tag 0 alone (1 byte).
/// </summary>
internal class FfiConverterOptionalSequenceUInt32 : FfiConverterRustBuffer<uint[]?> {
    public static FfiConverterOptionalSequenceUInt32 INSTANCE = new FfiConverterOptionalSequenceUInt32();

    public override uint[]? Read(BigEndianStream stream) {
        // Tag 0 yields null and no further bytes are read; any other tag goes on to read a count.
        if (stream.ReadByte() == 0) {
            return null;
        }
        // The sequence converter reads the count and the items, and returns an empty array when
        // the count is 0.
        return FfiConverterSequenceUInt32.INSTANCE.Read(stream);
    }

    public override int AllocationSize(uint[]? value) {
        if (value == null) {
            return 1;
        } else {
            // Example: {5, 7} costs 1 + 4 + the two element sizes reported by the uint converter.
            return 1 + FfiConverterSequenceUInt32.INSTANCE.AllocationSize((uint[])value);
        }
    }

    public override void Write(uint[]? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            // The tag comes before the count that the sequence converter writes, the same order in
            // which Read consumes them.
            stream.WriteByte(1);
            FfiConverterSequenceUInt32.INSTANCE.Write((uint[])value, stream);
        }
    }
}

/// <summary>
/// Follows the same tag-then-payload scheme for arrays of double. Null and an empty array stay
/// distinct on the wire (1 byte against 5 bytes).
/// </summary>
internal class FfiConverterOptionalSequenceDouble : FfiConverterRustBuffer<double[]?> {
    public static FfiConverterOptionalSequenceDouble INSTANCE = new FfiConverterOptionalSequenceDouble();

    public override double[]? Read(BigEndianStream stream) {
        // Tag 0 stops the read, so nothing after the tag belongs to this field.
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterSequenceDouble.INSTANCE.Read(stream);
    }

    public override int AllocationSize(double[]? value) {
        if (value == null) {
            return 1;
        } else {
            // The 1 here pays for the tag byte. The rest comes from the sequence converter: 4 for
            // the count plus each element's size.
            return 1 + FfiConverterSequenceDouble.INSTANCE.AllocationSize((double[])value);
        }
    }

    public override void Write(double[]? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            // Present: tag 1, then the count and the doubles in index order.
            stream.WriteByte(1);
            FfiConverterSequenceDouble.INSTANCE.Write((double[])value, stream);
        }
    }
}

/// <summary>
/// Optional array of strings. An absent array is distinct from an empty one, and each element's
/// size depends on the string converter.
/// </summary>
internal class FfiConverterOptionalSequenceString : FfiConverterRustBuffer<string[]?> {
    public static FfiConverterOptionalSequenceString INSTANCE = new FfiConverterOptionalSequenceString();

    public override string[]? Read(BigEndianStream stream) {
        // The same zero test as the other optional readers, so any nonzero tag counts as present.
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterSequenceString.INSTANCE.Read(stream);
    }

    public override int AllocationSize(string[]? value) {
        if (value == null) {
            return 1;
        } else {
            // String sizes vary by content, so this can't be worked out from the element count
            // alone; it sums what the string converter reports.
            return 1 + FfiConverterSequenceString.INSTANCE.AllocationSize((string[])value);
        }
    }

    public override void Write(string[]? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            // Tag 1 has to come first, because Read decides presence from this byte before it
            // reads the count.
            stream.WriteByte(1);
            FfiConverterSequenceString.INSTANCE.Write((string[])value, stream);
        }
    }
}

/// <summary>
/// Optional array of AccountTask, laid out as tag, count, then items through the AccountTask
/// sequence converter.
/// </summary>
internal class FfiConverterOptionalSequenceTypeAccountTask : FfiConverterRustBuffer<AccountTask[]?> {
    public static FfiConverterOptionalSequenceTypeAccountTask INSTANCE = new FfiConverterOptionalSequenceTypeAccountTask();

    public override AccountTask[]? Read(BigEndianStream stream) {
        // Absent arrays consist of the tag byte only.
        if (stream.ReadByte() == 0) {
            return null;
        }
        // Reads the count and each AccountTask in order, and leaves the stream after the last
        // item.
        return FfiConverterSequenceTypeAccountTask.INSTANCE.Read(stream);
    }

    public override int AllocationSize(AccountTask[]? value) {
        if (value == null) {
            return 1;
        } else {
            // Tag byte plus the sequence converter's total, which is itself 4 plus each item's
            // reported size.
            return 1 + FfiConverterSequenceTypeAccountTask.INSTANCE.AllocationSize((AccountTask[])value);
        }
    }

    public override void Write(AccountTask[]? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            // Presence tag, then the sequence layout that Read expects.
            stream.WriteByte(1);
            FfiConverterSequenceTypeAccountTask.INSTANCE.Write((AccountTask[])value, stream);
        }
    }
}

/// <summary>
/// Optional array of SnippetRun. Null and an empty array are both encodable and read back
/// differently.
/// </summary>
internal class FfiConverterOptionalSequenceTypeSnippetRun : FfiConverterRustBuffer<SnippetRun[]?> {
    public static FfiConverterOptionalSequenceTypeSnippetRun INSTANCE = new FfiConverterOptionalSequenceTypeSnippetRun();

    public override SnippetRun[]? Read(BigEndianStream stream) {
        // Tag 0 returns null without consuming any of the sequence bytes.
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterSequenceTypeSnippetRun.INSTANCE.Read(stream);
    }

    public override int AllocationSize(SnippetRun[]? value) {
        if (value == null) {
            return 1;
        } else {
            // Example: an empty array gives 1 + 4 = 5; null gives 1.
            return 1 + FfiConverterSequenceTypeSnippetRun.INSTANCE.AllocationSize((SnippetRun[])value);
        }
    }

    public override void Write(SnippetRun[]? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            // The tag precedes the count so the reader knows whether a count follows.
            stream.WriteByte(1);
            FfiConverterSequenceTypeSnippetRun.INSTANCE.Write((SnippetRun[])value, stream);
        }
    }
}

/// <summary>
/// Optional array of Task, the type declared in this program's code and resolved from this
/// namespace's scope, serialized through the matching sequence converter.
/// </summary>
internal class FfiConverterOptionalSequenceTypeTask : FfiConverterRustBuffer<Task[]?> {
    public static FfiConverterOptionalSequenceTypeTask INSTANCE = new FfiConverterOptionalSequenceTypeTask();

    public override Task[]? Read(BigEndianStream stream) {
        // A zero tag means the array was absent, and nothing more belongs to this value.
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterSequenceTypeTask.INSTANCE.Read(stream);
    }

    public override int AllocationSize(Task[]? value) {
        if (value == null) {
            return 1;
        } else {
            // One tag byte is added to the sequence size, which covers the 4-byte count and the
            // items.
            return 1 + FfiConverterSequenceTypeTask.INSTANCE.AllocationSize((Task[])value);
        }
    }

    public override void Write(Task[]? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            // Tag 1, then the count and the elements.
            stream.WriteByte(1);
            FfiConverterSequenceTypeTask.INSTANCE.Write((Task[])value, stream);
        }
    }
}

/// <summary>
/// Optional array of TaskDetail, using the same one-byte presence tag ahead of the sequence layout.
/// </summary>
internal class FfiConverterOptionalSequenceTypeTaskDetail : FfiConverterRustBuffer<TaskDetail[]?> {
    public static FfiConverterOptionalSequenceTypeTaskDetail INSTANCE = new FfiConverterOptionalSequenceTypeTaskDetail();

    public override TaskDetail[]? Read(BigEndianStream stream) {
        // Only the value 0 is treated as absent.
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterSequenceTypeTaskDetail.INSTANCE.Read(stream);
    }

    public override int AllocationSize(TaskDetail[]? value) {
        if (value == null) {
            return 1;
        } else {
            // The sum must match the bytes Write emits for the same array: 1 for the tag plus the
            // sequence size.
            return 1 + FfiConverterSequenceTypeTaskDetail.INSTANCE.AllocationSize((TaskDetail[])value);
        }
    }

    public override void Write(TaskDetail[]? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            // The presence tag is written before any payload.
            stream.WriteByte(1);
            FfiConverterSequenceTypeTaskDetail.INSTANCE.Write((TaskDetail[])value, stream);
        }
    }
}

/// <summary>
/// Optional array of TemplateSectionScope, wrapping its sequence converter with a presence tag.
/// </summary>
internal class FfiConverterOptionalSequenceTypeTemplateSectionScope : FfiConverterRustBuffer<TemplateSectionScope[]?> {
    public static FfiConverterOptionalSequenceTypeTemplateSectionScope INSTANCE = new FfiConverterOptionalSequenceTypeTemplateSectionScope();

    public override TemplateSectionScope[]? Read(BigEndianStream stream) {
        // Absent returns null after consuming exactly one byte.
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterSequenceTypeTemplateSectionScope.INSTANCE.Read(stream);
    }

    public override int AllocationSize(TemplateSectionScope[]? value) {
        if (value == null) {
            return 1;
        } else {
            // Null gives 1 byte; a present array gives 1 plus 4 plus its element sizes.
            return 1 + FfiConverterSequenceTypeTemplateSectionScope.INSTANCE.AllocationSize((TemplateSectionScope[])value);
        }
    }

    public override void Write(TemplateSectionScope[]? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            // The tag goes first and then the count, in the order Read consumes them.
            stream.WriteByte(1);
            FfiConverterSequenceTypeTemplateSectionScope.INSTANCE.Write((TemplateSectionScope[])value, stream);
        }
    }
}

/// <summary>
/// Optional array of TrashedPage in the tag-then-sequence layout.
/// </summary>
internal class FfiConverterOptionalSequenceTypeTrashedPage : FfiConverterRustBuffer<TrashedPage[]?> {
    public static FfiConverterOptionalSequenceTypeTrashedPage INSTANCE = new FfiConverterOptionalSequenceTypeTrashedPage();

    public override TrashedPage[]? Read(BigEndianStream stream) {
        // A zero tag returns null, and the stream moves forward by one byte only.
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterSequenceTypeTrashedPage.INSTANCE.Read(stream);
    }

    public override int AllocationSize(TrashedPage[]? value) {
        if (value == null) {
            return 1;
        } else {
            // Tag byte plus the sequence converter's size for the array.
            return 1 + FfiConverterSequenceTypeTrashedPage.INSTANCE.AllocationSize((TrashedPage[])value);
        }
    }

    public override void Write(TrashedPage[]? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            // Tag 1 signals that a count and items follow.
            stream.WriteByte(1);
            FfiConverterSequenceTypeTrashedPage.INSTANCE.Write((TrashedPage[])value, stream);
        }
    }
}

/// <summary>
/// Optional array of Workspace in the tag-then-sequence layout, so null and empty stay distinct.
/// </summary>
internal class FfiConverterOptionalSequenceTypeWorkspace : FfiConverterRustBuffer<Workspace[]?> {
    public static FfiConverterOptionalSequenceTypeWorkspace INSTANCE = new FfiConverterOptionalSequenceTypeWorkspace();

    public override Workspace[]? Read(BigEndianStream stream) {
        // The presence tag is checked before any count is read.
        if (stream.ReadByte() == 0) {
            return null;
        }
        return FfiConverterSequenceTypeWorkspace.INSTANCE.Read(stream);
    }

    public override int AllocationSize(Workspace[]? value) {
        if (value == null) {
            return 1;
        } else {
            // The tag byte is added to the sequence size: 4 for the count plus each Workspace's
            // reported size.
            return 1 + FfiConverterSequenceTypeWorkspace.INSTANCE.AllocationSize((Workspace[])value);
        }
    }

    public override void Write(Workspace[]? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            // The tag is written first, then the count, then each Workspace.
            stream.WriteByte(1);
            FfiConverterSequenceTypeWorkspace.INSTANCE.Write((Workspace[])value, stream);
        }
    }
}

/// <summary>
/// Array of uint with a length prefix: a 4-byte int count followed by each element in index order.
/// The optional converter above relies on this layout for its payload.
/// </summary>
internal class FfiConverterSequenceUInt32 : FfiConverterRustBuffer<uint[]> {
    public static FfiConverterSequenceUInt32 INSTANCE = new FfiConverterSequenceUInt32();

    public override uint[] Read(BigEndianStream stream) {
        // The count comes first and sets the array size before any element is read.
        var length = stream.ReadInt();
        if (length == 0) {
            // A zero count returns an empty array without reading any more bytes.
            return [];
        }
        // A negative count makes this array creation throw, so the read stops here before any
        // element is read.
        var res = new uint[length];
        for (var i = 0; i < length; i++) {
            // Elements are read from index 0 upward, and each one consumes its own bytes, so Write
            // has to emit them in that same order.
            res[i] = FfiConverterUInt32.INSTANCE.Read(stream);
        }
        return res;
    }

    public override int AllocationSize(uint[] value) {
        // The count always takes 4 bytes, whatever the number of elements.
        const int sizeForLength = 4;

        if (value == null) {
            // Null is sized as a bare count, which matches Write emitting a count of 0 for null.
            return sizeForLength;
        }

        // Enumerable.Sum over int is checked, so a total beyond int.MaxValue throws
        // OverflowException instead of wrapping around.
        var sizeForItems = value.Sum(item => FfiConverterUInt32.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(uint[] value, BigEndianStream stream) {
        if (value == null) {
            // Null goes out as count 0 and so reads back as an empty array, not null; only an
            // optional wrapper keeps null apart.
            stream.WriteInt(0);
        } else {
            // The real length is written first so Read can allocate before it reads the elements.
            stream.WriteInt(value.Length);
            value.ForEach(item => FfiConverterUInt32.INSTANCE.Write(item, stream));
        }
    }
}

/// <summary>
/// Array of float with a 4-byte count prefix followed by each element through the float converter.
/// </summary>
internal class FfiConverterSequenceFloat : FfiConverterRustBuffer<float[]> {
    public static FfiConverterSequenceFloat INSTANCE = new FfiConverterSequenceFloat();

    public override float[] Read(BigEndianStream stream) {
        // The count is read before any element and sets the array length.
        var length = stream.ReadInt();
        if (length == 0) {
            // A count of 0 returns an empty array and reads nothing further.
            return [];
        }
        var res = new float[length];
        for (var i = 0; i < length; i++) {
            // Index order here has to match the order Write uses for the elements.
            res[i] = FfiConverterFloat.INSTANCE.Read(stream);
        }
        return res;
    }

    public override int AllocationSize(float[] value) {
        const int sizeForLength = 4;

        if (value == null) {
            // Null costs only the 4-byte count, because Write sends count 0.
            return sizeForLength;
        }

        // A checked sum, so an oversized total throws instead of going negative.
        var sizeForItems = value.Sum(item => FfiConverterFloat.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(float[] value, BigEndianStream stream) {
        if (value == null) {
            // Null becomes count 0 and decodes as an empty array.
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Length);
            value.ForEach(item => FfiConverterFloat.INSTANCE.Write(item, stream));
        }
    }
}

/// <summary>
/// Array of double with a count prefix, and also the payload of the optional double converter
/// above.
/// </summary>
internal class FfiConverterSequenceDouble : FfiConverterRustBuffer<double[]> {
    public static FfiConverterSequenceDouble INSTANCE = new FfiConverterSequenceDouble();

    public override double[] Read(BigEndianStream stream) {
        // The count sets how many doubles are read next.
        var length = stream.ReadInt();
        if (length == 0) {
            // An empty sequence is only its count, so no element bytes are read.
            return [];
        }
        var res = new double[length];
        for (var i = 0; i < length; i++) {
            // Each double is read in index order by the shared double converter.
            res[i] = FfiConverterDouble.INSTANCE.Read(stream);
        }
        return res;
    }

    public override int AllocationSize(double[] value) {
        const int sizeForLength = 4;

        if (value == null) {
            // Null is sized as 4, the count alone, consistent with Write.
            return sizeForLength;
        }

        // Sums each element's reported size; the total is 4 plus this sum.
        var sizeForItems = value.Sum(item => FfiConverterDouble.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(double[] value, BigEndianStream stream) {
        if (value == null) {
            // A null array goes out as count 0 with no items.
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Length);
            value.ForEach(item => FfiConverterDouble.INSTANCE.Write(item, stream));
        }
    }
}

/// <summary>
/// Array of strings behind a count prefix; the element sizes vary and come from the string
/// converter.
/// </summary>
internal class FfiConverterSequenceString : FfiConverterRustBuffer<string[]> {
    public static FfiConverterSequenceString INSTANCE = new FfiConverterSequenceString();

    public override string[] Read(BigEndianStream stream) {
        // The count read here sets how many strings follow.
        var length = stream.ReadInt();
        if (length == 0) {
            // Count 0 yields an empty array at once.
            return [];
        }
        var res = new string[length];
        for (var i = 0; i < length; i++) {
            // Each string converter call consumes only that string's bytes, which leaves the
            // stream at the next one.
            res[i] = FfiConverterString.INSTANCE.Read(stream);
        }
        return res;
    }

    public override int AllocationSize(string[] value) {
        const int sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        // Adds up the string converter's size for each element, since string sizes depend on
        // content.
        var sizeForItems = value.Sum(item => FfiConverterString.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(string[] value, BigEndianStream stream) {
        if (value == null) {
            // Null writes only count 0, so the receiver sees an empty array.
            stream.WriteInt(0);
        } else {
            // The element count is written first, then each string in array order.
            stream.WriteInt(value.Length);
            value.ForEach(item => FfiConverterString.INSTANCE.Write(item, stream));
        }
    }
}

/// <summary>
/// Array of EditorSession with a 4-byte count prefix, each item through the EditorSession
/// converter.
/// </summary>
internal class FfiConverterSequenceTypeEditorSession : FfiConverterRustBuffer<EditorSession[]> {
    public static FfiConverterSequenceTypeEditorSession INSTANCE = new FfiConverterSequenceTypeEditorSession();

    public override EditorSession[] Read(BigEndianStream stream) {
        // The count is read before any session.
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var res = new EditorSession[length];
        for (var i = 0; i < length; i++) {
            // Sessions are decoded in index order to match Write.
            res[i] = FfiConverterTypeEditorSession.INSTANCE.Read(stream);
        }
        return res;
    }

    public override int AllocationSize(EditorSession[] value) {
        const int sizeForLength = 4;

        if (value == null) {
            // A null array is sized as the count alone.
            return sizeForLength;
        }

        // The total is 4 plus the size of each session.
        var sizeForItems = value.Sum(item => FfiConverterTypeEditorSession.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(EditorSession[] value, BigEndianStream stream) {
        if (value == null) {
            // Null becomes count 0 on the wire.
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Length);
            value.ForEach(item => FfiConverterTypeEditorSession.INSTANCE.Write(item, stream));
        }
    }
}

/// <summary>
/// Array of AccountPageHit: a count, then each hit through its converter in index order.
/// </summary>
internal class FfiConverterSequenceTypeAccountPageHit : FfiConverterRustBuffer<AccountPageHit[]> {
    public static FfiConverterSequenceTypeAccountPageHit INSTANCE = new FfiConverterSequenceTypeAccountPageHit();

    public override AccountPageHit[] Read(BigEndianStream stream) {
        // The count read here sets the array length.
        var length = stream.ReadInt();
        if (length == 0) {
            // Zero yields an empty array with no further reads.
            return [];
        }
        var res = new AccountPageHit[length];
        for (var i = 0; i < length; i++) {
            res[i] = FfiConverterTypeAccountPageHit.INSTANCE.Read(stream);
        }
        return res;
    }

    public override int AllocationSize(AccountPageHit[] value) {
        const int sizeForLength = 4;

        if (value == null) {
            // Null is sized at 4, matching the count 0 that Write emits.
            return sizeForLength;
        }

        // A checked int sum of the element sizes, added to the 4-byte count.
        var sizeForItems = value.Sum(item => FfiConverterTypeAccountPageHit.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(AccountPageHit[] value, BigEndianStream stream) {
        if (value == null) {
            // Null is sent as an empty sequence.
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Length);
            value.ForEach(item => FfiConverterTypeAccountPageHit.INSTANCE.Write(item, stream));
        }
    }
}

/// <summary>
/// Array of AccountTask with a count prefix, also used as the payload of the optional AccountTask
/// converter.
/// </summary>
internal class FfiConverterSequenceTypeAccountTask : FfiConverterRustBuffer<AccountTask[]> {
    public static FfiConverterSequenceTypeAccountTask INSTANCE = new FfiConverterSequenceTypeAccountTask();

    public override AccountTask[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var res = new AccountTask[length];
        for (var i = 0; i < length; i++) {
            // Each task is read in turn, in the order Write emitted them.
            res[i] = FfiConverterTypeAccountTask.INSTANCE.Read(stream);
        }
        return res;
    }

    public override int AllocationSize(AccountTask[] value) {
        const int sizeForLength = 4;

        if (value == null) {
            // Null costs 4 bytes, the count alone.
            return sizeForLength;
        }

        var sizeForItems = value.Sum(item => FfiConverterTypeAccountTask.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(AccountTask[] value, BigEndianStream stream) {
        if (value == null) {
            // Null writes count 0 and so decodes as an empty array.
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Length);
            value.ForEach(item => FfiConverterTypeAccountTask.INSTANCE.Write(item, stream));
        }
    }
}

/// <summary>
/// Array of ActivityEntry: a 4-byte count, then the entries in index order.
/// </summary>
internal class FfiConverterSequenceTypeActivityEntry : FfiConverterRustBuffer<ActivityEntry[]> {
    public static FfiConverterSequenceTypeActivityEntry INSTANCE = new FfiConverterSequenceTypeActivityEntry();

    public override ActivityEntry[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        // A zero count ends the read with an empty array.
        if (length == 0) {
            return [];
        }
        var res = new ActivityEntry[length];
        for (var i = 0; i < length; i++) {
            res[i] = FfiConverterTypeActivityEntry.INSTANCE.Read(stream);
        }
        return res;
    }

    public override int AllocationSize(ActivityEntry[] value) {
        const int sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        // Total = 4 + the sum of the entry sizes; the checked sum throws on overflow.
        var sizeForItems = value.Sum(item => FfiConverterTypeActivityEntry.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(ActivityEntry[] value, BigEndianStream stream) {
        if (value == null) {
            // Null goes out as count 0.
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Length);
            value.ForEach(item => FfiConverterTypeActivityEntry.INSTANCE.Write(item, stream));
        }
    }
}

/// <summary>
/// Array of AdminNotebook with the same count-prefixed layout.
/// </summary>
internal class FfiConverterSequenceTypeAdminNotebook : FfiConverterRustBuffer<AdminNotebook[]> {
    public static FfiConverterSequenceTypeAdminNotebook INSTANCE = new FfiConverterSequenceTypeAdminNotebook();

    public override AdminNotebook[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return [];
        }
        var res = new AdminNotebook[length];
        for (var i = 0; i < length; i++) {
            // Notebooks are decoded one after another from the current stream position.
            res[i] = FfiConverterTypeAdminNotebook.INSTANCE.Read(stream);
        }
        return res;
    }

    public override int AllocationSize(AdminNotebook[] value) {
        const int sizeForLength = 4;

        if (value == null) {
            // Null is sized as the bare count.
            return sizeForLength;
        }

        var sizeForItems = value.Sum(item => FfiConverterTypeAdminNotebook.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(AdminNotebook[] value, BigEndianStream stream) {
        if (value == null) {
            // A null array writes count 0 and no items.
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Length);
            value.ForEach(item => FfiConverterTypeAdminNotebook.INSTANCE.Write(item, stream));
        }
    }
}

/// <summary>
/// Array of AdminStatusCount with a count prefix and per-element conversion.
/// </summary>
internal class FfiConverterSequenceTypeAdminStatusCount : FfiConverterRustBuffer<AdminStatusCount[]> {
    public static FfiConverterSequenceTypeAdminStatusCount INSTANCE = new FfiConverterSequenceTypeAdminStatusCount();

    public override AdminStatusCount[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        // Count 0 returns an empty array.
        if (length == 0) {
            return [];
        }
        var res = new AdminStatusCount[length];
        for (var i = 0; i < length; i++) {
            res[i] = FfiConverterTypeAdminStatusCount.INSTANCE.Read(stream);
        }
        return res;
    }

    public override int AllocationSize(AdminStatusCount[] value) {
        const int sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        // The 4-byte count plus each element's reported size.
        var sizeForItems = value.Sum(item => FfiConverterTypeAdminStatusCount.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(AdminStatusCount[] value, BigEndianStream stream) {
        if (value == null) {
            // Null is encoded as an empty sequence.
            stream.WriteInt(0);
        } else {
            stream.WriteInt(value.Length);
            value.ForEach(item => FfiConverterTypeAdminStatusCount.INSTANCE.Write(item, stream));
        }
    }
}

/// <summary>
/// Array of AppNotification: a count, then each notification through its converter in index order.
/// </summary>
internal class FfiConverterSequenceTypeAppNotification : FfiConverterRustBuffer<AppNotification[]> {
    public static FfiConverterSequenceTypeAppNotification INSTANCE = new FfiConverterSequenceTypeAppNotification();

    public override AppNotification[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        // A zero count returns an empty array without reading further.
        if (length == 0) {
            return [];
        }
        var res = new AppNotification[length];
        for (var i = 0; i < length; i++) {
            res[i] = FfiConverterTypeAppNotification.INSTANCE.Read(stream);
        }
        return res;
    }

    public override int AllocationSize(AppNotification[] value) {
        const int sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        // The checked sum of the notification sizes, added to the 4-byte count.
        var sizeForItems = value.Sum(item => FfiConverterTypeAppNotification.INSTANCE.AllocationSize(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(AppNotification[] value, BigEndianStream stream) {
        if (value == null) {
            // Null writes count 0 and reads back as an empty array.
            stream.WriteInt(0);
        } else {
            // The count is written before the notifications, the order in which Read consumes
            // them.
            stream.WriteInt(value.Length);
            value.ForEach(item => FfiConverterTypeAppNotification.INSTANCE.Write(item, stream));
        }
    }
}
