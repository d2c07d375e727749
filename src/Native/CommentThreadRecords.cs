
/*
 * Declares plain data records that cross the native boundary, and pairs each one with a converter
 * that encodes and decodes its fields to and from a big-endian stream. Each converter reads, sizes
 * and writes the record's fields in one fixed order, which is the record's constructor parameter
 * order. Nested values such as optional strings, string arrays, child records and enums are handed
 * to the matching shared converter instances. If a field is added, removed or reordered, all three
 * methods of its converter must change in step, or the bytes will be read into the wrong fields.
 */
namespace Jalrivio.Native;
public record CommentThread (
    string Id, 
    string PageId, 
    string WorkspaceId, 
    string Quote, 
    string CreatedBy, 
    string CreatedAt, 
    bool Resolved, 
    string? ResolvedAt, 
    string? ResolvedBy, 
    ThreadComment[] Comments
) {}
/// <summary>
/// Encodes a comment thread as six strings, a boolean, two optional strings and then the comment
/// sequence, in that order.
/// </summary>
class FfiConverterTypeCommentThread : FfiConverterRustBuffer<CommentThread> {
    /// <summary>
    /// Other converters, such as sequence converters for thread lists, reach this shared instance
    /// rather than building their own.
    /// </summary>
    public static FfiConverterTypeCommentThread INSTANCE = new FfiConverterTypeCommentThread();

    public override CommentThread Read(BigEndianStream stream) {
        // C# evaluates arguments left to right, so the stream is read in constructor parameter
        // order; this must match the order Write uses.
        return new CommentThread(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterBoolean.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterSequenceTypeThreadComment.INSTANCE.Read(stream));
    }

    /// <summary>
    /// The total is the sum of each field's encoded size and must cover exactly the fields that
    /// Write emits, nullable ones included.
    /// </summary>
    public override int AllocationSize(CommentThread value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Id) +
            FfiConverterString.INSTANCE.AllocationSize(value.PageId) +
            FfiConverterString.INSTANCE.AllocationSize(value.WorkspaceId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Quote) +
            FfiConverterString.INSTANCE.AllocationSize(value.CreatedBy) +
            FfiConverterString.INSTANCE.AllocationSize(value.CreatedAt) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Resolved) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.ResolvedAt) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.ResolvedBy) +
            FfiConverterSequenceTypeThreadComment.INSTANCE.AllocationSize(value.Comments);
    }

    /// <summary>
    /// The write order here mirrors the argument order in Read, so a value written and then read
    /// comes back field for field.
    /// </summary>
    public override void Write(CommentThread value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.PageId, stream);
            FfiConverterString.INSTANCE.Write(value.WorkspaceId, stream);
            FfiConverterString.INSTANCE.Write(value.Quote, stream);
            FfiConverterString.INSTANCE.Write(value.CreatedBy, stream);
            FfiConverterString.INSTANCE.Write(value.CreatedAt, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Resolved, stream);
            // The nullable resolution fields go through the optional-string converter, which
            // encodes both the null case and a present string.
            FfiConverterOptionalString.INSTANCE.Write(value.ResolvedAt, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.ResolvedBy, stream);
            // The comment array is written last and is delegated to the sequence converter, which
            // handles each element and the element count.
            FfiConverterSequenceTypeThreadComment.INSTANCE.Write(value.Comments, stream);
    }
}
/// <summary>
/// Scopes is a non-null string array, while the client URI and the last-used time may be null.
/// </summary>
public record ConnectedApp (
    string ClientId, 
    string Name, 
    string? ClientUri, 
    string[] Scopes, 
    string ConnectedAt, 
    string? LastUsedAt
) {}
class FfiConverterTypeConnectedApp : FfiConverterRustBuffer<ConnectedApp> {
    public static FfiConverterTypeConnectedApp INSTANCE = new FfiConverterTypeConnectedApp();

    public override ConnectedApp Read(BigEndianStream stream) {
        // The reads run in parameter order: two strings, an optional string, a string sequence, a
        // string and then an optional string.
        return new ConnectedApp(FfiConverterString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream), FfiConverterSequenceString.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream));
    }

    /// <summary>
    /// Each nullable field is sized by the optional converter, so a null value still adds its own
    /// encoded size to the total.
    /// </summary>
    public override int AllocationSize(ConnectedApp value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.ClientId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.ClientUri) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.Scopes) +
            FfiConverterString.INSTANCE.AllocationSize(value.ConnectedAt) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.LastUsedAt);
    }

    public override void Write(ConnectedApp value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.ClientId, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.ClientUri, stream);
            FfiConverterSequenceString.INSTANCE.Write(value.Scopes, stream);
            FfiConverterString.INSTANCE.Write(value.ConnectedAt, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.LastUsedAt, stream);
    }
}
/// <summary>
/// The node is recursive, because Children holds further ContentNode values, so one node can carry
/// a whole subtree.
/// </summary>
public record ContentNode (
    NodeKind Kind, 
    Attr[] Attrs, 
    TextRun[] Runs, 
    ContentNode[] Children, 
    string[] Markers
) {}
class FfiConverterTypeContentNode : FfiConverterRustBuffer<ContentNode> {
    public static FfiConverterTypeContentNode INSTANCE = new FfiConverterTypeContentNode();

    public override ContentNode Read(BigEndianStream stream) {
        // Reading Children goes back through the ContentNode sequence converter, so decoding
        // descends as deep as the tree does.
        return new ContentNode(FfiConverterTypeNodeKind.INSTANCE.Read(stream), FfiConverterSequenceTypeAttr.INSTANCE.Read(stream), FfiConverterSequenceTypeTextRun.INSTANCE.Read(stream), FfiConverterSequenceTypeContentNode.INSTANCE.Read(stream), FfiConverterSequenceString.INSTANCE.Read(stream));
    }

    /// <summary>
    /// For a node with nested children, this size includes the sizes of all its descendants through
    /// the sequence converter.
    /// </summary>
    public override int AllocationSize(ContentNode value) {
        return 
            FfiConverterTypeNodeKind.INSTANCE.AllocationSize(value.Kind) +
            FfiConverterSequenceTypeAttr.INSTANCE.AllocationSize(value.Attrs) +
            FfiConverterSequenceTypeTextRun.INSTANCE.AllocationSize(value.Runs) +
            FfiConverterSequenceTypeContentNode.INSTANCE.AllocationSize(value.Children) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.Markers);
    }

    public override void Write(ContentNode value, BigEndianStream stream) {
            FfiConverterTypeNodeKind.INSTANCE.Write(value.Kind, stream);
            FfiConverterSequenceTypeAttr.INSTANCE.Write(value.Attrs, stream);
            FfiConverterSequenceTypeTextRun.INSTANCE.Write(value.Runs, stream);
            // Children are written before Markers, matching the read order, so each subtree is
            // fully encoded before the parent's markers.
            FfiConverterSequenceTypeContentNode.INSTANCE.Write(value.Children, stream);
            FfiConverterSequenceString.INSTANCE.Write(value.Markers, stream);
    }
}
/// <summary>
/// PendingTemplate is nullable, so a created page may or may not carry a template.
/// </summary>
public record CreatedPage (
    string Id, 
    PendingTemplate? PendingTemplate
) {}
class FfiConverterTypeCreatedPage : FfiConverterRustBuffer<CreatedPage> {
    public static FfiConverterTypeCreatedPage INSTANCE = new FfiConverterTypeCreatedPage();

    public override CreatedPage Read(BigEndianStream stream) {
        // The identifier is read first, and then the optional template, whose encoding shows
        // whether a value is present.
        return new CreatedPage(FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalTypePendingTemplate.INSTANCE.Read(stream));
    }

    public override int AllocationSize(CreatedPage value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Id) +
            FfiConverterOptionalTypePendingTemplate.INSTANCE.AllocationSize(value.PendingTemplate);
    }

    public override void Write(CreatedPage value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            // A null PendingTemplate is passed to the optional converter as it is, with no check
            // here.
            FfiConverterOptionalTypePendingTemplate.INSTANCE.Write(value.PendingTemplate, stream);
    }
}
