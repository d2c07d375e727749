/*
 * Declares source-generated P/Invoke entry points into the native nv_core library, using the C
 * calling convention, for three kinds of native object: an editor session, a set of task callbacks
 * and a sync listener. Each function takes a 64-bit handle as its first argument and ends with a
 * UniffiRustCallStatus passed by reference, which the native side fills in to report success or
 * failure. A caller therefore has to inspect that status after every call before trusting the
 * return value. Strings, lists and structured data cross the boundary as RustBuffer values,
 * booleans travel as sbyte, and positions and offsets travel as uint. The class is partial, so
 * these declarations join other members of the same type.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Jalrivio.Native
{
static internal partial class _UniFFILib
{
    /// <summary>
    /// The result comes back as a RustBuffer, so its bytes must be decoded with the reader that
    /// matches the native serialization, not read directly as text.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_editorsession_picks(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
    /// <summary>
    /// Converts a document position into an offset in the view's text, and view_offset_to_pos does
    /// the reverse, so the pair moves values between the two coordinate systems. Both work in uint,
    /// so a negative C# int must not be cast into them.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial uint uniffi_nv_core_fn_method_editorsession_pos_to_view_offset(ulong ptr, uint pos, ref UniffiRustCallStatus _uniffi_out_err);
    /// <summary>
    /// The sbyte result is a boolean lowered to a byte, with nonzero meaning true; undo has the
    /// same shape.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial sbyte uniffi_nv_core_fn_method_editorsession_redo(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
    /// <summary>
    /// Returns the remote cursors packed into one RustBuffer, the same form that set_remote_cursors
    /// accepts.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_editorsession_remote_cursors(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
    /// <summary>
    /// This function and replace_view_range share one signature and differ only in whether from and
    /// to are document positions or view offsets. Mixing the two spaces would edit the wrong range.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial sbyte uniffi_nv_core_fn_method_editorsession_replace_range(ulong ptr, uint from, uint to, RustBuffer text, ref UniffiRustCallStatus _uniffi_out_err);
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial sbyte uniffi_nv_core_fn_method_editorsession_replace_view_range(ulong ptr, uint from, uint to, RustBuffer text, ref UniffiRustCallStatus _uniffi_out_err);
    /// <summary>
    /// Returns a plain ulong rather than a buffer, so no decoding is needed on the managed side.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial ulong uniffi_nv_core_fn_method_editorsession_revision(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
    /// <summary>
    /// Returns nothing, so the status parameter is the only way this call reports a failure.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial void uniffi_nv_core_fn_method_editorsession_select_node(ulong ptr, uint pos, ref UniffiRustCallStatus _uniffi_out_err);
    /// <summary>
    /// Returns the ids in a RustBuffer; ids elsewhere in this class are also passed as RustBuffer.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_editorsession_selected_task_ids(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_editorsession_selection_json(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
    /// <summary>
    /// Takes the composing text as a RustBuffer together with a selection start and end given as
    /// uint.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial void uniffi_nv_core_fn_method_editorsession_set_composition(ulong ptr, RustBuffer text, uint selStart, uint selEnd, ref UniffiRustCallStatus _uniffi_out_err);
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial void uniffi_nv_core_fn_method_editorsession_set_remote_cursors(ulong ptr, RustBuffer cursors, ref UniffiRustCallStatus _uniffi_out_err);
    /// <summary>
    /// Takes anchor and head as two separate uint values instead of a start and end pair.
    /// set_view_selection has the same shape but works in view offsets.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial void uniffi_nv_core_fn_method_editorsession_set_selection(ulong ptr, uint anchor, uint head, ref UniffiRustCallStatus _uniffi_out_err);
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial void uniffi_nv_core_fn_method_editorsession_set_view_selection(ulong ptr, uint anchor, uint head, ref UniffiRustCallStatus _uniffi_out_err);
    /// <summary>
    /// This getter and state_vector, table_state, view_state and the other getters here differ only
    /// in the symbol they call. Each returns its data as a RustBuffer with no extra arguments.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_editorsession_state(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_editorsession_state_vector(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_editorsession_table_state(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
    /// <summary>
    /// Unlike the neighbouring getters, this one takes a uint offset as well as the handle.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_editorsession_take_block(ulong ptr, uint offset, ref UniffiRustCallStatus _uniffi_out_err);
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_editorsession_take_picks(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
    /// <summary>
    /// task_pick_all and task_pick_clear take only the handle and return nothing, so they can only
    /// report errors through the status.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial void uniffi_nv_core_fn_method_editorsession_task_pick_all(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial void uniffi_nv_core_fn_method_editorsession_task_pick_clear(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
    /// <summary>
    /// task_pick_extend and task_pick_toggle take the task id as a RustBuffer, the same form the
    /// taskcallbacks functions use for ids.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial void uniffi_nv_core_fn_method_editorsession_task_pick_extend(ulong ptr, RustBuffer taskId, ref UniffiRustCallStatus _uniffi_out_err);
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial void uniffi_nv_core_fn_method_editorsession_task_pick_toggle(ulong ptr, RustBuffer taskId, ref UniffiRustCallStatus _uniffi_out_err);
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_editorsession_task_picks(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_editorsession_task_place(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial sbyte uniffi_nv_core_fn_method_editorsession_task_to_checklist_item(ulong ptr, RustBuffer taskId, sbyte @checked, ref UniffiRustCallStatus _uniffi_out_err);
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_editorsession_text_for_view(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial sbyte uniffi_nv_core_fn_method_editorsession_undo(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
    /// <summary>
    /// The inverse of pos_to_view_offset, mapping a view offset back to a document position.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial uint uniffi_nv_core_fn_method_editorsession_view_offset_to_pos(ulong ptr, uint offset, ref UniffiRustCallStatus _uniffi_out_err);
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_editorsession_view_render(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_editorsession_view_selection(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_editorsession_view_state(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
    /// <summary>
    /// Takes an existing task-callbacks handle and returns another ulong handle. Every handle
    /// obtained this way has to be released with free_taskcallbacks.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial ulong uniffi_nv_core_fn_clone_taskcallbacks(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);
    /// <summary>
    /// Releases one handle. Once this call is made, that handle must not be passed to any other
    /// function in this class.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial void uniffi_nv_core_fn_free_taskcallbacks(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);
    /// <summary>
    /// The task-callbacks methods name their handle ptr where clone and free name it handle, but
    /// all of them take the same ulong. new_id returns an id as a RustBuffer, which can then be
    /// used as the id argument of create.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_taskcallbacks_new_id(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
    /// <summary>
    /// Takes the id and title as separate RustBuffers and the done flag as a boolean lowered to
    /// sbyte.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial void uniffi_nv_core_fn_method_taskcallbacks_create(ulong ptr, RustBuffer id, RustBuffer title, sbyte done, ref UniffiRustCallStatus _uniffi_out_err);
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial void uniffi_nv_core_fn_method_taskcallbacks_delete(ulong ptr, RustBuffer id, ref UniffiRustCallStatus _uniffi_out_err);
    /// <summary>
    /// Returns an sbyte boolean, whereas delete returns nothing and signals only through the
    /// status.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial sbyte uniffi_nv_core_fn_method_taskcallbacks_restore(ulong ptr, RustBuffer id, ref UniffiRustCallStatus _uniffi_out_err);
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_taskcallbacks_title(ulong ptr, RustBuffer id, ref UniffiRustCallStatus _uniffi_out_err);
    /// <summary>
    /// Writes the title that title reads back for the same id. Both the id and the new title are
    /// passed as RustBuffers.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial void uniffi_nv_core_fn_method_taskcallbacks_set_title(ulong ptr, RustBuffer id, RustBuffer title, ref UniffiRustCallStatus _uniffi_out_err);
    /// <summary>
    /// Clones a sync-listener handle into a new ulong handle, the same way clone_taskcallbacks
    /// works for task callbacks.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new[] { typeof(CallConvCdecl) })]
    public static partial ulong uniffi_nv_core_fn_clone_synclistener(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);
}
}
