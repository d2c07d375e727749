/*
 * Holds one workspace member's id, name, email, color and role as strings.
 */
namespace Jalrivio.Native;

public record WorkspaceMember(string Id, string Name, string Email, string Color, string Role);
