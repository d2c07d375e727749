using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Views;

// The page's discussion — everything the thread panel reads and a person does. It talks to the server
// directly: the service is the authority, so every change is applied from its answer, and a failed
// post keeps its words.
internal sealed class CommentsModel
{
    private readonly INotesSource _src;
    private readonly Action<string> _unmark;      // forget a thread's mark on the canvas

    public string PageId { get; }
    public IReadOnlyList<CommentThreadInfo> Threads { get; private set; } = Array.Empty<CommentThreadInfo>();
    public bool Loaded { get; private set; }
    public (string ThreadId, string Quote)? Pending { get; private set; }   // selected, not yet posted
    public string? ActiveId { get; private set; }                           // the thread on screen
    public string? EditingId { get; set; }                                  // comment being edited
    /// <summary>
    /// Keys are "new" for the pending thread, "reply:" plus a thread id, and "edit:" plus a comment
    /// id.
    /// </summary>
    public Dictionary<string, string> Drafts { get; } = new();
    public bool ShowResolved { get; set; }
    public bool Busy { get; private set; }
    public string? Failure { get; private set; }

    public event Action? Changed;

    public CommentsModel(INotesSource src, string pageId, Action<string> unmark)
    {
        _src = src;
        PageId = pageId;
        _unmark = unmark;
    }

    /// <summary>
    /// Filtered afresh on every enumeration, so both always follow the current Threads.
    /// </summary>
    public IEnumerable<CommentThreadInfo> Open => Threads.Where(t => !t.Resolved);
    public IEnumerable<CommentThreadInfo> Resolved => Threads.Where(t => t.Resolved);

    private void Raise() => Changed?.Invoke();

    public async void Reload()
    {
        var r = await _src.LoadComments(PageId);
        // Set even on failure so the panel stops waiting; a failed load keeps the threads already
        // shown.
        Loaded = true;
        if (r.Ok) { Threads = r.Value!; Failure = null; }
        else Failure = r.Error;
        Raise();
    }

    // Starts a thread on the selected text; it stays pending until its first comment is posted.
    // The quote is clipped to 500 characters.
    public void Begin(string threadId, string quote)
    {
        // Without raising, so Begin sends one Changed; an earlier pending selection loses its
        // mark.
        Cancel(raise: false);
        // An 800-character quote keeps its first 500.
        Pending = (threadId, quote.Length > 500 ? quote[..500] : quote);
        ActiveId = threadId;
        Failure = null;
        // The "new" draft belonged to the previous selection.
        Drafts.Remove("new");
        Raise();
    }

    public void Cancel(bool raise = true)
    {
        if (Pending is not { } p) return;
        Pending = null;
        if (ActiveId == p.ThreadId) ActiveId = null;
        Drafts.Remove("new");
        _unmark(p.ThreadId);
        if (raise) Raise();
    }

    // The first comment is what creates the thread. On failure the selection stays, so the same thread
    // is retried.
    public async void Submit(string body)
    {
        var text = body.Trim();
        // Whitespace-only text is ignored, and Busy stops a second post while one is in flight.
        if (Pending is not { } p || text.Length == 0 || Busy) return;
        Busy = true; Failure = null;
        Raise();
        var r = await _src.AddCommentThread(PageId, p.ThreadId, p.Quote, text);
        Busy = false;
        if (r.Ok)
        {
            Pending = null;
            Drafts.Remove("new");
            Upsert(r.Value!);
            // The thread shown is the one the server returned.
            ActiveId = r.Value!.Id;
        }
        else Failure = r.Error;
        Raise();
    }

    public void Focus(string id)
    {
        if (ActiveId == id) return;
        ActiveId = id;
        // Focusing a resolved thread turns the resolved list on so it can be seen.
        if (Threads.FirstOrDefault(t => t.Id == id)?.Resolved == true) ShowResolved = true;
        Raise();
    }

    // A mutation answers with the whole thread, which replaces the local copy or is added to the list.
    private void Upsert(CommentThreadInfo t)
    {
        // Builds a new list instead of changing the old one, so anyone holding the previous
        // Threads keeps a stable copy.
        var list = Threads.ToList();
        var i = list.FindIndex(x => x.Id == t.Id);
        if (i >= 0) list[i] = t; else list.Add(t);
        Threads = list;
    }

    private async void Run(Func<Task<PageToolResult<CommentThreadInfo>>> call, Action<CommentThreadInfo>? ok = null)
    {
        var r = await call();
        // Failure clears only on success; the callback runs after Upsert and sees the new list.
        if (r.Ok) { Failure = null; Upsert(r.Value!); ok?.Invoke(r.Value!); }
        else Failure = r.Error;
        Raise();
    }

    public void Reply(string threadId, string body)
    {
        var text = body.Trim();
        if (text.Length == 0) return;
        // The draft goes only on success, so a failed reply keeps its words.
        Run(() => _src.ReplyToThread(threadId, text), _ => Drafts.Remove("reply:" + threadId));
    }

    public void SetResolved(string threadId, bool resolved) =>
        Run(() => _src.SetThreadResolved(threadId, resolved), _ =>
        {
            // Resolving the thread in front of the reader closes it.
            if (resolved && ActiveId == threadId) ActiveId = null;
        });

    public void Edit(string commentId, string body)
    {
        var text = body.Trim();
        if (text.Length == 0) return;
        Run(() => _src.EditComment(commentId, text), _ =>
        {
            EditingId = null;
            Drafts.Remove("edit:" + commentId);
        });
    }

    private void Removed(string threadId)
    {
        Threads = Threads.Where(t => t.Id != threadId).ToList();
        if (ActiveId == threadId) ActiveId = null;
        _unmark(threadId);
    }

    public async Task<string?> DeleteThread(string threadId)
    {
        var r = await _src.DeleteThread(threadId);
        if (r.Ok) { Removed(threadId); Raise(); }
        else { Failure = r.Error; Raise(); }
        return r.Error;
    }

    // Deleting the only comment removes the thread;
    // the service is the authority either way, so the answer is asked rather than guessed.
    public async void DeleteComment(string threadId, string commentId)
    {
        var r = await _src.DeleteComment(commentId);
        if (!r.Ok) { Failure = r.Error; Raise(); return; }
        // The answer is only a flag: true means the thread is gone, otherwise the whole list is
        // fetched again.
        if (r.Value) { Removed(threadId); Raise(); }
        else Reload();
    }
}
