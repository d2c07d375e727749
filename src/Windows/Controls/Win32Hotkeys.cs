using System.Runtime.InteropServices;
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Controls;

/// <summary>Global hotkeys of one window through user32; WM_HOTKEY then arrives at that window.</summary>
internal sealed class Win32Hotkeys : IHotkeyApi
{
    private readonly nint _hwnd;

    public Win32Hotkeys(nint hwnd) => _hwnd = hwnd;

    /// <summary>
    /// SetLastError = true makes the runtime keep the Win32 error code, so
    /// Marshal.GetLastWin32Error can read it afterwards.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true)]
    private static extern bool RegisterHotKey(nint hWnd, int id, uint fsModifiers, uint vk);

    [DllImport("user32.dll", SetLastError = true)]
    private static extern bool UnregisterHotKey(nint hWnd, int id);

    public bool Register(int id, Hotkey hotkey, out int error)
    {
        var ok = RegisterHotKey(_hwnd, id, hotkey.Modifiers, hotkey.Vk);
        // The error is read straight after the call, before any other interop can replace it. On
        // success it is reported as 0.
        error = ok ? 0 : Marshal.GetLastWin32Error();
        return ok;
    }

    public bool Unregister(int id) => UnregisterHotKey(_hwnd, id);
}
