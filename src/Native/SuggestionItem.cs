/*
 * A record of four strings, Id, Label, Description and Icon, serialized through a BigEndianStream
 * with the shared string converter for every field. Read, AllocationSize and Write each walk the
 * fields in declaration order, so the three methods agree on layout.
 */
using Microsoft.Windows.ApplicationModel.Resources;
using Microsoft.UI.Xaml;

#pragma warning disable 168
namespace Jalrivio.Native {
public record SuggestionItem(
    string Id, 
    string Label, 
    string Description, 
    string Icon
) {}
internal class FfiConverterTypeSuggestionItem: FfiConverterRustBuffer<Jalrivio.Native.SuggestionItem> {
    public static FfiConverterTypeSuggestionItem INSTANCE = new FfiConverterTypeSuggestionItem();

    /// <summary>
    /// With four strings of one type, nothing in the stream marks which is which; position alone
    /// does, so reordering these reads without changing Write would put, for example, the Label
    /// value into Id.
    /// </summary>
    public override Jalrivio.Native.SuggestionItem Read(BigEndianStream stream) {
        return new Jalrivio.Native.SuggestionItem(
            Id: FfiConverterString.INSTANCE.Read(stream),
            Label: FfiConverterString.INSTANCE.Read(stream),
            Description: FfiConverterString.INSTANCE.Read(stream),
            Icon: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(Jalrivio.Native.SuggestionItem value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Id) +
            FfiConverterString.INSTANCE.AllocationSize(value.Label) +
            FfiConverterString.INSTANCE.AllocationSize(value.Description) +
            FfiConverterString.INSTANCE.AllocationSize(value.Icon);
    }

    public override void Write(Jalrivio.Native.SuggestionItem value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Id, stream);
        FfiConverterString.INSTANCE.Write(value.Label, stream);
        FfiConverterString.INSTANCE.Write(value.Description, stream);
        FfiConverterString.INSTANCE.Write(value.Icon, stream);
    }

}
}
#pragma warning restore 168
