/*
 * Builds the comments rail from a CommentsModel and an INotesSource. It draws thread cards with
 * their quoted text, each comment's byline with its body or an inline editor, a reply box on the
 * focused thread, and a composer for a new comment; every text box offers @mention suggestions.
 * User actions go straight back to the model through calls such as Submit, Reply, Edit,
 * SetResolved, DeleteThread, DeleteComment and Focus. While the control is loaded it listens to
 * the model's Changed event and calls Rebuild on each change. Typed text is stored in the model's
 * Drafts under keys "new", "reply:<thread id>" or "edit:<comment id>", so a rebuilt box shows it
 * again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Windows.UI.Text;

namespace Jalrivio.Windows.Views;

// The comments rail: thread cards with replies, @mentions, resolve and delete.
internal sealed partial class CommentsBody : ThemedControl
{
    /// <summary>
    /// Supplies the member list for mention suggestions and the current user's id, which is used to
    /// bold mentions of that user.
    /// </summary>
    private readonly INotesSource _src;
    /// <summary>
    /// Holds the drafts, the focused thread, the comment being edited and the busy flag that the
    /// builders read, and receives every user action.
    /// </summary>
    private readonly CommentsModel _m;
    /// <summary>
    /// Solid throws while this is null, and the delete-thread and comment-menu clicks do nothing
    /// while it is null, so it must be set before the rail is built.
    /// </summary>
    internal ShellHost? Host { get; set; }

    public CommentsBody(INotesSource src, CommentsModel model)
    {
        _src = src;
        _m = model;
        // The Changed handler is attached on Loaded and removed on Unloaded, so the model raises
        // rebuilds only while the control is in the visual tree.
        Loaded += (_, _) => _m.Changed += OnChanged;
        Unloaded += (_, _) => _m.Changed -= OnChanged;
    }

    private void OnChanged() => Rebuild();

    // Compact dialog-style button for the rail.
    private Button Solid(string text, string id, bool primary, Action click)
    {
        // Throws InvalidOperationException when Host or its Overlay is null. Composer, ReplyBox
        // and the edit row all build buttons through this method and so depend on Host being set.
        var host = Host?.Overlay
            ?? throw new InvalidOperationException();
        var b = Dialogs.Btn(host, text, primary, false, id);
        // A fixed 30 px height and 12 px side padding make the dialog button compact enough for
        // the narrow rail.
        b.Height = 30;
        b.Padding = new Thickness(12, 0, 12, 0);
        b.Click += (_, _) => click();
        return b;
    }

    // MARK: - Shared pieces.
    private UIElement Quote(string t)
    {
        var g = new Grid { ColumnSpacing = 8, HorizontalAlignment = HorizontalAlignment.Stretch };
        g.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        g.Children.Add(new Border
        {
            Width = 3,
            Background = new SolidColorBrush(ColorHelper.FromArgb(0xCC, 0xEA, 0xB3, 0x08)),
            CornerRadius = new CornerRadius(1.5),
        });
        // An empty quote is shown as "(text removed)" so the accent bar never stands beside blank
        // space.
        var q = Ui.Text(t.Length == 0 ? "(text removed)" : t, 12, B("TextMuted"), 400);
        Grid.SetColumn(q, 1);
        g.Children.Add(q);
        return g;
    }

    /// <summary>
    /// An accented card gets a 2 px accent border instead of a 1 px plain one, and a dimmed card is
    /// drawn at 0.7 opacity; Card uses these for focused and resolved threads.
    /// </summary>
    private Border CardBox(UIElement content, bool accent, bool dim = false) => new()
    {
        Padding = new Thickness(10),
        CornerRadius = new CornerRadius(10),
        Background = B("Bg"),
        BorderBrush = accent ? B("Accent") : B("Border"),
        BorderThickness = new Thickness(accent ? 2 : 1),
        Child = content,
        Opacity = dim ? 0.7 : 1,
    };

    // MARK: - Mentions.
    //
    // A text box with a panel of up to six matching members below it; picking
    // one inserts the mention. The draft text is kept per key in the model.
    private StackPanel MentionBox(string draftKey, string placeholder, string id,
        bool focus, Action<string>? onChange = null)
    {
        var box = new StackPanel { Spacing = 4 };
        // The box starts from the stored draft, or empty when the key is missing, so text survives
        // rebuilds of the rail.
        var tb = new TextBox
        {
            PlaceholderText = placeholder,
            AcceptsReturn = true, TextWrapping = TextWrapping.Wrap,
            MinHeight = 56, MaxHeight = 160, FontSize = 14,
            CornerRadius = new CornerRadius(8), Padding = new Thickness(8),
            Text = _m.Drafts.GetValueOrDefault(draftKey, ""),
        };
        AutomationProperties.SetAutomationId(tb, id);
        // The edit box passes an empty placeholder, so its accessible name falls back to
        // "Comment".
        AutomationProperties.SetName(tb, placeholder.Length == 0 ? "Comment" : placeholder);
        var sugg = new StackPanel { Padding = new Thickness(4), Visibility = Visibility.Collapsed };
        var panel = new Border
        {
            Background = B("BgElevated"), BorderBrush = B("Border"),
            BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(10),
            Child = sugg, Visibility = Visibility.Collapsed,
        };
        // Each keystroke stores the draft, informs the optional callback, then discards and
        // rebuilds the suggestion rows from scratch.
        tb.TextChanged += (_, _) =>
        {
            _m.Drafts[draftKey] = tb.Text;
            onChange?.Invoke(tb.Text);
            sugg.Children.Clear();
            // The pattern matches only when MentionQuery returns a non-null query. An empty query
            // lists every member up to the limit, while a query such as "an" keeps members whose
            // name contains "an" or whose email starts with "an", ignoring case.
            if (PageToolRules.MentionQuery(tb.Text) is { } q)
            {
                // Members() is read again on every keystroke while a query is active, and Take(6)
                // caps the list at six rows.
                foreach (var member in _src.Members()
                    .Where(m => q.Length == 0
                        || m.Name.Contains(q, StringComparison.OrdinalIgnoreCase)
                        || m.Email.StartsWith(q, StringComparison.OrdinalIgnoreCase))
                    .Take(6))
                {
                    var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
                    // A member colour is used only when it is exactly 7 characters long, such as
                    // "#a1b2c3"; anything else gets the default dot colour.
                    row.Children.Add(new Border
                    {
                        Width = 8, Height = 8, CornerRadius = new CornerRadius(4),
                        Background = Ui.Hex(member.Color.Length == 7 ? member.Color : "#6366f1"),
                        VerticalAlignment = VerticalAlignment.Center,
                    });
                    row.Children.Add(Ui.Text(member.Name, 13.5, B("Text"), 400));
                    row.Children.Add(Ui.Text(member.Email, 12, B("TextMuted"), 400));
                    var pick = new Button
                    {
                        Style = Ui.Style("GhostButtonStyle"),
                        MinHeight = 34, Padding = new Thickness(10, 0, 10, 0),
                        CornerRadius = new CornerRadius(6),
                        HorizontalAlignment = HorizontalAlignment.Stretch,
                        HorizontalContentAlignment = HorizontalAlignment.Left,
                        Content = row,
                    };
                    AutomationProperties.SetAutomationId(pick, "mention-" + member.Id);
                    AutomationProperties.SetName(pick, member.Name);
                    pick.Click += (_, _) =>
                    {
                        // Assigning Text raises TextChanged again, so this handler stores the new
                        // draft and recomputes the suggestions for the rewritten text.
                        tb.Text = PageToolRules.InsertMention(tb.Text, member.Name, member.Id);
                        // Moves the caret to the end so typing continues after the inserted
                        // mention.
                        tb.SelectionStart = tb.Text.Length;
                        tb.Focus(FocusState.Programmatic);
                    };
                    sugg.Children.Add(pick);
                }
            }
            // The panel collapses when no rows were added, which covers both the case with no
            // active query and the case with no matching member.
            panel.Visibility = sugg.Children.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            sugg.Visibility = panel.Visibility;
        };
        box.Children.Add(tb);
        box.Children.Add(panel);
        // Focus is requested on Loaded because the box cannot take focus before it is in the tree;
        // the caret is then put after any restored draft.
        if (focus) tb.Loaded += (_, _) =>
        {
            tb.Focus(FocusState.Programmatic);
            tb.SelectionStart = tb.Text.Length;
        };
        // TextOf reads the inner TextBox back from this Tag.
        box.Tag = tb;
        return box;
    }
    /// <summary>
    /// The cast fails for any panel not built by MentionBox.
    /// </summary>
    private static TextBox TextOf(StackPanel mentionBox) => (TextBox)mentionBox.Tag!;

    private UIElement Composer(string quote)
    {
        var panel = new StackPanel { Spacing = 8 };
        panel.Children.Add(Quote(quote));
        // Uses the shared "new" draft key and takes focus as soon as it loads.
        var box = MentionBox("new", "Add a comment… (@ to mention)", "comment-input", true);
        panel.Children.Add(box);
        var row = new StackPanel
        {
            Orientation = Orientation.Horizontal, Spacing = 8,
            HorizontalAlignment = HorizontalAlignment.Right,
        };
        var cancel = Solid("Cancel", "comment-cancel", false, () => _m.Cancel(true));
        var send = Solid("Comment", "comment-submit", true, () => _m.Submit(TextOf(box).Text));
        // The initial state is read from the draft, so a restored non-blank draft enables the
        // button. After that, Busy is checked only here and on each text change.
        send.IsEnabled = _m.Drafts.GetValueOrDefault("new", "").Trim().Length > 0
            && !_m.Busy;
        TextOf(box).TextChanged += (_, _) =>
            send.IsEnabled = TextOf(box).Text.Trim().Length > 0 && !_m.Busy;
        row.Children.Add(cancel);
        row.Children.Add(send);
        panel.Children.Add(row);
        AutomationProperties.SetAutomationId(panel, "comment-composer");
        AutomationProperties.SetName(panel, "New comment");
        return CardBox(panel, true);
    }

    // MARK: - Threads.
    private UIElement Card(CommentThreadInfo t, bool canComment)
    {
        // Only the thread whose id matches ActiveId is accented and shows a reply box.
        var focused = _m.ActiveId == t.Id;
        var stack = new StackPanel { Spacing = 8 };
        // The quote fills the star column 0, the resolve button goes in column 1 and the delete
        // button in column 2.
        var head = new Grid { ColumnSpacing = 4 };
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        head.Children.Add(Quote(t.Quote));
        if (canComment)
        {
            var resolve = Ui.IconButton(t.Resolved ? "rotate-ccw" : "check", 15, 32, 32,
                t.Resolved ? "Reopen thread" : "Resolve thread", 8);
            AutomationProperties.SetAutomationId(resolve, "thread-resolve-" + t.Id);
            AutomationProperties.SetName(resolve,
                t.Resolved ? "Reopen thread" : "Resolve thread");
            // Clicks must not open the card (tap handled on the card border).
            resolve.Tapped += (_, e) => e.Handled = true;
            // The toggle uses t.Resolved as it was when the card was built, so reopening or
            // resolving depends on the rail being rebuilt after each change.
            resolve.Click += (_, _) => _m.SetResolved(t.Id, !t.Resolved);
            Grid.SetColumn(resolve, 1);
            head.Children.Add(resolve);
            if (t.CanDelete)
            {
                var del = Ui.IconButton("trash", 15, 32, 32, "Delete thread", 8);
                AutomationProperties.SetAutomationId(del, "thread-delete-" + t.Id);
                AutomationProperties.SetName(del, "Delete thread");
                del.Tapped += (_, e) => e.Handled = true;
                // Deletion goes through a confirmation dialog, and DeleteThread runs only from its
                // confirm action.
                del.Click += (_, _) =>
                {
                    if (Host is { } host)
                        Dialogs.Confirm(host.Overlay,
                            "Delete this whole thread?",
                            "The comment and all its replies are removed.",
                            "Delete thread", true,
                            () => _m.DeleteThread(t.Id));
                };
                Grid.SetColumn(del, 2);
                head.Children.Add(del);
            }
        }
        stack.Children.Add(head);
        var status = t.ResolvedLine;
        // A null ResolvedLine means no status line is shown.
        if (status != null)
            stack.Children.Add(Ui.Text(status, 12.5, B("TextMuted"), 400));
        foreach (var c in t.Comments) stack.Children.Add(Comment(t, c, canComment));
        // Reply box opens only on the focused thread.
        if (canComment && focused) stack.Children.Add(ReplyBox(t));
        AutomationProperties.SetAutomationId(stack, "thread-" + t.Id);
        AutomationProperties.SetName(stack, t.Quote);
        // For example, a focused open thread with three comments reports
        // "comments=3;resolved=0;active=1".
        AutomationProperties.SetItemStatus(stack,
            $"comments={t.Comments.Count};resolved={(t.Resolved ? 1 : 0)};active={(focused ? 1 : 0)}");
        var card = CardBox(stack, focused, t.Resolved);
        // Any tap on the card focuses the thread; the header buttons mark their own taps as
        // handled so clicking them does not also do this.
        card.Tapped += (_, _) => _m.Focus(t.Id);
        return card;
    }

    // MARK: - Reply box; Send shows only once there is text.
    private UIElement ReplyBox(CommentThreadInfo t)
    {
        var col = new StackPanel { Spacing = 6 };
        // Each thread keeps its own reply draft, does not take focus on load, and gets a
        // placeholder hinting that replying reopens a resolved thread.
        var box = MentionBox("reply:" + t.Id,
            t.Resolved ? "Reply to reopen…" : "Reply… (@ to mention)",
            "thread-reply-input-" + t.Id, false);
        col.Children.Add(box);
        var send = Solid("Reply", "thread-reply-send-" + t.Id, true,
            () => _m.Reply(t.Id, TextOf(box).Text));
        send.HorizontalAlignment = HorizontalAlignment.Right;
        // Whitespace-only text keeps Send hidden, and this is checked both at build time and on
        // each change.
        send.Visibility = TextOf(box).Text.Trim().Length > 0
            ? Visibility.Visible : Visibility.Collapsed;
        TextOf(box).TextChanged += (_, _) =>
            send.Visibility = TextOf(box).Text.Trim().Length > 0
                ? Visibility.Visible : Visibility.Collapsed;
        col.Children.Add(send);
        return col;
    }

    // MARK: - One comment: byline row, then the body or its editor.
    private UIElement Comment(CommentThreadInfo t, CommentInfo c, bool canComment)
    {
        var col = new StackPanel { Spacing = 4 };
        // Avatar, meta and menu share one full-width row.
        var line = new Grid { ColumnSpacing = 8 };
        line.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        line.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        line.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        // The avatar colour is used only when it is 7 characters long; otherwise it falls back to
        // grey.
        line.Children.Add(Ui.Avatar(
            AccountRules.Initials(c.Author, ""), 20, c.AuthorColor is { Length: 7 } hexColor
                ? hexColor : "#999999"));
        var meta = new StackPanel
        {
            Orientation = Orientation.Horizontal, Spacing = 8,
            VerticalAlignment = VerticalAlignment.Center,
        };
        meta.Children.Add(Ui.Text(c.Author, 13, B("Text"), 600));
        meta.Children.Add(Ui.Text(c.When + (c.Edited ? " · edited" : ""), 12, B("TextMuted"), 400));
        Grid.SetColumn(meta, 1);
        line.Children.Add(meta);
        // The actions menu appears only when commenting is allowed and the comment can be changed.
        if (canComment && c.CanChange)
        {
            var more = Ui.IconButton("ellipsis", 14, 28, 28, "Comment actions", 6);
            AutomationProperties.SetAutomationId(more, "comment-actions-" + c.Id);
            AutomationProperties.SetName(more, "Comment actions");
            more.Tapped += (_, e) => e.Handled = true;
            more.Click += (_, _) =>
            {
                var items = new List<MenuEntry>();
                // Edit is offered only on the user's own comments. It overwrites any earlier edit
                // draft with the current body and rebuilds, so this comment renders its editor.
                if (c.Mine) items.Add(new MenuEntry("Edit", "pencil", () =>
                {
                    _m.EditingId = c.Id;
                    _m.Drafts["edit:" + c.Id] = c.Body;
                    Rebuild();
                }, false, null, false, null, false, false, false, null, 0, "comment-edit-" + c.Id));
                items.Add(new MenuEntry("Delete", "trash", () => _m.DeleteComment(t.Id, c.Id),
                    true, null, false, null, false, false, false, null, 0, "comment-delete-" + c.Id));
                if (Host is { } host)
                    PopupMenu.Show(host.Overlay, items, more, true);
            };
            Grid.SetColumn(more, 2);
            line.Children.Add(more);
        }
        col.Children.Add(line);
        // EditingId is a single value, so at most one comment in the rail shows an editor at a
        // time.
        if (_m.EditingId == c.Id)
        {
            var box = MentionBox("edit:" + c.Id, "", "comment-edit-input-" + c.Id,
                true);
            col.Children.Add(box);
            var row = new StackPanel
            {
                Orientation = Orientation.Horizontal, Spacing = 8,
                HorizontalAlignment = HorizontalAlignment.Right,
            };
            row.Children.Add(Solid("Cancel", "comment-edit-cancel-" + c.Id, false,
                () => { _m.EditingId = null; Rebuild(); }));
            row.Children.Add(Solid("Save", "comment-edit-save-" + c.Id, true,
                () => _m.Edit(c.Id, TextOf(box).Text)));
            col.Children.Add(row);
        }
        else
        {
            var rt = new TextBlock
            {
                FontSize = 14, FontFamily = Ui.Font,
                Foreground = B("Text"), TextWrapping = TextWrapping.Wrap,
                // Body starts where the author name does (avatar + gap).
                Margin = new Thickness(28, 0, 0, 0),
                LineHeight = 20,
            };
            // Pieces splits the body into plain text and mention runs. Mention runs use the accent
            // colour, and a mention whose id equals the current user's is also made bold.
            foreach (var piece in PageToolRules.Pieces(c.Body))
            {
                var run = new Run { Text = piece.Text };
                if (piece.MentionId is { } mid)
                {
                    run.Foreground = B("Accent");
                    if (mid == _src.UserId) run.FontWeight = new FontWeight(600);
                }
                rt.Inlines.Add(run);
            }
            AutomationProperties.SetAutomationId(rt, "comment-body-" + c.Id);
            AutomationProperties.SetName(rt, c.Body);
            col.Children.Add(rt);
        }
        AutomationProperties.SetAutomationId(col, "comment-" + c.Id);
        // The accessible name joins the author and the raw body, for example "Ana: hello @Bo".
        AutomationProperties.SetName(col, c.Author + ": " + c.Body);
        return col;
    }

    /// <summary>
    /// Flips whether resolved threads are shown and rebuilds, using the signature of a routed-event
    /// handler.
    /// </summary>
    private void ToggleResolved(object sender, RoutedEventArgs e)
    {
        _m.ShowResolved = !_m.ShowResolved;
        Rebuild();
    }
}
