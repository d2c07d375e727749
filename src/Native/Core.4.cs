namespace Jalrivio.Native;

public partial class Core {
    public NotebookGrants TakeOverNotebook(string notebookId) {
        // The native handle is reached only inside CallWithPointer and is used only for the
        // duration of this call. The result is lifted into managed form only after
        // RustCallWithError has checked the call status, so an error never yields a partially
        // built NotebookGrants.
        return CallWithPointer(thisPtr => FfiConverterTypeNotebookGrants.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_take_over_notebook(thisPtr, FfiConverterString.INSTANCE.Lower(notebookId), ref _status)
            )));
    }

    /// <summary>
    /// The two identifiers are lowered in declared order. Both are plain strings, so swapping
    /// pageId and versionId compiles but asks for the wrong record.
    /// </summary>
    public PageVersionDocument PageVersion(string pageId, string versionId) {
        return CallWithPointer(thisPtr => FfiConverterTypePageVersionDocument.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_page_version(thisPtr, FfiConverterString.INSTANCE.Lower(pageId), FfiConverterString.INSTANCE.Lower(versionId), ref _status)
            )));
    }

    public PageVersion[] PageVersions(string pageId) {
        return CallWithPointer(thisPtr => FfiConverterSequenceTypePageVersion.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_page_versions(thisPtr, FfiConverterString.INSTANCE.Lower(pageId), ref _status)
            )));
    }

    /// <summary>
    /// A null result is a real outcome from the native call, not a failure. Failures arrive as the
    /// exception raised through the error converter, so callers must handle both.
    /// </summary>
    public string? RestoreVersion(LivePage page, string versionId) {
        return CallWithPointer(thisPtr => FfiConverterOptionalString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_restore_version(thisPtr, FfiConverterTypeLivePage.INSTANCE.Lower(page), FfiConverterString.INSTANCE.Lower(versionId), ref _status)
            )));
    }

    /// <summary>
    /// Both limit and before are optional and travel as absent values when null. Passing zero or a
    /// concrete number is a different request from passing null.
    /// </summary>
    public ActivityEntry[] Activity(string workspaceId, uint? limit, long? before) {
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeActivityEntry.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_activity(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), FfiConverterOptionalUInt32.INSTANCE.Lower(limit), FfiConverterOptionalInt64.INSTANCE.Lower(before), ref _status)
            )));
    }

    /// <summary>
    /// WorkspaceId, teamId and userId are all plain strings passed positionally. Their order must
    /// match the native signature exactly, because a swap is not caught at compile time.
    /// </summary>
    public TaskTeam AddTeamMember(string workspaceId, string teamId, string userId) {
        return CallWithPointer(thisPtr => FfiConverterTypeTaskTeam.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_add_team_member(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), FfiConverterString.INSTANCE.Lower(teamId), FfiConverterString.INSTANCE.Lower(userId), ref _status)
            )));
    }

    /// <summary>
    /// Color and parentId are optional and go across as absent when null, which differs from
    /// sending an empty string. The whole memberIds array is copied out in one sequence, in the
    /// order given.
    /// </summary>
    public TaskTeam CreateTeam(string workspaceId, string name, string? color, string? parentId, string[] memberIds) {
        return CallWithPointer(thisPtr => FfiConverterTypeTaskTeam.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_create_team(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), FfiConverterString.INSTANCE.Lower(name), FfiConverterOptionalString.INSTANCE.Lower(color), FfiConverterOptionalString.INSTANCE.Lower(parentId), FfiConverterSequenceString.INSTANCE.Lower(memberIds), ref _status)
            )));
    }

    public string CreateWorkspace(string name) {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_create_workspace(thisPtr, FfiConverterString.INSTANCE.Lower(name), ref _status)
            )));
    }

    /// <summary>
    /// No value is lifted here, but a native failure is still raised through the error converter,
    /// so a void return does not mean the call cannot fail.
    /// </summary>
    public void DeleteTag(string tagId) {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_delete_tag(thisPtr, FfiConverterString.INSTANCE.Lower(tagId), ref _status)
            ));
    }

    public void DeleteTeam(string teamId) {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_delete_team(thisPtr, FfiConverterString.INSTANCE.Lower(teamId), ref _status)
            ));
    }

    public void DeleteWorkspace(string workspaceId) {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_delete_workspace(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), ref _status)
            ));
    }

    /// <summary>
    /// A null parentId is lowered as an absent value. The native side receives none rather than an
    /// empty identifier.
    /// </summary>
    public TaskTeam MoveTeam(string teamId, string? parentId) {
        return CallWithPointer(thisPtr => FfiConverterTypeTaskTeam.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_move_team(thisPtr, FfiConverterString.INSTANCE.Lower(teamId), FfiConverterOptionalString.INSTANCE.Lower(parentId), ref _status)
            )));
    }

    public TaskTag RecolorTag(string tagId, string color) {
        return CallWithPointer(thisPtr => FfiConverterTypeTaskTag.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_recolor_tag(thisPtr, FfiConverterString.INSTANCE.Lower(tagId), FfiConverterString.INSTANCE.Lower(color), ref _status)
            )));
    }

    public TaskTeam RecolorTeam(string teamId, string color) {
        return CallWithPointer(thisPtr => FfiConverterTypeTaskTeam.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_recolor_team(thisPtr, FfiConverterString.INSTANCE.Lower(teamId), FfiConverterString.INSTANCE.Lower(color), ref _status)
            )));
    }

    /// <summary>
    /// Same argument order as AddTeamMember. The updated team is lifted from the native return
    /// value.
    /// </summary>
    public TaskTeam RemoveTeamMember(string workspaceId, string teamId, string userId) {
        return CallWithPointer(thisPtr => FfiConverterTypeTaskTeam.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_remove_team_member(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), FfiConverterString.INSTANCE.Lower(teamId), FfiConverterString.INSTANCE.Lower(userId), ref _status)
            )));
    }

    public TaskTag RenameTag(string tagId, string name) {
        return CallWithPointer(thisPtr => FfiConverterTypeTaskTag.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_rename_tag(thisPtr, FfiConverterString.INSTANCE.Lower(tagId), FfiConverterString.INSTANCE.Lower(name), ref _status)
            )));
    }

    public TaskTeam RenameTeam(string teamId, string name) {
        return CallWithPointer(thisPtr => FfiConverterTypeTaskTeam.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_rename_team(thisPtr, FfiConverterString.INSTANCE.Lower(teamId), FfiConverterString.INSTANCE.Lower(name), ref _status)
            )));
    }

    public void RenameWorkspace(string workspaceId, string name) {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_rename_workspace(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), FfiConverterString.INSTANCE.Lower(name), ref _status)
            ));
    }

    /// <summary>
    /// Position is passed through unchanged as a double, so any ordering rule for it lives on the
    /// native side.
    /// </summary>
    public TaskTeam ReorderTeam(string teamId, double position) {
        return CallWithPointer(thisPtr => FfiConverterTypeTaskTeam.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_reorder_team(thisPtr, FfiConverterString.INSTANCE.Lower(teamId), FfiConverterDouble.INSTANCE.Lower(position), ref _status)
            )));
    }

    public TaskTeam SetTeamMembers(string teamId, string[] userIds) {
        return CallWithPointer(thisPtr => FfiConverterTypeTaskTeam.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_set_team_members(thisPtr, FfiConverterString.INSTANCE.Lower(teamId), FfiConverterSequenceString.INSTANCE.Lower(userIds), ref _status)
            )));
    }

    /// <summary>
    /// The four trailing optional strings are lowered positionally in this order. Keep the order in
    /// step with the native function's parameter list, since every argument is a plain string and a
    /// swap would not be caught at compile time.
    /// </summary>
    public void ReportClientError(string kind, string message, string? stack, string? source, string? version, string? userAgent) {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_report_client_error(thisPtr, FfiConverterString.INSTANCE.Lower(kind), FfiConverterString.INSTANCE.Lower(message), FfiConverterOptionalString.INSTANCE.Lower(stack), FfiConverterOptionalString.INSTANCE.Lower(source), FfiConverterOptionalString.INSTANCE.Lower(version), FfiConverterOptionalString.INSTANCE.Lower(userAgent), ref _status)
            ));
    }

    /// <summary>
    /// Page is optional and may be null, while clientVersion and platform must be non-null strings.
    /// </summary>
    public FeedbackResult SendFeedback(string message, string? page, string clientVersion, string platform) {
        return CallWithPointer(thisPtr => FfiConverterTypeFeedbackResult.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_send_feedback(thisPtr, FfiConverterString.INSTANCE.Lower(message), FfiConverterOptionalString.INSTANCE.Lower(page), FfiConverterString.INSTANCE.Lower(clientVersion), FfiConverterString.INSTANCE.Lower(platform), ref _status)
            )));
    }

    /// <summary>
    /// Start and end cross as plain strings without any parsing or validation on this side.
    /// </summary>
    public QuietHours SetQuietHours(string workspaceId, string start, string end) {
        return CallWithPointer(thisPtr => FfiConverterTypeQuietHours.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_set_quiet_hours(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), FfiConverterString.INSTANCE.Lower(start), FfiConverterString.INSTANCE.Lower(end), ref _status)
            )));
    }

    /// <summary>
    /// The change object is serialized whole by its converter. The full resulting settings come
    /// back from the native call.
    /// </summary>
    public NotificationSettings UpdateNotificationSettings(NotificationSettingsChange change) {
        return CallWithPointer(thisPtr => FfiConverterTypeNotificationSettings.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_update_notification_settings(thisPtr, FfiConverterTypeNotificationSettingsChange.INSTANCE.Lower(change), ref _status)
            )));
    }

    /// <summary>
    /// Either field may be null. Each is sent independently as an absent or present value.
    /// </summary>
    public User UpdateProfile(string? name, string? color) {
        return CallWithPointer(thisPtr => FfiConverterTypeUser.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_update_profile(thisPtr, FfiConverterOptionalString.INSTANCE.Lower(name), FfiConverterOptionalString.INSTANCE.Lower(color), ref _status)
            )));
    }
}
