namespace Jalrivio.Windows.Text;

/// <summary>The workspace OneNote connection: the settings URL the runtime link opens, and which roles
/// are offered it.</summary>
internal static class OneNoteLinkRules
{
    /// <summary>The workspace settings URL — <c>/w/{ws}/settings?scope=workspace</c> — null when the
    /// result isn't a legal web URL.</summary>
    public static string? Url(string server, string workspaceId) =>
        ShellChromeRules.LegalUrl(server, "w/" + Uri.EscapeDataString(workspaceId) + "/settings?scope=workspace");
    /// <summary>Whether a role sees the workspace connection surface: owners, admins and members.</summary>
    public static bool Offered(string role) => role is "owner" or "admin" or "member";
}
