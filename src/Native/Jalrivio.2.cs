using System;
using System.Buffers.Binary;
using System.Threading.Tasks;
using Microsoft.Win32.SafeHandles;
using System.Collections.Generic;

namespace Jalrivio.Native {
#pragma warning disable 8625




/// <summary>
/// The Jalrivio native core.
///
/// Methods are synchronous and blocking.
/// </summary>
public interface ICore {
    /// <summary>
    /// Move a page to another section (top-level if <c>None</c>).
    /// </summary>
    PagePlace MovePage(string @pageId, string? @sectionId, uint? @index);
    /// <summary>
    /// Move a section into another notebook (or into a folder section).
    /// </summary>
    SectionPlace MoveSection(string @sectionId, string @notebookId, string? @parentId, uint? @index);
    /// <summary>
    /// Rename a notebook.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    void RenameNotebook(string @notebookId, string @name);
    /// <summary>
    /// Assemble a ZIP of every workspace this user can read.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    DataExportFile ExportMyData();
    /// <summary>
    /// Rename the page (its displayed title).
    /// </summary>
    /// <exception cref="CoreException"></exception>
    void RenamePage(string @pageId, string @title);
    /// <summary>
    /// Rename a section.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    void RenameSection(string @sectionId, string @name);
    /// <summary>
    /// Restore a notebook, section, or page from the workspace trash.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    string? RestoreFromTrash(string @workspaceId, TrashKind @kind, string @id);
    /// <summary>
    /// Set a notebook's accent colour — a `#rrggbb` value, or `""` to clear it.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    void SetNotebookColor(string @notebookId, string @color);
    /// <summary>
    /// Set a notebook's visibility.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    uint SetNotebookVisibility(string @notebookId, string @visibility);
    /// <summary>
    /// Set a page's icon — an emoji, or `None`/empty to clear it.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    void SetPageIcon(string @pageId, string? @icon);
    /// <summary>
    /// Set a section's accent colour — a `#rrggbb` value, or `""` to clear it.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    void SetSectionColor(string @sectionId, string @color);
    /// <summary>
    /// List the items currently in the named workspace's trash.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    TrashEntry[] Trash(string @workspaceId);
    /// <summary>
    /// Recently closed tasks for the given workspaces.
    /// </summary>
    AccountTask[] AccountCompletedTasks(string[] @workspaceIds, string? @before, uint? @limit);
    /// <summary>
    /// Open tasks across the given workspaces.
    /// </summary>
    AccountTask[] AccountTasks(string[] @workspaceIds);
    /// <summary>
    /// Assemble a ZIP of one workspace's notebooks, sections, and pages.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    DataExportFile ExportWorkspace(string @workspaceId);
    /// <summary>
    /// Full account tree snapshot.
    /// </summary>
    AccountTreeSync AccountTree();
    /// <summary>
    /// Grant a principal direct access to a notebook.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    NotebookGrants AddNotebookGrant(string @notebookId, GrantPrincipalKind @principalKind, string @principalId, GrantRole @role);
    /// <summary>
    /// List the notebooks the authenticated user administers in a workspace,
    /// grants included.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    AdminNotebook[] AdminNotebooks(string @workspaceId);
    /// <summary>
    /// Cached open task across several workspaces; cache-only.
    /// </summary>
    AccountTask[]? CachedAccountTasks(string[] @workspaceIds);
    /// <summary>
    /// Cached account-wide tree snapshot; cache-only.
    /// </summary>
    AccountTreeSync? CachedAccountTree();
    /// <summary>
    /// Cached audience for one task (cache-only).
    /// </summary>
    TaskAudience? CachedTaskAudience(string @taskId);
    /// <summary>
    /// Create a task with an explicit audience.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    Task CreateTaskWithAudience(string @workspaceId, NewTaskInput @task, TaskAudience @audience);
    /// <summary>
    /// List the principals who can read a notebook.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    NotebookGrants NotebookGrants(string @notebookId);
    /// <summary>
    /// Revoke one direct grant.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    NotebookGrants RemoveNotebookGrant(string @notebookId, GrantPrincipalKind @principalKind, string @principalId);
    /// <summary>
    /// Resync cached account data.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    AccountResyncResult ResyncAll();
    /// <summary>
    /// Import a workspace ZIP as a new workspace.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    ImportedWorkspaceInfo ImportWorkspace(byte[] @zip);
    /// <summary>
    /// Search across the given workspaces.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    AccountSearchResults SearchAll(string @query, string[] @workspaceIds, uint? @limit);
    /// <summary>
    /// Designate the default workspace.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    void SetDefaultWorkspace(string @workspaceId);
    /// <summary>
    /// Replace a notebook's grants wholesale.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    NotebookGrants SetNotebookGrants(string @notebookId, NotebookGrant[] @grants);
    /// <summary>
    /// Set an existing task's audience.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    TaskDetail SetTaskAudience(string @taskId, TaskAudience @audience, string? @teamId);
    /// <summary>
    /// Share picker candidates for a workspace.
    /// </summary>
    /// <exception cref="CoreException"></exception>
    ShareCandidates ShareCandidates(string @workspaceId);
}

/// <summary>
/// The Jalrivio native core.
///
/// Methods are synchronous and blocking.
/// </summary>
public partial class Core: ICore, IDisposable {
    /// <summary>
    /// Move a page to another section (top-level if <c>None</c>).
    /// </summary>
    public PagePlace MovePage(string @pageId, string? @sectionId, uint? @index) =>
        CallWithPointer(thisPtr =>
            FfiConverterTypePagePlace.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_move_page(
thisPtr,FfiConverterString.INSTANCE.Lower(pageId),FfiConverterOptionalString.INSTANCE.Lower(sectionId),FfiConverterOptionalUInt32.INSTANCE.Lower(index), ref _status)
)
));
    /// <summary>
    /// Move a section into another notebook (or into a folder section).
    /// </summary>
    public SectionPlace MoveSection(string @sectionId, string @notebookId, string? @parentId, uint? @index) =>
        CallWithPointer(thisPtr =>
            FfiConverterTypeSectionPlace.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_move_section(
thisPtr,FfiConverterString.INSTANCE.Lower(sectionId),FfiConverterString.INSTANCE.Lower(notebookId),FfiConverterOptionalString.INSTANCE.Lower(parentId),FfiConverterOptionalUInt32.INSTANCE.Lower(index), ref _status)
)
));
    /// <summary>
    /// Rename a notebook.
    /// </summary>
    public void RenameNotebook(string @notebookId, string @name) => 
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_rename_notebook(
thisPtr,FfiConverterString.INSTANCE.Lower(notebookId),FfiConverterString.INSTANCE.Lower(name), ref _status)
));
    /// <summary>
    /// Assemble a ZIP of every workspace this user can read.
    /// </summary>
    public DataExportFile ExportMyData() =>
        CallWithPointer(thisPtr =>
            FfiConverterTypeDataExportFile.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_export_my_data(
thisPtr, ref _status)
)
));
    /// <summary>
    /// Rename the page (its displayed title).
    /// </summary>
    public void RenamePage(string @pageId, string @title) => 
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_rename_page(
thisPtr,FfiConverterString.INSTANCE.Lower(pageId),FfiConverterString.INSTANCE.Lower(title), ref _status)
));
    /// <summary>
    /// Rename a section.
    /// </summary>
    public void RenameSection(string @sectionId, string @name) => 
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_rename_section(
thisPtr,FfiConverterString.INSTANCE.Lower(sectionId),FfiConverterString.INSTANCE.Lower(name), ref _status)
));
    /// <summary>
    /// Restore a notebook, section, or page from the workspace trash.
    /// </summary>
    public string? RestoreFromTrash(string @workspaceId, TrashKind @kind, string @id) =>
        CallWithPointer(thisPtr =>
            FfiConverterOptionalString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_restore_from_trash(
thisPtr,FfiConverterString.INSTANCE.Lower(workspaceId),FfiConverterTypeTrashKind.INSTANCE.Lower(kind),FfiConverterString.INSTANCE.Lower(id), ref _status)
)
));
    /// <summary>
    /// Set a notebook's accent colour — a `#rrggbb` value, or `""` to clear it.
    /// </summary>
    public void SetNotebookColor(string @notebookId, string @color) => 
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_set_notebook_color(
thisPtr,FfiConverterString.INSTANCE.Lower(notebookId),FfiConverterString.INSTANCE.Lower(color), ref _status)
));
    /// <summary>
    /// Set a notebook's visibility.
    /// </summary>
    public uint SetNotebookVisibility(string @notebookId, string @visibility) =>
        CallWithPointer(thisPtr =>
            FfiConverterUInt32.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_set_notebook_visibility(
thisPtr,FfiConverterString.INSTANCE.Lower(notebookId),FfiConverterString.INSTANCE.Lower(visibility), ref _status)
)
));
    /// <summary>
    /// Set a page's icon — an emoji, or `None`/empty to clear it.
    /// </summary>
    public void SetPageIcon(string @pageId, string? @icon) => 
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_set_page_icon(
thisPtr,FfiConverterString.INSTANCE.Lower(pageId),FfiConverterOptionalString.INSTANCE.Lower(icon), ref _status)
));
    /// <summary>
    /// Set a section's accent colour — a `#rrggbb` value, or `""` to clear it.
    /// </summary>
    public void SetSectionColor(string @sectionId, string @color) => 
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_set_section_color(
thisPtr,FfiConverterString.INSTANCE.Lower(sectionId),FfiConverterString.INSTANCE.Lower(color), ref _status)
));
    /// <summary>
    /// List the items currently in the named workspace's trash.
    /// </summary>
    public TrashEntry[] Trash(string @workspaceId) =>
        CallWithPointer(thisPtr =>
            FfiConverterSequenceTypeTrashEntry.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_trash(
thisPtr,FfiConverterString.INSTANCE.Lower(workspaceId), ref _status)
)
));
    /// <summary>
    /// Recently closed tasks for the given workspaces.
    /// </summary>
    public AccountTask[] AccountCompletedTasks(string[] @workspaceIds, string? @before, uint? @limit) =>
        CallWithPointer(thisPtr =>
            FfiConverterSequenceTypeAccountTask.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_account_completed_tasks(
thisPtr,FfiConverterSequenceString.INSTANCE.Lower(workspaceIds),FfiConverterOptionalString.INSTANCE.Lower(before),FfiConverterOptionalUInt32.INSTANCE.Lower(limit), ref _status)
)
));
    /// <summary>
    /// Open tasks across the given workspaces.
    /// </summary>
    public AccountTask[] AccountTasks(string[] @workspaceIds) =>
        CallWithPointer(thisPtr =>
            FfiConverterSequenceTypeAccountTask.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_account_tasks(
thisPtr,FfiConverterSequenceString.INSTANCE.Lower(workspaceIds), ref _status)
)
));
    /// <summary>
    /// Assemble a ZIP of one workspace's notebooks, sections, and pages.
    /// </summary>
    public DataExportFile ExportWorkspace(string @workspaceId) =>
        CallWithPointer(thisPtr =>
            FfiConverterTypeDataExportFile.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_export_workspace(
thisPtr,FfiConverterString.INSTANCE.Lower(workspaceId), ref _status)
)
));
    /// <summary>
    /// Full account tree snapshot.
    /// </summary>
    public AccountTreeSync AccountTree() =>
        CallWithPointer(thisPtr =>
            FfiConverterTypeAccountTreeSync.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_account_tree(
thisPtr, ref _status)
)
));
    /// <summary>
    /// Grant a principal direct access to a notebook.
    /// </summary>
    public NotebookGrants AddNotebookGrant(string @notebookId, GrantPrincipalKind @principalKind, string @principalId, GrantRole @role) =>
        CallWithPointer(thisPtr =>
            FfiConverterTypeNotebookGrants.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_add_notebook_grant(
thisPtr,FfiConverterString.INSTANCE.Lower(notebookId),FfiConverterTypeGrantPrincipalKind.INSTANCE.Lower(principalKind),FfiConverterString.INSTANCE.Lower(principalId),FfiConverterTypeGrantRole.INSTANCE.Lower(role), ref _status)
)
));
    /// <summary>
    /// List the notebooks the authenticated user administers in a workspace,
    /// grants included.
    /// </summary>
    public AdminNotebook[] AdminNotebooks(string @workspaceId) =>
        CallWithPointer(thisPtr =>
            FfiConverterSequenceTypeAdminNotebook.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_admin_notebooks(
thisPtr,FfiConverterString.INSTANCE.Lower(workspaceId), ref _status)
)
));
    /// <summary>
    /// Cached open task across several workspaces; cache-only.
    /// </summary>
    public AccountTask[]? CachedAccountTasks(string[] @workspaceIds) =>
        CallWithPointer(thisPtr =>
            FfiConverterOptionalSequenceTypeAccountTask.INSTANCE.Lift(
            _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_cached_account_tasks(
thisPtr,FfiConverterSequenceString.INSTANCE.Lower(workspaceIds), ref _status)
)
));
    /// <summary>
    /// Cached account-wide tree snapshot; cache-only.
    /// </summary>
    public AccountTreeSync? CachedAccountTree() =>
        CallWithPointer(thisPtr =>
            FfiConverterOptionalTypeAccountTreeSync.INSTANCE.Lift(
            _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_cached_account_tree(
thisPtr, ref _status)
)
));
    /// <summary>
    /// Cached audience for one task (cache-only).
    /// </summary>
    public TaskAudience? CachedTaskAudience(string @taskId) =>
        CallWithPointer(thisPtr =>
            FfiConverterOptionalTypeTaskAudience.INSTANCE.Lift(
            _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_cached_task_audience(
thisPtr,FfiConverterString.INSTANCE.Lower(taskId), ref _status)
)
));
    /// <summary>
    /// Create a task with an explicit audience.
    /// </summary>
    public Task CreateTaskWithAudience(string @workspaceId, NewTaskInput @task, TaskAudience @audience) =>
        CallWithPointer(thisPtr =>
            FfiConverterTypeTask.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_create_task_with_audience(
thisPtr,FfiConverterString.INSTANCE.Lower(workspaceId),FfiConverterTypeNewTaskInput.INSTANCE.Lower(task),FfiConverterTypeTaskAudience.INSTANCE.Lower(audience), ref _status)
)
));
    /// <summary>
    /// List the principals who can read a notebook.
    /// </summary>
    public NotebookGrants NotebookGrants(string @notebookId) =>
        CallWithPointer(thisPtr =>
            FfiConverterTypeNotebookGrants.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_notebook_grants(
thisPtr,FfiConverterString.INSTANCE.Lower(notebookId), ref _status)
)
));
    /// <summary>
    /// Revoke one direct grant.
    /// </summary>
    public NotebookGrants RemoveNotebookGrant(string @notebookId, GrantPrincipalKind @principalKind, string @principalId) =>
        CallWithPointer(thisPtr =>
            FfiConverterTypeNotebookGrants.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_remove_notebook_grant(
thisPtr,FfiConverterString.INSTANCE.Lower(notebookId),FfiConverterTypeGrantPrincipalKind.INSTANCE.Lower(principalKind),FfiConverterString.INSTANCE.Lower(principalId), ref _status)
)
));
    /// <summary>
    /// Resync cached account data.
    /// </summary>
    public AccountResyncResult ResyncAll() {
        // Blocks the calling thread until the native call returns, so calling it from the WinUI
        // dispatcher thread stalls the UI for the whole resync. CallWithPointer keeps the native
        // object alive for the duration of the call, so a Dispose on another thread cannot free it
        // mid-call. The status is checked through FfiConverterTypeCoreError before the result is
        // lifted. On failure a CoreException subclass is thrown and no AccountResyncResult is
        // built. The Cached* readers go through RustCall without that converter and declare no
        // CoreException, so this call's error handling differs from theirs.
        return CallWithPointer(thisPtr => FfiConverterTypeAccountResyncResult.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_resync_all(
            thisPtr, ref _status)
)
        ));
    }
    /// <summary>
    /// Import a workspace ZIP as a new workspace.
    /// </summary>
    public ImportedWorkspaceInfo ImportWorkspace(byte[] @zip) =>
        CallWithPointer(thisPtr =>
            FfiConverterTypeImportedWorkspaceInfo.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_import_workspace(
thisPtr,FfiConverterByteArray.INSTANCE.Lower(zip), ref _status)
)
));
    /// <summary>
    /// Search across the given workspaces.
    /// </summary>
    public AccountSearchResults SearchAll(string @query, string[] @workspaceIds, uint? @limit) =>
        CallWithPointer(thisPtr =>
            FfiConverterTypeAccountSearchResults.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_search_all(
thisPtr,FfiConverterString.INSTANCE.Lower(query),FfiConverterSequenceString.INSTANCE.Lower(workspaceIds),FfiConverterOptionalUInt32.INSTANCE.Lower(limit), ref _status)
)
));
    /// <summary>
    /// Designate the default workspace.
    /// </summary>
    public void SetDefaultWorkspace(string @workspaceId) => 
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_set_default_workspace(
thisPtr,FfiConverterString.INSTANCE.Lower(workspaceId), ref _status)
));
    /// <summary>
    /// Replace a notebook's grants wholesale.
    /// </summary>
    public NotebookGrants SetNotebookGrants(string @notebookId, NotebookGrant[] @grants) =>
        CallWithPointer(thisPtr =>
            FfiConverterTypeNotebookGrants.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_set_notebook_grants(
thisPtr,FfiConverterString.INSTANCE.Lower(notebookId),FfiConverterSequenceTypeNotebookGrant.INSTANCE.Lower(grants), ref _status)
)
));
    /// <summary>
    /// Set an existing task's audience.
    /// </summary>
    public TaskDetail SetTaskAudience(string @taskId, TaskAudience @audience, string? @teamId) =>
        CallWithPointer(thisPtr =>
            FfiConverterTypeTaskDetail.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_set_task_audience(
thisPtr,FfiConverterString.INSTANCE.Lower(taskId),FfiConverterTypeTaskAudience.INSTANCE.Lower(audience),FfiConverterOptionalString.INSTANCE.Lower(teamId), ref _status)
)
));
    /// <summary>
    /// Share picker candidates for a workspace.
    /// </summary>
    public ShareCandidates ShareCandidates(string @workspaceId) =>
        CallWithPointer(thisPtr =>
            FfiConverterTypeShareCandidates.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_share_candidates(
thisPtr,FfiConverterString.INSTANCE.Lower(workspaceId), ref _status)
)
));
}
    
/// <summary>
/// Base type for every error the native core reports through FfiConverterTypeCoreError. Each
/// failure arrives as one of the nested subclasses below, never as a bare CoreException. Catching
/// CoreException therefore catches every variant. To react to one kind of failure, catch the nested
/// type, for example CoreException.NotFound, instead of parsing the message. Every variant carries
/// only a message string and no structured fields. Anything a caller needs beyond the kind must
/// come from that text.
/// </summary>
public class CoreException: UniffiException {
    // Each variant is a nested class
    // Flat enums carries a string error message, so no special implementation is necessary.
    public class InvalidInput(string message): CoreException
    {
        /// <summary>
        /// The primary-constructor parameter is captured and returned from Message, which overrides
        /// the virtual Exception.Message. The base constructor receives no message, so this
        /// override is the only place the native text appears. Exception.ToString reads Message, so
        /// logs that print the exception still show it. Every variant below follows the same
        /// pattern, and a new variant needs the same override or its text is lost.
        /// </summary>
        public override string Message => message;
    }
    
    public class NotFound(string message): CoreException
    {
        /// <summary>
        /// Kept as a separate type so callers can tell this kind of failure apart by catching it
        /// directly. The message is whatever text the native side supplied.
        /// </summary>
        public override string Message => message;
    }
    
    public class Cache(string message): CoreException
    {
        public override string Message => message;
    }
    
    public class Metadata(string message): CoreException
    {
        public override string Message => message;
    }
    
    public class Document(string message): CoreException
    {
        public override string Message => message;
    }
    
    public class Corrupt(string message): CoreException
    {
        public override string Message => message;
    }
    
    /// <summary>
    /// Like every variant, this carries only the native message, with no inner exception or HResult
    /// attached. Callers cannot inspect the original fault beyond the text.
    /// </summary>
    public class Io(string message): CoreException
    {
        public override string Message => message;
    }
    
    public class Crypto(string message): CoreException
    {
        public override string Message => message;
    }
    
    public class Persistence(string message): CoreException
    {
        public override string Message => message;
    }
    
    public class Keychain(string message): CoreException
    {
        public override string Message => message;
    }
    
    public class Sync(string message): CoreException
    {
        public override string Message => message;
    }
    
    /// <summary>
    /// Derives from CoreException like the others. A handler for CoreException placed before a
    /// handler for this type would swallow it, so more specific catch clauses must come first.
    /// </summary>
    public class Net(string message): CoreException
    {
        public override string Message => message;
    }
    
    public class Crdt(string message): CoreException
    {
        public override string Message => message;
    }
    
    public class Rpc(string message): CoreException
    {
        public override string Message => message;
    }
    
    public class ZkWasm(string message): CoreException
    {
        public override string Message => message;
    }
    
    public class Media(string message): CoreException
    {
        public override string Message => message;
    }
} 
}
