/*
 * Exposes Core operations to managed code by forwarding each call to a native library through
 * UniFFI bindings. The operations cover locked notes, trusted-device unlock, session resume, token
 * delivery, prefetch, backlinks, saved table views and page sharing. Each method follows the same
 * path: CallWithPointer hands the lambda this object's native handle as thisPtr, and each argument
 * is lowered by its FfiConverter. The matching _UniFFILib function is then invoked with a ref
 * status record, and any result is lifted back into a managed type. Methods wrapped in
 * RustCallWithError turn a failing status into a CoreException through the
 * FfiConverterTypeCoreError handler, while those wrapped in plain RustCall attach no such handler.
 * The shown methods keep no managed state of their own; each call depends only on thisPtr and its
 * arguments.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

#pragma warning disable CS8981
#pragma warning disable 8625

namespace Jalrivio.Native {
    public partial class Core: ICore {
    
        /// <summary>
        /// Remove the password (admin only).
        /// </summary>
        public void RemovePageLock(string pageId, string password) {
            // The status record is checked by RustCallWithError, so a failed removal throws
            // CoreException instead of returning silently; with a void result, the absence of that
            // exception is the only sign of success.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus statusInout) => {
                    // Both strings are lowered in the order the native function declares them;
                    // swapping pageId and password here would still compile but hand each value to
                    // the wrong parameter.
                    _UniFFILib.uniffi_nv_core_fn_method_core_remove_page_lock(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(pageId),
                    FfiConverterString.INSTANCE.Lower(password), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Remove one trusted device (admin only).
        /// </summary>
        public void RemoveUnlockDevice(string deviceId) {
            // Same error-checked, void pattern as RemovePageLock, with a single lowered argument
            // besides the handle.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus statusInout) => {
                    _UniFFILib.uniffi_nv_core_fn_method_core_remove_unlock_device(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(deviceId), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// First-time setup, needs the account password.
        /// </summary>
        public string SetLockedNotesPassword(string password, string? currentPassword = null) {
            // Lift wraps the error-checked call, so the returned string is converted only after
            // the native call reports success; on failure the exception propagates and Lift never
            // runs.
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus statusInout) => {
                    // currentPassword defaults to null and goes through the optional converter, so
                    // omitting it sends an absent value rather than a string; for example
                    // SetLockedNotesPassword("p") lowers only the first argument as present.
                    return _UniFFILib.uniffi_nv_core_fn_method_core_set_locked_notes_password(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(password),
                    FfiConverterOptionalString.INSTANCE.Lower(currentPassword), ref statusInout);
                }))
            );
        }
        

        /// <summary>
        /// Email a reset code for the locked-notes password. The code is one-time,
        /// expires in 15 minutes, and is only useful together with the account password.
        /// </summary>
        public void StartLockedNotesReset(string accountPassword) {
            // Returns nothing, so the caller of this method never sees the reset code; the only
            // managed-side outcome is whether CoreException is thrown.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus statusInout) => {
                    _UniFFILib.uniffi_nv_core_fn_method_core_start_locked_notes_reset(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(accountPassword), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Unlock the items (15-minute session, sooner on logout).
        /// </summary>
        public string UnlockLockedNotes(string password) {
            // The native result is a string lifted to managed form; its content is decided by the
            // native function, not by anything in this class.
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus statusInout) => {
                    // Only the password is sent; session timing is held behind thisPtr, so
                    // repeated calls depend on that native state rather than on fields here.
                    return _UniFFILib.uniffi_nv_core_fn_method_core_unlock_locked_notes(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(password), ref statusInout);
                }))
            );
        }
        

        /// <summary>
        /// Unlock with a trusted device. The secret never leaves the vault; an unknown
        /// or revoked device fails as InvalidCredentials.
        /// </summary>
        public string UnlockLockedNotesWithDevice(string deviceId, string secret, string installId) {
            // Uses the same lift-after-success order as UnlockLockedNotes, so a rejected device
            // reaches the caller as a thrown CoreException and can be caught the same way as a
            // wrong password.
            return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus statusInout) => {
                    // Three strings are lowered positionally as deviceId, secret, installId; all
                    // are required, since none uses an optional converter.
                    return _UniFFILib.uniffi_nv_core_fn_method_core_unlock_locked_notes_with_device(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(deviceId),
                    FfiConverterString.INSTANCE.Lower(secret),
                    FfiConverterString.INSTANCE.Lower(installId), ref statusInout);
                }))
            );
        }
        
        /// <summary>
        /// Stop delivering rotations to the listener (logout, before drop).
        /// </summary>
        public void ClearTokenListener() {
            // Plain RustCall with no CoreException handler, so this method declares no domain
            // error for callers to catch.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
                    // The status is named _status but is still passed by ref; the native function
                    // writes the call outcome into it for RustCall to inspect.
                    _UniFFILib.uniffi_nv_core_fn_method_core_clear_token_listener(
                    thisPtr, ref _status);
                })
            );
        }

        /// <summary>
        /// Pre-fill reading caches for pages reachable from `first` (bounded by
        /// depth, count and hop span). Foreground only; `max_pages` ~ 25.
        /// </summary>
        public PrefetchReport PrefetchPages(string workspaceId, string[] first, uint maxPages) {
            // Like ClearTokenListener this is a plain RustCall, so prefetch failures are not
            // mapped to CoreException; the lifted PrefetchReport is the only result the caller
            // receives.
            return CallWithPointer(thisPtr => FfiConverterTypePrefetchReport.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
                    // maxPages is a uint, so a negative limit cannot be expressed;
                    // PrefetchPages(ws, new[] { "p1" }, 25) lowers one start page as a sequence
                    // and a cap of 25.
                    return _UniFFILib.uniffi_nv_core_fn_method_core_prefetch_pages(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId),
                    FfiConverterSequenceString.INSTANCE.Lower(first),
                    FfiConverterUInt32.INSTANCE.Lower(maxPages), ref _status);
                }))
            );
        }
        

        /// <summary>
        /// Apply an offline resume (stored refresh JWT + cached user). Adopts the
        /// tokens, promotes the user to current.
        /// </summary>
        public void ResumeOffline(string refreshToken, User user) {
            // Error-checked, so a rejected token or user throws CoreException, and nothing is
            // returned on success.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus statusInout) => {
                    // The User record is lowered by its own type converter next to the token
                    // string; neither uses an optional converter, so both must be supplied.
                    _UniFFILib.uniffi_nv_core_fn_method_core_resume_offline(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(refreshToken),
                    FfiConverterTypeUser.INSTANCE.Lower(user), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Resume the session. Cached user first (instant); network confirms or evicts.
        /// </summary>
        public ResumeOutcome ResumeSession(string refreshToken) {
            // The ResumeOutcome is lifted from the native result only after the status reports
            // success, so callers never see a partial outcome alongside an exception.
            return CallWithPointer(thisPtr => FfiConverterTypeResumeOutcome.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus statusInout) => {
                    return _UniFFILib.uniffi_nv_core_fn_method_core_resume_session(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(refreshToken), ref statusInout);
                }))
            );
        }
        

        /// <summary>
        /// Platform-reported connectivity: wake queued sync and supervised
        /// reconnects on recovery. Optional; polling alone still recovers.
        /// </summary>
        public void SetNetworkReachable(bool reachable) {
            // Plain RustCall taking one boolean; the method returns nothing, so callers cannot
            // tell from here whether any queued work was woken.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
                    _UniFFILib.uniffi_nv_core_fn_method_core_set_network_reachable(
                    thisPtr,
                    FfiConverterBoolean.INSTANCE.Lower(reachable), ref _status);
                })
            );
        }
        

        /// <summary>
        /// Receive fresh access tokens (proactive and on 401). At most one
        /// listener; setting again replaces it.
        /// </summary>
        public void SetTokenListener(TokenListener listener) {
            // Also a plain RustCall, even though its status is named statusInout; no CoreException
            // handler is attached.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus statusInout) => {
                    // The listener object is lowered through FfiConverterTypeTokenListener so
                    // native code can call back into it; ClearTokenListener is the counterpart
                    // that stops delivery.
                    _UniFFILib.uniffi_nv_core_fn_method_core_set_token_listener(
                    thisPtr,
                    FfiConverterTypeTokenListener.INSTANCE.Lower(listener), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Pages that link to `pageId`, newest first, for the backlink panel.
        /// </summary>
        public BacklinkInfo[] Backlinks(string pageId) {
            // The native sequence is lifted into a BacklinkInfo array by the sequence converter,
            // and only after the error check passes.
            return CallWithPointer(thisPtr => FfiConverterSequenceTypeBacklinkInfo.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus statusInout) => {
                    return _UniFFILib.uniffi_nv_core_fn_method_core_backlinks(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(pageId), ref statusInout);
                }))
            );
        }
        

        /// <summary>
        /// Save a named table-view query for a workspace. `shared` puts it on
        /// the workspace rails; a personal view is visible only to its owner.
        /// </summary>
        public TaskViewInfo CreateTaskView(string workspaceId, string name, string queryJson, bool shared) {
            // The returned TaskViewInfo is lifted from the native result, so it reflects what the
            // native side stored rather than an echo of the arguments.
            return CallWithPointer(thisPtr => FfiConverterTypeTaskViewInfo.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus statusInout) => {
                    // queryJson is passed through as a plain string; no JSON parsing or validation
                    // happens in this method, so malformed input is left to the native call.
                    return _UniFFILib.uniffi_nv_core_fn_method_core_create_task_view(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId),
                    FfiConverterString.INSTANCE.Lower(name),
                    FfiConverterString.INSTANCE.Lower(queryJson),
                    FfiConverterBoolean.INSTANCE.Lower(shared), ref statusInout);
                }))
            );
        }
        

        /// <summary>
        /// Delete a table view.
        /// </summary>
        public void DeleteTaskView(string id) {
            // Void and error-checked: any failure the native call reports becomes CoreException,
            // and success returns nothing.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus statusInout) => {
                    _UniFFILib.uniffi_nv_core_fn_method_core_delete_task_view(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(id), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Saved table views a user may see: their personal ones + shared.
        /// </summary>
        public TaskViewInfo[] TaskViews(string workspaceId) {
            // Lifted as a TaskViewInfo array through the sequence converter after the status
            // check.
            return CallWithPointer(thisPtr => FfiConverterSequenceTypeTaskViewInfo.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus statusInout) => {
                    return _UniFFILib.uniffi_nv_core_fn_method_core_task_views(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId), ref statusInout);
                }))
            );
        }
        

        /// <summary>
        /// Rename, edit the query, toggle shared, reorder. Owner-only.
        /// </summary>
        public TaskViewInfo UpdateTaskView(string id, string? name = null, string? queryJson = null, bool? shared = null, double? position = null) {
            // Every field except id is optional and lowered by its own optional converter;
            // UpdateTaskView(id, shared: true) sends shared as present and name, queryJson and
            // position as absent.
            return CallWithPointer(thisPtr => FfiConverterTypeTaskViewInfo.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus statusInout) => {
                    // position is a double? lowered by FfiConverterOptionalDouble; the five
                    // arguments after the handle must stay in this order to line up with the
                    // native parameters.
                    return _UniFFILib.uniffi_nv_core_fn_method_core_update_task_view(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(id),
                    FfiConverterOptionalString.INSTANCE.Lower(name),
                    FfiConverterOptionalString.INSTANCE.Lower(queryJson),
                    FfiConverterOptionalBoolean.INSTANCE.Lower(shared),
                    FfiConverterOptionalDouble.INSTANCE.Lower(position), ref statusInout);
                }))
            );
        }
        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        
        /// <summary>
        /// Direct people share by email; shares even when there's no account yet.
        /// </summary>
        public PageShareResult SharePageByEmail(string pageId, string email, bool canEdit) {
            // Both share methods return a PageShareResult lifted after success; this one names the
            // recipient by an email string rather than a user id.
            return CallWithPointer(thisPtr => FfiConverterTypePageShareResult.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus statusInout) => {
                    // canEdit is the only permission input, lowered through the boolean converter
                    // alongside the two strings.
                    return _UniFFILib.uniffi_nv_core_fn_method_core_share_page_by_email(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(pageId),
                    FfiConverterString.INSTANCE.Lower(email),
                    FfiConverterBoolean.INSTANCE.Lower(canEdit), ref statusInout);
                }))
            );
        }
        

        /// <summary>
        /// Share a page with an existing workspace member (view, or edit).
        /// </summary>
        public PageShareResult SharePageWithMember(string pageId, string userId, bool canEdit) {
            // Same shape as SharePageByEmail, but the recipient is given as userId.
            return CallWithPointer(thisPtr => FfiConverterTypePageShareResult.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus statusInout) => {
                    // Arguments are lowered as pageId, userId, canEdit; swapping the two strings
                    // would compile yet target the wrong page or user.
                    return _UniFFILib.uniffi_nv_core_fn_method_core_share_page_with_member(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(pageId),
                    FfiConverterString.INSTANCE.Lower(userId),
                    FfiConverterBoolean.INSTANCE.Lower(canEdit), ref statusInout);
                }))
            );
        }
        

        /// <summary>
        /// Pages shared with you across every workspace, bearer included.
        /// </summary>
        public SharedPageEntry[] SharedPages() {
            // Takes no arguments besides the handle; the native sequence is lifted into a
            // SharedPageEntry array once the status check passes.
            return CallWithPointer(thisPtr => FfiConverterSequenceTypeSharedPageEntry.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus statusInout) => {
                    return _UniFFILib.uniffi_nv_core_fn_method_core_shared_pages(
                    thisPtr, ref statusInout);
                }))
            );
        }
        

        

        

        

        

        

        

        

        
        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

        

    }
}
