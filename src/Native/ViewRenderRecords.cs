/*
 * Defines the editor view and workspace records that travel as encoded bytes, each paired with a
 * converter that turns it into and out of a BigEndianStream. Each converter has three methods.
 * Read rebuilds a record field by field, AllocationSize adds up the encoded size of every field,
 * and Write emits the fields. All three walk the fields in one fixed order, and the byte layout
 * depends on that order. Nested values are delegated to other converters' INSTANCE fields, so
 * ViewRender pulls in the ViewState converter, which in turn handles lines, the selection range
 * and the optional marked value.
 */
using Jalrivio.Native;

namespace Jalrivio.Native;


/// <summary>
/// Suggestion and FocusTaskId are nullable and go through optional converters. RemoteCursors is an
/// array and goes through a sequence converter, so an empty array is still encoded rather than
/// skipped.
/// </summary>
public record ViewRender(
    ulong Revision, ulong TextRevision, ViewState View, EditorSuggestion? Suggestion, string? FocusTaskId, ViewCursor[] RemoteCursors, bool CanUndo, bool CanRedo, ViewActive Active) {
}

internal class FfiConverterTypeViewRender: FfiConverterRustBuffer<ViewRender> {
    /// <summary>
    /// FfiConverterTypeViewRender and the other converters here reach nested converters through
    /// fields like this one rather than creating new instances.
    /// </summary>
    public static FfiConverterTypeViewRender INSTANCE = new FfiConverterTypeViewRender();

    /// <summary>
    /// C# evaluates arguments in the order written, not by parameter name, so the order of these
    /// lines is the order bytes are consumed from the stream. Moving a line changes the layout,
    /// even though the names would still bind to the right properties.
    /// </summary>
    public override ViewRender Read(BigEndianStream stream) {
        return new ViewRender(
            Revision: FfiConverterUInt64.INSTANCE.Read(stream),
            TextRevision: FfiConverterUInt64.INSTANCE.Read(stream),
            View: FfiConverterTypeViewState.INSTANCE.Read(stream),
            Suggestion: FfiConverterOptionalTypeEditorSuggestion.INSTANCE.Read(stream),
            FocusTaskId: FfiConverterOptionalString.INSTANCE.Read(stream),
            RemoteCursors: FfiConverterSequenceTypeViewCursor.INSTANCE.Read(stream),
            CanUndo: FfiConverterBoolean.INSTANCE.Read(stream),
            CanRedo: FfiConverterBoolean.INSTANCE.Read(stream),
            Active: FfiConverterTypeViewActive.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The total is the plain sum of each field's encoded size. A nullable Suggestion or
    /// FocusTaskId is still passed to its optional converter, which decides what size an absent
    /// value takes.
    /// </summary>
    public override int AllocationSize(ViewRender value) {
        return 
            FfiConverterUInt64.INSTANCE.AllocationSize(value.Revision) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.TextRevision) +
            FfiConverterTypeViewState.INSTANCE.AllocationSize(value.View) +
            FfiConverterOptionalTypeEditorSuggestion.INSTANCE.AllocationSize(value.Suggestion) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.FocusTaskId) +
            FfiConverterSequenceTypeViewCursor.INSTANCE.AllocationSize(value.RemoteCursors) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.CanUndo) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.CanRedo) +
            FfiConverterTypeViewActive.INSTANCE.AllocationSize(value.Active);
    }

    /// <summary>
    /// The order here must match Read exactly. Writing CanUndo after CanRedo, for example, would
    /// silently swap the two flags when read back, since both are booleans.
    /// </summary>
    public override void Write(ViewRender value, BigEndianStream stream) {
            FfiConverterUInt64.INSTANCE.Write(value.Revision, stream);
            FfiConverterUInt64.INSTANCE.Write(value.TextRevision, stream);
            FfiConverterTypeViewState.INSTANCE.Write(value.View, stream);
            FfiConverterOptionalTypeEditorSuggestion.INSTANCE.Write(value.Suggestion, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.FocusTaskId, stream);
            FfiConverterSequenceTypeViewCursor.INSTANCE.Write(value.RemoteCursors, stream);
            FfiConverterBoolean.INSTANCE.Write(value.CanUndo, stream);
            FfiConverterBoolean.INSTANCE.Write(value.CanRedo, stream);
            FfiConverterTypeViewActive.INSTANCE.Write(value.Active, stream);
    }
}




/// <summary>
/// Marks is a sequence, so one run can carry zero or more marks over the span given by From and
/// Len.
/// </summary>
public record ViewRun(
    uint From, uint Len, ViewMark[] Marks) {
}

internal class FfiConverterTypeViewRun: FfiConverterRustBuffer<ViewRun> {
    public static FfiConverterTypeViewRun INSTANCE = new FfiConverterTypeViewRun();

    /// <summary>
    /// From, Len and Marks are read in the same order that Write emits them.
    /// </summary>
    public override ViewRun Read(BigEndianStream stream) {
        return new ViewRun(
            From: FfiConverterUInt32.INSTANCE.Read(stream),
            Len: FfiConverterUInt32.INSTANCE.Read(stream),
            Marks: FfiConverterSequenceTypeViewMark.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(ViewRun value) {
        return 
            FfiConverterUInt32.INSTANCE.AllocationSize(value.From) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Len) +
            FfiConverterSequenceTypeViewMark.INSTANCE.AllocationSize(value.Marks);
    }

    public override void Write(ViewRun value, BigEndianStream stream) {
            FfiConverterUInt32.INSTANCE.Write(value.From, stream);
            FfiConverterUInt32.INSTANCE.Write(value.Len, stream);
            FfiConverterSequenceTypeViewMark.INSTANCE.Write(value.Marks, stream);
    }
}




/// <summary>
/// Len is a separate field from Text. These converters copy both values as given and never check
/// that they agree with each other.
/// </summary>
public record ViewState(
    string Text, uint Len, ViewLine[] Lines, ViewRange Selection, ViewMarked? Marked) {
}

internal class FfiConverterTypeViewState: FfiConverterRustBuffer<ViewState> {
    public static FfiConverterTypeViewState INSTANCE = new FfiConverterTypeViewState();

    public override ViewState Read(BigEndianStream stream) {
        return new ViewState(
            Text: FfiConverterString.INSTANCE.Read(stream),
            Len: FfiConverterUInt32.INSTANCE.Read(stream),
            Lines: FfiConverterSequenceTypeViewLine.INSTANCE.Read(stream),
            Selection: FfiConverterTypeViewRange.INSTANCE.Read(stream),
            Marked: FfiConverterOptionalTypeViewMarked.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(ViewState value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Text) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Len) +
            FfiConverterSequenceTypeViewLine.INSTANCE.AllocationSize(value.Lines) +
            FfiConverterTypeViewRange.INSTANCE.AllocationSize(value.Selection) +
            FfiConverterOptionalTypeViewMarked.INSTANCE.AllocationSize(value.Marked);
    }

    /// <summary>
    /// Selection is always written, while Marked goes through the optional converter because it may
    /// be null.
    /// </summary>
    public override void Write(ViewState value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Text, stream);
            FfiConverterUInt32.INSTANCE.Write(value.Len, stream);
            FfiConverterSequenceTypeViewLine.INSTANCE.Write(value.Lines, stream);
            FfiConverterTypeViewRange.INSTANCE.Write(value.Selection, stream);
            FfiConverterOptionalTypeViewMarked.INSTANCE.Write(value.Marked, stream);
    }
}




/// <summary>
/// CreatedAt is a string like the other three fields, and the converter passes it through as text
/// without parsing it.
/// </summary>
public record Workspace(
    string Id, string Name, string Role, string CreatedAt) {
}

internal class FfiConverterTypeWorkspace: FfiConverterRustBuffer<Workspace> {
    public static FfiConverterTypeWorkspace INSTANCE = new FfiConverterTypeWorkspace();

    public override Workspace Read(BigEndianStream stream) {
        return new Workspace(
            Id: FfiConverterString.INSTANCE.Read(stream),
            Name: FfiConverterString.INSTANCE.Read(stream),
            Role: FfiConverterString.INSTANCE.Read(stream),
            CreatedAt: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(Workspace value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Id) +
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterString.INSTANCE.AllocationSize(value.Role) +
            FfiConverterString.INSTANCE.AllocationSize(value.CreatedAt);
    }

    /// <summary>
    /// All four fields are strings, so writing two of them in a different order from Read would
    /// still decode without error, but the values would land in the wrong properties.
    /// </summary>
    public override void Write(Workspace value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterString.INSTANCE.Write(value.Role, stream);
            FfiConverterString.INSTANCE.Write(value.CreatedAt, stream);
    }
}
