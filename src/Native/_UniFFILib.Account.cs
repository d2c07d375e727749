/*
 * Declares the nv_core native entry points for methods on a core object: renaming, moving,
 * colouring and trashing notebooks, sections and pages; workspaces, teams and tags; notebook
 * grants and task audiences; page versions, activity, search and sync. Each declaration is a
 * LibraryImport partial method bound to one exported symbol by its EntryPoint string and called
 * with the cdecl convention. Every call passes the object's UInt64 handle first and a
 * UniffiRustCallStatus by reference last. The native side reports success or failure through that
 * status, while structured arguments and most results travel as RustBuffer values. The methods
 * keep no managed state, so any ordering rules between calls belong to the native library.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
namespace Jalrivio.Native {
    static internal partial class _UniFFILib {
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_move_section")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_move_section(System.UInt64 ptr, RustBuffer sectionId, RustBuffer notebookId, RustBuffer parentId, RustBuffer index, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// This entry point returns void, so the status struct is the only way to learn whether the
        /// rename worked. The caller has to read the status after every return before treating the
        /// call as done. The CallConvCdecl attribute must match how the native export was built. A
        /// mismatch is not caught at compile time and shows up only as a broken stack or garbage
        /// arguments at run time.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_rename_notebook")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial void uniffi_nv_core_fn_method_core_rename_notebook(System.UInt64 ptr, RustBuffer notebookId, RustBuffer name, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// The page id and title cross as RustBuffer values, not .NET strings, so the caller must
        /// lower them into buffers before the call. Under UniFFI's convention, a buffer passed as
        /// an argument is handed to the native side, which takes ownership of it. The managed
        /// caller should not free or reuse such a buffer afterwards.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_rename_page")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial void uniffi_nv_core_fn_method_core_rename_page(System.UInt64 ptr, RustBuffer pageId, RustBuffer title, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// The runtime resolves the EntryPoint string against the exports of the library it loads
        /// for the name nv_core, probing platform file names such as nv_core.dll or libnv_core.so.
        /// If the symbol is absent, the failure surfaces as an EntryPointNotFoundException on the
        /// first call, not when the class loads. Renaming the string without renaming the export
        /// breaks only this one method.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_rename_section")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial void uniffi_nv_core_fn_method_core_rename_section(System.UInt64 ptr, RustBuffer sectionId, RustBuffer name, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_restore_from_trash")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_restore_from_trash(System.UInt64 ptr, RustBuffer workspaceId, RustBuffer kind, RustBuffer id, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Parameter order and types are the whole contract with the native function, because
        /// nothing checks them across the boundary. Swapping notebookId and color compiles and
        /// runs, but the native side would read each buffer as the other value. The
        /// set_notebook_visibility declaration just below returns a UInt32 instead of void. That
        /// value is meaningful only when the status reports success.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_set_notebook_color")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial void uniffi_nv_core_fn_method_core_set_notebook_color(System.UInt64 ptr, RustBuffer notebookId, RustBuffer color, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="System.UInt32"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_set_notebook_visibility")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial System.UInt32 uniffi_nv_core_fn_method_core_set_notebook_visibility(System.UInt64 ptr, RustBuffer notebookId, RustBuffer visibility, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// The methods are declared unsafe partial with no body; LibraryImport supplies the
        /// marshalling stub that performs the actual call. The status is passed by ref so the
        /// native side can write its result code, and any error payload, straight into the caller's
        /// struct. The caller should zero-initialise the struct beforehand and inspect it
        /// afterwards, since stale contents would be misread as an error.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_set_page_icon")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial void uniffi_nv_core_fn_method_core_set_page_icon(System.UInt64 ptr, RustBuffer pageId, RustBuffer icon, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Beyond this point most entry points return a RustBuffer, which carries the serialised
        /// result. account_tasks and cached_account_tasks, like account_tree and
        /// cached_account_tree, have identical signatures, so calling the wrong one of a pair
        /// compiles silently. Under UniFFI's convention, a returned RustBuffer belongs to the
        /// managed caller. The caller lifts the value out of it and then releases the buffer back
        /// to the native side.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_set_section_color")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial void uniffi_nv_core_fn_method_core_set_section_color(System.UInt64 ptr, RustBuffer sectionId, RustBuffer color, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_trash")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_trash(System.UInt64 ptr, RustBuffer workspaceId, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_account_completed_tasks")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_account_completed_tasks(System.UInt64 ptr, RustBuffer workspaceIds, RustBuffer before, RustBuffer limit, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_account_tasks")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_account_tasks(System.UInt64 ptr, RustBuffer workspaceIds, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_account_tree")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_account_tree(System.UInt64 ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_add_notebook_grant")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_add_notebook_grant(System.UInt64 ptr, RustBuffer notebookId, RustBuffer principalKind, RustBuffer principalId, RustBuffer role, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_admin_notebooks")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_admin_notebooks(System.UInt64 ptr, RustBuffer workspaceId, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_cached_account_tasks")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_cached_account_tasks(System.UInt64 ptr, RustBuffer workspaceIds, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_cached_account_tree")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_cached_account_tree(System.UInt64 ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_cached_task_audience")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_cached_task_audience(System.UInt64 ptr, RustBuffer taskId, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_create_task_with_audience")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_create_task_with_audience(System.UInt64 ptr, RustBuffer workspaceId, RustBuffer task, RustBuffer audience, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_notebook_grants")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_notebook_grants(System.UInt64 ptr, RustBuffer notebookId, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_remove_notebook_grant")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_remove_notebook_grant(System.UInt64 ptr, RustBuffer notebookId, RustBuffer principalKind, RustBuffer principalId, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_resync_all")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_resync_all(System.UInt64 ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_search_all")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_search_all(System.UInt64 ptr, RustBuffer query, RustBuffer workspaceIds, RustBuffer limit, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// Values such as limit, before and index in nearby declarations are passed as RustBuffer
        /// rather than as integers. Their encoding is whatever the caller's lowering code writes,
        /// so the native side and that code must agree on it. set_default_workspace returns
        /// nothing, so the status again decides success. In unified_workspaces_supported, the sbyte
        /// result is UniFFI's one-byte boolean, not a count.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_set_default_workspace")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial void uniffi_nv_core_fn_method_core_set_default_workspace(System.UInt64 ptr, RustBuffer workspaceId, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_set_notebook_grants")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_set_notebook_grants(System.UInt64 ptr, RustBuffer notebookId, RustBuffer grants, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_set_task_audience")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_set_task_audience(System.UInt64 ptr, RustBuffer taskId, RustBuffer audience, RustBuffer teamId, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_share_candidates")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_share_candidates(System.UInt64 ptr, RustBuffer workspaceId, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_sync_all")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_sync_all(System.UInt64 ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_take_over_notebook")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_take_over_notebook(System.UInt64 ptr, RustBuffer notebookId, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="sbyte"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_unified_workspaces_supported")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial sbyte uniffi_nv_core_fn_method_core_unified_workspaces_supported(System.UInt64 ptr, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_page_version")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_page_version(System.UInt64 ptr, RustBuffer pageId, RustBuffer versionId, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_page_versions")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_page_versions(System.UInt64 ptr, RustBuffer pageId, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_restore_version")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_restore_version(System.UInt64 ptr, System.UInt64 page, RustBuffer versionId, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_activity")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_activity(System.UInt64 ptr, RustBuffer workspaceId, RustBuffer limit, RustBuffer before, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_add_team_member")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_add_team_member(System.UInt64 ptr, RustBuffer workspaceId, RustBuffer teamId, RustBuffer userId, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_create_team")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_create_team(System.UInt64 ptr, RustBuffer workspaceId, RustBuffer name, RustBuffer color, RustBuffer parentId, RustBuffer memberIds, ref UniffiRustCallStatus _uniffi_out_err);
        /// <returns>
        /// <see cref="RustBuffer"/>
        /// </returns>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_create_workspace")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_create_workspace(System.UInt64 ptr, RustBuffer name, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// restore_version above is the one declaration that takes a second UInt64, a page handle,
        /// instead of a RustBuffer. That handle must therefore refer to a native object the caller
        /// still holds. delete_tag, like the other void calls, gives a failed deletion no return
        /// value to check. Because these are plain static methods with no locking here, any
        /// thread-safety rules come from the native library.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_delete_tag")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial void uniffi_nv_core_fn_method_core_delete_tag(System.UInt64 ptr, RustBuffer tagId, ref UniffiRustCallStatus _uniffi_out_err);
        /// <summary>
        /// The class is static internal partial, so its members may be spread over several
        /// declarations and are visible only inside this assembly. Every method here follows one
        /// shape: the object handle first, RustBuffer arguments in the native order, and the ref
        /// status last. A new entry point added in the same shape needs a matching export in
        /// nv_core with the same cdecl signature.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint = "uniffi_nv_core_fn_method_core_delete_team")]
        [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
        public static unsafe partial void uniffi_nv_core_fn_method_core_delete_team(System.UInt64 ptr, RustBuffer teamId, ref UniffiRustCallStatus _uniffi_out_err);
    }
}
