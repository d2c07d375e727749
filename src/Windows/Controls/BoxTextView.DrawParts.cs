/*
 * Draws the editor's non-text parts onto a Win2D canvas: images and their placeholders, emoji,
 * line backgrounds, atom chips, list markers, the selection and the caret. It also runs the
 * floating formatting bar that appears over a non-empty selection. The drawing methods read
 * `_boxes`, where each rendered line's box gives its position, metrics, optional text layout and
 * hidden flag. Absolute offsets are mapped into those boxes through `RunMap`. `UpdateFloatingBar`
 * builds a signature of the selection, the active block state, the marks and the theme, and
 * rebuilds the popup only when that signature changes or the bar is closed. The bar's buttons send
 * commands through `RunCommand` and then hand focus back to this control.
 */
using System;
using System.Linq;
using Microsoft.Graphics.Canvas;
using Microsoft.Graphics.Canvas.Text;
using Microsoft.Graphics.Canvas.UI.Xaml;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Native;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using Jalrivio.Windows.Views;
using Windows.Foundation;

namespace Jalrivio.Windows.Controls;

internal sealed partial class BoxTextView : UserControl
{
    public static BoxTextView? Focused { get; private set; }
    public static BoxTextView? LastFocused { get; private set; }
    /// <summary>
    /// Prefers the focused view; otherwise falls back to the last focused one, but only while it is
    /// still loaded, so an unloaded view is never returned.
    /// </summary>
    public static BoxTextView? Target => Focused ?? (LastFocused is { IsLoaded: true } l ? l : null);
    public static event Action? FocusedStateChanged;
    public static event Action<BoxTextView>? Escaped;
    public static nint WindowHandle { get; set; }
    public string? PageId { get; set; }
    public bool IsFocused => _focused;
    public ViewRender? Current => _r;
    public bool CanUndo => _r?.CanUndo == true;
    public bool CanRedo => _r?.CanRedo == true;
    public ViewActive? Active => _r?.Active;
    public bool ReadOnly { get; init; }
    /// <summary>
    /// False after disposal, before any render exists, or for a read-only view.
    /// </summary>
    bool Interactive => !_disposed && _r is not null && !ReadOnly;

    /// <summary>
    /// Comments on the selection only when a render and a PageId exist and the selected text is not
    /// just whitespace. Newlines become spaces before trimming, so a selection of "  a\nb " gives
    /// the summary "a b". The card opens only after `setComment` succeeds, and the card and the
    /// mark share the new thread id.
    /// </summary>
    public void BeginComment()
    {
        var r = _r;
        if (r is null || PageId is null) return;
        var (from, to) = (SelFrom(r.View), SelTo(r.View));
        var text = r.View.Text;
        // Rejects an empty or reversed range, and an end past the text, before the slice below can
        // throw.
        if (to <= from || to > text.Length) return;

        var summary = text[from..to].Replace("\n", " ").Trim();       // flatten + trim
        if (summary.Length == 0) return;                              // all-whitespace → no comment

        var threadId = NvCore.NewCommentThreadId();

        // The mark goes over exactly the range being summarized.
        if (!RunCommand("setComment", System.Text.Json.JsonSerializer.Serialize(new { threadId })))
            return; // command refused → no card

        HideFloatingBar();                                                 // floating bar dismisses on insert
        // When `PageView.Current` is null the mark is still applied, but no card opens.
        PageView.Current?.BeginComment(threadId, summary);                 // summarize, don't select
    }

    /// <summary>
    /// Looks up the source with `Peek`; an empty `Src` gives no entry and goes straight to the
    /// placeholder. When `_rz` is set and its Line matches this deco's line, its Now rect replaces
    /// `d.Rect`.
    /// </summary>
    void DrawImage(CanvasDrawingSession ds, Deco d, global::Windows.UI.Color border)
    {
        var e = string.IsNullOrEmpty(d.Src) ? null : MediaCache.Peek(d.Src);
        var r = _rz is { } z && z.Line == d.Line ? z.Now : d.Rect;
        // The bitmap is scaled from its full bounds into `r`, clipped by a layer to a radius-6
        // rounded rect, and given a half-pixel-inset border at 80% alpha. A drawing exception is
        // logged and falls through to the placeholder.
        if (e?.Bitmap is { } bmp)
        {
            try
            {
                using var rr = Microsoft.Graphics.Canvas.Geometry.CanvasGeometry.CreateRoundedRectangle(ds, r, 6, 6);
                using (ds.CreateLayer(1, rr))
                    ds.DrawImage(bmp, r, new global::Windows.Foundation.Rect(0, 0, bmp.Size.Width, bmp.Size.Height), 1, CanvasImageInterpolation.HighQualityCubic);
                ds.DrawRoundedRectangle(Inset(r, 0.5), 6, 6, Alpha(border, 0.8), 1);
                return;
            }
            catch (Exception ex) { Log("draw image", ex); }
        }
        // The placeholder is used both while the image is loading and after it has failed;
        // `Failed` only changes the status wording.
        ds.FillRoundedRectangle(r, 8, 8, C("BgSubtle"));
        ds.DrawRoundedRectangle(Inset(r, 0.5), 8, 8, border, 1);
        var failed = e?.Failed == true;
        var mid = r.Y + r.Height / 2;
        DrawSmall(ds, d.Text ?? "Image", r.X + 8, mid - (r.Height >= 44 ? 17 : 10), 13,
                  C("TextMuted"), Microsoft.Graphics.Canvas.Text.CanvasHorizontalAlignment.Center, Math.Max(10, r.Width - 16), 500);
        if (r.Height >= 44)
            DrawSmall(ds, failed ? "Can't load this picture" : "Loading…", r.X + 8, mid + 2, 12,
                      C("TextMuted"), Microsoft.Graphics.Canvas.Text.CanvasHorizontalAlignment.Center, Math.Max(10, r.Width - 16), 400);
    }

    /// <summary>
    /// Centers the glyph in the box, with color-font rendering on so the emoji draws in color
    /// instead of monochrome.
    /// </summary>
    void DrawEmoji(CanvasDrawingSession ds, string emoji, global::Windows.Foundation.Rect box)
    {
        using var fmt = new CanvasTextFormat
        {
            FontFamily = "Segoe UI Emoji",
            FontSize = 19,
            HorizontalAlignment = Microsoft.Graphics.Canvas.Text.CanvasHorizontalAlignment.Center,
            VerticalAlignment = Microsoft.Graphics.Canvas.Text.CanvasVerticalAlignment.Center,
            Options = Microsoft.Graphics.Canvas.Text.CanvasDrawTextOptions.EnableColorFont,
        };
        ds.DrawText(emoji, box, C("Text"), fmt);
    }

    void DrawBack(CanvasDrawingSession ds, LineBox b, Back back)
    {
        // `back.Rect` is relative to the line box, so it is shifted by the box origin.
        var r = new global::Windows.Foundation.Rect(b.X + back.Rect.X, b.Y + back.Rect.Y, back.Rect.Width, back.Rect.Height);
        // Kind 0 is inset 4 top and bottom, kind 1 takes a named highlight color for the current
        // theme, and kind 2 is a fixed-color band with a 2px bar 5 above the bottom. Any other
        // kind draws nothing.
        switch (back.Kind)
        {
            case 0: ds.FillRoundedRectangle(new(r.X, r.Y + 4, r.Width, r.Height - 8), 4, 4, C("BgHover")); break;
            case 1:
                ds.FillRoundedRectangle(new(r.X, r.Y + 3, r.Width, r.Height - 6), 3, 3,
                    Hex(TextColors.Highlight(back.Name, _dark)));
                break;
            case 2:
                ds.FillRectangle(new(r.X, r.Y + 3, r.Width, r.Height - 6), global::Windows.UI.Color.FromArgb(71, 250, 204, 21));
                ds.FillRectangle(new(r.X, r.Bottom - 5, r.Width, 2), global::Windows.UI.Color.FromArgb(204, 234, 179, 8));
                break;
        }
    }

    /// <summary>Draws an atom chip: a mention pill, a page link (optional emoji, title,
    /// underline), or a plain card for any other kind.</summary>
    void DrawAtom(CanvasDrawingSession ds, LineBox b, AtomDraw a)
    {
        // The chip is inset 3 at the top and bottom, but text is drawn at the unshifted
        // `a.Rect.Y`. The format uses the line's pitch and baseline, so labels sit on the
        // surrounding text's baseline. Chips narrower than 2 px are skipped.
        var r = new global::Windows.Foundation.Rect(b.X + a.Rect.X, b.Y + a.Rect.Y + 3, a.Rect.Width, a.Rect.Height - 6);
        if (r.Width < 2) return;
        var size = b.M.Size;
        // Missing atoms draw at weight 400, all others at 500. The label layouts are 1000 wide
        // with NoWrap, so a label is not wrapped at the chip width.
        using var fmt = new CanvasTextFormat
        {
            FontFamily = "Segoe UI", FontSize = (float)size, FontWeight = new global::Windows.UI.Text.FontWeight((ushort)(a.Missing ? 400 : 500)),
            WordWrapping = Microsoft.Graphics.Canvas.Text.CanvasWordWrapping.NoWrap, LineSpacingMode = Microsoft.Graphics.Canvas.Text.CanvasLineSpacingMode.Uniform,
            LineSpacing = (float)b.M.Pitch, LineSpacingBaseline = (float)Baseline(b.M.Pitch, size),
        };

        // A mention marked Me gets a fixed translucent fill and normal text color; any other
        // mention gets the accent colors.
        if (a.Kind == "mention")
        {
            ds.FillRoundedRectangle(r, 4, 4, a.Me ? global::Windows.UI.Color.FromArgb(0x59, 250, 204, 21) : C("AccentSoft"));
            using var l1 = new CanvasTextLayout(ds, a.Label, fmt, 1000, 100);
            ds.DrawTextLayout(l1, (float)(r.X + 3), (float)b.Y + (float)a.Rect.Y,
                a.Me ? C("Text") : C("Accent"));
            return;
        }

        // Any kind other than a mention or page link gets a bare bordered card with no label.
        if (a.Kind != "pageLink")
        {
            ds.FillRoundedRectangle(r, 4, 4, C("BgSubtle"));
            ds.DrawRoundedRectangle(Inset(r, 0.5), 4, 4, C("Border"), 1);
            return;
        }

        double x = r.X + 3;
        // The emoji is drawn at 95% of the line size, and the label starts 3 px after its measured
        // width.
        if (a.Emoji?.Length > 0)
        {
            using var ef = new CanvasTextFormat
            {
                FontFamily = "Segoe UI Emoji", FontSize = (float)(size * 0.95),
                WordWrapping = Microsoft.Graphics.Canvas.Text.CanvasWordWrapping.NoWrap, LineSpacingMode = Microsoft.Graphics.Canvas.Text.CanvasLineSpacingMode.Uniform,
                LineSpacing = (float)b.M.Pitch, LineSpacingBaseline = (float)Baseline(b.M.Pitch, size),
                Options = Microsoft.Graphics.Canvas.Text.CanvasDrawTextOptions.EnableColorFont,
            };
            using var el = new CanvasTextLayout(ds, a.Emoji, ef, 100, 100);
            ds.DrawTextLayout(el, (float)x, (float)b.Y + (float)a.Rect.Y, C("TextMuted"));
            x += el.LayoutBounds.Width + 3;
        }
        using var l = new CanvasTextLayout(ds, a.Label, fmt, 1000, 100);
        ds.DrawTextLayout(l, (float)x, (float)b.Y + (float)a.Rect.Y, a.Missing ? C("TextMuted") : C("Text"));
        // The underline is `a.Rect.Height - 5` below the unshifted top, while the chip bottom is
        // `a.Rect.Height - 3` below it, so the 1px line sits 2 px above the chip's bottom edge.
        ds.FillRectangle(new(r.X, (float)(b.Y + a.Rect.Y + a.Rect.Height - 5), r.Width, 1), C("BorderStrong"));
    }

    void DrawMarker(CanvasDrawingSession ds, Deco d)
    {
        var b = _boxes[d.Line];
        var m = b.M;
        // right edge of the paragraph-indent slot
        double left = b.X - 5.5;

        // Flags of 100 and above draw a shape centered 12.5 left of the box at half the line
        // pitch. The shape cycles with `(Flag - 100) % 3`: 100 gives a filled circle, 101 a ring,
        // 102 a square, and 104 a ring again.
        if (d.Flag >= 100)
        {
            double cx = b.X - 12.5;
            double cy = b.Y + m.Pitch * 0.5 + 0.2;
            var c = C("Text");
            switch ((d.Flag - 100) % 3)
            {
                case 0: ds.FillCircle((float)cx, (float)cy, 2.9f, c); break;
                case 1: ds.DrawCircle((float)cx, (float)cy, 2.5f, c, 1.1f); break;
                default: ds.FillRectangle((float)(cx - 2.6), (float)(cy - 2.6), 5.2f, 5.2f, c); break;
            }
            return;
        }

        using var fmt = new CanvasTextFormat
        {
            FontFamily = "Segoe UI",
            FontSize = (float)m.Size,
            HorizontalAlignment = Microsoft.Graphics.Canvas.Text.CanvasHorizontalAlignment.Right,
            WordWrapping = Microsoft.Graphics.Canvas.Text.CanvasWordWrapping.NoWrap,
            LineSpacingMode = Microsoft.Graphics.Canvas.Text.CanvasLineSpacingMode.Uniform,
            LineSpacing = (float)m.Pitch,
            LineSpacingBaseline = (float)Baseline(m.Pitch, m.Size),
        };

        // A text marker is right-aligned in a 60-wide box whose right edge is `left`, so longer
        // markers grow leftward.
        using var layout = new CanvasTextLayout(ds, d.Text ?? "", fmt, 60f, (float)m.Pitch);
        ds.DrawTextLayout(layout, (float)(left - 60d), (float)b.Y, C("Text"));
    }

    void DrawSelection(CanvasDrawingSession ds, ViewRender r)
    {
        var sel = r.View.Selection;
        if (sel.Anchor == sel.Head) return;
        // Ordering anchor and head lets a backward selection draw the same as a forward one.
        int a = (int)Math.Min(sel.Anchor, sel.Head), e = (int)Math.Max(sel.Anchor, sel.Head);
        DrawRange(ds, a, e, C("AccentSoft"));
    }

    void DrawRange(CanvasDrawingSession ds, int a, int e, global::Windows.UI.Color fill)
    {
        // `RunMap.SelectionIn` gives the line-relative slice of the range, or nothing when the
        // range misses the line. Hidden boxes are skipped entirely.
        foreach (var b in _boxes)
        {
            if (b.Hidden) continue;
            var l = b.Line;
            if (RunMap.SelectionIn(l, a, e) is not ({ } from, { } to)) continue;
            if (!l.IsText || b.Text is null)
            {
                // Non-text line: one block across the row; a selected image or file is skipped.
                if (l.Kind is not ("image" or "fileAttachment") || !IsSelectedNode(b.Index))
                    ds.FillRoundedRectangle(new(b.X, b.Y, Math.Max(20, _width - b.X), Math.Max(1, b.H)), 2, 2, fill);
                continue;
            }
            if (to > from)
                foreach (var region in b.Text.GetCharacterRegions(from, to - from))
                    ds.FillRoundedRectangle(new(b.X + region.LayoutBounds.X, b.Y + region.LayoutBounds.Y,
                        region.LayoutBounds.Width, region.LayoutBounds.Height), 2, 2, fill);
            // When the range runs past this line's end, a 5px stub at the end-of-line caret shows
            // that the line break is selected too.
            if (e > l.Offset + l.Len)
            {
                var p = b.Text.GetCaretPosition((int)l.Len, false);
                ds.FillRectangle(new(b.X + p.X, b.Y + p.Y, 5, b.M.Pitch), fill);
            }
        }
    }

    void DrawCaret(CanvasDrawingSession ds, ViewRender r)
    {
        var sel = r.View.Selection;
        // The caret is drawn only for a collapsed selection.
        if (sel.Anchor != sel.Head) return;
        var c = CaretAt(r, (int)sel.Head);
        if (c is not (var x, var y, var h)) return;

        // The caret is 1.5 wide, centered on x, and trimmed 2 at the top and bottom with a minimum
        // height of 10. A height of 24 gives a bar 20 tall starting at y+2.
        ds.FillRectangle(new(x - 0.75, y + 2, 1.5, Math.Max(h - 4, 10)), C("Text"));
    }

    /// <summary>Caret x/y/height at an absolute core-line offset, or null when the line
    /// is missing or hidden. A line without a text layout gives its box's top-left and
    /// height.</summary>
    (double X, double Y, double H)? CaretAt(ViewRender r, int offset)
    {
        // Returns the line index and the offset within that line. The index must also exist in
        // `_boxes`, since the two lists can differ in length.
        var (i, rel) = RunMap.ToLine(r.View.Lines, offset);
        if (i < 0 || i >= _boxes.Count || _boxes[i].Hidden) return null;
        var b = _boxes[i];

        if (b.Text is null)
            return (b.X, b.Y, Math.Max(1, b.H));

        var cp = b.Text.GetCaretPosition(rel, false);
        double x = b.X + cp.X;
        return ((x, b.Y + cp.Y, b.M.Pitch));
    }

    void HideFloatingBar()
    {
        if (_bar is not null) _bar.IsOpen = false;
        // Clearing the signature makes the next update rebuild the bar even when the selection is
        // unchanged.
        _barSig = "";
    }

    void UpdateFloatingBar()
    {
        // The bar stays hidden during a drag, composition, a pending suggestion, an open link
        // editor, or while `Marked` is set, and also without focus or a XamlRoot.
        if (_r is null || !_focused || _dragging || _composing || _r.View.Marked is not null || _r.Suggestion is not null || LinkEditorOpen || XamlRoot is null)
        {
            HideFloatingBar(); return;
        }

        int from = SelFrom(_r.View), to = SelTo(_r.View);
        if (to <= from) { HideFloatingBar(); return; }

        var act = _r.Active;
        // A signature for comparison, for example "3-9|taskRef0False|1|Dark". Any change in range,
        // block, heading, quote, marks or theme differs from the last one.
        string sig = $"{from}-{to}|{act.Block}{act.HeadingLevel}{act.InQuote}|{string.Join(",", act.Marks.Select(m => (int)m.Kind))}|{ActualTheme}";
        // Only an unchanged signature with the bar still open skips the rebuild.
        if (sig == _barSig && _bar?.IsOpen == true) return;
        _barSig = sig;

        var rects = RectsForRange(from, to);
        if (rects.Count == 0) { HideFloatingBar(); return; }

        var content = BuildFloatingBar(act);
        // The content is measured against a generous bound so its natural size is known before
        // placement.
        content.Measure(new global::Windows.Foundation.Size(2000, 200));
        var size = content.DesiredSize;

        // Anchor inside the page's XamlRoot (never below-right in the window margin).
        var first = rects[0];
        var last = rects[^1];
        // `origin` is this control's top-left in root coordinates; the popup offsets are local, so
        // the root-edge checks add `origin`.
        var origin = TransformToVisual(null).TransformPoint(default(global::Windows.Foundation.Point));
        double maxW = XamlRoot.Size.Width, maxH = XamlRoot.Size.Height;
        double gap = 8;
        // Prefers placing the bar above the first rect when it stays at least `gap` below the
        // root's top, and otherwise places it below the last rect. With origin.Y 100, first.Y 40
        // and a height of 38, 100+40-8-38=94 ≥ 8, so yLocal = -6.
        double yLocal = origin.Y + first.Y - gap - size.Height >= gap
            ? first.Y - gap - size.Height
            : last.Bottom + gap;
        if (origin.Y + yLocal + size.Height > maxH - gap) yLocal = maxH - gap - size.Height - origin.Y; // last resort: keep inside the bottom edge
        // Starts at `first.X`, pulls left so the right edge stays `gap` inside the root, then
        // pushes right so the left edge is not outside. When the bar is wider than the root, the
        // left clamp wins.
        double xLocal = Math.Max(gap - origin.X, Math.Min(first.X, maxW - size.Width - gap - origin.X));

        if (_bar is null)
        {
            // Created once and kept in `_root`. Light dismiss is off, so only `HideFloatingBar` or
            // a rebuild changes its state.
            _bar = new Popup { IsLightDismissEnabled = false, IsTabStop = false };
            _root.Children.Add(_bar);
        }
        _bar.XamlRoot = XamlRoot;
        _bar.Child = content;
        _bar.HorizontalOffset = xLocal;
        _bar.VerticalOffset = yLocal;
        _bar.IsOpen = true;
    }

    Border BuildFloatingBar(ViewActive act)
    {
        var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 1 };
        // The buttons cannot take focus, so pressing one leaves the editor's selection alone.
        // After the command runs, focus is set back on this control. `toggleQuote` always sends
        // "{}" whatever JSON was passed. The icon uses the accent color when the state is on.
        void toggle(string glyph, string tip, string command, string marksJson, bool on)
        {
            var b = new Button
            {
                Content = new Icon(glyph, 16, C2(on ? "Accent" : "TextMuted")!),
                Style = Ui.Style("GhostButtonStyle"), Width = 30, Height = 30, Padding = new(0), CornerRadius = new(6),
                AllowFocusOnInteraction = false, IsTabStop = false,
            };
            ToolTipService.SetToolTip(b, tip);
            AutomationProperties.SetAutomationId(b, "float-" + glyph); AutomationProperties.SetName(b, tip);
            b.Click += (_, _) =>
            {
                if (command == "toggleQuote") RunCommand(command, "{}");
                else RunCommand(command, marksJson);
                Focus(FocusState.Programmatic);
            };
            row.Children.Add(b);
        }

        // Sends `setHeading` with a JSON level such as {"level":2}; the button shows as on when
        // the current heading level equals it.
        void heading(string key, string tip, int level) => toggle(key, tip, "setHeading", $"{{\"level\":{level}}}", act.HeadingLevel == level);

        heading("heading-1", "Heading 1", 1);
        heading("heading-2", "Heading 2", 2);
        heading("heading-3", "Heading 3", 3);
        toggle("quote", "Quote", "toggleQuote", "{}", act.InQuote);
        row.Children.Add(new Border { Height = 16, Margin = new(2, 0, 2, 0), Background = C2("Border") });
        bool On(ViewMarkKind k) => act.Marks.Any(m => m.Kind == k);
        toggle("letter-b", "Bold", "toggleMark", "{\"mark\":\"bold\"}", On(ViewMarkKind.Bold));
        toggle("italic", "Italic", "toggleMark", "{\"mark\":\"italic\"}", On(ViewMarkKind.Italic));
        toggle("underline", "Underline", "toggleMark", "{\"mark\":\"underline\"}", On(ViewMarkKind.Underline));
        toggle("strikethrough", "Strikethrough", "toggleMark", "{\"mark\":\"strike\"}", On(ViewMarkKind.Strike));
        toggle("code-xml", "Code", "toggleMark", "{\"mark\":\"code\"}", On(ViewMarkKind.Code));
        var link = new Button
        {
            Content = new Icon("link-2", 16, C2(On(ViewMarkKind.Link) ? "Accent" : "TextMuted")!),
            Style = Ui.Style("GhostButtonStyle"), Width = 30, Height = 30, Padding = new(0), CornerRadius = new(6),
            AllowFocusOnInteraction = false, IsTabStop = false,
        };
        ToolTipService.SetToolTip(link, "Link");
        AutomationProperties.SetAutomationId(link, "float-link"); AutomationProperties.SetName(link, "Link");
        link.Click += (_, _) => ShowLinkEditor();
        row.Children.Add(link);
        // Offered only when a PageId is set and the source allows comments on that page; it is
        // highlighted when the selection already carries a Comment mark.
        if (PageId != null && _source.CanComment(PageId))
        {
            var comment = new Button
            {
                Content = new Icon("message-square", 16, C2(On(ViewMarkKind.Comment) ? "Accent" : "TextMuted")!),
                Style = Ui.Style("GhostButtonStyle"), Width = 30, Height = 30, Padding = new(0), CornerRadius = new(6),
                AllowFocusOnInteraction = false, IsTabStop = false,
            };
            ToolTipService.SetToolTip(comment, "Comment");
            AutomationProperties.SetAutomationId(comment, "float-comment"); AutomationProperties.SetName(comment, "Comment");
            comment.Click += (_, _) => BeginComment(); // summarize the selection, don't select the comment
            row.Children.Add(comment);
        }
        row.Children.Add(new Border { Height = 16, Margin = new(2, 0, 2, 0), Background = C2("Border") });

        // Turn into → task: reverses when already a task.
        var task = new Button
        {
            Content = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4, Children =
            {
                new Icon("circle-check", 16, C2("TextMuted")!),
                Ui.Text("Task", 13, C2("TextMuted")!, weight: 500),
            } },
            Style = Ui.Style("GhostButtonStyle"), Height = 30, Padding = new(8, 0, 8, 0), CornerRadius = new(6),
            AllowFocusOnInteraction = false, IsTabStop = false,
        };
        ToolTipService.SetToolTip(task, "Turn into a task");
        AutomationProperties.SetAutomationId(task, "float-task"); AutomationProperties.SetName(task, "Task");
        task.Click += (_, _) =>
        {
            // Forces the next update to rebuild the bar, so the converted line's new state is
            // shown.
            _barSig = "";
            // act is captured when the bar is built. A line that is already a task (its block a
            // taskRef) converts back to a paragraph, and anything else becomes a task.
            RunCommand(act.Block == "taskRef" ? "convertToParagraph" : "convertToTask", "{}");
            Focus(FocusState.Programmatic);
        };
        row.Children.Add(task);

        var card = new Border
        {
            Background = C2("BgElevated"), BorderBrush = C2("Border"), BorderThickness = new(1), CornerRadius = new(10), Padding = new(3), Child = row,
        };
        AutomationProperties.SetAutomationId(row, "floating-toolbar");
        AutomationProperties.SetName(row, "Formatting");
        // Sets an elevation shadow; any exception is swallowed and the card is returned without
        // one.
        try { card.Shadow = new Microsoft.UI.Xaml.Media.ThemeShadow(); card.Translation = new(0, 0, 24); } catch { }
        return card;
    }
}
