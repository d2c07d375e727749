/*
 * Builds one filter popover on an overlay layer and keeps that layer in a static field, so opening
 * a new popover closes the previous one. Show builds the fixed parts once: an optional Is/Is-not
 * control, an optional search box, the count header with Select all and Clear, the scrolling row
 * list and a host for the subteams switch. After that, every change writes through the spec's
 * setters and then runs Refresh, which rebuilds the count, the rows and the switch from spec.Get
 * and spec.Not. The search query is a local, so it lives only for one open. The layer's close
 * callback clears the static field and resets an armed exclusion that has no selection.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Text;
using Windows.System;

namespace Jalrivio.Windows.Views;

/// <summary>One filter's popover — list of check rows off
///   <see cref="FilterPopoverRules.Visible"/>, Select-all/Clear header, is/is-not segmented
///   control, search field. On the overlay layer dismissing CLOSES (no commit surface), so the
///   is/is-not row commits through its handlers, never through the close action.</summary>
internal static class FilterPopover
{
    /// <summary>
    /// The layer on screen, or null. Show sets it from host.Show's return value; Close and the
    /// layer's own close callback clear it.
    /// </summary>
    private static OverlayHost.Layer? _open;

    public static void Close()
    {
        // The field is cleared before layer.Close runs, so the close callback and any nested Close
        // already see nothing open. With nothing open this does nothing.
        OverlayHost.Layer? layer = _open;
        _open = null;
        layer?.Close();
    }

    /// <summary>The menu's top-left (the anchor's lower-left corner) from a fresh transform;
    ///   a fixed fallback point when the transform fails.</summary>
    public static (double X, double Y) Where(FrameworkElement anchor)
    {
        try
        {
            // Maps the anchor's origin into root coordinates and adds its height, giving the
            // lower-left corner; an anchor at (120, 40) that is 28 high yields (120, 68).
            var p = anchor.TransformToVisual(null).TransformPoint(new global::Windows.Foundation.Point(0, 0));
            return (p.X, p.Y + anchor.ActualHeight);
        }
        catch { return (8, 90); }
    }

    public static void Show(OverlayHost host, FrameworkElement anchor, FilterPopoverSpec spec,
                            (double X, double Y)? where = null)
    {
        // Opening always replaces any popover already shown.
        Close();   // one at a time

        Brush Themed(string key) => ThemeBrushes.Get(key, host);

        // Header link buttons. Their automation ids are among those FocusRowWith can restore focus
        // to.
        Button ToolButton(string text, string id)
        {
            Button b = new()
            {
                Style = Ui.Style("GhostButtonStyle"), Height = 24, Padding = new(6, 0, 6, 0),
                CornerRadius = new(5), Content = Ui.Text(text, 12, Themed("Accent"), 600),
            };
            AutomationProperties.SetAutomationId(b, id);
            AutomationProperties.SetName(b, text);
            return b;
        }

        // Segment buttons. Refresh replaces their content and background to show which mode is
        // active, so this muted text is only the starting state.
        Button ModeButton(string text, string id)
        {
            Button b = new()
            {
                Style = Ui.Style("GhostButtonStyle"), Height = 26, Padding = new(0),
                CornerRadius = new(13), HorizontalAlignment = HorizontalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Center,
                Content = Ui.Text(text, 13, Themed("TextMuted"), 500),
            };
            AutomationProperties.SetAutomationId(b, id);
            AutomationProperties.SetName(b, text);
            return b;
        }

        StackPanel root = new() { Spacing = 8 };
        // Every automation id in the popover is prefixed with spec.Id, so two filters' popovers
        // never share child ids.
        AutomationProperties.SetAutomationId(root, spec.Id);
        AutomationProperties.SetName(root, spec.Id);

        /// Header row: count
        TextBlock count = Ui.Text("", 12.5, Themed("TextMuted"));
        // Empty until the first Refresh fills it.
        count.VerticalAlignment = VerticalAlignment.Center;
        AutomationProperties.SetAutomationId(count, spec.Id + "-count");

        /// Select all acts on the VISIBLE (searched) options — the handler closures read the
        ///   live query.
        Button all = ToolButton("Select all", spec.Id + "-all");
        Button clear = ToolButton("Clear", spec.Id + "-clear");
        Grid header = new()
        {
            ColumnDefinitions = { new() { Width = new(1, GridUnitType.Star) }, new() { Width = GridLength.Auto } },
            Margin = new(4, 0, 0, 0), MinHeight = 24,
        };
        header.Children.Add(count);
        StackPanel links = new() { Orientation = Orientation.Horizontal };
        links.Children.Add(all);
        links.Children.Add(clear);
        Grid.SetColumn(links, 1);
        header.Children.Add(links);

        /// Search query is view state (resets per open)
        string query = "";
        // The mode and search handlers are created before the variables Refresh captures are
        // assigned, so they call through this delegate instead. It is set just before the first
        // Refresh; until then the ?.Invoke does nothing.
        Action? refreshNow = null;

        /// is / is-not segmented control
        Button? isBtn = null, notBtn = null;
        // The segmented control appears only when the spec supplies both the getter and the setter
        // for negation.
        if (spec.Not != null && spec.SetNot != null)
        {
            isBtn = ModeButton("Is", spec.Id + "-is");
            notBtn = ModeButton("Is not", spec.Id + "-isnot");
            Grid.SetColumn(notBtn, 1);
            Grid segments = new()
            {
                Padding = new(2), ColumnSpacing = 2, Background = Themed("BgHover"),
                CornerRadius = new(15),
                ColumnDefinitions = { new() { Width = new(1, GridUnitType.Star) }, new() { Width = new(1, GridUnitType.Star) } },
            };
            segments.Children.Add(isBtn);
            segments.Children.Add(notBtn);
            AutomationProperties.SetAutomationId(segments, spec.Id + "-mode");
            AutomationProperties.SetName(segments, "Match");
            root.Children.Add(segments);

            // Each segment writes the mode at once, because closing the layer commits nothing.
            isBtn.Click += (_, _) => { spec.SetNot!(false); refreshNow?.Invoke(); };
            notBtn.Click += (_, _) => { spec.SetNot!(true); refreshNow?.Invoke(); };
        }

        /// Search field
        if (FilterPopoverRules.OffersSearch(spec.Options))
        {
            TextBox box = new()
            {
                PlaceholderText = "Search…", Height = 30, FontSize = 13,
                Padding = new(10, 4, 10, 4), CornerRadius = new(8),
            };
            AutomationProperties.SetAutomationId(box, spec.Id + "-search");
            AutomationProperties.SetName(box, "Search options");
            // Only the query changes here; the selection stays as it is. Refresh refilters the
            // rows from the new text.
            box.TextChanged += (_, _) => { query = box.Text; refreshNow?.Invoke(); };
            root.Children.Add(box);
            // Focus waits for Loaded because the box is not in the visual tree yet while Show is
            // running.
            box.Loaded += (_, _) => box.Focus(FocusState.Programmatic);
        }

        root.Children.Add(header);

        StackPanel list = new();
        root.AddHandler(UIElement.KeyDownEvent, new KeyEventHandler((_, e) =>
        {
            /// Arrow/Home/End keyboard roving over the rows; registered for handled events too,
            ///   so the scroller's own key handling doesn't swallow it.
            string arrow = e.Key == VirtualKey.Down ? "Down" : e.Key == VirtualKey.Up ? "Up"
                         : e.Key == VirtualKey.Home ? "Home" : e.Key == VirtualKey.End ? "End" : "";
            // Keys other than the four are ignored. Home and End inside the search box are left to
            // the text box for moving the caret.
            if (arrow.Length == 0 || (e.OriginalSource is TextBox && (arrow == "Home" || arrow == "End")))
            {
                return;
            }

            // Only Buttons count as rows; heading and empty-list TextBlocks are skipped by the
            // roving.
            List<Button> rows = list.Children.OfType<Button>().ToList();
            // at is -1 when focus is outside the rows, for example in the search box or on a
            // header button. Up from there does nothing.
            int at = FocusManager.GetFocusedElement(host.XamlRoot) is Button f ? rows.IndexOf(f) : -1;
            if (at < 0 && arrow == "Up")
            {
                return;
            }

            // A negative result means there is no row to move to.
            int next = FilterPopoverRules.Step(rows.Count, at, arrow);
            if (next < 0)
            {
                // Up from the first row returns to the search box when there is one; otherwise the
                // key goes on unhandled.
                if (arrow == "Up" && at == 0 && root.Children.OfType<TextBox>().FirstOrDefault() is { } field)
                {
                    field.Focus(FocusState.Keyboard);
                    e.Handled = true;
                }
                return;
            }

            // Marking the key handled stops the scroller from also scrolling on the same key.
            rows[next].Focus(FocusState.Keyboard);
            e.Handled = true;
        }), handledEventsToo: true);
        // Past 240px of rows the list scrolls, while the header and search box stay in place.
        ScrollViewer scroller = new()
        {
            MaxHeight = 240, VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Content = list,
        };
        root.Children.Add(scroller);

        /// Host for the Include subteams switch, below the listing
        StackPanel subHost = new();
        // Refresh clears and refills this host each time, so the switch always matches
        // spec.Subteams.
        root.Children.Add(subHost);

        // Every selection change goes through spec.Set and then a full rebuild, so the count,
        // button states and ticks all follow the new set.
        void Commit(IReadOnlyList<string> values) { spec.Set(values); Refresh(); }

        // Select all merges only the options the search currently shows into the selection. Clear
        // empties the whole selection, including values hidden by the search.
        all.Click += (_, _) => Commit(FilterPopoverRules.SelectAll(spec.Get(), FilterPopoverRules.Visible(spec.Options, query)));
        clear.Click += (_, _) => Commit(Array.Empty<string>());

        // Finds the rebuilt control with the same automation id among the rows, the header buttons
        // and any mode buttons (OfType drops the null ones). Disabled matches are skipped, so
        // after Clear disables itself focus is not placed on it; an empty id does nothing.
        void FocusRowWith(string id)
        {
            if (id.Length > 0)
            {
                (list.Children.OfType<Button>().Concat(new[] { all, clear }.Concat(new[] { isBtn, notBtn }.OfType<Button>()))
                    .FirstOrDefault(b => AutomationProperties.GetAutomationId(b) == id && b.IsEnabled))?.Focus(FocusState.Programmatic);
            }
        }

        void Refresh()
        {
            // State is read fresh on each rebuild, not kept from the last one.
            IReadOnlyCollection<string> selected = spec.Get();
            bool negated = spec.Not?.Invoke() ?? false;

            /// Header — the COMPLETE count, search aside
            string text = FilterPopoverRules.Count(selected.Count, negated);
            // The active segment gets the elevated background. "Is not" turns the danger colour
            // while negated.
            if (isBtn != null && notBtn != null)
            {
                isBtn.Background = negated ? null : Themed("BgElevated");
                isBtn.Content = Ui.Text("Is", 13, negated ? Themed("TextMuted") : Themed("Text"), 500);
                notBtn.Background = negated ? Themed("BgElevated") : null;
                notBtn.Content = Ui.Text("Is not", 13, negated ? Themed("Danger") : Themed("TextMuted"), 500);
            }

            count.Text = text;
            AutomationProperties.SetName(count, text);

            IReadOnlyList<PopOption> visible = FilterPopoverRules.Visible(spec.Options, query);
            // Clear stays enabled whenever anything is selected, even if the search hides every
            // selected row.
            all.IsEnabled = FilterPopoverRules.CanSelectAll(selected, visible);
            clear.IsEnabled = selected.Count > 0;

            /// The focused row's IDENTITY survives a rebuild — the row list is transient
            string focusedId = FocusManager.GetFocusedElement(host.XamlRoot) is FrameworkElement fe
                ? AutomationProperties.GetAutomationId(fe) : "";
            // The focused id is taken before Clear, because clearing removes the focused row from
            // the tree.
            list.Children.Clear();
            foreach (PopOption o in visible)
            {
                // Headings are plain text, not buttons, so they take no clicks and no keyboard
                // focus.
                if (o.Heading)
                {
                    list.Children.Add(Ui.Text(o.Label.ToUpperInvariant(), 11, Themed("TextMuted"), 600, 0, 0.04)
                        .With(t => t.Margin = new(10, 8, 10, 4)));
                }
                else
                {
                    list.Children.Add(Row(o));
                }
            }

            if (visible.Count == 0)
            {
                // Tells an empty option list apart from a search with no hits.
                list.Children.Add(Ui.Text(spec.Options.Count == 0 ? "Nothing to pick yet." : "No matches.",
                                 12.5, Themed("TextMuted")).With(t => t.Margin = new(10, 6, 10, 6)));
            }

            /// The Include subteams switch, when the spec offers it
            subHost.Children.Clear();
            // A null SubteamsOffered counts as not offered. The getter and the setter must also
            // both exist.
            if ((spec.SubteamsOffered?.Invoke() ?? false) && spec.Subteams != null && spec.SetSubteams != null)
            {
                bool include = spec.Subteams();
                Border box = new()
                {
                    Width = 16, Height = 16, CornerRadius = new(5), BorderThickness = new(1.5),
                    BorderBrush = include ? Themed("Accent") : Themed("BorderStrong"),
                    Background = include ? Themed("Accent") : null,
                    VerticalAlignment = VerticalAlignment.Center,
                };
                if (include)
                {
                    // A white check on the accent fill marks subteams as included.
                    box.Child = new Icon("check", 11, new SolidColorBrush(Colors.White))
                    {
                        HorizontalAlignment = HorizontalAlignment.Center,
                        VerticalAlignment = VerticalAlignment.Center,
                    };
                }

                StackPanel toggle = new() { Orientation = Orientation.Horizontal, Spacing = 10 };
                toggle.Children.Add(box);
                toggle.Children.Add(Ui.Text("Include subteams", 14, Themed("Text")));
                Button subs = new()
                {
                    Style = Ui.Style("GhostButtonStyle"), Height = 32, Padding = new(10, 0, 10, 0),
                    CornerRadius = new(6), HorizontalAlignment = HorizontalAlignment.Stretch,
                    HorizontalContentAlignment = HorizontalAlignment.Left, Content = toggle,
                };
                // The id is fixed rather than prefixed with spec.Id.
                AutomationProperties.SetAutomationId(subs, "menu-team-subteams");
                AutomationProperties.SetName(subs, "Include subteams");
                // Writes the inverse of the current value, then rebuilds so the box redraws.
                subs.Click += (_, _) => { spec.SetSubteams(!spec.Subteams()); Refresh(); };
                // The negative side margins stretch the divider across the sheet's 8px padding.
                subHost.Children.Add(Ui.HLine(Themed("Border"))
                    .With(h => h.Margin = new(-8, 0, -8, 4)));
                subHost.Children.Add(subs);
            }

            // Runs last, once every rebuilt control is in the tree.
            FocusRowWith(focusedId);
        }

        /// One option row. A covered row carries a tooltip and the 'covered' item status.
        Button Row(PopOption o)
        {
            // A group's tick state comes from TaskFilterAndLinkRules.TickState over its members
            // and can be partial. A single option is "all" when its value is selected and "none"
            // otherwise. An unticked row counts as covered only outside a search, and a null
            // CoverParents counts as true.
            IReadOnlyCollection<string> selected = spec.Get();

            /// Tick state: "all", "none" or partial for a group
            string state = o.Group != null ? TaskFilterAndLinkRules.TickState(o.Group, selected.ToHashSet())
                : selected.Contains(o.Value) ? "all" : "none";

            /// An unticked row counts as covered by a ticked parent — outside a search, and only
            ///   when the spec covers parents
            bool covered = state == "none" && query.Length == 0 && (spec.CoverParents?.Invoke() ?? true)
                && FilterPopoverRules.CoveredByParent(o, spec.Options, selected);

            Border box = new()
            {
                Width = 16, Height = 16, CornerRadius = new(5), BorderThickness = new(1.5),
                VerticalAlignment = VerticalAlignment.Center,
            };
            // Three looks: a bare outline when unticked; a soft fill with an accent check when
            // covered; a solid or partial fill for ticked and partly ticked rows.
            if (state == "none" && !covered)
            {
                box.BorderBrush = Themed("BorderStrong");
            }
            else if (covered)
            {
                /// "Included with the one above"
                Brush accent = (spec.Not?.Invoke() ?? false) ? Themed("Danger") : Themed("Accent");
                // Under "Is not" the covered mark uses the danger brush and an x instead of a
                // check.
                box.Background = Themed("AccentSoft");
                box.BorderBrush = accent;
                box.Child = new Icon((spec.Not?.Invoke() ?? false) ? "x" : "check", 11, accent)
                {
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                };
            }
            else
            {
                // Exclusion swaps the accent for the danger brush and the check for an x. A partly
                // ticked group shows a minus on the soft fill.
                bool exclude = spec.Not?.Invoke() ?? false;
                Brush accent = exclude ? Themed("Danger") : Themed("Accent");
                box.Background = state == "all" ? accent : Themed("AccentSoft");
                box.BorderBrush = accent;
                box.Child = new Icon(state == "all" ? (exclude ? "x" : "check") : "minus", 11,
                    state == "all" ? new SolidColorBrush(Colors.White) : accent)
                {
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                };
            }

            // Indents 20px per depth level, so a depth-2 option starts 40px in.
            Grid inner = new()
            {
                ColumnSpacing = 10,
                Margin = new(20 * o.Depth, 0, 0, 0),
                ColumnDefinitions =
                {
                    new() { Width = GridLength.Auto },
                    new() { Width = new(1, GridUnitType.Star) },
                    new() { Width = GridLength.Auto },
                },
            };
            inner.Children.Add(box);
            /// While searching, the option's section trails its label.
            string sub = query.Length > 0 && !string.IsNullOrEmpty(o.Sub) ? " · " + o.Sub : "";
            // Group rows are bold. The section suffix is added only while a query is active.
            TextBlock lbl = Ui.Text(o.Label + sub, 14, Themed("Text"),
                                    o.Group != null ? 600 : 400);
            Grid.SetColumn(lbl, 1);
            inner.Children.Add(lbl);

            // The hint sits in the right-hand Auto column, after the stretching label.
            if (o.Hint != null)
            {
                TextBlock hint = Ui.Text(o.Hint, 12, Themed("TextMuted"));
                Grid.SetColumn(hint, 2);
                inner.Children.Add(hint);
            }

            Button row = new()
            {
                Style = Ui.Style("GhostButtonStyle"), Height = 32, Padding = new(10, 0, 10, 0),
                CornerRadius = new(6), HorizontalAlignment = HorizontalAlignment.Stretch,
                HorizontalContentAlignment = HorizontalAlignment.Stretch, Content = inner,
            };
            // Without an explicit id, the row id is spec.Id plus the value; spec "status" with
            // value "open" gives "status-open". FocusRowWith relies on this id to refocus the row
            // after a rebuild.
            AutomationProperties.SetAutomationId(row, o.Id ?? $"{spec.Id}-{o.Value}");
            AutomationProperties.SetName(row, o.Label);
            // Covered rows also report their state to automation through ItemStatus, beside the
            // tooltip.
            if (covered)
            {
                ToolTipService.SetToolTip(row, "Included with the one above");
                AutomationProperties.SetItemStatus(row, "covered");
            }

            row.Click += (_, _) =>
            {
                // Reads the selection again rather than using the one captured when the row was
                // built, since it may have changed since then.
                HashSet<string> next = spec.Get().ToHashSet();
                if (o.Group != null)
                {
                    TaskFilterAndLinkRules.ToggleGroup(o.Group, next);
                }
                else if (!next.Remove(o.Value))
                {
                    // A single value toggles: it is removed if present and added otherwise.
                    next.Add(o.Value);
                }
                Commit(next.ToList());
            };
            return row;
        }

        refreshNow = Refresh;
        // Fills the count, rows and switch before the sheet is shown.
        Refresh();

        /// 264px wide at the anchor's left edge, 6px below, kept inside the window
        Border sheet = new()
        {
            Background = Themed("BgElevated"), BorderBrush = Themed("Border"),
            BorderThickness = new(1), CornerRadius = new(12), Padding = new(8),
            Width = 264, Child = root,
        };
        (double x, double y) = where ?? Where(anchor);
        // Only the x of the chosen point is used from here; y goes straight into top.
        global::Windows.Foundation.Point origin = new(x, 0);
        double width = host.XamlRoot.Size.Width, height = host.XamlRoot.Size.Height;
        // Clamps so the 264px sheet keeps an 8px margin. With a 1000px window and x = 900, left
        // becomes min(900, 728) = 728.
        double left = Math.Max(8, Math.Min(origin.X, width - 264 - 8));
        double top = y + 6;
        // Budgets 340px of height. Top 700 in an 800px window gives 700 + 340 > 792, so top moves
        // up to max(8, 452) = 452.
        if (top + 340 > height - 8)
        {
            top = Math.Max(8, height - 340 - 8);
        }
        _open = host.Show(sheet, HorizontalAlignment.Left, VerticalAlignment.Top,
                          new(left, top, 0, 0), false, () =>
                          {
                              // This runs when the layer closes by any means, so the field never
                              // points at a closed layer.
                              _open = null;
                              /// Nothing chosen, exclusion armed and left — reset it to Is before the header reopens,
                              ///   else Visible shows nothing with no controls left to recover from
                              if (spec.SetNot != null && spec.Get().Count == 0)
                              {
                                  // Without this, the next open would show exclusion with nothing
                                  // chosen.
                                  spec.SetNot(false);
                              }
                          }, true);

        sheet.Loaded += (_, _) =>
        {
            // With a search box, the box takes focus itself. Without one, the first row gets it so
            // the arrow keys work at once.
            if (!FilterPopoverRules.OffersSearch(spec.Options))
            {
                (list.Children.OfType<Button>().FirstOrDefault())?.Focus(FocusState.Programmatic);
            }
        };
    }
}
