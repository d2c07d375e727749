/*
 * Carries the message, error, cooldown seconds and verified flag from one resend attempt.
 */
namespace Jalrivio.Windows.Text;

internal sealed record ResendOutcome(
    string? Info = null,
    string? Error = null,
    int Cooldown = 0,
    bool Verified = false);
