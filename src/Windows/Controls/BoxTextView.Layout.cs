/*
 * Stacks the view's lines top to bottom on one running y. Relayout walks the lines in order and
 * hands each one to a handler: tables to LayoutTable, non-text lines to LayoutObject, and text
 * lines to SafeBuildText, which wraps BuildText. As it goes it records callout, quote, task-guide,
 * code-block, marker, checkbox and toggle-arrow decorations in _decos. Callout, quote and guide
 * runs stay open while lines belong to them, and local functions close them when a line leaves the
 * run or the loop ends. Ruled mode replaces per-kind gaps and pitches with the rule unit. The
 * final y sets the canvas, chrome and control heights.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Graphics.Canvas;
using Microsoft.Graphics.Canvas.Text;
using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Native;
using Jalrivio.Windows.Text;
using VK = Windows.System.VirtualKey;
using VKM = Windows.System.VirtualKeyModifiers;

namespace Jalrivio.Windows.Controls;

/// <summary>
/// The editor's custom-drawn text surface: one host for every line of the doc.
/// </summary>
internal sealed partial class BoxTextView : UserControl
{
    private global::Windows.UI.Color Hex(string hex) => Ui.ColorOf(hex);
    /// <summary>
    /// a is an opacity from 0 to 1 scaled to a byte; 0.5 gives Math.Round(127.5), which rounds to
    /// even, so 128.
    /// </summary>
    private static global::Windows.UI.Color Alpha(global::Windows.UI.Color c, double a) => global::Windows.UI.Color.FromArgb((byte)Math.Round(a * 255), c.R, c.G, c.B);

    // Cascadia Mono if the machine has it, otherwise Consolas.
    private static string MonoFamily => _mono ??= PickMono();
    /// <summary>
    /// Called once through MonoFamily, which caches the result in _mono. If enumerating fonts
    /// throws, the choice quietly falls back to Consolas.
    /// </summary>
    private static string PickMono()
    {
        try
        {
            if (Microsoft.Graphics.Canvas.Text.CanvasTextFormat.GetSystemFontFamilies().Contains("Cascadia Mono")) return "Cascadia Mono";
        }
        catch { }
        return "Consolas";
    }

    // DWrite baseline for a line with the given pitch: CanvasLineSpacingMode
    // .Uniform gives every line exactly `pitch`, and the baseline sits
    // ascent-plus-half-diff below the line box top.
    private double Baseline(double pitch, double size, bool mono = false)
    {
        // asc and desc are ascent and descent as fractions of the font size. Example for size 16
        // in a 24 pitch, non-mono: 17.264 + 4.016 = 21.28, (24 − 21.28) / 2 = 1.36, and the
        // baseline is at 1.36 + 17.264 = 18.624. Mono gives (24 − 20.8) / 2 + 16 = 17.6.
        double asc = mono ? 1 : 1.079;
        double desc = mono ? 0.3 : 0.251;
        return (pitch - (asc + desc) * size) / 2 + asc * size;
    }

    /// <summary>
    /// Builds a new format on each call. Text wraps at the width the caller passes, and uniform
    /// spacing makes every wrapped row exactly m.Pitch tall, so box heights are whole multiples of
    /// the pitch.
    /// </summary>
    private CanvasTextFormat Format(LineMetrics m, double width) => new()
    {
        FontFamily = m.Mono ? MonoFamily : "Segoe UI",
        FontSize = (float)m.Size,
        FontWeight = new global::Windows.UI.Text.FontWeight((ushort)m.Weight),
        WordWrapping = CanvasWordWrapping.Wrap,
        LineSpacingMode = CanvasLineSpacingMode.Uniform,
        LineSpacing = (float)m.Pitch,
        LineSpacingBaseline = (float)Baseline(m.Pitch, m.Size, m.Mono),
        HorizontalAlignment = CanvasHorizontalAlignment.Left,
        VerticalAlignment = CanvasVerticalAlignment.Top,
        TrimmingGranularity = CanvasTextTrimmingGranularity.None,
    };

    /// <summary>
    /// Measures one unwrapped run on a 10000-wide layout, which is wide enough that it never clips.
    /// Atom columns use it to size themselves, and the layout is disposed on return.
    /// </summary>
    private double TextWidth(string text, double size, int weight, string family = "Segoe UI")
    {
        using var tl = new CanvasTextLayout(CanvasDevice.GetSharedDevice(), text,
            new CanvasTextFormat { FontFamily = family, FontSize = (float)size, FontWeight = new global::Windows.UI.Text.FontWeight((ushort)weight), WordWrapping = CanvasWordWrapping.NoWrap },
            10000, 100);
        return tl.LayoutBounds.Width;
    }

    // Ruled pages: every line sits on a 28pt rule. Setting it rebuilds,
    // since line positions are layout.
    public bool Ruled
    {
        get => _ruled;
        set
        {
            if (_ruled == value) return;
            _ruled = value;
            // Only rebuilds once a view is attached (_r set). Before that, the new value waits for
            // the first render.
            if (_r is not null) { _textRev = ulong.MaxValue; Render(); }
        }
    }

    private double CalloutPad => Ruled ? 0 : 12;
    // Ruled: one rule unit per row — the empty-doc inset, and cell padding.
    private double CellPadY => Ruled ? 0 : 6;
    private double EmptyRow => Ruled ? RuleUnit : 39.2;
    /// <summary>
    /// Keeps font, size and weight, but in ruled mode forces the pitch to RuleUnit so every wrapped
    /// row lands on a rule.
    /// </summary>
    private LineMetrics MetricsOf(ViewLine l)
    {
        if (!Ruled) return Jalrivio.Windows.Text.Metrics.Of(l);
        var m = Jalrivio.Windows.Text.Metrics.Of(l);
        m = m with { Pitch = RuleUnit };
        return m;
    }
    // Ruled: every block ends on a rule line. No-op on the ruleless pane.
    private double PadRuled(double y) => Ruled ? y + PageSettingsRules.PadToUnit(y, RuleUnit) : y;

    // ---------- Layout ----------

    private void Relayout()
    {
        Trace("relayout");
        var r = _r!;
        var dev = CanvasDevice.GetSharedDevice();
        var lines = r.View.Lines;
        var text = r.View.Text;
        var doc = DocInfo.Parse(SafeDoc());
        // tableFirst is keyed by a table's first line index, so the loop below can recognise a
        // table's start and skip all of its lines in one step.
        var tables = TableMap.Find(lines, doc.Tables, doc.TableSpans);
        var cellByLine = new Dictionary<int, TableCell>();
        foreach (var tl in tables) foreach (var c in tl.Cells) cellByLine[c.Line] = c;
        var tableFirst = tables.ToDictionary(t => t.FirstLine, t => t);

        // Each LineBox owns its CanvasTextLayout, so the old layouts are disposed before the boxes
        // are replaced. There is one box per line, so _boxes[i] always matches lines[i], even for
        // hidden and table lines.
        foreach (var b in _boxes) b.Text?.Dispose();
        _boxes = lines.Select((l, i) => new LineBox { Line = l, Index = i }).ToList();
        _decos.Clear();
        _colEdges.Clear();
        _chrome.Children.Clear();

        var y = 0.0;
        ViewLine? prev = null;
        // The ordinals start at −1 and are incremented before use, so the first callout, code
        // block or summary reads entry 0 of its doc list. open starts true, so details content
        // that comes before any summary is shown.
        int callNo = -1, codeNo = -1, toggleNo = -1;
        var open = true;

        // Task-guide accumulation: taskRef lines merge into one run per nesting
        // step; containers (bullets, paragraphs, blockquotes) pass through.
        double gTop = -1, gBottom = 0, gX = 0;
        bool inCallout = false;
        double calloutTop = 0;
        string calloutEmoji = "";
        int calloutRows = 0;
        SyncToggles(doc.DetailsOpen.Count);
        _toggleStates = "";

        // Emits one full-width callout rectangle from calloutTop down to bottom. It does nothing
        // when no callout is open, so calling it twice is harmless.
        void CloseCallout(double bottom)
        {
            if (!inCallout) return;
            _decos.Add(new Deco(DecoKind.Callout, new global::Windows.Foundation.Rect(0, calloutTop, _width, bottom - calloutTop), calloutEmoji, 0, -1));
            inCallout = false;
        }
        double qTop = -1, qX = 0;
        // qTop < 0 means no quote run is open; otherwise a 3-wide bar is drawn at qX.
        void CloseQuote(double bottom)
        {
            if (qTop < 0) return;
            _decos.Add(new Deco(DecoKind.Quote, new global::Windows.Foundation.Rect(qX, qTop, 3, bottom - qTop), null, 0, -1));
            qTop = -1;
        }
        void CloseGuide()
        {
            if (gTop < 0) return;
            _decos.Add(new Deco(DecoKind.TaskGuide, new global::Windows.Foundation.Rect(gX, gTop, 2, gBottom - gTop), null, 0, -1));
            gTop = -1;
        }

        for (int i = 0; i < lines.Length; i++)
        {
            var l = lines[i];
            // A run ends at the first line that isn't inside a taskRef.
            if (gTop >= 0 && (l.Kind == "taskRef" || !l.Containers.Contains("taskRef"))) CloseGuide();
            Trace($"line {i} {l.Kind} {string.Join('/', l.Containers)}");
            var box = _boxes[i];

            // Each summary line moves to the next toggle ordinal. Its open state combines the
            // doc's default with the user's flips in _toggleFlips. When the doc list is too short,
            // the default is closed. The state carries over to the details lines that follow.
            if (Jalrivio.Windows.Text.Metrics.InSummary(l))
            {
                toggleNo++;
                open = ToggleRules.IsOpen(toggleNo < doc.DetailsOpen.Count && doc.DetailsOpen[toggleNo], _toggleFlips.Contains(toggleNo));
                NoteToggle(open);
            }
            // A hidden line keeps its box but adds no height, and prev is left unchanged, so the
            // next visible line's gap is measured from the last visible line.
            if (Jalrivio.Windows.Text.Metrics.InDetailsContent(l) && !open) { box.Hidden = true; continue; }

            if (tableFirst.TryGetValue(i, out var tLayout))
            {
                // Callouts and quotes end above the table without the callout's bottom pad.
                // Outside ruled mode the gap is 12.8, except for a first line whose GapAbove is 0,
                // which gets 0.
                CloseCallout(y); CloseQuote(y);
                if (!Ruled) y += Jalrivio.Windows.Text.Metrics.GapAbove(prev, l) == 0 && prev == null ? 0 : Math.Max(6.4, 12.8);
                y = PadRuled(LayoutTable(tLayout, y, text));
                // The loop jumps to the table's last line, so the next iteration resumes after it.
                // That last line becomes prev, clamped in case the table's count runs past the
                // end.
                prev = lines[Math.Min(lines.Length - 1, tLayout.FirstLine + tLayout.LineCount - 1)];
                i = tLayout.FirstLine + tLayout.LineCount - 1;
                continue;
            }

            var gap = Ruled ? 0 : Jalrivio.Windows.Text.Metrics.GapAbove(prev, l);
            // A callout ends either when a line is no longer in one or when the row count taken
            // from the doc runs out. The row count is what separates two adjacent callouts.
            if (inCallout && (!Jalrivio.Windows.Text.Metrics.InCallout(l) || calloutRows <= 0))
            {
                // The callout's bottom pad joins the gap above the first line
                // outside it.
                y += CalloutPad; CloseCallout(y);
                // The normal gap is replaced by max(6.4, 9.6), which is 9.6.
                gap = Ruled ? 0 : Math.Max(6.4, 9.6);
            }
            // This is evaluated after any close above, so the first line of a callout right after
            // another one opens a new callout.
            bool entering = Jalrivio.Windows.Text.Metrics.InCallout(l) && !inCallout;
            bool inQuote = Jalrivio.Windows.Text.Metrics.InQuote(l);
            if (qTop >= 0 && !inQuote) CloseQuote(y);
            y += gap;
            if (entering)
            {
                callNo++;
                calloutTop = y;
                // Missing doc entries fall back to the 💡 emoji and an unlimited row count, so only
                // leaving the callout can end it.
                calloutEmoji = callNo < doc.CalloutEmoji.Count ? doc.CalloutEmoji[callNo] : "💡";
                inCallout = true;
                y += CalloutPad;
                calloutRows = callNo < doc.CalloutLines.Count ? doc.CalloutLines[callNo] : int.MaxValue;
            }
            if (inCallout) calloutRows--;
            // Blockquote bars along their line groups.
            if (inQuote && qTop < 0) { qTop = y; qX = Jalrivio.Windows.Text.Metrics.Indent(l).TextX - 19; }
            // Indentation follows the line's nesting: lists, task items and
            // blockquote bars indent the text itself, not just its marker.
            var ind = Jalrivio.Windows.Text.Metrics.Indent(l);
            var m = MetricsOf(l);
            var lx = ind.TextX;
            // The text width never drops below 40, however deep the indent.
            var lw = Math.Max(40, _width - lx - ind.RightInset);
            box.X = lx; box.W = lw; box.M = m;
            // True for lines nested inside a taskRef, but not for the taskRef line itself.
            var inTask = l.Kind != "taskRef" && l.Containers.Contains("taskRef");

            if (!l.IsText)
            {
                // Objects set their own box Y and H and return their bottom. A nested object still
                // extends the task guide.
                y = PadRuled(LayoutObject(box, y, text));
                prev = l;
                if (inTask)
                {
                    if (gTop < 0) { gTop = box.Y; gX = Jalrivio.Windows.Text.Metrics.IndentBefore(l, "taskRef") + 26; }
                    gBottom = box.Y + box.H;
                }
                continue;
            }

            // The whole code block is one box. Its decoration spans from above the top pad to
            // below the bottom pad, and codeNo picks the language label from the doc list. In
            // ruled mode the pads become one rule unit on top plus padding to the next rule.
            if (l.Kind == "codeBlock")
            {
                codeNo++;
                var topA = y;
                y += Ruled ? RuleUnit : ind.TopPad;
                SafeBuildText(box, text, dev, lw, doc);
                box.Y = y;
                y += box.H + (Ruled ? 0 : ind.BottomPad);
                if (Ruled) y = PadRuled(y);
                string? lang = codeNo < doc.CodeLanguage.Count ? doc.CodeLanguage[codeNo] : null;
                _decos.Add(new Deco(DecoKind.CodeBlock, new global::Windows.Foundation.Rect(0, topA, _width, y - topA), lang, 0, i));
                prev = l;
                continue;
            }

            // In ruled mode a heading gets an extra blank rule above it.
            if (Ruled && l.Kind == "heading") y += RuleUnit;
            SafeBuildText(box, text, dev, lw, doc);
            box.Y = y;
            y += box.H;

            if (l.Marker is not null)
            {
                // Bullets get style 100 + (nesting depth − 1), so a bullet two lists deep gets
                // 101. Any other marker gets 0.
                int depth = l.Containers.Count(c => c == "bulletList");
                bool isBullet = l.Marker == "•";
                _decos.Add(new Deco(DecoKind.Marker, new global::Windows.Foundation.Rect(lx - 6, box.Y, 0, m.Pitch), l.Marker,
                    isBullet ? 100 + Math.Max(0, depth - 1) : 0, i));
            }
            else if (l.Checked is bool chk)
            {
                // A 15×15 box whose left edge is at lx − 23, centred in the first row; with pitch
                // 24 its top is box.Y + 4.5.
                var cb = new global::Windows.Foundation.Rect(lx - 26.2 + 3.2,
                    box.Y + (m.Pitch - 15) / 2, 15, 15);
                _decos.Add(new Deco(DecoKind.Checkbox, cb, null, chk ? 1 : 0, i));
                // BuildText has already run at this point. It greys the text itself by checking
                // line.Checked, not this flag.
                box.Muted = chk;
            }
            if (Jalrivio.Windows.Text.Metrics.InSummary(l))
                _decos.Add(new Deco(DecoKind.ToggleArrow, new global::Windows.Foundation.Rect(0, box.Y, 24, 27), null, open ? 1 : 0, i));
            prev = l;
            if (inTask)
            {
                if (gTop < 0) { gTop = box.Y; gX = Jalrivio.Windows.Text.Metrics.IndentBefore(l, "taskRef") + 26; }
                gBottom = box.Y + box.H;
            }
        }
        CloseGuide();
        // A callout still open at the end gets its bottom pad before it closes.
        if (inCallout) { y += CalloutPad; CloseCallout(y); }
        CloseQuote(y);

        // The height is rounded up, with a floor of 27.2, so an empty document still has a row.
        _height = Math.Ceiling(Math.Max(y, 27.2));
        _canvas.Width = _width; _canvas.Height = _height;
        _chrome.Width = _width; _chrome.Height = _height;
        Height = _height;
        Trace("relayout done h=" + _height);
    }

    private string SafeDoc()
    {
        // If the state can't be read, "{}" gives DocInfo.Parse an empty object, so every
        // per-ordinal list falls back to its default.
        try { return _session.State().DocJson; } catch { return "{}"; }
    }

    // A line that fails to build draws as plain text rather than taking the
    // renderer with it.
    private void SafeBuildText(LineBox box, string text, CanvasDevice dev, double w, DocInfo doc)
    {
        // If both the rich build and RunMap.TextOf fail, the box still gets a layout, built from
        // an empty string.
        try { BuildText(box, text, dev, w, doc); }
        catch (Exception e)
        {
            Log($"line {box.Index} ({box.Line.Kind}) shown as plain text", e);
            box.Text?.Dispose();
            box.Backs.Clear(); box.Atoms.Clear();
            string flat;
            try { flat = RunMap.TextOf(text, box.Line); } catch { flat = ""; }
            box.Text = new CanvasTextLayout(dev, flat, Format(box.M, w), (float)w, float.MaxValue);
            box.H = Math.Max(box.M.Pitch, box.Text.LayoutBounds.Height);
        }
    }

    private void BuildText(LineBox box, string text, CanvasDevice dev, double w, DocInfo doc)
    {
        var line = box.Line; var m = box.M;
        var flat = RunMap.TextOf(text, line);
        var fmt = Format(m, w);
        var tl = new CanvasTextLayout(dev, flat, fmt, (float)w, float.MaxValue);
        box.Text = tl;
        // n is the length of the flattened text. Every run, atom and style range below indexes
        // into it.
        int n = flat.Length;

        // Tracking is relative to the font size: 0.02 at size 16 adds 0.32 after each character.
        if (n > 0 && m.Tracking != 0)
            tl.SetCharacterSpacing(0, n, 0, (float)(m.Tracking * m.Size), 0);

        // Marks, then code and highlight padding.
        var runs = RunMap.Resolve(line);
        // Two atoms at the same offset make ToDictionary throw, and SafeBuildText then shows the
        // line as plain text.
        var atomAt = line.Atoms.ToDictionary(a => (int)a.Offset, a => a);
        foreach (var run in runs)
        {
            var s = run.Style;
            if (run.Len == 0) continue;
            // Bold only raises the weight when the line's base weight is below 700.
            if (s.Bold && m.Weight < 700) tl.SetFontWeight(run.Start, run.Len, new global::Windows.UI.Text.FontWeight(700));
            if (s.Italic) tl.SetFontStyle(run.Start, run.Len, global::Windows.UI.Text.FontStyle.Italic);
            if (s.Underline || s.Href is not null) tl.SetUnderline(run.Start, run.Len, true);
            if (s.Strike) tl.SetStrikethrough(run.Start, run.Len, true);
            if (s.Href is not null) tl.SetColor(run.Start, run.Len, C("Accent"));

            var tcn = TextColors.Text(s.Color, _dark);
            // A set text colour is applied after the link accent, so it wins on linked runs.
            if (tcn is not null) tl.SetColor(run.Start, run.Len, Hex(tcn));
            // Inline code switches to the mono font at 0.88 of the size, with 5 of leading on its
            // first character and 5 of trailing on its last, leaving room for its background. For
            // a one-character run the second call sets both on that character.
            if (s.Code)
            {
                tl.SetFontFamily(run.Start, run.Len, MonoFamily);
                tl.SetFontSize(run.Start, run.Len, (float)(m.Size * 0.88));
                tl.SetCharacterSpacing(run.Start, 1, 5, 0, 0);
                tl.SetCharacterSpacing(run.Start + run.Len - 1, 1, run.Len == 1 ? 5 : 0, 5, 0);
            }
            else if (s.Highlighted)
            {
                tl.SetCharacterSpacing(run.Start, 1, 1, 0, 0);
                tl.SetCharacterSpacing(run.Start + run.Len - 1, 1, run.Len == 1 ? 1 : 0, 1, 0);
            }
        }

        // A checked task greys and strikes the whole line. Strikethrough is only set when there is
        // text to cover.
        if (box.Muted || line.Checked == true)
        {
            tl.SetColor(0, n, C("TextMuted"));
            if (n > 0) tl.SetStrikethrough(0, n, true);
        }

        // Atom records in the layout: one text-dead column wide enough for the
        // rendered chrome, offsets preserved.
        foreach (var atom in line.Atoms)
        {
            int at = (int)atom.Offset;
            // Atoms whose offset falls outside the flattened text are not placed.
            if (at < 0 || at >= n) continue;
            double dw; string label;
            var d = new AtomDraw { Kind = atom.Kind, Label = atom.Label };
            try
            {
                // Empty attributes parse as "{}", so lookups return null instead of throwing.
                using var a = System.Text.Json.JsonDocument.Parse(string.IsNullOrEmpty(atom.AttrsJson) ? "{}" : atom.AttrsJson);
                var r = a.RootElement;
                switch (atom.Kind)
                {
                    case "mention":
                        // Me is set when the mention's id equals the signed-in user's id.
                        d.Me = _source.UserId is string u && Str(r, "id") == u;
                        label = "@" + (Str(r, "label") ?? atom.Label); d.Label = label;
                        dw = TextWidth(d.Label, m.Size, 500) + 6;
                        break;
                    case "pageLink":
                        // Titles resolve to the live page on every relayout.
                        var pid = Str(r, "pageId") ?? atom.Label;
                        var title = _source.PageTitleOf(pid);
                        d.Missing = title is null; d.PageId = pid;
                        label = title is { Length: > 0 } ? title : d.Missing == true ? "Missing page" : "Untitled"; d.Label = label;
                        d.Emoji = Str(r, "emoji");
                        // A page emoji is measured at 0.95 size plus a gap of 3, and added to the
                        // label width.
                        var em = d.Emoji is { Length: > 0 } ? TextWidth(d.Emoji, m.Size * 0.95, 400) + 3 : 0;
                        dw = TextWidth(d.Label, m.Size, d.Missing == true ? 400 : 500) + 6 + em;
                        break;
                    default: dw = 120; label = string.IsNullOrEmpty(atom.Label) ? atom.Kind : atom.Label; d.Label = label; break;
                }
            }
            catch (System.Text.Json.JsonException) { dw = 40; }
            // The atom's single placeholder character stays in the text, so offsets don't shift.
            // Minimum advance dw stretches it to the chrome's width, and a transparent colour
            // hides the glyph.
            tl.SetCharacterSpacing(at, 1, 0, 0, (float)dw);
            tl.SetColor(at, 1, global::Windows.UI.Color.FromArgb(0, 0, 0, 0));
            box.Atoms.Add(d);
        }

        // Background recorders in draw order: code, highlight, comment.
        foreach (var run in runs)
        {
            var s = run.Style;
            if (run.Len == 0) continue;
            if (s.Code) AddBack(BackKind.Code, run, line, tl, box);
            if (s.Highlighted) AddBack(BackKind.Highlight, run, line, tl, box, s.Highlight);
            if (s.Comment) AddBack(BackKind.Comment, run, line, tl, box);
        }
        for (int ai = 0; ai < box.Atoms.Count; ai++)
        {
            var d = box.Atoms[ai];
            var a = line.Atoms[ai];
            // The character's rect is read after every spacing call, so it is the atom's final
            // column.
            var raw = tl.GetCharacterRegions((int)a.Offset, 1);
            if (raw.Length > 0) d.Rect = raw[0].LayoutBounds;
        }

        // A box is never shorter than one pitch, even if the layout reports less.
        box.H = Math.Max(m.Pitch, tl.LayoutBounds.Height);
        if (n == 0) box.H = m.Pitch; // an empty line is one pitch tall
    }

    /// <summary>
    /// Both helpers return the fallback (or null) when the property is missing or has the wrong
    /// JSON type.
    /// </summary>
    private static double Num(System.Text.Json.JsonElement root, string name, double fallback)
        => root.TryGetProperty(name, out var v) && v.ValueKind == System.Text.Json.JsonValueKind.Number ? v.GetDouble() : fallback;
    private static string? Str(System.Text.Json.JsonElement root, string name)
        => root.TryGetProperty(name, out var v) && v.ValueKind == System.Text.Json.JsonValueKind.String ? v.GetString() : null;

    /// <summary>
    /// Places one non-text line at y, sets its box Y and H, and returns the y just below it.
    /// </summary>
    private double LayoutObject(LineBox box, double y, string text)
    {
        var line = box.Line;
        double contentW = _width - box.X;
        System.Text.Json.JsonDocument? doc = null;
        var root = default(System.Text.Json.JsonElement);
        try
        {
            if (!string.IsNullOrEmpty(line.AttrsJson))
            {
                doc = System.Text.Json.JsonDocument.Parse(line.AttrsJson);
                // The root is cloned so it stays valid after the document is disposed. Bad JSON
                // leaves the default element, so isObj is false and every attribute takes its
                // fallback.
                root = doc.RootElement.Clone();
            }
        }
        catch (System.Text.Json.JsonException) { }
        doc?.Dispose();
        bool isObj = root.ValueKind == System.Text.Json.JsonValueKind.Object;
        switch (line.Kind)
        {
            case "horizontalRule":
                // The offset of 13 centres the 1-high rule inside a ruled row.
                if (Ruled) y += 13; // centred on the rule line
                box.Y = y; box.H = 1;
                _decos.Add(new Deco(DecoKind.Rule, new global::Windows.Foundation.Rect(box.X, y, contentW, 1), null, 0, -1));
                return y + 1;
            case "image":
            {
                string src = isObj ? (Str(root, "src") ?? "") : "";
                // Without a source there is no asset request, and zeros are passed for the
                // intrinsic size. The explicit width and height also default to 0.
                var asset = src.Length > 0 ? MediaCache.Request(_source, src, _mediaLoaded) : null;
                var (dw, dh) = MediaRules.DisplaySize(
                    isObj ? Num(root, "width", 0) : 0, isObj ? Num(root, "height", 0) : 0,
                    asset?.W ?? 0, asset?.H ?? 0, contentW);
                box.Y = y; box.H = dh;
                string? alt = isObj ? Str(root, "alt") : null;
                _decos.Add(new Deco(DecoKind.Image, new global::Windows.Foundation.Rect(box.X, y, dw, dh),
                    string.IsNullOrEmpty(alt) ? "Image" : alt, 0, box.Index, src));
                return y + dh;
            }
            case "fileAttachment":
            {
                string name = isObj ? (Str(root, "name") ?? "file") : "file";
                double size = isObj ? Num(root, "size", 0) : 0;
                string? mime = isObj ? Str(root, "mime") : null;
                // The card is capped at 520 wide and is 52 tall. Its icons are XAML children of
                // _chrome, which is cleared at the start of each Relayout.
                double cardW = Math.Min(520, contentW);
                box.Y = y; box.H = 52;
                _decos.Add(new Deco(DecoKind.FileCard, new global::Windows.Foundation.Rect(box.X, y, cardW, 52), name + "\n" + MediaRules.SizeText(size), 0, box.Index));
                var file = new Icon(MediaRules.IconOf(mime, name), 18, C2("Accent")) { Width = 34, Height = 34 };
                Canvas.SetLeft(file, box.X + 10); Canvas.SetTop(file, y + 9);
                _chrome.Children.Add(file);
                var dl = new Icon("download", 16, C2("Text2")) { Width = RuleUnit, Height = RuleUnit };
                // The download icon is inset 10 from the card's right edge.
                Canvas.SetLeft(dl, box.X + cardW - 10 - RuleUnit); Canvas.SetTop(dl, y + 12);
                _chrome.Children.Add(dl);
                return y + 52;
            }
            case "taskRef":
            {
                var taskId = line.TaskId;
                // Task rows are XAML controls, so their height comes from Measure, with a floor of
                // 36. They sit 4 left of the text and are 4 wider.
                double trW = Math.Max(120, contentW + 4);
                var task = TaskRow(taskId, box.X - 4, trW);
                task.Measure(new global::Windows.Foundation.Size(trW, double.PositiveInfinity));
                double th = Math.Max(36, task.DesiredSize.Height);
                Canvas.SetLeft(task, box.X - 4); Canvas.SetTop(task, y);
                _chrome.Children.Add(task);
                box.Y = y; box.H = th;
                return y + th;
            }
            default:
                // Any other object kind takes a fixed 27.2 row.
                box.Y = y; box.H = 27.2;
                return y + 27.2;
        }
    }

    public Action<string>? TaskOpened { get; set; }
}
