/*
 * Holds two strings, TaskId and Until, and converts the record to and from a BigEndianStream by
 * handing each field in turn to the shared string converter.
 */
using Microsoft.Windows.ApplicationModel.Resources;
using Microsoft.UI.Xaml;

#pragma warning disable 168
namespace Jalrivio.Native {
public record SnoozeResult(
    string TaskId, 
    string Until
) {}
internal class FfiConverterTypeSnoozeResult: FfiConverterRustBuffer<Jalrivio.Native.SnoozeResult> {
    public static FfiConverterTypeSnoozeResult INSTANCE = new FfiConverterTypeSnoozeResult();

    /// <summary>
    /// Both fields are strings, so only the read order tells TaskId from Until; it must stay the
    /// same as in Write or the two values swap silently.
    /// </summary>
    public override Jalrivio.Native.SnoozeResult Read(BigEndianStream stream) {
        return new Jalrivio.Native.SnoozeResult(
            TaskId: FfiConverterString.INSTANCE.Read(stream),
            Until: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(Jalrivio.Native.SnoozeResult value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.TaskId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Until);
    }

    public override void Write(Jalrivio.Native.SnoozeResult value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.TaskId, stream);
        FfiConverterString.INSTANCE.Write(value.Until, stream);
    }

}
}
#pragma warning restore 168
