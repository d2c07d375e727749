using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalrivio.Windows.Data;

/// <summary>
/// The ink domain rules: the pen-tilt → stylus-altitude/azimuth conversion and the
/// per-kind selection rules (recolour, bounding frame, move detection). Kept as pure data
/// helpers so they can be tested directly.
/// </summary>
internal static class InkRules
{
    /// <summary>
    /// Converts pen tilt in degrees into the stylus altitude (radians off the surface)
    /// and azimuth (radians around it):
    /// tan(tilt) = √(tx² + ty²), altitude = π/2 − tilt, azimuth = atan2(ty, tx).
    /// </summary>
    public static (double Altitude, double Azimuth) Tilt(double xDeg, double yDeg)
    {
        // Clamping short of ±90° keeps tan finite.
        var tx = Math.Tan(Math.Clamp(xDeg, -89.9, 89.9) * Math.PI / 180);
        var ty = Math.Tan(Math.Clamp(yDeg, -89.9, 89.9) * Math.PI / 180);
        // For example, x = y = 45° gives tx = ty = 1, tilt = atan(√2) ≈ 54.7°, altitude ≈ 35.3°
        // and azimuth 45°.
        var tilt = Math.Atan(Math.Sqrt(tx * tx + ty * ty));
        // An upright pen has no lean direction, so azimuth is pinned to 0 rather than taken from
        // atan2 of near-zero values.
        var azimuth = tilt < 1e-9 ? 0 : Math.Atan2(ty, tx);
        return (Math.PI / 2 - tilt, azimuth);
    }

    /// <summary>Recolouring keeps the stroke's kind: a pen stroke keeps its full opacity, a
    /// highlighter keeps its translucency — only the RGB comes from the swatch.</summary>
    public static uint Recolor(uint rgb, bool highlighter) => InkTool.Pack(rgb, highlighter ? InkTool.HighlighterAlpha : 1);

    /// <summary>The ids among <paramref name="selected"/> whose stroke is a highlighter
    /// when <paramref name="highlighter"/> is true, a pen otherwise.</summary>
    public static List<string> OfKind(IEnumerable<InkStroke> strokes, IReadOnlySet<string> selected, bool highlighter) =>
        strokes.Where(s => selected.Contains(s.Id) && s.Highlighter == highlighter).Select(s => s.Id).ToList();

    /// <summary>The selection's overall bounding rectangle across the selected ids only.
    /// Absent for an empty selection.</summary>
    public static (float MinX, float MinY, float MaxX, float MaxY)? Frame(IEnumerable<InkStroke> strokes, IReadOnlySet<string> selected)
    {
        // These are inverted sentinels. With no matching stroke, min stays above max and the
        // result is null.
        float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
        // Selected ids with no stroke in the sequence are skipped.
        foreach (var stroke in strokes.Where(s => selected.Contains(s.Id)))
        {
            minX = Math.Min(minX, stroke.MinX);
            minY = Math.Min(minY, stroke.MinY);
            maxX = Math.Max(maxX, stroke.MaxX);
            maxY = Math.Max(maxY, stroke.MaxY);
        }

        // Only X is compared, so a stroke whose MinX equals MaxX still yields a frame.
        return minX > maxX ? null : (minX, minY, maxX, maxY);
    }

    /// <summary>A pure translation: unit scale and zero shear.</summary>
    public static bool IsMoveOnly(float[] m) =>
        m.Length >= 6 && Math.Abs(m[0] - 1) < 1e-6 && Math.Abs(m[3] - 1) < 1e-6 && Math.Abs(m[1]) < 1e-6 && Math.Abs(m[2]) < 1e-6;
}
