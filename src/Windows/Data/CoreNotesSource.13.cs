using System.Text.Json;
using Jalrivio.Native;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Data;

internal sealed partial class CoreNotesSource : INotesSource, IDisposable
{
    /// <summary>Load the current notebook's sharing state.</summary>
    public async Task<NotebookSharesInfo> LoadNotebookShares(string notebookId) =>
        Map(await _session.CallAsync(c => c.NotebookShares(notebookId)));

    /// <summary>Flip a notebook's private switch and return the resulting state.</summary>
    public async Task<NotebookSharesInfo> SetNotebookVisibility(string notebookId, bool isPrivate)
    {
        // The core takes the visibility as the string "private" or "shared". The reply is ignored
        // because the state is read back on the next line.
        await _session.CallAsync(c => c.SetNotebookVisibility(notebookId, isPrivate ? "private" : "shared"));
        // A second call returns the state as the core now holds it, not as requested.
        return Map(await _session.CallAsync(c => c.NotebookShares(notebookId)));
    }

    /// <summary>Take over another member's notebook.</summary>
    public async Task<NotebookGrantsInfo> TakeOverNotebook(string notebookId) =>
        Map(await _session.CallAsync(c => c.TakeOverNotebook(notebookId)));

    /// <summary>Replace a notebook's person guests.</summary>
    public async Task<NotebookSharesInfo> SetNotebookShares(string notebookId, IReadOnlyList<string> userIds)
    {
        // The guest ids are copied into an array before being handed to the core.
        await _session.CallAsync(c => c.SetNotebookShares(notebookId, userIds.ToArray()));
        return Map(await _session.CallAsync(c => c.NotebookShares(notebookId)));
    }

    /// <summary>Load the notebook access editor's live grant set.</summary>
    public async Task<NotebookGrantsInfo> LoadNotebookGrants(string notebookId) =>
        Map(await _session.CallAsync(c => c.NotebookGrants(notebookId)));

    /// <summary>Insert or update one notebook grant and return the refreshed set.</summary>
    public async Task<NotebookGrantsInfo> AddNotebookGrant(
        string notebookId, GrantKind kind, string principalId, GrantLevel role) =>
        Map(await _session.CallAsync(c =>
            c.AddNotebookGrant(notebookId, Kind(kind), principalId, Role(role))));

    /// <summary>Remove one notebook grant and return the refreshed set.</summary>
    public async Task<NotebookGrantsInfo> RemoveNotebookGrant(
        string notebookId, GrantKind kind, string principalId) =>
        Map(await _session.CallAsync(c => c.RemoveNotebookGrant(notebookId, Kind(kind), principalId)));

    /// <summary>The workspace's shareable people and team shapes.</summary>
    public async Task<ShareCandidatesInfo> LoadShareCandidates(string workspaceId)
    {
        var w = await _session.CallAsync(c => c.ShareCandidates(workspaceId));
        return new ShareCandidatesInfo(
            w.WorkspaceId,
            w.WorkspaceName,
            w.People.Select(m => new MemberInfo(m.Id, m.Name, m.Email, m.Color, m.Role)).ToList(),
            w.Teams.Select(t => new TeamDetail(t.Id, t.Name, t.Color, t.ParentId, t.MemberIds)).ToList());
    }

    /// <summary>Every notebook in a workspace with its grants, creator-named.</summary>
    public async Task<IReadOnlyList<AdminNotebookInfo>> LoadAdminNotebooks(string workspaceId)
    {
        (AdminNotebook[] nbs, WorkspacePeople? people) = await _session.CallAsync(c =>
            (c.AdminNotebooks(workspaceId), CoreNotesSource.Try(() => c.WorkspacePeople(workspaceId))));
        // Resolves a member id to a display name, using the email when the name is empty. Yields
        // null when the people list is null or no member has that id.
        string? Name(string id) => people?.Members.FirstOrDefault(m => m.Id == id) is { } m ? (m.Name.Length > 0 ? m.Name : m.Email) : null;
        // A grant's own name wins. Only user grants fall back to the member lookup, and anything
        // unresolved becomes an empty string rather than null.
        return nbs.Select(n => new AdminNotebookInfo(
            n.Id,
            n.Name,
            n.Color,
            n.CreatedBy,
            Name(n.CreatedBy),
            n.Mine,
            n.InTrash,
            n.Grants.Select(g => new GrantInfo(Kind(g.PrincipalKind), g.PrincipalId, Level(g.Role), g.Name ?? (g.PrincipalKind == Core.GrantKind.User ? Name(g.PrincipalId) ?? "" : ""), null)).ToList()))
         .ToList();
    }

    /// <summary>A workspace's teams; for this source's own workspace they also replace the cached set.</summary>
    public async Task<IReadOnlyList<TeamDetail>> LoadTeams(string ws)
    {
        TaskTeam[] teams = await _session.CallAsync(c => c.Teams(ws));
        // Only this source's own workspace replaces the cached teams. Other workspaces are
        // returned without touching the cache.
        if (ws == _wsId)
        {
            _teams = teams;
            Raise();
        }
        return teams.Select(Detail).ToList();
    }
}
