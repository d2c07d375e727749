namespace Jalrivio.Windows.Data;

/// <summary>
/// A global hotkey in Win32 terms: modifier bits and a virtual-key code.
/// </summary>
public readonly record struct Hotkey(uint Modifiers, uint Vk);

/// <summary>
/// One global hotkey for quick capture, registered through RegisterHotKey. If
/// another app already owns the combination we say so rather than silently doing
/// nothing.
/// </summary>
public sealed class HotkeyService
{
    // Register() moves the state:
    //   → Registered          (RegisterHotKey succeeded)
    //   → Taken               (ERROR_HOTKEY_ALREADY_REGISTERED)
    //   → RegistrationFailed  (any other failure)
    //   → ParseError          (the text is not a hotkey)
    // Unregister() moves Registered back to NotRegistered.
    public HotkeyState State { get; private set; }

    /// <summary>
    /// The line shown while quick capture has no global hotkey, or null when the
    /// hotkey is registered or has not been tried yet.
    /// </summary>
    public string? Problem => State switch
    {
        HotkeyState.Taken =>
            $"{_text} is used by another app, so the quick capture shortcut is off. Use Quick Capture in the tray menu.",
        HotkeyState.RegistrationFailed or HotkeyState.ParseError =>
            $"The quick capture shortcut {_text} could not be set. Use Quick Capture in the tray menu.",
        _ => null,
    };

    // The quick-capture shortcut.
    public const string QuickCapture = "Ctrl+Alt+N";

    /// <summary>
    /// There is only one hotkey, so the same id is used to register, unregister and match WM_HOTKEY
    /// in Owns.
    /// </summary>
    public const int Id = 1;

    /// <summary>
    /// This is the Win32 error for a combination another app holds; it maps to Taken so Problem can
    /// say so.
    /// </summary>
    private const int ErrorAlreadyRegistered = 1409;
    /// <summary>
    /// Added at registration so holding the keys down does not fire capture repeatedly.
    /// </summary>
    private const uint NoRepeat = 0x4000; // MOD_NOREPEAT

    private readonly IHotkeyApi _api;
    private readonly string _text;

    public HotkeyService(IHotkeyApi api, string text = QuickCapture)
    {
        _api = api;
        _text = text;
    }

    /// <summary>
    /// "Ctrl+Alt+N" → Win32 modifier bits and a virtual-key code. Only letters,
    /// digits and F1–F12; an unknown token makes the whole thing unparseable, so a
    /// typo cannot register the wrong combination.
    /// </summary>
    public static Hotkey? Parse(string text)
    {
        if (string.IsNullOrWhiteSpace(text)) return null;
        uint mods = 0, vk = 0;
        // Entries are trimmed, so "Ctrl + Alt + N" parses. "Ctrl++N" yields an empty token and is
        // rejected.
        foreach (var raw in text.Split('+', StringSplitOptions.TrimEntries))
        {
            switch (raw.ToLowerInvariant())
            {
                case "ctrl" or "control" or "cmdorctrl" or "commandorcontrol":
                    mods |= 0x0002; break; // MOD_CONTROL
                case "alt" or "option":
                    mods |= 0x0001; break; // MOD_ALT
                case "shift":
                    mods |= 0x0004; break; // MOD_SHIFT
                case "meta" or "win" or "super":
                    mods |= 0x0008; break; // MOD_WIN
                case "" :
                    return null;
                default:
                    if (vk != 0) return null; // two keys
                    // Virtual-key codes for A–Z and 0–9 equal their uppercase ASCII codes, so "n"
                    // becomes 'N'.
                    if (raw.Length == 1 && char.IsAsciiLetterOrDigit(raw[0]))
                        vk = char.ToUpperInvariant(raw[0]);
                    else if ((raw.Length is 2 or 3) && raw[0] is 'F' or 'f'
                             && int.TryParse(raw.AsSpan(1), out var f) && f is >= 1 and <= 12)
                        vk = (uint)(0x70 + f - 1); // VK_F1
                    else return null;
                    break;
            }
        }
        // At least one modifier and exactly one key are required: "N" alone or "Ctrl+Alt" gives
        // null.
        return mods == 0 || vk == 0 ? null : new Hotkey(mods, vk);
    }

    /// <summary>
    /// Register the hotkey and return the resulting state.
    /// </summary>
    public HotkeyState Register()
    {
        // Dropping any earlier registration first means calling Register again never leaves two
        // registrations behind.
        Unregister();
        var parsed = Parse(_text);
        // An unparseable text never reaches Win32, and the state still records it so Problem
        // explains it.
        if (parsed is not { } hotkey) return State = HotkeyState.ParseError;
        bool ok;
        int err;
        try
        {
            ok = _api.Register(HotkeyService.Id,
                hotkey with { Modifiers = hotkey.Modifiers | NoRepeat }, out err);
        }
        catch (Exception)
        {
            // Win32 could throw rather than refuse; the shortcut is then reported as off.
            return State = HotkeyState.RegistrationFailed;
        }
        return State = ok ? HotkeyState.Registered
            : err == ErrorAlreadyRegistered ? HotkeyState.Taken : HotkeyState.RegistrationFailed;
    }

    public void Unregister()
    {
        // Only a registered hotkey is released. A failed release is ignored and the state is reset
        // anyway.
        if (State != HotkeyState.Registered) return;
        try { _api.Unregister(Id); }
        catch (Exception) { }
        State = HotkeyState.NotRegistered;
    }

    /// <summary>
    /// Whether this hotkey message is ours: only while registered and only for our id.
    /// </summary>
    public bool Owns(int id) => State == HotkeyState.Registered && id == Id;
}
