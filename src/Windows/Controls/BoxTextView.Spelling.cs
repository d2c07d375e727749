/*
 * Finds misspelled words in the laid-out lines, draws red squiggles under them and adds correction
 * items to the right-click menu; it also runs table commands. The spell code shares one cached
 * mark list keyed on the current render object and a state signature. Readout, drawing and menu
 * all read that list. Column resizing keeps its state in _colDrag across three steps: begin on
 * pointer press, move, then end. Only the end step sends a width command, and only when the width
 * really changed. The readout methods build short status strings and fall back to fixed text when
 * anything throws.
 */
using System.Text.Json;
using Windows.Foundation;
using Microsoft.Graphics.Canvas;
using Microsoft.Graphics.Canvas.Geometry;
using Microsoft.Graphics.Canvas.Text;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Jalrivio.Native;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Controls;

sealed partial class BoxTextView : UserControl
{
    sealed record Deco(
        DecoKind Kind,
        Rect Rect,
        string? Text = null,
        int Flag = 0,
        int Line = -1,
        string? Src = null);

    sealed class Back
    {
        public Rect Rect;
        public int Kind;
        public string? Name;
        public bool Missing;
    }

    sealed class LineBox
    {
        public Native.ViewLine Line = default!;
        public int Index;
        public double X, Y, W, H;
        public CanvasTextLayout? Text;
        public LineMetrics M;
        public bool Hidden;
        public bool CheckedLine;
        public bool Muted;
        public List<Back> Backs = [];
        public List<AtomDraw> Atoms = [];
    }

    sealed class AtomDraw
    {
        public Rect Rect;
        public bool Me, Missing;
        public string Kind = "";
        public string Label = "";
        public string? Emoji;
        public string? PageId;
    }

    sealed class Resize
    {
        public int Line;
        public int Corner;
        public Point Start;
        public Rect Orig;
        public double Aspect;
        public double MaxW;
        public Rect Now;
    }

    /// <summary>
    /// Box indexes _boxes; Start and Len are offsets within that line's text, not document offsets.
    /// </summary>
    readonly record struct SpellMark(int Box, int Start, int Len);

    sealed record ImeSpan(int Start, int End, global::Windows.UI.Text.UnderlineType Type, bool Thick);
    /// <summary>
    /// The cached list is reused only for the same _r instance and the same applyCaret, focus,
    /// composition and checker version. A call with the other applyCaret value recomputes and
    /// replaces the cache.
    /// </summary>
    List<SpellMark> SpellMarks(bool applyCaret)
    {
        var sig = (applyCaret, _focused, _composing, SpellChecker.Version);
        if (_spellCache is { } c && ReferenceEquals(c.Item1, _r) && c.Item2 == sig) return c.Item3;
        var marks = SpellMarksNow(applyCaret);
        _spellCache = (_r!, sig, marks);
        return marks;
    }

    // Misspelled word ranges per laid-out line, wholly inside the line's text runs.
    List<SpellMark> SpellMarksNow(bool applyCaret)
    {
        var list = new List<SpellMark>();
        var r = _r;
        if (r is null || !Interactive || _composing || r.View.Marked is not null
            || !SpellChecker.Available)
            return list;
        // Skip the in-progress word at the caret.
        var sel = r.View.Selection;
        // A caret counts only for a collapsed selection: anchor and head both 10 give caret 10,
        // while any range gives -1 and no word is exempt.
        int caret = _focused && applyCaret && sel.Anchor == sel.Head ? (int)sel.Head : -1;
        for (var i = 0; i < _boxes.Count; i++)
        {
            var box = _boxes[i]; var vl = box.Line;
            // Hidden lines, lines with no text layout, code blocks and empty lines yield no marks.
            if (box.Hidden || box.Text is null || !vl.IsText || vl.Kind == "codeBlock" || vl.Len == 0) continue;
            // protected = code text + links; atoms inside are skipped
            var blocked = RunMap.Resolve(vl).Where(s => s.Style.Code || s.Style.Href is not null)
                .Select(s => (s.Start, s.End)).ToList();
            // Each atom occupies one character, so it blocks the span [Offset, Offset+1).
            foreach (var a in vl.Atoms) blocked.Add(((int)a.Offset, (int)a.Offset + 1));
            var text = RunMap.TextOf(r.View.Text, vl);
            foreach (var w in SpellRules.Words(text, blocked))
            {
                // Word starts are line-relative, so the line offset is added before comparing with
                // the document caret: offset 40, start 3 gives 43.
                if (caret >= 0 && SpellRules.CaretInside(w.Start + (int)vl.Offset, w.Len, caret)) continue;
                if (SpellChecker.IsMisspelled(text.Substring(w.Start, w.Len)))
                    list.Add(new SpellMark(i, w.Start, w.Len));
            }
        }
        return list;
    }
    // Readout: "off" when spell checking is unavailable, else the current squiggle count.
    string SpellReadout()
    {
        try
        { if (!SpellChecker.Available) return "off"; var n = SpellMarks(true).Count; return n.ToString(); }
        catch (Exception) { return "off"; }
    }

    void DrawSpell(CanvasDrawingSession ds)
    {
        try
        {
            var marks = SpellMarks(true);
            if (marks.Count == 0) return;
            var red = Hex("#E81123");
            foreach (var m in marks)
            {
                // Marks index _boxes by position, so they must come from the same layout as
                // _boxes.
                var lb = _boxes[m.Box];
                // One squiggle per character region of the word.
                foreach (var reg in lb.Text!.GetCharacterRegions(m.Start, m.Len))
                {
                    // Region bounds are relative to the line layout, so the line's X and Y are
                    // added; the baseline sits 1.5 px above the region bottom.
                    float lx = (float)(lb.X + reg.LayoutBounds.X),
                          rx = lx + (float)reg.LayoutBounds.Width,
                          by = (float)(lb.Y + reg.LayoutBounds.Bottom) - 1.5f;
                    if (rx - lx < 1) continue;
                    using var path = new CanvasPathBuilder(ds);
                    path.BeginFigure(lx, by);
                    var up = true;
                    // Zigzag points every 2 px alternate between by-1.5 and by, with the last
                    // clamped to rx. For lx=10, rx=15 the points are 10, 12, 14 and 15.
                    for (float x = lx + 2; ; x += 2)
                    { path.AddLine(Math.Min(x, rx), up ? by - 1.5f : by); up = !up; if (x >= rx) break; }
                    path.EndFigure(CanvasFigureLoop.Open);
                    using var geo = CanvasGeometry.CreatePath(path);
                    ds.DrawGeometry(geo, red, 1f);
                }
            }
        }
        catch (Exception e) { Log("spell draw", e); }
    }
    // Spell suggestions for the word the right-click landed on, added to the
    // menu. One Replace per suggestion, then ignore / add to dictionary.
    void AddSpellItems(MenuFlyout f, Point at)
    {
        try
        {
            var r = _r; if (r is null) return;
            var off = HitOffset(at);
            var marks = SpellMarks(false);
            // The end bound is inclusive, so a click just after the last letter still selects the
            // word; applyCaret is false, so the word at the caret is eligible.
            var idx = marks.FindIndex(m =>
                off >= (int)_boxes[m.Box].Line.Offset + m.Start && off <= (int)_boxes[m.Box].Line.Offset + m.Start + m.Len);
            if (idx < 0) return;
            var m = marks[idx]; var vl = _boxes[m.Box].Line;
            // from and to are document offsets, which is what ReplaceViewRange expects.
            int from = (int)vl.Offset + m.Start, to = from + m.Len;
            var word = RunMap.TextOf(r.View.Text, vl).Substring(m.Start, m.Len);
            foreach (var e in SpellRules.Entries(word, SpellChecker.Suggest(word).Select(s => SpellRules.MatchCase(word, s))))
            {
                var it = new MenuFlyoutItem { Text = e.Text };
                Microsoft.UI.Xaml.Automation.AutomationProperties.SetAutomationId(it, e.Id);
                // Kind and label are copied into locals captured by the click handler; any kind
                // other than suggest or ignore adds the word to the dictionary.
                var kind = e.Kind; var label = e.Text;
                if (kind == "suggest") it.FontWeight = Microsoft.UI.Text.FontWeights.SemiBold;
                it.Click += (_, _) =>
                {
                    try
                    {
                        if (kind == "suggest") _session.ReplaceViewRange((uint)from, (uint)to, label);
                        else if (kind == "ignore") SpellChecker.Ignore(word);
                        else SpellChecker.Add(word);
                        // Re-render after the change so the squiggles reflect the new text or the
                        // changed dictionary.
                        Render(); _canvas.Invalidate();
                    }
                    catch (Exception err) { Log("spell menu", err); }
                    // Focus returns to the view even when the action threw.
                    Focus(Microsoft.UI.Xaml.FocusState.Programmatic);
                };
                f.Items.Add(it);
            }
            // The separator is only added when a misspelled word was hit, dividing spell items
            // from the rest of the menu.
            f.Items.Add(new MenuFlyoutSeparator());
        }
        catch (Exception e) { Log("spell menu", e); }
    }

    // ===== Tables ==========================================================

    /// <summary>Focused table's selection summary, or null when it can't be read.</summary>
    public TableState? TableStateNow()
    {
        try { return _session.TableState(); } catch (Exception) { return null; }
    }
    public bool MergeCells(bool down = false)
    {
        // Without down, a plain merge on the current selection is tried first; if it fails, the
        // caret cell merges with its neighbour.
        if (!down && RunCommand("mergeCells", "{}")) return true;
        var c = CaretCell();
        if (c is null) return false;
        // Cell at row 2, col 1, spans 1×1: right merge gives r2=2, c2=2; down gives r2=3, c2=1.
        int r2 = c.Row + c.RowSpan - 1 + (down ? 1 : 0), c2 = c.Col + c.ColSpan - 1 + (down ? 0 : 1);
        return RunCommand("mergeCells", JsonSerializer.Serialize(new { r1 = c.Row, c1 = c.Col, r2, c2 }));
    }
    internal TableCell? CaretCell()
    {
        var x = _r; if (x is null) return null;
        try
        {
            var info = DocInfo.Parse(SafeDoc());
            // Line index of the selection head; the first table cell on that line is returned.
            var li = RunMap.ToLine(x.View.Lines, (int)x.View.Selection.Head).Item1;
            foreach (var t in TableMap.Find(x.View.Lines, info.Tables, info.TableSpans))
                foreach (var c in t.Cells) if (c.Line == li) return c;
        }
        catch (Exception) { }
        return null;
    }
    // Column widths, merged-cell count and table state flags for the current doc.
    string TableReadout()
    {
        try
        {
            var n = TableTools.Merged(DocInfo.Parse(SafeDoc()).TableSpans);
            // tstate: merge / split / header-row flags, focused view only
            var st = _focused || Target == this ? TableStateNow() : null;
            // Flags concatenate, so a mergeable table with a header row gives "tstate=MH" and no
            // flags gives "tstate=". On any exception the fallback string omits colw.
            return $"{ColumnWidthReadout()};merged={n};tstate={(st is null ? "-" : (st.CanMerge ? "M" : "") + (st.CanSplit ? "S" : "") + (st.HeaderRow ? "H" : ""))}";
        }
        catch (Exception) { return "merged=0;tstate=-"; }
    }

    // ===== Column widths: explicit one-cell drag ===========================
    ColEdge? ColEdgeAt(Point p)
    {
        if (!Interactive) return null;
        // The first edge whose hit rectangle contains the point wins.
        foreach (var e in _colEdges) if (e.Hit.Contains(p)) return e;
        return null;
    }

    bool BeginColResize(Point p, PointerRoutedEventArgs e)
    {
        var hit = ColEdgeAt(p);
        if (hit is null) return false;
        // The current width starts equal to the start width; StartX anchors the horizontal delta.
        _colDrag = new ColDrag(hit.Table, hit.Col, hit.Width, p.X, hit.Width, hit.CellLine);
        // Capturing the pointer keeps move and release events arriving after the pointer leaves
        // the edge.
        _root.CapturePointer(e.Pointer);
        return true;
    }

    void MoveColResize(Point p)
    {
        if (_colDrag is not { } d) return;
        double w = TableColumnRules.Dragged(d.StartWidth, p.X - d.StartX);
        // Changes under half a pixel are ignored, avoiding a re-render for each tiny move.
        if (Math.Abs(w - d.Width) < .5) return;
        _colDrag = d with { Width = w }; _textRev = ulong.MaxValue; Render();
    }

    // Width lands through one cell command; a no-op drag sends nothing.
    void EndColResize(PointerRoutedEventArgs e)
    {
        if (_colDrag is not { } d) return;
        // The release position is applied first so the final width matches the last pointer
        // position.
        MoveColResize(e.GetCurrentPoint(_root).Position);
        // Dragged() already clamps, so the applied width is the visible one.
        d = _colDrag ?? d;
        _colDrag = null;
        try { _root.ReleasePointerCapture(e.Pointer); } catch { }
        try
        {
            var x = _r;
            // The width is committed only if the cell's line still exists and the width changed by
            // at least half a pixel.
            if (x is not null && d.CellLine < x.View.Lines.Length && Math.Abs(d.Width - d.StartWidth) >= .5)
            {
                var off = x.View.Lines[d.CellLine].Offset;
                // Collapsing the selection at the cell's line start makes setColumnWidth apply to
                // that cell's table.
                _session.SetViewSelection(off, off);
                RunCommand("setColumnWidth", TableColumnRules.Args(d.Col, d.Width));
            }
        }
        catch (Exception err) { Log("column resize", err); }
        // Render runs even when nothing was sent, which removes the drag preview.
        _textRev = ulong.MaxValue; Render();
    }

    string ColumnWidthReadout()
    {
        try
        {
            // Only the focused view reports; the others read '-'.
            if (!_focused && Target != this) return "colw=-";
            var w = _session.ColumnWidths();
            // Widths are rounded and joined by '/': 120.4 and 80.6 give "colw=120/81".
            return "colw=" + (w is null ? "-" : string.Join("/", w.Select(x => ((int)Math.Round(x)).ToString())));
        }
        catch (Exception) { return "colw=-"; }
    }

}
