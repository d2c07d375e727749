/*
 * Keeps a sample notes source's ink and text boxes in memory. While Offline, each page's strokes
 * live in a dictionary that is filled lazily from demo ink. Every ink change except undo and redo
 * goes through Edit first, which pushes a copy of the page's strokes onto that page's undo stack
 * and clears its redo stack. A stroke's ops are a flat float array of tagged records: kind 0 or 1
 * carries x and y, and kind 2 adds a width. Points reads these records, while Mapped and
 * MoveInkStrokes rewrite them, and Measured recomputes a stroke's bounds from them. Changed
 * strokes get fresh "n"-prefixed ids from one shared counter, and box methods turn boxes into a
 * JSON clip and paste it back with an offset and new z order.
 */
using Jalrivio.Native;
using Jalrivio.Windows.Text;
using Json = System.Text.Json;
using Task = System.Threading.Tasks.Task;

namespace Jalrivio.Windows.Data;

/// <summary>Sample data that starts how the real app ships.</summary>
public sealed partial class SampleNotesSource : INotesSource

{
    // Ink helpers

    private static InkStroke Measured(InkStroke s)
    {
        // The bounds start inverted, so a stroke with no points leaves minX greater than maxX and
        // is returned unchanged. A kind-2 point at (10, 20) with radius 2 gives bounds 8..12 by
        // 18..22.
        var minX = float.MaxValue;
        var minY = float.MaxValue;
        var maxX = float.MinValue;
        var maxY = float.MinValue;
        // Kind 0 and 1 points yield radius 0, so they widen the bounds by nothing.
        foreach (var (x, y, r) in Points(s.Ops))
        {
            minX = Math.Min(minX, x - r);
            minY = Math.Min(minY, y - r);
            maxX = Math.Max(maxX, x + r);
            maxY = Math.Max(maxY, y + r);
        }

        return minX > maxX ? s : s with { MinX = minX, MinY = minY, MaxX = maxX, MaxY = maxY };
    }

    /// <summary>Each stroke's points: (x, y, width / 2).</summary>
    private static IEnumerable<(float X, float Y, float Radius)> Points(float[] ops)
    {
        // The index moves by a whole record each time. An unknown tag skips one float, and a
        // record cut off at the array's end stops the walk. For example, [0,5,6, 2,7,8,1.5] yields
        // (5,6,0) and then (7,8,1.5).
        for (var i = 0; i < ops.Length;)
        {
            switch ((int)ops[i])
            {
                case 0 or 1 when i + 2 < ops.Length:
                    yield return (ops[i + 1], ops[i + 2], 0);
                    i += 3;
                    break;
                case 2 when i + 3 < ops.Length:
                    yield return (ops[i + 1], ops[i + 2], ops[i + 3]);
                    i += 4;
                    break;
                case 0 or 1 or 2: i = ops.Length; break;
                default: i++; break;
            }
        }
    }

    /// <summary>
    /// Returns the stored list itself, so callers that add or remove items change the page's ink. A
    /// page seen for the first time is seeded from DemoInk.
    /// </summary>
    private List<InkStroke> Strokes(string pageId) =>
        _ink.TryGetValue(pageId, out var strokes) ? strokes : _ink[pageId] = DemoInk(pageId).ToList();

    public IReadOnlyList<InkStroke> InkOf(string pageId)
    {
        // When not Offline this falls back to DemoInk. When Offline it hands out a copy, so
        // callers can't change the stored strokes.
        if (!Offline) return DemoInk(pageId);
        return Strokes(pageId).ToList();
    }

    public bool CanInk(string pageId) => Offline;

    // Snapshots the page's strokes onto the undo stack before a change.
    private List<InkStroke> Edit(string pageId)
    {
        // The snapshot is a copy taken before the caller mutates the live list that is returned. A
        // new edit clears redo, because the redo history no longer follows from this state.
        var strokes = Strokes(pageId);
        if (!_inkHistory.TryGetValue(pageId, out var history))
            _inkHistory[pageId] = history = (new Stack<List<InkStroke>>(), new Stack<List<InkStroke>>());
        history.Item1.Push(strokes.ToList());
        history.Item2.Clear();
        return strokes;
    }

    public bool AddInkStroke(string pageId, InkStrokeBuilder builder, byte tool, uint color)
    {
        // An empty builder is rejected before Edit, so it leaves no undo entry.
        if (!Offline || builder.PointCount() == 0) return false;
        // The stroke is built with zero bounds, and Measured then fills them in from its points.
        Edit(pageId).Add(Measured(new InkStroke("n" + _inkSeq++, tool == 1, color,
            builder.Preview(Array.Empty<float>()), 0, 0, 0, 0)));
        return true;
    }

    public bool EraseInk(string pageId, float[] track, float radius, bool partial)
    {
        if (!Offline) return false;
        // Collects the ids first, so that any hits are removed together in one DeleteInkStrokes
        // call and make one undo entry.
        var hit = Strokes(pageId).Where(s => Touches(s, track, radius)).Select(s => s.Id).ToList();
        // When nothing is hit, this returns true without pushing any history.
        return hit.Count == 0 || DeleteInkStrokes(pageId, hit);
    }

    private static bool Touches(InkStroke s, float[] track, float radius)
    {
        // The track is read as x,y pairs, and a trailing odd value is ignored.
        for (var i = 0; i + 1 < track.Length; i += 2)
        {
            var x = track[i];
            var y = track[i + 1];
            // This is a cheap check against the stroke's bounds, widened by the radius, made
            // before looking at each point.
            if (x < s.MinX - radius || x > s.MaxX + radius || y < s.MinY - radius || y > s.MaxY + radius)
                continue;
            // The per-point test is a square with a 2-unit margin. With radius 5, a point at
            // (100,100) is hit by (106,103), because 6 and 3 are both at most 7.
            if (Points(s.Ops).Any(p => Math.Abs(p.X - x) <= radius + 2 && Math.Abs(p.Y - y) <= radius + 2))
                return true;
        }
        return false;
    }

    // A stroke is lassoed when at least half of its points fall inside.
    public IReadOnlyList<string> InkHitLasso(string pageId, float[] polygon)
    {
        if (!Offline) return Array.Empty<string>();
        var hit = new List<string>();
        foreach (var stroke in Strokes(pageId))
        {
            var points = Points(stroke.Ops).ToList();
            // Three points with two inside gives 4 >= 3, which is a hit, while one inside gives 2
            // < 3, which is not. A stroke with no points is never lassoed.
            if (points.Count > 0 && points.Count(p => Inside(polygon, p.X, p.Y)) * 2 >= points.Count)
                hit.Add(stroke.Id);
        }
        return hit;
    }

    private static bool Inside(float[] poly, float x, float y)
    {
        var inside = false;
        var n = poly.Length / 2;
        // This is even-odd ray casting over x,y vertex pairs. j trails i and starts at the last
        // vertex, which closes the polygon, and a polygon with no vertices returns false.
        for (int i = 0, j = n - 1; i < n; j = i++)
        {
            float xi = poly[i * 2], yi = poly[i * 2 + 1];
            float xj = poly[j * 2], yj = poly[j * 2 + 1];
            // The straddle test is checked first, so yj - yi is never zero when the division runs.
            if (yi > y != yj > y && x < (xj - xi) * (y - yi) / (yj - yi) + xi)
                inside = !inside;
        }
        return inside;
    }

    public IReadOnlyList<string> InkHitPoint(string pageId, float x, float y, float radius)
    {
        if (!Offline) return Array.Empty<string>();
        // Treats the point as a track of one position.
        return Strokes(pageId).Where(s => Touches(s, new[] { x, y }, radius)).Select(s => s.Id).ToList();
    }

    public IReadOnlyList<(string, string)>? MoveInkStrokes(
        string pageId, IReadOnlyList<string> ids, float dx, float dy)
    {
        if (!Offline) return null;
        // Edit runs before matching, so a snapshot is pushed even when no ids match.
        var strokes = Edit(pageId);
        var moved = new List<(string, string)>();
        for (var i = 0; i < strokes.Count; i++)
        {
            if (!ids.Contains(strokes[i].Id)) continue;
            var s = strokes[i];
            var ops = (float[])s.Ops.Clone();
            // Walks the records the same way Points does and shifts only x and y. Widths are kept,
            // which is why the bounds below can be shifted rather than measured again.
            for (var k = 0; k < ops.Length;)
            {
                var kind = (int)ops[k];
                var size = kind is 0 or 1 ? 3 : kind == 2 ? 4 : 0;
                if (size == 0) { k++; continue; }
                if (k + size > ops.Length) break;
                ops[k + 1] += dx;
                ops[k + 2] += dy;
                k += size;
            }
            // Every moved stroke gets a new id, and the (old, new) pairs let the caller remap its
            // selection.
            var id = "n" + _inkSeq++;
            strokes[i] = s with
            {
                Id = id, Ops = ops,
                MinX = s.MinX + dx, MaxX = s.MaxX + dx,
                MinY = s.MinY + dy, MaxY = s.MaxY + dy,
            };
            moved.Add((s.Id, id));
        }
        return moved;
    }

    /// <summary>Applies an affine matrix [a b c d e f]; widths scale by its area factor.</summary>
    private static float[] Mapped(float[] ops, float[] m)
    {
        float a = m[0], b = m[1], c = m[2], d = m[3], e = m[4], f = m[5];
        // Widths scale by the square root of the absolute determinant. A uniform scale of 2, as in
        // [2,0,0,2,0,0], has determinant 4, so widths double.
        var scale = (float)Math.Sqrt(Math.Abs(a * d - b * c));
        // Works on a clone, so the input ops are left unchanged.
        var mapped = (float[])ops.Clone();
        for (var i = 0; i < mapped.Length;)
        {
            var kind = (int)mapped[i];
            var size = kind is 0 or 1 ? 3 : kind == 2 ? 4 : 0;
            if (size == 0) { i++; continue; }
            if (i + size > mapped.Length) break;
            var x = mapped[i + 1];
            var y = mapped[i + 2];
            // The point is mapped as x' = a·x + c·y + e and y' = b·x + d·y + f.
            mapped[i + 1] = a * x + c * y + e;
            mapped[i + 2] = b * x + d * y + f;
            if (size == 4) mapped[i + 3] *= scale;
            i += size;
        }
        return mapped;
    }

    private IReadOnlyList<string>? Rewrite(
        string pageId, IReadOnlyList<string> ids, Func<InkStroke, InkStroke> make)
    {
        // An empty id list returns null before Edit, so it records no history.
        if (!Offline || ids.Count == 0) return null;
        var strokes = Edit(pageId);
        var rewritten = new List<string>();
        for (var i = 0; i < strokes.Count; i++)
        {
            if (!ids.Contains(strokes[i].Id)) continue;
            // Each rewritten stroke gets a new id, and Measured recomputes its bounds because the
            // transform can change them.
            var s = Measured(make(strokes[i]) with { Id = "n" + _inkSeq++ });
            strokes[i] = s;
            rewritten.Add(s.Id);
        }
        return rewritten;
    }

    /// <summary>
    /// A matrix shorter than six values is rejected with null and records no history.
    /// </summary>
    public IReadOnlyList<string>? TransformInk(string pageId, IReadOnlyList<string> ids, float[] matrix) =>
        matrix.Length >= 6 ? Rewrite(pageId, ids, s => s with { Ops = Mapped(s.Ops, matrix) }) : null;

    public IReadOnlyList<string>? RestyleInk(string pageId, IReadOnlyList<string> ids, uint color) =>
        Rewrite(pageId, ids, s => s with { Color = color });

    public IReadOnlyList<string>? DuplicateInk(
        string pageId, IReadOnlyList<string> ids, float dx, float dy)
    {
        if (!Offline || ids.Count == 0) return null;
        var strokes = Edit(pageId);
        var copies = new List<string>();
        // The ToList is needed because the loop appends to strokes, and changing a list while
        // enumerating it would throw.
        foreach (var stroke in strokes.Where(s => ids.Contains(s.Id)).ToList())
        {
            // The translation matrix has determinant 1, so copies keep their widths. Copies are
            // appended after all existing strokes.
            var copy = Measured(stroke with
            {
                Id = "n" + _inkSeq++,
                Ops = Mapped(stroke.Ops, new[] { 1f, 0, 0, 1, dx, dy }),
            });
            strokes.Add(copy);
            copies.Add(copy.Id);
        }
        return copies;
    }

    public IReadOnlyList<string>? InkToFront(string pageId, IReadOnlyList<string> ids) =>
        Restack(pageId, ids, true);

    public IReadOnlyList<string>? InkToBack(string pageId, IReadOnlyList<string> ids) =>
        Restack(pageId, ids, false);

    private IReadOnlyList<string>? Restack(string pageId, IReadOnlyList<string> ids, bool front)
    {
        if (!Offline || ids.Count == 0) return null;
        var strokes = Edit(pageId);
        // The matching strokes are given new ids before removal. RemoveAll then matches on the old
        // ids, so these copies survive and keep their relative order.
        var moved = strokes.Where(s => ids.Contains(s.Id))
            .Select(s => s with { Id = "n" + _inkSeq++ }).ToList();
        strokes.RemoveAll(s => ids.Contains(s.Id));
        // To the front means the end of the list, and to the back means its start.
        if (front) strokes.AddRange(moved);
        else strokes.InsertRange(0, moved);
        return moved.Select(s => s.Id).ToList();
    }

    public bool DeleteInkStrokes(string pageId, IReadOnlyList<string> ids)
    {
        if (!Offline) return false;
        // Pushes a snapshot and returns true even when no id matches.
        Edit(pageId).RemoveAll(s => ids.Contains(s.Id));
        return true;
    }

    public bool? PageUndo(string pageId, bool undo)
    {
        if (!Offline || !_inkHistory.TryGetValue(pageId, out var history)) return null;
        // Undo pops from the undo stack onto redo, and redo does the reverse. The current strokes
        // go onto the opposite stack, so the step can be reversed.
        var source = undo ? history.Item1 : history.Item2;
        var target = undo ? history.Item2 : history.Item1;
        // With no history or an empty source stack, this returns null rather than false.
        if (source.Count == 0) return null;
        target.Push(Strokes(pageId).ToList());
        _ink[pageId] = source.Pop();
        return true;
    }

    public bool? CanPageUndo(string pageId, bool undo)
    {
        if (!Offline || !_inkHistory.TryGetValue(pageId, out var history)
            || (undo ? history.Item1 : history.Item2).Count <= 0)
            return null;
        return true;
    }

    // Box text — a probe can supply live text in place of the seeded text.

    public void SetBoxTextProbe(Func<string, string> probe) => _boxText = probe;

    public PageToolResult<string> BoxClip(string pageId, IReadOnlyList<string> boxIds)
    {
        if (!CanEditBoxes(pageId) || !_pages.TryGetValue(pageId, out var page))
            return PageToolResult<string>.Fail("Not available.");

        var boxes = new Json.Nodes.JsonArray();
        var texts = new List<string>();
        foreach (var id in boxIds)
        {
            var box = page.Boxes.FirstOrDefault(x => x.Id == id);
            // One missing box fails the whole clip.
            if (box is null) return PageToolResult<string>.Fail("That box is gone.");
            // Text comes from the probe keyed "box:" + id when one is set, otherwise from the seed
            // text, and otherwise is empty.
            var text = _boxText?.Invoke("box:" + id) ?? _seedText.GetValueOrDefault(id, "");
            texts.Add(text);
            boxes.Add(new Json.Nodes.JsonObject
            {
                ["x"] = box.X,
                ["y"] = box.Y,
                ["w"] = box.Width,
                ["content"] = Paragraphs(text),
            });
        }

        // The clip holds each box's position, width and paragraph content, plus the plain text
        // with a blank line between boxes.
        return new PageToolResult<string>(new Json.Nodes.JsonObject
        {
            ["boxes"] = boxes,
            ["text"] = string.Join("\n\n", texts),
            ["cut"] = false,
        }.ToJsonString());
    }

    private static Json.Nodes.JsonNode Paragraphs(string text)
    {
        var arr = new Json.Nodes.JsonArray();
        // Each line becomes a paragraph, and an empty line gets no content array. For example,
        // "a\n\nb" gives three paragraphs with an empty one in the middle.
        foreach (var paragraph in text.Split('\n'))
            arr.Add(paragraph.Length == 0
                ? new Json.Nodes.JsonObject { ["type"] = "paragraph" }
                : new Json.Nodes.JsonObject
                {
                    ["type"] = "paragraph",
                    ["content"] = new Json.Nodes.JsonArray(new Json.Nodes.JsonObject
                    {
                        ["type"] = "text",
                        ["text"] = paragraph,
                    }),
                });
        return arr;
    }

    public PageToolResult<IReadOnlyList<string>> PasteBoxes(
        string pageId, string clipJson, double? x, double? y)
    {
        if (!CanEditBoxes(pageId) || !_pages.TryGetValue(pageId, out var page))
            return PageToolResult<IReadOnlyList<string>>.Fail("Not available.");

        Json.Nodes.JsonArray? boxes;
        try
        {
            var n = Json.Nodes.JsonNode.Parse(clipJson);
            // Accepts either an object with a "boxes" array or a bare array.
            boxes = (n as Json.Nodes.JsonObject)?["boxes"] as Json.Nodes.JsonArray ?? n as Json.Nodes.JsonArray;
            // Every item must carry numeric x, y and w.
            _ = boxes?.Sum(b => (double)b!["x"]! + (double)b["y"]! + (double)b["w"]!);
        }
        catch (Exception) { boxes = null; }
        // A parse or cast failure above ends here too, because the catch set boxes to null.
        if (boxes is null || boxes.Count == 0)
            return PageToolResult<IReadOnlyList<string>>.Fail("That isn't a box.");

        var ids = new List<string>();
        var list = page.Boxes.ToList();
        // Pasted boxes take z values above the page's current highest, or above 0 on an empty
        // page.
        var z = list.Select(b => b.Z).DefaultIfEmpty(0).Max();
        var minX = boxes.Min(b => (double)b!["x"]!);
        var minY = boxes.Min(b => (double)b!["y"]!);
        // An explicit position needs both x and y. Otherwise BoxClipboardRules.Nudge picks the
        // spot from the clip's corner and the existing box positions.
        var (nx, ny) = x is { } px && y is { } py
            ? (px, py)
            : BoxClipboardRules.Nudge(
                minX, minY, list.Select(b => (b.X, b.Y)));
        // One offset moves the whole group, so the boxes keep their layout. Boxes at (40,60) and
        // (100,60) pasted at (10,10) get dx -30 and dy -50 and land at (10,10) and (70,10).
        var (dx, dy) = (nx - minX, ny - minY);

        foreach (var b in boxes)
        {
            // The id is "n" followed by the first eight hex digits of a new GUID.
            var id = "n" + Guid.NewGuid().ToString("N")[..8];
            // Reverses Paragraphs: the text runs in each paragraph are joined, and the paragraphs
            // are joined with newlines.
            var text = string.Join("\n",
                (b?["content"] as Json.Nodes.JsonArray ?? new()).Select(pp =>
                    string.Concat((pp?["content"] as Json.Nodes.JsonArray ?? new())
                        .Select(t => t?["text"]?.GetValue<string>() ?? ""))));
            _seedText[id] = text;
            // The position is rounded and kept at zero or more, and the width is rounded and
            // clamped to 120..2400.
            list.Add(new CanvasBox(
                Math.Max(0, Math.Round((double)b!["x"]! + dx)),
                Math.Max(0, Math.Round((double)b["y"]! + dy)),
                Math.Clamp(Math.Round((double)b["w"]!), 120, 2400.0),
                false,
                new[] { new BoxBlock(BlockKind.Paragraph, text) },
                "box:" + id,
                id,
                ++z));
            ids.Add(id);
        }

        // The page record is replaced as a whole, and then the change is logged and raised.
        _pages[pageId] = page with { Boxes = list };
        Log("box paste " + string.Join(",", ids));
        Raise();
        return new PageToolResult<IReadOnlyList<string>>(ids);
    }

    // An independent copy on the same page: the clip round-trips through
    // a fresh paste, and the new ids come back.
    public PageToolResult<IReadOnlyList<string>> DuplicateBoxes(
        string pageId, IReadOnlyList<string> boxIds)
    {
        // Null coordinates make the paste place the copy through Nudge.
        var clip = BoxClip(pageId, boxIds);
        return clip.Ok ? PasteBoxes(pageId, clip.Value!, null, null)
            : PageToolResult<IReadOnlyList<string>>.Fail(clip.Error);
    }

    public PageToolResult<bool> DeleteBoxesWithContent(
        string pageId, IReadOnlyList<string> boxIds)
    {
        if (!CanEditBoxes(pageId)) return PageToolResult<bool>.Fail("Not available.");
        // Makes one EditBoxes call per id. An id with no box makes the lambda report false, and
        // the result is still true.
        foreach (var id in boxIds)
            EditBoxes(pageId, l => l.RemoveAll(b => b.Id == id) > 0);
        Log("box delete-with-content " + string.Join(",", boxIds));
        return new PageToolResult<bool>(true);
    }

    // ---- Templates ----------------------------------------------

    public Task<PageToolResult<IReadOnlyList<TemplateItem>>> LoadTemplates(
        string sectionId) =>
        Task.FromResult(new PageToolResult<IReadOnlyList<TemplateItem>>(
            [..TemplateRules.Builtins.Concat(
                SavedNow().Where(t => !t.Scoped ||
                    TemplateRules.Offered(true, t.Scopes ?? [], ChainOf(sectionId))))]));

    public Task<TreeResult> CreatePageFromTemplate(string sectionId, TemplateItem template)
    {
        // Built-in templates get a title from TemplateRules.TitleOf using the current time, and an
        // empty name falls back to "Untitled".
        var name = template.Builtin
            ? TemplateRules.TitleOf(template.Id, DateTime.Now) : template.Name;
        var page = new PageSummary(NewId("page"), name.Length == 0 ? "Untitled" : name,
            0, template.Icon, false);
        AddPage(sectionId, page);
        EnsurePage(page, null);
        // _pages[page.Id] is read here, so this step has to follow AddPage and EnsurePage. It
        // replaces the page's boxes with one heading box.
        _pages[page.Id] = _pages[page.Id] with
        {
            Boxes =
            [
                new CanvasBox(20, 20, 560, true,
                    [new BoxBlock(BlockKind.Heading1, template.Name),
                     new BoxBlock(BlockKind.Paragraph,
                         "Started from the " + template.Name + " template.")])
            ]
        };
        Log("page from template " + template.Id);
        Raise();
        return Done(page.Id);
    }

    public Task<string?> SaveAsTemplate(string pageId, string name)
    {
        // Only the name is stored, under a generated "t-" id, and the call resolves to null.
        _savedTemplates.Add(new TemplateItem("t-" + NewId("saved"), name, null,
            "Saved template", false, false, false, false, null));
        Log("save as template " + name);
        return Task.FromResult<string?>(null);
    }

    /// <summary>
    /// Reminders follow the same Offline switch as ink.
    /// </summary>
    public bool SchedulesReminders => Offline;
}
