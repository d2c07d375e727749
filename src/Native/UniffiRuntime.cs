// The UniFFI runtime the generated bindings in this folder call: buffers, call status, the
// big-endian stream, converter bases, call helpers and the primitive converters.
#nullable enable

using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Jalrivio.Native {

/// <summary>A byte buffer owned by the native side: { capacity, len, data }.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct RustBuffer {
    /// <summary>
    /// Size of the native allocation behind data. Nothing in this runtime reads it, but Free passes
    /// the whole struct back, so it must stay as received.
    /// </summary>
    public ulong capacity;
    /// <summary>
    /// Number of valid bytes at data. ToArray copies exactly this many, and its checked cast throws
    /// OverflowException for a value above int.MaxValue.
    /// </summary>
    public ulong len;
    /// <summary>
    /// Native address of the bytes. It may be zero for an empty buffer: ToArray copies only when
    /// len is above zero, and the panic path checks for zero before lifting.
    /// </summary>
    public IntPtr data;

    /// <summary>
    /// Releases the buffer through a status-checked native call, so a native failure here surfaces
    /// as an exception. Each buffer must be freed once. The struct is passed by value, so freeing
    /// it does not clear the caller's fields.
    /// </summary>
    public static void Free(RustBuffer buffer) {
        _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) => {
            _UniFFILib.ffi_nv_core_rustbuffer_free(buffer, ref status);
        });
    }

    /// <summary>Copies managed bytes into a new native buffer.</summary>
    public static unsafe RustBuffer FromBytes(byte[] bytes) {
        // fixed pins the array so the collector cannot move it while the native side reads through
        // the pointer. The pointer is valid only inside this block, which is why the native copy
        // happens here. For an empty array the pointer is null and len is 0.
        fixed (byte* p = bytes) {
            var foreign = new ForeignBytes { len = bytes.Length, data = (IntPtr)p };
            // The native side copies the lent bytes into a new buffer, which the caller now owns
            // and must free or pass on. ForeignBytes itself owns nothing.
            return _UniffiHelpers.RustCall((ref UniffiRustCallStatus status) =>
                _UniFFILib.ffi_nv_core_rustbuffer_from_bytes(foreign, ref status));
        }
    }

    /// <summary>Copies the buffer's bytes out; the buffer itself is left alone.</summary>
    public byte[] ToArray() {
        // checked makes a len above int.MaxValue throw OverflowException instead of wrapping to a
        // negative array size.
        var bytes = new byte[checked((int)len)];
        // Skipping the copy when len is 0 keeps a zero data pointer away from Marshal.Copy and
        // yields an empty array. The native buffer is not freed here in either case.
        if (len > 0) Marshal.Copy(data, bytes, 0, bytes.Length);
        return bytes;
    }
}

/// <summary>Bytes lent to the native side for the length of one call.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct ForeignBytes {
    /// <summary>
    /// Byte count of the lent span. FromBytes sets it from the managed array's Length, so it cannot
    /// exceed int.MaxValue.
    /// </summary>
    public int len;
    /// <summary>
    /// Address of the pinned managed array, valid only while the fixed block in FromBytes is
    /// active.
    /// </summary>
    public IntPtr data;
}

/// <summary>The status every call reports: 0 success, 1 an error of the call's type, 2 a panic.</summary>
[StructLayout(LayoutKind.Sequential)]
public struct UniffiRustCallStatus {
    /// <summary>
    /// A new status is zero-initialised, so a call that never writes it counts as a success. Any
    /// code other than 0, 1 or 2 makes RustCallWithError throw InternalException.
    /// </summary>
    public sbyte code;
    /// <summary>
    /// Filled by the native side on failure. RustCallWithError hands it to the error handler for
    /// code 1 or lifts it as a string for code 2, and both paths free it.
    /// </summary>
    public RustBuffer error_buf;

    public bool IsSuccess() => code == 0;
    public bool IsError() => code == 1;
    public bool IsPanic() => code == 2;
}

/// <summary>Reads and writes the big-endian wire format of serialized values.</summary>
public class BigEndianStream {
    /// <summary>
    /// A read-only view over the caller's array when lifting, or a growable stream when lowering.
    /// Each instance is used in one direction only.
    /// </summary>
    private readonly MemoryStream stream;

    /// <summary>
    /// writable is false, so any Write call on a reading stream throws NotSupportedException.
    /// Reading starts at position 0 of the given array, which is not copied.
    /// </summary>
    public BigEndianStream(byte[] bytes) { stream = new MemoryStream(bytes, false); }
    public BigEndianStream() { stream = new MemoryStream(); }

    /// <summary>
    /// True while unread bytes remain. FfiConverterRustBuffer.Lift uses it to reject a buffer that
    /// has trailing bytes.
    /// </summary>
    public bool HasRemaining() => stream.Position < stream.Length;
    /// <summary>
    /// Returns everything written so far, whatever the current position. Lower copies this into the
    /// native buffer.
    /// </summary>
    public byte[] ToArray() => stream.ToArray();

    /// <summary>
    /// Reads exactly length raw bytes, with no reordering. A length of 0 returns an empty array. A
    /// negative length throws OverflowException when the array is created.
    /// </summary>
    public byte[] ReadBytes(int length) {
        var bytes = new byte[length];
        // MemoryStream returns fewer bytes only at the end of its data, so a short read means the
        // buffer was truncated.
        if (stream.Read(bytes, 0, length) != length) throw new InternalException("buffer ended early");
        return bytes;
    }
    public void WriteBytes(byte[] bytes) => stream.Write(bytes, 0, bytes.Length);

    /// <summary>
    /// The wire is big-endian while BitConverter uses host order, so the bytes are reversed on
    /// little-endian hosts. Example: wire bytes 00 00 00 01 become 01 00 00 00, which ToInt32 reads
    /// as 1.
    /// </summary>
    private byte[] ReadBig(int length) {
        var bytes = ReadBytes(length);
        if (BitConverter.IsLittleEndian) Array.Reverse(bytes);
        return bytes;
    }
    /// <summary>
    /// Reverses the array in place. This leaves the caller's value untouched, because each caller
    /// passes a fresh array from BitConverter.GetBytes.
    /// </summary>
    private void WriteBig(byte[] bytes) {
        if (BitConverter.IsLittleEndian) Array.Reverse(bytes);
        WriteBytes(bytes);
    }

    public byte ReadByte() {
        // MemoryStream.ReadByte returns -1 at the end of the data, and that becomes the same
        // truncation error ReadBytes raises.
        int b = stream.ReadByte();
        if (b < 0) throw new InternalException("buffer ended early");
        return (byte)b;
    }
    /// <summary>
    /// Reinterprets the byte's bits: 0xFF reads as -1.
    /// </summary>
    public sbyte ReadSByte() => (sbyte)ReadByte();
    public ushort ReadUShort() => BitConverter.ToUInt16(ReadBig(2), 0);
    public uint ReadUInt() => BitConverter.ToUInt32(ReadBig(4), 0);
    /// <summary>
    /// Also reads the 4-byte length prefixes of strings and byte arrays.
    /// </summary>
    public int ReadInt() => BitConverter.ToInt32(ReadBig(4), 0);
    public ulong ReadULong() => BitConverter.ToUInt64(ReadBig(8), 0);
    public long ReadLong() => BitConverter.ToInt64(ReadBig(8), 0);
    /// <summary>
    /// The reversal moves whole bytes, so the float's IEEE 754 bit pattern arrives unchanged.
    /// </summary>
    public float ReadFloat() => BitConverter.ToSingle(ReadBig(4), 0);
    public double ReadDouble() => BitConverter.ToDouble(ReadBig(8), 0);

    public void WriteByte(byte value) => stream.WriteByte(value);
    /// <summary>
    /// In the default unchecked context the cast keeps the bit pattern, so -1 is written as 0xFF,
    /// matching ReadSByte.
    /// </summary>
    public void WriteSByte(sbyte value) => stream.WriteByte((byte)value);
    /// <summary>
    /// Writes 2 bytes, most significant first: 0x1234 becomes 12 34.
    /// </summary>
    public void WriteUShort(ushort value) => WriteBig(BitConverter.GetBytes(value));
    public void WriteUInt(uint value) => WriteBig(BitConverter.GetBytes(value));
    public void WriteInt(int value) => WriteBig(BitConverter.GetBytes(value));
    public void WriteULong(ulong value) => WriteBig(BitConverter.GetBytes(value));
    public void WriteLong(long value) => WriteBig(BitConverter.GetBytes(value));
    public void WriteFloat(float value) => WriteBig(BitConverter.GetBytes(value));
    public void WriteDouble(double value) => WriteBig(BitConverter.GetBytes(value));
}

/// <summary>
/// Base for converters between a C# type and the form it takes across the native boundary. Lower
/// and Lift handle a value passed directly as an argument or result. Read and Write handle the same
/// value nested inside a serialized buffer, and AllocationSize reports how many bytes Write
/// produces.
/// </summary>
public abstract class FfiConverter<CsType, FfiType> {
    public abstract FfiType Lower(CsType value);
    public abstract CsType Lift(FfiType value);
    public abstract CsType Read(BigEndianStream stream);
    public abstract int AllocationSize(CsType value);
    public abstract void Write(CsType value, BigEndianStream stream);
}

/// <summary>Values that cross the boundary serialized in a RustBuffer. Lift frees the buffer.</summary>
public abstract class FfiConverterRustBuffer<CsType> : FfiConverter<CsType, RustBuffer> {
    /// <summary>
    /// Copies the bytes out, parses them, and frees the native buffer in finally, so the buffer is
    /// released whether parsing succeeds or throws. The caller must not use or free the buffer
    /// afterwards.
    /// </summary>
    public override CsType Lift(RustBuffer value) {
        try {
            var stream = new BigEndianStream(value.ToArray());
            var result = Read(stream);
            // Leftover bytes mean the reader consumed less than the native side wrote, so the
            // result is rejected rather than returned half-read.
            if (stream.HasRemaining()) throw new InternalException("junk remaining in buffer after lifting");
            return result;
        } finally {
            RustBuffer.Free(value);
        }
    }

    /// <summary>
    /// Serialises into a managed stream first, then copies the bytes into one new native buffer
    /// that the caller owns.
    /// </summary>
    public override RustBuffer Lower(CsType value) {
        var stream = new BigEndianStream();
        Write(value, stream);
        return RustBuffer.FromBytes(stream.ToArray());
    }
}

/// <summary>Turns the error buffer of a failed call into the call's exception type.</summary>
public interface CallStatusErrorHandler<E> where E : Exception {
    /// <summary>
    /// Receives ownership of error_buf. An implementation must free it, as the null handler does,
    /// because RustCallWithError does not.
    /// </summary>
    E Lift(RustBuffer error_buf);
}

/// <summary>
/// Handler for calls with no declared error type. RustCall uses it, so a status code of 1 from such
/// a call becomes UndeclaredErrorException and the error buffer is freed without being read.
/// </summary>
class NullCallStatusErrorHandler : CallStatusErrorHandler<UniffiException> {
    /// <summary>
    /// One shared instance; the handler keeps no state.
    /// </summary>
    public static NullCallStatusErrorHandler INSTANCE = new NullCallStatusErrorHandler();
    public UniffiException Lift(RustBuffer error_buf) {
        RustBuffer.Free(error_buf);
        return new UndeclaredErrorException("library has returned an error not declared in UNIFFI interface file");
    }
}

/// <summary>
/// Base of the undeclared-error exception. PanicException does not derive from it, so catching
/// UniffiException does not catch native panics.
/// </summary>
public class UniffiException : Exception {
    public UniffiException() : base() {}
    public UniffiException(string message) : base(message) {}
}

/// <summary>
/// Thrown through NullCallStatusErrorHandler when a call with no declared error type reports code
/// 1.
/// </summary>
public class UndeclaredErrorException : UniffiException {
    public UndeclaredErrorException(string message) : base(message) {}
}

/// <summary>
/// Raised by RustCallWithError for status code 2. It carries the native panic message when one was
/// sent, and "rust panic" otherwise.
/// </summary>
public class PanicException : Exception {
    public PanicException(string message) : base(message) {}
}

public class UniffiContractVersionException : Exception {
    public UniffiContractVersionException(string message) : base(message) {}
}

public class UniffiContractChecksumException : Exception {
    public UniffiContractChecksumException(string message) : base(message) {}
}

/// <summary>
/// Runs native calls and turns their status into a result or an exception. The delegates take the
/// status by ref so the native call writes into the caller's struct, which is inspected after the
/// call returns.
/// </summary>
public static class _UniffiHelpers {
    public delegate void RustCallAction(ref UniffiRustCallStatus status);
    public delegate U RustCallFunc<out U>(ref UniffiRustCallStatus status);

    /// <summary>
    /// Calls the callback once with a zeroed status. It returns the callback's result on code 0,
    /// throws the handler's exception on code 1, throws PanicException on code 2 and throws
    /// InternalException for any other code. The result comes back only on success.
    /// </summary>
    public static U RustCallWithError<U, E>(CallStatusErrorHandler<E> errorHandler, RustCallFunc<U> callback)
        where E : Exception {
        // Zeroed struct: code 0 and an empty error buffer. The native side reports failure by
        // overwriting it.
        var status = new UniffiRustCallStatus();
        var result = callback(ref status);
        if (status.IsSuccess()) return result;
        // The handler builds the exception and frees the buffer; the throw happens here.
        if (status.IsError()) throw errorHandler.Lift(status.error_buf);
        if (status.IsPanic()) {
            // The panic message is a plain string in the error buffer.
            if (status.error_buf.data != IntPtr.Zero)
                throw new PanicException(FfiConverterString.INSTANCE.Lift(status.error_buf));
            throw new PanicException("rust panic");
        }
        throw new InternalException($"unknown rust call status code {status.code}");
    }

    public static void RustCallWithError<E>(CallStatusErrorHandler<E> errorHandler, RustCallAction callback)
        where E : Exception {
        // Wraps the action as a function with a dummy 0 result, so both overloads share one status
        // check.
        RustCallWithError(errorHandler, (ref UniffiRustCallStatus status) => {
            callback(ref status);
            return 0;
        });
    }

    /// <summary>
    /// For calls with no declared error type: code 1 is reported as UndeclaredErrorException.
    /// </summary>
    public static U RustCall<U>(RustCallFunc<U> callback) {
        return RustCallWithError(NullCallStatusErrorHandler.INSTANCE, callback);
    }

    /// <summary>
    /// Action form of the overload above, for native functions that return nothing.
    /// </summary>
    public static void RustCall(RustCallAction callback) {
        RustCallWithError(NullCallStatusErrorHandler.INSTANCE, callback);
    }
}

// ---- Primitive converters ------------------------------------------------

class FfiConverterInt8 : FfiConverter<sbyte, sbyte> {
    /// <summary>
    /// Shared instance. The primitive converters keep no state, and their Lift and Lower are
    /// identity because the value crosses the boundary as itself.
    /// </summary>
    public static FfiConverterInt8 INSTANCE = new FfiConverterInt8();
    public override sbyte Lift(sbyte value) => value;
    public override sbyte Lower(sbyte value) => value;
    public override sbyte Read(BigEndianStream stream) => stream.ReadSByte();
    /// <summary>
    /// Fixed size: 1 byte on the wire.
    /// </summary>
    public override int AllocationSize(sbyte value) => 1;
    public override void Write(sbyte value, BigEndianStream stream) => stream.WriteSByte(value);
}

class FfiConverterUInt8 : FfiConverter<byte, byte> {
    /// <summary>
    /// Shared instance; lifting and lowering leave the value as it is.
    /// </summary>
    public static FfiConverterUInt8 INSTANCE = new FfiConverterUInt8();
    public override byte Lift(byte value) => value;
    public override byte Lower(byte value) => value;
    public override byte Read(BigEndianStream stream) => stream.ReadByte();
    public override int AllocationSize(byte value) => 1;
    public override void Write(byte value, BigEndianStream stream) => stream.WriteByte(value);
}

class FfiConverterUInt16 : FfiConverter<ushort, ushort> {
    public static FfiConverterUInt16 INSTANCE = new FfiConverterUInt16();
    public override ushort Lift(ushort value) => value;
    public override ushort Lower(ushort value) => value;
    public override ushort Read(BigEndianStream stream) => stream.ReadUShort();
    /// <summary>
    /// 2 bytes, big-endian: 513 is written as 02 01.
    /// </summary>
    public override int AllocationSize(ushort value) => 2;
    public override void Write(ushort value, BigEndianStream stream) => stream.WriteUShort(value);
}

class FfiConverterInt32 : FfiConverter<int, int> {
    public static FfiConverterInt32 INSTANCE = new FfiConverterInt32();
    public override int Lift(int value) => value;
    public override int Lower(int value) => value;
    /// <summary>
    /// 4 bytes, big-endian: -1 is FF FF FF FF.
    /// </summary>
    public override int Read(BigEndianStream stream) => stream.ReadInt();
    public override int AllocationSize(int value) => 4;
    public override void Write(int value, BigEndianStream stream) => stream.WriteInt(value);
}

class FfiConverterUInt32 : FfiConverter<uint, uint> {
    public static FfiConverterUInt32 INSTANCE = new FfiConverterUInt32();
    public override uint Lift(uint value) => value;
    public override uint Lower(uint value) => value;
    /// <summary>
    /// Same 4 bytes as Int32, but read unsigned: FF FF FF FF reads as 4294967295 rather than -1.
    /// </summary>
    public override uint Read(BigEndianStream stream) => stream.ReadUInt();
    public override int AllocationSize(uint value) => 4;
    public override void Write(uint value, BigEndianStream stream) => stream.WriteUInt(value);
}

class FfiConverterInt64 : FfiConverter<long, long> {
    public static FfiConverterInt64 INSTANCE = new FfiConverterInt64();
    public override long Lift(long value) => value;
    public override long Lower(long value) => value;
    /// <summary>
    /// 8 bytes, big-endian, most significant byte first.
    /// </summary>
    public override long Read(BigEndianStream stream) => stream.ReadLong();
    public override int AllocationSize(long value) => 8;
    public override void Write(long value, BigEndianStream stream) => stream.WriteLong(value);
}

class FfiConverterUInt64 : FfiConverter<ulong, ulong> {
    public static FfiConverterUInt64 INSTANCE = new FfiConverterUInt64();
    public override ulong Lift(ulong value) => value;
    public override ulong Lower(ulong value) => value;
    /// <summary>
    /// Read unsigned, so eight FF bytes give 18446744073709551615.
    /// </summary>
    public override ulong Read(BigEndianStream stream) => stream.ReadULong();
    public override int AllocationSize(ulong value) => 8;
    public override void Write(ulong value, BigEndianStream stream) => stream.WriteULong(value);
}

class FfiConverterFloat : FfiConverter<float, float> {
    public static FfiConverterFloat INSTANCE = new FfiConverterFloat();
    public override float Lift(float value) => value;
    public override float Lower(float value) => value;
    public override float Read(BigEndianStream stream) => stream.ReadFloat();
    /// <summary>
    /// 4 bytes holding the float's IEEE 754 bits, big-endian: 1.0f is 3F 80 00 00.
    /// </summary>
    public override int AllocationSize(float value) => 4;
    public override void Write(float value, BigEndianStream stream) => stream.WriteFloat(value);
}

class FfiConverterDouble : FfiConverter<double, double> {
    public static FfiConverterDouble INSTANCE = new FfiConverterDouble();
    public override double Lift(double value) => value;
    public override double Lower(double value) => value;
    public override double Read(BigEndianStream stream) => stream.ReadDouble();
    /// <summary>
    /// 8 bytes holding the IEEE 754 bits, big-endian: 1.0 is 3F F0 00 00 00 00 00 00.
    /// </summary>
    public override int AllocationSize(double value) => 8;
    public override void Write(double value, BigEndianStream stream) => stream.WriteDouble(value);
}

class FfiConverterBoolean : FfiConverter<bool, sbyte> {
    public static FfiConverterBoolean INSTANCE = new FfiConverterBoolean();
    /// <summary>
    /// Any nonzero byte lifts to true, so 2 and -1 are both true.
    /// </summary>
    public override bool Lift(sbyte value) => value != 0;
    /// <summary>
    /// Lowers only to 0 or 1.
    /// </summary>
    public override sbyte Lower(bool value) => value ? (sbyte)1 : (sbyte)0;
    /// <summary>
    /// Reads one byte and applies the same nonzero rule as Lift.
    /// </summary>
    public override bool Read(BigEndianStream stream) => Lift(stream.ReadSByte());
    public override int AllocationSize(bool value) => 1;
    public override void Write(bool value, BigEndianStream stream) => stream.WriteSByte(Lower(value));
}

/// <summary>A string crosses alone as raw UTF-8; inside a buffer it is length-prefixed.</summary>
class FfiConverterString : FfiConverter<string, RustBuffer> {
    /// <summary>
    /// Shared instance. RustCallWithError also uses it to read panic messages.
    /// </summary>
    public static FfiConverterString INSTANCE = new FfiConverterString();

    /// <summary>
    /// The whole buffer is UTF-8 with no length prefix. The buffer is freed in finally even if
    /// decoding throws. Encoding.UTF8 replaces invalid sequences with U+FFFD instead of throwing.
    /// </summary>
    public override string Lift(RustBuffer value) {
        try {
            return Encoding.UTF8.GetString(value.ToArray());
        } finally {
            RustBuffer.Free(value);
        }
    }

    /// <summary>
    /// Raw UTF-8 with no prefix, placed in a new native buffer the caller owns: "é" becomes the 2
    /// bytes C3 A9.
    /// </summary>
    public override RustBuffer Lower(string value) => RustBuffer.FromBytes(Encoding.UTF8.GetBytes(value));

    /// <summary>
    /// Inside a buffer, a string is a 4-byte big-endian byte count followed by its UTF-8 bytes:
    /// "hi" is 00 00 00 02 68 69. A negative count fails in ReadBytes.
    /// </summary>
    public override string Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        return Encoding.UTF8.GetString(stream.ReadBytes(length));
    }

    /// <summary>
    /// Counts UTF-8 bytes, not UTF-16 chars: "é" needs 4 + 2 = 6.
    /// </summary>
    public override int AllocationSize(string value) => 4 + Encoding.UTF8.GetByteCount(value);

    public override void Write(string value, BigEndianStream stream) {
        // Encodes once, so the length prefix matches the bytes actually written.
        var bytes = Encoding.UTF8.GetBytes(value);
        stream.WriteInt(bytes.Length);
        stream.WriteBytes(bytes);
    }
}

/// <summary>
/// Byte arrays cross in a RustBuffer. Lift and Lower come from FfiConverterRustBuffer, so the
/// buffer holds a 4-byte length followed by the bytes, and lifting frees it. Example: [1, 2] lowers
/// to 00 00 00 02 01 02, and AllocationSize gives 6.
/// </summary>
class FfiConverterByteArray : FfiConverterRustBuffer<byte[]> {
    public static FfiConverterByteArray INSTANCE = new FfiConverterByteArray();
    /// <summary>
    /// The length prefix is read first, as the argument to ReadBytes.
    /// </summary>
    public override byte[] Read(BigEndianStream stream) => stream.ReadBytes(stream.ReadInt());
    public override int AllocationSize(byte[] value) => 4 + value.Length;
    public override void Write(byte[] value, BigEndianStream stream) {
        stream.WriteInt(value.Length);
        stream.WriteBytes(value);
    }
}

}
