/*
 * Builds two people dialogs: a workspace members panel that lists members and pending invites,
 * sends email invites, changes roles, removes members and leaves the workspace, and a join dialog
 * that looks up an invite token and accepts it. Each dialog keeps its state in local variables
 * captured by nested functions; event handlers change that state and then call render functions
 * that clear and rebuild their part of the tree. Network work goes through `h.Source` calls
 * returning results with `Ok`, `Value` and `Error`; every failure is routed to one error note
 * through `SetError`. In the members panel, each successful change reloads the people list so the
 * rows match the server.
 */
#nullable enable

using System;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Windows.ApplicationModel.DataTransfer;
using Windows.System;

namespace Jalrivio.Windows.Views;

internal static class PeopleDialogs
{
    /// <summary>
    /// Forwards to `PopupMenu.Slug`; used here only to turn an invite's email into part of an
    /// automation id.
    /// </summary>
    private static string Slug(string s) => PopupMenu.Slug(s);

    /// <summary>
    /// Builds a small ghost-style button whose content is a horizontal row with the label
    /// `TextBlock` as its first child, optionally followed by a chevron icon. `RenderCompose`
    /// depends on this layout, because it casts `Children[0]` to a `TextBlock` to relabel the role
    /// button.
    /// </summary>
    private static Button Ghost(OverlayHost o, string text, string id, string name,
                                bool chevron = false, bool bordered = false, bool enabled = true)
    {
        var b = new Button { Style = Ui.Style("GhostButtonStyle"), Height = 28, Padding = new(8, 0, 8, 0), CornerRadius = new(6), IsEnabled = enabled };
        if (bordered) { b.BorderBrush = PageDialogs.Br(o, "Border"); b.BorderThickness = new(1); }
        var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4 };
        row.Children.Add(Ui.Text(text, 12.5, PageDialogs.Br(o, bordered ? "Text2" : "Text2"), weight: 500));
        if (chevron) row.Children.Add(new Icon("chevron-down", 12, PageDialogs.Br(o, "TextMuted")));
        b.Content = row;
        AutomationProperties.SetAutomationId(b, id); AutomationProperties.SetName(b, name);
        return b;
    }

    // ── Members ──────────────────────────────────────────────────────

    public static void Members(ShellHost h) => MembersPanel(h, false);

    /// <summary>
    /// Who is in this workspace. The same panel opens as a dialog, or is
    /// embedded as a settings section.
    /// </summary>
    public static StackPanel MembersPanel(ShellHost h, bool embedded)
    {
        // Everything below is built once per call; the nested functions share these locals and the
        // state declared further down.
        var o = h.Overlay;
        var src = h.Source;

        // A null workspace role is treated as "member", which then feeds `CanManage`,
        // `CanEditMember` and `RolesFor`.
        var myRole = src.WorkspaceRole ?? "member";
        var canManage = PeopleRules.CanManage(myRole);
        // Uses the focused workspace's name when one matches `FocusedWorkspaceId`, and otherwise
        // falls back to `src.Workspace.Name`.
        var wsName = src.Workspaces.FirstOrDefault(w => w.Id == src.FocusedWorkspaceId)?.Name
                     ?? src.Workspace.Name;

        var panel = PageDialogs.Named("members-dialog", "Members", 10);
        // Stays null until the dialog is opened, and always stays null when embedded. Closures
        // read it at click time, so the header's close action works even though it is created
        // before `layer` is assigned.
        OverlayHost.Layer? layer = null;

        if (!embedded)
        {
            panel.Children.Add(PageDialogs.Header(o, "Members",
                $"People in “{wsName}”." + (canManage ? " Invite someone by email, or change what a member can do." : ""),
                () => layer?.Close(), "members-x"));
        }

        // ── Loaded state ─────────────────────────────────────────────
        PeopleInfo? data = null;
        // Set while an invite or leave request is in flight. `Load` and `SetError` clear it, and
        // it disables the Invite and confirm-leave buttons.
        var busy = false;
        // Invite URL from the last invite or resend. `RenderLink` shows a copy row only while it
        // is non-null.
        string? inviteUrl = null;
        // Role for the next invite, chosen from the role menu; it starts as "member" whatever
        // roles the menu offers.
        var inviteRole = "member";
        // Switches the footer between the normal Leave button and the Cancel/confirm pair.
        var confirmLeave = false;

        // ── Invite composer ──────────────────────────────────────────
        var compose = new Grid
        {
            ColumnSpacing = 8,
            Visibility = canManage ? Visibility.Visible : Visibility.Collapsed,
        };
        // The email field stretches, and the role picker and Invite button take only their natural
        // width.
        compose.ColumnDefinitions.Add(new() { Width = new GridLength(1, GridUnitType.Star) });
        compose.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
        compose.ColumnDefinitions.Add(new() { Width = GridLength.Auto });

        var email = PageDialogs.Field(o, "members-invite-email", "Email address");
        compose.Children.Add(email);

        var roleBtn = Ghost(o, "Member", "members-invite-role", "Role for the invite", chevron: true, bordered: true);
        // Taller than Ghost's default 28 so the role button sits level with the email field.
        roleBtn.Height = 36;
        Grid.SetColumn(roleBtn, 1);
        compose.Children.Add(roleBtn);

        var invite = Dialogs.Btn(o, "Invite", primary: true, id: "members-invite-submit");
        Grid.SetColumn(invite, 2);
        compose.Children.Add(invite);
        panel.Children.Add(compose);

        // Holds at most one row, the current invite link, which `RenderLink` clears and rebuilds
        // on each render.
        var linkBox = new StackPanel();
        panel.Children.Add(linkBox);

        // Hidden until `SetError` shows it. Most actions hide it again before they start.
        var error = PageDialogs.Note(o, "", true, "members-error");
        error.Visibility = Visibility.Collapsed;
        panel.Children.Add(error);

        // ── The list ─────────────────────────────────────────────────
        var list = new StackPanel();
        // In a dialog the list scrolls inside a 320-pixel cap. Embedded, it is added directly with
        // no height limit.
        if (!embedded)
        {
            var scroll = new ScrollViewer { MaxHeight = 320, Content = list, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            panel.Children.Add(scroll);
        }
        else panel.Children.Add(list);

        // ── Footer ───────────────────────────────────────────────────
        var footL = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
        var footR = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
        var foot = new Grid { Margin = new(0, 6, 0, 0) };
        foot.ColumnDefinitions.Add(new() { Width = new GridLength(1, GridUnitType.Star) });
        foot.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
        foot.Children.Add(footL);
        Grid.SetColumn(footR, 1);
        foot.Children.Add(footR);
        panel.Children.Add(foot);

        // Only the dialog form opens an overlay layer; embedded callers receive the panel as the
        // return value and place it themselves.
        if (!embedded) layer = PageDialogs.Open(o, 520, panel, 80);

        // Relabels the role button for `inviteRole` and enables Invite only when nothing is in
        // flight, the user can manage, and the trimmed email passes `LooksLikeEmail`.
        void RenderCompose()
        {
            ((TextBlock)((StackPanel)roleBtn.Content).Children[0]).Text = PeopleRules.RoleLabel(inviteRole);
            AutomationProperties.SetItemStatus(roleBtn, "role=" + inviteRole);
            invite.IsEnabled = !busy && canManage && PageToolRules.LooksLikeEmail(email.Text.Trim());
        }

        // Rebuilds the link row from scratch; with a null `inviteUrl` the box is left empty.
        void RenderLink()
        {
            linkBox.Children.Clear();
            if (inviteUrl is null) return;

            var row = new Grid { ColumnSpacing = 8, Padding = new(8) };
            row.ColumnDefinitions.Add(new() { Width = new GridLength(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new() { Width = GridLength.Auto });

            var url = PageDialogs.Wrap(Ui.Text(inviteUrl, 12, PageDialogs.Br(o, "Text2")));
            url.FontFamily = Ui.Mono;
            url.TextTrimming = TextTrimming.CharacterEllipsis;
            url.MaxLines = 2;
            AutomationProperties.SetAutomationId(url, "members-invite-url");
            AutomationProperties.SetName(url, inviteUrl);
            row.Children.Add(url);

            var copy = new Button { Style = Ui.Style("GhostButtonStyle"), Height = 28, Padding = new(8, 0, 8, 0), CornerRadius = new(6) };
            var copyRow = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4 };
            copyRow.Children.Add(new Icon("copy", 14, PageDialogs.Br(o, "Text")));
            copyRow.Children.Add(Ui.Text("Copy link", 12.5, PageDialogs.Br(o, "Text"), weight: 500));
            copy.Content = copyRow;
            AutomationProperties.SetAutomationId(copy, "members-invite-copy");
            AutomationProperties.SetName(copy, "Copy link");

            // Copies the URL into a local so the Copy handler uses the link shown in this row,
            // even if `inviteUrl` changes before the click.
            var copyUrl = inviteUrl;
            copy.Click += (_, _) =>
            {
                // Any exception thrown while setting the clipboard is caught and ignored, and the
                // button still switches to the Copied state below.
                try
                {
                    var pkg = new DataPackage();
                    pkg.SetText(copyUrl);
                    Clipboard.SetContent(pkg);
                }
                catch (Exception) { }
                // The Copied label and the `copied=1` status remain until the next `RenderLink`
                // replaces the whole row.
                copyRow.Children.Clear();
                copyRow.Children.Add(new Icon("check", 14, PageDialogs.Br(o, "Text")));
                copyRow.Children.Add(Ui.Text("Copied", 12.5, PageDialogs.Br(o, "Text"), weight: 500));
                AutomationProperties.SetItemStatus(copy, "copied=1");
            };
            Grid.SetColumn(copy, 1);
            row.Children.Add(copy);

            linkBox.Children.Add(new Border
            {
                Background = PageDialogs.Br(o, "BgSubtle"),
                BorderBrush = PageDialogs.Br(o, "Border"),
                BorderThickness = new(1),
                CornerRadius = new(8),
                Child = row,
            });
        }

        // Shows a Loading note until the first `Load` finishes. After that it rebuilds member
        // rows, then pending-invite rows, from `data`.
        void RenderList()
        {
            list.Children.Clear();
            if (data is null)
            {
                list.Children.Add(PageDialogs.Note(o, "Loading…", false, "members-loading"));
                return;
            }
            // Summarises the list for automation, for example three members, one invite and an
            // admin viewer give "members=3 invites=1 role=admin".
            AutomationProperties.SetItemStatus(panel, $"members={data.Members.Count} invites={data.Invites.Count} role={myRole}");

            foreach (var m in data.Members)
            {
                // A row is the current user's when its id equals `src.UserId`. That flag adds the
                // "you" tag and is passed to `CanEditMember`.
                var me = m.Id == src.UserId;
                var editable = PeopleRules.CanEditMember(myRole, m.Role, me);

                var row = new Grid { ColumnSpacing = 6, Margin = new(0, 4, 0, 4) };
                row.ColumnDefinitions.Add(new() { Width = new GridLength(1, GridUnitType.Star) });
                row.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
                row.ColumnDefinitions.Add(new() { Width = GridLength.Auto });

                row.Children.Add(PageDialogs.Person(o, m.Name, m.Email, m.Color, me ? "you" : null));

                // The role button is always shown, but it is disabled and has no chevron when the
                // viewer may not edit this member.
                Button rb = Ghost(o,
                    PeopleRules.RoleLabel(m.Role), "member-role-" + m.Id, m.Name + ": " + PeopleRules.RoleLabel(m.Role),
                    chevron: editable, bordered: true, enabled: editable);
                AutomationProperties.SetItemStatus(rb, "role=" + m.Role);
                // The menu offers the roles `RolesFor(myRole)` returns and checks the member's
                // current role. Each entry captures this loop's `m` and `r`, and choosing the
                // current role is ignored inside `ChangeRole`.
                rb.Click += (_, _) => PopupMenu.Show(o,
                    [.. PeopleRules.RolesFor(myRole).Select(r => new MenuEntry(PeopleRules.RoleLabel(r), null,
                        () => _ = ChangeRole(m, r),
                        false, null, false, null, r == m.Role,
                        Id: "member-role-opt-" + r))],
                    rb, width: 160);
                Grid.SetColumn(rb, 1);
                row.Children.Add(rb);

                // The remove button exists only on rows the viewer may edit.
                if (editable)
                {
                    var remove = Ui.IconButton("x", 14, 28, 28, "Remove " + m.Name, 6);
                    AutomationProperties.SetAutomationId(remove, "member-remove-" + m.Id);
                    AutomationProperties.SetName(remove, "Remove " + m.Name);
                    remove.Click += (_, _) => _ = RemoveMember(m);
                    Grid.SetColumn(remove, 2);
                    row.Children.Add(remove);
                }
                list.Children.Add(row);
            }

            // The PENDING INVITES heading and its rows appear only when at least one invite is
            // pending.
            if (data.Invites.Count > 0)
            {
                list.Children.Add(Ui.Text("PENDING INVITES", 11, PageDialogs.Br(o, "TextMuted"), weight: 600,
                                          tracking: 0.04).With(t => t.Margin = new(0, 10, 0, 2)));
                foreach (var inv in data.Invites)
                {
                    var row = new Grid { ColumnSpacing = 6, Margin = new(0, 4, 0, 4) };
                    row.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
                    row.ColumnDefinitions.Add(new() { Width = new GridLength(1, GridUnitType.Star) });
                    row.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
                    row.ColumnDefinitions.Add(new() { Width = GridLength.Auto });

                    row.Children.Add(new Border
                    {
                        Width = 28, Height = 28, CornerRadius = new(14),
                        Background = PageDialogs.Br(o, "BgSubtle"),
                        Child = new Icon("mail", 14, PageDialogs.Br(o, "TextMuted"))
                        { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center },
                    });
                    var meta = new StackPanel { Spacing = 1, Margin = new(6, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center };
                    meta.Children.Add(Ui.Text(inv.Email, 14, PageDialogs.Br(o, "Text")));
                    // Shows the invite's role string as stored rather than passing it through
                    // `RoleLabel`.
                    meta.Children.Add(Ui.Text("Invited as " + inv.Role, 12, PageDialogs.Br(o, "TextMuted")));
                    Grid.SetColumn(meta, 1);
                    row.Children.Add(meta);

                    // Automation ids for invite rows come from the slugged email, because invites
                    // here have no id of their own.
                    var resend = Ghost(o, "Resend", "invite-resend-" + Slug(inv.Email), "Resend the invite for " + inv.Email);
                    resend.Click += (_, _) => _ = Resend(inv);
                    Grid.SetColumn(resend, 2);
                    row.Children.Add(resend);

                    var revoke = Ui.IconButton("x", 14, 28, 28, "Cancel the invite for " + inv.Email, 6);
                    AutomationProperties.SetAutomationId(revoke, "invite-revoke-" + Slug(inv.Email));
                    AutomationProperties.SetName(revoke, "Cancel the invite for " + inv.Email);
                    revoke.Click += (_, _) => _ = Revoke(inv);
                    Grid.SetColumn(revoke, 3);
                    row.Children.Add(revoke);

                    list.Children.Add(row);
                }
            }
        }

        // Rebuilds the footer in one of two states: while confirming, it shows Cancel and a danger
        // button naming the workspace; otherwise it shows Leave workspace on the left and, in
        // dialog form only, Done on the right.
        void RenderFoot()
        {
            footL.Children.Clear(); footR.Children.Clear();
            if (confirmLeave)
            {
                var cancel = Dialogs.Btn(o, "Cancel", id: "members-leave-cancel");
                cancel.Click += (_, _) => { confirmLeave = false; RenderFoot(); };
                var go = Dialogs.Btn(o, "Leave “" + wsName + "”", danger: true, id: "members-leave-confirm");
                // Disabled while a request is in flight, so a leave in progress cannot be started
                // again.
                go.IsEnabled = !busy;
                go.Click += (_, _) => _ = Leave();
                footR.Children.Add(cancel); footR.Children.Add(go);
                return;
            }

            var leave = Dialogs.Btn(o, "Leave workspace", id: "members-leave");
            // Entering the confirm step also hides any earlier error, so stale messages do not sit
            // beside the confirm buttons.
            leave.Click += (_, _) => { confirmLeave = true; error.Visibility = Visibility.Collapsed; RenderFoot(); };
            footL.Children.Add(leave);

            if (!embedded)
            {
                var done = Dialogs.Btn(o, "Done", primary: true, id: "members-done");
                done.Click += (_, _) => layer?.Close();
                footR.Children.Add(done);
            }
        }

        // Runs the four renderers in order; all are cheap rebuilds from the shared state.
        void Render()
        {
            RenderCompose(); RenderLink(); RenderList(); RenderFoot();
        }

        // Clears `busy` so the buttons come back, shows the message, and re-renders everything.
        void SetError(string e)
        {
            busy = false;
            error.Text = e; error.Visibility = Visibility.Visible;
            Render();
        }

        // Clears `busy` once the people list returns, whether or not the call succeeded.
        async System.Threading.Tasks.Task Load()
        {
            var r = await src.LoadPeople();
            busy = false;
            // On failure, keeps any earlier data, or substitutes an empty list so the panel stops
            // showing Loading, then reports the error.
            if (r.Ok) { data = r.Value; Render(); }
            else { data ??= new PeopleInfo([], []); SetError(r.Error!); }
        }

        // Returns early when busy, when the user cannot manage, or when the trimmed email fails
        // the check, so Enter and the Invite button share the same guard.
        async System.Threading.Tasks.Task Send()
        {
            if (busy || !canManage) return;
            var to = email.Text.Trim();
            if (!PageToolRules.LooksLikeEmail(to)) return;
            // Sets `busy` and re-renders the compose row at once, which disables Invite for the
            // length of the request.
            busy = true; error.Visibility = Visibility.Collapsed; RenderCompose();

            var r = await src.InviteToWorkspace(to, inviteRole);
            if (!r.Ok) { SetError(r.Error!); return; }

            email.Text = "";
            // Keeps a link only when the server reports the status "invited"; any other status
            // clears a link left from before. The new link appears when `Load` re-renders.
            inviteUrl = r.Value!.Status == "invited" ? r.Value.InviteUrl : null;
            h.Toast(PeopleRules.InvitedToast(r.Value!, to));
            // `busy` stays true until this reload clears it.
            await Load();
        }

        // Unlike `Send`, this does not check or set `busy`. It replaces the shown link with the
        // resent one.
        async System.Threading.Tasks.Task Resend(PendingInviteInfo i)
        {
            error.Visibility = Visibility.Collapsed;
            var r = await src.ResendWorkspaceInvite(i.Email);
            if (!r.Ok) { SetError(r.Error!); return; }
            inviteUrl = r.Value!.InviteUrl;
            h.Toast(PeopleRules.ResentToast(r.Value, i.Email));
            await Load();
        }

        async System.Threading.Tasks.Task Revoke(PendingInviteInfo i)
        {
            error.Visibility = Visibility.Collapsed;
            var r = await src.RevokeWorkspaceInvite(i.Email);
            if (!r.Ok) { SetError(r.Error!); return; }
            await Load();
        }

        // Selecting the role the member already has sends nothing.
        async System.Threading.Tasks.Task ChangeRole(MemberInfo m, string role)
        {
            if (role == m.Role) return;
            error.Visibility = Visibility.Collapsed;
            var r = await src.SetMemberRole(m.Id, role);
            if (!r.Ok) { SetError(r.Error!); return; }
            h.Toast($"{m.Name} is {role} now");
            await Load();
        }

        async System.Threading.Tasks.Task RemoveMember(MemberInfo m)
        {
            error.Visibility = Visibility.Collapsed;
            var r = await src.RemoveMember(m.Id);
            if (!r.Ok) { SetError(r.Error!); return; }
            h.Toast("Removed " + m.Name);
            await Load();
        }

        // Disables the confirm button through `RenderFoot` before the request goes out.
        async System.Threading.Tasks.Task Leave()
        {
            busy = true; error.Visibility = Visibility.Collapsed; RenderFoot();
            var r = await src.LeaveWorkspace();
            // On failure it returns to the normal footer before showing the error.
            if (!r.Ok) { confirmLeave = false; SetError(r.Error!); return; }

            layer?.Close();
            h.Toast("You left the workspace");
            // Closes the dialog when there is one; embedded, it sends the user to the workspaces
            // section of settings instead.
            if (embedded) h.OpenSettingsAt("workspaces");
        }

        // The invite role menu only updates local state and the compose row; nothing is sent until
        // Invite is pressed.
        roleBtn.Click += (_, _) => PopupMenu.Show(o,
            [.. PeopleRules.RolesFor(myRole).Select(r => new MenuEntry(PeopleRules.RoleLabel(r), null,
                () => { inviteRole = r; RenderCompose(); },
                false, null, false, null, r == inviteRole,
                Id: "members-invite-role-" + r))],
            roleBtn, width: 160);

        // Re-checks the email on every keystroke so the Invite button's enabled state follows the
        // text.
        email.TextChanged += (_, _) => RenderCompose();
        // Enter submits through `Send`, which applies the same guards as the button; marking the
        // key handled keeps it from going further.
        email.KeyDown += (_, e) => { if (e.Key == VirtualKey.Enter) { e.Handled = true; _ = Send(); } };
        invite.Click += (_, _) => _ = Send();
        // Focuses the email field only in dialog form and only for users who can invite.
        email.Loaded += (_, _) => { if (canManage && !embedded) email.Focus(FocusState.Programmatic); };

        // The first render shows Loading. `Load` then runs without being awaited, so the panel is
        // returned before any data arrives.
        Render();
        _ = Load();
        return panel;
    }

    // ── Join an invitation ───────────────────────────────────────────

    /// <summary>
    /// Claim an invitation someone sent by email.
    ///
    /// Before joining, the recipient sees what the invite grants: which workspace
    /// or page, who it came from, and whether they can edit.
    ///
    /// The caller may already hold the token; otherwise the field takes a pasted link.
    /// </summary>
    public static void JoinInvite(ShellHost h, string? token = null)
    {
        // The dialog moves through two steps: paste or receive a link, look it up, then accept it.
        // `info` is null during the first step and set during the second.
        var o = h.Overlay;
        var src = h.Source;

        var panel = PageDialogs.Named("join-dialog", "Join with an invite link", 10);
        OverlayHost.Layer? layer = null;

        panel.Children.Add(PageDialogs.Header(o, "Join with an invite link", null,
                                              () => layer?.Close(), "join-x"));

        var input = PageDialogs.Field(o, "join-input", "Paste the link from your email");
        var go = Dialogs.Btn(o, "Continue", primary: true, id: "join-continue");
        var cancel = Dialogs.Btn(o, "Cancel", id: "join-cancel");

        var body = new StackPanel { Spacing = 6 };
        var error = PageDialogs.Note(o, "", true, "join-error");
        error.Visibility = Visibility.Collapsed;

        // The link field is hidden once an invite has been looked up, leaving only the summary
        // card.
        UIElement form = PageDialogs.Labelled(o, "Invite link", input);
        panel.Children.Add(form);
        panel.Children.Add(body);
        panel.Children.Add(error);
        panel.Children.Add(PageDialogs.Foot(cancel, go));

        // The layer is opened before the handlers are attached; Cancel closes it at any step.
        layer = PageDialogs.Open(o, 440, panel, 120);
        cancel.Click += (_, _) => layer.Close();

        InviteLinkInfo? info = null;
        // The token that was actually looked up. `Accept` sends this value, not whatever is in the
        // input now.
        string shown = "";
        var busy = false;

        // Rebuilds the summary card and the primary button from `info` and `busy`.
        void Render()
        {
            body.Children.Clear();
            form.Visibility = info is null ? Visibility.Visible : Visibility.Collapsed;

            if (info is not null)
            {
                var card = new StackPanel { Spacing = 6, Padding = new(12) };
                AutomationProperties.SetAutomationId(card, "join-info");
                AutomationProperties.SetName(card, "Invite");

                // A page invite is described by its title, shown as "Untitled" when empty, and by
                // edit or view access; a workspace invite is described by its role.
                if (info.PageTitle is { } title)
                {
                    card.Children.Add(PageDialogs.Wrap(Ui.Text(
                        $"{info.InvitedBy} shared “{(title.Length == 0 ? "Untitled" : title)}” with you",
                        14, PageDialogs.Br(o, "Text"), weight: 500)));
                    card.Children.Add(PageDialogs.Wrap(Ui.Text(
                        $"In “{info.WorkspaceName}”. You can {(info.PageCanEdit ? "edit" : "view")} it.",
                        13, PageDialogs.Br(o, "Text2"))));
                }
                else
                {
                    card.Children.Add(PageDialogs.Wrap(Ui.Text(
                        $"{info.InvitedBy} invited you to “{info.WorkspaceName}”", 14,
                        PageDialogs.Br(o, "Text"), weight: 500)));
                    card.Children.Add(PageDialogs.Wrap(Ui.Text(
                        $"You join as {info.Role}.", 13, PageDialogs.Br(o, "Text2"))));
                }

                card.Children.Add(PageDialogs.Note(o, $"Sent to {info.Email}. Only that account can accept it.", false, null));
                // An expired invite still shows its details, and the button below stays disabled.
                if (info.Expired)
                    card.Children.Add(PageDialogs.Note(o, "This invite has expired. Ask for a new one.", true, "join-expired"));

                body.Children.Add(new Border
                {
                    Background = PageDialogs.Br(o, "BgSubtle"),
                    BorderBrush = PageDialogs.Br(o, "Border"),
                    BorderThickness = new(1),
                    CornerRadius = new(8),
                    Child = card,
                });
            }

            // Button text by step and state: before lookup it reads "Continue" or "Looking…";
            // after lookup it reads "Join" for a workspace, "Open the page" for a page, or
            // "Joining…" while accepting.
            var label = info is null
                ? (busy ? "Looking…" : "Continue")
                : (busy ? "Joining…" : info.PageTitle is null ? "Join" : "Open the page");
            go.Content = Ui.Text(label, 13.5, PageDialogs.Br(o, "TextOnAccent"), weight: 600);
            AutomationProperties.SetName(go, label);
            AutomationProperties.SetItemStatus(panel, info is null ? "step=link" : "step=accept");
            // In the first step the button needs a token that can be pulled from the text; in the
            // second it needs an invite that has not expired.
            go.IsEnabled = !busy && (info is null
                ? PeopleRules.TokenFromLink(input.Text).Length > 0
                : !info.Expired);
        }

        // Same pattern as in the members panel: clear `busy`, show the message, re-render. `info`
        // is left as it was, so the dialog stays on its current step.
        void SetError(string e)
        {
            busy = false;
            error.Text = e; error.Visibility = Visibility.Visible;
            Render();
        }

        // Does nothing when no token can be extracted or a lookup is already running.
        async System.Threading.Tasks.Task Look()
        {
            var token = PeopleRules.TokenFromLink(input.Text);
            if (token.Length == 0 || busy) return;
            busy = true; error.Visibility = Visibility.Collapsed; Render();

            var r = await src.LookUpInvite(token);
            if (!r.Ok) { SetError(r.Error!); return; }
            // On success it records the token and moves to the accept step.
            busy = false; info = r.Value; shown = token; Render();
        }

        // Reads the workspace name and the page flag before the await, so the toast text does not
        // depend on `info` after the request.
        async System.Threading.Tasks.Task Accept()
        {
            if (info is null || busy) return;
            busy = true; error.Visibility = Visibility.Collapsed; Render();

            var name = info.WorkspaceName;
            var isPage = info.PageTitle is not null;
            var r = await src.AcceptInvite(shown);
            if (!r.Ok) { SetError(r.Error!); return; }

            // The dialog is closed before navigation, so the opened page is not left underneath
            // it.
            layer.Close();
            // A page-scoped invite lands them straight on the page it shared.
            if (r.Value!.PageId is { } pid) h.OpenPage(pid);
            h.Toast(isPage
                ? "The page is shared with you"
                : $"You joined “{name}”");
        }

        // One button serves both steps: lookup while `info` is null, accept afterwards.
        go.Click += (_, _) => { if (info is null) _ = Look(); else _ = Accept(); };
        input.TextChanged += (_, _) => Render();
        // Enter always starts a lookup; once the field is hidden after a successful lookup, the
        // accept step uses the button.
        input.KeyDown += (_, e) => { if (e.Key == VirtualKey.Enter) { e.Handled = true; _ = Look(); } };

        input.Loaded += (_, _) => input.Focus(FocusState.Programmatic);
        Render();

        // A token handed in by the caller is placed in the field and looked up at once, which
        // skips the paste step. Setting the text also triggers a render through `TextChanged`.
        if (!string.IsNullOrWhiteSpace(token))
        {
            input.Text = token!;
            _ = Look();
        }
    }
}
