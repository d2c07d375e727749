namespace Jalrivio.Windows.Text;

/// <summary>
/// Which web addresses mean "a page in this app" — the only kind the app opens itself.
/// </summary>
/// <remarks>
/// An https address counts only when its host is one of <see cref="Hosts"/> and its path starts /w/;
/// any link in the app's own scheme counts too.
/// </remarks>
internal static class AppLinkRules
{
    /// <summary>The hosts whose page addresses the app opens.</summary>
    public static readonly string[] Hosts = ["app.notes-service.example", "staging.notes-service.example"];

    /// <summary>An https address whose host is ours and whose path starts /w/, or a jalrivio:// link.</summary>
    public static bool IsOurs(string? link)
    {
        // The link is trimmed first. A null or relative link fails to parse and is refused.
        if (!Uri.TryCreate(link?.Trim(), UriKind.Absolute, out var uri)) return false;
        // Any link in the app's own scheme counts, whatever its host or path.
        if (string.Equals(uri.Scheme, "jalrivio", StringComparison.OrdinalIgnoreCase)) return true;
        // Plain http is refused. The host is compared case-blind, but the path isn't, so "/W/"
        // fails.
        return uri.Scheme == Uri.UriSchemeHttps
               && Hosts.Contains(uri.Host, StringComparer.OrdinalIgnoreCase)
               && uri.AbsolutePath.StartsWith("/w/", StringComparison.Ordinal);
    }
}
