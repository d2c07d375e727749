using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using Windows.Foundation;

namespace Jalrivio.Windows.Views;

/// Page header + the canvas: draggable text boxes over a ruled sheet.
sealed partial class PageView : ThemedControl
{
    // Re-apply the width of every wide box on the page, preserving box position.
    internal void ApplyFullWidth()
    {
        foreach (var (field, f) in _frames)
        {
            var box = f.Box;
            if (box is { Wide: true } && f.Parent != null)
            {
                // Only frames currently in the tree are resized. Detached ones get their width
                // when placed again.
                f.SetGeometry(box.X, PageSettingsRules.BoxY(box.Y, _rules), BoxWidthOf(box));
            }
        }
        foreach (var (el, box) in _readOnlyBoxes)
        {
            if (box.Wide && el.Parent != null) el.Width = BoxWidthOf(box);
        }
    }

    // A box for the canvas: an editable frame when its text view is registered,
    // otherwise a read-only rendering of its blocks.
    UIElement Box(CanvasBox box)
    {
        double width = BoxWidthOf(box);
        if (box.Field != null && _views.TryGetValue(box.Field, out var view))
        {
            if (!_frames.TryGetValue(box.Field, out var f))
            {
                // A frame is built once per field and reused. It is editable only for a box with
                // an id on a page that allows editing.
                f = new BoxFrame(view, box.Id != null && _source.CanEditBoxes(PageId ?? ""), B);
                WireFrame(f);
                _frames[box.Field] = f;
            }
            // Detach from any previous parent before it is placed again.
            if (f.Parent is Panel p) p.Children.Remove(f);
            f.Box = box;
            view.OnPageChanged(false);
            // Honor the selection hook on this box only, not every
            // registered BoxTextView.
            if (SelectHook is { } hook && ReferenceEquals(box, _firstBox))
            {
                view.ShowSelection = true;
                view.SetSelection(hook.Item1, hook.Item2);
            }
            f.SetGeometry(box.X, PageSettingsRules.BoxY(box.Y, _rules), width);
            f.SetEditing(BoxTextView.Focused == view);
            return f;
        }

        var stack = new StackPanel();
        bool first = true;
        foreach (var block in box.Blocks)
        {
            stack.Children.Add(Block(block, first));
            first = false;
        }
        var t = new Border
        {
            Width = width,
            Padding = new Thickness(10, 6, 10, 6),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(6),
            BorderBrush = new SolidColorBrush(Microsoft.UI.Colors.Transparent),
            Child = stack,
        };
        Microsoft.UI.Xaml.Controls.Canvas.SetLeft(t, box.X);
        Microsoft.UI.Xaml.Controls.Canvas.SetTop(t, PageSettingsRules.BoxY(box.Y, _rules));
        _readOnlyBoxes.Add((t, box));
        return t;
    }

    void ApplyGeometry(NotePage page)
    {
        _rules = page.Rules;
        // Stack boxes by their Z: a higher Z paints above and wins overlapping hit-tests.
        var order = page.Boxes.OrderBy(b => b.Z).Select((b, i) => (b, i))
            .ToDictionary(x => x.b, x => x.i);
        foreach (var box in page.Boxes)
        {
            // Only boxes that have a frame are placed here.
            if (box.Field == null || !_frames.TryGetValue(box.Field, out var f)) continue;
            f.Box = box;
            f.SetGeometry(box.X, PageSettingsRules.BoxY(box.Y, _rules), BoxWidthOf(box));
            Microsoft.UI.Xaml.Controls.Canvas.SetZIndex(f, order[box]);
        }

        if (_surface is not null)
        {
            // The sheet grows to fit its boxes and ink, never below 320.
            var ink = PageId != null ? _source.InkOf(PageId) : Array.Empty<InkStroke>();
            // Example: with boxes up to Y 500 and ink reaching 900, the height is max(320, 820,
            // 940) = 940. This can shrink the sheet, unlike the growth in UpdateInk.
            double height = Math.Max(320, Math.Max(
                (page.Boxes.Count == 0 ? 0 : page.Boxes.Max(b => b.Y)) + 320,
                (ink.Count == 0 ? 0 : ink.Max(i => i.MaxY)) + 40));
            _surface.Height = height;
            if (_inkUnder != null) _inkUnder.Height = height;
            if (_inkOver != null) _inkOver.Height = height;
            if (_inkOverlay != null) _inkOverlay.Height = height;
        }
    }

    void UpdateInk(NotePage page)
    {
        var strokes = PageId != null ? _source.InkOf(PageId) : Array.Empty<InkStroke>();
        // The tools follow the surface's theme, not the OS's.
        bool dark = ActualTheme == ElementTheme.Dark;
        bool canInk = PageId != null && _source.CanInk(PageId);
        // Pen ink lives on a layer beneath the text; highlighter on a layer above it.
        if (strokes.Count > 0 || (canInk && InkTool.Shared.BarOpen))
        {
            // The layers are built lazily, only once ink exists or the bar is open on a page that
            // allows ink, and they are never rebuilt.
            if (_surface != null && _inkUnder == null)
            {
                double surfaceHeight = _surface.Height;
                double surfaceWidth = _surface.ActualWidth;
                _inkUnder = new InkLayer(highlighters: true) { Height = surfaceHeight, Width = surfaceWidth };
                _inkOver = new InkLayer(highlighters: false) { Height = surfaceHeight, Width = surfaceWidth };
                // Layer order is pen ink at -1 under every box, boxes from 0 up, highlighter at
                // 10000 and the tool overlay at 20000.
                Microsoft.UI.Xaml.Controls.Canvas.SetZIndex(_inkUnder, -1);
                Microsoft.UI.Xaml.Controls.Canvas.SetZIndex(_inkOver, 10000);
                _surface.Children.Add(_inkUnder);
                _surface.Children.Add(_inkOver);
            }
        }

        // The overlay needs both layers, so it is created only after them and only once.
        if (canInk && InkTool.Shared.BarOpen && _surface != null && _inkOverlay == null && _inkUnder != null && _inkOver != null)
        {
            // After each stroke edit the page is redrawn and the undo state refreshed.
            _inkOverlay = new InkOverlay(_source, PageId!, _inkUnder, _inkOver, () =>
            {
                if (PageId != null && _source.GetPage(PageId) is { } p) UpdateInk(p);
                UndoStateChanged?.Invoke();
            })
            {
                Height = _surface.Height,
                Width = _surface.ActualWidth,
            };
            var wrap = new Grid { HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Top };
            wrap.Children.Add(_inkOverlay);
            Microsoft.UI.Xaml.Controls.Canvas.SetZIndex(wrap, 20000);
            _surface.Children.Add(wrap);
        }

        if (_surface != null && strokes.Count > 0)
        {
            float strokeMaxY = strokes.Max(s => s.MaxY);
            // This only grows the sheet to keep the lowest stroke plus a 40 margin visible. It
            // never shrinks it here.
            if (strokeMaxY + 40 > _surface.Height)
            {
                float h = strokeMaxY + 40;
                _surface.Height = h;
                if (_inkUnder != null) _inkUnder.Height = h;
                if (_inkOver != null) _inkOver.Height = h;
                if (_inkOverlay != null) _inkOverlay.Height = h;
            }
        }
        _inkUnder?.Set(strokes, dark);
        _inkOver?.Set(strokes, dark);
        _inkOverlay?.SetStrokes(strokes, dark);
    }

    void OnInkTool()
    {
        // Only the first opening of the bar needs a rebuild. Once the overlay exists it is kept.
        if (_inkOverlay == null && InkTool.Shared.BarOpen && PageId != null && _source.GetPage(PageId) is { } p)
            UpdateInk(p);
    }

    void OnSurfacePressed(object sender, PointerRoutedEventArgs e)
    {
        // Only empty paper starts a box: a press that bubbled from a box must
        // not paint another one over it.
        if (!ReferenceEquals(e.OriginalSource, sender) || PageId is null) return;
        var point = e.GetCurrentPoint((UIElement)sender);
        if (!point.Properties.IsLeftButtonPressed) return;
        Select(null);
        ClearAllPicks(false); // clicking empty space unselects every block
        e.Handled = true;
        // The first press dismisses an open editor instead of making a box.
        bool hadFocus = BoxTextView.Focused != null || BoxTextView.AnyLinkEditorOpen;
        BoxTextView.CloseLinkEditor();
        BoxTextView.Focused?.Unfocus();
        BoxTextView.LeaveEditing();
        if (hadFocus || !_source.CanEditBoxes(PageId)) return;
        // DefaultIfEmpty makes the first box on an empty page get Z 1.
        double z = (_source.GetPage(PageId)?.Boxes.Select(b => b.Z).DefaultIfEmpty(0).Max() ?? 0) + 1; // new box on top
        // The press is clamped into the sheet, and the box is raised by 12 so the click lands
        // inside its first line.
        string? boxId = _source.CreateBox(PageId, Math.Max(point.Position.X, 0),
            PageSettingsRules.BoxY(Math.Max(point.Position.Y - 12, 0), _rules), 360, z);
        // Frames are keyed by "box:" plus the box id. If no frame exists yet, FocusBox does
        // nothing.
        if (boxId != null) FocusBox("box:" + boxId);
    }

    // Focus a box's editor once it's in the tree (it registers on load).
    void FocusBox(string field)
    {
        if (!_frames.TryGetValue(field, out var f)) return;
        var v = f.View;
        if (v.IsLoaded)
            DispatcherQueue.TryEnqueue(Microsoft.UI.Dispatching.DispatcherQueuePriority.Low, () => v.Focus(FocusState.Programmatic));
        else
        {
            // The handler is declared first so the lambda can unsubscribe itself, which makes it
            // fire on the first load only.
            RoutedEventHandler once = null;
            once = (_, __) => { v.Loaded -= once; v.Focus(FocusState.Programmatic); };
            v.Loaded += once;
        }
    }

    // An empty text box disappears once it leaves editing (after Esc, typing
    // it away) — unless it's mid-drag, when leaving is a focus steal.
    void RemoveIfEmpty(string field)
    {
        if (PageId is null || !field.StartsWith("box:")
            || !_views.TryGetValue(field, out var view) || !view.IsEmptyBox || _dragging != null) return;
        // The field key carries a "box:" prefix, and the stored id is what follows it.
        _source.DeleteBox(PageId, field["box:".Length..]);
    }

    void WireFrame(BoxFrame f)
    {
        WireHandle(f);
        f.View.PageLinkOpened += id => _source.OpenPage(id);
        f.View.TaskOpened = id => TaskOpened?.Invoke(id);
        f.View.Left += () => RemoveIfEmpty(f.Box.Field);
        if (!f.CanDrag) return;
        // The press state is shared by the bar and the handle closures of this frame, so only one
        // drag per frame is tracked.
        Point start = default;
        (double X, double Y, double W) orig = default;
        // Where the drag has taken the selection: a move's offset, a resize's width. Saved at release.
        (double X, double Y, double W) to = default;
        bool moved = false;
        // Right-click on the bar or the handle opens the box's menu.
        f.Bar.RightTapped += (_, e) => { Select(f.Box.Field); e.Handled = true; ShowBoxMenu(e.GetPosition(null)); };
        f.Handle.RightTapped += (_, e) => { Select(f.Box.Field); e.Handled = true; ShowBoxMenu(e.GetPosition(null)); };
        void Drag(UIElement h, bool resize)
        {
            h.PointerPressed += (s, e) =>
            {
                e.Handled = true;
                // On the sheet, which stays put while the frame follows the pointer.
                start = e.GetCurrentPoint(_surface).Position;
                orig = (f.Box.X, f.Box.Y, f.Box.Width);
                moved = false;
                Select(f.Box.Field);
                _dragging = f;
                ((UIElement)s).CapturePointer(e.Pointer);
            };
            h.PointerMoved += (s, e) =>
            {
                if (_dragging != f) return;
                var cur = e.GetCurrentPoint(_surface).Position;
                double dx = cur.X - start.X, dy = cur.Y - start.Y;
                // Movement under 4 on both axes is not a drag. The press stays a plain select and
                // nothing is persisted.
                if (!moved && Math.Abs(dx) < 4 && Math.Abs(dy) < 4) return;
                moved = true;
                bool bottom = e.KeyModifiers.HasFlag(global::Windows.System.VirtualKeyModifiers.Shift);
                // Walk the selection (or just this box), preserving each box's own offset.
                var originals = (f.Box.Id != null ? ResolveSelectionItems() : [])
                    .Where(z => ItemBox(z) != null).Select(z => (z, ItemBox(z)!)).ToList();
                // Moving with no selection moves this box alone.
                if (!resize && originals.Count == 0) originals = [((VKind.TextBox, f.Box.Id), f.Box)];
                double minX = originals.Min(z => z.Item2.X), minY = originals.Min(z => z.Item2.Y);
                double w0 = originals.Min(z => z.Item2.Width);
                if (resize)
                {
                    // The width stays between the minimum box width and 1100, whatever the pointer
                    // does.
                    to.W = Math.Clamp(orig.W + dx, Defaults.BoxMinWidth, 1100);
                    // On resize we keep the handle drag scoped to this box only.
                    f.SetGeometry(f.X, f.Y, to.W);
                }
                else
                {
                    // The offset keeps the whole selection on the sheet.
                    to.X = Math.Clamp(dx, -minX, Math.Max(0, (_surface?.ActualWidth ?? 2000) - w0 - minX));
                    to.Y = Math.Clamp(dy, -minY, BoxWorldLimitY - minY);
                    foreach (var (t, o) in originals)
                    {
                        if (_frames.TryGetValue(o.Field, out var of))
                            of.SetGeometry(o.X + to.X, o.Y + to.Y, BoxWidthOf(o));
                    }
                }
                ApplyBoxLayerOrder();
                UndoStateChanged?.Invoke();
            };
            void End(object s, PointerRoutedEventArgs e)
            {
                // A release on a frame that is not the one being dragged is ignored. The End
                // handler also tolerates a null event.
                if (_dragging != f) return;
                _dragging = null;
                if (e != null) { ((UIElement)s).ReleasePointerCapture(e.Pointer); e.Handled = true; }
                // A press without movement writes nothing back.
                if (!moved) return;
                // The drag drew the box on top; now the page keeps it there. Raised first, so the
                // drop below is the page's last undo step and Ctrl+Z puts the box back.
                if (f.Box.Id is { } id) _source.BringBoxToFront(PageId!, id);
                // A resize is saved once, when the width changed; a move where the boxes were dropped.
                if (resize) ResizeBox(f.Box, to.W);
                else if (_source.GetPage(PageId ?? "") != null)
                {
                    var originals = (f.Box.Id != null ? ResolveSelectionItems() : [])
                        .Where(z => ItemBox(z) != null).Select(z => (z, ItemBox(z)!)).ToList();
                    if (originals.Count == 0) originals = [((VKind.TextBox, f.Box.Id), f.Box)];
                    foreach (var (t, o) in originals)
                    {
                        // Only text boxes with ids are saved. Other selected kinds move on screen
                        // but are not persisted here.
                        if (t.Kind == VKind.TextBox && f.Box.Id != null && t.Id != null)
                            _source.MoveBox(PageId!, t.Id, o.X + to.X, o.Y + to.Y);
                    }
                }
                // This re-snaps every frame to the saved coordinates and Z order.
                ApplyGeometry(_source.GetPage(PageId!));
            }
            h.PointerReleased += End;
            Wire(h, resize, s => { var x = new MenuFlyout(); OtherActions(x); Ui.Menu(x, s); });
        }
        Drag(f.Bar, false);
        Drag(f.Handle, true);
    }

    // A read-only block: headings, tasks, list lines, quotes, code, rules or a paragraph.
    UIElement Block(BoxBlock blk, bool first)
    {
        switch (blk.Kind)
        {
            case BlockKind.Heading1:
                // The first block gets no top margin, so the box padding alone sets its top.
                // Heading 1 line height is 1.3 × 28 = 36.4, top margin 1.2 × 28 = 33.6, bottom 0.3
                // × 28 = 8.4.
                return UiExt.With(Rich(blk, 28, 700, 36.4, -0.02), t => t.Margin = new Thickness(0, first ? 0 : 33.6, 0, 8.4));
            case BlockKind.Heading2:
                // Heading 2 line height is 1.35 × 21.6 = 29.16, top margin 1.1 × 21.6 = 23.76,
                // bottom 0.25 × 21.6 = 5.4.
                return UiExt.With(Rich(blk, 21.6, 700, 29.16, -0.01), t => t.Margin = new Thickness(0, first ? 0 : 23.76, 0, 5.4));
            case BlockKind.Heading3:
                return UiExt.With(Rich(blk, 17.6, 700, 25, 0), t => t.Margin = new Thickness(0, first ? 0 : 19.2, 0, 4));
            case BlockKind.Task:
                return TaskLine(blk.Task);
            case BlockKind.ListItem:
            case BlockKind.CheckItem:
                return ListLine(blk, first);
            case BlockKind.Quote:
                var quote = Rich(blk, 16, 400, 27.2, 0, B("Text2"));
                return new Border
                {
                    BorderBrush = B("BorderStrong"),
                    BorderThickness = new Thickness(3, 0, 0, 0),
                    Padding = new Thickness(12, 0, 0, 0),
                    Margin = new Thickness(0, first ? 0 : 6.4, 0, 0),
                    Child = quote,
                };
            case BlockKind.Code:
                var code = UiExt.With(Ui.Text(blk.Text, 13.5, B("Text"), 400, 21, 0), t =>
                {
                    t.FontFamily = Ui.Mono;
                    t.TextWrapping = TextWrapping.Wrap;
                });
                return new Border
                {
                    Background = B("BgHover"),
                    CornerRadius = new CornerRadius(6),
                    Padding = new Thickness(12, 8, 12, 8),
                    Margin = new Thickness(0, first ? 0 : 6.4, 0, 0),
                    Child = code,
                };
            case BlockKind.Rule:
                return new Border { Height = 1, Background = B("BorderStrong"), Margin = new Thickness(0, 12, 0, 12) };
            default:
                // Body text line height is 1.7 × 16 = 27.2, and the gap between paragraphs is 0.4
                // × 16 = 6.4.
                return UiExt.With(Rich(blk, 16, 400, 27.2, 0), t => t.Margin = new Thickness(0, first ? 0 : 6.4, 0, 0));
        }
    }

    // A bullet, numbered or check list line: marker column + wrapped text.
    UIElement ListLine(BoxBlock blk, bool first)
    {
        // Each indent level shifts the line by 24, the same as the marker column, so nested text
        // lines up under the parent's text.
        var grid = new Grid { Margin = new Thickness(24 * blk.Indent, first ? 0 : 3, 0, 0) };
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        bool isCheck = blk.Kind == BlockKind.CheckItem;
        // A numbered line carries its own marker. Any other plain list line falls back to a
        // bullet.
        string marker = !isCheck ? blk.Marker ?? "•" : blk.Checked ? "☑" : "☐";
        var bullet = Ui.Text(marker, 16, isCheck && blk.Checked ? B("Accent") : B("Text2"), 400, 27.2, 0);
        // The check glyphs use a symbol font so they render regardless of the body font.
        bullet.FontFamily = isCheck ? new FontFamily("Segoe UI Symbol") : Ui.Font;
        bullet.HorizontalAlignment = HorizontalAlignment.Left;
        grid.Children.Add(bullet);
        var body = Rich(blk, 16, 400, 27.2, 0, isCheck && blk.Checked ? B("TextMuted") : null);
        Grid.SetColumn(body, 1);
        grid.Children.Add(body);
        return grid;
    }

    // A wrapped text block; styled spans become runs, line breaks and highlights.
    TextBlock Rich(BoxBlock blk, double size, int weight, double lineHeight, double tracking, Brush fg = null)
    {
        var tb = Ui.Text("", size, fg ?? B("Text"), weight, lineHeight, tracking);
        tb.TextWrapping = TextWrapping.Wrap;
        tb.TextTrimming = TextTrimming.None;
        tb.VerticalAlignment = VerticalAlignment.Top;
        if (blk.Spans is not { Count: > 0 })
        {
            tb.Text = blk.Text;
            return tb;
        }
        // Character offset into the block's text, for highlight ranges.
        int offset = 0;
        foreach (var span in blk.Spans)
        {
            var lines = span.Text.Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                if (i > 0)
                {
                    tb.Inlines.Add(new LineBreak());
                    // The newline that Split removed was one character of the span text, so it is
                    // counted back here to keep highlight ranges in step. For "ab\ncd"
                    // highlighted, the ranges are (0, 2) and (3, 2).
                    offset++;
                }
                // An empty line adds no run and no length, but the break before it has already
                // been counted.
                if (lines[i].Length == 0) continue;
                var run = new Run { Text = lines[i] };
                // Bold never lightens a run: inside a 700-weight heading it stays 700, and in a
                // 400 paragraph it becomes 700.
                if (span.Bold) run.FontWeight = new global::Windows.UI.Text.FontWeight((ushort)Math.Max(weight, 700));
                if (span.Italic) run.FontStyle = global::Windows.UI.Text.FontStyle.Italic;
                var decorations = global::Windows.UI.Text.TextDecorations.None;
                if (span.Underline) decorations |= global::Windows.UI.Text.TextDecorations.Underline;
                if (span.Strike) decorations |= global::Windows.UI.Text.TextDecorations.Strikethrough;
                if (decorations != global::Windows.UI.Text.TextDecorations.None) run.TextDecorations = decorations;
                if (span.Code)
                {
                    run.FontFamily = Ui.Mono;
                    // An inline code span in 16-size body text is 14.4.
                    run.FontSize = size * 0.9;
                }
                if (span.ColorHex is { } color) run.Foreground = Ui.Hex(color);
                tb.Inlines.Add(run);
                if (span.HighlightHex is { } highlight)
                {
                    var c = Ui.ColorOf(highlight);
                    var marker = new TextHighlighter
                    {
                        Background = new SolidColorBrush(ColorHelper.FromArgb(153, c.R, c.G, c.B)),
                    };
                    marker.Ranges.Add(new TextRange { StartIndex = offset, Length = lines[i].Length });
                    tb.TextHighlighters.Add(marker);
                }
                offset += lines[i].Length;
            }
        }
        return tb;
    }
}
