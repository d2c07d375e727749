/*
 * Shows a template-picker card over the shell and runs a caller-supplied action on the chosen
 * template. Show creates a new page from the template and opens it, while ShowForPage applies the
 * template to an existing page. Both pass Open a callback that returns null on success, which
 * closes the card, or an error message, which keeps the card open and shows the message under the
 * list. Open first lists the built-in templates, then loads the section's templates and redraws
 * the list with them. Save asks for a name and saves a page as a template.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Views;

/// The template picker (see Jalrivio.Windows.Text/TemplateRules.cs). Built-ins first,
/// then the workspace's own ("Saved in this workspace").
internal static class TemplatePicker
{
    /// <summary>The new-page entry: pick a template, make a real tree page from it, open it.</summary>
    public static void Show(ShellHost host, string sectionId, string sectionName)
        => Open(host, sectionId, sectionName, "New page from template",
            async t =>
            {
                var r = await host.Source.CreatePageFromTemplate(sectionId, t);
                if (r.Ok && r.Id != null) host.OpenPage(r.Id);
                // A null error counts as success. An empty error becomes a generic message, so the
                // dialog never shows a blank error line.
                return r.Error == null ? null : r.Error.Length == 0 ? "Couldn't make the page." : r.Error;
            });

    /// The slash-menu entry ("/template …"): apply onto THIS page, refreshing the open editor.
    /// Cancel leaves the page as it was.
    public static void ShowForPage(ShellHost host, string pageId, string sectionId, string sectionName)
        => Open(host, sectionId, sectionName, "Use a template",
            async t =>
            {
                var r = await host.Source.ApplyTemplate(pageId, t);
                // On failure the error goes back to Open, so the card stays open and the page
                // stays as it was.
                if (!r.Ok) return r.Error;
                // When no page view is current, the editor refresh is skipped but the call still
                // reports success.
                PageView.Current?.NoteTemplateApplied(pageId, r);
                return null;
            });

    private static async void Open(ShellHost host, string sectionId, string sectionName,
                                   string title, Func<TemplateItem, Task<string?>> pick)
    {
        var O = host.Overlay;
        Brush B(string k) => ThemeBrushes.Get(k, O);
        // The handlers capture this variable and read it only when they run, so they see the layer
        // assigned by O.Show below.
        var layer = default(OverlayHost.Layer);
        var list = new StackPanel();
        var error = Ui.Text("", 12.5, B("Danger"));
        error.TextWrapping = TextWrapping.Wrap;
        error.TextTrimming = TextTrimming.None;
        // The error line stays hidden until a load or pick failure fills it in.
        error.Visibility = Visibility.Collapsed;

        var sp = new StackPanel { Spacing = 8 };
        sp.Children.Add(Ui.Text(title, 16, B("Text"), 650));
        sp.Children.Add(Ui.Text("In " + sectionName, 12.5, B("TextMuted")));
        var scroll = new ScrollViewer { MaxHeight = 380, Content = list,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        sp.Children.Add(scroll);
        sp.Children.Add(error);
        var bar = new StackPanel { Orientation = Orientation.Horizontal,
            HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 4, 0, 0) };
        var cancel = Dialogs.Btn(O, "Cancel", id: "template-cancel");
        bar.Children.Add(cancel);
        sp.Children.Add(bar);
        layer = O.Show(Dialogs.Card(O, 440, sp), HorizontalAlignment.Center, VerticalAlignment.Top,
            new Thickness(0, 100, 0, 0), true, null, true);
        cancel.Click += (_, _) => layer.Close();

        void ShowItems(IReadOnlyList<TemplateItem> items)
        {
            list.Children.Clear();
            // The "Saved in this workspace" header goes before the first non-built-in item, and
            // only once. Any built-in item that comes later in the list falls under that header.
            var sep = false;
            list.Children.Add(Header("Built in", true));
            foreach (var t in items)
            {
                if (!t.Builtin && !sep) { sep = true; list.Children.Add(Header("Saved in this workspace", false)); }
                list.Children.Add(Row(t));
            }
        }
        TextBlock Header(string text, bool first) => UiExt.With(Ui.Text(text.ToUpperInvariant(), 11.5, B("TextMuted"), 600, 0, 0.04),
            t => t.Margin = new Thickness(10, first ? 2 : 12, 0, 4));
        Button Row(TemplateItem t)
        {
            var grid = new Grid { ColumnSpacing = 10 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(26) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // A template with no icon text gets a generic template glyph. Otherwise its icon
            // string is drawn as text.
            FrameworkElement icon = string.IsNullOrEmpty(t.Icon)
                ? new Icon("layout-template", 16, B("TextMuted"))
                : Ui.Text(t.Icon, 18, B("Text"));
            icon.VerticalAlignment = VerticalAlignment.Center;
            grid.Children.Add(icon);
            var col = new StackPanel { Spacing = 1, VerticalAlignment = VerticalAlignment.Center };
            col.Children.Add(Ui.Text(t.Name + (t.Private ? "  ·  private" : ""), 14, B("Text"), 500));
            col.Children.Add(Ui.Text(t.Description, 12, B("TextMuted")));
            Grid.SetColumn(col, 1);
            grid.Children.Add(col);
            var b = new Button
            {
                Style = Ui.Style("GhostButtonStyle"), MinHeight = 46, Padding = new Thickness(10, 4, 10, 4),
                CornerRadius = new CornerRadius(6), HorizontalAlignment = HorizontalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch, Content = grid
            };
            // Test automation finds each row by an id built from the template's name.
            AutomationProperties.SetAutomationId(b, "template-" + PopupMenu.Slug(t.Name));
            AutomationProperties.SetName(b, t.Name);
            b.Click += async (_, _) =>
            {
                // The button is disabled while the pick runs, so a second click can't start the
                // same action twice. It is enabled again whatever the result.
                b.IsEnabled = false;
                var err = await pick(t);
                b.IsEnabled = true;
                if (err != null) { error.Text = err; error.Visibility = Visibility.Visible; }
                else layer.Close();
            };
            return b;
        }

        // Built-ins are drawn at once so the list isn't empty while loading. A successful load
        // then replaces the whole list, because ShowItems clears it first.
        ShowItems(TemplateRules.Builtins);
        var loaded = await host.Source.LoadTemplates(sectionId);
        // When the load fails with an error, the built-ins stay and the error shows. When it fails
        // without an error, nothing changes.
        if (loaded.Ok && loaded.Value != null) ShowItems(loaded.Value);
        else if (loaded.Error != null) { error.Text = loaded.Error; error.Visibility = Visibility.Visible; }
    }

    /// "Save as template…" from a page's ⋯ menu: name it, then save it.
    public static void Save(ShellHost host, string pageId, string title)
        => Dialogs.Prompt(host.Overlay, "Save as template", "Template name", title, "Save", async name =>
        {
            var err = await host.Source.SaveAsTemplate(pageId, name);
            // The toast appears only on success. The error is returned so the prompt can show it.
            if (err == null) host.Toast("Saved as a template", false);
            return err;
        });
}
