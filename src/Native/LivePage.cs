/*
 * Wraps a native page object held through a 64-bit handle and exposes its operations as C#
 * methods, each of which runs through CallWithPointer. A call counter starts at 1 for the
 * instance's own hold, goes up for every call in flight and comes down when that call ends.
 * Destroy drops the own hold once, and whichever decrement brings the counter to zero frees the
 * native handle. Every method lowers its arguments with converter instances, passes a cloned
 * handle to the matching native function inside a status-carrying call, and lifts the result back.
 * Once the counter is zero, new calls throw ObjectDisposedException.
 */
namespace Jalrivio.Native;

#pragma warning disable 8981, IDE1006 // Name which starts with lowercase or digit

using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

using System.Diagnostics.CodeAnalysis;



/// <summary>
/// Without Dispose, the native handle is released only when the finalizer runs, and only if no call
/// is still holding the counter.
/// </summary>
public class LivePage: ILivePage, IDisposable
{
    /// <summary>
    /// The handle given to the clone and free functions. Native methods never receive this value
    /// directly, only the clone made from it.
    /// </summary>
    protected ulong pointer;
    /// <summary>
    /// Stays 0 until the first Destroy swaps it to 1. It is an int so that
    /// Interlocked.CompareExchange can act on it.
    /// </summary>
    private int _wasDestroyed = 0;
    /// <summary>
    /// Starts at 1 for the instance's own hold, and each in-flight call adds 1. Zero means freed
    /// and is final, because IncrementCallCounter refuses to raise the counter from 0.
    /// </summary>
    private long _callCounter = 1;

    /// <summary>
    /// Takes over the given handle without cloning it. The starting count of 1 stands for this one
    /// hold.
    /// </summary>
    public LivePage(ulong pointer)
    {
        this.pointer = pointer;
    }

    /// <summary>
    /// Backstop for when Dispose is never called. Destroy's flag turns it into a no-op if Destroy
    /// already ran.
    /// </summary>
    ~LivePage()
    {
        Destroy();
    }

    /// <summary>
    /// Hands the stored handle to the native free function inside a status-carrying call. It runs
    /// at most once per instance, since the counter can reach zero only once.
    /// </summary>
    protected void FreeRustArcPtr()
    {
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) =>
        {
            _UniFFILib.uniffi_nv_core_fn_free_livepage(
                pointer,
                ref status
            );
        });
    }

    /// <summary>
    /// Gets a handle derived from the stored one from the native clone function. CallWithPointer
    /// passes this cloned value, not the stored pointer, to each native method.
    /// </summary>
    protected ulong CloneRustArcPtr()
    {
        return _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) =>
        {
            return _UniFFILib.uniffi_nv_core_fn_clone_livepage(pointer, ref status);
        });
    }

    /// <summary>
    /// Releases the instance's own hold only once. The compare-exchange lets just the first caller,
    /// on any thread, go on to decrement. If a call is in flight, e.g. counter 2 → 1, nothing is
    /// freed yet, and that call's own decrement later takes it to 0 and frees.
    /// </summary>
    public void Destroy()
    {
        // Per https://github.com/mozilla/uniffi-rs/blob/40305934c24c3a92f43b455fad991eb9889a9c43/uniffi_bindgen/src/bindings/kotlin/templates/ObjectTemplate.kt
        if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0)
        {
            // Zero here means no call is holding the handle, so it is freed right away.
            if (Interlocked.Decrement(ref _callCounter) == 0)
            {
                FreeRustArcPtr();
            }
        }
    }


    public void Dispose()
    {
        Destroy();
        // Destroy has already run, so finalization is skipped. A later finalizer run would be
        // ignored anyway because of the flag.
        GC.SuppressFinalize(this);
    }


    /// <summary>
    /// Lock-free increment that never raises the counter from zero, so a freed handle cannot be
    /// brought back into use.
    /// </summary>
    private void IncrementCallCounter()
    {
        // Per https://github.com/mozilla/uniffi-rs/blob/d7df8ac3c659fb72ce367ddc2d94bb0899df91b9/uniffi_bindgen/src/bindings/kotlin/templates/ObjectRuntime.kt#L31
        long currentBytes;
        // Retries when another thread changes the counter between the read and the
        // compare-exchange. Example: this thread reads 2, another call ends and leaves 1, so the
        // swap fails; the loop re-reads 1 and stores 2.
        do
        {
            currentBytes = Interlocked.Read(ref _callCounter);
            // Zero means the native handle has already been freed.
            if (currentBytes == 0)
            {
                throw new System.ObjectDisposedException(String.Format("'{0}' object has already been destroyed",
                    this.GetType().Name));
            }
            // Checked before adding so that currentBytes + 1 can never wrap to a negative value.
            if (currentBytes == long.MaxValue)
            {
                throw new System.OverflowException(String.Format("'{0}' call counter would overflow",
                    this.GetType().Name));
            }
        } while (Interlocked.CompareExchange(ref _callCounter, currentBytes + 1, currentBytes) != currentBytes);
    }

    /// <summary>
    /// Must pair with a successful IncrementCallCounter. If Destroy ran while the call was active,
    /// this is the decrement that reaches zero and frees the handle.
    /// </summary>
    private void DecrementCallCounter()
    {
        if (Interlocked.Decrement(ref _callCounter) == 0)
        {
            FreeRustArcPtr();
        }
    }

    /// <summary>
    /// Holds a count for the whole action, so a Destroy on another thread cannot free the handle
    /// mid-call. If IncrementCallCounter throws, the try is never entered and nothing is
    /// decremented. If the clone or the action throws, finally still gives the count back.
    /// </summary>
    internal void CallWithPointer(Action<ulong> action)
    {
        IncrementCallCounter();
        try
        {
            // The action gets the cloned handle, so every native method call is made with a fresh
            // clone.
            action(CloneRustArcPtr());
        }
        finally
        {
            DecrementCallCounter();
        }
    }

    /// <summary>
    /// Same counting as the Action overload. The lambda lifts the result before finally decrements,
    /// so a concurrent Destroy cannot free the handle while the result is being converted.
    /// </summary>
    internal T CallWithPointer<T>(Func<ulong, T> func)
    {
        IncrementCallCounter();
        try
        {
            return func(CloneRustArcPtr());
        }
        finally
        {
            DecrementCallCounter();
        }
    }

    /// <summary>
    /// Lowers the id array and lifts one string. It uses the error-aware call with the box error
    /// converter, while CanvasTemplateJson uses the plain call.
    /// </summary>
    public string BoxesJson(string[] boxIds) =>
        CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
    FfiConverterTypeBoxError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_boxes_json(
        thisPtr,
        FfiConverterSequenceString.INSTANCE.Lower(boxIds),
        ref _status)
)));
    /// <summary>
    /// Passes only the handle, through the plain status call with no error converter.
    /// </summary>
    public string CanvasTemplateJson() =>
        CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_canvas_template_json(
        thisPtr,
        ref _status)
)));
    /// <summary>
    /// Same argument shape as BoxesJson, but the result is lifted as a string array instead of a
    /// single string.
    /// </summary>
    public string[] DuplicateBoxes(string[] boxIds) =>
        CallWithPointer((thisPtr) => FfiConverterSequenceString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
    FfiConverterTypeBoxError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_duplicate_boxes(
        thisPtr,
        FfiConverterSequenceString.INSTANCE.Lower(boxIds),
        ref _status)
)));
    /// <summary>
    /// The optional-double converter lowers the nullable y, so null reaches the native side as an
    /// absent value rather than a number.
    /// </summary>
    public MarkdownImported ImportMarkdownFile(string markdown, bool namePage, double? y) =>
        CallWithPointer((thisPtr) => FfiConverterTypeMarkdownImported.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
    FfiConverterTypeBoxError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_import_markdown_file(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(markdown),
        FfiConverterBoolean.INSTANCE.Lower(namePage),
        FfiConverterOptionalDouble.INSTANCE.Lower(y),
        ref _status)
)));
    /// <summary>
    /// The four strings are lowered in declaration order. Reordering them here would misalign them
    /// with the native function's argument positions.
    /// </summary>
    public string[] InsertTemplateContent(string contentJson, string kind, string date, string time) =>
        CallWithPointer((thisPtr) => FfiConverterSequenceString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
    FfiConverterTypeBoxError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_insert_template_content(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(contentJson),
        FfiConverterString.INSTANCE.Lower(kind),
        FfiConverterString.INSTANCE.Lower(date),
        FfiConverterString.INSTANCE.Lower(time),
        ref _status)
)));
    /// <summary>
    /// atX and atY are each optional on their own. taskMap goes through the string-to-string
    /// dictionary converter.
    /// </summary>
    public string[] PasteBoxes(string json, double? atX, double? atY, Dictionary<string, string> taskMap) =>
        CallWithPointer((thisPtr) => FfiConverterSequenceString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
    FfiConverterTypeBoxError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_paste_boxes(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(json),
        FfiConverterOptionalDouble.INSTANCE.Lower(atX),
        FfiConverterOptionalDouble.INSTANCE.Lower(atY),
        FfiConverterDictionaryStringString.INSTANCE.Lower(taskMap),
        ref _status)
)));
    /// <summary>
    /// Lowers the id and returns the double lifted from the native result.
    /// </summary>
    public double BringToFront(string id) =>
        CallWithPointer((thisPtr) => FfiConverterDouble.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
    FfiConverterTypeBoxError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_bring_to_front(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(id),
        ref _status)
)));
    /// <summary>
    /// Returns the lifted string. CreateBoxWithId takes an id from the caller and returns nothing.
    /// </summary>
    public string CreateBox(double x, double y, double w, double z) =>
        CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
    FfiConverterTypeBoxError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_create_box(
        thisPtr,
        FfiConverterDouble.INSTANCE.Lower(x),
        FfiConverterDouble.INSTANCE.Lower(y),
        FfiConverterDouble.INSTANCE.Lower(w),
        FfiConverterDouble.INSTANCE.Lower(z),
        ref _status)
)));
    /// <summary>
    /// No Lift here: the error-aware call's result is not converted, and the method returns
    /// nothing.
    /// </summary>
    public void CreateBoxWithId(string id, double x, double y, double w, double z) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(
    FfiConverterTypeBoxError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_create_box_with_id(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(id),
        FfiConverterDouble.INSTANCE.Lower(x),
        FfiConverterDouble.INSTANCE.Lower(y),
        FfiConverterDouble.INSTANCE.Lower(w),
        FfiConverterDouble.INSTANCE.Lower(z),
        ref _status)
));
    /// <summary>
    /// Same call shape as DeleteBoxWithContent. The two differ only in which native function
    /// receives the id.
    /// </summary>
    public void DeleteBox(string id) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(
    FfiConverterTypeBoxError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_delete_box(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(id),
        ref _status)
));
    public void DeleteBoxWithContent(string id) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(
    FfiConverterTypeBoxError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_delete_box_with_content(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(id),
        ref _status)
));
    /// <summary>
    /// Lowers the id and then x and y, in that order.
    /// </summary>
    public void MoveBox(string id, double x, double y) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(
    FfiConverterTypeBoxError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_move_box(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(id),
        FfiConverterDouble.INSTANCE.Lower(x),
        FfiConverterDouble.INSTANCE.Lower(y),
        ref _status)
));
    /// <summary>
    /// Only w is passed, with no second size argument.
    /// </summary>
    public void ResizeBox(string id, double w) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(
    FfiConverterTypeBoxError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_resize_box(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(id),
        FfiConverterDouble.INSTANCE.Lower(w),
        ref _status)
));
    /// <summary>
    /// Both settings are nullable and lowered by the optional-string converter, so either one can
    /// be null independently. Returns the lifted boolean.
    /// </summary>
    public bool SetPageSettings(string? color, string? rules) =>
        CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
    FfiConverterTypeBoxError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_set_page_settings(
        thisPtr,
        FfiConverterOptionalString.INSTANCE.Lower(color),
        FfiConverterOptionalString.INSTANCE.Lower(rules),
        ref _status)
)));
    /// <summary>
    /// Uses the plain status call, as do the cursor and presence methods below.
    /// </summary>
    public void AnnouncePresence(bool canEdit) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_announce_presence(
        thisPtr,
        FfiConverterBoolean.INSTANCE.Lower(canEdit),
        ref _status)
));
    /// <summary>
    /// The only method here that uses the core error converter. The update bytes go through the
    /// byte-array converter.
    /// </summary>
    public void ApplyUpdate(byte[] update) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCallWithError(
    FfiConverterTypeCoreError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_apply_update(
        thisPtr,
        FfiConverterByteArray.INSTANCE.Lower(update),
        ref _status)
));
    public void ClearLocalCursor() =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_clear_local_cursor(
        thisPtr,
        ref _status)
));
    /// <summary>
    /// Runs a counted native call only. It does not touch _wasDestroyed or the instance's own hold,
    /// so Dispose is still needed to free the handle.
    /// </summary>
    public void Close() =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_close(
        thisPtr,
        ref _status)
));
    /// <summary>
    /// Lifts bytes with the same byte-array converter that ApplyUpdate lowers with.
    /// </summary>
    public byte[] Document() =>
        CallWithPointer((thisPtr) => FfiConverterByteArray.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_document(
        thisPtr,
        ref _status)
)));
    /// <summary>
    /// Lifts a PageInfo record from a plain call.
    /// </summary>
    public PageInfo Info() =>
        CallWithPointer((thisPtr) => FfiConverterTypePageInfo.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_info(
        thisPtr,
        ref _status)
)));
    public string PageId() =>
        CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_page_id(
        thisPtr,
        ref _status)
)));
    /// <summary>
    /// Returns a string array lifted from a plain call.
    /// </summary>
    public string[] Presence() =>
        CallWithPointer((thisPtr) => FfiConverterSequenceString.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_presence(
        thisPtr,
        ref _status)
)));
    /// <summary>
    /// Lifts a sequence of BoxCursor records.
    /// </summary>
    public BoxCursor[] RemoteCursors() =>
        CallWithPointer((thisPtr) => FfiConverterSequenceTypeBoxCursor.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_remote_cursors(
        thisPtr,
        ref _status)
)));
    /// <summary>
    /// anchor and head are lowered as unsigned 32-bit values. ClearLocalCursor takes no arguments
    /// at all.
    /// </summary>
    public void SetLocalCursor(string boxId, uint anchor, uint head) =>
        CallWithPointer((thisPtr) => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_set_local_cursor(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(boxId),
        FfiConverterUInt32.INSTANCE.Lower(anchor),
        FfiConverterUInt32.INSTANCE.Lower(head),
        ref _status)
));
    /// <summary>
    /// Returns an unsigned count lifted by the UInt32 converter.
    /// </summary>
    public uint UnsentUpdates() =>
        CallWithPointer((thisPtr) => FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_unsent_updates(
        thisPtr,
        ref _status)
)));

    /// <summary>
    /// The result goes through the optional converter, so null is a possible return. This and the
    /// other ink methods that can fail use the ink error converter.
    /// </summary>
    public InkStrokeInfo? AddInkStroke(InkStrokeBuilder builder) =>
        CallWithPointer((thisPtr) => FfiConverterOptionalTypeInkStrokeInfo.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
    FfiConverterTypeInkError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_add_ink_stroke(
        thisPtr,
        FfiConverterTypeInkStrokeBuilder.INSTANCE.Lower(builder),
        ref _status)
)));
    /// <summary>
    /// Each stroke setting is lowered separately. tool is a single byte and samples is passed as
    /// one flat double sequence.
    /// </summary>
    public InkStrokeInfo? AddInkStrokeFromSamples(byte tool, uint color, float width, bool pressure, bool tilt, double[] samples) =>
        CallWithPointer((thisPtr) => FfiConverterOptionalTypeInkStrokeInfo.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
    FfiConverterTypeInkError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_add_ink_stroke_from_samples(
        thisPtr,
        FfiConverterUInt8.INSTANCE.Lower(tool),
        FfiConverterUInt32.INSTANCE.Lower(color),
        FfiConverterFloat.INSTANCE.Lower(width),
        FfiConverterBoolean.INSTANCE.Lower(pressure),
        FfiConverterBoolean.INSTANCE.Lower(tilt),
        FfiConverterSequenceDouble.INSTANCE.Lower(samples),
        ref _status)
)));
    /// <summary>
    /// Lowers the id array and returns a string array.
    /// </summary>
    public string[] DeleteInkStrokes(string[] ids) =>
        CallWithPointer((thisPtr) => FfiConverterSequenceString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
    FfiConverterTypeInkError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_delete_ink_strokes(
        thisPtr,
        FfiConverterSequenceString.INSTANCE.Lower(ids),
        ref _status)
)));
    /// <summary>
    /// track is a flat float sequence. The radius and the partial flag are lowered as given, and
    /// the result is lifted into an InkEraseResult.
    /// </summary>
    public InkEraseResult EraseInk(float[] track, float radius, bool partial) =>
        CallWithPointer((thisPtr) => FfiConverterTypeInkEraseResult.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
    FfiConverterTypeInkError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_erase_ink(
        thisPtr,
        FfiConverterSequenceFloat.INSTANCE.Lower(track),
        FfiConverterFloat.INSTANCE.Lower(radius),
        FfiConverterBoolean.INSTANCE.Lower(partial),
        ref _status)
)));
    /// <summary>
    /// InkCanRedo and InkCanUndo use the plain call, while InkRedo and InkUndo use the ink error
    /// converter.
    /// </summary>
    public bool InkCanRedo() =>
        CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_ink_can_redo(
        thisPtr,
        ref _status)
)));
    public bool InkCanUndo() =>
        CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_ink_can_undo(
        thisPtr,
        ref _status)
)));
    /// <summary>
    /// polygon is a flat float sequence, and minFraction is passed unchanged.
    /// </summary>
    public string[] InkHitLasso(float[] polygon, float minFraction) =>
        CallWithPointer((thisPtr) => FfiConverterSequenceString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
    FfiConverterTypeInkError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_ink_hit_lasso(
        thisPtr,
        FfiConverterSequenceFloat.INSTANCE.Lower(polygon),
        FfiConverterFloat.INSTANCE.Lower(minFraction),
        ref _status)
)));
    /// <summary>
    /// Same shape as EraseInk without the partial flag. It returns ids as a string array.
    /// </summary>
    public string[] InkHitPath(float[] track, float radius) =>
        CallWithPointer((thisPtr) => FfiConverterSequenceString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
    FfiConverterTypeInkError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_ink_hit_path(
        thisPtr,
        FfiConverterSequenceFloat.INSTANCE.Lower(track),
        FfiConverterFloat.INSTANCE.Lower(radius),
        ref _status)
)));
    /// <summary>
    /// Lowers x, y and radius in order and returns the ids that were hit.
    /// </summary>
    public string[] InkHitPoint(float x, float y, float radius) =>
        CallWithPointer((thisPtr) => FfiConverterSequenceString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
    FfiConverterTypeInkError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_ink_hit_point(
        thisPtr,
        FfiConverterFloat.INSTANCE.Lower(x),
        FfiConverterFloat.INSTANCE.Lower(y),
        FfiConverterFloat.INSTANCE.Lower(radius),
        ref _status)
)));
    /// <summary>
    /// Unlike the hit-test methods, uses the plain call with no error converter and lifts a float
    /// sequence for the given id.
    /// </summary>
    public float[] InkOutline(string id) =>
        CallWithPointer((thisPtr) => FfiConverterSequenceFloat.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_ink_outline(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(id),
        ref _status)
)));
    /// <summary>
    /// Returns a lifted boolean from the error-aware ink call.
    /// </summary>
    public bool InkRedo() =>
        CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
    FfiConverterTypeInkError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_ink_redo(
        thisPtr,
        ref _status)
)));
    /// <summary>
    /// Lifts a non-nullable array of stroke records, while AddInkStroke's result can be null.
    /// </summary>
    public InkStrokeInfo[] InkStrokes() =>
        CallWithPointer((thisPtr) => FfiConverterSequenceTypeInkStrokeInfo.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_ink_strokes(
        thisPtr,
        ref _status)
)));
    public bool InkUndo() =>
        CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
    FfiConverterTypeInkError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_ink_undo(
        thisPtr,
        ref _status)
)));
    /// <summary>
    /// dx and dy are passed as given, and the result is lifted as InkMovedStroke records.
    /// </summary>
    public InkMovedStroke[] MoveInkStrokes(string[] ids, float dx, float dy) =>
        CallWithPointer((thisPtr) => FfiConverterSequenceTypeInkMovedStroke.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
    FfiConverterTypeInkError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_move_ink_strokes(
        thisPtr,
        FfiConverterSequenceString.INSTANCE.Lower(ids),
        FfiConverterFloat.INSTANCE.Lower(dx),
        FfiConverterFloat.INSTANCE.Lower(dy),
        ref _status)
)));

    /// <summary>
    /// Lowers one InkEdit record and returns a string array.
    /// </summary>
    public string[] CommitInkEdit(InkEdit edit) =>
        CallWithPointer((thisPtr) => FfiConverterSequenceString.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
    FfiConverterTypeInkError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_commit_ink_edit(
        thisPtr,
        FfiConverterTypeInkEdit.INSTANCE.Lower(edit),
        ref _status)
)));
    /// <summary>
    /// Lifts an InkPageModel from a plain call.
    /// </summary>
    public InkPageModel InkModel() =>
        CallWithPointer((thisPtr) => FfiConverterTypeInkPageModel.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_ink_model(
        thisPtr,
        ref _status)
)));
    /// <summary>
    /// Page-level counterparts of InkCanRedo and InkCanUndo, both going through the plain call.
    /// </summary>
    public bool CanRedo() =>
        CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_can_redo(
        thisPtr,
        ref _status)
)));
    public bool CanUndo() =>
        CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_can_undo(
        thisPtr,
        ref _status)
)));
    /// <summary>
    /// Lowers the EditorSession array with the sequence converter and returns a lifted boolean from
    /// a plain call.
    /// </summary>
    public bool LinkUndoSteps(EditorSession[] sessions) =>
        CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_link_undo_steps(
        thisPtr,
        FfiConverterSequenceTypeEditorSession.INSTANCE.Lower(sessions),
        ref _status)
)));
    /// <summary>
    /// Redo and Undo use the page undo error converter, separate from the converter used by the ink
    /// undo methods.
    /// </summary>
    public bool Redo() =>
        CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
    FfiConverterTypePageUndoError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_redo(
        thisPtr,
        ref _status)
)));
    public bool Undo() =>
        CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(_UniffiHelpers.RustCallWithError(
    FfiConverterTypePageUndoError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_undo(
        thisPtr,
        ref _status)
)));
    /// <summary>
    /// Lifts OutlineItem records. Like every method here, it throws ObjectDisposedException before
    /// any native call once the counter is zero.
    /// </summary>
    public OutlineItem[] Outline() =>
        CallWithPointer((thisPtr) => FfiConverterSequenceTypeOutlineItem.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_livepage_outline(
        thisPtr,
        ref _status)
)));
}
