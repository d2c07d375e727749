/*
 * Holds one immutable snapshot of server statistics: version, uptime, memory and database size,
 * entity counts, live connections, sync timings, request totals and latency percentiles.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;

namespace Jalrivio.Native;

/// <summary>
/// Each positional parameter becomes an init-only property used in the generated value equality, so
/// two snapshots are equal only when every field matches, with RequestsByStatus compared by array
/// reference rather than by contents.
/// </summary>
public record AdminStats(
    string Version,
    ulong UptimeSeconds,
    ulong MemoryRssMb,
    ulong MemoryHeapUsedMb,
    ulong DbBytes,
    ulong Users,
    ulong Workspaces,
    ulong Notebooks,
    ulong Pages,
    ulong TasksOpen,
    ulong TasksDone,
    ulong ActiveSessions,
    ulong CollabOpenPages,
    ulong CollabConnections,
    ulong EventUsers,
    ulong EventSockets,
    ulong SyncUpdates,
    ulong SyncUpdateBytes,
    double SyncApplyMsTotal,
    double SyncApplyMsMax,
    ulong SyncSaves,
    double SyncSaveMsTotal,
    double SyncSaveMsMax,
    ulong SyncDocBytesMax,
    string RequestsSince,
    ulong RequestsTotal,
    ulong HealthChecks,
    AdminStatusCount[] RequestsByStatus,
    ulong LatencyP50Ms,
    ulong LatencyP95Ms,
    ulong LatencyP99Ms,
    ulong LatencySamples);
