using System;

namespace Jalrivio.Native {
public partial class Core : ICore, IDisposable
{
    /// <summary>
    /// Both `before` and `limit` are sent as optionals, so null means "not given" and leaves the
    /// choice to the core. A `limit` of 0 is different: it is sent as an explicit zero.
    /// </summary>
    public AccountTask[] AccountCompletedTasks(string[] workspaceIds, string? before = null, uint? limit = null)
    {
        // Every method here has the same shape. The arguments are lowered inside the lambda that
        // receives this core's native handle, and the native function fills `_status`. The result
        // is lifted into managed types only after that call has returned.
        return this.CallWithPointer<AccountTask[]>((thisPtr) => {
            // Failures come back through the CoreError converter, not as an empty array. An empty
            // array only means no completed task matched.
            return FfiConverterSequenceTypeAccountTask.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_account_completed_tasks(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(workspaceIds), FfiConverterOptionalString.INSTANCE.Lower(before), FfiConverterOptionalUInt32.INSTANCE.Lower(limit),
            ref _status)
            ));
        });
    }
    /// <summary>
    /// This takes the same workspace filter as CachedAccountTasks, but it is not limited to the
    /// local cache. A screen that must render at once should use the cached variant instead.
    /// </summary>
    public AccountTask[] AccountTasks(string[] workspaceIds)
    {
        return this.CallWithPointer<AccountTask[]>((thisPtr) => {
            return FfiConverterSequenceTypeAccountTask.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_account_tasks(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(workspaceIds),
            ref _status)
            ));
        });
    }
    /**
     * The pinnable space/page tree rolled up across every connected account —
     * the same `AccountTree` shape, but one root per (account × workspace) tab.
     */
    public AccountTree AccountTree()
    {
        return this.CallWithPointer<AccountTree>((thisPtr) => {
            return FfiConverterTypeAccountTree.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_account_tree(thisPtr,
            ref _status)
            ));
        });
    }
    /**
     * Share one notebook with a person or one of this server's groups, as a
     * `read` or `edit` grant. Returns the notebook's full grant set after the
     * write. Idempotent.
     */
    public NotebookGrants AddNotebookGrant(string notebookId, GrantPrincipalKind principalKind, string principalId, GrantRole role)
    {
        // The call is idempotent and returns the full grant set. So the caller can replace its
        // local list with the result rather than append the new grant, and a repeated add leaves
        // that set unchanged.
        return this.CallWithPointer<NotebookGrants>((thisPtr) => {
            return FfiConverterTypeNotebookGrants.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_add_notebook_grant(thisPtr, FfiConverterString.INSTANCE.Lower(notebookId), FfiConverterTypeGrantPrincipalKind.INSTANCE.Lower(principalKind), FfiConverterString.INSTANCE.Lower(principalId), FfiConverterTypeGrantRole.INSTANCE.Lower(role),
            ref _status)
            ));
        });
    }
    /**
     * `workspaceId` is required: the admin surface is scoped to one
     * workspace's owner, so the caller must name it (an unknown / read-access
     * one is refused).
     */
    public AdminNotebook[] AdminNotebooks(string workspaceId)
    {
        // The workspace id is a plain string, not an optional, so this call has no "all
        // workspaces" form.
        return this.CallWithPointer<AdminNotebook[]>((thisPtr) => {
            return FfiConverterSequenceTypeAdminNotebook.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_admin_notebooks(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId),
            ref _status)
            ));
        });
    }
    /**
     * Like [`Self::account_tasks`] but reads the local cache only. Backs the
     * cache-first "My Tasks"; the caller pairs it with `background_sync()`.
     */
    /**
     * The cached pinnable space tree across every connected account; `null`
     * when nothing is cached. Cache-first companion to
     * [`Self::account_tree`], mirroring the single-account `cached_space_tree`.
     */
    public AccountTree? CachedAccountTree()
    {
        // This uses the plain call with no CoreError converter. A cold cache can only show up as
        // null, and there is no typed error for the caller to catch here.
        return this.CallWithPointer<AccountTree?>((thisPtr) => {
            return FfiConverterOptionalTypeAccountTree.INSTANCE.Lift(_UniffiHelpers.RustCall(
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_cached_account_tree(thisPtr,
            ref _status)
            ));
        });
    }
    /**
     * The audience a task was last fetched with, offline-readable for share
     * rendering (also kept current by sync). `null` when unknown.
     */
    public TaskAudience? CachedTaskAudience(string taskId)
    {
        // A null result means "audience unknown", not a failure. Real failures still arrive
        // through CoreError.
        return this.CallWithPointer<TaskAudience?>((thisPtr) => {
            return FfiConverterOptionalTypeTaskAudience.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_cached_task_audience(thisPtr, FfiConverterString.INSTANCE.Lower(taskId),
            ref _status)
            ));
        });
    }
    /**
     * Create a task with an explicit audience (`["link", <teamId>]` for
     * team-private). Mirrors `createTask(..., { audience })`.
     */
    public Task CreateTaskWithAudience(string workspaceId, NewTaskInput task, TaskAudience audience)
    {
        // The audience goes alongside the NewTaskInput in the same native call. The task is
        // created with its audience in one step, not created and then re-shared.
        return this.CallWithPointer<Task>((thisPtr) => {
            return FfiConverterTypeTask.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_create_task_with_audience(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), FfiConverterTypeNewTaskInput.INSTANCE.Lower(task), FfiConverterTypeTaskAudience.INSTANCE.Lower(audience),
            ref _status)
            ));
        });
    }
    /**
     * A notebook's grants + the caller's effective read/edit. Owner-only
     * (`Forbidden` otherwise), matching upstream `GET /api/pages/{id}/grants`.
     */
    public NotebookGrants NotebookGrants(string notebookId)
    {
        return this.CallWithPointer<NotebookGrants>((thisPtr) => {
            return FfiConverterTypeNotebookGrants.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_notebook_grants(thisPtr, FfiConverterString.INSTANCE.Lower(notebookId),
            ref _status)
            ));
        });
    }
    /**
     * Revoke a person's or a group's grant on one notebook; also detaches the
     * page from that group. Idempotent; returns the resulting grant set.
     */
    public NotebookGrants RemoveNotebookGrant(string notebookId, GrantPrincipalKind principalKind, string principalId)
    {
        return this.CallWithPointer<NotebookGrants>((thisPtr) => {
            // This takes no role, so the grant to revoke is identified by notebook, principal kind
            // and principal id alone.
            return FfiConverterTypeNotebookGrants.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_remove_notebook_grant(thisPtr, FfiConverterString.INSTANCE.Lower(notebookId), FfiConverterTypeGrantPrincipalKind.INSTANCE.Lower(principalKind), FfiConverterString.INSTANCE.Lower(principalId),
            ref _status)
            ));
        });
    }
    /**
     * Sync every connected account (notebooks, tasks, search index) and
     * return a completed/failed summary — the pull-to-refresh action on
     * aggregate screens. Stored state is the source of truth; `Err` is
     * reserved for storage-level failures individual accounts absorb.
     */
    public AccountSyncSummary ResyncAll()
    {
        // Failures of single accounts are reported inside the returned summary. Callers must
        // inspect it even when no exception is raised.
        return this.CallWithPointer<AccountSyncSummary>((thisPtr) => {
            return FfiConverterTypeAccountSyncSummary.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_resync_all(thisPtr,
            ref _status)
            ));
        });
    }
    /**
     * Search every connected account's persisted local index at once
     * (notebooks + tasks), best hits first across account boundaries —
     * cache-only, the aggregate search screen calls this on each keystroke
     * and relies on background ticks for fresh content.
     */
    public AccountSearchResults SearchAll(string query, string[] workspaceIds, uint? limit = null)
    {
        return this.CallWithPointer<AccountSearchResults>((thisPtr) => {
            // A null `limit` leaves the hit count to the core, while 0 is sent as zero. The
            // workspace filter is always sent, so pass every id the screen covers.
            return FfiConverterTypeAccountSearchResults.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_search_all(thisPtr, FfiConverterString.INSTANCE.Lower(query), FfiConverterSequenceString.INSTANCE.Lower(workspaceIds), FfiConverterOptionalUInt32.INSTANCE.Lower(limit),
            ref _status)
            ));
        });
    }
    /**
     * Replace a notebook's whole grant set in one request (the share-sheet
     * applying an edited list); returns the resulting set. Idempotent.
     */
    public NotebookGrants SetNotebookGrants(string notebookId, NotebookGrant[] grants)
    {
        // An empty `grants` array is still sent. Since the whole set is replaced, it asks for a
        // notebook with no grants at all.
        return this.CallWithPointer<NotebookGrants>((thisPtr) => {
            return FfiConverterTypeNotebookGrants.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_set_notebook_grants(thisPtr, FfiConverterString.INSTANCE.Lower(notebookId), FfiConverterSequenceTypeNotebookGrant.INSTANCE.Lower(grants),
            ref _status)
            ));
        });
    }
    /**
     * Move a task in/out of a team (or back to "Just me"): set its audience
     * to `[TASK_AUDIENCE_LINK, teamId]` for team-private, or `[]` for
     * personal. Returns the freshened detail, and upholds the local-first
     * invariant: whatever else happens, the new audience and what it shares
     * with end up cached, so the read paths agree.
     */
    public TaskDetail SetTaskAudience(string taskId, TaskAudience audience, string? teamId)
    {
        return this.CallWithPointer<TaskDetail>((thisPtr) => {
            // `teamId` goes as an optional beside the audience. Render from the returned
            // TaskDetail, not from an earlier copy: it is the detail refreshed after the audience
            // change.
            return FfiConverterTypeTaskDetail.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_set_task_audience(thisPtr, FfiConverterString.INSTANCE.Lower(taskId), FfiConverterTypeTaskAudience.INSTANCE.Lower(audience), FfiConverterOptionalString.INSTANCE.Lower(teamId),
            ref _status)
            ));
        });
    }
    /**
     * The picker's data in one: the workspace's teams (Everyone first) plus
     * its members, each tagged with whether *this* account has a user for
     * them — the members with no user are the non-syncing end of a team.
     */
    public ShareCandidates ShareCandidates(string workspaceId)
    {
        return this.CallWithPointer<ShareCandidates>((thisPtr) => {
            return FfiConverterTypeShareCandidates.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_share_candidates(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId),
            ref _status)
            ));
        });
    }
    /**
     * The synchronous half of a full sync — everything but the prefetch —
     * for a platform that backgrounds the long tail itself. Also rebuilds
     * the unified search index from the freshly-hydrated trees.
     */
    public AccountSyncSummary SyncAll()
    {
        return this.CallWithPointer<AccountSyncSummary>((thisPtr) => {
            // This returns the same summary type as ResyncAll, but the prefetch is left out. A
            // caller using this call must schedule that long tail on its own.
            return FfiConverterTypeAccountSyncSummary.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_sync_all(thisPtr,
            ref _status)
            ));
        });
    }
    /**
     * Take ownership of a notebook: move its root under "Private" via its
     * parent's `move` grant, absorbing the editing users' grant journal.
     */
    public NotebookGrants TakeOverNotebook(string notebookId)
    {
        return this.CallWithPointer<NotebookGrants>((thisPtr) => {
            // The result is the grant set after the takeover, so the share sheet can refresh from
            // it directly.
            return FfiConverterTypeNotebookGrants.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_take_over_notebook(thisPtr, FfiConverterString.INSTANCE.Lower(notebookId),
            ref _status)
            ));
        });
    }
    /**
     * Does the server behind this account speak unified workspaces —
     * personal and team roots are rows of one hierarchy, with the
     * `/ws/{owner_id}/…` sync paths and membership in the hello/list merge?
     * True right after a login or `test_connection` (both fetch the active
     * server's identity); `false` until then.
     */
    public bool UnifiedWorkspacesSupported()
    {
        return this.CallWithPointer<bool>((thisPtr) => {
            // This is a plain call with no error path. A false result can mean no login or
            // `test_connection` has happened yet, not only that the server lacks the feature.
            return FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall(
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_unified_workspaces_supported(thisPtr,
            ref _status)
            ));
        });
    }
    /**
     * Fetch a retained version snapshot. Cached copies are returned
     * offline — snapshots are immutable.
     */
    public PageVersionDocument PageVersion(string pageId, string versionId)
    {
        return this.CallWithPointer<PageVersionDocument>((thisPtr) => {
            return FfiConverterTypePageVersionDocument.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_page_version(thisPtr, FfiConverterString.INSTANCE.Lower(pageId), FfiConverterString.INSTANCE.Lower(versionId),
            ref _status)
            ));
        });
    }
    public PageVersion[] PageVersions(string pageId)
    {
        return this.CallWithPointer<PageVersion[]>((thisPtr) => {
            // Each entry's version id is meant to be paired with this same `pageId` when calling
            // PageVersion or RestoreVersion.
            return FfiConverterSequenceTypePageVersion.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_page_versions(thisPtr, FfiConverterString.INSTANCE.Lower(pageId),
            ref _status)
            ));
        });
    }
    /**
     * Restore a version and reopen the restored live page document.
     */
    public string RestoreVersion(LivePage page, string versionId)
    {
        return this.CallWithPointer<string>((thisPtr) => {
            // The restored document comes back as the returned string, not through the LivePage
            // passed in.
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_restore_version(thisPtr, FfiConverterTypeLivePage.INSTANCE.Lower(page), FfiConverterString.INSTANCE.Lower(versionId),
            ref _status)
            ));
        });
    }
    /**
     * Cached-then-network activity read for one workspace. Cache-first
     * (`crate::applySyncCacheStrategy` in web core): return the cached
     * entries immediately, refetch in the background only if the cache is
     * stale or empty — or forced with `NV_SYNC_CACHE=always` — mirroring the
     * web app's `preferCache: true`. Falls back to a blocking refetch when
     * the cache is cold.
     */
    public ActivityEntry[] Activity(string workspaceId, uint? limit, long? before)
    {
        return this.CallWithPointer<ActivityEntry[]>((thisPtr) => {
            // `before` here is a 64-bit integer, unlike the string cursor that
            // AccountCompletedTasks takes. Both it and `limit` are optional, and null leaves them
            // unset.
            return FfiConverterSequenceTypeActivityEntry.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_activity(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), FfiConverterOptionalUInt32.INSTANCE.Lower(limit), FfiConverterOptionalInt64.INSTANCE.Lower(before),
            ref _status)
            ));
        });
    }
    /**
     * Add a member to a (non-root) team — set-union:
     * `PUT /api/teams/{id}/members` with current members plus the one id.
     * Returns the team with its updated `memberIds`. Author/Owner only;
     * empty id refused.
     */
    public TaskTeam AddTeamMember(string workspaceId, string teamId, string userId)
    {
        return this.CallWithPointer<TaskTeam>((thisPtr) => {
            // Unlike SetTeamMembers, this call names the workspace. Under set-union, adding a user
            // who is already a member leaves the set unchanged: [a, b] plus b stays [a, b].
            return FfiConverterTypeTaskTeam.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_add_team_member(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), FfiConverterString.INSTANCE.Lower(teamId), FfiConverterString.INSTANCE.Lower(userId),
            ref _status)
            ));
        });
    }
    public TaskTeam CreateTeam(string workspaceId, string name, string? color, string? parentId, string[] memberIds)
    {
        return this.CallWithPointer<TaskTeam>((thisPtr) => {
            // `color` and `parentId` are optional, but `memberIds` is always sent. Pass an empty
            // array for a team that starts with no members.
            return FfiConverterTypeTaskTeam.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_create_team(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), FfiConverterString.INSTANCE.Lower(name), FfiConverterOptionalString.INSTANCE.Lower(color), FfiConverterOptionalString.INSTANCE.Lower(parentId), FfiConverterSequenceString.INSTANCE.Lower(memberIds),
            ref _status)
            ));
        });
    }
    /**
     * Create a fresh Private personal workspace on the active server.
     * Returns the new id, the one
     * place (besides `login_sync`) that surfaces `AppError::AtCapacity`.
     */
    public string CreateWorkspace(string name)
    {
        return this.CallWithPointer<string>((thisPtr) => {
            // The returned string is the new workspace's id, and it is the only reference to the
            // workspace this call gives back.
            return FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_create_workspace(thisPtr, FfiConverterString.INSTANCE.Lower(name),
            ref _status)
            ));
        });
    }
    public void DeleteTag(string tagId)
    {
        this.CallWithPointer(thisPtr => {
            // Nothing is returned on success, so the caller gets no updated tag list from this
            // call. Failures come through CoreError.
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_delete_tag(thisPtr, FfiConverterString.INSTANCE.Lower(tagId),
            ref _status)
            );
        });
    }
    public void DeleteTeam(string teamId)
    {
        this.CallWithPointer(thisPtr => {
            // As with DeleteTag, success returns nothing and failures come through CoreError. The
            // caller must drop the team from its own lists.
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_delete_team(thisPtr, FfiConverterString.INSTANCE.Lower(teamId),
            ref _status)
            );
        });
    }
    /**
     * Permanently delete a personal workspace and everything in it —
     * `DELETE /api/workspaces/{id}`. Destructive and irreversible; the core
     * forgets the workspace locally once the server confirms.
     */
    public void DeleteWorkspace(string workspaceId)
    {
        this.CallWithPointer(thisPtr => {
            // Local removal follows server confirmation. So when this raises a CoreError, the
            // workspace has not been forgotten locally.
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_delete_workspace(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId),
            ref _status)
            );
        });
    }
    /**
     * Move a team under another parent (`None` promotes it to a root) —
     * `PATCH /api/teams/{id}/move`. The server validates the move (cycles →
     * `InvalidRequest`); only authors/owners may call it. Returns the moved
     * team.
     */
    public TaskTeam MoveTeam(string teamId, string? parentId)
    {
        return this.CallWithPointer<TaskTeam>((thisPtr) => {
            return FfiConverterTypeTaskTeam.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_move_team(thisPtr, FfiConverterString.INSTANCE.Lower(teamId), FfiConverterOptionalString.INSTANCE.Lower(parentId),
            ref _status)
            ));
        });
    }
    public TaskTag RecolorTag(string tagId, string color)
    {
        return this.CallWithPointer<TaskTag>((thisPtr) => {
            return FfiConverterTypeTaskTag.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_recolor_tag(thisPtr, FfiConverterString.INSTANCE.Lower(tagId), FfiConverterString.INSTANCE.Lower(color),
            ref _status)
            ));
        });
    }
    public TaskTeam RecolorTeam(string teamId, string color)
    {
        return this.CallWithPointer<TaskTeam>((thisPtr) => {
            return FfiConverterTypeTaskTeam.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_recolor_team(thisPtr, FfiConverterString.INSTANCE.Lower(teamId), FfiConverterString.INSTANCE.Lower(color),
            ref _status)
            ));
        });
    }
    /**
     * Remove a member from a (non-root) team — set-difference:
     * `PUT /api/teams/{id}/members` with current members minus the one id.
     * Returns the team. Author/Owner only; empty id refused.
     */
    public TaskTeam RemoveTeamMember(string workspaceId, string teamId, string userId)
    {
        return this.CallWithPointer<TaskTeam>((thisPtr) => {
            // Under set-difference, removing a user who is not a member leaves the set unchanged:
            // [a, b] minus c stays [a, b].
            return FfiConverterTypeTaskTeam.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_remove_team_member(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), FfiConverterString.INSTANCE.Lower(teamId), FfiConverterString.INSTANCE.Lower(userId),
            ref _status)
            ));
        });
    }
    public TaskTag RenameTag(string tagId, string name)
    {
        return this.CallWithPointer<TaskTag>((thisPtr) => {
            return FfiConverterTypeTaskTag.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_rename_tag(thisPtr, FfiConverterString.INSTANCE.Lower(tagId), FfiConverterString.INSTANCE.Lower(name),
            ref _status)
            ));
        });
    }
    public TaskTeam RenameTeam(string teamId, string name)
    {
        return this.CallWithPointer<TaskTeam>((thisPtr) => {
            return FfiConverterTypeTaskTeam.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_rename_team(thisPtr, FfiConverterString.INSTANCE.Lower(teamId), FfiConverterString.INSTANCE.Lower(name),
            ref _status)
            ));
        });
    }
    /**
     * Rename a workspace shown in this client's switcher —
     * `PATCH /api/workspaces/{id}`. Purely cosmetic: the server
     * deliberately leaves pages, grants, tags, and teams untouched.
     * Local name mirror, switcher re-emit, search re-key, so a slow
     * server must not undo the rename locally.
     */
    public void RenameWorkspace(string workspaceId, string name)
    {
        this.CallWithPointer(thisPtr => {
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_rename_workspace(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), FfiConverterString.INSTANCE.Lower(name),
            ref _status)
            );
        });
    }
    /**
     * Move a team among its siblings via `position` —
     * `PATCH /api/teams/{id}/move`. No renumbering; positions are
     * fractional, so no conflicts on reorder.
     */
    public TaskTeam ReorderTeam(string teamId, double position)
    {
        return this.CallWithPointer<TaskTeam>((thisPtr) => {
            // `position` is a double, so a team can go between siblings without renumbering them.
            // For siblings at 1.0 and 2.0, pass a value such as 1.5.
            return FfiConverterTypeTaskTeam.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_reorder_team(thisPtr, FfiConverterString.INSTANCE.Lower(teamId), FfiConverterDouble.INSTANCE.Lower(position),
            ref _status)
            ));
        });
    }
    /**
     * Replace a leaf team's **whole** membership —
     * `PUT /api/teams/{id}/members` — and return the team with its new
     * `memberIds`. Author/Owner only; root rejected. The core resolves the
     * workspace from the team id, so it needs no workspace id.
     */
    public TaskTeam SetTeamMembers(string teamId, string[] userIds)
    {
        return this.CallWithPointer<TaskTeam>((thisPtr) => {
            // Unlike AddTeamMember, the set is replaced rather than merged. For a team of [a, b],
            // passing [c] gives [c], not [a, b, c]. An empty array is still sent and asks for a
            // team with no members.
            return FfiConverterTypeTaskTeam.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_set_team_members(thisPtr, FfiConverterString.INSTANCE.Lower(teamId), FfiConverterSequenceString.INSTANCE.Lower(userIds),
            ref _status)
            ));
        });
    }
    /**
     * Open a core with an explicit database path.
     */
    public static Core WithStore(string serverUrl, string dbPath)
    {
        // This is a static factory: the new Core takes over the handle the native call returns. It
        // uses the plain call with no CoreError converter, so a store that fails to open is not
        // reported as a typed CoreError.
        return new Core(_UniffiHelpers.RustCall(
            (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_constructor_core_with_store(FfiConverterString.INSTANCE.Lower(serverUrl), FfiConverterString.INSTANCE.Lower(dbPath),
            ref _status)
            ));
    }
    private void FreePointer(ref UniffiRustCallStatus status)
    {
        // This releases the handle this instance holds. After it runs, that pointer must not reach
        // any other native call, including a second free.
        _UniFFILib.uniffi_nv_core_fn_free_core(this.pointer, ref status);
    }
    private ulong ClonePointer(ref UniffiRustCallStatus status)
    {
        // This yields a second handle to the same native core, separate from `this.pointer`, which
        // stays owned by this instance.
        return _UniFFILib.uniffi_nv_core_fn_clone_core(this.pointer, ref status);
    }

    private long _callCounter = 1;
    private int _wasDestroyed = 0;

    public Core(ulong pointer) {
        this.pointer = pointer;
    }

    ~Core() {
        Destroy();
    }

    public void Destroy() {
        if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0) {
            if (Interlocked.Decrement(ref _callCounter) == 0L) {
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) => FreePointer(ref status));
            }
        }
    }

    public void Dispose() {
        Destroy();
        GC.SuppressFinalize(this);
    }

    private void IncrementCallCounter() {
        long initialValue, incrementedValue;
        do {
            initialValue = Interlocked.Read(ref _callCounter);
            if (initialValue == 0) {
                throw new ObjectDisposedException(String.Format("'{0}' object has already been destroyed", GetType().Name));
            }
            incrementedValue = initialValue + 1;
        } while (Interlocked.CompareExchange(ref _callCounter, incrementedValue, initialValue) != initialValue);
    }

    private void DecrementCallCounter() {
        if (Interlocked.Decrement(ref _callCounter) == 0) {
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) => FreePointer(ref status));
        }
    }

    internal void CallWithPointer(Action<ulong> action) {
        IncrementCallCounter();
        try {
            action(_UniffiHelpers.RustCall((ref UniffiRustCallStatus status) => ClonePointer(ref status)));
        } finally {
            DecrementCallCounter();
        }
    }

    internal T CallWithPointer<T>(Func<ulong, T> func) {
        IncrementCallCounter();
        try {
            return func(_UniffiHelpers.RustCall((ref UniffiRustCallStatus status) => ClonePointer(ref status)));
        } finally {
            DecrementCallCounter();
        }
    }
}
}
