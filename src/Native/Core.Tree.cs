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
public partial interface ICore {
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
    AccountTree AccountTree();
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
    AccountTree? CachedAccountTree();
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
    AccountSyncSummary ResyncAll();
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
    /// Designate the default workspace.
    /// </summary>
    public void SetDefaultWorkspace(string @workspaceId) => 
        CallWithPointer(thisPtr =>
        _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE,
        (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_core_set_default_workspace(
thisPtr,FfiConverterString.INSTANCE.Lower(workspaceId), ref _status)
));
}
    
}
