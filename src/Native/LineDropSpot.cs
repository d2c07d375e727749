/*
 * Converts a spot to and from the big-endian buffer passed to native code, keeping its fields in
 * one fixed order: a string array, a flag and an optional hint.
 */
namespace Jalrivio.Native;

public record LineDropSpot(string[] Containers, bool NewList, string? Hint);

internal class FfiConverterTypeLineDropSpot : FfiConverterRustBuffer<LineDropSpot>
{
    public static FfiConverterTypeLineDropSpot INSTANCE = new FfiConverterTypeLineDropSpot();

    public override LineDropSpot Read(BigEndianStream stream)
    {
        var containers = FfiConverterSequenceString.INSTANCE.Read(stream);
        var newList = FfiConverterBoolean.INSTANCE.Read(stream);
        // Hint may be null, and the optional-string converter carries that absence. It must be
        // read in the same position where Write puts it, after the flag, or the fields no longer
        // line up.
        var hint = FfiConverterOptionalString.INSTANCE.Read(stream);
        return new LineDropSpot(containers, newList, hint);
    }

    public override int AllocationSize(LineDropSpot value) =>
        FfiConverterSequenceString.INSTANCE.AllocationSize(value.Containers)
        + FfiConverterBoolean.INSTANCE.AllocationSize(value.NewList)
        + FfiConverterOptionalString.INSTANCE.AllocationSize(value.Hint);

    public override void Write(LineDropSpot value, BigEndianStream stream)
    {
        FfiConverterSequenceString.INSTANCE.Write(value.Containers, stream);
        FfiConverterBoolean.INSTANCE.Write(value.NewList, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Hint, stream);
    }
}
