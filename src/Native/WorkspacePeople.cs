/*
 * Pairs a workspace's member array with its array of pending invites.
 */
namespace Jalrivio.Native;

public record WorkspacePeople(WorkspaceMember[] Members, PendingInvite[] Invites);
