/*
 * Returns the result of a markdown import, an optional title and an optional box id, converted to
 * and from a big-endian native buffer.
 */
namespace Jalrivio.Native;

public record MarkdownImported(string? Title, string? BoxId);

internal class FfiConverterTypeMarkdownImported : FfiConverterRustBuffer<MarkdownImported>
{
    public static FfiConverterTypeMarkdownImported INSTANCE = new FfiConverterTypeMarkdownImported();

    public override MarkdownImported Read(BigEndianStream stream)
    {
        // Both fields use the same optional-string converter, so only their order tells them
        // apart, and Title must come before BoxId on both sides.
        var title = FfiConverterOptionalString.INSTANCE.Read(stream);
        var boxId = FfiConverterOptionalString.INSTANCE.Read(stream);
        return new MarkdownImported(title, boxId);
    }

    public override int AllocationSize(MarkdownImported value) =>
        FfiConverterOptionalString.INSTANCE.AllocationSize(value.Title)
        + FfiConverterOptionalString.INSTANCE.AllocationSize(value.BoxId);

    public override void Write(MarkdownImported value, BigEndianStream stream)
    {
        FfiConverterOptionalString.INSTANCE.Write(value.Title, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.BoxId, stream);
    }
}
