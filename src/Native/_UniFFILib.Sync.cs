/*
 * Declares the native entry points in the nv_core library that act on one core object, which is
 * passed in as a ulong handle before every other argument. LibraryImport has the source generator
 * write each method body, and UnmanagedCallConv with CallConvCdecl makes sure the arguments and
 * return value are laid out the way the native exports expect. Identifiers, names, URLs and file
 * data are passed as RustBuffer. Results come back as a RustBuffer, as a single sbyte, or not at
 * all. No method here reports failure through its return value or by throwing. A caller must read
 * the UniffiRustCallStatus after every call, and should read a returned value only when that
 * status shows success.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Jalrivio.Native {
    static partial class _UniFFILib
    {
        /// <summary>
        /// The return type is void, so the status argument is the only way a failure reaches
        /// managed code. The handle must still refer to a live core object while the call runs.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial void uniffi_nv_core_fn_method_core_sign_out(
            ulong ptr,
            ref UniffiRustCallStatus _uniffi_out_err
        );
        /// <summary>
        /// Only the handle goes in, and a RustBuffer comes out. By UniFFI convention the caller
        /// owns a returned buffer: it must decode the contents and then free the buffer through the
        /// library's buffer-free export, or the native allocation is never released.
        /// </summary>
        [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_store_error(
            ulong ptr,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    /// <summary>
    /// workspaceId must be converted into a RustBuffer before the call. By UniFFI convention the
    /// native side takes ownership of argument buffers, so the caller must not free or reuse that
    /// buffer afterwards.
    /// </summary>
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_tasks(
            ulong ptr,RustBuffer workspaceId,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    /// <summary>
    /// Takes the same arguments as the tasks entry: one serialized workspace identifier in and one
    /// serialized result out. The result buffer carries no meaning unless the status reports
    /// success.
    /// </summary>
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_tree(
            ulong ptr,RustBuffer workspaceId,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    /// <summary>
    /// Takes no argument besides the handle. The returned RustBuffer has to be decoded with the
    /// converter that matches its native type, because the raw bytes carry no type information of
    /// their own.
    /// </summary>
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_unsent_pages(
            ulong ptr,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_user(
            ulong ptr,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    /// <summary>
    /// Follows the same ownership rule as the other RustBuffer results: the caller receives the
    /// buffer and is responsible for freeing it once it has been decoded.
    /// </summary>
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_workspaces(
            ulong ptr,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    /// <summary>
    /// Returns nothing and takes only the handle. It is the counterpart of set_sync_listener, and
    /// its status must still be checked because a void call can fail too.
    /// </summary>
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial void uniffi_nv_core_fn_method_core_clear_sync_listener(
            ulong ptr,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    /// <summary>
    /// timeoutMs is a plain uint passed by value, so unlike pageId it needs no conversion. The
    /// sbyte result is how UniFFI returns a boolean, with 0 meaning false and 1 meaning true.
    /// </summary>
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial sbyte uniffi_nv_core_fn_method_core_flush_page_edits(
            ulong ptr,RustBuffer pageId, uint timeoutMs,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    /// <summary>
    /// nodeId goes in as a RustBuffer, and the answer comes back in the same one-byte boolean
    /// encoding as the flush entry.
    /// </summary>
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial sbyte uniffi_nv_core_fn_method_core_is_local_node(
            ulong ptr,RustBuffer nodeId,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    /// <summary>
    /// Only the handle is needed. The sbyte result must be converted to a boolean, and only after
    /// the status check, because the value returned on failure means nothing.
    /// </summary>
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial sbyte uniffi_nv_core_fn_method_core_is_offline(
            ulong ptr,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    /// <summary>
    /// Returns a RustBuffer rather than a primitive, so the value is serialized. It must be read
    /// with the converter matching the native return type, which may include an "absent" case.
    /// </summary>
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_last_synced_at(
            ulong ptr,RustBuffer workspaceId,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_pending_changes(
            ulong ptr,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    /// <summary>
    /// Takes a workspace identifier and returns a serialized result, so it follows the same
    /// ownership rules as every other RustBuffer entry here.
    /// </summary>
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_pull_workspace(
            ulong ptr,RustBuffer workspaceId,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_push_changes(
            ulong ptr,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    /// <summary>
    /// All four RustBuffer arguments after the handle are consumed by position. Each one must be
    /// converted with the converter for its own native type, because the native side decodes them
    /// in this order and cannot tell two swapped buffers apart.
    /// </summary>
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_queue_create_notebook(
            ulong ptr,RustBuffer workspaceId,RustBuffer name,RustBuffer color,RustBuffer visibility,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_queue_create_page(
            ulong ptr,RustBuffer sectionId,RustBuffer title,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    /// <summary>
    /// parentId is passed as a buffer like every other identifier here. Whatever form it takes must
    /// follow the same serialization the native declaration expects for that position.
    /// </summary>
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_queue_create_section(
            ulong ptr,RustBuffer notebookId,RustBuffer parentId,RustBuffer name,RustBuffer color,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    /// <summary>
    /// Like the other queue_delete entries, this returns void. Success or failure shows only in the
    /// status struct, so ignoring it hides any error.
    /// </summary>
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial void uniffi_nv_core_fn_method_core_queue_delete_notebook(
            ulong ptr,RustBuffer notebookId,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial void uniffi_nv_core_fn_method_core_queue_delete_page(
            ulong ptr,RustBuffer pageId,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial void uniffi_nv_core_fn_method_core_queue_delete_section(
            ulong ptr,RustBuffer sectionId,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    /// <summary>
    /// index is a RustBuffer rather than an integer, so it is a serialized value. The caller must
    /// encode it with the converter for its native type instead of passing a number directly.
    /// </summary>
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial void uniffi_nv_core_fn_method_core_queue_move_notebook(
            ulong ptr,RustBuffer notebookId,RustBuffer index,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial void uniffi_nv_core_fn_method_core_queue_move_page(
            ulong ptr,RustBuffer pageId,RustBuffer sectionId,RustBuffer index,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    /// <summary>
    /// This is the widest move entry, with four buffers after the handle. Their order is sectionId,
    /// notebookId, parentId, index, and it must match the native signature exactly, because nothing
    /// at the boundary checks names.
    /// </summary>
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial void uniffi_nv_core_fn_method_core_queue_move_section(
            ulong ptr,RustBuffer sectionId,RustBuffer notebookId,RustBuffer parentId,RustBuffer index,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial void uniffi_nv_core_fn_method_core_queue_rename_notebook(
            ulong ptr,RustBuffer notebookId,RustBuffer name,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial void uniffi_nv_core_fn_method_core_queue_rename_page(
            ulong ptr,RustBuffer pageId,RustBuffer title,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial void uniffi_nv_core_fn_method_core_queue_rename_section(
            ulong ptr,RustBuffer sectionId,RustBuffer name,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    /// <summary>
    /// Takes only the handle and returns serialized data that the caller must decode and then free.
    /// </summary>
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_queued_tree_changes(
            ulong ptr,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial void uniffi_nv_core_fn_method_core_recheck_server_features(
            ulong ptr,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_resync_workspace(
            ulong ptr,RustBuffer workspaceId,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    /// <summary>
    /// The listener crosses as a ulong handle rather than a managed reference. The caller therefore
    /// has to turn the managed listener into a handle before this call, and the native side can
    /// refer back to it only by that number.
    /// </summary>
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial void uniffi_nv_core_fn_method_core_set_sync_listener(
            ulong ptr,ulong listener,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_sync_error(
            ulong ptr,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_sync_workspace(
            ulong ptr,RustBuffer workspaceId,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    /// <summary>
    /// The url is consumed as a RustBuffer. The returned buffer holds the serialized result and
    /// belongs to the caller from then on.
    /// </summary>
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_download_file(
            ulong ptr,RustBuffer url,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_file_info(
            ulong ptr,RustBuffer fileId,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_file_url(
            ulong ptr,RustBuffer url,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    /// <summary>
    /// data is passed as a RustBuffer like the text arguments, so the file contents are serialized
    /// into native-owned memory. Large payloads are copied across the boundary rather than shared
    /// with managed memory.
    /// </summary>
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_upload_file(
            ulong ptr,RustBuffer workspaceId,RustBuffer pageId,RustBuffer filename,RustBuffer data,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_account_deletion_preview(
            ulong ptr,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_create_page_share_link(
            ulong ptr,RustBuffer pageId,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    /// <summary>
    /// The password is passed as a RustBuffer, and the native side takes ownership of that buffer.
    /// Nothing comes back but the status, so the status is the only sign that the call succeeded.
    /// </summary>
    [UnmanagedCallConv(CallConvs = new System.Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
        [LibraryImport("nv_core")]
        public static unsafe partial void uniffi_nv_core_fn_method_core_delete_account(
            ulong ptr,RustBuffer password,
            ref UniffiRustCallStatus _uniffi_out_err
        );
    }
    }
