/*
 * Checks feedback drafts for emptiness and length, limits sending to PerHour messages in any
 * rolling hour using a list of past send times, and builds the app path of the view the form is
 * sent from.
 */
namespace Jalrivio.Windows.Text;

internal static class FeedbackRules
{
    public const int Max = 4000;
    public const int PerHour = 5;
    public static readonly TimeSpan Window = TimeSpan.FromHours(1);

    public const string Note = "This goes to the Jalrivio team along with your name and email, the page you are on, and your app version and device type. We may reply by email.";
    public const string Thanks = "Thanks, your feedback was sent.";

    /// <summary>
    /// This counts the raw length, whitespace included, the same way TooLong does; only CanSend and
    /// Problem trim.
    /// </summary>
    public static string Counter(string draft) => $"{draft.Length} / {Max}";

    public static bool TooLong(string draft) => draft.Length > Max;

    public static bool CanSend(string draft) => draft.Trim().Length > 0 && !TooLong(draft);

    public static string? Problem(string draft) =>
        draft.Trim().Length == 0 ? "Write something first." :
        TooLong(draft) ? $"Use at most {Max} characters." : null;

    // Only the times inside the window count, and times in the future are ignored
    // entirely: a skewed clock must not lock the form out.
    public static List<DateTimeOffset> Recent(IEnumerable<DateTimeOffset> sent, DateTimeOffset now) =>
        sent.Where(t => now - t < Window && t <= now).ToList();

    public static string? RateProblem(IEnumerable<DateTimeOffset> sent, DateTimeOffset now)
    {
        var recent = Recent(sent, now).OrderBy(t => t).ToList();
        if (recent.Count < PerHour) return null;
        // After an ascending sort, the earliest of the last PerHour sends is the first to leave
        // the window. For example, with five sends from 10:05 onward and now at 10:50, the wait is
        // 10:05 + 1h − 10:50 = 15 minutes.
        var wait = recent[^PerHour] + Window - now;
        // The wait is rounded up and kept at least 1, so 14.2 minutes shows as 15 and the message
        // never says 0 minutes.
        int minutes = Math.Max(1, (int)Math.Ceiling(wait.TotalMinutes));
        return $"You have sent {PerHour} messages in the last hour. Try again in {minutes} {(minutes == 1 ? "minute" : "minutes")}.";
    }

    // The app path of the view the form is sent from.
    public static string? PagePath(string? workspaceId, string view, string? pageId)
    {
        // A page view with no page id falls through to the notes path.
        if (string.IsNullOrEmpty(workspaceId)) return null;
        var w = "/w/" + workspaceId;
        return view switch
        {
            "page" when !string.IsNullOrEmpty(pageId) => w + "/p/" + pageId,
            "tasks" => w + "/tasks/today",
            "calendar" => w + "/tasks/calendar",
            "settings" => w + "/settings",
            _ => w + "/notes",
        };
    }
}
