/*
 * Builds the drawing toolbar from the state held in InkTool.Shared. Build reads the active kind,
 * the palette and widths for pen or highlighter, and the lasso selection count, then lays out tool
 * toggles, swatches, width dots, selection actions and a close button. Every button writes back
 * only through InkTool setters, events or ToggleBar. While the bar is loaded, each InkTool.Changed
 * hands off to Rebuild, so what is shown follows the tool state.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Icons;

namespace Jalrivio.Windows.Views;

/// <summary>
/// The drawing toolbar. Select, pen, highlighter, erasers and lasso; the colour/width pickers of the
/// chosen tool follow. The highlighter uses its own palette and widths — its colour is never shared
/// with the pen.
/// </summary>
internal sealed class InkBar : ThemedControl
{
    // A few glyphs the shared icon set doesn't have (their path data, as the other controls carry theirs).
    static InkBar()
    {
        // The static constructor runs before the first InkBar is created, so the lasso glyph is
        // registered before Tool("lasso", …) makes its Icon; TryAdd leaves any existing "lasso"
        // entry untouched.
        IconData.Paths.TryAdd("lasso",
            "M3.704 14.467A10 8 0 0 1 2 10a10 8 0 0 1 20 0 10 8 0 0 1-10 8 10 8 0 0 1-5.181-1.158 " +
            "M7 22a5 5 0 0 1-2-3.994 M3 16A2 2 0 1 0 7 16A2 2 0 1 0 3 16Z");
    }

    /// <summary>
    /// Every read and write goes through InkTool.Shared, so changes made here reach anything else
    /// holding that same instance.
    /// </summary>
    readonly InkTool _ink = InkTool.Shared;

    public InkBar()
    {
        // Rebuild whenever the tool changes (kind, width). Unsubscribe on unload like the other sections.
        Loaded += (_, _) => _ink.Changed += OnChanged;
        // A named method, not a lambda, is subscribed, so the -= matches the += delegate and each
        // load/unload pair leaves no extra handler behind.
        Unloaded += (_, _) => _ink.Changed -= OnChanged;
    }

    private void OnChanged() => Rebuild();

    /// <summary>
    /// Only the low 24 bits are formatted, as six uppercase hex digits: 0x12FF8800 &amp; 0xFFFFFF
    /// gives "#FF8800".
    /// </summary>
    private static Brush Swatch(uint rgb) => Ui.Hex($"#{rgb & 0xFFFFFF:X6}");

    // A ribbon-styled toggle for one tool, checked while that tool is active.
    private ButtonBase Tool(string icon, InkKind kind, string tip)
    {
        // IsChecked reflects the active kind only at the moment the bar is built.
        var t = new ToggleButton
        {
            Style = Ui.Style("RibbonToggleStyle"), IsChecked = _ink.Kind == kind,
            Height = 36, MinWidth = 36,
            Padding = new Thickness(8, 0, 8, 0), CornerRadius = new CornerRadius(6),
            Content = new Icon(icon, 18, null),
        };
        // The automation id is the lower-cased kind name, e.g. InkKind.PartialEraser gives
        // "ink-tool-partialeraser".
        Plain(t, tip, "ink-tool-" + kind.ToString().ToLowerInvariant());
        t.Click += (_, _) => _ink.SetKind(kind);
        return t;
    }

    private static void Plain(ButtonBase b, string tip, string id)
    {
        // The tooltip text also serves as the accessible name.
        ToolTipService.SetToolTip(b, tip);
        Microsoft.UI.Xaml.Automation.AutomationProperties.SetAutomationId(b, id);
        Microsoft.UI.Xaml.Automation.AutomationProperties.SetName(b, tip);
        // With focus on interaction off and no tab stop, clicking a tool leaves keyboard focus
        // where it was.
        b.AllowFocusOnInteraction = false;
        b.IsTabStop = false;
    }

    // An icon action button in the pen toolbar (duplicate / z-order / delete).
    private static void ActionButton(StackPanel row, string icon, string tip, string id, Action click)
    {
        var b = Ui.IconButton(icon, 18, 36, 36, tip, radius: 6);
        Plain(b, tip, id);
        b.Click += (_, _) => click();
        row.Children.Add(b);
    }

    private UIElement Sep() => new Border { Width = 1, Height = 22, Background = B("Border"),
        Margin = new Thickness(5, 0, 5, 0), VerticalAlignment = VerticalAlignment.Center };

    protected override UIElement Build()
    {
        // hl decides which palette, width list, current values and setters the swatches and width
        // dots use; draw shows them only for pen or highlighter.
        var hl = _ink.Kind == InkKind.Highlighter;
        var draw = _ink.Kind == InkKind.Pen || hl;

        var tools = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 2, VerticalAlignment = VerticalAlignment.Center };
        tools.Children.Add(Tool("mouse-pointer-2", InkKind.Select, "Select and type"));
        tools.Children.Add(Tool("pen", InkKind.Pen, "Pen"));
        tools.Children.Add(Tool("highlighter", InkKind.Highlighter, "Highlighter"));
        tools.Children.Add(Tool("eraser", InkKind.Eraser, "Eraser (whole strokes)"));
        tools.Children.Add(Tool("slice", InkKind.PartialEraser, "Partial eraser"));
        tools.Children.Add(Tool("lasso", InkKind.Lasso, "Lasso: select, move, resize, rotate and delete strokes"));

        if (draw)
        {
            tools.Children.Add(Sep());
            // The swatch whose hex equals the current colour of the active tool gets the accent
            // ring.
            var cur = hl ? _ink.HighlighterColor : _ink.PenColor;
            foreach (var c in hl ? InkTool.HighlighterColors : InkTool.PenColors)
            {
                // Two stacked ellipses: the 24px outer one is the selection ring, stroked only for
                // the current colour, and the 18px inner one is the swatch itself.
                var dot = new Grid { Width = 24, Height = 24 };
                dot.Children.Add(new Microsoft.UI.Xaml.Shapes.Ellipse
                {
                    Width = 24, Height = 24,
                    Stroke = cur == c.Hex ? B("Accent") : null, StrokeThickness = 2
                });
                dot.Children.Add(new Microsoft.UI.Xaml.Shapes.Ellipse
                {
                    Width = 18, Height = 18, Fill = Swatch(c.Hex),
                    Stroke = B("Border"), StrokeThickness = 1
                });
                var b = new Button
                {
                    Style = Ui.Style("GhostButtonStyle"), Content = dot,
                    Height = 36, MinWidth = 32, Padding = new Thickness(0),
                    CornerRadius = new CornerRadius(6)
                };
                Plain(b, c.Name, "ink-colour-" + c.Name.ToLowerInvariant());
                var hex = c.Hex;
                // hl is captured as it was at build time, so the click sets the colour of
                // whichever tool the bar was built for.
                b.Click += (_, _) => { if (hl) _ink.SetHighlighterColor(hex); else _ink.SetPenColor(hex); };
                tools.Children.Add(b);
            }
            tools.Children.Add(Sep());
            var widths = hl ? InkTool.HighlighterWidths : InkTool.PenWidths;
            for (var j = 0; j < widths.Length; j++)
            {
                var w = widths[j];
                // A width counts as selected only when it exactly equals the active tool's current
                // width.
                var on = (hl ? _ink.HighlighterWidth : _ink.PenWidth) == w;
                // The dot grows 4px per index: index 0 is 4px, 1 is 8px, 2 is 12px, so the order
                // of the width list sets the visual size.
                var dot = 4 + j * 4;
                var b = new Button
                {
                    Style = Ui.Style("GhostButtonStyle"),
                    Content = new Microsoft.UI.Xaml.Shapes.Ellipse
                    {
                        Width = dot, Height = dot, Fill = on ? B("Accent") : B("Text2")
                    },
                    Height = 36, MinWidth = 36, Padding = new Thickness(0),
                    CornerRadius = new CornerRadius(6), Background = on ? B("AccentSoft") : null
                };
                // Names come from WidthNames at the same index, so WidthNames needs at least as
                // many entries as the width list or this indexing throws.
                Plain(b, InkTool.WidthNames[j], "ink-width-" + InkTool.WidthNames[j].ToLowerInvariant());
                b.Click += (_, _) => { if (hl) _ink.SetHighlighterWidth(w); else _ink.SetPenWidth(w); };
                tools.Children.Add(b);
            }
        }

        // Lasso selection actions — recolour the selected strokes, or duplicate / reorder / delete them.
        // Shown only while the selection is not empty.
        if (_ink.Kind == InkKind.Lasso && _ink.SelectionCount > 0)
        {
            tools.Children.Add(Sep());
            // Recolouring always offers the pen palette and has no selection ring.
            foreach (var c in InkTool.PenColors)
            {
                var dot = new Microsoft.UI.Xaml.Shapes.Ellipse
                {
                    Width = 18, Height = 18, Fill = Swatch(c.Hex), Stroke = B("Border"), StrokeThickness = 1
                };
                var b = new Button
                {
                    Style = Ui.Style("GhostButtonStyle"), Content = dot,
                    Height = 36, MinWidth = 30, Padding = new Thickness(0),
                    CornerRadius = new CornerRadius(6)
                };
                Plain(b, $"Recolour selection: {c.Name}", "ink-selcolor-" + c.Name.ToLowerInvariant());
                var hex = c.Hex;
                // If no handler is assigned to RecolorSelection, the click does nothing; the same
                // applies to each action below.
                b.Click += (_, _) => _ink.RecolorSelection?.Invoke(hex);
                tools.Children.Add(b);
            }
            tools.Children.Add(Sep());
            ActionButton(tools, "copy", "Duplicate selected strokes", "ink-duplicate", () => _ink.DuplicateSelection?.Invoke());
            ActionButton(tools, "arrow-up", "Bring selected strokes to front", "ink-front", () => _ink.BringSelectionToFront?.Invoke());
            ActionButton(tools, "arrow-down", "Send selected strokes to back", "ink-back", () => _ink.SendSelectionToBack?.Invoke());
            ActionButton(tools, "trash", "Delete selected strokes", "ink-delete", () => _ink.DeleteSelection?.Invoke());
        }

        // The close button shares the grid's single cell with the tool row and is pushed to the
        // right edge.
        var close = Ui.IconButton("x", 18, 36, 36, "Close pen tools", radius: 6);
        Plain(close, "Close pen tools", "ink-close");
        close.HorizontalAlignment = HorizontalAlignment.Right;
        // Closing goes through ToggleBar rather than hiding the control here.
        close.Click += (_, _) => _ink.ToggleBar();

        // Only a top border is drawn, separating the bar from what sits above it.
        return new Grid
        {
            Padding = new Thickness(12, 3, 10, 3),
            BorderBrush = B("Border"), BorderThickness = new Thickness(0, 1, 0, 0),
            Children = { tools, close }
        };
    }
}
