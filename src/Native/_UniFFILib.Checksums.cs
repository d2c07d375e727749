// Imports the wrappers call and no other part declares: the functions, the callback vtable
// registrations and the API checksums.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Jalrivio.Native {
    internal static partial class _UniFFILib {
        /// <summary>
        /// Takes only the status and returns a RustBuffer that the caller owns until a converter's
        /// Lift frees it. Like every import in this class, it uses LibraryImport, which generates
        /// the marshalling stub, with CallConvCdecl fixing the C calling convention for the nv_core
        /// library. The status goes by ref, so the native side writes its code and error buffer
        /// straight into the caller's struct.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_core_version")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_core_version(ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Two lowered values go in as RustBuffers, arg0 before arg1, and a RustBuffer comes back.
        /// Failure is reported only through the status argument, so the call must go through
        /// RustCall or RustCallWithError for a nonzero code to become an exception.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_describe_recurrence")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_describe_recurrence(RustBuffer arg0, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Same shape as describe_recurrence: two RustBuffer arguments and a RustBuffer result.
        /// Each RustBuffer is passed by value, so the native side receives the capacity, len and
        /// data fields themselves rather than a reference to the caller's struct.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_first_occurrence")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_first_occurrence(RustBuffer arg0, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Two RustBuffers and then an sbyte, the one-byte by-value form that both
        /// FfiConverterBoolean and FfiConverterInt8 lower to. The RustBuffer result must be lifted
        /// exactly once, because every Lift shown frees the buffer it reads.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_ink_blob_draw_item")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_ink_blob_draw_item(RustBuffer arg0, RustBuffer arg1, sbyte arg2, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// One RustBuffer in and one out. If the result is lifted as a serialized value,
        /// FfiConverterRustBuffer.Lift throws on trailing bytes and still frees the buffer.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_ink_clip_bounds")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_ink_clip_bounds(RustBuffer arg0, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// A RustBuffer followed by a one-byte sbyte. The declared order is the order the wrapper
        /// must lower and pass its arguments in.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_ink_clip_draw_items")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_ink_clip_draw_items(RustBuffer arg0, sbyte arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Scalars only: a uint and an sbyte go in by value and a uint comes back by value, so a
        /// successful call allocates no buffer on either side and leaves nothing to free. An error
        /// or panic still arrives as a buffer inside the status.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_ink_display_color")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial uint uniffi_nv_core_fn_func_ink_display_color(uint arg0, sbyte arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// The widest scalar mix in this class: a RustBuffer, a byte, four floats and an sbyte. The
        /// floats cross as they are, since FfiConverterFloat's Lower and Lift are identity. The
        /// result is a RustBuffer the caller owns.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_ink_drag_matrix")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_ink_drag_matrix(RustBuffer arg0, byte arg1, float arg2, float arg3, float arg4, float arg5, sbyte arg6, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// A RustBuffer and four floats go in, in the declared order, and a RustBuffer that a
        /// converter must lift comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_ink_handle_at")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_ink_handle_at(RustBuffer arg0, float arg1, float arg2, float arg3, float arg4, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// A RustBuffer, a byte and a float go in. The byte matches FfiConverterUInt8's by-value
        /// form, so values 0 to 255 pass unchanged. Returns a RustBuffer.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_ink_handle_position")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_ink_handle_position(RustBuffer arg0, byte arg1, float arg2, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// One RustBuffer in and one out, the same shape as ink_outline_svg and
        /// ink_outline_triangles below.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_ink_outline_ops")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_ink_outline_ops(RustBuffer arg0, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Same shape as ink_outline_ops. A bare string result would be raw UTF-8 for
        /// FfiConverterString.Lift, while a serialized result goes through
        /// FfiConverterRustBuffer.Lift with its 4-byte length prefixes.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_ink_outline_svg")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_ink_outline_svg(RustBuffer arg0, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Single-buffer shape again. The returned buffer is freed by whichever converter lifts it,
        /// even when parsing throws, because both Lift implementations free in finally.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_ink_outline_triangles")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_ink_outline_triangles(RustBuffer arg0, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Two RustBuffers in, one RustBuffer out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_ink_transformed_frame")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_ink_transformed_frame(RustBuffer arg0, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Two RustBuffers and a double go in. The double crosses unchanged, because
        /// FfiConverterDouble's Lower is identity. Returns a RustBuffer.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_line_drop_gap")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_line_drop_gap(RustBuffer arg0, RustBuffer arg1, double arg2, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Takes only the status and returns a double by value. The double is meaningful only when
        /// the status code is 0, which RustCallWithError checks before returning it.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_line_drop_gutter")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial double uniffi_nv_core_fn_func_line_drop_gutter(ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// A RustBuffer and two doubles go in, and a RustBuffer comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_line_drop_pick")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_line_drop_pick(RustBuffer arg0, double arg1, double arg2, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// A RustBuffer and a long go in. The long crosses by value, negative values included,
        /// since FfiConverterInt64 lowers it unchanged. Returns a RustBuffer.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_list_marker")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_list_marker(RustBuffer arg0, long arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// One buffer in, one out. A string argument lowered by FfiConverterString is raw UTF-8
        /// without the 4-byte prefix that strings carry inside serialized buffers.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_markdown_to_content_json")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_markdown_to_content_json(RustBuffer arg0, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// One RustBuffer argument and a RustBuffer result. If the argument is a serialized value,
        /// FfiConverterRustBuffer.Lower builds it in a managed stream before copying it to native
        /// memory.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_merge_block_slices")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_merge_block_slices(RustBuffer arg0, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Takes only the status and returns a RustBuffer that the caller owns.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_new_box_id")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_new_box_id(ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Same status-only shape as new_box_id, returning a caller-owned RustBuffer.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_new_comment_thread_id")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_new_comment_thread_id(ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// One RustBuffer in, one RustBuffer out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_page_content")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_page_content(RustBuffer arg0, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Takes only the status and returns a uint by value, which FfiConverterUInt32 lifts
        /// unchanged.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_page_format_version")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial uint uniffi_nv_core_fn_func_page_format_version(ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Three RustBuffers go in, arg0 to arg2, and one comes out. Each argument buffer is a
        /// separate native allocation made by RustBuffer.FromBytes.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_page_markdown")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_page_markdown(RustBuffer arg0, RustBuffer arg1, RustBuffer arg2, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Two RustBuffers in, one RustBuffer out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_parse_quick_add")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_parse_quick_add(RustBuffer arg0, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// One RustBuffer in, one RustBuffer out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_parse_snippet")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_parse_snippet(RustBuffer arg0, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Two RustBuffers and a uint go in. The uint crosses by value, so counts up to 4294967295
        /// pass without a buffer. Returns a RustBuffer.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_preview_occurrences")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_preview_occurrences(RustBuffer arg0, RustBuffer arg1, uint arg2, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// One RustBuffer in, one RustBuffer out, like read_page below.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_read_ink")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_read_ink(RustBuffer arg0, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// One RustBuffer in, one RustBuffer out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_read_page")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_read_page(RustBuffer arg0, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Three RustBuffers in, one RustBuffer out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_resolve_member")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_resolve_member(RustBuffer arg0, RustBuffer arg1, RustBuffer arg2, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Two RustBuffers in, one RustBuffer out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_resolve_team")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_resolve_team(RustBuffer arg0, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// One RustBuffer in, one RustBuffer out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_sanitize_page")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_sanitize_page(RustBuffer arg0, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// One RustBuffer in, one RustBuffer out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_split_markdown_title")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_split_markdown_title(RustBuffer arg0, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Two RustBuffers in, one RustBuffer out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_func_step_after")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_step_after(RustBuffer arg0, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// From here through the core methods, each import takes a ulong named ptr before its other
        /// arguments, identifying the object the method runs on. Here one RustBuffer follows ptr
        /// and a RustBuffer comes back.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_cached_task")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_cached_task(ulong ptr, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and one RustBuffer go in, and a RustBuffer comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_cached_trashed_pages")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_cached_trashed_pages(ulong ptr, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and one RustBuffer go in, and an sbyte comes back by value. FfiConverterBoolean
        /// would read any nonzero value as true.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_can_restore_task")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial sbyte uniffi_nv_core_fn_method_core_can_restore_task(ulong ptr, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr, one RustBuffer and an sbyte go in, and a RustBuffer comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_claim_pending_template")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_claim_pending_template(ulong ptr, RustBuffer arg1, sbyte arg2, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and three RustBuffers go in, and a RustBuffer comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_copy_page")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_copy_page(ulong ptr, RustBuffer arg1, RustBuffer arg2, RustBuffer arg3, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Same shape as copy_page: ptr, three RustBuffers, and a RustBuffer result.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_copy_section")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_copy_section(ulong ptr, RustBuffer arg1, RustBuffer arg2, RustBuffer arg3, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and four RustBuffers go in, and a RustBuffer comes out. Each RustBuffer argument is
        /// a separate native buffer the wrapper created before the call.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_create_notebook")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_create_notebook(ulong ptr, RustBuffer arg1, RustBuffer arg2, RustBuffer arg3, RustBuffer arg4, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and two RustBuffers go in, and a RustBuffer comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_create_page")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_create_page(ulong ptr, RustBuffer arg1, RustBuffer arg2, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and three RustBuffers go in, and a RustBuffer comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_create_page_from_template")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_create_page_from_template(ulong ptr, RustBuffer arg1, RustBuffer arg2, RustBuffer arg3, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Same shape as create_notebook: ptr, four RustBuffers, and a RustBuffer result.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_create_section")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_create_section(ulong ptr, RustBuffer arg1, RustBuffer arg2, RustBuffer arg3, RustBuffer arg4, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and two RustBuffers go in, and a RustBuffer comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_create_task_with")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_create_task_with(ulong ptr, RustBuffer arg1, RustBuffer arg2, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and three RustBuffers go in and nothing comes back, so success is known only from
        /// the status. The RustCallAction overloads fit this shape.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_delete_forever")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial void uniffi_nv_core_fn_method_core_delete_forever(ulong ptr, RustBuffer arg1, RustBuffer arg2, RustBuffer arg3, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and one RustBuffer go in, and a RustBuffer comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_delete_notebook")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_delete_notebook(ulong ptr, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and one RustBuffer go in, and a RustBuffer comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_delete_page")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_delete_page(ulong ptr, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and one RustBuffer go in, and a RustBuffer comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_delete_section")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_delete_section(ulong ptr, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and one RustBuffer go in and nothing comes back, so a failure shows up only as a
        /// nonzero status code.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_delete_task")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial void uniffi_nv_core_fn_method_core_delete_task(ulong ptr, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Returns nothing. ptr and one RustBuffer go in, and the outcome is carried entirely by
        /// the status.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_delete_template")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial void uniffi_nv_core_fn_method_core_delete_template(ulong ptr, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and one RustBuffer go in, and a uint comes back by value with no buffer to free.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_empty_trash")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial uint uniffi_nv_core_fn_method_core_empty_trash(ulong ptr, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and two RustBuffers go in, and a double comes back by value.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_move_notebook")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial double uniffi_nv_core_fn_method_core_move_notebook(ulong ptr, RustBuffer arg1, RustBuffer arg2, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and three RustBuffers go in, and a RustBuffer comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_move_page")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_move_page(ulong ptr, RustBuffer arg1, RustBuffer arg2, RustBuffer arg3, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and two RustBuffers go in, and a bare ulong comes back by value instead of a buffer.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_page_tasks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ulong uniffi_nv_core_fn_method_core_page_tasks(ulong ptr, RustBuffer arg1, RustBuffer arg2, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and two RustBuffers go in and nothing comes back. Errors arrive only through the
        /// status's error buffer.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_register_push_device")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial void uniffi_nv_core_fn_method_core_register_push_device(ulong ptr, RustBuffer arg1, RustBuffer arg2, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and one RustBuffer go in, and an sbyte comes back by value.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_restore_task")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial sbyte uniffi_nv_core_fn_method_core_restore_task(ulong ptr, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// The longest argument list in this class: ptr and six RustBuffers, arg1 to arg6, with a
        /// RustBuffer result. The wrapper must lower all six in this order.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_save_page_as_template")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_save_page_as_template(ulong ptr, RustBuffer arg1, RustBuffer arg2, RustBuffer arg3, RustBuffer arg4, RustBuffer arg5, RustBuffer arg6, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and one RustBuffer go in, and a RustBuffer comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_section_default_templates")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_section_default_templates(ulong ptr, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Takes ptr and the status only, and returns a uint by value.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_send_task_changes")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial uint uniffi_nv_core_fn_method_core_send_task_changes(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and two RustBuffers go in and nothing comes back, so the status alone reports the
        /// outcome.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_set_section_default_template")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial void uniffi_nv_core_fn_method_core_set_section_default_template(ulong ptr, RustBuffer arg1, RustBuffer arg2, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and two RustBuffers go in, and a RustBuffer comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_set_task_title")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_set_task_title(ulong ptr, RustBuffer arg1, RustBuffer arg2, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and two RustBuffers go in, and a RustBuffer comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_snooze_reminder")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_snooze_reminder(ulong ptr, RustBuffer arg1, RustBuffer arg2, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Takes ptr and the status only, and returns a RustBuffer the caller must lift.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_task_error")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_task_error(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Takes ptr and the status only, and returns an sbyte by value.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_task_model_supported")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial sbyte uniffi_nv_core_fn_method_core_task_model_supported(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and one RustBuffer go in, and a RustBuffer comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_task_notes_json")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_task_notes_json(ulong ptr, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and one RustBuffer go in, and a RustBuffer comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_templates")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_templates(ulong ptr, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and one RustBuffer go in, and a RustBuffer comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_trash_tasks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_trash_tasks(ulong ptr, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and one RustBuffer go in and nothing comes back; only the status reports the
        /// outcome.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_undo_tasks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial void uniffi_nv_core_fn_method_core_undo_tasks(ulong ptr, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and one RustBuffer go in and nothing comes back.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_unregister_push_device")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial void uniffi_nv_core_fn_method_core_unregister_push_device(ulong ptr, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Takes ptr and the status only, and returns a uint by value.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_unsent_task_changes")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial uint uniffi_nv_core_fn_method_core_unsent_task_changes(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and four RustBuffers go in, and a RustBuffer comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_update_template")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_update_template(ulong ptr, RustBuffer arg1, RustBuffer arg2, RustBuffer arg3, RustBuffer arg4, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and two RustBuffers go in, and a RustBuffer comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_use_template")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_core_use_template(ulong ptr, RustBuffer arg1, RustBuffer arg2, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// This method and the next two take their own ulong ptr for a different kind of object.
        /// Here ptr, a RustBuffer and two floats go in, and a RustBuffer comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_inkpagemodel_translate")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_inkpagemodel_translate(ulong ptr, RustBuffer arg1, float arg2, float arg3, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// ptr and one RustBuffer go in, and a RustBuffer comes out.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_inkpagemodel_triangles")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_inkpagemodel_triangles(ulong ptr, RustBuffer arg1, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Takes ptr and the status only, and returns a RustBuffer.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_inkpagemodel_undo")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_method_inkpagemodel_undo(ulong ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Registers a callback table by unmanaged address. It takes no status argument, so the
        /// call reports no failure. The address must point at memory the garbage collector does not
        /// move, such as a pinned object or an unmanaged allocation.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_init_callback_vtable_livepagelistener")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial void uniffi_nv_core_fn_init_callback_vtable_livepagelistener(IntPtr vtable);
        /// <summary>
        /// Same registration shape: one IntPtr and no status. The pagelistener checksums further
        /// down belong to the same callback interface.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_init_callback_vtable_pagelistener")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial void uniffi_nv_core_fn_init_callback_vtable_pagelistener(IntPtr vtable);
        /// <summary>
        /// Registers the synclistener table. Its checksums, on_ids_remapped and on_offline_changed,
        /// appear further down.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_init_callback_vtable_synclistener")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial void uniffi_nv_core_fn_init_callback_vtable_synclistener(IntPtr vtable);
        /// <summary>
        /// Registers the taskcallbacks table. Its checksums cover new_id, create, delete, restore,
        /// title and set_title.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_init_callback_vtable_taskcallbacks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial void uniffi_nv_core_fn_init_callback_vtable_taskcallbacks(IntPtr vtable);
        /// <summary>
        /// Registers the tokenlistener table. Its one checksum, on_token_rotated, appears further
        /// down.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_init_callback_vtable_tokenlistener")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial void uniffi_nv_core_fn_init_callback_vtable_tokenlistener(IntPtr vtable);
        /// <summary>
        /// Checksum exports start here. Each takes no arguments and no status and returns a ushort,
        /// so it cannot report a failure the way the function imports do. This one belongs to the
        /// status-only core_version import above.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_core_version")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_core_version();
        /// <summary>
        /// Pairs with the list_marker import, which takes a RustBuffer and a long.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_list_marker")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_list_marker();
        /// <summary>
        /// Pairs with the single-buffer page_content import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_page_content")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_page_content();
        /// <summary>
        /// Pairs with page_format_version, which returns a uint.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_page_format_version")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_page_format_version();
        /// <summary>
        /// Pairs with the three-buffer page_markdown import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_page_markdown")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_page_markdown();
        /// <summary>
        /// Pairs with the single-buffer read_page import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_read_page")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_read_page();
        /// <summary>
        /// Pairs with the single-buffer sanitize_page import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_sanitize_page")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_sanitize_page();
        /// <summary>
        /// Pairs with the status-only new_box_id import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_new_box_id")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_new_box_id();
        /// <summary>
        /// Pairs with line_drop_gap, which takes two buffers and a double.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_line_drop_gap")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_line_drop_gap();
        /// <summary>
        /// Pairs with line_drop_gutter, which returns a double.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_line_drop_gutter")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_line_drop_gutter();
        /// <summary>
        /// Pairs with line_drop_pick, which takes a buffer and two doubles.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_line_drop_pick")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_line_drop_pick();
        /// <summary>
        /// Pairs with the single-buffer merge_block_slices import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_merge_block_slices")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_merge_block_slices();
        /// <summary>
        /// Pairs with the single-buffer ink_outline_ops import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_ink_outline_ops")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_ink_outline_ops();
        /// <summary>
        /// Pairs with the single-buffer ink_outline_svg import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_ink_outline_svg")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_ink_outline_svg();
        /// <summary>
        /// Pairs with the single-buffer ink_outline_triangles import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_ink_outline_triangles")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_ink_outline_triangles();
        /// <summary>
        /// Pairs with the single-buffer read_ink import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_read_ink")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_read_ink();
        /// <summary>
        /// Pairs with ink_blob_draw_item, which takes two buffers and an sbyte.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_ink_blob_draw_item")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_ink_blob_draw_item();
        /// <summary>
        /// Pairs with the single-buffer ink_clip_bounds import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_ink_clip_bounds")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_ink_clip_bounds();
        /// <summary>
        /// Pairs with ink_clip_draw_items, which takes a buffer and an sbyte.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_ink_clip_draw_items")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_ink_clip_draw_items();
        /// <summary>
        /// Pairs with the scalar-only ink_display_color import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_ink_display_color")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_ink_display_color();
        /// <summary>
        /// Pairs with ink_drag_matrix, whose import takes seven arguments.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_ink_drag_matrix")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_ink_drag_matrix();
        /// <summary>
        /// Pairs with ink_handle_at, which takes a buffer and four floats.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_ink_handle_at")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_ink_handle_at();
        /// <summary>
        /// Pairs with ink_handle_position, which takes a buffer, a byte and a float.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_ink_handle_position")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_ink_handle_position();
        /// <summary>
        /// Pairs with the two-buffer ink_transformed_frame import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_ink_transformed_frame")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_ink_transformed_frame();
        /// <summary>
        /// Pairs with the single-buffer markdown_to_content_json import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_markdown_to_content_json")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_markdown_to_content_json();
        /// <summary>
        /// Pairs with the single-buffer split_markdown_title import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_split_markdown_title")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_split_markdown_title();
        /// <summary>
        /// Pairs with preview_occurrences, which takes two buffers and a uint.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_preview_occurrences")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_preview_occurrences();
        /// <summary>
        /// Pairs with the two-buffer step_after import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_step_after")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_step_after();
        /// <summary>
        /// Pairs with the status-only new_comment_thread_id import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_new_comment_thread_id")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_new_comment_thread_id();
        /// <summary>
        /// Pairs with the single-buffer parse_snippet import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_parse_snippet")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_parse_snippet();
        /// <summary>
        /// Pairs with the two-buffer describe_recurrence import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_describe_recurrence")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_describe_recurrence();
        /// <summary>
        /// Pairs with the two-buffer first_occurrence import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_first_occurrence")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_first_occurrence();
        /// <summary>
        /// Pairs with the two-buffer parse_quick_add import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_parse_quick_add")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_parse_quick_add();
        /// <summary>
        /// Pairs with the three-buffer resolve_member import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_resolve_member")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_resolve_member();
        /// <summary>
        /// Pairs with the two-buffer resolve_team import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_resolve_team")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_resolve_team();
        /// <summary>
        /// This and the next three function checksums have no matching declaration among the
        /// imports listed above.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_read_task_clip")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_read_task_clip();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_new_task_id")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_new_task_id();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_drop_index")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_drop_index();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_func_position_at")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_func_position_at();
        /// <summary>
        /// Checksums for methods on core begin here and continue through set_team_members. Like
        /// every checksum, each is a parameterless ushort export.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_calendar_feed_enabled")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_calendar_feed_enabled();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_change_password")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_change_password();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_clear_quiet_hours")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_clear_quiet_hours();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_connected_apps")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_connected_apps();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_disable_calendar_feed")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_disable_calendar_feed();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_disconnect_app")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_disconnect_app();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_export_my_data")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_export_my_data();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_export_workspace")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_export_workspace();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_import_workspace")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_import_workspace();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_notification_settings")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_notification_settings();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_profile")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_profile();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_quiet_hours")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_quiet_hours();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_report_client_error")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_report_client_error();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_resend_verification")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_resend_verification();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_reset_calendar_feed")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_reset_calendar_feed();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_send_feedback")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_send_feedback();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_send_test_notification")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_send_test_notification();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_set_quiet_hours")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_set_quiet_hours();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_update_notification_settings")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_update_notification_settings();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_update_profile")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_update_profile();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_is_server_admin")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_is_server_admin();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_server_admin_stats")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_server_admin_stats();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_cached_page_document")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_cached_page_document();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_cached_tasks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_cached_tasks();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_cached_tree")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_cached_tree();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_cached_workspaces")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_cached_workspaces();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_create_task")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_create_task();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_has_store")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_has_store();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_open_live_page")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_open_live_page();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_open_page")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_open_page();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_page_document")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_page_document();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_refresh_token")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_refresh_token();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_register")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_register();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_restore_session")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_restore_session();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_set_task_done")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_set_task_done();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_sign_in")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_sign_in();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_sign_out")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_sign_out();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_store_error")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_store_error();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_tasks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_tasks();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_tree")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_tree();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_unsent_pages")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_unsent_pages();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_user")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_user();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_workspaces")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_workspaces();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_clear_sync_listener")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_clear_sync_listener();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_flush_page_edits")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_flush_page_edits();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_is_local_node")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_is_local_node();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_is_offline")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_is_offline();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_last_synced_at")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_last_synced_at();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_pending_changes")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_pending_changes();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_pull_workspace")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_pull_workspace();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_push_changes")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_push_changes();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_queue_create_notebook")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_queue_create_notebook();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_queue_create_page")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_queue_create_page();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_queue_create_section")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_queue_create_section();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_queue_delete_notebook")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_queue_delete_notebook();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_queue_delete_page")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_queue_delete_page();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_queue_delete_section")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_queue_delete_section();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_queue_move_notebook")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_queue_move_notebook();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_queue_move_page")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_queue_move_page();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_queue_move_section")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_queue_move_section();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_queue_rename_notebook")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_queue_rename_notebook();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_queue_rename_page")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_queue_rename_page();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_queue_rename_section")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_queue_rename_section();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_queued_tree_changes")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_queued_tree_changes();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_recheck_server_features")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_recheck_server_features();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_resync_workspace")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_resync_workspace();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_set_sync_listener")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_set_sync_listener();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_sync_error")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_sync_error();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_sync_workspace")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_sync_workspace();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_download_file")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_download_file();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_file_info")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_file_info();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_file_url")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_file_url();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_upload_file")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_upload_file();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_account_deletion_preview")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_account_deletion_preview();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_create_page_share_link")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_create_page_share_link();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_delete_account")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_delete_account();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_delete_page_share_link")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_delete_page_share_link();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_mark_all_notifications_read")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_mark_all_notifications_read();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_mark_notification_read")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_mark_notification_read();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_notifications")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_notifications();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_page_share_link")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_page_share_link();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_unread_notification_count")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_unread_notification_count();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_finish_locked_notes_reset")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_finish_locked_notes_reset();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_keep_locked_notes_unlocked")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_keep_locked_notes_unlocked();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_lock_locked_notes")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_lock_locked_notes();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_lock_page")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_lock_page();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_locked_notes_status")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_locked_notes_status();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_register_unlock_device")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_register_unlock_device();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_remove_page_lock")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_remove_page_lock();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_remove_unlock_device")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_remove_unlock_device();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_set_locked_notes_password")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_set_locked_notes_password();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_start_locked_notes_reset")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_start_locked_notes_reset();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_unlock_locked_notes")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_unlock_locked_notes();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_unlock_locked_notes_with_device")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_unlock_locked_notes_with_device();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_clear_token_listener")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_clear_token_listener();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_prefetch_pages")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_prefetch_pages();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_resume_offline")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_resume_offline();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_resume_session")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_resume_session();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_set_network_reachable")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_set_network_reachable();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_set_token_listener")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_set_token_listener();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_backlinks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_backlinks();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_create_task_view")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_create_task_view();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_delete_task_view")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_delete_task_view();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_task_views")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_task_views();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_update_task_view")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_update_task_view();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_add_comment_thread")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_add_comment_thread();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_delete_comment")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_delete_comment();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_delete_comment_thread")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_delete_comment_thread();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_edit_comment")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_edit_comment();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_page_comments")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_page_comments();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_reopen_comment_thread")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_reopen_comment_thread();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_reply_to_comment_thread")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_reply_to_comment_thread();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_resolve_comment_thread")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_resolve_comment_thread();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_search")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_search();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_accept_invite")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_accept_invite();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_invite_info")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_invite_info();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_invite_member")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_invite_member();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_leave_workspace")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_leave_workspace();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_notebook_shares")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_notebook_shares();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_page_shares")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_page_shares();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_remove_member")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_remove_member();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_remove_page_share")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_remove_page_share();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_resend_invite")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_resend_invite();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_revoke_invite")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_revoke_invite();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_revoke_page_invite")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_revoke_page_invite();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_set_member_role")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_set_member_role();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_set_notebook_shares")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_set_notebook_shares();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_set_page_share_edit")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_set_page_share_edit();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_share_page_by_email")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_share_page_by_email();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_share_page_with_member")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_share_page_with_member();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_shared_pages")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_shared_pages();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_workspace_people")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_workspace_people();
        /// <summary>
        /// Task detail and reminder method checksums. Those for methods imported above are noted
        /// where they appear.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_add_reminder")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_add_reminder();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_cached_task_detail")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_cached_task_detail();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_cached_task_details")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_cached_task_details();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_create_tag")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_create_tag();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_delete_reminder")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_delete_reminder();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_members")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_members();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_tags")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_tags();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_task_details")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_task_details();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_task_notes")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_task_notes();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_task_reminders")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_task_reminders();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_teams")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_teams();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_update_reminder")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_update_reminder();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_update_task")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_update_task();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_bulk_set_tasks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_bulk_set_tasks();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_bulk_tasks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_bulk_tasks();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_cancel_task_cut")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_cancel_task_cut();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_detach_tasks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_detach_tasks();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_duplicate_tasks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_duplicate_tasks();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_move_tasks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_move_tasks();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_paste_task_clip")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_paste_task_clip();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_pending_cut_task_ids")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_pending_cut_task_ids();
        /// <summary>
        /// Pairs with no import above; task_model_supported, task_notes_json, trash_tasks and
        /// undo_tasks, which follow, do.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_set_task_notes")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_set_task_notes();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_task_clipboard")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_task_clipboard();
        /// <summary>
        /// Pairs with task_model_supported, which returns an sbyte.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_task_model_supported")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_task_model_supported();
        /// <summary>
        /// Pairs with task_notes_json, which takes ptr and one buffer.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_task_notes_json")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_task_notes_json();
        /// <summary>
        /// Pairs with trash_tasks, which takes ptr and one buffer.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_trash_tasks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_trash_tasks();
        /// <summary>
        /// Pairs with undo_tasks, which returns nothing.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_undo_tasks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_undo_tasks();
        /// <summary>
        /// Pairs with cached_task, which takes ptr and one buffer.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_cached_task")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_cached_task();
        /// <summary>
        /// Pairs with can_restore_task, which returns an sbyte.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_can_restore_task")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_can_restore_task();
        /// <summary>
        /// Pairs with the two-buffer create_task_with import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_create_task_with")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_create_task_with();
        /// <summary>
        /// Pairs with delete_task, which returns nothing.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_delete_task")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_delete_task();
        /// <summary>
        /// Pairs with page_tasks, which returns a ulong.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_page_tasks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_page_tasks();
        /// <summary>
        /// Pairs with restore_task, which returns an sbyte.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_restore_task")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_restore_task();
        /// <summary>
        /// Pairs with send_task_changes, which returns a uint.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_send_task_changes")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_send_task_changes();
        /// <summary>
        /// Pairs with the two-buffer set_task_title import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_set_task_title")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_set_task_title();
        /// <summary>
        /// Pairs with task_error, which takes only ptr.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_task_error")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_task_error();
        /// <summary>
        /// Pairs with unsent_task_changes, which returns a uint.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_unsent_task_changes")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_unsent_task_changes();
        /// <summary>
        /// Pairs with claim_pending_template, which takes a buffer and an sbyte.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_claim_pending_template")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_claim_pending_template();
        /// <summary>
        /// Pairs with the three-buffer create_page_from_template import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_create_page_from_template")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_create_page_from_template();
        /// <summary>
        /// Pairs with delete_template, which returns nothing.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_delete_template")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_delete_template();
        /// <summary>
        /// Pairs with register_push_device, which returns nothing.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_register_push_device")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_register_push_device();
        /// <summary>
        /// Pairs with save_page_as_template and its six buffers.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_save_page_as_template")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_save_page_as_template();
        /// <summary>
        /// Pairs with the single-buffer section_default_templates import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_section_default_templates")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_section_default_templates();
        /// <summary>
        /// Pairs with set_section_default_template, which returns nothing.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_set_section_default_template")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_set_section_default_template();
        /// <summary>
        /// Pairs with the two-buffer snooze_reminder import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_snooze_reminder")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_snooze_reminder();
        /// <summary>
        /// Pairs with the single-buffer templates import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_templates")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_templates();
        /// <summary>
        /// Pairs with unregister_push_device, which returns nothing.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_unregister_push_device")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_unregister_push_device();
        /// <summary>
        /// Pairs with the four-buffer update_template import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_update_template")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_update_template();
        /// <summary>
        /// Pairs with the two-buffer use_template import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_use_template")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_use_template();
        /// <summary>
        /// Pairs with the single-buffer cached_trashed_pages import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_cached_trashed_pages")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_cached_trashed_pages();
        /// <summary>
        /// Pairs with the three-buffer copy_page import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_copy_page")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_copy_page();
        /// <summary>
        /// Pairs with the three-buffer copy_section import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_copy_section")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_copy_section();
        /// <summary>
        /// Pairs with the four-buffer create_notebook import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_create_notebook")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_create_notebook();
        /// <summary>
        /// Pairs with the two-buffer create_page import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_create_page")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_create_page();
        /// <summary>
        /// Pairs with the four-buffer create_section import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_create_section")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_create_section();
        /// <summary>
        /// Pairs with delete_forever, which returns nothing.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_delete_forever")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_delete_forever();
        /// <summary>
        /// Pairs with the single-buffer delete_notebook import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_delete_notebook")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_delete_notebook();
        /// <summary>
        /// Pairs with the single-buffer delete_page import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_delete_page")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_delete_page();
        /// <summary>
        /// Pairs with the single-buffer delete_section import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_delete_section")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_delete_section();
        /// <summary>
        /// Pairs with empty_trash, which returns a uint.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_empty_trash")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_empty_trash();
        /// <summary>
        /// Pairs with move_notebook, which returns a double.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_move_notebook")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_move_notebook();
        /// <summary>
        /// Pairs with the three-buffer move_page import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_move_page")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_move_page();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_move_section")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_move_section();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_rename_notebook")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_rename_notebook();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_rename_page")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_rename_page();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_rename_section")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_rename_section();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_restore_from_trash")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_restore_from_trash();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_set_notebook_color")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_set_notebook_color();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_set_notebook_visibility")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_set_notebook_visibility();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_set_page_icon")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_set_page_icon();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_set_section_color")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_set_section_color();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_trash")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_trash();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_account_completed_tasks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_account_completed_tasks();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_account_tasks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_account_tasks();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_account_tree")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_account_tree();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_add_notebook_grant")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_add_notebook_grant();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_admin_notebooks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_admin_notebooks();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_cached_account_tasks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_cached_account_tasks();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_cached_account_tree")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_cached_account_tree();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_cached_task_audience")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_cached_task_audience();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_create_task_with_audience")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_create_task_with_audience();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_notebook_grants")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_notebook_grants();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_remove_notebook_grant")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_remove_notebook_grant();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_resync_all")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_resync_all();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_search_all")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_search_all();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_set_default_workspace")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_set_default_workspace();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_set_notebook_grants")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_set_notebook_grants();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_set_task_audience")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_set_task_audience();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_share_candidates")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_share_candidates();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_sync_all")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_sync_all();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_take_over_notebook")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_take_over_notebook();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_unified_workspaces_supported")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_unified_workspaces_supported();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_page_version")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_page_version();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_page_versions")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_page_versions();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_restore_version")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_restore_version();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_activity")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_activity();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_add_team_member")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_add_team_member();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_create_team")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_create_team();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_create_workspace")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_create_workspace();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_delete_tag")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_delete_tag();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_delete_team")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_delete_team();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_delete_workspace")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_delete_workspace();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_move_team")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_move_team();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_recolor_tag")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_recolor_tag();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_recolor_team")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_recolor_team();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_remove_team_member")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_remove_team_member();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_rename_tag")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_rename_tag();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_rename_team")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_rename_team();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_rename_workspace")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_rename_workspace();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_reorder_team")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_reorder_team();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_core_set_team_members")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_core_set_team_members();
        /// <summary>
        /// Checksums for methods on livepage begin here and run through outline.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_boxes_json")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_boxes_json();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_canvas_template_json")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_canvas_template_json();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_duplicate_boxes")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_duplicate_boxes();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_import_markdown_file")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_import_markdown_file();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_insert_template_content")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_insert_template_content();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_paste_boxes")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_paste_boxes();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_bring_to_front")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_bring_to_front();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_create_box")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_create_box();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_create_box_with_id")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_create_box_with_id();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_delete_box")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_delete_box();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_delete_box_with_content")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_delete_box_with_content();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_move_box")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_move_box();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_resize_box")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_resize_box();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_set_page_settings")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_set_page_settings();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_announce_presence")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_announce_presence();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_apply_update")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_apply_update();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_clear_local_cursor")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_clear_local_cursor();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_close")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_close();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_document")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_document();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_info")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_info();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_page_id")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_page_id();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_presence")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_presence();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_remote_cursors")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_remote_cursors();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_set_local_cursor")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_set_local_cursor();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_unsent_updates")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_unsent_updates();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_add_ink_stroke")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_add_ink_stroke();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_add_ink_stroke_from_samples")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_add_ink_stroke_from_samples();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_delete_ink_strokes")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_delete_ink_strokes();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_erase_ink")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_erase_ink();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_ink_can_redo")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_ink_can_redo();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_ink_can_undo")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_ink_can_undo();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_ink_hit_lasso")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_ink_hit_lasso();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_ink_hit_path")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_ink_hit_path();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_ink_hit_point")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_ink_hit_point();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_ink_outline")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_ink_outline();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_ink_redo")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_ink_redo();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_ink_strokes")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_ink_strokes();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_ink_undo")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_ink_undo();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_move_ink_strokes")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_move_ink_strokes();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_commit_ink_edit")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_commit_ink_edit();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_ink_model")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_ink_model();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_can_redo")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_can_redo();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_can_undo")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_can_undo();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_link_undo_steps")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_link_undo_steps();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_redo")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_redo();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_undo")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_undo();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepage_outline")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepage_outline();
        /// <summary>
        /// The two livepagelistener checksums match the callback table registered through the
        /// livepagelistener vtable import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepagelistener_on_status")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepagelistener_on_status();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_livepagelistener_on_change")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_livepagelistener_on_change();
        /// <summary>
        /// The two pagelistener checksums match the table registered through the pagelistener
        /// vtable import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_pagelistener_on_status")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_pagelistener_on_status();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_pagelistener_on_change")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_pagelistener_on_change();
        /// <summary>
        /// Checksums for methods on editorsession begin here and run through view_state.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_add_subtask")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_add_subtask();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_apply_update")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_apply_update();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_block_extent")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_block_extent();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_box_task_ids")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_box_task_ids();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_can_redo")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_can_redo();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_can_undo")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_can_undo();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_cancel_composition")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_cancel_composition();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_checklist_item_to_subtask")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_checklist_item_to_subtask();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_code_language")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_code_language();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_code_languages")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_code_languages();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_column_widths")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_column_widths();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_command")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_command();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_commit_composition")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_commit_composition();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_copy")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_copy();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_copy_block")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_copy_block();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_cut")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_cut();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_dismiss_suggestion")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_dismiss_suggestion();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_drop_task_lines")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_drop_task_lines();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_encode_update_since")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_encode_update_since();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_finish_composition")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_finish_composition();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_insert_block_at")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_insert_block_at();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_insert_markdown")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_insert_markdown();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_insert_task_links")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_insert_task_links();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_insert_text")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_insert_text();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_key")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_key();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_line_drop")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_line_drop();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_line_drop_rows")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_line_drop_rows();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_line_drop_spots")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_line_drop_spots();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_move_block")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_move_block();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_move_suggestion_highlight")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_move_suggestion_highlight();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_paste")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_paste();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_paste_fragment_json")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_paste_fragment_json();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_pick_add")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_pick_add();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_pick_clear")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_pick_clear();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_pick_click")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_pick_click();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_pick_commit_selection")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_pick_commit_selection();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_pick_copy")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_pick_copy();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_pick_count")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_pick_count();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_pick_cut")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_pick_cut();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_pick_delete")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_pick_delete();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_pick_hit")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_pick_hit();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_pick_indent")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_pick_indent();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_pick_line")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_pick_line();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_pick_move")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_pick_move();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_pick_move_to")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_pick_move_to();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_pick_outdent")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_pick_outdent();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_pick_ranges")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_pick_ranges();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_pick_suggestion")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_pick_suggestion();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_pick_text")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_pick_text();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_pick_toggle_line")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_pick_toggle_line();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_picks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_picks();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_pos_to_view_offset")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_pos_to_view_offset();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_redo")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_redo();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_remote_cursors")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_remote_cursors();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_replace_range")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_replace_range();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_replace_view_range")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_replace_view_range();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_revision")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_revision();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_select_node")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_select_node();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_selected_task_ids")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_selected_task_ids();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_selection_json")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_selection_json();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_set_composition")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_set_composition();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_set_remote_cursors")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_set_remote_cursors();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_set_selection")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_set_selection();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_set_view_selection")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_set_view_selection();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_state")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_state();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_state_vector")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_state_vector();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_table_state")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_table_state();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_take_block")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_take_block();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_take_picks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_take_picks();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_task_pick_all")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_task_pick_all();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_task_pick_clear")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_task_pick_clear();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_task_pick_extend")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_task_pick_extend();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_task_pick_toggle")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_task_pick_toggle();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_task_picks")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_task_picks();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_task_place")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_task_place();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_task_to_checklist_item")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_task_to_checklist_item();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_text_for_view")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_text_for_view();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_undo")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_undo();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_view_offset_to_pos")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_view_offset_to_pos();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_view_render")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_view_render();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_view_selection")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_view_selection();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_editorsession_view_state")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_editorsession_view_state();
        /// <summary>
        /// The taskcallbacks checksums, from new_id to set_title, match the callback table
        /// registered through the taskcallbacks vtable import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_taskcallbacks_new_id")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_taskcallbacks_new_id();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_taskcallbacks_create")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_taskcallbacks_create();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_taskcallbacks_delete")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_taskcallbacks_delete();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_taskcallbacks_restore")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_taskcallbacks_restore();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_taskcallbacks_title")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_taskcallbacks_title();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_taskcallbacks_set_title")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_taskcallbacks_set_title();
        /// <summary>
        /// The two synclistener checksums match the table registered through the synclistener
        /// vtable import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_synclistener_on_ids_remapped")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_synclistener_on_ids_remapped();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_synclistener_on_offline_changed")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_synclistener_on_offline_changed();
        /// <summary>
        /// Checksums for methods on inkstrokebuilder, through snap_shape.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkstrokebuilder_held_shape")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkstrokebuilder_held_shape();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkstrokebuilder_point_count")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkstrokebuilder_point_count();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkstrokebuilder_preview")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkstrokebuilder_preview();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkstrokebuilder_push")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkstrokebuilder_push();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkstrokebuilder_push_many")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkstrokebuilder_push_many();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkstrokebuilder_snap_shape")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkstrokebuilder_snap_shape();
        /// <summary>
        /// Checksums for methods on inkpagemodel begin here. translate, triangles and undo pair
        /// with the three inkpagemodel imports above.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_add_from_samples")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_add_from_samples();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_apply_remote")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_apply_remote();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_blobs")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_blobs();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_bring_to_front")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_bring_to_front();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_can_redo")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_can_redo();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_can_undo")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_can_undo();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_commit")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_commit();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_copy")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_copy();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_delete")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_delete();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_draw_list")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_draw_list();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_duplicate")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_duplicate();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_erase")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_erase();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_hit_lasso")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_hit_lasso();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_hit_path")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_hit_path();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_hit_point")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_hit_point();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_paste")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_paste();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_redo")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_redo();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_reset")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_reset();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_restyle")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_restyle();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_selection_bounds")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_selection_bounds();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_send_to_back")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_send_to_back();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_set_entry")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_set_entry();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_strokes")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_strokes();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_svg")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_svg();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_transform")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_transform();
        /// <summary>
        /// Pairs with translate, which takes ptr, a buffer and two floats.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_translate")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_translate();
        /// <summary>
        /// Pairs with triangles, which takes ptr and one buffer.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_triangles")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_triangles();
        /// <summary>
        /// Pairs with undo, which takes ptr alone.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_inkpagemodel_undo")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_inkpagemodel_undo();
        /// <summary>
        /// The single tokenlistener checksum matches the table registered through the tokenlistener
        /// vtable import.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_method_tokenlistener_on_token_rotated")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_method_tokenlistener_on_token_rotated();
        /// <summary>
        /// Constructor checksums begin here: two for core, two for editorsession and two for
        /// inkstrokebuilder.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_constructor_core_new")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_constructor_core_new();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_constructor_core_with_store")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_constructor_core_with_store();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_constructor_editorsession_open")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_constructor_editorsession_open();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_constructor_editorsession_open_live")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_constructor_editorsession_open_live();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_constructor_inkstrokebuilder_new")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_constructor_inkstrokebuilder_new();
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_checksum_constructor_inkstrokebuilder_with_smoothing")] [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static partial ushort uniffi_nv_core_checksum_constructor_inkstrokebuilder_with_smoothing();
    }
}
