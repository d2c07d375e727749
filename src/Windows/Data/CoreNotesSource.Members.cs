/*
 * Renders the open page as markdown off the UI thread, and passes workspace member and invite
 * operations through the shared core session. Calls that change membership then refresh the cached
 * member, workspace or shared-page lists. All member and invite methods return plain info records
 * built from the core results, and any failure from the session call reaches the caller.
 */
using Jalrivio.Native;

namespace Jalrivio.Windows.Data;

internal sealed partial class CoreNotesSource : INotesSource, IDisposable
{
    /// <summary>
    /// The open page rendered as markdown, answered asynchronously — a serializing render is too much
    /// to marshal back from the UI thread.
    /// </summary>
    public async Task<string?> ActivePageMarkdownAsync()
    {
        // The id is read once, so the live document, the title and the task lines all describe the
        // same page.
        var pageId = _openId;
        var live = LivePageOf(pageId);
        if (live is null) throw new InvalidOperationException("Open the page first, and wait until it has loaded.");

        // The title is looked up in the workspace tree, then in the shared pages, and is empty if
        // neither has it.
        var title = _tree?.Pages.FirstOrDefault(p => p.Id == pageId)?.Title
                    ?? _shared.FirstOrDefault(s => s.Id == pageId)?.Title ?? "";
        var lines = new Dictionary<string, TaskLineInput>();
        // Lines are keyed by task id. Locked tasks become Hidden, so their title, done state and
        // due date never reach the renderer.
        foreach (var t in _tasks.Where(t => t.PageId == pageId))
            lines[t.Id] = t.Locked
                ? new TaskLineInput.Hidden()
                : new TaskLineInput.Shown(t.Title, t.Done, t.DueDate);

        // Rendering serializes every table and section, so keep it off the UI thread.
        return await System.Threading.Tasks.Task.Run(() => NvCore.PageMarkdown(live.Document(), title, lines));
    }

    // ---- Workspace members and invites ----------------------------------------------------------

    public async Task<PeopleInfo> WorkspacePeopleAsync(string ws)
    {
        var people = await _session.CallAsync(c => c.WorkspacePeople(ws));
        return new PeopleInfo(
            people.Members.Select(m => new MemberInfo(m.Id, m.Name, m.Email, m.Color, m.Role)).ToList(),
            people.Invites.Select(i => new PendingInviteInfo(i.Email, i.Role, i.ExpiresAt)).ToList());
    }

    public async Task<InviteOutcome> InviteMemberAsync(string ws, string email, string role)
    {
        var result = await _session.CallAsync(c => c.InviteMember(ws, email, role));
        // The member list is reloaded only when the status is "added". Any other status leaves the
        // cached members as they are.
        if (result.Status == "added")
            LoadMembersAsync(ws);
        return new InviteOutcome(result.Status, result.Emailed, result.InviteUrl);
    }

    public async Task<InviteOutcome> ResendInviteAsync(string ws, string email)
    {
        var result = await _session.CallAsync(c => c.ResendInvite(ws, email));
        return new InviteOutcome(result.Status, result.Emailed, result.InviteUrl);
    }

    public async Task<bool> RevokeInviteAsync(string ws, string email)
    {
        // The lambda returns true only to give the call a result. The method returns true whenever
        // the call does not throw.
        await _session.CallAsync(c => { c.RevokeInvite(ws, email); return true; });
        return true;
    }

    public async Task<bool> SetMemberRoleAsync(string ws, string userId, string role)
    {
        await _session.CallAsync(c => { c.SetMemberRole(ws, userId, role); return true; });
        // The member reload is started but not awaited before the own-role check runs.
        LoadMembersAsync(ws);
        // The user's own role decides what the workspace list shows.
        if (userId == _user.Id)
            await ReloadWorkspacesAsync(null);
        return true;
    }

    public async Task<bool> RemoveMemberAsync(string ws, string userId)
    {
        await _session.CallAsync(c => { c.RemoveMember(ws, userId); return true; });
        LoadMembersAsync(ws);
        return true;
    }

    public async Task<bool> LeaveWorkspaceAsync(string ws)
    {
        // The open page is closed before the workspace is left.
        OpenPage(null);
        await _session.CallAsync(c => { c.LeaveWorkspace(ws); return true; });
        await ReloadWorkspacesAsync(null);
        return true;
    }

    public async Task<InviteLinkInfo> InviteInfoAsync(string token)
    {
        var info = await _session.CallAsync(c => c.InviteInfo(token));
        return new InviteLinkInfo(info.WorkspaceId, info.WorkspaceName, info.InvitedByName, info.Email, info.Role,
            info.Expired, info.Page?.Title, info.Page?.CanEdit ?? false);
    }

    public async Task<JoinedInfo> AcceptInviteAsync(string token)
    {
        var accepted = await _session.CallAsync(c => c.AcceptInvite(token));
        // A workspace invite brings a new workspace; a page invite only a shared page.
        if (accepted.PageId == null)
            await ReloadWorkspacesAsync(accepted.WorkspaceId);
        else
            await LoadSharedAsync();
        // Listeners are notified only after the reload above has finished.
        Raise();
        return new JoinedInfo(accepted.WorkspaceId, accepted.PageId);
    }
}
