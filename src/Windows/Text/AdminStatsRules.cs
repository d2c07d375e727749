namespace Jalrivio.Windows.Text;

using System.Globalization;

/// <summary>Formats the native and sync statistics for the admin dashboard.</summary>
internal static class AdminStatsRules
{
	/// <summary>
	/// Invariant culture keeps separators and decimal points the same whatever the user's locale,
	/// so the dashboard reads alike everywhere.
	/// </summary>
	private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	/// <summary>Formats a whole count using grouping separators.</summary>
	public static string Count(ulong n) => n.ToString("N0", Inv);

	/// <summary>Formats uptime seconds as days and hours, hours and minutes, or minutes.</summary>
	public static string Uptime(ulong seconds)
	{
		// 90061 seconds gives d 1, h 1, m 1, shown as "1 d 1 h"; once days show, minutes are
		// dropped.
		var d = seconds / 86400UL;
		var h = (seconds % 86400UL) / 3600UL;
		// seconds % 3600 equals the minutes within the current hour because a day is a whole
		// number of hours.
		var m = (seconds % 3600UL) / 60UL;

		// Anything under a minute, including zero, shows as "0 min".
		return d > 0UL
			? $"{d} d {h} h"
			: h > 0UL
				? $"{h} h {m} min"
				: $"{m} min";
	}

	/// <summary>Formats bytes as decimal megabytes.</summary>
	public static string Mb(ulong bytes) => (bytes / 1_000_000.0).ToString("N1", Inv) + " MB";

	/// <summary>Formats a whole number of megabytes.</summary>
	public static string WholeMb(ulong mb) => Count(mb) + " MB";

	/// <summary>Formats resident and heap memory together.</summary>
	public static string Memory(ulong rssMb, ulong heapMb) => $"RSS {WholeMb(rssMb)}, heap {WholeMb(heapMb)}";

	/// <summary>Formats fractional milliseconds.</summary>
	public static string Ms(double ms) => ms.ToString("N1", Inv) + " ms";

	/// <summary>Formats whole milliseconds.</summary>
	public static string Ms(ulong ms) => Count(ms) + " ms";

	/// <summary>Formats a successes / failures pair.</summary>
	public static string Pair(ulong a, ulong b) => $"{Count(a)} / {Count(b)}";

	/// <summary>Formats update count and byte volume together.</summary>
	public static string Updates(ulong updates, ulong bytes) => $"{Count(updates)} ({Mb(bytes)})";

	/// <summary>Formats 50th, 95th, and 99th percentile latency.</summary>
	public static string Latency(ulong p50, ulong p95, ulong p99) => $"p50 {Ms(p50)}, p95 {Ms(p95)}, p99 {Ms(p99)}";

	/// <summary>Labels the bounded recent request window.</summary>
	public static string LatencyLabel(ulong samples) => samples == 1UL
		? "Latency (last request)"
		: $"Latency (last {Count(samples)} requests)";

	/// <summary>Formats an HTTP status label.</summary>
	public static string StatusLabel(string status) => $"Answered {status}";

	/// <summary>Converts an ISO timestamp to the local culture's presentation.</summary>
	public static string Since(string iso) => DateTimeOffset.TryParse(iso, Inv, DateTimeStyles.AssumeUniversal, out var date)
		? date.ToLocalTime().ToString("d MMM yyyy, HH:mm", CultureInfo.CurrentCulture)
		: iso;
}
