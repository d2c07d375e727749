using System.Collections.Generic;

namespace Jalrivio.Windows.Text;

/// <summary>
/// A notebook template whose pages are grouped into sections.
/// </summary>
public sealed record NotebookTemplate(
    string Id,
    string Name,
    string NotebookName,
    string Description,
    string Icon,
    string Color,
    IReadOnlyList<TemplateSection> Sections);

/// <summary>
/// A named, colored group of template pages.
/// </summary>
public sealed record TemplateSection(
    string Name,
    string Color,
    IReadOnlyList<TemplatePage> Pages);

/// <summary>A template page plus the icon shown beside its title.</summary>
public sealed record TemplatePage(
    string Title,
    string? Icon = null);

/// <summary>One line of a task's notes in reading form; Gap marks a blank line.</summary>
public sealed record NoteLine(
    int Depth,
    string? Marker,
    string Text,
    bool Done,
    bool Gap = false);

/// <summary>
/// The options behind a custom repeat: the unit and interval, the weekdays,
/// the monthly options, how the repeat ends, and whether the next occurrence
/// is counted from the completion date.
/// </summary>
public sealed record CustomRepeat(
    string Unit,
    int Every,
    IReadOnlyList<int> Days,
    string MonthMode,
    int MonthDay,
    int Nth,
    int NthDay,
    string Ends,
    string Until,
    int Count,
    bool FromCompletion);
