using System;

namespace Jalrivio.Windows.Data;

/// <summary>
/// The live ink state: which tool is active, the available colours/widths, and the
/// pen's and highlighter's own remembered colour + width. The toolbar binds to this and
/// the canvases read the selection to know what to draw. UI logic lives here — ported
/// from InkTool.swift.
/// </summary>
internal sealed class InkTool
{
    public InkKind Kind { get; private set; } = InkKind.Pen;
    public bool BarOpen { get; private set; }
    public uint PenColor { get; private set; } = AppSettings.PenColor ?? PenColors[0].Hex;
    public float PenWidth { get; private set; } = AppSettings.PenWidth ?? PenWidths[1];
    public uint HighlighterColor { get; private set; } = AppSettings.HighlighterColor ?? HighlighterColors[0].Hex;
    public float HighlighterWidth { get; private set; } = AppSettings.HighlighterWidth ?? HighlighterWidths[1];
    public int SelectionCount { get; private set; }

    /// <summary>Raised whenever anything the toolbar displays changes.</summary>
    public event Action? Changed;

    public void SetKind(InkKind k)
    {
        Kind = k;
        // A selection only exists under the lasso, so switching to any other tool clears the
        // count.
        if (k != InkKind.Lasso) SelectionCount = 0;
        Changed?.Invoke();
    }

    /// <summary>
    /// Opening the bar while the tool is Select (its resting state) brings the pen;
    /// closing it parks the tool back to Select.
    /// </summary>
    public void ToggleBar()
    {
        BarOpen = !BarOpen;
        if (BarOpen)
        {
            // Only the resting Select tool is replaced by the pen. A pen, highlighter or lasso
            // chosen earlier stays active when the bar reopens.
            if (Kind == InkKind.Select) Kind = InkKind.Pen;
        }
        else
        {
            // Closing always parks the tool on Select and clears the selection, which makes Inking
            // false.
            Kind = InkKind.Select;
            SelectionCount = 0;
        }

        Changed?.Invoke();
    }

    // Each remembered value is saved to AppSettings the moment it changes.
    public void SetPenColor(uint c) { PenColor = c; AppSettings.PenColor = c; Changed?.Invoke(); }
    public void SetHighlighterColor(uint c) { HighlighterColor = c; AppSettings.HighlighterColor = c; Changed?.Invoke(); }
    public void SetPenWidth(float w) { PenWidth = w; AppSettings.PenWidth = w; Changed?.Invoke(); }
    public void SetHighlighterWidth(float w) { HighlighterWidth = w; AppSettings.HighlighterWidth = w; Changed?.Invoke(); }

    public void SetSelectionCount(int n)
    {
        // Repeating the same count raises nothing.
        if (SelectionCount != n) { SelectionCount = n; Changed?.Invoke(); }
    }

    public Action? DeleteSelection { get; set; }
    public Action? DuplicateSelection { get; set; }
    public Action? BringSelectionToFront { get; set; }
    public Action? SendSelectionToBack { get; set; }
    public Action<uint>? RecolorSelection { get; set; }

    public bool Inking => BarOpen && Kind != InkKind.Select;

    public readonly record struct Swatch(string Name, uint Hex);

    /// <summary>
    /// Colours are 24-bit RGB with no alpha; Pack appends the alpha byte.
    /// </summary>
    public static readonly Swatch[] PenColors =
    {
        new("Black", 0x1F2328),
        new("Blue", 0x1D4ED8),
        new("Red", 0xDC2626),
        new("Green", 0x15803D),
        new("Purple", 0x7E22CE),
    };

    public static readonly Swatch[] HighlighterColors =
    {
        new("Yellow", 0xFACC15),
        new("Green", 0x4ADE80),
        new("Blue", 0x60A5FA),
        new("Pink", 0xF472B6),
    };

    public static readonly float[] PenWidths = { 1.5f, 2.5f, 4 };
    public static readonly float[] HighlighterWidths = { 12, 18, 26 };
    /// <summary>
    /// Index-aligned with PenWidths and HighlighterWidths, so entry i names width i in both.
    /// </summary>
    public static readonly string[] WidthNames = { "Fine", "Medium", "Thick" };

    public static readonly InkTool Shared = new();

    /// <summary>Client-space distance for the eraser, px — forgiving for touch.</summary>
    public const float EraserRadius = 8;
    /// <summary>
    /// Pack turns this into the alpha byte round(0.35 × 255) = 89 (0x59), so Yellow 0xFACC15
    /// becomes 0xFACC1559. Pen strokes use alpha 1, so Blue 0x1D4ED8 becomes 0x1D4ED8FF.
    /// </summary>
    public const double HighlighterAlpha = 0.35;

    /// <summary>The stroke the next drawn line uses, or null when no tool is inking.</summary>
    public (byte Tool, uint RGBA, float Width)? StrokeStyle => Kind switch
    {
        InkKind.Pen => ((byte)0, Pack(PenColor, 1), PenWidth),
        InkKind.Highlighter => ((byte)1, Pack(HighlighterColor, HighlighterAlpha), HighlighterWidth),
        _ => null,
    };

    /// <summary>
    /// Packs a swatch's RGB plus an alpha into a 32-bit RGBA value.
    /// </summary>
    public static uint Pack(uint rgb, double alpha) =>
        (rgb << 8) | (uint)Math.Round(Math.Clamp(alpha, 0, 1) * 255);
}
