using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Views;

// What the box frames' drag and resize handlers lean on: the selected items, their boxes, the
// live resize, the stacking while dragging, and the keyboard menu of a bar or handle.
internal sealed partial class PageView
{
    /// <summary>The kinds of item a page selection holds; boxes of text are the only kind here.</summary>
    private enum VKind { TextBox }

    /// <summary>Sizes a box may take.</summary>
    private static class Defaults
    {
        public const double BoxMinWidth = 120;
    }

    /// <summary>How far down a box may be dragged.</summary>
    private const double BoxWorldLimitY = 20000;

    /// <summary>The selected items: the selected box, when one is.</summary>
    private IReadOnlyList<(VKind Kind, string? Id)> ResolveSelectionItems() =>
        SelectedId is { } id ? [(VKind.TextBox, id)] : [];

    /// <summary>The box of a selected item, or null when no frame shows it.</summary>
    private CanvasBox? ItemBox((VKind Kind, string? Id) item) =>
        item.Id is null ? null : _frames.Values.Select(f => f.Box).FirstOrDefault(b => b?.Id == item.Id);

    /// <summary>Gives a box a new width, on screen at once and in the page's source.</summary>
    private void ResizeBox(CanvasBox box, double width)
    {
        if (box.Width == width || box.Field is null || !_frames.TryGetValue(box.Field, out var f)) return;
        f.Box = box with { Width = width };
        f.SetGeometry(f.X, f.Y, BoxWidthOf(f.Box));
        if (PageId is { } page && box.Id is { } id) _source.ResizeBox(page, id, width);
    }

    /// <summary>While a box is dragged it is drawn above every other box.</summary>
    private void ApplyBoxLayerOrder()
    {
        if (_dragging is not { } top) return;
        var max = _frames.Values.Where(f => !ReferenceEquals(f, top)).Select(Microsoft.UI.Xaml.Controls.Canvas.GetZIndex).DefaultIfEmpty(0).Max();
        Microsoft.UI.Xaml.Controls.Canvas.SetZIndex(top, max + 1);
    }

    /// <summary>A menu asked for from the keyboard (the menu key, Shift+F10) on a bar or handle.</summary>
    private static void Wire(UIElement h, bool resize, Action<FrameworkElement> open)
    {
        h.ContextRequested += (s, e) =>
        {
            // A right click or a press-and-hold has a position and is taken by RightTapped.
            if (e.TryGetPosition(h, out _)) return;
            e.Handled = true;
            open((FrameworkElement)s);
        };
    }

    /// <summary>The selected box's actions as flyout items.</summary>
    private void OtherActions(MenuFlyout menu)
    {
        void Add(string text, string action)
        {
            var item = new MenuFlyoutItem { Text = text };
            item.Click += (_, _) => RunBoxAction(action);
            menu.Items.Add(item);
        }
        Add("Cut", "cut");
        Add("Copy", "copy");
        Add("Duplicate", "duplicate");
        menu.Items.Add(new MenuFlyoutSeparator());
        Add("Delete", "delete");
    }
}
