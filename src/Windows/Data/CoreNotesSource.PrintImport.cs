using Jalrivio.Native;
using Jalrivio.Windows.Text;
using System.Globalization;
using Task = System.Threading.Tasks.Task;

namespace Jalrivio.Windows.Data;

/// <summary>
/// Pages over the native workspace core: printing a page, importing markdown
/// into a canvas page, saving a page as a template, and switching the
/// workspace whose page tree is shown.
/// </summary>
internal sealed partial class CoreNotesSource : INotesSource, IDisposable
{
    // A print needs the page's body in one shot. A live page hands over its
    // bytes from memory; a sleeping page is read through the core.
    public async Task<PrintPageDoc?> BuildPrintDoc(string pageId)
    {
        // A locked page gives no print document, and its bytes are never read.
        if (PageLockedNow(pageId)) return null;
        try
        {
            var live = LivePageOf(pageId);
            byte[] bytes;
            if (live != null)
            {
                bytes = await Task.Run(() => live.Document());
            }
            else
            {
                bytes = await _session.CallAsync(c => c.PageDocument(pageId));
            }
            var p = await Task.Run(() => NvCore.ReadPage(bytes));
            // Title and icon come from the page tree first; the shared list is consulted only for
            // a page missing from the tree.
            var meta = _tree?.Pages.FirstOrDefault(x => x.Id == pageId);
            var shared = meta is null
                ? _shared.FirstOrDefault(x => x.Id == pageId) : null;
            var title = meta?.Title ?? shared?.Title ?? "";
            // An empty tree icon does not fall back to the shared icon, because shared is null
            // whenever meta exists, so the icon comes out null.
            var icon = meta is { Icon.Length: > 0 } ? meta.Icon : shared?.Icon;
            // Only tree pages get a date, and an UpdatedAt string that will not parse leaves it
            // null instead of failing the print.
            DateTime? updated = meta is null
                ? null : DateTime.TryParse(meta.UpdatedAt,
                    CultureInfo.InvariantCulture,
                    DateTimeStyles.RoundtripKind, out var u) ? u.ToLocalTime() : null;
            var sub = PrintFormat.Sub(meta is null ? "" : SectionPathOf(meta.SectionId), updated);
            var content = new PrintContent(PrintTask, PageTitleOf);
            var boxes = new List<PBox>();
            // Content with no box id is the page body. It prints as the "default" box at x 0, y
            // -1, width 1, wide, with height 0.
            var body = p.Content.FirstOrDefault(c => c.BoxId is null);
            if (body is { Nodes.Length: > 0 })
            {
                var blocks = content.Blocks(body.Nodes, 0);
                if (!Empty(blocks)) boxes.Add(
                    new PBox("default", 0, -1, 1, true, 0, blocks));
            }
            // Boxes print only on canvas pages. A box with no content gets an empty node list, and
            // the Empty check then drops it.
            if (p.Kind == Native.PageKind.Canvas)
                foreach (var b in p.Boxes)
                {
                    var blocks = content.Blocks(
                        p.Content.FirstOrDefault(c => c.BoxId == b.Id)?.Nodes
                        ?? Array.Empty<Native.ContentNode>(), 0);
                    if (!Empty(blocks)) boxes.Add(
                        new PBox(b.Id, b.X, b.Y, b.W, b.Wide,
                                 PrintFlow.EstimateHeight(blocks), blocks));
                }
            // The open page is live: print its ink too — committed strokes and
            // any still in flight, the same strokes the canvas is showing.
            IReadOnlyList<PInk>? ink = null;
            // Ink exists only for the open page; other pages print without it.
            if (pageId == _openId)
            {
                var net = InkOf(pageId);
                if (net is { Count: > 0 })
                    ink = net.Select(s => new PInk(
                        s.Ops, s.Color, s.MinX, s.MinY, s.MaxX, s.MaxY)).ToList();
            }
            return new PrintPageDoc(pageId, title, icon, sub, boxes, false, ink);
        }
        catch (Exception) { return null; }
    }

    // Import a markdown file into the canvas page pageId, at height y. The
    // live page builds the content and reports the title it found and the box
    // it filled; a title renames the page.
    public async Task<PageToolResult<MarkdownImportResult>> ImportMarkdown(
        string pageId, string markdown, bool namePage, double y)
    {
        if (_info is not { Kind: PageKind.Canvas })
            return PageToolResult<MarkdownImportResult>.Fail(
                "Markdown can only be imported into a canvas page");
        var r = BoxCall(pageId,
            l => l.ImportMarkdownFile(markdown, namePage, y));
        if (!r.Ok) return PageToolResult<MarkdownImportResult>.Fail(r.Error);
        var m = r.Value;
        // A rename happens only when the import found a non-empty title, and only after the box
        // call succeeded.
        if (m.Title is { Length: > 0 })
            await Rename(ContentsKind.Page, pageId, m.Title);
        return new PageToolResult<MarkdownImportResult>(
            new MarkdownImportResult(m.Title, m.BoxId), null);
    }

    // Save the open page's live canvas as a named template.
    public async Task<string?> SaveAsTemplate(string pageId, string name)
    {
        var live = LivePageOf(pageId);
        if (live == null) return "Wait until the page has loaded.";
        try
        {
            // Embed the page's own icon so the picker can show it.
            var json = live.CanvasTemplateJson();
            var icon = _tree?.Pages.FirstOrDefault(p => p.Id == pageId)?.Icon;
            await _session.CallAsync(c => c.SavePageAsTemplate(pageId, name, icon, json, "canvas", null));
            return null;
        }
        catch (OperationCanceledException) { return "You were signed out. Sign in again."; }
        catch (Exception ex) { return ErrorText.Message(ex); }
    }

    // Point the view at another workspace at once, then load its tree: a
    // cached tree shows straight away, otherwise the core fetches it.
    public async void SelectWorkspace(string id)
    {
        if (_disposed) return;
        // This must be computed before _wsId is overwritten.
        var changed = id != _wsId;
        _wsId = id;
        AppSettings.SetWorkspace(_session.ServerUrl, id);
        var ws = _workspaces.FirstOrDefault(w => w.Id == id);
        if (ws is not null)
            Workspace = Workspace with
            {
                Name = ws.Name,
                Initial = ws.Name.Length > 0 ? ws.Name.Substring(0, 1).ToUpperInvariant() : "W",
            };
        if (changed)
        {
            // Per-workspace lists are cleared only on a real change, so re-selecting the same
            // workspace keeps them.
            _members = Array.Empty<WorkspaceMember>();
            _teams = Array.Empty<TaskTeam>();
            _tags = Array.Empty<TaskTag>();
            _notebookId = null;
            var open = _openId;
            // If the new workspace has no tree yet, the open page is closed as well.
            if (open != null && !(_tree?.Pages.Any(p => p.Id == open) ?? false))
                OpenPage(null);
        }
        Rebuild();
        Loading = _tree is null && _workspaces.Length != 0 && LoadError is null;
        Raise();
        try
        {
            if (_tree is null)
            {
                // The local cached tree is stored even if the user has switched away, but the view
                // refreshes only when this workspace is still current.
                var loaded = await Task.Run(() => _session.Core.CachedTree(id));
                if (loaded is not null && !_disposed)
                {
                    _trees[id] = loaded;
                    if (id == _wsId)
                    {
                        Rebuild();
                        Loading = false;
                        Raise();
                    }
                }
            }
            // If the user has switched away or the session is unconfirmed, there is no network
            // fetch, and loading ends only when a tree is shown.
            if (id != _wsId || _session.Unconfirmed)
            {
                if (_tree is not null) Loading = false;
                Raise();
                return;
            }
            if (_tree is null)
            {
                var tree = await _session.CallAsync(c => c.Tree(id));
                _trees[id] = tree;
                if (id != _wsId) return;
                LoadError = null;
                Loading = false;
                _netDown = false;
                Rebuild();
                Raise();
            }
            // Members load in both the cached and the fetched paths.
            LoadMembersAsync(id);
        }
        catch (OperationCanceledException) { }
        catch (Exception ex)
        {
            // Failures for a workspace that is no longer selected are dropped.
            if (id != _wsId) return;
            Loading = false;
            // A workspace with a cached tree turns a network failure into the
            // offline notice, not the error screen; only a cold start keeps
            // the message.
            NoteNetwork(ex);
            LoadError = ex is CoreException.Network && _tree is not null
                ? null : ErrorText.Message(ex);
            Raise();
        }
    }
}
