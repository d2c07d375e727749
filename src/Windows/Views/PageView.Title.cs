using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using Windows.System;

namespace Jalrivio.Windows.Views;

internal sealed partial class PageView
{
    /// <summary>
    /// The page's title over its boxes. Where the page may be renamed it is a frameless text box:
    /// Enter or leaving it saves a changed, non-blank title, and Esc puts the old one back.
    /// </summary>
    private FrameworkElement TitleHost(NotePage page)
    {
        var shown = page.Title.Length == 0 ? "Untitled" : page.Title;
        if (!page.CanEdit || !_source.CanEditTree || page.Trashed)
        {
            var text = Ui.Text(shown, 32, B("Text"), 700, lineHeight: 40);
            text.TextWrapping = TextWrapping.Wrap;
            text.TextTrimming = TextTrimming.None;
            AutomationProperties.SetAutomationId(text, "page-title");
            return text;
        }
        var box = new TextBox
        {
            Text = page.Title, PlaceholderText = "Untitled", FontSize = 32, FontFamily = Ui.Font,
            FontWeight = new global::Windows.UI.Text.FontWeight { Weight = 700 },
            Style = Ui.Style("PlainTextBoxStyle"), TextWrapping = TextWrapping.Wrap, Foreground = B("Text"),
        };
        AutomationProperties.SetAutomationId(box, "page-title");
        AutomationProperties.SetName(box, "Page title");
        var saved = page.Title;
        async void Save()
        {
            var name = box.Text.Trim();
            if (name.Length == 0) { box.Text = saved; return; }
            if (name == saved) return;
            saved = name;
            var r = await _source.Rename(ContentsKind.Page, page.Id, name);
            if (!r.Ok) { Host?.Toast(r.Error ?? "Couldn’t rename the page", true); box.Text = saved = page.Title; }
        }
        box.KeyDown += (_, e) =>
        {
            if (e.Key == VirtualKey.Enter) { e.Handled = true; Save(); Focus(FocusState.Programmatic); }
            else if (e.Key == VirtualKey.Escape) { e.Handled = true; box.Text = saved; Focus(FocusState.Programmatic); }
        };
        box.LostFocus += (_, _) => Save();
        return box;
    }

    /// <summary>Keys that reach the page itself: Escape drops every pick on the page. With a box
    /// selected and no text being edited, the box shortcuts (copy, cut, duplicate, paste, delete,
    /// deselect) and the arrow keys, which nudge the box (Shift: the fine step) and write the move
    /// once the keys rest.</summary>
    private void OnPageKey(object sender, KeyRoutedEventArgs e)
    {
        if (e.Key == VirtualKey.Escape && OrderedViews().Any(v => v.HasPicks))
        {
            ClearAllPicks(true);
            e.Handled = true;
            return;
        }
        if (BoxTextView.Focused is not null || _selectedBox is not { } field || !_frames.TryGetValue(field, out var f)) return;
        bool ctrl = Down(VirtualKey.Control), shift = Down(VirtualKey.Shift);
        var key = e.Key.ToString();
        if (BoxClipboardRules.KeyAction(key, ctrl, shift) is { } action)
        {
            e.Handled = true;
            if (action == "paste") _ = PasteAsync(null);
            else RunBoxAction(action);
            return;
        }
        if (ctrl || PageId is not { } pageId || SelectedId is not { } id || !f.CanDrag) return;
        // Repeated nudges start from the position still waiting to be written.
        var (x, y) = _nudgePending is (_, var pending, var px, var py) && pending == id ? (px, py) : (f.Box.X, f.Box.Y);
        if (BoxKeyRules.Nudge(x, y, key, shift, _rules != RuleLines.None) is not (var nx, var ny)) return;
        e.Handled = true;
        f.SetGeometry(nx, PageSettingsRules.BoxY(ny, _rules), BoxWidthOf(f.Box));
        QueueNudge(pageId, id, nx, ny);
    }
}
