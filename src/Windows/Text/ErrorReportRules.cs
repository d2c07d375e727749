using System.Text.RegularExpressions;

namespace Jalrivio.Windows.Text;

/// <summary>
/// What an error report is built from: which errors are ignored, how a message and stack are scrubbed
/// and capped, and how often reports may go.
/// </summary>
internal static class ErrorReportRules
{
    /// <summary>
    /// Describe caps after scrubbing, so the length is measured on the scrubbed text.
    /// </summary>
    public const int MaxMessage = 500;
    public const int MaxStack = 4_000;
    /// <summary>The most reports that may go within a minute.</summary>
    public const int MaxPending = 5;

    /// <summary>
    /// True for errors nobody can act on: an empty message, a cancelled operation, or an aborted
    /// operation, request or signal.
    /// </summary>
    public static bool Ignore(string message, Exception? e = null)
    {
        if (string.IsNullOrWhiteSpace(message)) return true;
        if (e is OperationCanceledException) return true;
        // Both patterns must match, so "aborted" alone is not ignored. The word boundaries keep
        // words like "abortive" from matching.
        return Regex.IsMatch(message, @"\babort(ed)?\b", RegexOptions.IgnoreCase)
               && Regex.IsMatch(message, "operation|request|signal", RegexOptions.IgnoreCase);
    }

    /// <summary>Capped to at most <paramref name="n"/> characters, or null when empty.</summary>
    public static string? Cut(string? s, int n) => string.IsNullOrEmpty(s) ? null : s.Length > n ? s[..n] : s;

    /// <summary>
    /// Blur the local identity out of a stack trace or message: the profile folder becomes "~", and the
    /// folders of a drive-rooted path are dropped, keeping the file name.
    /// </summary>
    public static string Scrub(string text, string profile)
    {
        // Profiles of three characters or fewer are skipped, so a value as short as a bare drive
        // root doesn't swallow every path. This runs before the path pattern, so profile paths
        // come out as "~\…" and the pattern only reaches paths outside it.
        if (profile.Length > 3) text = text.Replace(profile, "~", StringComparison.OrdinalIgnoreCase);
        // A drive-rooted path, folder by folder, so the file name after it stays.
        return Regex.Replace(text, @"[A-Za-z]:\\(?:[^\\/:*?""<>|\r\n]+\\)+", @"...\");
    }

    /// <summary>
    /// One exception rendered, scrubbed and capped once, as the message and stack of a report.
    /// </summary>
    public static (string Message, string? Stack) Describe(Exception e, string profile) =>
        (Cut(Scrub(e.GetType().Name + ": " + e.Message, profile), MaxMessage) ?? e.GetType().Name,
         Cut(Scrub(e.ToString(), profile), MaxStack));

    /// <summary>
    /// A client-side limit on reports: at most <see cref="MaxPending"/> a minute, and the same
    /// message and stack only once a minute.
    /// </summary>
    public sealed class Throttle(Func<DateTime>? now = null)
    {
        readonly Func<DateTime> _now = now ?? (() => DateTime.UtcNow);
        readonly List<DateTime> _sent = [];
        readonly Dictionary<string, DateTime> _seen = new();

        /// <summary>True when a report may go now, and remembers it; false when one identical has just been sent or too many have.</summary>
        public bool Allow(string message, string stack)
        {
            var t = _now();
            var window = TimeSpan.FromSeconds(60);
            // Entries 60 seconds old or older are dropped before counting, which makes this a
            // rolling minute.
            _sent.RemoveAll(s => t - s >= window);
            foreach (var k in _seen.Where(p => t - p.Value >= window).Select(p => p.Key).ToList()) _seen.Remove(k);
            // Only the first six stack lines go into the key, so the same error reached by
            // different deeper callers is still sent once a minute. A null stack is read as empty.
            var key = message + "\n" + string.Join("\n", (stack ?? "").Split('\n').Take(6));
            // The key is capped at 1000 characters, so a long message can't make the dictionary
            // keys large.
            if (key.Length > 1000) key = key[..1000];
            // A refused report is not recorded, so it uses up neither the count nor the dedupe
            // entry.
            if (_seen.ContainsKey(key) || _sent.Count >= MaxPending) return false;
            _seen[key] = t; _sent.Add(t);
            return true;
        }
    }
}
