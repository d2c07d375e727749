/*
 * Builds the page dialogs in code as WinUI panels and shows them as cards on the overlay host.
 * Each public method assembles a panel from the shared helpers (Named, Header, Note, Field, Pass,
 * Labelled, Foot) and opens it through Open. It then wires local functions that close over the
 * returned layer, a busy flag and whatever the dialog has loaded. Calls to the host's Source are
 * awaited and report either a result with Ok, Value and Error or an error string that is null on
 * success. On success a dialog usually closes its layer and toasts through the host; on failure it
 * shows the error in a danger note and stays open. Handlers that close the layer directly are
 * attached only after Open has assigned it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Views;

/// <summary>
/// The dialogs a page opens: version history, sharing, locking, its icon,
/// Markdown export and the locked-pages password reset. Primary button
/// confirms.
/// </summary>
internal static class PageDialogs
{
    /// <summary>
    /// Every brush in these dialogs is fetched by key through this helper, which passes the overlay
    /// host along to ThemeBrushes.Get; keys used below include "Text", "TextMuted", "Danger",
    /// "Border" and "AccentSoft".
    /// </summary>
    internal static Brush Br(OverlayHost o, string k) => ThemeBrushes.Get(k, o);

    /// <summary>
    /// The container a dialog hangs off, named on its root for automation.
    /// </summary>
    internal static StackPanel Named(string id, string name, double spacing = 10)
    {
        // Spacing defaults to 10; the share dialog's access-level segment reuses this with spacing
        // 2 and makes it horizontal.
        var panel = new StackPanel { Spacing = spacing };
        AutomationProperties.SetAutomationId(panel, id);
        AutomationProperties.SetName(panel, name);
        return panel;
    }

    /// <summary>
    /// Mutates and returns the same text block, so it can wrap a Ui.Text call inline; callers that
    /// want an ellipsis, such as the invite link, set trimming again afterwards.
    /// </summary>
    internal static TextBlock Wrap(TextBlock t)
    {
        t.TextWrapping = TextWrapping.WrapWholeWords;
        t.TextTrimming = TextTrimming.None;
        return t;
    }

    internal static TextBlock Note(OverlayHost o, string text, bool danger = false, string? id = null)
    {
        // Danger notes use the "Danger" brush and ordinary ones "TextMuted", both at 12.5 with a
        // line height of 18.
        var t = Wrap(Ui.Text(text, 12.5, Br(o, danger ? "Danger" : "TextMuted"), 400, 18));
        // The automation id and name are set only when an id is given, and the name is fixed to
        // the text passed here; LockReset's Show sets the name again whenever it changes the
        // note's text.
        if (id != null)
        {
            AutomationProperties.SetAutomationId(t, id);
            AutomationProperties.SetName(t, text);
        }
        return t;
    }

    /// <summary>
    /// The heading and a close button.
    /// </summary>
    internal static Grid Header(OverlayHost o, string title, string? description, Action close, string closeId)
    {
        var head = new Grid { ColumnSpacing = 8 };
        // The star column lets the title and description take the remaining width and wrap, while
        // the auto column sizes to the close button.
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        var text = new StackPanel { Spacing = 4 };
        text.Children.Add(Wrap(Ui.Text(title, 16, Br(o, "Text"), 650)));
        // A null description omits the second line entirely, whereas an empty string would still
        // add an empty text block.
        if (description != null)
        {
            text.Children.Add(Wrap(Ui.Text(description, 12.5, Br(o, "TextMuted"), 400, 18)));
        }
        head.Children.Add(text);

        var x = Ui.IconButton("x", 16, 28, 28, "Close", 6);
        // Top alignment keeps the close button level with the first title line when the heading
        // wraps onto several lines.
        x.VerticalAlignment = VerticalAlignment.Top;
        AutomationProperties.SetAutomationId(x, closeId);
        AutomationProperties.SetName(x, "Close");
        // The dialogs pass a local Close that uses a null-conditional call, because the header is
        // built before Open has returned the layer.
        x.Click += (_, _) => close();
        Grid.SetColumn(x, 1);
        head.Children.Add(x);
        return head;
    }

    internal static StackPanel Foot(params UIElement[] buttons)
    {
        // Buttons appear left to right in the order passed; the dialogs pass the secondary button
        // first and the primary last, so the primary sits at the right edge.
        var panel = new StackPanel
        {
            Orientation = Orientation.Horizontal,
            Spacing = 8,
            HorizontalAlignment = HorizontalAlignment.Right,
            Margin = new Thickness(0, 6, 0, 0),
        };
        foreach (var b in buttons)
        {
            panel.Children.Add(b);
        }
        return panel;
    }

    internal static TextBox Field(OverlayHost o, string id, string placeholder)
    {
        var box = new TextBox
        {
            PlaceholderText = placeholder,
            Height = 36,
            FontSize = 14,
            Padding = new Thickness(10, 7, 10, 7),
            CornerRadius = new CornerRadius(8),
        };
        // The placeholder doubles as the automation name, so a test or screen reader finds the box
        // by the same words the user sees.
        AutomationProperties.SetAutomationId(box, id);
        AutomationProperties.SetName(box, placeholder);
        return box;
    }

    private static PasswordBox Pass(string id, string label)
    {
        // Uses the same height, font size, padding and corner radius as Field, so password boxes
        // and text boxes line up in one dialog.
        var p = new PasswordBox
        {
            Height = 36,
            FontSize = 14,
            Padding = new Thickness(10, 7, 10, 7),
            CornerRadius = new CornerRadius(8),
            PlaceholderText = label,
        };
        AutomationProperties.SetAutomationId(p, id);
        AutomationProperties.SetName(p, label);
        return p;
    }

    internal static UIElement Labelled(OverlayHost o, string label, UIElement field) =>
        new StackPanel { Spacing = 4, Children = { Ui.Text(label, 12.5, Br(o, "TextMuted")), field } };

    internal static OverlayHost.Layer Open(OverlayHost o, double width, UIElement content, double top = 90)
    {
        // Wraps the content in Dialogs.Card at the given width, centred horizontally and pinned to
        // the top with the given offset (90 by default); closeOnScrim lets a click on the scrim
        // close it. The returned layer is what every handler later closes.
        return o.Show(Dialogs.Card(o, width, content), HorizontalAlignment.Center, VerticalAlignment.Top,
            new Thickness(0, top, 0, 0), closeOnScrim: true);
    }

    /// <summary>
    /// Earlier versions of a page, and restoring one.
    /// </summary>
    public static void VersionHistory(ShellHost h, string pageId)
    {
        var o = h.Overlay;
        var src = h.Source;
        var panel = Named("version-dialog", "Version history");

        // The layer is null until Open returns, but the header needs a close action earlier, so
        // Close tolerates null; handlers wired after Open call layer.Close directly.
        OverlayHost.Layer? layer = null;
        void Close() => layer?.Close();
        panel.Children.Add(Header(o, "Version history", null, Close, "version-x"));

        var list = new StackPanel();
        // The version list is capped at 190 pixels and scrolls beyond that.
        var scroll = new ScrollViewer { MaxHeight = 190, Content = list, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
        var previewText = Wrap(Ui.Text("", 13, Br(o, "Text"), 400, 19));
        previewText.Margin = new Thickness(10);
        AutomationProperties.SetAutomationId(previewText, "version-preview");
        var previewBox = new Border
        {
            Height = 170,
            Background = Br(o, "Bg"),
            BorderBrush = Br(o, "Border"),
            BorderThickness = new Thickness(1),
            CornerRadius = new CornerRadius(8),
            Child = new ScrollViewer { Content = previewText, VerticalScrollBarVisibility = ScrollBarVisibility.Auto },
        };

        // While loading, this note is the only body shown; the list and preview stay collapsed
        // until Load finds at least one version.
        var info = Note(o, "Loading…", false, "version-note");
        var error = Note(o, "", true);
        error.Visibility = Visibility.Collapsed;
        var close = Dialogs.Btn(o, "Close", false, false, "version-close");
        // The restore button stays hidden until a version is selected and the source reports that
        // this page can be restored.
        var restore = Dialogs.Btn(o, "Restore this version", true, false, "version-restore");
        restore.Visibility = Visibility.Collapsed;

        panel.Children.Add(info);
        panel.Children.Add(scroll);
        panel.Children.Add(previewBox);
        panel.Children.Add(error);
        panel.Children.Add(Foot(close, restore));
        // A chained assignment collapses both the list and the preview box in one statement.
        scroll.Visibility = previewBox.Visibility = Visibility.Collapsed;

        layer = Open(o, 560, panel);
        close.Click += (_, _) => layer.Close();

        // versions stays empty and selected null until Load succeeds; Render, Select and the
        // restore handler all read these two locals.
        IReadOnlyList<VersionInfo> versions = Array.Empty<VersionInfo>();
        string? selected = null;

        void SetError(string e) { error.Text = e; error.Visibility = Visibility.Visible; }

        // Rebuilds every row from versions on each call, so after a click only the newly selected
        // row carries the AccentSoft background and the item status "selected=1"; every other row
        // gets "selected=0".
        void Render()
        {
            list.Children.Clear();
            foreach (var ver in versions)
            {
                var labels = new StackPanel { Spacing = 1 };
                labels.Children.Add(Ui.Text(ver.When, 14, Br(o, "Text"), 500));
                labels.Children.Add(Ui.Text(ver.Who + " · " + ver.Detail, 12, Br(o, "TextMuted"), 400));

                var row = new Button
                {
                    Style = Ui.Style("GhostButtonStyle"),
                    Padding = new Thickness(10, 6, 10, 6),
                    CornerRadius = new CornerRadius(6),
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    HorizontalContentAlignment = HorizontalAlignment.Left,
                    Content = labels,
                    Background = ver.Id == selected ? Br(o, "AccentSoft") : null,
                };
                AutomationProperties.SetAutomationId(row, "version-" + ver.Id);
                AutomationProperties.SetName(row, ver.When);
                AutomationProperties.SetItemStatus(row, "selected=" + (ver.Id == selected ? "1" : "0"));
                // The id is copied into a loop-local so each row's click handler selects its own
                // version.
                var id = ver.Id;
                row.Click += (_, _) => Select(id);
                list.Children.Add(row);
            }
        }

        // Async void so that both row clicks and Load can start it without awaiting. It records
        // the selection, re-renders the list, shows "Loading…" in the preview, hides any earlier
        // error and disables restore until the preview arrives.
        async void Select(string id)
        {
            selected = id;
            previewText.Text = "Loading…";
            error.Visibility = Visibility.Collapsed;
            Render();
            // Visibility is decided again on every selection from CanRestoreVersion; the button
            // stays disabled until a preview loads successfully.
            restore.Visibility = src.CanRestoreVersion(pageId) ? Visibility.Visible : Visibility.Collapsed;
            restore.IsEnabled = false;
            var r = await src.VersionPreview(pageId, id);
            // Drops a stale result. Clicking version A and then B sets selected to B before A's
            // preview returns, so A's call stops here and cannot overwrite B's preview or the
            // state of the restore button.
            if (selected != id)
            {
                return;
            }
            // On failure the preview shows a fixed message, and the source's own error text goes
            // into the danger note.
            previewText.Text = r.Ok ? r.Value : "Can’t show this version.";
            if (!r.Ok)
            {
                SetError(r.Error);
            }
            restore.IsEnabled = r.Ok;
        }

        // Fetches the version list once per dialog. A failure hides the info note and shows the
        // error. An empty list keeps the note with an explanation and leaves the list and preview
        // collapsed. Otherwise it reveals both and selects the first entry.
        async System.Threading.Tasks.Task Load()
        {
            var r = await src.LoadVersions(pageId);
            if (!r.Ok)
            {
                info.Text = "";
                info.Visibility = Visibility.Collapsed;
                SetError(r.Error);
                return;
            }
            versions = r.Value;
            // Records the count as an item status for automation, for example "versions=3" when
            // three snapshots come back.
            AutomationProperties.SetItemStatus(panel, "versions=" + versions.Count);
            if (versions.Count == 0)
            {
                info.Text = "No earlier versions yet. Snapshots are taken every few minutes while a page is being edited.";
                return;
            }
            info.Visibility = Visibility.Collapsed;
            scroll.Visibility = previewBox.Visibility = Visibility.Visible;
            // Selects the first entry in the order the source returned the list.
            Select(versions[0].Id);
        }

        restore.Click += async (_, _) =>
        {
            // Without a selection a click does nothing.
            if (selected is not { } id)
            {
                return;
            }
            // Disabling the button and showing "Restoring…" blocks a second click while the
            // request runs.
            restore.IsEnabled = false;
            restore.Content = Ui.Text("Restoring…", 13.5, Br(o, "TextOnAccent"), 600);
            // Restores the id captured when the click started, even if the selection changes
            // during the await.
            var r = await src.RestoreVersion(pageId, id);
            if (r.Ok)
            {
                // Success closes the dialog and toasts. Failure puts the label back, re-enables
                // the button and shows the error, so the user can try again.
                layer.Close();
                h.Toast("Version restored");
            }
            else
            {
                restore.IsEnabled = true;
                restore.Content = Ui.Text("Restore this version", 13.5, Br(o, "TextOnAccent"), 600);
                SetError(r.Error);
            }
        };

        // Load runs without being awaited, and the dialog is already on screen showing its
        // "Loading…" note.
        _ = Load();
    }

    /// <summary>
    /// Share a page with people: one box that finds people by name or email,
    /// Can view / Can edit, the invite link, and who already has it. Only
    /// this page is shared, not its notebook or other pages.
    /// </summary>
    public static void Share(ShellHost h, string pageId, string title)
    {
        var o = h.Overlay;
        var src = h.Source;

        // Only the "owner" and "admin" workspace roles may share with people outside the
        // workspace. The flag changes the header text and the placeholder, and it decides whether
        // a typed email that matches no member can be submitted.
        var canOutside = src.WorkspaceRole == "owner" || src.WorkspaceRole == "admin";
        var panel = Named("share-dialog", "Share " + title);

        OverlayHost.Layer? layer = null;
        void Close() => layer?.Close();
        // An empty title is shown as "Untitled" in the heading; the automation name on the panel
        // still uses the raw title.
        panel.Children.Add(Header(o, $"Share “{(title.Length > 0 ? title : "Untitled")}”",
            canOutside
                ? "Only this page, not its notebook or other pages. You can also share it with people outside the workspace by email."
                : "Only this page, not its notebook or other pages. You can share it with members of this workspace.",
            Close, "share-x"));

        var input = Field(o, "share-input", canOutside ? "Name or email" : "Name or email of a member");
        panel.Children.Add(input);

        // canEdit starts as true; the segment toggles it, and SharePerson sends the current value
        // with every new share. Existing shares change level through their own menu instead.
        var canEdit = true;
        var seg = Named("share-level", "Access level", 2);
        seg.Orientation = Orientation.Horizontal;

        var submit = Dialogs.Btn(o, "Share", true, false, "share-submit");
        // The access segment takes the star column and the Share button the auto column, so the
        // button stays at the right edge.
        var row = new Grid();
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        row.Children.Add(seg);
        Grid.SetColumn(submit, 1);
        row.Children.Add(submit);
        panel.Children.Add(row);

        // hint, suggest and invite are placeholders that Render and RenderInvite rebuild; people
        // is filled by RenderPeople inside a scroll viewer capped at 200 pixels.
        var hint = new StackPanel();
        var suggest = new StackPanel();
        var invite = new StackPanel();
        var error = Note(o, "", true);
        error.Visibility = Visibility.Collapsed;
        var people = new StackPanel();

        panel.Children.Add(hint);
        panel.Children.Add(suggest);
        panel.Children.Add(invite);
        panel.Children.Add(error);
        panel.Children.Add(new ScrollViewer
        {
            MaxHeight = 200,
            Content = people,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
        });
        panel.Children.Add(ShareLinkBlock.Build(h, pageId));

        var done = Dialogs.Btn(o, "Done", true, false, "share-done");
        panel.Children.Add(Foot(done));

        layer = Open(o, 520, panel, 80);
        done.Click += (_, _) => layer.Close();

        // data is null until shares load, and RenderPeople shows "Loading…" meanwhile. busy is
        // true while SharePerson awaits, which disables submit through Plan. inviteUrl holds the
        // link from the last invite result and is cleared by a direct share.
        PageSharesInfo? data = null;
        var busy = false;
        string? inviteUrl = null;

        // Rebuilds both buttons on every toggle so that the highlight, the text colour and the
        // item status "level=edit" or "level=view" always follow canEdit.
        void RenderSegment()
        {
            seg.Children.Clear();
            AutomationProperties.SetItemStatus(seg, "level=" + (canEdit ? "edit" : "view"));
            foreach (var (text, edit, id) in new[] { ("Can view", false, "share-level-view"), ("Can edit", true, "share-level-edit") })
            {
                var selected = edit == canEdit;
                var b = new Button
                {
                    Style = Ui.Style("GhostButtonStyle"),
                    Height = 28,
                    Padding = new Thickness(10, 0, 10, 0),
                    CornerRadius = new CornerRadius(6),
                    Background = selected ? Br(o, "AccentSoft") : null,
                    Content = Ui.Text(text, 13, selected ? Br(o, "Accent") : Br(o, "Text2"), 500),
                };
                AutomationProperties.SetAutomationId(b, id);
                AutomationProperties.SetName(b, text);
                // Each button's closure captures its own edit value from the tuple, then redraws
                // the segment.
                b.Click += (_, _) => { canEdit = edit; RenderSegment(); };
                seg.Children.Add(b);
            }
        }

        // People who can be added here: members of this workspace. Never
        // someone already shared with, and never yourself.
        List<MemberInfo> Suggestions(string needle)
        {
            // An empty needle yields no suggestions, so nothing shows until the user types.
            if (needle.Length == 0)
            {
                return new List<MemberInfo>();
            }
            // Before the shares have loaded, data is null and the excluded set is empty, so people
            // already shared with can still appear at that point.
            var shared = data?.Shares.Select(s => s.UserId).ToHashSet() ?? new HashSet<string>();
            // Matches a case-insensitive substring of the name, a space and the email joined
            // together, and keeps at most six. For example, "ann" matches a member named Joanna as
            // well as one whose email starts with "ann".
            return src.Members().Where(m =>
                    m.Id != src.UserId && !shared.Contains(m.Id) &&
                    (m.Name + " " + m.Email).Contains(needle, StringComparison.OrdinalIgnoreCase))
                .Take(6).ToList();
        }

        // The trimmed input serves both as the search needle and as the email that would be
        // invited.
        string TypedEmail() => input.Text.Trim();

        (List<MemberInfo> matches, MemberInfo? exact, bool email, bool can) Plan()
        {
            var needle = TypedEmail();
            var matches = Suggestions(needle);
            var email = PageToolRules.LooksLikeEmail(needle);
            var exact = src.Members().FirstOrDefault(m => m.Email.Equals(needle, StringComparison.OrdinalIgnoreCase));
            var outside = email && exact == null;
            return (matches, exact, outside, !busy && (matches.Count == 1 || exact != null || (outside && canOutside)));
        }

        void SetError(string e)
        {
            error.Text = e;
            error.Visibility = Visibility.Visible;
        }

        // Submit is enabled from Plan, and the hint and suggestions are rebuilt on every
        // keystroke.
        void Render()
        {
            var (matches, exact, outside, can) = Plan();
            submit.IsEnabled = can;
            hint.Children.Clear();
            suggest.Children.Clear();
            // The hint appears only when an outside email is typed by someone who lacks the owner
            // or admin role.
            if (outside && !canOutside)
            {
                hint.Children.Add(Note(o, TypedEmail() +
                    " isn’t a member of this workspace. Ask a workspace owner or admin to share with people outside it."));
            }
            foreach (var m in matches)
            {
                var row = new Button
                {
                    Style = Ui.Style("GhostButtonStyle"),
                    Padding = new Thickness(6, 4, 6, 4),
                    CornerRadius = new CornerRadius(6),
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    HorizontalContentAlignment = HorizontalAlignment.Left,
                    Content = Person(o, m.Name, m.Email, m.Color, m.Role == "viewer" ? "view only" : null),
                };
                AutomationProperties.SetAutomationId(row, "share-suggest-" + m.Id);
                AutomationProperties.SetName(row, m.Name);
                // Clicking a suggestion shares with that member at once, at the level currently
                // chosen in the segment.
                row.Click += (_, _) => SharePerson(m.Id, null, m.Name);
                suggest.Children.Add(row);
            }
        }

        // On success the returned shares replace data and everything re-renders. On failure only
        // the error is shown, and the row keeps its previous level because nothing is redrawn.
        async System.Threading.Tasks.Task SetAccess(ShareEntry s, bool edit)
        {
            error.Visibility = Visibility.Collapsed;
            var r = await src.SetShareEdit(pageId, s.UserId, edit);
            if (r.Ok)
            {
                data = r.Value;
                RenderAll();
            }
            else
            {
                SetError(r.Error);
            }
        }

        // Exactly one of userId and email is passed: a member id for people in the workspace, an
        // email for an outside invite. label is only used in the toasts.
        async void SharePerson(string? userId, string? email, string label)
        {
            // Setting busy and re-rendering disables submit for the duration of the request.
            busy = true;
            error.Visibility = Visibility.Collapsed;
            Render();
            var r = await src.SharePage(pageId, userId, email, canEdit);
            // busy is cleared before the result is checked, so the Render on the failure path can
            // enable submit again.
            busy = false;
            if (!r.Ok)
            {
                SetError(r.Error);
                Render();
                return;
            }
            data = r.Value.Shares;
            // Clearing the input raises TextChanged, which re-renders the suggestions for the
            // now-empty text.
            input.Text = "";
            // An "invited" status keeps the invite URL for RenderInvite, and the toast says
            // whether an email was sent. Any other status clears the link.
            if (r.Value.Status == "invited")
            {
                inviteUrl = r.Value.InviteUrl;
                h.Toast(r.Value.Emailed
                    ? "Invite sent to " + label + ". You can also copy the link."
                    : "Invite created for " + label + ": copy the link.");
            }
            else
            {
                inviteUrl = null;
                h.Toast("Shared with " + label);
            }
            RenderAll();
        }

        void Submit()
        {
            // Plan is checked again because Enter reaches Submit even while the button is
            // disabled.
            var (matches, exact, outside, can) = Plan();
            if (!can)
            {
                return;
            }
            // One match is as good as pressing it: Enter in a name search
            // reads as "add this person".
            if (exact != null)
            {
                // An exact member email takes precedence over the suggestions and over inviting by
                // email.
                SharePerson(exact.Id, null, exact.Name);
            }
            else if (matches.Count == 1 && (!outside || !canOutside))
            {
                SharePerson(matches[0].Id, null, matches[0].Name);
            }
            else if (outside)
            {
                SharePerson(null, TypedEmail(), TypedEmail());
            }
        }

        // The segment is drawn once before the input events are wired.
        RenderSegment();
        input.TextChanged += (_, _) => Render();
        input.KeyDown += (_, e) =>
        {
            // Marking Enter as handled stops the text box from processing it further; the key then
            // acts like the Share button.
            if (e.Key == global::Windows.System.VirtualKey.Enter)
            {
                e.Handled = true;
                Submit();
            }
        };
        submit.Click += (_, _) => Submit();
        // Focus is requested on Loaded, once the box is in the visual tree.
        input.Loaded += (_, _) => input.Focus(FocusState.Programmatic);

        void RenderInvite()
        {
            invite.Children.Clear();
            // Nothing shows unless the last share produced an invite link.
            if (inviteUrl is not { } url)
            {
                return;
            }
            var row = new Grid { ColumnSpacing = 8, Padding = new Thickness(8) };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            // The link is set in monospace, allowed two lines and then cut with an ellipsis,
            // overriding the no-trimming setting from Wrap.
            var link = Wrap(Ui.Text(url, 12, Br(o, "Text2"), 400));
            link.FontFamily = Ui.Mono;
            link.TextTrimming = TextTrimming.CharacterEllipsis;
            link.MaxLines = 2;
            AutomationProperties.SetAutomationId(link, "share-invite-url");
            AutomationProperties.SetName(link, url);
            row.Children.Add(link);
            var copy = new Button
            {
                Style = Ui.Style("GhostButtonStyle"),
                Height = 28,
                Padding = new Thickness(8, 0, 8, 0),
                CornerRadius = new CornerRadius(6),
            };
            var copyText = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4 };
            copyText.Children.Add(new Icon("copy", 14, Br(o, "Text")));
            copyText.Children.Add(Ui.Text("Copy link", 12.5, Br(o, "Text"), 500));
            copy.Content = copyText;
            AutomationProperties.SetAutomationId(copy, "share-copy");
            AutomationProperties.SetName(copy, "Copy link");
            copy.Click += (_, _) =>
            {
                // Any exception from the clipboard calls is caught here, and the label switches to
                // a check mark and "Copied" once the attempt is over.
                try
                {
                    var pkg = new global::Windows.ApplicationModel.DataTransfer.DataPackage();
                    pkg.SetText(url);
                    global::Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(pkg);
                }
                catch (Exception)
                {
                }
                copyText.Children.Clear();
                copyText.Children.Add(new Icon("check", 14, Br(o, "Text")));
                copyText.Children.Add(Ui.Text("Copied", 12.5, Br(o, "Text"), 500));
            };
            Grid.SetColumn(copy, 1);
            row.Children.Add(copy);
            invite.Children.Add(new Border
            {
                Background = Br(o, "BgSubtle"),
                BorderBrush = Br(o, "Border"),
                BorderThickness = new Thickness(1),
                CornerRadius = new CornerRadius(8),
                Child = row,
            });
        }

        void RenderPeople()
        {
            people.Children.Clear();
            // Null data means the shares haven't loaded yet, so a "Loading…" note stands in for
            // the list.
            if (data is not { } d)
            {
                people.Children.Add(Note(o, "Loading…"));
                return;
            }
            // Records the counts for automation, for example "shares=2 invites=1".
            AutomationProperties.SetItemStatus(panel, "shares=" + d.Shares.Count + " invites=" + d.Invites.Count);
            if (d.Shares.Count == 0 && d.Invites.Count == 0)
            {
                people.Children.Add(Note(o, "Not shared with anyone yet.", false, "share-empty"));
                return;
            }
            foreach (var s in d.Shares)
            {
                // A share shows as editing only when CanEdit is set and it isn't ViewerOnly. A
                // ViewerOnly share gets a disabled level button without the chevron, so its level
                // can't be changed here.
                var edit = s.CanEdit && !s.ViewerOnly;
                // The task is discarded because SetAccess reports its own errors in the note.
                void Apply(bool e) => _ = SetAccess(s, e);
                var row = new Grid { ColumnSpacing = 6, Margin = new Thickness(0, 4, 0, 4) };
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                // People who aren't workspace members get an "outside the workspace" chip.
                row.Children.Add(Person(o, s.Name, s.Email, s.Color, s.Member ? null : "outside the workspace"));

                var lvl = new Button
                {
                    Style = Ui.Style("GhostButtonStyle"),
                    Height = 28,
                    Padding = new Thickness(8, 0, 8, 0),
                    CornerRadius = new CornerRadius(6),
                    BorderBrush = Br(o, "Border"),
                    BorderThickness = new Thickness(1),
                    IsEnabled = !s.ViewerOnly,
                };
                var levelText = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4 };
                levelText.Children.Add(Ui.Text(edit ? "Can edit" : "Can view", 12.5, Br(o, "Text2"), 500));
                if (!s.ViewerOnly)
                {
                    levelText.Children.Add(new Icon("chevron-down", 12, Br(o, "TextMuted")));
                }
                lvl.Content = levelText;
                AutomationProperties.SetAutomationId(lvl, "share-access-" + s.UserId);
                AutomationProperties.SetName(lvl, s.Name + ": " + (edit ? "Can edit" : "Can view"));
                AutomationProperties.SetItemStatus(lvl, "access=" + (edit ? "edit" : "view"));
                lvl.Click += (_, _) =>
                {
                    // The menu lists both levels with the current one checked, is anchored to the
                    // level button and is 160 wide.
                    PopupMenu.Show(o,
                    [
                        new("Can view", null, () => Apply(false), Check: !edit, Id: "share-opt-view"),
                        new("Can edit", null, () => Apply(true), Check: edit, Id: "share-opt-edit"),
                    ], lvl, width: 160);
                };
                Grid.SetColumn(lvl, 1);
                row.Children.Add(lvl);

                var stop = Ui.IconButton("x", 14, 28, 28, "Stop sharing with " + s.Name);
                AutomationProperties.SetAutomationId(stop, "share-remove-" + s.UserId);
                AutomationProperties.SetName(stop, "Stop sharing with " + s.Name);
                stop.Click += async (_, _) =>
                {
                    error.Visibility = Visibility.Collapsed;
                    // Once a share is removed, the person drops out of data's shares and can
                    // appear in Suggestions again.
                    var r = await src.RemoveShare(pageId, s.UserId);
                    if (r.Ok)
                    {
                        data = r.Value;
                        h.Toast("Stopped sharing with " + s.Name);
                        RenderAll();
                    }
                    else
                    {
                        SetError(r.Error);
                    }
                };
                Grid.SetColumn(stop, 2);
                row.Children.Add(stop);
                people.Children.Add(row);
            }

            foreach (var inv in d.Invites)
            {
                var row = new Grid { ColumnSpacing = 6, Margin = new Thickness(0, 4, 0, 4) };
                // Invite rows use a mail icon in the first auto column in place of Person's
                // avatar, with the labels in the star column.
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                row.Children.Add(new Border
                {
                    Width = 28,
                    Height = 28,
                    CornerRadius = new CornerRadius(14),
                    Background = Br(o, "BgSubtle"),
                    Child = new Icon("mail", 14, Br(o, "TextMuted"))
                    {
                        HorizontalAlignment = HorizontalAlignment.Center,
                        VerticalAlignment = VerticalAlignment.Center,
                    },
                });
                var labels = new StackPanel { Spacing = 1, Margin = new Thickness(6, 0, 0, 0) };
                labels.Children.Add(Ui.Text(inv.Email, 14, Br(o, "Text"), 400));
                labels.Children.Add(Ui.Text("Invited: can " + (inv.CanEdit ? "edit" : "view") + " once they sign up", 12, Br(o, "TextMuted"), 400));
                Grid.SetColumn(labels, 1);
                row.Children.Add(labels);

                var cancel = Ui.IconButton("x", 14, 28, 28, "Cancel the invite for " + inv.Email);
                // The automation id uses PopupMenu.Slug of the invited email.
                AutomationProperties.SetAutomationId(cancel, "share-revoke-" + PopupMenu.Slug(inv.Email));
                AutomationProperties.SetName(cancel, "Cancel the invite for " + inv.Email);
                cancel.Click += async (_, _) =>
                {
                    // A successful revoke replaces data from the result and redraws; a failure
                    // shows the error.
                    var r = await src.RevokeInvite(pageId, inv.Email);
                    if (r.Ok)
                    {
                        data = r.Value;
                        RenderAll();
                    }
                    else
                    {
                        SetError(r.Error);
                    }
                };
                Grid.SetColumn(cancel, 2);
                row.Children.Add(cancel);
                people.Children.Add(row);
            }
        }

        // Render runs too because Plan reads data through Suggestions, so the suggestions, the
        // invite block and the people list all rebuild after any change to data.
        void RenderAll()
        {
            Render();
            RenderInvite();
            RenderPeople();
        }

        async System.Threading.Tasks.Task Load()
        {
            var r = await src.LoadShares(pageId);
            if (r.Ok)
            {
                data = r.Value;
            }
            else
            {
                // On failure, empty shares and invites stand in for the result, so the list reads
                // "Not shared with anyone yet." instead of staying on "Loading…", with the error
                // shown above it.
                data = new PageSharesInfo(Array.Empty<ShareEntry>(), Array.Empty<InviteEntry>());
                SetError(r.Error);
            }
            RenderAll();
        }

        // The first render shows the loading state while data is still null; Load then runs
        // without being awaited.
        RenderAll();
        _ = Load();
    }

    /// <summary>
    /// A person as the share dialog shows them.
    /// </summary>
    internal static UIElement Person(OverlayHost o, string name, string email, string color, string? chip)
    {
        var p = new Grid { ColumnSpacing = 8 };
        p.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        p.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        // The avatar colour is used only when it is '#' followed by six more characters; any other
        // value falls back to the fixed colour. Initials come from AccountRules using both name
        // and email.
        p.Children.Add(Ui.Avatar(AccountRules.Initials(name, email), 28, color.StartsWith('#') && color.Length == 7 ? color : "#6366f1"));
        var text = new StackPanel { Spacing = 1, VerticalAlignment = VerticalAlignment.Center };
        var nameLine = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 6 };
        // With an empty name, the email goes on the first line and the second line is omitted, so
        // the email isn't shown twice.
        nameLine.Children.Add(Ui.Text(name.Length == 0 ? email : name, 14, Br(o, "Text")));
        if (chip != null)
        {
            nameLine.Children.Add(new Border
            {
                Padding = new Thickness(6, 1, 6, 1),
                CornerRadius = new CornerRadius(8),
                Background = Br(o, "BgHover"),
                Child = Ui.Text(chip, 11, Br(o, "TextMuted")),
            });
        }
        text.Children.Add(nameLine);
        if (name.Length > 0)
        {
            text.Children.Add(Ui.Text(email, 12, Br(o, "TextMuted")));
        }
        Grid.SetColumn(text, 1);
        p.Children.Add(text);
        return p;
    }

    /// <summary>
    /// Set or change the locked-pages password, lock a page, or remove its
    /// lock.
    /// </summary>
    public static void Lock(ShellHost h, LockMode mode, string pageId, string? title = null)
    {
        var o = h.Overlay;
        var src = h.Source;

        // hasPassword is read once when the dialog opens; the LockPage texts, fields and save path
        // stay fixed for this dialog.
        var hasPassword = src.LockState.HasPassword;
        // Chooses the heading, explanation and button label per mode; the discard arm covers
        // RemoveLock and any other value.
        var (heading, explanation, button) = mode switch
        {
            LockMode.SetPassword => ("Locked pages password", "One password opens all your locked pages. It is separate from your sign-in password (6 characters or more).", "Set password"),
            LockMode.ChangePassword => ("Change locked pages password", "Changing it locks your other devices.", "Change password"),
            LockMode.LockPage => ("Lock this page",
                hasPassword ? "Only you will be able to open it, with your locked pages password. A locked page can’t be shared or duplicated."
                            : "Locked pages open with one password, separate from your sign-in password. Choose it now (6 characters or more).",
                "Lock page"),
            _ => ("Remove the lock", "The page becomes an ordinary page again. Enter your locked pages password.", "Remove lock"),
        };
        // The new and repeat fields appear when setting or changing the password, and when locking
        // a page before any password exists. LockPage with a password shows no fields and is just
        // a confirmation.
        var newForm = mode == LockMode.SetPassword || mode == LockMode.ChangePassword
            || (mode == LockMode.LockPage && !hasPassword);
        // Only ChangePassword asks for the current password alongside the new one.
        var withCurrent = mode == LockMode.ChangePassword;

        var panel = Named("lock-dialog", heading);

        OverlayHost.Layer? layer = null;
        void Close() => layer?.Close();
        panel.Children.Add(Header(o, heading, explanation, Close, "lock-x"));

        // This box is shown under ChangePassword as "Current password" and under RemoveLock as
        // "Password"; in the other modes it is created but never added.
        var current = Pass("lock-current", newForm ? "Current password" : "Password");
        var first = Pass("lock-new", "New password");
        var again = Pass("lock-repeat", "Repeat new password");

        if (withCurrent)
        {
            panel.Children.Add(Labelled(o, "Current password", current));
        }
        if (newForm)
        {
            panel.Children.Add(Labelled(o, "New password", first));
            panel.Children.Add(Labelled(o, "Repeat new password", again));
        }
        if (mode == LockMode.RemoveLock)
        {
            panel.Children.Add(Labelled(o, "Password", current));
        }

        var note = Note(o, "", true, "lock-error");
        note.Visibility = Visibility.Collapsed;
        panel.Children.Add(note);

        var cancel = Dialogs.Btn(o, "Cancel", false, false, "lock-cancel");
        var ok = Dialogs.Btn(o, button, true, false, "lock-ok");
        panel.Children.Add(Foot(cancel, ok));

        layer = Open(o, 420, panel, 130);
        cancel.Click += (_, _) => layer.Close();

        var busy = false;
        // Records whether the note currently holds a password problem from Refresh, so Refresh
        // hides only a message it showed itself and leaves a server error from Save alone.
        var mismatchShown = false;

        // In new-form modes, both new boxes must pass PasswordProblem and, when changing, the
        // current box must not be empty. Otherwise only RemoveLock needs a non-empty password, and
        // LockPage with a password is always allowed unless busy.
        bool CanSave() =>
            !busy && (newForm
                ? PageToolRules.PasswordProblem(first.Password, again.Password) == null && (!withCurrent || current.Password.Length > 0)
                : mode != LockMode.RemoveLock || current.Password.Length > 0);

        void Refresh()
        {
            ok.IsEnabled = CanSave();
            // Once the repeat box has something in it, say why not; before
            // that the disabled button says it.
            if (newForm && again.Password.Length > 0)
            {
                // The rule's own text replaces whatever the note held, including a server error.
                var problem = PageToolRules.PasswordProblem(first.Password, again.Password);
                if (problem != null)
                {
                    note.Text = problem;
                    note.Visibility = Visibility.Visible;
                    mismatchShown = true;
                    return;
                }
            }
            // Hides the note only if Refresh put a problem there, once the problem is gone or the
            // repeat box is emptied.
            if (mismatchShown)
            {
                note.Visibility = Visibility.Collapsed;
                mismatchShown = false;
            }
        }

        async void Save()
        {
            // The check is repeated because the Enter handlers call Save directly, bypassing the
            // disabled button.
            if (!CanSave())
            {
                return;
            }
            // busy keeps CanSave false while the request runs, so a second Enter or click does
            // nothing.
            busy = true;
            ok.IsEnabled = false;
            note.Visibility = Visibility.Collapsed;
            // Each branch yields an error string, null on success, and the toast to show if it
            // succeeded.
            string? error;
            string toast;
            switch (mode)
            {
                case LockMode.SetPassword:
                    error = await src.SetLockPassword(first.Password, null);
                    toast = "Locked pages password set";
                    break;
                case LockMode.ChangePassword:
                    error = await src.SetLockPassword(first.Password, current.Password);
                    toast = "Password changed";
                    break;
                case LockMode.LockPage:
                    // When setting the first password fails, error is already non-null and the ??=
                    // below skips LockPage, so the page is not locked.
                    error = !hasPassword ? await src.SetLockPassword(first.Password, null) : null;
                    // A first lock sets the locked-pages password before locking.
                    error ??= await src.LockPage(pageId);
                    toast = "Page locked";
                    break;
                default:
                    error = await src.RemovePageLock(pageId, current.Password);
                    toast = "Lock removed";
                    break;
            }
            // busy is cleared before the outcome is handled, so CanSave below can enable the
            // button again.
            busy = false;
            if (error == null)
            {
                layer.Close();
                h.Toast(toast);
                return;
            }
            note.Text = error;
            note.Visibility = Visibility.Visible;
            // Clear the password being asked for again, never the new one
            // being typed.
            current.Password = "";
            // Re-evaluated after clearing: under ChangePassword and RemoveLock the empty current
            // box keeps OK disabled until the password is typed again.
            ok.IsEnabled = CanSave();
        }

        // Any edit to any of the three boxes re-runs Refresh.
        first.PasswordChanged += (_, _) => Refresh();
        again.PasswordChanged += (_, _) => Refresh();
        current.PasswordChanged += (_, _) => Refresh();
        foreach (var box in new[] { current, first, again })
        {
            // Enter submits, the same as the primary button.
            box.KeyDown += (_, e) =>
            {
                if (e.Key == global::Windows.System.VirtualKey.Enter)
                {
                    e.Handled = true;
                    Save();
                }
            };
        }
        ok.Click += (_, _) => Save();
        ok.IsEnabled = CanSave();

        // Focus goes to the first visible field: current for ChangePassword, new for the other
        // new-form modes, current for RemoveLock, and none for LockPage with a password.
        PasswordBox? focus = withCurrent ? current : newForm ? first : mode == LockMode.RemoveLock ? current : null;
        if (focus != null)
        {
            focus.Loaded += (_, _) => focus.Focus(FocusState.Programmatic);
        }
        else
        {
            // With no field to focus, the OK button is focused once the footer has loaded, which
            // cancel's Loaded event signals.
            cancel.Loaded += (_, _) => ok.Focus(FocusState.Programmatic);
        }
    }

    /// <summary>
    /// LockReset's Show calls this to keep the error note's automation name equal to its new text.
    /// </summary>
    private static void AutomationProperties_Name(UIElement e, string name) =>
        AutomationProperties.SetName(e, name);

    /// <summary>
    /// Pick a page's icon: a filterable set of emoji, a random pick, any
    /// emoji typed or pasted into the search, or no icon.
    /// </summary>
    public static void IconPicker(ShellHost h, string pageId, bool hasIcon)
    {
        var o = h.Overlay;
        var src = h.Source;
        var panel = Named("icon-picker", "Page icon", 8);

        // The layer stays null until Open near the end, so Apply closes it with a null-conditional
        // call.
        OverlayHost.Layer? layer = null;

        var top = new Grid { ColumnSpacing = 4 };
        top.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        top.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        top.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        var search = Field(o, "icon-search", "Search icons…");
        top.Children.Add(search);

        // Builds a ghost button, places it in the given column of the top grid beside the search
        // box and returns it for wiring.
        Button Action(string text, string id, int col)
        {
            var b = new Button
            {
                Style = Ui.Style("GhostButtonStyle"),
                Height = 30,
                Padding = new Thickness(8, 0, 8, 0),
                CornerRadius = new CornerRadius(6),
                Content = Ui.Text(text, 13, Br(o, "Text2"), 500),
            };
            AutomationProperties.SetAutomationId(b, id);
            AutomationProperties.SetName(b, text);
            Grid.SetColumn(b, col);
            top.Children.Add(b);
            return b;
        }
        var random = Action("Random", "icon-random", 1);
        var remove = Action("Remove", "icon-remove", 2);
        // Remove is offered only when the page already has an icon.
        remove.Visibility = hasIcon ? Visibility.Visible : Visibility.Collapsed;

        panel.Children.Add(top);

        var grid = new StackPanel { Spacing = 2 };
        // This note appears only when the filter yields nothing.
        var none = Note(o, "No match. Paste any emoji and press Enter.", false);
        // A null emoji clears the icon. Success closes the picker; a failure is toasted as an
        // error and leaves the picker open.
        async void Apply(string? emoji)
        {
            var error = await src.SetPageIcon(pageId, emoji);
            if (error == null)
            {
                layer?.Close();
            }
            else
            {
                h.Toast(error, true);
            }
        }

        // Rebuilds the grid from FilterIcons on every change of the search text, nine buttons per
        // row: 20 matches give rows of 9, 9 and 2.
        void Render()
        {
            grid.Children.Clear();
            var matches = PageToolRules.FilterIcons(search.Text);
            none.Visibility = matches.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
            StackPanel? line = null;
            for (var i = 0; i < matches.Count; i++)
            {
                // A new horizontal row starts at every multiple of nine, including i = 0, so line
                // is never null when a button is added.
                if (i % 9 == 0)
                {
                    line = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 2 };
                    grid.Children.Add(line);
                }
                var (emoji, name) = matches[i];
                var b = new Button
                {
                    Style = Ui.Style("GhostButtonStyle"),
                    Width = 32,
                    Height = 32,
                    Padding = new Thickness(0),
                    CornerRadius = new CornerRadius(6),
                    Content = new TextBlock
                    {
                        Text = emoji,
                        FontSize = 20,
                        FontFamily = new Microsoft.UI.Xaml.Media.FontFamily("Segoe UI Emoji"),
                        HorizontalAlignment = HorizontalAlignment.Center,
                    },
                };
                // The id is the glyph's index in the full Icons list, so it stays the same
                // whatever the filter shows; FindIndex gives -1 for a glyph that isn't in that
                // list.
                AutomationProperties.SetAutomationId(b, "icon-pick-" + PageToolRules.Icons.ToList().FindIndex(x => x.Glyph == emoji));
                // Only the first word of the icon's name becomes its automation name.
                AutomationProperties.SetName(b, name.Split(" ")[0]);
                b.Click += (_, _) => Apply(emoji);
                line!.Children.Add(b);
            }
        }

        panel.Children.Add(new ScrollViewer
        {
            Height = 240,
            Content = grid,
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
        });
        panel.Children.Add(none);

        layer = Open(o, 352, panel, 110);
        // Each keystroke re-filters and redraws the grid.
        search.TextChanged += (_, _) => Render();
        search.KeyDown += (_, e) =>
        {
            if (e.Key != global::Windows.System.VirtualKey.Enter)
            {
                return;
            }
            e.Handled = true;
            // Enter applies the first filtered match. With no matches it applies whatever AsEmoji
            // makes of the text, and if that yields nothing, Enter does nothing.
            var matches = PageToolRules.FilterIcons(search.Text);
            if (matches.Count > 0)
            {
                Apply(matches[0].Glyph);
            }
            else if (PageToolRules.AsEmoji(search.Text) is { } typed)
            {
                Apply(typed);
            }
        };
        // The random pick draws from the full icon list whatever the filter shows;
        // Random.Shared.Next(n) returns an index from 0 to n - 1.
        random.Click += (_, _) => Apply(PageToolRules.Icons[Random.Shared.Next(PageToolRules.Icons.Count)].Glyph);
        remove.Click += (_, _) => Apply(null);
        // The first render uses the empty search text.
        Render();
        search.Loaded += (_, _) => search.Focus(FocusState.Programmatic);
    }

    /// <summary>
    /// The page as a Markdown file, through the save picker.
    /// </summary>
    public static async void ExportMarkdown(ShellHost h, string pageId, string title)
    {
        var src = h.Source;

        // The source produces the Markdown; a failure is toasted and the save picker never opens.
        var r = await src.ExportMarkdown(pageId);
        if (!r.Ok)
        {
            h.Toast(r.Error, true);
            return;
        }
        try
        {
            // The file name is derived from the page title by PageToolRules.
            var name = PageToolRules.ExportFileName(title);
            // UTF8Encoding(false) writes the text without a byte-order mark. A false result from
            // SaveAsync shows no toast.
            if (await MediaPicker.SaveAsync(name, new System.Text.UTF8Encoding(false).GetBytes(r.Value)))
            {
                h.Toast("Exported " + name);
            }
        }
        catch (Exception e)
        {
            // Exceptions from naming or saving the file are reported in an error toast with their
            // message.
            h.Toast("Couldn’t save the file: " + e.Message, true);
        }
    }

    /// <summary>
    /// Reset the locked-pages password by email, in two steps: the sign-in
    /// password asks for a code, then the code and a new password finish it.
    /// </summary>
    public static void LockReset(ShellHost h)
    {
        var o = h.Overlay;
        var src = h.Source;

        // The account email fills the ask and code lines built by LockResetRules.
        var email = src.Workspace.UserEmail;
        var panel = Named("lockreset-dialog", "Reset locked-notes password");

        OverlayHost.Layer? layer = null;
        void Close() => layer?.Close();
        var head = Header(o, "Reset locked-notes password", LockResetRules.AskLine(email), Close, "lockreset-x");
        panel.Children.Add(head);

        // One step at a time reads less like a form you have to get right.
        var account = Pass("lockreset-account", "Your sign-in password");
        var stepOne = new StackPanel { Spacing = 10 };
        stepOne.Children.Add(Labelled(o, "Your sign-in password", account));

        // The code is a plain text box, checked by LockResetRules.CodeProblem in step two.
        var code = Field(o, "lockreset-code", "6-digit code");
        var first = Pass("lockreset-new", "New locked-notes password");
        var again = Pass("lockreset-repeat", "Repeat new password");
        // Step two stays collapsed until the server accepts the sign-in password in step one.
        var stepTwo = new StackPanel { Spacing = 10, Visibility = Visibility.Collapsed };
        stepTwo.Children.Add(Wrap(Ui.Text(LockResetRules.CodeLine(email), 12.5, Br(o, "TextMuted"), 400, 18)));
        stepTwo.Children.Add(Labelled(o, "6-digit code", code));
        stepTwo.Children.Add(Labelled(o, "New locked-notes password", first));
        stepTwo.Children.Add(Labelled(o, "Repeat new password", again));

        panel.Children.Add(stepOne);
        panel.Children.Add(stepTwo);
        var note = Note(o, "", true, "lockreset-error");
        note.Visibility = Visibility.Collapsed;
        panel.Children.Add(note);

        var cancel = Dialogs.Btn(o, "Cancel", false, false, "lockreset-cancel");
        // The button starts as "Email me a code" and is relabelled once step one succeeds.
        var ok = Dialogs.Btn(o, "Email me a code", true, false, "lockreset-ok");
        panel.Children.Add(Foot(cancel, ok));

        layer = Open(o, 440, panel, 130);
        cancel.Click += (_, _) => layer.Close();

        // step goes from 1 to 2 and never back within this dialog; busy blocks overlapping
        // requests.
        var step = 1;
        var busy = false;

        // Step one needs any non-empty sign-in password. Step two needs a code that passes
        // CodeProblem and a new password pair that passes PasswordProblem.
        bool CanFinish() =>
            !busy && (step == 1
                ? account.Password.Length > 0
                : LockResetRules.CodeProblem(code.Text) == null && PageToolRules.PasswordProblem(first.Password, again.Password) == null);

        void Refresh() => ok.IsEnabled = CanFinish();

        // Shows the danger note and updates its automation name to match the new text.
        void Show(string text)
        {
            note.Text = text;
            note.Visibility = Visibility.Visible;
            AutomationProperties_Name(note, text);
        }

        async void Finish()
        {
            // The check is repeated because Enter calls Finish directly, bypassing the disabled
            // button.
            if (!CanFinish())
            {
                return;
            }
            busy = true;
            ok.IsEnabled = false;
            note.Visibility = Visibility.Collapsed;
            if (step == 1)
            {
                // A failed step one clears the sign-in password and stays on step one, so the user
                // retypes it.
                var error = await src.StartLockedReset(account.Password);
                busy = false;
                if (error != null)
                {
                    Show(error);
                    account.Password = "";
                    Refresh();
                    return;
                }
                // Success swaps the visible step, relabels the button, changes its automation name
                // and id to "lockreset-finish" and moves focus to the code box.
                step = 2;
                stepOne.Visibility = Visibility.Collapsed;
                stepTwo.Visibility = Visibility.Visible;
                ok.Content = Ui.Text("Reset password", 13.5, Br(o, "TextOnAccent"), 600);
                // Setting NameProperty through SetValue has the same effect as
                // AutomationProperties.SetName.
                ok.SetValue(AutomationProperties.NameProperty, "Reset password");
                AutomationProperties.SetAutomationId(ok, "lockreset-finish");
                code.Focus(FocusState.Programmatic);
                Refresh();
                return;
            }

            // Step two sends the code text as typed together with the new password. A failure
            // keeps every entry so the user can correct one and retry.
            var e2 = await src.FinishLockedReset(code.Text, first.Password);
            busy = false;
            if (e2 == null)
            {
                layer.Close();
                h.Toast("Locked-notes password reset. Unlock with the new one.");
            }
            else
            {
                Show(e2);
                Refresh();
            }
        }

        // Every field re-runs Refresh, including those of the step not shown; CanFinish only looks
        // at the current step.
        account.PasswordChanged += (_, _) => Refresh();
        first.PasswordChanged += (_, _) => Refresh();
        again.PasswordChanged += (_, _) => Refresh();
        code.TextChanged += (_, _) => Refresh();
        // Enter moves the dialog on, the same as the primary button.
        foreach (var box in new[] { account, first, again })
        {
            box.KeyDown += (_, e) =>
            {
                if (e.Key == global::Windows.System.VirtualKey.Enter)
                {
                    e.Handled = true;
                    Finish();
                }
            };
        }
        code.KeyDown += (_, e) =>
        {
            if (e.Key == global::Windows.System.VirtualKey.Enter)
            {
                e.Handled = true;
                Finish();
            }
        };
        ok.Click += (_, _) => Finish();
        ok.IsEnabled = CanFinish();
        // The sign-in password box takes focus once it has loaded, since step one is what the
        // dialog opens on.
        account.Loaded += (_, _) => account.Focus(FocusState.Programmatic);
    }
}
