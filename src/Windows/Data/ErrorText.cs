/*
 * Turns exceptions into one user-facing sentence. Message checks the core's exception kinds in
 * order and falls back to the exception's own text. Media sends network and server failures to the
 * upload wording and everything else to Message.
 */
using Jalrivio.Native;

namespace Jalrivio.Windows.Data;

/// <summary>Exceptions as one sentence for the user, with no stack.</summary>
internal static class ErrorText
{
    public static string Message(Exception e, bool signingIn = false)
    {
        if (e is CoreException.SignedOut) return "You were signed out. Sign in again.";
        if (e is CoreException.Network) return "Can't reach the server. Check your connection and try again.";
        if (e is CoreException.Server s)
        {
            // While signing in, both 400 and 401 read as wrong credentials.
            if (signingIn && s.status is 401 or 400) return "Wrong email or password.";
            if (s.status == 429) return "Too many tries. Wait a moment and try again.";
            // The server's own message comes before the bare status. For example, a 500 with a
            // blank message gives "The server answered 500."
            if (!string.IsNullOrWhiteSpace(s.message)) return s.message;
            return $"The server answered {s.status}.";
        }
        if (e is CoreException.InvalidPage inv) return inv.message;
        return e.Message;
    }

    /// <summary>A failed upload, naming the file.</summary>
    public static string Media(Exception e, string name)
    {
        // A network failure passes no status, code or message, only the file name and the offline
        // flag.
        return e switch
        {
            CoreException.Network => Jalrivio.Windows.Text.MediaRules.UploadError(null, null, null, name, true),
            CoreException.Server s => Jalrivio.Windows.Text.MediaRules.UploadError(s.status, s.code, s.message, name, false),
            _ => Message(e),
        };
    }

    /// <summary>Whether the server no longer accepts the sign-in.</summary>
    public static bool TokenRejected(Exception e) => e is CoreException.SignedOut;
}
