/*
 * Declares the raw native entry points of the nv_core library for a page with ink editing and undo
 * history, for listener objects that receive status and change callbacks, and for an editor
 * session. Each function takes or returns opaque ulong handles and passes structured data as
 * RustBuffer values. Each one reports failure through a trailing UniffiRustCallStatus passed by
 * reference instead of throwing. Callers must check that status after every call before trusting
 * the return value, and must release each handle they obtain from a clone function with the
 * matching free function.
 */
#nullable enable

#pragma warning disable 419
#pragma warning disable 1591

using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Numerics;
using System.Runtime;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text.Json;
using System.Text.Json.Serialization;

using System.Runtime.CompilerServices;

namespace Jalrivio.Native {
    internal static unsafe partial class _UniFFILib {
        
        /// <summary>
        /// Cdecl matches a plain C ABI export, and ExactSpelling stops the runtime from probing
        /// suffixed name variants, so each entry point name must match the native symbol exactly.
        /// The track buffer's layout is set by its serializer, while partial crosses as one signed
        /// byte.
        /// </summary>
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern RustBuffer uniffi_nv_core_fn_method_livepage_erase_ink(ulong ptr, RustBuffer @track, float @radius, sbyte @partial,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// Returns a single signed byte. Under UniFFI's boolean lowering, zero means false and any
        /// other value means true, so callers should test against zero.
        /// </summary>
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern sbyte uniffi_nv_core_fn_method_livepage_ink_can_redo(ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern sbyte uniffi_nv_core_fn_method_livepage_ink_can_undo(ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// The polygon is serialized into a buffer by the caller and minFraction is forwarded
        /// unchanged. The result comes back as a RustBuffer that the caller lifts and then hands
        /// back to the native side for freeing.
        /// </summary>
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern RustBuffer uniffi_nv_core_fn_method_livepage_ink_hit_lasso(ulong ptr, RustBuffer @polygon, float @minFraction,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern RustBuffer uniffi_nv_core_fn_method_livepage_ink_hit_path(ulong ptr, RustBuffer @track, float @radius,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// Unlike the path and lasso queries, point hit testing passes its coordinates and radius
        /// as three plain floats, so no input buffer has to be built.
        /// </summary>
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern RustBuffer uniffi_nv_core_fn_method_livepage_ink_hit_point(ulong ptr, float @x, float @y, float @radius,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// The id is a serialized buffer rather than a number, so even a single stroke identifier
        /// goes through buffer lowering on the way in.
        /// </summary>
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern RustBuffer uniffi_nv_core_fn_method_livepage_ink_outline(ulong ptr, RustBuffer @id,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// Like ink_undo, this returns only a byte result. Apart from the status argument, that
        /// byte is the whole outcome the caller receives.
        /// </summary>
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern sbyte uniffi_nv_core_fn_method_livepage_ink_redo(ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern RustBuffer uniffi_nv_core_fn_method_livepage_ink_strokes(ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern sbyte uniffi_nv_core_fn_method_livepage_ink_undo(ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// dx and dy are passed by value as floats alongside a serialized list of ids, and the
        /// returned buffer must be lifted by the caller.
        /// </summary>
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern RustBuffer uniffi_nv_core_fn_method_livepage_move_ink_strokes(ulong ptr, RustBuffer @ids, float @dx, float @dy,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// The edit travels as one serialized buffer, so its whole structure is defined by the
        /// converter that lowers it, not by this signature.
        /// </summary>
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern RustBuffer uniffi_nv_core_fn_method_livepage_commit_ink_edit(ulong ptr, RustBuffer @edit,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// Returns a raw ulong rather than a buffer. By the UniFFI convention this is a handle to
        /// another native object, which the caller wraps and then owns.
        /// </summary>
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern ulong uniffi_nv_core_fn_method_livepage_ink_model(ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// These page-level undo and redo queries are separate entry points from the ink_ ones
        /// above, so the page and its ink each answer their own history calls.
        /// </summary>
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern sbyte uniffi_nv_core_fn_method_livepage_can_redo(ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern sbyte uniffi_nv_core_fn_method_livepage_can_undo(ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// sessions is a serialized list, and the single byte returned is the only result apart
        /// from the status.
        /// </summary>
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern sbyte uniffi_nv_core_fn_method_livepage_link_undo_steps(ulong ptr, RustBuffer @sessions,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern sbyte uniffi_nv_core_fn_method_livepage_redo(ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern sbyte uniffi_nv_core_fn_method_livepage_undo(ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern RustBuffer uniffi_nv_core_fn_method_livepage_outline(ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// Returns a new handle to the same native listener. Each handle from clone needs its own
        /// matching free call, and a handle must not be used after it is freed.
        /// </summary>
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern ulong uniffi_nv_core_fn_clone_livepagelistener(ulong handle,ref UniffiRustCallStatus _uniffi_out_err
        );
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern void uniffi_nv_core_fn_free_livepagelistener(ulong handle,ref UniffiRustCallStatus _uniffi_out_err
        );
        /// <summary>
        /// The listener callbacks take the handle as ptr plus one serialized buffer and return
        /// nothing, so any failure shows up only in the status argument.
        /// </summary>
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern void uniffi_nv_core_fn_method_livepagelistener_on_status(ulong ptr, RustBuffer @status,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern void uniffi_nv_core_fn_method_livepagelistener_on_change(ulong ptr, RustBuffer @page,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// The pagelistener functions have exactly the same signatures as the livepagelistener ones
        /// and differ only in symbol name. The kind of handle chosen therefore decides which native
        /// object receives the call.
        /// </summary>
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern ulong uniffi_nv_core_fn_clone_pagelistener(ulong handle,ref UniffiRustCallStatus _uniffi_out_err
        );
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern void uniffi_nv_core_fn_free_pagelistener(ulong handle,ref UniffiRustCallStatus _uniffi_out_err
        );
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern void uniffi_nv_core_fn_method_pagelistener_on_status(ulong ptr, RustBuffer @status,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern void uniffi_nv_core_fn_method_pagelistener_on_change(ulong ptr, RustBuffer @page,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern ulong uniffi_nv_core_fn_clone_editorsession(ulong handle,ref UniffiRustCallStatus _uniffi_out_err
        );
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern void uniffi_nv_core_fn_free_editorsession(ulong handle,ref UniffiRustCallStatus _uniffi_out_err
        );
        /// <summary>
        /// Constructors return a new handle instead of taking ptr. open builds a session from a
        /// serialized update, while open_live takes a page handle, and both take tasks as a raw
        /// handle.
        /// </summary>
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern ulong uniffi_nv_core_fn_constructor_editorsession_open(RustBuffer @update, RustBuffer @field, ulong @tasks,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern ulong uniffi_nv_core_fn_constructor_editorsession_open_live(ulong @page, RustBuffer @field, ulong @tasks,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern RustBuffer uniffi_nv_core_fn_method_editorsession_add_subtask(ulong ptr, RustBuffer @parentTaskId,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern void uniffi_nv_core_fn_method_editorsession_apply_update(ulong ptr, RustBuffer @update,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// offset is an unsigned 32-bit value, so a negative offset cannot be expressed at this
        /// boundary.
        /// </summary>
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern RustBuffer uniffi_nv_core_fn_method_editorsession_block_extent(ulong ptr, uint @offset,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern RustBuffer uniffi_nv_core_fn_method_editorsession_box_task_ids(ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern sbyte uniffi_nv_core_fn_method_editorsession_can_redo(ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern sbyte uniffi_nv_core_fn_method_editorsession_can_undo(ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// Returns void, so the status argument is the only way to learn whether the cancel failed.
        /// </summary>
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern void uniffi_nv_core_fn_method_editorsession_cancel_composition(ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern RustBuffer uniffi_nv_core_fn_method_editorsession_checklist_item_to_subtask(ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern RustBuffer uniffi_nv_core_fn_method_editorsession_code_language(ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// code_language and code_languages both take only the handle and return a buffer. The
        /// caller lifts each buffer and returns it to the native side for freeing.
        /// </summary>
        [DllImport("nv_core", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern RustBuffer uniffi_nv_core_fn_method_editorsession_code_languages(ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
        );
        
    }
}
