/*
 * Backs the Settings view with small helper classes, each holding its own controls and a link back
 * to the owning view, through whose _source all data is loaded and saved. The tag list and the
 * activity feed ask the source for data and rebuild their panels from the result. The profile
 * editor keeps the last saved name and colour beside the edited ones, and enables Save whenever
 * they differ. The other classes send clicks on to the view or its Host. Every field starts empty
 * or as null!, so the view must assign them before any handler runs.
 */
using System;
using System.Threading.Tasks;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Views;

internal sealed partial class SettingsView : ThemedControl
{
    /// <summary>The workspace tags list, with a button that makes a new tag.</summary>
    private sealed class TagList
    {
        /// <summary>
        /// Assigned by the view after construction; the handlers below dereference these without
        /// checks.
        /// </summary>
        internal SettingsView View = null!;
        internal StackPanel List = null!;
        internal bool Admin;
        internal TextBlock Status = null!;

        internal void OnNewTag(object sender, RoutedEventArgs e)
        {
            // CreateTag is handed to the prompt as its callback; it returns an error text on
            // failure and null on success.
            Dialogs.Prompt(View._h(), "New tag", "Tag name", "", "Create", CreateTag);
        }

        private async Task<string?> CreateTag(string n)
        {
            // TrimStart removes every leading '#', so "#urgent" and "##urgent" both create
            // "urgent"; a null result from the source counts as failure.
            if (await View._source.CreateTag(n.TrimStart('#')) is null)
                return "That tag couldn't be made.";
            // The whole list is reloaded rather than one row inserted, so the new tag appears in
            // the source's order.
            await Reload();
            return null;
        }

        internal async Task Reload()
        {
            var r = await View._source.LoadTags();
            // Cleared before the result is checked, so an error or empty message replaces the old
            // rows instead of sitting below them.
            List.Children.Clear();
            if (!r.Ok || r.Value == null)
            {
                List.Children.Add(View.Sentence(r.Error ?? "Could not load the tags.", "ws-tags-error", true));
                return;
            }
            if (r.Value.Count == 0)
            {
                List.Children.Add(View.Sentence("No tags yet. Type #tag in quick add, or make one here.", "ws-tags-empty", false));
                return;
            }
            // Each row receives Reload, so a change made from a row can rebuild this list.
            foreach (var t in r.Value) List.Children.Add(View.TagRow(t, Admin, Reload, Status));
        }
    }

    /// <summary>The activity log, loaded 50 entries at a time.</summary>
    private sealed class ActivityFeed
    {
        internal SettingsView View = null!;
        /// <summary>
        /// Id of the last entry loaded, used as the cursor for the next page; null until a
        /// non-empty page arrives.
        /// </summary>
        internal long? Last;
        internal TextBlock Status = null!;
        internal StackPanel List = null!;
        internal Button More = null!;

        internal async void OnMore(object sender, RoutedEventArgs e)
        {
            await LoadActivity(false);
        }

        internal async Task LoadActivity(bool first)
        {
            // The first load passes null to start from the beginning; later loads continue after
            // Last.
            var r = await View._source.LoadActivity(first ? null : Last);
            if (!r.Ok || r.Value == null)
            {
                // On failure the rows already shown are left in place.
                Say(Status, r.Error ?? "Could not load the activity.", View.B("Danger"));
                return;
            }
            // Only the first load clears; the More button appends below what is there.
            if (first) List.Children.Clear();
            foreach (var a in r.Value) List.Children.Add(View.ActivityRow(a));
            // An empty page leaves Last unchanged, so pressing More again asks for the same page.
            if (r.Value.Count > 0) Last = r.Value[r.Value.Count - 1].Id;
            // A page shorter than AuditRules.PageSize means the end was reached and More hides; a
            // full page keeps More visible even if the next page turns out empty.
            More.Visibility = r.Value.Count >= AuditRules.PageSize ? Visibility.Visible : Visibility.Collapsed;
            // The status is cleared once any entry is listed.
            Say(Status, List.Children.Count == 0 ? "Nothing has happened yet." : "",
                View.B("TextMuted"));
            // Exposed so a test can see the load has landed without reading the pixels.
            AutomationProperties.SetItemStatus(List, "entries=" + List.Children.Count);
        }
    }

    /// <summary>One entry of the activity log.</summary>
    private sealed class ActivityEntry
    {
        internal ActivityItem Item = default!;
        internal SettingsView View = null!;

        internal void OnOpen(object sender, RoutedEventArgs e)
        {
            // Only the target type "page" opens a page; every other type is opened as a task. With
            // no Host, nothing happens.
            if (Item.TargetType == "page")
            {
                View.Host?.OpenPage(Item.TargetId);
                return;
            }
            View.Host?.OpenTask(Item.TargetId);
        }

        /// <summary>
        /// Wraps the element in a border with a one-pixel bottom edge, drawn as a divider under it.
        /// </summary>
        internal UIElement Underline(UIElement e)
        {
            return new Border
            {
                BorderBrush = View.B("Border"),
                BorderThickness = new Thickness(0, 0, 0, 1),
                Child = e
            };
        }
    }

    /// <summary>The profile name and avatar colour, with the account actions below them.</summary>
    private sealed class ProfileEditor
    {
        internal ContentControl Avatar = null!;
        internal TextBox Name = null!;
        internal Workspace W = default!;
        /// <summary>
        /// The colour being edited; SavedName and SavedColor hold the last saved values that
        /// UpdateSaveEnabled compares against.
        /// </summary>
        internal string Color = "";
        internal StackPanel Swatches = null!;
        internal SettingsView View = null!;
        internal Action? Dirty;
        internal Button Save = null!;
        internal string SavedName = "";
        internal string SavedColor = "";
        internal TextBlock Status = null!;
        internal FrameworkElement Pw = null!;

        internal void RefreshAvatar()
        {
            // Rebuilt from the typed name and the user's email, so each keystroke updates the
            // 56-pixel avatar.
            Avatar.Content = Ui.Avatar(AccountRules.Initials(Name.Text, W.UserEmail), 56, Color);
        }

        internal void BuildSwatches()
        {
            // All swatches are rebuilt on each call so the ring moves to the newly selected
            // colour.
            Swatches.Children.Clear();
            foreach (var hex in AccountRules.Swatches)
            {
                // Compared ignoring case, so "#AABBCC" selects the swatch "#aabbcc".
                bool selected = string.Equals(hex, Color, StringComparison.OrdinalIgnoreCase);
                var dot = new Border
                {
                    Width = 20,
                    Height = 20,
                    CornerRadius = new CornerRadius(10),
                    Background = Ui.Hex(hex),
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };
                var ring = new Border
                {
                    Width = 26,
                    Height = 26,
                    CornerRadius = new CornerRadius(13),
                    BorderThickness = new Thickness(2),
                    BorderBrush = selected ? View.B("Text") : new SolidColorBrush(Colors.Transparent),
                    Child = dot
                };
                var button = new Button
                {
                    Style = Ui.Style("GhostButtonStyle"),
                    Padding = new Thickness(0),
                    CornerRadius = new CornerRadius(13),
                    Content = ring
                };
                // The '#' is dropped from the automation id, giving ids such as
                // "settings-color-aabbcc".
                AutomationProperties.SetAutomationId(button, "settings-color-" + hex.TrimStart('#'));
                AutomationProperties.SetName(button, "Avatar colour " + hex + (selected ? " (selected)" : ""));
                // A click sets the colour, rebuilds the swatches to move the ring, redraws the
                // avatar and tells the owner through Dirty.
                button.Click += (_, _) =>
                {
                    Color = hex;
                    BuildSwatches();
                    RefreshAvatar();
                    Dirty?.Invoke();
                };
                Swatches.Children.Add(button);
            }
        }

        internal void OnNameChangedAvatar(object sender, TextChangedEventArgs e)
        {
            RefreshAvatar();
        }

        internal void UpdateSaveEnabled()
        {
            // The name is compared exactly, with case and spaces, while the colour ignores case;
            // adding one trailing space to the name enables Save.
            Save.IsEnabled = Name.Text != SavedName || !string.Equals(Color, SavedColor, StringComparison.OrdinalIgnoreCase);
        }

        internal void OnNameChangedSave(object sender, TextChangedEventArgs e)
        {
            UpdateSaveEnabled();
        }

        internal async Task LoadProfile()
        {
            var r = await View._source.LoadProfile();
            // On success the loaded values become both the edited and the saved ones, so Save
            // starts disabled.
            if (r != null && r.Ok && r.Value is { } p)
            {
                Name.Text = p.Name;
                Color = p.Color;
                SavedName = p.Name;
                SavedColor = p.Color;
                BuildSwatches();
                RefreshAvatar();
                UpdateSaveEnabled();
                return;
            }
            if (r.Offline) Say(Status, "Offline", View.B("TextMuted"));
        }

        internal async void OnSave(object sender, RoutedEventArgs e)
        {
            // Validation runs on the untrimmed text before any request is made.
            var problem = AccountRules.NameProblem(Name.Text);
            if (problem != null)
            {
                Say(Status, problem, View.B("Danger"));
                return;
            }
            // Disabled while the request runs, so a second click cannot send a second update.
            Save.IsEnabled = false;
            Say(Status, "Saving...", View.B("TextMuted"));
            var r = await View._source.UpdateProfile(Name.Text.Trim(), Color);
            if (r.Ok)
            {
                // The trimmed name is recorded as saved, matching what was sent.
                SavedName = Name.Text.Trim();
                SavedColor = Color;
                Say(Status, "Saved.", View.B("TextMuted"));
            }
            else
            {
                View.SayFail(Status, r.Offline, r.Error);
            }
            // Re-evaluated after either outcome; after a failure Save comes back on because the
            // edits still differ from the saved values.
            UpdateSaveEnabled();
        }

        internal void OnChangePassword(object sender, RoutedEventArgs e)
        {
            // Scrolls the password section to the top of the view at once, without animation.
            Pw.StartBringIntoView(new BringIntoViewOptions
            {
                AnimationDesired = false,
                VerticalAlignmentRatio = 0
            });
        }

        internal void OnDeleteAccount(object sender, RoutedEventArgs e)
        {
            // The dialog receives the view's sign-out callback along with the host.
            DeleteAccountDialog.Show(View.Host, View._signOut);
        }

        internal void OnSignOut(object sender, RoutedEventArgs e)
        {
            View._signOut();
        }
    }

    /// <summary>A link that switches to another section of Settings.</summary>
    private sealed class SectionLink
    {
        internal string Key = "";
        internal SettingsView View = null!;

        internal void OnClick(object sender, RoutedEventArgs e)
        {
            // Switches the view to the section named by Key.
            View.Show(Key);
        }
    }
}
