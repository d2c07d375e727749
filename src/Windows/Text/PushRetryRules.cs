namespace Jalrivio.Windows.Text;

/// <summary>
/// How long to wait before trying the push service again after it has failed in a row.
/// </summary>
internal static class PushRetryRules
{
    /// <summary>30s, 2m, 10m, then 30m.</summary>
    public static readonly TimeSpan[] Delays =
    [
        TimeSpan.FromSeconds(30), TimeSpan.FromMinutes(2), TimeSpan.FromMinutes(10), TimeSpan.FromMinutes(30),
    ];

    /// <summary>The wait after that many failures in a row, or null when there is nothing to retry
    /// (it isn't configured, or it has failed more often than there are waits).</summary>
    public static TimeSpan? NextDelay(int failures, bool configured)
        => configured && failures is >= 1 && failures <= Delays.Length ? Delays[failures - 1] : null;
}
