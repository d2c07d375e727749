namespace Jalrivio.Windows.Data;

/// <summary>A team and who is in it, for the People page. Pending invites are
/// part of it — someone invited who has not accepted is not a member yet, so
/// leaving them off left the page believing a team was empty when an invite
/// sat waiting in it.</summary>
public sealed record PeopleInfo(IReadOnlyList<MemberInfo> Members, IReadOnlyList<PendingInviteInfo> Invites);

/// <summary>A pending email invite — invited, not yet accepted. Revocable.<br/>
/// ExpiresAt is when the invite itself stops being acceptable (ISO-8601, null if
/// it never expires) — an invite left sitting lapses rather than waiting forever,
/// so the list shows how long this one has before it dies on its own.</summary>
public sealed record PendingInviteInfo(string Email, string Role, string? ExpiresAt);

/// <summary>What inviting a person accomplished — added at once, or a link that
/// can be forwarded to them because this server cannot send an email.</summary>
public sealed record InviteOutcome(string Status, bool Emailed, string? InviteUrl);
