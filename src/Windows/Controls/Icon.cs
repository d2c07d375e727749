/*
 * Draws a named line icon as a round-capped stroked path on a 24x24 canvas, which a uniform
 * Viewbox scales to a square of the given size. With no tint, loading walks up the visual tree to
 * the nearest ContentPresenter or Control and copies its Foreground into the stroke through a
 * property-changed callback. Unloading removes that callback.
 */
namespace Jalrivio.Windows.Controls;

using Jalrivio.Windows.Icons;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;

/// <summary>Tinted, scalable line icon. Inherits Foreground unless an explicit tint is set.</summary>
internal sealed class Icon : UserControl
{
    private readonly Path _path;
    private readonly Viewbox _box;
    private DependencyObject? _watched;
    private DependencyProperty? _watchedProp;
    private long _token;
    private Brush? _tint;
    private Brush? _fill;

    public Icon(string kind, double size = 18, Brush? tint = null)
    {
        _path = new Path { StrokeThickness = 2, StrokeStartLineCap = PenLineCap.Round, StrokeEndLineCap = PenLineCap.Round, StrokeLineJoin = PenLineJoin.Round };
        _box = new Viewbox { Stretch = Stretch.Uniform };
        IsHitTestVisible = false;
        IsTabStop = false;
        var canvas = new Canvas { Width = 24, Height = 24 };
        canvas.Children.Add(_path);
        _box.Child = canvas;
        Content = _box;
        Kind = kind;
        Size = size;
        _tint = tint;
        _path.Stroke = tint;
        Loaded += (_, _) => Attach();
        Unloaded += (_, _) => Detach();
    }

    /// <summary>
    /// The string from IconData.Paths is converted as XAML path markup into a Geometry.
    /// </summary>
    public string Kind { set => _path.Data = (Geometry)Microsoft.UI.Xaml.Markup.XamlBindingHelper.ConvertValue(typeof(Geometry), IconData.Paths[value]); }
    public double Size { set { _box.Width = value; _box.Height = value; Width = value; Height = value; } }
    public Brush? Tint { set { _tint = value; if (value != null) { _path.Stroke = value; } } }
    public Brush? Fill { set { _fill = value; _path.Fill = value; } }
    public double StrokeUnits { set => _path.StrokeThickness = value; }

    private void Attach()
    {
        // Detaching first keeps a repeated Loaded from leaving an earlier callback registered.
        Detach();
        // An explicit tint takes precedence, so no ancestor is watched.
        if (_tint != null) { _path.Stroke = _tint; return; }
        // The walk stops at the first match. If no ancestor matches, the stroke is left as it is.
        for (DependencyObject? n = VisualTreeHelper.GetParent(this); n != null; n = VisualTreeHelper.GetParent(n))
        {
            if (n is ContentPresenter cp) { Watch(cp, ContentPresenter.ForegroundProperty, cp.Foreground); return; }
            if (n is Control c) { Watch(c, Control.ForegroundProperty, c.Foreground); return; }
        }
    }

    private void Watch(DependencyObject src, DependencyProperty prop, Brush? current)
    {
        _watched = src; _watchedProp = prop;
        _path.Stroke = current;
        // The token is kept so that Detach can unregister this exact callback.
        _token = src.RegisterPropertyChangedCallback(prop, (s, _) => _path.Stroke = (Brush?)s.GetValue(prop));
    }

    private void Detach()
    {
        if (_watched != null && _watchedProp != null) { _watched.UnregisterPropertyChangedCallback(_watchedProp, _token); }
        // Clearing both fields makes a second Detach do nothing.
        _watched = null; _watchedProp = null;
    }
}
