/*
 * Builds the workspace General and Teams settings pages of the settings view. WsGeneral stacks
 * cards for the name and rename, making another workspace, workspace data, an optional OneNote
 * import, and either delete for the owner or leave for everyone else. WsTeams holds a local Reload
 * that fetches teams and draws them as a parent-then-children tree, one TeamRow per team. Each
 * row's edit actions get the same reload callback and status line. Recolouring reloads every time,
 * while rename, subteam and delete reload only on success. IsAdmin decides which editing controls
 * exist at all, and the small helpers make buttons, icon buttons, colour dots and captions that
 * carry automation ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Views;

/// <summary>
/// Workspace settings.
/// </summary>
internal sealed partial class SettingsView
{
    /// <summary>
    /// This is true only for the roles "owner" and "admin". A null role, "member", "viewer" or any
    /// other value gives false. It is evaluated on each read, but the pages below read it once
    /// while they are being built.
    /// </summary>
    private bool IsAdmin => _source.WorkspaceRole is "owner" or "admin";

    private static string Slug(string s) => PopupMenu.Slug(s);

    /// <summary>
    /// The button is a dialog-style button on the current host with the given automation id and a
    /// fixed height of 30. The enabled state is set after creation, so a button can start disabled,
    /// as Rename does until the text changes.
    /// </summary>
    private Microsoft.UI.Xaml.Controls.Button Act(string text, string id, bool danger = false, bool primary = false, bool enabled = true)
    {
        var b = Dialogs.Btn(_h(), text, primary: primary, danger: danger, id: id);
        b.Height = 30; b.IsEnabled = enabled;
        return b;
    }

    /// <summary>
    /// The tooltip is also set as the accessible name, so a screen reader announces the same words
    /// a pointer hover shows.
    /// </summary>
    private Microsoft.UI.Xaml.Controls.Button Small(string icon, string tip, string id)
    {
        var b = Ui.IconButton(icon, 15, 30, 30, tip);
        Microsoft.UI.Xaml.Automation.AutomationProperties.SetAutomationId(b, id);
        Microsoft.UI.Xaml.Automation.AutomationProperties.SetName(b, tip);
        return b;
    }

    /// <summary>
    /// The circle is size by size (10 by default, 12 in team rows) and is vertically centred in its
    /// cell.
    /// </summary>
    private static Microsoft.UI.Xaml.Shapes.Ellipse Dot(Brush fill, double size = 10) => new()
    { Width = size, Height = size, Fill = fill, VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Center };

    /// <summary>
    /// A line of explanation. Labelled as such, and Muted unless it is a failure: the two
    /// jobs want different colours, and a danger-coloured caption stops reading as copy.
    /// </summary>
    private Microsoft.UI.Xaml.Controls.TextBlock Sentence(string text, string? id = null, bool danger = false)
    {
        // The brush key is "Danger" for failures and "TextMuted" otherwise. Text wraps with no
        // trimming, so long explanations show in full.
        var t = Ui.Text(text, 13, B(danger ? "Danger" : "TextMuted"), 400, 19).With(x =>
        {
            x.TextWrapping = Microsoft.UI.Xaml.TextWrapping.Wrap;
            x.TextTrimming = Microsoft.UI.Xaml.TextTrimming.None;
        });
        // The automation id and the accessible name, which is the full text, are set only when an
        // id is passed.
        if (id is not null)
        {
            Microsoft.UI.Xaml.Automation.AutomationProperties.SetAutomationId(t, id);
            Microsoft.UI.Xaml.Automation.AutomationProperties.SetName(t, text);
        }
        return t;
    }

    /// <summary>
    /// Does nothing when there is no Host.
    /// </summary>
    private void Toast(string text) => Host?.Toast(text);

    private Microsoft.UI.Xaml.FrameworkElement WsGeneral()
    {
        var page = Page("Workspace", "The name everyone in it sees, and what you can do here.");
        // A null role is treated as "member", so the role line gets the member help text and the
        // page offers Leave rather than Delete.
        var role = _source.WorkspaceRole ?? "member";
        // The role and the workspace are read once here. The handlers below keep these values
        // until the page is rebuilt.
        var admin = IsAdmin;
        var ws = FocusedWs();

        var nameCard = new Microsoft.UI.Xaml.Controls.StackPanel { Spacing = 12 };
        nameCard.Children.Add(Ui.Text("Workspace name", 13, B("Text"), 600));

        // A lettermark, not a boxed category glyph: a workspace is the person's own
        // place, so it carries their mark rather than a bare paragraph icon on a fill.
        var row = new Microsoft.UI.Xaml.Controls.Grid { ColumnSpacing = 10 };
        // There are three columns: the lettermark at its own width, the name box filling the rest,
        // and the Rename button at its own width.
        row.ColumnDefinitions.Add(new Microsoft.UI.Xaml.Controls.ColumnDefinition { Width = Microsoft.UI.Xaml.GridLength.Auto });
        row.ColumnDefinitions.Add(new Microsoft.UI.Xaml.Controls.ColumnDefinition { Width = new Microsoft.UI.Xaml.GridLength(1, Microsoft.UI.Xaml.GridUnitType.Star) });
        row.ColumnDefinitions.Add(new Microsoft.UI.Xaml.Controls.ColumnDefinition { Width = Microsoft.UI.Xaml.GridLength.Auto });
        row.Children.Add(new Microsoft.UI.Xaml.Controls.Border
        {
            Width = 36, Height = 36, CornerRadius = new Microsoft.UI.Xaml.CornerRadius(9),
            Background = B("AccentSolid"),
            Child = Ui.Text(ws.Initial, 16, B("TextOnAccent"), 700).With(t =>
            {
                t.HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Center;
                t.VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Center;
            }),
        });
        // Non-admins get a disabled box, so they can read the name but not edit it.
        var name = Box(ws.Name);
        name.IsEnabled = admin;
        Microsoft.UI.Xaml.Automation.AutomationProperties.SetAutomationId(name, "ws-name");
        Microsoft.UI.Xaml.Automation.AutomationProperties.SetName(name, "Workspace name");
        Microsoft.UI.Xaml.Controls.Grid.SetColumn(name, 1);
        row.Children.Add(name);
        // Rename starts disabled because the box still holds the current name. It is collapsed
        // entirely for non-admins.
        var rename = Act("Rename", "ws-rename", primary: true, enabled: false);
        rename.Visibility = admin ? Microsoft.UI.Xaml.Visibility.Visible : Microsoft.UI.Xaml.Visibility.Collapsed;
        Microsoft.UI.Xaml.Controls.Grid.SetColumn(rename, 2);
        row.Children.Add(rename);
        nameCard.Children.Add(row);

        var status = Note("ws-status");
        nameCard.Children.Add(status);

        // The web's Rename: dirty, Enter, and the button lights up only with a change.
        // Only someone who can rename types here; everyone else reads the name.
        name.TextChanged += (_, _) => rename.IsEnabled = name.Text.Trim() != ws.Name && name.Text.Trim().Length > 0;
        // The untrimmed text is sent. The status line shows "Renamed", or the error in the danger
        // colour, before any sync. Only on success does a SyncNow(false) follow and then the
        // toast.
        rename.Click += async (_, _) =>
        {
            var err = await _source.RenameWorkspace(name.Text);
            Say(status, err is null ? "Renamed" : err, err is null ? null : B("Danger"));
            if (err is not null) return;
            await _source.SyncNow(false);
            Toast("Workspace renamed");
        };
        // Enter submits only while Rename is enabled, so an unchanged or blank name is never sent
        // from the keyboard.
        name.KeyDown += (_, e) =>
        {
            if (e.Key == global::Windows.System.VirtualKey.Enter && rename.IsEnabled) rename.RaiseClick();
        };

        // For example, a viewer reads "Your role: viewer — read-only access to shared notebooks".
        nameCard.Children.Add(Ui.Text($"Your role: {role} — {RoleHelp(role)}", 13, B("TextMuted"), 400, 19).With(t => t.TextWrapping = Microsoft.UI.Xaml.TextWrapping.Wrap));
        page.Children.Add(Card(nameCard));

        // Any signed-in person can make a workspace — you own what you create.
        var newCard = new Microsoft.UI.Xaml.Controls.StackPanel { Spacing = 10 };
        newCard.Children.Add(Ui.Text("Another workspace", 14, B("Text"), 600));
        newCard.Children.Add(Sentence("A workspace has its own notebooks, tasks, people and teams. You become its owner."));
        var newBtn = Act("New workspace", "ws-new", enabled: true);
        newBtn.HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Left;
        // This calls the instance overload, which rebuilds the view once a workspace is created.
        newBtn.Click += (_, _) => NewWorkspace();
        newCard.Children.Add(newBtn);
        page.Children.Add(Card(newCard).With(c => c.Margin = new Microsoft.UI.Xaml.Thickness(0, 16, 0, 0)));

        page.Children.Add(WorkspaceDataCard());

        // Shown only to someone who can act on the import, for the focused workspace.
        if (Jalrivio.Windows.Text.OneNoteLinkRules.Offered(role) && _source.FocusedWorkspaceId is not null)
        {
            var importCard = new Microsoft.UI.Xaml.Controls.StackPanel { Spacing = 10 };
            importCard.Children.Add(Ui.Text("Import from OneNote", 14, B("Text"), 600));
            importCard.Children.Add(Sentence("Sign in with Microsoft, pick notebooks, and they are imported into this workspace as private notebooks with their sections, pages, images, attachments and to-dos (as tasks). The import runs in the web app: sign in there if asked."));
            var importBtn = Act("Open in your browser", "ws-onenote-open", enabled: true);
            importBtn.HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Left;
            // FocusedWorkspaceId is already checked as non-null in the condition above. The ?? ""
            // only satisfies the nullable type.
            var url = Jalrivio.Windows.Text.OneNoteLinkRules.Url(_server, _source.FocusedWorkspaceId ?? "");
            // Shell execute hands the URL to the system's default handler. Any exception from
            // starting it is caught and ignored, leaving the page unchanged.
            importBtn.Click += (_, _) => { try { System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true }); } catch { } };
            importCard.Children.Add(importBtn);
            page.Children.Add(Card(importCard).With(c => c.Margin = new Microsoft.UI.Xaml.Thickness(0, 16, 0, 0)));
        }

        var danger = new Microsoft.UI.Xaml.Controls.StackPanel { Spacing = 10 };
        // Only the owner sees Delete. Admins, members, viewers and a null role all get the Leave
        // card.
        if (role == "owner")
        {
            danger.Children.Add(Ui.Text("Danger zone", 14, B("Text"), 600));
            danger.Children.Add(Sentence("Deleting a workspace removes every notebook, page and task in it for everyone. This can’t be undone."));
            var deleteBtn = Act("Delete workspace", "ws-delete", danger: true, enabled: true);
            deleteBtn.HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Left;
            // Confirm runs the delete. The error string or null is returned to Confirm, and the
            // toast appears only when the delete succeeded.
            deleteBtn.Click += (_, _) => Dialogs.Confirm(_h(), $"Delete “{ws.Name}”?",
                "Every notebook, page and task in it is removed for everyone. This cannot be undone.", "Delete workspace",
                danger: true, run: async () =>
                {
                    var err = await _source.DeleteWorkspace();
                    if (err is null) Toast("Workspace deleted");
                    return err;
                });
            danger.Children.Add(deleteBtn);
        }
        else
        {
            // No danger heading over a button that is safe and expected to be clicked.
            // Leaving needs its own confirmation: a person must not lose access to a
            // workspace by a single click.
            danger.Children.Add(Ui.Text("Leave workspace", 14, B("Text"), 600));
            danger.Children.Add(Sentence("You lose access to its notebooks, pages and tasks until someone invites you again."));
            var leaveBtn = Act("Leave workspace", "ws-leave", enabled: true);
            leaveBtn.HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Left;
            leaveBtn.Click += (_, _) => Dialogs.Confirm(_h(), $"Leave “{ws.Name}”?",
                "You lose access to its notebooks, pages and tasks until someone invites you again.", "Leave workspace",
                danger: true, run: async () =>
                {
                    // LeaveWorkspace returns a result with Ok and Error. On failure its Error goes
                    // back to Confirm, and on success null does, after the toast.
                    var left = await _source.LeaveWorkspace();
                    if (!left.Ok) return left.Error;
                    Toast("You left the workspace");
                    return null;
                });
            danger.Children.Add(leaveBtn);
        }
        page.Children.Add(Card(danger).With(c => c.Margin = new Microsoft.UI.Xaml.Thickness(0, 16, 0, 0)));

        return page;
    }

    /// <summary>
    /// "member" and any unlisted role fall to the default text.
    /// </summary>
    private static string RoleHelp(string role) => role switch
    {
        "owner" => "full control, including deleting the workspace",
        "admin" => "manage members and all content",
        "viewer" => "read-only access to shared notebooks",
        _ => "create and edit pages and tasks",
    };

    /// <summary>
    /// This is static, so it can be called with any ShellHost. The prompt starts with an empty
    /// name. On success the toast shows first and then done runs, and done is skipped on any error.
    /// </summary>
    internal static void NewWorkspace(ShellHost host, Action? done = null) =>
        Dialogs.Prompt(host.Overlay, "New workspace", "Workspace name", "", "Create", async name =>
        {
            var err = await host.Source.CreateWorkspace(name);
            if (err is null) { host.Toast("Workspace created"); done?.Invoke(); }
            return err;
        });

    private void NewWorkspace()
    {
        // Does nothing without a Host. After a successful create the whole view is rebuilt so the
        // new workspace shows.
        if (Host is { } h) NewWorkspace(h, () => Rebuild());
    }

    // --- Teams: seen by everyone, colour/member-managed by admins --------------

    private Microsoft.UI.Xaml.FrameworkElement WsTeams()
    {
        var admin = IsAdmin;
        // Non-admins get an extra sentence saying that owners and admins manage teams.
        var page = Page("Teams", "A task can belong to a team, whoever it’s assigned to. Filter by team in All Tasks, group by team in Team, and type +team in quick add." + (admin ? "" : " Owners and admins manage teams."));
        var list = new Microsoft.UI.Xaml.Controls.StackPanel { Spacing = 0 };
        Microsoft.UI.Xaml.Automation.AutomationProperties.SetAutomationId(list, "ws-teams-list");
        Microsoft.UI.Xaml.Automation.AutomationProperties.SetName(list, "Teams");
        var status = Note("ws-teams-status");

        // The bar holding New team is collapsed for non-admins.
        var bar = new Microsoft.UI.Xaml.Controls.StackPanel { Orientation = Microsoft.UI.Xaml.Controls.Orientation.Horizontal, Spacing = 8, Margin = new Microsoft.UI.Xaml.Thickness(0, 0, 0, 12), Visibility = admin ? Microsoft.UI.Xaml.Visibility.Visible : Microsoft.UI.Xaml.Visibility.Collapsed };
        // The team is created with the fixed name "New team" and no parent, and is meant to be
        // renamed from its row afterwards.
        var create = Act("New team", "team-new", false, false, true);
        create.Click += async (_, _) =>
        {
            Say(status, "Creating…", B("TextMuted"));
            // "Creating…" shows while the call runs, and then the error (or nothing) replaces it;
            // the list is reloaded on success so the new team shows.
            var err = await _source.CreateTeam("New team", null);
            // On success an empty string replaces "Creating…", so the danger brush colours
            // nothing.
            Say(status, err ?? "", B("Danger"));
            if (err is null) await Reload();
        };
        bar.Children.Add(create);
        page.Children.Add(bar);

        page.Children.Add(Card(list));
        page.Children.Add(status);
        // Reload is not awaited, so the page returns at once and the card fills in when the load
        // finishes.
        Reload();

        // A subteam shows under its parent, indented.
        async Task Reload()
        {
            // A null Value is treated as an empty list, which shows the empty state.
            var loaded = await _source.LoadTeams();
            // The list is cleared only after the await, so the old rows stay visible while
            // loading.
            list.Children.Clear();
            var teams = loaded.Value ?? [];
            if (teams.Count == 0)
            {
                list.Children.Add(Parts.EmptyState("tag", "No teams", admin ? "Create one above. Tasks, notebooks and pages each take one team, whoever is assigned to them." : "Tasks, notebooks and pages each take one team, whoever is assigned to them."));
                return;
            }
            // Teams are grouped by ParentId, with top-level teams under the null key. A lookup
            // gives an empty sequence for a missing key, so recursion stops at leaves. A team
            // whose ParentId matches no loaded team is never drawn.
            var byParent = teams.ToLookup(t => t.ParentId);
            // Render is depth-first, so each team's subteams follow it directly. For example, A
            // (no parent) then B (parent A) gives A at depth 0 and B at depth 1.
            void Render(string? parent, int depth)
            {
                foreach (var t in byParent[parent])
                {
                    list.Children.Add(TeamRow(t, depth, admin, Reload, status));
                    Render(t.Id, depth + 1);
                }
            }
            Render(null, 0);
        }

        return page;
    }

    /// <summary>
    /// Builds one bordered row: a colour dot in column 0, the name and member summary in column 1,
    /// and admin action buttons in column 2.
    /// </summary>
    private Microsoft.UI.Xaml.UIElement TeamRow(TeamDetail t, int depth, bool admin, Func<Task> reload, Microsoft.UI.Xaml.Controls.TextBlock status)
    {
        // The slug is the base of every automation id in this row and its menus.
        var slug = Slug(t.Name);
        // Left padding is depth × 26, so a depth-1 subteam is indented 26 pixels.
        var grid = new Microsoft.UI.Xaml.Controls.Grid { ColumnSpacing = 8, Padding = new Microsoft.UI.Xaml.Thickness(depth * 26, 6, 0, 6), MinHeight = 44 };
        grid.ColumnDefinitions.Add(new Microsoft.UI.Xaml.Controls.ColumnDefinition { Width = Microsoft.UI.Xaml.GridLength.Auto });
        grid.ColumnDefinitions.Add(new Microsoft.UI.Xaml.Controls.ColumnDefinition { Width = new Microsoft.UI.Xaml.GridLength(1, Microsoft.UI.Xaml.GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new Microsoft.UI.Xaml.Controls.ColumnDefinition { Width = Microsoft.UI.Xaml.GridLength.Auto });

        // Admins get the dot as a button that opens a palette flyout. Everyone else gets a plain
        // dot.
        if (admin)
        {
            // Click the dot: a menu of the palette, each swatch shown in its own colour.
            var dot = new Microsoft.UI.Xaml.Controls.Button
            {
                Style = Ui.Style("GhostButtonStyle"), Width = 30, Height = 30,
                Padding = new Microsoft.UI.Xaml.Thickness(0), CornerRadius = new Microsoft.UI.Xaml.CornerRadius(15),
                Content = Dot(Ui.Hex(t.Color), 12),
            };
            Microsoft.UI.Xaml.Automation.AutomationProperties.SetAutomationId(dot, $"team-color-{slug}");
            Microsoft.UI.Xaml.Automation.AutomationProperties.SetName(dot, $"Colour of {t.Name}, {t.Color}");
            var picker = new Microsoft.UI.Xaml.Controls.MenuFlyout();
            // There is one menu item per colour in AdminRules.Colors. Its automation id drops the
            // leading '#' from the colour text.
            foreach (var c in AdminRules.Colors)
            {
                var item = new Microsoft.UI.Xaml.Controls.MenuFlyoutItem { Text = c, Icon = new Microsoft.UI.Xaml.Controls.FontIcon { Glyph = "\uEA3B", Foreground = Ui.Hex(c) } };
                Microsoft.UI.Xaml.Automation.AutomationProperties.SetAutomationId(item, $"team-color-{slug}-{c.TrimStart('#')}");
                Microsoft.UI.Xaml.Automation.AutomationProperties.SetName(item, c);
                item.Click += async (_, _) =>
                {
                    // The list reloads even after an error, so the dot shows what the server
                    // holds. The error stays in the status line.
                    var err = await _source.RecolorTeam(t.Id, c);
                    if (err is not null) Say(status, err, B("Danger"));
                    await reload();
                };
                picker.Items.Add(item);
            }
            dot.Flyout = picker;
            grid.Children.Add(dot);
        }
        else Ui.Child(grid, Dot(Ui.Hex(t.Color), 12), col: 0);

        // Member ids that match no entry in Members() are dropped. For example, three ids with two
        // matches gives "2 members: …".
        var members = _source.Members();
        var names = t.MemberIds.Select(id => members.FirstOrDefault(m => m.Id == id)?.Name).Where(n => n is not null).Cast<string>().ToList();
        var center = Ui.Stack(Ui.Text(t.Name, 14, B("Text"), 600),
            Ui.Text(names.Count == 0 ? "No members" : $"{names.Count} member{(names.Count == 1 ? "" : "s")}: {string.Join(", ", names)}", 12.5, B("TextMuted")));
        center.Spacing = 1; center.VerticalAlignment = Microsoft.UI.Xaml.VerticalAlignment.Center;
        Ui.Child(grid, center, col: 1);
        Microsoft.UI.Xaml.Automation.AutomationProperties.SetAutomationId(grid, $"team-row-{slug}");
        // The accessible name packs the name, the members (or "no members") and the colour into
        // one phrase.
        Microsoft.UI.Xaml.Automation.AutomationProperties.SetName(grid, $"Team {t.Name}, {(names.Count == 0 ? "no members" : string.Join(", ", names))}, colour {t.Color}");

        if (admin)
        {
            var actions = new Microsoft.UI.Xaml.Controls.StackPanel { Orientation = Microsoft.UI.Xaml.Controls.Orientation.Horizontal, Spacing = 2 };
            var members1 = Small("users", $"Members of {t.Name}", $"team-members-{slug}");
            // The members menu gets the same members list, reload callback and status line as the
            // rest of the row.
            members1.Flyout = TeamMembersMenu(t, slug, members, reload, status);
            actions.Children.Add(members1);
            var rename = Small("pencil", $"Rename {t.Name}", $"team-rename-{slug}");
            // The prompt is prefilled with the current name. The list reloads only on success, and
            // any error string goes back to the prompt.
            rename.Click += (_, _) => Dialogs.Prompt(_h(), "Rename team", "Team name", t.Name, "Rename", async n =>
            {
                var e = await _source.RenameTeam(t.Id, n); if (e is null) await reload(); return e;
            });
            actions.Children.Add(rename);
            // The add-subteam button appears only on top-level rows, so rows at depth 1 or more
            // cannot get children from here.
            if (depth == 0)
            {
                var sub = Small("plus", $"Add a subteam to {t.Name}", $"team-sub-{slug}");
                sub.Click += (_, _) => Dialogs.Prompt(_h(), $"New subteam of {t.Name}", "Team name", "", "Create", async n =>
                {
                    var e = await _source.CreateTeam(n, t.Id); if (e is null) await reload(); return e;
                });
                actions.Children.Add(sub);
            }
            var del = Small("trash", $"Delete {t.Name}", $"team-delete-{slug}");
            // The message depends on depth: a top-level team warns that its subteams go with it.
            del.Click += (_, _) => Dialogs.Confirm(_h(), $"Delete the team “{t.Name}”?",
                depth == 0 ? "Its subteams go with it, and their tasks lose the team." : "Its tasks lose the team.",
                "Delete team", danger: true, run: async () =>
                {
                    var e = await _source.DeleteTeam(t.Id); if (e is null) await reload(); return e;
                });
            actions.Children.Add(del);
            Microsoft.UI.Xaml.Controls.Grid.SetColumn(actions, 2);
            grid.Children.Add(actions);
        }

        // A one-pixel bottom border separates each row from the next.
        return new Microsoft.UI.Xaml.Controls.Border
        {
            BorderBrush = B("Border"), BorderThickness = new Microsoft.UI.Xaml.Thickness(0, 0, 0, 1), Child = grid,
        };
    }
}
