/*
 * Builds the status text shown about offline work: counts of waiting changes, the outcome of a
 * sync, and a notice for refused changes. It also decides when a periodic sync is due and maps ids
 * through a remap table.
 */
namespace Jalrivio.Windows.Data;

/// <summary>
/// The offline rules and the words they show.
/// </summary>
public static class OfflineRules
{
    public const string LocalPageText =
        "This page was made offline. You can write in it once it has synced.";
    public const string NotOnDeviceText =
        "This page isn't saved on this device yet, so it can't be opened offline.";
    public const string RemovedText = "This page was deleted on another device.";
    public const string ForgottenText = "This workspace is no longer available to you.";
    public const string SyncedText = "Synced.";

    public static string Changes(int n) => n == 1 ? "1 change" : $"{n} changes";

    public static string PillText(int waiting) => waiting > 0
        ? "Offline. " + Changes(waiting) + " waiting to sync."
        : "Offline. Changes sync when you reconnect.";

    public static string? WaitingTip(bool offline, int waiting) =>
        waiting <= 0 ? null
        : offline ? Changes(waiting) + " kept on this device; they sync when you reconnect."
        : "Sending " + Changes(waiting) + "…";

    /// <summary>
    /// A non-empty error wins. Online, any changes still waiting are reported after "Synced.";
    /// offline falls back to the pill text.
    /// </summary>
    public static string? SyncResult(bool offline, int waiting, string? error)
    {
        if (error is { Length: > 0 }) return error;
        if (!offline) return waiting > 0 ? "Synced. " + Changes(waiting) + " still waiting." : SyncedText;
        return PillText(waiting);
    }

    public static string ReasonOf(string refused)
    {
        var i = refused.IndexOf(": ", StringComparison.Ordinal);
        // Keeps what follows the first ": ", so "box 4: Page locked" gives "Page locked". Without
        // that separator, or with nothing after it, the whole string is trimmed instead.
        return i < 0 || i + 2 >= refused.Length ? refused.Trim() : refused[(i + 2)..].Trim();
    }

    public static string? RefusedNotice(IReadOnlyList<string> refused)
    {
        if (refused.Count == 0) return null;
        // Only the first refusal's reason is shown, even when several changes were refused.
        var r = ReasonOf(refused[0]);
        // Adds a period only when the reason lacks one; an empty reason adds nothing.
        var tail = r.Length == 0 ? "" : r.EndsWith('.') ? " " + r : " " + r + ".";
        return refused.Count != 1
            ? $"{refused.Count} changes made offline couldn't be saved." + tail
            : "A change made offline couldn't be saved." + tail;
    }

    public static readonly TimeSpan SyncEvery = TimeSpan.FromSeconds(45);

    public static bool SyncDue(DateTime? last, DateTime now, bool inFront)
        => inFront && (last is null || now - last.Value >= SyncEvery - TimeSpan.FromSeconds(1));

    public static string? Remap(string? id, IReadOnlyDictionary<string, string> remaps)
        => id is not null && remaps.TryGetValue(id, out var to) ? to : id;
}
