/*
 * Moves a lock state between managed code and a big-endian native buffer: whether the lock is
 * open, plus an optional expiry string.
 */
namespace Jalrivio.Native;

public record LockKeepalive(bool Unlocked, string? ExpiresAt);

internal class FfiConverterTypeLockKeepalive : FfiConverterRustBuffer<LockKeepalive>
{
    public static FfiConverterTypeLockKeepalive INSTANCE = new FfiConverterTypeLockKeepalive();

    public override LockKeepalive Read(BigEndianStream stream)
    {
        var unlocked = FfiConverterBoolean.INSTANCE.Read(stream);
        // ExpiresAt stays a string here, so any parsing of the time is left to callers. A null
        // value passes through the optional converter.
        var expiresAt = FfiConverterOptionalString.INSTANCE.Read(stream);
        return new LockKeepalive(unlocked, expiresAt);
    }

    public override int AllocationSize(LockKeepalive value) =>
        FfiConverterBoolean.INSTANCE.AllocationSize(value.Unlocked)
        + FfiConverterOptionalString.INSTANCE.AllocationSize(value.ExpiresAt);

    public override void Write(LockKeepalive value, BigEndianStream stream)
    {
        FfiConverterBoolean.INSTANCE.Write(value.Unlocked, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.ExpiresAt, stream);
    }
}
