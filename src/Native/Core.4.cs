namespace Jalrivio.Native;

public partial class Core {




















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
