/*
 * Declares the raw native entry points of the nv_core library for three handle-based objects: a
 * sync listener, an ink stroke builder and an ink page model. Each object lives on the native side
 * and is known here only by a ulong handle. Constructor and clone calls return a handle, method
 * calls take it as their first argument, and free calls release it. Scalars cross the boundary
 * directly, while lists, records and other compound values travel packed in a RustBuffer. Every
 * call ends with a UniffiRustCallStatus passed by reference, which the native code fills so the
 * caller can detect an error after the call returns.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Jalrivio.Native {
    static partial class _UniFFILib {
        /// <summary>
        /// Releases the native sync listener behind the handle, so that handle must not be passed
        /// to any later call. Every declaration uses the Cdecl calling convention, which has to
        /// match how nv_core exports its functions; a mismatch would misread arguments and the
        /// stack.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern void uniffi_nv_core_fn_free_synclistener(
            ulong handle,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Hands the listener a whole set of id remaps packed into one buffer, so one native
        /// crossing covers all of them.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern void uniffi_nv_core_fn_method_synclistener_on_ids_remapped(
            ulong ptr, RustBuffer remaps,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// The offline flag is an sbyte because UniFFI lowers a bool to a signed byte: 0 is false
        /// and 1 is true.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern void uniffi_nv_core_fn_method_synclistener_on_offline_changed(
            ulong ptr, sbyte offline,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Returns another handle to the same native stroke builder; each handle obtained this way
        /// needs its own free call.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern ulong uniffi_nv_core_fn_clone_inkstrokebuilder(
            ulong handle,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Frees one stroke builder handle; after this the handle is invalid for every method
        /// below.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern void uniffi_nv_core_fn_free_inkstrokebuilder(
            ulong handle,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Creates a builder from a tool code byte, a packed uint color, a float width and two
        /// boolean sbyte flags for pressure and tilt, and returns the new handle.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern ulong uniffi_nv_core_fn_constructor_inkstrokebuilder_new(
            byte tool, uint color, float width, sbyte pressure, sbyte tilt,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Takes the same arguments as the plain constructor plus a smoothing byte; the caller owns
        /// the returned handle until it frees it.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern ulong uniffi_nv_core_fn_constructor_inkstrokebuilder_with_smoothing(
            byte tool, uint color, float width, sbyte pressure, sbyte tilt, byte smoothing,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Returns a buffer rather than a scalar because the result is a compound value that the
        /// managed side must decode.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkstrokebuilder_held_shape(
            ulong ptr,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Returns the point count as a plain uint, so no buffer decoding is involved.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern uint uniffi_nv_core_fn_method_inkstrokebuilder_point_count(
            ulong ptr,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Predicted samples go in packed in one buffer and the preview comes back packed in
        /// another.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkstrokebuilder_preview(
            ulong ptr, RustBuffer predicted,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Pushes a single sample: position, pressure, altitude and azimuth as floats and the time
        /// as a double in milliseconds. Each call is a separate native crossing with its own status
        /// check.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern void uniffi_nv_core_fn_method_inkstrokebuilder_push(
            ulong ptr, float x, float y, float pressure, float altitude, float azimuth, double tMs,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Batch form of push: all samples share one buffer, so a single crossing and a single
        /// status check cover the whole batch.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern void uniffi_nv_core_fn_method_inkstrokebuilder_push_many(
            ulong ptr, RustBuffer samples,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Returns the snapped shape as a packed buffer, in the same way held_shape returns its
        /// result.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkstrokebuilder_snap_shape(
            ulong ptr,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Returns a second handle to the same native page model, so more than one managed owner
        /// can refer to it; each handle is freed separately.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern ulong uniffi_nv_core_fn_clone_inkpagemodel(
            ulong handle,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Frees one page model handle; every other page model method needs a handle that has not
        /// been freed yet.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern void uniffi_nv_core_fn_free_inkpagemodel(
            ulong handle,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Takes the same style arguments as the builder constructor plus packed samples and a
        /// ulong creation time in milliseconds, and returns its result packed in a buffer.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkpagemodel_add_from_samples(
            ulong ptr, byte tool, uint color, float width, sbyte pressure, sbyte tilt, RustBuffer samples, ulong createdMs,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Returns nothing, so the status argument is the only way a rejected remote edit becomes
        /// visible to the caller.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern void uniffi_nv_core_fn_method_inkpagemodel_apply_remote(
            ulong ptr, RustBuffer edit,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Returns the model's blobs packed in one buffer; reset further down accepts a buffer of
        /// blobs.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkpagemodel_blobs(
            ulong ptr,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Like the other id-based methods, it receives the ids packed in one buffer and returns
        /// its result in another.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkpagemodel_bring_to_front(
            ulong ptr, RustBuffer ids,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Uses the UniFFI boolean lowering: the returned sbyte is 1 for true and 0 for false.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern sbyte uniffi_nv_core_fn_method_inkpagemodel_can_redo(
            ulong ptr,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Same boolean convention as can_redo.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern sbyte uniffi_nv_core_fn_method_inkpagemodel_can_undo(
            ulong ptr,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Takes an edit packed in a buffer and returns nothing; any failure shows up only in the
        /// status.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern void uniffi_nv_core_fn_method_inkpagemodel_commit(
            ulong ptr, RustBuffer edit,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Returns the copied content for the given ids as a packed buffer; paste further down also
        /// takes a clip buffer.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkpagemodel_copy(
            ulong ptr, RustBuffer ids,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Deletes the listed ids and returns a packed result.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkpagemodel_delete(
            ulong ptr, RustBuffer ids,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// The layer is a byte code, the view arrives packed in a buffer, and dark is a boolean
        /// sbyte.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkpagemodel_draw_list(
            ulong ptr, byte layer, RustBuffer view, sbyte dark,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// The dx and dy floats give the offset applied to the duplicated items.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkpagemodel_duplicate(
            ulong ptr, RustBuffer ids, float dx, float dy,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// The @ prefix lets the parameter carry the name partial; it is a boolean sbyte beside a
        /// packed track and a float radius.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkpagemodel_erase(
            ulong ptr, RustBuffer track, float radius, sbyte @partial,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// The lasso polygon is packed in a buffer, and minFraction is passed as a plain float.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkpagemodel_hit_lasso(
            ulong ptr, RustBuffer polygon, float minFraction,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Hit-tests along a packed track using a float radius, the same pair of inputs that erase
        /// takes.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkpagemodel_hit_path(
            ulong ptr, RustBuffer track, float radius,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Hit-tests a single point given as x and y with a float radius; only the result needs a
        /// buffer.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkpagemodel_hit_point(
            ulong ptr, float x, float y, float radius,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Places the clip at the given x and y and returns the outcome packed.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkpagemodel_paste(
            ulong ptr, RustBuffer clip, float x, float y,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Takes no arguments besides the handle and returns its outcome packed in a buffer.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkpagemodel_redo(
            ulong ptr,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Replaces the model state with the given packed blobs, the same kind of buffer that blobs
        /// returns.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern void uniffi_nv_core_fn_method_inkpagemodel_reset(
            ulong ptr, RustBuffer blobs,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Color and width come in as buffers rather than the uint and float the constructors use,
        /// which is how UniFFI passes compound values such as optionals.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkpagemodel_restyle(
            ulong ptr, RustBuffer ids, RustBuffer color, RustBuffer width,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Returns the bounds for the given ids packed in a buffer.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkpagemodel_selection_bounds(
            ulong ptr, RustBuffer ids,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Takes the same arguments and returns the same kind of result as bring_to_front.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkpagemodel_send_to_back(
            ulong ptr, RustBuffer ids,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Both the id and the data are packed buffers; nothing is returned, so errors surface only
        /// through the status.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern void uniffi_nv_core_fn_method_inkpagemodel_set_entry(
            ulong ptr, RustBuffer id, RustBuffer data,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// Returns all strokes packed in a single buffer.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkpagemodel_strokes(
            ulong ptr,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// The padding is a plain float, while maxWidth travels packed in a buffer, as other
        /// compound arguments do.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkpagemodel_svg(
            ulong ptr, float pad, RustBuffer maxWidth,
            ref UniffiRustCallStatus _uniffi_out_err
            );
        /// <summary>
        /// The ids and the matrix are packed buffers, and scaleWidth is a boolean sbyte.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) } )]
        [DllImport("nv_core")]
        public static extern RustBuffer uniffi_nv_core_fn_method_inkpagemodel_transform(
            ulong ptr, RustBuffer ids, RustBuffer matrix, sbyte scaleWidth,
            ref UniffiRustCallStatus _uniffi_out_err
            );
    }
}
