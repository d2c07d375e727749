/*
 * Show builds a card that previews an item shared into the app and offers Add as task, Save as
 * note or Cancel, then shows it in the host's overlay. Each save button records its choice in
 * picked and closes the layer; the layer's closed callback then passes picked to done. Cancel or a
 * scrim click close without setting picked, so done receives null.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Views;

// Something another app shared with Jalrivio. Closing without a choice
// reports none, so dismissing saves nothing.
internal static class ShareDialog
{
    public static void Show(ShellHost host, SharedItem item, Action<ShareChoice?> done)
    {
        var o = host.Overlay;
        // Shared by the button handlers and the closed callback; it stays null unless a save
        // button sets it before the layer closes.
        ShareChoice? picked = null;
        Brush B(string k) => ThemeBrushes.Get(k, o);
        bool canSave = ShareRules.CanSave(item);
        var body = new StackPanel { Spacing = 12 };
        AutomationProperties.SetAutomationId(body, "share-dialog");
        AutomationProperties.SetName(body, "Share to Jalrivio");
        body.Children.Add(Ui.Text("Jalrivio", 16, B("Text"), 650));
        // The preview is capped at eight wrapped lines with an ellipsis, so long shared text
        // cannot stretch the card.
        var preview = Ui.Text(ShareRules.Preview(item), 14, B("Text")).With(t =>
        {
            t.TextWrapping = TextWrapping.Wrap;
            t.TextTrimming = TextTrimming.CharacterEllipsis;
            t.MaxLines = 8;
        });
        AutomationProperties.SetAutomationId(preview, "share-preview");
        body.Children.Add(new Border
        {
            Background = B("BgSubtle"),
            CornerRadius = new CornerRadius(10),
            Padding = new Thickness(12),
            Child = preview,
        });
        Button task = Dialogs.Btn(o, "Add as task", primary: true, id: "share-task");
        Button note = Dialogs.Btn(o, "Save as note", id: "share-note");
        Button cancel = Dialogs.Btn(o, "Cancel", id: "share-cancel");
        // Both save choices are off unless the item can be saved.
        task.IsEnabled = note.IsEnabled = canSave;
        task.HorizontalAlignment = note.HorizontalAlignment = HorizontalAlignment.Stretch;
        body.Children.Add(task);
        body.Children.Add(note);
        body.Children.Add(cancel);
        // closeOnScrim lets a click outside the card dismiss it, which reports null like Cancel.
        OverlayHost.Layer layer = o.Show(
          Dialogs.Card(o, 400, body), HorizontalAlignment.Center, VerticalAlignment.Top,
          new Thickness(0, 140, 0, 0), closeOnScrim: true,
          closed: () => done(picked));
        // Handlers are attached after Show because they need the layer to close, and picked is set
        // before Close so the closed callback sees the choice.
        task.Click += (_, _) => { picked = ShareChoice.Task; layer.Close(); };
        note.Click += (_, _) => { picked = ShareChoice.Note; layer.Close(); };
        cancel.Click += (_, _) => layer.Close();
        // Keyboard starts on the first save choice, or on Cancel when
        // nothing can be saved.
        task.Loaded += (_, _) => (canSave ? (Control)task : cancel).Focus(FocusState.Programmatic);
    }
}
