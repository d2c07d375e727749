// Create a notebook inside a workspace, optionally with content.
//   The template catalogue and what each template seeds live in
//   Text/TaskDialogRules.cs; this file is the dialog over it. The chosen
//   template decides which pages the notebook starts with, and the dialog
//   opens the page it lands on. Shown on the shared Dialogs overlay.

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Views;

/// <summary>
/// Builds a modal card that collects a notebook name and a starting template, then asks the data
/// source to create that notebook in the chosen workspace. Template cards sit two to a row;
/// clicking one makes it the current choice and fills in the name unless the writer has typed one.
/// Restyle then repaints every card and the hint from that single choice. Submit creates the
/// notebook, closes the overlay on success and opens the page id the result carries. It then finds
/// the new notebook by comparing ids with a snapshot taken before creation, syncs while that id is
/// still local, and ends with either a toast or the share dialog.
/// </summary>
internal static class NewNotebookDialog
{
    /// Present. `workspaceId` (null ⇒ current). The workspace's name sits
    /// under the title so the writer knows which workspace they are
    /// writing into.
    public static void Show(ShellHost h, string? workspaceId = null)
    {
        // ws can still be null if there is no current workspace; then the subtitle is skipped and
        // Submit does not switch workspaces.
        var ws = workspaceId ?? h.Source.CurrentWorkspaceId;
        var workspaceName = h.Source.Workspaces.FirstOrDefault(w => w.Id == ws)?.Name;
        OverlayHost host = h.Overlay;
        // Local helper that looks up a theme brush by key with the overlay host as context; every
        // colour below goes through it.
        Brush Paint(string key) => ThemeBrushes.Get(key, host);
        // The card with id "blank" starts as the choice, and the first Restyle call marks it
        // selected before any click.
        var template = TaskDialogRules.NotebookTemplate("blank");
        // Clicking a card moves focus to that button, so the name it writes into the box arrives
        // while the box is unfocused and leaves this flag false.
        bool touched = false;                       // name typed by hand ⇒ hands off

        var card = new StackPanel { Spacing = 12 };
        card.Children.Add(Controls.Ui.Text("New notebook", 16, Paint("Text"), weight: 650));
        if (workspaceName != null)
            card.Children.Add(Controls.Ui.Text(
                $"In {workspaceName}. Only you can open it until you share it.",
                13, Paint("TextMuted"))
                    .With(t => { t.TextWrapping = TextWrapping.Wrap; t.TextTrimming = TextTrimming.None;
                                 // The negative top margin pulls the subtitle up toward the title,
                                 // taking back half of the card's 12-point spacing.
                                 t.Margin = new Thickness(0, -6, 0, 0); }));

        var nameField = new StackPanel { Spacing = 6 };
        nameField.Children.Add(Controls.Ui.Text("Name", 13, Paint("Text2"), weight: 500));
        var input = new TextBox
        {
            Text = "", PlaceholderText = "e.g. Projects", Height = 36, FontSize = 14,
            Padding = new Thickness(10, 7, 10, 7), CornerRadius = new CornerRadius(8)
        };
        AutomationProperties.SetAutomationId(input, "prompt-input");
        AutomationProperties.SetName(input, "Name");
        nameField.Children.Add(input);
        card.Children.Add(nameField);

        var cardsField = new StackPanel { Spacing = 6 };
        cardsField.Children.Add(Controls.Ui.Text("Start with", 13, Paint("Text2"), weight: 500));
        var grid = new Grid { ColumnSpacing = 8, RowSpacing = 8 };
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        var hint = Controls.Ui.Text("", 12, Paint("TextMuted"));
        hint.TextWrapping = TextWrapping.Wrap; hint.TextTrimming = TextTrimming.None;
        // Each template is kept with its button so Restyle can repaint all of them from the one
        // template variable.
        var cards = new List<(NotebookTemplate Tpl, Button Button)>();
        int idx = 0;
        foreach (var tpl in TaskDialogRules.NotebookTemplates)
        {
            var row = new Grid { ColumnSpacing = 10 };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            var icon = Controls.Ui.Text(tpl.Icon, 22, Paint("Text")); icon.VerticalAlignment = VerticalAlignment.Center;
            row.Children.Add(icon);
            var col = new StackPanel { Spacing = 1 };
            col.Children.Add(Controls.Ui.Text(tpl.Name, 14, Paint("Text"), weight: 600));
            col.Children.Add(Controls.Ui.Text(tpl.Description, 12, Paint("TextMuted"))
                .With(d => { d.TextWrapping = TextWrapping.Wrap; d.TextTrimming = TextTrimming.None; }));
            Grid.SetColumn(col, 1);
            row.Children.Add(col);

            var btn = new Button
            {
                Style = Controls.Ui.Style("GhostButtonStyle"),
                HorizontalAlignment = HorizontalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Left,
                VerticalAlignment = VerticalAlignment.Stretch,
                CornerRadius = new CornerRadius(12),
                Content = row,
                MinHeight = 66
            };
            AutomationProperties.SetAutomationId(btn, "nb-template-" + tpl.Id);
            // C# gives each foreach pass its own tpl, so each button's handler selects its own
            // template.
            btn.Click += (_, _) =>
            {
                template = tpl;
                if (!touched) input.Text = tpl.NotebookName;
                Restyle();
            };
            // Cards fill two columns in order: index 0 goes to row 0 column 0, index 1 to row 0
            // column 1, and index 2 to row 1 column 0. An auto-height row is added when a row's
            // first card arrives, so five templates give three rows with the last one half full.
            Grid.SetRow(btn, idx / 2);
            Grid.SetColumn(btn, idx % 2);
            if (idx / 2 >= grid.RowDefinitions.Count)
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.Children.Add(btn);
            cards.Add((tpl, btn));
            idx++;
        }
        cardsField.Children.Add(grid);
        cardsField.Children.Add(hint);
        card.Children.Add(cardsField);

        var error = Controls.Ui.Text("", 12.5, Paint("Danger"));
        error.TextWrapping = TextWrapping.Wrap; error.TextTrimming = TextTrimming.None;
        error.Visibility = Visibility.Collapsed;
        card.Children.Add(error);
        var buttons = new StackPanel
        {
            Orientation = Orientation.Horizontal, Spacing = 8, HorizontalAlignment = HorizontalAlignment.Right,
            Margin = new Thickness(0, 4, 0, 0)
        };
        var cancel = Dialogs.Btn(host, "Cancel", false, false, "prompt-cancel");
        var ok = Dialogs.Btn(host, "Create", true, false, "prompt-ok");
        buttons.Children.Add(cancel);
        buttons.Children.Add(ok);
        card.Children.Add(buttons);

        // The selected card gets a 2-point accent border with 11-point padding, and the others get
        // 1 and 12, so content stays put (13 both ways). The automation name and item status carry
        // the selection for UI automation. A null hint collapses the hint line.
        void Restyle()
        {
            foreach (var (tpl, btn) in cards)
            {
                bool on = tpl.Id == template.Id;
                btn.BorderBrush = Paint(on ? "Accent" : "Border");
                btn.BorderThickness = new Thickness(on ? 2 : 1);
                btn.Padding = new Thickness(on ? 11 : 12);
                btn.Background = Paint(on ? "AccentSoft" : "Bg");
                AutomationProperties.SetName(btn, tpl.Name + (on ? " (selected)" : ""));
                AutomationProperties.SetItemStatus(btn, on ? "selected=1" : "selected=0");
            }
            string? hintText = TaskDialogRules.TemplateHint(template);
            hint.Text = hintText ?? "";
            hint.Visibility = hintText == null ? Visibility.Collapsed : Visibility.Visible;
        }
        Restyle();

        var layer = host.Show(Dialogs.Card(host, 520, card), HorizontalAlignment.Center, VerticalAlignment.Top,
            new Thickness(0, 80, 0, 0), true, null, true);

        // Blocks a second create from Enter or Create while the first call is still awaiting.
        bool busy = false;
        async void Submit()
        {
            var name = input.Text.Trim();
            // An empty or whitespace-only name just returns, without showing an error.
            if (busy || name.Length == 0) return;
            busy = true; ok.IsEnabled = false;
            // The workspace switch happens before the snapshot and the create call.
            if (ws != null && ws != h.Source.CurrentWorkspaceId) h.Source.SelectWorkspace(ws);
            // Remember what existed so the new notebook can be found by difference.
            var before = h.Source.Notebooks.Select(n => n.Id).ToHashSet();
            var result = await h.Source.CreateNotebookFromTemplate(name, template);
            // The busy flag and the button are reset before the result is checked, so after a
            // failure the dialog can be submitted again.
            busy = false; ok.IsEnabled = true;
            if (!result.Ok)
            {
                error.Text = result.Error ?? "Couldn't make the notebook.";
                error.Visibility = Visibility.Visible;
                return;
            }
            // The dialog closes before the lookup and sync below, so their waits happen with no
            // dialog on screen.
            layer.Close();
            if (result.Id is string openId) h.OpenPage(openId);   // lands on the template page
            // The lookup has three fallbacks: a new id with the typed name, then any new id, then
            // the current notebook. For example, with before = {a, b} and a notebook c named
            // "Projects" afterwards, c is chosen.
            var made = h.Source.Notebooks.FirstOrDefault(n => !before.Contains(n.Id) && n.Name == name)
                       ?? h.Source.Notebooks.FirstOrDefault(n => !before.Contains(n.Id))
                       ?? h.Source.Notebooks.FirstOrDefault(n => n.Id == h.Source.CurrentNotebookId);
            // The loop runs at most 8 sync rounds while the id is still local. The first round has
            // no delay, and later rounds wait 750 ms after syncing, so the worst case adds about
            // 5.25 s on top of the syncs. If no new notebook turns up, the re-lookup keeps the
            // previous one.
            for (int attempt = 0; made != null && h.Source.IsLocalId(made.Id) && attempt < 8; attempt++)
            {
                await h.Source.SyncNow(false);
                if (attempt > 0) await Task.Delay(750);
                made = h.Source.Notebooks.FirstOrDefault(n => !before.Contains(n.Id) && n.Name == name)
                       ?? h.Source.Notebooks.FirstOrDefault(n => !before.Contains(n.Id))
                       ?? made;
            }
            // An id that is still local gets a toast; otherwise the share dialog opens, but only
            // when CanEditTree allows it.
            if (made != null && h.Source.IsLocalId(made.Id))
                h.Toast($"Only you can open “{made.Name}”. Share it from its menu once you’re online.", false);
            else if (made != null && h.Source.CanEditTree)
                NotebookShareDialog.Show(h, made.Id, made.Name, true);
        }
        ok.Click += (_, _) => Submit();
        cancel.Click += (_, _) => layer.Close();
        // The focus check separates typing from text set by a card click, so only typing stops the
        // auto-fill.
        input.TextChanged += (_, _) => { if (input.FocusState != FocusState.Unfocused) touched = true; };
        input.KeyDown += (_, e) =>
        {
            // Submit is async void and is not awaited here; busy guards against repeated presses.
            if (e.Key == global::Windows.System.VirtualKey.Enter) { e.Handled = true; Submit(); }
        };
        // Focus is requested on Loaded, once the box is part of the visual tree.
        input.Loaded += (_, _) => input.Focus(FocusState.Programmatic);
    }
}
