using System.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.Web.WebView2.Core;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Text;
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Views;

/// <summary>Text page -> PDF or the system print dialog.
///
/// PrintHtmlDoc builds print HTML (pictures embedded as data URIs); an off-screen WebView2
/// loads it and either prints it to a PDF file or opens the print dialog.</summary>
internal static class TextPdf
{
    /// <summary>Paper size in inches: A4 for metric, otherwise US Letter.</summary>
    private static (double W, double H) PaperInches(bool metric) => metric ? (595.28 / 72, 841.89 / 72) : (8.5, 11.0);

    /// <summary>Returns the PDF bytes, or null when it didn't run - the caller falls back.</summary>
    public static async Task<byte[]?> BuildAsync(ShellHost host, PrintJob job, bool metric)
    {
        if (PrintHtmlDoc.NeedsPictures(job)) return null;
        string? htmlPath = null, pdfPath = null;
        var view = default(Microsoft.UI.Xaml.Controls.WebView2);
        Panel? panel = null;
        try
        {
            // Pictures go into the HTML as data URIs.
            var uris = await PrintRender.ImageDataUrisAsync(job, host.Source);
            var html = PrintHtmlDoc.Build(job, src => uris.GetValueOrDefault(src));
            // One id for both files pairs the HTML with its PDF. The "jalrivio-print-" prefix is
            // what SweepStale matches.
            var id = Guid.NewGuid().ToString("N");
            htmlPath = Path.Combine(Path.GetTempPath(), "jalrivio-print-" + id + ".html");
            pdfPath = Path.Combine(Path.GetTempPath(), "jalrivio-print-" + id + ".pdf");
            await File.WriteAllTextAsync(htmlPath, html, new UTF8Encoding(false));
            if (host.Overlay.Parent is not Panel p) return null;
            panel = p;
            // Keep WebView2's user data under the app's settings folder.
            if (Environment.GetEnvironmentVariable("WEBVIEW2_USER_DATA_FOLDER") == null)
                Environment.SetEnvironmentVariable("WEBVIEW2_USER_DATA_FOLDER",
                    Path.Combine(AppSettings.Folder, "WebView2"));
            // A 2x2, near-transparent, non-hit-testable view sits in the layout without being seen
            // or taking clicks.
            view = new Microsoft.UI.Xaml.Controls.WebView2
            { Width = 2, Height = 2, HorizontalAlignment = HorizontalAlignment.Left,
              VerticalAlignment = VerticalAlignment.Top, IsHitTestVisible = false, Opacity = .01 };
            panel.Children.Add(view);
            // A timeout throws TimeoutException, which the catch turns into null.
            await view.EnsureCoreWebView2Async().AsTask().WaitAsync(TimeSpan.FromSeconds(30));
            var core = view.CoreWebView2!;
            var loaded = new TaskCompletionSource<bool>();
            // TrySetResult, because NavigationCompleted can fire again after the task is already
            // set.
            core.NavigationCompleted += (_, e) => loaded.TrySetResult(e.IsSuccess);
            core.Navigate(new Uri(htmlPath).AbsoluteUri);
            if (!await loaded.Task.WaitAsync(TimeSpan.FromSeconds(30))) return null;
            // A4 is 595.28 × 841.89 points, which is about 8.27 × 11.69 in.
            var paper = PaperInches(metric);
            var settings = core.Environment.CreatePrintSettings();
            settings.PageWidth = paper.W; settings.PageHeight = paper.H;
            // Margins in inches: 16mm / 25.4 is about 0.63 in, and the 18mm bottom is about 0.71
            // in.
            settings.MarginLeft = settings.MarginRight = settings.MarginTop = 16 / 25.4;
            settings.MarginBottom = 18 / 25.4;
            settings.ShouldPrintBackgrounds = true;
            settings.ShouldPrintHeaderAndFooter = false;
            if (!await core.PrintToPdfAsync(pdfPath, settings).AsTask().WaitAsync(TimeSpan.FromSeconds(60)))
                return null;
            var bytes = await File.ReadAllBytesAsync(pdfPath);
            // Output of 200 bytes or fewer is treated as a failed print.
            return bytes.Length > 200 ? bytes : null;
        }
        catch (Exception ex) { BoxTextView.Log("text pdf", ex); return null; }
        finally
        {
            // Runs on every outcome. Each cleanup has its own try so one failure doesn't skip the
            // rest. Paths still null are skipped.
            try { if (view != null) { panel?.Children.Remove(view); view.Close(); } }
            catch (Exception) { }
            foreach (var f in new[] { htmlPath, pdfPath })
                try { if (f != null) File.Delete(f); }
                catch (Exception) { }
        }
    }

    /// <summary>Closes the parked print-dialog view and deletes its HTML.</summary>
    public static void DeleteTemp() => CleanDialog();

    /// <summary>Deletes leftover print HTML files in the temp folder once they are stale.</summary>
    public static void SweepStale()
    {
        try
        {
            var now = DateTime.UtcNow;
            // Only HTML is swept, since BuildAsync deletes its PDFs itself. PrintTempRules decides
            // staleness from the name and write time.
            foreach (var f in Directory.EnumerateFiles(Path.GetTempPath(), "jalrivio-print-*.html"))
                try { if (PrintTempRules.IsStale(Path.GetFileName(f), File.GetLastWriteTimeUtc(f), now)) File.Delete(f); }
                catch (Exception) { }
        }
        catch (Exception) { }
    }

    // The print-dialog view stays parked until the next print or DeleteTemp.
    private static Microsoft.UI.Xaml.Controls.WebView2? _dialogView;
    private static Microsoft.UI.Xaml.Controls.Panel? _dialogPanel;
    private static string? _dialogHtml;

    private static void CleanDialog()
    {
        try { if (_dialogView != null) { _dialogPanel?.Children.Remove(_dialogView); _dialogView.Close(); } }
        catch (Exception) { }
        try { if (_dialogHtml != null) File.Delete(_dialogHtml); }
        catch (Exception) { }
        // Cleared so a repeat call does nothing.
        _dialogView = null; _dialogPanel = null; _dialogHtml = null;
    }

    /// <summary>Print the page through WebView2 with the system dialog. No PDF.
    /// Returns true when the dialog was shown.</summary>
    public static async Task<bool> ShowPrintDialogAsync(ShellHost host, PrintJob job)
    {
        if (PrintHtmlDoc.NeedsPictures(job)) return false;
        // Only one parked dialog view exists at a time. The previous one is closed and its HTML
        // deleted first.
        CleanDialog();
        try
        {
            var uris = await PrintRender.ImageDataUrisAsync(job, host.Source);
            var html = PrintHtmlDoc.Build(job, src => uris.GetValueOrDefault(src));
            // Margins are injected by replacing this exact CSS rule. If the rule isn't in the
            // HTML, Replace returns the same string and printing is abandoned. 16mm 16mm 18mm
            // matches the PDF margins.
            var withMargins = html.Replace("@page { margin: 0 }", "@page { margin: 16mm 16mm 18mm }");
            if (withMargins == html) return false;
            _dialogHtml = Path.Combine(Path.GetTempPath(), "jalrivio-print-" + Guid.NewGuid().ToString("N") + ".html");
            await File.WriteAllTextAsync(_dialogHtml, withMargins, new UTF8Encoding(false));
            if (host.Overlay.Parent is not Panel panel) { CleanDialog(); return false; }
            if (Environment.GetEnvironmentVariable("WEBVIEW2_USER_DATA_FOLDER") == null)
                Environment.SetEnvironmentVariable("WEBVIEW2_USER_DATA_FOLDER",
                    Path.Combine(AppSettings.Folder, "WebView2"));
            // Set before the view is added so CleanDialog can detach it on any later failure.
            _dialogPanel = panel;
            _dialogView = new Microsoft.UI.Xaml.Controls.WebView2
            { Width = 2, Height = 2, HorizontalAlignment = HorizontalAlignment.Left,
              VerticalAlignment = VerticalAlignment.Top, IsHitTestVisible = false, Opacity = .01 };
            panel.Children.Add(_dialogView);
            await _dialogView.EnsureCoreWebView2Async().AsTask().WaitAsync(TimeSpan.FromSeconds(30));
            var core = _dialogView.CoreWebView2!;
            var loaded = new TaskCompletionSource<bool>();
            core.NavigationCompleted += (_, e) => loaded.TrySetResult(e.IsSuccess);
            core.Navigate(new Uri(_dialogHtml).AbsoluteUri);
            if (!await loaded.Task.WaitAsync(TimeSpan.FromSeconds(30))) { CleanDialog(); return false; }
            // The view and HTML are left parked for the open dialog. They are cleaned at the next
            // print or DeleteTemp.
            core.ShowPrintUI(CoreWebView2PrintDialogKind.System);
            return true;
        }
        catch (Exception ex) { BoxTextView.Log("text print dialog", ex); CleanDialog(); return false; }
    }
}
