using System.Collections.Generic;

namespace Jalrivio.Windows.Text;

/// <summary>One assignee group: its key, optional team id and display name, nesting depth
/// and direct entries.</summary>
public sealed record AssigneeGroup(string Key, string? TeamId, string? Name, int Depth, IReadOnlyList<string> Direct);
