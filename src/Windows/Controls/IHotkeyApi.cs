namespace Jalrivio.Windows.Data;

/// <summary>
/// What HotkeyService needs from the system: RegisterHotKey and UnregisterHotKey for one window.
/// Register returns false with the Win32 error code when the combination can't be had.
/// </summary>
public interface IHotkeyApi
{
    bool Register(int id, Hotkey hotkey, out int error);
    bool Unregister(int id);
}
