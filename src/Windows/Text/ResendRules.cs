/*
 * Builds the resend button's label and enabled state from a cooldown countdown and a sending flag,
 * and sets the cooldown after a failed send.
 */
namespace Jalrivio.Windows.Text;

internal static class ResendRules
{
    public const int CooldownSeconds = 60;

    public static string Label(int cooldown, bool sending) =>
        cooldown > 0 ? $"Resend email ({cooldown}s)" : sending ? "Sending…" : "Resend email";

    public static bool Enabled(int cooldown, bool sending) => cooldown <= 0 && !sending;

    public static string Sent(string email) =>
        $"We sent a new link to {email}. Older links no longer work.";

    // A 429 starts a fresh cooldown.
    public static int CooldownAfterError(int? status) => status == 429 ? CooldownSeconds : 0;
}
