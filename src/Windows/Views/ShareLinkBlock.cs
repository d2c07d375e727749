/*
 * Builds a panel showing a page's public share link. Its state is kept in local variables that
 * nested functions capture: the url, whether the first load has finished, whether a create is
 * running, and the last error. Render clears all children and rebuilds them from that state.
 * Loading, creating and turning off each update those variables and then call Render again. Load
 * starts once, after the first Render, so the block appears at once in a loading state and fills
 * in when the source answers.
 */
using System;
using System.Threading.Tasks;
using System.Text.Json;
using Microsoft.UI.Dispatching;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.Windows.AppLifecycle;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using ApplicationTheme = Microsoft.UI.Xaml.ApplicationTheme;

namespace Jalrivio.Windows.Views;

// The page-level entry into the public link. Off, a button creates the link; on, it is shown and
// can be copied, opened or, after a confirm, turned off.
static class ShareLinkBlock
{
    public static UIElement Build(ShellHost h, string pageId)
    {
        var o = h.Overlay;
        var src = h.Source;
        var box = new StackPanel { Spacing = 8, Padding = new Thickness(12), Margin = new Thickness(0, 6, 0, 0) };
        var outer = new Border
        {
            Background = B("BgSubtle"), BorderBrush = B("Border"), BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(10), Child = box
        };
        AutomationProperties.SetAutomationId(box, "share-link-block");
        AutomationProperties.SetName(box, "Anyone with the link can view");

        // These four variables are the block's whole state. A null url after loading means the
        // link is off, and error holds the last failed call's text, which shows under whatever
        // state is current.
        string? url = null;
        var loaded = false;
        var busy = false;
        string? error = null;

        Brush B(string k) => ThemeBrushes.Get(k, o);
        void Render()
        {
            box.Children.Clear();
            // Item status gives UI automation one of three strings: link=loading until Load
            // finishes, then link=off or link=on depending on url.
            AutomationProperties.SetItemStatus(box, loaded ? (url == null ? "link=off" : "link=on") : "link=loading");
            var head = new Grid { ColumnSpacing = 8 };
            head.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            head.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            head.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            head.Children.Add(new Icon("globe", 16, B("Text2")) { VerticalAlignment = VerticalAlignment.Top });
            var hl = Ui.Text("Anyone with the link can view", 13.5, B("Text"), 600);
            Grid.SetColumn(hl, 1);
            head.Children.Add(hl);
            // The create button appears only after loading finishes and no link exists, so it
            // can't be pressed while the first lookup is still running.
            if (loaded && url == null)
            {
                var create = Dialogs.Btn(o, busy ? "Creating…" : "Create link", true, false, "share-link-create");
                create.IsEnabled = !busy;
                // Setting busy and calling Render before the await swaps in a disabled "Creating…"
                // button, which blocks a second click. The second Render then shows either the new
                // url or the error, with an enabled create button again.
                create.Click += async (_, _) => { busy = true; error = null; Render(); var res = await src.CreateShareLink(pageId); busy = false; if (res.Ok) url = res.Value; else error = res.Error; Render(); };
                Grid.SetColumn(create, 2);
                head.Children.Add(create);
            }
            box.Children.Add(head);

            if (!loaded)
            {
                box.Children.Add(Ui.Text("Loading…", 12.5, B("TextMuted")));
            }
            else if (url == null)
            {
                box.Children.Add(Ui.Text("The link is off. Create one to share this page with people outside the workspace, read-only.", 12.5, B("TextMuted")).With(t =>
                {
                    t.TextWrapping = TextWrapping.Wrap;
                    t.TextTrimming = TextTrimming.None;
                }));
            }
            else
            {
                var tb = Ui.Text(url, 12, B("Text2"));
                tb.FontFamily = Ui.Mono;
                tb.IsTextSelectionEnabled = true;
                tb.TextWrapping = TextWrapping.Wrap;
                tb.TextTrimming = TextTrimming.None;
                AutomationProperties.SetAutomationId(tb, "share-link-url");
                AutomationProperties.SetName(tb, url);
                box.Children.Add(new Border
                {
                    Background = B("Bg"), BorderBrush = B("Border"), BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(8),
                    Padding = new Thickness(10, 8, 10, 8), Child = tb
                });
                var acts = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
                var copyBtn = SmallBtn("copy", "Copy link", "share-link-copy");
                // The handler replaces this button's label with a check and "Copied". The next
                // Render rebuilds the button with its original label.
                copyBtn.Click += (_, _) => { try { var p = new global::Windows.ApplicationModel.DataTransfer.DataPackage(); p.SetText(url); global::Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(p); } catch { } copyBtn.Content = LinkRow("check", "Copied"); };
                var open = SmallBtn("external-link", "Open", "share-link-open");
                open.Click += async (_, _) => { try { await global::Windows.System.Launcher.LaunchUriAsync(new Uri(url)); } catch { } };
                var off = SmallBtn("link-2-off", "Turn off", "share-link-off");
                // The confirm callback returns the error text when the delete fails, leaving url
                // and the view unchanged. On success it returns null after clearing the link,
                // re-rendering to the off state and showing a toast.
                off.Click += (_, _) => Dialogs.Confirm(o, "Turn off the link?", "Anyone who has the link loses access at once. Turning it on again makes a new link.", "Turn off", true, async () =>
                {
                    var res = await src.DeleteShareLink(pageId);
                    if (!res.Ok) return res.Error;
                    url = null; error = null; Render(); h.Toast("Link turned off");
                    return null;
                });
                acts.Children.Add(copyBtn);
                acts.Children.Add(open);
                acts.Children.Add(off);
                box.Children.Add(acts);
            }
            // The error goes below the state-specific content. For example, a failed load leaves
            // url null and loaded true, so the block shows the off message, the create button and
            // this error.
            if (error != null)
            {
                box.Children.Add(Ui.Text(error, 12.5, B("Danger")).With(t => { t.TextWrapping = TextWrapping.Wrap; t.TextTrimming = TextTrimming.None; AutomationProperties.SetAutomationId(t, "share-link-error"); AutomationProperties.SetName(t, error); }));
            }
        }
        // SmallBtn uses this for every button's content, and the copy handler uses it for its
        // "Copied" label.
        StackPanel LinkRow(string icon, string text) => new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4, Children = { new Icon(icon, 14, B("Text")), Ui.Text(text, 12.5, B("Text"), 500) } };
        Button SmallBtn(string icon, string text, string id)
        {
            var b = new Button { Style = Ui.Style("GhostButtonStyle"), Height = 28, Padding = new Thickness(8, 0, 8, 0), CornerRadius = new CornerRadius(6), BorderBrush = B("Border"), BorderThickness = new Thickness(1), Content = LinkRow(icon, text) };
            AutomationProperties.SetAutomationId(b, id);
            AutomationProperties.SetName(b, text);
            return b;
        }

        // Loading is marked done whether or not the call succeeded, so a failure falls into the
        // off state instead of staying on "Loading…".
        async Task Load()
        {
            var res = await src.LoadShareLink(pageId);
            loaded = true;
            if (res.Ok) url = res.Value; else error = res.Error;
            Render();
        }

        url = null; loaded = false; busy = false; error = null;
        Render();
        // Load is not awaited, so Build returns the border at once showing the loading state
        // rendered just above.
        _ = Load();
        return outer;
    }
}
