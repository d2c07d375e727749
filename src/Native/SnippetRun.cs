/*
 * Pairs a Text string with a Matched flag and moves that record to and from a BigEndianStream,
 * with the converter reading, sizing and writing it field by field through the shared string and
 * boolean converters.
 */
using Microsoft.Windows.ApplicationModel.Resources;
using Microsoft.UI.Xaml;

#pragma warning disable 168
namespace Jalrivio.Native {
public record SnippetRun(
    string Text, 
    bool Matched
) {}
internal class FfiConverterTypeSnippetRun: FfiConverterRustBuffer<Jalrivio.Native.SnippetRun> {
    public static FfiConverterTypeSnippetRun INSTANCE = new FfiConverterTypeSnippetRun();

    /// <summary>
    /// Text is read before Matched, mirroring the order Write uses.
    /// </summary>
    public override Jalrivio.Native.SnippetRun Read(BigEndianStream stream) {
        return new Jalrivio.Native.SnippetRun(
            Text: FfiConverterString.INSTANCE.Read(stream),
            Matched: FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the two field sizes, so it stays in step with exactly what Write emits.
    /// </summary>
    public override int AllocationSize(Jalrivio.Native.SnippetRun value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Text) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Matched);
    }

    public override void Write(Jalrivio.Native.SnippetRun value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Text, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Matched, stream);
    }

}
}
#pragma warning restore 168
