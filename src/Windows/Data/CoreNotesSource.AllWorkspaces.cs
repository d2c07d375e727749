/*
 * Keeps account-wide state that spans every workspace, not just the open one: stored trees per
 * workspace, an index from page id to page and owning workspace, notebook access taken from the
 * account tree, and tasks, teams and tags gathered across workspaces. LoadAllStored reads cached
 * trees, optional tasks and the account tree off the calling thread, then merges them into these
 * fields. Cross-workspace actions (following a page, opening a notebook, creating one elsewhere)
 * switch the workspace first and then select within it. Grant tools run through GrantTool for
 * uniform error text, and a successful change re-reads stored trees before Rebuild and Raise.
 * Global search turns core results into UI hits with crumbs, due text and optional workspace
 * labels.
 */
namespace Jalrivio.Windows.Data;

using Jalrivio.Native;
/// <summary>The rest of the client on <c>jalrivio-core</c>.</summary>
internal sealed partial class CoreNotesSource : INotesSource, IDisposable
{
    /// <summary>
    /// Moves the UI to the workspace that owns the page, then to the notebook holding the page's
    /// section. Nothing happens when the owner is unknown or is already open, so in that case the
    /// notebook is not changed either.
    /// </summary>
    public void FollowPage(string pageId)
    {
        var ws = WorkspaceOfPage(pageId);
        if (ws == null || ws == _wsId)
        {
            return;
        }
        SelectWorkspace(ws);
        // _tree is read after SelectWorkspace, so the lookup uses whatever tree is current once
        // the switch is made.
        var pages = _tree; if (pages == null) { return; }
    PageMeta pg = pages.Pages.FirstOrDefault(p => p.Id == pageId);
        // If the page or its section is not in that tree, the workspace still switches but the
        // notebook selection stays as it was.
        if (pg != null)
        {
            var section = pages.Sections.FirstOrDefault(x => x.Id == pg.SectionId);
            if (section != null)
            {
                SelectNotebook(section.NotebookId);
            }
        }
    }
    public bool IsLocalId(string id) => IsLocalPage(id);
    /// <summary>
    /// Looks across every indexed workspace and gives null for an id that is not indexed.
    /// </summary>
    PageMeta AnyPage(string pageId) => _allPages.GetValueOrDefault(pageId);
    /// <summary>
    /// Builds the page and owner maps in locals and assigns both at the end, replacing the previous
    /// maps rather than editing them. If one page id shows up in two trees, the workspace
    /// enumerated later wins.
    /// </summary>
    private void RebuildIndex()
    {
        var all = new Dictionary<string, PageMeta>();
        var owner = new Dictionary<string, string>();
        foreach (var (ws, tree) in _trees)
        {
            foreach (PageMeta pg in tree.Pages)
            {
                all[pg.Id] = pg;
                owner[pg.Id] = ws;
            }
        }
        _allPages = all;
        _pageWs = owner;
    }
    /// <summary>
    /// Replaces only one workspace's tasks and keeps the rest; e.g. with A1, B1 and B2 held and
    /// fresh = [B3] for B, the result is A1, B3.
    /// </summary>
    private void SetWorkspaceTasks(string ws, Task[] fresh) => _tasks = _tasks.Where(t => t.WorkspaceId != ws).Concat(fresh).ToArray();
    /// <summary>
    /// The workspace ids and the core are captured before the background read, so the work does not
    /// touch the lists while they may change. Each read goes through Try, and a null result is
    /// treated as nothing stored for that workspace.
    /// </summary>
    private async global::System.Threading.Tasks.Task LoadAllStored(bool tasks)
    {
        var ids = _workspaces.Select(w => w.Id).ToArray(); if (ids.Length == 0 || _disposed) { return; }
        var core = _session.Core;
        var loaded = await global::System.Threading.Tasks.Task.Run(() => {
            var stored = ids.Select(id => (
                    id, Tree: Try(() => core.CachedTree(id)),
                    Tasks: tasks ? Try(() => core.CachedTasks(id)) : null)).ToList();
            var account = Try(() => core.CachedAccountTree());
            return (stored, account);
        });
        // The source may have been disposed while the read ran, so nothing is applied in that
        // case.
        if (_disposed) { return; }
        // A workspace with no stored tree keeps any tree already held for it.
        foreach (var s in loaded.stored) { if (s.Tree != null) { _trees[s.id] = s.Tree; } }
        if (tasks)
        {
            var gathered = new List<Task>();
            // A workspace whose cached tasks came back null keeps its current tasks. Tasks of
            // workspaces not in the id snapshot are dropped because the list is rebuilt from the
            // snapshot only.
            foreach (var s in loaded.stored) { gathered.AddRange(s.Tasks ?? _tasks.Where(t => t.WorkspaceId == s.id)); }
            _tasks = [.. gathered];
            // Bumping the version marks the task list as changed for code that compares versions.
            _tasksVersion++;
        }
        var account = loaded.account;
        if (account != null) { ApplyAccount(account); }
        // The read model is usable once ANY stored tree is in — a sync not having finished (or never
        // having run) must not leave the UI loading forever.
        if (_tree is not null) { Loading = false; LoadError = null; }
    }
    /// <summary>
    /// Any role other than View or Edit maps to Manage, and Role maps any other level back to
    /// Manage the same way.
    /// </summary>
    private static GrantLevel Level(GrantRole r) => r switch { GrantRole.View => GrantLevel.View, GrantRole.Edit => GrantLevel.Edit, _ => GrantLevel.Manage };
    private static GrantRole Role(GrantLevel r) => r switch { GrantLevel.View => GrantRole.View, GrantLevel.Edit => GrantRole.Edit, _ => GrantRole.Manage };
    /// <summary>
    /// Any principal kind other than Team or Workspace is treated as User, in both directions.
    /// </summary>
    private static GrantKind Kind(Native.GrantPrincipalKind k) => k switch { Native.GrantPrincipalKind.Team => GrantKind.Team, Native.GrantPrincipalKind.Workspace => GrantKind.Workspace, _ => GrantKind.User };
    private static Native.GrantPrincipalKind Kind(GrantKind k) => k switch { GrantKind.Team => Native.GrantPrincipalKind.Team, GrantKind.Workspace => Native.GrantPrincipalKind.Workspace, _ => Native.GrantPrincipalKind.User };
    /// <summary>
    /// _access is cleared before refilling, so a notebook no longer listed loses its recorded
    /// access. _others is overwritten per listed workspace but not cleared, so a workspace absent
    /// from this account tree keeps its old entry.
    /// </summary>
    private void ApplyAccount(AccountTree a)
    {
        _unified = a.Unified;
        _defaultWs = a.DefaultWorkspaceId;
        _access.Clear();
        foreach (var w in a.Workspaces)
        {
            foreach (TreeNotebook n in w.Notebooks)
            {
                _access[n.Id] = (Level(n.MyRole), n.OnlyMe);
            }
            _others[w.Id] = [.. w.OtherNotebooks.Select(o => new OtherNotebookInfo(o.Id, o.WorkspaceId, o.Name, o.Color, o.CreatedByName))];
        }
    }
    /// <summary>
    /// Checks in a fixed order: the account tree's recorded access, then a viewer workspace role,
    /// then a private notebook, then owner or admin. For example, a member with a non-private
    /// notebook that has no recorded access gets (Edit, false).
    /// </summary>
    private (GrantLevel Access, bool OnlyMe) AccessOf(Native.Notebook n, string wsRole)
    {
        if (_access.TryGetValue(n.Id, out var known))
        {
            return known;
        }
        if (wsRole == "viewer")
        {
            return (GrantLevel.View, false);
        }
        if (n.Visibility == "private")
        {
            return (GrantLevel.Manage, true);
        }
        return ((wsRole is "owner" or "admin") ? GrantLevel.Manage : GrantLevel.Edit, false);
    }
    /// <summary>
    /// An unknown workspace is treated as role "member". The badge letter is the upper-cased first
    /// character of the name, or "N" for an empty name.
    /// </summary>
    private IReadOnlyList<Notebook> NotebooksOf(string ws, Tree tree, Func<Native.Section, Section> build)
    {
        var role = _workspaces.FirstOrDefault(w => w.Id == ws)?.Role ?? "member";
        return [.. tree.Notebooks.OrderBy(n => n.Position).Select(n => {
            var (access, onlyMe) = AccessOf(n, role);
            // A null build gives notebooks with no sections; otherwise only top-level sections of
            // that notebook are built, in position order.
            return new Notebook(n.Id, n.Name, n.Name.Length > 0 ? n.Name[..1].ToUpperInvariant() : "N", n.Color,
                n.Visibility == "private",
                build is null ? [] : [.. tree.Sections.Where(s => s.NotebookId == n.Id && s.ParentId == null)
                    .OrderBy(s => s.Position).Select(build)],
                access, onlyMe, ws);
        })];
    }
    /// <summary>Every workspace's notebooks — stored trees for the ones not open.</summary>
    public IReadOnlyList<WorkspaceGroup> NotebookGroups => [.. _workspaces.Select(w => new WorkspaceGroup(
        w.Id, w.Name, w.Role, w.Id == DefaultWorkspaceId,
        w.Id == _wsId ? _notebooks : _trees.TryGetValue(w.Id, out Tree t) ? NotebooksOf(w.Id, t, null) : [],
        _others.GetValueOrDefault(w.Id) ?? []))];
    /// <summary>
    /// The workspace switch has to come first so the notebook id is looked up in that workspace's
    /// notebooks.
    /// </summary>
    public void OpenNotebook(string workspaceId, string notebookId)
    {
        if (workspaceId != _wsId)
        {
            SelectWorkspace(workspaceId);
        }
        SelectNotebook(notebookId);
    }
    /// <summary>One sync cycle on the core. Forgotten workspaces are returned together with whether
    /// the account tree went unified.</summary>
    private static (SyncSummary Summary, string[] Forgotten, bool Unified) SyncAllOn(Native.Core c, bool everything, string[] ids)
    {
        // everything picks ResyncAll over SyncAll; the summary, the forgotten workspace ids and
        // the unified flag are passed through unchanged.
        AccountSyncSummary r = everything ? c.ResyncAll() : c.SyncAll();
        return (r.Summary, r.ForgottenWorkspaceIds, r.Unified);
    }
    /// <summary>Every workspace, the open one first.</summary>
    private string[] SyncOrder() => [.. _workspaces.Select(w => w.Id).OrderBy(id => id == _wsId ? 0 : 1)];
    /// <summary>
    /// Do's result is the error text, and null means success, so the local default and the Raise
    /// happen only when the core call succeeded.
    /// </summary>
    public async global::System.Threading.Tasks.Task<string> SetDefaultWorkspace(string workspaceId)
    {
        var failed = await Do(c => {
            c.SetDefaultWorkspace(workspaceId);
            return null;
        });
        if (failed == null)
        {
            _defaultWs = workspaceId;
            Raise();
        }
        return failed;
    }
    /// <summary>
    /// The notebook is queued as private with an empty third argument. It is selected only if it
    /// already appears in _notebooks after any workspace switch; otherwise the result is returned
    /// without selecting it.
    /// </summary>
    public async global::System.Threading.Tasks.Task<TreeResult> CreateNotebookIn(string workspaceId, string name)
    {
        TreeResult r = await Queue(c => c.QueueCreateNotebook(workspaceId, name, "", "private"), workspaceId);
        if (r.Ok && r.Id is { } id)
        {
            if (workspaceId != _wsId)
            {
                SelectWorkspace(workspaceId);
            }
            if (_notebooks.Any(n => n.Id == id))
            {
                _notebookId = id;
                Raise();
            }
        }
        return r;
    }
    /// <summary>One grant call with the error-mapping every tool needs (signed out, permission).</summary>
    async global::System.Threading.Tasks.Task<PageToolResult<T>> GrantTool<T>(Func<global::System.Threading.Tasks.Task<T>> call)
    {
        // Success is wrapped with a null error, so callers can use Ok or Error alone to tell the
        // outcome.
        try
        {
            return new PageToolResult<T>(await call(), null);
        }
        catch (OperationCanceledException)
        {
            // Cancellation is reported as a sign-out message.
            return PageToolResult<T>.Fail("You were signed out. Sign in again.");
        }
        catch (CoreException.Server ex) when (UnifiedRules.GrantError(ex.code) is { } message)
        {
            // A server error becomes a grant message only when UnifiedRules.GrantError gives one
            // for its code; other server errors drop to the general case.
            return PageToolResult<T>.Fail(message);
        }
        catch (Exception ex)
        {
            // The general case records the exception through NoteNetwork before turning it into
            // user text.
            NoteNetwork(ex);
            return PageToolResult<T>.Fail(ErrorText.Message(ex, false));
        }
    }
    /// <summary>Everything a grant change can move: the sidebar, access, the open list.</summary>
    async global::System.Threading.Tasks.Task AfterGrantChange(string notebookId)
    {
        // Stored trees re-read — the account tree's access block is what refreshes and the Shared list,
        // without a network round trip per workspace.
        await LoadAllStored(tasks: false);
        // Runs after the stored re-read so the rebuild sees the refreshed access block.
        Rebuild();
        Raise();
    }
    /// <summary>
    /// Missing principal names become empty strings so the UI never gets null names.
    /// </summary>
    private static NotebookGrantsInfo Map(NotebookGrants g) => new(g.NotebookId, g.WorkspaceId, g.CreatedBy,
        [.. g.Grants.Select(x => new GrantInfo(Kind(x.PrincipalKind), x.PrincipalId, Level(x.Role), x.Name ?? "", null))]);
    public global::System.Threading.Tasks.Task<PageToolResult<NotebookGrantsInfo>> LoadGrants(string notebookId)
        => GrantTool(() => LoadNotebookGrants(notebookId));
    public async global::System.Threading.Tasks.Task<PageToolResult<NotebookGrantsInfo>> AddGrant(string notebookId, GrantKind kind, string principalId, GrantLevel role)
    {
        var r = await GrantTool(() => AddNotebookGrant(notebookId, kind, principalId, role));
        // The sidebar and access are refreshed only when the grant call succeeded; a failed call
        // returns its error without reloading.
        if (r.Ok)
        {
            await AfterGrantChange(notebookId);
        }
        return r;
    }
    public async global::System.Threading.Tasks.Task<PageToolResult<NotebookGrantsInfo>> RemoveGrant(string notebookId, GrantKind kind, string principalId)
    {
        var r = await GrantTool(() => RemoveNotebookGrant(notebookId, kind, principalId));
        if (r.Ok)
        {
            await AfterGrantChange(notebookId);
        }
        return r;
    }
    /// <summary>The workspace's shareable people and team shapes.</summary>
    public global::System.Threading.Tasks.Task<PageToolResult<ShareCandidatesInfo>> LoadShareCandidates(string workspaceId)
        => GrantTool(async () =>
        {
            // One core call returns the workspace's people and teams, which are mapped into lists
            // for the share dialog.
            var w = await _session.CallAsync(c => c.ShareCandidates(workspaceId));
            return new ShareCandidatesInfo(
                w.WorkspaceId,
                w.WorkspaceName,
                w.People.Select(m => new MemberInfo(m.Id, m.Name, m.Email, m.Color, m.Role)).ToList(),
                w.Teams.Select(t => new TeamDetail(t.Id, t.Name, t.Color, t.ParentId, t.MemberIds)).ToList());
        });
    /// <summary>Every notebook in a workspace with its grants, creator-named.</summary>
    public global::System.Threading.Tasks.Task<PageToolResult<IReadOnlyList<AdminNotebookInfo>>> LoadAdminNotebooks(string workspaceId)
        => GrantTool<IReadOnlyList<AdminNotebookInfo>>(async () =>
        {
            (AdminNotebook[] nbs, WorkspacePeople? people) = await _session.CallAsync(c =>
                (c.AdminNotebooks(workspaceId), CoreNotesSource.Try(() => c.WorkspacePeople(workspaceId))));
            // Falls back to the email when the member's name is empty, and gives null when the
            // people lookup failed or the id is not a member.
            string? Name(string id) => people?.Members.FirstOrDefault(m => m.Id == id) is { } m ? (m.Name.Length > 0 ? m.Name : m.Email) : null;
            // A grant's own name wins. User grants without one fall back to the member lookup,
            // then to "". Team and workspace grants without a name get "".
            return nbs.Select(n => new AdminNotebookInfo(
                n.Id,
                n.Name,
                n.Color,
                n.CreatedBy,
                Name(n.CreatedBy),
                n.Mine,
                n.InTrash,
                n.Grants.Select(g => new GrantInfo(Kind(g.PrincipalKind), g.PrincipalId, Level(g.Role), g.Name ?? (g.PrincipalKind == GrantPrincipalKind.User ? Name(g.PrincipalId) ?? "" : ""), null)).ToList()))
             .ToList();
        });
    /// <summary>
    /// Returns only the error text, which is null on success. The same refresh as other grant
    /// changes runs only when the takeover succeeded.
    /// </summary>
    public async global::System.Threading.Tasks.Task<string> TakeOverNotebook(string notebookId)
    {
        var r = await GrantTool(async () => Map(await _session.CallAsync(c => c.TakeOverNotebook(notebookId))));
        if (r.Ok)
        {
            await AfterGrantChange(notebookId);
        }
        return r.Error;
    }
    private global::System.Threading.Tasks.Task<Task> CreateWithAudience(string ws, NewTaskInput input, TaskAudienceKind audience)
    {
        var aud = audience switch { TaskAudienceKind.Team => TaskAudience.Team, TaskAudienceKind.Workspace => TaskAudience.Workspace, _ => TaskAudience.Private };
        // A team task with no TeamId is created as private instead.
        if (aud == TaskAudience.Team && input.TeamId == null)
        {
            aud = TaskAudience.Private;   // the core needs a team to home a team task
        }
        return _session.CallAsync(c => c.CreateTaskWithAudience(ws, input, aud));
    }
    public async global::System.Threading.Tasks.Task<IReadOnlyList<TeamInfo>> TeamsOf(string workspaceId)
    {
        try
        {
            // Every fetched team is also kept in the account-wide _teamsAll map.
            TaskTeam[] teams = await _session.CallAsync(c => c.Teams(workspaceId));
            foreach (var t in teams)
            {
                _teamsAll[t.Id] = t;
            }
            // Qualified labels within one workspace.
            return TaskLogic.Order([.. teams.Select(t => new TeamInfo(t.Id, t.Name,
                TaskLogic.TeamLabel(t.Name, t.ParentId is { } p ? teams.FirstOrDefault(x => x.Id == p)?.Name : null),
                t.Color, t.ParentId, 0))]);
        }
        catch (Exception)
        {
            // Any failure gives an empty list, so callers cannot tell a failed fetch from a
            // workspace with no teams.
            return [];
        }
    }
    private async global::System.Threading.Tasks.Task LoadAllTeamsAndTags()
    {
        // All workspaces go in one CallAsync. A failing workspace read leaves only that field
        // null, and a failure of the whole call is swallowed with state unchanged.
        var ids = _workspaces.Select(w => w.Id).ToArray();
        try
        {
            // Every workspace's detail rows, teams and labels.
            var all = await _session.CallAsync(c => ids.Select(id => (
                Id: id,
                Details: Try(() => c.TaskDetails(id)),
                Teams: Try(() => c.Teams(id)),
                Tags: Try(() => c.Tags(id))
            )).ToList());
            if (_disposed)
            {
                return;
            }
            foreach (var x in all)
            {
                // Rows are merged into account-wide maps keyed by id and never removed, so entries
                // from earlier loads stay.
                if (x.Details != null)
                {
                    foreach (var d in x.Details)
                    {
                        _details[d.Id] = d;
                    }
                }

                if (x.Teams != null)
                {
                    foreach (var t in x.Teams)
                    {
                        _teamsAll[t.Id] = t;
                    }
                    // Only the open workspace's teams replace the current _teams list; the other
                    // workspaces feed the account-wide map only.
                    if (x.Id == _wsId)
                    {
                        _teams = x.Teams;
                    }
                }

                if (x.Tags != null)
                {
                    foreach (var t in x.Tags)
                    {
                        _tagsAll[t.Id] = t;
                    }
                    if (x.Id == _wsId)
                    {
                        _tags = x.Tags;
                    }
                }
            }
            // The version is bumped and listeners raised even if every read came back null.
            _tasksVersion++;
            Raise();
        }
        catch (Exception)
        { }
    }
    /// <summary>
    /// Parses with invariant culture and treats a timestamp without an offset as UTC before
    /// converting to the local date, so a completion late in the UTC day can land on the next local
    /// day. A missing or unparsable value gives null.
    /// </summary>
    internal static DateOnly? CompletedDay(Task t)
        => t.CompletedAt is { } v && DateTimeOffset.TryParse(v, System.Globalization.CultureInfo.InvariantCulture,
               System.Globalization.DateTimeStyles.AssumeUniversal, out DateTimeOffset d)
            ? DateOnly.FromDateTime(d.LocalDateTime) : null;
    /// <summary>Global search: every workspace of the account, pages and tasks.</summary>
    public async global::System.Threading.Tasks.Task<SearchOutcome> SearchAllAsync(string query, IReadOnlyList<string> workspaceIds)
    {
        // A blank query, no workspaces or any failure gives null rather than an empty outcome.
        if (string.IsNullOrWhiteSpace(query) || _workspaces.Length == 0)
        {
            return null;
        }
        var q = query.Trim();
        // Whether hits show a workspace name is decided once per search from the workspace count
        // and the given ids.
        bool label = UnifiedRules.ShowWorkspaceLabel(_workspaces.Length, workspaceIds);
        // today is taken once so every task hit's due text uses the same reference day.
        var today = Today();
        try
        {
            AccountSearchResults r = await _session.CallAsync(c => c.SearchAll(q, []));
            return new SearchOutcome(
                [.. r.Pages.Select(p => new SearchPageHit(p.Page.Id, p.Page.Title, _trees.TryGetValue(p.WorkspaceId, out var tree) ? CrumbOf(p.Page, tree) : "",
                    [.. p.Snippet.Select(s => (s.Text, s.Matched))],
                    label ? _workspaces.FirstOrDefault(w => w.Id == p.WorkspaceId)?.Name : null))],
                [.. r.Tasks.Select(h =>
                {
                    var (due, tone) = DueText(TaskLogic.ParseDay(h.Task.DueDate), today);
                    return new SearchTaskHit(h.Task.Id, h.Task.Title, due ?? "", tone, h.Task.Done,
                        label ? _workspaces.FirstOrDefault(w => w.Id == h.Task.WorkspaceId)?.Name : null);
                })]);
        }
        catch (Exception)
        {
            return null;
        }
    }

    private sealed partial class Listener : global::Jalrivio.Native.LivePageListener
    {
        private readonly CoreNotesSource _owner;
        private readonly int _gen;
        private PageInfo _pending;
        private readonly object _lock = new();

        /// <summary>
        /// Keeps the owning source and the generation number given at construction.
        /// </summary>
        public Listener(CoreNotesSource owner, int gen)
        {
            _owner = owner;
            _gen = gen;
        }
    }
}
