namespace Jalrivio.Windows.Text;

public static partial class TaskFilterAndLinkRules
{
    private static readonly string[] TaskViews = ["today", "my", "upcoming", "all", "team", "calendar"];

    /// <summary>
    /// What an app link points at (the web's <c>nvParseLink</c>): a <c>jalrivio:</c> or https address
    /// whose path is <c>/w/{workspace}</c> (optional in a <c>jalrivio:</c> link) followed by <c>/p/{page}</c>, <c>/notes</c>,
    /// <c>/tasks[/{view}]</c>, <c>/tasks/{task}</c>, <c>/settings</c> or <c>/trash</c>. Null for
    /// anything else.
    /// </summary>
    public static DeepLink? ParseLink(string? link)
    {
        // Only the app's own addresses (AppLinkRules) are links: its scheme, or https on its hosts under /w/.
        if (!AppLinkRules.IsOurs(link) || !Uri.TryCreate(link?.Trim(), UriKind.Absolute, out var uri)) return null;
        string path;
        if (string.Equals(uri.Scheme, "jalrivio", StringComparison.OrdinalIgnoreCase))
            // jalrivio://w/ws/p/id puts "w" in the host; jalrivio:/w/… and jalrivio:///w/… don't.
            path = uri.Host + "/" + uri.AbsolutePath;
        else if (uri.Scheme == Uri.UriSchemeHttps) path = uri.AbsolutePath;
        else return null;
        var parts = path.Split('/', StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
        string? ws = null;
        if (parts.Length >= 2 && parts[0] == "w") { ws = parts[1]; parts = parts[2..]; }
        else if (parts.Length >= 1 && parts[0] == "w") return null;
        return parts switch
        {
            [] or ["notes"] => new DeepLink(ws!, DeepLinkKind.Notes, null!),
            ["p", var page] => new DeepLink(ws!, DeepLinkKind.Page, page),
            ["tasks"] => new DeepLink(ws!, DeepLinkKind.Tasks, "today"),
            ["tasks", var view] when TaskViews.Contains(view) => new DeepLink(ws!, DeepLinkKind.Tasks, view),
            ["tasks", var task] => new DeepLink(ws!, DeepLinkKind.Task, task),
            ["tasks", "t", var task] => new DeepLink(ws!, DeepLinkKind.Task, task),
            ["settings"] => new DeepLink(ws!, DeepLinkKind.Settings, null!),
            ["trash"] => new DeepLink(ws!, DeepLinkKind.Trash, null!),
            _ => null,
        };
    }
}
