namespace Jalrivio.Windows.Data;

/// <summary>Rules of the unified (all-workspaces) account: grants, task audiences and where a new task lands.</summary>
public static class UnifiedRules
{
    /// <summary>The grant levels a person or team can be given, lowest first.</summary>
    public static IEnumerable<GrantLevel> Roles => [GrantLevel.View, GrantLevel.Edit, GrantLevel.Manage];

    public static string RoleLabel(GrantLevel level) => level switch
    {
        GrantLevel.View => "View",
        GrantLevel.Edit => "Edit",
        GrantLevel.Manage => "Manage",
        _ => "No access",
    };

    /// <summary>The wording of a refused grant change; null for a code that has none of its own.</summary>
    public static string? GrantError(string? code) => code switch
    {
        "last_manager" => "A notebook needs at least one person who can manage it.",
        "forbidden" => "You can't change who has access to this notebook.",
        _ => null,
    };

    public static string AudienceLabel(TaskAudienceKind kind) => kind switch
    {
        TaskAudienceKind.Private => "Only me",
        TaskAudienceKind.Shared => "Shared",
        TaskAudienceKind.Team => "Team",
        _ => "Everyone",
    };

    /// <summary>"1 person" / "3 people".</summary>
    public static string TeamDetail(int people) => people == 1 ? "1 person" : $"{people} people";

    /// <summary>A workspace row's second line: the role and how many notebooks it shows.</summary>
    public static string WorkspaceLine(string role, int notebooks) =>
        PeopleRules.RoleLabel(role) + " · " + (notebooks == 1 ? "1 notebook" : $"{notebooks} notebooks");

    /// <summary>
    /// Whether task rows and search hits name their workspace: only with more than one workspace,
    /// and not while the filter narrows to exactly one.
    /// </summary>
    public static bool ShowWorkspaceLabel(int workspaces, IReadOnlyList<string> filter) =>
        workspaces > 1 && filter.Count != 1;

    /// <summary>
    /// Where a task made outside any page goes: the one workspace the filter shows, else the
    /// default workspace while it is still one of the account's. Null leaves it to the caller.
    /// </summary>
    public static string? TaskWorkspace(IReadOnlyList<string> filter, string? defaultWorkspace, IReadOnlyList<WorkspaceInfo> workspaces)
    {
        if (filter.Count == 1 && workspaces.Any(w => w.Id == filter[0])) return filter[0];
        if (defaultWorkspace is { } d && workspaces.Any(w => w.Id == d)) return d;
        return null;
    }
}
