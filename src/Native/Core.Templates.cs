/*
 * Exposes notebook, section, page, task, connected-app, push-device, reminder, template and trash
 * operations on Core by forwarding each one to a native function that receives the object's
 * handle. Every method runs inside CallWithPointer, whose lambda gets thisPtr, lowers each
 * argument with the FfiConverter matching its type, and passes them positionally together with a
 * ref UniffiRustCallStatus. Most methods wrap the call in RustCallWithError with
 * FfiConverterTypeCoreError as the status handler, so errors are raised as CoreException.
 * TaskError, SendTaskChanges, UnsentTaskChanges, ConnectedApps and CachedTrashedPages use plain
 * RustCall with no such handler. Results are lifted into the C# return type, and void methods use
 * RustCallAction and lift nothing.
 */
namespace Jalrivio.Native {
public partial class Core: ICore, IDisposable {
    /// <summary>
    /// Nullable color and visibility go through FfiConverterOptionalString, so null is encoded as
    /// an absent value rather than as an empty string, while the two required strings use
    /// FfiConverterString. The RustBuffer the native function returns is lifted into a NewNotebook
    /// by FfiConverterTypeNewNotebook.
    /// </summary>
    public NewNotebook CreateNotebook(string workspaceId, string name, string? color, string? visibility) => CallWithPointer(thisPtr => FfiConverterTypeNewNotebook.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallFunc<RustBuffer>((ref UniffiRustCallStatus _status) =>
{

    // Arguments follow thisPtr in the order workspaceId, name, color, visibility. All four are
    // strings, so the types give no protection against swapping them, and the order must stay
    // aligned with the native function's parameters.
    return _UniFFILib.uniffi_nv_core_fn_method_core_create_notebook(
        thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId),FfiConverterString.INSTANCE.Lower(name),FfiConverterOptionalString.INSTANCE.Lower(color),FfiConverterOptionalString.INSTANCE.Lower(visibility), ref _status);
}))));public Trashed DeleteNotebook(string notebookId) => CallWithPointer(thisPtr => FfiConverterTypeTrashed.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallFunc<RustBuffer>((ref UniffiRustCallStatus _status) =>
{

    // The returned RustBuffer is lifted by FfiConverterTypeTrashed into a Trashed, the same result
    // type that DeletePage and DeleteSection produce further down.
    return _UniFFILib.uniffi_nv_core_fn_method_core_delete_notebook(
        thisPtr, FfiConverterString.INSTANCE.Lower(notebookId),
        ref _status);
}))));public double MoveNotebook(string notebookId, uint? index) => CallWithPointer(thisPtr => FfiConverterDouble.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<double, CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallFunc<double>((ref UniffiRustCallStatus _status) =>
{

    // The native function returns a raw double rather than a RustBuffer, so RustCallWithError is
    // instantiated with double and FfiConverterDouble lifts it directly. A null index is lowered
    // by FfiConverterOptionalUInt32 as an absent value, which is distinct from an index of 0.
    return _UniFFILib.uniffi_nv_core_fn_method_core_move_notebook(
        thisPtr, FfiConverterString.INSTANCE.Lower(notebookId),FfiConverterOptionalUInt32.INSTANCE.Lower(index),
        ref _status);
}))));public string CreatePage(string sectionId, string? title) => CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallFunc<RustBuffer>((ref UniffiRustCallStatus _status) =>
{

    // The new page comes back as a string lifted from the RustBuffer, not as a record. Compare
    // CreatePageFromTemplate, which lifts a CreatedPage. A null title is passed as an absent
    // optional.
    return _UniFFILib.uniffi_nv_core_fn_method_core_create_page(
        thisPtr, FfiConverterString.INSTANCE.Lower(sectionId),FfiConverterOptionalString.INSTANCE.Lower(title),
        ref _status);
}))));public string CreateSection(string notebookId, string name, string? parentId, string? color) => CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallFunc<RustBuffer>((ref UniffiRustCallStatus _status) =>
{

    // notebookId and name are required, while parentId and color are optional. All four are
    // strings, so a reordering goes unnoticed by the types. As in CreatePage, the result is lifted
    // as a string.
    return _UniFFILib.uniffi_nv_core_fn_method_core_create_section(
        thisPtr, FfiConverterString.INSTANCE.Lower(notebookId),FfiConverterString.INSTANCE.Lower(name),FfiConverterOptionalString.INSTANCE.Lower(parentId),FfiConverterOptionalString.INSTANCE.Lower(color),
        ref _status);
}))));public bool RestoreTask(string taskId) => CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<sbyte, CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallFunc<sbyte>((ref UniffiRustCallStatus _status) =>
{

    // The native result arrives as an sbyte, and FfiConverterBoolean lifts that byte into the bool
    // this method returns.
    return _UniFFILib.uniffi_nv_core_fn_method_core_restore_task(
        thisPtr, FfiConverterString.INSTANCE.Lower(taskId),
        ref _status);
}))));public Task? TaskError() => CallWithPointer(thisPtr => FfiConverterOptionalTypeTask.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>(new _UniffiHelpers.RustCallFunc<RustBuffer>((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_task_error(
        thisPtr,
        ref _status))
)));public uint SendTaskChanges() => CallWithPointer(thisPtr => FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCall<uint>(new _UniffiHelpers.RustCallFunc<uint>((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_send_task_changes(
        thisPtr,
        ref _status))
)));public uint UnsentTaskChanges() => CallWithPointer(thisPtr => FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCall<uint>(new _UniffiHelpers.RustCallFunc<uint>((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_unsent_task_changes(
        thisPtr,
        ref _status))
)));public ConnectedApp[] ConnectedApps() => CallWithPointer(thisPtr => FfiConverterSequenceTypeConnectedApp.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>(new _UniffiHelpers.RustCallFunc<RustBuffer>((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_connected_apps(
        thisPtr,
        ref _status))
)));public void DisconnectApp(string clientId) => CallWithPointer(thisPtr =>
{
// TaskError, SendTaskChanges, UnsentTaskChanges and ConnectedApps just above call RustCall with no
// CoreError handler. This void method instead passes the handler to the action overload of
// RustCallWithError. The lambda returns no value, so there is nothing to lift.
_UniffiHelpers.RustCallWithError<CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallAction((ref UniffiRustCallStatus _status) =>
{
 // The lowered clientId is the only argument after the handle.
 _UniFFILib.uniffi_nv_core_fn_method_core_disconnect_app(thisPtr, FfiConverterString.INSTANCE.Lower(clientId), ref _status);
}));
});public Task SetTaskTitle(string taskId, string title) => CallWithPointer(thisPtr => FfiConverterTypeTask.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallFunc<RustBuffer>((ref UniffiRustCallStatus _status) =>
{

    // Task here is the record type that FfiConverterTypeTask lifts from the returned RustBuffer,
    // the same type TaskError returns as optional. The method itself runs synchronously. Both
    // taskId and title are required strings.
    return _UniFFILib.uniffi_nv_core_fn_method_core_set_task_title(
        thisPtr, FfiConverterString.INSTANCE.Lower(taskId),FfiConverterString.INSTANCE.Lower(title),
        ref _status);
}))));public void DisableCalendarFeed() => CallWithPointer(thisPtr =>
{
// No argument is lowered beyond the handle, yet errors still come back through the CoreError
// handler as with the other void calls.
_UniffiHelpers.RustCallWithError<CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallAction((ref UniffiRustCallStatus _status) =>
{
 _UniFFILib.uniffi_nv_core_fn_method_core_disable_calendar_feed(thisPtr, ref _status);
}));
});public SnoozeResult SnoozeReminder(string snoozeToken, string option) => CallWithPointer(thisPtr => FfiConverterTypeSnoozeResult.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallFunc<RustBuffer>((ref UniffiRustCallStatus _status) =>
{

    // snoozeToken and option are both required strings and are lowered without any check in this
    // method, so whatever the caller passes reaches the native function unchanged.
    return _UniFFILib.uniffi_nv_core_fn_method_core_snooze_reminder(
        thisPtr, FfiConverterString.INSTANCE.Lower(snoozeToken),FfiConverterString.INSTANCE.Lower(option),
        ref _status);
}))));public void RegisterPushDevice(string token, string platform) => CallWithPointer(thisPtr =>
{
// token and platform are forwarded as two required strings. UnregisterPushDevice below takes only
// the token.
_UniffiHelpers.RustCallWithError<CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallAction((ref UniffiRustCallStatus _status) =>
{
 _UniFFILib.uniffi_nv_core_fn_method_core_register_push_device(thisPtr, FfiConverterString.INSTANCE.Lower(token),FfiConverterString.INSTANCE.Lower(platform), ref _status);
}));
});public void UnregisterPushDevice(string token) => CallWithPointer(thisPtr =>
{
// Only the token is lowered, so nothing in this call carries the platform that RegisterPushDevice
// sent.
_UniffiHelpers.RustCallWithError<CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallAction((ref UniffiRustCallStatus _status) =>
{
 _UniFFILib.uniffi_nv_core_fn_method_core_unregister_push_device(thisPtr, FfiConverterString.INSTANCE.Lower(token), ref _status);
}));
});public TemplateInfo[] Templates(string workspaceId) => CallWithPointer(thisPtr => FfiConverterSequenceTypeTemplateInfo.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallFunc<RustBuffer>((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_templates(
        thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId),
        ref _status))
)));public TemplateInfo SavePageAsTemplate(string pageId, string name, string? icon, string contentJson, string kind, TemplateSectionScope[]? sections) => CallWithPointer(thisPtr => FfiConverterTypeTemplateInfo.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallFunc<RustBuffer>((ref UniffiRustCallStatus _status) =>
{

    // Templates, just above, lifts its RustBuffer into a TemplateInfo array with
    // FfiConverterSequenceTypeTemplateInfo. Here six arguments follow thisPtr. A null sections
    // array is lowered as absent, while an empty array is lowered as a present but empty sequence.
    // contentJson is passed as a plain string and is not parsed on this side.
    return _UniFFILib.uniffi_nv_core_fn_method_core_save_page_as_template(
        thisPtr, FfiConverterString.INSTANCE.Lower(pageId),FfiConverterString.INSTANCE.Lower(name),FfiConverterOptionalString.INSTANCE.Lower(icon),FfiConverterString.INSTANCE.Lower(contentJson),FfiConverterString.INSTANCE.Lower(kind),FfiConverterOptionalSequenceTypeTemplateSectionScope.INSTANCE.Lower(sections),
        ref _status);
}))));public TemplateInfo UpdateTemplate(string id, string? name, string? icon, TemplateSectionScope[]? sections) => CallWithPointer(thisPtr => FfiConverterTypeTemplateInfo.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallFunc<RustBuffer>((ref UniffiRustCallStatus _status) =>
{

    // Every argument except id is optional, and each null is lowered as absent. For example,
    // UpdateTemplate("t1", null, null, null) still sends all four values, with name, icon and
    // sections marked absent.
    return _UniFFILib.uniffi_nv_core_fn_method_core_update_template(
        thisPtr, FfiConverterString.INSTANCE.Lower(id),FfiConverterOptionalString.INSTANCE.Lower(name),FfiConverterOptionalString.INSTANCE.Lower(icon),FfiConverterOptionalSequenceTypeTemplateSectionScope.INSTANCE.Lower(sections),
        ref _status);
}))));public void DeleteTemplate(string id) => CallWithPointer(thisPtr =>
{
// The handler is the same CoreError one used by the other void calls, and only the lowered id
// follows the handle.
_UniffiHelpers.RustCallWithError<CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallAction((ref UniffiRustCallStatus _status) =>
{
 _UniFFILib.uniffi_nv_core_fn_method_core_delete_template(thisPtr, FfiConverterString.INSTANCE.Lower(id), ref _status);
}));
});public TemplateContent UseTemplate(string templateId, string pageId) => CallWithPointer(thisPtr => FfiConverterTypeTemplateContent.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallFunc<RustBuffer>((ref UniffiRustCallStatus _status) =>
{

    // A TemplateContent is lifted from the returned RustBuffer. templateId is lowered before
    // pageId, and both are plain strings, so passing them swapped would go unnoticed by the types.
    return _UniFFILib.uniffi_nv_core_fn_method_core_use_template(
        thisPtr, FfiConverterString.INSTANCE.Lower(templateId),FfiConverterString.INSTANCE.Lower(pageId),
        ref _status);
}))));public TemplateContent? ClaimPendingTemplate(string pageId, bool discard) => CallWithPointer(thisPtr => FfiConverterOptionalTypeTemplateContent.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallFunc<RustBuffer>((ref UniffiRustCallStatus _status) =>
{

    // discard is lowered by FfiConverterBoolean. The result is lifted by
    // FfiConverterOptionalTypeTemplateContent, so this method can return null, whereas
    // UseTemplate's converter has no absent case.
    return _UniFFILib.uniffi_nv_core_fn_method_core_claim_pending_template(
        thisPtr, FfiConverterString.INSTANCE.Lower(pageId),FfiConverterBoolean.INSTANCE.Lower(discard),
        ref _status);
}))));public CreatedPage CreatePageFromTemplate(string sectionId, string? title, string? template) => CallWithPointer(thisPtr => FfiConverterTypeCreatedPage.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallFunc<RustBuffer>((ref UniffiRustCallStatus _status) =>
{

    // title and template are both optional strings. The result is a CreatedPage record rather than
    // the bare string that CreatePage returns.
    return _UniFFILib.uniffi_nv_core_fn_method_core_create_page_from_template(
        thisPtr, FfiConverterString.INSTANCE.Lower(sectionId),FfiConverterOptionalString.INSTANCE.Lower(title),FfiConverterOptionalString.INSTANCE.Lower(template),
        ref _status);
}))));public SectionDefaultTemplate[] SectionDefaultTemplates(string workspaceId) => CallWithPointer(thisPtr => FfiConverterSequenceTypeSectionDefaultTemplate.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallFunc<RustBuffer>((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_section_default_templates(
        thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId),
        ref _status))
)));public void SetSectionDefaultTemplate(string sectionId, DefaultTemplateChoice choice) => CallWithPointer(thisPtr =>
{
// SectionDefaultTemplates, just above, lifts its result with
// FfiConverterSequenceTypeSectionDefaultTemplate and reports errors as CoreException. Here choice
// is lowered by FfiConverterTypeDefaultTemplateChoice after sectionId.
_UniffiHelpers.RustCallWithError<CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallAction((ref UniffiRustCallStatus _status) =>
{
 _UniFFILib.uniffi_nv_core_fn_method_core_set_section_default_template(thisPtr, FfiConverterString.INSTANCE.Lower(sectionId),FfiConverterTypeDefaultTemplateChoice.INSTANCE.Lower(choice), ref _status);
}));
});public TrashedPage[]? CachedTrashedPages(string workspaceId) => CallWithPointer(thisPtr => FfiConverterOptionalSequenceTypeTrashedPage.INSTANCE.Lift(_UniffiHelpers.RustCall<RustBuffer>(new _UniffiHelpers.RustCallFunc<RustBuffer>((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_core_cached_trashed_pages(
        thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId),
        ref _status))
)));public string CopyPage(string pageId, string? sectionId, string? title) => CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallFunc<RustBuffer>((ref UniffiRustCallStatus _status) =>
{

    // CachedTrashedPages, just above, uses RustCall with no CoreError handler and lifts through
    // FfiConverterOptionalSequenceTypeTrashedPage, so it can return null as well as an array.
    // CopyPage itself takes optional sectionId and title, each lowered as absent when null, and
    // returns a string.
    return _UniFFILib.uniffi_nv_core_fn_method_core_copy_page(
        thisPtr, FfiConverterString.INSTANCE.Lower(pageId),FfiConverterOptionalString.INSTANCE.Lower(sectionId),FfiConverterOptionalString.INSTANCE.Lower(title),
        ref _status);
}))));public string CopySection(string sectionId, string? notebookId, string? name) => CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallFunc<RustBuffer>((ref UniffiRustCallStatus _status) =>
{

    // This follows the same shape as CopyPage one level up. sectionId is required, notebookId and
    // name are optional, and the result is lifted as a string.
    return _UniFFILib.uniffi_nv_core_fn_method_core_copy_section(
        thisPtr, FfiConverterString.INSTANCE.Lower(sectionId),FfiConverterOptionalString.INSTANCE.Lower(notebookId),FfiConverterOptionalString.INSTANCE.Lower(name),
        ref _status);
}))));public Trashed DeletePage(string pageId) => CallWithPointer(thisPtr => FfiConverterTypeTrashed.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallFunc<RustBuffer>((ref UniffiRustCallStatus _status) =>
{

    // Like DeleteNotebook and DeleteSection, the RustBuffer result is lifted by
    // FfiConverterTypeTrashed.
    return _UniFFILib.uniffi_nv_core_fn_method_core_delete_page(
        thisPtr, FfiConverterString.INSTANCE.Lower(pageId),
        ref _status);
}))));public Trashed DeleteSection(string sectionId) => CallWithPointer(thisPtr => FfiConverterTypeTrashed.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<RustBuffer, CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallFunc<RustBuffer>((ref UniffiRustCallStatus _status) =>
{

    return _UniFFILib.uniffi_nv_core_fn_method_core_delete_section(
        thisPtr, FfiConverterString.INSTANCE.Lower(sectionId),
        ref _status);
}))));public uint EmptyTrash(string workspaceId) => CallWithPointer(thisPtr => FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCallWithError<uint, CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallFunc<uint>((ref UniffiRustCallStatus _status) =>
{

    // The native function returns a uint directly, so RustCallWithError is instantiated with uint
    // and FfiConverterUInt32 lifts it with no RustBuffer involved, unlike the Trashed results
    // above.
    return _UniFFILib.uniffi_nv_core_fn_method_core_empty_trash(
        thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId),
        ref _status);
}))));public void DeleteForever(string workspaceId, TrashKind kind, string id) => CallWithPointer(thisPtr =>
{
// kind is lowered by FfiConverterTypeTrashKind and sits between workspaceId and id, so the three
// values must keep that positional order.
_UniffiHelpers.RustCallWithError<CoreException>((CallStatusErrorHandler<CoreException>)FfiConverterTypeCoreError.INSTANCE, new _UniffiHelpers.RustCallAction((ref UniffiRustCallStatus _status) =>
{
 _UniFFILib.uniffi_nv_core_fn_method_core_delete_forever(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId),FfiConverterTypeTrashKind.INSTANCE.Lower(kind),FfiConverterString.INSTANCE.Lower(id), ref _status);
}));
});}
}
