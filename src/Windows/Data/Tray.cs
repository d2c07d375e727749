using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalrivio.Windows.Data;

/// <summary>One row of the tray flyout/context menu.
/// Command.None is a separator.</summary>
public sealed record TrayItem(TrayCommand Command, string Label, string? Shortcut = null) {
    /// <summary>
    /// Separators are rows whose command is None, and their label is empty.
    /// </summary>
    public bool IsSeparator => Command == TrayCommand.None;
}

/// <summary>TrayRules — icon badge, tooltip, menu, click semantics.</summary>
public static class TrayRules {
    public const string AppName = "Jalrivio";

    /// <summary>"Jalrivio: N tasks due today" singular/plural, clamped to the tray's
    /// 127-char tooltip limit.</summary>
    public static string Tooltip(string app, int count) {
        // Negative counts read as zero, so the text never shows a minus sign.
        string s = Math.Max(0, count) switch {
            0 => app + ": nothing due today",
            1 => app + ": 1 task due today",
            var n => $"{app}: {n} tasks due today",
        };
        // Only a long app name can pass 127 characters; the plain cut then drops the end of the
        // text, count included.
        return s.Length <= 127 ? s : s[..127];
    }

    /// <summary>The shared menu order.</summary>
    public static IReadOnlyList<TrayItem> Menu(string app, string hotkey) => [
        new(TrayCommand.Open, $"Open {app}"),
        new(TrayCommand.QuickCapture, "Quick Capture…", hotkey),
        new(TrayCommand.None, ""),
        new(TrayCommand.Today, "Today"),
        new(TrayCommand.Upcoming, "Upcoming"),
        new(TrayCommand.NewPage, "New Page"),
        new(TrayCommand.None, ""),
        new(TrayCommand.Quit, $"Quit {app}"),
    ];

    /// <summary>The menu item as one line, shortcut tab-joined.</summary>
    public static string Text(TrayItem i) =>
        string.IsNullOrEmpty(i.Shortcut) ? i.Label : i.Label + "\t" + i.Shortcut;

    /// <summary>Which sidebar item a navigation command focuses.</summary>
    public static ShellKey KeyOf(TrayCommand c) => c switch {
        TrayCommand.Today => ShellKey.Today,
        TrayCommand.Upcoming => ShellKey.Upcoming,
        TrayCommand.NewPage => ShellKey.NewPage,
        _ => ShellKey.None,
    };

    /// <summary>Whether the command brings the main window up.</summary>
    public static bool ShowsMain(TrayCommand c) => c is TrayCommand.Open or TrayCommand.Today
        or TrayCommand.Upcoming or TrayCommand.NewPage;

    /// <summary>Close hides to the tray while the tray is installed and quitting has
    /// not been declared — otherwise close quits.</summary>
    public static bool HideOnClose(bool quitting, bool trayInstalled) =>
        !quitting && trayInstalled;

    /// <summary>The diagnostics/smoke readout of tray state.</summary>
    public static string Readout(int count, string app, string hotkey, string? hotkeyProblem) =>
        $"count={Math.Max(0, count)};tip={Tooltip(app, count)};"
        + $"menu={string.Join(",", Menu(app, hotkey).Where(i => !i.IsSeparator).Select(i => i.Command switch {
            TrayCommand.Open => "open",
            TrayCommand.QuickCapture => "quick",
            TrayCommand.Today => "today",
            TrayCommand.Upcoming => "upcoming",
            TrayCommand.NewPage => "newpage",
            _ => "quit",
        }))};hotkey={(hotkeyProblem == null ? "ok" : "taken")}";
}
