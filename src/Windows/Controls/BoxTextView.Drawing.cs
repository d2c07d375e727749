/*
 * Builds the visuals of the text view and paints them. It makes a XAML row for a task reference,
 * lays out table cells, and runs the Win2D draw pass. LayoutTable sets X, Y, W and H on shared
 * `_boxes` entries and appends to `_decos` and `_colEdges`. Draw later reads those same
 * collections, so layout has to run first for boxes and decorations to be in place. Draw paints in
 * a fixed order: background decorations, line backgrounds, picks and selection, then text and
 * atoms, then overlay widgets, and finally spelling, IME and carets. Later layers cover earlier
 * ones, and exceptions from drawing are logged to a temp file instead of leaving the canvas
 * handler.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Windows.Foundation;
using Jalrivio.Windows;
using Jalrivio.Windows.Data;
using Microsoft.Graphics.Canvas;
using Microsoft.Graphics.Canvas.Geometry;
using Microsoft.Graphics.Canvas.Text;
using Microsoft.Graphics.Canvas.UI.Xaml;
using Jalrivio.Native;
using Jalrivio.Windows.Text;
using UIElement = Microsoft.UI.Xaml.UIElement;
using UTColors = Windows.UI.Color;

namespace Jalrivio.Windows.Controls;

sealed partial class BoxTextView : UserControl
{
    /// <summary>
    /// Returns one grid row for a task reference. When the id is null or the task can't be found,
    /// it returns a placeholder with a message and a "Remove from page" button instead.
    /// </summary>
    UIElement TaskRow(string? id, double x, double w)
    {
        // A null id skips the lookup and goes straight to the placeholder.
        TaskItem? t = id is null ? null : _source.FindTask(id);
        if (t is null)
        {
            StackPanel gone = new() { Orientation = Orientation.Horizontal, Spacing = 8, VerticalAlignment = VerticalAlignment.Center };
            gone.Children.Add(new Icon("file-x-corner", 15, Color("TextMuted")) { VerticalAlignment = VerticalAlignment.Center });
            TextBlock goneText = Ui.Text("This task was deleted or is not visible to you.", 12.5, Color("TextMuted"), 400);
            goneText.VerticalAlignment = VerticalAlignment.Center;
            gone.Children.Add(goneText);
            Button remove = new() { Content = "Remove from page", Style = Ui.Style("GhostButtonStyle"), Height = RuleUnit, Padding = new Thickness(10, 0, 10, 0), FontSize = 12.5, FontWeight = new global::Windows.UI.Text.FontWeight { Weight = 600 }, Foreground = Color("Text2") };
            gone.Children.Add(remove);
            // The placeholder grid uses the same width, minimum height, padding and three columns
            // as a live row, and its content spans all three columns, so a missing task takes the
            // same space.
            Grid idle = new() { Width = w, MinHeight = 36, Padding = new Thickness(4, 3, 6, 3), ColumnSpacing = 8, CornerRadius = new CornerRadius(8) };
            idle.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            idle.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            idle.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            Grid.SetColumnSpan(gone, 3);
            idle.Children.Add(gone);
            return idle;
        }
        // The id and done state are captured when the row is built. The circle's click sends the
        // opposite of that captured state: if the task was not done, the click calls
        // ToggleTaskFromLine(id, true).
        string taskId = t.Id;
        bool wasDone = t.Done;

        // Three columns: the status circle (auto), the wrapping title (star) and the metadata
        // strip (auto).
        Grid g = new() { Width = w, MinHeight = 36, Padding = new Thickness(4, 3, 6, 3), ColumnSpacing = 8, CornerRadius = new CornerRadius(8) };
        g.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        g.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        Button circle = new()
        {
            Style = (Microsoft.UI.Xaml.Style)Microsoft.UI.Xaml.Application.Current.Resources["GhostButtonStyle"],
            Width = 26,
            Height = 26,
            Padding = new Thickness(0),
            CornerRadius = new CornerRadius(13),
            VerticalAlignment = VerticalAlignment.Top,
            Margin = new Thickness(-4, 1, 0, 0),
            Content = TaskParts.Circle(Color, t.Priority, wasDone, 18),
        };
        // The automation id, name and item status expose the done state as "done=1" or "done=0" to
        // UI automation.
        AutomationProperties.SetAutomationId(circle, $"task-line-circle-{taskId}");
        AutomationProperties.SetName(circle, wasDone ? "Mark not done" : "Mark done");
        AutomationProperties.SetItemStatus(circle, wasDone ? "done=1" : "done=0");
        circle.Click += (_, _) => ToggleTaskFromLine(taskId, !wasDone);
        g.Children.Add(circle);

        // An empty title is shown as "Untitled task". Done tasks get the muted colour and a
        // strikethrough.
        TextBlock title = Ui.Text(t.Title.Length == 0 ? "Untitled task" : t.Title, 16, t.Done ? Color("TextMuted") : Color("Text"), 400, 24);
        title.TextWrapping = TextWrapping.Wrap;
        title.Padding = new Thickness(0, 2, 0, 2);
        if (t.Done) title.TextDecorations = global::Windows.UI.Text.TextDecorations.Strikethrough;
        Grid.SetColumn(title, 1);
        g.Children.Add(title);

        StackPanel meta = new() { Orientation = Orientation.Horizontal, Spacing = 4, VerticalAlignment = VerticalAlignment.Top, Margin = new Thickness(0, 5, 0, 0) };
        // The checklist count appears only when there are items, and its count text turns the
        // Success colour when every item is done, as with 3/3.
        if (t.ChecklistTotal > 0)
            meta.Children.Add(Compact(TaskParts.IconText("square-check", 12, $"{t.ChecklistDone}/{t.ChecklistTotal}", 11.5, Color("Text2"), t.ChecklistDone == t.ChecklistTotal ? Color("Success") : Color("Text2"), 400)));
        // The flag appears only for priorities 1 to 3; any other value shows no flag.
        if (t.Priority is >= 1 and <= 3)
            meta.Children.Add(Compact(new Icon("flag", 13, TaskParts.PriorityBrush(Color, t.Priority))));
        if (t.DueLabel is { } due)
            meta.Children.Add(Compact(TaskParts.IconText("calendar-days", 13, due, 11.5, TaskParts.ToneBrush(Color, t.Tone), TaskParts.ToneBrush(Color, t.Tone), 400)));
        if (t.Assignee is { } assignee)
            meta.Children.Add(Ui.Avatar(assignee, 20, "#f59e0b"));
        // This list-plus icon has no handler attached here.
        meta.Children.Add(new Icon("list-plus", 13, Color("Text2")) { VerticalAlignment = VerticalAlignment.Center, Margin = new Thickness(4, 0, 0, 0) });
        Button open = Ui.IconButton("maximize-2", 13, 24, 24, "Open task details", 6);
        AutomationProperties.SetAutomationId(open, $"task-line-open-{taskId}");
        open.Click += (_, _) => OpenTaskFromLine(taskId);
        meta.Children.Add(open);
        // Tapping the title and clicking the open button both call OpenTaskFromLine with the same
        // captured id.
        title.Tapped += (_, _) => OpenTaskFromLine(taskId);
        Grid.SetColumn(meta, 2);
        g.Children.Add(meta);
        return g;
    }

    /// <summary>
    /// Lays out one table whose top is at y and returns the y just below its last row. It measures
    /// every cell's line boxes, derives row heights, records cell and column-rule decorations, then
    /// places each box inside its row.
    /// </summary>
    double LayoutTable(TableLayoutInfo tbl, double y, string text)
    {
        CanvasDevice device = CanvasDevice.GetSharedDevice();
        ViewLine[] lines = _r.View.Lines;
        int cols = tbl.Cols;
        // ToArray copies the stored widths, so the drag override below doesn't change
        // tbl.ColWidths. When no widths are stored, the value stays null.
        double[] colWidths = tbl.ColWidths?.ToArray()!;
        ColDrag? drag = _colDrag;
        // A column drag in progress on this table, matched by its first line, replaces that
        // column's width so the layout follows it. An array is allocated if none was stored, and
        // Col < cols keeps the index in range.
        if (drag is not null && drag.Table == tbl.FirstLine && drag.Col < cols)
        {
            colWidths ??= new double[cols];
            colWidths[drag.Col] = drag.Width;
        }
        // Edges is indexed from 0 up to cols here: edges[c] is column c's left edge and edges[c+1]
        // its right edge.
        double[] edges = TableColumnRules.Edges(colWidths, cols, _width - 1);
        double[] tableRowHeight = new double[tbl.Rows];
        Dictionary<(int, int), double> totalHeight = [];
        Dictionary<(int, int), List<LineBox>> cellBoxes = [];
        Dictionary<(int, int), TableCell> cellMeta = [];
        foreach (TableCell cell in tbl.Cells)
        {
            ViewLine line = lines[cell.Line];
            LineBox box = _boxes[cell.Line];
            box.M = MetricsOf(line);
            // Inner width is the spanned width minus 10 on each side, but never below 10. With
            // edges 0, 200, 500, a cell at column 0 with ColSpan 2 gets 500 - 0 - 20 = 480 and X =
            // 10. Clamping with cols stops an oversized span from reading past the last edge.
            double innerW = Math.Max(10, edges[Math.Min(cols, cell.Col + cell.ColSpan)] - edges[cell.Col] - 20);
            box.X = edges[cell.Col] + 10;
            box.W = innerW;
            // Text lines are measured at the inner width. Other lines get a fixed height of 27.2.
            if (line.IsText)
                SafeBuildText(box, text, device, innerW, new());
            else
                box.H = 27.2;
            (int, int) key = (cell.Row, cell.Col);
            // A cell can cover several lines. TryAdd keeps the first TableCell per (row, col) as
            // its metadata, while every line's box is appended to that key's list.
            cellMeta.TryAdd(key, cell);
            if (!cellBoxes.TryGetValue(key, out var list)) cellBoxes[key] = list = [];
            list.Add(box);
        }
        foreach (var (key, list) in cellBoxes)
        {
            // Cell height is the sum of its box heights plus CellPadY at top and bottom. Only
            // cells spanning a single row set row heights at this stage.
            double h = list.Sum(b => b.H) + 2 * CellPadY;
            totalHeight[key] = h;
            TableCell cm = cellMeta[key];
            if (cm.RowSpan <= 1) tableRowHeight[key.Item1] = Math.Max(tableRowHeight[key.Item1], h);
        }
        // rowspan cells grow their last spanned row if they don't fit
        foreach (var (key, total) in totalHeight)
        {
            // The span is clamped to the rows left: in a 4-row table, a cell at row 3 with RowSpan
            // 3 gets span 1 and is skipped.
            int span = Math.Min(cellMeta[key].RowSpan, tbl.Rows - key.Item1);
            if (span <= 1) continue;
            double rows = 0;
            // Rows still at 0 count as EmptyRow. If a spanning cell needs 100 but its rows give 30
            // + 40 = 70, its last spanned row grows by 30.
            for (int rr = key.Item1; rr < key.Item1 + span; rr++) rows += tableRowHeight[rr] == 0 ? EmptyRow : tableRowHeight[rr];
            if (rows < total) tableRowHeight[key.Item1 + span - 1] += total - rows;
        }
        // tableRow[r] becomes the top of row r as a running sum, and bottom ends just below the
        // last row.
        double[] tableRow = new double[tbl.Rows];
        double bottom = y;
        for (int r = 0; r < tbl.Rows; r++)
        {
            tableRow[r] = bottom;
            bottom += tableRowHeight[r] == 0 ? EmptyRow : tableRowHeight[r];
        }
        // cell backgrounds: header tint, colour fills, then the grid rule around each cell.
        foreach (var (key, cell) in cellMeta)
        {
            // Span is at least 1. The cell's bottom is the top of the first row after its span, or
            // the table bottom when the span reaches the last row.
            int span = Math.Max(1, Math.Min(cell.RowSpan, tbl.Rows - cell.Row));
            double cellBottom = cell.Row + span < tbl.Rows ? tableRow[cell.Row + span] : bottom;
            // The header test checks every entry at this row and column, not only the one kept in
            // cellMeta.
            bool header = tbl.Cells.Any(k => k.Row == cell.Row && k.Col == cell.Col && k.Header);
            // The decoration carries the cell's background text and Flag 1 for headers. Draw uses
            // these for the tint and the header fill.
            _decos.Add(new Deco(DecoKind.TableCell, new Rect(edges[cell.Col], tableRow[cell.Row], edges[Math.Min(cols, cell.Col + cell.ColSpan)] - edges[cell.Col], cellBottom - tableRow[cell.Row]),
                cell.Background, header ? 1 : 0));
        }
        // column rules at each column's right edge
        int ruleLine = tbl.Cells.Count > 0 ? tbl.Cells[0].Line : -1;
        if (ruleLine >= 0)
            for (int c = 1; c <= cols; c++)
                _colEdges.Add(new ColEdge(new Rect(edges[c] - 3, y, 6, bottom - y), tbl.FirstLine, c - 1, edges[c - 1], edges[c] - edges[c - 1], ruleLine));
        // cells are stacked inside each tableRow frame
        foreach (var (key, list) in cellBoxes)
        {
            // Boxes of a cell stack in the order they were added, starting CellPadY below the top
            // of the cell's first row. This holds for row-spanning cells too.
            double yy = tableRow[key.Item1] + CellPadY;
            foreach (LineBox b in list)
            {
                b.Y = yy;
                yy += b.H;
            }
        }
        return bottom;
    }

    internal static void Trace(string m)
    {
        // Writes only when JALRIVIO_TRACE is set. Write failures are swallowed so tracing can
        // never throw during drawing.
        if (Environment.GetEnvironmentVariable("JALRIVIO_TRACE") is null) return;
        try
        {
            // Shares the log file with LogText but stamps milliseconds.
            System.IO.File.AppendAllText(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "jalrivio-text.log"), $"{DateTime.Now:HH:mm:ss.fff} {m}{Environment.NewLine}");
        }
        catch
        {
        }
    }

    /// <summary>
    /// Exception.ToString includes the type, message and stack trace.
    /// </summary>
    internal static void Log(string where, Exception e)
    {
        LogText(where, e.ToString());
    }

    /// <summary>
    /// Unlike Trace, this writes whether or not JALRIVIO_TRACE is set. Write failures are still
    /// swallowed.
    /// </summary>
    internal static void LogText(string where, string what)
    {
        try
        {
            System.IO.File.AppendAllText(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "jalrivio-text.log"), $"{DateTime.Now:HH:mm:ss} {where}: {what}{Environment.NewLine}");
        }
        catch
        {
        }
    }

    /// <summary>
    /// The wrapper keeps an exception in Draw from leaving the canvas event; the rest of that frame
    /// is skipped and the error is logged.
    /// </summary>
    void OnDraw(CanvasControl sender, CanvasDrawEventArgs args)
    {
        try { Draw(args.DrawingSession); } catch (Exception e) { Log("draw", e); }
    }

    /// <summary>
    /// Nothing is drawn until a render exists. `_r` is read once into a local so the whole pass
    /// uses one render.
    /// </summary>
    void Draw(CanvasDrawingSession ds)
    {
        Trace("draw");
        ViewRender? r = _r;
        if (r is null) return;
        UTColors border = C("Border"), text = C("Text");

        // The first decoration pass paints block backgrounds, which sit under everything else.
        foreach (Deco d in _decos)
            switch (d.Kind)
            {
                case DecoKind.Callout:
                    ds.FillRoundedRectangle(d.Rect, 8, 8, C("BgSubtle"));
                    ds.DrawRoundedRectangle(Inset(d.Rect, .5), 8, 8, border, 1);
                    DrawEmoji(ds, d.Text ?? "", new Rect(d.Rect.X + 12, d.Rect.Y + 12, RuleUnit, RuleUnit));
                    break;
                case DecoKind.Quote:
                    ds.FillRectangle(d.Rect, C("BorderStrong"));
                    break;
                case DecoKind.TaskGuide:
                    ds.FillRectangle(d.Rect, border);
                    break;
                case DecoKind.CodeBlock:
                    ds.FillRoundedRectangle(d.Rect, 8, 8, C("BgSubtle"));
                    ds.DrawRoundedRectangle(Inset(d.Rect, .5), 8, 8, border, 1);
                    // The language label gets a "▾" only when Interactive. The copy label reads
                    // "Copied" on the line in `_copiedLine` and is right-aligned in a 60-wide box
                    // ending 14 from the right edge.
                    DrawSmall(ds, CodeLanguageLabel(d.Text) + (Interactive ? "  ▾" : ""), d.Rect.X + 14, d.Rect.Y + 6, 12, C("Text2"), CanvasHorizontalAlignment.Left);
                    DrawSmall(ds, d.Line == _copiedLine ? "Copied" : "Copy", d.Rect.Right - 14 - 60, d.Rect.Y + 6, 12, d.Line == _copiedLine ? C("Text") : C("TextMuted"), CanvasHorizontalAlignment.Right, 60);
                    break;
                case DecoKind.Rule:
                    ds.FillRectangle(d.Rect, border);
                    break;
                case DecoKind.TableCell:
                    if (d.Flag == 1) ds.FillRectangle(d.Rect, C("BgSubtle"));
                    // The colour tint is drawn only for a 7-character text starting with '#', at
                    // 28% alpha over any header fill. Other values draw no tint.
                    if (d.Text is { Length: 7 } h && h[0] == '#') ds.FillRectangle(d.Rect, Alpha(Hex(h), .28));
                    // The border rectangle is grown by 1 before the half-pixel inset, so
                    // neighbouring cells' borders land on the same shared line.
                    ds.DrawRectangle(Inset(new Rect(d.Rect.X, d.Rect.Y, d.Rect.Width + 1, d.Rect.Height + 1), .5), border, 1);
                    break;
                case DecoKind.Image:
                    DrawImage(ds, d, border);
                    break;
                case DecoKind.FileCard:
                    ds.FillRoundedRectangle(d.Rect, 8, 8, C("Bg"));
                    ds.DrawRoundedRectangle(Inset(d.Rect, .5), 8, 8, border, 1);
                    Rect icon = new(d.Rect.X + 10, d.Rect.Y + 9, 34, 34);
                    ds.FillRoundedRectangle(icon, 7, 7, C("AccentSoft"));
                    // Card text is split on newlines. The first part is drawn as the title,
                    // leaving 110 free at the right. A non-empty second part is drawn
                    // right-aligned in a 70-wide box.
                    string[] lines = (d.Text ?? "").Split('\n');
                    DrawSmall(ds, lines[0], d.Rect.X + 54, d.Rect.Y + 16, 15, text, CanvasHorizontalAlignment.Left, d.Rect.Width - 54 - 110, 500);
                    if (lines.Length > 1 && lines[1].Length > 0)
                        DrawSmall(ds, lines[1], d.Rect.Right - 10 - RuleUnit - 8 - 70, d.Rect.Y + 17, 12, C("TextMuted"), CanvasHorizontalAlignment.Right, 70);
                    break;
            }

        // backgrounds, picks and selection under the text
        foreach (LineBox b in _boxes)
        {
            // Boxes that are hidden or have no text layout are skipped in both line passes.
            if (b.Hidden || b.Text is null) continue;
            foreach (Back back in b.Backs) DrawBack(ds, b, back);
        }
        DrawPicks(ds);
        // The selection is drawn before the text, so glyphs stay on top of it.
        if (ShowSelection || _focused) DrawSelection(ds, r);

        foreach (LineBox b in _boxes)
        {
            if (b.Hidden || b.Text is null) continue;
            ds.DrawTextLayout(b.Text, (float)b.X, (float)b.Y, text);
            foreach (AtomDraw a in b.Atoms) DrawAtom(ds, b, a);
        }

        // widgets drawn over the text
        foreach (Deco d in _decos)
            switch (d.Kind)
            {
                case DecoKind.Marker:
                    DrawMarker(ds, d);
                    break;
                case DecoKind.Image:
                case DecoKind.FileCard:
                    // A selected image or file card gets an accent outline. For an image being
                    // resized on the same line, the outline and handles follow the live rectangle
                    // z.Now instead of the laid-out one.
                    if (IsSelectedNode(d.Line) && (ShowSelection || _focused))
                    {
                        Rect sel = d.Kind == DecoKind.Image && _rz is { } z && z.Line == d.Line ? z.Now : d.Rect;
                        ds.DrawRoundedRectangle(Inset(sel, -1), 8, 8, C("AccentSolid"), 2);
                        if (d.Kind == DecoKind.Image)
                            foreach (Rect handle in Handles(sel))
                            {
                                ds.FillRoundedRectangle(handle, 2, 2, Colors.White);
                                ds.DrawRoundedRectangle(handle, 2, 2, C("AccentSolid"), 1.5f);
                            }
                    }
                    break;
                case DecoKind.Checkbox:
                    {
                        Rect rr = d.Rect;
                        // Flag 1 draws a filled box with a white round-capped tick. Otherwise only
                        // an outline is drawn, inset so the stroke stays inside the rectangle.
                        if (d.Flag == 1)
                        {
                            ds.FillRoundedRectangle(rr, 3.5f, 3.5f, C("AccentSolid"));
                            using CanvasPathBuilder tick = new(ds);
                            tick.BeginFigure((float)(rr.X + 3.6), (float)(rr.Y + 7.8));
                            tick.AddLine((float)(rr.X + 6.4), (float)(rr.Y + 10.6));
                            tick.AddLine((float)(rr.X + 11.4), (float)(rr.Y + 4.8));
                            tick.EndFigure(CanvasFigureLoop.Open);
                            using CanvasGeometry path = CanvasGeometry.CreatePath(tick);
                            ds.DrawGeometry(path, Colors.White, 1.8f, new CanvasStrokeStyle
                            {
                                StartCap = CanvasCapStyle.Round, EndCap = CanvasCapStyle.Round, LineJoin = CanvasLineJoin.Round
                            });
                        }
                        else
                            ds.DrawRoundedRectangle(Inset(rr, .75), 3.5f, 3.5f, C("TextMuted"), 1.5f);
                        break;
                    }
                case DecoKind.ToggleArrow:
                    // a drawn triangle, right when collapsed, down when expanded
                    double tx = d.Rect.X + 12, ty = d.Rect.Y + 13.5;
                    using (CanvasPathBuilder tri = new(ds))
                    {
                        if (d.Flag == 1)
                        {
                            tri.BeginFigure((float)(tx - 4.5), (float)(ty - 3));
                            tri.AddLine((float)(tx + 4.5), (float)(ty - 3));
                            tri.AddLine((float)tx, (float)(ty + 3));
                        }
                        else
                        {
                            tri.BeginFigure((float)(tx - 3), (float)(ty - 4.5));
                            tri.AddLine((float)(tx - 3), (float)(ty + 4.5));
                            tri.AddLine((float)(tx + 3), (float)ty);
                        }
                        tri.EndFigure(CanvasFigureLoop.Closed);
                        using CanvasGeometry g = CanvasGeometry.CreatePath(tri);
                        ds.FillGeometry(g, C("TextMuted"));
                    }
                    break;
            }

        // Overlays go last. The local caret shows when ShowSelection is set, or when the view is
        // focused and `_caretOn` is true.
        DrawSpell(ds);
        DrawIme(ds, r);
        if (ShowSelection || (_focused && _caretOn)) DrawCaret(ds, r);
        DrawRemoteCarets(ds, r);
    }

    /// <summary>
    /// A positive d shrinks the rectangle on every side and a negative d grows it, with width and
    /// height never below 0. Inset by .5 keeps a 1-pixel stroke inside the original bounds.
    /// </summary>
    static Rect Inset(Rect r, double d) => new(r.X + d, r.Y + d, Math.Max(0, r.Width - 2 * d), Math.Max(0, r.Height - 2 * d));

    /// <summary>
    /// Draws one line of text without wrapping, trimmed by character to the given width, in a
    /// layout box 1.5 times the font size tall. Alignment applies within that box, so right-aligned
    /// text ends at x plus width. The format and layout are created and disposed on every call.
    /// </summary>
    void DrawSmall(CanvasDrawingSession ds, string s, double x, double y, double size, UTColors c, CanvasHorizontalAlignment align, double width = 400, int weight = 400)
    {
        using CanvasTextFormat f = new() { FontFamily = "Segoe UI", FontSize = (float)size, FontWeight = new global::Windows.UI.Text.FontWeight((ushort)weight), HorizontalAlignment = align, WordWrapping = CanvasWordWrapping.NoWrap, TrimmingGranularity = CanvasTextTrimmingGranularity.Character };
        using CanvasTextLayout layout = new(ds, s, f, (float)width, (float)(size*1.5));
        ds.DrawTextLayout(layout, (float)x, (float)y, c);
    }
}
