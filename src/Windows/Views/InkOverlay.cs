/*
 * Turns pointer gestures on one page into ink edits and draws their transient visuals on a canvas
 * that ignores hit testing. A press runs Begin, which picks a gesture and sets _mode. Moves from
 * the same pointer feed Move, and release runs End, which commits through the notes source and
 * calls _reload. Cancel or lost capture throws the gesture away without touching the source. While
 * a selection is being moved, both ink layers get a preview matrix. While anything is selected,
 * the selection actions are published on the shared InkTool.
 */
namespace Jalrivio.Windows.Views;

using System.Numerics;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml.Automation;
using Jalrivio.Native;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using global::Windows.Foundation;
using global::Windows.System;
using global::Windows.UI;
using Microsoft.Graphics.Canvas;
using Microsoft.Graphics.Canvas.Geometry;
using Microsoft.Graphics.Canvas.UI.Xaml;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;

/// <summary>
/// One page's handwriting overlay: draws the live stroke, the eraser disc, the lasso and the
/// selection frame, and turns pointer gestures into edits of the page's stored ink.
/// </summary>
internal sealed class InkOverlay : UserControl
{
    /// <summary>
    /// Only one gesture runs at a time: OnPressed ignores presses unless _mode is None, and OnMoved
    /// and OnReleased ignore events while it is None.
    /// </summary>
    private enum Mode { None, Stroke, Erase, Lasso, Move }

    /// <summary>
    /// This handle value means a plain translation. HandleAt returns it for a press near the frame
    /// but on no handle, and DragTo builds a pure offset matrix for it. Draw draws handles 0 to 8,
    /// so this value never collides with a drawn handle.
    /// </summary>
    private const byte HandleMove = 9;
    /// <summary>
    /// One radius serves both the erase call and the drawn disc, so the grey circle shows exactly
    /// what gets erased.
    /// </summary>
    private const float EraserPickRadius = 8f;

    private readonly INotesSource _source;
    private readonly string _pageId;
    private readonly InkLayer _under, _over;
    private readonly Action _reload;
    /// <summary>
    /// Loaded subscribes to this shared instance and Unloaded unsubscribes and clears its selection
    /// actions, so only a loaded overlay drives it.
    /// </summary>
    private readonly InkTool _tool = InkTool.Shared;
    /// <summary>
    /// With hit testing off on the canvas, pointer events land on the overlay itself, and the
    /// canvas only paints.
    /// </summary>
    private readonly CanvasControl _c = new() { IsHitTestVisible = false };
    /// <summary>
    /// This is a private copy made by SetStrokes. Its order is the stacking order, so a tap picks
    /// the stroke with the highest index.
    /// </summary>
    private List<InkStroke> _strokes = [];
    private HashSet<string> _selected = [];
    private bool _dark;
    private Mode _mode;
    /// <summary>
    /// This is the pointer that started the gesture. Other pointers' moves and releases are ignored
    /// until it ends.
    /// </summary>
    private uint _pointerId;
    private InkStrokeBuilder? _builder;
    /// <summary>
    /// The style is captured at press. End passes Tool and Rgb to AddInkStroke, and Draw colours
    /// the live preview with Rgb.
    /// </summary>
    private (byte Tool, uint Rgb, float Width) _style;
    private bool _pen;
    /// <summary>
    /// This is the press timestamp in microseconds. Sample reports time as milliseconds since the
    /// press, so a point 25,000 µs later gives 25.0.
    /// </summary>
    private ulong _t0;
    private bool _partial;
    /// <summary>
    /// The eraser path is stored as flat x,y pairs in the form EraseInk takes.
    /// </summary>
    private readonly List<float> _track = [];
    private readonly List<Vector2> _poly = [];
    private Vector2 _moveStart, _shift;
    private byte _handle = HandleMove;
    /// <summary>
    /// The frame is recorded at press. Every drag matrix is computed against it, not against the
    /// frame after the preview moves.
    /// </summary>
    private (float X0, float Y0, float X1, float Y1) _frame0;
    /// <summary>
    /// The six values are read in Matrix3x2 constructor order (m11, m12, m21, m22, dx, dy), so
    /// [1,0,0,1,30,-10] shifts by (30,-10).
    /// </summary>
    private float[] _matrix = Identity;
    /// <summary>
    /// MoveEnded compares the drag matrix with this array to detect a transform that changed
    /// nothing.
    /// </summary>
    private static readonly float[] Identity = [1f, 0f, 0f, 1f, 0f, 0f];
    private float[]? _liveOps;
    /// <summary>
    /// This records the last finished drag's handle and matrix for the automation status string.
    /// </summary>
    private string _last = "";
    /// <summary>
    /// This is the eraser's position while erasing and null otherwise. Draw paints the disc only
    /// when it has a value.
    /// </summary>
    private Vector2? _disc;

    public InkOverlay(INotesSource source, string pageId, InkLayer under, InkLayer over, Action reload)
    {
        _source = source; _pageId = pageId; _under = under; _over = over; _reload = reload;
        // A transparent brush, unlike no brush, makes the whole area hit-testable for pointer
        // presses.
        Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent);
        HorizontalAlignment = HorizontalAlignment.Left;
        VerticalAlignment = VerticalAlignment.Top;
        // The overlay must take focus so that Focus in OnPressed succeeds and KeyDown sees Delete,
        // Backspace and Escape.
        IsTabStop = true;
        UseSystemFocusVisuals = false;
        Content = new Grid
        {
            Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent),
            Children = { _c },
        };
        AutomationProperties.SetAutomationId(this, "ink-overlay");
        AutomationProperties.SetName(this, "Ink");

        _c.Draw += Draw;
        PointerPressed += OnPressed;
        PointerMoved += OnMoved;
        PointerReleased += OnReleased;
        // Cancel returns early when no gesture is live, so these handlers are harmless outside a
        // gesture.
        PointerCanceled += (_, _) => Cancel();
        PointerCaptureLost += (_, _) => Cancel();
        KeyDown += OnKey;
        // Unloaded clears the tool's actions and count. Loaded therefore reapplies the selection
        // to publish them again.
        Loaded += (_, _) =>
        {
            _tool.Changed += ToolChanged;
            ToolChanged();
            if (_selected.Count > 0) SetSelection(_selected);
        };
        Unloaded += (_, _) => { _tool.Changed -= ToolChanged; ClearActions(); _tool.SetSelectionCount(0); };
        ToolChanged();
    }

    /// <summary>
    /// Any selected id whose stroke is gone is dropped. For example, a selection {a, b} against new
    /// strokes without b becomes {a}.
    /// </summary>
    public void SetStrokes(IReadOnlyList<InkStroke> strokes, bool dark)
    {
        _strokes = [.. strokes]; _dark = dark;
        if (_selected.Count > 0) SetSelection([.. _selected.Where(id => _strokes.Any(s => s.Id == id))]);
        else Status();
        _c.Invalidate();
    }

    private void ToolChanged()
    {
        // The overlay only takes pointer input while the tool is inking; otherwise presses pass
        // through to the page beneath.
        IsHitTestVisible = _tool.Inking;
        ProtectedCursor = InputSystemCursor.Create(InputSystemCursorShape.Cross);
        if (_mode != Mode.None) Cancel();            // a live gesture cannot survive switching tools
        // Only the lasso tool keeps a selection. Switching to any other tool clears it and
        // withdraws the actions.
        if (_tool.Kind != InkKind.Lasso && _selected.Count > 0) SetSelection([]);
        Status();
    }

    /// <summary>
    /// The automation item status is published as semicolon-separated key=value pairs.
    /// </summary>
    private void Status()
        => AutomationProperties.SetItemStatus(
            this,
            $"strokes={_strokes.Count};selected={_selected.Count};"
            + $"tool={_tool.Kind.ToString().ToLowerInvariant()};live={(_mode != Mode.None ? 1 : 0)}"
            + SelectionStatus());

    private string SelectionStatus()
    {
        // The selection frame, the colour of the first selected stroke, the display scale
        // and two handle positions; empty without a frame.
        if (InkRules.Frame(_strokes, _selected) is not { } frame) return "";
        (float X0, float Y0, float X1, float Y1) f = frame;
        // The colour is shifted right by 8 and printed as six hex digits, so 0x11223344 shows as
        // 112233.
        var s = _strokes.FirstOrDefault(s => _selected.Contains(s.Id));
        var scale = XamlRoot?.RasterizationScale ?? 1;
        string H(byte h)
        {
            // A throwing native call, or a result with fewer than two values, reports "0,0".
            try { var p = NvCore.InkHandlePosition(FrameRect(f), h, 1); return p.Length >= 2 ? $"{p[0]:0},{p[1]:0}" : "0,0"; }
            catch (Exception) { return "0,0"; }
        }
        return $";frame={f.X0:0},{f.Y0:0},{f.X1:0},{f.Y1:0}"
            + $";color={(s?.Color ?? 0) >> 8:X6};scale={scale:0.00}"
            + $";br={H(4)};rot={H(8)};last={_last}";
    }

    /// <summary>
    /// Each point becomes six values: x, y, pressure, altitude, azimuth and milliseconds since the
    /// press. Input that is not a pen gets pressure 0.5, an upright altitude of π/2 and azimuth 0.
    /// </summary>
    private double[] Sample(PointerPoint p)
    {
        var pen = p.PointerDeviceType == PointerDeviceType.Pen;
        var pressure = pen ? Math.Clamp(p.Properties.Pressure, 0.0, 1.0) : 0.5;
        double alt, az;
        if (pen)
        {
            (alt, az) = InkRules.Tilt(p.Properties.XTilt, p.Properties.YTilt);
        }
        else { alt = Math.PI / 2; az = 0; }
        return [p.Position.X, p.Position.Y, pressure, alt, az,
            (p.Timestamp - _t0) / 1000.0];
    }

    private static Vector2 V(PointerPoint p) => new((float)p.Position.X, (float)p.Position.Y);

    private void OnPressed(object sender, PointerRoutedEventArgs e)
    {
        if (!_tool.Inking || _mode != Mode.None) return;
        var point = e.GetCurrentPoint(this);
        // A pen's eraser end erases whatever the current tool is. Any other press needs the left
        // button.
        var eraser = point.PointerDeviceType == PointerDeviceType.Pen && point.Properties.IsEraser;
        if (!eraser && !point.Properties.IsLeftButtonPressed) return;
        if (!_source.CanInk(_pageId)) return;

        // Text editing is closed and focus is taken before ink starts, so key presses reach OnKey.
        BoxTextView.CloseLinkEditor();
        BoxTextView.Focused?.Unfocus();
        BoxTextView.LeaveEditing();
        Focus(FocusState.Programmatic);
        e.Handled = true;
        CapturePointer(e.Pointer);
        _pointerId = e.Pointer.PointerId;
        _t0 = point.Timestamp;
        _pen = point.PointerDeviceType == PointerDeviceType.Pen;
        Begin(eraser ? InkKind.Eraser : _tool.Kind, point);
    }

    private void OnMoved(object sender, PointerRoutedEventArgs e)
    {
        if (_mode == Mode.None || e.Pointer.PointerId != _pointerId) return;
        // Move reads pts[^1] as the newest position. When there are no intermediate points, the
        // current point is added so that index always exists.
        var pts = e.GetIntermediatePoints(this).Reverse().ToList();
        if (pts.Count == 0) pts.Add(e.GetCurrentPoint(this));
        Move(pts);
        e.Handled = true;
    }

    private void OnReleased(object sender, PointerRoutedEventArgs e)
    {
        if (_mode == Mode.None || e.Pointer.PointerId != _pointerId) return;
        // End runs before capture is released. If releasing raises PointerCaptureLost, Cancel
        // finds _mode is None and does nothing.
        End(e.GetCurrentPoint(this));
        ReleasePointerCapture(e.Pointer);
        e.Handled = true;
    }

    private void Begin(InkKind kind, PointerPoint p)
    {
        var at = V(p);
        switch (kind)
        {
            // The pattern always matches and only captures the style. A null style returns before
            // _mode is set, leaving no gesture live.
            case InkKind.Pen or InkKind.Highlighter when _tool.StrokeStyle is var style:
                if (style is not { } s) return;
                _style = s;
                _builder = InkStrokeBuilder.New(s.Tool, s.RGBA, s.Width, _pen, _pen);
                // A sample the builder rejects is dropped, not allowed to abort the stroke.
                try { _builder.PushMany(Sample(p)); } catch (Exception) { }
                _mode = Mode.Stroke;
                DrawLive();
                break;
            case InkKind.Eraser:
            case InkKind.PartialEraser:
                _mode = Mode.Erase;
                _partial = kind == InkKind.PartialEraser;
                _track.Clear(); _track.Add(at.X); _track.Add(at.Y);
                _disc = at;                          // the cursor shows the hole it carves
                break;
            case InkKind.Lasso:
                // A press on or near an existing frame transforms the selection. A press anywhere
                // else clears the selection and starts a new lasso.
                if (_selected.Count > 0
                    && InkRules.Frame(_strokes, _selected) is { } f
                    && HandleAt(f, at) is { } handle)
                {
                    // A press on the frame grabs it: rotate and resize as well as move.
                    _mode = Mode.Move; _moveStart = at; _shift = default;
                    _handle = handle; _frame0 = f; _matrix = Identity;
                }
                else
                {
                    SetSelection([]);
                    _mode = Mode.Lasso; _poly.Clear(); _poly.Add(at);
                }
                break;
            default:
                return;
        }
        Status();
        _c.Invalidate();
    }

    private void Move(List<PointerPoint> pts)
    {
        switch (_mode)
        {
            case Mode.Stroke:
                try { _builder?.PushMany(pts.SelectMany(Sample).ToArray()); } catch (Exception) { }
                DrawLive();
                break;
            case Mode.Erase:
                foreach (var p in pts) { var v = V(p); _track.Add(v.X); _track.Add(v.Y); }
                _disc = V(pts[^1]);
                break;
            case Mode.Lasso:
                foreach (var p in pts)
                {
                    var v = V(p);
                    // Lasso points closer than 1.5 px to the previous kept point are skipped,
                    // which thins the polygon. The eraser track keeps every point.
                    if (Vector2.Distance(v, _poly[^1]) >= 1.5f) _poly.Add(v);
                }
                break;
            case Mode.Move:
                DragTo(V(pts[^1]));
                var m = ToMatrix(_matrix);
                // The preview matrix only transforms what the layers show. Nothing is committed
                // until MoveEnded.
                _under.Apply(_selected, m);          // annotate behind the page's words…
                _over.Apply(_selected, m);           // …and in front of them, together
                break;
        }
        _c.Invalidate();
    }

    /// <summary>
    /// For a plain move, a press at (100,100) with the pointer at (130,90) gives a shift of
    /// (30,-10) and the matrix [1,0,0,1,30,-10]. Other handles ask NvCore for a matrix built from
    /// the frame as it was at press.
    /// </summary>
    private void DragTo(Vector2 at)
    {
        _shift = at - _moveStart;
        _matrix = _handle == HandleMove
            ? [1, 0, 0, 1, _shift.X, _shift.Y]
            : NvCore.InkDragMatrix(FrameRect(_frame0), _handle, _moveStart.X, _moveStart.Y, at.X, at.Y, true);
    }

    private void End(PointerPoint last)
    {
        // _mode is cleared first, so any Cancel raised during the commit returns at once.
        var mode = _mode; _mode = Mode.None;
        var at = V(last);
        switch (mode)
        {
            case Mode.Stroke:
                if (_builder is { } b)
                {
                    try { b.PushMany(Sample(last)); } catch (Exception) { }
                    // A stroke is only added if the builder holds points. The builder is disposed
                    // either way.
                    if (b.PointCount() > 0) _source.AddInkStroke(_pageId, b, _style.Tool, _style.Rgb);
                    b.Dispose();
                }
                _builder = null; _liveOps = null;
                _reload();
                break;
            case Mode.Erase:
                _track.Add(at.X); _track.Add(at.Y);
                _disc = null;
                if (_track.Count >= 2)
                    _source.EraseInk(_pageId, _track.ToArray(), EraserPickRadius, _partial);
                _reload();
                break;
            case Mode.Lasso:
                _poly.Add(at);
                LassoEnded();
                _poly.Clear();
                break;
            case Mode.Move:
                // The matrix is recomputed from the release point, so the commit matches the final
                // pointer position.
                DragTo(at);
                MoveEnded(at - _moveStart);
                _shift = default; _matrix = Identity;
                break;
        }
        Status();
        _c.Invalidate();
    }

    /// <summary>
    /// Cancel discards the live gesture without calling the source. Resetting both layers'
    /// translation removes any move preview.
    /// </summary>
    private void Cancel()
    {
        if (_mode == Mode.None) return;
        _mode = Mode.None;
        _builder?.Dispose(); _builder = null; _liveOps = null;
        _disc = null; _poly.Clear(); _shift = default; _matrix = Identity;
        // Translating an empty id list by zero is how the layers are told to drop their preview
        // transform.
        _under.Translate([], 0, 0); _over.Translate([], 0, 0);
        Status();
        _c.Invalidate();
    }

    private void DrawLive()
    {
        // A failed preview clears the live ops, so Draw shows nothing rather than stale geometry.
        try { _liveOps = _builder?.Preview([]); } catch (Exception) { _liveOps = null; }
    }

    private void LassoEnded()
    {
        var min = new Vector2(float.MaxValue, float.MaxValue);
        var max = new Vector2(float.MinValue, float.MinValue);
        foreach (var p in _poly) { min = Vector2.Min(min, p); max = Vector2.Max(max, p); }
        // A gesture counts as a tap when it has fewer than 3 points or its bounding box diagonal
        // is under 6 px.
        var tap = _poly.Count < 3 || (max - min).Length() < 6;
        var hits = tap
            ? _source.InkHitPoint(_pageId, (min.X + max.X) / 2, (min.Y + max.Y) / 2, 6f)
            : _source.InkHitLasso(_pageId, _poly.SelectMany(p => new[] { p.X, p.Y }).ToArray());
        // A tap keeps only the topmost hit, the one with the highest index in _strokes. For
        // example, hits at indices 2 and 5 select the one at 5.
        if (tap) hits = hits.OrderBy(id => _strokes.FindIndex(s => s.Id == id)).LastOrDefault() is { } top ? [top] : [];
        SetSelection([.. hits]);
    }

    private void MoveEnded(Vector2 d)
    {
        var ids = _selected.ToList();
        // The record is written before the no-op checks below, so even a cancelled-out drag
        // updates it.
        _last = $"h{_handle}/m{string.Join(' ', _matrix.Select(v => v.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture)))}";
        // The layers drop their preview transform; the reload repaints the committed result.
        _under.Translate([], 0, 0); _over.Translate([], 0, 0);
        // Nothing is committed if nothing is selected. A plain move under 1 px, or a transform
        // that is missing or equal to identity, also commits nothing.
        if (ids.Count == 0
            || (_handle == HandleMove ? d.Length() < 1 : _matrix.Length < 6 || _matrix.SequenceEqual(Identity)))
            return;
        if (_handle == HandleMove)
        {
            if (_source.MoveInkStrokes(_pageId, ids, d.X, d.Y) is not { } moved) return;
            // The source returns pairs of old and new ids. The selection follows moved strokes by
            // their new ids, and any id the source did not report stays as it was.
            var map = moved.ToDictionary(m => m.Item1, m => m.Item2);
            _selected = [.. ids.Select(id => map.GetValueOrDefault(id, id))];
        }
        else
        {
            if (_source.TransformInk(_pageId, ids, _matrix) is not { } same) return;
            _selected = [.. same];
        }
        _reload();
    }

    /// <summary>
    /// The edit gets a snapshot of the ids. A null result leaves the selection unchanged and skips
    /// the reload.
    /// </summary>
    private void SelectionEdit(Func<List<string>, IReadOnlyList<string>?> edit)
    {
        if (_selected.Count == 0) return;
        var next = edit([.. _selected]);
        if (next == null) return;
        _selected = [.. next];
        _reload();
    }

    // --- Selection actions ---------------------------------------------------------------
    // Pens and highlighters are restyled separately, each with its own kind of style.
    private void Recolor(uint rgb) => SelectionEdit(ids =>
    {
        // Pens are restyled first, then highlighters. A failed call on either part returns null,
        // so SelectionEdit leaves the selection and skips the reload.
        List<string> done = [];
        foreach (var highlight in new[] { false, true })
        {
            var part = InkRules.OfKind(_strokes, _selected, highlight);
            if (part.Count == 0) continue;
            if (_source.RestyleInk(_pageId, part, InkRules.Recolor(rgb, highlight)) is not { } next)
                return null;
            done.AddRange(next);
        }
        return done.Count == 0 ? null : done;
    });

    /// <summary>
    /// An array shorter than six values falls back to identity.
    /// </summary>
    private static Matrix3x2 ToMatrix(float[] m) =>
        m.Length >= 6 ? new(m[0], m[1], m[2], m[3], m[4], m[5]) : Matrix3x2.Identity;

    // The handle a press on the frame grabs, checked before a lasso
    // starts so dragging a corner is a transform, not a destroyed selection.
    private static byte? HandleAt((float X0, float Y0, float X1, float Y1) f, Vector2 at)
    {
        // A native handle hit within 10 px wins. Otherwise a press within 12 px outside the frame
        // moves it: with frame (0,0,100,50), a press at (-10,20) gives HandleMove.
        if (NvCore.InkHandleAt(FrameRect(f), at.X, at.Y, 10f, 1f) is { } h) return h;
        return at.X >= f.X0 - 12 && at.X <= f.X1 + 12 && at.Y >= f.Y0 - 12 && at.Y <= f.Y1 + 12
            ? HandleMove : null;
    }

    private static InkRect FrameRect((float X0, float Y0, float X1, float Y1) f) => new(f.X0, f.Y0, f.X1, f.Y1);

    private void DeleteSelected()
    {
        if (_selected.Count == 0) return;
        _source.DeleteInkStrokes(_pageId, [.. _selected]);
        SetSelection([]);
        _reload();
    }

    /// <summary>
    /// Keys are handled only while something is selected. Otherwise they bubble on unhandled.
    /// </summary>
    private void OnKey(object sender, KeyRoutedEventArgs e)
    {
        if ((e.Key == VirtualKey.Delete || e.Key == VirtualKey.Back) && _selected.Count > 0)
        { DeleteSelected(); e.Handled = true; return; }
        if (e.Key == VirtualKey.Escape && _selected.Count > 0)
        { SetSelection([]); e.Handled = true; }
    }

    private void SetSelection(HashSet<string> ids)
    {
        _selected = ids;
        if (ids.Count == 0)
        {
            ClearActions();
        }
        else
        {
            _tool.DeleteSelection = DeleteSelected;
            // A duplicate is offset by 16 px on both axes, and the selection switches to the ids
            // the source returns.
            _tool.DuplicateSelection = () => SelectionEdit(i => _source.DuplicateInk(_pageId, i, 16f, 16f));
            _tool.BringSelectionToFront = () => SelectionEdit(i => _source.InkToFront(_pageId, i));
            _tool.SendSelectionToBack = () => SelectionEdit(i => _source.InkToBack(_pageId, i));
            _tool.RecolorSelection = Recolor;
        }
        // The shared tool gets the count even when it is zero, so tool controls can reflect that
        // nothing is selected.
        _tool.SetSelectionCount(ids.Count);
        Status();
        _c.Invalidate();
    }

    private void ClearActions()
    {
        _tool.DeleteSelection = null;
        _tool.DuplicateSelection = null;
        _tool.BringSelectionToFront = null;
        _tool.SendSelectionToBack = null;
        _tool.RecolorSelection = null;
    }

    /// <summary>
    /// Every side grows by d, so (10,10,20,20) inflated by 3 becomes (7,7,26,26).
    /// </summary>
    private static Rect Inflate(Rect r, double d) => new(r.X - d, r.Y - d, r.Width + 2 * d, r.Height + 2 * d);

    // --- Rendering -----------------------------------------------------------------------
    private void Draw(CanvasControl sender, CanvasDrawEventArgs args)
    {
        var ds = args.DrawingSession;
        // The accent brush is cast to SolidColorBrush, and its colour is used for the lasso, the
        // frame and the handles.
        var accent = ((SolidColorBrush)ThemeBrushes.Get("Accent", this)).Color;
        // The stroke being drawn is previewed here; committed strokes are drawn by the layers.
        if (_liveOps is { Length: > 0 } live) try
        {
            using var g = InkGeometry.Build(ds, live);
            ds.FillGeometry(g, InkGeometry.Color(_style.Rgb, _dark, 1));
        }
        catch (Exception) { } // a stale renderer renders nothing rather than a crashed canvas
        var dash = new CanvasStrokeStyle { DashStyle = CanvasDashStyle.Dash };
        try
        {
            if (_disc is { } c) ds.DrawCircle(c,
                EraserPickRadius, Color.FromArgb(0xA0, 0x80, 0x80, 0x80), 1);
            if (_mode == Mode.Lasso && _poly.Count > 1)
                for (var i = 1; i < _poly.Count; i++) ds.DrawLine(_poly[i - 1], _poly[i], accent, 1.5f, dash);
            if (_selected.Count > 0 && InkRules.Frame(_strokes, _selected) is { } f)
            {
                var r = FrameRect(f);
                // While a selection is being moved, the frame follows the preview matrix. The
                // frame computed from _strokes still has the pre-move position.
                if (_mode == Mode.Move && NvCore.InkTransformedFrame(r, _matrix) is { } moved) r = moved;
                var box = Inflate(new Rect(r.MinX, r.MinY, r.MaxX - r.MinX, r.MaxY - r.MinY), 3);
                ds.DrawRectangle(box, accent, 1.5f, dash);
                var knob = Color.FromArgb(0xFF, 0xFF, 0xFF, 0xFF);
                // Handle 8 is drawn as a round knob, with a stem from 3 px above handle 1's
                // position.
                var b = NvCore.InkHandlePosition(r, 8, 1);
                if (b.Length >= 2)
                {
                    var top = NvCore.InkHandlePosition(r, 1, 1);
                    ds.DrawLine(top[0], top[1] - 3, b[0], b[1], accent, 1f);
                    ds.FillCircle(b[0], b[1], 5f, knob);
                    ds.DrawCircle(b[0], b[1], 5f, accent, 1.5f);
                }
                // Handles 0 to 7 are drawn as 8 px white squares with accent borders, centred on
                // the positions NvCore returns.
                for (byte h = 0; h < 8; h++)
                {
                    var p = NvCore.InkHandlePosition(r, h, 1);
                    if (p.Length < 2) continue;
                    var s = new Rect(p[0] - 4, p[1] - 4, 8, 8);
                    ds.FillRectangle(s, knob);
                    ds.DrawRectangle(s, accent, 1.5f);
                }
            }
        }
        finally { dash.Dispose(); }
    }
}
