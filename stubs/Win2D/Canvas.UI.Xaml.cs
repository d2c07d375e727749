// Stands in for Win2D's Microsoft.Graphics.Canvas.UI.Xaml off Windows (package Microsoft.Graphics.Win2D).
// A CanvasControl here is a plain element that never raises Draw.
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.Foundation;

namespace Microsoft.Graphics.Canvas.UI.Xaml;

public sealed class CanvasDrawEventArgs
{
    public CanvasDrawEventArgs(CanvasDrawingSession drawingSession) => DrawingSession = drawingSession;
    public CanvasDrawingSession DrawingSession { get; }
}

public sealed class CanvasCreateResourcesEventArgs
{
}

public sealed class CanvasControl : UserControl, ICanvasResourceCreator
{
    public CanvasDevice Device => CanvasDevice.GetSharedDevice();
    public event TypedEventHandler<CanvasControl, CanvasDrawEventArgs>? Draw;
    public event TypedEventHandler<CanvasControl, CanvasCreateResourcesEventArgs>? CreateResources;
    public void Invalidate() { }
}
