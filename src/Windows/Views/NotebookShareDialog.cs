using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Windows.Foundation;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Views;

/// The unified sharing dialog: one surface for a
/// notebook's access regardless of path. Grants is the source of truth, but the list is
/// built from the person chips plus this page's grant list, so any row loaded in the
/// page popup (share-page.js) shows here too — a grant is a grant however it was made.
/// The Everyone row means every member of the WORKSPACE and is not deletable
/// (owner : owner : workspace is the baseline).
///
/// One surface, two moments: opened from a notebook's context menu it manages sharing
/// on its own; opened straight after creating a notebook (justCreated) it explains why
/// the new notebook is private and how to widen access.
internal static class NotebookShareDialog
{
    public static void Show(ShellHost h, string notebookId, string name, bool justCreated = false)
    {
        var o = h.Overlay;
        var src = h.Source;
        // Uses the notebook's own workspace, then the current one, so the candidates and the
        // Everyone row match the notebook.
        var wsId = src.WorkspaceOfNotebook(notebookId) ?? src.CurrentWorkspaceId ?? "";
        var wsName = src.Workspaces.FirstOrDefault(w => w.Id == wsId)?.Name ?? "this workspace";
        // The dialog is tall (a person list plus an Everyone row), so it opens at an
        // 80px gap.
        var panel = PageDialogs.Named("notebook-share-dialog", "Share " + name, 10);
        // Declared before the header so its close button can capture it. Until Open assigns it,
        // that button does nothing.
        OverlayHost.Layer? layer = null;
        string why = (justCreated ? "Only you can open it so far. " : "") +
            "In " + wsName + ". Only the people, Teams and everyone listed here can open it.";
        panel.Children.Add(PageDialogs.Header(o, "Share “" + name + "”", why, () => layer?.Close(), "nbshare-x"));
        // The role a new explicit grant is given: the picker sits in the grid's second
        // column, its value field in the first (so the field aligns with the popup's).
        var addRole = GrantLevel.Edit;
        var addRow = new Grid { ColumnSpacing = 8 };
        addRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        addRow.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(110) });
        var input = PageDialogs.Field(o, "nbshare-input", "Add people or Teams");
        addRow.Children.Add(input);
        Button? addRoleBtn = null;
        // The button is declared first so the pick callback can relabel the button it belongs to.
        // Row pickers are never relabelled; their rows are rebuilt instead.
        addRoleBtn = RolePicker(o, () => addRole, r => { addRole = r; if (addRoleBtn != null) SetRoleText(o, addRoleBtn, r); }, "nbshare-add-role", false);
        Grid.SetColumn(addRoleBtn, 1);
        addRow.Children.Add(addRoleBtn);
        panel.Children.Add(addRow);
        // Typeahead suggestions sit under the field, above the grant list, so typing
        // feels like one control; a dialog field needs no combobox framework for this.
        var suggest = new StackPanel();
        panel.Children.Add(suggest);
        var rows = new StackPanel();
        var error = PageDialogs.Note(o, "", true, "nbshare-error");
        var note = PageDialogs.Note(o, "", false, "nbshare-note");
        // Collapsed, not empty: a visible empty Notebook-foreground line inherits the
        // panel's opacity and double-blurs (style-guide rule 1 — one blur layer).
        error.Visibility = note.Visibility = Visibility.Collapsed;
        // The list scrolls beyond 320px, so a long grant list keeps the footer and Done on screen.
        panel.Children.Add(new ScrollViewer { MaxHeight = 320, Content = rows, VerticalScrollBarVisibility = ScrollBarVisibility.Auto });
        panel.Children.Add(note);
        panel.Children.Add(error);
        var done = Dialogs.Btn(o, "Done", true, false, "nbshare-done");
        panel.Children.Add(PageDialogs.Foot(done));
        layer = PageDialogs.Open(o, 560, panel, 80);
        done.Click += (_, _) => layer.Close();
        NotebookGrantsInfo? data = null;
        ShareCandidatesInfo? cands = null;
        bool busy = false;
        // Viewers and editors cannot change a notebook's sharing (AccessControl $can_manage_*).
        var role = src.NotebookGroups.SelectMany(g => g.Notebooks).FirstOrDefault(n => n.Id == notebookId)?.Role;
        // Only View and Edit block managing. Any other role, including no matching notebook (a
        // null role), leaves the controls enabled.
        bool canManage = role is not (GrantLevel.View or GrantLevel.Edit);

        // Shows an error under the list, or hides the line when there is none.
        void SetError(string? e)
        {
            error.Text = e ?? "";
            error.Visibility = e == null ? Visibility.Collapsed : Visibility.Visible;
        }

        async Task RunAsync(Func<Task<PageToolResult<NotebookGrantsInfo>>> call)
        {
            // A second change while one is in flight is dropped, not queued, so rapid picks cannot
            // race each other.
            if (busy) return;
            busy = true;
            SetError(null);
            var r = await call();
            busy = false;
            if (r.Ok) data = r.Value; else SetError(r.Error);
            // Rows rebuild on failure as well, so a picker that showed a rejected role goes back
            // to the stored one. On failure data keeps the last good grants.
            RenderRows();
        }

        // A grant row: who, their role picker, and (for explicit grants) Remove.
        // kind/principalId say what the row grants to — the Everyone row is the
        // workspace itself and is never deletable.
        UIElement GrantRow(UIElement who, GrantInfo? g, GrantKind kind, string principalId, string id, bool everyone)
        {
            var row = new Grid { ColumnSpacing = 8, Margin = new Thickness(0, 5, 0, 5) };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(110) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(28) });
            row.Children.Add(who);
            // A viewer and an editor are different grants: the picker names the role rather than offering a checkbox.
            var current = g?.Role;
            // Changing a role calls AddGrant again for the same principal. Only the Everyone row
            // offers "No access", and it removes the workspace grant only when one exists; with no
            // grant, that entry does nothing.
            var roleBtn = RolePicker(o, () => current.GetValueOrDefault(), r => RunAsync(() => src.AddGrant(notebookId, kind, principalId, r)), id + "-role", everyone,
                everyone && g != null ? () => RunAsync(() => src.RemoveGrant(notebookId, kind, principalId)) : null, noAccess: everyone && g == null);
            // Only people with Manage change a notebook's sharing; the row still shows who has what. The rows rebuild after every
            // change, so the control never goes stale.
            roleBtn.IsEnabled = canManage;
            Grid.SetColumn(roleBtn, 1);
            row.Children.Add(roleBtn);
            // Only explicit person and Team grants get Remove. The Everyone row is dropped only
            // through its picker.
            if (!everyone && g != null)
            {
                var x = Ui.IconButton("x", 14, 26, 26, "Remove", 6);
                AutomationProperties.SetAutomationId(x, id + "-remove");
                AutomationProperties.SetName(x, "Remove access");
                x.IsEnabled = canManage;
                x.Click += (_, _) => RunAsync(() => src.RemoveGrant(notebookId, kind, principalId));
                Grid.SetColumn(x, 2);
                row.Children.Add(x);
            }
            AutomationProperties.SetAutomationId(row, id);
            AutomationProperties.SetName(row, everyone ? "Everyone in " + wsName : id);
            // "role=none" marks a row with no grant, which here is only the Everyone row.
            AutomationProperties.SetItemStatus(row, "role=" + (g?.Role.ToString() ?? "none"));
            return row;
        }

        // A Team's row: its badge, its name and how many people it holds.
        static UIElement TeamRow(OverlayHost o, string teamName, int people)
        {
            var row = new Grid { ColumnSpacing = 8 };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.Children.Add(new Border
            {
                Width = 28, Height = 28, CornerRadius = new CornerRadius(8), Background = Br(o, "AccentSolid"),
                Child = new Icon("users-round", 15, Br(o, "TextOnAccent")) { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center },
            });
            var text = new StackPanel { Spacing = 1, VerticalAlignment = VerticalAlignment.Center };
            text.Children.Add(Ui.Text(teamName, 14, Br(o, "Text")));
            text.Children.Add(Ui.Text(UnifiedRules.TeamDetail(people), 12, Br(o, "TextMuted")));
            Grid.SetColumn(text, 1);
            row.Children.Add(text);
            return row;
        }

        static UIElement EveryoneRow(OverlayHost o, string wsName)
        {
            var row = new Grid { ColumnSpacing = 8 };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.Children.Add(new Border
            {
                Width = 28, Height = 28, CornerRadius = new CornerRadius(14), Background = Br(o, "BgHover"),
                Child = new Icon("globe", 15, Br(o, "Text2")) { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center },
            });
            var text = new StackPanel { Spacing = 1, VerticalAlignment = VerticalAlignment.Center };
            text.Children.Add(Ui.Text("Everyone in " + wsName, 14, Br(o, "Text")));
            text.Children.Add(Ui.Text("Every member, including people who join later", 12, Br(o, "TextMuted")));
            Grid.SetColumn(text, 1);
            row.Children.Add(text);
            return row;
        }

        // Rebuilds the list: person grants, team grants, then the workspace Everyone
        // row — the owner first among people (controllers.js sorts the same way).
        void RenderRows()
        {
            rows.Children.Clear();
            if (data == null) { rows.Children.Add(PageDialogs.Note(o, "Loading…")); return; }
            // Summarises the grants for UI automation, e.g.
            // "grants=2;manage=1;User:u1:Edit,Workspace:w1:View", so tests can check state without
            // walking the rows.
            AutomationProperties.SetItemStatus(panel, "grants=" + data.Grants.Count + ";manage=" + (canManage ? 1 : 0) + ";" +
                string.Join(",", data.Grants.Select(g => $"{g.Kind}:{g.PrincipalId}:{g.Role}")));
            // Every person row gets their chip's avatar and email, when the composer
            // has loaded the same workspace's people.
            string NameOf(string id)
            {
                var p = cands?.People.FirstOrDefault(p => p.Id == id);
                // Falls back from the candidate's name to the name stored on the grant, then to
                // "Former member" when both are missing or empty.
                return p?.Name is { Length: > 0 } name ? name
                    : data.Grants.FirstOrDefault(g => g.PrincipalId == id)?.Name is { Length: > 0 } grantName ? grantName
                    : "Former member";
            }
            // OrderBy is stable, so the owner comes first and everyone else keeps the order the
            // grants arrived in.
            foreach (var g in data.Grants.Where(g => g.Kind == GrantKind.User).OrderBy(g => g.PrincipalId == data.CreatedBy ? 0 : 1))
            {
                var p = cands?.People.FirstOrDefault(p => p.Id == g.PrincipalId);
                var tag = g.PrincipalId == src.UserId
                    ? (g.PrincipalId == data.CreatedBy ? "you, owner" : "you")
                    : g.PrincipalId == data.CreatedBy ? "owner" : null;
                rows.Children.Add(GrantRow(PageDialogs.Person(o, NameOf(g.PrincipalId), p?.Email ?? "", p?.Color ?? "#6366f1", tag),
                    g, GrantKind.User, g.PrincipalId, "nbshare-user-" + g.PrincipalId, false));
            }
            foreach (var g in data.Grants.Where(g => g.Kind == GrantKind.Team))
            {
                var t = cands?.Teams.FirstOrDefault(x => x.Id == g.PrincipalId);
                // The member count is 0 until candidates load, or when the Team is not among them.
                rows.Children.Add(GrantRow(TeamRow(o, t?.Name ?? (g.Name.Length > 0 ? g.Name : "Team"), t?.MemberIds.Count ?? 0),
                    g, GrantKind.Team, g.PrincipalId, "nbshare-team-" + g.PrincipalId, false));
            }
            rows.Children.Add(new Border { Height = 1, Background = Br(o, "Border"), Margin = new Thickness(0, 6, 0, 6) });
            GrantInfo ws = data.Grants.FirstOrDefault(g => g.Kind == GrantKind.Workspace);
            rows.Children.Add(GrantRow(EveryoneRow(o, wsName), ws, GrantKind.Workspace, wsId, "nbshare-everyone", everyone: true));
            note.Visibility = canManage ? Visibility.Collapsed : Visibility.Visible;
            // The field and the add-role picker follow the same Manage rule as the row controls.
            note.Text = "Only people with Manage can change who has access."; input.IsEnabled = addRoleBtn.IsEnabled = canManage;
            // Suggestions are rebuilt after each change, so anyone just granted drops out of them.
            RenderSuggest();
        }

        // Unshared workspace people and Teams matching the typed name, for add_grant.
        void RenderSuggest()
        {
            suggest.Children.Clear();
            var needle = input.Text.Trim();
            // Nothing is suggested until there is typed text and both candidates and grants have
            // loaded.
            if (needle.Length == 0 || cands == null || data == null) return;
            // Keyed by kind and id together, so a person and a Team sharing an id do not hide each
            // other.
            var have = data.Grants.Select(g => (g.Kind, g.PrincipalId)).ToHashSet();
            var people = cands.People.Where(p => !have.Contains((GrantKind.User, p.Id)) &&
                (p.Name + " " + p.Email).Contains(needle, StringComparison.OrdinalIgnoreCase)).Take(5);
            var teams = cands.Teams.Where(t => !have.Contains((GrantKind.Team, t.Id)) &&
                t.Name.Contains(needle, StringComparison.OrdinalIgnoreCase)).Take(4);
            foreach (var p in people)
            {
                var pid = p.Id;
                var match = new Button { Style = Ui.Style("GhostButtonStyle"), Padding = new Thickness(6, 4, 6, 4), CornerRadius = new CornerRadius(6), HorizontalAlignment = HorizontalAlignment.Stretch, HorizontalContentAlignment = HorizontalAlignment.Left };
                match.Content = PageDialogs.Person(o, p.Name, p.Email, p.Color, p.Role == "viewer" ? "view only" : null);
                AutomationProperties.SetAutomationId(match, "nbshare-suggest-" + pid);
                AutomationProperties.SetName(match, p.Name);
                // Clearing the field first fires TextChanged, which empties the suggestions before
                // the grant call. addRole is read at click time, so the role picked beside the
                // field applies.
                match.Click += (_, _) => { input.Text = ""; _ = RunAsync(() => src.AddGrant(notebookId, GrantKind.User, pid, addRole)); };
                suggest.Children.Add(match);
            }
            foreach (var t in teams)
            {
                var tid = t.Id;
                var match = new Button { Style = Ui.Style("GhostButtonStyle"), Padding = new Thickness(6, 4, 6, 4), CornerRadius = new CornerRadius(6), HorizontalAlignment = HorizontalAlignment.Stretch, HorizontalContentAlignment = HorizontalAlignment.Left };
                match.Content = TeamRow(o, t.Name, t.MemberIds.Count);
                AutomationProperties.SetAutomationId(match, "nbshare-suggest-team-" + tid);
                AutomationProperties.SetName(match, t.Name);
                match.Click += (_, _) => { input.Text = ""; _ = RunAsync(() => src.AddGrant(notebookId, GrantKind.Team, tid, addRole)); };
                suggest.Children.Add(match);
            }
            // One note covers the case where neither people nor Teams match.
            if (suggest.Children.Count == 0) suggest.Children.Add(PageDialogs.Note(o, $"No one in {wsName} matches “{needle}”.", false, "nbshare-nomatch"));
        }

        input.TextChanged += (_, _) => RenderSuggest();
        // Renders "Loading…" at once, since data is null until LoadAsync finishes.
        RenderRows();

        // Open-fill (renderer.js showSharingDialog): the composer's people first (fast
        // and complete), then the page's grant list; the list shows "Loading…" until it
        // lands, then the rows build themselves.
        _ = LoadAsync();
        async Task LoadAsync()
        {
            var cr = await src.LoadShareCandidates(wsId);
            if (cr.Ok) cands = cr.Value;
            var r = await src.LoadGrants(notebookId);
            if (r.Ok) data = r.Value; else SetError(r.Error);
            // Candidates load first so the first real render already has avatars and emails. A
            // grants error wins the single error line; a candidates error shows only when the
            // grants loaded.
            if (!cr.Ok && r.Ok) SetError(cr.Error);
            RenderRows();
        }
    }

    private static Brush Br(OverlayHost o, string k) => PageDialogs.Br(o, k);

    /// <summary>
    /// This cast chain relies on RolePicker's layout: the button content must stay a Grid whose
    /// first child is the label TextBlock. A null role shows "No access".
    /// </summary>
    private static void SetRoleText(OverlayHost o, Button b, GrantLevel? r) =>
        ((TextBlock)((Grid)b.Content).Children[0]).Text = r is { } gr ? UnifiedRules.RoleLabel(gr) : "No access";

    /// A role picker: a field-styled button (automation name "Role: …") that opens the
    /// shared PopupMenu - role options with their descriptions, plus (offerNone) a
    /// "No access" entry that runs none.
    /// current is read at open time so the check marks are right; pick re-renders.
    /// noAccess shows "No access" on the button for the Everyone row, which has none.
    private static Button RolePicker(OverlayHost o, Func<GrantLevel> current, Action<GrantLevel> pick,
        string id, bool offerNone, Action? none = null, bool noAccess = false)
    {
        var row = new Grid { ColumnSpacing = 6 };
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        // The label is read once when the button is built. Only SetRoleText changes it afterwards.
        row.Children.Add(Ui.Text(noAccess ? "No access" : UnifiedRules.RoleLabel(current()), 13.5, Br(o, "Text"), 500));
        var chev = new Icon("chevron-down", 13, Br(o, "Text2")) { VerticalAlignment = VerticalAlignment.Center };
        // A dropdown affordance: the chevron says "this opens a list".
        Grid.SetColumn(chev, 1);
        row.Children.Add(chev);
        var b = new Button
        {
            Style = Ui.Style("GhostButtonStyle"), Height = 32, Padding = new Thickness(12, 0, 10, 0),
            CornerRadius = new CornerRadius(7), HorizontalAlignment = HorizontalAlignment.Stretch,
            HorizontalContentAlignment = HorizontalAlignment.Stretch, BorderBrush = Br(o, "Border"),
            BorderThickness = new Thickness(1), Background = Br(o, "Bg"), Content = row,
        };
        AutomationProperties.SetAutomationId(b, id);
        AutomationProperties.SetName(b, "Role: " + (noAccess ? "No access" : UnifiedRules.RoleLabel(current())));
        b.Click += (_, _) =>
        {
            // With noAccess no role is checked, so only the "No access" entry carries the check
            // mark.
            var cur = noAccess ? null : (GrantLevel?)current();
            var entries = UnifiedRules.Roles.Select(r => new MenuEntry(UnifiedRules.RoleLabel(r),
                Check: cur == r, Hint: r switch
                {
                    GrantLevel.View => "Read only",
                    GrantLevel.Edit => "Write pages",
                    _ => "Edit + share",
                }, Click: () => pick(r), Id: id + "-" + UnifiedRules.RoleLabel(r).ToLowerInvariant())).ToList();
            // With no remove action, picking this entry does nothing.
            if (offerNone) entries.Add(new MenuEntry("No access", Check: !cur.HasValue, Click: () => none?.Invoke(), Id: id + "-none"));
            PopupMenu.Show(o, entries, b, width: 200, id: "menu-" + id);
        };
        return b;
    }
}
