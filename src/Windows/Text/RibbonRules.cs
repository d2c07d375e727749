using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalrivio.Windows.Text;

/// <summary>One ribbon button's shape, for sizing. A word label widens the button; a bare icon is square;
/// a menu-opener adds the dropdown chevron.</summary>
public sealed record RibbonShape(bool Block, bool Bar, bool Menu, string? Word);

/// <summary>One group's buttons plus whether it belongs to an open special context.</summary>
public sealed record RibbonGroupShape(IReadOnlyList<RibbonShape> Items, bool Context);

/// <summary>The dimensions the estimate is built from, so a caller can log exactly what went into a decision.</summary>
public readonly record struct RibbonSizing(double MinWidth, double Pad, double Icon, double Block, double Height);

/// <summary>
/// The ribbon's width estimate and tightening rule, kept out of the window so the frame measures rather than
/// guesses.
/// </summary>
public static class RibbonRules
{
    /// <summary>The base dimensions for the small or normal ribbon, trimmed by the tightening level.</summary>
    public static RibbonSizing Sizing(bool small, RibbonTight t)
    {
        var s = small
            ? new RibbonSizing(MinWidth: 25, Pad: 3, Icon: 16, Block: 84, Height: 30)
            : new RibbonSizing(MinWidth: 36, Pad: 8, Icon: 18, Block: 124, Height: 36);
        // Snug and Tight only lower the base limits and never raise them; Tightest replaces every
        // size except Height.
        return t switch
        {
            RibbonTight.Snug    => s with { MinWidth = Math.Min(s.MinWidth, 32), Pad = Math.Min(s.Pad, 5)  },
            RibbonTight.Tight   => s with { MinWidth = Math.Min(s.MinWidth, 28), Pad = Math.Min(s.Pad, 3)  },
            RibbonTight.Tightest => s with { MinWidth = 21, Pad = 1, Icon = 16, Block = 64 },
            _ => s,
        };
    }

    /// <summary>The tightening an open special context starts from, by width; none without a context.</summary>
    public static RibbonTight ForContext(double width, bool context)
        => context ? (width <= 1023 ? RibbonTight.Tightest : width < 1280 ? RibbonTight.Tight : width < 1440 ? RibbonTight.Snug : RibbonTight.None) : RibbonTight.None;

    /// <summary>
    /// Whether a button keeps its word label. Full only, and with a context open only for the context's own
    /// group or from 1600 wide.
    /// </summary>
    public static bool Words(bool full, double width, bool anyContext, bool contextGroup)
        => full && (!anyContext || contextGroup || width >= 1600);

    /// <summary>
    /// The whole strip's width in DIPs: every group on the left plus the fixed cluster on the right.
    /// </summary>
    public static double Estimate(IReadOnlyList<RibbonGroupShape> left, IReadOnlyList<RibbonShape> right,
                                  bool full, bool small, double width, RibbonTight t)
    {
        var s = Sizing(small, t);
        int gap = small ? 0 : 2;

        // With a context open, the other groups keep their words only where Words allows it.
        bool anyContext = left.Any(g => g.Context);

        double BtnW(RibbonShape b, bool words)
        {
            if (b.Block) return s.Block + (small ? 2 : 4);
            var w = b.Bar ? 16 : s.Icon;
            // Each character of the word counts as 7.2 DIPs plus 6 of spacing, so "Paste" adds 42
            // and a normal button becomes 18+42+16=76.
            if (words && b.Word != null) w += 6 + b.Word.Length * 7.2;
            // The chevron adds 12 next to a word in full mode, 14 next to a word otherwise, and 10
            // with no word.
            if (b.Menu) w += (b.Word != null && !full ? 14 : 12) - (b.Word != null ? 0 : 2);
            // MinWidth is a floor, so with padding included a bare 16 DIP icon never comes out
            // narrower than 36 in normal sizing.
            return Math.Max(s.MinWidth, w + 2 * s.Pad);
        }
        double GroupW(IReadOnlyList<RibbonShape> items, bool words)
            => items.Sum(b => BtnW(b, words)) + gap * Math.Max(0, items.Count - 1);

        double total = full ? 22 : small ? 10 : 22;
        for (int i = 0; i < left.Count; i++)
        {
            // Separator between groups; none is added before the first.
            if (i > 0) total += full ? 13 : 11;
            total += GroupW(left[i].Items, Words(full, width, anyContext, left[i].Context));
            // An open context group gets extra frame width, less when the ribbon is at Tightest.
            if (left[i].Context) total += t == RibbonTight.Tightest ? 4 : 8;
        }
        if (right.Count > 0) total += 8 + GroupW(right, Words(full, width, anyContext, false));
        total += 28 + (small ? 2 : 8);
        return total;
    }

    /// <summary>
    /// Picks the tightening level: the least, from where an open context starts, at which the estimate fits
    /// the width.
    /// </summary>
    public static RibbonTight Fit(IReadOnlyList<RibbonGroupShape> left, IReadOnlyList<RibbonShape> right,
                                  bool full, bool small, double width)
    {
        // A width of zero or below means no measurement yet, so no tightening is applied.
        if (width <= 0) return RibbonTight.None;
        var t = ForContext(width, left.Any(g => g.Context));
        while (t < RibbonTight.Tightest && Estimate(left, right, full, small, width, t) > width) t++;
        return t;
    }
}
