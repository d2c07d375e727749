namespace Jalrivio.Windows.Data;

/// <summary>
/// One Pages match. <paramref name="Snippet"/> is the FTS5 snippet as colour-free segments — the
/// same char(2)/(3) markers the markdown pipeline uses, removed for display: <c>true</c> segments
/// are the matched terms (Mapper: HighlightSegments), <c>false</c> the surrounding text. An empty
/// list means the hit had no text snippet.
/// </summary>
public sealed record SearchPageHit(string PageId, string Title, string Path,
    IReadOnlyList<(string Text, bool Matched)> Snippet, string? WorkspaceName = null);

/// <summary>
/// One Tasks match. <paramref name="Done"/> rides along only so a completed row can be struck
/// through — toggling/opening is NOT offered here (search says "open it from its place", same
/// deliberate scope as native search).
/// </summary>
public sealed record SearchTaskHit(string TaskId, string Title, string DueLabel,
    DueTone Tone, bool Done, string? WorkspaceName = null);

/// <summary>
/// Merged result of the two federated searches — federation is client-side, the exact pattern
/// native search uses.
/// </summary>
public sealed record SearchOutcome(IReadOnlyList<SearchPageHit> Pages,
    IReadOnlyList<SearchTaskHit> Tasks);
