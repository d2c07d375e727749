namespace Jalrivio.Windows.Data;

/// <summary>A block of note content.</summary>
public sealed record BoxBlock(
    BlockKind Kind,
    string Text,
    TaskItem? Task = null,
    IReadOnlyList<TextSpan>? Spans = null,
    string? Marker = null,
    int Indent = 0,
    bool Checked = false);

/// <summary>Workspace summary.</summary>
public sealed record WorkspaceInfo(string Id, string Name, string Role);

/// <summary>A note page; <c>Emoji</c> is a page icon.</summary>
public sealed record NotePage(
    string Id,
    string Title,
    string EditedLine,
    string NotebookName,
    string NotebookColorHex,
    IReadOnlyList<string> SectionPath,
    PageColour Colour,
    RuleLines Rules,
    IReadOnlyList<CanvasBox> Boxes,
    int OpenTasks,
    int Comments,
    PageState State = PageState.Live,
    string? StateMessage = null,
    bool Locked = false,
    string? Emoji = null,
    bool CanEdit = true,
    bool Trashed = false);
