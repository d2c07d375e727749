using System;
using System.Threading.Tasks;
using Windows.ApplicationModel.DataTransfer;

namespace Jalrivio.Windows.Controls
{
    /// <summary>
    /// System-clipboard mirror of the in-app box copy. We publish our own
    /// flavour ("JalrivioBoxes") plus a plain-text summary; the last copied
    /// value is also kept in memory for when the system clipboard fails.
    /// </summary>
    internal static class BoxClipboard
    {
        private static string? _app; // fallback when the system clipboard API balks

        public static string? Last => _app;

        public static void Set(string clipJson)
        {
            // Stored before touching the system clipboard, so a throw below still leaves this copy
            // for paste.
            _app = clipJson;
            try
            {
                var pkg = new DataPackage { RequestedOperation = DataPackageOperation.Copy };
                pkg.SetText(Text.BoxClipboardRules.PlainText(clipJson));
                pkg.SetData("JalrivioBoxes", clipJson);
                Clipboard.SetContent(pkg);
                // Flush keeps the package on the clipboard after the app closes.
                Clipboard.Flush();
            }
            catch
            {
                /* in-app fallback holds */
            }
        }

        public static async Task<string?> GetAsync()
        {
            string? fromData = null, fromText = null;
            try
            {
                var view = Clipboard.GetContent();
                if (view.Contains("JalrivioBoxes"))
                    fromData = (await view.GetDataAsync("JalrivioBoxes")) as string;
                if (view.Contains(StandardDataFormats.Text))
                    fromText = await view.GetTextAsync();
            }
            catch
            {
                // If reading fails, fall back to the in-memory copy only when IsClip accepts it.
                return Text.BoxClipboardRules.IsClip(_app) ? _app : null;
            }
            return Text.BoxClipboardRules.Choose(fromData, fromText, _app);
        }
    }
}
