/*
 * Immutable records carrying workspace, notebook, grant and sharing data, with no logic of their
 * own; being records, two instances with equal field values compare equal.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json;

namespace Jalrivio.Windows.Data;

public sealed record OtherNotebookInfo(string Id, string WorkspaceId, string Name, string ColorHex, string OwnerName);
public sealed record WorkspaceGroup(
    string Id, string Name, string Role, bool IsDefault,
    IReadOnlyList<Notebook> Notebooks,
    IReadOnlyList<OtherNotebookInfo> Others);

/// <summary>
/// Detail is optional and defaults to null when a caller leaves it out.
/// </summary>
public sealed record GrantInfo(GrantKind Kind, string PrincipalId, GrantLevel Role, string Name, string? Detail = null);

public sealed record NotebookGrantsInfo(string NotebookId, string WorkspaceId, string CreatedBy, IReadOnlyList<GrantInfo> Grants);

public sealed record ShareCandidatesInfo(
    string WorkspaceId,
    string WorkspaceName,
    IReadOnlyList<MemberInfo> People,
    IReadOnlyList<TeamDetail> Teams);
