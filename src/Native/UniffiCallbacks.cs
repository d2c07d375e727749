// Callback interfaces the native core calls back into: the interfaces, their converters (a handle
// map hands each object to nv_core as a number), the vtables registered once from _UniFFILib's
// static constructor, and the native-backed TaskCallbacks that Core.PageTasks returns.
#nullable enable

using System;
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using System.Threading;

namespace Jalrivio.Native {

/// <summary>
/// App code implements this, and the object is lowered into a handle. The native core then calls
/// OnStatus and OnChange through the vtable in UniffiCallbackInterfaceLivePageListener. That vtable
/// finds the object again through FfiConverterTypeLivePageListener's handle map.
/// </summary>
public interface LivePageListener {
    void OnStatus(LiveStatus status);
    void OnChange(PageInfo page);
}

/// <summary>
/// Its members match LivePageListener, but it is a separate type with its own converter, handle map
/// and vtable. A handle issued for one interface is therefore looked up only in that interface's
/// map.
/// </summary>
public interface PageListener {
    void OnStatus(LiveStatus status);
    void OnChange(PageInfo page);
}

/// <summary>
/// OnOfflineChanged receives a bool that crosses the boundary as an sbyte and is lifted by
/// FfiConverterBoolean before this method sees it.
/// </summary>
public interface SyncListener {
    void OnIdsRemapped(IdRemap[] remaps);
    void OnOfflineChanged(bool offline);
}

/// <summary>
/// NewId and Title may return null, which travels as an optional string. Restore's bool travels as
/// an sbyte in both directions.
/// </summary>
public interface TaskCallbacks {
    string? NewId();
    void Create(string id, string title, bool done);
    void Delete(string id);
    bool Restore(string id);
    string? Title(string id);
    void SetTitle(string id, string title);
}

/// <summary>
/// Called through UniffiCallbackInterfaceTokenListener with the string lifted from a RustBuffer.
/// </summary>
public interface TokenListener {
    void OnTokenRotated(string refreshToken);
}

/// <summary>Keeps the objects handed to the native side alive under a number until it frees them.</summary>
class UniffiHandleMap<T> where T : notnull {
    /// <summary>
    /// A ConcurrentDictionary lets Insert, Get and Remove run on different threads without a
    /// separate lock.
    /// </summary>
    private readonly ConcurrentDictionary<ulong, T> map = new();
    /// <summary>
    /// Holds the last handle issued. Interlocked.Increment runs before the first use, so a fresh
    /// map issues 1, then 2, and so on, and never 0.
    /// </summary>
    private long next = 0;

    /// <summary>
    /// Each call issues a fresh handle, even for an object already in the map. Lowering the same
    /// listener twice gives two handles, and each stays until its own Remove.
    /// </summary>
    public ulong Insert(T obj) {
        var handle = (ulong)Interlocked.Increment(ref next);
        map[handle] = obj;
        return handle;
    }

    /// <summary>
    /// An unknown or already removed handle throws InternalException. When this runs inside a
    /// vtable callback, UniffiCallback.Run turns that exception into an error status.
    /// </summary>
    public T Get(ulong handle) {
        if (!map.TryGetValue(handle, out var obj)) throw new InternalException($"unknown callback handle {handle}");
        return obj;
    }

    /// <summary>
    /// TryRemove ignores a handle that is not present, so removing the same handle twice has no
    /// further effect.
    /// </summary>
    public void Remove(ulong handle) => map.TryRemove(handle, out _);
}

/// <summary>Converts a callback object to its handle; the native side frees the handle when done.</summary>
class FfiConverterCallbackInterface<T> : FfiConverter<T, ulong> where T : class {
    /// <summary>
    /// Public so that the interface's vtable Free function can remove the entry when the native
    /// side drops its handle.
    /// </summary>
    public readonly UniffiHandleMap<T> handleMap = new();
    /// <summary>
    /// Every call stores the object under a new number. The entry stays until the native uniffiFree
    /// for that number calls Remove.
    /// </summary>
    public override ulong Lower(T value) => handleMap.Insert(value);
    /// <summary>
    /// Lift only looks up the handle and leaves the entry in place, so the native side can call
    /// back under the same handle many times.
    /// </summary>
    public override T Lift(ulong handle) => handleMap.Get(handle);
    public override T Read(BigEndianStream stream) => Lift(stream.ReadULong());
    /// <summary>
    /// A handle is one u64, so it always takes 8 bytes in a buffer.
    /// </summary>
    public override int AllocationSize(T value) => 8;
    /// <summary>
    /// Writing calls Lower, so serializing a callback object into a buffer also registers a new
    /// handle for it.
    /// </summary>
    public override void Write(T value, BigEndianStream stream) => stream.WriteULong(Lower(value));
}

/// <summary>
/// There is a single shared INSTANCE, so the handle map used when lowering is the same one the
/// vtable callbacks read and free.
/// </summary>
class FfiConverterTypeLivePageListener : FfiConverterCallbackInterface<LivePageListener> {
    public static FfiConverterTypeLivePageListener INSTANCE = new FfiConverterTypeLivePageListener();
}

class FfiConverterTypePageListener : FfiConverterCallbackInterface<PageListener> {
    public static FfiConverterTypePageListener INSTANCE = new FfiConverterTypePageListener();
}

class FfiConverterTypeSyncListener : FfiConverterCallbackInterface<SyncListener> {
    public static FfiConverterTypeSyncListener INSTANCE = new FfiConverterTypeSyncListener();
}

class FfiConverterTypeTokenListener : FfiConverterCallbackInterface<TokenListener> {
    public static FfiConverterTypeTokenListener INSTANCE = new FfiConverterTypeTokenListener();
}

/// <summary>
/// TaskCallbacks goes both ways: an app object is lowered through the handle map, and a handle the
/// native side returns (Core.PageTasks) is lifted as a native-backed object.
/// </summary>
class FfiConverterTypeTaskCallbacks : FfiConverter<TaskCallbacks, ulong> {
    /// <summary>
    /// Used by both directions: Lower for app objects passed in, and Lift for native objects
    /// returned.
    /// </summary>
    public static FfiConverterTypeTaskCallbacks INSTANCE = new FfiConverterTypeTaskCallbacks();
    /// <summary>
    /// Only app-side objects go in here. UniffiCallbackInterfaceTaskCallbacks.Get reads it and its
    /// Free removes from it.
    /// </summary>
    public readonly UniffiHandleMap<TaskCallbacks> handleMap = new();
    public override ulong Lower(TaskCallbacks value) => handleMap.Insert(value);
    /// <summary>
    /// Lift does not consult handleMap. It treats the number as a native object pointer and wraps
    /// it in a new TaskCallbacksImpl each time, so two lifts of one value give two wrappers.
    /// </summary>
    public override TaskCallbacks Lift(ulong handle) => new TaskCallbacksImpl(handle);
    public override TaskCallbacks Read(BigEndianStream stream) => Lift(stream.ReadULong());
    public override int AllocationSize(TaskCallbacks value) => 8;
    public override void Write(TaskCallbacks value, BigEndianStream stream) => stream.WriteULong(Lower(value));
}

/// <summary>The native core's own TaskCallbacks object.</summary>
public class TaskCallbacksImpl : TaskCallbacks, IDisposable {
    /// <summary>
    /// The native object this wrapper refers to. Destroy passes it to the native free function, and
    /// every method call clones it first.
    /// </summary>
    private ulong pointer;
    /// <summary>
    /// 0 while the object is usable and 1 once Destroy has run. It is an int so Interlocked and
    /// Volatile can operate on it.
    /// </summary>
    private int _wasDestroyed = 0;

    public TaskCallbacksImpl(ulong pointer) { this.pointer = pointer; }

    /// <summary>
    /// Runs when the wrapper is collected without Dispose, so the native object is still freed.
    /// </summary>
    ~TaskCallbacksImpl() { Destroy(); }

    public void Destroy() {
        // Only the caller that moves the flag from 0 to 1 calls free. Dispose, a repeated Dispose
        // and the finalizer together free the native object at most once.
        if (Interlocked.CompareExchange(ref _wasDestroyed, 1, 0) == 0) {
            _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) => {
                _UniFFILib.uniffi_nv_core_fn_free_taskcallbacks(pointer, ref status);
            });
        }
    }

    public void Dispose() {
        Destroy();
        // The native object is already freed at this point, so there is nothing left for the
        // finalizer to do.
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Refuses every call once Destroy has set the flag. Otherwise it asks the native side to clone
    /// the pointer and hands that clone to func, so each native method receives its own pointer
    /// while this wrapper keeps the original.
    /// </summary>
    private T CallWithPointer<T>(Func<ulong, T> func) {
        if (Volatile.Read(ref _wasDestroyed) != 0) throw new ObjectDisposedException(nameof(TaskCallbacksImpl));
        return func(_UniffiHelpers.RustCall((ref UniffiRustCallStatus status) =>
            _UniFFILib.uniffi_nv_core_fn_clone_taskcallbacks(pointer, ref status)));
    }

    /// <summary>
    /// The native side returns an optional-string buffer, which FfiConverterOptionalString turns
    /// into a string or null.
    /// </summary>
    public string? NewId() => CallWithPointer(thisPtr => FfiConverterOptionalString.INSTANCE.Lift(
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) =>
            _UniFFILib.uniffi_nv_core_fn_method_taskcallbacks_new_id(thisPtr, ref status))));

    public void Create(string id, string title, bool done) => CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) =>
            _UniFFILib.uniffi_nv_core_fn_method_taskcallbacks_create(thisPtr, FfiConverterString.INSTANCE.Lower(id),
                FfiConverterString.INSTANCE.Lower(title), FfiConverterBoolean.INSTANCE.Lower(done), ref status));
        // The dummy 0 lets a void native call fit CallWithPointer's Func<ulong, T>. The value is
        // thrown away.
        return 0;
    });

    public void Delete(string id) => CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) =>
            _UniFFILib.uniffi_nv_core_fn_method_taskcallbacks_delete(thisPtr, FfiConverterString.INSTANCE.Lower(id), ref status));
        return 0;
    });

    /// <summary>
    /// The native result is a byte that FfiConverterBoolean lifts into a bool.
    /// </summary>
    public bool Restore(string id) => CallWithPointer(thisPtr => FfiConverterBoolean.INSTANCE.Lift(
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) =>
            _UniFFILib.uniffi_nv_core_fn_method_taskcallbacks_restore(thisPtr, FfiConverterString.INSTANCE.Lower(id), ref status))));

    public string? Title(string id) => CallWithPointer(thisPtr => FfiConverterOptionalString.INSTANCE.Lift(
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) =>
            _UniFFILib.uniffi_nv_core_fn_method_taskcallbacks_title(thisPtr, FfiConverterString.INSTANCE.Lower(id), ref status))));

    public void SetTitle(string id, string title) => CallWithPointer(thisPtr => {
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) =>
            _UniFFILib.uniffi_nv_core_fn_method_taskcallbacks_set_title(thisPtr, FfiConverterString.INSTANCE.Lower(id),
                FfiConverterString.INSTANCE.Lower(title), ref status));
        return 0;
    });
}

/// <summary>Runs one callback for the native side, reporting an exception as a panic status.</summary>
static unsafe class UniffiCallback {
    /// <summary>
    /// On normal return the status is left untouched. Any exception, including InternalException
    /// for an unknown handle or a failed lift, is recorded instead of escaping into the native
    /// caller, which UnmanagedCallersOnly methods cannot allow.
    /// </summary>
    public static void Run(UniffiRustCallStatus* status, Action body) {
        try {
            body();
        } catch (Exception e) {
            // Code 2 marks the callback as failed unexpectedly. The error buffer carries
            // e.ToString(), meaning the exception type, its message and its stack trace.
            status->code = 2;
            status->error_buf = FfiConverterString.INSTANCE.Lower(e.ToString());
        }
    }

    /// <summary>Copies a vtable into memory that lives as long as the process.</summary>
    public static IntPtr Pin<V>(V vtable) where V : unmanaged {
        // The vtable is copied bit for bit into unmanaged memory of exactly sizeof(V) bytes. The
        // native side keeps the returned pointer, so the memory must outlive every callback.
        var ptr = Marshal.AllocHGlobal(sizeof(V));
        *(V*)ptr = vtable;
        return ptr;
    }
}

static unsafe class UniffiCallbackInterfaceLivePageListener {
    /// <summary>
    /// Sequential layout fixes the field order. The native side reads the function pointers by
    /// position, so reordering or inserting fields changes which method it calls.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    struct VTable {
        /// <summary>
        /// The void* slot receives no value for these void methods, and the handler ignores it.
        /// </summary>
        public delegate* unmanaged[Cdecl]<ulong, RustBuffer, void*, UniffiRustCallStatus*, void> onStatus;
        public delegate* unmanaged[Cdecl]<ulong, RustBuffer, void*, UniffiRustCallStatus*, void> onChange;
        /// <summary>
        /// The native side calls this when it drops a handle. It must stay the last field of the
        /// layout.
        /// </summary>
        public delegate* unmanaged[Cdecl]<ulong, void> uniffiFree;
    }

    /// <summary>
    /// Cdecl entry point the native core calls directly. It lifts the handle to the app object and
    /// the RustBuffer to a LiveStatus inside Run, so either failure becomes a status.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvCdecl) })]
    static void OnStatus(ulong handle, RustBuffer status, void* outReturn, UniffiRustCallStatus* callStatus) =>
        UniffiCallback.Run(callStatus, () => FfiConverterTypeLivePageListener.INSTANCE.Lift(handle)
            .OnStatus(FfiConverterTypeLiveStatus.INSTANCE.Lift(status)));

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvCdecl) })]
    static void OnChange(ulong handle, RustBuffer page, void* outReturn, UniffiRustCallStatus* callStatus) =>
        UniffiCallback.Run(callStatus, () => FfiConverterTypeLivePageListener.INSTANCE.Lift(handle)
            .OnChange(FfiConverterTypePageInfo.INSTANCE.Lift(page)));

    /// <summary>
    /// Not wrapped in Run, because Remove neither throws nor fails on an unknown handle.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvCdecl) })]
    static void Free(ulong handle) => FfiConverterTypeLivePageListener.INSTANCE.handleMap.Remove(handle);

    /// <summary>
    /// Taking &amp;OnStatus is allowed only because the target is static and UnmanagedCallersOnly.
    /// The pinned copy's address is what the native init function stores.
    /// </summary>
    public static void Register() {
        _UniFFILib.uniffi_nv_core_fn_init_callback_vtable_livepagelistener(UniffiCallback.Pin(new VTable {
            onStatus = &OnStatus, onChange = &OnChange, uniffiFree = &Free,
        }));
    }
}

static unsafe class UniffiCallbackInterfacePageListener {
    [StructLayout(LayoutKind.Sequential)]
    struct VTable {
        public delegate* unmanaged[Cdecl]<ulong, RustBuffer, void*, UniffiRustCallStatus*, void> onStatus;
        public delegate* unmanaged[Cdecl]<ulong, RustBuffer, void*, UniffiRustCallStatus*, void> onChange;
        public delegate* unmanaged[Cdecl]<ulong, void> uniffiFree;
    }

    /// <summary>
    /// Identical in shape to the LivePageListener handlers, but it resolves handles through
    /// FfiConverterTypePageListener's own map.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvCdecl) })]
    static void OnStatus(ulong handle, RustBuffer status, void* outReturn, UniffiRustCallStatus* callStatus) =>
        UniffiCallback.Run(callStatus, () => FfiConverterTypePageListener.INSTANCE.Lift(handle)
            .OnStatus(FfiConverterTypeLiveStatus.INSTANCE.Lift(status)));

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvCdecl) })]
    static void OnChange(ulong handle, RustBuffer page, void* outReturn, UniffiRustCallStatus* callStatus) =>
        UniffiCallback.Run(callStatus, () => FfiConverterTypePageListener.INSTANCE.Lift(handle)
            .OnChange(FfiConverterTypePageInfo.INSTANCE.Lift(page)));

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvCdecl) })]
    static void Free(ulong handle) => FfiConverterTypePageListener.INSTANCE.handleMap.Remove(handle);

    public static void Register() {
        _UniFFILib.uniffi_nv_core_fn_init_callback_vtable_pagelistener(UniffiCallback.Pin(new VTable {
            onStatus = &OnStatus, onChange = &OnChange, uniffiFree = &Free,
        }));
    }
}

static unsafe class UniffiCallbackInterfaceSyncListener {
    [StructLayout(LayoutKind.Sequential)]
    struct VTable {
        public delegate* unmanaged[Cdecl]<ulong, RustBuffer, void*, UniffiRustCallStatus*, void> onIdsRemapped;
        /// <summary>
        /// A bool crosses as an sbyte argument rather than a RustBuffer, so this slot's signature
        /// differs from onIdsRemapped.
        /// </summary>
        public delegate* unmanaged[Cdecl]<ulong, sbyte, void*, UniffiRustCallStatus*, void> onOfflineChanged;
        public delegate* unmanaged[Cdecl]<ulong, void> uniffiFree;
    }

    /// <summary>
    /// The remaps buffer holds a sequence, which FfiConverterSequenceTypeIdRemap lifts into an
    /// IdRemap array before the listener is called.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvCdecl) })]
    static void OnIdsRemapped(ulong handle, RustBuffer remaps, void* outReturn, UniffiRustCallStatus* callStatus) =>
        UniffiCallback.Run(callStatus, () => FfiConverterTypeSyncListener.INSTANCE.Lift(handle)
            .OnIdsRemapped(FfiConverterSequenceTypeIdRemap.INSTANCE.Lift(remaps)));

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvCdecl) })]
    static void OnOfflineChanged(ulong handle, sbyte offline, void* outReturn, UniffiRustCallStatus* callStatus) =>
        UniffiCallback.Run(callStatus, () => FfiConverterTypeSyncListener.INSTANCE.Lift(handle)
            .OnOfflineChanged(FfiConverterBoolean.INSTANCE.Lift(offline)));

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvCdecl) })]
    static void Free(ulong handle) => FfiConverterTypeSyncListener.INSTANCE.handleMap.Remove(handle);

    public static void Register() {
        _UniFFILib.uniffi_nv_core_fn_init_callback_vtable_synclistener(UniffiCallback.Pin(new VTable {
            onIdsRemapped = &OnIdsRemapped, onOfflineChanged = &OnOfflineChanged, uniffiFree = &Free,
        }));
    }
}

static unsafe class UniffiCallbackInterfaceTaskCallbacks {
    [StructLayout(LayoutKind.Sequential)]
    struct VTable {
        /// <summary>
        /// newId takes no argument besides the handle. It has no void* slot and writes its
        /// optional-string result through the RustBuffer pointer.
        /// </summary>
        public delegate* unmanaged[Cdecl]<ulong, RustBuffer*, UniffiRustCallStatus*, void> newId;
        public delegate* unmanaged[Cdecl]<ulong, RustBuffer, RustBuffer, sbyte, void*, UniffiRustCallStatus*, void> create;
        public delegate* unmanaged[Cdecl]<ulong, RustBuffer, void*, UniffiRustCallStatus*, void> delete;
        /// <summary>
        /// restore writes its bool result as one sbyte through the out pointer instead of a
        /// RustBuffer.
        /// </summary>
        public delegate* unmanaged[Cdecl]<ulong, RustBuffer, sbyte*, UniffiRustCallStatus*, void> restore;
        public delegate* unmanaged[Cdecl]<ulong, RustBuffer, RustBuffer*, UniffiRustCallStatus*, void> title;
        public delegate* unmanaged[Cdecl]<ulong, RustBuffer, RustBuffer, void*, UniffiRustCallStatus*, void> setTitle;
        public delegate* unmanaged[Cdecl]<ulong, void> uniffiFree;
    }

    /// <summary>
    /// Looks up an app object by handle. This differs from FfiConverterTypeTaskCallbacks.Lift,
    /// which would wrap the number as a native pointer.
    /// </summary>
    static TaskCallbacks Get(ulong handle) => FfiConverterTypeTaskCallbacks.INSTANCE.handleMap.Get(handle);

    /// <summary>
    /// The result is lowered into an optional-string buffer and written through outReturn. If Get
    /// or NewId throws, outReturn is not written and Run sets the error status.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvCdecl) })]
    static void NewId(ulong handle, RustBuffer* outReturn, UniffiRustCallStatus* callStatus) =>
        UniffiCallback.Run(callStatus, () => *outReturn = FfiConverterOptionalString.INSTANCE.Lower(Get(handle).NewId()));

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvCdecl) })]
    static void Create(ulong handle, RustBuffer id, RustBuffer title, sbyte done, void* outReturn, UniffiRustCallStatus* callStatus) =>
        UniffiCallback.Run(callStatus, () => Get(handle).Create(FfiConverterString.INSTANCE.Lift(id),
            FfiConverterString.INSTANCE.Lift(title), FfiConverterBoolean.INSTANCE.Lift(done)));

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvCdecl) })]
    static void Delete(ulong handle, RustBuffer id, void* outReturn, UniffiRustCallStatus* callStatus) =>
        UniffiCallback.Run(callStatus, () => Get(handle).Delete(FfiConverterString.INSTANCE.Lift(id)));

    /// <summary>
    /// The bool from the app's Restore is lowered to an sbyte and stored through outReturn. This
    /// happens only when no exception occurs.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvCdecl) })]
    static void Restore(ulong handle, RustBuffer id, sbyte* outReturn, UniffiRustCallStatus* callStatus) =>
        UniffiCallback.Run(callStatus, () => *outReturn = FfiConverterBoolean.INSTANCE.Lower(Get(handle).Restore(FfiConverterString.INSTANCE.Lift(id))));

    /// <summary>
    /// A null title lowers to an empty optional, not an empty string.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvCdecl) })]
    static void Title(ulong handle, RustBuffer id, RustBuffer* outReturn, UniffiRustCallStatus* callStatus) =>
        UniffiCallback.Run(callStatus, () => *outReturn = FfiConverterOptionalString.INSTANCE.Lower(Get(handle).Title(FfiConverterString.INSTANCE.Lift(id))));

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvCdecl) })]
    static void SetTitle(ulong handle, RustBuffer id, RustBuffer title, void* outReturn, UniffiRustCallStatus* callStatus) =>
        UniffiCallback.Run(callStatus, () => Get(handle).SetTitle(FfiConverterString.INSTANCE.Lift(id), FfiConverterString.INSTANCE.Lift(title)));

    /// <summary>
    /// Removes only from the TaskCallbacks map. Native-backed TaskCallbacksImpl objects are freed
    /// separately by their own Destroy.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvCdecl) })]
    static void Free(ulong handle) => FfiConverterTypeTaskCallbacks.INSTANCE.handleMap.Remove(handle);

    /// <summary>
    /// The initializer lists every slot by name, but the native side reads them in the struct's
    /// declared order: newId, create, delete, restore, title, setTitle, uniffiFree.
    /// </summary>
    public static void Register() {
        _UniFFILib.uniffi_nv_core_fn_init_callback_vtable_taskcallbacks(UniffiCallback.Pin(new VTable {
            newId = &NewId, create = &Create, delete = &Delete, restore = &Restore, title = &Title,
            setTitle = &SetTitle, uniffiFree = &Free,
        }));
    }
}

static unsafe class UniffiCallbackInterfaceTokenListener {
    [StructLayout(LayoutKind.Sequential)]
    struct VTable {
        public delegate* unmanaged[Cdecl]<ulong, RustBuffer, void*, UniffiRustCallStatus*, void> onTokenRotated;
        public delegate* unmanaged[Cdecl]<ulong, void> uniffiFree;
    }

    /// <summary>
    /// The token arrives as a RustBuffer and is lifted to a string before the listener is called.
    /// Any exception from the listener is reported through callStatus.
    /// </summary>
    [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvCdecl) })]
    static void OnTokenRotated(ulong handle, RustBuffer token, void* outReturn, UniffiRustCallStatus* callStatus) =>
        UniffiCallback.Run(callStatus, () => FfiConverterTypeTokenListener.INSTANCE.Lift(handle)
            .OnTokenRotated(FfiConverterString.INSTANCE.Lift(token)));

    [UnmanagedCallersOnly(CallConvs = new[] { typeof(System.Runtime.CompilerServices.CallConvCdecl) })]
    static void Free(ulong handle) => FfiConverterTypeTokenListener.INSTANCE.handleMap.Remove(handle);

    public static void Register() {
        _UniFFILib.uniffi_nv_core_fn_init_callback_vtable_tokenlistener(UniffiCallback.Pin(new VTable {
            onTokenRotated = &OnTokenRotated, uniffiFree = &Free,
        }));
    }
}

}
