/*
 * Draws one editable box of a document on a Win2D canvas, with a XAML canvas layered above it for
 * controls, and takes its text, selection and line layout from snapshots of an EditorSession.
 * Render wraps RenderCore, which fetches a fresh ViewRender, runs Relayout only when the text
 * revision changes, and otherwise redraws only when the overall revision has moved, before handing
 * off to AfterRender. Setting _textRev to ulong.MaxValue is the shared way to force a relayout;
 * width changes, theme changes and forced page changes use it. Scripted verbs, block commands,
 * remote carets and code-block controls all change the session and then call Render. The
 * automation readout is a semicolon-separated summary of the current snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Graphics.Canvas;
using Microsoft.Graphics.Canvas.Text;
using Microsoft.Graphics.Canvas.UI.Xaml;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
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
using Windows.UI.Text.Core;
using Color = Windows.UI.Color;

namespace Jalrivio.Windows.Controls;

// One native view of the document. The text and behaviour come from the native engine; a wrapped line is still one line.
internal sealed partial class BoxTextView : UserControl
{
    /// <summary>
    /// The session holds the editor state for this view, and Release disposes it, so no other code
    /// should dispose it.
    /// </summary>
    readonly EditorSession _session;
    readonly INotesSource _source;
    Border? _host;

    /// <summary>
    /// The latest snapshot, which stays null until the first successful render; readouts return
    /// "closed", 0, -1 or empty values while it is null.
    /// </summary>
    ViewRender? _r;
    double _width;
    bool _dark;
    bool _disposed;

    double _height; // the laid-out height
    static string? _mono;

    bool _ruled;

    /// Grid step the lines of a ruled page sit on.
    const double RuleUnit = 28.0;


    Popup? _bar;
    string _barSig = "";
    CoreTextEditContext? _ctx;
    bool _ctxFailed;
    bool _focused;
    bool _composing;
    bool _inPlatformCall;
    List<ImeSpan> _ime = [];
    DispatcherQueueTimer? _blink;
    bool _caretOn = true;
    double _stickyX = -1;
    Popup? _menu;
    string _menuSig = "";
    int _appHi;
    string _appQuery = "";
    List<(string Id, string Label, string Description)> _appItems = [];
    DispatcherQueue? _dq;
    static BoxTextView? _lastEdited;

    bool _dragging;
    int _anchor;
    int _unit;
    Span _unitSpan;
    ulong _lastPressMs;
    Point _lastPressAt;
    int _clicks;
    DispatcherQueueTimer? _charTimer;
    readonly StringBuilder _pendingChars = new();
    int _textUpdates, _textUpdatesAtKey;
    const string CreatePageId = "\0create-page";
    int _toggleCount;
    HashSet<int> _toggleFlips = [];
    string _toggleStates = "";
    Popup? _linkPopup;
    TextBox? _linkText, _linkAddress;
    static BoxTextView? _linkOwner;
    int _uploading;
    Border? _uploadBar;
    TextBlock? _uploadText;
    string _uploadName = "";
    Action _mediaLoaded = () => {};
    Resize? _rz;
    ViewRange? _dragExtent;
    bool _ctrlToggle;
    ViewRange[] _picks = [];
    ViewRange[] _ctrlSnapshot = [];
    InputSystemCursorShape _cursorShape = InputSystemCursorShape.IBeam;
    (ViewRender, (bool, bool, bool, int), List<SpellMark>)? _spellCache;
    ColDrag? _colDrag;
    readonly List<ColEdge> _colEdges = [];

    [DllImport("user32.dll")]
    static extern bool ClientToScreen(nint hwnd, ref POINT p);
    [DllImport("user32.dll")]
    static extern uint GetDoubleClickTime();
    [DllImport("user32.dll")]
    static extern int GetSystemMetrics(int index);

    List<LineBox> _boxes = [];

    readonly CanvasControl _canvas = new();
    readonly Canvas _chrome = new();
    readonly Grid _root = new();


    // the text revision last laid out; MaxValue forces a relayout.
    ulong _textRev = ulong.MaxValue;

    /// <summary>
    /// Decorations searched in list order by CodeCopyAt, CodeLanguageAt and CodeLanguagePoint, so
    /// the first matching code block wins when rectangles overlap.
    /// </summary>
    readonly List<Deco> _decos = [];

    public BoxTextView(EditorSession session, INotesSource source)
    {
        _session = session;
        _source = source;
        HorizontalAlignment = HorizontalAlignment.Left;
        IsTabStop = false;
        Padding = new Thickness(0);
        Content = _root;
        _canvas.Draw += OnDraw;
        _canvas.CreateResources += (_, _) => { };
        _chrome.IsHitTestVisible = true;
        // The canvas is added before the chrome, so in the Grid the chrome sits on top of the
        // drawing and receives hits first.
        _root.Children.Add(_canvas);
        _root.Children.Add(_chrome);
        // A theme change forces a full relayout as well as a redraw, not just an invalidate.
        ActualThemeChanged += (_, _) => { _textRev = ulong.MaxValue; Render(); };
        InitInput();
        InitMedia();
    }

    /// <summary>The rounded frame that holds this view.</summary>
    public Border Host => _host ??= new Border
    {
        Padding = new Thickness(10, 6, 10, 6),
        BorderThickness = new Thickness(1),
        CornerRadius = new CornerRadius(6),
        BorderBrush = new SolidColorBrush(Colors.Transparent),
        Child = this,
    };

    public bool ShowSelection { get; set; }

    public double LaidOutHeight => _height;

    public void SetWidth(double w)
    {
        // Changes under half a pixel are ignored, so a width going from 400 to 400.3 causes no
        // relayout.
        if (Math.Abs(w - _width) < 0.5) return;
        _width = w;
        Width = w;
        _textRev = ulong.MaxValue;
        Render();
    }

    public void OnPageChanged(bool force = false)
    {
        if (force) _textRev = ulong.MaxValue;
        Render();
    }

    public void SetSelection(int anchor, int head)
    {
        // The session owns the selection; this view only pushes it and redraws from the next
        // snapshot.
        _session.SetViewSelection((uint)anchor, (uint)head);
        Render();
    }

    /// <summary>Runs one verb per line: text, key, cmd, word, start, end. Blank lines and '#' lines are skipped.</summary>
    public void RunScript(IEnumerable<string> script)
    {
        // Lines are split at the first space into a verb and an argument; unknown verbs do
        // nothing.
        foreach (var raw in script)
        {
            var line = raw.TrimEnd('\r');
            if (line.Length == 0 || line.StartsWith('#')) continue;
            var sp = line.IndexOf(' ');
            var verb = sp < 0 ? line : line[..sp];
            var arg = sp < 0 ? "" : line[(sp + 1)..];
            // A failing line is logged and skipped so that later lines still run, and there is
            // only one Render, after the whole script.
            try
            {
                switch (verb)
                {
                    case "text": _session.InsertText(arg); break;
                    case "key": _session.Key(arg); break;
                    case "cmd":
                        // For "cmd" the argument is split again: "cmd bold {\"x\":1}" gives
                        // command "bold" with args "{\"x\":1}", and "cmd bold" alone passes "{}".
                        var split = arg.IndexOf(' ');
                        _session.Command(split < 0 ? arg : arg[..split], split < 0 ? "{}" : arg[(split + 1)..]);
                        break;
                    case "word":
                        // Selects the last ordinal occurrence of the word in the visible text; if
                        // the word is absent, the selection is left unchanged.
                        var at = _session.ViewRender().View.Text.LastIndexOf(arg, StringComparison.Ordinal);
                        if (at >= 0) _session.SetViewSelection((uint)at, (uint)(at + arg.Length));
                        break;
                    case "start": _session.SetViewSelection(0, 0); break;
                    case "end":
                        var end = (uint)_session.ViewRender().View.Text.Length;
                        _session.SetViewSelection(end, end);
                        break;
                }
            }
            catch (Exception e) { Log("script " + line, e); }
        }
        Render();
    }

    public void Release()
    {
        // Release is idempotent, and because RenderCore checks _disposed, no session calls are
        // made after the session is disposed.
        if (_disposed) return;
        _disposed = true;
        Trace("dispose");
        _session.Dispose();
    }

    void Render()
    {
        // Render is the entry point for callers; exceptions are logged so they never reach event
        // handlers.
        try { RenderCore(); }
        catch (Exception e) { Log("render", e); }
    }

    void RenderCore()
    {
        Trace("render w=" + _width);
        // Before the first SetWidth, _width is 0, so nothing is fetched or drawn until a width of
        // at least 20 arrives.
        if (_disposed || _width < 20) return;
        ViewRender r;
        // If the session cannot produce a snapshot, the previous _r and drawing stay as they were.
        try { r = _session.ViewRender(); }
        catch { return; }
        var prev = _r;
        _r = r;
        // Picks refresh on the first snapshot and on any revision change, not only when the text
        // changes.
        if (prev is null || prev.Revision != r.Revision) RefreshPicks();
        _dark = ActualTheme == ElementTheme.Dark;
        // Three outcomes: the text changed, so relayout and redraw; the text is the same but the
        // revision moved (for example a selection change), so redraw only; or nothing moved, so
        // return without invalidating.
        if (r.TextRevision != _textRev)
        {
            _textRev = r.TextRevision;
            try { Relayout(); }
            catch (Exception e) { Log("layout", e); }
        }
        else if (prev is not null && prev.Revision == r.Revision) return;
        Trace("invalidate");
        _canvas.Invalidate();
        Trace("invalidated");
        AfterRender(prev, r);
    }

    Brush C2(string key) => ThemeBrushes.Get(key, ActualTheme);
    /// <summary>
    /// C casts the theme brush to SolidColorBrush to get a plain colour, so it suits only keys that
    /// map to solid brushes; C2 returns the brush as it is.
    /// </summary>
    Color C(string key) => ((SolidColorBrush)ThemeBrushes.Get(key, ActualTheme)).Color;

    protected override Microsoft.UI.Xaml.Automation.Peers.AutomationPeer? OnCreateAutomationPeer() => new BoxTextViewPeer(this);
    /// <summary>The native view's visible text — AutomationProperties.Name reads it.</summary>
    internal string AutomationText => _r?.View.Text ?? "";

    /// <summary>Whether the whole box is selected; the automation state reports it.</summary>
    internal bool BoxSelected { get; set; }

    /// <summary>A readout of the view's caret, block, menus and state; it changes even when the text does not.</summary>
    internal string AutomationState
    {
        get
        {
            // The field is copied once so that every part of the readout comes from the same
            // snapshot.
            var r = _r;
            if (r is null) return "closed";
            var sel = r.View.Selection;
            var menu = r.Suggestion is { } s
                ? $"{s.Trigger.ToString().ToLowerInvariant()}:{s.Highlighted.GetValueOrDefault()}/{s.Items.Length}"
                : "none";
            // The caret's line is the last line whose offset is at or before the head: with line
            // offsets 0, 12 and 30 and a head of 15, the line at 12 is chosen.
            var line = r.View.Lines.LastOrDefault(l => l.Offset <= sel.Head) ?? r.View.Lines.FirstOrDefault();
            var block = line is null ? "none" : line.Kind + (line.Marker is { Length: > 0 } m ? "/" + m : "");
            // Link targets have ';' escaped as %3B because the readout uses ';' between fields;
            // the character before the caret is checked for a link before the one after it.
            return $"block={block};sel={sel.Anchor},{sel.Head};focus={(_focused?1:0)};menu={menu};undo={(r.CanUndo?1:0)};redo={(r.CanRedo?1:0)};boxsel={(BoxSelected?1:0)};copies={_copyCount};toggles={_toggleStates};codelang={CodeLanguageReadout()};codelangpt={CodeLanguagePoint()};{GridReadout()};nudges={PageView.NudgeWrites};marked={(r.View.Marked is not null?1:0)};picks={_picks.Length};tables={TableShapes()};{TableReadout()};remote={RemoteReadout()};in={string.Join("/", line?.Containers ?? [])};editor={(LinkEditorOpen?1:0)};link={(HrefAt((int)sel.Head-1) ?? HrefAt((int)sel.Head) ?? "").Replace(";","%3B")};{MediaState()};spell={SpellReadout()}";
        }
    }

    string TableShapes()
    {
        // Any failure while parsing the document or reading table shapes gives an empty string,
        // not an exception.
        try { return TableTools.Shapes(DocInfo.Parse(SafeDoc()).Tables); }
        catch (Exception) { return ""; }
    }

    public static event Action<BoxTextView, int>? BlockMenuRequested;
    /// <summary>Number of laid-out line boxes — a render proof's structural assertion.</summary>
    public int LineCount => _r?.View.Lines.Length ?? 0;
    /// <summary>The line the caret rests on, or -1.</summary>
    public int CaretLineIndex => _r is { } r ? BlockOps.CaretLine(r.View) : -1;

    /// <summary>The last visible line box that starts at or above y, else -1.</summary>
    public int LineAtY(double y)
    {
        // The loop expects the boxes to be ordered by Y and stops at the first one below y. With
        // visible boxes at Y 0, 24 and 48, a y of 30 gives 1, and a y above the first box gives
        // -1.
        var i = -1;
        for (var k = 0; k < _boxes.Count; k++)
        {
            if (_boxes[k].Hidden) continue;
            if (_boxes[k].Y > y) break;
            i = k;
        }
        return i;
    }
    /// <summary>A line's y/height within the view, or null.</summary>
    public (double y, double h)? LineBand(int line) =>
        line >= 0 && line < _boxes.Count ? (_boxes[line].Y, Math.Max(_boxes[line].H, 20)) : null;
    /// <summary>Which block commands are meaningful for this line's block:
    /// can up, can down, convert (a text line that is not a task), delete.</summary>
    public (bool up, bool down, bool convert, bool delete) BlockCan(int line)
    {
        // With no snapshot or no block at that line, all four flags are false; otherwise delete is
        // always true.
        var r = _r;
        var b = r is { } x ? BlockOps.Of(x.View.Lines, line) : null;
        if (r is null || b is null) return default;
        var c = r.View.Lines[line];
        return (b.FirstLine > 0, b.LastLine + 1 < r.View.Lines.Length, c.IsText && c.TaskId == null, true);
    }
    public void OpenBlockMenu(int line) => BlockMenuRequested?.Invoke(this, line);

    // Every whole-block verb finishes a pending composition first — never swallows one.
    bool BlockEdit(Func<EditorSession, bool> edit)
    {
        // Ordering matters: a pending IME composition is committed and local IME spans are cleared
        // before the edit, so the block command acts on final text.
        if (!Interactive) return false;
        try
        {
            if (_composing || _r?.View.Marked is not null) { _session.FinishComposition(); _composing = false; _ime.Clear(); }
            var ok = edit(_session);
            Render();
            return ok;
        }
        catch (Exception e) { Log("block", e); return false; }
    }
    public bool BlockMove(int line, bool up) => BlockEdit(s => BlockOps.Move(s, line, up));
    public bool BlockDelete(int line) => BlockEdit(s => BlockOps.Delete(s, line));
    public bool BlockDuplicate(int line) => BlockEdit(s => BlockOps.Duplicate(s, line));
    public bool BlockTurn(int line, string command, string args) => BlockEdit(s => BlockOps.Turn(s, line, command, args));
    public string? BoxId { get; set; }

    IReadOnlyList<RemoteCaret> _remote = [];
    /// <summary>Other participants' carets; an identical set does not redraw.</summary>
    public void SetRemoteCarets(IReadOnlyList<RemoteCaret> carets)
    {
        // Only the canvas is invalidated; remote carets never trigger a relayout.
        if (AdminRules.Same(carets, _remote)) return;
        _remote = carets;
        _canvas.Invalidate();
    }
    internal string RemoteReadout() => AdminRules.Readout(_remote, _r?.View.Text.Length ?? 0);
    void SendLocalCaret(ViewRender r)
    {
        // The caret is sent only when both PageId and BoxId are set and the anchor or head differs
        // from the last value sent.
        if (PageId is null || BoxId is null) return;
        var now = (r.View.Selection.Anchor, r.View.Selection.Head);
        if (_caretSent is { } last && last.Anchor == now.Anchor && last.Head == now.Head) return;
        _caretSent = now;
        _source.SetLocalCaret(PageId, BoxId, (int)now.Anchor, (int)now.Head);
    }
    void ClearLocalCaret()
    {
        // Clearing happens only after a caret has been sent, and it resets _caretSent so the next
        // SendLocalCaret sends again.
        if (_caretSent is null || PageId is null) return;
        _caretSent = null;
        _source.ClearLocalCaret(PageId);
    }

    (uint Anchor, uint Head)? _caretSent;
    // A caret and a short name at each remote caret.
    void DrawRemoteCarets(CanvasDrawingSession ds, ViewRender r)
    {
        if (_remote.Count == 0) return;
        var len = r.View.Text.Length;
        foreach (var raw in _remote)
        {
            // Remote positions are clamped to the local text length, since the remote text may be
            // longer or shorter.
            var (a, h) = AdminRules.Clamp(raw, len);
            // Only a seven-character colour string is used as it is; anything else is drawn in
            // grey.
            var col = Hex(raw.Color.Length == 7 ? raw.Color : "#888888");
            if (a != h) DrawRange(ds, Math.Min(a, h), Math.Max(a, h), Alpha(col, 0.25)); // its selection, faint behind ours
            if (CaretAt(r, h) is var (cx, ly, lh))
            {
                ds.FillRectangle(new Rect(cx - 0.75, ly + 1, 1.5, Math.Max(lh - 2, 10)), col);
                using var format = new CanvasTextFormat { FontFamily = "Segoe UI", FontSize = 10.5f, FontWeight = new global::Windows.UI.Text.FontWeight(600), WordWrapping = CanvasWordWrapping.NoWrap };
                using var layout = new CanvasTextLayout(ds, raw.Name, format, 160, 16);
                // The label is laid out in at most 160 by 16 units, and its tag adds 10 units of
                // padding: 5 on each side of the text.
                var w = layout.LayoutBounds.Width + 10;
                // above the caret when there is room, below it when the caret is on the first line
                var y = ly - 15 >= 0 ? ly - 15 : ly + lh;
                var tag = new Rect(Math.Max(0, cx - 1), y, w, 15);
                ds.FillRoundedRectangle(tag, 3, 3, col);
                ds.DrawTextLayout(layout, (float)tag.X + 5, (float)tag.Y + 1, Colors.White);
            }
        }
    }

    /// <summary>The caret's band at an offset — a behaviour proof's geometry (where the insertion actually landed).</summary>
    public (double y, double h)? CaretBand(int offset)
    {
        var r = _r;
        if (r is null) return null;
        // The offset is clamped into the text, so an offset of -5 gives the band at offset 0 and a
        // huge offset gives the band at the end.
        if (CaretAt(r, Math.Clamp(offset, 0, r.View.Text.Length)) is var (_, y, h)) return (y, h);
        return null;
    }

    // The code block whose copy control is under the point.
    Deco? CodeCopyAt(Point p)
    {
        // Decorations with a negative line are skipped, and only code blocks have a copy control.
        foreach (var d in _decos)
            if (d.Kind == DecoKind.CodeBlock && d.Line >= 0 && CodeCopyRect(d).Contains(p)) return d;
        return null;
    }
    /// <summary>
    /// The copy control is 74 wide and ends at the block's right edge, with a height of at most 26:
    /// a block spanning x 0 to 600 puts it at x 526 to 600.
    /// </summary>
    static Rect CodeCopyRect(Deco d) => new(d.Rect.Right - 14 - 60, d.Rect.Y, 74, Math.Min(26, d.Rect.Height));

    void CopyCode(Deco d)
    {
        var r = _r;
        if (r is null) return;
        var text = CodeCopyRules.CodeBlockText(r.View.Lines.Select(l => (l.Pos, l.Kind, l.Offset, l.Len)).ToList(), r.View.Text, d.Line);
        // An empty code block copies nothing and shows no copied state.
        if (text.Length == 0) return;
        WriteClipboard(text, "", false);
        _copyCount++;
        _copiedLine = d.Line;
        Render();
        // The timer is reused; the handler is removed before it is added so it stays subscribed
        // once, and after 1200 ms the copied mark is cleared.
        _copiedTimer ??= DispatcherQueue.CreateTimer();
        _copiedTimer.Stop(); _copiedTimer.Interval = TimeSpan.FromMilliseconds(1200); _copiedTimer.IsRepeating = false;
        _copiedTimer.Tick -= OnCopiedDone; _copiedTimer.Tick += OnCopiedDone;
        _copiedTimer.Start();
    }
    /// <summary>
    /// The copied mark is always cleared, but the redraw is skipped when the view is unloaded or
    /// has no snapshot.
    /// </summary>
    void OnCopiedDone(DispatcherQueueTimer t, object? o) { _copiedLine = -1; if (_r is null || !IsLoaded) return; Render(); }
    int _copiedLine = -1;
    DispatcherQueueTimer? _copiedTimer;
    int _copyCount;

    static IReadOnlyList<(string id, string label)>? _codeLanguages;
    IReadOnlyList<(string id, string label)> CodeLanguages()
    {
        // The language list is cached in a static field shared by all views; a failed fetch is not
        // cached, returns an empty list, and is retried on the next call.
        if (_codeLanguages is { } cached) return cached;
        try { _codeLanguages = _session.CodeLanguages().Select(l => (l.Id, l.Label)).ToList(); }
        catch (Exception e) { Log("code languages", e); return []; }
        return _codeLanguages;
    }
    string CodeLanguageLabel(string id) => CodeLanguageRules.Label(id, CodeLanguages());

    static Rect CodeLanguageRect(Deco d) => new(d.Rect.X, d.Rect.Y, 170, Math.Min(26, d.Rect.Height));
    Deco? CodeLanguageAt(Point p)
    {
        if (!Interactive) return null;
        foreach (var d in _decos)
            if (d.Kind == DecoKind.CodeBlock && d.Line >= 0 && CodeLanguageRect(d).Contains(p)) return d;
        return null;
    }
    void ShowCodeLanguageMenu(Deco d)
    {
        // Snapshot the offset: RunCommand re-renders and replaces the deco.
        var r = _r;
        // A decoration whose line is past the current snapshot's lines opens no menu.
        if (r is null || d.Line >= r.View.Lines.Length) return;
        var offset = r.View.Lines[d.Line].Offset;

        var menu = new MenuFlyout();
        foreach (var (id, label) in CodeLanguageRules.Menu(CodeLanguages(), d.Text))
        {
            // A null language on the decoration counts as the empty id, so the automatic entry is
            // checked.
            var item = new ToggleMenuFlyoutItem { Text = label, IsChecked = id == (d.Text ?? "") };
            AutomationProperties.SetAutomationId(item, "code-lang-" + (id.Length == 0 ? "auto" : id));
            var pick = id; item.Click += (_, _) =>
            {
                // The caret moves into the block first so that setCodeLanguage acts on it; if that
                // move fails, the command still runs wherever the caret is.
                try { _session.SetViewSelection(offset, offset); }
                catch (Exception e) { Log("code language caret", e); }
                RunCommand("setCodeLanguage", CodeLanguageRules.Args(pick));
                Focus(FocusState.Programmatic);
            };
            menu.Items.Add(item);
        }
        var rect = CodeLanguageRect(d);
        menu.ShowAt(_root, new FlyoutShowOptions { Position = new Point(rect.X + 8, rect.Bottom) });
    }
    // Where a click on the first code block's language label lands, for a scripted click.
    string CodeLanguagePoint()
    {
        foreach (var d in _decos)
            if (d.Kind == DecoKind.CodeBlock && d.Line >= 0) { var h = CodeLanguageRect(d); return $"{(int)(h.X + 30)},{(int)(h.Y + h.Height / 2)}"; }
        return "-";
    }
    /// <summary>The caret's code language, read only — '-' unless this view is focused or the target.</summary>
    string CodeLanguageReadout()
    {
        // Reading the language is skipped unless this view is focused or is the Target; an empty
        // language reads "auto" and a null language reads "-".
        try { if (!_focused && !ReferenceEquals(Target, this)) return "-"; var l = _session.CodeLanguage(); return l is null ? "-" : l.Length == 0 ? "auto" : l; }
        catch (Exception) { return "-"; }
    }
    string GridReadout()
    {
        // The grid check reports the index of the first visible text box outside a table that does
        // not sit on the RuleUnit grid.
        if (!Ruled) return "grid=off";
        for (var i = 0; i < _boxes.Count; i++)
        {
            var b = _boxes[i];
            if (!b.Hidden && b.Text is not null && !Metrics.InTable(b.Line) && !PageSettingsRules.OnGrid(b.Y, RuleUnit)) return "grid=bad:" + i;
        }
        return "grid=ok";
    }
}
