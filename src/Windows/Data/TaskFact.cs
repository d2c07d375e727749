using Jalrivio.Native;

namespace Jalrivio.Windows.Data;

/// <summary>
/// The rule layer the summaries build on, kept dependency-free so the rules can
/// be checked without launching the app. A task is reduced to one fact which
/// every summary — calendar, week header, team and tag counts — filters by the
/// same visibility and the same completion rule.
/// </summary>
public sealed record TaskFact(
    TaskItem Item,
    int Priority,
    string? Due,
    string? DueTime,
    string? AssigneeId,
    string? TeamId,
    IReadOnlyList<string> TagIds,
    string? PageId,
    string? CreatedAt,
    string? CompletedAt,
    string? Description,
    string? AssignedBy = null)
{
    /// <summary>
    /// Completion is read from the item, so the fact and its task cannot disagree.
    /// </summary>
    public bool Done => Item.Done;
}
