// Stands in for Win2D (package Microsoft.Graphics.Win2D, namespace Microsoft.Graphics.Canvas) off
// Windows, where the package is not served. Only the members the app calls; nothing is drawn.
// On Windows the real package is referenced and this folder is not compiled.
using System.Numerics;
using Microsoft.Graphics.Canvas.Geometry;
using Microsoft.Graphics.Canvas.Text;
using Windows.Foundation;
using Windows.Storage.Streams;
using Windows.UI;

namespace Microsoft.Graphics.Canvas;

public interface ICanvasResourceCreator
{
    CanvasDevice Device { get; }
}

public sealed class CanvasDevice : ICanvasResourceCreator, IDisposable
{
    static readonly CanvasDevice Shared = new();
    public static CanvasDevice GetSharedDevice() => Shared;
    public CanvasDevice Device => this;
    /// <summary>
    /// False for any code here; Win2D returns true when the code signals device removal and this
    /// device has in fact been lost, so recovery paths never run off Windows.
    /// </summary>
    public bool IsDeviceLost(int hresult) => false;
    public void Dispose() { }
}

public enum CanvasBitmapFileFormat { Auto, Bmp, Png, Jpeg, Tiff, Gif, JpegXR }
public enum CanvasImageInterpolation { NearestNeighbor, Linear, Cubic, MultiSampleLinear, Anisotropic, HighQualityCubic }
public enum CanvasTextAntialiasing { Auto, ClearType, Grayscale, Aliased }

public class CanvasBitmap : ICanvasResourceCreator, IDisposable
{
    protected CanvasBitmap(CanvasDevice device, float width, float height)
    {
        Device = device;
        Size = new Size(width, height);
    }

    public CanvasDevice Device { get; }
    public Size Size { get; }

    /// <summary>
    /// Throws at the call itself rather than from the returned operation, unlike Win2D, which
    /// returns an operation that decodes the stream into a bitmap.
    /// </summary>
    public static IAsyncOperation<CanvasBitmap> LoadAsync(ICanvasResourceCreator resourceCreator, IRandomAccessStream stream) =>
        throw new NotSupportedException("Win2D is not available off Windows.");

    public IAsyncAction SaveAsync(IRandomAccessStream stream, CanvasBitmapFileFormat fileFormat) =>
        throw new NotSupportedException("Win2D is not available off Windows.");

    public IAsyncAction SaveAsync(IRandomAccessStream stream, CanvasBitmapFileFormat fileFormat, float quality) =>
        throw new NotSupportedException("Win2D is not available off Windows.");

    /// <summary>
    /// Does nothing here, so a disposed bitmap keeps working; Win2D releases the resource and later
    /// use of it throws.
    /// </summary>
    public void Dispose() { }
}

public sealed class CanvasRenderTarget : CanvasBitmap
{
    public CanvasRenderTarget(ICanvasResourceCreator resourceCreator, float width, float height, float dpi)
        : base(resourceCreator.Device, width, height) { }

    public CanvasDrawingSession CreateDrawingSession() => new(Device);
}

public sealed class CanvasActiveLayer : IDisposable
{
    public void Dispose() { }
}

public sealed class CanvasDrawingSession : ICanvasResourceCreator, IDisposable
{
    internal CanvasDrawingSession(CanvasDevice device) => Device = device;

    public CanvasDevice Device { get; }
    public Matrix3x2 Transform { get; set; } = Matrix3x2.Identity;
    public CanvasTextAntialiasing TextAntialiasing { get; set; }

    public void DrawTextLayout(CanvasTextLayout textLayout, float x, float y, Color color) { }
    public void DrawTextLayout(CanvasTextLayout textLayout, Vector2 point, Color color) { }
    public void DrawText(string text, Rect rect, Color color, CanvasTextFormat format) { }
    public void DrawText(string text, float x, float y, Color color, CanvasTextFormat format) { }

    public void FillRectangle(Rect rect, Color color) { }
    public void FillRectangle(float x, float y, float w, float h, Color color) { }
    public void DrawRectangle(Rect rect, Color color) { }
    public void DrawRectangle(Rect rect, Color color, float strokeWidth) { }
    public void DrawRectangle(Rect rect, Color color, float strokeWidth, CanvasStrokeStyle strokeStyle) { }
    public void DrawRectangle(float x, float y, float w, float h, Color color) { }
    public void DrawRectangle(float x, float y, float w, float h, Color color, float strokeWidth) { }

    public void FillRoundedRectangle(Rect rect, float radiusX, float radiusY, Color color) { }
    public void FillRoundedRectangle(float x, float y, float w, float h, float radiusX, float radiusY, Color color) { }
    public void DrawRoundedRectangle(Rect rect, float radiusX, float radiusY, Color color) { }
    public void DrawRoundedRectangle(Rect rect, float radiusX, float radiusY, Color color, float strokeWidth) { }
    public void DrawRoundedRectangle(float x, float y, float w, float h, float radiusX, float radiusY, Color color) { }
    public void DrawRoundedRectangle(float x, float y, float w, float h, float radiusX, float radiusY, Color color, float strokeWidth) { }

    public void DrawLine(float x0, float y0, float x1, float y1, Color color) { }
    public void DrawLine(float x0, float y0, float x1, float y1, Color color, float strokeWidth) { }
    public void DrawLine(float x0, float y0, float x1, float y1, Color color, float strokeWidth, CanvasStrokeStyle strokeStyle) { }
    public void DrawLine(Vector2 point0, Vector2 point1, Color color) { }
    public void DrawLine(Vector2 point0, Vector2 point1, Color color, float strokeWidth) { }
    public void DrawLine(Vector2 point0, Vector2 point1, Color color, float strokeWidth, CanvasStrokeStyle strokeStyle) { }

    public void FillCircle(float x, float y, float radius, Color color) { }
    public void FillCircle(Vector2 centerPoint, float radius, Color color) { }
    public void DrawCircle(float x, float y, float radius, Color color) { }
    public void DrawCircle(float x, float y, float radius, Color color, float strokeWidth) { }
    public void DrawCircle(Vector2 centerPoint, float radius, Color color, float strokeWidth) { }

    public void FillGeometry(CanvasGeometry geometry, Color color) { }
    public void FillGeometry(CanvasGeometry geometry, float x, float y, Color color) { }
    public void DrawGeometry(CanvasGeometry geometry, Color color) { }
    public void DrawGeometry(CanvasGeometry geometry, Color color, float strokeWidth) { }
    public void DrawGeometry(CanvasGeometry geometry, Color color, float strokeWidth, CanvasStrokeStyle strokeStyle) { }

    public void DrawImage(CanvasBitmap image) { }
    public void DrawImage(CanvasBitmap image, Rect destinationRectangle) { }
    public void DrawImage(CanvasBitmap image, float x, float y) { }
    public void DrawImage(CanvasBitmap image, Rect destinationRectangle, Rect sourceRectangle) { }
    public void DrawImage(CanvasBitmap image, Rect destinationRectangle, Rect sourceRectangle, float opacity) { }
    public void DrawImage(CanvasBitmap image, Rect destinationRectangle, Rect sourceRectangle, float opacity, CanvasImageInterpolation interpolation) { }

    /// <summary>
    /// The opacity and clip are ignored here, where Win2D applies them to everything drawn until
    /// the layer is disposed.
    /// </summary>
    public CanvasActiveLayer CreateLayer(float opacity) => new();
    public CanvasActiveLayer CreateLayer(float opacity, CanvasGeometry clipGeometry) => new();
    public CanvasActiveLayer CreateLayer(float opacity, Rect clipRectangle) => new();

    public void Clear(Color color) { }
    public void Dispose() { }
}
