/*
 * Converts admin statistics, notifications and attributes to and from a big-endian byte stream for
 * the native layer. Each converter has Read, AllocationSize and Write methods, and all three visit
 * the same fields in the same order. Nested values are handed to their own converters: the status
 * list goes to FfiConverterSequenceTypeAdminStatusCount, and an attribute's value goes to
 * FfiConverterTypeAttrValue. The converters hold no per-call state, so a single static instance of
 * each is reused everywhere.
 */
#pragma warning disable 105
using System;
using System.Runtime.CompilerServices;
#pragma warning restore 105
namespace Jalrivio.Native;


/// <summary>
/// Encodes AdminStats as a flat run of fields with no tags or names, so a field's position in the
/// stream is its only identity.
/// </summary>
internal class FfiConverterTypeAdminStats: FfiConverterRustBuffer<AdminStats> {
    /// <summary>
    /// The converter has no fields other than this one, so every caller can share this single
    /// instance.
    /// </summary>
    public static FfiConverterTypeAdminStats INSTANCE = new FfiConverterTypeAdminStats();

    /// <summary>
    /// C# evaluates constructor arguments left to right, so the stream is consumed in exactly the
    /// order these reads are written.
    /// </summary>
    public override AdminStats Read(BigEndianStream stream) {
        // The arguments are matched to AdminStats by position. Swapping two adjacent UInt64 reads
        // would still compile and run, but would silently put one counter's value in the other's
        // property.
        return new AdminStats(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterDouble.INSTANCE.Read(stream),
            FfiConverterDouble.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterDouble.INSTANCE.Read(stream),
            FfiConverterDouble.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterSequenceTypeAdminStatusCount.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Adds up each field's encoded size using the converters that Write uses. The fixed-width
    /// numeric fields contribute the same amount every time, so only Version, RequestsSince and the
    /// RequestsByStatus list make the total change between values.
    /// </summary>
    public override int AllocationSize(AdminStats value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Version) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.UptimeSeconds) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.MemoryRssMb) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.MemoryHeapUsedMb) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.DbBytes) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.Users) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.Workspaces) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.Notebooks) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.Pages) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.TasksOpen) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.TasksDone) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.ActiveSessions) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.CollabOpenPages) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.CollabConnections) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.EventUsers) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.EventSockets) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.SyncUpdates) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.SyncUpdateBytes) +
            FfiConverterDouble.INSTANCE.AllocationSize(value.SyncApplyMsTotal) +
            FfiConverterDouble.INSTANCE.AllocationSize(value.SyncApplyMsMax) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.SyncSaves) +
            FfiConverterDouble.INSTANCE.AllocationSize(value.SyncSaveMsTotal) +
            FfiConverterDouble.INSTANCE.AllocationSize(value.SyncSaveMsMax) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.SyncDocBytesMax) +
            FfiConverterString.INSTANCE.AllocationSize(value.RequestsSince) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.RequestsTotal) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.HealthChecks) +
            FfiConverterSequenceTypeAdminStatusCount.INSTANCE.AllocationSize(value.RequestsByStatus) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.LatencyP50Ms) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.LatencyP95Ms) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.LatencyP99Ms) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.LatencySamples)
        ;
    }

    /// <summary>
    /// Must write fields in the same order that Read consumes them. Any field that is added,
    /// removed or moved has to be changed here, in Read, in AllocationSize and on the native side
    /// together.
    /// </summary>
    public override void Write(AdminStats value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Version, stream);
            FfiConverterUInt64.INSTANCE.Write(value.UptimeSeconds, stream);
            FfiConverterUInt64.INSTANCE.Write(value.MemoryRssMb, stream);
            FfiConverterUInt64.INSTANCE.Write(value.MemoryHeapUsedMb, stream);
            FfiConverterUInt64.INSTANCE.Write(value.DbBytes, stream);
            FfiConverterUInt64.INSTANCE.Write(value.Users, stream);
            FfiConverterUInt64.INSTANCE.Write(value.Workspaces, stream);
            FfiConverterUInt64.INSTANCE.Write(value.Notebooks, stream);
            FfiConverterUInt64.INSTANCE.Write(value.Pages, stream);
            FfiConverterUInt64.INSTANCE.Write(value.TasksOpen, stream);
            FfiConverterUInt64.INSTANCE.Write(value.TasksDone, stream);
            FfiConverterUInt64.INSTANCE.Write(value.ActiveSessions, stream);
            FfiConverterUInt64.INSTANCE.Write(value.CollabOpenPages, stream);
            FfiConverterUInt64.INSTANCE.Write(value.CollabConnections, stream);
            FfiConverterUInt64.INSTANCE.Write(value.EventUsers, stream);
            FfiConverterUInt64.INSTANCE.Write(value.EventSockets, stream);
            FfiConverterUInt64.INSTANCE.Write(value.SyncUpdates, stream);
            FfiConverterUInt64.INSTANCE.Write(value.SyncUpdateBytes, stream);
            // The double fields sit between UInt64 fields, so Read must use FfiConverterDouble at
            // exactly these positions to stay aligned with the stream.
            FfiConverterDouble.INSTANCE.Write(value.SyncApplyMsTotal, stream);
            FfiConverterDouble.INSTANCE.Write(value.SyncApplyMsMax, stream);
            FfiConverterUInt64.INSTANCE.Write(value.SyncSaves, stream);
            FfiConverterDouble.INSTANCE.Write(value.SyncSaveMsTotal, stream);
            FfiConverterDouble.INSTANCE.Write(value.SyncSaveMsMax, stream);
            FfiConverterUInt64.INSTANCE.Write(value.SyncDocBytesMax, stream);
            FfiConverterString.INSTANCE.Write(value.RequestsSince, stream);
            FfiConverterUInt64.INSTANCE.Write(value.RequestsTotal, stream);
            FfiConverterUInt64.INSTANCE.Write(value.HealthChecks, stream);
            // The list is written in place, between HealthChecks and the latency fields. Its
            // encoded length depends on its contents, so it decides where LatencyP50Ms and the
            // fields after it begin in the stream.
            FfiConverterSequenceTypeAdminStatusCount.INSTANCE.Write(value.RequestsByStatus, stream);
            FfiConverterUInt64.INSTANCE.Write(value.LatencyP50Ms, stream);
            FfiConverterUInt64.INSTANCE.Write(value.LatencyP95Ms, stream);
            FfiConverterUInt64.INSTANCE.Write(value.LatencyP99Ms, stream);
            FfiConverterUInt64.INSTANCE.Write(value.LatencySamples, stream);
    }
}



/// <summary>
/// Encodes one status entry as its Status string followed by its Count. This is the element type
/// inside the RequestsByStatus sequence of AdminStats.
/// </summary>
internal class FfiConverterTypeAdminStatusCount: FfiConverterRustBuffer<AdminStatusCount> {
    public static FfiConverterTypeAdminStatusCount INSTANCE = new FfiConverterTypeAdminStatusCount();

    /// <summary>
    /// Status is read before Count because Write emits them in that order. The string's encoded
    /// length decides where Count starts.
    /// </summary>
    public override AdminStatusCount Read(BigEndianStream stream) {
        return new AdminStatusCount(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterUInt64.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The size is the string's encoded size plus the count's encoded size. The string is the only
    /// part that varies between entries.
    /// </summary>
    public override int AllocationSize(AdminStatusCount value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Status) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.Count)
        ;
    }

    public override void Write(AdminStatusCount value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Status, stream);
            FfiConverterUInt64.INSTANCE.Write(value.Count, stream);
    }
}

/// <summary>
/// Pairs a status label with a request count. The label is kept as a plain string, and nothing here
/// parses or checks it.
/// </summary>
public record AdminStatusCount(
    string Status, 
    ulong Count) {
}



/// <summary>
/// Encodes AppNotification field by field. For each slot, the choice between FfiConverterString and
/// FfiConverterOptionalString follows the nullability of the matching record property.
/// </summary>
internal class FfiConverterTypeAppNotification: FfiConverterRustBuffer<AppNotification> {
    public static FfiConverterTypeAppNotification INSTANCE = new FfiConverterTypeAppNotification();

    /// <summary>
    /// Optional and required string reads are interleaved in a fixed pattern. Reading an optional
    /// slot with the required converter, or the reverse, would misread the stream from that point
    /// onward.
    /// </summary>
    public override AppNotification Read(BigEndianStream stream) {
        return new AppNotification(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Each nullable property is sized through FfiConverterOptionalString, so a null WorkspaceId,
    /// ActorId, Link, PageId, TaskId or ReadAt is still counted by that converter's own rule for an
    /// absent value.
    /// </summary>
    public override int AllocationSize(AppNotification value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Id) +
            FfiConverterString.INSTANCE.AllocationSize(value.Kind) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.WorkspaceId) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.ActorId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.Body) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Link) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.PageId) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.TaskId) +
            FfiConverterString.INSTANCE.AllocationSize(value.CreatedAt) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.ReadAt) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.IsRead)
        ;
    }

    /// <summary>
    /// The write order mirrors Read exactly: Id and Kind first, the optional references and text in
    /// the middle, and ReadAt and IsRead last.
    /// </summary>
    public override void Write(AppNotification value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.Kind, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.WorkspaceId, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.ActorId, stream);
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterString.INSTANCE.Write(value.Body, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Link, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.PageId, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.TaskId, stream);
            FfiConverterString.INSTANCE.Write(value.CreatedAt, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.ReadAt, stream);
            // IsRead is encoded separately from ReadAt. This converter does not derive one from
            // the other, so each one carries whatever value the record holds.
            FfiConverterBoolean.INSTANCE.Write(value.IsRead, stream);
    }
}

/// <summary>
/// The timestamps CreatedAt and ReadAt are passed through as strings, and no date parsing happens
/// during conversion.
/// </summary>
public record AppNotification(
    string Id, 
    string Kind, 
    string? WorkspaceId, 
    string? ActorId, 
    string Title, 
    string Body, 
    string? Link, 
    string? PageId, 
    string? TaskId, 
    string CreatedAt, 
    string? ReadAt, 
    bool IsRead) {
}



/// <summary>
/// Encodes an attribute as its Name string followed by its value. The value's encoding is handed
/// entirely to FfiConverterTypeAttrValue.
/// </summary>
internal class FfiConverterTypeAttr: FfiConverterRustBuffer<Attr> {
    public static FfiConverterTypeAttr INSTANCE = new FfiConverterTypeAttr();

    /// <summary>
    /// Name must be read first, because the AttrValue encoding starts right after the name's bytes.
    /// </summary>
    public override Attr Read(BigEndianStream stream) {
        return new Attr(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterTypeAttrValue.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The Value part of the size comes from FfiConverterTypeAttrValue, so the total depends on
    /// which kind of value the attribute holds.
    /// </summary>
    public override int AllocationSize(Attr value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterTypeAttrValue.INSTANCE.AllocationSize(value.Value)
        ;
    }

    /// <summary>
    /// Writes Name and then Value, matching the order that Read consumes them.
    /// </summary>
    public override void Write(Attr value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterTypeAttrValue.INSTANCE.Write(value.Value, stream);
    }
}

/**
 * A single attribute: a name plus a typed value.
 */
public record Attr(
    string Name, 
    AttrValue Value) {
}
