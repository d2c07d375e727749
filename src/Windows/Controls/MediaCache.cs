namespace Jalrivio.Windows.Controls;

using Jalrivio.Windows.Data;

using Microsoft.Graphics.Canvas;
using global::Windows.Storage.Streams;
using System.Net.Http;
using System.Runtime.InteropServices.WindowsRuntime;

/// <summary>Shared image bitmaps, keyed by source path, so the same image is not downloaded twice.</summary>
internal static class MediaCache
{
    /// <summary>Per-file ceiling of 60 MB.</summary>
    private const long MaxImageBytes = 60L * 1024 * 1024;
    private static readonly Dictionary<string, Entry> Map = [];
    private static readonly System.Net.Http.HttpClient Http = new() { Timeout = TimeSpan.FromSeconds(60) };
    private static readonly TimeSpan RetryAfter = TimeSpan.FromSeconds(20);

    internal sealed class Entry
    {
        public CanvasBitmap? Bitmap;
        public bool Loading, Failed;
        public DateTime FailedAt;
        public double W, H;
        /// <summary>"loading" until the download settles, then loaded or failed.</summary>
        public string State => Bitmap == null ? Failed ? "failed" : "loading" : "loaded";
        public readonly List<Action> Waiting = [];
    }

    public static Entry? Peek(string src) => Map.TryGetValue(src, out var e) ? e : null;

    /// <summary>Returns the cached entry; if it isn't loaded, downloads it once and calls
    /// `done` when the download settles.</summary>
    public static Entry Request(INotesSource source, string src, Action done)
    {
        // Entries, failed ones included, stay in the map until Clear.
        if (!Map.TryGetValue(src, out var e)) { Map[src] = e = new Entry(); }
        if (e.Bitmap != null) { return e; }
        // A callback already waiting is not added twice, so it runs once per load.
        if (e.Loading) { if (!e.Waiting.Contains(done)) { e.Waiting.Add(done); } return e; }
        // A failed source is not retried for 20 seconds; the caller gets the failed entry.
        if (e.Failed && DateTime.UtcNow - e.FailedAt < RetryAfter) { return e; }

        // Failed is reset so State reads "loading" during a retry.
        e.Loading = true; e.Failed = false; e.Waiting.Add(done);
        // Not awaited; Load catches every exception itself.
        _ = Load(source, src, e);
        return e;
    }

    /// <remarks>
    /// Bytes are fed to Win2D through memory; nothing is written to disk.
    /// </remarks>
    private static async Task Load(INotesSource source, string src, Entry e)
    {
        try
        {
            var link = await source.FileUrl(src) ?? throw new InvalidOperationException("no link");
            byte[] data;
            // A plain web link is fetched directly; anything else goes through the source.
            if (link.StartsWith("http://", StringComparison.OrdinalIgnoreCase)
                || link.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                data = await Http.GetByteArrayAsync(link);
            }
            else
            {
                var got = await source.DownloadFile(src);
                if (!got.Ok) { throw new InvalidOperationException(got.Error); }
                data = got.Value!.Bytes;
            }
            // Checked only after the whole download; the limit is 62,914,560 bytes.
            if (data.Length > MaxImageBytes) { throw new InvalidOperationException("too big"); }
            using var ms = new InMemoryRandomAccessStream();
            // Writing leaves the position at the end, so rewind before decoding.
            await ms.WriteAsync(data.AsBuffer()); ms.Seek(0);
            var bmp = await CanvasBitmap.LoadAsync(CanvasDevice.GetSharedDevice(), ms);
            e.Bitmap = bmp; e.W = bmp.Size.Width; e.H = bmp.Size.Height;
        }
        catch (Exception ex) { e.Failed = true; e.FailedAt = DateTime.UtcNow; BoxTextView.Log("image " + src, ex); }
        finally
        {
            // Cleared in finally so a later request can retry after a failure.
            e.Loading = false;
            // Copied and cleared first, so a callback that requests again cannot change the list
            // being enumerated.
            var waiting = e.Waiting.ToList(); e.Waiting.Clear();
            // A throwing callback does not stop the others.
            foreach (var w in waiting) { try { w(); } catch { } }
        }
    }

    public static void Clear() => Map.Clear();
}
