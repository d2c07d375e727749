using System.Text.RegularExpressions;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Jalrivio.Windows.Data;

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

    /// <summary>
    /// One time box following the quiet-hours switch: shown while it is on, holding its default when
    /// it has no time in it, hidden while it is off. <paramref name="shown"/> is whether the boxes
    /// are showing; a row's two boxes share it.
    /// </summary>
    public static void SetText(TextBox box, ref bool shown, bool on, string fallback)
    {
        if (on && AccountRules.NormalizeTime(box.Text) == null) box.Text = fallback;
        box.Visibility = on ? Visibility.Visible : Visibility.Collapsed;
        shown = on;
    }

    /// <summary>
    /// A row's state as one key, to tell whether it changed: the saved window's times when there
    /// is one, else "off" or the typed times (null while they don't read like 22:00).
    /// </summary>
    public static string? Caught(bool on, string start, string end, QuietWindow? saved) =>
        saved != null ? saved.Start + "–" + saved.End
        : !on ? "off"
        : AccountRules.NormalizeTime(start) is { } s && AccountRules.NormalizeTime(end) is { } e ? s + "–" + e : null;

    /// <summary>
    /// The row's key when it differs from <paramref name="sent"/>, the last one loaded or saved;
    /// null when there is nothing new to send, or times to send that the boxes don't show or that
    /// don't read like 22:00.
    /// </summary>
    public static string? Resend(bool shown, bool on, string start, string end, string? sent)
    {
        var now = on && !shown ? null : Caught(on, start, end, null);
        return now == null || now == sent ? null : now;
    }

    /// <summary>The window to save, its times as 22:00; null when the row is off and the window is
    /// cleared.</summary>
    public static (string Start, string End)? Save(bool on, string start, string end) =>
        on && AccountRules.NormalizeTime(start) is { } s && AccountRules.NormalizeTime(end) is { } e ? (s, e) : null;

    /// <summary>The status line once quiet hours are saved.</summary>
    public static string SavedQuiet() => "Quiet hours saved.";

    /// <summary>What turning the feed off does to the calendars subscribed to it.</summary>
    public static string FeedDeleted(int upcoming) =>
        $"Calendars subscribed to the feed will drop {upcoming} upcoming task{(upcoming == 1 ? "" : "s")}. "
        + "The link stops working; creating a new one later gives a new link.";
}
