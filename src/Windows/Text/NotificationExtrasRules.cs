using System.Text.RegularExpressions;

namespace Jalrivio.Windows.Text;

/// <summary>
/// Notification extras in one place: quiet hours per workspace, the calendar feed, and the push/email
/// setup.
/// </summary>
internal static class NotificationExtrasRules
{
    /// <summary>
    /// The default window runs past midnight: it starts at 22:00, later than its 07:00 end.
    /// </summary>
    public const string DefaultStart = "22:00";
    /// <summary>
    /// Earlier than the default start, so anything reading a window has to allow for the end
    /// falling on the next day.
    /// </summary>
    public const string DefaultEnd = "07:00";

    /// <summary>The Settings line, spelling the workspace out once there is more than one.</summary>
    public static string QuietTitle(string workspaceName, int workspaceCount) =>
        "Quiet hours" + (workspaceCount > 1 ? " · " + workspaceName : "");

    /// <summary>The saved window for a workspace, or null when it has none.</summary>
    public static QuietWindow? Find(IEnumerable<QuietWindow> list, string workspaceId) =>
        list.FirstOrDefault(q => q.WorkspaceId == workspaceId);

    /// <summary>Replace that workspace's window, keeping the others' order.</summary>
    public static IReadOnlyList<QuietWindow> With(IEnumerable<QuietWindow> list, QuietWindow w) =>
        list.Where(q => q.WorkspaceId != w.WorkspaceId).Append(w).ToList();

    /// <summary>Remove a workspace's window, keeping the others' order.</summary>
    public static IReadOnlyList<QuietWindow> Without(IEnumerable<QuietWindow> list, string workspaceId) =>
        list.Where(q => q.WorkspaceId != workspaceId).ToList();

    /// <summary>What the feed card says, with or without a link to show.</summary>
    public static string FeedHint(bool enabled, bool showingLink) => showingLink
        ? "Copy this private link into Apple or Google Calendar (“subscribe by URL”). It is shown only "
            + "now; anyone with it can see your dated tasks."
        : enabled
            ? "On. Reset the link to see it again (the old one stops working)."
            : "Subscribe to your tasks with due dates from any calendar app";

    /// <summary>The feed address with its http(s) scheme swapped for webcal.</summary>
    public static string WebcalUrl(string url) => Regex.Replace(url, "^https?:", "webcal:");

    /// <summary>The sentence under Send test, given how many destinations were sent.</summary>
    public static string TestResult(uint sent) => sent == 0
        ? "Nothing to send to — enable push or email first"
        : $"Test sent to {sent} destination{(sent == 1 ? "" : "s")}";
}
