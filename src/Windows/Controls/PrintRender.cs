/*
 * Lays out a print job's documents as measured drawing items and paginates them into sheet-sized
 * slices, then draws each sheet with Win2D and saves it as a JPEG. Each block becomes an Item that
 * records its height, its collapsing gaps above and below, and a closure that draws it at a given
 * origin; container blocks such as quotes, callouts, table cells and multi-box rows nest items
 * through Stack. RenderAsync loads images first, builds every item while _made collects the text
 * layouts it creates, paginates, draws, and finally disposes what was collected.
 * ImageDataUrisAsync reuses the same image loading to produce PNG data URIs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices.WindowsRuntime;
using System.Threading.Tasks;
using Microsoft.Graphics.Canvas;
using Microsoft.Graphics.Canvas.Geometry;
using Microsoft.Graphics.Canvas.Text;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using Jalrivio.Windows.Views;
using UI = Windows.UI;

namespace Jalrivio.Windows.Controls;

/// Draws a PrintJob onto Win2D canvases and returns one image per sheet.
internal static partial class PrintRender
{
    /// <summary>
    /// One rendered sheet: the encoded JPEG bytes plus the pixel size, which is the sheet size in
    /// DIPs times the render scale.
    /// </summary>
    public sealed record SheetImage(byte[] Jpeg, int PixelWidth, int PixelHeight);

    /// <summary>
    /// A measured, positioned-later piece of content. Drawing is deferred to Draw, which receives
    /// the session and the item's top-left corner, so the same item can be placed on any sheet.
    /// </summary>
    private sealed class Item
    {
        /// <summary>
        /// Height in DIPs that the item occupies; pagination and Stack advance by exactly this
        /// amount.
        /// </summary>
        public float H;
        /// <summary>
        /// Space wanted before the item. Neighbouring gaps collapse: the space used is the larger
        /// of the previous item's Below and this item's Above, never their sum.
        /// </summary>
        public float Above;
        public float Below;
        /// <summary>
        /// Defaults to drawing nothing, so an item built without a Draw only takes up space.
        /// </summary>
        public Action<CanvasDrawingSession, float, float> Draw = (_, _, _) => { };
    }

    // ---- Single source of truth --------------------------------------------------------

    public const double SideMargin = 60.47;
    /// <summary>
    /// Margins are in DIPs; content width is the sheet width minus two side margins, and content
    /// height is the sheet height minus top and bottom margins.
    /// </summary>
    public const double TopMargin = 60.47;
    public const double BottomMargin = 68.03;
    /// <summary>
    /// Base body font size; Body uses it with a 1.5 line factor, giving a pitch of about 22.
    /// </summary>
    private const double Em = 14.667;

    private static readonly global::Windows.UI.Color Ink = Hex("#111111");
    private static readonly global::Windows.UI.Color Muted = Hex("#666666");
    private static readonly global::Windows.UI.Color Border = Hex("#d4d4d8");
    private static readonly global::Windows.UI.Color CellBorder = Hex("#c8c8cd");

    private static readonly global::Windows.UI.Color CodeBg = Hex("#f6f6f7");
    private static readonly global::Windows.UI.Color HeadBg = Hex("#f3f3f5");
    private static readonly global::Windows.UI.Color Link = Hex("#1d4ed8");
    private static readonly global::Windows.UI.Color Check = Hex("#555555");
    private static readonly global::Windows.UI.Color Footer = Hex("#777777");
    private static readonly global::Windows.UI.Color White = Hex("#ffffff");

    /// <summary>
    /// Cached monospace family name, filled on first use of MonoFamily.
    /// </summary>
    private static string? _mono;
    /// <summary>
    /// Collects every text layout created while items are built so RenderAsync can dispose them
    /// after drawing. It is thread-static and set only around the synchronous item-building step,
    /// so layouts made at other times (such as the page footer) are not collected and must be
    /// disposed by their creator.
    /// </summary>
    [ThreadStatic] private static List<IDisposable>? _made;

    // ---- Formats -----------------------------------------------------------------------

    private sealed record Ctx(double Size, double Line, int Weight = 400, bool Muted = false)
    {
        /// <summary>
        /// Distance between baselines. For Body, 14.667 × 1.5 ≈ 22.0.
        /// </summary>
        public double Pitch => Size * Line;
    }

    private static readonly Ctx Body = new(Em, 1.5);
    /// <summary>
    /// Horizontal step in DIPs for each indent level, also used as the gutter between side-by-side
    /// boxes.
    /// </summary>
    private const float Step = 24f;

    internal static global::Windows.UI.Color Hex(string h)
    {
        // Expects at least six hex digits after the optional leading '#'; only the first six are
        // read and alpha is always opaque.
        h = h.TrimStart('#');
        return UI.Color.FromArgb(0xFF,
            Convert.ToByte(h[..2], 16), Convert.ToByte(h[2..4], 16), Convert.ToByte(h[4..6], 16));
    }

    /// <summary>
    /// The first result is cached, including the Consolas fallback chosen when the font query
    /// throws, so later calls never query again.
    /// </summary>
    private static string MonoFamily => _mono ?? (_mono = PickMono());

    /// Prefers Cascadia Mono when it is installed and falls back to Consolas.
    private static string PickMono()
    {
        const string want = "Cascadia Mono";
        try
        {
            if (CanvasTextFormat.GetSystemFontFamilies().Contains(want)) return want;
        }
        catch
        {
            /* no device yet; the caller renders inside a session later */
        }
        return "Consolas";
    }

    /// Baseline that centres the font's box inside the line pitch, with separate metrics
    /// for the monospace and the proportional family.
    private static double Baseline(double pitch, double size, bool mono)
    {
        // a and b are the ascent and descent as fractions of the font size for each family. Worked
        // for Body with the proportional font: (22 − 1.33 × 14.667) / 2 + 1.079 × 14.667 ≈ 1.25 +
        // 15.83 ≈ 17.07 from the line top.
        double a = mono ? 1.0 : 1.079, b = mono ? 0.300 : 0.251;
        return (pitch - (a + b) * size) / 2 + a * size;
    }

    /// <summary>
    /// Builds a format whose lines are spaced uniformly at the given pitch, so every line in a
    /// layout has the same height regardless of mixed sizes or emoji. The caller owns the returned
    /// format; Layout disposes it.
    /// </summary>
    private static CanvasTextFormat Format(double size, double pitch, int weight,
        bool mono = false, bool wrap = true) => new()
        {
            FontFamily = mono ? MonoFamily : "Segoe UI",
            FontSize = (float)size,
            FontWeight = new global::Windows.UI.Text.FontWeight((ushort)weight),
            WordWrapping = wrap ? CanvasWordWrapping.Wrap : CanvasWordWrapping.NoWrap,
            LineSpacingMode = CanvasLineSpacingMode.Uniform,
            LineSpacing = (float)pitch,
            LineSpacingBaseline = (float)Baseline(pitch, size, mono),
            HorizontalAlignment = CanvasHorizontalAlignment.Left,
            VerticalAlignment = CanvasVerticalAlignment.Top,
            TrimmingGranularity = CanvasTextTrimmingGranularity.None,
            Options = CanvasDrawTextOptions.EnableColorFont,
        };

    /// <summary>
    /// Null gives the default ink. A seven-character "#rrggbb" string is parsed directly; any other
    /// name is looked up in TextColors, falling back to Ink when that lookup yields nothing.
    /// </summary>
    private static UI.Color NamedText(string? name) => name is null
        ? Ink
        : name.StartsWith('#') && name.Length == 7
            ? Hex(name)
            : Text.TextColors.Text(name, false) is { } c ? Hex(c) : Ink;

    /// <summary>
    /// Unlike NamedText there is no null fallback here: a name that is not "#rrggbb" is passed to
    /// the highlight lookup and its result goes straight to Hex.
    /// </summary>
    private static UI.Color NamedHighlight(string name) => name.StartsWith('#') && name.Length == 7
        ? Hex(name)
        : Hex(Text.TextColors.Highlight(name, false));

    // ---- Text layouts ------------------------------------------------------------------

    /// One layout of mixed runs: each span gets its own formatting and background fills.
    private static Run MakeRun(IReadOnlyList<PSpan> spans, Ctx cx, float w, bool bold = false,
        bool strikeAll = false, bool italicAll = false, double? size = null, double? pitch = null)
    {
        // Explicit size and pitch override the context, letting callers reuse a context's weight
        // with different metrics.
        double size0 = size ?? cx.Size, pitch0 = pitch ?? cx.Pitch;
        string text = string.Concat(spans.Select(s => s.Text));
        // All spans share one layout so wrapping runs across span boundaries. Width is at least 10
        // to keep the layout valid when the column is very narrow.
        var l = Track(Layout(text, Format(size0, pitch0, bold ? Math.Max(cx.Weight, 700) : cx.Weight), Math.Max(10, w)))!;
        var run = new Run { Layout = l };
        // i is the character offset of the current span within the concatenated text; formatting
        // ranges are applied as (i, n).
        int i = 0;
        foreach (var s in spans)
        {
            int n = s.Text.Length;
            if (n > 0)
            {
                // Per-span bold is skipped when the whole run is already bold or the context
                // weight is 700 or more, so headings are not re-weighted span by span.
                if (s.Bold && cx.Weight < 700 && !bold) l.SetFontWeight(i, n, new global::Windows.UI.Text.FontWeight(700));
                if (s.Italic) l.SetFontStyle(i, n, global::Windows.UI.Text.FontStyle.Italic);
                if (s.Underline || s.Href != null) l.SetUnderline(i, n, true);
                if (s.Strike) l.SetStrikethrough(i, n, true);
                // A link gets the link colour, but an explicit span colour is set afterwards and
                // wins over it.
                if (s.Href != null) l.SetColor(i, n, Link);
                if (s.Color != null) l.SetColor(i, n, NamedText(s.Color));
                if (s.Code)
                {
                    l.SetFontFamily(i, n, MonoFamily);
                    // Code spans are set 12% smaller than the surrounding text and get a
                    // background fill.
                    l.SetFontSize(i, n, (float)(size0 * 0.88));
                    run.Fills.Add((i, n, CodeBg));
                }
                if (s.Highlight != null) run.Fills.Add((i, n, NamedHighlight(s.Highlight)));
            }
            i += n;
        }
        // Whole-run italic and strike are applied after the span loop and cover every character;
        // the length check skips empty text.
        if (italicAll && text.Length > 0) l.SetFontStyle(0, text.Length, global::Windows.UI.Text.FontStyle.Italic);
        if (strikeAll && text.Length > 0) l.SetStrikethrough(0, text.Length, true);
        return run;
    }

    /// <summary>
    /// A single-format layout with no span formatting. Defaults to no wrapping and a very wide box,
    /// so the layout width equals the text's natural width.
    /// </summary>
    private static Run Plain(string text, double size, double pitch, int weight = 400,
        float w = 10000, bool mono = false, bool wrap = false) =>
        new() { Layout = Track(Layout(text, Format(size, pitch, weight, mono, wrap), w))! };

    private static CanvasTextLayout? Track(CanvasTextLayout? l)
    {
        // Adds the layout to the collection only while _made is set; otherwise the caller is
        // responsible for disposal.
        _made?.Add(l!);
        return l;
    }

    private sealed class Run
    {
        public CanvasTextLayout Layout = null!;
        /// <summary>
        /// Background ranges drawn behind the text: code spans and highlights, in span order.
        /// </summary>
        public List<(int Start, int Length, UI.Color Color)> Fills = [];

        public float W => (float)Layout.LayoutBounds.Width;

        /// <summary>
        /// At least one pitch tall, so an empty run still reserves a full line.
        /// </summary>
        public float H(double pitch) => (float)Math.Max(pitch, Layout.LayoutBounds.Height);

        public void Draw(CanvasDrawingSession ds, float x, float y, UI.Color c)
        {
            // Fills are drawn before the text so glyphs sit on top of their backgrounds. Each
            // range may wrap over several lines, so one rectangle is drawn per character region.
            foreach (var (start, len, col) in Fills)
                foreach (var region in Layout.GetCharacterRegions(start, len))
                    ds.FillRectangle((float)(x + region.LayoutBounds.X), (float)(y + region.LayoutBounds.Y),
                        (float)region.LayoutBounds.Width, (float)region.LayoutBounds.Height, col);
            ds.DrawTextLayout(Layout, x, y, c);
        }
    }

    /// Caller disposes the result.
    private static CanvasTextLayout Layout(string text, CanvasTextFormat format, double w)
    {
        // The format is disposed once the layout exists; the layout height is unbounded so it
        // never truncates, and its measured bounds give the real height.
        using (format)
            return new(CanvasDevice.GetSharedDevice(), text, format, (float)w, float.MaxValue);
    }

    // ---- Blocks ------------------------------------------------------------------------

    private sealed class Lay
    {
        /// <summary>
        /// Loaded bitmaps keyed by image source. A null value marks an image that failed or did not
        /// arrive in time; block rendering shows a placeholder for it.
        /// </summary>
        public Dictionary<string, CanvasBitmap?> Images = [];
    }

    /// <summary>
    /// Flattens blocks into items in order. Tables may contribute several items, one per row band.
    /// </summary>
    private static List<Item> Items(Lay lay, IReadOnlyList<PBlock> blocks, float w, Ctx cx)
    {
        var items = new List<Item>();
        foreach (var b in blocks) items.AddRange(One(lay, b, w, cx));
        return items;
    }

    private static IEnumerable<Item> One(Lay lay, PBlock b, float w, Ctx cx)
    {
        // Indent is measured in steps of 24; the remaining width never drops below 40, even for
        // deep indents in narrow columns.
        float left = b.Indent * Step;
        float avail = Math.Max(40, w - left);
        // A block type not listed here produces no item.
        switch (b)
        {
            case PText t:
                yield return TextItem(t, left, avail, cx);
                break;

            case PTask k:
                yield return TaskItem(k, left, avail, cx);
                break;

            case PCode c:
                yield return CodeItem(c, left, avail, cx);
                break;

            case PRule:
                {
                    // A horizontal rule takes 1 DIP of height with generous gaps; the line is
                    // drawn at half a pixel so the 1-wide stroke lands on whole pixels.
                    float gap = (float)(cx.Size * 1.4);
                    yield return new Item
                    {
                        H = 1, Above = gap, Below = gap,
                        Draw = (ds, x, y) => ds.DrawLine(x + left, y + 0.5f, x + left + avail, y + 0.5f, Border),
                    };
                    break;
                }

            case PImage im:
                yield return ImageItem(lay, im, left, avail, cx);
                break;

            case PFile f:
                yield return FileItem(f, left, avail, cx);
                break;

            case PQuote q:
                yield return QuoteItem(lay, q, left, avail, cx);
                break;

            case PCallout co:
                yield return CalloutItem(lay, co, left, avail, cx);
                break;

            case PTable tb:
                foreach (var it in TableItems(lay, tb, left, avail, cx)) yield return it;
                break;
        }
    }

    /// <summary>
    /// Default gap of 40% of the font size, about 5.9 DIPs for body text.
    /// </summary>
    private static float Gap(Ctx cx) => (float)(cx.Size * 0.4);

    private static void DrawBox(CanvasDrawingSession ds, float x, float y, float s, bool done, bool round)
    {
        // Round boxes are used for tasks and square ones for checked text lines. A ticked box is
        // filled and gets a white check mark; an open box is outlined, inset by half the stroke so
        // it stays inside s × s.
        if (round)
        {
            if (done) ds.FillCircle(x + s / 2, y + s / 2, s / 2, Check);
            else ds.DrawCircle(x + s / 2, y + s / 2, s / 2 - 0.5f, Check, 1.06f);
        }
        else if (done)
        {
            ds.FillRoundedRectangle(x, y, s, s, 2, 2, Check);
        }
        else
        {
            ds.DrawRoundedRectangle(x + 0.5f, y + 0.5f, s - 1, s - 1, 2, 2, Check, 1.06f);
        }
        if (done)
        {
            ds.DrawLine(x + s * 0.27f, y + s * 0.52f, x + s * 0.44f, y + s * 0.7f, White, 1.4f);
            ds.DrawLine(x + s * 0.44f, y + s * 0.7f, x + s * 0.76f, y + s * 0.32f, White, 1.4f);
        }
    }

    /// <summary>
    /// A paragraph or heading, with its list marker or check box in a 17-wide gutter. Headings
    /// are bold and larger, with more room around them; a ticked line is struck through.
    /// </summary>
    private static Item TextItem(PText t, float left, float avail, Ctx cx)
    {
        // Headings scale the context size and force weight 700; other kinds keep the context
        // unchanged, including its muted flag.
        var hx = t.Kind switch
        {
            PKind.H1 => cx with { Size = cx.Size * 1.75, Line = 1.3, Weight = 700 },
            PKind.H2 => cx with { Size = cx.Size * 1.35, Line = 1.35, Weight = 700 },
            PKind.H3 => cx with { Size = cx.Size * 1.12, Line = 1.5, Weight = 700 },
            _ => cx,
        };
        // 17 DIPs of gutter hold a marker or check box; the text is narrowed by the same amount.
        float lead = t.Marker != null || t.Check != null ? 17 : 0;
        var run = MakeRun(t.Spans, hx, avail - lead, strikeAll: t.Check == true);
        // A check box replaces the list marker: when Check is set, any marker text is not drawn.
        var marker = t.Check == null && t.Marker is { } m ? Plain(m, hx.Size, hx.Pitch, hx.Weight) : null;
        // Headings get 10 DIPs of space around them, paragraphs 3.8; collapsing means two
        // paragraphs are 3.8 apart.
        float gap = t.Kind == PKind.Paragraph ? 3.8f : 10f;
        var ink = hx.Muted || t.Check == true ? Muted : Ink;
        return new Item
        {
            H = run.H(hx.Pitch), Above = gap, Below = gap,
            Draw = (ds, x, y) =>
            {
                // The 11-wide box is centred on the first line. With body pitch 22, it sits (22 −
                // 11) / 2 + 1 = 6.5 DIPs below the line top.
                if (t.Check is bool done) DrawBox(ds, x + left, y + (float)((hx.Pitch - 11) / 2) + 1, 11, done, round: false);
                else marker?.Draw(ds, x + left, y, ink);
                run.Draw(ds, x + left + lead, y, ink);
            },
        };
    }

    private static Item TaskItem(PTask k, float left, float avail, Ctx cx)
    {
        // The 17-wide gutter holds the round check box.
        float box = avail - 17;
        // A missing task shows a fixed label and is never struck through or ticked, whatever its
        // Done flag says.
        string title = k.Missing ? "Task not available" : k.Title.Length == 0 ? "Untitled task" : k.Title;
        var run = MakeRun([new PSpan(title)], cx, box, strikeAll: k.Done && !k.Missing);
        double metaSize = cx.Size * 0.773;
        var meta = k.Meta.Length == 0 || k.Missing ? null : Plain(k.Meta, metaSize, metaSize * 1.5);
        bool oneLine = run.Layout.LineMetrics.Length <= 1;
        // Meta text goes on the same line, 8 DIPs after the title, only when the title fits on one
        // line and both fit. Example: box 400, title 250 and meta 120 give 250 + 8 + 120 = 378, so
        // it sits beside; otherwise it goes below and adds one meta line to the height.
        bool side = meta != null && oneLine && run.W + 8 + meta.W <= box;
        float h = run.H(cx.Pitch) + (meta != null && !side ? (float)(metaSize * 1.5) : 0);
        float gap = 3.8f;
        return new Item
        {
            H = h, Above = gap, Below = gap,
            Draw = (ds, x, y) =>
            {
                DrawBox(ds, x + left, y + (float)((cx.Pitch - 11) / 2) + 1, 11, k.Done && !k.Missing, round: true);
                float tx = x + left + 17;
                run.Draw(ds, tx, y, k.Done || k.Missing ? Muted : Ink);
                if (meta != null)
                {
                    // Beside the title, the meta line is vertically centred in the first title
                    // line, since its pitch is smaller.
                    if (side) ds.DrawTextLayout(meta.Layout, tx + run.W + 8,
                        y + (float)((cx.Pitch - metaSize * 1.5) / 2), Muted);
                    else ds.DrawTextLayout(meta.Layout, tx, y + run.H(cx.Pitch), Muted);
                }
            },
        };
    }

    private static Item CodeItem(PCode c, float left, float avail, Ctx cx)
    {
        // Code text is about 11.3 DIPs with a pitch of 17. The 22.6 width reduction and 18.8
        // height addition are the inner padding of 11.3 per side horizontally and 9.4 per side
        // vertically, matching where the text is drawn.
        double size = cx.Size * 0.773;
        var run = Plain(c.Text.TrimEnd('\n'), size, size * 1.5, mono: true, w: avail - 22.6f, wrap: true);
        float h = run.H(size * 1.5) + 18.8f;
        float gap = Gap(cx) * 1.5f;
        return new Item
        {
            H = h, Above = gap, Below = gap,
            Draw = (ds, x, y) =>
            {
                ds.FillRoundedRectangle(x + left, y, avail, h, 3, 3, CodeBg);
                ds.DrawRoundedRectangle(x + left + 0.4f, y + 0.4f, avail - 0.8f, h - 0.8f, 3, 3, Border, 0.8f);
                ds.DrawTextLayout(run.Layout, x + left + 11 + 0.3f, y + 8 + 1.4f, Ink);
            },
        };
    }

    private static Item ImageItem(Lay lay, PImage im, float left, float avail, Ctx cx)
    {
        // A source absent from the dictionary and one stored as null both give the placeholder.
        lay.Images.TryGetValue(im.Src, out var bmp);
        float gap = Gap(cx);
        if (bmp is null)
        {
            // Placeholder: a fixed 56-high box with the alt text, or just "[Image]" when there is
            // none, centred vertically.
            string label = im.Alt is { Length: > 0 } ? "[Image] " + im.Alt : "[Image]";
            var t = Plain(label, cx.Size * 0.9, cx.Size * 1.4, w: avail - 20);
            return new Item
            {
                H = 56, Above = gap, Below = gap,
                Draw = (ds, x, y) =>
                {
                    ds.FillRoundedRectangle(x + left, y, avail, 56, 4, 4, CodeBg);
                    ds.DrawTextLayout(t.Layout, x + left + 10, y + (56 - t.H(cx.Size * 1.4)) / 2, Muted);
                },
            };
        }
        double pw = bmp.Size.Width, ph = bmp.Size.Height;
        // Editor images carry a stored width; honour it rather than always filling the column.
        double want = im.Width > 0 ? im.Width : pw;
        // Width is capped at the column and height keeps the aspect ratio; the Max(1, …) guards
        // stop a zero size from dividing by zero or producing a zero-height item. Example: a 1200
        // × 800 bitmap with no stored width in a 500 column is drawn 500 × 333.3.
        double w = Math.Min(want, avail), h = Math.Max(1, w * ph / Math.Max(1, pw));
        return new Item { H = (float)h, Above = gap, Below = gap, Draw = (ds, x, y) => ds.DrawImage(bmp, new(x + left, y, w, h)) };
    }

    private static Item FileItem(PFile f, float left, float avail, Ctx cx)
    {
        // A bordered one-item box: 10 DIPs of horizontal padding each side, 5 above and below the
        // text.
        var run = Plain("📎 " + f.Name, cx.Size, cx.Pitch, w: avail - 20, wrap: true);
        float h = run.H(cx.Pitch) + 10;
        float gap = (float)(cx.Size * 0.4);
        return new Item
        {
            H = h, Above = gap, Below = gap,
            Draw = (ds, x, y) =>
            {
                ds.DrawRoundedRectangle(x + left + 0.4f, y + 0.4f, avail - 0.8f, h - 0.8f, 4, 4, Border, 0.8f);
                ds.DrawTextLayout(run.Layout, x + left + 10, y + 5, Link);
            },
        };
    }

    /// <summary>
    /// Places items one under another with collapsed gaps, ignoring the first item's Above and the
    /// last item's Below; the stack's own gaps are outerGap. Offsets are computed once here, so
    /// Draw only adds the origin. Example: heights 22 and 22 with Below 3.8 and Above 10 give
    /// offsets 0 and 32, total height 54.
    /// </summary>
    private static Item Stack(List<Item> items, float outerGap = 0)
    {
        var ys = new List<float>();
        float y = 0, prevGap = 0;
        for (int i = 0; i < items.Count; i++)
        {
            float gap = i == 0 ? 0 : Math.Max(prevGap, items[i].Above);
            y += gap;
            ys.Add(y);
            y += items[i].H;
            prevGap = items[i].Below;
        }
        return new Item
        {
            H = y, Above = outerGap, Below = outerGap,
            Draw = (ds, x, y0) => { for (int i = 0; i < items.Count; i++) items[i].Draw(ds, x, y0 + ys[i]); },
        };
    }

    private static Item QuoteItem(Lay lay, PQuote q, float left, float avail, Ctx cx)
    {
        // The quote's content is drawn 19 DIPs right of its edge; the bar is 3 wide and as tall as
        // the content.
        var inner = Stack(Items(lay, q.Blocks, avail - 19f, cx));
        float gap = (float)(cx.Size * 0.6);
        return new Item
        {
            H = inner.H, Above = gap, Below = gap,
            Draw = (ds, x, y) =>
            {
                ds.FillRectangle(x + left, y, 3, inner.H, Border);
                inner.Draw(ds, x + left + 19f, y);
            },
        };
    }

    private static Item CalloutItem(Lay lay, PCallout co, float left, float avail, Ctx cx)
    {
        // Content width loses the 22.6 side padding and a 28-wide emoji column. The box is at
        // least one line tall plus 18.8 of padding, so an empty callout still shows its emoji.
        var inner = Stack(Items(lay, co.Blocks, avail - 22.6f - 28f, cx));
        float h = Math.Max(inner.H, (float)cx.Pitch) + 18.8f;
        // The emoji layout is made directly rather than through Plain, so it is tracked here
        // explicitly.
        var em = Track(Layout(co.Emoji, Format(cx.Size, cx.Pitch, 400, wrap: false), 60))!;
        float gap = (float)(cx.Size * 0.6);
        return new Item
        {
            H = h, Above = gap, Below = gap,
            Draw = (ds, x, y) =>
            {
                ds.DrawRoundedRectangle(x + left + 0.4f, y + 0.4f, avail - 0.8f, h - 0.8f, 7.5f, 7.5f, Border, 0.8f);
                ds.DrawTextLayout(em, x + left + 11.3f, y + 9.4f, Ink);
                inner.Draw(ds, x + left + 11.3f + 28f, y + 9.4f);
            },
        };
    }

    // ---- Tables ------------------------------------------------------------------------

    /// Yields one item per band of rows that row spans keep together, so a table can break
    /// across sheets between rows.
    private static IEnumerable<Item> TableItems(Lay lay, PTable t, float left, float avail, Ctx cx)
    {
        // Cells use about 91% of the font size with tighter 1.35 line spacing, keeping the parent
        // weight.
        var cellCx = new Ctx(cx.Size * 0.909, 1.35, cx.Weight);
        int rows = t.Rows.Count;
        if (rows == 0) yield break;
        var spans = new List<(PCell Cell, int R, int C, int CS, int RS)>();
        var occupied = new HashSet<(int, int)>();
        int cols = 0;
        // Assigns each cell to a grid column the way HTML tables do: a cell takes the first column
        // in its row not already covered by a row span from above. Row spans are clamped so they
        // never extend past the last row, and spans below 1 count as 1.
        for (int r = 0; r < rows; r++)
        {
            int c = 0;
            foreach (var cell in t.Rows[r])
            {
                while (occupied.Contains((r, c))) c++;
                int cs = Math.Max(1, cell.ColSpan), rs = Math.Clamp(cell.RowSpan, 1, rows - r);
                spans.Add((cell, r, c, cs, rs));
                for (int dr = 0; dr < rs; dr++)
                    for (int dc = 0; dc < cs; dc++)
                        occupied.Add((r + dr, c + dc));
                c += cs;
                cols = Math.Max(cols, c);
            }
        }
        // A table whose rows are all empty produces no items.
        if (cols == 0) yield break;
        double[] weights = new double[cols];
        for (int i = 0; i < cols; i++) weights[i] = 4;
        // Column widths are proportional to weights. Each column starts at 4; a single-column cell
        // raises it to the length of its longest text block, capped at 36. Example: weights 4 and
        // 36 in a 400 width give columns of 40 and 360.
        foreach (var (cell, _, c, _, _) in spans.Where(p => p.CS == 1))
        {
            int longest = cell.Blocks.OfType<PText>().Select(x => x.Plain.Length).DefaultIfEmpty(0).Max();
            weights[c] = Math.Max(weights[c], Math.Min(36, longest));
        }
        double sum = weights.Sum();
        float avail2 = avail;
        float[] fracs = weights.Select(x => (float)(x / sum * avail2)).ToArray();
        var colX = new float[cols + 1];
        for (int i = 0; i < cols; i++) colX[i + 1] = colX[i] + fracs[i];

        // Cell stacks are built once at their column width and reused by every band.
        var stacks = new Dictionary<PCell, Item>();
        float[] rowH = new float[rows];
        foreach (var (cell, r, c, cs, rs) in spans)
        {
            // Inner cell width leaves 10.6 of horizontal padding, about 5.3 per side, and never
            // drops below 20.
            float innerW = colX[c + cs] - colX[c] - 10.6f;
            var cx2 = cell.Header ? cellCx with { Weight = 600 } : cellCx;
            var st = Stack(Items(lay, cell.Blocks, Math.Max(20, innerW), cx2));
            stacks[cell] = st;
            // A cell needs its content height, at least one cell line, plus 6.8 of vertical
            // padding. Only single-row cells set row heights in this pass.
            float want = Math.Max(st.H, (float)cellCx.Pitch) + 6.8f;
            if (rs == 1) rowH[r] = Math.Max(rowH[r], want);
        }
        // Row-spanning cells are handled after all row heights are known: if the spanned rows are
        // too short together, only the last spanned row grows by the shortfall.
        foreach (var (cell, r, _, _, rs) in spans.Where(p => p.RS > 1))
        {
            float want = Math.Max(stacks[cell].H, (float)cellCx.Pitch) + 6.8f;
            float have = Enumerable.Range(r, rs).Sum(j => rowH[j]);
            if (want > have) rowH[r + rs - 1] += want - have;
        }
        // A row with no single-row cells falls back to the height of one empty cell.
        for (int r = 0; r < rows; r++)
            if (rowH[r] == 0) rowH[r] = (float)cellCx.Pitch + 6.8f;

        // One item per row, widened until no row span crosses its lower edge.
        int r0 = 0;
        bool first = true;
        while (r0 < rows)
        {
            // A band starts with one row and is extended while any cell starting inside it spans
            // past its lower edge, so a row-spanning cell is never split between items. Example: a
            // cell in row 0 with row span 3 makes rows 0 to 2 one band.
            int end = r0 + 1;
            bool grow = true;
            while (grow)
            {
                grow = false;
                foreach (var s in spans.Where(p => p.R >= r0 && p.R < end && p.R + p.RS > end))
                {
                    end = s.R + s.RS;
                    grow = true;
                }
            }
            var band = spans.Where(p => p.R >= r0 && p.R < end).ToList();
            // offs holds the running top of each row, so a cell's position inside a band is its
            // row top minus the band's first row top.
            float total = Enumerable.Range(r0, end - r0).Sum(l => rowH[l]);
            float[] offs = new float[rows + 1];
            for (int l = 0; l < rows; l++) offs[l + 1] = offs[l] + rowH[l];
            int from = r0;
            bool hadAbove = first;
            bool last = end >= rows;
            yield return new Item
            {
                H = total,
                Above = hadAbove ? (float)(cx.Size * 0.8) : 0,
                Below = last ? (float)(cx.Size * 0.8) : 0,
                Draw = (ds, x, y) =>
                {
                    foreach (var s in band)
                    {
                        // from, band and the other per-band values are copied into locals so each
                        // Draw closure keeps its own band after the loop moves on.
                        float cx2 = x + left + colX[s.C], cy2 = y + offs[s.R] - offs[from];
                        float cw = colX[s.C + s.CS] - colX[s.C], ch = offs[s.R + s.RS] - offs[s.R];
                        if (s.Cell.Header) ds.FillRectangle(cx2, cy2, cw, ch, HeadBg);
                        ds.DrawRectangle(cx2 + 0.4f, cy2 + 0.4f, cw - 0.8f, ch - 0.8f, CellBorder, 0.8f);
                        // Cell content is drawn 5.3 DIPs right of and 3.4 DIPs below the cell
                        // corner, inside the border.
                        stacks[s.Cell].Draw(ds, cx2 + 5 + 0.3f, cy2 + 3 + 0.4f);
                    }
                },
            };
            r0 = end;
            first = false;
        }
    }

    // ---- Page frame --------------------------------------------------------------------

    private static Item Head(string title, string? icon, string? sub, float w)
    {
        double titleSize = 26.67;
        double titlePitch = titleSize * 1.2;
        // The page title is bold 26.67 with an optional icon before it, wrapping to the full
        // width.
        var t = Plain((icon is { Length: > 0 } ? icon + " " : "") + title, titleSize, titlePitch, 700, w, wrap: true);
        var s = string.IsNullOrEmpty(sub) ? null : Plain(sub!, 11.33, 17, w: w, wrap: true);
        float th = t.H(titlePitch);
        // Height covers the title, the optional subtitle with 5.7 spacing, 11.3 of space and the
        // 1-DIP rule at the bottom.
        float h = th + (s == null ? 0 : 5.7f + s.H(17)) + 11.3f + 1;
        return new Item
        {
            H = h, Below = 22.7f,
            Draw = (ds, x, y) =>
            {
                ds.DrawTextLayout(t.Layout, x, y, Ink);
                if (s != null) ds.DrawTextLayout(s.Layout, x, y + th + 5.7f, Muted);
                ds.DrawLine(x, y + h - 0.5f, x + w, y + h - 0.5f, Border, 0.8f);
            },
        };
    }

    /// <summary>
    /// A muted paragraph wrapped in a stack, used for empty-state messages.
    /// </summary>
    private static Item Note(string text, float w) => Stack([TextItem(new PText(PKind.Paragraph, [new PSpan(text)]),
        0, w, Body with { Muted = true })]);

    private static List<Item> PageItems(Lay lay, PrintPageDoc p, float w)
    {
        var items = new List<Item>();
        // A selection print without a title skips the header; otherwise the header is shown, with
        // the subtitle omitted for selections.
        if (!p.Selection || p.Title.Length > 0)
        {
            items.Add(Head(p.Title.Length == 0 ? "Untitled" : p.Title, p.Icon, p.Selection ? null : p.Sub, w));
        }
        // Boxes without a stored height get an estimated one from their blocks so PrintFlow can
        // group them into rows.
        var pg = p.Boxes.Select(b => new PGeom(b.Id, b.X, b.Y, b.W, b.Wide,
            b.H > 0 ? b.H : PrintFlow.EstimateHeight(b.Blocks))).ToList();
        var byId = p.Boxes.ToDictionary(b => b.Id);
        bool firstRow = true;
        foreach (var row in PrintFlow.Rows(pg, PrintFlow.PaperWidth))
        {
            List<Item> its;
            // A row with a single box contributes its items directly, so its content can break
            // across sheets item by item.
            if (row.Ids.Count == 1)
            {
                its = Items(lay, byId[row.Ids[0]].Blocks, w, Body);
            }
            else
            {
                // Side-by-side boxes share the width minus one 24-DIP gutter between each pair, in
                // the row's width fractions. Example: two boxes at 0.5 each in 600 give 288 each,
                // at x = 0 and 312. The row becomes one item as tall as its tallest column.
                float usable = w - Step * (row.Ids.Count - 1);
                var cols = row.Ids.Select((id, i) => Stack(Items(lay, byId[id].Blocks,
                    (float)(row.Widths[i] * usable), Body))).ToList();
                var xs = new List<float>();
                float x = 0;
                for (int i = 0; i < cols.Count; i++)
                {
                    xs.Add(x);
                    x += (float)(row.Widths[i] * usable) + Step;
                }
                its = [new Item { H = cols.Max(c => c.H), Draw = (ds, ox, oy) =>
                    { for (int i = 0; i < cols.Count; i++) cols[i].Draw(ds, ox + xs[i], oy); }}];
            }
            // Rows after the first are separated by at least 15.1 DIPs; a larger Above on the
            // row's first item is kept.
            if (its.Count > 0 && !firstRow) its[0].Above = Math.Max(its[0].Above, 15.1f);
            if (its.Count > 0) firstRow = false;
            items.AddRange(its);
        }
        if (p.Ink is { Count: > 0 })
        {
            // Ink strokes are fitted by their combined bounding box and scaled down to the content
            // width when wider, never enlarged.
            float minX = p.Ink.Min(s => s.MinX), minY = p.Ink.Min(s => s.MinY);
            float maxX = p.Ink.Max(s => s.MaxX), maxY = p.Ink.Max(s => s.MaxY);
            float scale = Math.Min(1, w / Math.Max(1, maxX - minX));
            float ih = Math.Max(1, (maxY - minY) * scale);
            items.Add(new Item { H = ih, Above = 11.3f, Draw = (ds, x, y) =>
            {
                var old = ds.Transform;
                // The transform moves the ink's top-left to the origin, scales it, then moves it
                // to the item position, composed with the existing transform; the old transform is
                // restored afterwards so later items are unaffected.
                ds.Transform = System.Numerics.Matrix3x2.CreateTranslation(-minX, -minY)
                    * System.Numerics.Matrix3x2.CreateScale(scale)
                    * System.Numerics.Matrix3x2.CreateTranslation(x, y) * old;
                foreach (var s in p.Ink)
                {
                    using var geo = InkGeometry.Build(ds, s.Ops);
                    ds.FillGeometry(geo, InkGeometry.Color(s.Color, false));
                }
                ds.Transform = old;
            }});
        }
        // The empty-page note appears only when there are neither boxes nor ink strokes.
        if (p.Boxes.Count == 0 && p.Ink is not { Count: > 0 })
            items.Add(Note("This page is empty.", w));
        return items;
    }

    /// Contents listing: a heading with a summary, then an indented tree of sections and pages.
    private static List<Item> ContentsItems(PrintContentsDoc d, float w)
    {
        var items = new List<Item>
        {
            Head(d.Root.Title.Length == 0 ? "Untitled" : d.Root.Title, null,
                PrintFormat.ContentsSummary(d.Root), w),
        };
        // Walks the tree depth-first, adding one item per node before its children, so the listing
        // reads in outline order.
        void Walk(IReadOnlyList<ContentsNode> nodes, int depth)
        {
            foreach (var n in nodes)
            {
                bool section = n.Kind != ContentsKind.Page;
                // Sections are bold at 15.33 with 7.5 above them; pages are 14. Each level indents
                // 28 DIPs, and pages without an icon lose 14 more of width for the bullet.
                double size = section ? 15.33 : 14;
                double pitch = size * 1.45;
                float left = depth * 28;
                var r = Plain((n.Icon is { Length: > 0 } ? n.Icon + " " : "")
                    + (n.Title.Length == 0 ? "Untitled" : n.Title),
                    size, pitch, section ? 700 : 400, w - left - (section ? 0 : 14), wrap: true);
                float h = r.H(pitch) + 2.3f;
                string? emoji = n.Icon;
                bool hasIcon = emoji is { Length: > 0 };
                // depth0 copies the depth for the Draw closure.
                int depth0 = depth;
                items.Add(new Item
                {
                    H = h,
                    Above = section ? 7.5f : 0,
                    Below = 0,
                    Draw = (ds, x, y) =>
                    {
                        // One vertical guide per ancestor level, at 12 DIPs into each 28-DIP
                        // indent. For sections the guide also starts 7.5 higher, covering the gap
                        // above.
                        for (int i = 0; i < depth0; i++)
                            ds.DrawLine(x + i * 28 + 12, y - (section ? 7.5f : 0), x + i * 28 + 12, y + h, Border, 0.7f);
                        if (!section && !hasIcon)
                            ds.FillCircle(x + left + 2.5f, y + h / 2, 2.4f, Muted);
                        // Pages without an icon are shifted 14 right to leave room for the bullet,
                        // and an untitled page is drawn muted.
                        ds.DrawTextLayout(r.Layout, x + left + (section || hasIcon ? 0 : 14), y + 1.15f,
                            n.Kind == ContentsKind.Page && n.Title.Length == 0 ? Muted : Ink);
                    },
                });
                Walk(n.Children, depth + 1);
            }
        }
        Walk(d.Root.Children, 0);
        // Only the root's direct children decide the empty message.
        if (d.Root.Children.Count == 0) items.Add(Note("Nothing in here yet.", w));
        return items;
    }

    // ---- Pagination + sheets -----------------------------------------------------------

    private sealed record Placement(Item Item, float Y, float Skip);

    /// <summary>
    /// Each document starts on a new sheet. Items are placed top-down with collapsed gaps; an item
    /// that does not fit in the remaining space moves to a fresh sheet unless it is already at the
    /// top, with 0.5 of tolerance for rounding.
    /// </summary>
    private static List<List<Placement>> Paginate(IReadOnlyList<List<Item>> docs, float contentH)
    {
        var sheets = new List<List<Placement>>();

        foreach (var items in docs)
        {
            sheets.Add([]);
            float y = 0, prevGap = 0;
            foreach (var it in items)
            {
                float gap = y == 0 ? 0 : Math.Max(prevGap, it.Above);
                // An item at the top of a sheet (y == 0) is never moved, which keeps an item
                // taller than a sheet from moving forever.
                if (y > 0 && y + gap + it.H > contentH + 0.5f)
                {
                    sheets.Add([]);
                    y = 0;
                    gap = 0;
                }
                y += gap;
                sheets[^1].Add(new(it, y, 0));
                // An item taller than the remaining space continues in full-height slices on the
                // following sheets, and the last sheet goes on below its tail.
                if (it.H > contentH - y + 0.5f)
                {
                    float used = contentH - y;
                    for (; it.H - used > 0.5f; used += contentH)
                        sheets.Add([new(it, 0, used)]);
                    y = it.H - (used - contentH);
                }
                else
                {
                    y += it.H;
                }
                prevGap = it.Below;
            }
        }
        return sheets;
    }

    /// Loads every image a job references, waiting up to ten seconds for each pending one.
    private static async Task<Lay> LoadImagesAsync(PrintJob job, INotesSource source)
    {
        var lay = new Lay();

        var wanted = PrintFlow.ImageSources(job).Where(s => s.Length > 0).ToList();
        var tasks = new List<Task>();
        foreach (string? src in wanted)
        {
            var tcs = new TaskCompletionSource();
            // The callback only completes the waiter; TrySetResult makes repeated or late calls
            // harmless.
            var entry = MediaCache.Request(source, src!, () => tcs.TrySetResult());
            if (entry.Bitmap is not null)
                lay.Images[src!] = entry.Bitmap;
            else if (entry.Failed)
                lay.Images[src!] = null;
            else
                tasks.Add(wait());

            async Task wait()
            {
                await Task.WhenAny(tcs.Task, Task.Delay(TimeSpan.FromSeconds(10)));
                // After waking, the cache is read again, so an image that is still not ready after
                // the timeout is stored as null and drawn as a placeholder.
                lay.Images[src!] = MediaCache.Peek(src!)?.Bitmap;
            }
        }
        if (tasks.Count > 0) await Task.WhenAll(tasks);
        return lay;
    }

    /// <summary>
    /// sheetW and sheetH are in DIPs; scale multiplies the 96 DPI base, so scale 2 renders at 192
    /// DPI and a 800-DIP-wide sheet becomes 1600 pixels.
    /// </summary>
    public static async Task<List<SheetImage>> RenderAsync(
        PrintJob job, INotesSource source, double sheetW, double sheetH, double scale = 2)
    {
        var lay = await LoadImagesAsync(job, source);
        var made = new List<IDisposable>();
        // Layouts collected during item building stay alive until every sheet is drawn and
        // encoded, because the Draw closures use them; they are disposed here even when rendering
        // throws.
        try { return await RenderSheetsAsync(job, lay, made, sheetW, sheetH, scale); }
        finally
        {
            foreach (var d in made)
                try { d.Dispose(); }
                catch (Exception) { /* one teardown fault must not strand the rest */ }
        }
    }

    private static async Task<List<SheetImage>> RenderSheetsAsync(
        PrintJob job, Lay lay, List<IDisposable> made,
        double sheetW, double sheetH, double scale)
    {
        float w = (float)(sheetW - 2 * SideMargin);
        float contentH = (float)(sheetH - TopMargin - BottomMargin);
        // _made is set only around item building, which runs synchronously before the first await,
        // so the thread-static list belongs to this call and is cleared before any await can move
        // to another thread.
        _made = made;
        List<List<Item>> docs;
        try
        {
            // Document kinds other than pages and contents listings produce an empty item list,
            // which still gets its own sheet.
            docs = job.Docs.Select(d => d switch
            {
                PrintPageDoc p => PageItems(lay, p, w),
                PrintContentsDoc c => ContentsItems(c, w),
                _ => new List<Item>(),
            }).ToList();
        }
        finally { _made = null; }

        var sheets = Paginate(docs, contentH);
        var device = CanvasDevice.GetSharedDevice();
        int pixW = (int)Math.Round(sheetW * scale), pixH = (int)Math.Round(sheetH * scale);
        var result = new List<SheetImage>();
        for (int sheet = 0; sheet < sheets.Count; sheet++)
        {
            // The render target is sized in DIPs with the DPI derived from scale, so all drawing
            // code works in DIPs.
            using var rt = new CanvasRenderTarget(device, (float)sheetW, (float)sheetH, (float)(96 * scale));
            using (var ds = rt.CreateDrawingSession())
            {
                ds.Clear(White);
                ds.TextAntialiasing = CanvasTextAntialiasing.Grayscale;
                // The clip rectangle is the content area; items drawn inside a layer with it
                // cannot spill into the margins.
                var clip = new global::Windows.Foundation.Rect(SideMargin, TopMargin, w, contentH);
                foreach (var pl in sheets[sheet])
                {
                    // Only items that run past the content area are clipped to it.
                    if (pl.Skip > 0 || pl.Item.H > contentH - pl.Y + 0.5f)
                    {
                        using var layer = ds.CreateLayer(1, clip);
                        pl.Item.Draw(ds, (float)SideMargin, (float)TopMargin + pl.Y - pl.Skip);
                    }
                    else pl.Item.Draw(ds, (float)SideMargin, (float)TopMargin + pl.Y);
                }
                // The footer "n / total" is right-aligned to the content edge, 24 DIPs below the
                // content area. Its layout is not tracked, so it is disposed here.
                using (var foot = Plain($"{sheet + 1} / {sheets.Count}", 11.33, 17).Layout)
                    ds.DrawTextLayout(foot, (float)(sheetW - SideMargin - foot.LayoutBounds.Width),
                        (float)(sheetH - BottomMargin + 24), Footer);
            }
            using var stream = new global::Windows.Storage.Streams.InMemoryRandomAccessStream();
            // Saved at quality 0.9; the stream is rewound before reading so the whole encoded
            // image is copied into the byte array.
            await rt.SaveAsync(stream, CanvasBitmapFileFormat.Jpeg, 0.9f);
            stream.Seek(0);
            var bytes = new byte[stream.Size];
            await stream.ReadAsync(bytes.AsBuffer(), (uint)stream.Size, global::Windows.Storage.Streams.InputStreamOptions.None);
            result.Add(new SheetImage(bytes, pixW, pixH));
        }
        return result;
    }

    /// PNG data: URIs for every image of a job that could be loaded.
    /// Images come from the same cache the surface uses, so no new fetching happens here.
    public static async Task<Dictionary<string, string>> ImageDataUrisAsync(PrintJob job, INotesSource source)
    {
        // Only images that loaded are included; failed or timed-out entries are skipped.
        var lay = await LoadImagesAsync(job, source);
        var result = new Dictionary<string, string>();
        foreach (var (src, bmp) in lay.Images)
        {
            if (bmp is null) continue;
            try
            {
                using var stream = new global::Windows.Storage.Streams.InMemoryRandomAccessStream();
                await bmp.SaveAsync(stream, CanvasBitmapFileFormat.Png);
                stream.Seek(0);
                var bytes = new byte[stream.Size];
                await stream.ReadAsync(bytes.AsBuffer(), (uint)stream.Size, global::Windows.Storage.Streams.InputStreamOptions.None);
                // A failed encode or read skips just this image; successful ones are keyed by
                // their source string.
                result[src] = "data:image/png;base64," + Convert.ToBase64String(bytes);
            }
            catch (Exception)
            {
                /* one unreadable image must not drop the others */
            }
        }
        return result;
    }
}
