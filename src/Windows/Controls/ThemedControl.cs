using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace Jalrivio.Windows.Controls;

/// <summary>
/// Base of the views that are built in code: the whole content comes from <see cref="Build"/>,
/// and <see cref="Rebuild"/> replaces it. The first build happens when the view enters the tree
/// (unless the view already built itself), and a change of theme builds it again so every brush
/// read through <see cref="B"/> follows the new theme.
/// </summary>
internal abstract class ThemedControl : UserControl
{
    protected ThemedControl()
    {
        Loaded += (_, _) => { if (Content is null) Rebuild(); };
        ActualThemeChanged += (_, _) => Rebuild();
    }

    /// <summary>The view's content, made fresh on each call.</summary>
    protected abstract UIElement Build();

    /// <summary>Throws the current content away and builds it again.</summary>
    protected void Rebuild() => Content = Build();

    /// <summary>A theme-pack brush for this view's theme.</summary>
    protected Brush B(string key) => ThemeBrushes.Get(key, this)!;
}
