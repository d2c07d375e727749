/*
 * Wraps a handle to a native editor session so C# callers can drive it through ordinary methods.
 * Every instance method goes through CallWithPointer. It raises a shared call counter, hands the
 * native function the value returned by the clone call, and lowers the counter again when the call
 * ends. The counter starts at one for the instance itself, and Destroy removes that one reference
 * a single time. Whichever decrement reaches zero frees the native object, so freeing waits for
 * calls already in flight. Arguments are lowered and results lifted through converter singletons,
 * and the static factories Open and OpenLive build new sessions from native constructor results.
 */
using System;
using System.Threading;

namespace Jalrivio.Native {
/// <summary>
/// Call Dispose or Destroy when finished with a session; otherwise nothing in this class frees the
/// native object until the finalizer runs.
/// </summary>
public class EditorSession: IEditorSession, IDisposable {
    /// <summary>
    /// Native handle set once by the constructor and never reassigned in the shown code. It is read
    /// only to free or clone, and is never passed directly to a method function.
    /// </summary>
    protected ulong pointer;
    /// <summary>
    /// Starts at 1, standing for the instance's own reference; each in-flight call adds 1 and
    /// Destroy removes the initial 1. Example: a call raises it 1 → 2, Destroy lowers it to 1, and
    /// the call's finally block takes it to 0 and frees the object.
    /// </summary>
    private long _callCounter = 1;
    /// <summary>
    /// 0 until Destroy first runs, then 1. It is an int so Interlocked.CompareExchange can flip it
    /// atomically, which lets exactly one caller remove the initial count.
    /// </summary>
    private int _wasDestroyed = 0;
    /// <summary>
    /// Takes over the given native pointer; because the counter already starts at 1, the new
    /// instance is callable at once.
    /// </summary>
    public EditorSession(ulong pointer
        ) {
        this.pointer = pointer;
    }

    // Destroys the Rust object backing this instance.
    ~EditorSession() {
        // Destroy is guarded by _wasDestroyed, so reaching it here after an explicit Destroy does
        // nothing further.
        Destroy();
    }

    /// <summary>
    /// Reached only when the counter drops to zero. IncrementCallCounter refuses to raise a zero
    /// counter, and Destroy removes its count only once, so this runs at most once per instance.
    /// </summary>
    protected void FreeRustArcPtr() {
        // The status struct is passed by ref so the native free function can report its outcome
        // back through the helper.
        _UniffiHelpers.RustCall( (ref UniffiRustCallStatus status) => {
    _UniFFILib.uniffi_nv_core_fn_free_editorsession(pointer, ref status);
});
    }

    /// <summary>
    /// Returns the native clone result for the stored pointer; CallWithPointer hands that value,
    /// rather than the field itself, to every method call.
    /// </summary>
    protected ulong CloneRustArcPtr() {
        return _UniffiHelpers.RustCall( (ref UniffiRustCallStatus _status) => {
    return _UniFFILib.uniffi_nv_core_fn_clone_editorsession(pointer, ref _status);
});
    }

        // Destroys the Rust object backing this instance.
    public void Destroy() {
        // Only allow a single call to this method.
        if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0) {
            // This decrement always matches the initial count of 1 given at creation time.
            if (Interlocked.Decrement(ref _callCounter) == 0L) {
                // Runs only if no call is in flight at this moment; otherwise the last finishing
                // call's DecrementCallCounter performs the free.
                FreeRustArcPtr();
            }
        }
    }

    /// <summary>
    /// Releases the native object now, or as soon as in-flight calls finish, instead of waiting for
    /// garbage collection.
    /// </summary>
    public void Dispose() {
        Destroy();
        // The finalizer would only call Destroy again, which the flag makes a no-op, so
        // finalization is suppressed.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Uses a compare-and-swap loop instead of Interlocked.Increment because the value must be
    /// checked before it is raised. A plain increment could lift a freed object's counter from 0 to
    /// 1 and let a call use a released pointer.
    /// </summary>
    private void IncrementCallCounter() {
        // Call counter is never allowed to go from 0 to anything
        // higher, since that would indicate potential use-after-free,
        // so we use this to make sure we're not increasing it if it's
        // disposed.
        long initialValue, incrementedValue;
        // Retries whenever another thread changed the counter between this read and the swap
        // below; each pass re-reads and re-checks both limits.
        do {
            initialValue = Interlocked.Read(ref _callCounter);
            // Zero means the native object has already been freed, so the call fails before any
            // pointer is cloned or used.
            if (initialValue == 0) {
                // GetType().Name reports the runtime type, so a subclass shows its own name in the
                // message.
                throw new ObjectDisposedException(String.Format("'{0}' object has already been destroyed", GetType().Name));
            } else if (initialValue == Int64.MaxValue) {
                // Getting to this situation would require calling a
                // method 9_223_372_036_854_775_807 times concurrently.
                throw new OverflowException(String.Format("'{0}' call counter would overflow", GetType().Name));
            }
            // Cannot overflow, since MaxValue was rejected above; the swap commits it only if the
            // counter still equals initialValue.
            incrementedValue = initialValue + 1;
        } while (Interlocked.CompareExchange(ref _callCounter, incrementedValue, initialValue) != initialValue);
    }

    /// <summary>
    /// Pairs one-for-one with IncrementCallCounter. Once Destroy has removed the initial count, the
    /// call that brings the counter to zero frees the object.
    /// </summary>
    private void DecrementCallCounter() {
        if (Interlocked.Decrement(ref _callCounter) == 0) {
            FreeRustArcPtr();
        }
    }

    /// <summary>
    /// Every void instance method funnels through here. The counter is raised before cloning, so a
    /// destroyed session throws ObjectDisposedException instead of cloning a freed pointer.
    /// </summary>
    internal void CallWithPointer(Action<ulong> action) {
        IncrementCallCounter();
        try {
            // The clone is evaluated as the argument, inside the try, so a failing clone still has
            // its count released by the finally block.
            action(
                CloneRustArcPtr()
            );
        } finally {
            // Runs even when the action throws, so a native failure cannot leave the counter
            // raised and keep the native object alive indefinitely.
            DecrementCallCounter();
        }
    }

    /// <summary>
    /// Same protocol as the void overload, for value-returning methods. The finally block runs
    /// before control leaves, so the counter is lowered by the time the caller receives the result.
    /// </summary>
    internal T CallWithPointer<T>(Func<ulong, T> func) {
        IncrementCallCounter();
        try {
            return func(
                CloneRustArcPtr()
            );
        } finally {
            DecrementCallCounter();
        }
    }

    // TS `addSubtask`
    public string AddSubtask(string parentTaskId) {
        // Lifted with the optional string converter, so the result may be null; parentTaskId is
        // lowered as a plain, non-optional string.
        return CallWithPointer((thisPtr) => FfiConverterOptionalString.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_add_subtask(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(parentTaskId),
        ref _status)
)));
    }


    // TS `applyUpdate`
    public void ApplyUpdate(byte[] update) {
        // Uses RustCallWithError with the editor error converter, so a failure the native side
        // reports is lifted as an editor error rather than going through the plain RustCall path.
        // The whole byte array is lowered.
        CallWithPointer((thisPtr) => {
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeEditorError.INSTANCE,
        (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_apply_update(
            thisPtr,
            FfiConverterByteArray.INSTANCE.Lower(update),
            ref _status)
);
});
    }


    // TS `blockExtent`
    public ViewRange BlockExtent(uint offset) {
        // offset is a uint, so negative values cannot be passed. The optional ViewRange converter
        // means null is a possible result, unlike ViewSelection.
        return CallWithPointer((thisPtr) => FfiConverterOptionalTypeViewRange.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_block_extent(
        thisPtr,
        FfiConverterUInt32.INSTANCE.Lower(offset),
        ref _status)
)));
    }


    // TS `boxTaskIds`
    public string[] BoxTaskIds() {
        // Lifted with the string sequence converter into an array; no optional wrapper is applied
        // to this result.
        return CallWithPointer((thisPtr) => FfiConverterSequenceString.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_box_task_ids(
        thisPtr,
        ref _status)
)));
    }


    // TS `canRedo`
    public bool CanRedo() {
        // Even read-only queries raise and lower the call counter, so this throws
        // ObjectDisposedException once the session has been freed.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_can_redo(
        thisPtr,
        ref _status)
)));
    }


    // TS `canUndo`
    public bool CanUndo() {
        // The boolean is lifted from the native return value with no error converter attached, the
        // same as CanRedo.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_can_undo(
        thisPtr,
        ref _status)
)));
    }


    // TS `cancelComposition`
    public void CancelComposition() {
        // Takes no arguments and returns nothing; it belongs to the composition calls alongside
        // SetComposition, CommitComposition and FinishComposition.
        CallWithPointer((thisPtr) => {
    _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_cancel_composition(
            thisPtr,
            ref _status)
);
return;
});
    }


    // TS `checklistItemToSubtask`
    public string ChecklistItemToSubtask() {
        // Takes no task id, so the target is chosen from native session state; the optional string
        // result may be null.
        return CallWithPointer((thisPtr) => FfiConverterOptionalString.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_checklist_item_to_subtask(
        thisPtr,
        ref _status)
)));
    }


    // TS `codeLanguage`
    public string CodeLanguage() {
        // Optional string result, so null is a possible outcome distinct from an empty string.
        return CallWithPointer((thisPtr) => FfiConverterOptionalString.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_code_language(
        thisPtr,
        ref _status)
)));
    }


    // TS `codeLanguages`
    public CodeLanguage[] CodeLanguages() {
        // Lifts a sequence of CodeLanguage records into an array, whereas CodeLanguage returns a
        // single optional string.
        return CallWithPointer((thisPtr) => FfiConverterSequenceTypeCodeLanguage.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_code_languages(
        thisPtr,
        ref _status)
)));
    }


    // TS `columnWidths`
    public double[] ColumnWidths() {
        // Optional sequence of doubles, so a null result and an empty array are separate outcomes
        // callers must tell apart.
        return CallWithPointer((thisPtr) => FfiConverterOptionalSequenceDouble.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_column_widths(
        thisPtr,
        ref _status)
)));
    }


    // TS `command`
    public bool Command(string name, string argsJson) {
        // name and argsJson both cross as plain strings; the JSON is not parsed or validated on
        // this side. Native failures are lifted through the editor error converter.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeEditorError.INSTANCE,
        (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_command(
            thisPtr,
            FfiConverterString.INSTANCE.Lower(name),
            FfiConverterString.INSTANCE.Lower(argsJson),
            ref _status)
)));
    }


    // TS `commitComposition`
    public void CommitComposition(string text) {
        // Lowers the text to commit; the method returns nothing, so the call status is the only
        // feedback.
        CallWithPointer((thisPtr) => {
    _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_commit_composition(
            thisPtr,
            FfiConverterString.INSTANCE.Lower(text),
            ref _status)
);
});
    }


    // TS `copy`
    public ClipboardData Copy() {
        // Lifted as a non-optional ClipboardData record; Cut, PickCopy and PickCut use the same
        // converter.
        return CallWithPointer((thisPtr) => FfiConverterTypeClipboardData.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_copy(
        thisPtr,
        ref _status)
)));
    }


    // TS `copyBlock`
    public BlockSlice CopyBlock(uint offset) {
        // Optional BlockSlice, so null is a possible result for the given offset; the BlockSlice
        // type matches what InsertBlockAt accepts.
        return CallWithPointer((thisPtr) => FfiConverterOptionalTypeBlockSlice.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_copy_block(
        thisPtr,
        FfiConverterUInt32.INSTANCE.Lower(offset),
        ref _status)
)));
    }


    // TS `cut`
    public ClipboardData Cut() {
        // Same converter and result shape as Copy; any change to the document happens on the
        // native side, and this wrapper only lifts the returned record.
        return CallWithPointer((thisPtr) => FfiConverterTypeClipboardData.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_cut(
        thisPtr,
        ref _status)
)));
    }


    // TS `dismissSuggestion`
    public bool DismissSuggestion() {
        // Takes no arguments; the boolean result is lifted without an error converter.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_dismiss_suggestion(
        thisPtr,
        ref _status)
)));
    }


    // TS `dropTaskLines`
    public bool DropTaskLines(string[] taskIds) {
        // taskIds is lowered as a string sequence, so an empty array crosses as an empty sequence.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_drop_task_lines(
        thisPtr,
        FfiConverterSequenceString.INSTANCE.Lower(taskIds),
        ref _status)
)));
    }


    // TS `encodeUpdateSince`
    public byte[] EncodeUpdateSince(byte[] stateVector) {
        // Bytes in, bytes out: the state vector is lowered whole and the returned bytes are lifted
        // into a new array. Failures are lifted through the editor error converter.
        return CallWithPointer((thisPtr) => FfiConverterByteArray.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeEditorError.INSTANCE,
        (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_encode_update_since(
            thisPtr,
            FfiConverterByteArray.INSTANCE.Lower(stateVector),
            ref _status)
)));
    }


    // TS `finishComposition`
    public void FinishComposition() {
        // No arguments and no result; it is the third composition call after SetComposition and
        // CommitComposition, and its effect lies entirely on the native side.
        CallWithPointer((thisPtr) => {
    _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_finish_composition(
            thisPtr,
            ref _status)
);
return;
});
    }


    // TS `insertBlockAt`
    public bool InsertBlockAt(uint offset, BlockSlice slice, bool after) {
        // Lowers offset, the BlockSlice record and the after flag in that order. It is one of four
        // instance methods using the editor error converter, with ApplyUpdate, Command and
        // EncodeUpdateSince.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCallWithError(
        FfiConverterTypeEditorError.INSTANCE,
        (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_insert_block_at(
            thisPtr,
            FfiConverterUInt32.INSTANCE.Lower(offset),
            FfiConverterTypeBlockSlice.INSTANCE.Lower(slice),
            FfiConverterBoolean.INSTANCE.Lower(after),
            ref _status)
)));
    }


    // TS `insertMarkdown`
    public bool InsertMarkdown(string markdown) {
        // The markdown string is passed through unparsed; only the native side interprets it.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_insert_markdown(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(markdown),
        ref _status)
)));
    }


    // TS `insertTaskLinks`
    public bool InsertTaskLinks(string[] taskIds) {
        // Same string-sequence lowering as DropTaskLines, but it calls a different native
        // function.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_insert_task_links(
        thisPtr,
        FfiConverterSequenceString.INSTANCE.Lower(taskIds),
        ref _status)
)));
    }


    // TS `insertText`
    public void InsertText(string text) {
        // Returns nothing, unlike ReplaceRange, which takes explicit bounds and returns a boolean.
        CallWithPointer((thisPtr) => {
    _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_insert_text(
            thisPtr,
            FfiConverterString.INSTANCE.Lower(text),
            ref _status)
);
});
    }


    // TS `key`
    public bool Key(string chord) {
        // chord is passed as a string; this wrapper neither parses nor validates it.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_key(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(chord),
        ref _status)
)));
    }


    // TS `lineDrop`
    public bool LineDrop(uint from, uint? above, uint? below, uint spot) {
        // above and below are nullable and go through the optional uint converter, so null crosses
        // as an absent value rather than as zero. Example: LineDrop(3, null, 5, 1) sends no value
        // for above.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_line_drop(
        thisPtr,
        FfiConverterUInt32.INSTANCE.Lower(from),
        FfiConverterOptionalUInt32.INSTANCE.Lower(above),
        FfiConverterOptionalUInt32.INSTANCE.Lower(below),
        FfiConverterUInt32.INSTANCE.Lower(spot),
        ref _status)
)));
    }


    // TS `lineDropRows`
    public LineDropRow[] LineDropRows(uint from) {
        // Takes only the from position and lifts an array of LineDropRow records.
        return CallWithPointer((thisPtr) => FfiConverterSequenceTypeLineDropRow.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_line_drop_rows(
        thisPtr,
        FfiConverterUInt32.INSTANCE.Lower(from),
        ref _status)
)));
    }


    // TS `lineDropSpots`
    public LineDropSpot[] LineDropSpots(uint from, uint? above, uint? below) {
        // Takes the same from, above and below arguments as LineDrop, without spot, and lowers the
        // nullable pair the same way.
        return CallWithPointer((thisPtr) => FfiConverterSequenceTypeLineDropSpot.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_line_drop_spots(
        thisPtr,
        FfiConverterUInt32.INSTANCE.Lower(from),
        FfiConverterOptionalUInt32.INSTANCE.Lower(above),
        FfiConverterOptionalUInt32.INSTANCE.Lower(below),
        ref _status)
)));
    }


    // TS `moveBlock`
    public bool MoveBlock(uint from, uint to, bool after) {
        // from and to are uint offsets, and after is lowered as a boolean flag.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_move_block(
        thisPtr,
        FfiConverterUInt32.INSTANCE.Lower(from),
        FfiConverterUInt32.INSTANCE.Lower(to),
        FfiConverterBoolean.INSTANCE.Lower(after),
        ref _status)
)));
    }


    // TS `moveSuggestionHighlight`
    public bool MoveSuggestionHighlight(int delta) {
        // delta is a signed int, so negative values can be passed, unlike the uint offsets used
        // elsewhere.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_move_suggestion_highlight(
        thisPtr,
        FfiConverterInt32.INSTANCE.Lower(delta),
        ref _status)
)));
    }


    // TS `paste`
    public bool Paste(string html, string text) {
        // html and text are both lowered as plain strings; neither is optional here, so callers
        // must pass both.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_paste(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(html),
        FfiConverterString.INSTANCE.Lower(text),
        ref _status)
)));
    }


    // TS `pasteFragmentJson`
    public bool PasteFragmentJson(string json) {
        // The JSON arrives as a string and is not parsed on this side.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_paste_fragment_json(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(json),
        ref _status)
)));
    }


    // TS `pickAdd`
    public bool PickAdd(uint from, uint to) {
        // from and to are lowered as uints in that order; nothing here checks that from is below
        // to.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_pick_add(
        thisPtr,
        FfiConverterUInt32.INSTANCE.Lower(from),
        FfiConverterUInt32.INSTANCE.Lower(to),
        ref _status)
)));
    }


    // TS `pickClear`
    public void PickClear(bool collapse) {
        // collapse is lowered as a boolean; the method returns nothing.
        CallWithPointer((thisPtr) => {
    _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_pick_clear(
            thisPtr,
            FfiConverterBoolean.INSTANCE.Lower(collapse),
            ref _status)
);
});
    }


    // TS `pickClick`
    public void PickClick(uint offset) {
        // Takes a single uint offset and returns nothing.
        CallWithPointer((thisPtr) => {
    _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_pick_click(
            thisPtr,
            FfiConverterUInt32.INSTANCE.Lower(offset),
            ref _status)
);
});
    }


    // TS `pickCommitSelection`
    public bool PickCommitSelection() {
        // No arguments; the boolean result is lifted without an error converter.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_pick_commit_selection(
        thisPtr,
        ref _status)
)));
    }


    // TS `pickCopy`
    public ClipboardData PickCopy() {
        // Same ClipboardData converter as Copy, but it calls the pick-specific native function.
        return CallWithPointer((thisPtr) => FfiConverterTypeClipboardData.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_pick_copy(
        thisPtr,
        ref _status)
)));
    }


    // TS `pickCount`
    public uint PickCount() {
        // uint result, so it can never be negative; zero is a valid answer.
        return CallWithPointer((thisPtr) => FfiConverterUInt32.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_pick_count(
        thisPtr,
        ref _status)
)));
    }


    // TS `pickCut`
    public ClipboardData PickCut() {
        // Pairs with PickCopy the way Cut pairs with Copy; both lift a ClipboardData record.
        return CallWithPointer((thisPtr) => FfiConverterTypeClipboardData.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_pick_cut(
        thisPtr,
        ref _status)
)));
    }


    // TS `pickDelete`
    public bool PickDelete() {
        // Takes no arguments and lifts a boolean result.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_pick_delete(
        thisPtr,
        ref _status)
)));
    }


    // TS `pickHit`
    public PickHit PickHit(uint offset) {
        // Lifts a non-optional PickHit record for the given uint offset.
        return CallWithPointer((thisPtr) => FfiConverterTypePickHit.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_pick_hit(
        thisPtr,
        FfiConverterUInt32.INSTANCE.Lower(offset),
        ref _status)
)));
    }


    // TS `pickIndent`
    public bool PickIndent() {
        // No arguments; PickOutdent calls the matching native function.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_pick_indent(
        thisPtr,
        ref _status)
)));
    }


    // TS `pickLine`
    public bool PickLine(uint offset) {
        // Takes a uint offset and lifts a boolean result.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_pick_line(
        thisPtr,
        FfiConverterUInt32.INSTANCE.Lower(offset),
        ref _status)
)));
    }


    // TS `pickMove`
    public bool PickMove(bool up) {
        // up is lowered as a boolean, so a single method covers both directions.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_pick_move(
        thisPtr,
        FfiConverterBoolean.INSTANCE.Lower(up),
        ref _status)
)));
    }


    // TS `pickMoveTo`
    public bool PickMoveTo(uint to, bool after) {
        // to and after are lowered in that order, the same pairing MoveBlock uses for its target.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_pick_move_to(
        thisPtr,
        FfiConverterUInt32.INSTANCE.Lower(to),
        FfiConverterBoolean.INSTANCE.Lower(after),
        ref _status)
)));
    }


    // TS `pickOutdent`
    public bool PickOutdent() {
        // No arguments; it mirrors PickIndent.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_pick_outdent(
        thisPtr,
        ref _status)
)));
    }


    // TS `pickRanges`
    public ViewRange[] PickRanges() {
        // Lifts a sequence of ViewRange records into an array. Picks returns the same type through
        // a different native function, so the two must not be swapped.
        return CallWithPointer((thisPtr) => FfiConverterSequenceTypeViewRange.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_pick_ranges(
        thisPtr,
        ref _status)
)));
    }


    // TS `pickSuggestion`
    public bool PickSuggestion() {
        // No arguments; the boolean result is lifted without an error converter.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_pick_suggestion(
        thisPtr,
        ref _status)
)));
    }


    // TS `pickText`
    public string PickText() {
        // Non-optional string result, lifted with the plain string converter.
        return CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_pick_text(
        thisPtr,
        ref _status)
)));
    }


    // TS `pickToggleLine`
    public bool PickToggleLine(uint offset) {
        // Takes a uint offset and lifts a boolean result, the same shape as PickLine.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_pick_toggle_line(
        thisPtr,
        FfiConverterUInt32.INSTANCE.Lower(offset),
        ref _status)
)));
    }


    // TS `picks`
    public ViewRange[] Picks() {
        // Same converter as PickRanges but a different native function.
        return CallWithPointer((thisPtr) => FfiConverterSequenceTypeViewRange.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_picks(
        thisPtr,
        ref _status)
)));
    }


    // TS `posToViewOffset`
    public uint PosToViewOffset(uint pos) {
        // Converts in the opposite direction from ViewOffsetToPos; both take and return uints.
        return CallWithPointer((thisPtr) => FfiConverterUInt32.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_pos_to_view_offset(
        thisPtr,
        FfiConverterUInt32.INSTANCE.Lower(pos),
        ref _status)
)));
    }


    // TS `redo`
    public bool Redo() {
        // No arguments; the boolean result comes back without an error converter.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_redo(
        thisPtr,
        ref _status)
)));
    }


    // TS `remoteCursors`
    public RemoteCursor[] RemoteCursors() {
        // Lifts an array of RemoteCursor records, the same type SetRemoteCursors lowers.
        return CallWithPointer((thisPtr) => FfiConverterSequenceTypeRemoteCursor.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_remote_cursors(
        thisPtr,
        ref _status)
)));
    }


    // TS `replaceRange`
    public bool ReplaceRange(uint from, uint to, string text) {
        // ReplaceRange and ReplaceViewRange take identical argument lists but call different
        // native functions, so a swapped call would still compile.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_replace_range(
        thisPtr,
        FfiConverterUInt32.INSTANCE.Lower(from),
        FfiConverterUInt32.INSTANCE.Lower(to),
        FfiConverterString.INSTANCE.Lower(text),
        ref _status)
)));
    }


    // TS `replaceViewRange`
    public bool ReplaceViewRange(uint from, uint to, string text) {
        // Same argument shape as ReplaceRange; the view variant calls its own native function.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_replace_view_range(
        thisPtr,
        FfiConverterUInt32.INSTANCE.Lower(from),
        FfiConverterUInt32.INSTANCE.Lower(to),
        FfiConverterString.INSTANCE.Lower(text),
        ref _status)
)));
    }


    // TS `revision`
    public ulong Revision() {
        // Lifted with the 64-bit unsigned converter into a ulong.
        return CallWithPointer((thisPtr) => FfiConverterUInt64.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_revision(
        thisPtr,
        ref _status)
)));
    }


    // TS `selectNode`
    public void SelectNode(uint pos) {
        // Takes a single uint position and returns nothing.
        CallWithPointer((thisPtr) => {
    _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_select_node(
            thisPtr,
            FfiConverterUInt32.INSTANCE.Lower(pos),
            ref _status)
);
});
    }


    // TS `selectedTaskIds`
    public string[] SelectedTaskIds() {
        // Lifts a string sequence into an array, the same converter as BoxTaskIds and TaskPicks.
        return CallWithPointer((thisPtr) => FfiConverterSequenceString.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_selected_task_ids(
        thisPtr,
        ref _status)
)));
    }


    // TS `selectionJson`
    public string SelectionJson() {
        // Returns JSON as a plain string; nothing here parses it.
        return CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_selection_json(
        thisPtr,
        ref _status)
)));
    }


    // TS `setComposition`
    public void SetComposition(string text, uint selStart, uint selEnd) {
        // text, selStart and selEnd are lowered in that order; nothing on this side checks that
        // selStart is at most selEnd.
        CallWithPointer((thisPtr) => {
    _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_set_composition(
            thisPtr,
            FfiConverterString.INSTANCE.Lower(text),
            FfiConverterUInt32.INSTANCE.Lower(selStart),
            FfiConverterUInt32.INSTANCE.Lower(selEnd),
            ref _status)
);
});
    }


    // TS `setRemoteCursors`
    public void SetRemoteCursors(RemoteCursor[] cursors) {
        // The cursor array is lowered whole through the RemoteCursor sequence converter.
        CallWithPointer((thisPtr) => {
    _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_set_remote_cursors(
            thisPtr,
            FfiConverterSequenceTypeRemoteCursor.INSTANCE.Lower(cursors),
            ref _status)
);
});
    }


    // TS `setSelection`
    public void SetSelection(uint anchor, uint head) {
        // SetSelection and SetViewSelection share the same uint anchor and head arguments but call
        // different native functions.
        CallWithPointer((thisPtr) => {
    _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_set_selection(
            thisPtr,
            FfiConverterUInt32.INSTANCE.Lower(anchor),
            FfiConverterUInt32.INSTANCE.Lower(head),
            ref _status)
);
});
    }


    // TS `setViewSelection`
    public void SetViewSelection(uint anchor, uint head) {
        // Same anchor and head lowering as SetSelection, but it calls the view-selection native
        // function.
        CallWithPointer((thisPtr) => {
    _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_set_view_selection(
            thisPtr,
            FfiConverterUInt32.INSTANCE.Lower(anchor),
            FfiConverterUInt32.INSTANCE.Lower(head),
            ref _status)
);
});
    }


    // TS `state`
    public EditorState State() {
        // Lifts a non-optional EditorState record.
        return CallWithPointer((thisPtr) => FfiConverterTypeEditorState.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_state(
        thisPtr,
        ref _status)
)));
    }


    // TS `stateVector`
    public byte[] StateVector() {
        // Returns raw bytes; this side does not inspect them.
        return CallWithPointer((thisPtr) => FfiConverterByteArray.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_state_vector(
        thisPtr,
        ref _status)
)));
    }


    // TS `tableState`
    public TableState TableState() {
        // Optional TableState, so null is a possible result.
        return CallWithPointer((thisPtr) => FfiConverterOptionalTypeTableState.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_table_state(
        thisPtr,
        ref _status)
)));
    }


    // TS `takeBlock`
    public BlockSlice TakeBlock(uint offset) {
        // Same signature and optional BlockSlice converter as CopyBlock, but it calls a different
        // native function.
        return CallWithPointer((thisPtr) => FfiConverterOptionalTypeBlockSlice.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_take_block(
        thisPtr,
        FfiConverterUInt32.INSTANCE.Lower(offset),
        ref _status)
)));
    }


    // TS `takePicks`
    public BlockSlice TakePicks() {
        // Takes no offset and returns an optional BlockSlice, so the result may be null.
        return CallWithPointer((thisPtr) => FfiConverterOptionalTypeBlockSlice.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_take_picks(
        thisPtr,
        ref _status)
)));
    }


    // TS `taskPickAll`
    public void TaskPickAll() {
        // No arguments and no result.
        CallWithPointer((thisPtr) => {
    _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_task_pick_all(
            thisPtr,
            ref _status)
);
return;
});
    }


    // TS `taskPickClear`
    public void TaskPickClear() {
        // No arguments and no result; it calls the clear variant of the task-pick functions.
        CallWithPointer((thisPtr) => {
    _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_task_pick_clear(
            thisPtr,
            ref _status)
);
});
    }


    // TS `taskPickExtend`
    public void TaskPickExtend(string taskId) {
        // taskId is lowered as a plain, non-optional string.
        CallWithPointer((thisPtr) => {
    _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_task_pick_extend(
            thisPtr,
            FfiConverterString.INSTANCE.Lower(taskId),
            ref _status)
);
});
    }


    // TS `taskPickToggle`
    public void TaskPickToggle(string taskId) {
        // Same argument lowering as TaskPickExtend, but it calls the toggle native function.
        CallWithPointer((thisPtr) => {
    _UniffiHelpers.RustCall(
        (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_task_pick_toggle(
            thisPtr,
            FfiConverterString.INSTANCE.Lower(taskId),
            ref _status)
);
});
    }


    // TS `taskPicks`
    public string[] TaskPicks() {
        // Lifts the current task picks as a string array.
        return CallWithPointer((thisPtr) => FfiConverterSequenceString.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_task_picks(
        thisPtr,
        ref _status)
)));
    }


    // TS `taskPlace`
    public TaskPlace TaskPlace() {
        // Lifts a non-optional TaskPlace record.
        return CallWithPointer((thisPtr) => FfiConverterTypeTaskPlace.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_task_place(
        thisPtr,
        ref _status)
)));
    }


    // TS `taskToChecklistItem`
    public bool TaskToChecklistItem(string taskId, bool @checked) {
        // @checked is a verbatim identifier because checked is a C# keyword; it is lowered as a
        // boolean after taskId.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_task_to_checklist_item(
        thisPtr,
        FfiConverterString.INSTANCE.Lower(taskId),
        FfiConverterBoolean.INSTANCE.Lower(@checked),
        ref _status)
)));
    }


    // TS `textForView`
    public string TextForView() {
        // Non-optional string result lifted with the plain string converter.
        return CallWithPointer((thisPtr) => FfiConverterString.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_text_for_view(
        thisPtr,
        ref _status)
)));
    }


    // TS `undo`
    public bool Undo() {
        // No arguments; the boolean result is lifted without an error converter.
        return CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_undo(
        thisPtr,
        ref _status)
)));
    }


    // TS `viewOffsetToPos`
    public uint ViewOffsetToPos(uint offset) {
        // Inverse direction of PosToViewOffset; offset is a uint and so can never be negative.
        return CallWithPointer((thisPtr) => FfiConverterUInt32.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_view_offset_to_pos(
        thisPtr,
        FfiConverterUInt32.INSTANCE.Lower(offset),
        ref _status)
)));
    }


    // TS `viewRender`
    public ViewRender ViewRender() {
        // Lifts a non-optional ViewRender record.
        return CallWithPointer((thisPtr) => FfiConverterTypeViewRender.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_view_render(
        thisPtr,
        ref _status)
)));
    }


    // TS `viewSelection`
    public ViewRange ViewSelection() {
        // Non-optional ViewRange, unlike BlockExtent, so the converter does not produce null here.
        return CallWithPointer((thisPtr) => FfiConverterTypeViewRange.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_view_selection(
        thisPtr,
        ref _status)
)));
    }


    // TS `viewState`
    public ViewState ViewState() {
        // Lifts a non-optional ViewState record.
        return CallWithPointer((thisPtr) => FfiConverterTypeViewState.INSTANCE.Lift(
    _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_method_editorsession_view_state(
        thisPtr,
        ref _status)
)));
    }


    // TS `open`
    public static EditorSession Open(byte[] update, string field, TaskCallbacks tasks) {
        // Static, so it bypasses CallWithPointer: no instance or counter exists yet. The native
        // constructor's return value becomes the new session's pointer with its counter at 1, and
        // the caller should dispose the result.
        return new EditorSession(_UniffiHelpers.RustCallWithError(
    FfiConverterTypeEditorError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_constructor_editorsession_open(
        FfiConverterByteArray.INSTANCE.Lower(update),
        FfiConverterString.INSTANCE.Lower(field),
        FfiConverterTypeTaskCallbacks.INSTANCE.Lower(tasks),
        ref _status)
));
    }


    // TS `openLive`
    public static EditorSession OpenLive(LivePage page, string field, TaskCallbacks tasks) {
        // Same as Open except it lowers a LivePage through its converter instead of update bytes;
        // field and tasks are lowered the same way, with errors lifted through the editor error
        // converter.
        return new EditorSession(_UniffiHelpers.RustCallWithError(
    FfiConverterTypeEditorError.INSTANCE,
    (ref UniffiRustCallStatus _status) => _UniFFILib.uniffi_nv_core_fn_constructor_editorsession_open_live(
        FfiConverterTypeLivePage.INSTANCE.Lower(page),
        FfiConverterString.INSTANCE.Lower(field),
        FfiConverterTypeTaskCallbacks.INSTANCE.Lower(tasks),
        ref _status)
));
    }
    

}

}
