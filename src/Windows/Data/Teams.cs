using System.Globalization;
using System.Text.Json;

namespace Jalrivio.Windows.Data;

/// <summary>A team with its color, optional parent team and member ids.</summary>
public sealed record TeamDetail(string Id, string Name, string Color, string? ParentId, IReadOnlyList<string> MemberIds);

/// <summary>
/// One row of the workspace activity log: who did what to which page or task, with the actor's color and a summary
/// line.
/// </summary>
public sealed record ActivityItem(long Id, string Actor, string ActorColor, string Verb, string TargetType,
                                  string TargetId, string Summary, string CreatedAt);

/// <summary>
/// Where one other signed-in member's caret (anchor and head offsets) is inside a text box of a shared note.
/// </summary>
public sealed record RemoteCaret(string UserId, string Name, string Color, string BoxId, int Anchor, int Head);

public static class AdminRules
{
    public const int WorkspaceNameMax = 100;
    public const int TeamNameMax = 60;
    public const int TagNameMax = 40;

    /// <summary>Trims and bounds-checks a workspace, team or tag name; null with the reason text when unusable.</summary>
    public static (string? Name, string? Error) CheckName(string raw, int max, string what)
    {
        var name = raw.Trim();
        // Whitespace-only input trims to empty and is rejected, and the length limit counts only
        // the trimmed text.
        if (name.Length == 0) return (null, $"Give the {what} a name.");
        if (name.Length > max) return (null, $"A {what} name can have at most {max} characters.");
        return (name, null);
    }

    /// <summary>
    /// Teams in tree order: each top-level team (parent missing or outside the list) followed by its children, each
    /// paired with its depth.
    /// </summary>
    public static IReadOnlyList<(TeamDetail Team, int Depth)> OrderTeams(IReadOnlyList<TeamDetail> teams)
    {
        // A team whose parent id is not in the list is treated as top-level.
        var ids = teams.Select(t => t.Id).ToHashSet();
        var result = new List<(TeamDetail, int)>();
        foreach (var top in teams.Where(t => t.ParentId is null || !ids.Contains(t.ParentId)))
        {
            result.Add((top, 0));
            // Children keep their input order under their parent.
            foreach (var child in teams.Where(t => t.ParentId == top.Id)) result.Add((child, 1));
        }
        return result;
    }

    /// <summary>
    /// A short relative text for a timestamp (`2026-07-01T10:00:00Z`): "just now" under a minute, "N min ago"
    /// and "N h ago" under a day, "yesterday" under two days, otherwise a short local date. Empty when the input is
    /// not a valid timestamp.
    /// </summary>
    public static string When(string iso, DateTimeOffset now)
    {
        // A timestamp without an offset is read as UTC, and any unparseable input returns the
        // empty string.
        if (!DateTimeOffset.TryParse(iso, null, DateTimeStyles.AssumeUniversal, out var then))
            return "";
        var diff = now - then;
        // A timestamp in the future gives a negative diff, which also reads "just now".
        if (diff < TimeSpan.FromMinutes(1)) return "just now";
        // Minutes and hours are truncated: 119 seconds reads "1 min ago" and 150 minutes reads "2
        // h ago".
        if (diff < TimeSpan.FromHours(1)) return ((int)diff.TotalMinutes) + " min ago";
        if (diff < TimeSpan.FromDays(1)) return ((int)diff.TotalHours) + " h ago";
        // Anything from 24 up to 48 hours reads "yesterday", e.g. 36 hours.
        if (diff < TimeSpan.FromDays(2)) return "yesterday";
        return then.ToLocalTime().ToString("d MMM yyyy", CultureInfo.CurrentCulture);
    }

    /// <summary>Activity-entry kinds that link to something openable: pages and tasks yes, team/member/settings no.</summary>
    public static bool CanOpen(string targetType) => targetType == "page" || targetType == "task";

    /// <summary>
    /// Whether two caret sets are the same (same count and every caret equal, in order).
    /// </summary>
    public static bool Same(IReadOnlyList<RemoteCaret> a, IReadOnlyList<RemoteCaret> b)
        => a.Count == b.Count && a.Zip(b).All(x => x.First == x.Second);

    /// <summary>Bounds a possibly stale caret onto the current text length.</summary>
    public static (int Anchor, int Head) Clamp(RemoteCaret c, int length) => (Math.Clamp(c.Anchor, 0, length), Math.Clamp(c.Head, 0, length));

    /// <summary>`Ada@4/Bob@9-2` for a whole block, clamped, with semicolons and slashes in names replaced by
    /// commas.</summary>
    public static string Readout(IEnumerable<RemoteCaret> carets, int length) => string.Join("/", carets.Select(c =>
    {
        // Offsets past the text are pulled back: with length 5, head 9 becomes 5.
        var (a, h) = Clamp(c, length);
        // The slash separates entries, so it cannot appear in names. A collapsed caret shows one
        // offset, and a selection keeps anchor-then-head order, e.g. "9-2".
        return c.Name.Replace(';', ',').Replace('/', ',') + "@" + (a == h ? h.ToString() : a + "-" + h);
    }));

    /// <summary>The palette a color is picked from.</summary>
    public static readonly IReadOnlyList<string> Colors = new[] { "#ef4444", "#f97316", "#f59e0b", "#22c55e", "#14b8a6", "#0ea5e9", "#6366f1", "#a855f7", "#ec4899", "#64748b" };
}
