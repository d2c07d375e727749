/*
 * A record of fourteen fields, six flags, two unsigned counters and six lists, that converts to
 * and from a BigEndianStream. Read builds it by pulling the fields off the stream in declaration
 * order, AllocationSize adds up each field's encoded size, and Write pushes them in that same
 * order. Each field goes through the shared converter for its type, with the lists handled by the
 * string-sequence converter and, for Remapped, the IdRemap-sequence converter.
 */
using Microsoft.Windows.ApplicationModel.Resources;
using Microsoft.UI.Xaml;

#pragma warning disable 168
namespace Jalrivio.Native {
/// <summary>
/// Sent and Waiting are uint, so these counts can never be negative.
/// </summary>
public record SyncSummary(
    bool TreeChanged, 
    bool TasksChanged, 
    string[] Pages, 
    string[] LockedPages, 
    string[] RemovedPages, 
    bool Resynced, 
    bool Forgotten, 
    bool Legacy, 
    bool Offline, 
    uint Sent, 
    uint Waiting, 
    string[] Refused, 
    IdRemap[] Remapped, 
    string[] QueuedPages
) {}
internal class FfiConverterTypeSyncSummary: FfiConverterRustBuffer<Jalrivio.Native.SyncSummary> {
    public static FfiConverterTypeSyncSummary INSTANCE = new FfiConverterTypeSyncSummary();

    /// <summary>
    /// Flags, string lists and counters are interleaved rather than grouped, so this read order
    /// must match Write entry for entry; reading Resynced before RemovedPages, for instance, would
    /// take list bytes as a flag.
    /// </summary>
    public override Jalrivio.Native.SyncSummary Read(BigEndianStream stream) {
        return new Jalrivio.Native.SyncSummary(
            TreeChanged: FfiConverterBoolean.INSTANCE.Read(stream),
            TasksChanged: FfiConverterBoolean.INSTANCE.Read(stream),
            Pages: FfiConverterSequenceString.INSTANCE.Read(stream),
            LockedPages: FfiConverterSequenceString.INSTANCE.Read(stream),
            RemovedPages: FfiConverterSequenceString.INSTANCE.Read(stream),
            Resynced: FfiConverterBoolean.INSTANCE.Read(stream),
            Forgotten: FfiConverterBoolean.INSTANCE.Read(stream),
            Legacy: FfiConverterBoolean.INSTANCE.Read(stream),
            Offline: FfiConverterBoolean.INSTANCE.Read(stream),
            Sent: FfiConverterUInt32.INSTANCE.Read(stream),
            Waiting: FfiConverterUInt32.INSTANCE.Read(stream),
            Refused: FfiConverterSequenceString.INSTANCE.Read(stream),
            Remapped: FfiConverterSequenceTypeIdRemap.INSTANCE.Read(stream),
            QueuedPages: FfiConverterSequenceString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Adds one term per field, fourteen in all, in the same order as Write, so adding a field to
    /// the record needs a term here as well as in Read and Write.
    /// </summary>
    public override int AllocationSize(Jalrivio.Native.SyncSummary value) {
        return 
            FfiConverterBoolean.INSTANCE.AllocationSize(value.TreeChanged) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.TasksChanged) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.Pages) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.LockedPages) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.RemovedPages) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Resynced) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Forgotten) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Legacy) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Offline) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Sent) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Waiting) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.Refused) +
            FfiConverterSequenceTypeIdRemap.INSTANCE.AllocationSize(value.Remapped) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.QueuedPages);
    }

    /// <summary>
    /// Writes the fields in the exact sequence Read expects, from TreeChanged through QueuedPages.
    /// </summary>
    public override void Write(Jalrivio.Native.SyncSummary value, BigEndianStream stream) {
        FfiConverterBoolean.INSTANCE.Write(value.TreeChanged, stream);
        FfiConverterBoolean.INSTANCE.Write(value.TasksChanged, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.Pages, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.LockedPages, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.RemovedPages, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Resynced, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Forgotten, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Legacy, stream);
        FfiConverterBoolean.INSTANCE.Write(value.Offline, stream);
        FfiConverterUInt32.INSTANCE.Write(value.Sent, stream);
        FfiConverterUInt32.INSTANCE.Write(value.Waiting, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.Refused, stream);
        // Remapped is the one field that is neither a primitive nor a string list; it uses the
        // IdRemap sequence converter on both the read and the write side.
        FfiConverterSequenceTypeIdRemap.INSTANCE.Write(value.Remapped, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.QueuedPages, stream);
    }

}
}
#pragma warning restore 168
