/*
 * Declares the managed side of a native boundary: each member binds one exported symbol of the
 * nv_core library, and LibraryImport generates the marshalling body for every partial declaration.
 * Each call takes a 64-bit ptr naming the native object it acts on. Text and structured values
 * cross as RustBuffer, flags as sbyte, and failure comes back through the ref UniffiRustCallStatus
 * that the native side writes. Callers must inspect that status after each call before trusting
 * any result, because void, sbyte, uint and RustBuffer returns carry no error signal of their own.
 * The class is partial, so these bindings merge with other declarations of _UniFFILib.
 */
namespace Jalrivio.Native;

using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Net.Http;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;

static partial class _UniFFILib {
    /// <summary>
    /// Binding is by the EntryPoint string, not the C# method name, so the method could be renamed
    /// while EntryPoint must keep matching the exported symbol. Cdecl is stated explicitly so the
    /// calling convention agrees with the export. The return is void, so the status argument is the
    /// only way to learn whether the call succeeded.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_delete_page_share_link")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial void uniffi_nv_core_fn_method_core_delete_page_share_link(
        ulong ptr,RustBuffer pageId,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Takes nothing besides the handle and the status, so what the call covers is decided entirely
    /// on the native side. With a void return, the status is the only outcome signal.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_mark_all_notifications_read")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial void uniffi_nv_core_fn_method_core_mark_all_notifications_read(
        ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Has the same shape as the mark-all binding plus one RustBuffer id, so the caller picks a
    /// single identifier to act on.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_mark_notification_read")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial void uniffi_nv_core_fn_method_core_mark_notification_read(
        ulong ptr,RustBuffer id,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// limit and before both travel as RustBuffer rather than fixed-width integers, so the caller
    /// must encode each into the byte layout the native side expects. Contrast prefetch_pages,
    /// whose maxPages crosses as a plain uint. The result also arrives as a RustBuffer that has to
    /// be decoded.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_notifications")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_notifications(
        ulong ptr,RustBuffer limit,RustBuffer before,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Takes the same arguments as delete_page_share_link but returns a RustBuffer instead of void.
    /// The buffer contents are meaningful only when the status reports success.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_page_share_link")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_page_share_link(
        ulong ptr,RustBuffer pageId,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Returns a plain uint by value, so there is no buffer to decode. After a failed call the
    /// caller must go by the status rather than the returned number.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_unread_notification_count")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial uint uniffi_nv_core_fn_method_core_unread_notification_count(
        ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// code and newPassword are both RustBuffer and are passed by position. Swapping them at a call
    /// site still compiles, so the argument order must follow this declaration exactly.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_finish_locked_notes_reset")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial void uniffi_nv_core_fn_method_core_finish_locked_notes_reset(
        ulong ptr,RustBuffer code,RustBuffer newPassword,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Returns a RustBuffer even though it takes no input beyond the handle, so the native side
    /// produces data here that the caller decodes.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_keep_locked_notes_unlocked")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_keep_locked_notes_unlocked(
        ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Takes only the handle and returns void, so success is known only from the status.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_lock_locked_notes")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial void uniffi_nv_core_fn_method_core_lock_locked_notes(
        ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Acts on one page identified by a RustBuffer pageId and returns nothing.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_lock_page")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial void uniffi_nv_core_fn_method_core_lock_page(
        ulong ptr,RustBuffer pageId,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Takes no argument besides the handle and hands back its answer as a RustBuffer that must be
    /// decoded after a successful status.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_locked_notes_status")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_locked_notes_status(
        ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// installId and label are separate RustBuffer arguments of the same type, so their order
    /// matters. The RustBuffer result is decoded only when the status shows success.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_register_unlock_device")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_register_unlock_device(
        ulong ptr,RustBuffer installId,RustBuffer label,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// pageId comes before password. Both are RustBuffer, so transposing them would go unnoticed by
    /// the type checker.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_remove_page_lock")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial void uniffi_nv_core_fn_method_core_remove_page_lock(
        ulong ptr,RustBuffer pageId,RustBuffer password,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Identifies its target by a RustBuffer deviceId and returns void.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_remove_unlock_device")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial void uniffi_nv_core_fn_method_core_remove_unlock_device(
        ulong ptr,RustBuffer deviceId,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// password comes first and currentPassword second. Both share the RustBuffer type, so a call
    /// site that reverses them still compiles and sends the values in the wrong roles.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_set_locked_notes_password")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_set_locked_notes_password(
        ulong ptr,RustBuffer password,RustBuffer currentPassword,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Takes a single RustBuffer accountPassword and returns void, so every outcome is read from
    /// the status.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_start_locked_notes_reset")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial void uniffi_nv_core_fn_method_core_start_locked_notes_reset(
        ulong ptr,RustBuffer accountPassword,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Sends one RustBuffer password and receives a RustBuffer result. The result must not be
    /// decoded when the status reports an error.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_unlock_locked_notes")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_unlock_locked_notes(
        ulong ptr,RustBuffer password,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Takes three RustBuffer arguments, deviceId, secret and installId, in that fixed order. All
    /// three have the same type, so the compiler cannot catch a misordering.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_unlock_locked_notes_with_device")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_unlock_locked_notes_with_device(
        ulong ptr,RustBuffer deviceId,RustBuffer secret,RustBuffer installId,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Unlike set_token_listener, this passes no listener value, only the handle.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_clear_token_listener")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial void uniffi_nv_core_fn_method_core_clear_token_listener(
        ulong ptr,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// workspaceId and first cross as RustBuffer while maxPages crosses by value as a uint. A cap
    /// of zero is passed through unchanged, and what it means is decided on the native side.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_prefetch_pages")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_prefetch_pages(
        ulong ptr,RustBuffer workspaceId,RustBuffer first,uint maxPages,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Takes refreshToken and user as RustBuffer and returns void. By contrast, resume_session
    /// takes only the token and returns a RustBuffer.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_resume_offline")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial void uniffi_nv_core_fn_method_core_resume_offline(
        ulong ptr,RustBuffer refreshToken,RustBuffer user,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Passes a single RustBuffer refreshToken and returns a RustBuffer that is decoded after
    /// checking the status.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_resume_session")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_resume_session(
        ulong ptr,RustBuffer refreshToken,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// reachable is an sbyte rather than a bool, so a managed bool has to be converted to 0 or 1
    /// before the call.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_set_network_reachable")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial void uniffi_nv_core_fn_method_core_set_network_reachable(
        ulong ptr,sbyte reachable,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// The listener crosses as a 64-bit ulong value rather than a delegate or function pointer, so
    /// whatever it refers to has to be resolvable from that number.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_set_token_listener")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial void uniffi_nv_core_fn_method_core_set_token_listener(
        ulong ptr,ulong listener,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Takes one RustBuffer pageId and returns a RustBuffer of results.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_backlinks")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_backlinks(
        ulong ptr,RustBuffer pageId,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// workspaceId, name and queryJson are RustBuffer, while shared is a plain sbyte flag. The
    /// argument order must match exactly, because the three buffers share one type.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_create_task_view")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_create_task_view(
        ulong ptr,RustBuffer workspaceId,RustBuffer name,RustBuffer queryJson,sbyte shared,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Takes a RustBuffer id and returns void, so removal success shows only in the status.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_delete_task_view")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial void uniffi_nv_core_fn_method_core_delete_task_view(
        ulong ptr,RustBuffer id,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Takes one RustBuffer workspaceId and returns a RustBuffer to decode.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_task_views")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_task_views(
        ulong ptr,RustBuffer workspaceId,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Here shared is a RustBuffer, not the sbyte used by create_task_view, and position is a
    /// RustBuffer too. All five arguments after the handle are therefore encoded, and their order
    /// must match this declaration.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_update_task_view")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_update_task_view(
        ulong ptr,RustBuffer id,RustBuffer name,RustBuffer queryJson,RustBuffer shared,RustBuffer position,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Takes four RustBuffer arguments: pageId, threadId, quote and body. A misordered call still
    /// compiles, so positions must follow this declaration.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_add_comment_thread")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_add_comment_thread(
        ulong ptr,RustBuffer pageId,RustBuffer threadId,RustBuffer quote,RustBuffer body,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Returns an sbyte flag, unlike delete_comment_thread, which returns void. The flag is valid
    /// only when the status reports success.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_delete_comment")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial sbyte uniffi_nv_core_fn_method_core_delete_comment(
        ulong ptr,RustBuffer commentId,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Takes a RustBuffer threadId and returns void.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_delete_comment_thread")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial void uniffi_nv_core_fn_method_core_delete_comment_thread(
        ulong ptr,RustBuffer threadId,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// commentId precedes body, and both are RustBuffer. The updated result comes back as a
    /// RustBuffer.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_edit_comment")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_edit_comment(
        ulong ptr,RustBuffer commentId,RustBuffer body,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Takes one RustBuffer pageId and returns a RustBuffer that the caller decodes.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_page_comments")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_page_comments(
        ulong ptr,RustBuffer pageId,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Has the same signature as resolve_comment_thread, so only the EntryPoint tells the two calls
    /// apart.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_reopen_comment_thread")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_reopen_comment_thread(
        ulong ptr,RustBuffer threadId,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// threadId precedes body, both as RustBuffer, and the result returns as a RustBuffer.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_reply_to_comment_thread")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_reply_to_comment_thread(
        ulong ptr,RustBuffer threadId,RustBuffer body,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Takes a RustBuffer threadId and returns a RustBuffer. Its shape matches
    /// reopen_comment_thread.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_resolve_comment_thread")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_resolve_comment_thread(
        ulong ptr,RustBuffer threadId,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// workspaceId, query and limit all cross as RustBuffer, so even the numeric limit is encoded
    /// rather than passed as a fixed-width integer.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_search")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_search(
        ulong ptr,RustBuffer workspaceId,RustBuffer query,RustBuffer limit,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Passes a RustBuffer token and returns a RustBuffer, with the same shape as invite_info.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_accept_invite")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_accept_invite(
        ulong ptr,RustBuffer token,ref UniffiRustCallStatus _uniffi_out_err
    );
    
    /// <summary>
    /// Has the same signature as accept_invite. Calling the wrong one still type-checks, so the
    /// EntryPoint alone selects the behavior.
    /// </summary>
    [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_method_core_invite_info")]
    [UnmanagedCallConv(CallConvs=new[] {typeof(System.Runtime.CompilerServices.CallConvCdecl)})]
    
    
    
    public static unsafe partial RustBuffer uniffi_nv_core_fn_method_core_invite_info(
        ulong ptr,RustBuffer token,ref UniffiRustCallStatus _uniffi_out_err
    );
    

    
}
