/*
 * Declares the native entry points of the nv_core library and guards their first use. C# runs the
 * static constructor before any static member of the class is first used. It checks the library's
 * contract version and API checksums, then registers five callback interfaces, so a mismatched
 * library fails before any call reaches it. Each declaration binds one exported symbol with the
 * cdecl convention. Objects cross as ulong handles, text and structured values as RustBuffer, and
 * flags as sbyte, and every call takes a UniffiRustCallStatus by ref through which the native side
 * reports its outcome.
 */
using System;
using System.Buffers.Binary;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;




namespace Jalrivio.Native {
    internal static partial class _UniFFILib {
        /// <summary>
        /// Runs exactly once, when the class is first touched. If one of the checks throws, none of
        /// the five Register calls below is reached, and the runtime rethrows the failure as a
        /// TypeInitializationException on every later use of any member of this class. The checks
        /// therefore sit before the registrations on purpose, so no callback is wired to a library
        /// that fails them.
        /// </summary>
        static _UniFFILib() {
            // Compare the expected contract API version with the one we get from
            // the library; throw an error if they don't match.
            //
            // This avoids getting into a situation where we try to actually
            // make calls, but end up calling into an incompatible API.
            uniffiCheckContractApiVersion();

            // Make sure we're not using a cached object that uses the wrong
            // pinvoke method or whatever.
            uniffiCheckApiChecksums();

            // Register all callback interfaces.
            UniffiCallbackInterfaceLivePageListener.Register();
            UniffiCallbackInterfacePageListener.Register();
            UniffiCallbackInterfaceSyncListener.Register();
            UniffiCallbackInterfaceTaskCallbacks.Register();
            UniffiCallbackInterfaceTokenListener.Register();
        }

            /// <summary>
            /// Takes an existing handle and yields a second ulong handle. On the managed side both
            /// are plain numbers, so nothing here links their lifetimes, and the caller must track
            /// each one separately.
            /// </summary>
            [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_clone_core")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial ulong uniffi_nv_core_fn_clone_core(
        ulong handle, ref UniffiRustCallStatus _uniffi_out_err

    );
        /// <summary>
        /// Returns nothing, so any failure shows up only in the status argument. The ulong is
        /// passed by value, which means the caller's copy of the handle is unchanged and still
        /// holds the same number after this call.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_free_core")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial void uniffi_nv_core_fn_free_core(
        ulong handle, ref UniffiRustCallStatus _uniffi_out_err

    );
        /// <summary>
        /// Returns the ulong that the method entry points below take as their first argument, ptr.
        /// Construction failure is reported through the status, so the returned number should not
        /// be used until that status has been inspected.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_constructor_core_new")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial ulong uniffi_nv_core_fn_constructor_core_new(
        RustBuffer serverUrl, ref UniffiRustCallStatus _uniffi_out_err

    );
        /// <summary>
        /// The only constructor that also takes dbPath. serverUrl and dbPath are both RustBuffer,
        /// so swapping them compiles without complaint; argument order is the only thing that keeps
        /// them apart. The has_store entry further down lets a caller query a handle afterwards.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_constructor_core_with_store")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial ulong uniffi_nv_core_fn_constructor_core_with_store(
        RustBuffer serverUrl, RustBuffer dbPath, ref UniffiRustCallStatus _uniffi_out_err

    );
        /// <summary>
        /// Boolean-style results such as this one come back as sbyte, the one-byte integer UniFFI
        /// lowers a bool to. The caller has to convert the value and must not treat it as a managed
        /// bool directly.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_calendar_feed_enabled")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial sbyte uniffi_nv_core_fn_method_core_calendar_feed_enabled(
        ulong ptr, ref UniffiRustCallStatus _uniffi_out_err

    );
        /// <summary>
        /// currentPassword and newPassword have the same RustBuffer type, so only their position
        /// tells them apart; passing them in the wrong order still compiles and matches the native
        /// signature.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_change_password")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_change_password(
        ulong ptr, RustBuffer currentPassword, RustBuffer newPassword, 
        ref UniffiRustCallStatus _uniffi_out_err
    );
        /// <summary>
        /// Takes a workspaceId, unlike the quiet_hours reader below, which takes only ptr.
        /// set_quiet_hours also takes a workspaceId, so clearing and setting are scoped to a
        /// workspace while reading is not.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_clear_quiet_hours")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial void uniffi_nv_core_fn_method_core_clear_quiet_hours(
        ulong ptr, RustBuffer workspaceId, ref UniffiRustCallStatus _uniffi_out_err

    );
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_connected_apps")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_connected_apps(
        ulong ptr, ref UniffiRustCallStatus _uniffi_out_err

    );
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_disable_calendar_feed")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial void uniffi_nv_core_fn_method_core_disable_calendar_feed(
        ulong ptr, ref UniffiRustCallStatus _uniffi_out_err

    );
        /// <summary>
        /// clientId arrives as a RustBuffer like every other string here. The result is void, so
        /// success can only be judged from the status after the call.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_disconnect_app")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial void uniffi_nv_core_fn_method_core_disconnect_app(
        ulong ptr, RustBuffer clientId, ref UniffiRustCallStatus _uniffi_out_err

    );
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_export_my_data")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_export_my_data(
        ulong ptr, ref UniffiRustCallStatus _uniffi_out_err

    );
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_export_workspace")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_export_workspace(
        ulong ptr, RustBuffer workspaceId, ref UniffiRustCallStatus _uniffi_out_err

    );
        /// <summary>
        /// The zip payload travels in a RustBuffer, the same type used for text arguments, so the
        /// signature alone does not distinguish binary data from strings.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_import_workspace")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_import_workspace(
        ulong ptr, RustBuffer zip, ref UniffiRustCallStatus _uniffi_out_err

    );
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_notification_settings")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_notification_settings(
        ulong ptr, ref UniffiRustCallStatus _uniffi_out_err

    );
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_profile")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_profile(
        ulong ptr, ref UniffiRustCallStatus _uniffi_out_err

    );
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_quiet_hours")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_quiet_hours(
        ulong ptr, ref UniffiRustCallStatus _uniffi_out_err

    );
        /// <summary>
        /// Six RustBuffer arguments share one type and are matched purely by position: kind,
        /// message, stack, source, version, userAgent. Reordering them at a call site still
        /// compiles but hands each value to the wrong parameter.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_report_client_error")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial void uniffi_nv_core_fn_method_core_report_client_error(
        ulong ptr, RustBuffer kind, RustBuffer message, RustBuffer stack, 
        RustBuffer source, RustBuffer version, RustBuffer userAgent, 
        ref UniffiRustCallStatus _uniffi_out_err
    );
        /// <summary>
        /// Returns sbyte rather than a buffer, so whatever outcome the native side has is reduced
        /// to the lowered boolean byte plus the status.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_resend_verification")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial sbyte uniffi_nv_core_fn_method_core_resend_verification(
        ulong ptr, ref UniffiRustCallStatus _uniffi_out_err

    );
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_reset_calendar_feed")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_reset_calendar_feed(
        ulong ptr, ref UniffiRustCallStatus _uniffi_out_err

    );
        /// <summary>
        /// message, page, clientVersion and platform are all RustBuffer and bound by position, so
        /// call sites must keep this order.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_send_feedback")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_send_feedback(
        ulong ptr, RustBuffer message, RustBuffer page, RustBuffer clientVersion, 
        RustBuffer platform, ref UniffiRustCallStatus _uniffi_out_err
    );
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_send_test_notification")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_send_test_notification(
        ulong ptr, ref UniffiRustCallStatus _uniffi_out_err

    );
        /// <summary>
        /// start and end are both RustBuffer with no type difference between them, so reversing
        /// them compiles. The result comes back as a RustBuffer for the caller to read.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_set_quiet_hours")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_set_quiet_hours(
        ulong ptr, RustBuffer workspaceId, RustBuffer start, RustBuffer end, 
        ref UniffiRustCallStatus _uniffi_out_err
    );
        /// <summary>
        /// The whole settings change crosses as a single RustBuffer, so its internal layout has to
        /// match what the native side expects to read from that buffer.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_update_notification_settings")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_update_notification_settings(
        ulong ptr, RustBuffer change, ref UniffiRustCallStatus _uniffi_out_err

    );
        /// <summary>
        /// name and color are positional RustBuffer arguments of the same type.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_update_profile")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_update_profile(
        ulong ptr, RustBuffer name, RustBuffer color, 
        ref UniffiRustCallStatus _uniffi_out_err
    );
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_is_server_admin")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial sbyte uniffi_nv_core_fn_method_core_is_server_admin(
        ulong ptr, ref UniffiRustCallStatus _uniffi_out_err

    );
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_server_admin_stats")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_server_admin_stats(
        ulong ptr, ref UniffiRustCallStatus _uniffi_out_err

    );
        /// <summary>
        /// Same shape as page_document further down: a handle plus a pageId buffer in, a RustBuffer
        /// out. The entry-point name is the only thing separating the two.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_cached_page_document")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_cached_page_document(
        ulong ptr, RustBuffer pageId, 
        ref UniffiRustCallStatus _uniffi_out_err
    );
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_cached_tasks")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_cached_tasks(
        ulong ptr, RustBuffer workspaceId, ref UniffiRustCallStatus _uniffi_out_err

    );
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_cached_tree")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_cached_tree(
        ulong ptr, RustBuffer workspaceId, ref UniffiRustCallStatus _uniffi_out_err

    );
        /// <summary>
        /// Like the other cached_* entries, takes only handle-level arguments and returns a
        /// RustBuffer.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_cached_workspaces")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_cached_workspaces(
        ulong ptr, ref UniffiRustCallStatus _uniffi_out_err

    );
        /// <summary>
        /// workspaceId, title and pageId are three same-typed buffers, ordered by position.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_create_task")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_create_task(
        ulong ptr, RustBuffer workspaceId, RustBuffer title, RustBuffer pageId, 
        ref UniffiRustCallStatus _uniffi_out_err
    );
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_has_store")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial sbyte uniffi_nv_core_fn_method_core_has_store(
        ulong ptr, ref UniffiRustCallStatus _uniffi_out_err

    );
        /// <summary>
        /// The listener is passed as a ulong, the same representation as object handles, so no
        /// managed reference crosses the boundary here. The returned ulong is a further handle.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_open_live_page")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial ulong uniffi_nv_core_fn_method_core_open_live_page(
        ulong ptr, RustBuffer pageId, ulong listener, ref UniffiRustCallStatus _uniffi_out_err

    );
        /// <summary>
        /// Signature identical to open_live_page. Only the EntryPoint string decides which native
        /// function runs, so a mistake in that string would not be caught by the type system.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_open_page")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial ulong uniffi_nv_core_fn_method_core_open_page(
        ulong ptr, RustBuffer pageId, ulong listener, ref UniffiRustCallStatus _uniffi_out_err

    );
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_page_document")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_page_document(
        ulong ptr, RustBuffer pageId, ref UniffiRustCallStatus _uniffi_out_err

    );
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_refresh_token")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_refresh_token(
        ulong ptr, ref UniffiRustCallStatus _uniffi_out_err

    );
        /// <summary>
        /// name, email and password are positional RustBuffer arguments; sign_in below takes email
        /// and password in the same relative order.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_register")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_register(
        ulong ptr, RustBuffer name, RustBuffer email, RustBuffer password, 
        ref UniffiRustCallStatus _uniffi_out_err
    );
        /// <summary>
        /// The refresh token is supplied from the managed side as a RustBuffer, and the RustBuffer
        /// result is returned for the caller to read.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_restore_session")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_restore_session(
        ulong ptr, RustBuffer refreshToken, ref UniffiRustCallStatus _uniffi_out_err

    );
        /// <summary>
        /// done is an sbyte, the lowered form of a boolean, so the caller converts its flag before
        /// passing it.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_set_task_done")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_set_task_done(
        ulong ptr, RustBuffer taskId, sbyte done, ref UniffiRustCallStatus _uniffi_out_err

    );
        /// <summary>
        /// email comes before password, and both are RustBuffer, so swapping them still compiles.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_sign_in")]
    [UnmanagedCallConv(CallConvs = new Type[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_sign_in(
        ulong ptr, RustBuffer email, RustBuffer password, 
        ref UniffiRustCallStatus _uniffi_out_err
    );
    }
}
