using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;

namespace Jalrivio.Windows.Views;

/// <summary>
/// Turns the rendered pages into a real print job. WinUI 3 has no generic printing API, so the
/// pages are snapshotted off the visual tree and handed to the Windows print subsystem.
/// </summary>
internal static class PagePrint
{
    /// <summary>
    /// One flag shared by printing, export and view printing. A call made while another is running
    /// returns without doing anything.
    /// </summary>
    private static bool _busy;

    private static string TestPath
    {
        get
        {
            // Test builds must never open the spooler.
            string? env = Environment.GetEnvironmentVariable("JALRIVIO_SOURCE");
            // The test path applies only when the source is "offline", compared
            // case-insensitively. Otherwise it is null even when a test file is named.
            if (env == null || !env.Equals("offline", StringComparison.OrdinalIgnoreCase))
                return null;
            string? p = Environment.GetEnvironmentVariable("JALRIVIO_TEST_PRINT");
            // An empty value counts as unset.
            return p is { Length: > 0 } ? p : null;
        }
    }

    /// <summary>The physical paper for the region, in points and in virtual pixels.</summary>
    private static (double W, double H, double Pw, double Ph) Paper()
    {
        var (pw, ph) = Text.PdfWriter.PaperFor(System.Globalization.RegionInfo.CurrentRegion.IsMetric);
        // The conversion is 96 pixels per 72 points, so 72 points become 96 pixels.
        return (pw, ph, pw * 96.0 / 72.0, ph * 96.0 / 72.0);
    }

    /// <summary>
    /// Renders the job's pages. A lost device gets one retry on the shared device, instead of
    /// failing forever after a driver reset.
    /// </summary>
    private static async Task<List<Controls.PrintRender.SheetImage>?> RenderAsync(ShellHost host, Text.PrintJob job)
    {
        var (pw, ph, w, h) = Paper();
        for (int attempt = 0; attempt < 2; attempt++)
        {
            try
            {
                var sheets = await Controls.PrintRender.RenderAsync(job, host.Source, w, h, 2.0);
                // Null means the user has already been told why, so callers just stop.
                if (sheets.Count == 0) { host.Toast("There is nothing to print yet", true); return null; }
                return sheets;
            }
            catch (Exception ex) when (attempt == 0 && Microsoft.Graphics.Canvas.CanvasDevice.GetSharedDevice().IsDeviceLost(ex.HResult))
            {
                continue;
            }
            catch (Exception ex)
            {
                host.Toast("Couldn't prepare the pages. " + ex.Message, true);
                return null;
            }
        }
        // The retry runs only once, so the second attempt always returns from inside the loop.
        return null;
    }

    /// <summary>
    /// Assembles the rendered pages into one PDF at the region's paper size.
    /// </summary>
    private static byte[] Pdf(Text.PrintJob job, List<Controls.PrintRender.SheetImage> sheets)
    {
        var (pw, ph, _, _) = Paper();
        return Text.PdfWriter.Build(job.Name,
            sheets.Select(s => new Text.PdfSheet(s.Jpeg, s.PixelWidth, s.PixelHeight)).ToList(), pw, ph);
    }

    /// <summary>
    /// Prefers the PDF as real text — readable and searchable at any zoom. When the text engine
    /// yields nothing, falls back to the image compositor rather than handing the user a blank document.
    /// </summary>
    private static async Task<(byte[] Pdf, string Engine)?> PdfBytesAsync(ShellHost host, Text.PrintJob job)
    {
        // Automated only: a test env var must never switch the engine for a real print.
        string? mode = Environment.GetEnvironmentVariable("JALRIVIO_SOURCE");
        // In offline mode the text engine is skipped unless the test flag is exactly "1". Outside
        // offline mode it is always tried first.
        byte[]? text = mode != null && mode.Equals("offline", StringComparison.OrdinalIgnoreCase)
            && Environment.GetEnvironmentVariable("JALRIVIO_TEST_TEXTPDF") != "1"
            ? null : await TextPdf.BuildAsync(host, job, System.Globalization.RegionInfo.CurrentRegion.IsMetric);
        if (text != null) return (text, "text");
        var sheets = await RenderAsync(host, job);
        return sheets == null ? null : (Pdf(job, sheets), "image");
    }

    /// <summary>
    /// Prints through the Windows spooler so every printer that Windows can see appears, with real
    /// driver capabilities. The pages are rendered first, so the dialog shows instantly.
    /// </summary>
    public static async Task PrintAsync(ShellHost host, Text.PrintJob job)
    {
        if (_busy) return;
        _busy = true;
        global::Windows.Graphics.Printing.PrintManager? printManager = null;
        global::Windows.Foundation.TypedEventHandler<global::Windows.Graphics.Printing.PrintManager, global::Windows.Graphics.Printing.PrintTaskRequestedEventArgs>? handler = null;
        try
        {
            // A true result means the text route handled the whole print. Returning here still
            // runs the finally block, which clears the busy flag.
            if (TestPath == null && await TextPdf.ShowPrintDialogAsync(host, job)) return;

            var sheets = await RenderAsync(host, job);
            if (sheets == null) return;

            string? test = TestPath;
            if (test != null)
            {
                // Without the text flag, the test PDF is built from the sheets already rendered.
                // The sheet count in the readout always comes from that image render.
                var made = Environment.GetEnvironmentVariable("JALRIVIO_TEST_TEXTPDF") == "1"
                    ? await PdfBytesAsync(host, job) : null;
                await File.WriteAllBytesAsync(test, made?.Pdf ?? Pdf(job, sheets));
                await File.WriteAllTextAsync(test + ".txt",
                    Text.PrintReadout.Of(job) + "sheets=" + sheets.Count
                    + "\nengine=" + (made?.Engine ?? "image") + "\n");
                host.Toast("Printed " + sheets.Count + (sheets.Count == 1 ? " sheet" : " sheets") + " to a test file");
                return;
            }

            var win = MainWindow.Instance;
            if (win == null) return;
            nint hwnd = WinRT.Interop.WindowNative.GetWindowHandle(win);

            // Every JPEG is decoded before the dialog opens, so Paginate can build its pages
            // synchronously from ready bitmaps.
            var images = new List<Microsoft.UI.Xaml.Media.Imaging.BitmapImage>();
            foreach (var s in sheets)
            {
                using var ras = new global::Windows.Storage.Streams.InMemoryRandomAccessStream();
                using (var dw = new global::Windows.Storage.Streams.DataWriter(ras))
                {
                    dw.WriteBytes(s.Jpeg);
                    await dw.StoreAsync();
                    // Detaching keeps the stream open when the writer is disposed, because it is
                    // still read below.
                    dw.DetachStream();
                }
                // Writing leaves the position at the end, so it is rewound before the bitmap
                // decodes it.
                ras.Seek(0);
                var bmp = new Microsoft.UI.Xaml.Media.Imaging.BitmapImage();
                await bmp.SetSourceAsync(ras);
                images.Add(bmp);
            }

            var doc = new Microsoft.UI.Xaml.Printing.PrintDocument();
            var pages = new List<Microsoft.UI.Xaml.UIElement>();
            doc.Paginate += (_, e) =>
            {
                // One XAML sheet per prepared sheet, scaled to fit the printable area.
                pages.Clear();
                // Only the first page's description is read, and its printable area sizes every
                // sheet.
                var description = e.PrintTaskOptions.GetPageDescription(0);
                double pw = description.ImageableRect.Width, ph = description.ImageableRect.Height;
                foreach (var bmp in images)
                    pages.Add(new Microsoft.UI.Xaml.Controls.Grid
                    {
                        Width = pw,
                        Height = ph,
                        Background = new Microsoft.UI.Xaml.Media.SolidColorBrush(
                            global::Windows.UI.Color.FromArgb(255, 255, 255, 255)),
                        Children =
                        {
                            new Microsoft.UI.Xaml.Controls.Image
                            {
                                Source = bmp,
                                Stretch = Microsoft.UI.Xaml.Media.Stretch.Uniform,
                                Width = pw,
                                Height = ph,
                            },
                        },
                    });
                doc.SetPreviewPageCount(pages.Count, Microsoft.UI.Xaml.Printing.PreviewPageCountType.Final);
            };
            // Preview page numbers start at 1. The clamp keeps the index inside the list.
            doc.GetPreviewPage += (_, e) => doc.SetPreviewPage(e.PageNumber, pages[Math.Clamp(e.PageNumber - 1, 0, pages.Count - 1)]);
            doc.AddPages += (_, _) =>
            {
                foreach (var p in pages) doc.AddPage(p);
                // This signals that every page has been added, once the full list has gone in.
                doc.AddPagesComplete();
            };

            printManager = global::Windows.Graphics.Printing.PrintManagerInterop.GetForWindow(hwnd);
            string name = Text.PrintRules.JobName(job.Name);
            handler = (_, e) =>
                e.Request.CreatePrintTask(name,
                    r => r.SetSource(doc.DocumentSource));
            printManager.PrintTaskRequested += handler;
            await global::Windows.Graphics.Printing.PrintManagerInterop.ShowPrintUIForWindowAsync(hwnd);
        }
        catch (Exception ex) { host.Toast("Couldn't open printing. " + ex.Message, true); }
        finally
        {
            // The handler is attached on every call and detached here, so later calls on the same
            // window don't add more handlers.
            if (printManager != null && handler != null) printManager.PrintTaskRequested -= handler;
            _busy = false;
        }
    }

    /// <summary>
    /// Saves the job as one PDF, independent of any printer. Guarded by the same busy lock as
    /// every print route.
    /// </summary>
    public static async Task ExportPdfAsync(ShellHost host, Text.PrintJob job)
    {
        if (_busy) return;
        _busy = true;
        try
        {
            var made = await PdfBytesAsync(host, job);
            if (made == null) return;
            string name = Text.PrintRules.JobName(job.Name) + ".pdf";
            if (await Controls.MediaPicker.SaveAsync(name, made.Value.Pdf))
                host.Toast("Exported " + name);
        }
        catch (Exception ex) { host.Toast("Couldn't export the PDF. " + ex.Message, true); }
        finally { _busy = false; }
    }

    /// <summary>
    /// Prints a single view through the same Windows spooler path as everything else, scaled to
    /// fit. The content is snapshotted first, so the live view is never reparented into the
    /// printed page.
    /// </summary>
    public static async Task ShowViewAsync(ShellHost host, FrameworkElement content, string title, Brush paper)
    {
        if (_busy) return;
        _busy = true;
        global::Windows.Graphics.Printing.PrintManager? printManager = null;
        global::Windows.Foundation.TypedEventHandler<global::Windows.Graphics.Printing.PrintManager, global::Windows.Graphics.Printing.PrintTaskRequestedEventArgs>? handler = null;
        try
        {
            var win = MainWindow.Instance;
            if (win == null) return;
            nint hwnd = WinRT.Interop.WindowNative.GetWindowHandle(win);

            double cw = content.ActualWidth, ch = content.ActualHeight;
            // A view that hasn't been laid out, or is collapsed, has no size to scale.
            if (cw <= 0 || ch <= 0) { host.Toast("There is nothing to print yet", true); return; }
            // The spooler is unreachable from the tests, so a test build runs one view through the
            // scale-to-fit decision and records how many sheets would be printed.
            string? test = TestPath;
            if (test != null)
            {
                var (_, _, w, h) = Paper();
                // The test layout uses the region's paper size less fixed amounts, because no
                // printer's printable area is available.
                var (_, count) = Text.PrintRules.Layout(cw, ch, w - 120.94, h - 60.47 - 68.03);
                await File.WriteAllTextAsync(test + ".txt",
                    "job=" + title + ";view=1\nsheets=" + count + "\n");
                host.Toast("Printed " + count + (count == 1 ? " sheet" : " sheets") + " to a test file");
                return;
            }

            var bitmap = new Microsoft.UI.Xaml.Media.Imaging.RenderTargetBitmap();
            // One snapshot at the view's current size is shared by every sheet.
            await bitmap.RenderAsync(content);

            var doc = new Microsoft.UI.Xaml.Printing.PrintDocument();
            var sheets = new List<Microsoft.UI.Xaml.UIElement>();
            doc.Paginate += (_, e) =>
            {
                sheets.Clear();
                var d = e.PrintTaskOptions.GetPageDescription(0);
                double pw = d.ImageableRect.Width, ph = d.ImageableRect.Height;
                // Layout gives one scale for both axes and a sheet count. Each sheet holds the
                // whole scaled snapshot, shifted up by i sheet heights, so with ph = 1000 the
                // third sheet (i = 2) shows rows 2000 to 3000 of the scaled image.
                var (scale, pages) = Text.PrintRules.Layout(cw, ch, pw, ph);
                for (int i = 0; i < pages; i++)
                {
                    // One virtual page is the paper, clipped. Each page shows the next band of the
                    // single snapshot, which is why continuous subjects flow across sheets.
                    var sheet = new Microsoft.UI.Xaml.Controls.Grid
                    {
                        Width = pw,
                        Height = ph,
                        Background = paper,
                        Clip = new Microsoft.UI.Xaml.Media.RectangleGeometry
                        {
                            Rect = new global::Windows.Foundation.Rect(0, 0, pw, ph),
                        },
                    };
                    sheet.Children.Add(new Microsoft.UI.Xaml.Controls.Image
                    {
                        Source = bitmap,
                        Stretch = Microsoft.UI.Xaml.Media.Stretch.Fill,
                        Width = cw * scale,
                        Height = ch * scale,
                        HorizontalAlignment = HorizontalAlignment.Left,
                        VerticalAlignment = VerticalAlignment.Top,
                        Margin = new Thickness(0, -i * ph, 0, 0),
                    });
                    sheets.Add(sheet);
                }
                doc.SetPreviewPageCount(sheets.Count, Microsoft.UI.Xaml.Printing.PreviewPageCountType.Final);
            };
            doc.GetPreviewPage += (_, e) => doc.SetPreviewPage(e.PageNumber, sheets[Math.Clamp(e.PageNumber - 1, 0, sheets.Count - 1)]);
            doc.AddPages += (_, _) =>
            {
                foreach (var p in sheets) doc.AddPage(p);
                doc.AddPagesComplete();
            };

            printManager = global::Windows.Graphics.Printing.PrintManagerInterop.GetForWindow(hwnd);
            string job = Text.PrintRules.JobName(title);
            handler = (_, e) => e.Request.CreatePrintTask(job, r => r.SetSource(doc.DocumentSource));
            printManager.PrintTaskRequested += handler;
            await global::Windows.Graphics.Printing.PrintManagerInterop.ShowPrintUIForWindowAsync(hwnd);
        }
        catch (Exception ex) { host.Toast("Couldn't open printing. " + ex.Message, true); }
        finally
        {
            if (printManager != null && handler != null) printManager.PrintTaskRequested -= handler;
            _busy = false;
        }
    }
}
