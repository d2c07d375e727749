using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using Jalrivio.Windows.Views;
using WinRT.Interop;
using Windows.System;
namespace Jalrivio.Windows;

/// <summary>Sign-in until there is a session, then the shell — or the offline stand-in behind sync.</summary>
public sealed partial class MainWindow : Window
{
    const double MinWidthDip = 800;
    const double MinHeightDip = 560;

    /// <summary>
    /// In the WM_APP range, so it cannot clash with system messages.
    /// </summary>
    const uint WmShowMain = 0x8002;
    const uint WmCopyData = 0x004A;
    const uint WmEndSession = 0x0016;
    const uint WmHotkey = 0x0312;
    const uint WmGetMinMaxInfo = 0x0024;

    AppSession? _session;
    SessionPhase? _shown;
    bool _checkShown;
    SignInView? _signIn;
    string? _pendingLink;
    ShellView? _shell;
    INotesSource? _shellSource;
    TrayIcon? _tray;
    HotkeyService? _hotkeys;
    QuickCaptureWindow? _quick;
    bool _quitting;
    /// <summary>
    /// Kept in a field so the delegate passed to SetWindowSubclass is not collected while native
    /// code still calls it.
    /// </summary>
    readonly SubclassProc _subclass;
    readonly List<SharedItem> _pendingShares = new();

    delegate nint SubclassProc(nint hWnd, uint msg, nint wParam, nint lParam, nuint id, nuint data);

    [DllImport("comctl32.dll")]
    static extern bool SetWindowSubclass(nint hWnd, SubclassProc proc, nuint id, nuint data);

    [DllImport("comctl32.dll")]
    static extern nint DefSubclassProc(nint hWnd, uint msg, nint wParam, nint lParam);

    [DllImport("user32.dll")]
    static extern uint GetDpiForWindow(nint hWnd);

    [DllImport("user32.dll")]
    static extern bool SetForegroundWindow(nint hWnd);

    public MainWindow()
    {
        InitializeComponent();
        Title = "Jalrivio";
        Instance = this;
        Activated += (_, e) => {
            // Both code and pointer activation count as being in front.
            InFront = e.WindowActivationState != WindowActivationState.Deactivated;
            if (InFront) WindowActivated?.Invoke();
        };

        var env = System.Environment.GetEnvironmentVariable("JALRIVIO_SOURCE");
        var offline = string.Equals(env, "offline", System.StringComparison.OrdinalIgnoreCase);
        if (offline || string.Equals(env, "sample", System.StringComparison.OrdinalIgnoreCase))
        {
            ShowShell(new SampleNotesSource(offline));
        }
        else if (string.Equals(env, "signup", System.StringComparison.OrdinalIgnoreCase))
        {
            _session = new AppSession(preview: true);
            _session.Changed += ShowPhase;
            ShowPhase();
        }
        else
        {
            _session = new AppSession();
            ErrorReporter.Install(_session);
            _session.Changed += ShowPhase;
            ShowPhase();
            // Restore runs after Changed is subscribed and the first screen is up, so no phase
            // change it causes is missed.
            _session.Restore();
        }

        // ResizeClient takes physical pixels, so the size in DIPs is scaled
        // by the window's DPI.
        var hwnd = WindowNative.GetWindowHandle(this);
        BoxTextView.WindowHandle = hwnd;
        DevShot.Arm(hwnd);
        // 96 DPI is 100%. At 120 DPI the client area becomes 1475 by 1025 pixels.
        var dpi = GetDpiForWindow(hwnd) / 96.0;
        AppWindow.ResizeClient(new global::Windows.Graphics.SizeInt32(
            (int)(1180 * dpi), (int)(820 * dpi)));
        ApplyTitleBar(false); // The reset in the dark, as at launch.
        // Assigned before SetWindowSubclass and held for the window's lifetime.
        _subclass = SubclassWindowProc;
        SetWindowSubclass(hwnd, _subclass, 1, 0);
        StartTray(hwnd);
    }

    /// <summary>App.xaml.cs finds the running window here.</summary>
    public static MainWindow? Instance { get; private set; }

    /// <summary>Whether the window is currently activated.</summary>
    public static bool InFront { get; private set; } = true;

    /// <summary>The window gaining the front fires this.</summary>
    public static event System.Action? WindowActivated;

    void ShowPhase()
    {
        var session = _session!;
        // Signed in counts only when there is also a source to show.
        var signedIn = session.Phase == SessionPhase.SignedIn && session.Source != null;

        if (session.NeedsEmailCheck)
        {
            if (_checkShown) return; // the same value arriving again
            _checkShown = true;
            // Moves _shown off SignedOut, so a later signed-out phase rebuilds the sign-in view
            // instead of returning early.
            _shown = SessionPhase.SignedIn;
            // No shell while the e-mail check is pending, even if there is a source.
            _shell = null;
            _shellSource = null;
            Host.Children.Clear();
            Host.Children.Add(new CheckEmailView(session));
            ApplyTheme(ThemeMode.Hybrid); // The mode chosen at sign-in.
            return;
        }

        if (signedIn)
        {
            // After the e-mail check screen, _shown is already SignedIn but no shell exists, so
            // !_checkShown lets the shell be built.
            if (_shown == SessionPhase.SignedIn && !_checkShown) return;
            _shown = SessionPhase.SignedIn;
            _checkShown = false;
            ShowShell(session.Source!, session.SignOut, session.Host);
            return;
        }

        if (_shown == SessionPhase.SignedOut) return; // the same value arriving again
        _checkShown = false;
        _shell = null; // Still read by OpenLink, which must not follow a link now.
        _shellSource = null; // Likewise read by the tray's quick capture.
        _shown = SessionPhase.SignedOut;
        _signIn = new SignInView(session);
        Host.Children.Clear();
        Host.Children.Add(_signIn);
        ApplyTheme(ThemeMode.Hybrid); // The mode chosen at sign-in.
    }

    /// <summary>A share arrived; opened when the shell is there for it.</summary>
    public void OfferShare(SharedItem item)
    {
        ShowMain();
        // A loaded shell takes the share now, a shell not yet loaded takes it on Loaded, and with
        // no shell it waits in _pendingShares for ShowShell.
        if (_shell is ShellView shell && shell.IsLoaded) shell.OfferShare(item);
        else if (_shell is { } early) early.Loaded += (_, _) => early.OfferShare(item);
        else _pendingShares.Add(item);
    }

    /// <summary>A jalrivio: link arrived, to one page or a tag.</summary>
    public void OpenLink(string link)
    {
        ShowMain();
        if (TaskFilterAndLinkRules.ParseLink(link) is not { } parsed) return;
        if (_shell is ShellView shell && shell.IsLoaded) { shell.FollowLink(parsed); return; }
        if (_shell is { } early) { early.Loaded += (_, _) => early.FollowLink(parsed); return; }
        // Only the latest link is kept. The raw text is parsed again in ShowShell.
        _pendingLink = link; // The sign-in screen came first; it follows after.
    }

    void ShowShell(INotesSource source, System.Action? signOut = null, string? server = null)
    {
        var shell = new ShellView(source, signOut, server);
        _shell = shell;
        _shellSource = source;
        if (_pendingLink is { } link)
        {
            _pendingLink = null;
            if (TaskFilterAndLinkRules.ParseLink(link) is { } parsed)
                shell.Loaded += (_, _) => shell.FollowLink(parsed);
        }
        if (_pendingShares.Count > 0)
        {
            // Copied before clearing, so the Loaded handler still has the items.
            var waiting = new List<SharedItem>(_pendingShares);
            _pendingShares.Clear();
            shell.Loaded += (_, _) => { foreach (var i in waiting) shell.OfferShare(i); };
        }
        // A share handed over through the environment.
        if (System.Environment.GetEnvironmentVariable("JALRIVIO_SOURCE") is { Length: > 0 })
            if (System.Environment.GetEnvironmentVariable("JALRIVIO_SHARE_TEXT") is { Length: > 0 } st)
            {
                var seeded = ShareRules.Normalise(st,
                    System.Environment.GetEnvironmentVariable("JALRIVIO_SHARE_URL"),
                    System.Environment.GetEnvironmentVariable("JALRIVIO_SHARE_TITLE"));
                shell.Loaded += (_, _) => shell.OfferShare(seeded);
            }
        // Matching ignores case. An unset or unknown value leaves the theme and route as they are.
        if (System.Enum.TryParse(System.Environment.GetEnvironmentVariable("JALRIVIO_THEME"), true, out ThemeMode t))
            shell.SetTheme(t, false);
        if (System.Enum.TryParse(System.Environment.GetEnvironmentVariable("JALRIVIO_ROUTE"), true, out AppRoute r))
            shell.Navigate(r, null);

        // Added to the tree only after every Loaded handler is attached, so none of them misses
        // the event.
        Host.Children.Clear();
        Host.Children.Add(shell);
    }

    /// <summary>
    /// The caption and caption-button colours, for light or dark chrome.
    /// </summary>
    public void ApplyTitleBar(bool lightChrome)
    {
        // Takes 0xRRGGBB with alpha fixed at 255. 0x336699 gives R 0x33, G 0x66, B 0x99.
        static global::Windows.UI.Color C(uint v) =>
            global::Windows.UI.Color.FromArgb(255, (byte)(v >> 16), (byte)(v >> 8), (byte)v);
        // Where customisation is unsupported, the system caption colours stay.
        if (!AppWindowTitleBar.IsCustomizationSupported()) return;
        var c = ShellChromeRules.TitleBar(lightChrome);
        var tb = AppWindow.TitleBar;
        tb.BackgroundColor = tb.InactiveBackgroundColor = C(c.Back);
        tb.ForegroundColor = C(c.Fore);
        tb.InactiveForegroundColor = C(c.ForeInactive);
        tb.ButtonBackgroundColor = tb.ButtonInactiveBackgroundColor = C(c.Back);
        tb.ButtonForegroundColor = C(c.Fore);
        tb.ButtonInactiveForegroundColor = C(c.ForeInactive);
        tb.ButtonHoverBackgroundColor = C(c.Hover);
        tb.ButtonHoverForegroundColor = C(c.Fore);
        tb.ButtonPressedBackgroundColor = C(c.Pressed);
        tb.ButtonPressedForegroundColor = C(c.Fore);
    }

    void ApplyTheme(ThemeMode mode)
    {
        // Every mode but Light, Hybrid included, gets the dark theme.
        Host.RequestedTheme = mode == ThemeMode.Light ? ElementTheme.Light : ElementTheme.Dark;
        ApplyTitleBar(mode == ThemeMode.Light);
    }

    /// <summary>Why the quick-capture hotkey could not be registered, if it could not.</summary>
    public static string? HotkeyProblem { get; private set; }

    /// <summary>
    /// Does nothing when there is no window or no tray.
    /// </summary>
    public static void SetTodayCount(int count) =>
        Instance?._tray?.SetTooltip(TrayRules.Tooltip("Jalrivio", count));

    void StartTray(nint hwnd)
    {
        try
        {
            _quick = new QuickCaptureWindow(
                () => _shellSource,
                () => ShowMain(),
                id => { ShowMain(); _shell?.OpenPageById(id); });
            _hotkeys = new HotkeyService(new Win32Hotkeys(hwnd), "Ctrl+Alt+N");
            _hotkeys.Register();
            // If an exception comes before this line, HotkeyProblem stays null.
            HotkeyProblem = _hotkeys.Problem;
            _tray = new TrayIcon(hwnd, "Jalrivio", "Ctrl+Alt+N");
            _tray.Activated += () => ShowMain();
            _tray.Command += RunTrayCommand;
            _tray.Install();
        }
        catch (System.Exception ex)
        {
            // Why the tray did not start goes to a log in the temp folder.
            try
            {
                var log = Path.Combine(Path.GetTempPath(), "jalrivio-tray.log");
                File.AppendAllText(log, ex + "\n");
            }
            catch { }
        }
        // Attached even if tray setup threw. Then no tray is installed, so closing cleans up
        // instead of hiding.
        AppWindow.Closing += (_, e) =>
        {
            // Closing hides to the tray while one exists; otherwise it cleans up.
            if (TrayRules.HideOnClose(_quitting, _tray?.Installed == true))
            {
                e.Cancel = true;
                AppWindow.Hide();
            }
            else
            {
                Cleanup();
                _quick?.Quit();
            }
        };
    }

    /// <summary>
    /// Restores, shows and brings the main window to the front.
    /// </summary>
    public void ShowMain()
    {
        var hwnd = WindowNative.GetWindowHandle(this);
        // A minimised window is restored before it is shown.
        if (AppWindow.Presenter is OverlappedPresenter op &&
            op.State == OverlappedPresenterState.Minimized) op.Restore();
        AppWindow.Show();
        Activate();
        // Activate alone may not take the foreground when called from the tray or another process.
        SetForegroundWindow(hwnd);
    }

    public void ToggleQuickCapture() => _quick?.Toggle();

    void RunTrayCommand(TrayCommand c)
    {
        if (c == TrayCommand.QuickCapture) { ToggleQuickCapture(); return; }
        if (c == TrayCommand.Quit) { Quit(); return; }
        if (TrayRules.ShowsMain(c)) ShowMain();
        // Both null and ShellKey.None skip the shell. ShowMain runs first, so the shell is
        // visible.
        if (TrayRules.KeyOf(c) is { } key and not ShellKey.None)
            _shell?.RunShellKeyPublic(key);
    }

    /// <summary>Quits for real: cleans up, closes the window and exits the app.</summary>
    public void Quit()
    {
        _quitting = true; // So closing stops heading for the tray.
        Cleanup();
        _quick?.Quit();  // A second message pump, left running, keeps the process alive.
        // Exit still runs if Close throws.
        try { Close(); }
        catch (System.Exception) { }
        Microsoft.UI.Xaml.Application.Current.Exit();
    }

    void Cleanup()
    {
        // The hotkey, the tray icon and the temporary PDF outlive the window unless released.
        try { _hotkeys?.Unregister(); } catch (System.Exception) { }
        try { _tray?.Dispose(); } catch (System.Exception) { }
        try { TextPdf.DeleteTemp(); } catch (System.Exception) { }
    }

    nint SubclassWindowProc(nint hWnd, uint msg, nint wParam, nint lParam, nuint id, nuint data)
    {
        if (msg == WmShowMain)
        {
            ShowMain();
            return 0;
        }
        if (msg == WmCopyData)
        {
            // WM_COPYDATA returns 1 when handled. Data that is neither a link nor a share falls
            // through to default handling.
            if (App.LinkFromCopyData(lParam) is { } link) { OpenLink(link); return 1; }
            if (App.ShareFromCopyData(lParam) is { } item) { OfferShare(item); return 1; }
        }
        // A nonzero wParam means the session really ends. The process may stop without Quit, so
        // cleanup runs here, and _quitting keeps a following close from hiding to the tray.
        if (msg == WmEndSession && wParam != 0)
        {
            _quitting = true;
            Cleanup();
        }
        // wParam is the hotkey id. Only ids this service owns are taken.
        if (msg == WmHotkey && _hotkeys?.Owns((int)wParam) == true)
        {
            ToggleQuickCapture();
            return 0;
        }
        if (_tray?.HandleMessage(msg, wParam, lParam) == true) return 0;
        if (msg == WmGetMinMaxInfo)
        {
            // MINMAXINFO.ptMinTrackSize, in physical pixels.
            var scale = GetDpiForWindow(hWnd) / 96.0;
            // ptMinTrackSize is the fourth POINT in MINMAXINFO, after ptReserved, ptMaxSize and
            // ptMaxPosition at 8 bytes each, so its x sits at 24 and its y at 28. At 144 DPI the
            // scale is 1.5, giving a minimum of 1200 by 840 pixels. The message still goes on to
            // DefSubclassProc.
            Marshal.WriteInt32(lParam, 24, (int)(MinWidthDip * scale));
            Marshal.WriteInt32(lParam, 28, (int)(MinHeightDip * scale));
        }
        return DefSubclassProc(hWnd, msg, wParam, lParam);
    }
}
