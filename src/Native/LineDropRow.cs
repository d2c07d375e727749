/*
 * Holds a row as two unsigned 32-bit values and a string array, and converts it to and from a
 * big-endian buffer shared with native code. Read, Write and AllocationSize handle the same three
 * fields in the same order, and the byte layout depends on that order.
 */
namespace Jalrivio.Native;

public record LineDropRow(uint Offset, uint End, string[] Containers);

internal class FfiConverterTypeLineDropRow : FfiConverterRustBuffer<LineDropRow>
{
    public static FfiConverterTypeLineDropRow INSTANCE = new FfiConverterTypeLineDropRow();

    public override LineDropRow Read(BigEndianStream stream)
    {
        var offset = FfiConverterUInt32.INSTANCE.Read(stream);
        var end = FfiConverterUInt32.INSTANCE.Read(stream);
        var containers = FfiConverterSequenceString.INSTANCE.Read(stream);
        return new LineDropRow(offset, end, containers);
    }

    /// <summary>
    /// Sums each field's encoded size, so it must count exactly the fields that Write emits.
    /// </summary>
    public override int AllocationSize(LineDropRow value) =>
        FfiConverterUInt32.INSTANCE.AllocationSize(value.Offset)
        + FfiConverterUInt32.INSTANCE.AllocationSize(value.End)
        + FfiConverterSequenceString.INSTANCE.AllocationSize(value.Containers);

    public override void Write(LineDropRow value, BigEndianStream stream)
    {
        FfiConverterUInt32.INSTANCE.Write(value.Offset, stream);
        FfiConverterUInt32.INSTANCE.Write(value.End, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.Containers, stream);
    }
}
