/*
 * Describes a locked-notes status and converts it to and from a big-endian native buffer: password
 * and unlock flags, optional expiry and block times, idle time, counters and a device list. Read,
 * AllocationSize and Write each handle the nine fields in declaration order. Reordering or adding
 * a field in one of them without the others shifts every later field in the byte stream.
 */
namespace Jalrivio.Native;

public record LockedNotesStatus(
	bool HasPassword,
	bool Unlocked,
	string? ExpiresAt,
	ulong IdleMs,
	uint LockedPages,
	uint Failures,
	string? BlockedUntil,
	uint TriesBeforeLockout,
	UnlockDevice[] Devices);

internal class FfiConverterTypeLockedNotesStatus : FfiConverterRustBuffer<LockedNotesStatus>
{
	public static FfiConverterTypeLockedNotesStatus INSTANCE = new FfiConverterTypeLockedNotesStatus();

	public override LockedNotesStatus Read(BigEndianStream stream)
	{
		var hasPassword = FfiConverterBoolean.INSTANCE.Read(stream);
		var unlocked = FfiConverterBoolean.INSTANCE.Read(stream);
		var expiresAt = FfiConverterOptionalString.INSTANCE.Read(stream);
		// IdleMs is the only 64-bit field, so reading it with a 32-bit converter would misalign
		// every value after it.
		var idleMs = FfiConverterUInt64.INSTANCE.Read(stream);
		var lockedPages = FfiConverterUInt32.INSTANCE.Read(stream);
		var failures = FfiConverterUInt32.INSTANCE.Read(stream);
		var blockedUntil = FfiConverterOptionalString.INSTANCE.Read(stream);
		var triesBeforeLockout = FfiConverterUInt32.INSTANCE.Read(stream);
		// Devices is read last, through a sequence converter that handles each UnlockDevice
		// element.
		var devices = FfiConverterSequenceTypeUnlockDevice.INSTANCE.Read(stream);
		return new LockedNotesStatus(hasPassword, unlocked, expiresAt, idleMs, lockedPages, failures, blockedUntil, triesBeforeLockout, devices);
	}

	/// <summary>
	/// The total is the sum of the nine per-field sizes. The optional strings and the device array
	/// vary in size with their contents.
	/// </summary>
	public override int AllocationSize(LockedNotesStatus value)
	{
		return FfiConverterBoolean.INSTANCE.AllocationSize(value.HasPassword)
			+ FfiConverterBoolean.INSTANCE.AllocationSize(value.Unlocked)
			+ FfiConverterOptionalString.INSTANCE.AllocationSize(value.ExpiresAt)
			+ FfiConverterUInt64.INSTANCE.AllocationSize(value.IdleMs)
			+ FfiConverterUInt32.INSTANCE.AllocationSize(value.LockedPages)
			+ FfiConverterUInt32.INSTANCE.AllocationSize(value.Failures)
			+ FfiConverterOptionalString.INSTANCE.AllocationSize(value.BlockedUntil)
			+ FfiConverterUInt32.INSTANCE.AllocationSize(value.TriesBeforeLockout)
			+ FfiConverterSequenceTypeUnlockDevice.INSTANCE.AllocationSize(value.Devices);
	}

	public override void Write(LockedNotesStatus value, BigEndianStream stream)
	{
		FfiConverterBoolean.INSTANCE.Write(value.HasPassword, stream);
		FfiConverterBoolean.INSTANCE.Write(value.Unlocked, stream);
		FfiConverterOptionalString.INSTANCE.Write(value.ExpiresAt, stream);
		FfiConverterUInt64.INSTANCE.Write(value.IdleMs, stream);
		FfiConverterUInt32.INSTANCE.Write(value.LockedPages, stream);
		FfiConverterUInt32.INSTANCE.Write(value.Failures, stream);
		FfiConverterOptionalString.INSTANCE.Write(value.BlockedUntil, stream);
		FfiConverterUInt32.INSTANCE.Write(value.TriesBeforeLockout, stream);
		FfiConverterSequenceTypeUnlockDevice.INSTANCE.Write(value.Devices, stream);
	}
}
