/*
 * Exposes a native core library to C# as static methods. Each method lowers its arguments with the
 * matching FfiConverter, calls the exported native function inside a _UniffiHelpers call that
 * fills a UniffiRustCallStatus, and lifts the returned value back into a C# type. The class keeps
 * no state of its own, so the methods do not depend on each other and need no call order. The four
 * page readers that take update bytes, ReadInk and MergeBlockSlices use RustCallWithError, so a
 * failing status becomes a typed exception. The rest use plain RustCall and have no typed error,
 * and a nullable return comes from an Optional converter, where null means the native side
 * returned none.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Diagnostics.CodeAnalysis;

namespace Jalrivio.Native;

// Contract version the loaded core reports.
 public static class NvCore {
    /// <summary>
    /// Passes no arguments, so the only work on the C# side is lifting the returned string.
    /// </summary>
    public static String CoreVersion() {
        // The lambda takes the status by ref and hands that same status to the native function, so
        // the helper can inspect it after the call returns.
        return FfiConverterString.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_core_version(
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// n crosses the boundary as a 64-bit integer with no change, while listType is lowered with
    /// the optional-string converter rather than the plain string converter used elsewhere.
    /// </summary>
    public static String ListMarker(String listType, Int64 n) {
        return FfiConverterString.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_list_marker(
    FfiConverterOptionalString.INSTANCE.Lower(listType),
    FfiConverterInt64.INSTANCE.Lower(n),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// The native result comes back as a serialized buffer that is decoded into the BoxContent
    /// array; when the status reports an error, FfiConverterTypeCoreError turns it into a
    /// CoreException and no array is produced.
    /// </summary>
    public static BoxContent[] PageContent(byte[] update) {
        return FfiConverterSequenceTypeBoxContent.INSTANCE.Lift(
        _UniffiHelpers.RustCallWithError<RustBuffer, CoreException>(FfiConverterTypeCoreError.INSTANCE,  /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_page_content(
    FfiConverterByteArray.INSTANCE.Lower(update),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// The version is lifted as a bare 32-bit value with no buffer and no typed error, unlike the
    /// page readers around it that return serialized records.
    /// </summary>
    public static uint PageFormatVersion() {
        return FfiConverterUInt32.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_page_format_version(
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// The three arguments are lowered in parameter order inside the lambda; the whole tasks
    /// dictionary is serialized with the string-to-TaskLineInput converter, so every entry is sent
    /// on each call whether or not the page uses it.
    /// </summary>
    public static String PageMarkdown(byte[] update, string title, Dictionary<string, TaskLineInput> tasks) {
        return FfiConverterString.INSTANCE.Lift(
        _UniffiHelpers.RustCallWithError<RustBuffer, CoreException>(FfiConverterTypeCoreError.INSTANCE,  /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_page_markdown(
    FfiConverterByteArray.INSTANCE.Lower(update),FfiConverterString.INSTANCE.Lower(title),FfiConverterDictionaryStringTypeTaskLineInput.INSTANCE.Lower(tasks),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// Follows the same error path as PageContent: an error status becomes a CoreException, and
    /// otherwise the buffer is lifted into a single PageInfo record.
    /// </summary>
    public static PageInfo ReadPage(byte[] update) {
        return FfiConverterTypePageInfo.INSTANCE.Lift(
        _UniffiHelpers.RustCallWithError<RustBuffer, CoreException>(FfiConverterTypeCoreError.INSTANCE,  /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_read_page(
    FfiConverterByteArray.INSTANCE.Lower(update),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// Takes the same update bytes as ReadPage and PageContent but lifts a SanitizedPage record,
    /// and it shares their CoreException error channel.
    /// </summary>
    public static SanitizedPage SanitizePage(byte[] update) {
        return FfiConverterTypeSanitizedPage.INSTANCE.Lift(
        _UniffiHelpers.RustCallWithError<RustBuffer, CoreException>(FfiConverterTypeCoreError.INSTANCE,  /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_sanitize_page(
    FfiConverterByteArray.INSTANCE.Lower(update),
        /*out status*/ ref _status)
        )

        );
    }
    
    // A fresh box id.
    public static String NewBoxId() {
        // No input crosses the boundary, so a caller that needs the same id again must keep the
        // returned string rather than call this a second time.
        return FfiConverterString.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_new_box_id(
        /*out status*/ ref _status)
        )

        );
    }
    
    // The drop gap at `y`.
    
    public static LineDropGap? LineDropGap(double[] tops, double[] bottoms, double y) {
        // tops and bottoms are lowered as two separate double sequences and paired with y only on
        // the native side; a none result lifts to null, so callers must handle the case where
        // there is no gap.
        return FfiConverterOptionalTypeLineDropGap.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_line_drop_gap(
    FfiConverterSequenceDouble.INSTANCE.Lower(tops),FfiConverterSequenceDouble.INSTANCE.Lower(bottoms),FfiConverterDouble.INSTANCE.Lower(y),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// The gutter width arrives as a bare double, with no arguments and no error channel.
    /// </summary>
    public static double LineDropGutter() {
        return FfiConverterDouble.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_line_drop_gutter(
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// xs, hoveredX and x are lowered in that order; the result is an optional 32-bit index, and
    /// null means no entry was picked.
    /// </summary>
    public static uint? LineDropPick(double[] xs, double hoveredX, double x) {
        return FfiConverterOptionalUInt32.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_line_drop_pick(
    FfiConverterSequenceDouble.INSTANCE.Lower(xs),FfiConverterDouble.INSTANCE.Lower(hoveredX),FfiConverterDouble.INSTANCE.Lower(x),
        /*out status*/ ref _status)
        )

        );
    }
    
    // Stitch block slices back into one.
    public static BlockSlice MergeBlockSlices(BlockSlice[] slices) {
        // This is the one call here whose failures come back as an EditorException through
        // FfiConverterTypeEditorError, so a handler that catches only CoreException will not see
        // them.
        return FfiConverterTypeBlockSlice.INSTANCE.Lift(
        _UniffiHelpers.RustCallWithError<RustBuffer, EditorException>(FfiConverterTypeEditorError.INSTANCE,  /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_merge_block_slices(
    FfiConverterSequenceTypeBlockSlice.INSTANCE.Lower(slices),
        /*out status*/ ref _status)
        )

        );
    }
    
    // MARK: Ink (drawing layer)
    
    public static float[] InkOutlineOps(byte[] data) {
        // The three outline calls take the same ink bytes and use plain RustCall with no typed
        // error; this one returns a flat float array whose layout is set by the native side.
        return FfiConverterSequenceFloat.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_ink_outline_ops(
    FfiConverterByteArray.INSTANCE.Lower(data),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// Returns the outline of the same ink bytes as a single string rather than as float arrays.
    /// </summary>
    public static String InkOutlineSvg(byte[] data) {
        return FfiConverterString.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_ink_outline_svg(
    FfiConverterByteArray.INSTANCE.Lower(data),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// Lifts the native result as a flat float sequence, the same way InkOutlineOps does, so
    /// callers receive floats whose grouping is decided on the native side.
    /// </summary>
    public static float[] InkOutlineTriangles(byte[] data) {
        return FfiConverterSequenceFloat.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_ink_outline_triangles(
    FfiConverterByteArray.INSTANCE.Lower(data),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// Takes a whole document instead of a single blob, and it is the only ink call here that
    /// raises a CoreException on an error status.
    /// </summary>
    public static InkStrokeInfo[] ReadInk(byte[] document) {
        return FfiConverterSequenceTypeInkStrokeInfo.INSTANCE.Lift(
        _UniffiHelpers.RustCallWithError<RustBuffer, CoreException>(FfiConverterTypeCoreError.INSTANCE,  /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_read_ink(
    FfiConverterByteArray.INSTANCE.Lower(document),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// id, data and dark are lowered in that order; a none result lifts to null, so callers must
    /// allow for a blob that yields no draw item.
    /// </summary>
    public static InkDrawItem? InkBlobDrawItem(String id, byte[] data, bool dark) {
        return FfiConverterOptionalTypeInkDrawItem.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_ink_blob_draw_item(
    FfiConverterString.INSTANCE.Lower(id),FfiConverterByteArray.INSTANCE.Lower(data),FfiConverterBoolean.INSTANCE.Lower(dark),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// Returns the bounds as an optional InkRect, and null means the native side found no bounds
    /// for the clip.
    /// </summary>
    public static InkRect? InkClipBounds(byte[] clip) {
        return FfiConverterOptionalTypeInkRect.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_ink_clip_bounds(
    FfiConverterByteArray.INSTANCE.Lower(clip),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// Returns an array rather than an optional, so "nothing to draw" arrives as an empty array,
    /// not as null.
    /// </summary>
    public static InkDrawItem[] InkClipDrawItems(byte[] clip, bool dark) {
        return FfiConverterSequenceTypeInkDrawItem.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_ink_clip_draw_items(
    FfiConverterByteArray.INSTANCE.Lower(clip),FfiConverterBoolean.INSTANCE.Lower(dark),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// The color crosses the boundary as an unsigned 32-bit value in both directions; the dark flag
    /// selects which display color the native side returns.
    /// </summary>
    public static uint InkDisplayColor(uint color, bool dark) {
        return FfiConverterUInt32.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_ink_display_color(
    FfiConverterUInt32.INSTANCE.Lower(color),FfiConverterBoolean.INSTANCE.Lower(dark),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// handle is lowered as a single byte with the UInt8 converter, and the two points are sent as
    /// four separate floats; the matrix comes back as a float array, which is the same type
    /// InkTransformedFrame takes for its matrix.
    /// </summary>
    public static float[] InkDragMatrix(InkRect frame, byte handle, float x0, float y0, float x1, float y1, bool keepAspect) {
        return FfiConverterSequenceFloat.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_ink_drag_matrix(
    FfiConverterTypeInkRect.INSTANCE.Lower(frame),FfiConverterUInt8.INSTANCE.Lower(handle),FfiConverterFloat.INSTANCE.Lower(x0),FfiConverterFloat.INSTANCE.Lower(y0),FfiConverterFloat.INSTANCE.Lower(x1),FfiConverterFloat.INSTANCE.Lower(y1),FfiConverterBoolean.INSTANCE.Lower(keepAspect),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// Returns a nullable byte of the same type InkDragMatrix and InkHandlePosition take for
    /// handle; null means no handle was hit at that point.
    /// </summary>
    public static byte? InkHandleAt(InkRect frame, float x, float y, float reach, float zoom) {
        return FfiConverterOptionalUInt8.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_ink_handle_at(
    FfiConverterTypeInkRect.INSTANCE.Lower(frame),FfiConverterFloat.INSTANCE.Lower(x),FfiConverterFloat.INSTANCE.Lower(y),FfiConverterFloat.INSTANCE.Lower(reach),FfiConverterFloat.INSTANCE.Lower(zoom),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// frame, handle and zoom are lowered in order, and the position comes back as a float array
    /// rather than as a typed point.
    /// </summary>
    public static float[] InkHandlePosition(InkRect frame, byte handle, float zoom) {
        return FfiConverterSequenceFloat.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_ink_handle_position(
    FfiConverterTypeInkRect.INSTANCE.Lower(frame),FfiConverterUInt8.INSTANCE.Lower(handle),FfiConverterFloat.INSTANCE.Lower(zoom),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// Returns null when the native side yields no frame for the given frame and matrix.
    /// </summary>
    public static InkRect? InkTransformedFrame(InkRect frame, float[] matrix) {
        return FfiConverterOptionalTypeInkRect.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_ink_transformed_frame(
    FfiConverterTypeInkRect.INSTANCE.Lower(frame),FfiConverterSequenceFloat.INSTANCE.Lower(matrix),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// Uses plain RustCall, so there is no CoreException path; the JSON result is returned as a
    /// string and is not parsed on the C# side.
    /// </summary>
    public static String MarkdownToContentJson(string markdown) {
        return FfiConverterString.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_markdown_to_content_json(
    FfiConverterString.INSTANCE.Lower(markdown),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// The split result is lifted into one MarkdownParts record from the native buffer.
    /// </summary>
    public static MarkdownParts SplitMarkdownTitle(string markdown) {
        return FfiConverterTypeMarkdownParts.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_split_markdown_title(
    FfiConverterString.INSTANCE.Lower(markdown),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// limit is lowered as an unsigned 32-bit value, so a negative count cannot be passed; rule is
    /// serialized through the TaskRecurrence converter and start is passed as a string.
    /// </summary>
    public static String[] PreviewOccurrences(TaskRecurrence rule, string start, uint limit) {
        return FfiConverterSequenceString.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_preview_occurrences(
    FfiConverterTypeTaskRecurrence.INSTANCE.Lower(rule),FfiConverterString.INSTANCE.Lower(start),FfiConverterUInt32.INSTANCE.Lower(limit),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// Returns null when the native side gives no step after date for the rule.
    /// </summary>
    public static String? StepAfter(TaskRecurrence rule, string date) {
        return FfiConverterOptionalString.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_step_after(
    FfiConverterTypeTaskRecurrence.INSTANCE.Lower(rule),FfiConverterString.INSTANCE.Lower(date),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// Takes no input, like NewBoxId and NewTaskId, so each id must be kept by the caller if it is
    /// needed again.
    /// </summary>
    public static String NewCommentThreadId() {
        return FfiConverterString.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_new_comment_thread_id(
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// The snippet is passed as a single string and comes back as an array of SnippetRun records
    /// lifted from one buffer.
    /// </summary>
    public static SnippetRun[] ParseSnippet(String snippet) {
        return FfiConverterSequenceTypeSnippetRun.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_parse_snippet(
    FfiConverterString.INSTANCE.Lower(snippet),
        /*out status*/ ref _status)
        )

        );
    }
    
    // Recurrence.
    public static String DescribeRecurrence(TaskRecurrence rule, String? dueDate) {
        // dueDate is lowered with the optional-string converter, so a null due date reaches the
        // native side as an absent value instead of failing.
        return FfiConverterString.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_describe_recurrence(
    FfiConverterTypeTaskRecurrence.INSTANCE.Lower(rule),FfiConverterOptionalString.INSTANCE.Lower(dueDate),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// Unlike StepAfter, the result is lifted as a non-optional string, so a value is returned for
    /// every call that succeeds.
    /// </summary>
    public static String FirstOccurrence(TaskRecurrence rule, String from) {
        return FfiConverterString.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_first_occurrence(
    FfiConverterTypeTaskRecurrence.INSTANCE.Lower(rule),FfiConverterString.INSTANCE.Lower(from),
        /*out status*/ ref _status)
        )

        );
    }
    
    // ---- Quick Entry ---------------------------------------------------
    public static QuickAddResult ParseQuickAdd(string text, string today) {
        // The caller supplies today as a string, so the parser gets its reference date from the
        // argument and no clock is read on the C# side.
        return FfiConverterTypeQuickAddResult.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_parse_quick_add(
    FfiConverterString.INSTANCE.Lower(text),FfiConverterString.INSTANCE.Lower(today),
        /*out status*/ ref _status)
        )

        );
    }
    
    // ---- workspace members (mention resolution) -------------------------
    public static string? ResolveMember(string mention, WorkspaceMember[] members, String me) {
        // mention, members and me are lowered in that order, with the member array serialized
        // whole; null means no member was resolved.
        return FfiConverterOptionalString.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_resolve_member(
    FfiConverterString.INSTANCE.Lower(mention),FfiConverterSequenceTypeWorkspaceMember.INSTANCE.Lower(members),FfiConverterString.INSTANCE.Lower(me),
        /*out status*/ ref _status)
        )

        );
    }
    
    // ---- teams (mention resolution) -------------------------------------
    public static string? ResolveTeam(string text, TaskTeam[] teams) {
        // Returns null when no team in teams matches the text.
        return FfiConverterOptionalString.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_resolve_team(
    FfiConverterString.INSTANCE.Lower(text),FfiConverterSequenceTypeTaskTeam.INSTANCE.Lower(teams),
        /*out status*/ ref _status)
        )

        );
    }
    
    // MARK: Task logic
    
    // Read a copied task clip back.
    public static TaskClip? ReadTaskClip(string json, String html) {
        // The json and html strings are both lowered, and a none result lifts to null, so callers
        // must allow for clipboard content that yields no clip.
        return FfiConverterOptionalTypeTaskClip.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_read_task_clip(
    FfiConverterString.INSTANCE.Lower(json),FfiConverterString.INSTANCE.Lower(html),
        /*out status*/ ref _status)
        )

        );
    }
    
    // A fresh task id.
    public static String NewTaskId() {
        // Each call returns a new string from the native side.
        return FfiConverterString.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_new_task_id(
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// Returns an unsigned 32-bit index, which is the same type PositionAt takes for its index
    /// parameter.
    /// </summary>
    public static uint DropIndex(string[] siblingIds, String targetId, bool after) {
        // siblingIds is serialized as one string sequence, followed by targetId and the after
        // flag.
        return FfiConverterUInt32.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_drop_index(
    FfiConverterSequenceString.INSTANCE.Lower(siblingIds),FfiConverterString.INSTANCE.Lower(targetId),FfiConverterBoolean.INSTANCE.Lower(after),
        /*out status*/ ref _status)
        )

        );
    }
    
    /// <summary>
    /// siblingPositions is lowered as a double sequence and index as an unsigned 32-bit value, and
    /// the position comes back as a double with no error channel.
    /// </summary>
    public static double PositionAt(double[] siblingPositions, uint index) {
        return FfiConverterDouble.INSTANCE.Lift(
        _UniffiHelpers.RustCall( /*rustCallStatus*/ (ref UniffiRustCallStatus _status) =>
    
    
    
        _UniFFILib.uniffi_nv_core_fn_func_position_at(
    FfiConverterSequenceDouble.INSTANCE.Lower(siblingPositions),FfiConverterUInt32.INSTANCE.Lower(index),
        /*out status*/ ref _status)
        )

        );
    }
    
}
