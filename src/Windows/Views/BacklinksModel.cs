using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Views;

// The pages that link to one page, for the "Linked pages" button and panel. Loaded from the source
// on Reload; every load ends with Changed, also a failed one, so the panel stops waiting.
internal sealed class BacklinksModel
{
    private readonly INotesSource _src;

    public string PageId { get; }
    public IReadOnlyList<BacklinkItem> Items { get; private set; } = Array.Empty<BacklinkItem>();
    public bool Loaded { get; private set; }
    public string? Failure { get; private set; }

    public event Action? Changed;

    public BacklinksModel(INotesSource src, string pageId)
    {
        _src = src;
        PageId = pageId;
    }

    /// <summary>The summary line over the list: "No pages link here yet", "1 page links here", "3 pages link here".</summary>
    public static string Line(int count) => count switch
    {
        0 => "No pages link here yet",
        1 => "1 page links here",
        _ => $"{count} pages link here",
    };

    public async void Reload()
    {
        try
        {
            var r = await _src.LoadBacklinks(PageId);
            // A failed load keeps the items already shown.
            if (r.Ok) { Items = r.Value ?? Array.Empty<BacklinkItem>(); Failure = null; }
            else Failure = r.Error;
        }
        catch (Exception e) { Failure = ErrorText.Message(e); }
        Loaded = true;
        Changed?.Invoke();
    }
}
