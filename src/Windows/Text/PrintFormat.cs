using System;
using System.Globalization;
using System.Linq;
using System.Text.Json;

namespace Jalrivio.Windows.Text;

/// <summary>
/// The print chrome's date and count strings. A due date in today's year drops its year (<c>12 Nov</c>), one in another year keeps
/// it (<c>12 Nov 2025</c>); a task's priority prints as <c>P1</c>–<c>P3</c> and is left out otherwise.
/// </summary>
public static class PrintFormat
{
    /// <summary>"12 Nov" / "12 Nov 2026 06:00": day, short month, the year when it isn't <paramref name="today"/>'s, then the time if
    /// one is set. Unparseable input comes back as it was written.</summary>
    public static string? Due(string? date, string? time, DateOnly today, CultureInfo? culture = null)
    {
        culture ??= CultureInfo.CurrentCulture;
        // Only ISO yyyy-MM-dd is accepted, read with the invariant culture. Null, an empty string
        // or any other form is returned unchanged.
        if (!DateOnly.TryParseExact(date, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out var w))
            return date;
        // Only the year is compared with today. Month and day don't matter.
        var day = w.Year == today.Year ? w.ToString("d MMM", culture) : w.ToString("d MMM yyyy", culture);
        // The time is appended as written and is never parsed.
        return string.IsNullOrEmpty(time) ? day : $"{day} {time}";
    }

    /// <summary>The task's printed marks — <c>12 Nov · Me · P1</c>, any of which may be absent and so never leave a dot adrift. Only
    /// priorities 1 to 3 are printed.</summary>
    public static string TaskMeta(string? due, string? assignee, int priority) => string.Join(" · ",
        new[] { due, assignee, priority is > 0 and < 4 ? "P" + priority : null }.Where(s => !string.IsNullOrEmpty(s)));

    /// <summary>A page's one-line byline: "Notes / Daily · 12 Nov 2026" — the path, then the date it was last updated, either of
    /// which may be absent. Null when there is nothing to say.</summary>
    public static string? Sub(string path, DateTime? updated, CultureInfo? culture = null)
    {
        culture ??= CultureInfo.CurrentCulture;
        // An empty path and a missing date both drop out. With neither, the result is null, not an
        // empty string.
        var parts = new[] { path, updated is { } u ? u.ToString("d MMM yyyy", culture) : "" }
            .Where(s => s.Length > 0).ToList();
        return parts.Count == 0 ? null : string.Join(" · ", parts);
    }

    /// <summary>"3 sections · 8 pages": the tree label. The root is not counted as a section; sections under a root of another kind
    /// than the default are called subsections. Only the kinds that exist are named, singular when exactly one.</summary>
    public static string ContentsSummary(ContentsNode root)
    {
        string Plural(int n, string one) => $"{n} {one}{(n == 1 ? "" : "s")}";
        int sections = 0, pages = 0;
        void Walk(ContentsNode n, bool top)
        {
            // A page root counts as a page. The top flag only keeps the root out of the section
            // count.
            if (n.Kind == ContentsKind.Page) pages++;
            else if (!top && n.Kind == ContentsKind.Section) sections++;
            foreach (var c in n.Children) Walk(c, false);
        }
        Walk(root, true);
        // With no sections and no pages, this is an empty string, not null.
        return string.Join(" · ", new[]
        {
            sections > 0 ? Plural(sections, root.Kind == default ? "section" : "subsection") : "",
            pages > 0 ? Plural(pages, "page") : "",
        }.Where(s => s.Length > 0));
    }

    /// <summary>The print job's title: a document name for the system's print queue — the given title, trimmed, "Untitled" when
    /// that's empty.</summary>
    public static string JobTitle(string? title) =>
        string.IsNullOrWhiteSpace(title) ? "Untitled" : title.Trim();
}
