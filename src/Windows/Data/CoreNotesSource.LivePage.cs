using System.Buffers.Binary;
using System.Globalization;
using System.Text.Json;
using Jalrivio.Native;
using Task = System.Threading.Tasks.Task;

namespace Jalrivio.Windows.Data;

internal sealed partial class CoreNotesSource : INotesSource
{
    private void Rebuild()
    {
        RefreshTrashedPages();
        RebuildIndex();
        if (_tree is null) { _notebooks = Array.Empty<Notebook>(); return; }
        var open = _tasks.Where(t => !t.Done && t.PageId != null).GroupBy(t => t.PageId!)
            .ToDictionary(g => g.Key, g => g.Count());
        _notebooks = NotebooksOf(_wsId, _tree, s => ToSection(s, open));
        // Falls back to the first notebook when none is chosen or the chosen one is gone. It is
        // null when there are no notebooks.
        if (_notebookId == null || _notebooks.All(n => n.Id != _notebookId))
            _notebookId = _notebooks.FirstOrDefault()?.Id;
        // Local test hook: pick a notebook by name when running against a loopback server.
        var nbHook = Environment.GetEnvironmentVariable("JALRIVIO_NOTEBOOK");
        // Applied at most once, so later rebuilds keep whatever notebook is selected afterwards.
        if (nbHook != null && !_nbHookDone && _session.ServerUrl.Contains("127.0.0.1"))
        {
            var nb = _notebooks.FirstOrDefault(n => n.Name == nbHook);
            if (nb is not null) { _notebookId = nb.Id; _nbHookDone = true; }
        }
    }

    /// <summary>A tree section with its pages in position order, each with its open-task count, and
    /// its subsections.</summary>
    private Section ToSection(Native.Section s, Dictionary<string, int> open) => new(
        s.Id, s.Name, s.Color,
        [.. _tree!.Pages.Where(p => p.SectionId == s.Id).OrderBy(p => p.Position)
            .Select(p => new PageSummary(p.Id, p.Title.Length == 0 ? "Untitled" : p.Title, open.GetValueOrDefault(p.Id), p.Icon is { Length: > 0 } i ? i : null, p.Locked))],
        [.. _tree.Sections.Where(c => c.ParentId == s.Id).OrderBy(c => c.Position).Select(c => ToSection(c, open))]);

    /// <summary>The page's title from the tree or the trash, "Untitled" when it has none.</summary>
    private string PageTitle(string id)
    {
        var title = _tree?.Pages.FirstOrDefault(p => p.Id == id)?.Title;
        if (title == null && _trashed.TryGetValue(id, out var trashed)) title = trashed;
        return string.IsNullOrEmpty(title) ? "Untitled" : title;
    }

    public IReadOnlyList<(PageSummary Page, string NotebookName, string SectionName)> RecentPages(int count)
    {
        if (_tree is null) return Array.Empty<(PageSummary, string, string)>();
        var sections = _tree.Sections.ToDictionary(s => s.Id);
        var notebooks = _tree.Notebooks.ToDictionary(n => n.Id);
        var open = _tasks.Where(t => !t.Done && t.PageId != null).GroupBy(t => t.PageId!)
            .ToDictionary(g => g.Key, g => g.Count());
        // Ordinal string order matches time order only while every UpdatedAt uses the same ISO
        // format and offset.
        return _tree.Pages.OrderByDescending(p => p.UpdatedAt, StringComparer.Ordinal).Take(count)
            .Select(p =>
            {
                sections.TryGetValue(p.SectionId, out var sec);
                // A page with no section looks up "", misses, and gets an empty notebook name.
                notebooks.TryGetValue(sec?.NotebookId ?? "", out var nb);
                return (new PageSummary(p.Id, p.Title.Length == 0 ? "Untitled" : p.Title, open.TryGetValue(p.Id, out var tc) ? tc : 0, p.Icon is { Length: > 0 } i ? i : null, p.Locked), nb?.Name ?? "", sec?.Name ?? "");
            })
            .ToList();
    }

    /// <summary>
    /// Examples: 90 minutes gives "1h ago", and 6.9 days gives "6d ago". Seven days or more gives a
    /// local day, short month and year. A future time gives "just now", and unparseable text gives
    /// "".
    /// </summary>
    private static string Ago(string iso)
    {
        // Timestamps without an offset are read as UTC.
        if (!DateTimeOffset.TryParse(iso, CultureInfo.InvariantCulture,
               DateTimeStyles.AssumeUniversal, out var t)) return "";
        var d = DateTimeOffset.UtcNow - t;
        if (d.TotalMinutes < 1) return "just now";
        if (d.TotalMinutes < 60) return $"{(int)d.TotalMinutes}m ago";
        if (d.TotalHours < 24) return $"{(int)d.TotalHours}h ago";
        if (d.TotalDays < 7) return $"{(int)d.TotalDays}d ago";
        return t.ToLocalTime().ToString("d MMM yyyy", CultureInfo.CurrentCulture);
    }

    public void OpenPage(string? pageId)
    {
        // Reopening the current id does nothing, and that includes null while nothing is open.
        if (pageId == _openId) return;
        CloseLive();
        _openId = pageId;
        _people = Array.Empty<PagePerson>();
        _info = null; _attempts = 0; _stateMessage = null;
        _state = PageState.Connecting;
        _gen++;
        // Trashed pages are shown through StartTrashed, and comments load only for pages that are
        // not trashed.
        _openTrashed = pageId is not null && IsTrashedPage(pageId);
        _trashedDoc = null;
        if (_openTrashed) { StartTrashed(); return; }
        if (pageId is not null) { StartOpen(); LoadComments(pageId); }
    }

    private void CloseLive()
    {
        // Bumping the generation here makes callbacks and pending awaits from the old handle fail
        // their check, even before OpenPage bumps it again.
        _gen++;
        var old = _live; _live = null;
        if (old is not null) CloseInBackground(old);
    }

    // Closing a live page can block, so it runs off the caller's thread.
    private static void CloseInBackground(Jalrivio.Native.LivePage page)
        => Task.Run(() => { try { page.Close(); } catch { } });

    private async void StartOpen()
    {
        var id = _openId;
        if (id == null || _live is not null || _disposed) return;
        // Locked pages are refused before anything is opened.
        if (PageLockedNow(id)) { _state = PageState.Locked; _stateMessage = null; Raise(); return; }
        // Not uploaded yet: the server has no record of this id, so there is nothing to open.
        if (IsLocalPage(id))
        { _state = PageState.Offline; _stateMessage = "This page was made offline. You can write in it once it has synced."; Raise(); return; }
        // Each open takes a fresh generation number. Listener callbacks and every await below
        // compare it with _gen, so results from an earlier open, or from one closed since, are
        // dropped.
        var g = ++_gen;
        var listener = new Listener(this, g);
        _pageOffline = false;
        try
        {
            var live = await _session.CallBesideAsync(c => c.OpenLivePage(id, listener));
            // The user moved on or the source was disposed while connecting, so the handle just
            // opened is closed instead of kept.
            if (g != _gen || _disposed) { CloseInBackground(live); return; }
            _live = live;
            StartPresence(live, g);
            ShowStored(live, g);
            // Reached only when the page is already Live without info.
            if (_info is null && _state == PageState.Live)
            {
                _info = await Task.Run(live.Info);
                Raise();
            }
        }
        catch (OperationCanceledException) { }
        catch (Exception ex)
        {
            if (g != _gen) return;
            // 403 and 404 end the page for good with no retry. Any other failure goes Offline and
            // backs off.
            if (ex is Jalrivio.Native.CoreException.Server se && (se.status == 403 || se.status == 404))
            {
                // 403 may mean the lock expired while we were connecting.
                if (se.status == 403 && IsLockedPage(id)) { LockLapsed(); return; }
                _state = PageState.Ended;
                _stateMessage = se.status == 404 ? "This page was deleted." : "You don't have access to this page.";
                Raise(); return;
            }
            _state = PageState.Offline; _stateMessage = ErrorText.Message(ex); Raise();
            RetryLater();
        }
    }

    // Back-off while offline; stop as soon as we're live.
    private async void RetryLater()
    {
        _attempts++;
        var g = _gen;
        // The wait doubles per attempt and is capped at 30 s: attempts 1 to 4 wait 2, 4, 8 and 16
        // s, and attempt 5 onward waits 30 s.
        await Task.Delay(TimeSpan.FromSeconds(Math.Min(30, Math.Pow(2, Math.Min(_attempts, 5)))));
        // The retry runs only if no other open, close or connection happened since it was
        // scheduled.
        _session.Post(() => { if (g == _gen && _live is null && !_disposed) StartOpen(); });
    }

    /// <summary>Tear down the live page when the link is gone, so the connection to the core does not
    /// sit around until the user navigates away.</summary>
    private void DropConnection() => CloseLive();

    private void Heard(Jalrivio.Native.LiveStatus status, int g)
    {
        if (g != _gen || _disposed) return;          // a dead connection's residue - see Listener
        switch (status)
        {
            case Jalrivio.Native.LiveStatus.Synced:
                var wasOffline = IsOffline;
                _attempts = 0;
                _pageOffline = false;
                _state = PageState.Live; _stateMessage = null;
                // When info still has to be read, ReadInfoAsync raises once it arrives, so this
                // raises early only if the offline flag flipped.
                if (_info is null && _live is { } connected)
                {
                    _ = ReadInfoAsync(connected, g);
                    if (wasOffline != IsOffline) Raise();
                }
                else Raise();
                break;
            case Jalrivio.Native.LiveStatus.Reconnecting:
                var hadState = IsOffline;
                _pageOffline = true;
                // Show the stored copy while the link is down, unless the page is already live.
                if (_state != PageState.Live && _live is { } shown) ShowStored(shown, g);
                // Raises only when the offline flag flips, not on every reconnect attempt.
                if (hadState != IsOffline) Raise();
                break;
            case Jalrivio.Native.LiveStatus.Ended end:
                DropConnection();       // no link to hold - free the core's worker, connection and pump
                _pageOffline = false;
                // An end we asked for leaves the state as the caller set it.
                if (end.Reason == LiveEnd.Closed) break;
                // A page whose lock lapsed also ends with no access; that is the lock headline,
                // not a sign-in problem.
                if (end.Reason == LiveEnd.NoAccess && _openId is { } endedId && IsLockedPage(endedId))
                { LockLapsed(); break; }
                _state = PageState.Ended;
                _stateMessage = end.Reason == LiveEnd.NoAccess ? "You no longer have access to this page."
                                                              : "You were signed out. Sign in again.";
                Raise();
                break;
        }
    }

    private async void ShowStored(Jalrivio.Native.LivePage live, int g)
    {
        var id = _openId;
        if (id == null || _state == PageState.Live) return;
        try
        {
            // The page can be shown if there is either a cached document or unsent local updates.
            var (have, unsent) = await Task.Run(() => (_session.Core.CachedPageDocument(id) is not null, live.UnsentUpdates()));
            // Rechecked after each await because the page may have changed, closed or gone live in
            // the meantime.
            if (g != _gen || _disposed || _state == PageState.Live) return;
            if (!have && unsent == 0)
            {
                // While still online nothing is shown, and the state stays Connecting until Synced
                // arrives.
                if (_pageOffline)
                { _state = PageState.Offline; _stateMessage = "This page isn't saved on this device yet, so it can't be opened offline."; Raise(); }
                return;
            }
            var info = await Task.Run(live.Info);
            if (g != _gen || _disposed || _state == PageState.Live) return;
            _info = info; _state = PageState.Live; _stateMessage = null; Raise();
        }
        catch (Exception ex)
        {
            if (g != _gen || _disposed || _state == PageState.Live) return;
            if (_pageOffline)
            { _state = PageState.Offline; _stateMessage = ErrorText.Message(ex); Raise(); }
        }
    }

    private async Task ReadInfoAsync(LivePage live, int g)
    {
        var info = await Task.Run(live.Info);
        // Keeps info already set by ShowStored or Changed_ in the meantime.
        if (g == _gen && _info is null) { _info = info; Raise(); }
    }

    private void Changed_(Jalrivio.Native.PageInfo page, int g)
    {
        if (g != _gen || _disposed) return;
        _info = page;
        Raise();
    }

    /// <summary>
    /// Every edit path goes through this. The handle is given out only while the page is open, Live
    /// and has info, and that includes a stored copy that ShowStored marked Live.
    /// </summary>
    public LivePage? LivePageOf(string pageId) => pageId == _openId && _state == PageState.Live && _info is not null ? _live : null;

    public bool? PageUndo(string pageId, bool undo)
    {
        var live = LivePageOf(pageId);
        if (live is null) return null;
        // Info is refreshed so listeners see the page after the step. Null means not live, and
        // false means the call threw or did nothing.
        try { var ok = undo ? live.Undo() : live.Redo(); _info = live.Info(); Raise(); return ok; }
        catch (Exception) { return false; }
    }

    public bool? CanPageUndo(string pageId, bool undo)
    {
        var live = LivePageOf(pageId);
        if (live is null) return null;
        try { return undo ? live.CanUndo() : live.CanRedo(); } catch (Exception) { return false; }
    }

    public TaskItem? FindTask(string taskId) => TaskLine(taskId);
    public string? PageTitleOf(string pageId) => _tree?.Pages.FirstOrDefault(p => p.Id == pageId)?.Title ?? AnyPage(pageId)?.Title
                                                 ?? _shared.FirstOrDefault(s => s.Id == pageId)?.Title;
    /// <summary>The page's emoji, or null for one that has none - from the cached tree, or failing
    /// that from the directory's whole list.</summary>
    public string? EmojiOfPage(string pageId)
        => (_tree?.Pages.FirstOrDefault(p => p.Id == pageId) ?? AnyPage(pageId))?.Icon is { Length: > 0 } i ? i : null;

    public string? UserId => OfflineStart.IsKnown(_user) ? _user.Id : null;

    /// <summary>Takes the signed-in user once, when it was not known yet.</summary>
    public void ConfirmUser(Jalrivio.Native.User user)
    {
        // The first known user wins, and later calls are ignored.
        if (_disposed || OfflineStart.IsKnown(_user) || !OfflineStart.IsKnown(user)) return;
        _user = user;
        Workspace = Workspace with
        {
            UserInitials = Initials(user.Name, user.Email),
            UserName = user.Name, UserEmail = user.Email,
        };
        Raise();
    }

    public IReadOnlyList<(string, string, string)> SearchPages(string query, int max)
    {
        if (_tree is null) return Array.Empty<(string, string, string)>();
        // Pages scoring below zero do not match. Lower scores rank first, and ties go to the most
        // recently updated page. Locked pages never appear.
        var q = query.Trim().ToLowerInvariant();
        return _tree.Pages
            .Where(p => !p.Locked)
            .Select(p => (page: p, score: TextRank.Score(q, p.Title)))
            .Where(x => x.score >= 0)
            .OrderBy(x => x.score).ThenByDescending(x => x.page.UpdatedAt, StringComparer.Ordinal)
            .Take(max)
            .Select(x => (x.page.Id, x.page.Title, CrumbOf(x.page)))
            .ToList();
    }

    /// <summary>Notebook › section › … breadcrumb for a page.</summary>
    private string CrumbOf(PageMeta p, Tree? tree = null)
    {
        var t = tree ?? _tree!;
        var parts = new List<string>();
        var sec = t.Sections.FirstOrDefault(s => s.Id == p.SectionId);
        var nb = sec is null ? null : t.Notebooks.FirstOrDefault(n => n.Id == sec.NotebookId);
        if (nb is not null) parts.Add(nb.Name);
        var trail = new List<string>();
        // Walks parents up to the root, inserting each at the front so the trail reads outermost
        // first. For example, notebook Work with section A holding B gives "Work › A › B".
        for (var s = sec; s is not null; s = s.ParentId is null ? null : t.Sections.FirstOrDefault(x => x.Id == s.ParentId))
            trail.Insert(0, s.Name);
        parts.AddRange(trail);
        return string.Join(" › ", parts);
    }

    private async Task LoadMembersAsync(string ws)
    {
        try
        {
            var members = await _session.CallAsync(c => c.Members(ws));
            // The list is kept only if the workspace did not change while it loaded.
            if (ws == _wsId && !_disposed) _members = members;
        }
        catch (Exception) { /* no member list; the editor answers, just without the directory */ }
    }

    /// <summary>Members plus, when there is no member list, the signed-in user.</summary>
    public IReadOnlyList<(string Id, string Name, string Email, string? Color)> People(string query)
    {
        // At most eight members are listed, with the email standing in for an empty name.
        var list = _members
            .Where(m => query.Length == 0 || (m.Name ?? "").Contains(query, StringComparison.OrdinalIgnoreCase)
                        || (m.Email ?? "").Contains(query, StringComparison.OrdinalIgnoreCase))
            .Take(8)
            .Select(m => ((string, string, string, string?))(m.Id, m.Name.Length > 0 ? m.Name : m.Email, m.Email, m.Color))
            .ToList();
        // With no member list, the signed-in user is the only possible entry.
        if (_members.Length == 0 && _user.Name is { Length: > 0 } me
            && (query.Length == 0 || me.Contains(query, StringComparison.OrdinalIgnoreCase)))
            list.Add((_user.Id, me, _user.Email, null));
        return list;
    }

    public bool CanEditBoxes(string pageId) => LivePageOf(pageId) is not null && _info?.Kind == Jalrivio.Native.PageKind.Canvas;
    private bool BoxCall(string pageId, Action<LivePage> call)
    {
        var live = LivePageOf(pageId); if (live is null) return false;
        try { call(live); _info = live.Info(); Raise(); return true; }
        catch (Exception) { return false; }
    }
    /// <summary>Returns the new box's id, so the canvas can keep its hands on it straight away.
    /// Null when the page can't be drawn on.</summary>
    public string? CreateBox(string pageId, double x, double y, double w, double z)
    {
        // The id is made here and returned only if the box was created with it.
        var id = NvCore.NewBoxId();
        return BoxCall(pageId, l => l.CreateBoxWithId(id, x, y, w, z)) ? id : null;
    }

    public void MoveBox(string pageId, string boxId, double x, double y)
        { BoxCall(pageId, l => l.MoveBox(boxId, x, y)); }
    public void ResizeBox(string pageId, string boxId, double w)
        { BoxCall(pageId, l => l.ResizeBox(boxId, w)); }
    public void BringBoxToFront(string pageId, string boxId) { BoxCall<double>(pageId, l => l.BringToFront(boxId)); }
    public bool DeleteBox(string pageId, string boxId) => BoxCall(pageId, l => l.DeleteBox(boxId));

    // Ink, against the open page's own live handle.
    public IReadOnlyList<InkStroke> InkOf(string pageId)
    {
        var live = LivePageOf(pageId);
        if (live is null) return Array.Empty<InkStroke>();
        var list = new List<InkStroke>();
        // Rebuilt rather than kept forever: strokes get erased and undone, and a cache that only
        // ever grew would fill with geometry for strokes that no longer exist.
        var kept = new Dictionary<string, float[]>();
        try
        {
            foreach (var s in live.InkStrokes())
            {
                if (!s.Readable)
                {
                    // can't be decoded and can't be hit-tested - counting it would be wrong
                    continue;
                }
                if (s.Bounds is not { } b) continue;       // a blank stroke never had any points
                // The key includes data length and the min corner, so a stroke whose id stays the
                // same but whose geometry changed gets a new outline.
                var key = $"{s.Id}|{s.Data.Length}|{b.MinX}|{b.MinY}";
                if (!_outlines.TryGetValue(key, out var outline)) outline = NvCore.InkOutlineOps(s.Data);
                if (outline.Length == 0) continue;         // undecodable
                kept[key] = outline;
                list.Add(new InkStroke(s.Id, s.Tool == 1, s.Color, outline,
                    b.MaxX, b.MaxY, b.MinX, b.MinY));
            }
        }
        catch (Exception) { /* reading ink has never been a reason to lose the page */ }
        // Only this pass's strokes stay cached. If reading threw partway, the cache keeps just the
        // strokes read before the failure.
        _outlines.Clear();
        foreach (var (k, v) in kept) _outlines[k] = v;
        return list;
    }

    /// <summary>Only once the page is open live - there is nothing to write or erase through before.</summary>
    public bool CanInk(string pageId) => LivePageOf(pageId) is not null;

    /// <summary>True if applied now; false when the page isn't live or the call failed.</summary>
    private bool InkCall(string pageId, Action<LivePage> call)
    {
        var live = LivePageOf(pageId); if (live is null) return false;
        try { call(live); return true; }
        catch (Exception) { return false; }
    }
    public bool AddInkStroke(string pageId, InkStrokeBuilder builder, byte tool, uint color)
        => InkCall(pageId, l => l.AddInkStroke(builder));
    public bool EraseInk(string pageId, float[] track, float radius, bool partial)
        => InkCall(pageId, l => l.EraseInk(track, radius, partial));
    public bool DeleteInkStrokes(string pageId, IReadOnlyList<string> ids)
        => InkCall(pageId, l => l.DeleteInkStrokes(ids.ToArray()));
    public IReadOnlyList<string> InkHitLasso(string pageId, float[] polygon)
    {
        IReadOnlyList<string>? r = null;
        // Not live and no hits both give an empty list.
        InkCall(pageId, l => r = l.InkHitLasso(polygon, 0.5f));
        return r ?? Array.Empty<string>();
    }
    public IReadOnlyList<string> InkHitPoint(string pageId, float x, float y, float radius)
    {
        IReadOnlyList<string>? r = null;
        InkCall(pageId, l => r = l.InkHitPoint(x, y, radius));
        return r ?? Array.Empty<string>();
    }
    public IReadOnlyList<(string oldId, string newId)>? MoveInkStrokes(string pageId, IReadOnlyList<string> ids, float dx, float dy)
    {
        IReadOnlyList<InkMovedStroke>? r = null;
        // Null means not live or failed, which is kept apart from an empty list of moved strokes.
        if (!InkCall(pageId, l => r = l.MoveInkStrokes(ids.ToArray(), dx, dy))) return null;
        return r?.Select(m => (m.OldId, m.NewId)).ToList();
    }
}
