using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Controls;

/// Colours for code and behaviour that aren't XAML. Light and dark are both read from the
/// app's theme dictionaries, never restated as hex values here.
internal static class ThemeBrushes
{
    static Microsoft.UI.Xaml.ResourceDictionary? _light, _dark;

    /// The theme pack is found at run time as the merged dictionary that has both Light and
    /// Dark theme dictionaries and defines "Bg". The explicit-theme overload is for surfaces
    /// that are skinned with a chosen theme.
    public static Microsoft.UI.Xaml.Media.Brush? Get(string key, Microsoft.UI.Xaml.FrameworkElement scope) => Get(key, scope.ActualTheme);
    public static Microsoft.UI.Xaml.Media.Brush? Get(string key, Microsoft.UI.Xaml.ElementTheme theme)
    {
        // While no theme pack has been found, every call scans the merged dictionaries again.
        if (_light is null) Load();
        // Any theme other than Dark, including Default, reads the Light dictionary.
        return (Microsoft.UI.Xaml.Media.Brush)(theme == Microsoft.UI.Xaml.ElementTheme.Dark ? _dark : _light)![key];
    }

    static void Load()
    {
        foreach (var d in Microsoft.UI.Xaml.Application.Current.Resources.MergedDictionaries)
            if (d.ThemeDictionaries.ContainsKey("Dark") && d.ThemeDictionaries.ContainsKey("Light"))
            {
                _light = (Microsoft.UI.Xaml.ResourceDictionary)d.ThemeDictionaries["Light"];
                _dark = (Microsoft.UI.Xaml.ResourceDictionary)d.ThemeDictionaries["Dark"];
                // A Light/Dark pair without "Bg" is still assigned but replaced by later pairs. If
                // none defines "Bg", the last pair found is used.
                if (_light.ContainsKey("Bg")) break; // our pack, not a MUX palette
            }
    }

    /// <summary>
    /// Only the low 24 bits are used, as RGB. For 0x3366CC this gives R 0x33, G 0x66 and B 0xCC,
    /// with a separate alpha.
    /// </summary>
    static global::Windows.UI.Color Rgb(uint v, byte a = 255) =>
        global::Windows.UI.Color.FromArgb(a, (byte)(v >> 16), (byte)(v >> 8), (byte)v);

    /// Recolours the accent brushes of both theme dictionaries for the chosen accent.
    /// Called once at startup and again whenever the chosen colour changes.
    public static void ApplyAccent(string key)
    {
        // The brush objects themselves are recoloured, so every surface using them follows.
        if (_light is null) Load();
        // Without a theme pack nothing is recoloured.
        if (_light is null || _dark is null) return;
        var a = ShellRules.AccentOf(key);
        Apply(_light, a.Light, false);
        Apply(_dark, a.Dark, true);
    }

    internal static void Apply(Microsoft.UI.Xaml.ResourceDictionary dict, AccentSet s, bool dark)
    {
        Set("Accent", s.Accent);
        Set("AccentHover", s.Hover);
        Set("AccentSoft", s.Accent, ShellRules.SoftAlpha(dark));
        Set("AccentSolid", s.Solid);
        Set("AccentSolidHover", s.SolidHover);
        Set("AccentSolidDisabled", ShellRules.DisabledSolid(s.Solid, dark));
        // A faint accent wash for the active highlight.
        Set("BgActive", s.Accent, (byte)(dark ? 38 : 23));
        void Set(string name, uint rgb, byte alpha = 255)
        {
            // Only SolidColorBrush entries are recoloured. A brush of another type under these
            // names keeps its colour.
            if (dict[name] is Microsoft.UI.Xaml.Media.SolidColorBrush b) b.Color = Rgb(rgb, alpha);
        }
    }
}
