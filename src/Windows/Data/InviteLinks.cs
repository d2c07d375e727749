namespace Jalrivio.Windows.Data;

/// <summary>
/// The join page: who sent an invite, which workspace it is for,
/// and what it grants.
/// </summary>
public sealed record InviteLinkInfo(
    string WorkspaceId,
    string WorkspaceName,
    string InvitedBy,
    string Email,
    string Role,
    bool Expired,
    string PageTitle,
    bool PageCanEdit);

/// <summary>
/// Where this person goes after joining.
/// </summary>
public sealed record JoinedInfo(string WorkspaceId, string? PageId);
