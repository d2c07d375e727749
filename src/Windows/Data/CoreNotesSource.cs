/*
 * Connects the Windows notes UI to the native core: each core call goes through the session's
 * CallAsync, and the results are cached per workspace (trees, tasks, members, teams, tags) and
 * exposed to the UI. Admin actions check names with AdminRules, run the core call through Do
 * (which turns exceptions into user-facing text) and then reload the data they touched. Methods
 * that return a string return null on success and a message on failure. Start has to run first: it
 * shows cached workspaces, fetches the live list, picks a workspace, raises Changed and starts
 * syncing.
 */
using Jalrivio.Native;
using Jalrivio.Windows.Controls;
using Task = System.Threading.Tasks.Task;

namespace Jalrivio.Windows.Data;

internal sealed partial class CoreNotesSource : INotesSource, IDisposable
{
    /// <summary>
    /// Last computed save state, written only by RefreshSaveState and read through SaveState.
    /// </summary>
    private SaveState _save;
    private readonly AppSession _session;
    private User _user;
    private string? _wsId;
    private string? _notebookId;
    private bool _disposed;
    private string? _openId;
    private LivePage? _live;
    private PageInfo _info;
    private string? _stateMessage;
    private int _gen;
    private int _attempts;
    private bool _hookDone;
    private bool _nbHookDone;
    private bool _pageOffline;
    private long _tasksVersion;
    private string? _viewsFor;
    private string? _viewsAsked;
    private bool _openTrashed;
    private byte[]? _trashedDoc;
    private bool _coreOffline;
    private bool _syncing;
    private bool _syncAgain;
    private bool _syncLoop;
    private bool _netHooked;
    private int _pendingTotal;
    private DateTime? _syncedAt;
    private bool _prefetching;
    private DateTime? _prefetchedAt;
    private LockedNotesStatus _lock;
    private bool _keeping;
    private (string boxId, int anchor, int head)? _caretPending;
    private (string boxId, int anchor, int head)? _caretSent;
    private bool _caretScheduled;
    private bool _netDown;
    private string? _defaultWs;
    private string? _adminWs;
    private bool _unified;
    private WorkspaceMember[]? _adminMembers;

    /// <summary>
    /// Runs a core call and turns its outcome into a message: the callback's own null return means
    /// success, cancellation becomes a sign-out message, and any other exception is turned into
    /// text by ErrorText. Because the return slot carries only the error, callers pass results out
    /// through captured variables.
    /// </summary>
    private async Task<string?> Do(Func<Core, string?> call)
    {
        try
        {
            return await _session.CallAsync(call);
        }
        catch (OperationCanceledException)
        {
            return "You were signed out. Sign in again.";
        }
        catch (Exception e)
        {
            return ErrorText.Message(e, false);
        }
    }

    /// <summary>
    /// Checks the name, creates the workspace and reloads the workspace list with the new id. The
    /// id reaches the outer scope through the closure, since Do returns only an error.
    /// </summary>
    public async Task<string> CreateWorkspace(string name)
    {
        // CheckName gives back the name to use plus a message when it is rejected; only the
        // returned name is sent to the core.
        var (local, bad) = AdminRules.CheckName(name, AdminRules.WorkspaceNameMax, "workspace");
        if (bad is not null) return bad;
        string? id = null;
        var err = await Do(core =>
        {
            id = core.CreateWorkspace(local);
            return null;
        });
        if (err is not null) return err;
        try { await ReloadWorkspacesAsync(id); }
        catch (Exception e) { return ErrorText.Message(e, false); }
        // The null-forgiving null keeps the non-nullable signature; callers read null as success.
        return null!;
    }

    /// <summary>
    /// Works on AdminWs, not on the open workspace. After a successful rename it refetches the
    /// workspace list, and the header Workspace is patched only when the renamed workspace is the
    /// current one.
    /// </summary>
    public async Task<string> RenameWorkspace(string name)
    {
        var ws = AdminWs;
        if (ws is null) return "Open a workspace first.";
        var (local, bad) = AdminRules.CheckName(name, AdminRules.WorkspaceNameMax, "workspace");
        if (bad is not null) return bad;
        var err = await Do(core =>
        {
            core.RenameWorkspace(ws, local);
            return null;
        });
        if (err is not null) return err;
        try
        {
            var fresh = await _session.CallAsync(core => core.Workspaces());
            _workspaces = fresh;
            if (ws == _wsId)
                Workspace = Workspace with { Name = local, Initial = local[..1].ToUpperInvariant() };
            Raise();
        }
        catch (Exception)
        {
        }

        return null!;
    }

    /// <summary>
    /// The open page is closed before the workspace is deleted, and the list is then reloaded with
    /// no preferred id.
    /// </summary>
    public async Task<string> DeleteWorkspace()
    {
        var ws = AdminWs;
        if (ws is null) return "Open a workspace first.";
        OpenPage(null);
        var err = await Do(core =>
        {
            core.DeleteWorkspace(ws);
            return null;
        });
        if (err is not null) return err;
        try { await ReloadWorkspacesAsync(null); }
        catch (Exception e) { return ErrorText.Message(e, false); }
        return null!;
    }

    /// <summary>
    /// Copies a core team into the UI record, field for field.
    /// </summary>
    private static TeamDetail Detail(TaskTeam t) => new(t.Id, t.Name, t.Color, t.ParentId, t.MemberIds);

    /// <summary>
    /// Runs inside Tool, so failures come back in the result rather than as exceptions, and
    /// _tasksVersion is bumped after each successful load.
    /// </summary>
    public async Task<PageToolResult<IReadOnlyList<TeamDetail>>> LoadTeams()
    {
        if (AdminWs is not { } ws) return NoWorkspace<IReadOnlyList<TeamDetail>>();
        return await Tool<IReadOnlyList<TeamDetail>>(async () =>
        {
            var teams = await LoadTeams(ws);
            _tasksVersion++;
            return teams;
        });
    }

    /// <summary>
    /// New teams get no color and no members and may sit under parentId. On success the teams are
    /// reloaded through the public LoadTeams, and its result is discarded.
    /// </summary>
    public async Task<string> CreateTeam(string name, string? parentId)
    {
        var ws = AdminWs;
        if (ws is null) return "Open a workspace first.";
        var (local, bad) = AdminRules.CheckName(name, AdminRules.TeamNameMax, "team");
        if (bad is not null) return bad;
        var err = await Do(core =>
        {
            core.CreateTeam(ws, local, null, parentId, []);
            return null;
        });
        if (err is null) await LoadTeams();
        // err is null on success, and the null-forgiving operator passes that null through as the
        // success value.
        return err!;
    }

    /// <summary>
    /// Same pattern as CreateTeam: check the name, call the core, reload the teams only when there
    /// is no error.
    /// </summary>
    public async Task<string> RenameTeam(string teamId, string name)
    {
        var (local, bad) = AdminRules.CheckName(name, AdminRules.TeamNameMax, "team");
        if (bad is not null) return bad;
        var err = await Do(core =>
        {
            core.RenameTeam(teamId, local);
            return null;
        });
        if (err is null) await LoadTeams();
        return err!;
    }

    public async Task<string> RecolorTeam(string teamId, string color)
    {
        var err = await Do(core =>
        {
            core.RecolorTeam(teamId, color);
            return null;
        });
        if (err is null) await LoadTeams();
        return err!;
    }

    public async Task<string> DeleteTeam(string teamId)
    {
        var err = await Do(core =>
        {
            core.DeleteTeam(teamId);
            return null;
        });
        if (err is null) await LoadTeams();
        return err!;
    }

    /// <summary>
    /// The ids are copied to an array before the closure runs, so the core gets a fixed snapshot
    /// even if the caller's list changes afterwards.
    /// </summary>
    public async Task<string> SetTeamMembers(string teamId, IReadOnlyList<string> userIds)
    {
        var ids = userIds.ToArray();
        var err = await Do(core =>
        {
            core.SetTeamMembers(teamId, ids);
            return null;
        });
        if (err is null) await LoadTeams();
        return err!;
    }

    public async Task<PageToolResult<IReadOnlyList<TagInfo>>> LoadTags()
    {
        if (AdminWs is not { } ws) return NoWorkspace<IReadOnlyList<TagInfo>>();
        // Maps core tags to the UI record, keeping id, name and color.
        return await Tool<IReadOnlyList<TagInfo>>(async () =>
        {
            var tags = await _session.CallAsync(core => core.Tags(ws));
            return tags.Select(t => new TagInfo(t.Id, t.Name, t.Color)).ToArray();
        });
    }

    /// <summary>
    /// A leading '#' is stripped before checking, so "#urgent" is stored as "urgent". Unlike the
    /// other mutations this does not reload: the returned tag is folded into the cache, and Changed
    /// is raised only when FoldTag reports a change.
    /// </summary>
    public async Task<string> CreateTag(string name, string color)
    {
        var ws = AdminWs;
        if (ws is null) return "Open a workspace first.";
        var (local, bad) = AdminRules.CheckName(name.TrimStart('#'), AdminRules.TagNameMax, "tag");
        if (bad is not null) return bad;
        TaskTag? made = null;
        var err = await Do(core =>
        {
            made = core.CreateTag(ws, local, color);
            return null;
        });
        // made is set only when the core call returned, so a failure never reaches FoldTag.
        if (made is not null && FoldTag(ws, made)) Raise();
        return err!;
    }

    public async Task<string> RenameTag(string tagId, string name)
    {
        // Strips '#' just as CreateTag does, so names stay comparable.
        var (local, bad) = AdminRules.CheckName(name.TrimStart('#'), AdminRules.TagNameMax, "tag");
        if (bad is not null) return bad;
        var err = await Do(core =>
        {
            core.RenameTag(tagId, local);
            return null;
        });
        if (err is null) await LoadTags();
        return err!;
    }

    public async Task<string> RecolorTag(string tagId, string color)
    {
        var err = await Do(core =>
        {
            core.RecolorTag(tagId, color);
            return null;
        });
        if (err is null) await LoadTags();
        return err!;
    }

    /// <summary>
    /// Unlike rename and recolor, deleting bumps _tasksVersion before the tags are reloaded.
    /// </summary>
    public async Task<string> DeleteTag(string tagId)
    {
        var err = await Do(core =>
        {
            core.DeleteTag(tagId);
            return null;
        });
        if (err is not null) return err;
        _tasksVersion++;
        await LoadTags();
        return null!;
    }

    /// <summary>
    /// Fetches one page of AuditRules.PageSize events older than before. Events with no actor get
    /// an empty name, and actors not found in _members get an empty color.
    /// </summary>
    public async Task<PageToolResult<IReadOnlyList<ActivityItem>>> LoadActivity(long? before)
    {
        if (AdminWs is not { } ws) return NoWorkspace<IReadOnlyList<ActivityItem>>();
        return await Tool(async () =>
        {
            var events = await _session.CallAsync(core => core.Activity(ws, AuditRules.PageSize, before));
            return (IReadOnlyList<ActivityItem>)events.Select(e => new ActivityItem(
                e.Id, e.ActorId is { } a ? PersonName(a) : "", _members.FirstOrDefault(m => m.Id == e.ActorId)?.Color ?? "",
                e.Verb, e.TargetType, e.TargetId, e.Summary, e.CreatedAt)).ToList();
        });
    }

    /// <summary>
    /// Turns each visible task into a fact, using today's date. The team id comes from the cached
    /// details and is null when no detail has been loaded for that task.
    /// </summary>
    public IReadOnlyList<TaskFact> TaskFacts()
    {
        var today = Today();
        return Visible().Select(t => new TaskFact(
            ToItem(t, today), (int)t.Priority, t.DueDate, t.DueTime, t.AssigneeId,
            _details.GetValueOrDefault(t.Id)?.TeamId, t.TagIds, t.PageId, t.CreatedAt,
            t.CompletedAt, t.Description, t.AssignedBy)).ToList();
    }

    public void LoadTaskTeams() => LoadAllTeamsAndTags();

    /// <summary>
    /// Resolves the actor: the signed-in user gives their own name and no color; a workspace member
    /// gives their name (or their email when the name is empty) and their color; anyone else leaves
    /// both fields null.
    /// </summary>
    private InboxItem Map(AppNotification n)
    {
        (string?, string?)? actor = n.ActorId is not { } id ? null
            : id == _user.Id ? (_user.Name, (string?)null)
            : _members.FirstOrDefault(m => m.Id == id) is { } mem ? (mem.Name.Length > 0 ? mem.Name : mem.Email, mem.Color)
            : null;
        return new InboxItem(n.Id, n.Kind, actor?.Item1, actor?.Item2, n.Title, n.Body, n.CreatedAt,
            n.IsRead, n.WorkspaceId, n.PageId, n.TaskId);
    }

    /// <summary>
    /// An empty before is sent as no cursor, which fetches the newest page. A null next cursor is
    /// returned as an empty string, so the UI can pass it straight back.
    /// </summary>
    public async Task<PageToolResult<InboxPage>> LoadInbox(string? before)
        => await Tool(async () =>
        {
            var page = await _session.CallAsync(core => core.Notifications(AuditRules.PageSize, before is "" ? null : before));
            return new InboxPage(page.Items.Select(Map).ToArray(), (int)page.Unread, page.NextBefore ?? "");
        });

    /// <summary>
    /// Returns null when the count cannot be read, which keeps a failure apart from a real zero.
    /// </summary>
    public async Task<int?> UnreadCount()
    {
        try
        {
            var count = await _session.CallAsync(core => core.UnreadNotificationCount());
            return (int)count;
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Failures are dropped; the dummy 0 exists only because CallAsync needs a return value.
    /// </summary>
    public async Task MarkNotificationRead(string id)
    {
        try { await _session.CallAsync(core => { core.MarkNotificationRead(id); return 0; }); }
        catch (Exception)
        {
        }
    }

    public async Task MarkAllNotificationsRead()
    {
        try { await _session.CallAsync(core => { core.MarkAllNotificationsRead(); return 0; }); }
        catch (Exception)
        {
        }
    }

    public SaveState SaveState => _save;

    /// <summary>
    /// Counts the open page's unsent updates and the core's unsent pages in one call. _live is read
    /// once beforehand, so the lambda uses a single reference even if another page opens meanwhile.
    /// </summary>
    public async Task RefreshSaveState()
    {
        if (_disposed) return;
        var live = _live;
        try
        {
            var (localUnsent, pageUnsent) = await _session.CallAsync(core =>
                (live is null ? 0u : live.UnsentUpdates(), core.UnsentPages().Length));
            _save = AuditRules.SaveOf(IsOffline, localUnsent, pageUnsent);
        }
        catch (Exception)
        {
            // On failure the state is worked out as if nothing were unsent, so only the offline
            // flag still counts.
            _save = AuditRules.SaveOf(IsOffline, 0, 0);
        }

        await RefreshPending();
    }

    /// <summary>
    /// Returns empty text on any failure, so the caller cannot tell an error from a task that has
    /// no notes.
    /// </summary>
    public async Task<string> LoadTaskNotes(string taskId)
    {
        try
        {
            return await _session.CallAsync(core => core.TaskNotes(taskId));
        }
        catch (Exception)
        {
            return "";
        }
    }

    /// <summary>
    /// The share-link methods wrap their async helpers in Tool, so errors arrive inside the result.
    /// </summary>
    public Task<PageToolResult<string?>> LoadShareLink(string pageId)
        => Tool(() => PageShareLinkAsync(pageId));

    public Task<PageToolResult<string>> CreateShareLink(string pageId)
        => Tool(() => CreatePageShareLinkAsync(pageId));

    public Task<PageToolResult<bool>> DeleteShareLink(string pageId)
        => Tool(() => DeletePageShareLinkAsync(pageId));

    /// <summary>
    /// Flattens the preview into names and counts; transferred workspaces keep their new owner's
    /// name.
    /// </summary>
    public async Task<AccountResult<DeletionPreviewInfo>> LoadDeletionPreview()
        => await Account(core =>
        {
            var p = core.AccountDeletionPreview();
            return new DeletionPreviewInfo(
                p.DeletedWorkspaces.Select(w => w.Name).ToList(),
                p.TransferredWorkspaces.Select(w => (w.Name, w.NewOwnerName)).ToList(),
                p.SharedOwnership.Select(w => w.Name).ToList(),
                p.LeftWorkspaces.Select(w => w.Name).ToList(),
                (int)p.PrivateNotebooks);
        });

    /// <summary>
    /// The push registration is removed before the account is deleted. If deletion throws, the
    /// saved uri is registered again and the exception is rethrown, so Account can report it.
    /// </summary>
    public async Task<AccountResult<bool>> DeleteAccount(string password)
        => await Account(core =>
        {
            var uri = PushRegistration.Uri;
            PushRegistration.Unregister(core);
            try
            {
                core.DeleteAccount(password);
            }
            catch (Exception)
            {
                PushRegistration.Reregister(core, uri);
                throw;
            }

            return true;
        });

    /// <summary>
    /// Tree of the current workspace, kept in _trees. It reads as null when no workspace is
    /// selected; assigning null removes the entry, and assignments made with no workspace are
    /// ignored.
    /// </summary>
    private Tree? _tree
    {
        get => _wsId is { } ws ? _trees.GetValueOrDefault(ws) : null;
        set
        {
            if (_wsId is not { } ws) return;
            if (value is null) _trees.Remove(ws);
            else _trees[ws] = value;
        }
    }

    public event EventHandler? Changed;

    private Native.Workspace[] _workspaces = [];
    private readonly Dictionary<string, Tree> _trees = new();
    private Native.Task[] _tasks = [];
    private IReadOnlyList<Notebook> _notebooks = [];
    private PageState _state = PageState.Connecting;
    private WorkspaceMember[] _members = [];
    private readonly Dictionary<string, float[]> _outlines = new();
    private readonly Dictionary<string, TaskDetail> _details = new();
    private readonly Dictionary<string, TaskReminder[]> _reminders = new();
    private TaskTeam[] _teams = [];
    private TaskTag[] _tags = [];
    private readonly Dictionary<string, string> _pendingTemplate = new();
    private IReadOnlyList<SavedView> _views = [];
    private DateTime _viewsTried = DateTime.MinValue;
    private readonly List<DateTimeOffset> FeedbackSent = new();
    private Dictionary<string, string> _trashed = new();
    private readonly HashSet<string> _flushing = new();
    private IReadOnlyList<SharedPageInfo> _shared = [];
    private readonly Dictionary<string, Dictionary<string, CommentThread>> _threads = new();
    private IReadOnlyList<PagePerson> _people = [];
    private IReadOnlyList<RemoteCaret> _carets = [];
    private readonly object _caretLock = new();
    private readonly Dictionary<string, (GrantLevel, bool)> _access = new();
    private readonly Dictionary<string, IReadOnlyList<OtherNotebookInfo>> _others = new();
    private Dictionary<string, PageMeta> _allPages = new();
    private Dictionary<string, string> _pageWs = new();
    private readonly Dictionary<string, TaskTeam> _teamsAll = new();
    private readonly Dictionary<string, TaskTag> _tagsAll = new();
    private List<string> _taskWs = new();

    /// <summary>
    /// Uses a placeholder Workspace built from the user's initials until a real one is selected.
    /// ContentMapper.Unknown is set only if no handler exists yet, so an earlier handler stays in
    /// place.
    /// </summary>
    public CoreNotesSource(AppSession session, User user)
    {
        _session = session;
        _user = user;
        ContentMapper.Unknown ??= what => BoxTextView.LogText("content shown as plain text", what);
        Workspace = new Workspace("Workspace", "W", Initials(user.Name, user.Email), user.Name, user.Email);
        Loading = true;
    }

    public Workspace Workspace { get; private set; }

    public IReadOnlyList<WorkspaceInfo> Workspaces =>
        _workspaces.Select(w => new WorkspaceInfo(w.Id, w.Name, w.Role)).ToList();

    public string? CurrentWorkspaceId => _wsId;

    public IReadOnlyList<Notebook> Notebooks => _notebooks;

    public string? CurrentNotebookId => _notebookId;

    public bool Loading { get; private set; }

    public string? LoadError { get; private set; }

    public string? InitialPageId => null;

    /// <summary>
    /// Does nothing after disposal; once listeners have run, any pending work gets a chance to
    /// apply.
    /// </summary>
    private void Raise()
    {
        if (_disposed) return;
        Changed?.Invoke(this, EventArgs.Empty);
        TryApplyPending();
    }

    private static string Initials(string name, string? email) => AccountRules.Initials(name, email);

    /// <summary>
    /// Because this is async void, every exception has to be caught here. Sync starts first. When
    /// nothing is loaded yet, cached workspaces are read on the thread pool and shown at once. An
    /// unconfirmed or disposed session stops after one raise; otherwise the live list replaces the
    /// cache and the stored data is reloaded.
    /// </summary>
    public async void Start()
    {
        StartSync();
        try
        {
            if (_workspaces.Length == 0)
            {
                var cached = await Task.Run(() => _session.Core.CachedWorkspaces());
                if (cached is { Length: > 0 } && !_disposed)
                {
                    _workspaces = cached;
                    await LoadAllStored(true);
                    PickWorkspace();
                }
            }

            if (_session.Unconfirmed || _disposed)
            {
                Raise();
                return;
            }

            var list = await _session.CallAsync(core => core.Workspaces());
            _workspaces = list;
            // An empty server list is reported as a load error, although loading itself counts as
            // finished.
            LoadError = list.Length == 0 ? "No workspaces yet. Create one in the web app." : null;
            Loading = false;
            await LoadAllStored(true);
            PickWorkspace();
            Raise();
            SyncNow(false);
            LoadPageToolsAsync();
        }
        catch (OperationCanceledException)
        {
        }
        catch (Exception e) when (e is CoreException.Network && _workspaces.Length != 0)
        {
            NoteNetwork(e);
            Raise();
        }
        catch (Exception e)
        {
            Loading = false;
            LoadError = ErrorText.Message(e, false);
            Raise();
        }
    }

    private void PickWorkspace()
    {
        if (_workspaces.Length == 0) return;
        var saved = AppSettings.Workspace(_session.ServerUrl);
        var hook = Environment.GetEnvironmentVariable("JALRIVIO_WORKSPACE");
        var pick = hook is not null && _session.ServerUrl.Contains("127.0.0.1") && !_hookDone
            ? _workspaces.FirstOrDefault(w => w.Name.Contains(hook, StringComparison.OrdinalIgnoreCase))
            : null;
        if (pick is not null) _hookDone = true;
        pick ??= _workspaces.FirstOrDefault(w => w.Id == _wsId)
                 ?? _workspaces.FirstOrDefault(w => w.Id == saved)
                 ?? _workspaces[0];
        // A workspace is reselected only when the choice changes or its tree is not cached.
        if (pick.Id != _wsId || _tree is null)
            SelectWorkspace(pick.Id);
    }

    /// <summary>
    /// Unknown ids are ignored, so _notebookId always names a loaded notebook.
    /// </summary>
    public void SelectNotebook(string id)
    {
        if (_notebooks.All(n => n.Id != id)) return;
        _notebookId = id;
        Raise();
    }
}
