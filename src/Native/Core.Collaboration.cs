/*
 * Exposes the collaboration features of a native core (comment threads, search, workspace
 * membership and invites, page and notebook sharing, task reminders and cached task details)
 * through the ICore interface and the Core class. Every Core method takes the same path.
 * CallWithPointer hands a lambda the native object handle as thisPtr, and each argument is lowered
 * by its FfiConverter into FFI form. The native function is then called with a status struct
 * passed by ref, and the result is lifted back into a C# value. Fallible calls go through
 * RustCallWithError with the CoreError converter, so a native error is raised as an exception
 * instead of being returned.
 */
using System;
using System.Collections.Generic;

namespace Jalrivio.Native {
  /// <summary>
  /// Carries only a message: the single constructor forwards the text to Exception and sets no
  /// inner exception or extra fields.
  /// </summary>
  public class InternalException : Exception {
    public InternalException(string message) : base(message) { }
  }
public partial interface ICore {
    /// <summary>
    /// AddCommentThread takes a caller-supplied threadId together with the quoted text and the
    /// first body. Like the other thread-changing members, it hands back the resulting
    /// CommentThread.
    /// </summary>
    CommentThread AddCommentThread(string pageId, string threadId, string quote, string body);
    /// <summary>
    /// Unlike DeleteCommentThread, deleting a single comment reports a bool that comes straight
    /// from the native side.
    /// </summary>
    bool DeleteComment(string commentId);
    void DeleteCommentThread(string threadId);
    CommentThread EditComment(string commentId, string body);
    CommentThread[] PageComments(string pageId);
    CommentThread ReopenCommentThread(string threadId);
    CommentThread ReplyToCommentThread(string threadId, string body);
    CommentThread ResolveCommentThread(string threadId);
    /// <summary>
    /// A null limit is passed on as an absent optional value rather than as zero.
    /// </summary>
    SearchResults Search(string workspaceId, string query, uint? limit);
    AcceptedInvite AcceptInvite(string token);
    InviteInfo InviteInfo(string token);
    /// <summary>
    /// Role is nullable, so an invite can be sent without naming a role.
    /// </summary>
    InviteResult InviteMember(string workspaceId, string email, string? role);
    void LeaveWorkspace(string workspaceId);
    NotebookShares NotebookShares(string notebookId);
    PageShares PageShares(string pageId);
    void RemoveMember(string workspaceId, string userId);
    PageShares RemovePageShare(string pageId, string userId);
    InviteResult ResendInvite(string workspaceId, string email);
    void RevokeInvite(string workspaceId, string email);
    PageShares RevokePageInvite(string pageId, string email);
    void SetMemberRole(string workspaceId, string userId, string role);
    /// <summary>
    /// Sends the whole userIds array in one call and returns the string array that the native side
    /// sends back.
    /// </summary>
    string[] SetNotebookShares(string notebookId, string[] userIds);
    PageShares SetPageShareEdit(string pageId, string userId, bool canEdit);
    PageShareResult ShareByEmail(string pageId, string email, bool canEdit);
    PageShareResult ShareWithMember(string pageId, string userId, bool canEdit);
    SharedPageEntry[] SharedPages();
    WorkspacePeople WorkspacePeople(string workspaceId);
    TaskReminder AddReminder(string taskId, ReminderSpec spec);
    /// <summary>
    /// Both cached readers can return null, and neither declares a CoreError on the native side.
    /// </summary>
    TaskDetail? CachedTaskDetail(string taskId);
    TaskDetail[]? CachedTaskDetails(string workspaceId);
    void DeleteWorkspace(string id);
}

public partial class Core : ICore, System.IDisposable {
    /// <summary>
    /// The four strings are lowered and passed positionally in the order pageId, threadId, quote,
    /// body. Because they share one type, swapping two of them still compiles but sends the wrong
    /// values to the native function.
    /// </summary>
    public CommentThread AddCommentThread(string pageId, string threadId, string quote, string body) {
        return CallWithPointer(thisPtr => FfiConverterTypeCommentThread.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_add_comment_thread(thisPtr, FfiConverterString.INSTANCE.Lower(pageId), FfiConverterString.INSTANCE.Lower(threadId), FfiConverterString.INSTANCE.Lower(quote), FfiConverterString.INSTANCE.Lower(body), ref _status)
            )));
    }

    /// <summary>
    /// The native boolean is lifted through FfiConverterBoolean, so what true or false means is
    /// decided natively.
    /// </summary>
    public bool DeleteComment(string commentId) {
        return CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_delete_comment(thisPtr, FfiConverterString.INSTANCE.Lower(commentId), ref _status)
            )));
    }

    /// <summary>
    /// The native function returns nothing, so there is no Lift step. The value of CallWithPointer
    /// is discarded, but a native error still throws from RustCallWithError.
    /// </summary>
    public void DeleteCommentThread(string threadId) {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_delete_comment_thread(thisPtr, FfiConverterString.INSTANCE.Lower(threadId), ref _status)
            ));
    }

    /// <summary>
    /// Returns a CommentThread instead of the single edited comment, so the caller gets the thread
    /// as the native side reports it after the edit.
    /// </summary>
    public CommentThread EditComment(string commentId, string body) {
        return CallWithPointer(thisPtr => FfiConverterTypeCommentThread.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_edit_comment(thisPtr, FfiConverterString.INSTANCE.Lower(commentId), FfiConverterString.INSTANCE.Lower(body), ref _status)
            )));
    }

    /// <summary>
    /// The sequence converter lifts the returned buffer into a CommentThread array, with one
    /// element for each thread the native side reports for the page.
    /// </summary>
    public CommentThread[] PageComments(string pageId) {
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeCommentThread.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_page_comments(thisPtr, FfiConverterString.INSTANCE.Lower(pageId), ref _status)
            )));
    }

    /// <summary>
    /// Same shape as ResolveCommentThread: one id is lowered and the updated thread is lifted back.
    /// </summary>
    public CommentThread ReopenCommentThread(string threadId) {
        return CallWithPointer(thisPtr => FfiConverterTypeCommentThread.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_reopen_comment_thread(thisPtr, FfiConverterString.INSTANCE.Lower(threadId), ref _status)
            )));
    }

    /// <summary>
    /// The reply body is lowered after threadId. The returned thread is the native side's view
    /// after the reply was added.
    /// </summary>
    public CommentThread ReplyToCommentThread(string threadId, string body) {
        return CallWithPointer(thisPtr => FfiConverterTypeCommentThread.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_reply_to_comment_thread(thisPtr, FfiConverterString.INSTANCE.Lower(threadId), FfiConverterString.INSTANCE.Lower(body), ref _status)
            )));
    }

    /// <summary>
    /// Resolving and reopening both return the thread, so a caller can read the new state without
    /// calling PageComments again.
    /// </summary>
    public CommentThread ResolveCommentThread(string threadId) {
        return CallWithPointer(thisPtr => FfiConverterTypeCommentThread.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_resolve_comment_thread(thisPtr, FfiConverterString.INSTANCE.Lower(threadId), ref _status)
            )));
    }

    /// <summary>
    /// FfiConverterOptionalUInt32 encodes presence as well as value. For example, a limit of 20 is
    /// sent as a present 20, while null is sent as absent and the native side decides how many
    /// results to return.
    /// </summary>
    public SearchResults Search(string workspaceId, string query, uint? limit) {
        return CallWithPointer(thisPtr => FfiConverterTypeSearchResults.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_search(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), FfiConverterString.INSTANCE.Lower(query), FfiConverterOptionalUInt32.INSTANCE.Lower(limit), ref _status)
            )));
    }

    /// <summary>
    /// The token is the only input, and AcceptedInvite is lifted from the native reply.
    /// </summary>
    public AcceptedInvite AcceptInvite(string token) {
        return CallWithPointer(thisPtr => FfiConverterTypeAcceptedInvite.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_accept_invite(thisPtr, FfiConverterString.INSTANCE.Lower(token), ref _status)
            )));
    }

    /// <summary>
    /// Takes the same kind of token as AcceptInvite, but returns InviteInfo instead of accepting
    /// anything.
    /// </summary>
    public InviteInfo InviteInfo(string token) {
        return CallWithPointer(thisPtr => FfiConverterTypeInviteInfo.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_invite_info(thisPtr, FfiConverterString.INSTANCE.Lower(token), ref _status)
            )));
    }

    /// <summary>
    /// A null role passes through FfiConverterOptionalString as an absent value, and a non-null
    /// role is sent as present.
    /// </summary>
    public InviteResult InviteMember(string workspaceId, string email, string? role) {
        return CallWithPointer(thisPtr => FfiConverterTypeInviteResult.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_invite_member(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), FfiConverterString.INSTANCE.Lower(email), FfiConverterOptionalString.INSTANCE.Lower(role), ref _status)
            )));
    }

    /// <summary>
    /// Returns nothing, so failure is reported only through the exception raised by
    /// RustCallWithError.
    /// </summary>
    public void LeaveWorkspace(string workspaceId) {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_leave_workspace(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), ref _status)
            ));
    }

    /// <summary>
    /// Lifts a NotebookShares record for one notebook id. SetNotebookShares, by contrast, returns
    /// only a string array.
    /// </summary>
    public NotebookShares NotebookShares(string notebookId) {
        return CallWithPointer(thisPtr => FfiConverterTypeNotebookShares.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_notebook_shares(thisPtr, FfiConverterString.INSTANCE.Lower(notebookId), ref _status)
            )));
    }

    /// <summary>
    /// Plain read of the shares for one page. The other page-share methods return the same
    /// PageShares type.
    /// </summary>
    public PageShares PageShares(string pageId) {
        return CallWithPointer(thisPtr => FfiConverterTypePageShares.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_page_shares(thisPtr, FfiConverterString.INSTANCE.Lower(pageId), ref _status)
            )));
    }

    /// <summary>
    /// Takes both the workspace id and the user id. Nothing is returned, so callers that need the
    /// new member list must call WorkspacePeople.
    /// </summary>
    public void RemoveMember(string workspaceId, string userId) {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_remove_member(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), FfiConverterString.INSTANCE.Lower(userId), ref _status)
            ));
    }

    /// <summary>
    /// Returns PageShares, so the caller can update its view from the return value without a
    /// separate PageShares call.
    /// </summary>
    public PageShares RemovePageShare(string pageId, string userId) {
        return CallWithPointer(thisPtr => FfiConverterTypePageShares.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_remove_page_share(thisPtr, FfiConverterString.INSTANCE.Lower(pageId), FfiConverterString.INSTANCE.Lower(userId), ref _status)
            )));
    }

    /// <summary>
    /// Returns an InviteResult like InviteMember, but takes no role argument.
    /// </summary>
    public InviteResult ResendInvite(string workspaceId, string email) {
        return CallWithPointer(thisPtr => FfiConverterTypeInviteResult.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_resend_invite(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), FfiConverterString.INSTANCE.Lower(email), ref _status)
            )));
    }

    /// <summary>
    /// Invites are identified by workspace id and email address, not by token. Nothing is returned.
    /// </summary>
    public void RevokeInvite(string workspaceId, string email) {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_revoke_invite(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), FfiConverterString.INSTANCE.Lower(email), ref _status)
            ));
    }

    /// <summary>
    /// Page invites are identified by email, while RemovePageShare identifies shares by user id.
    /// Both return PageShares.
    /// </summary>
    public PageShares RevokePageInvite(string pageId, string email) {
        return CallWithPointer(thisPtr => FfiConverterTypePageShares.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_revoke_page_invite(thisPtr, FfiConverterString.INSTANCE.Lower(pageId), FfiConverterString.INSTANCE.Lower(email), ref _status)
            )));
    }

    /// <summary>
    /// Role is a required string here, unlike the optional role in InviteMember. Its content is
    /// passed through without any check on the C# side.
    /// </summary>
    public void SetMemberRole(string workspaceId, string userId, string role) {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_set_member_role(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), FfiConverterString.INSTANCE.Lower(userId), FfiConverterString.INSTANCE.Lower(role), ref _status)
            ));
    }

    /// <summary>
    /// FfiConverterSequenceString is used in both directions: it lowers the userIds array into a
    /// buffer and lifts the returned buffer into a new string array.
    /// </summary>
    public string[] SetNotebookShares(string notebookId, string[] userIds) {
        return CallWithPointer(thisPtr => FfiConverterSequenceString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_set_notebook_shares(thisPtr, FfiConverterString.INSTANCE.Lower(notebookId), FfiConverterSequenceString.INSTANCE.Lower(userIds), ref _status)
            )));
    }

    /// <summary>
    /// canEdit is lowered through FfiConverterBoolean after the two ids, and the page's shares are
    /// lifted back.
    /// </summary>
    public PageShares SetPageShareEdit(string pageId, string userId, bool canEdit) {
        return CallWithPointer(thisPtr => FfiConverterTypePageShares.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_set_page_share_edit(thisPtr, FfiConverterString.INSTANCE.Lower(pageId), FfiConverterString.INSTANCE.Lower(userId), FfiConverterBoolean.INSTANCE.Lower(canEdit), ref _status)
            )));
    }

    /// <summary>
    /// The native function is named share_page_by_email, which differs from this method's name.
    /// Search for that native name when tracing this call into the core.
    /// </summary>
    public PageShareResult ShareByEmail(string pageId, string email, bool canEdit) {
        return CallWithPointer(thisPtr => FfiConverterTypePageShareResult.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_share_page_by_email(thisPtr, FfiConverterString.INSTANCE.Lower(pageId), FfiConverterString.INSTANCE.Lower(email), FfiConverterBoolean.INSTANCE.Lower(canEdit), ref _status)
            )));
    }

    /// <summary>
    /// Maps to the native share_page_with_member. It differs from ShareByEmail only in taking a
    /// userId instead of an email.
    /// </summary>
    public PageShareResult ShareWithMember(string pageId, string userId, bool canEdit) {
        return CallWithPointer(thisPtr => FfiConverterTypePageShareResult.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_share_page_with_member(thisPtr, FfiConverterString.INSTANCE.Lower(pageId), FfiConverterString.INSTANCE.Lower(userId), FfiConverterBoolean.INSTANCE.Lower(canEdit), ref _status)
            )));
    }


    /// <summary>
    /// Lifts a WorkspacePeople record for the workspace; RemoveMember and SetMemberRole do not
    /// return this record.
    /// </summary>
    public WorkspacePeople WorkspacePeople(string workspaceId) {
        return CallWithPointer(thisPtr => FfiConverterTypeWorkspacePeople.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_workspace_people(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), ref _status)
            )));
    }

    /// <summary>
    /// The ReminderSpec record is lowered as a whole by its own converter after the task id.
    /// </summary>
    public TaskReminder AddReminder(string taskId, ReminderSpec spec) {
        return CallWithPointer(thisPtr => FfiConverterTypeTaskReminder.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_add_reminder(thisPtr, FfiConverterString.INSTANCE.Lower(taskId), FfiConverterTypeReminderSpec.INSTANCE.Lower(spec), ref _status)
            )));
    }

    /// <summary>
    /// Uses RustCall with no CoreError converter, so no typed CoreError is lifted from this call.
    /// FfiConverterOptionalTypeTaskDetail yields null when the native side returns no value.
    /// </summary>
    public TaskDetail? CachedTaskDetail(string taskId) {
        return CallWithPointer(thisPtr => FfiConverterOptionalTypeTaskDetail.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_cached_task_detail(thisPtr, FfiConverterString.INSTANCE.Lower(taskId), ref _status)
            )));
    }

    /// <summary>
    /// The optional-sequence converter keeps null apart from an empty array, so callers should test
    /// for null before using the result as a list.
    /// </summary>
    public TaskDetail[]? CachedTaskDetails(string workspaceId) {
        return CallWithPointer(thisPtr => FfiConverterOptionalSequenceTypeTaskDetail.INSTANCE.Lift(
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_cached_task_details(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), ref _status)
            )));
    }
}
}
