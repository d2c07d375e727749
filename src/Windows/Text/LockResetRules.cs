using System.Linq;

namespace Jalrivio.Windows.Text;

/// <summary>
/// The wording for resetting the locked-notes password, and checking and tidying the emailed code
/// as it is typed.
/// </summary>
internal static class LockResetRules
{
    public const string Done = "Locked-notes password reset. Unlock with the new one.";

    public const string SettingsLine =
        "Reset with your sign-in password and a code sent to your email. Your locked pages stay locked.";

    public static string AskLine(string email) =>
        "We’ll email a code to " + email + ". Resetting sets a new password; it doesn’t unlock anything by itself.";

    public static string CodeLine(string email) =>
        "Sent to " + email + ". It works for 15 minutes.";

    /// <summary>Why the code can't be sent yet, or null when it looks like one.</summary>
    public static string? CodeProblem(string code)
    {
        // Whitespace is stripped first, so "123 456" and a pasted code with a trailing newline
        // both count as six digits.
        var digits = Clean(code);
        // IsAsciiDigit accepts only 0–9, where char.IsDigit would also take digits from other
        // scripts.
        return digits.Length == 6 && digits.All(char.IsAsciiDigit)
            ? null
            : "Enter the 6-digit code from the email.";
    }

    /// <summary>The code with the spaces taken out, as it is typed.</summary>
    public static string Clean(string code) => new((code ?? "").Where(c => !char.IsWhiteSpace(c)).ToArray());
}
