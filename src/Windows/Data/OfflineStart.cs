using System.Text.Json;
using Jalrivio.Native;

namespace Jalrivio.Windows.Data;

/// <summary>
/// The small pure rules that decide whether the app may open offline.
/// </summary>
internal static class OfflineStart
{
    /// <summary>
    /// The account the app uses while offline and not yet confirmed. An empty id
    /// marks an account that was never confirmed.
    /// </summary>
    public static readonly User Unknown = new("", "", "", "#6366f1", true);

    /// <summary>A rejected token is gone for good.</summary>
    public static bool GiveUp(bool tokenRejected) => tokenRejected;

    /// <summary>The account to open offline, or null when none may be opened.</summary>
    public static User? OpenFromStore(int cachedWorkspaces, Kept? kept)
    {
        // With no kept account, open as Unknown only when some workspace is cached. With none
        // cached there is nothing to open.
        if (kept is null) return cachedWorkspaces > 0 ? Unknown : null;
        // A kept account whose email is unverified is never opened offline.
        return kept.EmailVerified ? new User(kept.Id, kept.Email, kept.Name, kept.Color, true) : null;
    }

    /// <summary>The account to remember while offline.</summary>
    public sealed record Kept(string Id, string Email, string Name, string Color, bool EmailVerified = true);

    /// <summary>What to keep so a later offline start can open as this account.</summary>
    public static string Encode(User u) => JsonSerializer.Serialize(
        new Kept(u.Id, u.Email, u.Name, u.Color, u.EmailVerified));

    public static Kept? Decode(string json)
    {
        // Blank or whitespace input counts as nothing kept.
        if (string.IsNullOrWhiteSpace(json)) return null;
        try
        {
            // Malformed JSON throws here and becomes null below.
            var kept = JsonSerializer.Deserialize<Kept>(json);
            // A missing or empty Id yields null, so encoding Unknown decodes to nothing kept.
            return kept?.Id is { Length: > 0 } ? kept : null;
        }
        catch { return null; }
    }

    /// <summary>Does this user have an id, so it counts as known?</summary>
    public static bool IsKnown(User? u) => u?.Id is { Length: > 0 };

    /// <summary>How long to wait before the <paramref name="attempt"/>-th retry, capped.</summary>
    public static TimeSpan RetryDelay(int attempt)
        => TimeSpan.FromSeconds(Math.Min(60, 5 * Math.Pow(2, Math.Clamp(attempt, 0, 6))));

    /// <summary>The words to show for a resume that did not succeed.</summary>
    public static string ResumeProblem(ResumeOutcome outcome) => outcome switch
    {
        ResumeOutcome.Failed f when f.Message is { Length: > 0 } => f.Message!,
        ResumeOutcome.Failed { Status: { } status } => $"The server answered {status}. Try again.",
        ResumeOutcome.Failed => "Couldn't sign in. Try again.",
        _ => "Can't reach the server. Check your connection and try again.",
    };
}
