/*
 * Declares the native entry points that the managed side calls in the Rust library loaded as
 * "nv_core", all under one static class. The class is split into many partial blocks that the
 * compiler merges. Each function takes a ulong handle to a native object first. Arguments that are
 * not plain numbers arrive as serialized RustBuffers, and each function ends with a ref
 * UniffiRustCallStatus that the callee fills in. LibraryImport has the source generator emit the
 * marshalling stubs, and the Cdecl attribute fixes the calling convention to match the exported
 * symbols. Callers lower their arguments into buffers, make the call, check the status, and only
 * then lift any returned buffer.
 */
using System;
using System.Buffers;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
#pragma warning disable 1591

namespace Jalrivio.Native {
internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Takes three serialized buffers after the handle. The returned RustBuffer holds a value only
    /// when the status reports success, so it must not be lifted after a failure.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_invite_member(
        ulong ptr,RustBuffer workspaceId,RustBuffer email,RustBuffer role,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Returns void, so the ref status is the only way the caller learns that the native side
    /// failed. It has to be checked after every call.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial void uniffi_nv_core_fn_method_core_leave_workspace(
        ulong ptr,RustBuffer workspaceId,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// One id buffer goes in and one buffer comes out. The result is in UniFFI's serialized form
    /// and needs lifting by a matching converter before use.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_notebook_shares(
        ulong ptr,RustBuffer notebookId,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Same shape as the notebook variant above. Under UniFFI's convention the caller owns the
    /// returned buffer and must free it through the library once it is read.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_page_shares(
        ulong ptr,RustBuffer pageId,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Void result with two id buffers. The buffers are passed by value, so under UniFFI's
    /// convention ownership of them moves to the native side.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial void uniffi_nv_core_fn_method_core_remove_member(
        ulong ptr,RustBuffer workspaceId,RustBuffer userId,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Takes the same kinds of inputs as remove_member, but this removal returns a RustBuffer, so
    /// the caller both checks the status and lifts a value.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_remove_page_share(
        ulong ptr,RustBuffer pageId,RustBuffer userId,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Handle plus two serialized strings. A returned buffer has to be lifted, and then freed, only
    /// after the status check passes.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_resend_invite(
        ulong ptr,RustBuffer workspaceId,RustBuffer email,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Takes the same inputs as resend_invite but returns nothing. A failure is visible only
    /// through the status code and its error buffer.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial void uniffi_nv_core_fn_method_core_revoke_invite(
        ulong ptr,RustBuffer workspaceId,RustBuffer email,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Keyed by a page id rather than a workspace id, and unlike revoke_invite it hands back a
    /// serialized result.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_revoke_page_invite(
        ulong ptr,RustBuffer pageId,RustBuffer email,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Three buffers after the handle and no result. Any rejection of the role value shows up only
    /// in the status.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial void uniffi_nv_core_fn_method_core_set_member_role(
        ulong ptr,RustBuffer workspaceId,RustBuffer userId,RustBuffer role,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// userIds travels as one RustBuffer, so the whole list is serialized into a single buffer
    /// rather than passed element by element.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_set_notebook_shares(
        ulong ptr,RustBuffer notebookId,RustBuffer userIds,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// canEdit is an sbyte because UniFFI lowers a bool to a signed byte at the boundary. The
    /// caller passes 1 for true and 0 for false, and other values are not valid booleans.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_set_page_share_edit(
        ulong ptr,RustBuffer pageId,RustBuffer userId,sbyte canEdit,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Uses the same bool lowering as set_page_share_edit, so canEdit must be 0 or 1. The email and
    /// page id go in as separate buffers.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_share_page_by_email(
        ulong ptr,RustBuffer pageId,RustBuffer email,sbyte canEdit,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Differs from share_page_by_email only in taking a user id buffer in place of an email. The
    /// bool again crosses as an sbyte.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_share_page_with_member(
        ulong ptr,RustBuffer pageId,RustBuffer userId,sbyte canEdit,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Takes only the handle and the status. There are no arguments to lower, so only the returned
    /// buffer and the status need handling.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_shared_pages(
        ulong ptr,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// One workspace id buffer in, one serialized buffer back. The status must be checked before
    /// the buffer is lifted.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_workspace_people(
        ulong ptr,RustBuffer workspaceId,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// spec is one serialized buffer, so a structured value is written into it by its converter
    /// before the call.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_add_reminder(
        ulong ptr,RustBuffer taskId,RustBuffer spec,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Takes a single task id and returns a buffer, which is lifted with the converter matching its
    /// declared return type.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_cached_task_detail(
        ulong ptr,RustBuffer taskId,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Plural form of the call above, keyed by workspace rather than by task. The returned buffer
    /// must be lifted as a whole before it is freed.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_cached_task_details(
        ulong ptr,RustBuffer workspaceId,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Three buffers follow the handle, in order: workspace id, name, color. Swapping them would
    /// still marshal, because all three share the RustBuffer type.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_create_tag(
        ulong ptr,RustBuffer workspaceId,RustBuffer name,RustBuffer color,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Void result: a missing or failing reminder is reported only through the status.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial void uniffi_nv_core_fn_method_core_delete_reminder(
        ulong ptr,RustBuffer reminderId,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Same shape as the other workspace-keyed readers: handle, id buffer, status, and a buffer
    /// result.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_members(
        ulong ptr,RustBuffer workspaceId,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Same shape as the other workspace-keyed readers, returning a RustBuffer that is lifted after
    /// a successful status.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_tags(
        ulong ptr,RustBuffer workspaceId,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Keyed by workspace and returning a buffer. It shares its signature shape with
    /// cached_task_details, so the two can only be told apart by name.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_task_details(
        ulong ptr,RustBuffer workspaceId,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Task-keyed reader. Notes come back as a serialized buffer and are not decoded here.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_task_notes(
        ulong ptr,RustBuffer taskId,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Task-keyed reader with the same shape as task_notes, returning a buffer that the caller
    /// lifts.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_task_reminders(
        ulong ptr,RustBuffer taskId,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Workspace-keyed reader. The buffer result must be freed once lifted, like every other
    /// returned RustBuffer here.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_teams(
        ulong ptr,RustBuffer workspaceId,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Uses the same spec buffer layout as add_reminder, but keyed by a reminder id instead of a
    /// task id.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_update_reminder(
        ulong ptr,RustBuffer reminderId,RustBuffer spec,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// changes is one serialized buffer, so every field update for the task travels inside that
    /// single argument.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_update_task(
        ulong ptr,RustBuffer taskId,RustBuffer changes,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Both the id list and the changes are serialized buffers. The id list is one buffer, not one
    /// call per task.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_bulk_set_tasks(
        ulong ptr,RustBuffer taskIds,RustBuffer changes,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// action is passed as a serialized buffer and applied to the taskIds list. The result comes
    /// back as a RustBuffer.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_bulk_tasks(
        ulong ptr,RustBuffer taskIds,RustBuffer action,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Takes no arguments besides the handle, returns void, and reports failure only through the
    /// status.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial void uniffi_nv_core_fn_method_core_cancel_task_cut(
        ulong ptr,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// taskIds is a serialized list in one buffer, and the call returns a serialized result.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_detach_tasks(
        ulong ptr,RustBuffer taskIds,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// subtasks is a bool lowered to an sbyte of 0 or 1. It sits between the id list and the target
    /// buffer, and the argument order must match the native export exactly.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_duplicate_tasks(
        ulong ptr,RustBuffer taskIds,sbyte subtasks,RustBuffer to,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Same id list and target buffer as duplicate_tasks, but with no subtasks flag.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_move_tasks(
        ulong ptr,RustBuffer taskIds,RustBuffer to,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// clip and to are both serialized buffers. The returned buffer is lifted only after the status
    /// check.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_paste_task_clip(
        ulong ptr,RustBuffer clip,RustBuffer to,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Handle-only reader that returns a serialized buffer and has no inputs to lower.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_pending_cut_task_ids(
        ulong ptr,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// notesJson goes over as a RustBuffer like any other string. The call returns void, so success
    /// is known only from the status.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial void uniffi_nv_core_fn_method_core_set_task_notes(
        ulong ptr,RustBuffer taskId,RustBuffer notesJson,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}

internal static partial class _UniFFILib {
#pragma warning disable CA2101
    /// <summary>
    /// Takes the most arguments of any function here: op, taskIds, fromPageId and fragmentJson,
    /// each lowered to its own buffer in this exact order before the status reference.
    /// </summary>
    [LibraryImport("nv_core")]
    [UnmanagedCallConv(CallConvs = new Type[] { typeof(CallConvCdecl) })]
    public static partial RustBuffer uniffi_nv_core_fn_method_core_task_clipboard(
        ulong ptr,RustBuffer op,RustBuffer taskIds,RustBuffer fromPageId,RustBuffer fragmentJson,
        ref UniffiRustCallStatus _uniffi_out_err
    );
#pragma warning restore CA2101
}
}
