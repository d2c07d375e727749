/*
 * Declares the managed entry points into the native nv_core library, each bound with LibraryImport
 * and the cdecl calling convention. Apart from the contract-version query, every import takes a
 * ref UniffiRustCallStatus that the native side fills in, so callers inspect it after each call
 * rather than relying on exceptions crossing the boundary. The task functions exchange RustBuffer
 * values, and the alloc, from_bytes, reserve and free imports manage those buffers. The
 * future-complete family reads finished results by ulong handle. uniffiCheckContractApiVersion
 * compares this side's expected contract number with the library's and throws when they differ.
 */
#pragma warning disable 0105
#nullable enable

using System;
using System.Buffers.Binary;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using NativeLib = Jalrivio.Native._UniFFILib;


namespace Jalrivio.Native {
    internal static partial class _UniFFILib {
        /// <summary>
        /// This is the only import here with no call-status parameter, so it cannot report a native
        /// error and simply returns the library's contract number.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="ffi_nv_core_uniffi_contract_version")]
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) })]
        public static partial uint ffi_nv_core_uniffi_contract_version();


        
        /// <summary>
        /// Both inputs and the result are RustBuffer values. Under the UniFFI convention, the
        /// returned buffer is owned by the native side and must eventually be released through
        /// ffi_nv_core_rustbuffer_free.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_func_read_task_clip")]
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_read_task_clip(RustBuffer json, RustBuffer html, 
        ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// Takes no arguments besides the call status and returns its result as a RustBuffer, which
        /// follows the same ownership rule as other returned buffers.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_func_new_task_id")]
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer uniffi_nv_core_fn_func_new_task_id(
        ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// The sbyte parameter carries a boolean in the UniFFI encoding, 0 for false and 1 for
        /// true. The uint result comes straight back as a primitive, with no buffer to free.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_func_drop_index")]
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) })]
        public static partial uint uniffi_nv_core_fn_func_drop_index(RustBuffer siblingIds, RustBuffer targetId, sbyte after, 
        ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// Receives the positions as a serialized RustBuffer plus an index, and returns a plain
        /// double. Any native failure is reported through the call status rather than the return
        /// value.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="uniffi_nv_core_fn_func_position_at")]
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) })]
        public static partial double uniffi_nv_core_fn_func_position_at(RustBuffer siblingPositions, uint index, 
        ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// Creates a RustBuffer able to hold size bytes. Like any other RustBuffer, it must later
        /// be passed to ffi_nv_core_rustbuffer_free.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="ffi_nv_core_rustbuffer_alloc")]
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer ffi_nv_core_rustbuffer_alloc(ulong size, 
        ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// ForeignBytes describes bytes on the managed side. The call returns a RustBuffer that the
        /// native side owns.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="ffi_nv_core_rustbuffer_from_bytes")]
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer ffi_nv_core_rustbuffer_from_bytes(ForeignBytes bytes, 
        ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// Each RustBuffer should reach this function once. Using the buffer after it has been
        /// freed, or freeing it twice, breaks the native allocator's bookkeeping.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="ffi_nv_core_rustbuffer_free")]
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) })]
        public static partial void ffi_nv_core_rustbuffer_free(RustBuffer buf, 
        ref UniffiRustCallStatus _uniffi_out_err
        );
        
        /// <summary>
        /// The buffer is passed by value and a buffer is returned. Only the returned buffer should
        /// be used afterward, because growing it can move its storage.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="ffi_nv_core_rustbuffer_reserve")]
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer ffi_nv_core_rustbuffer_reserve(RustBuffer buf, ulong additional, 
        ref UniffiRustCallStatus _uniffi_out_err
        );

        /// <summary>
        /// Each function in this family reads the finished value of the native future named by
        /// handle. The suffix names the Rust return type, and errors arrive in the call status.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="ffi_nv_core_rust_future_complete_u8")]
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) })]
        public static partial byte ffi_nv_core_rust_future_complete_u8(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core", EntryPoint="ffi_nv_core_rust_future_complete_i8")]
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) })]
        public static partial sbyte ffi_nv_core_rust_future_complete_i8(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core", EntryPoint="ffi_nv_core_rust_future_complete_u16")]
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) })]
        public static partial ushort ffi_nv_core_rust_future_complete_u16(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core", EntryPoint="ffi_nv_core_rust_future_complete_i16")]
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) })]
        public static partial short ffi_nv_core_rust_future_complete_i16(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core", EntryPoint="ffi_nv_core_rust_future_complete_u32")]
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) })]
        public static partial uint ffi_nv_core_rust_future_complete_u32(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core", EntryPoint="ffi_nv_core_rust_future_complete_i32")]
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) })]
        public static partial int ffi_nv_core_rust_future_complete_i32(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core", EntryPoint="ffi_nv_core_rust_future_complete_u64")]
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) })]
        public static partial ulong ffi_nv_core_rust_future_complete_u64(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core", EntryPoint="ffi_nv_core_rust_future_complete_i64")]
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) })]
        public static partial long ffi_nv_core_rust_future_complete_i64(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core", EntryPoint="ffi_nv_core_rust_future_complete_f32")]
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) })]
        public static partial float ffi_nv_core_rust_future_complete_f32(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

        [LibraryImport("nv_core", EntryPoint="ffi_nv_core_rust_future_complete_f64")]
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) })]
        public static partial double ffi_nv_core_rust_future_complete_f64(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// The RustBuffer variant hands back a buffer that the caller must free, like any other
        /// returned RustBuffer.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="ffi_nv_core_rust_future_complete_rust_buffer")]
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) })]
        public static partial RustBuffer ffi_nv_core_rust_future_complete_rust_buffer(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// The void variant has no value to return and only reports success or failure through the
        /// call status.
        /// </summary>
        [LibraryImport("nv_core", EntryPoint="ffi_nv_core_rust_future_complete_void")]
        [UnmanagedCallConv(CallConvs = new System.Type[] { typeof(CallConvCdecl) })]
        public static partial void ffi_nv_core_rust_future_complete_void(ulong handle, ref UniffiRustCallStatus _uniffi_out_err);

        /// <summary>
        /// Run before relying on any other import here, because the struct layouts and calling
        /// rules above assume that both sides agree on the contract.
        /// </summary>
        static void uniffiCheckContractApiVersion() {
            // Get the bindings contract version from our ComponentInterface
            uint bindingsContractVersion = 30;
            // Get the scaffolding contract version by calling the into the dylib
            uint scaffoldingContractVersion = ffi_nv_core_uniffi_contract_version();
            // Any difference counts as a mismatch, whether the library's number is higher or
            // lower; there is no range of compatible versions.
            if (bindingsContractVersion != scaffoldingContractVersion) {
                // Both numbers appear in the message. For example, expecting 30 while the library
                // returns 29 yields "expected version `30`, library returned `29`".
                throw new UniffiContractVersionException($"Jalrivio.Native: uniffi bindings expected version `{bindingsContractVersion}`, library returned `{scaffoldingContractVersion}`");
            }
        }

    }
}
