/*
 * Wraps a native stroke-building object in a reference-counted C# handle and converts such handles
 * to and from the foreign-function wire format. InkStrokeBuilder holds an opaque ulong pointer.
 * Each public method goes through CallWithPointer, which raises a call counter, passes a cloned
 * pointer to a native function through _UniffiHelpers.RustCall, and then lowers the counter again.
 * The native object is freed when that counter reaches zero, so Destroy and calls that are still
 * running can overlap. The two converter classes turn InkPageModel and InkStrokeBuilder handles
 * into 8-byte ulong values and back.
 */
using System;
using System.Threading;
using System.Runtime.CompilerServices;

namespace Jalrivio.Native {
    /// <summary>
    /// Lower returns whatever pointer InkPageModel.CallWithPointer hands to its callback. Lift
    /// wraps a raw pointer in a new InkPageModel without cloning it.
    /// </summary>
    internal class FfiConverterTypeInkPageModel: FfiConverter<InkPageModel, ulong> {
        public static FfiConverterTypeInkPageModel INSTANCE = new FfiConverterTypeInkPageModel();

        public override ulong Lower(InkPageModel value) {
            return value.CallWithPointer<ulong>((thisPtr) => {
                return thisPtr;
            });
        }

        public override InkPageModel Lift(ulong value) {
            return new InkPageModel(value);
        }

        public override InkPageModel Read(BigEndianStream stream) {
            return Lift(stream.ReadULong());
        }

        /// <summary>
        /// The size is fixed at 8 because a handle always travels as one ulong.
        /// </summary>
        public override int AllocationSize(InkPageModel value) {
            return 8;
        }

        public override void Write(InkPageModel value, BigEndianStream stream) {
            stream.WriteULong(Lower(value));
        }
    }

    // Builds an InkStroke sample-by-sample.
    public class InkStrokeBuilder: IInkStrokeBuilder, System.IDisposable {
        /// <summary>
        /// The handle to the native object. It is set only by the constructor and is never
        /// reassigned.
        /// </summary>
        protected ulong pointer;
        /// <summary>
        /// Set from 0 to 1 by the first Destroy, so the initial reference is released only once.
        /// </summary>
        private int _wasDestroyed = 0;
        /// <summary>
        /// Starts at 1 for the object's own reference. Each CallWithPointer in progress adds 1.
        /// When the count reaches 0, the native object is freed.
        /// </summary>
        private long _callCounter = 1;

        // Note that the first parameter is of type ulong.
        // Used internally to create instances of this class.
        // There's usually no reason to call it from user code.
        public InkStrokeBuilder(ulong pointer) {
            // The pointer is stored without cloning, so this instance takes over the reference it
            // is given and will free it through Destroy.
            this.pointer = pointer;
        }

        ~InkStrokeBuilder() {
            // Releases the native reference for instances that were never disposed.
            Destroy();
        }

        protected void FreeRustArcPtr() {
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) => {
                _UniFFILib.uniffi_nv_core_fn_free_inkstrokebuilder(this.pointer, ref status);
            });
        }

        protected ulong CloneRustArcPtr() {
            return _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) => {
                return _UniFFILib.uniffi_nv_core_fn_clone_inkstrokebuilder(this.pointer, ref status);
            });
        }

        public void Destroy() {
            // Only the first of Destroy, Dispose or the finalizer releases the initial reference;
            // later calls do nothing. Example: if Destroy runs while one call is active, the
            // counter goes from 2 to 1. That call's finally block then takes it from 1 to 0 and
            // frees the object.
            if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0) {
                if (Interlocked.Decrement(ref _callCounter) == 0) {
                    FreeRustArcPtr();
                }
            }
        }

        public void Dispose() {
            Destroy();
            // After an explicit Dispose the finalizer is not needed, because its Destroy would do
            // nothing.
            GC.SuppressFinalize(this);
        }

        private void IncrementCallCounter() {
            long observed, incremented;
            do {
                // The compare-and-swap loop refuses to raise the counter from 0, because by then
                // the native object is already freed. A plain Interlocked.Increment would bring a
                // dead handle back into use. Reaching long.MaxValue is also rejected.
                observed = Interlocked.Read(ref _callCounter);
                if (observed == 0) {
                    throw new System.ObjectDisposedException(string.Format("'{0}' object has already been destroyed", GetType().Name));
                }
                if (observed == long.MaxValue) {
                    throw new System.OverflowException(string.Format("'{0}' call counter would overflow", GetType().Name));
                }
                incremented = observed + 1;
            } while (Interlocked.CompareExchange(ref _callCounter, incremented, observed) != observed);
        }

        private void DecrementCallCounter() {
            if (Interlocked.Decrement(ref _callCounter) == 0) {
                FreeRustArcPtr();
            }
        }

        internal void CallWithPointer(Action<ulong> action) {
            this.IncrementCallCounter();
            try {
                // The action receives a fresh clone from CloneRustArcPtr rather than this.pointer.
                // The raised counter keeps a concurrent Destroy from freeing the object during the
                // call.
                action(this.CloneRustArcPtr());
            } finally {
                // Runs even if the action throws, so a failed call cannot leave the counter raised
                // forever.
                this.DecrementCallCounter();
            }
        }

        internal T CallWithPointer<T>(Func<ulong, T> func) {
            this.IncrementCallCounter();
            try {
                return func(this.CloneRustArcPtr());
            } finally {
                this.DecrementCallCounter();
            }
        }


        /// <summary>
        /// The native result is lifted as an optional byte, so this method can return null.
        /// </summary>
        public byte? HeldShape() {
            return
            CallWithPointer(thisPtr => 
                FfiConverterOptionalUInt8.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_nv_core_fn_method_inkstrokebuilder_held_shape(
                        thisPtr, 
                        ref _status)
                    )
                )
    );
        }


        public uint PointCount() {
            return
            CallWithPointer(thisPtr => 
                FfiConverterUInt32.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_nv_core_fn_method_inkstrokebuilder_point_count(
                        thisPtr, 
                        ref _status)
                    )
                )
    );
        }


        /// <summary>
        /// The predicted values are lowered as a float sequence, and the native reply is lifted
        /// back into a new float array.
        /// </summary>
        public float[] Preview(float[] predicted) {
            return
            CallWithPointer(thisPtr => 
                FfiConverterSequenceFloat.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
                    _UniFFILib.uniffi_nv_core_fn_method_inkstrokebuilder_preview(
                        thisPtr, 
                        FfiConverterSequenceFloat.INSTANCE.Lower(predicted),
                        ref _status)
                    )
                )
    );
        }


        /// <summary>
        /// All six values are lowered separately, and RustCall is used without an error converter,
        /// so no typed error is lifted here.
        /// </summary>
        public void Push(float x, float y, float pressure, float altitude, float azimuth, double tMs) {
            CallWithPointer(thisPtr => 
                _UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_inkstrokebuilder_push(
        thisPtr, 
        FfiConverterFloat.INSTANCE.Lower(x),
        FfiConverterFloat.INSTANCE.Lower(y),
        FfiConverterFloat.INSTANCE.Lower(pressure),
        FfiConverterFloat.INSTANCE.Lower(altitude),
        FfiConverterFloat.INSTANCE.Lower(azimuth),
        FfiConverterDouble.INSTANCE.Lower(tMs),
        ref _status)
));
    }


        /// <summary>
        /// Unlike Push, this uses RustCallWithError, so a native failure is lifted through
        /// FfiConverterTypeInkError.
        /// </summary>
        public void PushMany(double[] samples) {
            CallWithPointer(thisPtr => 
                _UniffiHelpers.RustCallWithError(FfiConverterTypeInkError.INSTANCE, (ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_inkstrokebuilder_push_many(
        thisPtr, 
        FfiConverterSequenceDouble.INSTANCE.Lower(samples),
        ref _status)
));
    }


        public byte? SnapShape() {
            return
            CallWithPointer(thisPtr => 
                FfiConverterOptionalUInt8.INSTANCE.Lift(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_method_inkstrokebuilder_snap_shape(
        thisPtr, 
        ref _status)
)
            )
);
        }


        /// <summary>
        /// The pointer returned by the native constructor is wrapped directly, so the new instance
        /// owns that reference with its counter at 1. This takes the same arguments as New plus a
        /// smoothing byte.
        /// </summary>
        public static InkStrokeBuilder WithSmoothing(byte tool, uint color, float width, bool pressure, bool tilt, byte smoothing) {
            return new InkStrokeBuilder(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_constructor_inkstrokebuilder_with_smoothing(
        FfiConverterUInt8.INSTANCE.Lower(tool),
        FfiConverterUInt32.INSTANCE.Lower(color),
        FfiConverterFloat.INSTANCE.Lower(width),
        FfiConverterBoolean.INSTANCE.Lower(pressure),
        FfiConverterBoolean.INSTANCE.Lower(tilt),
        FfiConverterUInt8.INSTANCE.Lower(smoothing),
        ref _status)
));
        }


        public static InkStrokeBuilder New(byte tool, uint color, float width, bool pressure, bool tilt) {
            // This has the same ownership as WithSmoothing but calls the constructor that takes no
            // smoothing argument.
            return new InkStrokeBuilder(_UniffiHelpers.RustCall((ref UniffiRustCallStatus _status) =>
    _UniFFILib.uniffi_nv_core_fn_constructor_inkstrokebuilder_new(
        FfiConverterUInt8.INSTANCE.Lower(tool),
        FfiConverterUInt32.INSTANCE.Lower(color),
        FfiConverterFloat.INSTANCE.Lower(width),
        FfiConverterBoolean.INSTANCE.Lower(pressure),
        FfiConverterBoolean.INSTANCE.Lower(tilt),
        ref _status)
));
        }

    }

    /// <summary>
    /// Lower hands out a pointer cloned through CallWithPointer, so the receiver gets its own
    /// reference while this object keeps its own. Lift adopts a raw pointer without cloning it.
    /// </summary>
    internal class FfiConverterTypeInkStrokeBuilder: FfiConverter<InkStrokeBuilder, ulong> {
        public static FfiConverterTypeInkStrokeBuilder INSTANCE = new FfiConverterTypeInkStrokeBuilder();

        public override ulong Lower(InkStrokeBuilder value) {
            return value.CallWithPointer<ulong>((thisPtr) => {
                return thisPtr;
            });
        }

        public override InkStrokeBuilder Lift(ulong value) {
            return new InkStrokeBuilder(value);
        }

        public override InkStrokeBuilder Read(BigEndianStream stream) {
            // Reads one ulong handle from the stream and adopts it through Lift.
            return Lift(stream.ReadULong());
        }

        public override int AllocationSize(InkStrokeBuilder value) {
            return 8;
        }

        public override void Write(InkStrokeBuilder value, BigEndianStream stream) {
            // Writes the cloned pointer from Lower, so writing a handle does not give up this
            // instance's own reference.
            stream.WriteULong(Lower(value));
        }
    }
}
