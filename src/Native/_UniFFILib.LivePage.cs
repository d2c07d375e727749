/*
 * Declares the C-ABI entry points through which managed code calls the native nv_core library:
 * edits on the core object (workspaces, teams, tags) and operations on a live page object (boxes,
 * templates, paste, sync updates, presence, cursors and ink). Every function takes a UInt64 handle
 * first, passes strings, lists and other structured values as RustBuffer, and ends with a
 * UniffiRustCallStatus passed by ref, which the callee fills in to report success or an error.
 * Callers must check that status after each call before trusting any return value. The live page
 * handle has its own clone and free pair, which governs its lifetime.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Jalrivio.Native
{
    static partial class _UniFFILib
    {

        /// <summary>
        /// Each import is a source-generated partial method, so LibraryImport emits the marshalling
        /// at compile time. The runtime resolves "nv_core" using its platform naming rules, so the
        /// first call throws DllNotFoundException if the library cannot be loaded under that name.
        /// It throws EntryPointNotFoundException if the export name is absent. Cdecl must match the
        /// native export's calling convention.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial void uniffi_nv_core_fn_method_core_delete_workspace(UInt64 ptr, RustBuffer workspaceId, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// Both teamId and parentId travel as serialized buffers. The returned RustBuffer holds
        /// native-owned bytes that the caller lifts and then frees.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_move_team(UInt64 ptr, RustBuffer teamId, RustBuffer parentId, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// The color arrives as a serialized buffer rather than a packed integer, unlike the ink
        /// color further down.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_recolor_tag(UInt64 ptr, RustBuffer tagId, RustBuffer color, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_recolor_team(UInt64 ptr, RustBuffer teamId, RustBuffer color, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// This call needs workspaceId as well as teamId and userId. The three are positional
        /// buffers of the same type, so a swapped argument still compiles.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_remove_team_member(UInt64 ptr, RustBuffer workspaceId, RustBuffer teamId, RustBuffer userId, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_rename_tag(UInt64 ptr, RustBuffer tagId, RustBuffer name, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_rename_team(UInt64 ptr, RustBuffer teamId, RustBuffer name, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// Unlike rename_team and rename_tag, this returns void, so the status is the only result.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial void uniffi_nv_core_fn_method_core_rename_workspace(UInt64 ptr, RustBuffer workspaceId, RustBuffer name, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// The position is a raw double passed by value, while the team id is a buffer.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_reorder_team(UInt64 ptr, RustBuffer teamId, double position, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_set_team_members(UInt64 ptr, RustBuffer teamId, RustBuffer userIds, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// Returns a second handle to the same native live page object. The original and each clone
        /// are to be passed to free exactly once.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial UInt64 uniffi_nv_core_fn_clone_livepage(UInt64 handle, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// Releases the handle. Passing that handle to any livepage method afterwards is invalid.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial void uniffi_nv_core_fn_free_livepage(UInt64 handle, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// boxIds is a serialized list. boxes_json and duplicate_boxes share this input shape but
        /// return different buffers.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_livepage_boxes_json(UInt64 ptr, RustBuffer boxIds, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_livepage_canvas_template_json(UInt64 ptr, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_livepage_duplicate_boxes(UInt64 ptr, RustBuffer boxIds, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// namePage is a boolean in UniFFI's one-byte form (0 or 1). y is a serialized buffer, not
        /// a double as in create_box.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_livepage_import_markdown_file(UInt64 ptr, RustBuffer markdown, sbyte namePage, RustBuffer y, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// Four buffers are passed in this order: contentJson, kind, date, time. Their order must
        /// match the native signature exactly.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_livepage_insert_template_content(UInt64 ptr, RustBuffer contentJson, RustBuffer kind, RustBuffer date, RustBuffer time, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// The paste position atX and atY, and taskMap, are all buffers rather than plain numbers.
        /// Unlike create_box, the position is not passed as doubles.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_livepage_paste_boxes(UInt64 ptr, RustBuffer json, RustBuffer atX, RustBuffer atY, RustBuffer taskMap, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// Returns a double directly, so there is no buffer for the caller to free.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial double uniffi_nv_core_fn_method_livepage_bring_to_front(UInt64 ptr, RustBuffer id, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// The four doubles go in the order x, y, w, z, and the native side returns the new box's
        /// id in a buffer. Because all four have the same type, a swap compiles silently.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_livepage_create_box(UInt64 ptr, double x, double y, double w, double z, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// Here the caller supplies the id, so nothing comes back except the status.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial void uniffi_nv_core_fn_method_livepage_create_box_with_id(UInt64 ptr, RustBuffer id, double x, double y, double w, double z, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial void uniffi_nv_core_fn_method_livepage_delete_box(UInt64 ptr, RustBuffer id, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial void uniffi_nv_core_fn_method_livepage_delete_box_with_content(UInt64 ptr, RustBuffer id, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial void uniffi_nv_core_fn_method_livepage_move_box(UInt64 ptr, RustBuffer id, double x, double y, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// Only w is passed, so this call cannot change any other dimension.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial void uniffi_nv_core_fn_method_livepage_resize_box(UInt64 ptr, RustBuffer id, double w, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// The one-byte return value is read as a UniFFI boolean, where any value other than 0
        /// means true.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial sbyte uniffi_nv_core_fn_method_livepage_set_page_settings(UInt64 ptr, RustBuffer color, RustBuffer rules, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// canEdit uses the same one-byte boolean encoding as namePage.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial void uniffi_nv_core_fn_method_livepage_announce_presence(UInt64 ptr, sbyte canEdit, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// The incoming update bytes are wrapped in a RustBuffer that the native side reads.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial void uniffi_nv_core_fn_method_livepage_apply_update(UInt64 ptr, RustBuffer update, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial void uniffi_nv_core_fn_method_livepage_clear_local_cursor(UInt64 ptr, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// close is an ordinary method call on a live handle and is separate from free, which is
        /// the call that releases the handle.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial void uniffi_nv_core_fn_method_livepage_close(UInt64 ptr, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_livepage_document(UInt64 ptr, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_livepage_info(UInt64 ptr, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_livepage_page_id(UInt64 ptr, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_livepage_presence(UInt64 ptr, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_livepage_remote_cursors(UInt64 ptr, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// anchor and head are unsigned 32-bit values, so negative positions cannot be expressed.
        /// boxId identifies the box they apply to.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial void uniffi_nv_core_fn_method_livepage_set_local_cursor(UInt64 ptr, RustBuffer boxId, uint anchor, uint head, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// The count comes back as a plain uint with no buffer involved.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial uint uniffi_nv_core_fn_method_livepage_unsent_updates(UInt64 ptr, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// builder is another native object's UInt64 handle, passed as a raw value rather than
        /// serialized.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_livepage_add_ink_stroke(UInt64 ptr, UInt64 builder, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// The stroke style is passed flat: tool is one unsigned byte, color a packed uint, and
        /// width a 32-bit float. pressure and tilt are one-byte booleans. Only the samples travel
        /// in a buffer.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_livepage_add_ink_stroke_from_samples(UInt64 ptr, byte tool, uint color, float width, sbyte pressure, sbyte tilt, RustBuffer samples, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// ids is a serialized list of stroke ids. The reply comes back in a native-owned buffer.
        /// </summary>
        [LibraryImport("nv_core")]
        [UnmanagedCallConv(CallConvs = [ typeof(CallConvCdecl) ])]
        public static partial RustBuffer uniffi_nv_core_fn_method_livepage_delete_ink_strokes(UInt64 ptr, RustBuffer ids, ref UniffiRustCallStatus _uniffi_out_err);

    }
}
