// While Controls, Views, App, MainWindow and ShellView stay out of the build (issue 4), these are
// the three members of theirs that Data reaches. Compiled only under the issue-4 switch
// (IncludeUi != true): the real ones replace them when that folder comes in.

namespace Jalrivio.Windows.Controls
{
    internal sealed partial class BoxTextView
    {
        /// <summary>The real one appends to %TEMP%\jalrivio-text.log (Controls/BoxTextView.3.cs).</summary>
        internal static void LogText(string where, string what)
        {
            try
            {
                System.IO.File.AppendAllText(System.IO.Path.Combine(System.IO.Path.GetTempPath(), "jalrivio-text.log"), $"{System.DateTime.Now:HH:mm:ss} {where}: {what}{System.Environment.NewLine}");
            }
            catch
            {
            }
        }
    }
}

namespace Jalrivio.Windows
{
    public sealed partial class MainWindow
    {
        /// <summary>Without a window, the app counts as in front.</summary>
        public static bool InFront => true;
    }
}

namespace Jalrivio.Windows.Data
{
    /// <summary>What HotkeyService needs from Win32 (RegisterHotKey / UnregisterHotKey); the window's
    /// Win32Hotkeys implements it.</summary>
    public interface IHotkeyApi
    {
        bool Register(int id, Hotkey hotkey, out int error);
        bool Unregister(int id);
    }
}
