using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Views;

// The notification inbox behind the rail's bell: the unread count for the badge, refreshed on a
// timer and when the window comes back, and the rows the popover lists. Read receipts are applied
// at once (AuditRules) and sent to the source behind them.
internal sealed class InboxState
{
    private readonly INotesSource _src;

    public IReadOnlyList<InboxItem> Items { get; private set; } = Array.Empty<InboxItem>();
    public int Unread { get; private set; }
    /// <summary>The cursor of the next older page; empty when there is none.</summary>
    public string NextBefore { get; private set; } = "";
    public bool Loaded { get; private set; }
    public string? Failure { get; private set; }

    public event Action? Changed;

    public InboxState(INotesSource src) => _src = src;

    private void Raise() => Changed?.Invoke();

    /// <summary>Reads the server's unread count; a source without one keeps the badge as it is.</summary>
    public async void Refresh()
    {
        int? n;
        try { n = await _src.UnreadCount(); }
        catch { return; }
        if (n is not int count || count == Unread) return;
        Unread = count;
        Raise();
    }

    /// <summary>The newest page of rows, as the popover opens.</summary>
    public async Task Load()
    {
        var r = await _src.LoadInbox("");
        Loaded = true;
        if (r.Ok && r.Value is { } page)
        {
            Items = page.Items;
            Unread = page.Unread;
            NextBefore = page.NextBefore;
            Failure = null;
        }
        else Failure = r.Error;
        Raise();
    }

    /// <summary>The next older page, appended without repeating a row already held.</summary>
    public async Task More()
    {
        if (NextBefore.Length == 0) return;
        var r = await _src.LoadInbox(NextBefore);
        if (r.Ok && r.Value is { } page)
        {
            Items = AuditRules.Append(Items, page.Items);
            Unread = page.Unread;
            NextBefore = page.NextBefore;
            Failure = null;
        }
        else Failure = r.Error;
        Raise();
    }

    public void MarkRead(string id)
    {
        var was = Items.FirstOrDefault(x => x.Id == id);
        (Items, Unread) = AuditRules.MarkRead(Items, Unread, id);
        Raise();
        if (was is { IsRead: false }) _ = _src.MarkNotificationRead(id);
    }

    public void MarkAll()
    {
        (Items, Unread) = AuditRules.MarkAll(Items);
        Raise();
        _ = _src.MarkAllNotificationsRead();
    }
}
