using Microsoft.Graphics.Canvas.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Native;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Controls;

// Small helpers the other parts call: the background recorders of a line, the task row's pieces,
// and the context menu's items.
internal sealed partial class BoxTextView
{
    /// <summary>The backgrounds DrawBack paints, by its kind number: code, highlight, comment.</summary>
    enum BackKind { Code, Highlight, Comment }

    /// <summary>Records one background behind a run, one rectangle per laid-out piece of it.</summary>
    void AddBack(BackKind kind, StyledRange run, ViewLine line, CanvasTextLayout tl, LineBox box, string? name = null)
    {
        foreach (var region in tl.GetCharacterRegions(run.Start, run.Len))
            box.Backs.Add(new Back { Rect = region.LayoutBounds, Kind = (int)kind, Name = name });
    }

    /// <summary>A theme brush, as the task row's parts take it.</summary>
    Brush Color(string key) => C2(key);

    /// <summary>Fits a piece of the task row's meta strip: centred, with a little room around it.</summary>
    static FrameworkElement Compact(FrameworkElement e)
    {
        e.VerticalAlignment = VerticalAlignment.Center;
        e.Margin = new Thickness(2, 0, 2, 0);
        return e;
    }

    /// <summary>A task line's open button or title: the page shows the task's details.</summary>
    void OpenTaskFromLine(string taskId) => TaskOpened?.Invoke(taskId);

    /// <summary>A task line's circle: marks the task done or not done, then redraws the line.</summary>
    void ToggleTaskFromLine(string taskId, bool done)
    {
        _source.UpdateTask(taskId, new TaskPatch(Done: done));
        Render();
        _canvas.Invalidate();
    }

    /// <summary>A context-menu item with its shortcut shown beside it.</summary>
    static MenuFlyoutItem MenuItem(string label, Action act, bool enabled, string accelerator)
    {
        var item = new MenuFlyoutItem { Text = label, IsEnabled = enabled };
        if (accelerator.Length > 0) item.KeyboardAcceleratorTextOverride = accelerator;
        item.Click += (_, _) => act();
        return item;
    }

    /// <summary>Selects the box's whole text, as Ctrl+A does.</summary>
    void SelectAll()
    {
        if (_r is null || InputMap.ChordOf("a", true, false, false, false, false) is not { } chord) return;
        _session.Key(chord);
        Render();
    }

    /// <summary>
    /// Moves keyboard focus to the control, trying again on the next dispatcher turns while the
    /// window is still settling (a page opened by a click keeps focus on the clicked element).
    /// </summary>
    internal static void ForceFocus(Control control, int tries = 5)
    {
        if (control.Focus(FocusState.Programmatic) || tries <= 1) return;
        control.DispatcherQueue?.TryEnqueue(Microsoft.UI.Dispatching.DispatcherQueuePriority.Low,
            () => ForceFocus(control, tries - 1));
    }
}
