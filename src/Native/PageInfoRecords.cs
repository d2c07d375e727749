/*
 * Defines page records and, for PageHeading, PageInfo and PageInviteEntry, converters that move a
 * record through a big-endian byte stream one field at a time. In each converter, Read rebuilds
 * the record from consecutive reads, AllocationSize adds up the per-field byte sizes, and Write
 * emits the same fields. All three methods must list fields in the same order, since the stream
 * carries no field names and any change shifts every later field. Nested records and arrays are
 * delegated to other converters through their shared INSTANCE objects.
 */
namespace Jalrivio.Native;

public record PageHeading(
    string BoxId,
    uint Index,
    uint Level,
    string Text
);

internal class FfiConverterTypePageHeading : FfiConverterRustBuffer<PageHeading> {
    /// <summary>
    /// A single shared instance; the converter keeps no state of its own, so one object can serve
    /// every call.
    /// </summary>
    public static FfiConverterTypePageHeading INSTANCE = new FfiConverterTypePageHeading();

    public override PageHeading Read(BigEndianStream stream) {
        // C# evaluates constructor arguments left to right, so the stream is read as BoxId, Index,
        // Level, Text. Index and Level are both uint, so swapping their reads would compile and
        // quietly exchange the values.
        return new PageHeading(FfiConverterString.INSTANCE.Read(stream), FfiConverterUInt32.INSTANCE.Read(stream), FfiConverterUInt32.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
    }

    public override int AllocationSize(PageHeading value) {
        // Sums the byte sizes reported by the same converters Write uses, so the count matches
        // what Write will emit for this value.
        return FfiConverterString.INSTANCE.AllocationSize(value.BoxId) + FfiConverterUInt32.INSTANCE.AllocationSize(value.Index) + FfiConverterUInt32.INSTANCE.AllocationSize(value.Level) + FfiConverterString.INSTANCE.AllocationSize(value.Text);
    }

    /// <summary>
    /// This order is the layout Read expects: string, uint, uint, string.
    /// </summary>
    public override void Write(PageHeading value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.BoxId, stream);
        FfiConverterUInt32.INSTANCE.Write(value.Index, stream);
        FfiConverterUInt32.INSTANCE.Write(value.Level, stream);
        FfiConverterString.INSTANCE.Write(value.Text, stream);
    }
}

public record PageInfo(
    PageKind Kind,
    uint FormatVersion,
    bool NewerFormat,
    PageSettings Settings,
    PageBox[] Boxes,
    PageHeading[] Headings,
    string Text,
    string[] TaskIds,
    string[] MentionIds,
    bool HasInk,
    BoxContent[] Content
);

internal class FfiConverterTypePageInfo : FfiConverterRustBuffer<PageInfo> {
    public static FfiConverterTypePageInfo INSTANCE = new FfiConverterTypePageInfo();

    public override PageInfo Read(BigEndianStream stream) {
        // Eleven reads in declaration order. TaskIds and MentionIds are both string arrays read by
        // the same converter, so only their position tells them apart.
        return new PageInfo(FfiConverterTypePageKind.INSTANCE.Read(stream), FfiConverterUInt32.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream), FfiConverterTypePageSettings.INSTANCE.Read(stream), FfiConverterSequenceTypePageBox.INSTANCE.Read(stream), FfiConverterSequenceTypePageHeading.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterSequenceString.INSTANCE.Read(stream), FfiConverterSequenceString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream), FfiConverterSequenceTypeBoxContent.INSTANCE.Read(stream));
    }

    public override int AllocationSize(PageInfo value) {
        // Every field is counted through the same converter Write uses for it, including the
        // nested settings and the three record arrays.
        return FfiConverterTypePageKind.INSTANCE.AllocationSize(value.Kind) + FfiConverterUInt32.INSTANCE.AllocationSize(value.FormatVersion) + FfiConverterBoolean.INSTANCE.AllocationSize(value.NewerFormat) + FfiConverterTypePageSettings.INSTANCE.AllocationSize(value.Settings) + FfiConverterSequenceTypePageBox.INSTANCE.AllocationSize(value.Boxes) + FfiConverterSequenceTypePageHeading.INSTANCE.AllocationSize(value.Headings) + FfiConverterString.INSTANCE.AllocationSize(value.Text) + FfiConverterSequenceString.INSTANCE.AllocationSize(value.TaskIds) + FfiConverterSequenceString.INSTANCE.AllocationSize(value.MentionIds) + FfiConverterBoolean.INSTANCE.AllocationSize(value.HasInk) + FfiConverterSequenceTypeBoxContent.INSTANCE.AllocationSize(value.Content);
    }

    public override void Write(PageInfo value, BigEndianStream stream) {
        // Kind and Settings go through their own type converters. Every later field depends on
        // these writes keeping the order Read uses.
        FfiConverterTypePageKind.INSTANCE.Write(value.Kind, stream);
        FfiConverterUInt32.INSTANCE.Write(value.FormatVersion, stream);
        FfiConverterBoolean.INSTANCE.Write(value.NewerFormat, stream);
        FfiConverterTypePageSettings.INSTANCE.Write(value.Settings, stream);
        FfiConverterSequenceTypePageBox.INSTANCE.Write(value.Boxes, stream);
        FfiConverterSequenceTypePageHeading.INSTANCE.Write(value.Headings, stream);
        FfiConverterString.INSTANCE.Write(value.Text, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.TaskIds, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.MentionIds, stream);
        FfiConverterBoolean.INSTANCE.Write(value.HasInk, stream);
        FfiConverterSequenceTypeBoxContent.INSTANCE.Write(value.Content, stream);
    }
}

public record PageInviteEntry(
    string Email,
    bool CanEdit,
    string? ExpiresAt,
    string CreatedAt
);

internal class FfiConverterTypePageInviteEntry : FfiConverterRustBuffer<PageInviteEntry> {
    public static FfiConverterTypePageInviteEntry INSTANCE = new FfiConverterTypePageInviteEntry();

    public override PageInviteEntry Read(BigEndianStream stream) {
        // ExpiresAt is the only nullable field here, so it alone uses the optional-string
        // converter. The other three fields are read with plain converters.
        return new PageInviteEntry(FfiConverterString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream));
    }

    public override int AllocationSize(PageInviteEntry value) {
        return FfiConverterString.INSTANCE.AllocationSize(value.Email) + FfiConverterBoolean.INSTANCE.AllocationSize(value.CanEdit) + FfiConverterOptionalString.INSTANCE.AllocationSize(value.ExpiresAt) + FfiConverterString.INSTANCE.AllocationSize(value.CreatedAt);
    }

    public override void Write(PageInviteEntry value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Email, stream);
        FfiConverterBoolean.INSTANCE.Write(value.CanEdit, stream);
        // Written with the optional-string converter, matching how Read takes ExpiresAt back as a
        // string?.
        FfiConverterOptionalString.INSTANCE.Write(value.ExpiresAt, stream);
        FfiConverterString.INSTANCE.Write(value.CreatedAt, stream);
    }
}

/// <summary>
/// A positional record: the compiler generates value equality and a constructor whose parameters
/// follow this order.
/// </summary>
public record PageMeta(
    string Id,
    string SectionId,
    string Title,
    string Icon,
    double Position,
    string UpdatedAt,
    bool Locked
);
