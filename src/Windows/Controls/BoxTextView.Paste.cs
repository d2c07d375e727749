/*
 * Opens a line's media and pastes clipboard content into the editing session. Opening sends http
 * and https sources to the system launcher; any other source is downloaded through the source, and
 * the bytes go to MediaPicker under the line's name. Pasting tries clipboard media first.
 * Otherwise it gathers an HTML fragment and text, ends any open composition, hands both to the
 * session and re-renders.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.WindowsRuntime;
using Microsoft.Graphics.Canvas;
using Microsoft.Graphics.Canvas.Text;
using Microsoft.Graphics.Canvas.UI.Xaml;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Text;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;
using Windows.ApplicationModel.DataTransfer;
using Windows.Foundation;
using Windows.System;
using Windows.UI;

namespace Jalrivio.Windows.Controls;

internal sealed partial class BoxTextView : UserControl
{
    // Web links go to the browser; anything else is fetched from the source and handed to an app.
    private async Task OpenMediaAsync(int lineIndex)
    {
        var media = MediaAttrs(lineIndex);
        // A null tuple or an empty source means there is nothing to open.
        if (media is not { } m || m.Item1.Length == 0) return;
        var (src, name, _) = m;
        try
        {
            if (src.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || src.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                // If Openable yields null, nothing is launched and the method still returns
                // without downloading.
                var uri = Openable(src);
                if (uri != null) await Launcher.LaunchUriAsync(uri);
                return;
            }
            var got = await _source.DownloadFile(src);
            if (!got.Ok)
            {
                Tell(got.Error ?? $"Couldn't open “{name}”.", true);
                return;
            }
            // A name without an extension borrows the source's, so the file handed to MediaPicker
            // keeps a type.
            var file = MediaRules.ExtOf(name).Length == 0 ? name + MediaRules.ExtOf(src) : name;
            var opened = await MediaPicker.OpenAsync(file, got.Value.Bytes);
            Trace("opened " + opened);
        }
        catch (Exception e)
        {
            Log("open media", e);
            Tell($"Couldn't open “{name}”.", true);
        }
    }

    // Media on the clipboard wins; otherwise its HTML (unless plain) and its text go to the session.
    private async Task PasteAsync(bool plain)
    {
        if (!Interactive) return;
        try
        {
            var content = Clipboard.GetContent();
            if (await PasteMediaAsync(content)) return;
            var html = "";
            var text = "";
            // A plain paste skips HTML, so only text reaches the session.
            if (!plain && content.Contains(StandardDataFormats.Html))
                html = CfHtml.Fragment(await content.GetHtmlFormatAsync());
            if (content.Contains(StandardDataFormats.Text))
                text = await content.GetTextAsync();
            // Interactive is checked again because it can change while the clipboard reads are
            // awaited.
            if (!Interactive) return;
            if (html.Length == 0 && text.Length == 0) return;
            // An unfinished composition or marked text is committed, and IME state is cleared,
            // before Paste runs.
            if (_composing || _r?.View.Marked != null)
            {
                _session.FinishComposition();
                _composing = false;
                _ime.Clear();
            }
            _session.Paste(html, text);
            Render();
        }
        catch (Exception e)
        {
            // Paste failures are only logged; unlike the open path, the user is not told.
            Log("paste", e);
        }
    }

    private enum DecoKind
    {
        Callout,
        Quote,
        CodeBlock,
        Rule,
        Table,
        TableCell,
        Image,
        FileCard,
        ToggleArrow,
        Checkbox,
        Bullet,
        Marker,
        TaskGuide,
    }

    /// <summary>
    /// Sequential layout keeps X then Y as two ints for native interop.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    private struct POINT
    {
        public int X;
        public int Y;
    }
}
