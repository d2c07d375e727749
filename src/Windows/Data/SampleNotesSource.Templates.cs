/*
 * Keeps a sample notes workspace entirely in memory: it moves notebooks, pages and sections around
 * the tree, and manages notebook privacy and shares, saved templates with their scopes and
 * per-section defaults, and notebook grants. It also applies a template to a page with an undo
 * callback, and holds static sample data plus stroke and tree-walk helpers. State is shared
 * through the Notebooks list and several private dictionaries (_nbShares, _savedTemplates,
 * _templateScopes, _sectionDefaults, _pages, _grants). Failures come back as message strings
 * inside already-completed tasks, not as exceptions. Most changes call Log then Raise, but share,
 * rename, delete and scope changes only Log.
 */
using Jalrivio.Windows.Text;
namespace Jalrivio.Windows.Data;

/// <summary>In-memory notes source. Nothing here touches the network.</summary>
public sealed partial class SampleNotesSource : INotesSource
{
    /// <summary>
    /// A notebook is reordered among the notebooks and ignores parentId. A page is pulled from its
    /// current section and appended to the section named by parentId at index. A section is
    /// detached from every notebook and reinserted under notebookId and parentId.
    /// </summary>
    public Task<TreeResult> MoveTo(ContentsKind kind, string id, string notebookId, string? parentId, int? index)
    {
        switch (kind)
        {
            case ContentsKind.Notebook:
                if (Notebooks.All(n => n.Id != id)) return Task.FromResult(new TreeResult(null, "That notebook is gone."));
                Notebooks = ShellRules.Reorder(Notebooks, n => n.Id == id, index);
                break;
            case ContentsKind.Page:
                // The match is a tuple, so when nothing matches FirstOrDefault gives a default
                // tuple whose Sec is null; that is why the next line uses Sec?.
                var host = AllSections().FirstOrDefault(h => h.Sec.Pages.Any(p => p.Id == id));
                var page = host.Sec?.Pages.FirstOrDefault(p => p.Id == id);
                if (page == null) return Task.FromResult(new TreeResult(null, "That page is gone."));
                if (parentId == null) return Task.FromResult(new TreeResult(null, "Pick a section."));
                // Removing before appending means a move within the same section reorders the page
                // instead of duplicating it.
                MapTree(s => s.Id == host.Sec!.Id ? s with { Pages = s.Pages.Where(p => p.Id != id).ToList() } : s);
                MapTree(s => s.Id == parentId ? s with { Pages = ShellRules.Reorder(s.Pages.Append(page), p => p.Id == id, index) } : s);
                break;
            default:
                var dragged = AllSections().FirstOrDefault(h => h.Sec.Id == id);
                if (dragged.Sec == null) return Task.FromResult(new TreeResult(null, "That section is gone."));
                // Dropping a section onto itself or one of its descendants is refused, since the
                // subtree would otherwise be detached from the tree.
                if (parentId == id || (parentId != null && IsInside(dragged.Sec, parentId)))
                    return Task.FromResult(new TreeResult(null, "A section can't go inside itself."));
                // The section is removed from all notebooks before InsertSection, so it is never
                // present twice.
                Notebooks = Notebooks.Select(n => ShellRules.RemoveSection(n, id)).ToList();
                InsertSection(notebookId, parentId, dragged.Sec, index);
                break;
        }
        // For example, a page p1 dropped into s2 with no index logs "move page p1 to s2 at end".
        Log($"move {kind.ToString().ToLowerInvariant()} {id} to {parentId ?? notebookId} at {index?.ToString() ?? "end"}");
        Raise();
        return Done();
    }

    /// <summary>
    /// An unknown notebook reads as not private, and the share list is a copy, so callers cannot
    /// change _nbShares through it.
    /// </summary>
    private NotebookSharesInfo NbSharesOf(string nb)
        => new(Notebooks.FirstOrDefault(n => n.Id == nb)?.IsPrivate ?? false, Me,
            _nbShares.TryGetValue(nb, out var shared) ? shared.ToList() : new List<string>());

    public Task<PageToolResult<NotebookSharesInfo>> LoadNotebookShares(string notebookId)
    {
        if (!Notebooks.Any(n => n.Id == notebookId)) return PFail<NotebookSharesInfo>("That notebook is gone.");
        return PDone(NbSharesOf(notebookId));
    }

    public Task<PageToolResult<NotebookSharesInfo>> SetNotebookPrivate(string notebookId, bool isPrivate)
    {
        if (Notebooks.All(n => n.Id != notebookId)) return PFail<NotebookSharesInfo>("That notebook is gone.");
        Notebooks = Notebooks.Select(n => n.Id == notebookId ? n with { IsPrivate = isPrivate } : n).ToList();
        // Making a notebook shared drops its per-user list, while making it private keeps any
        // existing list.
        if (!isPrivate) _nbShares.Remove(notebookId);
        Log($"notebook {(isPrivate ? "private" : "shared")} {notebookId}");
        Raise();
        return PDone(NbSharesOf(notebookId));
    }

    public Task<PageToolResult<NotebookSharesInfo>> SetNotebookShares(string notebookId, IReadOnlyList<string> userIds)
    {
        if (Notebooks.All(n => n.Id != notebookId)) return PFail<NotebookSharesInfo>("That notebook is gone.");
        // Only ids found in _people count, the current user is excluded, and duplicates collapse;
        // for example u2, u2, an unknown id and Me give just u2. Unknown ids are dropped without
        // an error.
        var list = userIds.Where(u => _people.Any(m => m.Id == u && u != Me)).Distinct().ToList();
        _nbShares[notebookId] = list;
        Log($"notebook shares {notebookId} {string.Join(",", list)}");
        return PDone(NbSharesOf(notebookId));
    }

    /// <summary>
    /// Every saved template is marked manageable; a template with an entry in _templateScopes also
    /// gets its Scoped flag and section list from that entry.
    /// </summary>
    private IReadOnlyList<TemplateItem> SavedNow() => _savedTemplates
        .Select(t => _templateScopes.TryGetValue(t.Id, out var s)
            ? t with { CanManage = true, Scoped = s.Item1, Scopes = s.Item2 }
            : t with { CanManage = true }).ToList();

    /// <summary>
    /// Climbs from the section through each parent (Item3) toward the root, so a section s3 under
    /// s2 under s1 gives s3, s2, s1. The limit of 24 entries ends the walk even if parents form a
    /// loop. An unknown id still yields a list holding just that id, because the default tuple's
    /// parent is null.
    /// </summary>
    private IReadOnlyList<string> ChainOf(string sectionId)
    {
        var list = new List<string>();
        var all = AllSections().ToList();
        var cur = (string?)sectionId;
        while (cur != null && list.Count < 24)
        {
            list.Add(cur);
            cur = all.FirstOrDefault(x => x.Item1.Id == cur).Item3;
        }
        return list;
    }

    public Task<PageToolResult<IReadOnlyList<TemplateItem>>> LoadSavedTemplates()
        => Task.FromResult(new PageToolResult<IReadOnlyList<TemplateItem>>(SavedNow(), null));

    public Task<string?> RenameTemplate(string templateId, string name)
    {
        var i = _savedTemplates.FindIndex(t => t.Id == templateId);
        if (i < 0) return Task.FromResult<string?>("That template is gone.");
        _savedTemplates[i] = _savedTemplates[i] with { Name = name };
        Log($"rename template {templateId} {name}");
        return Task.FromResult<string?>(null);
    }

    public Task<string?> DeleteTemplate(string templateId)
    {
        // Deleting a template also clears its scope and every section default that named it, so
        // those sections fall back to inheriting.
        if (_savedTemplates.RemoveAll(t => t.Id == templateId) == 0)
            return Task.FromResult<string?>("That template is gone.");
        _templateScopes.Remove(templateId);
        // The keys are copied with ToList first, because removing from the dictionary while
        // enumerating it would throw.
        foreach (var k in _sectionDefaults.Where(d => d.Value == templateId).Select(d => d.Key).ToList())
            _sectionDefaults.Remove(k);
        Log($"delete template {templateId}");
        return Task.FromResult<string?>(null);
    }

    public Task<string?> SetTemplateScope(string templateId, IReadOnlyList<(string sectionId, bool includeSubsections)> sections)
    {
        if (_savedTemplates.All(t => t.Id != templateId))
            return Task.FromResult<string?>("That template is gone.");
        // An empty list stores Scoped as false, which the log reports as "everywhere".
        _templateScopes[templateId] = (sections.Count > 0, sections.ToList());
        Log($"scope template {templateId} {(sections.Count == 0 ? "everywhere" : string.Join(",", sections.Select(s => s.sectionId)))}");
        return Task.FromResult<string?>(null);
    }

    public Task<PageToolResult<SectionDefault>> LoadSectionDefault(string sectionId)
    {
        // A missing key means Inherit, a null value means None, and any other value means that
        // template. The effective default is worked out separately from the ancestor chain.
        var d = _sectionDefaults.TryGetValue(sectionId, out var v)
            ? (v == null ? DefaultChoice.None : DefaultChoice.Template, v)
            : (DefaultChoice.Inherit, null);
        return Task.FromResult(new PageToolResult<SectionDefault>(
            new SectionDefault(d.Item1, d.Item2, TemplateRules.EffectiveDefault(ChainOf(sectionId), _sectionDefaults)), null));
    }

    /// <summary>
    /// Neither the section nor the template is checked here. A Template choice with a null
    /// templateId stores null, which LoadSectionDefault then reads back as None.
    /// </summary>
    public Task<string?> SetSectionDefault(string sectionId, DefaultChoice choice, string? templateId)
    {
        switch (choice)
        {
            case DefaultChoice.Inherit: _sectionDefaults.Remove(sectionId); break;
            case DefaultChoice.None: _sectionDefaults[sectionId] = null; break;
            default: _sectionDefaults[sectionId] = templateId; break;
        }
        Log($"default template {sectionId} {choice.ToString().ToLowerInvariant()}" + (templateId == null ? "" : $" {templateId}"));
        Raise();
        return Task.FromResult<string?>(null);
    }

    public Task<TemplateApplied> ApplyTemplate(string pageId, TemplateItem template)
    {
        // A missing page gives an error with an empty template name and no undo callback.
        if (!_pages.TryGetValue(pageId, out var page)) return Task.FromResult(new TemplateApplied("That page is gone.", "", null));
        // Boxes and title are captured before the overwrite so the undo callback returned below
        // can put them back.
        var before = page.Boxes;
        var beforeTitle = page.Title;
        _pages[pageId] = page with
        {
            Boxes = new[]
            {
                new CanvasBox(20, 20, 560, true, new[]
                {
                    new BoxBlock(BlockKind.Heading1, template.Name),
                    new BoxBlock(BlockKind.Paragraph, $"Started from the {template.Name} template."),
                })
            }
        };
        Log($"apply template {template.Id} to {pageId}");
        Raise();
        return Task.FromResult(new TemplateApplied(null, template.Name, () =>
        {
            // If the page was removed in the meantime nothing is restored, but the undo still
            // logs, raises and reports success.
            if (_pages.TryGetValue(pageId, out var curp)) _pages[pageId] = curp with { Boxes = before, Title = beforeTitle };
            Log($"start blank {pageId}");
            Raise();
            return Task.FromResult<string?>(null);
        }));
    }
    /// <summary>
    /// Creates the grant list on first use and caches it: the current user with Manage, plus
    /// workspace Edit unless the notebook is private. An unknown notebook counts as not private.
    /// The cached list itself is returned, so callers that change it change the stored grants.
    /// </summary>
    private List<GrantInfo> GrantsOf(string nb)
    {
        if (!_grants.TryGetValue(nb, out var list))
        {
            list = new List<GrantInfo>();
            list.Add(new GrantInfo(GrantKind.User, Me, GrantLevel.Manage, "", null));
            var note = Notebooks.FirstOrDefault(n => n.Id == nb);
            if (note?.IsPrivate != true)
                list.Add(new GrantInfo(GrantKind.Workspace, CurrentWorkspaceId ?? "sample", GrantLevel.Edit, "", null));
            _grants[nb] = list;
        }
        return list;
    }

    private NotebookGrantsInfo GrantsInfo(string nb)
        => new(nb, CurrentWorkspaceId ?? "sample", Me, GrantsOf(nb).ToList());

    public Task<PageToolResult<NotebookGrantsInfo>> LoadGrants(string notebookId)
        => Task.FromResult(Notebooks.Any(n => n.Id == notebookId)
            ? new PageToolResult<NotebookGrantsInfo>(GrantsInfo(notebookId), null)
            : PageToolResult<NotebookGrantsInfo>.Fail("That notebook is gone."));

    public Task<PageToolResult<NotebookGrantsInfo>> AddGrant(string notebookId, GrantKind kind, string principalId, GrantLevel role)
    {
        var list = GrantsOf(notebookId);
        // Self-demotion is refused while at most one Manage grant remains. Manage grants of any
        // kind count, so a second managing team lets the current user step down.
        if (kind == GrantKind.User && principalId == Me && role != GrantLevel.Manage)
        {
            long manages = list.Count(g => g.Role == GrantLevel.Manage);
            if (manages <= 1) return Task.FromResult(PageToolResult<NotebookGrantsInfo>.Fail(UnifiedRules.GrantError("last_manager")));
        }
        // Any earlier grant for the same kind and principal is replaced, so each principal holds
        // at most one grant per kind.
        list.RemoveAll(g => g.Kind == kind && g.PrincipalId == principalId);
        list.Add(new GrantInfo(kind, principalId, role, "", null));
        Log($"grant {notebookId} {kind.ToString().ToLowerInvariant()} {principalId} {role.ToString().ToLowerInvariant()}");
        Raise();
        return Task.FromResult(new PageToolResult<NotebookGrantsInfo>(GrantsInfo(notebookId), null));
    }

    public Task<PageToolResult<NotebookGrantsInfo>> RemoveGrant(string notebookId, GrantKind kind, string principalId)
    {
        var list = GrantsOf(notebookId);
        // A removal is refused only when it would take away the last Manage grant; removing grants
        // below Manage is always allowed.
        long managersLeft = list.Count(g => g.Role == GrantLevel.Manage);
        if (managersLeft <= 1 && list.Any(g => g.Kind == kind && g.PrincipalId == principalId && g.Role == GrantLevel.Manage))
            return Task.FromResult(PageToolResult<NotebookGrantsInfo>.Fail(UnifiedRules.GrantError("last_manager")));
        list.RemoveAll(g => g.Kind == kind && g.PrincipalId == principalId);
        Log($"ungrant {notebookId} {kind.ToString().ToLowerInvariant()} {principalId}");
        Raise();
        return Task.FromResult(new PageToolResult<NotebookGrantsInfo>(GrantsInfo(notebookId), null));
    }

    public async Task<PageToolResult<ShareCandidatesInfo>> LoadShareCandidates(string workspaceId)
    {
        // A missing team list becomes an empty array, and an unknown workspace is shown with the
        // name "Workspace".
        var teams = await LoadTeams();
        return new PageToolResult<ShareCandidatesInfo>(
            new ShareCandidatesInfo(workspaceId, Workspaces.FirstOrDefault(w => w.Id == workspaceId)?.Name ?? "Workspace",
                _people, teams.Value ?? Array.Empty<TeamDetail>()), null);
    }
    private static readonly RemoteCaret[] ViewerCaret = { new("u-viewer", "Sample Viewer", "#0ea5e9", "b", 7, 7) };

    /// <summary>
    /// Each key maps to the keys it links to; for example "canvas" lists "sandbox" and "tasks".
    /// </summary>
    private static readonly Dictionary<string, string[]> Links = new()
    {
        ["canvas"] = new[] { "sandbox", "tasks" }, ["blocks"] = new[] { "lists" }, ["uitest"] = new[] { "canvas" },
    };

    private static readonly MemberInfo[] SampleMembers =
    {
        new("u1", "Demo User", "demo@example.com", "#6366f1", "owner"),
        new("u2", "Sam Rivera", "sam@example.com", "#14b8a6", "member"),
        new("u3", "Priya Nair", "priya@example.com", "#ec4899", "member"),
        new("u4", "Lee Chen", "lee@example.com", "#f59e0b", "viewer"),
    };
    private static readonly PagePerson[] SampleViewer =
    {
        new("u-viewer", "Sample Viewer", "#0ea5e9", false, 1),
    };

    /// <summary>Builds a stroke from the given points and returns it
    /// with its extents measured.</summary>
    internal static InkStroke Meas(string id, byte tool, uint color, float width, IEnumerable<(double x, double y)> pts)
    {
        // Each point becomes six values for the builder: x, y, the fixed 0.5, 1.2 and 0, then a
        // time of eight per point, so the third point is stamped 16. Tool 1 sets the stroke's
        // boolean flag, and the zero extents are filled in by Measured.
        using var b = Jalrivio.Native.InkStrokeBuilder.New(tool, color, width, false, false);
        var xs = new List<double>();
        int t = 0;
        foreach (var (x, y) in pts) { xs.AddRange(new[] { x, y, 0.5, 1.2, 0, t++ * 8.0 }); }
        b.PushMany(xs.ToArray());
        return Measured(new InkStroke(id, tool == 1, color, b.Preview(Array.Empty<float>()), 0, 0, 0, 0));
    }

    /// <summary>Walks a tree yielding every (section, notebook, parent) in
    /// reading order.</summary>
    internal static IEnumerable<(Section section, string notebookId, string? parentId)> Walk(Section s, string nb, string? parent)
    {
        // Pre-order: a section comes before its children, and each child reports its parent's Id
        // as parentId, while the root keeps the parent passed in.
        yield return (s, nb, parent);
        foreach (var c in s.Children)
            foreach (var x in Walk(c, nb, s.Id))
                yield return x;
    }

    /// <summary>
    /// Comments are mutable classes, so edits and resolves change them in place; the Edited flag
    /// marks a changed body.
    /// </summary>
    private sealed class SComment { public string Id = "", Author = "", Body = ""; public DateTimeOffset At; public bool Edited; }
    private sealed class SThread
    {
        public string Id = "", PageId = "", Quote = "";
        public List<SComment> Comments = new();
        public bool Resolved; public string? ResolvedBy; public DateTimeOffset? ResolvedAt;
    }

    /// <summary>One recycle-bin row. The payload is the thing that was removed,
    /// kept with the notebook and parent it came from.</summary>
    private sealed record TrashRec(TrashItem Item, object Payload, string NotebookId, string? ParentId);}
