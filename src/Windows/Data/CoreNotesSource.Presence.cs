using Jalrivio.Native;
using Jalrivio.Windows.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
namespace Jalrivio.Windows.Data;

internal sealed partial class CoreNotesSource : INotesSource, IDisposable
{
    private async void StartPresence(LivePage live, int gen)
    {
        // MinValue makes the first pass always announce.
        var announcedAt = DateTime.MinValue;
        _carets = Array.Empty<RemoteCaret>();
        while (gen == _gen && !_disposed && ReferenceEquals(_live, live))
        {
            try
            {
                // Any role other than "viewer", including null, announces as able to edit.
                var canEdit = WorkspaceRole != "viewer";
                // Re-announce at most every 3 s. On the 3000 ms idle poll this means every pass
                // announces.
                var announce = DateTime.UtcNow - announcedAt > TimeSpan.FromSeconds(3);
                var snapshot = await Task.Run(() =>
                {
                    if (announce) live.AnnouncePresence(canEdit);
                    return (live.Presence(), live.RemoteCursors());
                });
                // Stamp the time only after the call returned, so a failed announce is retried on
                // the next pass.
                if (announce) announcedAt = DateTime.UtcNow;
                // The page may have switched during the await; drop this snapshot rather than
                // publish it for the wrong generation.
                if (gen != _gen || _disposed) break;
                var people = PresenceRules.From(snapshot.Item1, UserId);
                // Raise only on a real change, so steady presence does not refresh the UI every
                // 500 ms.
                if (!PresenceRules.Same(people, _people)) { _people = people; Raise(); }
                // The local user's own cursor is excluded.
                var carets = snapshot.Item2.Where(c => c.UserId != UserId)
                    .Select(c => new RemoteCaret(c.UserId, NameOf(c), c.Color, c.BoxId, (int)c.Anchor, (int)c.Head)).ToList();
                if (!AdminRules.Same(carets, _carets)) { _carets = carets; CaretsChanged?.Invoke(); }
            }
            catch (Exception) { }
            // Poll slowly while nobody else is on the page, faster while others are.
            await Task.Delay(_people.Count == 0 ? 3000 : 500);
        }
    }

    /// <summary>
    /// Name order: the cursor's own name, then the presence list, then "Someone".
    /// </summary>
    private string NameOf(BoxCursor c)
        => c.Name.Length > 0 ? c.Name : _people.FirstOrDefault(p => p.Id == c.UserId)?.Name ?? "Someone";

    // Report the local selection on the open page, throttled to one send per 100 ms
    // (trailing edge carries the latest selection; an unchanged selection is not resent).
    public void SetLocalCaret(string pageId, string boxId, int anchor, int head)
    {
        // Only the open page with a live session reports a selection.
        if (pageId != _openId || LivePageOf(pageId) is null) return;
        lock (_caretLock)
        {
            // Leading-and-trailing throttle: every call overwrites the pending value, but only the
            // first call in a 100 ms window starts a sender. That sender later sends whatever is
            // pending then.
            _caretPending = (boxId, anchor, head);
            if (_caretScheduled) return;
            _caretScheduled = true;
        }
        _ = Task.Run(async () =>
        {
            await Task.Delay(100);
            (string boxId, int anchor, int head)? coords = null;
            lock (_caretLock)
            {
                // Clear the scheduled flag under the lock before taking the pending value, so a
                // selection that arrives after this point schedules its own send instead of being
                // lost.
                _caretScheduled = false;
                coords = _caretPending;
                _caretPending = null;
                // Skip the send when the selection equals the last one sent; returning here leaves
                // the last-sent value unchanged.
                if (coords is { } c &&
                    _caretSent is { } sent && sent.boxId == c.boxId && sent.anchor == c.anchor && sent.head == c.head)
                    return;
                _caretSent = coords;
            }
            // Coords can be null when ClearLocalCaret ran during the delay, and the page can have
            // lost its live session meanwhile.
            if (coords is not { } f || LivePageOf(pageId) is not { } live) return;
            // Negative offsets are clamped before the uint cast, so -1 goes out as 0.
            try { live.SetLocalCursor(f.boxId, (uint)Math.Max(0, f.anchor), (uint)Math.Max(0, f.head)); }
            catch (Exception) { }
        });
    }

    // Clear the local selection on leaving the page.
    public void ClearLocalCaret(string pageId)
    {
        // Drop both the pending and last-sent values even when the page id does not match. A send
        // that is already scheduled then finds nothing, and the same selection is sent again after
        // returning.
        lock (_caretLock) { _caretPending = null; _caretSent = null; }
        if (pageId != _openId || LivePageOf(pageId) is not { } live) return;
        _ = Task.Run(() => { try { live.ClearLocalCursor(); } catch (Exception) { } });
    }

    // An exportable projection of a task, or null when the item no longer resolves;
    // locked items are skipped.
    private PTask PrintTask(string id)
    {
        var t = _tasks.FirstOrDefault(x => x.Id == id);
        if (t is null || t.Locked) return null;
        var due = t.DueDate is { } d ? PrintFormat.Due(d, t.DueTime, Today(), null) : null;
        // Self resolves from the user record; an assignee who is not a loaded member gives a null
        // name.
        var assignee = t.AssigneeId is null ? null
            : t.AssigneeId == _user.Id ? _user.Name
            : _members.FirstOrDefault(m => m.Id == t.AssigneeId)?.Name;
        return new PTask(t.Title, t.Done, PrintFormat.TaskMeta(due, assignee, t.Priority), false);
    }

    /// <summary>
    /// Walks from the section up through its parents, inserting at the front, so the path reads
    /// root first. For example, notebook "Work" with sections "Plans" &gt; "Q1" gives "Work › Plans
    /// › Q1". An unknown section gives "".
    /// </summary>
    private string SectionPathOf(string sectionId)
    {
        if (_tree is null) return "";
        var names = new List<string>();
        string nbId = null;
        var s = _tree.Sections.FirstOrDefault(x => x.Id == sectionId);
        while (s is not null) { names.Insert(0, s.Name); nbId = s.NotebookId; s = s.ParentId is { } p ? _tree.Sections.FirstOrDefault(x => x.Id == p) : null; }
        var nb = nbId is null ? null : _tree.Notebooks.FirstOrDefault(n => n.Id == nbId)?.Name;
        return string.Join(" › ", new[] { nb }.Concat(names).Where(x => x is not null));
    }

    // An effectively-empty document: only blank plain paragraphs.
    internal static bool Empty(IReadOnlyList<PBlock> blocks)
        => blocks.All(b => b is PText { Marker: null, Check: null } t && t.Plain.Trim().Length == 0);

    /// <summary>
    /// Any failure reads as not an admin.
    /// </summary>
    public async Task<bool> IsServerAdmin()
    {
        try { return await _session.CallAsync(c => c.IsServerAdmin()); }
        catch (Exception) { return false; }
    }

    // Server + workspaces statistics (admin only) — core does the walk, this just lifts it off the
    // main thread and maps failures to the shared tool result.
    public Task<PageToolResult<AdminStats>> LoadServerStats()
        => Tool<AdminStats>(async () => await _session.CallAsync(c => c.ServerAdminStats()));

    // Latched core failure, the network monitor, an unconfirmed session, or the open page being offline.
    public bool IsOffline => _netDown || _coreOffline || _session.Unconfirmed ||
        (_openId != null && (_state == PageState.Offline || _pageOffline));
    /// <summary>
    /// Clear the network latch before restarting so the restarted session is not treated as
    /// offline. Reselecting reloads the open workspace.
    /// </summary>
    public void GoLive()
    {
        if (_disposed) return;
        _netDown = false;
        Start();
        if (_wsId is { } s) SelectWorkspace(s);
        Raise();
    }
    /// <summary>
    /// Only network failures latch offline. Raise fires only when IsOffline actually flips.
    /// </summary>
    private void NoteNetwork(Exception e)
    {
        var wasOffline = IsOffline;
        if (e is CoreException.Network) _netDown = true;
        if (wasOffline != IsOffline) Raise();
    }
    private void NoteOnline()
    {
        var wasOffline = IsOffline;
        _netDown = false;
        if (wasOffline != IsOffline) Raise();
    }

    /// <summary>
    /// Kinds other than notebook and section are ignored.
    /// </summary>
    public Task<TreeResult> SetColor(ContentsKind kind, string id, string hex) => Change(c =>
    {
        if (kind == ContentsKind.Notebook) c.SetNotebookColor(id, hex);
        else if (kind == ContentsKind.Section) c.SetSectionColor(id, hex);
        return (null, null);
    });
    public Task<TreeResult> MoveTo(ContentsKind kind, string id, string notebookId, string parentId, int? index)
        => Queue(c =>
        {
            // A negative index is clamped to 0; a null index stays null.
            uint? i = index is int v ? (uint)Math.Max(0, v) : null;
            switch (kind)
            {
                case ContentsKind.Notebook: c.QueueMoveNotebook(id, i); break;
                case ContentsKind.Section: c.QueueMoveSection(id, notebookId, parentId, i); break;
                // A page move without a parent id does nothing.
                case ContentsKind.Page: if (parentId is not null) c.QueueMovePage(id, parentId, i); break;
            }
            return null;
        });

    // Native owner projection (private flag / share user ids).
    private static NotebookSharesInfo Map(NotebookShares s)
        => new(s.Visibility == "private", s.CreatedBy, s.UserIds);

    // Current native members for notebook sharing.
    public Task<PageToolResult<NotebookSharesInfo>> LoadNotebookShares(string notebookId)
        => Tool(async () => Map(await _session.CallAsync(c => c.NotebookShares(notebookId))));

    // Persist visibility and reload members into the same returned shape.
    public async Task<PageToolResult<NotebookSharesInfo>> SetNotebookPrivate(string notebookId, bool isPrivate)
    {
        // Write first, then re-read the shares so the caller sees the server's state. The tree is
        // refreshed only on success.
        var r = await Tool(async () =>
        {
            await _session.CallAsync(c => c.SetNotebookVisibility(notebookId, isPrivate ? "private" : "public"));
            return Map(await _session.CallAsync(c => c.NotebookShares(notebookId)));
        });
        if (r.Ok) await RefreshTree();
        return r;
    }

    // Direct native ownership mutation.
    public async Task<PageToolResult<NotebookSharesInfo>> SetNotebookShares(string notebookId, IReadOnlyList<string> userIds)
    {
        var r = await Tool(async () =>
        {
            await _session.CallAsync(c => c.SetNotebookShares(notebookId, userIds.ToArray()));
            return Map(await _session.CallAsync(c => c.NotebookShares(notebookId)));
        });
        if (r.Ok) await RefreshTree();
        return r;
    }

    // After visibility/sharing changes, refetch the open workspace's tree.
    private async Task RefreshTree()
    {
        var ws = _wsId;
        if (ws is null) return;
        try
        {
            var fresh = await _session.CallAsync(c => c.Tree(ws));
            // Discard the result if another workspace was opened while it loaded.
            if (ws != _wsId) return;
            _tree = fresh;
            Rebuild();
            Raise();
        }
        catch (Exception) { }
    }

    /// <summary>
    /// 1 gives "1 task", 3 gives "3 tasks", 0 gives "Saved template".
    /// </summary>
    internal static TemplateItem ToItem(TemplateInfo t) => new(
        t.Id, t.Name, t.Icon,
        // Count from the core summary.
        t.TaskCount > 0 ? $"{t.TaskCount} task{(t.TaskCount == 1 ? "" : "s")}" : "Saved template",
        false, t.Visibility == "private", t.CanManage, t.Scoped,
        t.Sections.Select(s => (s.SectionId, s.IncludeSubsections)).ToList());

    // Saved templates of the open workspace.
    public async Task<PageToolResult<IReadOnlyList<TemplateItem>>> LoadSavedTemplates()
    {
        if (_wsId is not { } ws) return PageToolResult<IReadOnlyList<TemplateItem>>.Fail("No workspace is open.");
        try
        {
            var items = await _session.CallAsync(c => c.Templates(ws));
            return new PageToolResult<IReadOnlyList<TemplateItem>>(items.Select(ToItem).ToList());
        }
        catch (OperationCanceledException) { return PageToolResult<IReadOnlyList<TemplateItem>>.Fail("You were signed out. Sign in again."); }
        catch (Exception e) { NoteNetwork(e); return PageToolResult<IReadOnlyList<TemplateItem>>.Fail(ErrorText.Message(e, false)); }
    }

    // Core → tool result: null on success, the message on failure.
    private async Task<string> TemplateCall(Action<Core> call)
    {
        // Returns a dummy 0 so the action fits the result-returning call.
        try { await _session.CallAsync(c => { call(c); return 0; }); return null; }
        catch (OperationCanceledException) { return "You were signed out. Sign in again."; }
        catch (Exception e) { NoteNetwork(e); return ErrorText.Message(e, false); }
    }

    // Name only; no tree reload needed.
    public Task<string> RenameTemplate(string templateId, string name)
        => TemplateCall(c => c.UpdateTemplate(templateId, name, null, null));
    public Task<string> DeleteTemplate(string templateId)
        => TemplateCall(c => c.DeleteTemplate(templateId));
    // An empty list clears the scope.
    public Task<string> SetTemplateScope(string templateId, IReadOnlyList<(string sectionId, bool includeSubsections)> sections)
        => TemplateCall(c => c.UpdateTemplate(templateId, null, null, sections
            .Select(s => new TemplateSectionScope(s.sectionId, s.includeSubsections)).ToArray()));

    // The bulk section-default list is the authority; its pins feed the inherited effective default.
    public async Task<PageToolResult<SectionDefault>> LoadSectionDefault(string sectionId)
    {
        if (_wsId is not { } ws) return PageToolResult<SectionDefault>.Fail("No workspace is open.");
        try
        {
            var all = await _session.CallAsync(c => c.SectionDefaultTemplates(ws));
            // Only explicit pins are kept: "no default" maps to null and a chosen template maps to
            // its id, while inheriting sections are left out. For {A: none, B: t1, C: inherit} the
            // result is {A: null, B: "t1"}. A duplicate SectionId makes ToDictionary throw, which
            // surfaces as a failure.
            var pins = all.Where(d => d.NoDefaultTemplate || d.DefaultTemplateId is not null)
                .ToDictionary(d => d.SectionId, d => d.NoDefaultTemplate ? null : d.DefaultTemplateId);
            var mine = all.FirstOrDefault(d => d.SectionId == sectionId);
            // A section with no row, or with neither flag set, inherits. NoDefaultTemplate wins
            // over a template id.
            var choice = mine is null ? DefaultChoice.Inherit
                : mine.NoDefaultTemplate ? DefaultChoice.None
                : mine.DefaultTemplateId is not null ? DefaultChoice.Template : DefaultChoice.Inherit;
            return new PageToolResult<SectionDefault>(
                new SectionDefault(choice, mine?.DefaultTemplateId, TemplateRules.EffectiveDefault(SectionChain(sectionId), pins)));
        }
        catch (OperationCanceledException) { return PageToolResult<SectionDefault>.Fail("You were signed out. Sign in again."); }
        catch (Exception e) { NoteNetwork(e); return PageToolResult<SectionDefault>.Fail(ErrorText.Message(e, false)); }
    }

    /// <summary>
    /// Template with a null id falls back to Inherit.
    /// </summary>
    public Task<string> SetSectionDefault(string sectionId, DefaultChoice choice, string templateId)
        => TemplateCall(c => c.SetSectionDefaultTemplate(sectionId, choice switch
        {
            DefaultChoice.None => new DefaultTemplateChoice.NoDefault(),
            DefaultChoice.Template when templateId is not null => new DefaultTemplateChoice.Template(templateId),
            _ => new DefaultTemplateChoice.Inherit()
        }));

    // Refetch the open workspace's tasks and bump the task version so views rebuild.
    private async Task RefreshTasksNow()
    {
        var ws = _wsId;
        if (ws is null) return;
        try
        {
            var fresh = await _session.CallAsync(c => c.Tasks(ws));
            if (_disposed) return;
            SetWorkspaceTasks(ws, fresh);
            _tasksVersion++;
            Raise();
        }
        catch (Exception) { }
    }

    // Defensive projection: drop a default for a workspace that is no longer joined.
    public bool UnifiedServer => _unified;
    public string DefaultWorkspaceId
    {
        // Falls back to the first joined workspace, or null when none are joined.
        get => _defaultWs is { } d && _workspaces.Any(w => w.Id == d) ? d : _workspaces.FirstOrDefault()?.Id;
    }
    // The focus workspace while it is loaded, otherwise the open one; members lazy-loaded on focus.
    private string AdminWs => _adminWs is { } a && _workspaces.Any(w => w.Id == a) ? a : _wsId;
    public string FocusedWorkspaceId => AdminWs;
    public void FocusWorkspace(string workspaceId)
    {
        // Refocusing the same workspace keeps its cached members.
        if (workspaceId == _adminWs) return;
        _adminWs = workspaceId;
        _adminMembers = null;
        // The open workspace is not fetched here; only another workspace triggers a member load.
        if (workspaceId is { } f && f != _wsId) _ = LoadFocusMembers(f);
    }
    private async Task LoadFocusMembers(string ws)
    {
        try
        {
            var m = await _session.CallAsync(c => c.Members(ws));
            // Drop the result if focus moved during the fetch.
            if (ws == _adminWs && !_disposed) { _adminMembers = m; Raise(); }
        }
        catch (Exception) { }
        // A failed focus fetch leaves the cache null.
    }

    // Only loaded workspaces are kept; selecting all of them reads as no filter.
    public IReadOnlyList<string> TaskWorkspaceFilter => _taskWs;
    public void SetTaskWorkspaceFilter(IReadOnlyList<string> workspaceIds)
    {
        // Unknown ids and duplicates are dropped. With no workspaces loaded the list ends up
        // empty.
        _taskWs = workspaceIds.Where(id => _workspaces.Any(w => w.Id == id)).Distinct().ToList();
        if (_taskWs.Count == _workspaces.Length) _taskWs.Clear(); // all of them == no filter
        _tasksVersion++;
        Raise();
    }

    // The workspace a page's tree branch lives in; an unmapped page in the open tree belongs to the open workspace.
    public string WorkspaceOfPage(string pageId)
    {
        var known = _pageWs.GetValueOrDefault(pageId);
        // A page that is neither mapped nor in the open tree has no workspace (null).
        if (known is null) return _tree?.Pages.Any(p => p.Id == pageId) == true ? _wsId : null;
        return known;
    }
    // The workspace whose tree holds the notebook.
    public string WorkspaceOfNotebook(string notebookId)
        => _trees.FirstOrDefault(kv => kv.Value.Notebooks.Any(n => n.Id == notebookId)).Key;
}
