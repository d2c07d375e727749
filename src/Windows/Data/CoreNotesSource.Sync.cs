using System.Text.Json;
using Windows.Storage;
using Jalrivio.Native;
using Jalrivio.Windows.Text;
using Task = System.Threading.Tasks.Task;

namespace Jalrivio.Windows.Data;

/// <summary>
/// Notes data through the native core: the local store, the open page, and sync
/// with the server. A failure notes the network if unreachable and says so in plain words.
/// </summary>
internal sealed partial class CoreNotesSource : INotesSource, IDisposable
{
    /// <summary>Save a named way of looking at tasks. A shared view needs that to be allowed,
    /// and says so when it is not.</summary>
    public async Task<PageToolResult<SavedView>> CreateSavedView(string name, string queryJson, bool shared)
    {
        // The workspace is read before any await, so a result that lands after a switch is not
        // stored in another workspace's list.
        string? ws = _wsId;
        if (ws is null) return NoWorkspace<SavedView>();
        var clean = SavedViewRules.CleanName(name);
        if (clean is null) return PageToolResult<SavedView>.Fail("Give the view a name.");
        var made = await Tool(() => _session.CallAsync(core =>
            Map(core.CreateTaskView(ws, clean, queryJson, shared))));
        if (made.Ok && ws == _wsId && made.Value is { } v)
        {
            // Appending breaks the order, so the list is sorted by Position again. _viewsFor
            // records which workspace the list belongs to.
            _views = SavedViews.Append(v).OrderBy(x => x.Position).ToList();
            _viewsFor = ws;
            Raise();
        }
        return made;
    }

    public async Task<string?> UpdateSavedView(string id, string? name = null,
        string? queryJson = null, bool? shared = null)
    {
        string? clean = null;
        // A null name skips the check and goes on as null, like the other unset fields. Only a
        // given name that cleans to nothing is refused, and it is refused before any call.
        if (name is not null && (clean = SavedViewRules.CleanName(name)) is null) return "Give the view a name.";
        string? ws = _wsId;
        var made = await Tool(() => _session.CallAsync(core =>
            Map(core.UpdateTaskView(id, clean, queryJson, shared))));
        if (!made.Ok) return made.Error;
        // After a workspace switch the local list is left alone, but the server change stands and
        // success is still returned.
        if (ws == _wsId && made.Value is { } v)
        {
            // The view is replaced where it was, then sorted again, since the update may have
            // moved its Position.
            _views = SavedViews.Select(x => x.Id == id ? v : x).OrderBy(x => x.Position).ToList();
            Raise();
        }
        return null;
    }

    public async Task<string?> DeleteSavedView(string id)
    {
        string? ws = _wsId;
        string? error = await Do(core => { core.DeleteTaskView(id); return null; });
        if (error is not null) return error;
        if (ws == _wsId)
        {
            _views = SavedViews.Where(x => x.Id != id).ToList();
            Raise();
        }
        return null;
    }

    public Task<PageToolResult<IReadOnlyList<BacklinkItem>>> LoadBacklinks(string pageId) =>
        Tool(() => PageBacklinksAsync(pageId));

    // ---------- locked notes, sharing, settings, feedback, account data ----------

    private static string Said(Exception e) => e is CoreException.Server s && s.message is { Length: > 0 } m
        ? m : ErrorText.Message(e);

    public async Task<string?> SetPageSetting(string pageId, string kind, string value)
    {
        // The refusal is told whether a live page exists. The null-forgiving read further down
        // relies on it refusing when there is none.
        string? refused = PageSettingsRules.Refusal(_openTrashed && pageId == _openId,
            WorkspaceRole != "viewer", LivePageOf(pageId) is not null);
        if (refused is not null) return refused;

        var patch = PageSettingsRules.Patch(kind, value);
        // A positional var pattern never matches null, so an unknown kind or value falls through
        // to this message.
        if (patch is not var (color, rules)) return "Not a setting of the page.";

        var live = LivePageOf(pageId)!;
        try
        {
            await Task.Run(() => live.SetPageSettings(color, rules));
            // If the source was disposed or the live page replaced during the await, the setting
            // was still applied. Only the refetch of the info is skipped.
            if (_disposed || live != _live) return null;
            _info = await Task.Run(() => live.Info());
            Raise();
            return null;
        }
        catch (OperationCanceledException) { return "You were signed out. Sign in again."; }
        catch (Exception e) { return Said(e); }
    }

    public async Task<string?> SendFeedback(string message, string page)
    {
        string? bad = FeedbackRules.Problem(message);
        if (bad is not null) return bad;
        var now = DateTimeOffset.Now;
        // The limit is checked before sending, but a time is recorded only after a successful
        // send, so a failed send does not count against it.
        lock (FeedbackSent)
            if (FeedbackRules.RateProblem(FeedbackSent, now) is { } limited) return limited;
        // The app's version, for the message.
        string version = typeof(CoreNotesSource).Assembly.GetName().Version?.ToString(3) ?? "0.0.1";
        try
        {
            await _session.CallAsync(c => c.SendFeedback(message.Trim(), page, version, "windows"));
            lock (FeedbackSent)
            {
                // Each stored time is tested alone against now, and those no longer recent are
                // dropped before now is added.
                FeedbackSent.RemoveAll(t => !FeedbackRules.Recent([t], now).Any());
                FeedbackSent.Add(now);
            }
            return null;
        }
        catch (OperationCanceledException) { return "You were signed out. Sign in again."; }
        catch (Exception e) { return Said(e); }
    }

    /// <summary>
    /// The account's data, built on the server. Its file name is the server's,
    /// carried to the save dialog.
    /// </summary>
    public async Task<AccountResult<ExportedData>> ExportMyData()
    {
        try
        {
            var built = await _session.CallAsync(c => c.ExportMyData());
            return new AccountResult<ExportedData>(
                new ExportedData(built.Bytes,
                    ExportRules.FileName(built.Filename)), null, false);
        }
        catch (OperationCanceledException) { return new AccountResult<ExportedData>(null, "Cancelled.", false); }
        catch (CoreException.Network) { return AccountResult<ExportedData>.Off(); }
        catch (CoreException.Server e) { return new AccountResult<ExportedData>(null, Said(e), false, e.code); }
        catch (Exception e) { return new AccountResult<ExportedData>(null, Said(e), false); }
    }

    public async Task<AccountResult<ExportedData>> ExportWorkspace()
    {
        if (AdminWs is not { } ws) return new AccountResult<ExportedData>(null, "Open a workspace first.", false);
        try
        {
            var built = await _session.CallAsync(c => c.ExportWorkspace(ws));
            return new AccountResult<ExportedData>(
                new ExportedData(built.Bytes,
                    ExportRules.FileName(built.Filename)), null, false);
        }
        catch (OperationCanceledException) { return new AccountResult<ExportedData>(null, "Cancelled.", false); }
        catch (CoreException.Network) { return AccountResult<ExportedData>.Off(); }
        catch (CoreException.Server e) { return new AccountResult<ExportedData>(null, Said(e), false, e.code); }
        catch (Exception e) { return new AccountResult<ExportedData>(null, Said(e), false); }
    }

    public async Task<AccountResult<string>> ImportWorkspace(byte[] zip)
    {
        try
        {
            var made = await _session.CallAsync(c => c.ImportWorkspace(zip));
            // The import already succeeded on the server, so a failed reload still returns the new
            // workspace's name.
            try { await ReloadWorkspacesAsync(made.WorkspaceId); } catch (Exception) { }
            return new AccountResult<string>(made.Name, null, false);
        }
        catch (OperationCanceledException) { return new AccountResult<string>(null, "Cancelled.", false); }
        catch (CoreException.Network) { return AccountResult<string>.Off(); }
        catch (CoreException.Server e) { return new AccountResult<string>(null, Said(e), false, e.code); }
        catch (Exception e) { return new AccountResult<string>(null, Said(e), false); }
    }

    // ---------- trash ----------

    /// <summary>A page sitting in the trash that the current tree does not list.</summary>
    public bool IsTrashedPage(string pageId) =>
        _trashed.ContainsKey(pageId) && _tree?.Pages.Any(p => p.Id == pageId) != true;

    /// <summary>
    /// Offline boxes are offered only while the open page is a trashed one.
    /// </summary>
    public bool OffersOfflineBoxes => _openTrashed;

    /// <summary>The session over the stored document, for the open page when it is
    /// in the trash. Any other page, or nothing stored yet, is none.</summary>
    public EditorSession OpenOfflineBox(string pageId, string field, TaskCallbacks tasks) =>
        _openTrashed && pageId == _openId && _trashedDoc is { } doc
            ? EditorSession.Open(doc, field, tasks)
            : null;

    private async void RefreshTrashedPages()
    {
        string? ws = _wsId;
        if (ws is null || _disposed) return;
        try
        {
            // This is an async void method. Every failure is swallowed here, and the old map
            // stays.
            var pages = await Task.Run(() => _session.Core.CachedTrashedPages(ws));
            if (ws != _wsId || _disposed) return;
            var map = new Dictionary<string, string>();
            // A null list counts as empty. A repeated id keeps the last title.
            foreach (var p in pages ?? [])
                map[p.Id] = p.Title;
            _trashed = map;
        }
        catch (Exception) { }
    }

    private async void StartTrashed()
    {
        string? id = _openId;
        if (id is null || _disposed) return;
        // Any later bump of _gen makes this read stale, so its result is dropped instead of
        // overwriting a newer page.
        int gen = ++_gen;
        try
        {
            // The page's stored document, read without a live session.
            var doc = await _session.CallAsync(c => c.PageDocument(id));
            var info = await Task.Run(() => NvCore.ReadPage(doc));
            if (gen != _gen || _disposed) return;
            _trashedDoc = doc;
            _info = info;
            _state = PageState.Live;
            _stateMessage = null;
            Raise();
        }
        catch (OperationCanceledException) { }
        catch (Exception e)
        {
            if (gen != _gen || _disposed) return;
            _state = PageState.Ended; 
            // A 403 or 404 gets a fixed message. Other failures are worded by ErrorText.
            _stateMessage = e is CoreException.Server s && s.status is 403 or 404
                ? "This page can no longer be opened."
                : ErrorText.Message(e);
            Raise();
        }
    }

    public async Task<TreeResult> RestoreTrashedPage(string pageId)
    {
        var restored = await Change(core => (pageId,
            TrashRules.RestoredNote(core.RestoreFromTrash(_wsId!, TrashKind.Page, pageId))));
        if (!restored.Ok) return restored;
        // The id is removed right away, so IsTrashedPage is false before the refresh below
        // finishes.
        _trashed.Remove(pageId);
        RefreshTrashedPages();
        // The box came from the trashed document, so the page has to be re-opened
        // live, or it would keep reading the stored copy.
        if (_openTrashed && _openId == pageId)
        {
            _openTrashed = false;
            _trashedDoc = null;
            OpenPage(null);
            OpenPage(pageId);
        }
        return restored;
    }
    public int PendingChanges => _pendingTotal;
    public event Action<string, string>? PageIdRemapped;

    // ---------- offline sync ----------

    private void StartSync()
    {
        if (_syncLoop || _disposed) return;
        _syncLoop = true;
        try { _session.Core.SetSyncListener(new SyncHook(this)); } catch (Exception) { }
        // _netHooked is set only once the subscription succeeded, so StopSync unsubscribes only
        // what was added.
        try { global::Windows.Networking.Connectivity.NetworkInformation.NetworkStatusChanged += OnNetworkChanged; _netHooked = true; }
        catch (Exception) { }
        SyncLoop();
    }

    private void StopSync()
    {
        if (_netHooked)
        {
            try { global::Windows.Networking.Connectivity.NetworkInformation.NetworkStatusChanged -= OnNetworkChanged; }
            catch (Exception) { }
            _netHooked = false;
        }
        try { _session.Core.ClearSyncListener(); } catch (Exception) { }
    }

    /// <summary>
    /// NetworkStatusChanged is raised off the UI thread, so the sync is posted to the session
    /// instead of starting here.
    /// </summary>
    private void OnNetworkChanged(object? sender) =>
        _session.Post(() => { if (!_disposed) _ = SyncNow(false); });

    private async void SyncLoop()
    {
        while (!_disposed)
        {
            // The loop polls every five seconds. SyncDue decides whether a pass is actually run.
            await Task.Delay(TimeSpan.FromSeconds(5));
            if (_disposed) return;
            if (OfflineRules.SyncDue(_syncedAt, DateTime.UtcNow, MainWindow.InFront))
                await SyncNow(false);
        }
    }

    /// <summary>
    /// One sync of everything on this machine; a request made while one runs is
    /// folded into another pass once it ends.
    /// </summary>
    public async Task<string?> SyncNow(bool everything)
    {
        // With no workspaces there is nothing to sync, and null is returned.
        if (_disposed || _workspaces.Length == 0) return null;
        // The session has not confirmed the vault, so a CallAsync below would silently
        // run on the fresh core and sync against nothing: ask the restore, not a sync.
        if (_session.Unconfirmed)
        {
            _session.RetryRestoreNow();
            // This reports offline, with the pending count as it stands.
            return OfflineRules.SyncResult(true, _pendingTotal, null);
        }
        // A second caller does not start a concurrent pass. It only asks the running one to loop
        // once more.
        if (_syncing) { _syncAgain = true; return null; }
        _syncing = true;
        string? error;
        try
        {
            // Edits queued while a pass ran still go up; only the first pass may do
            // the two things that want everything.
            bool wantEverything = everything;
            do
            {
                _syncAgain = false;
                error = await SyncOnce(wantEverything);
                wantEverything = false;
            }
            while (_syncAgain && !_disposed);
        }
        catch (OperationCanceledException) { return null; }
        finally { _syncing = false; }
        await RefreshPending();
        // The result counts as offline if either the core or the network listener says so.
        return OfflineRules.SyncResult(_coreOffline || _netDown, _pendingTotal, error);
    }

    /// <summary>One pass at the server. A failure notes the network and says why.</summary>
    private async Task<string?> SyncOnce(bool everything)
    {
        // The time is stamped before the call, so failed passes also space out the next one.
        _syncedAt = DateTime.UtcNow;
        string[] ids = SyncOrder();
        SyncSummary s;
        string[] forgotten;
        bool unified;
        try
        {
            (s, forgotten, unified) = await _session.CallAsync(c =>
                SyncAllOn(c, everything, ids));
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception e)
        {
            NoteNetwork(e);
            return ErrorText.Message(e);
        }
        if (_disposed) return null;
        _unified = unified;
        await ApplySummary(s, forgotten);
        return null;
    }

    /// <summary>
    /// What one completed pass changed, shown and refetched once.
    /// </summary>
    private async Task ApplySummary(SyncSummary s, IReadOnlyList<string> forgotten)
    {
        _coreOffline = s.Offline;
        // Only an online summary clears _netDown. An offline one leaves it as it was.
        if (!s.Offline) _netDown = false;
        ApplyRemaps(s.Remapped);
        if (forgotten.Count > 0)
        {
            // The server no longer gives these workspaces: drop their trees and tasks,
            // and close the page if the open workspace is one of them.
            Notice?.Invoke("This workspace is no longer available to you.");
            foreach (var gone in forgotten)
            {
                _trees.Remove(gone);
                _tasks = _tasks.Where(t => t.WorkspaceId != gone).ToArray();
            }
            string? current = _wsId;
            if (current is not null && forgotten.Contains(current))
            {
                _notebooks = [];
                OpenPage(null);
            }
            // The set changed, so everything is started again.
            Start();
            return;
        }
        // A resync or legacy pass reloads tasks even when the summary reports no task change.
        bool tasksChanged = s.TasksChanged || s.Resynced || s.Legacy;
        // A missing tree, for the front workspace or any other, forces a reload. A missing one
        // also brings tasks along.
        if (s.TreeChanged || tasksChanged
            || s.Remapped.Any() || _tree is null || _trees.Count < _workspaces.Length)
            await LoadAllStored(tasksChanged || _trees.Count < _workspaces.Length);
        Rebuild();
        if (_openId is { } open)
        {
            if (s.LockedPages.Contains(open))
            {
                // The open page came back locked, so the reading reconnects.
                CloseLive(); 
                _info = null; 
                _state = PageState.Connecting; 
                // The attempt count starts over for the reconnect.
                _attempts = 0;
                StartOpen();
            }
            else if (s.RemovedPages.Contains(open))
            {
                Notice?.Invoke("This page was deleted on another device.");
            }
        }
        if (OfflineRules.RefusedNotice(s.Refused.ToList()) is { } refusedNote)
            Notice?.Invoke(refusedNote);
        foreach (string page in s.QueuedPages)
            if (page != _openId) FlushInBackground(page);
        // Recent pages fetched here are an offline box already when signing in offline.
        if (!s.Offline && _wsId is { } ws) PrefetchInBackground(ws);
        Raise();
    }

    /// <summary>Refetch a workspace's tree, and its tasks if asked, straight from the
    /// store, without a server round trip.</summary>
    private async Task ReloadStored(string ws, bool tasks)
    {
        var (t, k) = await Task.Run(() => (
            _session.Core.CachedTree(ws),
            tasks ? _session.Core.CachedTasks(ws) : null));
        if (_disposed) return;
        if (t is not null)
        {
            _trees[ws] = t;
            // Loading state is cleared only for the workspace in front.
            if (ws == _wsId) { LoadError = null; Loading = false; }
        }
        if (k is not null)
        {
            SetWorkspaceTasks(ws, k);
            // Bumping the version lets watchers tell that tasks changed.
            _tasksVersion++;
        }
        Rebuild();
    }

    private void ApplyRemaps(IEnumerable<IdRemap> remaps)
    {
        var map = new Dictionary<string, string>();
        // If a local id repeats, the last server id wins.
        foreach (var r in remaps) map[r.LocalId] = r.ServerId;
        // No remaps means no reopen and no reload.
        if (map.Count == 0) return;
        _notebookId = OfflineRules.Remap(_notebookId, map);
        // The page open here reopens under the server's id, and the host is told so
        // it can remap what points at the old id.
        if (_openId is { } open && map.TryGetValue(open, out string? kept))
        {
            PageIdRemapped?.Invoke(open, kept);
            OpenPage(kept);
        }
        // The reload is not awaited, so the caller goes on with the summary at once.
        _ = ReloadAfterRemap();
    }

    private async Task ReloadAfterRemap()
    {
        await LoadAllStored(true);
        Rebuild();
        Raise();
    }

    /// <summary>Fetch a handful of recent pages now, on a worker, so they can be
    /// read offline. Best-effort, and at most once every five minutes.</summary>
    private void PrefetchInBackground(string ws)
    {
        if (_prefetching || _disposed || _session.Unconfirmed) return;
        if (_prefetchedAt is { } at && DateTime.UtcNow - at < TimeSpan.FromMinutes(5)) return;
        _prefetching = true;
        var core = _session.Core;
        // Pages that exist only on this machine are left out, since the server has nothing to send
        // for them.
        var first = RecentPages(10)
            .Select(r => r.Item1.Id)
            .Where(id => !IsLocalPage(id))
            .ToArray();
        // A throw becomes a null result, which fails the check below, so a later call tries again.
        Task.Run(() => { try { return core.PrefetchPages(ws, first, 40); } catch (Exception) { return null; } })
            .ContinueWith(t => _session.Post(() =>
            {
                _prefetching = false;
                // Only a complete, online pass counts.
                _prefetchedAt = t.Result is { Remaining: 0, Offline: false }
                    ? DateTime.UtcNow : null;
            }));
    }
    /// <summary>Drain offline edits for a page not open in an editor; the open page's
    /// own session flushes as part of sync instead.</summary>
    private void FlushInBackground(string pageId)
    {
        // Add returns false while a flush for this page is running, so each page has at most one
        // flush at a time.
        if (!_flushing.Add(pageId)) return;
        var core = _session.Core;
        Task.Run(() => { try { core.FlushPageEdits(pageId, 15000); } catch (Exception) { } })
            .ContinueWith(_ => _session.Post(() => { _flushing.Remove(pageId); _ = RefreshPending(); }));
    }

    /// <summary>Current count of local changes not yet on the server, off the UI
    /// thread so it stays current for a click into Offline.</summary>
    private async Task RefreshPending()
    {
        if (_disposed) return;
        try
        {
            var core = _session.Core;
            var (total, coreOffline) = await Task.Run(() => ((int)core.PendingChanges().Total, core.IsOffline()));
            if (_disposed) return;
            // Raise happens only when the count or the offline state actually changed.
            if (total != _pendingTotal || coreOffline != _coreOffline)
            {
                _pendingTotal = total;
                _coreOffline = coreOffline;
                if (!coreOffline && _netDown) _netDown = false;
                Raise();
            }
        }
        catch (Exception) { }
    }

    /// <summary>
    /// A tree-mutating command, queued or sent: run it, refetch that
    /// workspace's tree from the same call, and only then raise. A failure leaves
    /// the tree as it was and reports the cause.
    /// </summary>
    /// <param name="inWorkspace">The workspace the change is made in; for a pane
    /// in a workspace other than the one in front, everything here is that one's.</param>
    private async Task<TreeResult> Queue(Func<Core, string> call, string? inWorkspace = null)
    {
        string? ws = inWorkspace ?? _wsId;
        if (ws is null) return new TreeResult(null, "No workspace is open.");
        try
        {
            // The tree is read in the same core call, after the edit, so it already includes the
            // change. The cached tree is used first, and the live one when there is none.
            var (edited, tree) = await _session.CallAsync(_ => (call(_), _.CachedTree(ws) ?? _.Tree(ws)));
            _trees[ws] = tree!;
            Rebuild();
            Raise();
            // The recount is not awaited.
            RefreshPending();
            return new TreeResult(edited, null);
        }
        catch (OperationCanceledException) { return new TreeResult(null, "Cancelled."); }
        catch (Exception e)
        {
            NoteNetwork(e);
            // A change the server refused: reload the stored tree so the screen does
            // not go on showing it, and name its reason.
            if (e is CoreException.Server)
            {
                await ReloadStored(ws, false);
                Raise();
            }
            return new TreeResult(null, ErrorText.Message(e));
        }
    }

    /// <summary>
    /// Whether the page exists only on this machine so far.
    /// </summary>
    private bool IsLocalPage(string id)
    {
        // A failure counts as not local, so the page stays eligible for prefetch.
        try { return _session.Core.IsLocalNode(id); }
        catch (Exception) { return false; }
    }

    /// <summary>The front workspace's role, whatever the pane is looking at.</summary>
    public string? WorkspaceRole => _workspaces
        .FirstOrDefault(w => w.Id == AdminWs)?.Role;

    private bool IsAdmin => WorkspaceRole is "owner" or "admin";

    /// <summary>A member's name, falling back on the email for one without a name.</summary>
    private string PersonName(string userId) => userId == _user.Id ? _user.Name
        : _members.FirstOrDefault(m => m.Id == userId) is { } member
            ? member.Name.Length > 0 ? member.Name : member.Email
            : "Former member";

    private static async Task<PageToolResult<T>> Tool<T>(Func<Task<T>> call)
    {
        // Cancellation means the session ended, so it is reported as a sign-out.
        try { return new PageToolResult<T>(await call(), null); }
        catch (OperationCanceledException)
            { return PageToolResult<T>.Fail("You were signed out. Sign in again."); }
        catch (Exception e) { return PageToolResult<T>.Fail(ErrorText.Message(e)); }
    }

    /// <summary>The locked-notes status and the shared pages; a failure leaves what
    /// was there. Raises once, after both.</summary>
    private async Task LoadPageToolsAsync()
    {
        // A failed status read keeps the previous _lock, and the shared list is still loaded.
        try { _lock = await _session.CallAsync(c => c.LockedNotesStatus()); }
        catch (Exception) { }
        await LoadSharedAsync();
        Raise();
    }

    /// <summary>Refetch what is shared with me. A failure leaves the list as it was.</summary>
    private async Task LoadSharedAsync()
    {
        try
        {
            var entries = await _session.CallAsync(c => c.SharedPages());
            // Results that arrive after disposal are dropped.
            if (!_disposed)
                _shared = entries.Select(p => new SharedPageInfo(p.Id, p.Title,
                    p.Icon?.Length > 0 ? p.Icon : null, p.WorkspaceId, p.WorkspaceName,
                    p.CanEdit, p.SharedByName)).ToList();
        }
        catch (Exception) { }
    }

    /// <summary>
    /// Whether the person may comment: anyone in the workspace but a viewer.
    /// </summary>
    public bool CanComment(string pageId) => WorkspaceRole != "viewer";
}
