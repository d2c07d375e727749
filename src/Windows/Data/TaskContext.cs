/*
 * Holds the context the task endpoints need, plus two helpers for the task view. TreeIndex
 * flattens a notebook → section → page hierarchy into dictionaries once, at construction, so page
 * ids can be resolved to their section and notebook and a section can be expanded to its whole
 * subtree. TaskViewState holds the view's filter sets, negation flags, sort, grouping and search
 * text. It reports which filter kinds are active, resets them, round-trips through JSON, and
 * builds chip text by resolving ids through the context's members, teams and Tree.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Jalrivio.Windows.Data;

/// <summary>The backend context the model endpoints need.</summary>
public sealed record TaskContext(
    string Me,
    DateOnly Today,
    IReadOnlyList<MemberInfo> Members,
    IReadOnlyList<TeamInfo> Teams,
    Func<string, string> PageTitle,
    TreeIndex? Tree = null);

/// <summary>
/// Page → section → notebook lookup. The backend only hands back page
/// ids, so section and notebook filters resolve through this instead of
/// needing each task's full context.
/// </summary>
public sealed class TreeIndex
{
    /// <summary>
    /// Maps page id to section id. Assigning through the indexer means a repeated id silently
    /// overwrites the earlier entry instead of throwing.
    /// </summary>
    private readonly Dictionary<string, string> _pageSection = new();
    private readonly Dictionary<string, string> _sectionNotebook = new();
    private readonly Dictionary<string, string> _sectionName = new();
    private readonly Dictionary<string, string> _notebookName = new();
    /// <summary>
    /// Maps each section id to the ids of its direct child sections. It is filled by Walk and read
    /// only by SectionScope.
    /// </summary>
    private readonly Dictionary<string, List<string>> _children = new();

    /// <summary>
    /// Only top-level sections are visited here; Walk recurses into nested sections and passes the
    /// same notebook down.
    /// </summary>
    public TreeIndex(IEnumerable<Notebook> notebooks)
    {
        foreach (var nb in notebooks)
        {
            _notebookName[nb.Id] = nb.Name;
            foreach (var s in nb.Sections)
            {
                Walk(s, nb);
            }
        }
    }

    /// <summary>
    /// Yields null both for a null id and for a page the index never saw.
    /// </summary>
    public string? SectionOfPage(string? pageId) =>
        pageId != null && _pageSection.TryGetValue(pageId, out var s) ? s : null;

    /// <summary>
    /// Chains the page→section and section→notebook lookups, returning null if either step misses.
    /// </summary>
    public string? NotebookOfPage(string? pageId)
    {
        var s = SectionOfPage(pageId);
        return s != null && _sectionNotebook.TryGetValue(s, out var nb) ? nb : null;
    }

    /// <summary>
    /// GetValueOrDefault returns null for unknown ids, and Summary turns that null into a generic
    /// placeholder.
    /// </summary>
    public string? NotebookName(string id) => _notebookName.GetValueOrDefault(id);
    public string? SectionName(string id) => _sectionName.GetValueOrDefault(id);

    /// <summary>
    /// A section with its subsections, so picking one also covers what is
    /// inside it.
    /// </summary>
    public HashSet<string> SectionScope(string id)
    {
        // An iterative depth-first walk. The result set doubles as the visited set, so a cycle or
        // a repeated child in _children cannot loop forever. The starting id is always included,
        // even if it is unknown. Example: A→[B, C] and B→[D] gives {A, C, B, D}.
        var scope = new HashSet<string>();
        var stack = new Stack<string>();
        stack.Push(id);
        while (stack.Count > 0)
        {
            var cur = stack.Pop();
            // Add returns false for an id already taken, which skips re-expanding it.
            if (!scope.Add(cur))
            {
                continue;
            }

            if (_children.TryGetValue(cur, out var kids))
            {
                foreach (var k in kids)
                {
                    stack.Push(k);
                }
            }
        }
        return scope;
    }

    /// <summary>
    /// Every descendant section records the notebook it was reached from, so a deeply nested
    /// subsection still resolves to its top-level notebook.
    /// </summary>
    private void Walk(Section s, Notebook nb)
    {
        _sectionNotebook[s.Id] = nb.Id;
        _sectionName[s.Id] = s.Name;
        foreach (var p in s.Pages)
        {
            _pageSection[p.Id] = s.Id;
        }

        // Only direct children are stored; deeper levels come from the recursive calls below.
        _children[s.Id] = s.Children.Select(c => c.Id).ToList();
        foreach (var c in s.Children)
        {
            Walk(c, nb);
        }
    }
}

/// <summary>
/// The task view's filter, sort, and grouping, plus the search box. Sets are
/// match-any within a kind; kinds combine with AND.
/// </summary>
public sealed class TaskViewState
{
    /// <summary>
    /// This order sets the order of ActiveKinds and the kinds that ClearAll resets.
    /// </summary>
    public static readonly string[] Kinds =
    {
        "status", "assignee", "tags", "team", "priority", "due", "source", "notags",
        "notebook", "section", "assignedby",
    };

    /// <summary>
    /// Open is the resting status, so IsOn treats it as no filter.
    /// </summary>
    public TaskStatusFilter Status { get; set; } = TaskStatusFilter.Open;
    public HashSet<string> Assignee { get; set; } = new();
    /// <summary>
    /// Each Not flag inverts its kind's set. Summary renders it as "is not".
    /// </summary>
    public bool AssigneeNot { get; set; }
    public HashSet<string> Tags { get; set; } = new();
    public HashSet<string> TagsNone { get; set; } = new();
    public HashSet<string> Teams { get; set; } = new();
    public bool TeamNot { get; set; }
    public HashSet<int> Priority { get; set; } = new();
    public bool PriorityNot { get; set; }
    public TaskDueFilter Due { get; set; } = TaskDueFilter.Any;
    public HashSet<string> Source { get; set; } = new();
    public bool SourceNot { get; set; }
    public HashSet<string> Notebooks { get; set; } = new();
    public bool NotebookNot { get; set; }
    public HashSet<string> Sections { get; set; } = new();
    public bool SectionNot { get; set; }
    public HashSet<string> AssignedBy { get; set; } = new();
    public bool AssignedByNot { get; set; }
    public TaskSort Sort { get; set; } = TaskSort.Due;
    /// <summary>Whether picking a team also covers its subteams.</summary>
    public bool IncludeSubteams { get; set; } = true;
    /// <summary>Whether the team dropdown covers everyone's tasks, not just mine.</summary>
    public bool TeamByTeam { get; set; }
    /// <summary>The member the team dropdown shows one person's tasks from.</summary>
    public string? TeamFocus { get; set; }
    /// <summary>Upcoming's Mine/Everyone switch.</summary>
    public bool UpcomingEveryone { get; set; }
    public string Q { get; set; } = "";
    public TaskGrouping Group { get; set; } = TaskGrouping.Due;

    /// <summary>
    /// Only the sets and the two enums are checked, never the Not flags. A negation flag with an
    /// empty set therefore counts as off. Unknown kinds are off.
    /// </summary>
    public bool IsOn(string kind) => kind switch
    {
        "status" => Status != TaskStatusFilter.Open,
        "assignee" => Assignee.Count > 0,
        "tags" => Tags.Count > 0,
        "notebook" => Notebooks.Count > 0,
        "section" => Sections.Count > 0,
        "assignedby" => AssignedBy.Count > 0,
        "team" => Teams.Count > 0,
        "priority" => Priority.Count > 0,
        "due" => Due != TaskDueFilter.Any,
        "source" => Source.Count > 0,
        "notags" => TagsNone.Count > 0,
        _ => false,
    };

    /// <summary>The kinds that can actually change the list.</summary>
    public IReadOnlyList<string> ActiveKinds => Kinds.Where(IsOn).ToList();

    /// <summary>Everything but the status sectioning, which is not something you switch off.</summary>
    public IReadOnlyList<string> ActiveFilters => ActiveKinds.Where(k => k != "status").ToList();

    /// <summary>
    /// Search text made only of whitespace does not count as a filter.
    /// </summary>
    public bool AnyFilter => ActiveKinds.Count > 0 || Q.Trim().Length > 0;

    /// <summary>
    /// Each set is replaced with a new instance rather than emptied, and its Not flag is reset with
    /// it. Tags and notags have no flag. An unknown kind does nothing.
    /// </summary>
    public void Clear(string kind)
    {
        switch (kind)
        {
            case "status": Status = TaskStatusFilter.Open; break;
            case "assignee": Assignee = new(); AssigneeNot = false; break;
            case "tags": Tags = new(); break;
            case "notebook": Notebooks = new(); NotebookNot = false; break;
            case "section": Sections = new(); SectionNot = false; break;
            case "assignedby": AssignedBy = new(); AssignedByNot = false; break;
            case "notags": TagsNone = new(); break;
            case "team": Teams = new(); TeamNot = false; break;
            case "priority": Priority = new(); PriorityNot = false; break;
            case "due": Due = TaskDueFilter.Any; break;
            case "source": Source = new(); SourceNot = false; break;
        }
    }

    /// <summary>
    /// Sort, Group, IncludeSubteams, TeamByTeam, TeamFocus and UpcomingEveryone are left unchanged;
    /// only the filter kinds and the search text are reset.
    /// </summary>
    public void ClearAll()
    {
        foreach (var k in Kinds)
        {
            Clear(k);
        }

        Q = "";
    }

    /// <summary>True when nothing is filtered, searched, or reordered.</summary>
    public bool IsDefault => !AnyFilter && Sort == TaskSort.Due && Group == TaskGrouping.Due && !UpcomingEveryone;

    /// <summary>Adds or removes a value; the result says which it did.</summary>
    public static bool Toggle<T>(HashSet<T> set, T value)
    {
        // Remove returns true when the value was present, so one call both detects and undoes it.
        // Toggling 2 in {1, 2} leaves {1} and returns false; toggling it again adds 2 back and
        // returns true.
        if (set.Remove(value))
        {
            return false;
        }

        set.Add(value);
        return true;
    }

    public string ToJson() => JsonSerializer.Serialize(this);

    /// <summary>
    /// Null or empty input, a JSON literal null (which deserializes to null) and malformed JSON all
    /// fall back to a fresh default state. Properties missing from the JSON keep their initializer
    /// values.
    /// </summary>
    public static TaskViewState FromJson(string? json)
    {
        if (string.IsNullOrEmpty(json))
        {
            return new TaskViewState();
        }

        try
        {
            return JsonSerializer.Deserialize<TaskViewState>(json) ?? new TaskViewState();
        }
        catch (Exception)
        {
            return new TaskViewState();
        }
    }

    /// <summary>
    /// Any value other than Open or Done reads as "All".
    /// </summary>
    public static string StatusLabel(TaskStatusFilter s) => s switch
    {
        TaskStatusFilter.Open => "Open",
        TaskStatusFilter.Done => "Completed",
        _ => "All",
    };

    /// <summary>
    /// The last arm catches every remaining value, labelling it "No date".
    /// </summary>
    public static string DueLabel(TaskDueFilter d) => d switch
    {
        TaskDueFilter.Any => "Any",
        TaskDueFilter.Overdue => "Overdue",
        TaskDueFilter.Today => "Today or earlier",
        TaskDueFilter.Week => "Next 7 days",
        _ => "No date",
    };

    /// <summary>
    /// Values other than the three named ones read as "Name".
    /// </summary>
    public static string SortLabel(TaskSort s) => s switch
    {
        TaskSort.Due => "Due date",
        TaskSort.Priority => "Priority",
        TaskSort.Created => "Newest",
        _ => "Name",
    };

    /// <summary>
    /// Values other than the five named ones read as "Priority".
    /// </summary>
    public static string GroupLabel(TaskGrouping g) => g switch
    {
        TaskGrouping.None => "None",
        TaskGrouping.Due => "Due date",
        TaskGrouping.Assignee => "Assignee",
        TaskGrouping.Team => "Team",
        TaskGrouping.Page => "Page",
        _ => "Priority",
    };

    /// <summary>Priority levels; 4 and above is no priority.</summary>
    public static string PriorityLabel(int p) => p >= 4 ? "No priority" : p switch { 1 => "Urgent", 2 => "High", _ => "Medium" };

    /// <summary>
    /// Unmatched kinds fall through to "Source", matching Summary's own default arm.
    /// </summary>
    public static string KindLabel(string k) => k switch
    {
        "status" => "Status",
        "assignee" => "Assignee",
        "tags" => "Tags",
        "team" => "Team",
        "priority" => "Priority",
        "due" => "Due",
        "notags" => "Without tags",
        "notebook" => "Notebook",
        "section" => "Section",
        "assignedby" => "Assigned by",
        _ => "Source",
    };

    /// <summary>What a filter chip reads like, naming who or what.</summary>
    public string Summary(string kind, TaskContext ctx, IReadOnlyList<TagInfo> tags)
    {
        // Turns each kind's stored values into display names. Unknown member, team, notebook and
        // section ids become generic words, but tag ids with no matching TagInfo are dropped.
        // Assignee and priority are sorted by raw value before mapping, so their labels may not
        // come out alphabetical; the other kinds sort by the resolved name.
        IEnumerable<string> bits = kind switch
        {
            "status" => new[] { StatusLabel(Status) },
            "assignee" => Assignee.OrderBy(x => x).Select(v => v switch
            {
                "me" => "Me",
                "others" => "Someone else",
                "unassigned" => "Unassigned",
                _ => ctx.Members.FirstOrDefault(m => m.Id == v)?.Name ?? "Someone",
            }),
            "tags" => Tags.Select(id => tags.FirstOrDefault(t => t.Id == id)?.Name).Where(n => n != null).Select(n => n!).OrderBy(n => n),
            "notags" => TagsNone.Select(id => tags.FirstOrDefault(t => t.Id == id)?.Name).Where(n => n != null).Select(n => n!).OrderBy(n => n),
            "notebook" => Notebooks.Select(id => ctx.Tree?.NotebookName(id) ?? "Notebook").OrderBy(n => n),
            "section" => Sections.Select(id => ctx.Tree?.SectionName(id) ?? "Section").OrderBy(n => n),
            "assignedby" => AssignedBy.Select(v => v == "me" ? "Me" : ctx.Members.FirstOrDefault(m => m.Id == v)?.Name ?? "Someone").OrderBy(n => n),
            "team" => Teams.Select(id => id == "none" ? "No team" : ctx.Teams.FirstOrDefault(t => t.Id == id)?.Label ?? "Team").OrderBy(n => n),
            "priority" => Priority.OrderBy(p => p).Select(PriorityLabel),
            "due" => new[] { DueLabel(Due) },
            _ => Source.OrderBy(s => s).Select(s => s == "notes" ? "On pages" : "Standalone"),
        };

        // Only kinds that carry a Not flag can read as negated; status, tags, notags and due never
        // do.
        bool neg = kind switch
        {
            "assignee" => AssigneeNot,
            "team" => TeamNot,
            "priority" => PriorityNot,
            "source" => SourceNot,
            "notebook" => NotebookNot,
            "section" => SectionNot,
            "assignedby" => AssignedByNot,
            _ => false,
        };
        // Example: Priority {3, 1} with PriorityNot set sorts to 1, 3 and reads "Priority is not
        // Urgent, Medium". Without the flag it reads "Priority: Urgent, Medium".
        return KindLabel(kind) + (neg ? " is not " : ": ") + string.Join(", ", bits);
    }
}
