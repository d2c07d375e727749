/*
 * Connects the page tools (comment threads, version history, sharing, locked notes and workspace
 * people) to the native core session. Most public methods run a core call through Tool and hand
 * back its PageToolResult. Comment threads are cached per page in _threads, keyed by page id and
 * then by thread id, and Raise is called after a change so listeners refresh. Lock changes go
 * through Lock, which re-reads the lock status afterwards. LockPage, RemovePageLock and
 * UnlockLocked can close the live page and reopen it by resetting _state and _attempts before
 * calling StartOpen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalrivio.Native;
using Task = System.Threading.Tasks.Task;

namespace Jalrivio.Windows.Data;

sealed partial class CoreNotesSource : INotesSource, IDisposable
{
    /// <summary>
    /// The label is built only for resolved threads: with a known resolver and time it reads
    /// "Resolved by " plus the name, a space and the Ago text; with neither it is just "Resolved ".
    /// The thread's creator or an admin gets the management flag. A comment's colour comes from
    /// _members and is null when its author is not listed there.
    /// </summary>
    CommentThreadInfo Map(CommentThread t) => new(
        t.Id, t.Quote, t.Resolved,
        t.Resolved
            ? "Resolved " + (t.ResolvedBy is { } who ? "by " + PersonName(who) + " " : "") +
                (t.ResolvedAt != null ? PageToolRules.Ago(t.ResolvedAt) : "")
            : null,
        t.CreatedBy == _user.Id || IsAdmin,
        t.Comments.Select(c =>
        {
            // The comment's last two flags are authorship, and authorship or admin rights.
            var mine = c.AuthorId == _user.Id;
            return new CommentInfo(c.Id, c.AuthorId, PersonName(c.AuthorId),
                _members.FirstOrDefault(m => m.Id == c.AuthorId)?.Color, c.Body,
                PageToolRules.Ago(c.CreatedAt), c.EditedAt != null, mine, mine || IsAdmin);
        }).ToList());

    /// <summary>
    /// The inner dictionary is created with the first thread seen for a page. A thread id that is
    /// already cached is overwritten, so a reply or edit replaces the older copy.
    /// </summary>
    void Cache(CommentThread t)
    {
        if (!_threads.TryGetValue(t.PageId, out var byId)) _threads[t.PageId] = byId = new();
        byId[t.Id] = t;
    }

    /// <summary>
    /// Counts only cached threads, so a page whose comments were never loaded reports 0.
    /// </summary>
    public int OpenCommentCount(string pageId) =>
        _threads.TryGetValue(pageId, out var byId) ? byId.Values.Count(t => !t.Resolved) : 0;

    public async Task<PageToolResult<IReadOnlyList<CommentThreadInfo>>> LoadComments(string pageId)
    {
        var r = await Tool(() => LoadCommentsForAsync(pageId));
        // Raise runs whether or not the load succeeded.
        Raise();
        return r;
    }

    /// <summary>
    /// Shared path for every call that returns the changed thread: the core call runs on the
    /// session, its result is cached and mapped, and listeners are raised only on success.
    /// </summary>
    async Task<PageToolResult<CommentThreadInfo>> Thread(Func<Core, CommentThread> call)
    {
        var r = await Tool(async () =>
        {
            var thread = await _session.CallAsync(call);
            Cache(thread);
            return Map(thread);
        });
        if (r.Ok) Raise();
        return r;
    }

    public Task<PageToolResult<CommentThreadInfo>> AddCommentThread(string pageId, string threadId, string quote, string body) =>
        Thread(c => c.AddCommentThread(pageId, threadId, quote, body));

    public Task<PageToolResult<CommentThreadInfo>> ReplyToThread(string threadId, string body) =>
        Thread(c => c.ReplyToCommentThread(threadId, body));

    public Task<PageToolResult<CommentThreadInfo>> SetThreadResolved(string threadId, bool resolved) =>
        Thread(c => resolved ? c.ResolveCommentThread(threadId) : c.ReopenCommentThread(threadId));

    public Task<PageToolResult<CommentThreadInfo>> EditComment(string commentId, string body) =>
        Thread(c => c.EditComment(commentId, body));

    public async Task<PageToolResult<bool>> DeleteComment(string commentId)
    {
        var r = await Tool(() => _session.CallAsync(c => c.DeleteComment(commentId)));
        if (r.Ok)
        {
            // The thread's page is not known here, so every page's cache is searched. ToList
            // copies the matches so the dictionary can be changed while looping. The threads are
            // removed only when the core returned true; when it returned false the cache is left
            // unchanged.
            foreach (var byId in _threads.Values)
                foreach (var t in byId.Values.Where(t => t.Comments.Any(c => c.Id == commentId)).ToList())
                    if (r.Value) byId.Remove(t.Id);
            Raise();
        }
        return r;
    }

    public async Task<PageToolResult<bool>> DeleteThread(string threadId)
    {
        var r = await Tool(() => DeleteCommentThreadAsync(threadId));
        if (r.Ok)
        {
            // Removal is tried on every page's dictionary; a page without that thread id is left
            // as it was.
            foreach (var byId in _threads.Values) byId.Remove(threadId);
            Raise();
        }
        return r;
    }

    /// <summary>
    /// Any role other than "viewer", including a null role, may restore, but only while the page is
    /// loaded live.
    /// </summary>
    public bool CanRestoreVersion(string pageId) =>
        WorkspaceRole != "viewer" && LivePageOf(pageId) != null;

    public Task<PageToolResult<IReadOnlyList<VersionInfo>>> LoadVersions(string pageId) =>
        Tool(() => PageVersionsAsync(pageId));

    // Decoded off the main thread.
    public Task<PageToolResult<string>> VersionPreview(string pageId, string versionId) =>
        Tool(() => _session.CallAsync(c =>
        {
            var d = c.PageVersion(pageId, versionId);
            // Renders the stored version's document under that version's title. An empty render
            // becomes a readable placeholder.
            var text = NvCore.PageMarkdown(d.Document, d.Version.Title, new());
            return text.Length == 0 ? "(an empty page)" : text;
        }));

    public async Task<PageToolResult<string>> RestoreVersion(string pageId, string versionId)
    {
        // The restore is applied through the live page object, so a page that is not loaded fails
        // before any core call.
        if (LivePageOf(pageId) is not { } live) return PageToolResult<string>.Fail("Open the page first, and wait until it has loaded.");
        var r = await Tool(() => _session.CallAsync(c => c.RestoreVersion(live, versionId)));
        if (r.Ok)
        {
            // The open page reads its own view again.
            try { _info = await Task.Run(live.Info); } catch (Exception) { }
            // Raise runs even if re-reading the view threw; in that case _info keeps its earlier
            // value.
            Raise();
        }
        // Rewraps the result so that the error text of a failure is carried across.
        return r.Ok ? new PageToolResult<string>(r.Value) : PageToolResult<string>.Fail(r.Error);
    }

    public IReadOnlyList<MemberInfo> Members()
    {
        // When the managed workspace differs from the open one, its own member list is used. If
        // that list is null, the open workspace's members are used instead.
        var list = AdminWs != _wsId ? _adminMembers : null;
        if (list is null)
        {
            // With no members loaded, a user that OfflineStart knows is listed alone, with the
            // current role or "owner". Otherwise the list is empty.
            if (_members.Length == 0)
            {
                return OfflineStart.IsKnown(_user)
                    ? new[] { new MemberInfo(_user.Id, _user.Name, _user.Email, "#6366f1", WorkspaceRole ?? "owner") }
                    : Array.Empty<MemberInfo>();
            }
            list = _members;
        }
        // Returns fresh MemberInfo copies rather than the cached records.
        return list.Select(m => new MemberInfo(m.Id, m.Name, m.Email, m.Color, m.Role)).ToList();
    }

    // A note's sharing list, marking members whose workspace seat is read-only.
    PageSharesInfo Map(PageShares s) => new(
        s.Shares.Select(x => new ShareEntry(x.UserId, x.Name, x.Email, x.Color, x.CanEdit, x.Member,
            x.Member && _members.FirstOrDefault(m => m.Id == x.UserId)?.Role == "viewer")).ToList(),
        s.Invites.Select(i => new InviteEntry(i.Email, i.CanEdit)).ToList());

    public async Task<PageToolResult<PageSharesInfo>> LoadShares(string pageId) =>
        await Tool(() => PageSharesAsync(pageId));

    public async Task<PageToolResult<ShareOutcome>> SharePage(string pageId, string userId, string email, bool canEdit) =>
        await Tool(async () =>
        {
            // A null or empty user id means sharing by email. Either way the reply says what happened
            // (shared, invited, emailed or not) and carries the updated share list.
            var outcome = !string.IsNullOrEmpty(userId)
                ? await _session.CallAsync(c => c.SharePageWithMember(pageId, userId, canEdit))
                : await _session.CallAsync(c => c.SharePageByEmail(pageId, email, canEdit));
            // The share list goes through Map, so the viewer-seat flags reflect the members loaded
            // at this moment.
            return new ShareOutcome(Map(outcome.Shares), outcome.Status, outcome.Emailed, outcome.InviteUrl!);
        });

    public async Task<PageToolResult<PageSharesInfo>> SetShareEdit(string pageId, string userId, bool canEdit) =>
        await Tool(() => SetPageShareEditAsync(pageId, userId, canEdit));

    public async Task<PageToolResult<PageSharesInfo>> RemoveShare(string pageId, string userId) =>
        await Tool(() => RemovePageShareAsync(pageId, userId));

    public async Task<PageToolResult<PageSharesInfo>> RevokeInvite(string pageId, string email) =>
        await Tool(() => RevokePageInviteAsync(pageId, email));

    // Notes other people shared with this account.
    public IReadOnlyList<SharedPageInfo> SharedWithMe => _shared;

    // Drop your own seat, then drop the row from this account's list at once.
    public async Task<string?> LeaveShare(string pageId)
    {
        // Returns null on success and a message otherwise. Without a user id there is no seat to
        // drop, so the core is not called.
        var me = UserId; if (me is null) return "Connect to the internet first.";
        try
        {
            await _session.CallAsync(c => c.RemovePageShare(pageId, me));
            // The row is dropped locally without fetching the list again. If the note being left
            // is the open one, it is closed.
            _shared = _shared.Where(s => s.Id != pageId).ToList();
            if (_openId == pageId) OpenPage(null);
            Raise();
            return null;
        }
        catch (Exception e) { return ErrorText.Message(e); }
    }

    /// <summary>
    /// With no lock status yet, both flags are false, the count is 0 and the device list is null. A
    /// device with no label is shown as "A device".
    /// </summary>
    public LockInfo LockState => new(
        _lock?.HasPassword ?? false, _lock?.Unlocked ?? false, (int)(_lock?.LockedPages ?? 0), _lock?.Devices
            .Select(d => new LockDevice(d.Id, string.IsNullOrEmpty(d.Label) ? "A device" : d.Label)).ToList());

    /// <summary>
    /// Reads the locked flag from the loaded tree; a page not in the tree, or no tree at all,
    /// counts as not locked.
    /// </summary>
    bool IsLockedPage(string pageId) =>
        _tree?.Pages.FirstOrDefault(p => p.Id == pageId)?.Locked == true;

    /// <summary>
    /// Unreadable now means marked locked while the lock is not known to be unlocked; a missing
    /// lock status counts as not unlocked.
    /// </summary>
    bool PageLockedNow(string pageId) => IsLockedPage(pageId) && _lock?.Unlocked != true;

    // Close the page that can no longer be read, and say so, rather than
    // leave it showing a note that will not open again.
    void LockLapsed()
    {
        CloseLive();
        // Clearing Unlocked also ends the KeepAlive loop. The Locked state is what lets
        // UnlockLocked reopen the page later.
        if (_lock is not null) _lock = _lock with { Unlocked = false };
        _info = null; _state = PageState.Locked; _stateMessage = null;
        Raise();
    }

    // Taken again after a change.
    async Task RefreshLock()
    {
        // On failure the previous status is kept.
        try { _lock = await _session.CallAsync(c => c.LockedNotesStatus()); }
        catch (Exception) { }
    }

    // One change to the lock settings.
    async Task<string?> Lock(Func<Core, object?> call, Func<Task>? after = null)
    {
        // Cancelling the session call is reported as a sign-out; any other failure returns its
        // message text, and null means success.
        try
        {
            // The call's own result is discarded; returning 0 only gives CallAsync a value to
            // carry.
            await _session.CallAsync(c => { call(c); return 0; });
            await RefreshLock();
            if (after != null) await after();
            Raise();
            return null;
        }
        catch (OperationCanceledException) { return "You were signed out. Sign in again."; }
        catch (Exception e) { return ErrorText.Message(e); }
    }

    public Task<string?> SetLockPassword(string password, string? current)
        => Lock(c => c.SetLockedNotesPassword(password, current));

    public Task<string?> RemoveLockDevice(string deviceId)
        => Lock(c => { c.RemoveUnlockDevice(deviceId); return null; });

    // Unlocking re-reads the open page if it was waiting on the lock.
    public Task<string?> UnlockLocked(string password) => Lock(c => c.UnlockLockedNotes(password), after: () =>
    {
        // Reopens only a page that was shown as locked, with a fresh attempt count and no stale
        // view.
        if (_state == PageState.Locked && _openId != null)
        {
            _state = PageState.Connecting; _attempts = 0; _info = null;
            StartOpen();
        }
        // Reached only after the unlock call succeeded, because a throwing call skips the after
        // step.
        KeepAlive();
        SyncNow(true);
        return Task.CompletedTask;
    });

    public async Task<string?> LockPage(string pageId)
    {
        var r = await Change(c => { c.LockPage(pageId); return (null, null); });
        if (!r.Ok) return r.Error;
        await RefreshLock();
        // Once the page is locked, an open copy that is still readable reopens so it picks up the
        // lock; one that is no longer readable is closed as lapsed.
        if (_openId == pageId && !PageLockedNow(pageId))
        {
            CloseLive();
            _info = null;
            _state = PageState.Connecting; _attempts = 0;
            StartOpen();
        }
        else if (_openId == pageId) LockLapsed();
        Raise();
        return null;
    }

    public async Task<string?> RemovePageLock(string pageId, string? password)
    {
        // On success the open page reopens under its new unlocked state. The method returns
        // Change's error text as it stands.
        var r = await Change(c => { c.RemovePageLock(pageId, password); return (null, null); });
        if (r.Ok && _openId == pageId)
        {
            CloseLive();
            _info = null;
            _state = PageState.Connecting; _attempts = 0;
            StartOpen();
        }
        return r.Error;
    }

    public async Task<string?> LockNow()
    {
        var r = await Lock(c => { c.LockLockedNotes(); return null; });
        // After locking, the open page is closed only if it is one of the locked pages.
        if (r == null && _openId is { } id && IsLockedPage(id)) LockLapsed();
        if (r == null) SyncNow(true);
        return r;
    }

    // Keeps the unlocked state going while locked notes are open,
    // so it does not run out during a session.
    async void KeepAlive()
    {
        // _keeping lets only one loop run at a time. Because the method is async void, every
        // exception is caught here.
        if (_keeping) return; _keeping = true;
        try
        {
            while (!_disposed && _lock?.Unlocked == true)
            {
                // Renews every 60 seconds, but only while a locked page is open. The loop keeps
                // running as long as the lock stays unlocked.
                await Task.Delay(TimeSpan.FromSeconds(60));
                if (_disposed) break;
                if (_openId is not { } id || !IsLockedPage(id)) continue;
                var res = await _session.CallAsync(c => c.KeepLockedNotesUnlocked());
                // When a renewal finds the lock closed, the status is re-read, and the page is
                // closed only if that same page is still open and now unreadable.
                if (!res.Unlocked)
                {
                    await RefreshLock();
                    if (_openId == id && PageLockedNow(id)) LockLapsed();
                }
            }
        }
        catch (Exception) { }
        finally { _keeping = false; }
    }

    // The open, loaded page renders from its live document with its task lines; any other from
    // the stored one.
    public async Task<PageToolResult<string>> ExportMarkdown(string pageId) =>
        await Tool(async () => pageId == _openId && LivePageOf(pageId) != null ? (await ActivePageMarkdownAsync())!
            : await _session.CallAsync(c => NvCore.PageMarkdown(c.PageDocument(pageId), PageTitleOf(pageId) ?? "", new())));

    public async Task<string?> SetPageIcon(string pageId, string? icon)
    {
        // Returns Change's error text, with no other local state updated.
        var r = await Change(c => { c.SetPageIcon(pageId, icon); return (null, null); });
        return r.Error;
    }

    /// <summary>
    /// Every workspace-management call goes through this managed workspace, not the one on screen.
    /// </summary>
    string? Ws => AdminWs;

    static PageToolResult<T> NoWorkspace<T>() => PageToolResult<T>.Fail("Open a workspace first.");

    // Everyone with a seat in the workspace being managed, and its pending invites.
    public async Task<PageToolResult<PeopleInfo>> LoadPeople()
    {
        // Each of these methods fails with NoWorkspace before any core call when no workspace is
        // being managed.
        var ws = Ws; if (ws is null) return NoWorkspace<PeopleInfo>();
        return await Tool(() => WorkspacePeopleAsync(ws));
    }

    public async Task<PageToolResult<InviteOutcome>> InviteToWorkspace(string email, string role)
    {
        var ws = Ws; if (ws is null) return NoWorkspace<InviteOutcome>();
        return await Tool(() => InviteMemberAsync(ws, email, role));
    }

    public async Task<PageToolResult<InviteOutcome>> ResendWorkspaceInvite(string email)
    {
        var ws = Ws; if (ws is null) return NoWorkspace<InviteOutcome>();
        return await Tool(() => ResendInviteAsync(ws, email));
    }

    public async Task<PageToolResult<bool>> RevokeWorkspaceInvite(string email)
    {
        var ws = Ws; if (ws is null) return NoWorkspace<bool>();
        return await Tool(() => RevokeInviteAsync(ws, email));
    }

    public async Task<PageToolResult<bool>> SetMemberRole(string userId, string role)
    {
        var ws = Ws; if (ws is null) return NoWorkspace<bool>();
        return await Tool(() => SetMemberRoleAsync(ws, userId, role));
    }

    public async Task<PageToolResult<bool>> RemoveMember(string userId)
    {
        var ws = Ws; if (ws is null) return NoWorkspace<bool>();
        return await Tool(() => RemoveMemberAsync(ws, userId));
    }

    public async Task<PageToolResult<bool>> LeaveWorkspace()
    {
        var ws = Ws; if (ws is null) return NoWorkspace<bool>();
        return await Tool(() => LeaveWorkspaceAsync(ws));
    }

    public async Task<PageToolResult<InviteLinkInfo>> LookUpInvite(string token) =>
        await Tool(() => InviteInfoAsync(token));

    public async Task<PageToolResult<JoinedInfo>> AcceptInvite(string token) =>
        await Tool(() => AcceptInviteAsync(token));

    // Re-read after the account has changed; falls back to the first one if the current one is gone.
    async Task ReloadWorkspacesAsync(string? select)
    {
        var list = await _session.CallAsync(c => c.Workspaces());
        // The source may have been disposed during the await, so nothing is touched after that.
        if (_disposed) return;
        _workspaces = list;
        LoadError = list.Length == 0 ? "No workspaces yet. Create one in the web app." : null;
        // ToList copies the keys first so _trees can be changed inside the loop. The tasks of each
        // removed workspace are filtered out as well.
        foreach (var gone in _trees.Keys.Where(id => list.All(w => w.Id != id)).ToList())
        {
            _trees.Remove(gone);
            _tasks = _tasks.Where(t => t.WorkspaceId != gone).ToArray();
        }
        // A managed workspace that no longer exists is cleared.
        if (_adminWs is { } f && list.All(w => w.Id != f)) _adminWs = null;
        // The stored load is started and not awaited.
        _ = LoadAllStored(true);
        // The requested workspace is selected only if it still exists; otherwise PickWorkspace
        // chooses one.
        if (select != null && list.Any(w => w.Id == select)) SelectWorkspace(select);
        else PickWorkspace();
        Raise();
    }

    /// <summary>
    /// Collaborators and remote carets are kept only for the open page; any other page gets an
    /// empty list.
    /// </summary>
    public IReadOnlyList<PagePerson> PagePeople(string pageId) =>
        pageId == _openId ? _people : Array.Empty<PagePerson>();
    public IReadOnlyList<RemoteCaret> RemoteCarets(string pageId) =>
        pageId == _openId ? _carets : Array.Empty<RemoteCaret>();
    public event Action? CaretsChanged;
}
