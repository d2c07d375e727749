/*
 * Shows a Trash overlay and keeps it in step with the host's data source. Show builds an instance
 * and Open puts a card on the overlay, draws a loading state, awaits LoadTrash and draws again.
 * Draw rebuilds the whole body from three shared fields: the item list (null while loading), the
 * last error, and a pending confirmation that holds "*" for emptying everything or one item's Id.
 * The restore, delete-forever and empty handlers change those fields and then call Draw.
 * WorkspaceChips separately builds toggle chips that hand a new list of selected workspace ids to
 * a callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Views;

/// <summary>
/// Trash dialog: lists deleted pages, sections and notebooks with restore and delete-forever actions.
/// </summary>
internal sealed class TrashDialog {
    private readonly ShellHost _h;
    private readonly OverlayHost _o;
    /// <summary>
    /// Null means the load has not finished, and Draw shows "Loading…" instead of rows.
    /// </summary>
    private List<TrashItem> _items;
    private string _error;
    /// <summary>
    /// Null means nothing is pending, "*" means Empty Trash waits for its second click, and any
    /// other value is the Id of the row showing "Delete forever". Because it is one field, only one
    /// confirmation can be pending at a time.
    /// </summary>
    private string _confirming;
    private OverlayHost.Layer _layer;
    /// <summary>
    /// Stays inside the card for the dialog's lifetime, and each Draw only swaps its Child, so
    /// redrawing never re-adds the card to the overlay.
    /// </summary>
    private readonly Border _body = new();

    public static void Show(ShellHost host) => new TrashDialog(host).Open();
    private TrashDialog(ShellHost host) { _h = host; _o = host.Overlay; }

    private Brush B(string k) => ThemeBrushes.Get(k, _o);

    private async void Open() {
        Border card = Dialogs.Card(_o, 540, _body);
        // The layer is shown before loading so the dialog appears at once with the loading text,
        // and _layer is set before any close button exists.
        _layer = _o.Show(card, HorizontalAlignment.Center, VerticalAlignment.Top, new Thickness(0, 90, 0, 0), true, null, true);
        Draw();
        // No rows or actions are drawn while _items is null, so only the close button can be used
        // during this await.
        TrashList loaded = await _h.Source.LoadTrash();
        _items = loaded.Items.ToList();
        _error = loaded.Error;
        Draw();
    }

    private void Draw() {
        StackPanel col = PageDialogs.Named("trash-dialog", "Trash");

        Grid head = new();
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        head.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        head.Children.Add(Ui.Text("Trash", 16, B("Text"), 650));
        Button close = Ui.IconButton("x", 15, 28, 28, "Close");
        AutomationProperties.SetAutomationId(close, "trash-close");
        close.Click += (_, _) => _layer?.Close();
        Grid.SetColumn(close, 1);
        head.Children.Add(close);
        col.Children.Add(head);

        col.Children.Add(Ui.Text("Deleted pages, sections and notebooks stay here for 60 days.",
                                 12.5, B("TextMuted")).With(t => t.Margin = new Thickness(0, 0, 0, 6)));

        // Surfaced rather than swallowed, so a failed load does not look like an empty Trash.
        if (_error != null) col.Children.Add(Ui.Text(_error, 12.5, B("Danger")).With(t => {
            t.TextWrapping = TextWrapping.Wrap;
            t.TextTrimming = TextTrimming.None;
        }));

        // With an error and no items, the last branch still runs, showing an empty list under the
        // error together with the Empty Trash button.
        if (_items == null) {
            col.Children.Add(Ui.Text("Loading…", 13.5, B("TextMuted")));
        } else if (_items.Count == 0 && _error == null) {
            col.Children.Add(Ui.Text("The Trash is empty.", 13.5, B("TextMuted"))
                .With(t => t.Margin = new Thickness(0, 10, 0, 10)));
        } else {
            StackPanel rows = new();
            foreach (TrashItem e in _items) rows.Children.Add(Row(e));
            col.Children.Add(new ScrollViewer {
                MaxHeight = 380, Content = rows, VerticalScrollBarVisibility = ScrollBarVisibility.Auto
            });
            StackPanel actions = new() {
                Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Right,
                Spacing = 8, Margin = new Thickness(0, 8, 0, 0)
            };
            // Two-step confirmation: the first click sets "*" and redraws with the danger button,
            // and the second click runs EmptyTrash.
            Button empty = _confirming == "*"
                ? Dialogs.Btn(_o, "Empty Trash forever", danger: true, id: "trash-empty-confirm")
                : Dialogs.Btn(_o, "Empty Trash", id: "trash-empty");
            empty.Click += async (_, _) => {
                if (_confirming != "*") {
                    _confirming = "*"; Draw(); return;
                }
                // Cleared before the await, so after a failure the redraw shows the plain button
                // again rather than the confirm state.
                _confirming = null;
                TreeResult r = await _h.Source.EmptyTrash();
                if (r.Ok) {
                    // An empty list makes the next Draw show "The Trash is empty." unless an error
                    // is still set.
                    _items = new List<TrashItem>();
                } else {
                    _error = r.Error;
                }
                Draw();
            };
            actions.Children.Add(empty);
            col.Children.Add(actions);
        }
        _body.Child = col;
    }

    private UIElement Row(TrashItem e) {
        Grid g = new() { ColumnSpacing = 10, Padding = new Thickness(0, 6, 0, 6) };
        g.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        g.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

        // Pages and sections get their own icons, and every other kind, notebooks included, gets
        // the book icon.
        g.Children.Add(new Icon(e.Kind == ContentsKind.Page ? "file-text"
                                : e.Kind == ContentsKind.Section ? "folder" : "book-open",
                                16, B("TextMuted")) { VerticalAlignment = VerticalAlignment.Center });

        StackPanel mid = new() { VerticalAlignment = VerticalAlignment.Center };
        // Pages open from here: their contents are worth a quick look before deciding to keep or delete.
        if (e.Kind == ContentsKind.Page) {
            Button open = new() {
                Style = Ui.Style("GhostButtonStyle"), Padding = new Thickness(0), MinHeight = 0,
                HorizontalAlignment = HorizontalAlignment.Left,
                Background = new SolidColorBrush(Colors.Transparent),
                Content = Ui.Text(e.Name, 14, B("Text")),
            };
            AutomationProperties.SetAutomationId(open, "trash-open-" + e.Id);
            AutomationProperties.SetName(open, "Open " + e.Name);
            // The overlay is closed before the page opens, so the dialog does not stay on top of
            // it.
            open.Click += (_, _) => { _layer?.Close(); _h.OpenPage(e.Id); };
            mid.Children.Add(open);
        } else {
            mid.Children.Add(Ui.Text(e.Name, 14, B("Text")));
        }
        // Empty parts are dropped before joining, so for a Path of "Work", an empty DeletedBy and
        // DaysLeft 1, the line reads "Work · 1 day left".
        string sub = string.Join(" · ", new[] {
            e.Path, e.DeletedBy.Length > 0 ? "deleted by " + e.DeletedBy : "",
            e.DaysLeft + (e.DaysLeft == 1 ? " day left" : " days left")
        }.Where(x => x.Length > 0));
        mid.Children.Add(Ui.Text(sub, 12, B("TextMuted")));
        Grid.SetColumn(mid, 1);
        g.Children.Add(mid);

        StackPanel act = new() { Orientation = Orientation.Horizontal, Spacing = 4, VerticalAlignment = VerticalAlignment.Center };
        // A row in the confirm state swaps Restore and the trash icon for a single danger button.
        if (_confirming == e.Id) {
            Button yes = Dialogs.Btn(_o, "Delete forever", danger: true, id: "trash-forever-confirm-" + e.Id);
            yes.Click += async (_, _) => {
                _confirming = null;
                TreeResult r = await _h.Source.DeleteForever(e);
                // Matches both Id and Kind, so a page and a section that share an Id are treated
                // as separate entries.
                if (r.Ok) _items?.RemoveAll(x => x.Id == e.Id && x.Kind == e.Kind);
                else _error = r.Error;
                Draw();
            };
            act.Children.Add(yes);
        } else {
            Button restore = new() {
                Style = Ui.Style("GhostButtonStyle"), Height = 28,
                Padding = new Thickness(10, 0, 10, 0), CornerRadius = new CornerRadius(6),
                Content = Ui.Text("Restore", 12.5, B("Accent"), 600)
            };
            AutomationProperties.SetAutomationId(restore, "trash-restore-" + e.Id);
            AutomationProperties.SetName(restore, "Restore " + e.Name);
            restore.Click += async (_, _) => {
                TreeResult r = await _h.Source.Restore(e);
                if (r.Ok) {
                    _items?.RemoveAll(x => x.Id == e.Id && x.Kind == e.Kind);
                    // A successful restore may carry a note, which is shown as a toast.
                    if (r.Note != null) _h.Toast(r.Note);
                } else _error = r.Error;
                Draw();
            };
            act.Children.Add(restore);
            Button trash = Ui.IconButton("trash", 15, 28, 28, "Delete " + e.Name + " forever", 6);
            AutomationProperties.SetAutomationId(trash, "trash-delete-" + e.Id);
            // Replaces any other pending confirmation, including "*", so the Empty Trash button
            // returns to its first stage.
            trash.Click += (_, _) => { _confirming = e.Id; Draw(); };
            act.Children.Add(trash);
        }
        Grid.SetColumn(act, 2);
        g.Children.Add(act);
        return new Border {
            Child = g, BorderBrush = B("Border"), BorderThickness = new Thickness(0, 0, 0, 1)
        };
    }
}

/// <summary>Workspace filter chips.</summary>
internal static class WorkspaceChips {
    /// <summary>
    /// Returns a horizontal row with an "All workspaces" chip followed by one toggle chip per
    /// workspace. Each click sends a freshly built selection list to set.
    /// </summary>
    public static StackPanel Row(IReadOnlyList<WorkspaceInfo> all, IReadOnlyList<string> on,
                                 Action<IReadOnlyList<string>> set, Func<string, Brush> b, string idPrefix) {
        // With fewer than two workspaces no filter is offered, and callers receive null.
        if (all.Count < 2) return null;
        StackPanel row = new() { Orientation = Orientation.Horizontal, Spacing = 6 };
        AutomationProperties.SetAutomationId(row, idPrefix + "-chips");
        AutomationProperties.SetName(row, "Workspaces");
        // Exposes the current selection to UI automation, for example "on=a,b".
        AutomationProperties.SetItemStatus(row, "on=" + string.Join(",", on));
        // An empty selection counts as "all", so this chip is active when on is empty, and
        // clicking it sends an empty array.
        row.Children.Add(Chip("All workspaces", on.Count == 0, () => set(Array.Empty<string>()), b,
                              idPrefix + "-all"));
        foreach (WorkspaceInfo ws in all) {
            // Copied into a local so each click lambda captures its own workspace id.
            string id = ws.Id;
            bool active = on.Contains(id);
            row.Children.Add(Chip(ws.Name, active, () => {
                // Toggles on a copy, so the caller's list is never changed: with on = [a],
                // clicking b sends [a, b], and clicking a sends [].
                List<string> next = on.ToList();
                if (!next.Remove(id)) next.Add(id);
                set(next);
            }, b, idPrefix + "-" + PopupMenu.Slug(ws.Name)));
        }
        return row;
    }

    private static Button Chip(string text, bool on, Action click, Func<string, Brush> b, string id) {
        StackPanel inner = new() { Orientation = Orientation.Horizontal, Spacing = 5 };
        // Active chips get a check icon, accent-coloured text and a soft accent fill, while
        // inactive ones only get a plain border.
        if (on) inner.Children.Add(new Icon("check", 12, b("Accent")) { VerticalAlignment = VerticalAlignment.Center });
        inner.Children.Add(Ui.Text(text, 12.5, on ? b("Accent") : b("Text"), 500));
        Button c = new() {
            Style = Ui.Style("GhostButtonStyle"), Height = 26,
            Padding = new Thickness(10, 0, 10, 0), CornerRadius = new CornerRadius(6),
            Content = inner, Background = on ? b("AccentSoft") : null,
            BorderBrush = on ? b("AccentSoft") : b("Border"), BorderThickness = new Thickness(1)
        };
        AutomationProperties.SetAutomationId(c, id);
        // The "(on)" suffix lets screen readers announce the chip's state, which otherwise is
        // shown only by colour and the icon.
        AutomationProperties.SetName(c, text + (on ? " (on)" : ""));
        c.Click += (_, _) => click();
        return c;
    }

    /// <summary>
    /// Builds a small rounded, muted tag showing a workspace name.
    /// </summary>
    public static UIElement Label(string name, Func<string, Brush> b) => new Border {
        Background = b("BgHover"), CornerRadius = new CornerRadius(4),
        Padding = new Thickness(6, 1, 6, 1), VerticalAlignment = VerticalAlignment.Center,
        Child = Ui.Text(name, 11.5, b("TextMuted"), 500)
    };
}
