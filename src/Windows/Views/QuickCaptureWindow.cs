/*
 * Keeps one capture window, built on first use and then reused, that turns a single typed line
 * into a new page or a new task on whatever source the supplied delegate returns at that moment.
 * Toggle builds the window if needed, refreshes its labels and shows it. Key presses in the text
 * box switch the mode, hide the window or save. Save checks Problem first and sets _busy, so
 * Refresh disables the text box, then awaits the source and clears _busy in finally. While _window
 * is set, a close request is turned into a hide.
 */
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Native;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using Windows.System;

namespace Jalrivio.Windows.Views;

/// <summary>
/// The small always-on-top box the global hotkey (Ctrl+Alt+N) and the tray open: one line that
/// becomes a new page (in the Inbox section, or the first one) or a new task, on the main
/// window's current source. Tab switches between the two; Enter saves; Esc hides the box.
/// </summary>
internal sealed class QuickCaptureWindow
{
    /// <summary>
    /// Called on every Refresh and Save rather than read once, so a sign-in or sign-out in the main
    /// window is picked up the next time the box is used; null means signed out.
    /// </summary>
    private readonly Func<INotesSource?> _source;
    private readonly Action _showMain;
    private readonly Action<string> _openPage;
    private Window? _window;
    private TextBox? _text;
    private TextBlock? _mode;
    private TextBlock? _status;
    private QuickMode _current = QuickMode.Note;
    /// <summary>
    /// True while a save is awaited: Save returns at once and Refresh disables the text box, so a
    /// second Enter can't create a second item.
    /// </summary>
    private bool _busy;

    public QuickCaptureWindow(Func<INotesSource?> source, Action showMain, Action<string> openPage)
    {
        _source = source;
        _showMain = showMain;
        _openPage = openPage;
    }

    /// <summary>Why the line can't be saved now, in the box's words; null when it can.</summary>
    internal static string? Problem(INotesSource? source, QuickMode mode)
    {
        // The order decides the message: signed out wins over offline, and the notebook check
        // applies only to note mode, so a task can still be added when no section is found.
        if (source is null) return QuickCaptureRules.SignedOut;
        if (source.IsOffline) return QuickCaptureRules.Offline;
        if (mode == QuickMode.Note && ShareRules.InboxSection(source.Notebooks) is null) return QuickCaptureRules.NoNotebook;
        return null;
    }

    /// <summary>Shows the box, or hides it when it is already up.</summary>
    public void Toggle()
    {
        // A second hotkey press while the box is up hides it instead.
        if (_window is { } w && w.AppWindow.IsVisible) { w.AppWindow.Hide(); return; }
        _window ??= Make();
        // Refresh runs before every show, so the status line reflects the source as it is now, for
        // example one that went offline since the box was last shown.
        Refresh();
        _window.AppWindow.Show();
        _window.Activate();
        _text?.Focus(FocusState.Programmatic);
    }

    /// <summary>Closes the box for good, as the app quits.</summary>
    public void Quit()
    {
        // Errors from closing are swallowed so quitting goes on; the field is cleared either way.
        try { _window?.Close(); } catch (Exception) { }
        _window = null;
    }

    private Window Make()
    {
        var w = new Window { Title = "Jalrivio Quick Capture" };
        w.AppWindow.Resize(new global::Windows.Graphics.SizeInt32(560, 150));
        if (w.AppWindow.Presenter is OverlappedPresenter p)
        {
            p.IsAlwaysOnTop = true;
            p.IsMaximizable = false;
            p.IsMinimizable = false;
        }
        var root = new StackPanel { Padding = new Thickness(16), Spacing = 8 };
        Brush B(string k) => ThemeBrushes.Get(k, root)!;
        _mode = Ui.Text("", 12, null, 600);
        AutomationProperties.SetAutomationId(_mode, "quick-mode");
        _text = new TextBox { FontSize = 16, FontFamily = Ui.Font };
        AutomationProperties.SetAutomationId(_text, "quick-text");
        _status = Ui.Text("", 12.5, null).With(t => t.TextWrapping = TextWrapping.Wrap);
        AutomationProperties.SetAutomationId(_status, "quick-status");
        root.Children.Add(_mode);
        root.Children.Add(_text);
        root.Children.Add(_status);
        // The theme colours are applied once root has loaded rather than as the elements are made.
        root.Loaded += (_, _) =>
        {
            root.Background = B("BgElevated");
            _mode.Foreground = B("Accent");
            _status.Foreground = B("TextMuted");
        };
        _text.KeyDown += OnKey;
        w.Content = root;
        // Closing the box only hides it, so the next hotkey shows the same window at once.
        w.AppWindow.Closing += (_, e) => { if (_window != null) { e.Cancel = true; w.AppWindow.Hide(); } };
        return w;
    }

    private void Refresh()
    {
        if (_text is null || _mode is null || _status is null) return;
        _text.PlaceholderText = QuickCaptureRules.Placeholder(_current);
        // The mode line names the current mode and the mode Tab switches to.
        _mode.Text = QuickCaptureRules.Label(_current) + " · Tab for " + QuickCaptureRules.Other(_current);
        _status.Text = Problem(_source(), _current) ?? "";
        _text.IsEnabled = !_busy;
        // The screen reader's status for the box is derived from the mode, the busy flag and
        // whether the user is signed out.
        AutomationProperties.SetItemStatus(_text, QuickCaptureRules.Readout(_current, _busy, _source() is null));
    }

    private void OnKey(object sender, KeyRoutedEventArgs e)
    {
        switch (e.Key)
        {
            case VirtualKey.Tab:
                // Marked handled so Tab switches mode instead of moving focus out of the box.
                e.Handled = true;
                _current = QuickCaptureRules.Toggle(_current);
                Refresh();
                break;
            case VirtualKey.Escape:
                e.Handled = true;
                _window?.AppWindow.Hide();
                break;
            case VirtualKey.Enter:
                e.Handled = true;
                Save();
                break;
        }
    }

    private async void Save()
    {
        if (_busy || _text is null || _status is null) return;
        var source = _source();
        // Signed out, Enter opens the app to sign in.
        if (source is null) { _window?.AppWindow.Hide(); _showMain(); return; }
        // Checked again here because the status shown by the last Refresh may be out of date.
        if (Problem(source, _current) is { } problem) { _status.Text = problem; return; }
        var line = _text.Text.Trim();
        // A blank line does nothing and shows no message.
        if (line.Length == 0) return;
        _busy = true;
        Refresh();
        try
        {
            if (_current == QuickMode.Note)
            {
                // The null-forgiving operator relies on Problem having returned null for note mode
                // just above, which requires InboxSection to be non-null.
                var made = await source.CreatePage(ShareRules.InboxSection(source.Notebooks)!, line);
                // On failure the text is kept so the line can be sent again.
                if (made.Id is not { } id) { _status.Text = made.Error ?? "Couldn’t make a page."; return; }
                _text.Text = "";
                _window?.AppWindow.Hide();
                _openPage(id);
            }
            else
            {
                // The line is parsed into a title and fields; with no priority given, 4 is used.
                var q = QuickAddDialog.Parse(line);
                var err = await source.AddTask(new NewTask(q.Title.Trim(), "", q.Priority ?? 4, q.DueDate, q.DueTime,
                    q.Recurrence, q.Assignee, q.Team, q.Tags, null!));
                if (err is not null) { _status.Text = err; return; }
                _text.Text = "";
                // In task mode the box stays open and empty, ready for the next task.
                _status.Text = "Task added.";
            }
        }
        catch (Exception ex) { _status.Text = ErrorText.Message(ex); }
        finally
        {
            // Runs on every path, including the early returns after a failure and a caught
            // exception, so the text box is always enabled again.
            _busy = false;
            Refresh();
        }
    }
}
