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
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCall((ref _UniffiHelpers.RustCallStatus statusInout) => {
                    // Arguments are lowered in the native export's parameter order, with the
                    // status passed by ref last. Reordering them here would hand values to the
                    // wrong native parameters.
                    NativeMethods.UniffiCoreCoreRemovePageLock(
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
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCall((ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreRemoveUnlockDevice(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(deviceId), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// First-time setup, needs the account password.
        /// </summary>
        public string SetLockedNotesPassword(string password, string? currentPassword = null) {
            // A null currentPassword crosses as an absent optional, which first-time setup relies
            // on. Changing an existing password passes it.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    // The returned string is lifted as is and not inspected here.
                    return FfiConverterString.INSTANCE.Lift(NativeMethods.UniffiCoreCoreSetLockedNotesPassword(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(password),
                    FfiConverterOptionalString.INSTANCE.Lower(currentPassword), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Email a reset code for the locked-notes password. The code is one-time,
        /// expires in 15 minutes, and is only useful together with the account password.
        /// </summary>
        public void StartLockedNotesReset(string accountPassword) {
            // Only the account password is sent, and the code goes out by email. Finishing a reset
            // still needs both the code and the account password.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreStartLockedNotesReset(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(accountPassword), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Unlock the items (15-minute session, sooner on logout).
        /// </summary>
        public string UnlockLockedNotes(string password) {
            // The returned string ends with the session, so don't keep it past logout.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterString.INSTANCE.Lift(NativeMethods.UniffiCoreCoreUnlockLockedNotes(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(password), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Unlock with a trusted device. The secret never leaves the vault; an unknown
        /// or revoked device fails as InvalidCredentials.
        /// </summary>
        public string UnlockLockedNotesWithDevice(string deviceId, string secret, string installId) {
            // The secret stays in the vault. An unknown or revoked deviceId comes back as
            // InvalidCredentials, the same error a wrong secret gives.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterString.INSTANCE.Lift(NativeMethods.UniffiCoreCoreUnlockLockedNotesWithDevice(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(deviceId),
                    FfiConverterString.INSTANCE.Lower(secret),
                    FfiConverterString.INSTANCE.Lower(installId), ref statusInout));
                })
            );
        }
        
        /// <summary>
        /// Stop delivering rotations to the listener (logout, before drop).
        /// </summary>
        public void ClearTokenListener() {
            // Call this on logout before the Core is dropped. Otherwise a token rotation can still
            // be delivered to a listener whose owner is gone.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCall((ref _UniffiHelpers.RustCallStatus _status) => {
                    NativeMethods.UniffiCoreCoreClearTokenListener(
                    thisPtr, ref _status);
                })
            );
        }

        /// <summary>
        /// Pre-fill reading caches for pages reachable from `first` (bounded by
        /// depth, count and hop span). Foreground only; `max_pages` ~ 25.
        /// </summary>
        public PrefetchReport PrefetchPages(string workspaceId, string[] first, uint maxPages) {
            // This blocks the calling thread and is meant for the foreground. Goes through
            // RustCall without the CoreError handler, so failures come back through the
            // PrefetchReport, not as a core error.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCall((ref _UniffiHelpers.RustCallStatus _status) => {
                    // maxPages is passed as given with no clamp on this side, so the bound relies
                    // on the value the caller picks.
                    return FfiConverterTypePrefetchReport.INSTANCE.Lift(NativeMethods.UniffiCoreCorePrefetchPages(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId),
                    FfiConverterSequenceString.INSTANCE.Lower(first),
                    FfiConverterUInt32.INSTANCE.Lower(maxPages), ref _status));
                })
            );
        }
        

        /// <summary>
        /// Apply an offline resume (stored refresh JWT + cached user). Adopts the
        /// tokens, promotes the user to current.
        /// </summary>
        public void ResumeOffline(string refreshToken, User user) {
            // Nothing is checked on this side. The refresh token and the cached User are lowered
            // as given and adopted as the current session.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreResumeOffline(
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
            // The cached user is applied before the network answers, so the result can confirm the
            // session or evict it. Inspect the ResumeOutcome rather than assuming success from the
            // absence of an exception.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeResumeOutcome.INSTANCE.Lift(NativeMethods.UniffiCoreCoreResumeSession(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(refreshToken), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Platform-reported connectivity: wake queued sync and supervised
        /// reconnects on recovery. Optional; polling alone still recovers.
        /// </summary>
        public void SetNetworkReachable(bool reachable) {
            // Goes through RustCall without the CoreError handler. Calling it is optional, since
            // polling recovers anyway, but a true value wakes queued sync sooner.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCall((ref _UniffiHelpers.RustCallStatus _status) => {
                    NativeMethods.UniffiCoreCoreSetNetworkReachable(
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
            // The listener object is lowered and held by the native side. Only one is kept, so a
            // second call replaces the first, and rotations go only to the newest listener.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCall((ref _UniffiHelpers.RustCallStatus statusInout) => {
                    // Goes through RustCall without the CoreError handler, so registering a
                    // listener lifts no core error.
                    NativeMethods.UniffiCoreCoreSetTokenListener(
                    thisPtr,
                    FfiConverterTypeTokenListener.INSTANCE.Lower(listener), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Pages that link to `pageId`, newest first, for the backlink panel.
        /// </summary>
        public BacklinkInfo[] Backlinks(string pageId) {
            // Newest first, in the order the native side returns.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterSequenceTypeBacklinkInfo.INSTANCE.Lift(NativeMethods.UniffiCoreCoreBacklinks(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(pageId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Save a named table-view query for a workspace. `shared` puts it on
        /// the workspace rails; a personal view is visible only to its owner.
        /// </summary>
        public TaskViewInfo CreateTaskView(string workspaceId, string name, string queryJson, bool shared) {
            // With shared false, the view is visible only to its owner.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTaskViewInfo.INSTANCE.Lift(NativeMethods.UniffiCoreCoreCreateTaskView(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId),
                    FfiConverterString.INSTANCE.Lower(name),
                    FfiConverterString.INSTANCE.Lower(queryJson),
                    FfiConverterBoolean.INSTANCE.Lower(shared), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Delete a table view.
        /// </summary>
        public void DeleteTaskView(string id) {
            // Deleting a view removes it for every user who could see it, when it was shared.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreDeleteTaskView(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(id), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Saved table views a user may see: their personal ones + shared.
        /// </summary>
        public TaskViewInfo[] TaskViews(string workspaceId) {
            // The result mixes the caller's personal views with shared ones.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterSequenceTypeTaskViewInfo.INSTANCE.Lift(NativeMethods.UniffiCoreCoreTaskViews(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Rename, edit the query, toggle shared, reorder. Owner-only.
        /// </summary>
        public TaskViewInfo UpdateTaskView(string id, string? name = null, string? queryJson = null, bool? shared = null, double? position = null) {
            // Each null crosses as an absent optional. An absent name, query, shared flag or
            // position is different from an empty string, false or 0.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    // The position is a double, so it is passed through at full precision, not
                    // rounded to a slot index.
                    return FfiConverterTypeTaskViewInfo.INSTANCE.Lift(NativeMethods.UniffiCoreCoreUpdateTaskView(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(id),
                    FfiConverterOptionalString.INSTANCE.Lower(name),
                    FfiConverterOptionalString.INSTANCE.Lower(queryJson),
                    FfiConverterOptionalBoolean.INSTANCE.Lower(shared),
                    FfiConverterOptionalDouble.INSTANCE.Lower(position), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Start a thread anchored to `quote` on a page. `thread_id` idempotent.
        /// </summary>
        public CommentThread AddCommentThread(string pageId, string threadId, string quote, string body) {
            // Because threadId is idempotent, create it once and reuse the same value on retry. A
            // fresh id per attempt can start a second thread for the same quote.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeCommentThread.INSTANCE.Lift(NativeMethods.UniffiCoreCoreAddCommentThread(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(pageId),
                    FfiConverterString.INSTANCE.Lower(threadId),
                    FfiConverterString.INSTANCE.Lower(quote),
                    FfiConverterString.INSTANCE.Lower(body), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Soft-delete one comment; false when the whole thread was removed (new
        /// thread withdrawn). `comment_id` is the unique row id per comment.
        /// </summary>
        public bool DeleteComment(string commentId) {
            // False does not mean failure. It means the whole thread went with the comment, so
            // drop the thread from the UI instead of re-rendering it.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterBoolean.INSTANCE.Lift(NativeMethods.UniffiCoreCoreDeleteComment(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(commentId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Withdraw a whole thread (author only).
        /// </summary>
        public void DeleteCommentThread(string threadId) {
            // Only the author may withdraw the whole thread.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreDeleteCommentThread(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(threadId), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Edit a comment's body (author only). Re-fetch the thread afterwards.
        /// </summary>
        public CommentThread EditComment(string commentId, string body) {
            // Only the author may edit. Read the returned thread, then re-fetch as the doc asks.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeCommentThread.INSTANCE.Lift(NativeMethods.UniffiCoreCoreEditComment(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(commentId),
                    FfiConverterString.INSTANCE.Lower(body), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Load a page's threads (resolved excluded).
        /// </summary>
        public CommentThread[] PageComments(string pageId) {
            // Resolved threads are excluded, so a thread that is resolved disappears from this
            // list.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterSequenceTypeCommentThread.INSTANCE.Lift(NativeMethods.UniffiCoreCorePageComments(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(pageId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Clear the resolved flag. Any reader may reopen.
        /// </summary>
        public CommentThread ReopenCommentThread(string threadId) {
            // Any reader may reopen a thread, not only its author.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeCommentThread.INSTANCE.Lift(NativeMethods.UniffiCoreCoreReopenCommentThread(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(threadId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Reply in a thread. Needs edit permission on the page.
        /// </summary>
        public CommentThread ReplyToCommentThread(string threadId, string body) {
            // Replying needs edit permission on the page; a viewer gets a CoreException.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeCommentThread.INSTANCE.Lift(NativeMethods.UniffiCoreCoreReplyToCommentThread(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(threadId),
                    FfiConverterString.INSTANCE.Lower(body), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Mark resolved without withdrawing the thread.
        /// </summary>
        public CommentThread ResolveCommentThread(string threadId) {
            // The thread stays in place, but PageComments will leave it out while it is resolved.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeCommentThread.INSTANCE.Lift(NativeMethods.UniffiCoreCoreResolveCommentThread(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(threadId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Search workspace content. `limit` defaults to 30, capped at 100.
        /// </summary>
        public SearchResults Search(string workspaceId, string query, uint? limit = null) {
            // No default or cap is applied here. Null crosses as an absent value and any uint
            // passes through unchanged, so null, 50 and 500 reach the native side as absent, 50
            // and 500.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeSearchResults.INSTANCE.Lift(NativeMethods.UniffiCoreCoreSearch(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId),
                    FfiConverterString.INSTANCE.Lower(query),
                    FfiConverterOptionalUInt32.INSTANCE.Lower(limit), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Join the workspace a token is for; workspaces refreshed.
        /// </summary>
        public AcceptedInvite AcceptInvite(string token) {
            // Workspaces are refreshed as part of accepting, so there is no need to reload them
            // separately afterwards.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeAcceptedInvite.INSTANCE.Lift(NativeMethods.UniffiCoreCoreAcceptInvite(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(token), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// What a token is for (`InvalidState` when unknown/expired).
        /// </summary>
        public InviteInfo InviteInfo(string token) {
            // Unknown and expired tokens both arrive as the InvalidState CoreException, so the two
            // cannot be told apart from here.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeInviteInfo.INSTANCE.Lift(NativeMethods.UniffiCoreCoreInviteInfo(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(token), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Invite by email at a role (default `viewer`). `IsMember` when the
        /// address already has an account, `Invited` for a newly issued token.
        /// </summary>
        public InviteResult InviteMember(string workspaceId, string email, string? role = null) {
            // A null role crosses as absent, and the viewer default is applied by the native side,
            // not here. Check the result: IsMember means no token was issued.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeInviteResult.INSTANCE.Lift(NativeMethods.UniffiCoreCoreInviteMember(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId),
                    FfiConverterString.INSTANCE.Lower(email),
                    FfiConverterOptionalString.INSTANCE.Lower(role), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Leave voluntarily (refused for the last owner).
        /// </summary>
        public void LeaveWorkspace(string workspaceId) {
            // Leaving is refused for the last owner and arrives as a CoreException, so ownership
            // must be handed over first.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreLeaveWorkspace(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Who can see this notebook (admins see any; hidden from guests).
        /// </summary>
        public NotebookShares NotebookShares(string notebookId) {
            // Guests are refused; admins can see any notebook.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeNotebookShares.INSTANCE.Lift(NativeMethods.UniffiCoreCoreNotebookShares(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(notebookId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// People shares on a page (error unless the page is yours or shared with you).
        /// </summary>
        public PageShares PageShares(string pageId) {
            // Fails unless the page is the caller's own or shared with them.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypePageShares.INSTANCE.Lift(NativeMethods.UniffiCoreCorePageShares(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(pageId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Remove a member (refused for the last owner).
        /// </summary>
        public void RemoveMember(string workspaceId, string userId) {
            // Removing the last owner is refused and arrives as a CoreException.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreRemoveMember(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId),
                    FfiConverterString.INSTANCE.Lower(userId), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Remove direct people from a share; returns refreshed shares.
        /// </summary>
        public PageShares RemovePageShare(string pageId, string userId) {
            // Use the returned PageShares instead of calling PageShares again; it already reflects
            // the removal.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypePageShares.INSTANCE.Lift(NativeMethods.UniffiCoreCoreRemovePageShare(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(pageId),
                    FfiConverterString.INSTANCE.Lower(userId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Replace an outstanding invite's token and role, return the new state.
        /// </summary>
        public InviteResult ResendInvite(string workspaceId, string email) {
            // The token is replaced, so a link from an earlier send stops matching this invite.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeInviteResult.INSTANCE.Lift(NativeMethods.UniffiCoreCoreResendInvite(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId),
                    FfiConverterString.INSTANCE.Lower(email), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Invalidate an outstanding invite for an email.
        /// </summary>
        public void RevokeInvite(string workspaceId, string email) {
            // Only the outstanding invite for this email is affected.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreRevokeInvite(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId),
                    FfiConverterString.INSTANCE.Lower(email), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Cancel a pending page invite; returns refreshed shares.
        /// </summary>
        public PageShares RevokePageInvite(string pageId, string email) {
            // The returned shares already drop the cancelled invite.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypePageShares.INSTANCE.Lift(NativeMethods.UniffiCoreCoreRevokePageInvite(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(pageId),
                    FfiConverterString.INSTANCE.Lower(email), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Change a member's role (refused for the last owner).
        /// </summary>
        public void SetMemberRole(string workspaceId, string userId, string role) {
            // Moving the last owner to another role is refused in the same way as removing them.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreSetMemberRole(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId),
                    FfiConverterString.INSTANCE.Lower(userId),
                    FfiConverterString.INSTANCE.Lower(role), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Replace the set of member readers (owner/admin; others get nothing).
        /// </summary>
        public string[] SetNotebookShares(string notebookId, string[] userIds) {
            // The array replaces the whole reader set rather than adding to it. An empty array
            // leaves no member readers. The returned ids are the set as it now stands.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterSequenceString.INSTANCE.Lift(NativeMethods.UniffiCoreCoreSetNotebookShares(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(notebookId),
                    FfiConverterSequenceString.INSTANCE.Lower(userIds), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Grant or downgrade edit for a shared user; returns refreshed shares.
        /// </summary>
        public PageShares SetPageShareEdit(string pageId, string userId, bool canEdit) {
            // canEdit false downgrades to view-only rather than removing the share.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypePageShares.INSTANCE.Lift(NativeMethods.UniffiCoreCoreSetPageShareEdit(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(pageId),
                    FfiConverterString.INSTANCE.Lower(userId),
                    FfiConverterBoolean.INSTANCE.Lower(canEdit), ref statusInout));
                })
            );
        }
        
        /// <summary>
        /// Direct people share by email; shares even when there's no account yet.
        /// </summary>
        public PageShareResult SharePageByEmail(string pageId, string email, bool canEdit) {
            // Shares even when the address has no account yet, so a success here does not prove
            // the person exists.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypePageShareResult.INSTANCE.Lift(NativeMethods.UniffiCoreCoreSharePageByEmail(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(pageId),
                    FfiConverterString.INSTANCE.Lower(email),
                    FfiConverterBoolean.INSTANCE.Lower(canEdit), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Share a page with an existing workspace member (view, or edit).
        /// </summary>
        public PageShareResult SharePageWithMember(string pageId, string userId, bool canEdit) {
            // userId has to be an existing workspace member; use SharePageByEmail for anyone else.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypePageShareResult.INSTANCE.Lift(NativeMethods.UniffiCoreCoreSharePageWithMember(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(pageId),
                    FfiConverterString.INSTANCE.Lower(userId),
                    FfiConverterBoolean.INSTANCE.Lower(canEdit), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Pages shared with you across every workspace, bearer included.
        /// </summary>
        public SharedPageEntry[] SharedPages() {
            // Covers every workspace, bearer shares included.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterSequenceTypeSharedPageEntry.INSTANCE.Lift(NativeMethods.UniffiCoreCoreSharedPages(
                    thisPtr, ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Who can see this workspace: members plus outstanding invitations.
        /// </summary>
        public WorkspacePeople WorkspacePeople(string workspaceId) {
            // The result includes outstanding invitations along with members.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeWorkspacePeople.INSTANCE.Lift(NativeMethods.UniffiCoreCoreWorkspacePeople(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Add a reminder on a task.
        /// </summary>
        public TaskReminder AddReminder(string taskId, ReminderSpec spec) {
            // The ReminderSpec is lowered as given.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTaskReminder.INSTANCE.Lift(NativeMethods.UniffiCoreCoreAddReminder(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(taskId),
                    FfiConverterTypeReminderSpec.INSTANCE.Lower(spec), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Read a task detail from the local mirror.
        /// </summary>
        public TaskDetail CachedTaskDetail(string taskId) {
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTaskDetail.INSTANCE.Lift(NativeMethods.UniffiCoreCoreCachedTaskDetail(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(taskId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Task rows with field values from the local mirror; `ActivityMissed`
        /// when nothing has been mirrored yet.
        /// </summary>
        public TaskDetail[] CachedTaskDetails(string workspaceId) {
            // ActivityMissed arrives as a CoreException when nothing is mirrored yet. Treat it as
            // "no local data", not as a failure of the workspace.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterSequenceTypeTaskDetail.INSTANCE.Lift(NativeMethods.UniffiCoreCoreCachedTaskDetails(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Create a tag. `color` is an opaque colour string.
        /// </summary>
        public TaskTag CreateTag(string workspaceId, string name, string color) {
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTaskTag.INSTANCE.Lift(NativeMethods.UniffiCoreCoreCreateTag(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId),
                    FfiConverterString.INSTANCE.Lower(name),
                    FfiConverterString.INSTANCE.Lower(color), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Delete a reminder; idempotent.
        /// </summary>
        public void DeleteReminder(string reminderId) {
            // Deleting is idempotent, so retrying after a timeout or deleting an already removed
            // reminder is allowed.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreDeleteReminder(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(reminderId), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Workspace members with their teams, for the assignee picker.
        /// </summary>
        public WorkspaceMember[] Members(string workspaceId) {
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterSequenceTypeWorkspaceMember.INSTANCE.Lift(NativeMethods.UniffiCoreCoreMembers(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Workspace tags, ordered by name.
        /// </summary>
        public TaskTag[] Tags(string workspaceId) {
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterSequenceTypeTaskTag.INSTANCE.Lift(NativeMethods.UniffiCoreCoreTags(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId), ref statusInout));
                })
            );
        }
        
        /// <summary>
        /// Same workspace argument and TaskDetail array as CachedTaskDetails, but it calls the
        /// non-cached native export. Core errors surface as CoreException.
        /// </summary>
        public TaskDetail[] TaskDetails(string workspaceId) {
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    // The lifted array keeps the order the native side returns.
                    return FfiConverterSequenceTypeTaskDetail.INSTANCE.Lift(NativeMethods.UniffiCoreCoreTaskDetails(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Task notes JSON; `None` when the values hold none (direction 11).
        /// </summary>
        public string TaskNotes(string taskId) {
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterOptionalString.INSTANCE.Lift(NativeMethods.UniffiCoreCoreTaskNotes(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(taskId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Reminders on a task, oldest first.
        /// </summary>
        public TaskReminder[] TaskReminders(string taskId) {
            // Oldest first.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterSequenceTypeTaskReminder.INSTANCE.Lift(NativeMethods.UniffiCoreCoreTaskReminders(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(taskId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Workspace teams, ordered by name.
        /// </summary>
        public TaskTeam[] Teams(string workspaceId) {
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterSequenceTypeTaskTeam.INSTANCE.Lift(NativeMethods.UniffiCoreCoreTeams(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Change a reminder.
        /// </summary>
        public TaskReminder UpdateReminder(string reminderId, ReminderSpec spec) {
            // The spec replaces the reminder's current settings.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTaskReminder.INSTANCE.Lift(NativeMethods.UniffiCoreCoreUpdateReminder(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(reminderId),
                    FfiConverterTypeReminderSpec.INSTANCE.Lower(spec), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Apply sparse changes and return the task.
        /// </summary>
        public TaskDetail UpdateTask(string taskId, TaskChanges changes) {
            // Only the fields set in TaskChanges are applied.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTaskDetail.INSTANCE.Lift(NativeMethods.UniffiCoreCoreUpdateTask(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(taskId),
                    FfiConverterTypeTaskChanges.INSTANCE.Lower(changes), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Apply `changes` to many tasks as one batch.
        /// </summary>
        public TaskChangeResult BulkSetTasks(string[] taskIds, TaskChanges changes) {
            // One TaskChanges value is applied to every id as a single batch. Keep the returned
            // result for UndoTasks.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTaskChangeResult.INSTANCE.Lift(NativeMethods.UniffiCoreCoreBulkSetTasks(
                    thisPtr,
                    FfiConverterSequenceString.INSTANCE.Lower(taskIds),
                    FfiConverterTypeTaskChanges.INSTANCE.Lower(changes), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Run one bulk action: complete/reopen/move/detach/restore/trash.
        /// </summary>
        public TaskChangeResult BulkTasks(string[] taskIds, TaskBulkAction action) {
            // Only one action is run per call. Mixing actions means separate calls with separate
            // undo results.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTaskChangeResult.INSTANCE.Lift(NativeMethods.UniffiCoreCoreBulkTasks(
                    thisPtr,
                    FfiConverterSequenceString.INSTANCE.Lower(taskIds),
                    FfiConverterTypeTaskBulkAction.INSTANCE.Lower(action), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Discard an in-memory cut.
        /// </summary>
        public void CancelTaskCut() {
            // Goes through RustCall without the CoreError handler. Only the in-memory cut is
            // discarded; no task is changed.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCall((ref _UniffiHelpers.RustCallStatus _status) => {
                    NativeMethods.UniffiCoreCoreCancelTaskCut(
                    thisPtr, ref _status);
                })
            );
        }
        

        /// <summary>
        /// Detach subtask links (subtask still existing → parent None).
        /// </summary>
        public TaskChangeResult DetachTasks(string[] taskIds) {
            // Detached subtasks keep existing and end up with no parent. Keep the result if the
            // detach should be undoable.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTaskChangeResult.INSTANCE.Lift(NativeMethods.UniffiCoreCoreDetachTasks(
                    thisPtr,
                    FfiConverterSequenceString.INSTANCE.Lower(taskIds), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Copy tasks to a place via the snapshot clip pipes; `subtasks`
        /// carries descendants inside the selection.
        /// </summary>
        public TaskChangeResult DuplicateTasks(string[] taskIds, bool subtasks, TaskPlace to) {
            // With subtasks true, only descendants that are inside the selection are carried.
            // Children left out of taskIds are not copied.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTaskChangeResult.INSTANCE.Lift(NativeMethods.UniffiCoreCoreDuplicateTasks(
                    thisPtr,
                    FfiConverterSequenceString.INSTANCE.Lower(taskIds),
                    FfiConverterBoolean.INSTANCE.Lower(subtasks),
                    FfiConverterTypeTaskPlace.INSTANCE.Lower(to), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Move tasks via the clip pipes; `to` is the absolute destination and
        /// explicit parents reject (moving back to the original spot is valid).
        /// </summary>
        public TaskChangeResult MoveTasks(string[] taskIds, TaskPlace to) {
            // The destination is absolute, so pass the final place rather than an offset. Moving
            // back to the original spot is valid and should not be filtered out by the caller.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTaskChangeResult.INSTANCE.Lift(NativeMethods.UniffiCoreCoreMoveTasks(
                    thisPtr,
                    FfiConverterSequenceString.INSTANCE.Lower(taskIds),
                    FfiConverterTypeTaskPlace.INSTANCE.Lower(to), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Paste a clip envelope anywhere, across workspaces: rebind → rewire →
        /// copy-all under the clip-copy builder switch.
        /// </summary>
        public TaskPasteResult PasteTaskClip(TaskClip clip, TaskPlace to) {
            // The clip may come from another workspace; the native side rebinds and rewires it
            // before copying.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTaskPasteResult.INSTANCE.Lift(NativeMethods.UniffiCoreCorePasteTaskClip(
                    thisPtr,
                    FfiConverterTypeTaskClip.INSTANCE.Lower(clip),
                    FfiConverterTypeTaskPlace.INSTANCE.Lower(to), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Ids currently in the in-memory cut (empty when none).
        /// </summary>
        public string[] PendingCutTaskIds() {
            // Goes through RustCall without the CoreError handler. An empty array, not null, means
            // there is no cut.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCall((ref _UniffiHelpers.RustCallStatus _status) => {
                    return FfiConverterSequenceString.INSTANCE.Lift(NativeMethods.UniffiCoreCorePendingCutTaskIds(
                    thisPtr, ref _status));
                })
            );
        }
        

        /// <summary>
        /// Set the task's rich-text notes (JSON). Writes only notes, locally;
        /// the host keeps its canvas view stub in step. Send-surfaced conflicts
        /// ride the existing errors (direction 11).
        /// </summary>
        public void SetTaskNotes(string taskId, string notesJson) {
            // Only the notes are written, and only locally. The host has to keep its own canvas
            // view in step; nothing here does that.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreSetTaskNotes(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(taskId),
                    FfiConverterString.INSTANCE.Lower(notesJson), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Run a clip-copy request under the builder switch only. Needs a
        /// library with the pipe exports; `Precondition` otherwise.
        /// </summary>
        public TaskClipData TaskClipboard(TaskClipOp op, string[] taskIds, string fromPageId, string fragmentJson) {
            // All four arguments are always sent, fromPageId and fragmentJson included. The op
            // chooses what the core does with them.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    // A native library without the pipe exports reports Precondition through the
                    // CoreError handler rather than failing to bind here.
                    return FfiConverterTypeTaskClipData.INSTANCE.Lift(NativeMethods.UniffiCoreCoreTaskClipboard(
                    thisPtr,
                    FfiConverterTypeTaskClipOp.INSTANCE.Lower(op),
                    FfiConverterSequenceString.INSTANCE.Lower(taskIds),
                    FfiConverterString.INSTANCE.Lower(fromPageId),
                    FfiConverterString.INSTANCE.Lower(fragmentJson), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Whether the loaded native core exports task move/copy.
        /// </summary>
        public bool TaskModelSupported() {
            // Goes through RustCall without the CoreError handler, so asking about support never
            // lifts a core error. The answer depends on the loaded native library, not on the
            // account or the workspace.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCall((ref _UniffiHelpers.RustCallStatus _status) => {
                    return FfiConverterBoolean.INSTANCE.Lift(NativeMethods.UniffiCoreCoreTaskModelSupported(
                    thisPtr, ref _status));
                })
            );
        }
        

        /// <summary>
        /// Read the task's rich-text notes JSON only (fetch and cache; never a
        /// local fabrication — direction decision 11).
        /// </summary>
        public TaskNotesData TaskNotesJson(string taskId) {
            // The notes come from a fetch and the cache, never from locally made-up content. A
            // task with no notes does not get an invented empty document.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTaskNotesData.INSTANCE.Lift(NativeMethods.UniffiCoreCoreTaskNotesJson(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(taskId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Trash tasks: subtasks first, deepest to shallowest.
        /// </summary>
        public TaskChangeResult TrashTasks(string[] taskIds) {
            // The core orders the trash itself, deepest subtasks first, so taskIds need no
            // sorting. Keep the result for its undo.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTaskChangeResult.INSTANCE.Lift(NativeMethods.UniffiCoreCoreTrashTasks(
                    thisPtr,
                    FfiConverterSequenceString.INSTANCE.Lower(taskIds), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Replay the inverse the change result returned. Blind and reversible.
        /// </summary>
        public void UndoTasks(TaskUndo undo) {
            // Pass the TaskUndo taken from the TaskChangeResult of the call being reversed. The
            // replay is blind, so handing it an undo from a different batch reverses that batch
            // instead.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreUndoTasks(
                    thisPtr,
                    FfiConverterTypeTaskUndo.INSTANCE.Lower(undo), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Read a task from the local mirror.
        /// </summary>
        public Task CachedTask(string taskId) {
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTask.INSTANCE.Lift(NativeMethods.UniffiCoreCoreCachedTask(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(taskId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Whether `restore_task` can succeed: the task row is local still.
        /// </summary>
        public bool CanRestoreTask(string taskId) {
            // Goes through RustCall without the CoreError handler, which makes it a probe. Check
            // it before offering restore, because after DeleteTask a restore is refused rather
            // than attempted.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCall((ref _UniffiHelpers.RustCallStatus _status) => {
                    return FfiConverterBoolean.INSTANCE.Lift(NativeMethods.UniffiCoreCoreCanRestoreTask(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(taskId), ref _status));
                })
            );
        }
        

        /// <summary>
        /// Create a task in `workspace_id` (UUID or slug) through the sync queue.
        /// </summary>
        public Task CreateTaskWith(string workspaceId, NewTaskInput task) {
            // workspaceId may be a UUID or a slug. The task goes through the sync queue, so it
            // counts toward UnsentTaskChanges until it is sent.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTask.INSTANCE.Lift(NativeMethods.UniffiCoreCoreCreateTaskWith(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId),
                    FfiConverterTypeNewTaskInput.INSTANCE.Lower(task), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Permanently delete a task (web semantics: tombstone, local rows,
        /// queued changes shed). Restore is refused, not attempted, after this.
        /// </summary>
        public void DeleteTask(string taskId) {
            // After this call RestoreTask is refused for the same id, and queued changes for the
            // task are dropped. Any UI that still offers undo for the task has to withdraw it
            // here.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreDeleteTask(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(taskId), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// The blocks API for a task-page. `ClientUnsupported` when the page
        /// isn't a task-page or isn't mirrored locally.
        /// </summary>
        public TaskCallbacks PageTasks(string workspaceId, string pageId) {
            // ClientUnsupported covers both a page that is not a task-page and one that is not
            // mirrored locally.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTaskCallbacks.INSTANCE.Lift(NativeMethods.UniffiCoreCorePageTasks(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId),
                    FfiConverterString.INSTANCE.Lower(pageId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Reverse a web-parity task delete before the local purge.
        /// </summary>
        public bool RestoreTask(string taskId) {
            // Works only before the local purge; CanRestoreTask says whether that is still
            // possible.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterBoolean.INSTANCE.Lift(NativeMethods.UniffiCoreCoreRestoreTask(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(taskId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Push the whole queue as `PATCH /api/v1/bulk/`, foreground, in `seq`
        /// order. Returns surviving changes; a transport failure aborts.
        /// </summary>
        public uint SendTaskChanges() {
            // This blocks the calling thread for the whole network push, so keep it off paths that
            // must stay responsive. The returned count is what is still queued afterwards. For
            // example, 5 queued changes with 2 left after the push return 2, and the same number
            // is what UnsentTaskChanges reads next.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    // A transport failure surfaces as a CoreException and aborts the push, so a
                    // caller that catches it should treat the queue as still holding its changes.
                    return FfiConverterUInt32.INSTANCE.Lift(NativeMethods.UniffiCoreCoreSendTaskChanges(
                    thisPtr, ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Enqueue a title change and return the task as it now reads
        /// (§5.4 TaskCallbacks.setTaskTitle): queued changes win while the
        /// rebuild is manual.
        /// </summary>
        public Task SetTaskTitle(string taskId, string title) {
            // The returned task reads as it does with the queued change applied.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTask.INSTANCE.Lift(NativeMethods.UniffiCoreCoreSetTaskTitle(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(taskId),
                    FfiConverterString.INSTANCE.Lower(title), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// The last rejected batch's error message, kept for the host's caller.
        /// </summary>
        public string? TaskError() {
            // The message is null when the core holds none. It describes the last rejected batch
            // only, so read it right after a failed send, before the next push can change it.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCall((ref _UniffiHelpers.RustCallStatus _status) => {
                    return FfiConverterOptionalString.INSTANCE.Lift(NativeMethods.UniffiCoreCoreTaskError(
                    thisPtr, ref _status));
                })
            );
        }
        

        /// <summary>
        /// Count of path-routed task changes left in the queue (e.g. by an
        /// offline interlude); drain them with `send_task_changes`.
        /// </summary>
        public uint UnsentTaskChanges() {
            // Goes through RustCall without the CoreError handler, so reading the count never
            // lifts a core error. A non-zero value after a push means changes survived and need
            // another SendTaskChanges.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCall((ref _UniffiHelpers.RustCallStatus _status) => {
                    return FfiConverterUInt32.INSTANCE.Lift(NativeMethods.UniffiCoreCoreUnsentTaskChanges(
                    thisPtr, ref _status));
                })
            );
        }
        

        /// <summary>
        /// Take the template queued for `page_id` by local creation; `discard`
        /// drops it.
        /// </summary>
        public TemplateContent? ClaimPendingTemplate(string pageId, bool discard) {
            // Goes through RustCall without the CoreError handler, so no core error type is lifted
            // on this path. A null result means nothing is queued for this page.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCall((ref _UniffiHelpers.RustCallStatus _status) => {
                    // Taking the template removes it from the queue, and a second claim for the
                    // same page gets null. Claim once and keep the result; pass discard true only
                    // when the template should be thrown away unused.
                    return FfiConverterOptionalTypeTemplateContent.INSTANCE.Lift(NativeMethods.UniffiCoreCoreClaimPendingTemplate(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(pageId),
                    FfiConverterBoolean.INSTANCE.Lower(discard), ref _status));
                })
            );
        }
        

        /// <summary>
        /// Create a page from a template.
        /// </summary>
        public CreatedPage CreatePageFromTemplate(string sectionId, string? title = null, string? template = null) {
            // A null title or template crosses as absent rather than as an empty string.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeCreatedPage.INSTANCE.Lift(NativeMethods.UniffiCoreCoreCreatePageFromTemplate(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(sectionId),
                    FfiConverterOptionalString.INSTANCE.Lower(title),
                    FfiConverterOptionalString.INSTANCE.Lower(template), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Delete a template (web Delete semantics; management clears section
        /// defaults pointing at it and milestone links). Treat as Permanent.
        /// </summary>
        public void DeleteTemplate(string id) {
            // Section defaults and milestone links pointing at the template are cleared too, so
            // treat this as permanent.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreDeleteTemplate(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(id), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Register this device's wake token. `platform` is `android`, `windows`
        /// or `ios`. Idempotent server-side; call on grant and on token refresh.
        /// </summary>
        public void RegisterPushDevice(string token, string platform) {
            // Registration is idempotent on the server, so calling it again on every grant and
            // every token refresh is expected. The platform string is lowered as given.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreRegisterPushDevice(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(token),
                    FfiConverterString.INSTANCE.Lower(platform), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Save a page as a new template in the page's own workspace. `kind` is
        /// `page` (block trees) or `canvas` (canvas-document content).
        /// </summary>
        public TemplateInfo SavePageAsTemplate(string pageId, string name, string icon, string contentJson, string kind = "canvas", TemplateSectionScope[]? sections = null) {
            // The kind default lives in this C# signature, so every caller that leaves it out
            // sends canvas. Null sections cross as an absent optional, not as an empty array.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTemplateInfo.INSTANCE.Lift(NativeMethods.UniffiCoreCoreSavePageAsTemplate(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(pageId),
                    FfiConverterString.INSTANCE.Lower(name),
                    FfiConverterString.INSTANCE.Lower(icon),
                    FfiConverterString.INSTANCE.Lower(contentJson),
                    FfiConverterString.INSTANCE.Lower(kind),
                    FfiConverterOptionalSequenceTypeTemplateSectionScope.INSTANCE.Lower(sections), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Each directory section's default template (`TemplateNotFound` on a
        /// pick the workspace directory no longer holds).
        /// </summary>
        public SectionDefaultTemplate[] SectionDefaultTemplates(string workspaceId) {
            // A default pointing at a template the directory no longer holds surfaces as
            // TemplateNotFound, not as a missing entry.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterSequenceTypeSectionDefaultTemplate.INSTANCE.Lift(NativeMethods.UniffiCoreCoreSectionDefaultTemplates(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Set or clear a section's default template. `FallbackNeedsConfirm` for
        /// a Set on a doc-held section lacking a confirmed blank-notebook pick;
        /// re-send with `Fallback { confirm_blank: true }` to confirm.
        /// </summary>
        public void SetSectionDefaultTemplate(string sectionId, DefaultTemplateChoice choice) {
            // Handling FallbackNeedsConfirm takes two steps. Catch the CoreException, ask the
            // user, then call again with a Fallback choice whose confirm_blank is true. Send that
            // confirmation only after the user has agreed.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    // The choice crosses as a single DefaultTemplateChoice value, so Set, clear
                    // and the confirmed fallback all reach the native side through this one
                    // export.
                    NativeMethods.UniffiCoreCoreSetSectionDefaultTemplate(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(sectionId),
                    FfiConverterTypeDefaultTemplateChoice.INSTANCE.Lower(choice), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Snooze a fired reminder by an option id (`in_10_minutes`, `tomorrow`...).
        /// </summary>
        public SnoozeResult SnoozeReminder(string snoozeToken, string option) {
            // The option is an id such as in_10_minutes, not a time, and snoozeToken comes from
            // the fired reminder.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeSnoozeResult.INSTANCE.Lift(NativeMethods.UniffiCoreCoreSnoozeReminder(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(snoozeToken),
                    FfiConverterString.INSTANCE.Lower(option), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Page templates the caller may use in a workspace (127 Stage 4).
        /// </summary>
        public TemplateInfo[] Templates(string workspaceId) {
            // Only templates the caller may use come back, so the list can differ between members
            // of one workspace.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterSequenceTypeTemplateInfo.INSTANCE.Lift(NativeMethods.UniffiCoreCoreTemplates(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Remove a device token on sign-out, best-effort.
        /// </summary>
        public void UnregisterPushDevice(string token) {
            // This still reports failures as CoreException. A sign-out path that must carry on
            // should catch it instead of letting a best-effort removal stop the logout.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreUnregisterPushDevice(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(token), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Patch a template's name, icon and/or scopes.
        /// </summary>
        public TemplateInfo UpdateTemplate(string id, string? name = null, string? icon = null, TemplateSectionScope[]? sections = null) {
            // Each null name, icon or sections value crosses as absent, so only the non-null ones
            // are patched.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTemplateInfo.INSTANCE.Lift(NativeMethods.UniffiCoreCoreUpdateTemplate(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(id),
                    FfiConverterOptionalString.INSTANCE.Lower(name),
                    FfiConverterOptionalString.INSTANCE.Lower(icon),
                    FfiConverterOptionalSequenceTypeTemplateSectionScope.INSTANCE.Lower(sections), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// The block content to seed a page from (the page's current version id).
        /// </summary>
        public TemplateContent UseTemplate(string templateId, string pageId) {
            // The content comes from the page's current version, so calling it again after edits
            // can give different blocks.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTemplateContent.INSTANCE.Lift(NativeMethods.UniffiCoreCoreUseTemplate(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(templateId),
                    FfiConverterString.INSTANCE.Lower(pageId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Trashed pages from the local cache (cache-first), rows only.
        /// </summary>
        public TrashedPage[] CachedTrashedPages(string workspaceId) {
            // Read from the local cache first, so entries may lag behind the server's Trash.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterSequenceTypeTrashedPage.INSTANCE.Lift(NativeMethods.UniffiCoreCoreCachedTrashedPages(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Create a copy of a page and return its id (is_copy=true server-side).
        /// </summary>
        public string CopyPage(string pageId, string? sectionId = null, string? title = null) {
            // The new page is marked as a copy by the server. A null sectionId or title crosses as
            // absent.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterString.INSTANCE.Lift(NativeMethods.UniffiCoreCoreCopyPage(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(pageId),
                    FfiConverterOptionalString.INSTANCE.Lower(sectionId),
                    FfiConverterOptionalString.INSTANCE.Lower(title), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Copy a section and its pages; returns the new section id.
        /// </summary>
        public string CopySection(string sectionId, string? notebookId = null, string? name = null) {
            // The returned id is the new section's. Pages are copied along with it.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterString.INSTANCE.Lift(NativeMethods.UniffiCoreCoreCopySection(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(sectionId),
                    FfiConverterOptionalString.INSTANCE.Lower(notebookId),
                    FfiConverterOptionalString.INSTANCE.Lower(name), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Create a notebook (ws17 clientweb_workspace_plan.md).
        /// </summary>
        public NewNotebook CreateNotebook(string workspaceId, string name, string? color = null, string? visibility = null) {
            // A null color or visibility crosses as absent, leaving the choice to the native side.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeNewNotebook.INSTANCE.Lift(NativeMethods.UniffiCoreCoreCreateNotebook(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId),
                    FfiConverterString.INSTANCE.Lower(name),
                    FfiConverterOptionalString.INSTANCE.Lower(color),
                    FfiConverterOptionalString.INSTANCE.Lower(visibility), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Create a page and return its id. `title` defaults to "Untitled".
        /// </summary>
        public string CreatePage(string sectionId, string? title = null) {
            // A null title crosses as absent, and Untitled is chosen natively. The C# side never
            // substitutes it.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterString.INSTANCE.Lift(NativeMethods.UniffiCoreCoreCreatePage(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(sectionId),
                    FfiConverterOptionalString.INSTANCE.Lower(title), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Create a section and return its id.
        /// </summary>
        public string CreateSection(string notebookId, string name, string? parentId = null, string? color = null) {
            // A null parentId crosses as absent, which is different from passing a section id.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterString.INSTANCE.Lift(NativeMethods.UniffiCoreCoreCreateSection(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(notebookId),
                    FfiConverterString.INSTANCE.Lower(name),
                    FfiConverterOptionalString.INSTANCE.Lower(parentId),
                    FfiConverterOptionalString.INSTANCE.Lower(color), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Permanent (purge): Permanent semantics, gone for good.
        /// </summary>
        public void DeleteForever(string workspaceId, TrashKind kind, string id) {
            // Nothing can be restored after this, and RestoreFromTrash for the same id will not
            // bring it back. Put any confirmation before this call.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreDeleteForever(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId),
                    FfiConverterTypeTrashKind.INSTANCE.Lower(kind),
                    FfiConverterString.INSTANCE.Lower(id), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Put a notebook in Trash.
        /// </summary>
        public Trashed DeleteNotebook(string notebookId) {
            // The Trashed result describes what went to Trash and where it can be restored from.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTrashed.INSTANCE.Lift(NativeMethods.UniffiCoreCoreDeleteNotebook(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(notebookId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Put a page in Trash.
        /// </summary>
        public Trashed DeletePage(string pageId) {
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTrashed.INSTANCE.Lift(NativeMethods.UniffiCoreCoreDeletePage(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(pageId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Put a section in Trash (nested pages cascade).
        /// </summary>
        public Trashed DeleteSection(string sectionId) {
            // Nested pages go to Trash with the section.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeTrashed.INSTANCE.Lift(NativeMethods.UniffiCoreCoreDeleteSection(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(sectionId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Empty a workspace's trash; returns the number of items removed.
        /// </summary>
        public uint EmptyTrash(string workspaceId) {
            // The count is the number of items removed. For example, 3 pages and a section in
            // Trash return 4.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterUInt32.INSTANCE.Lift(NativeMethods.UniffiCoreCoreEmptyTrash(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Reorder a notebook; `index=None` moves it last. Returns its position.
        /// </summary>
        public double MoveNotebook(string notebookId, uint? index = null) {
            // Null is sent as an absent index, which is not the same as index 0. Null moves the
            // notebook last and 0 is an explicit first slot. The returned double is the stored
            // position.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterDouble.INSTANCE.Lift(NativeMethods.UniffiCoreCoreMoveNotebook(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(notebookId),
                    FfiConverterOptionalUInt32.INSTANCE.Lower(index), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Move a page (`section_id=None` keeps its section). Returns its
        /// position plus the notebook it lives in now.
        /// </summary>
        public PagePlace MovePage(string pageId, string? sectionId = null, uint? index = null) {
            // A null sectionId keeps the page in its section and a null index is sent as absent.
            // Read the returned PagePlace for the notebook, because a move between sections can
            // also change notebooks.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypePagePlace.INSTANCE.Lift(NativeMethods.UniffiCoreCoreMovePage(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(pageId),
                    FfiConverterOptionalString.INSTANCE.Lower(sectionId),
                    FfiConverterOptionalUInt32.INSTANCE.Lower(index), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Move one section and its whole subtree to another notebook
        /// (ws17 direction doc decision 2). Confirmation is the host's job.
        /// </summary>
        public SectionPlace MoveSection(string sectionId, string notebookId, string? parentId = null, uint? index = null) {
            // The whole subtree moves with the section. Any confirmation has to happen before this
            // call; nothing here asks. A null parentId or index crosses as absent.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterTypeSectionPlace.INSTANCE.Lift(NativeMethods.UniffiCoreCoreMoveSection(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(sectionId),
                    FfiConverterString.INSTANCE.Lower(notebookId),
                    FfiConverterOptionalString.INSTANCE.Lower(parentId),
                    FfiConverterOptionalUInt32.INSTANCE.Lower(index), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Rename a notebook. Returns only once the server has it.
        /// </summary>
        public void RenameNotebook(string notebookId, string name) {
            // This blocks until the server has the new name. Run it off the UI thread, and treat a
            // CoreException as meaning the rename did not land.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreRenameNotebook(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(notebookId),
                    FfiConverterString.INSTANCE.Lower(name), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Rename a page (bearer included, host rule 1).
        /// </summary>
        public void RenamePage(string pageId, string title) {
            // Unlike the notebook and section renames, this one also applies to bearer-shared
            // pages.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreRenamePage(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(pageId),
                    FfiConverterString.INSTANCE.Lower(title), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Rename a section. Returns only once the server has it.
        /// </summary>
        public void RenameSection(string sectionId, string name) {
            // Like RenameNotebook, this waits for the server, so a CoreException means the section
            // keeps its old name.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreRenameSection(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(sectionId),
                    FfiConverterString.INSTANCE.Lower(name), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Restore a notebook, a section, or a page from Trash. Returns a plain-
        /// text message naming where it came back; a page whose section was gone
        /// too moves to the end of the first notebook.
        /// </summary>
        public string RestoreFromTrash(string workspaceId, TrashKind kind, string id) {
            // The returned string is a display message naming where the item came back. Show it;
            // don't parse it for an id or a location.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterString.INSTANCE.Lift(NativeMethods.UniffiCoreCoreRestoreFromTrash(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId),
                    FfiConverterTypeTrashKind.INSTANCE.Lower(kind),
                    FfiConverterString.INSTANCE.Lower(id), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Set or clear a notebook's display color.
        /// </summary>
        public void SetNotebookColor(string notebookId, string color) {
            // Takes a non-null string, so unlike the optional parameters elsewhere there is no
            // absent value to send.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreSetNotebookColor(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(notebookId),
                    FfiConverterString.INSTANCE.Lower(color), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Set who can see a notebook.
        /// </summary>
        public uint SetNotebookVisibility(string notebookId, string visibility) {
            // The returned number is passed through untouched.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterUInt32.INSTANCE.Lift(NativeMethods.UniffiCoreCoreSetNotebookVisibility(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(notebookId),
                    FfiConverterString.INSTANCE.Lower(visibility), ref statusInout));
                })
            );
        }
        

        /// <summary>
        /// Set or clear a page's display icon (emoji).
        /// </summary>
        public void SetPageIcon(string pageId, string icon) {
            // The icon string is lowered as given; no check is made here.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreSetPageIcon(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(pageId),
                    FfiConverterString.INSTANCE.Lower(icon), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// Set or clear a section's display color.
        /// </summary>
        public void SetSectionColor(string sectionId, string color) {
            // Takes a non-null string, lowered as given.
            CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    NativeMethods.UniffiCoreCoreSetSectionColor(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(sectionId),
                    FfiConverterString.INSTANCE.Lower(color), ref statusInout);
                })
            );
        }
        

        /// <summary>
        /// The workspace's trash (grouped, newest first) for the Trash view.
        /// </summary>
        public TrashEntry[] Trash(string workspaceId) {
            // Entries are grouped and newest first; keep that order when showing them.
            return CallWithPointer(thisPtr =>
                _UniffiHelpers.RustCallWithError((CallStatusErrorHandler<CoreException>) FfiConverterTypeCoreError.INSTANCE, (ref _UniffiHelpers.RustCallStatus statusInout) => {
                    return FfiConverterSequenceTypeTrashEntry.INSTANCE.Lift(NativeMethods.UniffiCoreCoreTrash(
                    thisPtr,
                    FfiConverterString.INSTANCE.Lower(workspaceId), ref statusInout));
                })
            );
        }
    }
}
