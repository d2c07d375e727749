using System.Runtime.InteropServices;
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Controls;

/// <summary>
/// The notification-area icon: a left click opens the app (Activated), a right click shows the
/// menu of TrayRules.Menu and reports the picked command. Messages for it arrive at the main
/// window, which hands them to HandleMessage.
/// </summary>
internal sealed class TrayIcon : IDisposable
{
    private const uint CallbackMessage = 0x8001;          // WM_APP + 1
    private const uint NimAdd = 0, NimModify = 1, NimDelete = 2, NimSetVersion = 4;
    private const uint NifMessage = 1, NifIcon = 2, NifTip = 4;
    private const uint WmContextMenu = 0x007B, NinSelect = 0x0400, NinKeySelect = 0x0401;
    private const uint MfString = 0, MfSeparator = 0x800, TpmRightButton = 2, TpmReturnCmd = 0x100;
    private const uint IconId = 1;

    private readonly nint _hwnd;
    private readonly string _shortcut;
    private readonly uint _taskbarCreated;
    private string _tooltip;
    private nint _icon;

    public event Action? Activated;
    public event Action<TrayCommand>? Command;

    /// <summary>True once the shell has taken the icon.</summary>
    public bool Installed { get; private set; }

    public TrayIcon(nint hwnd, string tooltip, string shortcut)
    {
        _hwnd = hwnd;
        _tooltip = tooltip;
        _shortcut = shortcut;
        _taskbarCreated = RegisterWindowMessage("TaskbarCreated");
    }

    public void Install()
    {
        if (_icon == 0)
        {
            // The app's own icon from its executable, else the system's application icon.
            var exe = Environment.ProcessPath;
            if (exe != null) _icon = ExtractIcon(0, exe, 0);
            if (_icon <= 1) _icon = LoadIcon(0, 32512); // IDI_APPLICATION
        }
        var data = Data(NifMessage | NifIcon | NifTip);
        Installed = Shell_NotifyIcon(NimAdd, ref data);
        if (!Installed) throw new InvalidOperationException("The notification area refused the tray icon.");
        data.uVersion = 4; // NOTIFYICON_VERSION_4
        Shell_NotifyIcon(NimSetVersion, ref data);
    }

    public void SetTooltip(string tooltip)
    {
        _tooltip = tooltip;
        if (!Installed) return;
        var data = Data(NifTip);
        Shell_NotifyIcon(NimModify, ref data);
    }

    /// <summary>Handles the icon's messages; false for every other message.</summary>
    public bool HandleMessage(uint msg, nint wParam, nint lParam)
    {
        // After Explorer restarts, the icon has to be added again.
        if (msg == _taskbarCreated && _taskbarCreated != 0)
        {
            if (Installed) { Installed = false; try { Install(); } catch (InvalidOperationException) { } }
            return false;
        }
        if (msg != CallbackMessage) return false;
        // With NOTIFYICON_VERSION_4 the event is in the low word of lParam, and a click comes as
        // NIN_SELECT and WM_CONTEXTMENU (the button-up messages that also arrive are left alone).
        switch ((uint)(lParam & 0xFFFF))
        {
            case NinSelect or NinKeySelect:
                Activated?.Invoke();
                break;
            case WmContextMenu:
                ShowMenu();
                break;
        }
        return true;
    }

    private void ShowMenu()
    {
        var items = TrayRules.Menu(TrayRules.AppName, _shortcut);
        var menu = CreatePopupMenu();
        try
        {
            for (var i = 0; i < items.Count; i++)
            {
                if (items[i].IsSeparator) AppendMenu(menu, MfSeparator, 0, null);
                else AppendMenu(menu, MfString, (nuint)(i + 1), TrayRules.Text(items[i]));
            }
            GetCursorPos(out var pt);
            // The window must be in the foreground, or the menu won't close on a click elsewhere.
            SetForegroundWindow(_hwnd);
            var picked = TrackPopupMenu(menu, TpmRightButton | TpmReturnCmd, pt.X, pt.Y, 0, _hwnd, 0);
            if (picked > 0 && picked <= items.Count) Command?.Invoke(items[picked - 1].Command);
        }
        finally { DestroyMenu(menu); }
    }

    private NotifyIconData Data(uint flags) => new()
    {
        cbSize = (uint)Marshal.SizeOf<NotifyIconData>(),
        hWnd = _hwnd,
        uID = IconId,
        uFlags = flags,
        uCallbackMessage = CallbackMessage,
        hIcon = _icon,
        szTip = _tooltip.Length > 127 ? _tooltip[..127] : _tooltip,
        szInfo = "",
        szInfoTitle = "",
    };

    public void Dispose()
    {
        if (Installed)
        {
            var data = Data(0);
            Shell_NotifyIcon(NimDelete, ref data);
            Installed = false;
        }
        if (_icon > 1) { DestroyIcon(_icon); _icon = 0; }
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    private struct NotifyIconData
    {
        public uint cbSize;
        public nint hWnd;
        public uint uID;
        public uint uFlags;
        public uint uCallbackMessage;
        public nint hIcon;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)] public string szTip;
        public uint dwState;
        public uint dwStateMask;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)] public string szInfo;
        public uint uVersion;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)] public string szInfoTitle;
        public uint dwInfoFlags;
        public Guid guidItem;
        public nint hBalloonIcon;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct Point { public int X, Y; }

    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern bool Shell_NotifyIcon(uint message, ref NotifyIconData data);
    [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
    private static extern nint ExtractIcon(nint hInst, string exeFileName, int iconIndex);
    [DllImport("user32.dll")]
    private static extern nint LoadIcon(nint hInstance, nint iconName);
    [DllImport("user32.dll")]
    private static extern bool DestroyIcon(nint icon);
    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern uint RegisterWindowMessage(string message);
    [DllImport("user32.dll")]
    private static extern nint CreatePopupMenu();
    [DllImport("user32.dll", CharSet = CharSet.Unicode)]
    private static extern bool AppendMenu(nint menu, uint flags, nuint id, string? item);
    [DllImport("user32.dll")]
    private static extern int TrackPopupMenu(nint menu, uint flags, int x, int y, int reserved, nint hwnd, nint rect);
    [DllImport("user32.dll")]
    private static extern bool DestroyMenu(nint menu);
    [DllImport("user32.dll")]
    private static extern bool GetCursorPos(out Point point);
    [DllImport("user32.dll")]
    private static extern bool SetForegroundWindow(nint hwnd);
}
