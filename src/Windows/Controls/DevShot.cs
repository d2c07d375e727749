using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using Microsoft.UI.Dispatching;
using Windows.Graphics.Imaging;
using Windows.Storage.Streams;

namespace Jalrivio.Windows.Controls;

/// <summary>
/// Dev aid only: grab the main window once the page has settled, for the render-screenshot pipeline.
/// Disabled unless JALRIVIO_SHOT is set, which a packaged install never is, so nothing here can fire
/// outside a render or an automated test.
///
/// Format is "path" or "path;seconds": JALRIVIO_SHOT=C:\note.png;8, and not Windows' default of
/// Pictures\Screenshots, so the caller knows exactly where the file landed.
/// </summary>
internal static class DevShot
{
    [StructLayout(LayoutKind.Sequential)]
    private struct RECT
    {
        public int L;
        public int T;
        public int R;
        public int B;
    }

    [DllImport("user32.dll")]
    private static extern bool GetClientRect(nint h, out RECT r);

    [DllImport("user32.dll")]
    private static extern bool PrintWindow(nint h, nint dc, uint flags);

    [DllImport("user32.dll")]
    private static extern nint GetDC(nint h);

    [DllImport("user32.dll")]
    private static extern int ReleaseDC(nint h, nint dc);

    [DllImport("gdi32.dll")]
    private static extern nint CreateCompatibleDC(nint dc);

    [DllImport("gdi32.dll")]
    private static extern nint CreateCompatibleBitmap(nint dc, int w, int h);

    [DllImport("gdi32.dll")]
    private static extern nint SelectObject(nint dc, nint o);

    [DllImport("gdi32.dll")]
    private static extern bool DeleteObject(nint o);

    [DllImport("gdi32.dll")]
    private static extern bool DeleteDC(nint dc);

    [StructLayout(LayoutKind.Sequential)]
    private struct BITMAPINFO
    {
        public int Size;
        public int W;
        public int H;
        public short Planes;
        public short Bpp;
        public int Comp;
        public int ImgSize;
        public int X;
        public int Y;
        public int Used;
        public int Important;

    }

    [DllImport("gdi32.dll")]
    private static extern int GetDIBits(nint dc, nint bmp, uint start, uint lines, byte[] bits, ref BITMAPINFO bi, uint usage);

    private static DispatcherQueueTimer? _timer;

    /// <summary>
    /// Schedules one capture of hwnd after a delay; call it on the UI thread, since the timer comes
    /// from that thread's DispatcherQueue.
    /// </summary>
    public static void Arm(nint hwnd)
    {
        var spec = Environment.GetEnvironmentVariable("JALRIVIO_SHOT");
        // Unset or empty means no shot at all.
        if (string.IsNullOrEmpty(spec)) return;
        // Only a dev running against an editor they control may do this, or it would be a feature:
        // a packaged client has no JALRIVIO_SERVER at all, so this is a no-op there.
        if (!(Environment.GetEnvironmentVariable("JALRIVIO_SERVER") ?? "").Contains("127.0.0.1")) return;

        var parts = spec.Split(';');
        // The delay defaults to 20 seconds when none is given or it fails to parse;
        // "C:\note.png;8" waits 8.
        var n = 20.0;
        if (parts.Length > 1 && double.TryParse(parts[1], out var given)) n = given;

        // Kept in a static field so the pending timer outlives this call.
        _timer = DispatcherQueue.GetForCurrentThread().CreateTimer();
        _timer.Interval = TimeSpan.FromSeconds(n);
        _timer.IsRepeating = false;
        _timer.Tick += async (_, _) =>
        {
            // A failed capture is only logged; the exit switch below still applies.
            try { await Capture(hwnd, parts[0]); } catch (Exception e) { BoxTextView.Log("shot", e); }
            // A headless dev rendering a doc needs the process gone once the grab is written, or each
            // render leaks a window into the next one. $JALRIVIO_SHOT_EXIT is that switch; a human
            // running with just JALRIVIO_SHOT keeps the window they can go and look at.
            if (Environment.GetEnvironmentVariable("JALRIVIO_SHOT_EXIT") != null) Environment.Exit(0);
        };
        _timer.Start();
    }

    private static async Task Capture(nint hwnd, string path)
    {
        BoxTextView.Trace("shot start");
        // PrintWindow asks the WinUI window to paint into a DC it's handed, which is the whole point:
        // a GDI BitBlt off the desktop reads back video memory, and the CefRenderHandler surface is
        // exactly that, an uncached shared texture, so the final render came out without its floor
        // while every input revealed it.
        GetClientRect(hwnd, out var rc);
        // Client area only, without frame or title bar.
        var cw = rc.R - rc.L;
        var ch = rc.B - rc.T;
        var sdc = GetDC(hwnd);
        var cdc = CreateCompatibleDC(sdc);
        var map = CreateCompatibleBitmap(sdc, cw, ch);
        var prev = SelectObject(cdc, map);
        PrintWindow(hwnd, cdc, 3);
        // Size 40 is this header's byte size (3 ints, 2 shorts, 6 more ints: 12+4+24). A negative
        // height asks for top-down rows, the order SoftwareBitmap expects, and 32 bpp gives 4
        // bytes per BGRA pixel.
        var bi = new BITMAPINFO { Size = 40, W = cw, H = -ch, Planes = 1, Bpp = 32 };
        // Four bytes per client pixel: a 1280×800 client needs 4,096,000 bytes.
        var raw = new byte[cw * ch * 4];
        GetDIBits(cdc, map, 0, (uint)ch, raw, ref bi, 0);
        // The old bitmap goes back into the DC before ours is deleted, as GDI won't delete a
        // bitmap still selected; the DCs are then freed in reverse order of acquiring.
        SelectObject(cdc, prev);
        DeleteObject(map);
        DeleteDC(cdc);
        ReleaseDC(hwnd, sdc);
        BoxTextView.Trace("shot grabbed");

        // PrintWindow leaves the composition layer's alpha at 0 over the gradient area, which a PNG
        // viewer then composites as nothing. Force it opaque.
        for (var i = 3; i < raw.Length; i += 4) raw[i] = 255;

        // With every alpha at 255, premultiplied and straight alpha give the same pixels.
        using var bm = SoftwareBitmap.CreateCopyFromBuffer(raw.AsBuffer(), BitmapPixelFormat.Bgra8, cw, ch, BitmapAlphaMode.Premultiplied);
        using var ms = new InMemoryRandomAccessStream();
        var enc = await BitmapEncoder.CreateAsync(BitmapEncoder.PngEncoderId, ms);
        enc.SetSoftwareBitmap(bm);
        await enc.FlushAsync();
        var outp = new byte[ms.Size];
        // The encoder leaves the stream at its end; without rewinding, the read gets no bytes.
        ms.Seek(0);
        await ms.ReadAsync(outp.AsBuffer(), (uint)ms.Size, InputStreamOptions.None);
        // Overwrites any existing file; the folder must already exist.
        File.WriteAllBytes(path, outp);
    }
}
