/*
 * Defines immutable records for editor state, suggestions, data exports, workspaces and feedback
 * results, and converters that move each record to and from a BigEndianStream. Each converter
 * reads, sizes and writes its record's fields one after another, in the order the record declares
 * them, by delegating each field to a shared converter for its type. Read rebuilds the record from
 * positional constructor arguments, so the order of values in the stream has to match that
 * parameter order. Read, AllocationSize and Write must therefore be changed together whenever a
 * field is added, removed or moved.
 */
using System.Runtime.CompilerServices;

namespace Jalrivio.Native {
/// <summary>
/// Pairs a byte payload with a file name, and its converter encodes the bytes before the name.
/// </summary>
public record DataExportFile(
    byte[] @Bytes, 
    string @Filename
) {
}
/// <summary>
/// Holds two strings, and the converter keeps them in this order: Id first, then Name.
/// </summary>
public record DeletionWorkspace(
    string @Id, 
    string @Name
) {
}
/// <summary>
/// Nullable members go through optional converters and RemoteCursors through a sequence converter,
/// so a null or an empty array is encoded by those converters rather than here.
/// </summary>
public record EditorState(
    string @DocJson, 
    EditorSelection @Selection, 
    string? @FocusTaskId, 
    EditorSuggestion? @Suggestion, 
    TextRange? @Composing, 
    RemoteCursor[] @RemoteCursors, 
    bool @CanUndo, 
    bool @CanRedo
) {
}
/// <summary>
/// From, To, ViewFrom and ViewTo all share one type, so reordering them in the converter compiles
/// cleanly but silently exchanges their values.
/// </summary>
public record EditorSuggestion(
    SuggestionTrigger @Trigger, 
    string @Query, 
    uint @From, 
    uint @To, 
    uint @ViewFrom, 
    uint @ViewTo, 
    string[] @SlashItems, 
    SuggestionItem[] @Items, 
    uint? @Highlighted
) {
}
/// <summary>
/// Carries a single flag, so its encoded form is only what the boolean converter writes.
/// </summary>
public record FeedbackResult(
    bool @Delivered
) {
}


/// <summary>
/// INSTANCE is the single shared converter object that other code reaches, in the same way this
/// file uses FfiConverterString.INSTANCE.
/// </summary>
internal class FfiConverterTypeDataExportFile: FfiConverterRustBuffer<DataExportFile> {
    public static FfiConverterTypeDataExportFile INSTANCE = new FfiConverterTypeDataExportFile();

    /// <summary>
    /// The byte array comes first because Bytes is the first constructor parameter, and Filename
    /// follows.
    /// </summary>
    override public DataExportFile Read(BigEndianStream stream) {
        return new DataExportFile(
            FfiConverterByteArray.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The total is the byte array's reported size plus the string's reported size, with no extra
    /// bytes added for the record itself.
    /// </summary>
    override public int AllocationSize(DataExportFile value) {
        return 
            FfiConverterByteArray.INSTANCE.AllocationSize(value.@Bytes) +
            FfiConverterString.INSTANCE.AllocationSize(value.@Filename);
    }

    /// <summary>
    /// The write order mirrors Read, so a value written here and read back gives an equal record.
    /// </summary>
    override public void Write(DataExportFile value, BigEndianStream stream) {
            FfiConverterByteArray.INSTANCE.Write(value.@Bytes, stream);
            FfiConverterString.INSTANCE.Write(value.@Filename, stream);
    }
}




internal class FfiConverterTypeDeletionWorkspace: FfiConverterRustBuffer<DeletionWorkspace> {
    public static FfiConverterTypeDeletionWorkspace INSTANCE = new FfiConverterTypeDeletionWorkspace();

    /// <summary>
    /// Both fields are strings, so the only thing that tells Id from Name is position; reading Name
    /// first would swap them without any type error.
    /// </summary>
    override public DeletionWorkspace Read(BigEndianStream stream) {
        return new DeletionWorkspace(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    override public int AllocationSize(DeletionWorkspace value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.@Id) +
            FfiConverterString.INSTANCE.AllocationSize(value.@Name);
    }

    override public void Write(DeletionWorkspace value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.@Id, stream);
            FfiConverterString.INSTANCE.Write(value.@Name, stream);
    }
}




/// <summary>
/// Encodes the editor snapshot as eight fields in sequence, nesting the selection, suggestion,
/// range and cursor converters.
/// </summary>
internal class FfiConverterTypeEditorState: FfiConverterRustBuffer<EditorState> {
    public static FfiConverterTypeEditorState INSTANCE = new FfiConverterTypeEditorState();

    /// <summary>
    /// The last two values are both booleans, bound to CanUndo and CanRedo by position alone, which
    /// makes their order easy to break unnoticed.
    /// </summary>
    override public EditorState Read(BigEndianStream stream) {
        return new EditorState(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeEditorSelection.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalTypeEditorSuggestion.INSTANCE.Read(stream),
            FfiConverterOptionalTypeTextRange.INSTANCE.Read(stream),
            FfiConverterSequenceTypeRemoteCursor.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums each field's reported size; every field added to Write must also be added here, or the
    /// reported size will not match what Write produces.
    /// </summary>
    override public int AllocationSize(EditorState value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.@DocJson) +
            FfiConverterTypeEditorSelection.INSTANCE.AllocationSize(value.@Selection) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.@FocusTaskId) +
            FfiConverterOptionalTypeEditorSuggestion.INSTANCE.AllocationSize(value.@Suggestion) +
            FfiConverterOptionalTypeTextRange.INSTANCE.AllocationSize(value.@Composing) +
            FfiConverterSequenceTypeRemoteCursor.INSTANCE.AllocationSize(value.@RemoteCursors) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@CanUndo) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@CanRedo);
    }

    /// <summary>
    /// Writes fields in exactly the order Read consumes them, so the stream stays aligned for every
    /// field that follows.
    /// </summary>
    override public void Write(EditorState value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.@DocJson, stream);
            FfiConverterTypeEditorSelection.INSTANCE.Write(value.@Selection, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.@FocusTaskId, stream);
            FfiConverterOptionalTypeEditorSuggestion.INSTANCE.Write(value.@Suggestion, stream);
            FfiConverterOptionalTypeTextRange.INSTANCE.Write(value.@Composing, stream);
            FfiConverterSequenceTypeRemoteCursor.INSTANCE.Write(value.@RemoteCursors, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@CanUndo, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@CanRedo, stream);
    }
}




/// <summary>
/// Encodes a suggestion as a trigger, a query, four unsigned positions, two lists and an optional
/// highlight index.
/// </summary>
internal class FfiConverterTypeEditorSuggestion: FfiConverterRustBuffer<EditorSuggestion> {
    public static FfiConverterTypeEditorSuggestion INSTANCE = new FfiConverterTypeEditorSuggestion();

    /// <summary>
    /// The four UInt32 reads map in turn onto From, To, ViewFrom and ViewTo, and the two sequences
    /// onto SlashItems and then Items.
    /// </summary>
    override public EditorSuggestion Read(BigEndianStream stream) {
        return new EditorSuggestion(
            FfiConverterTypeSuggestionTrigger.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterSequenceString.INSTANCE.Read(stream),
            FfiConverterSequenceTypeSuggestionItem.INSTANCE.Read(stream),
            FfiConverterOptionalUInt32.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Each field is sized by the same converter that Write uses for it, keeping both in step.
    /// </summary>
    override public int AllocationSize(EditorSuggestion value) {
        return 
            FfiConverterTypeSuggestionTrigger.INSTANCE.AllocationSize(value.@Trigger) +
            FfiConverterString.INSTANCE.AllocationSize(value.@Query) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.@From) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.@To) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.@ViewFrom) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.@ViewTo) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.@SlashItems) +
            FfiConverterSequenceTypeSuggestionItem.INSTANCE.AllocationSize(value.@Items) +
            FfiConverterOptionalUInt32.INSTANCE.AllocationSize(value.@Highlighted);
    }

    /// <summary>
    /// Highlighted goes last through the optional converter, so a null index is encoded by that
    /// converter's absent form.
    /// </summary>
    override public void Write(EditorSuggestion value, BigEndianStream stream) {
            FfiConverterTypeSuggestionTrigger.INSTANCE.Write(value.@Trigger, stream);
            FfiConverterString.INSTANCE.Write(value.@Query, stream);
            FfiConverterUInt32.INSTANCE.Write(value.@From, stream);
            FfiConverterUInt32.INSTANCE.Write(value.@To, stream);
            FfiConverterUInt32.INSTANCE.Write(value.@ViewFrom, stream);
            FfiConverterUInt32.INSTANCE.Write(value.@ViewTo, stream);
            FfiConverterSequenceString.INSTANCE.Write(value.@SlashItems, stream);
            FfiConverterSequenceTypeSuggestionItem.INSTANCE.Write(value.@Items, stream);
            FfiConverterOptionalUInt32.INSTANCE.Write(value.@Highlighted, stream);
    }
}




/// <summary>
/// Encodes FeedbackResult as nothing more than its one Delivered flag.
/// </summary>
internal class FfiConverterTypeFeedbackResult: FfiConverterRustBuffer<FeedbackResult> {
    public static FfiConverterTypeFeedbackResult INSTANCE = new FfiConverterTypeFeedbackResult();

    /// <summary>
    /// With only one field there is no ordering to keep; adding a field later means updating all
    /// three methods together.
    /// </summary>
    override public FeedbackResult Read(BigEndianStream stream) {
        return new FeedbackResult(
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    override public int AllocationSize(FeedbackResult value) {
        return 
            FfiConverterBoolean.INSTANCE.AllocationSize(value.@Delivered);
    }

    override public void Write(FeedbackResult value, BigEndianStream stream) {
            FfiConverterBoolean.INSTANCE.Write(value.@Delivered, stream);
    }
}


}
