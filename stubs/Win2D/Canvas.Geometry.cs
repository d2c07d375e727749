// Stands in for Win2D's Microsoft.Graphics.Canvas.Geometry off Windows (package Microsoft.Graphics.Win2D).
// Only the members the app calls; a geometry holds no figure.
using System.Numerics;
using Windows.Foundation;

namespace Microsoft.Graphics.Canvas.Geometry;

public enum CanvasFigureLoop { Open, Closed }
public enum CanvasFilledRegionDetermination { Alternate, Winding }
public enum CanvasCapStyle { Flat, Square, Round, Triangle }
public enum CanvasLineJoin { Miter, Bevel, Round, MiterOrBevel }
public enum CanvasDashStyle { Solid, Dash, Dot, DashDot, DashDotDot }
public enum CanvasArcSize { Small, Large }
public enum CanvasSweepDirection { CounterClockwise, Clockwise }

public sealed class CanvasGeometry : IDisposable
{
    CanvasGeometry() { }
    /// <summary>
    /// Both factories ignore every argument, so the path builder's figures and the rectangle and
    /// radii are dropped, where Win2D builds the geometry from them.
    /// </summary>
    public static CanvasGeometry CreatePath(CanvasPathBuilder pathBuilder) => new();
    public static CanvasGeometry CreateRoundedRectangle(ICanvasResourceCreator resourceCreator, Rect rect, float radiusX, float radiusY) => new();
    public void Dispose() { }
}

public sealed class CanvasPathBuilder : IDisposable
{
    public CanvasPathBuilder(ICanvasResourceCreator resourceCreator) { }
    public void BeginFigure(float x, float y) { }
    public void BeginFigure(Vector2 startPoint) { }
    public void AddLine(float x, float y) { }
    public void AddLine(Vector2 endPoint) { }
    public void AddCubicBezier(Vector2 controlPoint1, Vector2 controlPoint2, Vector2 endPoint) { }
    public void AddArc(Vector2 endPoint, float radiusX, float radiusY, float rotationAngle, CanvasSweepDirection sweepDirection, CanvasArcSize arcSize) { }
    public void EndFigure(CanvasFigureLoop figureLoop) { }
    public void SetFilledRegionDetermination(CanvasFilledRegionDetermination filledRegionDetermination) { }
    public void Dispose() { }
}

public sealed class CanvasStrokeStyle : IDisposable
{
    public CanvasCapStyle StartCap { get; set; }
    public CanvasCapStyle EndCap { get; set; }
    public CanvasCapStyle DashCap { get; set; }
    public CanvasLineJoin LineJoin { get; set; }
    public CanvasDashStyle DashStyle { get; set; }
    public void Dispose() { }
}
