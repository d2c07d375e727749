using System;
using System.Linq;
using System.Collections.Generic;
using Microsoft.UI.Dispatching;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Views;

// What the shell shares with the pages and dialogs it opens. OpenPage re-enters the shell on
// another page and is wired once there exists a shell to re-enter.
sealed class ShellHost
{
    public ShellHost(INotesSource source, OverlayHost overlay)
    { Source = source; Overlay = overlay; Tree = new TreeActions(this); Inbox = new InboxState(source); }
    public INotesSource Source { get; }
    public OverlayHost Overlay { get; }
    /// <summary>The element the shell's dialogs live in; its XamlRoot is the window's.</summary>
    public FrameworkElement Root => Overlay;
    /// <summary>The theme the shell is shown in now.</summary>
    public ElementTheme Theme => Overlay.ActualTheme;
    /// <summary>
    /// What a tool button shows while its action runs: a small spinner and the word, in the
    /// colour of text on the accent.
    /// </summary>
    public UIElement ToolWashed(string label)
    {
        var fg = ThemeBrushes.Get("TextOnAccent", Overlay);
        var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
        row.Children.Add(new ProgressRing { IsActive = true, Width = 14, Height = 14, Foreground = fg });
        row.Children.Add(Ui.Text(label + "…", 14, fg, 600));
        AutomationProperties.SetName(row, label);
        return row;
    }
    /// <summary>
    /// Favourites are stored per workspace. With no current workspace, reads and writes share one
    /// fallback key.
    /// </summary>
    public List<string> Favourites() => AppSettings.Favourites(Source.CurrentWorkspaceId ?? "");
    /// <summary>
    /// The event fires after the save, so listeners read the new list.
    /// </summary>
    public void SetFavourites(List<string> pages) { AppSettings.SetFavourites(Source.CurrentWorkspaceId ?? "", pages); FavouritesChanged?.Invoke(); }
    public event Action? FavouritesChanged;
    public TreeActions Tree { get; }
    public InboxState Inbox { get; }
    /// <summary>
    /// Every hook defaults to a no-op, so pages can call it before the shell wires it, without null
    /// checks.
    /// </summary>
    public Action<string> OpenPage { get; set; } = _ => { };
    public Action<string> OpenTask { get; set; } = _ => { };
    public Action OpenSearch { get; set; } = () => { };
    public Action OpenTrash { get; set; } = () => { };
    public Action<QuickAddDialog.Seed?> OpenQuickAdd { get; set; } = _ => { };
    public Action OpenSettings { get; set; } = () => { };
    public Action<string> OpenSettingsAt { get; set; } = _ => { };
    public Action OpenShortcuts { get; set; } = () => { };
    // In-app feedback compose. Does nothing until the shell wires it.
    public Action OpenFeedback { get; set; } = () => { };
    public Action<string> RunCommand { get; set; } = _ => { };
    /// <summary>
    /// Reports "other" until the shell supplies its real place.
    /// </summary>
    public Func<string> Place { get; set; } = () => "other";
    public Action<SavedView> OpenSavedView { get; set; } = _ => { };
    public Action NewTasksView { get; set; } = () => { };
    public Action SaveTasksView { get; set; } = () => { };
    /// <summary>
    /// Null means there is no tasks view state to read.
    /// </summary>
    public Func<TaskViewState?> TasksState { get; set; } = () => null;
    // The open page's headings for the sidebar outline.
    public Func<IReadOnlyList<OutlineEntry>> PageOutline { get; set; } = () => Array.Empty<OutlineEntry>();

    // Toast reads its colours from the overlay's current theme.
    public void Toast(string text, bool error = false, Action? undo = null)
    {
        // Brushes are resolved on each call, so a toast matches the theme at the moment it is
        // shown.
        Brush B(string k) => ThemeBrushes.Get(k, Overlay);
        Overlay.Toast(text, error ? B("Danger") : B("Text"), B("BgElevated"), B("Border"), undo, B("Accent"));
    }
}
