/*
 * Shows one note page and manages its box canvas. It keeps a frame and a text view for each box,
 * keyed by field, plus a single selection whose key carries a "box:" prefix. Copy, cut, duplicate,
 * delete and paste go through INotesSource. Each call returns Ok/Error/Value; failures become
 * error toasts, and some edits raise UndoStateChanged. Loaded and Unloaded attach and detach the
 * shared editor, ink and caret events and set Current. Refresh reuses the existing views while the
 * page signature is unchanged and rebuilds otherwise, and a two-second timer polls the save
 * status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using Windows.Foundation;
using Windows.System;
using Brush = Microsoft.UI.Xaml.Media.Brush;
using Button = Microsoft.UI.Xaml.Controls.Button;
using Panel = Microsoft.UI.Xaml.Controls.Panel;
using DispatcherQueueTimer = Microsoft.UI.Dispatching.DispatcherQueueTimer;
using static Jalrivio.Windows.Controls.Ui;

namespace Jalrivio.Windows.Views
{
    /// <summary>One page: title, save status and the page's box canvas.</summary>
    internal sealed partial class PageView : ThemedControl
    {
        string? _selectedBox;
        public string? SelectedBox => _selectedBox;
        /// <summary>
        /// Strips the prefix only for box keys: "box:abc" gives "abc", and any other key or no
        /// selection gives null.
        /// </summary>
        string? SelectedId => _selectedBox is { } s && s.StartsWith("box:") ? s["box:".Length..] : null;

        void Select(string? field)
        {
            // Reselecting the current key does nothing, so it neither flushes a pending nudge nor
            // steals focus again.
            if (field == _selectedBox) return;
            FlushNudge();
            if (_selectedBox is { } old && _frames.TryGetValue(old, out var prev)) prev.SetSelected(false);
            // A key with no frame ends up as null, so selecting a box that has gone clears the
            // selection instead.
            _selectedBox = field is not null && _frames.ContainsKey(field) ? field : null;
            if (_selectedBox is { } cur && _frames.TryGetValue(cur, out var now))
            {
                now.SetSelected(true);
                // When no box editor holds focus, the scroll viewer is made focusable and takes
                // keyboard focus.
                if (BoxTextView.Focused is null && _scroll is { } box) { box.IsTabStop = true; box.Focus(FocusState.Programmatic); }
            }
        }

        void OnBoxEscaped(BoxTextView view)
        {
            // Matches the view by reference; if the view is not in the map, the default pair's key
            // is null and the method returns.
            var field = _views.FirstOrDefault(kv => ReferenceEquals(kv.Value, view)).Key;
            // An empty box is not selected when its editor is escaped.
            if (field is null || !_frames.ContainsKey(field) || view.IsEmptyBox) return;
            // Queued on the dispatcher so the selection happens after the current escape handling
            // has finished.
            DispatcherQueue.TryEnqueue(() => Select(field));
        }

        /// <summary>
        /// True while the key's state for the current thread has the Down flag set.
        /// </summary>
        static bool Down(VirtualKey key) => InputKeyboardSource.GetKeyStateForCurrentThread(key).HasFlag(global::Windows.UI.Core.CoreVirtualKeyStates.Down);

        void RunBoxAction(string action)
        {
            // Action names not listed here are ignored.
            switch (action)
            {
                case "copy": CopySelected(false); break;
                case "cut": CopySelected(true); break;
                case "duplicate": DuplicateSelected(); break;
                case "delete": DeleteSelected(); break;
                case "deselect": Select(null); break;
            }
        }

        void Fail(string? error)
        {
            // A null error means there is nothing to report, so no toast is shown.
            if (error is not null) Host?.Toast(error, true);
        }

        /// <summary>
        /// Holds at most one id, because selection is a single box; it is empty when nothing or a
        /// non-box key is selected.
        /// </summary>
        IReadOnlyList<string> SelectedIds() => SelectedId is { } one ? new[] { one } : Array.Empty<string>();

        void CopySelected(bool cut)
        {
            if (PageId is null || SelectedIds() is not { Count: > 0 } ids) return;
            var r = _source.BoxClip(PageId, ids);
            if (!r.Ok) { Fail(r.Error); return; }
            // Cut puts the boxes on the clipboard before deleting them, so a failed clip leaves
            // the boxes in place.
            BoxClipboard.Set(r.Value!);
            if (!cut)
            {
                Host?.Toast("Box copied");
                return;
            }
            var d = _source.DeleteBoxesWithContent(PageId, ids);
            if (!d.Ok) { Fail(d.Error); return; }
            // The selected frame has just been deleted, so the selection is dropped.
            Select(null);
            Host?.Toast("Box cut");
        }

        void DuplicateSelected()
        {
            if (PageId is null || SelectedIds() is not { Count: > 0 } ids) return;
            var r = _source.DuplicateBoxes(PageId, ids);
            if (!r.Ok) { Fail(r.Error); return; }
            // Only the first new id is selected, through SelectNew.
            SelectNew(r.Value!);
        }

        void DeleteSelected()
        {
            if (PageId is null || SelectedIds() is not { Count: > 0 } ids) return;
            // lean to the box below before the frame goes, so Delete chains down a column
            var order = _frames.Values.Where(x => x.Box?.Field is not null).Select(x => (x.Box!.Field!, x.X, x.Y)).ToList();
            // Prefers the next box in the order and falls back to the previous one. When the last
            // box in a column is deleted, the one above it becomes the target.
            var next = _selectedBox is { } cur ? BoxKeyRules.Adjacent(order, cur, 1) ?? BoxKeyRules.Adjacent(order, cur, -1) : null;
            var r = _source.DeleteBoxesWithContent(PageId, ids);
            if (!r.Ok) { Fail(r.Error); return; }
            Select(null);
            // Deferred to the dispatcher. If the target has no frame by then, Select turns the key
            // into no selection.
            if (next is not null) DispatcherQueue.TryEnqueue(() => Select(next));
            UndoStateChanged?.Invoke();
        }

        async Task PasteAsync(global::Windows.Foundation.Point? at)
        {
            // Pasting is refused on a page that does not allow box edits.
            if (PageId is null || !_source.CanEditBoxes(PageId)) return;
            if (await BoxClipboard.GetAsync() is not { } text)
            {
                // The empty-clipboard toast appears only for a positioned paste from the canvas
                // menu; a paste without a position fails silently.
                if (at is not null) Host?.Toast("There are no boxes to paste");
                return;
            }
            // A null position is passed through, and the source chooses where the boxes go.
            var r = _source.PasteBoxes(PageId, text, at?.X, at?.Y);
            if (!r.Ok) { Fail(r.Error); return; }
            SelectNew(r.Value!);
            UndoStateChanged?.Invoke();
        }

        void SelectNew(IReadOnlyList<string>? ids)
        {
            // Adds the "box:" prefix so the id matches the frame keys used by Select.
            if (ids is { Count: > 0 }) Select("box:" + ids[0]);
        }

        void ShowBoxMenu(global::Windows.Foundation.Point at)
        {
            // The box menu opens only while a box is selected.
            if (Host is null || _selectedBox is null) return;
            var items = new List<MenuEntry>
            {
                new("Cut", "scissors", () => RunBoxAction("cut"), Hint: "Ctrl+X", Id: "menu-box-cut"),
                new("Copy", "copy", () => RunBoxAction("copy"), Hint: "Ctrl+C", Id: "menu-box-copy"),
                new("Paste", "clipboard-paste", () => { _pasteAt = null; _ = PasteAsync(null); }, Hint: "Ctrl+V", Id: "menu-box-paste"),
                new("Duplicate", "copy-plus", () => RunBoxAction("duplicate"), Hint: "Ctrl+D", Id: "menu-box-duplicate"),
                new("Print selection", "printer", () => PrintSelectionOnly(), Id: "menu-box-print"),
                MenuEntry.Sep(),
                new("Delete", "trash", () => RunBoxAction("delete"), true, Hint: "Del", Id: "menu-box-delete"),
            };
            PopupMenu.Show(Host.Overlay, items, null, false, at, "menu-box");
        }

        global::Windows.Foundation.Point? _pasteAt;

        // pastes where the empty canvas was right-clicked
        void OnSurfaceRightTapped(object sender, RightTappedRoutedEventArgs e)
        {
            // Reacts only when the canvas itself was hit, not a box on it, and only on pages that
            // allow box edits.
            if (e.OriginalSource != sender || PageId is null || Host is null || !_source.CanEditBoxes(PageId)) return;
            e.Handled = true;
            Select(null);
            var onCanvas = e.GetPosition((UIElement)sender);
            // Negative coordinates are clamped to zero, so a click at (-3, 40) pastes at (0, 40).
            var place = new global::Windows.Foundation.Point(Math.Max(onCanvas.X, 0), Math.Max(onCanvas.Y, 0));
            var items = new List<MenuEntry> { new("Paste", "clipboard-paste", () => _ = PasteAsync(place), Hint: "Ctrl+V", Id: "menu-canvas-paste") };
            // The menu is placed in window coordinates, while the paste position stays in canvas
            // coordinates.
            PopupMenu.Show(Host.Overlay, items, null, false, e.GetPosition(null), "menu-canvas");
        }

        public string? PageId { get; private set; }
        readonly INotesSource _source;
        /// <summary>
        /// Frames and text views are both keyed by the box's field.
        /// </summary>
        readonly Dictionary<string, BoxFrame> _frames = new();
        readonly Dictionary<string, BoxTextView> _views = new();
        Canvas? _surface;
        InkLayer? _inkUnder, _inkOver;
        InkOverlay? _inkOverlay;
        BoxFrame? _dragging;
        ScrollViewer? _scroll;
        double _offset;
        object? _viewsFor;
        string _sig = "";
        SaveState _savedState = (SaveState)(-1);
        Jalrivio.Windows.Data.CanvasBox? _firstBox;
        static readonly bool UseTextView = true;
        /// <summary>
        /// Reads an optional "a,b" integer pair from the environment through ParseSelect.
        /// </summary>
        static readonly (int, int)? SelectHook = ParseSelect(Environment.GetEnvironmentVariable("NV_QA_SELECT"));
        static readonly string? SeedScript = Environment.GetEnvironmentVariable("NV_QA_SEED");
        bool _seeded;
        StackPanel? _saved;
        RuleLines _rules;
        bool _commentsTab;
        CommentsModel? _comments;
        /// <summary>
        /// Drives PollSave every two seconds between Loaded and Unloaded.
        /// </summary>
        readonly DispatcherTimer _saveTimer = new() { Interval = TimeSpan.FromSeconds(2) };
        Border? _dropLine, _dropRing, _dropHint;
        (BoxFrame From, int Line, bool Picks)? _dragSrc;
        global::Windows.Foundation.Point _dragStart;
        bool _dragMoving;
        bool _suppressClick;
        /// <summary>
        /// Nudge settings: NudgeQuietMs is 400, and _nudgePending holds a pending nudge until
        /// FlushNudge writes it.
        /// </summary>
        internal const int NudgeQuietMs = 400;
        internal static int NudgeWrites;
        (string, string, double, double)? _nudgePending;
        DispatcherTimer? _nudgeTimer;
        string? _followId;
        bool _followScrolling;
        DispatcherQueueTimer? _followTimer;
        StackPanel? _presence;
        Border? _strip;
        (string pageId, TemplateApplied applied)? _applied;
        bool _linksTab;
        BacklinksModel? _links;
        Border? _linksBadge;
        Border? _railHost;
        Button? _handle;
        BoxFrame? _hoverFrame;
        bool _overHandle;
        bool _hoverTimerWired;
        readonly List<(Border, Jalrivio.Windows.Data.CanvasBox)> _readOnlyBoxes = new();
        string _followName = "";
        string _presenceKey = "";
        string _stripKey = "";
        readonly HashSet<string> _stripDismissed = new();
        string _railSig = "";
        int _hoverLine = -1;
        readonly DispatcherTimer _hoverTimer = MakeHoverTimer();
        public PageView(INotesSource source)
        {
            _source = source;
            _saveTimer.Tick += (_, _) => PollSave();
            KeyDown += OnPageKey;
            // Lets the source read a box's text through its view; a field without a view gives an
            // empty string.
            source.SetBoxTextProbe(field => _views.TryGetValue(field, out var v) ? v.AutomationText : "");
            // Static event handlers are attached on load and detached on unload, so an unloaded
            // page stops receiving shared editor and ink events.
            Loaded += (_, _) =>
            {
                _saveTimer.Start();
                BoxTextView.Escaped += OnBoxEscaped;
                BoxTextView.FocusedStateChanged += FocusChanged;
                InkTool.Shared.Changed += OnInkTool;
                _source.CaretsChanged += OnCaretsChanged;
                BoxTextView.BlockMenuRequested += OnBlockMenu;
                Current = this;
                ShowCarets();
            };
            Unloaded += (_, _) =>
            {
                FlushNudge();
                _saveTimer.Stop();
                BoxTextView.Escaped -= OnBoxEscaped;
                BoxTextView.FocusedStateChanged -= FocusChanged;
                InkTool.Shared.Changed -= OnInkTool;
                _source.CaretsChanged -= OnCaretsChanged;
                BoxTextView.BlockMenuRequested -= OnBlockMenu;
                _hoverTimer.Stop();
                if (ReferenceEquals(Current, this)) Current = null;
            };
        }
        // the page on screen now; an old page unloading late does not clear a newer one
        public static PageView? Current { get; private set; }

        public static event Action? UndoStateChanged;

        public bool? Undo(bool undo)
        {
            // Any pending nudge is written before the undo runs, so it becomes part of the page
            // history.
            FlushNudge();
            // Returns null when there is no page or the source gives no answer. It returns true or
            // false depending on whether the source reports a change.
            if (PageId is not { } id || _source.PageUndo(id, undo) is not { } did) return null;
            if (did && _source.GetPage(id) is { } p)
            {
                // After a successful undo, every view reloads and the ink is redrawn from the
                // page.
                foreach (var v in _views.Values) v.OnPageChanged(true);
                UpdateInk(p);
            }
            UndoStateChanged?.Invoke();
            return did;
        }
        public bool? CanUndo(bool undo) => PageId is { } id ? _source.CanPageUndo(id, undo) : null;

        void FocusChanged()
        {
            // Focusing a box editor clears box selection, so selection and editing never overlap.
            if (BoxTextView.Focused is not null) Select(null);
            // A frame shows as editing while its view has focus or its link editor is open.
            foreach (var f in _frames.Values) f.SetEditing(ReferenceEquals(BoxTextView.Focused, f.View) || f.View.LinkEditorOpen);
            PlaceHandle();
            RefreshRail();
        }

        static (int, int)? ParseSelect(string? s)
        {
            var p = s?.Split(',');
            // "12,3" gives (12, 3); a single value, three parts or non-numbers give null.
            return p is [var a, var b] && int.TryParse(a, out var r) && int.TryParse(b, out var l) ? (r, l) : null;
        }

        void DisposeViews()
        {
            // Each Release failure is swallowed, so one view cannot stop the rest from being
            // released.
            foreach (var v in _views.Values) { try { v.Release(); } catch { } }
            _views.Clear();
            MediaCache.Clear();
            foreach (var f in _frames.Values) (f.Parent as Panel)?.Children.Remove(f);
            _frames.Clear();
            _selectedBox = null;
            _viewsFor = null;
        }

        bool _restoring;
        /// <summary>
        /// Switching to another page resets the scroll offset and drops all views. Setting the same
        /// id again only rebuilds.
        /// </summary>
        public void SetPage(string id) { FlushNudge(); if (id != PageId) { _offset = 0; DisposeViews(); } PageId = id; Rebuild(); }

        bool _tasksOpen;
        long _tasksSeen;
        public void Refresh()
        {
            FlushNudge();
            // Compares the source's task version with the last one seen to decide whether views
            // must treat the change as saved data.
            var saveChanged = _source.TasksVersion != _tasksSeen;
            _tasksSeen = _source.TasksVersion;
            if (_scroll is not null && PageId is not null)
            {
                _offset = _scroll.VerticalOffset;
                // While a box is being dragged, only the scroll offset is kept and the refresh is
                // skipped.
                if (_dragging is not null) return;
                // Fast path: the existing views are kept when the page signature still matches the
                // one last stored.
                if (_views.Count > 0 && _source.GetPage(PageId) is { } keep && Signature(keep) == _sig)
                {
                    SyncViews(keep);
                    if (_surface is not null)
                        foreach (var b in keep.Boxes)
                            if (b.Field is { } adding && _views.ContainsKey(adding) && !_frames.ContainsKey(adding)) _surface.Children.Add(Box(b));
                    foreach (var v in _views.Values) v.OnPageChanged(saveChanged);
                    DrawPresence();
                    UpdateStrip(keep);
                    RefreshRail();
                    ApplyGeometry(keep);
                    UpdateInk(keep);
                    UndoStateChanged?.Invoke();
                    return;
                }
            }
            // The signature changed or there are no views, so the whole canvas is rebuilt.
            Rebuild();
            if (saveChanged) foreach (var v in _views.Values) v.OnPageChanged(true);
            UndoStateChanged?.Invoke();
        }

        SaveState ShownSave => AuditRules.Combine(_source.IsOffline, _source.SaveState);
        void DrawSave()
        {
            if (_saved is not { } saved) return;
            var show = ShownSave;
            _savedState = show;
            // Both offline states draw the cloud-off icon and warning colour; saving draws a
            // loader, and anything else draws a check.
            var offline = show is SaveState.Offline or SaveState.OfflineKept;
            var label = AuditRules.SaveText(show);
            saved.Children.Clear();
            saved.Children.Add(new Icon(offline ? "cloud-off" : show == SaveState.Saving ? "loader-circle" : "check", 14, offline ? B("Warn") : B("Text2")));
            saved.Children.Add(Ui.Text(label, 12, offline ? B("Warn") : B("Text2")));
            AutomationProperties.SetName(saved, label);
            var tip = OfflineRules.WaitingTip(offline, _source.PendingChanges);
            ToolTipService.SetToolTip(saved, tip);
            // With no waiting tip, the help text is set to an empty string.
            AutomationProperties.SetHelpText(saved, tip ?? "");
        }

        async void PollSave()
        {
            if (PageId is null) return;
            // Failures of the save-state refresh are swallowed so the timer keeps polling.
            try { await _source.RefreshSaveState(); }
            catch (Exception) { }
            // Redraws only when loaded and when the shown state differs from the one last drawn.
            if (IsLoaded && ShownSave != _savedState) DrawSave();
        }

        string Signature(NotePage p) => string.Join("|", _source.IsOffline, p.Title, p.EditedLine,
            p.State, p.StateMessage, p.Colour, p.Rules, p.OpenTasks, p.Comments, p.Locked, p.Emoji, p.Trashed, p.CanEdit,
            string.Join(";", p.Boxes.Where(b => b.Field is null).Select(b => $"@{b.X},{b.Y},{b.Width},{b.Wide}")));
    }
}
