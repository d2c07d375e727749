/*
 * Exposes Core's account, profile, notification and feedback operations by forwarding each one to
 * a native function. Every method follows one pattern. CallWithPointer supplies thisPtr, and each
 * argument is lowered by its FfiConverter. RustCallWithError then runs the native call with a
 * status that is checked against the CoreError converter. Any return value is lifted back into a
 * C# type. FfiConverterSequenceTypeQuietHours carries QuietHours lists across that boundary as a
 * big-endian count followed by each element.
 */
namespace Jalrivio.Native;

public partial class Core {




















    /// <summary>
    /// Nothing is lifted here, so success means only that no error came back through _status. The
    /// four nullable arguments go through the optional-string converter, so a null crosses as an
    /// absent value. kind and message use the required-string converter.
    /// </summary>
    public void ReportClientError(string kind, string message, string? stack, string? source, string? version, string? userAgent) {
        CallWithPointer(thisPtr =>
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_report_client_error(thisPtr, FfiConverterString.INSTANCE.Lower(kind), FfiConverterString.INSTANCE.Lower(message), FfiConverterOptionalString.INSTANCE.Lower(stack), FfiConverterOptionalString.INSTANCE.Lower(source), FfiConverterOptionalString.INSTANCE.Lower(version), FfiConverterOptionalString.INSTANCE.Lower(userAgent), ref _status)
            ));
    }

    /// <summary>
    /// Only page may be null; clientVersion and platform use the required-string converter. The
    /// FeedbackResult is lifted from the native reply.
    /// </summary>
    public FeedbackResult SendFeedback(string message, string? page, string clientVersion, string platform) {
        return CallWithPointer(thisPtr => FfiConverterTypeFeedbackResult.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_send_feedback(thisPtr, FfiConverterString.INSTANCE.Lower(message), FfiConverterOptionalString.INSTANCE.Lower(page), FfiConverterString.INSTANCE.Lower(clientVersion), FfiConverterString.INSTANCE.Lower(platform), ref _status)
            )));
    }

    /// <summary>
    /// start and end are not parsed on this side; they cross as plain strings. The QuietHours
    /// returned is lifted from the native answer rather than built from the arguments.
    /// </summary>
    public QuietHours SetQuietHours(string workspaceId, string start, string end) {
        return CallWithPointer(thisPtr => FfiConverterTypeQuietHours.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_set_quiet_hours(thisPtr, FfiConverterString.INSTANCE.Lower(workspaceId), FfiConverterString.INSTANCE.Lower(start), FfiConverterString.INSTANCE.Lower(end), ref _status)
            )));
    }

    /// <summary>
    /// The whole change record is lowered as one value. The NotificationSettings returned is lifted
    /// from the reply, not merged with change on this side.
    /// </summary>
    public NotificationSettings UpdateNotificationSettings(NotificationSettingsChange change) {
        return CallWithPointer(thisPtr => FfiConverterTypeNotificationSettings.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_update_notification_settings(thisPtr, FfiConverterTypeNotificationSettingsChange.INSTANCE.Lower(change), ref _status)
            )));
    }

    /// <summary>
    /// Both fields use the optional-string converter, so either may be null and crosses as an
    /// absent value.
    /// </summary>
    public User UpdateProfile(string? name, string? color) {
        return CallWithPointer(thisPtr => FfiConverterTypeUser.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_update_profile(thisPtr, FfiConverterOptionalString.INSTANCE.Lower(name), FfiConverterOptionalString.INSTANCE.Lower(color), ref _status)
            )));
    }

    /// <summary>The signed-in account as the service holds it.</summary>
    public User Profile() {
        return CallWithPointer(thisPtr => FfiConverterTypeUser.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_profile(thisPtr, ref _status)
            )));
    }

    /// <summary>The account's quiet hours, one window per workspace that has them.</summary>
    public QuietHours[] QuietHours() {
        // The list is lifted with FfiConverterSequenceTypeQuietHours below, so a zero count from
        // the native side yields an empty array.
        return CallWithPointer(thisPtr => FfiConverterSequenceTypeQuietHours.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_quiet_hours(thisPtr, ref _status)
            )));
    }

    public NotificationSettings NotificationSettings() {
        return CallWithPointer(thisPtr => FfiConverterTypeNotificationSettings.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_notification_settings(thisPtr, ref _status)
            )));
    }

    public bool IsServerAdmin() {
        // The answer is lifted with the Boolean converter. A failure comes back through the
        // CoreError error path rather than as false.
        return CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_is_server_admin(thisPtr, ref _status)
            )));
    }

    public LockedNotesStatus LockedNotesStatus() {
        return CallWithPointer(thisPtr => FfiConverterTypeLockedNotesStatus.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_locked_notes_status(thisPtr, ref _status)
            )));
    }

    /// <summary>
    /// Sends the verification mail again; true when the service answered with a development code
    /// instead of sending mail.
    /// </summary>
    public bool ResendVerification() {
        return CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_resend_verification(thisPtr, ref _status)
            )));
    }

    /// <summary>A new private calendar feed address; the old one stops working.</summary>
    public string ResetCalendarFeed() {
        return CallWithPointer(thisPtr => FfiConverterString.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_reset_calendar_feed(thisPtr, ref _status)
            )));
    }

    public TestNotificationResult SendTestNotification() {
        // Takes no arguments besides thisPtr. The TestNotificationResult is lifted from the native
        // reply.
        return CallWithPointer(thisPtr => FfiConverterTypeTestNotificationResult.INSTANCE.Lift(
            _UniffiHelpers.RustCallWithError(FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                _UniFFILib.uniffi_nv_core_fn_method_core_send_test_notification(thisPtr, ref _status)
            )));
    }
}

/// <summary>Same layout as the other record lists, with QuietHours elements.</summary>
class FfiConverterSequenceTypeQuietHours: FfiConverterRustBuffer<QuietHours[]> {
    public static FfiConverterSequenceTypeQuietHours INSTANCE = new FfiConverterSequenceTypeQuietHours();

    /// <summary>
    /// Reads a four-byte count, then that many QuietHours using the element converter, so the
    /// stream must be positioned at the count.
    /// </summary>
    public override QuietHours[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        // A zero count returns a new empty array without touching the element reader. A negative
        // count would make the array allocation below throw.
        if (length == 0) {
            return [];
        } else {
            var result = new QuietHours[length];
            Func<BigEndianStream, QuietHours> readFn = FfiConverterTypeQuietHours.INSTANCE.Read;
            for (int i = 0; i < length; i++) {
                result[i] = readFn(stream);
            }
            return result;
        }
    }

    /// <summary>
    /// Must agree with Write byte for byte: four bytes for the count plus each element's own size.
    /// For example, two windows of 20 and 24 bytes give 4 + 44 = 48.
    /// </summary>
    public override int AllocationSize(QuietHours[] value) {
        var sizeForLength = 4;
        // Null is sized as the count alone, matching the single zero count that Write emits for
        // null.
        if (value == null) {
            return sizeForLength;
        }

        Func<QuietHours, int> sizeFn = FfiConverterTypeQuietHours.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => sizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(QuietHours[] value, BigEndianStream stream) {
        // Null is written as a zero count, so it reads back as an empty array, not as null.
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        // The count goes first and the elements after it, the same order Read consumes them.
        stream.WriteInt(value.Length);
        Action<QuietHours, BigEndianStream> writeFn = FfiConverterTypeQuietHours.INSTANCE.Write;
        value.ForEach((item) => {
            writeFn(item, stream);
        });
    }
}
