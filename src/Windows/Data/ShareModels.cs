namespace Jalrivio.Windows.Data;

/// <summary>One person with access to the open page.</summary>
public sealed record ShareEntry(string UserId, string Name, string Email, string Color,
    bool CanEdit, bool Member, bool ViewerOnly);

/// <summary>A pending invite for the open page.</summary>
public sealed record InviteEntry(string Email, bool CanEdit);

/// <summary>The open page's share roster: accepted recipients plus pending invites.</summary>
public sealed record PageSharesInfo(
    IReadOnlyList<ShareEntry> Shares,
    IReadOnlyList<InviteEntry> Invites);

/// <summary>Result of sharing with an email address: the refreshed roster plus the server's
/// outcome for that target, whether it was emailed, and the invite link.</summary>
public sealed record ShareOutcome(PageSharesInfo Shares, string Status, bool Emailed, string InviteUrl);
