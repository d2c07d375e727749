using System.Collections.Generic;

namespace Jalrivio.Windows.Data
{
    /// <summary>
    /// A member's portable info.
    /// </summary>
    public sealed record MemberInfo(
        string Id,
        string Name,
        string Email,
        string Color,
        string Role
    );

    /// <summary>
    /// A workspace page shared with the current member.
    /// </summary>
    public sealed record SharedPageInfo(
        string Id,
        string Title,
        string Icon,
        string WorkspaceId,
        string WorkspaceName,
        bool CanEdit,
        string SharedBy
    );

    /// <summary>
    /// Lock info snapshot.
    /// </summary>
    public sealed record LockInfo(
        bool HasPassword,
        bool Unlocked,
        int LockedPages = 0,
        IReadOnlyList<LockDevice> Devices = null
    );

    /// <summary>
    /// A device linked to a lock.
    /// </summary>
    public sealed record LockDevice(string Id, string Label);
}
