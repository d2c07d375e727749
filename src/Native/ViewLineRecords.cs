/*
 * Defines four record types and, for each, a converter that turns the record into a big-endian
 * byte stream and back, one field at a time. Read, AllocationSize and Write in every converter
 * visit the fields in the same order. Each field is handed to the converter for its type: unsigned
 * integers, booleans, strings, optional strings, string sequences, sequences of other records, or
 * the mark kind. Decoding depends on that shared order, so Write must emit exactly what Read
 * expects. AllocationSize adds up the per-field sizes so a caller can size a buffer before
 * writing.
 */
namespace Jalrivio.Native;

/// <summary>
/// Marker, Checked, TaskId, AttrsJson, CalloutEmoji and CodeLanguage go through optional
/// converters, while Kind goes through the plain string converter. The last two parameters default
/// to null, so callers may omit them, but they are still written last on the wire.
/// </summary>
public record ViewLine(uint Offset, uint Len, uint Pos, bool IsText, string Kind, byte Level, string[] Containers, string Marker, System.Nullable<bool> Checked, string TaskId, ViewRun[] Runs, ViewAtom[] Atoms, string AttrsJson, string CalloutEmoji = default(string), string CodeLanguage = default(string));

internal class FfiConverterTypeViewLine : FfiConverterRustBuffer<ViewLine>
{
    /// <summary>
    /// A single shared converter, reached through this field rather than built per call.
    /// </summary>
    public static FfiConverterTypeViewLine INSTANCE = new FfiConverterTypeViewLine();
    public override ViewLine Read(BigEndianStream stream)
    {
        // C# evaluates arguments left to right in the order written, named ones included, so the
        // stream is consumed Offset, Len, Pos and onward to CodeLanguage. Reordering these
        // arguments would change which bytes feed which field.
        return new ViewLine(Offset: FfiConverterUInt32.INSTANCE.Read(stream), Len: FfiConverterUInt32.INSTANCE.Read(stream), Pos: FfiConverterUInt32.INSTANCE.Read(stream), IsText: FfiConverterBoolean.INSTANCE.Read(stream), Kind: FfiConverterString.INSTANCE.Read(stream), Level: FfiConverterUInt8.INSTANCE.Read(stream), Containers: FfiConverterSequenceString.INSTANCE.Read(stream), Marker: FfiConverterOptionalString.INSTANCE.Read(stream), Checked: FfiConverterOptionalBoolean.INSTANCE.Read(stream), TaskId: FfiConverterOptionalString.INSTANCE.Read(stream), Runs: FfiConverterSequenceTypeViewRun.INSTANCE.Read(stream), Atoms: FfiConverterSequenceTypeViewAtom.INSTANCE.Read(stream), AttrsJson: FfiConverterOptionalString.INSTANCE.Read(stream), CalloutEmoji: FfiConverterOptionalString.INSTANCE.Read(stream), CodeLanguage: FfiConverterOptionalString.INSTANCE.Read(stream));
    }

    public override int AllocationSize(ViewLine value)
    {
        // The total is the sum of each field's own size, with the fields in the same order as Read
        // and Write. A field added to the record must also be added here, or the buffer will be
        // sized too small.
        return FfiConverterUInt32.INSTANCE.AllocationSize(value.Offset) + FfiConverterUInt32.INSTANCE.AllocationSize(value.Len) + FfiConverterUInt32.INSTANCE.AllocationSize(value.Pos) + FfiConverterBoolean.INSTANCE.AllocationSize(value.IsText) + FfiConverterString.INSTANCE.AllocationSize(value.Kind) + FfiConverterUInt8.INSTANCE.AllocationSize(value.Level) + FfiConverterSequenceString.INSTANCE.AllocationSize(value.Containers) + FfiConverterOptionalString.INSTANCE.AllocationSize(value.Marker) + FfiConverterOptionalBoolean.INSTANCE.AllocationSize(value.Checked) + FfiConverterOptionalString.INSTANCE.AllocationSize(value.TaskId) + FfiConverterSequenceTypeViewRun.INSTANCE.AllocationSize(value.Runs) + FfiConverterSequenceTypeViewAtom.INSTANCE.AllocationSize(value.Atoms) + FfiConverterOptionalString.INSTANCE.AllocationSize(value.AttrsJson) + FfiConverterOptionalString.INSTANCE.AllocationSize(value.CalloutEmoji) + FfiConverterOptionalString.INSTANCE.AllocationSize(value.CodeLanguage);
    }

    /// <summary>
    /// The write order must match the Read order field for field. Any new field goes into the same
    /// position in all three methods.
    /// </summary>
    public override void Write(ViewLine value, BigEndianStream stream)
    {
        // The three uint fields come first, then the IsText flag, then the variable-length data.
        FfiConverterUInt32.INSTANCE.Write(value.Offset, stream);
        FfiConverterUInt32.INSTANCE.Write(value.Len, stream);
        FfiConverterUInt32.INSTANCE.Write(value.Pos, stream);
        FfiConverterBoolean.INSTANCE.Write(value.IsText, stream);
        FfiConverterString.INSTANCE.Write(value.Kind, stream);
        FfiConverterUInt8.INSTANCE.Write(value.Level, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.Containers, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Marker, stream);
        FfiConverterOptionalBoolean.INSTANCE.Write(value.Checked, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.TaskId, stream);
        FfiConverterSequenceTypeViewRun.INSTANCE.Write(value.Runs, stream);
        FfiConverterSequenceTypeViewAtom.INSTANCE.Write(value.Atoms, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.AttrsJson, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.CalloutEmoji, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.CodeLanguage, stream);
    }
}

/// <summary>
/// Kind is encoded through the ViewMarkKind converter, and Value through the optional string
/// converter.
/// </summary>
public record ViewMark(ViewMarkKind Kind, string Value);

internal class FfiConverterTypeViewMark : FfiConverterRustBuffer<ViewMark>
{
    public static FfiConverterTypeViewMark INSTANCE = new FfiConverterTypeViewMark();
    public override ViewMark Read(BigEndianStream stream)
    {
        // Kind is read before Value, the same order Write uses.
        return new ViewMark(Kind: FfiConverterTypeViewMarkKind.INSTANCE.Read(stream), Value: FfiConverterOptionalString.INSTANCE.Read(stream));
    }

    public override int AllocationSize(ViewMark value)
    {
        return FfiConverterTypeViewMarkKind.INSTANCE.AllocationSize(value.Kind) + FfiConverterOptionalString.INSTANCE.AllocationSize(value.Value);
    }

    public override void Write(ViewMark value, BigEndianStream stream)
    {
        FfiConverterTypeViewMarkKind.INSTANCE.Write(value.Kind, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Value, stream);
    }
}

/// <summary>
/// Two uint pairs, From/To and SelFrom/SelTo, written in exactly that order.
/// </summary>
public record ViewMarked(uint From, uint To, uint SelFrom, uint SelTo);

internal class FfiConverterTypeViewMarked : FfiConverterRustBuffer<ViewMarked>
{
    public static FfiConverterTypeViewMarked INSTANCE = new FfiConverterTypeViewMarked();
    public override ViewMarked Read(BigEndianStream stream)
    {
        return new ViewMarked(From: FfiConverterUInt32.INSTANCE.Read(stream), To: FfiConverterUInt32.INSTANCE.Read(stream), SelFrom: FfiConverterUInt32.INSTANCE.Read(stream), SelTo: FfiConverterUInt32.INSTANCE.Read(stream));
    }

    public override int AllocationSize(ViewMarked value)
    {
        // The size is the sum of four uint sizes, one for each field.
        return FfiConverterUInt32.INSTANCE.AllocationSize(value.From) + FfiConverterUInt32.INSTANCE.AllocationSize(value.To) + FfiConverterUInt32.INSTANCE.AllocationSize(value.SelFrom) + FfiConverterUInt32.INSTANCE.AllocationSize(value.SelTo);
    }

    public override void Write(ViewMarked value, BigEndianStream stream)
    {
        FfiConverterUInt32.INSTANCE.Write(value.From, stream);
        FfiConverterUInt32.INSTANCE.Write(value.To, stream);
        FfiConverterUInt32.INSTANCE.Write(value.SelFrom, stream);
        FfiConverterUInt32.INSTANCE.Write(value.SelTo, stream);
    }
}

/// <summary>
/// Anchor and Head are copied through as they are. Neither converter requires Anchor to be at most
/// Head, so a range in either direction survives a round trip.
/// </summary>
public record ViewRange(uint Anchor, uint Head);

internal class FfiConverterTypeViewRange : FfiConverterRustBuffer<ViewRange>
{
    public static FfiConverterTypeViewRange INSTANCE = new FfiConverterTypeViewRange();
    public override ViewRange Read(BigEndianStream stream)
    {
        // Anchor is read before Head, matching Write below.
        return new ViewRange(Anchor: FfiConverterUInt32.INSTANCE.Read(stream), Head: FfiConverterUInt32.INSTANCE.Read(stream));
    }

    public override int AllocationSize(ViewRange value)
    {
        return FfiConverterUInt32.INSTANCE.AllocationSize(value.Anchor) + FfiConverterUInt32.INSTANCE.AllocationSize(value.Head);
    }

    public override void Write(ViewRange value, BigEndianStream stream)
    {
        // Anchor is written first. Swapping these two lines would exchange the two ends of every
        // decoded range.
        FfiConverterUInt32.INSTANCE.Write(value.Anchor, stream);
        FfiConverterUInt32.INSTANCE.Write(value.Head, stream);
    }
}
