/*
 * Two dialogs on the shell's overlay, both built with Card, which shows the card and returns its
 * list panel, error line and layer. Default loads the section's current default and its templates,
 * then adds a row for each choice: follow the parent, blank, and each template that isn't built
 * in. Clicking a row saves through the source and closes the card on success. Manage loads the
 * workspace's saved templates, with scope, rename and delete buttons on those the user may manage;
 * each successful change calls Fill again to reload the list. Failures are written to the card's
 * error line through Show.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Views;

/// <summary>
/// A section's template settings, from its menu: "Default template…" picks what a new untitled
/// page in the section starts from, and "Manage templates…" sets where each of the workspace's
/// saved templates is offered, renames or deletes it.
/// </summary>
internal static class TemplateManager
{
    /// <summary>The section's default: the parent's, a blank page, or one saved template (the core
    /// keeps no built-in one as a default).</summary>
    public static async void Default(ShellHost h, string sectionId, string sectionName)
    {
        // The card is shown before anything loads, so it appears at once and the rows arrive when
        // the loads finish.
        var (list, error, layer) = Card(h, "Default template", "For new pages in " + sectionName);
        var o = h.Overlay;
        Brush B(string k) => ThemeBrushes.Get(k, o);
        // The two loads run one after the other; if either fails its error is shown, the default's
        // first, but the rows are still added below.
        var current = await h.Source.LoadSectionDefault(sectionId);
        var templates = await h.Source.LoadTemplates(sectionId);
        if (!current.Ok) Show(error, current.Error);
        else if (!templates.Ok) Show(error, templates.Error);
        // own is null when the default didn't load; the ?. comparisons then leave every row
        // unticked.
        var own = current.Value;

        void Add(string label, string? detail, bool chosen, DefaultChoice choice, string templateId, string id)
        {
            var col = new StackPanel { Spacing = 1 };
            // A chosen row gets a check-mark prefix, the accent colour and weight 600.
            col.Children.Add(Ui.Text((chosen ? "✓  " : "") + label, 14, chosen ? B("Accent") : B("Text"), chosen ? 600 : 500));
            if (detail is { Length: > 0 }) col.Children.Add(Ui.Text(detail, 12, B("TextMuted")));
            var b = Row(col, id, label);
            b.Click += async (_, _) =>
            {
                // The button is disabled while the choice is saved, so a double click sends one
                // request; it is enabled again after either outcome.
                b.IsEnabled = false;
                var err = await h.Source.SetSectionDefault(sectionId, choice, templateId);
                b.IsEnabled = true;
                // A null or empty error means the save succeeded.
                if (string.IsNullOrEmpty(err)) { layer.Close(); h.Toast("Default template set"); }
                else Show(error, err);
            };
            list.Children.Add(b);
        }

        // Only the template choice passes a template id; the follow-parent and blank choices pass
        // an empty one.
        Add("Same as the section above", "Follow the parent's default", own?.Own == DefaultChoice.Inherit,
            DefaultChoice.Inherit, "", "template-default-inherit");
        Add("Blank page", null, own?.Own == DefaultChoice.None, DefaultChoice.None, "", "template-default-none");
        // Built-in templates are left out; a template row is ticked only when the own default is a
        // template with that same id.
        foreach (var t in (templates.Value ?? Array.Empty<TemplateItem>()).Where(t => !t.Builtin))
            Add(t.Name, t.Description, own?.Own == DefaultChoice.Template && own.OwnTemplateId == t.Id,
                DefaultChoice.Template, t.Id, "template-default-" + PopupMenu.Slug(t.Name));
    }

    /// <summary>The workspace's saved templates, each with where it is offered, Rename and Delete when the
    /// person may manage it.</summary>
    public static void Manage(ShellHost h, string sectionId, string sectionName)
    {
        var (list, error, _) = Card(h, "Manage templates", "Saved in this workspace");
        var o = h.Overlay;
        Brush B(string k) => ThemeBrushes.Get(k, o);

        // Clears and rebuilds the whole list from a fresh load. It runs when the card opens and
        // again after each successful scope change, rename or delete.
        async void Fill()
        {
            var r = await h.Source.LoadSavedTemplates();
            // The clear comes after the await, so the old rows stay until the answer arrives; on
            // failure the list is left empty with the error shown.
            list.Children.Clear();
            if (!r.Ok) { Show(error, r.Error); return; }
            var items = r.Value ?? Array.Empty<TemplateItem>();
            // The hint is added for an empty list, and the loop below then adds nothing.
            if (items.Count == 0)
                list.Children.Add(Ui.Text("No saved templates yet. Use “Save as template…” on a page.", 12.5, B("TextMuted"))
                    .With(t => { t.TextWrapping = TextWrapping.Wrap; t.Margin = new Thickness(10, 4, 10, 4); }));
            foreach (var t in items)
            {
                // The text fills the star column, and the three auto columns hold the scope,
                // rename and delete buttons.
                var grid = new Grid { ColumnSpacing = 6, Padding = new Thickness(10, 4, 4, 4) };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                var col = new StackPanel { Spacing = 1, VerticalAlignment = VerticalAlignment.Center };
                col.Children.Add(Ui.Text(t.Name + (t.Private ? "  ·  private" : ""), 14, B("Text"), 500));
                if (t.Description.Length > 0) col.Children.Add(Ui.Text(t.Description, 12, B("TextMuted")));
                grid.Children.Add(col);
                if (t.CanManage)
                {
                    // Every section, or this section joins or leaves the ones it is offered in.
                    IReadOnlyList<(string Section, bool IncludeSub)> scopes = t.Scoped ? t.Scopes ?? [] : [];
                    // Whether this section is already among the template's sections, which decides
                    // the tick and whether the entry adds or removes it.
                    var here = scopes.Any(s => s.Section == sectionId);
                    // An empty section list means every section, which is what the "Every section"
                    // entry passes.
                    async void Scope(IReadOnlyList<(string, bool)> sections)
                    {
                        var err = await h.Source.SetTemplateScope(t.Id, sections);
                        if (string.IsNullOrEmpty(err)) Fill();
                        else Show(error, err);
                    }
                    var scope = Ui.IconButton("folder", 14, 28, 28, "Where " + t.Name + " is offered", 6);
                    scope.Click += (_, _) => PopupMenu.Show(o, [
                        MenuEntry.Label(TemplateRules.ScopeText(t.Scoped, scopes, id => id == sectionId ? sectionName : null)),
                        new MenuEntry("Every section", "globe", () => Scope([]), Check: !t.Scoped, Id: "template-scope-all"),
                        // An untick that would leave no section isn't offered; "Every section" widens it.
                        new MenuEntry(sectionName, "folder", TemplateRules.WithScope(scopes, sectionId, !here) is { Count: > 0 } next ? () => Scope(next) : null,
                            Check: here, Id: "template-scope-here"),
                    ], scope, false, null, "menu-template-scope");
                    var rename = Ui.IconButton("pencil", 14, 28, 28, "Rename " + t.Name, 6);
                    // The callback returns the server's error text, or reloads the list and
                    // returns null on success.
                    rename.Click += (_, _) => Dialogs.Prompt(o, "Rename template", "Template name", t.Name, "Rename", async name =>
                    {
                        var err = await h.Source.RenameTemplate(t.Id, name);
                        if (!string.IsNullOrEmpty(err)) return err;
                        Fill();
                        return null;
                    });
                    var delete = Ui.IconButton("trash", 14, 28, 28, "Delete " + t.Name, 6);
                    delete.Click += (_, _) => Dialogs.Confirm(o, "Delete this template?",
                        $"“{t.Name}” is removed for everyone in the workspace. Pages made from it stay as they are.",
                        "Delete", true, async () =>
                        {
                            // Same pattern as rename: the error text is returned as is, and on
                            // success the list is reloaded.
                            var err = await h.Source.DeleteTemplate(t.Id);
                            if (!string.IsNullOrEmpty(err)) return err;
                            Fill();
                            return null;
                        });
                    Ui.Child(grid, scope, col: 1);
                    Ui.Child(grid, rename, col: 2);
                    Ui.Child(grid, delete, col: 3);
                }
                AutomationProperties.SetAutomationId(grid, "template-manage-" + PopupMenu.Slug(t.Name));
                list.Children.Add(grid);
            }
        }
        Fill();
    }

    /// <summary>
    /// A null or empty message falls back to a generic one.
    /// </summary>
    private static void Show(TextBlock error, string? text)
    {
        error.Text = string.IsNullOrEmpty(text) ? "Something went wrong." : text;
        error.Visibility = Visibility.Visible;
    }

    /// <summary>
    /// A full-width ghost button carrying the automation id and the accessible name; Default uses
    /// it for every choice row.
    /// </summary>
    private static Button Row(UIElement content, string id, string name)
    {
        var b = new Button
        {
            Style = Ui.Style("GhostButtonStyle"), MinHeight = 40, Padding = new Thickness(10, 4, 10, 4),
            CornerRadius = new CornerRadius(6), HorizontalAlignment = HorizontalAlignment.Stretch,
            HorizontalContentAlignment = HorizontalAlignment.Stretch, Content = content,
        };
        AutomationProperties.SetAutomationId(b, id);
        AutomationProperties.SetName(b, name);
        return b;
    }

    // The dialog card both open: title, subtitle, a scrolling list, an error line and Close.
    private static (StackPanel List, TextBlock Error, OverlayHost.Layer Layer) Card(ShellHost h, string title, string subtitle)
    {
        var o = h.Overlay;
        Brush B(string k) => ThemeBrushes.Get(k, o);
        var list = new StackPanel();
        var error = Ui.Text("", 12.5, B("Danger"));
        error.TextWrapping = TextWrapping.Wrap;
        error.Visibility = Visibility.Collapsed;
        var sp = new StackPanel { Spacing = 8 };
        sp.Children.Add(Ui.Text(title, 16, B("Text"), 650));
        sp.Children.Add(Ui.Text(subtitle, 12.5, B("TextMuted")));
        sp.Children.Add(new ScrollViewer { MaxHeight = 380, Content = list, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
        sp.Children.Add(error);
        var close = Dialogs.Btn(o, "Close", false, id: "template-manager-close");
        close.HorizontalAlignment = HorizontalAlignment.Right;
        sp.Children.Add(close);
        // The card is 440 wide and centred 100 below the top; it is already showing when the
        // callers begin filling the list.
        var layer = o.Show(Dialogs.Card(o, 440, sp), HorizontalAlignment.Center, VerticalAlignment.Top, new Thickness(0, 100, 0, 0));
        close.Click += (_, _) => layer.Close();
        return (list, error, layer);
    }
}
