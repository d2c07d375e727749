/*
 * Builds the Settings Workspaces tab: a list of every workspace the source reports, and a detail
 * page for the focused workspace with its own tab strip. Moving between them sets _section and
 * calls Rebuild, and WorkspaceDetail falls back to the list when no workspace is focused. List
 * rows open a workspace through OpenWorkspace with a starting tab, change the default through
 * _source.SetDefaultWorkspace, or show a popup menu. The detail page picks its body from _section,
 * and the Notebooks body returns at once while a background fill loads it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Input;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using static Jalrivio.Windows.Controls.Ui;
namespace Jalrivio.Windows.Views;

internal sealed partial class SettingsView : ThemedControl
{
    // ---- workspaces (the Workspaces tab) ----
    // A workspace opens inside Settings, with a back row to the list.

    private FrameworkElement WorkspacesList()
    {
        var s = Page("Workspaces", "Every workspace you’re in: people, Teams, tags, notebooks, and which one is your default.");
        var actions = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, Margin = new Thickness(0, 0, 0, 16) };
        var newBtn = Act("New workspace", "ws-new", primary: true);
        newBtn.Click += (_, _) => NewWorkspace();
        actions.Children.Add(newBtn);
        s.Children.Add(actions);
        // The groups are read once here, so the row count in the list's item status always matches
        // the rows built below.
        var groups = _source.NotebookGroups;
        var list = new StackPanel();
        AutomationProperties.SetAutomationId(list, "workspaces-list");
        AutomationProperties.SetName(list, "Workspaces");
        // count + default, so a UI test sees New workspace (and a new default) take effect in the running app
        AutomationProperties.SetItemStatus(list, "workspaces=" + groups.Count + ";default=" + _source.DefaultWorkspaceId);
        // The flag puts a 1px divider before every row except the first, so three workspaces get
        // two dividers.
        bool first = true;
        foreach (var g in groups)
        {
            // Copied into a local so each row's handlers below act on this row's workspace id.
            var wsId = g.Id;
            if (!first) list.Children.Add(new Border { Height = 1, Background = B("Border") });
            first = false;
            // Five columns: the tile, the name and role labels taking the leftover width, then the
            // Default radio, the More button and the open chevron.
            var row = new Grid { ColumnSpacing = 12, Padding = new Thickness(16, 12, 12, 12) };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });   // Default
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });   // More
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });   // open chevron
            row.Children.Add(Tile(B("AccentSolid"), B("TextOnAccent"), g.Name, 30).With(t => t.VerticalAlignment = VerticalAlignment.Center));
            var labels = new StackPanel { Spacing = 1, VerticalAlignment = VerticalAlignment.Center };
            labels.Children.Add(Ui.Text(g.Name, 14, B("Text"), 600));
            labels.Children.Add(Ui.Text(UnifiedRules.WorkspaceLine(g.Role, g.Notebooks.Count), 12.5, B("TextMuted")));
            Grid.SetColumn(labels, 1);
            row.Children.Add(labels);

            // Captured when the row is built. The Checked handler compares against it, so
            // re-checking the row that was already the default sends no save.
            bool isDefault = g.IsDefault;
            // IsChecked is set before the Checked handler is attached, so building the default row
            // does not trigger a save. The shared GroupName makes the radios exclusive across
            // rows, so the old default unchecks at once, before the save finishes.
            var defPick = new RadioButton { Content = Ui.Text("Default", 13, B("Text2")), IsChecked = isDefault,
                GroupName = "default-ws", MinWidth = 0, VerticalAlignment = VerticalAlignment.Center };
            AutomationProperties.SetAutomationId(defPick, "ws-default-" + Slug(g.Name));
            AutomationProperties.SetName(defPick, "Default: " + g.Name);
            defPick.Checked += async (_, _) =>
            {
                if (isDefault) return;   // already the default, nothing to do
                // err is null on success. Otherwise it holds a message, the toast shows it, and
                // the list is rebuilt from the source.
                string? err = await _source.SetDefaultWorkspace(wsId);
                if (err != null) { Toast(err); Rebuild(); }   // put it back if the save failed
                else Toast(g.Name + " is now your default workspace");
            };
            Grid.SetColumn(defPick, 2);
            row.Children.Add(defPick);

            var more = IconButton("ellipsis", 15, 28, 28, "More", 6);
            AutomationProperties.SetAutomationId(more, "ws-more-" + Slug(g.Name));
            more.VerticalAlignment = VerticalAlignment.Center;
            more.Click += (_, _) =>
            {
                // With no Host the menu is not shown at all.
                if (Host == null) return;
                // Most entries open the detail page on a given tab. Leave workspace also opens
                // General. Trash instead focuses the workspace and asks Host to open trash,
                // without opening the detail page.
                var entries = new List<MenuEntry>
                {
                    new("People", "users", () => OpenWorkspace(wsId, "ws-people")),
                    new("General", "settings", () => OpenWorkspace(wsId, "ws-general")),
                    new("Activity", "activity", () => OpenWorkspace(wsId, "ws-activity")),
                    new("Trash", "trash", () => { _source.FocusWorkspace(wsId); Host?.OpenTrash(); }),
                    MenuEntry.Sep(),
                    new("Leave workspace", "log-out", () => OpenWorkspace(wsId, "ws-general"), Danger: true),
                };
                PopupMenu.Show(_h(), entries, more, width: 252, id: "menu-ws-more");
            };
            Grid.SetColumn(more, 3);
            row.Children.Add(more);
            var open = IconButton("chevron-right", 15, 28, 28, "Open " + g.Name, 6);
            AutomationProperties.SetAutomationId(open, "ws-open-" + Slug(g.Name));
            open.VerticalAlignment = VerticalAlignment.Center;
            // The chevron opens on People, the same tab the detail switch shows for any unknown
            // section.
            open.Click += (_, _) => OpenWorkspace(wsId, "ws-people");
            Grid.SetColumn(open, 4);
            row.Children.Add(open);
            list.Children.Add(row);
        }
        s.Children.Add(new Border { Background = B("BgElevated"), BorderBrush = B("Border"), BorderThickness = new(1), CornerRadius = new(12), Child = list });
        var note = Ui.Text("Notebooks and tasks from every workspace show up together. The default workspace is where new notebooks and tasks go unless you pick another one. Quiet hours and reminders are in Notifications.", 12.5, B("TextMuted"), lineHeight: 19).With(t => { t.TextWrapping = TextWrapping.Wrap; t.TextTrimming = TextTrimming.None; t.Margin = new Thickness(4, 14, 0, 0); });
        s.Children.Add(note);
        return s;
    }

    private FrameworkElement WorkspaceDetail()
    {
        var info = FocusedInfo;
        // With no focused workspace the section is reset to the list, so later rebuilds stop
        // routing here.
        if (info == null) { _section = "workspaces"; return WorkspacesList(); }
        var page = new StackPanel();
        var back = new Button { Style = Ui.Style("GhostButtonStyle"), Height = 26, Padding = new Thickness(4, 0, 6, 0), HorizontalAlignment = HorizontalAlignment.Left };
        back.Content = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4, Children =
        {
            new Icon("chevron-left", 13, B("Accent")) { VerticalAlignment = VerticalAlignment.Center },
            Ui.Text("Workspaces", 13.5, B("Accent"), 500),
        } };
        AutomationProperties.SetAutomationId(back, "ws-back");
        AutomationProperties.SetName(back, "Back to Workspaces");
        back.Click += (_, _) => { _section = "workspaces"; Rebuild(); };
        page.Children.Add(back);
        var head = new Grid { ColumnSpacing = 12, Margin = new Thickness(0, 14, 0, 16) };
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        head.Children.Add(Tile(B("AccentSolid"), B("TextOnAccent"), info.Name, 44));
        var labels = new StackPanel { VerticalAlignment = VerticalAlignment.Center, Spacing = 1 };
        labels.Children.Add(Ui.Text(info.Name, 19, B("Text"), 700).With(t => t.TextTrimming = TextTrimming.CharacterEllipsis));
        // The role is shown with its first letter upper-cased, so "admin" becomes "Admin". A
        // one-letter role keeps just that letter, and a null or empty role shows an empty line.
        labels.Children.Add(Ui.Text(info.Role is { Length: > 0 } r ? char.ToUpperInvariant(r[0]) + r[1..] : "", 12.5, B("TextMuted")));
        Grid.SetColumn(labels, 1);
        head.Children.Add(labels);
        var actions = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8, VerticalAlignment = VerticalAlignment.Center };
        // Activity has no tab in the strip below; this button is the only way in from the detail
        // page, and the switch still renders it.
        var act = Act("Activity", "ws-activity-btn"); act.Click += (_, _) => { _section = "ws-activity"; Rebuild(); };
        // Any exception from OpenTrash is swallowed, and a null Host does nothing.
        var trash = Act("Trash", "ws-trash-btn"); trash.Click += (_, _) => { try { Host?.OpenTrash(); } catch { } };
        actions.Children.Add(act); actions.Children.Add(trash);
        Grid.SetColumn(actions, 2);
        head.Children.Add(actions);
        page.Children.Add(head);
        // Only "owner" and "admin" get the Notebooks tab. The switch guard below also sends a
        // leftover "ws-notebooks" section for other roles to People.
        var hasManage = info.Role is "owner" or "admin";
        var tabs = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4 };
        var tabList = new List<(string Id, string Glyph, string Label)>
        {
            ("ws-people", "users", "People"), ("ws-teams", "users-round", "Teams"), ("ws-tags", "tag", "Tags"),
        };
        if (hasManage) tabList.Add(("ws-notebooks", "book-open", "Notebooks"));
        tabList.Add(("ws-general", "settings", "General"));
        foreach (var (id, glyph, label) in tabList)
        {
            // The selected tab gets brighter text, a heavier weight and a 2px accent underline.
            bool on = _section == id;
            var inner = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6, Children =
            {
                new Icon(glyph, 14, on ? B("Text") : B("TextMuted")) { VerticalAlignment = VerticalAlignment.Center },
                Ui.Text(label, 14, on ? B("Text") : B("TextMuted"), on ? 600 : 500),
            } };
            var b = new Button { Style = Ui.Style("GhostButtonStyle"), Height = 36, Padding = new Thickness(12, 0, 12, 0), CornerRadius = new(0),
                Content = inner, BorderBrush = on ? B("Accent") : null, BorderThickness = new(0, 0, 0, on ? 2 : 0) };
            // id[3..] drops the "ws-" prefix, so "ws-teams" gets the automation id "ws-tab-teams".
            AutomationProperties.SetAutomationId(b, "ws-tab-" + id[3..]);
            AutomationProperties.SetName(b, label + (on ? " (selected)" : ""));
            // Copied so the click handler keeps this tab's id.
            string tab = id;
            b.Click += (_, _) => { _section = tab; Rebuild(); };
            tabs.Children.Add(b);
        }
        page.Children.Add(tabs);
        page.Children.Add(new Border { Height = 1, Background = B("Border"), Margin = new Thickness(0, 0, 0, 18) });
        // _inDetail is true only while a section body is built, and the finally block clears it
        // even if a builder throws.
        _inDetail = true;
        try
        {
            // Any section not listed, including the list's own "workspaces", renders People.
            page.Children.Add(_section switch
            {
                "ws-teams" => WsTeams(),
                "ws-tags" => WsTags(),
                "ws-notebooks" when hasManage => WsNotebooks(),
                "ws-general" => WsGeneral(),
                "ws-activity" => WsActivity(),
                _ => WsPeople(),
            });
        }
        finally { _inDetail = false; }
        return page;
    }

    private FrameworkElement WsPeople()
    {
        // Without a Host there is no members panel to embed, so a plain sentence is shown instead.
        if (Host == null) return Sentence("Not available.");
        return Card(PeopleDialogs.MembersPanel(Host, embedded: true));
    }

    private FrameworkElement WsNotebooks()
    {
        var page = Page("Notebooks", "Every notebook in this workspace, who owns it and who has access. You see names only, never what is in them.");
        var list = new StackPanel();
        AutomationProperties.SetAutomationId(list, "ws-notebooks-list");
        AutomationProperties.SetName(list, "Notebooks");
        // The status line sits under the notebook card and starts as "Loading…". It and the list
        // are passed to the background fill below.
        var status = Sentence("Loading…", "ws-notebooks-status");
        page.Children.Add(Card(list));
        page.Children.Add(status);
        // Not awaited: the page is returned right away with "Loading…" showing. The workspace is
        // read once here, and every refill uses that id.
        _ = FillNotebooks(list, status, _source.FocusedWorkspaceId);
        return page;
    }
}
