/*
 * Wraps a native ink-page object, reached through an unsigned 64-bit handle, as a disposable C#
 * class whose methods each forward one operation across the foreign-function boundary. Every
 * public method goes through CallWithPointer. That method raises a shared call counter and passes
 * a freshly cloned handle to a lambda, which lowers the C# arguments, calls the native function
 * with a status record and lifts the result back into C# types. The counter starts at 1 for the
 * handle this object holds. Destroy or Dispose removes that 1, and whichever step brings the
 * counter to 0 frees the handle. Any later method call throws ObjectDisposedException.
 */
#nullable enable

using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Jalrivio.Native {
    /// <summary>
    /// Implements IInkPageModel purely by delegation: the class holds no page data of its own, so
    /// every query and edit reflects state kept on the native side.
    /// </summary>
    public class InkPageModel :
        System.IDisposable,
        IInkPageModel {
        
        /// <summary>
        /// Native handle owned by this instance; the free and clone calls read it, and nothing
        /// reassigns it after construction.
        /// </summary>
        protected ulong pointer;
        // Track whether this object has been destroyed either explicitly or via the finalizer.
        private int _wasDestroyed = 0;
        // If we decremented the call counter and got zero, we can
        // destroy this object. To support this, the call counter
        // starts at 1 -- this corresponds to the pointer held by this
        // object.
        private long _callCounter = 1;

        /// <summary>
        /// Takes ownership of a handle obtained elsewhere; the call counter's starting value of 1
        /// stands for this handle, and no native call is made here.
        /// </summary>
        public InkPageModel(ulong pointer)
        {
            this.pointer = pointer;
        }

        
        /// <summary>
        /// Runs only if Dispose was not called, since Dispose suppresses finalization; it reuses
        /// Destroy so the handle is freed at most once whichever path runs.
        /// </summary>
        ~InkPageModel() {
            Destroy();
        }
        
        /// <summary>
        /// Releases the native handle; it is called only from Destroy or DecrementCallCounter once
        /// the call counter reaches zero, so no call is using the object at that point.
        /// </summary>
        protected void FreeRustArcPtr() {
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
                _UniFFILib.uniffi_nv_core_fn_free_inkpagemodel(this.pointer, ref _status);
            });
        }
        
        /// <summary>
        /// Obtains a second native handle to the same object from the stored one; CallWithPointer
        /// passes this clone to each native method instead of the stored pointer.
        /// </summary>
        protected ulong CloneRustArcPtr() {
            return _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) => {
                return _UniFFILib.uniffi_nv_core_fn_clone_inkpagemodel(this.pointer, ref _status);
            });
        }
        

        /// <summary>
        /// Can run while method calls are in progress. If a call is active, the decrement leaves
        /// the counter above zero and the free is left to that call's DecrementCallCounter.
        /// Example: the counter is 1, a call raises it to 2, Destroy drops it to 1, and when the
        /// call ends it drops to 0 and FreeRustArcPtr runs then.
        /// </summary>
        public void Destroy()
        {
            // Only allow a single call to this method.
            if (Interlocked.Exchange(ref _wasDestroyed, 1) == 0)
            {
                // This decrement always matches the initial count of 1 given at creation time
                if (Interlocked.Decrement(ref _callCounter) == 0)
                {
                    // Reached only when no call held the counter, so the handle is freed
                    // immediately.
                    FreeRustArcPtr();
                }
            }
        }

        public void Dispose()
        {
            Destroy();
            // Destroy has already freed the handle or left the free to an in-flight call, so the
            // finalizer would only repeat a Destroy that does nothing.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Uses a compare-and-swap loop rather than Interlocked.Increment so the zero check and the
        /// increment act as one step. A plain increment could lift a counter that Destroy had just
        /// brought to 0 back to 1 and let a call run on a freed handle.
        /// </summary>
        private void IncrementCallCounter()
        {
            // Call counter logic helps ensure that we only call methods on non-destroyed objects.
            long count;
            do
            {
                // Re-reads the value on each pass, because another thread may change it between
                // this read and the CompareExchange below; when that happens the exchange fails
                // and the loop retries.
                count = Interlocked.Read(ref _callCounter);
                // Zero means the handle has been freed or is being freed, so no new call may
                // start.
                if (count == 0) {
                    throw new ObjectDisposedException($"'{GetType().Name}' object has already been destroyed");
                }
                // Refuses to step past long.MaxValue, which would wrap to a negative count and
                // break the zero test that decides when to free.
                if (count == long.MaxValue) {
                    throw new OverflowException($"'{GetType().Name}' call counter would overflow");
                }
            } while (Interlocked.CompareExchange(ref _callCounter, count + 1, count) != count);
        }

        /// <summary>
        /// Pairs with IncrementCallCounter. The thread that takes the counter to 0 performs the
        /// free, which is how a Destroy issued during a call gets completed.
        /// </summary>
        private void DecrementCallCounter()
        {
            if (Interlocked.Decrement(ref _callCounter) == 0)
            {
                FreeRustArcPtr();
            }
        }

        /// <summary>
        /// Brackets one native call so the handle cannot be freed while the action runs; the
        /// finally block releases the count even when the action throws.
        /// </summary>
        internal void CallWithPointer(Action<ulong> action)
        {
            IncrementCallCounter();
            try
            {
                // The clone is taken only after the counter was raised, so the stored handle is
                // still live when it is cloned.
                action(this.CloneRustArcPtr());
            }
            finally
            {
                DecrementCallCounter();
            }
        }

        /// <summary>
        /// Same bracket as the Action overload, but it returns the lifted result of func; the count
        /// is released after the value is computed and before the caller receives it.
        /// </summary>
        internal T CallWithPointer<T>(Func<ulong, T> func)
        {
            IncrementCallCounter();
            try
            {
                return func(this.CloneRustArcPtr());
            }
            finally
            {
                DecrementCallCounter();
            }
        }
        
        /// Add a stroke from raw samples.
        public InkEdit AddFromSamples(byte tool, uint color, float width, bool pressure, bool tilt, double[] samples, ulong createdMs) =>
            CallWithPointer((thisPtr) => FfiConverterTypeInkEdit.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeInkError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                {
                    // Lowers each argument into its FFI form in the order the native signature
                    // takes them. RustCallWithError receives FfiConverterTypeInkError so an error
                    // status can be lifted into that error type; the methods that use plain
                    // RustCall pass no error converter.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_add_from_samples(thisPtr, FfiConverterUInt8.INSTANCE.Lower(tool), FfiConverterUInt32.INSTANCE.Lower(color), FfiConverterFloat.INSTANCE.Lower(width), FfiConverterBoolean.INSTANCE.Lower(pressure), FfiConverterBoolean.INSTANCE.Lower(tilt), FfiConverterSequenceDouble.INSTANCE.Lower(samples), FfiConverterUInt64.INSTANCE.Lower(createdMs), ref _status);
                }
            )));

        
        /// <summary>
        /// Lowers the edit and hands it to the native apply_remote function; nothing is returned,
        /// so any resulting change shows only through later queries such as Strokes or DrawList.
        /// </summary>
        public void ApplyRemote(InkEdit edit) =>
            CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
            {
                _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_apply_remote(thisPtr, FfiConverterTypeInkEdit.INSTANCE.Lower(edit), ref _status);
            }));
            

        /// <summary>
        /// Lifts a sequence of InkBlob values; Reset takes an array of the same type.
        /// </summary>
        public InkBlob[] Blobs() =>
            CallWithPointer((thisPtr) => FfiConverterSequenceTypeInkBlob.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                {
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_blobs(thisPtr, ref _status);
                }
            )));

        
        /// Move the strokes `ids` to the top of the z-order.
        public InkEdit BringToFront(string[] ids) =>
            CallWithPointer((thisPtr) => FfiConverterTypeInkEdit.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                {
                    // Ids are lowered as a string sequence. The InkEdit lifted from the result has
                    // the type that Commit and ApplyRemote accept.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_bring_to_front(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(ids), ref _status);
                }
            )));

        
        /// Whether there is a change to redo.
        public bool CanRedo() =>
            CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                {
                    // The native boolean is lifted through FfiConverterBoolean; no state is cached
                    // on the C# side, so each call asks the native object again.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_can_redo(thisPtr, ref _status);
                }
            )));

        
        public bool CanUndo() =>
            CallWithPointer((thisPtr) => FfiConverterBoolean.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                {
                    // Mirrors CanRedo, lifting the native boolean result.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_can_undo(thisPtr, ref _status);
                }
            )));

        
        /// Record a locally committed change.
        public void Commit(InkEdit edit) =>
            CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
            {
                // Unlike AddFromSamples, no InkError converter is supplied to this call; the
                // lowered edit is passed and nothing is returned.
                _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_commit(thisPtr, FfiConverterTypeInkEdit.INSTANCE.Lower(edit), ref _status);
            }));
            

        /// Serialize the strokes `ids` into a blob for the clipboard / drag-drop.
        public byte[] Copy(string[] ids) =>
            CallWithPointer((thisPtr) => FfiConverterByteArray.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                {
                    // Returns raw bytes lifted by FfiConverterByteArray, the same form that Paste
                    // takes as its clip argument.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_copy(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(ids), ref _status);
                }
            )));

        
        public InkEdit Delete(string[] ids) =>
            CallWithPointer((thisPtr) => FfiConverterTypeInkEdit.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                {
                    // Returns an InkEdit like the other editing methods; ids are passed as given,
                    // with no C# check for empty or repeated entries.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_delete(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(ids), ref _status);
                }
            )));

        
        /// The renderable items of `layer`; `view` restricts to strokes intersecting it, null = all.
        public InkDrawItem[] DrawList(byte layer, InkRect? view, bool dark) =>
            CallWithPointer((thisPtr) => FfiConverterSequenceTypeInkDrawItem.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                {
                    // A null view is lowered by the optional converter as an absent value; layer
                    // and dark pass through unchanged.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_draw_list(thisPtr, FfiConverterUInt8.INSTANCE.Lower(layer), FfiConverterOptionalTypeInkRect.INSTANCE.Lower(view), FfiConverterBoolean.INSTANCE.Lower(dark), ref _status);
                }
            )));

        
        /// Clone the strokes `ids`, offset by (`dx`,`dy`).
        public InkEdit Duplicate(string[] ids, float dx, float dy) =>
            CallWithPointer((thisPtr) => FfiConverterTypeInkEdit.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                {
                    // The offsets are passed as two separate floats, and no C# check of ids
                    // happens before the native call.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_duplicate(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(ids), FfiConverterFloat.INSTANCE.Lower(dx), FfiConverterFloat.INSTANCE.Lower(dy), ref _status);
                }
            )));

        
        /// <summary>
        /// Passes the track as a flat float array together with radius and the partial flag; an
        /// error status is lifted through FfiConverterTypeInkError, as in the hit-test methods.
        /// </summary>
        public InkEdit Erase(float[] track, float radius, bool partial) =>
            CallWithPointer((thisPtr) => FfiConverterTypeInkEdit.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeInkError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                {
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_erase(thisPtr, FfiConverterSequenceFloat.INSTANCE.Lower(track), FfiConverterFloat.INSTANCE.Lower(radius), FfiConverterBoolean.INSTANCE.Lower(partial), ref _status);
                }
            )));

        
        /// Ids of strokes selected by the lasso `polygon` (flat x,y…).
        public string[] HitLasso(float[] polygon, float minFraction) =>
            CallWithPointer((thisPtr) => FfiConverterSequenceString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeInkError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                {
                    // The polygon is a flat array, so a triangle lasso takes six floats,
                    // x0,y0,x1,y1,x2,y2; minFraction is forwarded unchanged.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_hit_lasso(thisPtr, FfiConverterSequenceFloat.INSTANCE.Lower(polygon), FfiConverterFloat.INSTANCE.Lower(minFraction), ref _status);
                }
            )));

        
        /// Ids of strokes within `radius` page-units of the swept `track`.
        public string[] HitPath(float[] track, float radius) =>
            CallWithPointer((thisPtr) => FfiConverterSequenceString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeInkError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                {
                    // Uses the same flat track layout as Erase, but the result is lifted as a list
                    // of ids instead of an InkEdit.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_hit_path(thisPtr, FfiConverterSequenceFloat.INSTANCE.Lower(track), FfiConverterFloat.INSTANCE.Lower(radius), ref _status);
                }
            )));

        
        /// Ids of strokes within `radius` page-units of a point.
        public string[] HitPoint(float x, float y, float radius) =>
            CallWithPointer((thisPtr) => FfiConverterSequenceString.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeInkError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                {
                    // The only hit test that takes a single point; its string-array result matches
                    // the ids parameter of methods such as Delete and Translate.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_hit_point(thisPtr, FfiConverterFloat.INSTANCE.Lower(x), FfiConverterFloat.INSTANCE.Lower(y), FfiConverterFloat.INSTANCE.Lower(radius), ref _status);
                }
            )));

        
        /// Paste a clipboard blob at (`x`,`y`), page coords.
        public InkEdit Paste(byte[] clip, float x, float y) =>
            CallWithPointer((thisPtr) => FfiConverterTypeInkEdit.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeInkError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                {
                    // Unlike Copy, this goes through RustCallWithError with the InkError
                    // converter; the clip bytes are lowered unchanged.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_paste(thisPtr, FfiConverterByteArray.INSTANCE.Lower(clip), FfiConverterFloat.INSTANCE.Lower(x), FfiConverterFloat.INSTANCE.Lower(y), ref _status);
                }
            )));

        
        /// Reapply the next redo edit, if any.
        public InkEdit? Redo() =>
            CallWithPointer((thisPtr) => FfiConverterOptionalTypeInkEdit.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                {
                    // Lifted through an optional converter, so an absent native result becomes
                    // null rather than an exception.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_redo(thisPtr, ref _status);
                }
            )));

        
        /// Replace the whole page from `blobs`.
        public void Reset(InkBlob[] blobs) =>
            CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
            {
                // Lowers the whole blob array in one call; nothing is returned.
                _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_reset(thisPtr, FfiConverterSequenceTypeInkBlob.INSTANCE.Lower(blobs), ref _status);
            }));
            

        /// Set color and/or width on the strokes `ids`.
        public InkEdit Restyle(string[] ids, uint? color, float? width) =>
            CallWithPointer((thisPtr) => FfiConverterTypeInkEdit.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                {
                    // A null color or width is lowered as an absent optional, so either can be
                    // left unset while the other is changed.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_restyle(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(ids), FfiConverterOptionalUInt32.INSTANCE.Lower(color), FfiConverterOptionalFloat.INSTANCE.Lower(width), ref _status);
                }
            )));

        
        /// Page-space bbox over the strokes `ids`, or null.
        public InkRect? SelectionBounds(string[] ids) =>
            CallWithPointer((thisPtr) => FfiConverterOptionalTypeInkRect.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                {
                    // The result is lifted through an optional converter, so an absent native
                    // value comes back as null.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_selection_bounds(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(ids), ref _status);
                }
            )));

        
        /// Move the strokes `ids` to the bottom of the z-order.
        public InkEdit SendToBack(string[] ids) =>
            CallWithPointer((thisPtr) => FfiConverterTypeInkEdit.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                {
                    // Follows the same pattern as BringToFront, differing only in the native
                    // function it calls.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_send_to_back(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(ids), ref _status);
                }
            )));

        
        /// Point this page at (or away) from a persisted entry.
        public void SetEntry(string id, byte[]? data) =>
            CallWithPointer(thisPtr => _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
            {
                // data may be null and is then lowered as absent by the optional byte-array
                // converter; id is always sent.
                _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_set_entry(thisPtr, FfiConverterString.INSTANCE.Lower(id), FfiConverterOptionalByteArray.INSTANCE.Lower(data), ref _status);
            }));
            

        /// All strokes of the page.
        public InkStrokeSummary[] Strokes() =>
            CallWithPointer((thisPtr) => FfiConverterSequenceTypeInkStrokeSummary.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                {
                    // Each call lifts a new array from the native result, so callers get a
                    // snapshot rather than a live view.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_strokes(thisPtr, ref _status);
                }
            )));

        
        /// SVG document for the whole page.
        public string? Svg(float pad, float? maxWidth) =>
            CallWithPointer((thisPtr) => FfiConverterOptionalString.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                {
                    // A null maxWidth is lowered as absent; the result is an optional string, so
                    // the call can return null.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_svg(thisPtr, FfiConverterFloat.INSTANCE.Lower(pad), FfiConverterOptionalFloat.INSTANCE.Lower(maxWidth), ref _status);
                }
            )));

        
        public InkEdit Transform(string[] ids, float[] matrix, bool scaleWidth) =>
            CallWithPointer((thisPtr) => FfiConverterTypeInkEdit.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeInkError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                {
                    // The matrix is passed as a flat float array of whatever length the caller
                    // gives, and its layout is not checked in C#; scaleWidth is forwarded
                    // unchanged.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_transform(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(ids), FfiConverterSequenceFloat.INSTANCE.Lower(matrix), FfiConverterBoolean.INSTANCE.Lower(scaleWidth), ref _status);
                }
            )));

        
        /// Translate the strokes `ids` by (`dx`,`dy`).
        public InkEdit Translate(string[] ids, float dx, float dy) =>
            CallWithPointer((thisPtr) => FfiConverterTypeInkEdit.INSTANCE.Lift(
                _UniffiHelpers.RustCallWithError(FfiConverterTypeInkError.INSTANCE, (ref UniffiRustCallStatus _status) =>
                {
                    // Uses the InkError converter like Transform, passing the offsets as separate
                    // floats.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_translate(thisPtr, FfiConverterSequenceString.INSTANCE.Lower(ids), FfiConverterFloat.INSTANCE.Lower(dx), FfiConverterFloat.INSTANCE.Lower(dy), ref _status);
                }
            )));

        
        /// Triangle vertices (x,y…) for one stroke.
        public float[] Triangles(string id) =>
            CallWithPointer((thisPtr) => FfiConverterSequenceFloat.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                {
                    // Flat x,y layout: each vertex takes two floats, so one triangle is six and n
                    // triangles are 6n floats.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_triangles(thisPtr, FfiConverterString.INSTANCE.Lower(id), ref _status);
                }
            )));

        
        /// Revert the most recent local change; null if there is nothing to undo.
        public InkEdit? Undo() =>
            CallWithPointer((thisPtr) => FfiConverterOptionalTypeInkEdit.INSTANCE.Lift(
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                {
                    // Lifted through the optional converter like Redo; calling CanUndo first lets
                    // a caller avoid handling the null result.
                    return _UniFFILib.uniffi_nv_core_fn_method_inkpagemodel_undo(thisPtr, ref _status);
                }
            )));
    }
}
