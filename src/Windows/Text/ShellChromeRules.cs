using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Text;

/// <summary>The title bar's colours as 0xRRGGBB.</summary>
public sealed record TitleBarColours(uint Back, uint Fore, uint ForeInactive, uint Hover, uint Pressed);

/// <summary>Window-free rules of the shell: favourites, focus regions, theme, title bar and legal links.</summary>
public static class ShellChromeRules
{
    /// <summary>A page of the service's web site, over https at the server's host (such as
    /// app.service.example), or the product's own with no server; null when the result isn't a web address.</summary>
    public static string? LegalUrl(string server, string path)
    {
        var host = string.IsNullOrWhiteSpace(server) ? new Uri(AppSession.Production).Authority : server.Trim().TrimEnd('/');
        var url = "https://" + host + "/" + (path ?? "").TrimStart('/');
        return Uri.TryCreate(url, UriKind.Absolute, out var u) ? u.AbsoluteUri : null;
    }

    /// <summary>The favourites whose pages still exist, in their order.</summary>
    public static List<string> LiveFavourites(List<string> favourites, HashSet<string> pages) =>
        favourites.Where(pages.Contains).Distinct().ToList();

    /// <summary>A new list with the page added at the end, or taken out when it was there.</summary>
    public static List<string> ToggleFavourite(List<string> favourites, string pageId) =>
        favourites.Contains(pageId) ? favourites.Where(f => f != pageId).ToList() : [.. favourites, pageId];

    /// <summary>A new list with the page moved by <paramref name="by"/> places, kept within the list.</summary>
    public static List<string> MoveFavourite(List<string> favourites, string pageId, int by)
    {
        var list = favourites.ToList();
        var i = list.IndexOf(pageId);
        if (i < 0) return list;
        list.RemoveAt(i);
        list.Insert(Math.Clamp(i + by, 0, list.Count), pageId);
        return list;
    }

    /// <summary>The next focus region after <paramref name="from"/> (or before it going back),
    /// wrapping round; from outside every region, the first (or last). -1 when there are none.</summary>
    public static int NextRegion(int count, int from, bool back)
    {
        if (count <= 0) return -1;
        if (from < 0 || from >= count) return back ? count - 1 : 0;
        return (from + (back ? count - 1 : 1)) % count;
    }

    /// <summary>The theme after this one, in the order the rail lists them: Light, Dark, Hybrid, System.</summary>
    public static ThemeMode NextTheme(ThemeMode mode) => mode switch
    {
        ThemeMode.Light => ThemeMode.Dark,
        ThemeMode.Dark => ThemeMode.Hybrid,
        ThemeMode.Hybrid => ThemeMode.System,
        _ => ThemeMode.Light,
    };

    /// <summary>The caption colours for a light or a dark window chrome.</summary>
    public static TitleBarColours TitleBar(bool light) => light
        ? new TitleBarColours(0xF7F7F8, 0x1F1F23, 0x8A8A93, 0xE6E6EA, 0xD6D6DC)
        : new TitleBarColours(0x1C1C1F, 0xECECEF, 0x77777F, 0x2E2E33, 0x3A3A40);
}
