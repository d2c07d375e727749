using System.Text.Json;
using Jalrivio.Native;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Data;

internal sealed partial class CoreNotesSource : INotesSource, IDisposable
{
    /// <summary>Flip a notebook's private switch and return the resulting state.</summary>
    public async Task<NotebookSharesInfo> SetNotebookVisibility(string notebookId, bool isPrivate)
    {
        // The core takes the visibility as the string "private" or "shared". The reply is ignored
        // because the state is read back on the next line.
        await _session.CallAsync(c => c.SetNotebookVisibility(notebookId, isPrivate ? "private" : "shared"));
        // A second call returns the state as the core now holds it, not as requested.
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
