using System.Runtime.InteropServices;
using System.Text.Json;
using Microsoft.Graphics.Canvas;
using Microsoft.Graphics.Canvas.UI.Xaml;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.Foundation;
using Windows.UI;
using Jalrivio.Native;
using Task = System.Threading.Tasks.Task;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using Jalrivio.Windows.Views;

namespace Jalrivio.Windows.Controls;

internal sealed partial class BoxTextView : UserControl
{
    /// <summary>
    /// The first image or attachment under <paramref name="p"/>, in decoration order.
    /// </summary>
    private Deco? MediaAt(Point p)
    {
        // Overlapping rects resolve to the earliest decoration.
        foreach (var d in _decos)
        {
            if (d.Kind != DecoKind.Image && d.Kind != DecoKind.FileCard)
                continue;
            if (d.Rect.Contains(p))
                return d;
        }
        return null;
    }

    /// <summary>
    /// The image or attachment whose node is exactly the current selection.
    /// </summary>
    private Deco? SelectedMedia()
    {
        if (_r is not { } v)
            return null;
        var sel = v.View.Selection;
        var lo = Math.Min(sel.Anchor, sel.Head);
        var hi = Math.Max(sel.Anchor, sel.Head);
        foreach (var d in _decos)
        {
            if (d.Kind != DecoKind.Image && d.Kind != DecoKind.FileCard)
                continue;
            // Decorations whose line index is outside the current lines are skipped.
            if (d.Line < 0 || d.Line >= v.View.Lines.Length)
                continue;
            // A media node counts as selected only when the selection spans exactly one position
            // starting at its line's offset, in either direction.
            if (v.View.Lines[d.Line].Offset == lo && hi == lo + 1)
                return d;
        }
        return null;
    }

    private bool IsSelectedNode(int lineIndex)
    {
        if (_r is not { } v || lineIndex < 0 || lineIndex >= v.View.Lines.Length)
            return false;
        var sel = v.View.Selection;
        var o = v.View.Lines[lineIndex].Offset;
        return Math.Min(sel.Anchor, sel.Head) == o && Math.Max(sel.Anchor, sel.Head) == o + 1;
    }

    /// <summary>
    /// An image's file or an attachment's target for the Media menu's actions, or null when the
    /// line isn't a media block.
    /// </summary>
    private (string Src, string Name, bool Image)? MediaAttrs(int lineIndex)
    {
        if (_r is not { } v || lineIndex < 0 || lineIndex >= v.View.Lines.Length)
            return null;
        var line = v.View.Lines[lineIndex];
        if (!IsMediaKind(line.Kind))
            return null;
        try
        {
            // Empty attributes parse as an empty object, so every key falls back to its default
            // below.
            using var doc = JsonDocument.Parse(string.IsNullOrEmpty(line.AttrsJson) ? "{}" : line.AttrsJson);
            var root = doc.RootElement;
            if (line.Kind == "image")
            {
                var file = Str(root, "src") ?? "";
                var alt = Str(root, "alt");
                // A blank alt gives the name "image" followed by whatever MediaRules.ExtOf returns
                // for the file.
                return (file, string.IsNullOrWhiteSpace(alt) ? "image" + MediaRules.ExtOf(file) : alt!, true);
            }
            return (Str(root, "url") ?? "", Str(root, "name") ?? "file", false);
        }
        catch (JsonException)
        {
            // Malformed attributes make the line behave as if it were not media.
            return null;
        }
    }

    /// <summary>
    /// What the UI-automation tests assert against: each picture's load state, each attachment's
    /// name, each picture's drawn size, the selected image's corner, the selected node and the
    /// uploads in flight.
    /// </summary>
    internal string MediaState()
    {
        // Before the first render, only the images, files and node fields are reported.
        if (_r is not { } v)
            return "images=;files=;node=none";
        var images = new List<string>();
        var files = new List<string>();
        // Attachment names have ';', '|' and ',' percent-encoded because those characters separate
        // fields and entries in the result, so "a;b" is reported as "a%3Bb".
        for (var i = 0; i < v.View.Lines.Length; i++)
        {
            var line = v.View.Lines[i];
            if (line.Kind == "image")
            {
                var src = MediaAttrs(i)?.Src ?? "";
                // A picture missing from the cache reports "none".
                images.Add(MediaCache.Peek(src)?.State ?? "none");
            }
            else if (line.Kind == "fileAttachment")
                files.Add((MediaAttrs(i)?.Name ?? "file").Replace(";", "%3B").Replace("|", "%7C").Replace(",", "%2C"));
        }
        var node = SelectedMedia() is { } sel ? sel.Kind == DecoKind.Image ? "image" : "file" : "none";
        var sizes = _decos.Where(d => d.Kind == DecoKind.Image)
            .Select(d => $"{Math.Round(d.Rect.Width)}x{Math.Round(d.Rect.Height)}");
        var corner = "";
        if (SelectedMedia() is { Kind: DecoKind.Image } img)
        {
            try
            {
                // The transform throws when the control isn't in the visual tree. The corner then
                // stays empty.
                var p = _root.TransformToVisual(this).TransformPoint(new Point(img.Rect.Right, img.Rect.Bottom));
                corner = $"{Math.Round(p.X)},{Math.Round(p.Y)}";
            }
            catch
            { }
        }
        // Fields are ';'-separated. Images and sizes are ','-joined and files '|'-joined; each
        // size is the drawn box rounded as WxH, like "320x180".
        return $"images={string.Join(",", images)};files={string.Join("|", files)};sizes={string.Join(",", sizes)};corner={corner};node={node};upload={_uploading}";
    }

    /// <summary>Saves a picture with the platform save picker, or asks to open a web picture instead.</summary>
    public async Task SaveMediaAsync(int lineIndex)
    {
        if (MediaAttrs(lineIndex) is not { } a || a.Src.Length == 0)
            return;
        try
        {
            // The prefix check is case-insensitive and also matches "https".
            if (a.Src.StartsWith("http", StringComparison.OrdinalIgnoreCase))
            {
                Tell("This picture lives on the web: open it to save it.", false);
                return;
            }
            var r = await _source.DownloadFile(a.Src);
            if (!r.Ok)
            {
                Tell(r.Error ?? $"Couldn't save “{a.Name}”.", true);
                return;
            }
            // A name without an extension takes the source's extension, so the saved file keeps a
            // type.
            if (await MediaPicker.SaveAsync(MediaRules.ExtOf(a.Name).Length == 0 ? a.Name + MediaRules.ExtOf(a.Src) : a.Name, r.Value!.Bytes))
                Tell($"Saved “{a.Name}”", false);
        }
        catch (Exception ex)
        {
            Log("save media", ex);
            Tell($"Couldn't save “{a.Name}”.", true);
        }
    }

    /// <summary>The four corner handles' rects, 9px squares centred on the image's corners.</summary>
    private static Rect[] Handles(Rect r) =>
        [new(r.X - 4.5, r.Y - 4.5, 9, 9), new(r.Right - 4.5, r.Y - 4.5, 9, 9),
         new(r.X - 4.5, r.Bottom - 4.5, 9, 9), new(r.Right - 4.5, r.Bottom - 4.5, 9, 9)];

    /// <summary>Which corner handle of the selected image <paramref name="p"/> is over, if any.</summary>
    private (Deco D, int Corner)? HandleAt(Point p)
    {
        if (SelectedMedia() is not { Kind: DecoKind.Image } d)
            return null;
        // Each handle's hit area adds 3px on every side, so a 9px handle takes hits over 15px.
        var hs = Handles(d.Rect);
        for (var i = 0; i < hs.Length; i++)
            if (new Rect(hs[i].X - 3, hs[i].Y - 3, hs[i].Width + 6, hs[i].Height + 6).Contains(p))
                return (d, i);
        return null;
    }

    /// <summary>
    /// The diagonal resize cursor over the selected image's corner handles, the horizontal resize
    /// cursor over a column edge, and the text cursor elsewhere.
    /// </summary>
    private void UpdateCursor(Point p)
    {
        // Corners run 0 top-left, 1 top-right, 2 bottom-left and 3 bottom-right, so 0 and 3 share
        // the northwest-southeast diagonal. A handle wins over a column edge at the same point.
        var shape = HandleAt(p) is { } h
            ? h.Corner is 0 or 3 ? InputSystemCursorShape.SizeNorthwestSoutheast : InputSystemCursorShape.SizeNortheastSouthwest
            : ColEdgeAt(p) == null ? InputSystemCursorShape.IBeam : InputSystemCursorShape.SizeWestEast;
        // The cursor is only recreated when its shape changes.
        if (shape == _cursorShape)
            return;
        _cursorShape = shape;
        try
        {
            ProtectedCursor = InputSystemCursor.Create(shape);
        }
        catch
        { }
    }

    /// <summary>
    /// Begins a corner resize when <paramref name="p"/> is on a selected image's handle: the box's
    /// width follows the dragged horizontal distance (up to its own column) and its height its own
    /// aspect ratio, following the drag and committed as one <c>setImageWidth</c> on release.
    /// </summary>
    private bool BeginResize(Point p, PointerRoutedEventArgs e)
    {
        if (HandleAt(p) is not ({ } d, var corner) || _r is null)
            return false;
        // The aspect ratio is the decoded picture's own when it's cached, else the drawn box's.
        var aspect = d.Line >= 0 && MediaAttrs(d.Line) is { } a && MediaCache.Peek(a.Src) is { Bitmap: not null, W: > 0d } m
            ? m.H / m.W
            : d.Rect.Height / Math.Max(1, d.Rect.Width);
        // MaxW is the room from the box's left edge to the view width, never under 80. The clamp
        // range in MoveResize is therefore never empty.
        _rz = new Resize
        {
            Line = d.Line, Corner = corner, Start = p, Orig = d.Rect, Aspect = aspect,
            MaxW = Math.Max(80, _width - _boxes![d.Line].X), Now = d.Rect
        };
        // Capturing the pointer keeps move and release events coming when the drag leaves the root
        // element.
        _root.CapturePointer(e.Pointer);
        return true;
    }

    /// <summary>Moves the resize of the selected image to track the pointer.</summary>
    private void MoveResize(Point p)
    {
        if (_rz is not { } r)
            return;
        var dx = p.X - r.Start.X;
        // Corners 0 and 2 are the left-hand handles, so dragging them left widens the image. A
        // 200px image dragged -50px at a left corner becomes 250px wide, while the box keeps its
        // top-left corner and grows right and down.
        var w = r.Corner is 0 or 2 ? r.Orig.Width - dx : r.Orig.Width + dx;
        // Width stays between 80px and the room measured at drag start.
        w = Math.Min(Math.Max(w, 80), r.MaxW);
        var h = w * r.Aspect;
        r.Now = new Rect(r.Orig.X, r.Orig.Y, w, h);
        _canvas.Invalidate();
    }

    /// <summary>Commits a resize as one <c>setImageWidth</c> and redraws at the new size.</summary>
    private void EndResize(PointerRoutedEventArgs e)
    {
        if (_rz is not { } r)
            return;
        // Takes the release position while _rz is still set, since MoveResize does nothing once it
        // is cleared.
        MoveResize(e.GetCurrentPoint(_root).Position);
        _rz = null;
        try { _root.ReleasePointerCapture(e.Pointer); } catch { }
        var w = MediaRules.ClampWidth(r.Now.Width);
        // A change under one pixel after clamping commits nothing. The redraw just drops the drag
        // preview.
        if (Math.Abs(w - r.Orig.Width) < 1)
        {
            _canvas.Invalidate();
            return;
        }
        try
        {
            // Puts the node selection back on the resized line before the command runs, if it has
            // moved off that line.
            if (_r is { } v && r.Line < v.View.Lines.Length && !IsSelectedNode(r.Line))
                _session.SetViewSelection(v.View.Lines[r.Line].Offset, v.View.Lines[r.Line].Offset + 1);
            // Height follows the preview's aspect, rounded and at least 1: width 300 at aspect 0.5
            // gives height 150.
            var h = Math.Max(1, Math.Round(w * r.Aspect));
            RunCommand("setImageWidth", JsonSerializer.Serialize(new { width = w, height = h }));
        }
        catch (Exception ex)
        {
            Log("resize", ex);
        }
        _textRev = ulong.MaxValue;
        Render();
    }

    public bool HasPicks => _picks.Length > 0;

    /// <summary>The pick spans as (start, end) document offsets.</summary>
    public IReadOnlyList<(int S, int E)> PickSpans =>
        _picks.Select(p => ((int)Math.Min(p.Anchor, p.Head), (int)Math.Max(p.Anchor, p.Head))).ToList();

    /// <summary>Whether this view accepts direct pointer/keyboard editing.</summary>
    public bool Editable => Interactive;

    private void RefreshPicks()
    {
        // Any failure reading the picks leaves the list empty.
        try { _picks = _session.PickCount() > 0 ? _session.Picks() : []; }
        catch (Exception) { _picks = []; }
    }

    private void DrawPicks(CanvasDrawingSession ds)
    {
        foreach (var p in _picks)
            DrawRange(ds, (int)Math.Min(p.Anchor, p.Head), (int)Math.Max(p.Anchor, p.Head), Alpha(C("Accent"), 0.28));
        // The drop target is drawn after the picks and fainter, at 0.18 against 0.28.
        if (_dragExtent is { } d)
            DrawRange(ds, (int)Math.Min(d.Anchor, d.Head), (int)Math.Max(d.Anchor, d.Head), Alpha(C("Accent"), 0.18));
    }

    /// <summary>
    /// Tints the whole block at <paramref name="line"/> as a drop target, or clears the tint with
    /// <c>line &lt; 0</c>.
    /// </summary>
    public void SetDragHighlight(int line)
    {
        ViewRange? hit = null;
        try
        {
            if (line >= 0 && _r is { } v && line < v.View.Lines.Length)
                hit = _session.BlockExtent(v.View.Lines[line].Offset);
        }
        catch (Exception)
        { }
        // A failed lookup clears the tint rather than leaving the previous one.
        _dragExtent = hit;
        _canvas.Invalidate();
    }

    /// <summary>The document offset where a line starts, or 0 when it's out of range.</summary>
    public uint LineOffset(int line) => _r is { } v && line >= 0 && line < v.View.Lines.Length ? v.View.Lines[line].Offset : 0;

    /// <summary>The bounds of the block holding <paramref name="line"/>, or null before the first render.</summary>
    public BlockSpan? BlockSpanAt(int line) => _r is { } v ? BlockOps.Of(v.View.Lines, line) : null;

    public void ClearPicks(bool collapse)
    {
        if (!Interactive)
            return;
        try { _session.PickClear(collapse); Render(); } catch (Exception ex) { Log("pick clear", ex); }
    }

    /// <summary>
    /// Toggles the caret's whole block in the picks; returns whether it was added.
    /// </summary>
    public bool PickCaretLine()
    {
        if (!Interactive)
            return false;
        try
        {
            // Pending IME text is committed and the composition state reset before the picks
            // change. The other edits below do the same before touching the document.
            if (_composing || _r?.View.Marked != null)
            {
                _session.FinishComposition();
                _composing = false;
                _ime.Clear();
            }
            var added = _session.PickToggleLine(_r!.View.Selection.Head);
            Render();
            return added;
        }
        catch (Exception ex)
        {
            Log("pick line", ex);
            return false;
        }
    }

    /// <summary>
    /// A Ctrl+click: a single click snapshots the picks and toggles the block under it; a double
    /// or triple click first undoes that toggle, and a double click re-anchors the pick there.
    /// </summary>
    private void CtrlPress(int clicks, int off)
    {
        // The first click of every double or triple click arrives here as a single click, so it
        // always snapshots and toggles first.
        if (clicks == 1)
        {
            _ctrlSnapshot = _session.Picks();
            _session.PickClick((uint)off);
            _session.PickToggleLine((uint)off);
            _ctrlToggle = true;
            return;
        }
        // Only the first call after a single click restores anything, because _ctrlToggle is
        // cleared. A triple click after a double click leaves the picks as the double click set
        // them.
        UndoCtrlToggle();
        if (clicks == 2)
            _session.PickClick((uint)off);
    }

    /// <summary>Undoes the most recent Ctrl+click toggle by restoring the picks from before it.</summary>
    private void UndoCtrlToggle()
    {
        if (!_ctrlToggle)
            return;
        _ctrlToggle = false;
        try
        {
            _session.PickClear(false);
            // Spans are re-added in start-end order whichever way they were anchored.
            foreach (var p in _ctrlSnapshot)
                _session.PickAdd(Math.Min(p.Anchor, p.Head), Math.Max(p.Anchor, p.Head));
        }
        catch (Exception ex)
        {
            Log("pick undo", ex);
        }
    }

    /// <summary>
    /// Keyboard handling for the whole pick group on a page, dispatched when this view holds the
    /// caret: Ctrl+C/Ctrl+X, Delete/Backspace, Tab, Shift+Tab, Alt+Shift+ArrowUp/Down, Escape.
    /// Returns true when the key belonged to the group.
    /// </summary>
    private bool HandlePickKey(string name, bool ctrl, bool alt, bool shift)
    {
        var pv = PageView.Current;
        if (pv is null || !pv.PicksOnPage())
            return false;
        var views = pv.PickViews(this);
        // Ctrl+C and Ctrl+X are claimed before the general Ctrl check below, which lets every
        // other Ctrl chord fall through to normal editing.
        if (ctrl && !alt && (name is "c" or "x"))
        {
            PickClipboard(views, name == "x");
            return true;
        }
        if (ctrl)
            return false;
        switch (name)
        {
            case "Escape" when !alt && !shift:
                pv.ClearAllPicks(true);
                return true;
            case "Delete" or "Backspace" when !alt && !shift:
                // Each view applies the edit to its own picks in turn.
                foreach (var v in views)
                    v.PickEdit(s => s.PickDelete());
                return true;
            case "Tab" when !alt:
                foreach (var v in views)
                    v.PickEdit(s => shift ? s.PickOutdent() : s.PickIndent());
                return true;
        }
        if (alt && shift && name is "ArrowUp" or "ArrowDown")
        {
            foreach (var v in views)
                v.PickEdit(s => s.PickMove(name == "ArrowUp"));
            return true;
        }
        return false;
    }

    /// <summary>Runs one pick-group mutation on this view.</summary>
    internal bool PickEdit(Func<EditorSession, bool> edit) => BlockEdit(edit);

    /// <summary>
    /// Copies or cuts every picked block across <paramref name="views"/> to the clipboard as one
    /// text and HTML payload, in view order.
    /// </summary>
    internal static void PickClipboard(IReadOnlyList<BoxTextView> views, bool cut)
    {
        var copies = new List<(string Text, string Html)>();
        foreach (var v in views)
        {
            // Non-interactive views contribute nothing. A view that fails is logged and the other
            // views are still copied.
            if (!v.Interactive)
                continue;
            try
            {
                if (v._r!.View.Marked != null)
                    v._session.FinishComposition();
                var d = cut ? v._session.PickCut() : v._session.PickCopy();
                copies.Add((d.Text, d.Html));
                v.Render();
            }
            catch (Exception ex)
            {
                Log("pick copy", ex);
            }
        }
        var (text, html) = PickRules.Join(copies);
        // The clipboard is written once, after every view, with the joined payload.
        WriteClipboard(text, html, cut);
    }

    /// <summary>
    /// Moves the block at <paramref name="line"/> before or after the block at <paramref name="toLine"/>.
    /// </summary>
    public bool BlockMoveTo(int line, int toLine, bool after) =>
        BlockEdit(s => s.MoveBlock(LineOffset(line), LineOffset(toLine), after));

    /// <summary>Moves the picked group before or after the block at <paramref name="toLine"/>.</summary>
    public bool PickMoveTo(int toLine, bool after) =>
        BlockEdit(s => s.PickMoveTo(LineOffset(toLine), after));

    /// <summary>
    /// Moves the block at <paramref name="line"/> (or, with <paramref name="picks"/>, the picked
    /// group) out of <paramref name="from"/> and into <paramref name="to"/> before or after the
    /// block at <paramref name="toLine"/>, undoing the take when the drop fails.
    /// </summary>
    public static bool MoveAcross(BoxTextView from, int line, bool picks, BoxTextView to, int toLine, bool after, LivePage? live = null)
    {
        if (!from.Interactive || !to.Interactive)
            return false;
        try
        {
            if (from._composing || from._r?.View.Marked != null)
            {
                from._session.FinishComposition();
                from._composing = false;
                from._ime.Clear();
            }
            // The take is itself an edit on the source session. If the insert fails or throws, it
            // is reverted with Undo.
            var slice = picks ? from._session.TakePicks() : from._session.TakeBlock(from.LineOffset(line));
            if (slice is null)
                return false;
            var moved = false;
            try
            {
                moved = to._session.InsertBlockAt(to.LineOffset(toLine), slice!, after);
            }
            catch (Exception ex)
            {
                Log("insert block", ex);
            }
            // On success the two sessions' steps are linked, so one undo reverts both the take and
            // the insert.
            if (!moved)
                from._session.Undo();
            else
                LinkSteps(live, from._session, to._session);
            from.Render();
            to.Render();
            return moved;
        }
        catch (Exception ex)
        {
            Log("move across", ex);
            return false;
        }
    }

    /// <summary>
    /// Moves every source view's picked group into <paramref name="to"/> as one merged slice
    /// before or after the block at <paramref name="toLine"/>; when the drop fails every take is
    /// undone in reverse order. Refused when the target is itself one of the sources.
    /// </summary>
    public static bool MovePicksAcross(IReadOnlyList<BoxTextView> sources, BoxTextView to, int toLine,
        bool after, LivePage live)
    {
        // One non-interactive source refuses the whole move before anything is taken.
        if (!to.Interactive || sources.Count == 0 || sources.Any(s => !s.Interactive || ReferenceEquals(s, to)))
            return false;
        var taken = new List<(BoxTextView View, BlockSlice Slice)>();
        try
        {
            foreach (var s in sources)
            {
                if (s._composing || s._r?.View.Marked != null)
                {
                    s._session.FinishComposition();
                    s._composing = false;
                    s._ime.Clear();
                }
                // Views with nothing picked are left out, so they are neither merged nor undone.
                if (s._session.TakePicks() is { } slice)
                    taken.Add((s, slice));
            }
            if (taken.Count == 0)
                return false;
            var moved = false;
            try
            {
                // A single slice is inserted as it is. Merging only runs for two or more.
                var merged = taken.Count == 1 ? taken[0].Slice : NvCore.MergeBlockSlices(taken.Select(t => t.Slice).ToArray());
                moved = to._session.InsertBlockAt(to.LineOffset(toLine), merged, after);
            }
            catch (Exception ex)
            {
                Log("insert picks", ex);
            }
            // On failure the takes are undone from last to first. A failed undo is logged and the
            // remaining undos still run.
            if (moved)
                LinkSteps(live, taken.Select(t => t.View._session).Append(to._session).ToArray());
            else
                for (var i = taken.Count - 1; i >= 0; i--)
                    try { taken[i].View._session.Undo(); } catch (Exception ex) { Log("undo take", ex); }
            foreach (var (v, _) in taken)
                v.Render();
            to.Render();
            return moved;
        }
        catch (Exception ex)
        {
            Log("move picks across", ex);
            // An exception anywhere also undoes every take recorded so far, last first.
            for (var i = taken.Count - 1; i >= 0; i--)
                try { taken[i].View._session.Undo(); }
                catch (Exception)
                { }
            return false;
        }
    }

    /// <summary>Links the sessions' latest undo steps on <paramref name="live"/> so they undo
    /// together; a no-op without a page.</summary>
    internal static void LinkSteps(LivePage? live, params EditorSession[] sessions)
    {
        // Without a page, each session keeps its own separate undo step.
        if (live is null)
            return;
        try
        {
            live.LinkUndoSteps(sessions);
        }
        catch (Exception ex)
        {
            Log("link undo", ex);
        }
    }

    /// <summary>
    /// Strips inline formatting from the selection: toggles off every style mark active there and
    /// unsets its text and highlight colours. The mark list is one snapshot taken before the run:
    /// <c>toggle_mark</c> on an already-set mark removes it for the whole span, so re-reading
    /// it between toggles would flip each one back on.
    /// </summary>
    public bool ClearFormatting()
    {
        if (!Interactive)
            return false;
        var moved = false;
        try
        {
            if (_composing || _r?.View.Marked != null)
            {
                _session.FinishComposition();
                _composing = false;
                _ime.Clear();
            }
            var marks = _r?.Active.Marks ?? [];
            (ViewMarkKind Kind, string Name)[] clears =
                [(ViewMarkKind.Bold, "bold"), (ViewMarkKind.Italic, "italic"),
                    (ViewMarkKind.Underline, "underline"), (ViewMarkKind.Strike, "strike"),
                    (ViewMarkKind.Code, "code")];
            // Only marks present in the snapshot are toggled, so a mark that is off is never
            // turned on.
            foreach (var (kind, name) in clears)
                if (marks.Any(m => m.Kind == kind))
                    moved |= _session.Command("toggleMark", "{\"mark\":\"" + name + "\"}");
            // Colours are removed with unset commands rather than toggles.
            if (marks.Any(m => m.Kind == ViewMarkKind.TextColor))
                moved |= _session.Command("unsetColor", "{}");
            if (marks.Any(m => m.Kind == ViewMarkKind.Highlight))
                moved |= _session.Command("unsetHighlight", "{}");
            Render();
        }
        catch (Exception ex)
        {
            Log("clear formatting", ex);
        }
        // True when any one of the commands reported a change.
        return moved;
    }

    /// <summary>
    /// Inserts a block chosen on the ribbon through the slash menu, or starts a page link with "[[".
    /// </summary>
    public bool RibbonInsert(string kind)
    {
        if (!Interactive)
            return false;
        try
        {
            if (_composing || _r?.View.Marked != null)
            {
                _session.FinishComposition();
                _composing = false;
                _ime.Clear();
            }
            bool inserted;
            if (kind == "page-link")
            {
                // A page link only types the opening "[[" and always reports success.
                _session.InsertText("[[");
                inserted = true;
            }
            else
            {
                // Every kind but "divider" is passed unchanged as the slash item's title.
                var title = kind == "divider" ? "Divider" : kind;
                _session.InsertText("/");
                var spaced = false;
                // When typing "/" opens no suggestion, it is replaced by " /" so the slash follows
                // a space.
                if (_session.ViewRender().Suggestion == null)
                {
                    _session.Key("Backspace");
                    _session.InsertText(" /");
                    spaced = true;
                }
                inserted = _session.Command("pickSlash", JsonSerializer.Serialize(new { title }));
                // A refused pick removes the typed slash, plus the space when one was added. After
                // a successful pick, one more Backspace follows when the space was added.
                if (!inserted)
                {
                    _session.Key("Backspace");
                    if (spaced)
                        _session.Key("Backspace");
                }
                else if (spaced)
                    _session.Key("Backspace");
            }
            Render();
            return inserted;
        }
        catch (Exception ex)
        {
            Log("ribbon insert " + kind, ex);
            return false;
        }
    }
}
