namespace Jalrivio.Windows.Icons;

/// <summary>
/// The app's line icons: 24 by 24 stroke path data (stroke width 2, round caps), keyed by
/// kebab-case name. Controls may add their own glyphs at run time (InkBar adds "lasso").
/// The art of most icons is not in the repository yet: those names hold a blank placeholder path
/// until it is, and only a few plain strokes are drawn.
/// </summary>
internal static class IconData
{
    /// <summary>An empty figure: a known name without art, or an unknown name, draws nothing.</summary>
    public const string Blank = "M0 0";

    public static readonly IconPaths Paths = new()
    {
        ["activity"] = Blank,
        ["arrow-down"] = "M12 5v14M19 12l-7 7-7-7",
        ["arrow-up"] = "M12 19V5M5 12l7-7 7 7",
        ["bell"] = Blank,
        ["book-open"] = Blank,
        ["book-plus"] = Blank,
        ["bookmark"] = Blank,
        ["bookmark-plus"] = Blank,
        ["building-complex"] = Blank,
        ["calendar-clock"] = Blank,
        ["calendar-days"] = Blank,
        ["calendar-range"] = Blank,
        ["check"] = "M20 6 9 17l-5-5",
        ["chevron-down"] = "m6 9 6 6 6-6",
        ["chevron-left"] = "m15 18-6-6 6-6",
        ["chevron-right"] = "m9 18 6-6-6-6",
        ["chevron-up"] = "m18 15-6-6-6 6",
        ["circle-check"] = Blank,
        ["clipboard-paste"] = Blank,
        ["clock"] = Blank,
        ["copy"] = Blank,
        ["copy-plus"] = Blank,
        ["download"] = Blank,
        ["ellipsis"] = Blank,
        ["external-link"] = Blank,
        ["file-cog"] = Blank,
        ["file-down"] = Blank,
        ["file-plus"] = Blank,
        ["file-text"] = Blank,
        ["file-up"] = Blank,
        ["file-x-corner"] = Blank,
        ["flag"] = Blank,
        ["folder"] = Blank,
        ["folder-input"] = Blank,
        ["folder-plus"] = Blank,
        ["funnel-x"] = Blank,
        ["globe"] = Blank,
        ["grip-vertical"] = Blank,
        ["keyboard"] = Blank,
        ["layout-template"] = Blank,
        ["link-2"] = Blank,
        ["link-2-off"] = Blank,
        ["list-checks"] = Blank,
        ["list-plus"] = Blank,
        ["list-todo"] = Blank,
        ["loader-circle"] = Blank,
        ["lock"] = Blank,
        ["lock-open"] = Blank,
        ["log-out"] = Blank,
        ["mail"] = Blank,
        ["maximize-2"] = Blank,
        ["message-square"] = Blank,
        ["minus"] = "M5 12h14",
        ["panel-left-close"] = Blank,
        ["panel-left-open"] = Blank,
        ["pencil"] = Blank,
        ["plus"] = "M5 12h14M12 5v14",
        ["printer"] = Blank,
        ["repeat"] = Blank,
        ["rotate-ccw"] = Blank,
        ["rotate-cw"] = Blank,
        ["scissors"] = Blank,
        ["search"] = Blank,
        ["settings"] = Blank,
        ["square-check"] = Blank,
        ["square-check-big"] = Blank,
        ["star"] = Blank,
        ["star-off"] = Blank,
        ["sun"] = Blank,
        ["trash"] = Blank,
        ["user"] = Blank,
        ["user-minus"] = Blank,
        ["user-plus"] = Blank,
        ["user-round"] = Blank,
        ["users"] = Blank,
        ["users-round"] = Blank,
        ["x"] = "M18 6 6 18M6 6l12 12",
    };
}

/// <summary>
/// Icon path data by name. Reading an unknown name gives <see cref="IconData.Blank"/> instead of
/// throwing, so a misspelt or newer icon name leaves its place empty; ContainsKey still tells
/// known names apart.
/// </summary>
internal sealed class IconPaths : Dictionary<string, string>
{
    public new string this[string name]
    {
        get => TryGetValue(name, out var path) ? path : IconData.Blank;
        set => base[name] = value;
    }
}

/// <summary>Names of the direction glyphs, for code that picks an arrow by meaning.</summary>
internal static class Directions
{
    public const string ChevronDown = "chevron-down";
    public const string ChevronUp = "chevron-up";
}
