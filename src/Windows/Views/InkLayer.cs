using Microsoft.Graphics.Canvas;
using Microsoft.Graphics.Canvas.Geometry;
using Microsoft.Graphics.Canvas.UI.Xaml;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Jalrivio.Windows.Data;
using System.Numerics;
using Windows.Foundation;

namespace Jalrivio.Windows.Views;

// Ink rendering — turns a stroke's op list into filled geometry and picks the colour it is drawn in.
internal static class InkGeometry
{
    // `[op, …args]`: 0 moveTo(x,y), 1 lineTo(x,y), 2 dot(x,y,r). Nonzero (winding) fill, so overlapping
    // round-cap pieces union instead of leaving holes. A truncated op ends the list.
    public static CanvasGeometry Build(ICanvasResourceCreator rc, float[] ops)
    {
        using var b = new CanvasPathBuilder(rc);
        b.SetFilledRegionDetermination(CanvasFilledRegionDetermination.Winding);
        var open = false;
        for (var i = 0; i < ops.Length;)
        {
            switch ((int)ops[i])
            {
            case 0:
                // A moveTo needs two arguments. With fewer left (for example, length 5 and i at
                // 3), the list ends here.
                if (i + 2 >= ops.Length) { i = ops.Length; break; }
                // Each moveTo closes the previous figure first, so separate subpaths never join.
                if (open) b.EndFigure(CanvasFigureLoop.Closed);
                b.BeginFigure(ops[i + 1], ops[i + 2]); open = true; i += 3; break;
            case 1:
                if (i + 2 >= ops.Length) { i = ops.Length; break; }
                // A lineTo that comes before any moveTo is dropped, but it still consumes its
                // three slots.
                if (open) b.AddLine(ops[i + 1], ops[i + 2]);
                i += 3; break;
            case 2:
                if (i + 3 >= ops.Length) { i = ops.Length; break; }
                // Just another circle — nonzero union nests cleanly (each its own figure), no pair quirks
                if (open) { b.EndFigure(CanvasFigureLoop.Closed); open = false; }
                var (dx, dy, dr) = (ops[i + 1], ops[i + 2], ops[i + 3]);
                // The dot as two half-circle arcs.
                b.BeginFigure(dx + dr, dy);
                b.AddArc(new Vector2(dx - dr, dy), dr, dr, 0, CanvasSweepDirection.Clockwise, CanvasArcSize.Small);
                b.AddArc(new Vector2(dx + dr, dy), dr, dr, 0, CanvasSweepDirection.Clockwise, CanvasArcSize.Small);
                b.EndFigure(CanvasFigureLoop.Closed);
                i += 4; break;
            // An unknown op skips one slot and closes the figure, so any lines after it are
            // dropped until the next moveTo.
            default:
                if (open) { b.EndFigure(CanvasFigureLoop.Closed); open = false; }
                i++; break;
            }
        }
        if (open) b.EndFigure(CanvasFigureLoop.Closed);
        return CanvasGeometry.CreatePath(b);
    }

    // A stroke's colour (RRGGBBAA), with its alpha scaled. In dark mode a dark stroke would vanish
    // against the background, so it is drawn light grey instead.
    public static global::Windows.UI.Color Color(uint c, bool dark, double alphaScale = 1)
    {
        // For example, 0x336699CC gives r 0x33, g 0x66, b 0x99 and alpha 0xCC.
        byte r = (byte)(c >> 24), g = (byte)(c >> 16), b = (byte)(c >> 8);
        // alphaScale is meant to stay within 0–1. For example, 0xCC (204) at 0.5 gives 102.
        var a = (byte)((c & 0xFFu) * alphaScale);
        // Rec. 709 weights are applied to the raw bytes. 0x333333 gives 0.2 and is turned grey;
        // 0x404040 gives 0.251 and is kept.
        double lum = (0.2126 * r + 0.7152 * g + 0.0722 * b) / 255;
        if (dark && lum < 0.25) r = g = b = 0xE6;
        return global::Windows.UI.Color.FromArgb(a, r, g, b);
    }
}

// One of the two draw layers over the media — either the pen strokes or the highlighter strokes,
// each drawn from cached geometry.
internal sealed class InkLayer : Grid
{
    private readonly bool _highlighters;
    private bool _dark;
    private readonly CanvasControl _c = new() { IsHitTestVisible = false };
    private List<InkStroke> _items = [];
    private readonly Dictionary<string, CanvasGeometry> _geo = [];
    private HashSet<string> _moving = []; // ids being dragged — drawn through _map
    private Matrix3x2 _map = Matrix3x2.Identity;

    public InkLayer(bool highlighters)
    {
        _highlighters = highlighters;
        IsHitTestVisible = false;
        HorizontalAlignment = HorizontalAlignment.Left;
        VerticalAlignment = VerticalAlignment.Top;
        Children.Add(_c);
        _c.Draw += Draw;
        // A recreated device no longer knows the cached paths — drop them so Draw rebuilds them.
        _c.CreateResources += (_, _) =>
        {
            foreach (var g in _geo.Values) g.Dispose();
            _geo.Clear();
        };
    }

    public void Set(IReadOnlyList<InkStroke> all, bool dark)
    {
        var mine = all.Where(s => s.Highlighter == _highlighters).ToList();
        // If the theme, the ids and their order, and the Ops arrays (compared by reference) are
        // all unchanged, there is nothing to redraw.
        if (_dark == dark && mine.Count == _items.Count &&
            mine.Zip(_items).All(p => p.First.Id == p.Second.Id && p.First.Ops == p.Second.Ops && p.First.Color == p.Second.Color)) return;
        _dark = dark;
        var was = new Dictionary<string, float[]>();
        foreach (var s in _items) was[s.Id] = s.Ops;
        _items = mine; // cached geometry survives retints and reorders, drops with its stroke or its ops
        var live = mine.Where(s => !was.TryGetValue(s.Id, out var o) || o == s.Ops).Select(s => s.Id).ToHashSet();
        // The keys are copied with ToList first, because removing entries while enumerating the
        // dictionary throws.
        foreach (var k in _geo.Keys.Where(k => !live.Contains(k)).ToList()) { _geo[k].Dispose(); _geo.Remove(k); }
        _c.Visibility = mine.Count == 0 ? Visibility.Collapsed : Visibility.Visible;
        _c.Invalidate();
    }

    // Render the moving strokes shifted/scaled without recutting geometry or touching strokes[].
    public void Translate(HashSet<string> ids, float dx, float dy)
        => Apply(ids, Matrix3x2.CreateTranslation(dx, dy));

    // Render the moving strokes transformed (translate / scale / rotate) without touching strokes[]
    // or recutting geometry. Pass an empty id set to cancel.
    public void Apply(HashSet<string> ids, Matrix3x2 m)
    {
        // The set is stored as given, not copied.
        _moving = ids;
        _map = m;
        _c.Invalidate();
    }

    private void Draw(CanvasControl sender, CanvasDrawEventArgs args)
    {
        var ds = args.DrawingSession;
        foreach (var s in _items)
        {
            try
            {
                // Geometry is cut on first draw and reused until its stroke leaves the layer, its
                // ops change, or the device is recreated.
                if (!_geo.TryGetValue(s.Id, out var geo)) _geo[s.Id] = geo = InkGeometry.Build(ds, s.Ops);
                // Strokes being moved are drawn through the drag transform.
                ds.Transform = _moving.Contains(s.Id) ? _map : Matrix3x2.Identity;
                ds.FillGeometry(geo, InkGeometry.Color(s.Color, _dark));
            }
            catch (Exception) { } // device recreate / overload — skip; the cache rebuilds
        }
        // The transform is reset so that nothing drawn after the loop inherits a drag transform.
        ds.Transform = Matrix3x2.Identity;
    }
}
