using Jalrivio.Native;
using Jalrivio.Windows.Text;
using Task = System.Threading.Tasks.Task;

namespace Jalrivio.Windows.Data;

/// <summary>
/// What the workspace page shows and what a page needs from the world: other pages, the people in
/// the workspace, and where the link points show up. The local source answers these from its own
/// store; the live one answers them over the network. Kept to what the page will use, so a new
/// source only has to supply the same surface.
/// </summary>
public interface INotesSource
{
    Workspace Workspace { get; }

    /// <summary>
    /// The workspaces this source holds, in the order to list them. One on a single server, more
    /// on a unified one.
    /// </summary>
    IReadOnlyList<WorkspaceInfo> Workspaces { get; }

    /// <summary>Which workspace's tree is showing.</summary>
    string CurrentWorkspaceId { get; }

    /// <summary>Show another workspace's tree.</summary>
    void SelectWorkspace(string id);

    /// <summary>
    /// Holds the current workspace's notebooks only; NotebookGroups gives every other workspace an
    /// empty list.
    /// </summary>
    IReadOnlyList<Notebook> Notebooks { get; }
    string CurrentNotebookId { get; }
    void SelectNotebook(string id);

    bool Loading { get; }
    string LoadError { get; }

    /// <summary>
    /// The page to open when one isn't named: the last one used, else the first by sort order.
    /// <c>null</c> when there's nothing to open, while the tree is still arriving, or after a first
    /// launch where this instance had nothing cached.
    /// </summary>
    string InitialPageId { get; }

    /// <summary>Read a page through this source.</summary>
    void OpenPage(string pageId);

    NotePage GetPage(string pageId);
    IReadOnlyList<(PageSummary Page, string NotebookName, string SectionName)> RecentPages(int count);

    LivePage LivePageOf(string pageId);

    /// <summary>
    /// Step a page's content history. <c>null</c> when there's nothing to step to; otherwise
    /// whether the caller should reload the page. Local pages only for now.
    /// </summary>
    bool? PageUndo(string pageId, bool undo);
    bool? CanPageUndo(string pageId, bool undo);

    /// <summary>
    /// The task behind a checklist link, wherever it is. Can be in another workspace or notebook
    /// than the current one, since the link came from somewhere else.
    /// </summary>
    TaskItem FindTask(string taskId);

    string PageTitleOf(string pageId);
    string EmojiOfPage(string pageId);
    string UserId { get; }   // "" when there's no account

    void CreateTask(string id, string title, bool done, string pageId);
    void DeleteTask(string id);

    IReadOnlyList<(string Id, string Title, string Where)> SearchPages(string query, int max);
    IReadOnlyList<(string Id, string Name, string Email, string? Color)> People(string query);

    TaskCounts GetTaskCounts();
    TodayStats GetTodayStats();
    string TasksSubtitle(TaskViewKind view);
    IReadOnlyList<TaskGroup> GetTaskGroups(TaskViewKind view);

    /// <summary>
    /// DeleteBoxesWithContent promises one raise for a whole batch, and LoadTaskExtras raises it
    /// once its data arrives.
    /// </summary>
    event EventHandler? Changed;

    /// <summary>
    /// Pairs with OpenOfflineBox, whose default is null; false here means the page edits boxes some
    /// other way.
    /// </summary>
    bool OffersOfflineBoxes => false;

    /// <summary>
    /// An editor wired for the page: typing goes to the store, and writes made on another device
    /// come back through Apply. <c>null</c> when boxes are edited some other way.
    /// </summary>
    EditorSession? OpenOfflineBox(
        string pageId, string field, TaskCallbacks tasks) => null;

    /// <summary>
    /// Unless overridden, every box edit below either does nothing or reports failure; this is the
    /// flag that says a source has replaced them.
    /// </summary>
    bool CanEditBoxes(string pageId) => false;
    /// <summary>
    /// Defaults to null: no box id when boxes can't be edited here.
    /// </summary>
    string CreateBox(
        string pageId, double x, double y, double w, double z) => null;
    /// <summary>
    /// Move, resize and bring-to-front default to silent no-ops; the caller gets no sign that
    /// nothing happened.
    /// </summary>
    void MoveBox(string pageId, string boxId, double x, double y) { }
    void ResizeBox(string pageId, string boxId, double w) { }
    void BringBoxToFront(string pageId, string boxId) { }

    /// <summary>
    /// False by default: nothing deleted.
    /// </summary>
    bool DeleteBox(string pageId, string boxId) => false;

    /// <summary>
    /// An empty list rather than null, so a page can draw it without a check.
    /// </summary>
    IReadOnlyList<InkStroke> InkOf(string pageId) => Array.Empty<InkStroke>();
    bool CanInk(string pageId) => false;

    bool AddInkStroke(
        string pageId, InkStrokeBuilder builder, byte tool, uint color) => false;

    bool EraseInk(string pageId, float[] track, float radius, bool partial) => false;

    /// <summary>
    /// By default the hit tests answer an empty list, never null: nothing hit.
    /// </summary>
    IReadOnlyList<string> InkHitLasso(string pageId, float[] polygon) => Array.Empty<string>();

    IReadOnlyList<string> InkHitPoint(
        string pageId, float x, float y, float radius) => Array.Empty<string>();

    /// <summary>
    /// The default answers null rather than an empty list, so callers need a null check that the
    /// hit tests above don't.
    /// </summary>
    IReadOnlyList<(string oldId, string newId)>? MoveInkStrokes(
        string pageId, IReadOnlyList<string> ids, float dx, float dy) => null;

    bool DeleteInkStrokes(string pageId, IReadOnlyList<string> ids) => false;

    /// <summary>
    /// The ink edits from here down also default to null rather than empty, unlike InkOf and the
    /// hit tests.
    /// </summary>
    IReadOnlyList<string> TransformInk(
        string pageId, IReadOnlyList<string> ids, float[] matrix) => null;

    IReadOnlyList<string> RestyleInk(
        string pageId, IReadOnlyList<string> ids, uint color) => null;

    IReadOnlyList<string> DuplicateInk(
        string pageId, IReadOnlyList<string> ids, float dx, float dy) => null;

    IReadOnlyList<string> InkToFront(string pageId, IReadOnlyList<string> ids) => null;
    IReadOnlyList<string> InkToBack(string pageId, IReadOnlyList<string> ids) => null;

    /// <summary>
    /// With this false, every tree edit below answers "Not available." rather than throwing.
    /// </summary>
    bool CanEditTree => false;

    /// <summary>
    /// A TreeResult with a message and no id is the failure shape every tree default uses. The
    /// template builder makes success the other way round: an id with a null message.
    /// </summary>
    Task<TreeResult> CreateNotebook(string name)
        => Task.FromResult(new TreeResult(null, "Not available."));

    Task<TreeResult> CreateSection(
        string notebookId, string parentId, string name)
        => Task.FromResult(new TreeResult(null, "Not available."));

    /// <summary>Build a notebook from a bundled template: the notebook, its sections, and a page
    /// under each where one is named. <c>Ok</c> with the first new page's id (the notebook's when
    /// there is none), or the first thing that failed.</summary>
    async Task<TreeResult> CreateNotebookFromTemplate(
        string name, NotebookTemplate t)
    {
        var made = await CreateNotebook(name);
        // Everything after this needs the notebook's id. A failure, or a success that carries no
        // id, is handed back unchanged, and nothing more is attempted.
        if (!made.Ok || made.Id == null) return made;
        var nbId = made.Id;

        // The "blank" template leaves the notebook's colour as the source made it; every other
        // template sets its own. string.Equals is ordinal and case-sensitive, so "Blank" gets
        // coloured.
        if (!t.Id.Equals("blank"))
        {
            var colored = await SetColor(ContentsKind.Notebook, nbId, t.Color);
            // Each step that fails returns at once. Nothing made before it is removed, so a failed
            // build can leave a notebook holding only some of its sections and pages.
            if (!colored.Ok) return colored;
        }

        // The new notebook is looked up in Notebooks straight after it's made. If the source
        // hasn't put it there yet, nb and first are null, and every template section, the first
        // included, is created as a new section.
        var nb = Notebooks.FirstOrDefault(n => n.Id == nbId);
        // A new notebook can arrive already holding a section. The first template section takes
        // that one over, so the result doesn't keep a stray section beside the template's own.
        Section first = nb?.Sections.FirstOrDefault();
        string created = null;

        for (var i = 0; i < t.Sections.Count; i++)
        {
            var tmpl = t.Sections[i];
            string sectionId;
            // Only the first template section can reuse an existing one; the rest are always
            // created.
            if (i == 0 && first != null)
            {
                sectionId = first.Id;
                // Renaming only when the names differ skips a round trip when the existing section
                // already has the template's name.
                if (tmpl.Name != first.Name)
                {
                    var renamed = await Rename(
                        ContentsKind.Section, sectionId, tmpl.Name);
                    if (!renamed.Ok) return renamed;
                }
            }
            else
            {
                var sec = await CreateSection(nbId, null, tmpl.Name);
                // An Ok answer without an id is turned into a failure here, since the pages below
                // need the section's id.
                if (!sec.Ok || sec.Id == null)
                    return sec.Ok
                        ? new TreeResult(null, "Couldn't make the section.")
                        : sec;
                sectionId = sec.Id;
            }

            // A null colour leaves the section as created. Only the notebook's colour depends on
            // the "blank" check.
            if (tmpl.Color != null)
            {
                var colored = await SetColor(
                    ContentsKind.Section, sectionId, tmpl.Color);
                if (!colored.Ok) return colored;
            }

            foreach (var p in tmpl.Pages)
            {
                // Pages are created in template order, after the section's colour. A colour
                // failure therefore leaves the section in place without its pages.
                var page = await CreatePage(sectionId, p.Title);
                if (!page.Ok || page.Id == null)
                    return page.Ok
                        ? new TreeResult(null, "Couldn't make the page.")
                        : page;
                if (p.Icon != null)
                {
                    var icon = await SetPageIcon(page.Id, p.Icon);
                    // Any non-null answer from SetPageIcon ends the build, with that text as the
                    // error. The default SetPageIcon answers "Not available.", so on a source that
                    // keeps it, a template page naming an icon stops the build right after that
                    // page is made.
                    if (icon != null) return new TreeResult(null, icon);
                }
                // Keeps the first page made across all sections; later pages don't replace it.
                created ??= page.Id;
            }
        }

        // When no template section names a page, the notebook's id comes back instead. A template
        // with two sections and no pages returns nbId; one whose second section holds the only
        // page returns that page's id.
        return new TreeResult(created ?? nbId, null);
    }

    Task<TreeResult> CreatePage(string sectionId, string title)
        => Task.FromResult(new TreeResult(null, "Not available."));

    Task<TreeResult> Rename(ContentsKind kind, string id, string name)
        => Task.FromResult(new TreeResult(null, "Not available."));

    Task<TreeResult> Duplicate(ContentsKind kind, string id)
        => Task.FromResult(new TreeResult(null, "Not available."));

    Task<TreeResult> Move(
        ContentsKind kind, string id, string notebookId, string sectionId)
        => Task.FromResult(new TreeResult(null, "Not available."));

    Task<TreeResult> SetColor(ContentsKind kind, string id, string hex)
        => Task.FromResult(new TreeResult(null, "Not available."));

    /// <summary>
    /// Move a section or a page — to the end of a parent when <paramref name="index"/> is null,
    /// to that position otherwise.
    /// </summary>
    Task<TreeResult> MoveTo(
        ContentsKind kind, string id, string notebookId, string parentId, int? index)
        => Task.FromResult(new TreeResult(null, "Not available."));

    /// <summary>A notebook's visibility and reader/writer lists (owners only). The service only.</summary>
    Task<PageToolResult<NotebookSharesInfo>> LoadNotebookShares(string notebookId)
        => Task.FromResult(PageToolResult<NotebookSharesInfo>.Fail("Not available."));

    /// <summary>Make a notebook private (to its owner and whoever it's shared with) or unprivate it.</summary>
    Task<PageToolResult<NotebookSharesInfo>> SetNotebookPrivate(string notebookId, bool isPrivate)
        => Task.FromResult(PageToolResult<NotebookSharesInfo>.Fail("Not available."));

    /// <summary>Replace the reader list; the server keeps the owners.</summary>
    Task<PageToolResult<NotebookSharesInfo>> SetNotebookShares(
        string notebookId, IReadOnlyList<string> userIds)
        => Task.FromResult(PageToolResult<NotebookSharesInfo>.Fail("Not available."));

    /// <summary>Show the tree from this device and making changes to it, without the server. The
    /// local source overrides this; the service one always has the server.</summary>
    bool IsOffline => false;

    /// <summary>Edited things to upload; a count rather than "are we online". The local source
    /// keeps it, the service one has nothing.</summary>
    int PendingChanges => 0;

    /// <summary>Rebuild from the server and send whatever's here. <c>null</c> when there's nothing
    /// to do or a source other than the server answers.</summary>
    Task<string> SyncNow(bool everything) => Task.FromResult<string>(null);

    /// <summary>A page's id changed under a reader (the local copy got adopted): the new id, so a
    /// link or a half-finished edit doesn't point at the old one. Local store only.</summary>
    event Action<string, string> PageIdRemapped
    {
        // Empty accessors: a handler added here is dropped, never stored and never called. A
        // source that raises remaps has to replace both accessors.
        add { }
        remove { }
    }

    Task<TreeResult> Delete(ContentsKind kind, string id)
        => Task.FromResult(new TreeResult(null, "Not available."));

    /// <summary>What's in the trash. Fails (rather than empty) when it can't be reached.</summary>
    Task<TrashList> LoadTrash()
        => Task.FromResult(new TrashList(Array.Empty<TrashItem>(), "Not available."));

    /// <summary>Put a trashed item back where it was.</summary>
    Task<TreeResult> Restore(TrashItem item)
        => Task.FromResult(new TreeResult(null, "Not available."));

    /// <summary>Gone for good.</summary>
    Task<TreeResult> DeleteForever(TrashItem item)
        => Task.FromResult(new TreeResult(null, "Not available."));

    /// <summary>Everything at once. The confirmation sits with whoever shows the prompt.</summary>
    Task<TreeResult> EmptyTrash()
        => Task.FromResult(new TreeResult(null, "Not available."));

    /// <summary>
    /// The default answers null, not an empty outcome. SearchAllAsync forwards here by default, so
    /// callers of either have to handle null.
    /// </summary>
    Task<SearchOutcome> SearchAsync(string query)
        => Task.FromResult<SearchOutcome>(null);

    /// <summary>
    /// Goes up when the tasks behind every view have changed, including changes that arrived from
    /// another connection. A view compares it with what it last drew.
    /// </summary>
    long TasksVersion => 0;

    /// <summary>
    /// Null means no such task here. BulkUpdateTasks records no undo for a task it gets null for.
    /// </summary>
    TaskDetailItem GetTaskDetail(string taskId) => null;

    /// <summary>Saves the fields.</summary>
    void UpdateTask(string taskId, TaskPatch patch) { }

    /// <summary>The note behind a task, from a source that stores it only in the file.</summary>
    Task<string> LoadTaskNotes(string taskId) => Task.FromResult("");

    Task<string> AddTask(NewTask task)
        => Task.FromResult("Not available.");

    /// <summary>Dated tasks for the calendar: mine, or my teams' when <paramref name="everyone"/> —
    /// the live source reloads as the answer comes, the local one has no one else's.</summary>
    IReadOnlyList<CalendarTask> CalendarTasks() => Array.Empty<CalendarTask>();
    /// <summary>
    /// With everyone set, the default has no one else's tasks and returns empty. Otherwise it
    /// forwards to the parameterless overload, so a source that overrides only that one answers
    /// both CalendarTasks() and CalendarTasks(false).
    /// </summary>
    IReadOnlyList<CalendarTask> CalendarTasks(bool everyone)
        => everyone ? Array.Empty<CalendarTask>() : CalendarTasks();
    IReadOnlyList<TeamInfo> Teams() => Array.Empty<TeamInfo>();
    IReadOnlyList<TagInfo> Tags() => Array.Empty<TagInfo>();
    Task<TagInfo> CreateTag(string name) => Task.FromResult<TagInfo>(null);
    IReadOnlyList<ReminderInfo> Reminders(string taskId) => Array.Empty<ReminderInfo>();
    void LoadTaskExtras(string taskId) { } // fetch reminders etc; raises Changed when in
    Task<string> AddReminder(string taskId, ReminderInput reminder) => Task.FromResult("Not available.");
    Task<string> DeleteReminder(string taskId, string reminderId) => Task.FromResult("Not available.");
    Task<string> AddSubtask(string parentId, string title) => Task.FromResult("Not available.");

    IReadOnlyList<TaskItem> PageTasks(string pageId) => Array.Empty<TaskItem>();

    /// <summary>
    /// Off() is the account-less answer every account call below gives by default; only the server
    /// has an account.
    /// </summary>
    Task<AccountResult<AccountProfile>> LoadProfile()
        => Task.FromResult(AccountResult<AccountProfile>.Off());

    /// <summary>Name and colour. An empty colour takes the default. Only the server has an account.</summary>
    Task<AccountResult<AccountProfile>> UpdateProfile(string name, string color)
        => Task.FromResult(AccountResult<AccountProfile>.Off());

    Task<AccountResult<bool>> ChangePassword(string current, string next)
        => Task.FromResult(AccountResult<bool>.Off());

    /// <summary>
    /// Events that were off at account creation arrive off, even with email on: the syncer only
    /// pushes the rows that exist and never writes the rest as on.
    /// </summary>
    Task<AccountResult<NotificationPrefs>> LoadNotifications()
        => Task.FromResult(AccountResult<NotificationPrefs>.Off());

    Task<AccountResult<NotificationPrefs>> UpdateNotifications(
        NotificationChange change)
        => Task.FromResult(AccountResult<NotificationPrefs>.Off());

    Task<AccountResult<IReadOnlyList<ConnectedAppInfo>>> LoadConnectedApps()
        => Task.FromResult(AccountResult<IReadOnlyList<ConnectedAppInfo>>.Off());

    /// <summary>Revoke one connection's access. The caller reloads the list.</summary>
    Task<AccountResult<bool>> DisconnectApp(string clientId)
        => Task.FromResult(AccountResult<bool>.Off());

    Task<AccountResult<IReadOnlyList<Jalrivio.Windows.Text.QuietWindow>>>
        LoadQuietHours() => Task.FromResult(AccountResult<IReadOnlyList<Jalrivio.Windows.Text.QuietWindow>>.Off());
    /// <summary>"HH:mm" both ends; no end means the rest of the day.</summary>
    Task<AccountResult<Jalrivio.Windows.Text.QuietWindow>>
        SetQuietHours(string workspaceId, string start, string end)
        => Task.FromResult(AccountResult<Jalrivio.Windows.Text.QuietWindow>.Off());
    Task<AccountResult<bool>> ClearQuietHours(string workspaceId)
        => Task.FromResult(AccountResult<bool>.Off());

    Task<AccountResult<bool>> LoadCalendarFeed()
        => Task.FromResult(AccountResult<bool>.Off());
    /// <summary>The new address.</summary>
    Task<AccountResult<string>> ResetCalendarFeed()
        => Task.FromResult(AccountResult<string>.Off());
    Task<AccountResult<bool>> DisableCalendarFeed()
        => Task.FromResult(AccountResult<bool>.Off());

    /// <summary>A real notification from here. Zero means delivery was turned off by this
    /// device's policy; a number is how many went out.</summary>
    Task<AccountResult<uint>> SendTestNotification()
        => Task.FromResult(AccountResult<uint>.Off());

    /// <summary>Step 1 of the locked notebook reset: this account's password, not a lock secret.
    /// Empty on success, else the message.</summary>
    Task<string> StartLockedReset(string accountPassword)
        => Task.FromResult("Not available.");

    /// <summary>Finish it from an email code, every device's lock removed. Empty on success.</summary>
    Task<string> FinishLockedReset(string code, string newPassword)
        => Task.FromResult("Not available.");

    /// <summary>Whether the picker and paste hand-over should even be offered. Local-store only.</summary>
    bool CanUpload(string pageId) => false;
    /// <summary>Upload bytes and hand back a stored path, file name and content type. Local store
    /// only.</summary>
    Task<MediaResult<UploadedMedia>> UploadFile(string pageId, string name, byte[] data)
        => Task.FromResult(MediaResult<UploadedMedia>.Fail("Not available."));
    /// <summary>A token-bearing link for a file. Rebuilt after a session refresh.</summary>
    Task<string> FileUrl(string stored) => Task.FromResult<string>(null);
    /// <summary>Fetch a file's bytes through the thumbnail endpoint for the renderer's decode
    /// source. Local store only.</summary>
    Task<MediaResult<MediaBytes>> DownloadFile(string stored)
        => Task.FromResult(MediaResult<MediaBytes>.Fail("Not available."));

    /// <summary>Whether discussion is on here at all. Local store only.</summary>
    bool CanComment(string pageId) => false;
    Task<PageToolResult<IReadOnlyList<CommentThreadInfo>>> LoadComments(string pageId)
        => Task.FromResult(PageToolResult<IReadOnlyList<CommentThreadInfo>>.Fail("Not available."));
    Task<PageToolResult<CommentThreadInfo>> AddCommentThread(
        string pageId, string threadId, string quote, string body)
        => Task.FromResult(PageToolResult<CommentThreadInfo>.Fail("Not available."));
    Task<PageToolResult<CommentThreadInfo>> ReplyToThread(string threadId, string body)
        => Task.FromResult(PageToolResult<CommentThreadInfo>.Fail("Not available."));
    Task<PageToolResult<CommentThreadInfo>> SetThreadResolved(string threadId, bool resolved)
        => Task.FromResult(PageToolResult<CommentThreadInfo>.Fail("Not available."));
    Task<PageToolResult<CommentThreadInfo>> EditComment(string commentId, string body)
        => Task.FromResult(PageToolResult<CommentThreadInfo>.Fail("Not available."));
    Task<PageToolResult<bool>> DeleteComment(string commentId)
        => Task.FromResult(PageToolResult<bool>.Fail("Not available."));
    Task<PageToolResult<bool>> DeleteThread(string threadId)
        => Task.FromResult(PageToolResult<bool>.Fail("Not available."));
    /// <summary>
    /// Zero by default, the same as a page with no open threads.
    /// </summary>
    int OpenCommentCount(string pageId) => 0;

    /// <summary>Saved snapshots, newest first; every row of one restore forms a group.</summary>
    Task<PageToolResult<IReadOnlyList<VersionInfo>>> LoadVersions(string pageId)
        => Task.FromResult(PageToolResult<IReadOnlyList<VersionInfo>>.Fail("Not available."));
    Task<PageToolResult<string>> VersionPreview(string pageId, string versionId)
        => Task.FromResult(PageToolResult<string>.Fail("Not available."));
    /// <summary>The restored page doc JSON.</summary>
    Task<PageToolResult<string>> RestoreVersion(string pageId, string versionId)
        => Task.FromResult(PageToolResult<string>.Fail("Not available."));
    /// <summary>Whether restore is offered here — the local store's, not a server workspace's.</summary>
    bool CanRestoreVersion(string pageId) => false;

    IReadOnlyList<MemberInfo> Members() => Array.Empty<MemberInfo>();

    /// <summary>
    /// Null by default: no role known.
    /// </summary>
    string WorkspaceRole => null;

    /// <summary>Who it's shared with and who can then look. The local store has no sharing.</summary>
    Task<PageToolResult<PageSharesInfo>> LoadShares(string pageId)
        => Task.FromResult(PageToolResult<PageSharesInfo>.Fail("Not available."));

    /// <summary>Email gives anyone with an account immediate access; without one they get an invite.</summary>
    Task<PageToolResult<ShareOutcome>> SharePage(
        string pageId, string userId, string email, bool canEdit)
        => Task.FromResult(PageToolResult<ShareOutcome>.Fail("Not available."));
    Task<PageToolResult<PageSharesInfo>> SetShareEdit(
        string pageId, string userId, bool canEdit)
        => Task.FromResult(PageToolResult<PageSharesInfo>.Fail("Not available."));
    Task<PageToolResult<PageSharesInfo>> RemoveShare(string pageId, string userId)
        => Task.FromResult(PageToolResult<PageSharesInfo>.Fail("Not available."));
    Task<PageToolResult<PageSharesInfo>> RevokeInvite(string pageId, string email)
        => Task.FromResult(PageToolResult<PageSharesInfo>.Fail("Not available."));

    /// <summary>Pages shared with me, grouped by who shared them. The local store has none.</summary>
    IReadOnlyList<SharedPageInfo> SharedWithMe => Array.Empty<SharedPageInfo>();

    /// <summary>Drop your own access. Only the people a page was shared with get this.</summary>
    Task<string> LeaveShare(string pageId) => Task.FromResult("Not available.");

    /// <summary>
    /// Read off the loaded account (<see cref="AccountProfile"/> carries the flags). The local
    /// store has neither, and reports no exposures.
    /// </summary>
    LockInfo LockState => new(true, true, 0);

    /// <summary>First set by an admin (skip current), later changes by admin or owner. The server
    /// rejects the wrong one; the caller reloads account-locked on success.</summary>
    Task<string> SetLockPassword(string password, string current)
        => Task.FromResult("Not available.");

    /// <summary>Signs the device out the next time revocation is served.</summary>
    Task<string> RemoveLockDevice(string deviceId)
        => Task.FromResult("Not available.");

    /// <summary>Try the account lock against this device; it only unlocks what's open here.</summary>
    Task<string> UnlockLocked(string password)
        => Task.FromResult("Not available.");

    Task<string> LockPage(string pageId) => Task.FromResult("Not available.");

    Task<string> RemovePageLock(string pageId, string password)
        => Task.FromResult("Not available.");

    Task<string> LockNow() => Task.FromResult("Not available.");

    /// <summary>The page as Markdown; lossy for anything GFM can't carry. The local store only.</summary>
    Task<PageToolResult<string>> ExportMarkdown(string pageId)
        => Task.FromResult(PageToolResult<string>.Fail("Not available."));

    /// <summary>Parse and put the blocks onto this page, one undo step. The local store only.</summary>
    Task<PageToolResult<MarkdownImportResult>> ImportMarkdown(
        string pageId, string markdown, bool namePage, double y)
        => Task.FromResult(PageToolResult<MarkdownImportResult>.Fail("Not available."));

    Task<PrintPageDoc> BuildPrintDoc(string pageId) => Task.FromResult<PrintPageDoc>(null);

    /// <summary>
    /// The default message is non-null, which CreateNotebookFromTemplate reads as a failure.
    /// </summary>
    Task<string> SetPageIcon(string pageId, string icon)
        => Task.FromResult("Not available.");

    Task<PageToolResult<PeopleInfo>> LoadPeople()
        => Task.FromResult(PageToolResult<PeopleInfo>.Fail("Not available."));

    /// <summary>Email sends an invite link, so no admin has to hand one over.</summary>
    Task<PageToolResult<InviteOutcome>> InviteToWorkspace(string email, string role)
        => Task.FromResult(PageToolResult<InviteOutcome>.Fail("Not available."));
    Task<PageToolResult<InviteOutcome>> ResendWorkspaceInvite(string email)
        => Task.FromResult(PageToolResult<InviteOutcome>.Fail("Not available."));
    Task<PageToolResult<bool>> RevokeWorkspaceInvite(string email)
        => Task.FromResult(PageToolResult<bool>.Fail("Not available."));

    Task<PageToolResult<bool>> SetMemberRole(string userId, string role)
        => Task.FromResult(PageToolResult<bool>.Fail("Not available."));
    Task<PageToolResult<bool>> RemoveMember(string userId)
        => Task.FromResult(PageToolResult<bool>.Fail("Not available."));
    Task<PageToolResult<bool>> LeaveWorkspace()
        => Task.FromResult(PageToolResult<bool>.Fail("Not available."));

    /// <summary>Doesn't spend the invite.</summary>
    Task<PageToolResult<InviteLinkInfo>> LookUpInvite(string token)
        => Task.FromResult(PageToolResult<InviteLinkInfo>.Fail("Not available."));

    Task<PageToolResult<JoinedInfo>> AcceptInvite(string token)
        => Task.FromResult(PageToolResult<JoinedInfo>.Fail("Not available."));

    IReadOnlyList<TaskFact> TaskFacts() => Array.Empty<TaskFact>();

    /// <summary>Fetch once per session. The filter calls every time a new fact appears, so cache
    /// inside the source.</summary>
    void LoadTaskTeams() { }

    /// <summary>Opening notifications is what counts as seeing them: the watcher reads the server's
    /// count rather than keeping its own, and the drawer's own first load does the same.</summary>
    Task<PageToolResult<InboxPage>> LoadInbox(string before)
        => Task.FromResult(PageToolResult<InboxPage>.Fail("Not available."));
    /// <summary>
    /// Null is the no-count default, distinct from zero unread.
    /// </summary>
    Task<int?> UnreadCount() => Task.FromResult<int?>(null);
    /// <summary>
    /// Completes at once; nothing is marked and nothing fails.
    /// </summary>
    Task MarkNotificationRead(string id) => Task.CompletedTask;
    Task MarkAllNotificationsRead() => Task.CompletedTask;

    /// <summary>Nothing to flush is saved: the local source writes as you type.</summary>
    SaveState SaveState => SaveState.Saved;
    Task RefreshSaveState() => Task.CompletedTask;

    /// <summary>Kind: <c>colour</c> or <c>rules</c>; clear with <c>inherit</c>. An empty string on
    /// success, otherwise the reason.</summary>
    Task<string> SetPageSetting(string pageId, string kind, string value)
        => Task.FromResult("Changing the page colour and rule lines isn't available here yet.");

    IReadOnlyList<PagePerson> PagePeople(string pageId) => Array.Empty<PagePerson>();

    Task<PageToolResult<string>> LoadShareLink(string pageId)
        => Task.FromResult(PageToolResult<string>.Fail("Not available."));

    Task<PageToolResult<string>> CreateShareLink(string pageId)
        => Task.FromResult(PageToolResult<string>.Fail("Not available."));

    Task<PageToolResult<bool>> DeleteShareLink(string pageId)
        => Task.FromResult(PageToolResult<bool>.Fail("Not available."));

    /// <summary>What closing the account would remove, counted on the server. Nothing leaves until
    /// <see cref="DeleteAccount"/> says so.</summary>
    Task<AccountResult<DeletionPreviewInfo>> LoadDeletionPreview()
        => Task.FromResult(AccountResult<DeletionPreviewInfo>.Off());

    /// <summary>Ownership transfers, a workspace with no one in it goes, the account stops working.
    /// <c>Ok(false)</c> for a wrong password (keep the text); <c>Ok(true)</c> on success.</summary>
    Task<AccountResult<bool>> DeleteAccount(string password)
        => Task.FromResult(AccountResult<bool>.Off());

    event Action<string>? Notice
    {
        // As with the other event defaults, subscribing succeeds and the handler is discarded, so
        // no notice ever arrives from a source that keeps these.
        add { }
        remove { }
    }

    /// <summary>Copy a selection of boxes for a later paste here or into another page. Failing
    /// while this page can't give one, like the offline source for every page but the one open.</summary>
    PageToolResult<string> BoxClip(string pageId, IReadOnlyList<string> boxIds)
        => PageToolResult<string>.Fail("Not available.");

    /// <summary>Paste a clip. A position turns each source's boxes into offsets from wherever
    /// this lands and puts the centre of their bounds there.</summary>
    PageToolResult<IReadOnlyList<string>> PasteBoxes(
        string pageId, string clipJson, double? x, double? y)
        => PageToolResult<IReadOnlyList<string>>.Fail("Not available.");

    /// <summary>Copy and paste in one step, offset from the originals.</summary>
    PageToolResult<IReadOnlyList<string>> DuplicateBoxes(
        string pageId, IReadOnlyList<string> boxIds)
        => PageToolResult<IReadOnlyList<string>>.Fail("Not available.");

    /// <summary>Remove boxes and what they hold, done together, with one
    /// <see cref="Changed"/>.</summary>
    PageToolResult<bool> DeleteBoxesWithContent(
        string pageId, IReadOnlyList<string> boxIds)
        => PageToolResult<bool>.Fail("Not available.");

    /// <summary>
    /// Set by the page to a walk of its open editors, since only it holds them; what a delete is
    /// about to take apart from those. Without one nothing text is gathered.
    /// </summary>
    void SetBoxTextProbe(Func<string, string> probe) { }

    Task<PageToolResult<IReadOnlyList<TemplateItem>>> LoadTemplates(string sectionId)
        => Task.FromResult(PageToolResult<IReadOnlyList<TemplateItem>>.Fail("Not available."));

    Task<TreeResult> CreatePageFromTemplate(string sectionId, TemplateItem template)
        => Task.FromResult(new TreeResult(null, "Not available."));

    /// <summary>An empty string on success, else what to tell the person.</summary>
    Task<string> SaveAsTemplate(string pageId, string name)
        => Task.FromResult("Not available.");

    Task<PageToolResult<IReadOnlyList<TemplateItem>>> LoadSavedTemplates()
        => Task.FromResult(PageToolResult<IReadOnlyList<TemplateItem>>
            .Fail("Not available."));

    Task<string> RenameTemplate(string templateId, string name)
        => Task.FromResult("Not available.");
    Task<string> DeleteTemplate(string templateId)
        => Task.FromResult("Not available.");
    Task<string> SetTemplateScope(
        string templateId, IReadOnlyList<(string sectionId, bool includeSubsections)> sections)
        => Task.FromResult("Not available.");
    Task<PageToolResult<SectionDefault>> LoadSectionDefault(string sectionId)
        => Task.FromResult(PageToolResult<SectionDefault>.Fail("Not available."));
    Task<string> SetSectionDefault(
        string sectionId, DefaultChoice choice, string templateId)
        => Task.FromResult("Not available.");

    /// <summary>
    /// On the page it's put on, so the undo and two rapid picks land right. No reachable one
    /// degrades to a cannot-apply result the caller reports.
    /// </summary>
    Task<TemplateApplied> ApplyTemplate(string pageId, TemplateItem template)
        => Task.FromResult(new TemplateApplied("Not available.", ""));

    /// <summary>
    /// Whether the background watch should schedule: on when there's an account to have fired at,
    /// off otherwise.
    /// </summary>
    bool SchedulesReminders => false;

    /// <summary>
    /// What's waiting to go, for sending to Windows: the operating system only lets a watch cover a
    /// window of days ahead, so this is looked for again each time the watch runs. Routed through
    /// the source rather than hitting the service from the watch, since the local store holds the
    /// same reminders and keeps working offline.
    /// </summary>
    Task<IReadOnlyList<ReminderEntry>> UpcomingReminders()
        => Task.FromResult<IReadOnlyList<ReminderEntry>>(Array.Empty<ReminderEntry>());

    /// <summary>Push a reminder off from its toast — a named span, or <c>None</c>. What the snooze
    /// cues sent. Empty on success, else what to say.</summary>
    Task<string> SnoozeReminder(string snoozeToken, string option)
        => Task.FromResult("Not available.");

    /// <summary>A workspace is separate from a notebook: it's the thing with members and a maker.</summary>
    Task<string> CreateWorkspace(string name) => Task.FromResult("Not available.");
    Task<string> RenameWorkspace(string name) => Task.FromResult("Not available.");

    /// <summary>Removes it along with everything in it.</summary>
    Task<string> DeleteWorkspace() => Task.FromResult("Not available.");

    Task<PageToolResult<IReadOnlyList<TeamDetail>>> LoadTeams()
        => Task.FromResult(PageToolResult<IReadOnlyList<TeamDetail>>.Fail("Not available."));
    Task<string> CreateTeam(string name, string parentId)
        => Task.FromResult("Not available.");
    Task<string> RenameTeam(string teamId, string name)
        => Task.FromResult("Not available.");
    Task<string> DeleteTeam(string teamId) => Task.FromResult("Not available.");
    Task<string> RecolorTeam(string teamId, string color)
        => Task.FromResult("Not available.");
    Task<string> SetTeamMembers(string teamId, IReadOnlyList<string> userIds)
        => Task.FromResult("Not available.");

    Task<PageToolResult<IReadOnlyList<TagInfo>>> LoadTags()
        => Task.FromResult(PageToolResult<IReadOnlyList<TagInfo>>.Fail("Not available."));
    /// <summary>A tag made with its colour in the workspace <see cref="LoadTags"/> lists; null or the error.</summary>
    Task<string> CreateTag(string name, string color) => Task.FromResult("Not available.");
    Task<string> RenameTag(string tagId, string name) => Task.FromResult("Not available.");
    Task<string> RecolorTag(string tagId, string color) => Task.FromResult("Not available.");
    Task<string> DeleteTag(string tagId) => Task.FromResult("Not available.");

    /// <summary>What happened in the workspace, newest first; pass the id of the last item loaded
    /// for the next (older) page.</summary>
    Task<PageToolResult<IReadOnlyList<ActivityItem>>> LoadActivity(long? before)
        => Task.FromResult(PageToolResult<IReadOnlyList<ActivityItem>>.Fail("Not available."));

    /// <summary>
    /// Carets on the page from other people editing it right now: box id, original-text offset and
    /// display name. Only the service has connections; everything else, nobody to show. The page
    /// redraws when <see cref="CaretsChanged"/> fires.
    /// </summary>
    IReadOnlyList<RemoteCaret> RemoteCarets(string pageId) => Array.Empty<RemoteCaret>();
    event Action? CaretsChanged
    {
        // On a source that keeps these accessors, carets never change, which matches RemoteCarets'
        // empty default; a handler added here isn't held.
        add { }
        remove { }
    }
    void SetLocalCaret(string pageId, string boxId, int anchor, int head) { }

    /// <summary>
    /// Sent when the page is left, whatever brought that about.
    /// </summary>
    void ClearLocalCaret(string pageId) { }

    /// <summary>
    /// Already loaded this session and kept current by the push events. Always empty on the
    /// offline source: it has no server to run them.
    /// </summary>
    IReadOnlyList<SavedView> SavedViews => Array.Empty<SavedView>();
    /// <summary>
    /// False alongside the empty SavedViews default; LoadSavedViews does nothing until a source
    /// replaces it.
    /// </summary>
    bool CanSaveViews => false;
    void LoadSavedViews(bool force = false) { }
    Task<PageToolResult<SavedView>> CreateSavedView(
        string name, string queryJson, bool shared)
        => Task.FromResult(PageToolResult<SavedView>.Fail("Saved views aren't available here."));

    /// <summary>
    /// Only what's given changes on the server.
    /// </summary>
    Task<string> UpdateSavedView(
        string id, string name = null, string queryJson = null, bool? shared = null)
        => Task.FromResult("Saved views aren't available here.");

    Task<string> DeleteSavedView(string id)
        => Task.FromResult("Saved views aren't available here.");

    Task<PageToolResult<IReadOnlyList<BacklinkItem>>> LoadBacklinks(string pageId)
        => Task.FromResult(PageToolResult<IReadOnlyList<BacklinkItem>>.Fail("Backlinks aren't available here."));

    /// <summary>Apply <paramref name="patch"/> to every task in <paramref name="ids"/>, returning
    /// the inverse patch per id for an <see cref="UpdateTask"/> undo step.</summary>
    IReadOnlyList<(string Id, TaskPatch Undo)> BulkUpdateTasks(
        IReadOnlyList<string> ids, TaskPatch patch)
    {
        // Entries follow the order of ids. A repeated id appears twice, and its second inverse is
        // taken after the first patch has gone in.
        var undos = new List<(string, TaskPatch)>();
        foreach (var id in ids)
        {
            // The detail is read before the patch goes in, so the inverse is built from the values
            // being replaced. Swapping this line with the UpdateTask call would record the patched
            // values, and the undo would change nothing.
            var before = GetTaskDetail(id);
            // A task with no detail is still patched but gets no undo entry. The list can then be
            // shorter than ids, and undoing it leaves those tasks patched: three ids with one
            // unknown give two entries.
            if (before != null) undos.Add((id, TaskPatches.Undo(patch, before)));
            // Runs for every id, including those with no detail and no undo entry.
            UpdateTask(id, patch);
        }
        return undos;
    }

    /// <summary>Delete the tasks one at a time — <see cref="DeleteTask"/> already owns the
    /// diff (local) / re-pull (service) half of each row's consistency, so batching only saves
    /// the per-task overlay re-render, which the originating view does once at the end.</summary>
    void BulkDeleteTasks(IReadOnlyList<string> ids)
    {
        // One DeleteTask per id, in the order given. An empty list does nothing, and a repeated id
        // is passed to DeleteTask twice.
        foreach (var id in ids) DeleteTask(id);
    }

    Task<string> SendFeedback(string message, string page)
        => Task.FromResult("Sending feedback isn't available here.");

    /// <summary>Every bit of the account's data in the open, for moving.</summary>
    Task<AccountResult<ExportedData>> ExportMyData() => Task.FromResult(AccountResult<ExportedData>.Off());

    /// <summary>The open export of this workspace: its notebooks with everything in them.</summary>
    Task<AccountResult<ExportedData>> ExportWorkspace() => Task.FromResult(AccountResult<ExportedData>.Off());

    /// <summary>New notebooks from an export. Returns its message when refused.</summary>
    Task<AccountResult<string>> ImportWorkspace(byte[] zip) => Task.FromResult(AccountResult<string>.Off());

    /// <summary>Whether a page came out of the trash at the top level.</summary>
    bool IsTrashedPage(string pageId) => false;

    // A page out of the trash at the top level rather than its real place. Named by the source
    // rather than by the host so the host doesn't need to know there's a trash, and the offline
    // source — which keeps the trash in its own table — has room for the same move.
    Task<TreeResult> RestoreTrashedPage(string pageId)
        => Task.FromResult(new TreeResult(null, "Not available."));

    /// <summary>From the account already loaded: it carries the flag, so only the local store and
    /// an account that didn't load say no.</summary>
    Task<bool> IsServerAdmin() => Task.FromResult(false);

    /// <summary>The instance tallies; the caller decides with the same account.</summary>
    Task<PageToolResult<Jalrivio.Native.AdminStats>> LoadServerStats()
        => Task.FromResult(PageToolResult<Jalrivio.Native.AdminStats>.Fail("Not available."));

    /// <summary>How notebooks are grouped where more than one workspace's shown; only the current
    /// workspace's notebooks are filled in here.</summary>
    IReadOnlyList<WorkspaceGroup> NotebookGroups
        => Workspaces
            .Select(w => new WorkspaceGroup(
                w.Id, w.Name, w.Role, w.Id == DefaultWorkspaceId,
                w.Id == CurrentWorkspaceId ? Notebooks : Array.Empty<Notebook>(),
                Array.Empty<OtherNotebookInfo>()))
            .ToList();

    // A notebook from any group: switches tree if it's another workspace's, then opens it.
    void OpenNotebook(string workspaceId, string notebookId)
    {
        // The switch comes first because SelectNotebook is given only the notebook id, so the
        // workspace has to be the current one by the time it's called.
        if (workspaceId != CurrentWorkspaceId) SelectWorkspace(workspaceId);
        SelectNotebook(notebookId);
    }

    /// <summary>
    /// The workspace a page is in, without it having to be the one showing — the reminder feed
    /// opens pages that aren't in that tree. The service holds every workspace's pages, so the
    /// current one says; the local source has exactly one workspace full stop.
    /// </summary>
    string WorkspaceOfPage(string pageId) => CurrentWorkspaceId;

    /// <summary>Switch the tree to the workspace that holds this page, when it isn't the one
    /// showing — the host calls it before opening a page it wasn't already holding.</summary>
    void FollowPage(string pageId)
    {
        // By default WorkspaceOfPage answers CurrentWorkspaceId, so a source that doesn't override
        // it never switches here.
        var ws = WorkspaceOfPage(pageId);
        // A null answer leaves the tree where it is rather than switching to nothing.
        if (ws != null && ws != CurrentWorkspaceId) SelectWorkspace(ws);
    }

    /// <summary>The first workspace listed.</summary>
    string DefaultWorkspaceId => Workspaces.FirstOrDefault()?.Id;

    /// <summary>Saving this for next time.</summary>
    Task<string> SetDefaultWorkspace(string workspaceId)
        => Task.FromResult("Not available.");

    /// <summary>Whether this account's server serves every workspace it's a member of (the unified
    /// server's path API), or only one (a per-workspace server still running in place). Decides
    /// whether members can be added at all: the per-workspace API has no roles, so there's nothing
    /// valid to send. Unknown = off.</summary>
    bool UnifiedServer => false;

    /// <summary>Make another workspace the one showing on its own, without it taking over as the
    /// default.</summary>
    void FocusWorkspace(string workspaceId) { }

    /// <summary>The workspace showing on its own, whether it came from switching the tree or from
    /// following a page.</summary>
    string FocusedWorkspaceId => CurrentWorkspaceId;

    /// <summary>Which workspaces tasks are asked for across. Default: just the default, which is
    /// what a single-server account sends (and the only way to behave on members the account can't
    /// read — one 403 fails the whole response).</summary>
    IReadOnlyList<string> TaskWorkspaceFilter => Array.Empty<string>();

    /// <summary>Which workspaces tasks are asked for across, persisted. The empty list means "just
    /// the default"; the unified server's shape has no wildcard, so "all" is always the full list.</summary>
    void SetTaskWorkspaceFilter(IReadOnlyList<string> workspaceIds) { }

    /// <summary>A notebook can go in a workspace that isn't the one showing, which gets switched to
    /// first — switching clears the tree's mutations and pages, so it has to happen before the
    /// create request is sent, not after it lands in the old one.</summary>
    async Task<TreeResult> CreateNotebookIn(string workspaceId, string name)
    {
        if (workspaceId != CurrentWorkspaceId) SelectWorkspace(workspaceId);
        // A failed create doesn't switch back: the workspace chosen above stays showing.
        return await CreateNotebook(name);
    }

    /// <summary>Search across the named workspaces, from the workspace filter. Hits from the others
    /// land on the knowledge-link's cross-workspace path (they're not in this tree), which carries
    /// the workspace id on the page id itself (`workspaceId~notebookId~sectionId~pageId`). The
    /// unified server's search is always all the caller can read, regardless of which are named;
    /// narrowing it is client-side only.</summary>
    Task<SearchOutcome> SearchAllAsync(string query, IReadOnlyList<string> workspaceIds)
        => SearchAsync(query);

    /// <summary>The notebook's direct grants. The service only; everything else has nothing to
    /// show.</summary>
    Task<PageToolResult<NotebookGrantsInfo>> LoadGrants(string notebookId)
        => Task.FromResult(PageToolResult<NotebookGrantsInfo>.Fail("Not available."));

    Task<PageToolResult<NotebookGrantsInfo>> AddGrant(
        string notebookId, GrantKind kind, string principalId, GrantLevel role)
        => Task.FromResult(PageToolResult<NotebookGrantsInfo>.Fail("Not available."));

    Task<PageToolResult<NotebookGrantsInfo>> RemoveGrant(
        string notebookId, GrantKind kind, string principalId)
        => Task.FromResult(PageToolResult<NotebookGrantsInfo>.Fail("Not available."));

    /// <summary>Who can be granted access (team managers and up only). <paramref name="workspaceId"/>
    /// picks whose team tree to offer and nothing else: the people list is the whole instance either
    /// way, since training/reporting grants cross workspaces.</summary>
    Task<PageToolResult<ShareCandidatesInfo>> LoadShareCandidates(string workspaceId)
        => Task.FromResult(PageToolResult<ShareCandidatesInfo>.Fail("Not available."));

    /// <summary>Every notebook on the instance, for the admin tool. The service answers; nothing
    /// else has them to give.</summary>
    Task<PageToolResult<IReadOnlyList<AdminNotebookInfo>>> LoadAdminNotebooks(string workspaceId)
        => Task.FromResult(PageToolResult<IReadOnlyList<AdminNotebookInfo>>.Fail("This needs a newer server."));

    /// <summary>Make an administrator an owner, who grants access. <c>null</c> on success, else the
    /// reason. Not consent: the actor is logged and told the recorded owners.</summary>
    Task<string> TakeOverNotebook(string notebookId)
        => Task.FromResult("This needs a newer server.");

    /// <summary>Whether an id was minted here while offline, so there's no notebook or workspace of
    /// it on the server. Only the unified source has ids like that to be given.</summary>
    bool IsLocalId(string id) => false;

    /// <summary>Which group a notebook is in, for putting away a local page a signed-in account
    /// opened. <c>null</c> when it isn't in any (a workspace nobody has loaded yet).</summary>
    string WorkspaceOfNotebook(string notebookId)
        => NotebookGroups.FirstOrDefault(g => g.Notebooks.Any(n => n.Id == notebookId))?.Id;

    /// <summary>The teams one workspace holds, whether or not it's the one showing — the task filter
    /// asks about the others too, on the same unified instance as <see cref="GetTaskGroups"/>, and
    /// that fails on any member the account can't read.</summary>
    Task<IReadOnlyList<TeamInfo>> TeamsOf(string workspaceId)
        => Task.FromResult<IReadOnlyList<TeamInfo>>(
            workspaceId == CurrentWorkspaceId ? Teams() : []);
}
