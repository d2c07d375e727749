/*
 * Keeps page tools for the offline sample source entirely in memory: comment edits and deletes,
 * per-page version history, sharing and invites, the locked-pages password, Markdown export, page
 * icons, and notebook, section and page creation and renaming. State lives in the partial class's
 * collections (_threads, _versions, _pages, _shares, _invites, _lockedPages) and in the Notebooks
 * tree. The tree is built from records, so tree edits rebuild it through MapTree and MapSec with
 * "with" copies rather than changing it in place. Many mutating methods finish with Raise so
 * listeners on Changed refresh. Results are already-completed tasks, and the Task<string?> methods
 * return an error message, or null on success.
 */
using Jalrivio.Windows.Text;
using Windows.UI;

namespace Jalrivio.Windows.Data;

/// <summary>
/// Self-contained sample data so the whole app runs with no server.
/// </summary>
public sealed partial class SampleNotesSource : INotesSource
{
    /// <summary>
    /// Looks in the first thread that holds the comment. The "!" only silences the nullable
    /// warning, so t can still be null and is checked below.
    /// </summary>
    public Task<PageToolResult<CommentThreadInfo>> EditComment(string commentId, string body)
    {
        var t = _threads.FirstOrDefault(x => x.Comments.Any(c => c.Id == commentId))!;
        // First cannot throw here, because t was picked for containing this id.
        var c = t?.Comments.First(x => x.Id == commentId);
        // No thread or comment found gives a failure result and nothing changes.
        if (t is null || c is null) return Task.FromResult(PageToolResult<CommentThreadInfo>.Fail("That comment is gone."));
        // The text is replaced in place and the comment is flagged as edited. Ok builds the result
        // from the whole thread.
        c.Body = body;
        c.Edited = true;
        return Ok(t);
    }

    /// <summary>
    /// Removes every comment with this id from the first thread that has it. The result is true
    /// only when this emptied the thread and the thread itself was removed, so the caller can close
    /// it.
    /// </summary>
    public Task<PageToolResult<bool>> DeleteComment(string commentId)
    {
        var t = _threads.FirstOrDefault(x => x.Comments.Any(c => c.Id == commentId));
        if (t is null) return Task.FromResult(PageToolResult<bool>.Fail("That comment is gone."));
        t.Comments.RemoveAll(c => c.Id == commentId);
        var gone = t.Comments.Count == 0;
        if (gone) _threads.Remove(t);
        Raise();
        return Task.FromResult(new PageToolResult<bool>(gone));
    }

    /// <summary>
    /// Reports true even when no thread had this id.
    /// </summary>
    public Task<PageToolResult<bool>> DeleteThread(string threadId)
    {
        _threads.RemoveAll(t => t.Id == threadId);
        Raise();
        return Task.FromResult(new PageToolResult<bool>(true));
    }

    // ---------- Version history ----------
    // A page starts with a little history already "saved", so the sheet is not
    // empty on first open.

    private List<(string Id, string Title, string Who, DateTimeOffset At, string Kind)> VersionsOf(string pageId)
    {
        // The first call for a page seeds three entries, newest first, and stores them. Later
        // calls get that same stored list, so RestoreVersion's inserts show up in every later
        // read.
        if (_versions.TryGetValue(pageId, out var v)) return v;
        // The seeded titles use the page's current title, or "Untitled" if the page is not in
        // _pages.
        var title = _pages.GetValueOrDefault(pageId)?.Title ?? "Untitled";
        var now = DateTimeOffset.UtcNow;
        return _versions[pageId] = new()
        {
            ("v-" + pageId + "-3", title, Me, now.AddMinutes(-12), "auto"),
            ("v-" + pageId + "-2", title, "u2", now.AddHours(-5), "manual"),
            ("v-" + pageId + "-1", title + " (draft)", Me, now.AddDays(-2), "auto"),
        };
    }

    /// <summary>
    /// The sample lets every page restore versions.
    /// </summary>
    public bool CanRestoreVersion(string pageId) => true;

    public Task<PageToolResult<IReadOnlyList<VersionInfo>>> LoadVersions(string pageId)
    {
        // Each timestamp goes to PageToolRules as a round-trip "o" string. The detail text is the
        // relative age followed by the tag for the version's kind.
        var list = VersionsOf(pageId)
            .Select(v => new VersionInfo(v.Id,
                PageToolRules.WhenLabel(v.At.ToString("o")),
                NameOfMember(v.Who),
                PageToolRules.Ago(v.At.ToString("o")) + PageToolRules.VersionTag(v.Kind)))
            .ToList();
        return Task.FromResult(new PageToolResult<IReadOnlyList<VersionInfo>>(list));
    }

    public Task<PageToolResult<string>> VersionPreview(string pageId, string versionId)
    {
        var v = VersionsOf(pageId).FirstOrDefault(x => x.Id == versionId);
        // FirstOrDefault on a value tuple returns the default tuple when nothing matches, and its
        // Id is null, so a null Id means the version id is unknown.
        if (v.Id is null) return Task.FromResult(PageToolResult<string>.Fail("That version is gone."));
        // The sample keeps one set of content per page, so a past version
        // previews as today's text with that version's title.
        var page = _pages.GetValueOrDefault(pageId);
        // A page missing from _pages previews as just a heading with the version title.
        return Task.FromResult(new PageToolResult<string>(
            page is null ? "# " + v.Title + "\n" : PageToolRules.Markdown(page with { Title = v.Title })));
    }

    public Task<PageToolResult<string>> RestoreVersion(string pageId, string versionId)
    {
        var list = VersionsOf(pageId);
        // The id uses "b" plus the list's current size. With the three seeded entries the first
        // restore of "canvas" gets "v-canvas-b3", and the list grows to four, so the next one gets
        // "v-canvas-b4".
        var id = $"v-{pageId}-b{list.Count}";
        // A restore adds a "restore" entry at the top with the page's current title. The content
        // itself is not changed, and versionId is only written to the log.
        list.Insert(0, (id, _pages.GetValueOrDefault(pageId)?.Title ?? "Untitled", Me, DateTimeOffset.UtcNow, "restore"));
        Log("version restore " + versionId);
        Raise();
        return Task.FromResult(new PageToolResult<string>(id));
    }

    // ---------- Page sharing ----------

    private PageSharesInfo SharesOf(string pageId)
    {
        // ToList builds new lists, so a returned info does not change when the stored lists change
        // later. A page with no entries gives empty lists.
        var shares = _shares.GetValueOrDefault(pageId)?.ToList() ?? [];
        var invites = _invites.GetValueOrDefault(pageId)?.ToList() ?? [];
        return new PageSharesInfo(shares, invites);
    }

    public Task<PageToolResult<PageSharesInfo>> LoadShares(string pageId)
    {
        // Seed a little activity so the sheet is not empty on first open.
        if (!_shares.ContainsKey(pageId) && pageId == "canvas")
            _shares[pageId] = [new("u2", "Sam Rivera", "sam@example.com", "#14b8a6", true, true, false)];
        return Task.FromResult(new PageToolResult<PageSharesInfo>(SharesOf(pageId)));
    }

    public Task<PageToolResult<ShareOutcome>> SharePage(string pageId, string? userId, string email, bool canEdit)
    {
        // A locked page is refused here, just as LockPage refuses a page that has shares.
        if (_lockedPages.Contains(pageId))
            return Task.FromResult(PageToolResult<ShareOutcome>.Fail("A locked page can't be shared."));
        // Creates and stores empty lists for the page when missing, so the Add calls below always
        // have a list to go to.
        var shares = _shares.TryGetValue(pageId, out var s) ? s : _shares[pageId] = [];
        var invites = _invites.TryGetValue(pageId, out var i) ? i : _invites[pageId] = [];

        // With no userId, the person is found by email, ignoring case. Otherwise the person is
        // found by id only.
        var member = userId is null ? _people.FirstOrDefault(m => m.Email.Equals(email, StringComparison.OrdinalIgnoreCase))
                                    : _people.FirstOrDefault(m => m.Id == userId);
        if (member is not null)
        {
            // Removing before adding makes a re-share replace the old entry rather than duplicate
            // it. The entry moves to the end of the list.
            shares.RemoveAll(x => x.UserId == member.Id);
            // The last flag is true when the person's role is "viewer".
            shares.Add(new(member.Id, member.Name, member.Email, member.Color, canEdit, true, member.Role == "viewer"));
            Log("share " + member.Name + " " + (canEdit ? "edit" : "view"));
            return Task.FromResult(new PageToolResult<ShareOutcome>(new ShareOutcome(SharesOf(pageId), "shared", false, null)));
        }
        // An email that matches no person becomes an invite. An existing invite for the same
        // email, in any case, is replaced.
        invites.RemoveAll(x => x.Email.Equals(email, StringComparison.OrdinalIgnoreCase));
        invites.Add(new(email ?? "", canEdit));
        Log("invite " + email);
        // The outcome is tagged "invited" and carries an invite link.
        return Task.FromResult(new PageToolResult<ShareOutcome>(
            new ShareOutcome(SharesOf(pageId), "invited", false, "https://app.example.com/invite/sample-token")));
    }

    public Task<PageToolResult<PageSharesInfo>> SetShareEdit(string pageId, string userId, bool canEdit)
    {
        // An unknown page or user changes nothing, and the current shares are still returned.
        if (_shares.TryGetValue(pageId, out var s))
        {
            var i = s.FindIndex(x => x.UserId == userId);
            // Only the first matching share is updated, by replacing the record with a copy.
            if (i >= 0) s[i] = s[i] with { CanEdit = canEdit };
        }
        return Task.FromResult(new PageToolResult<PageSharesInfo>(SharesOf(pageId)));
    }

    public Task<PageToolResult<PageSharesInfo>> RemoveShare(string pageId, string userId)
    {
        // A page with no share list is a no-op.
        _shares.GetValueOrDefault(pageId)?.RemoveAll(x => x.UserId == userId);
        return Task.FromResult(new PageToolResult<PageSharesInfo>(SharesOf(pageId)));
    }

    public Task<PageToolResult<PageSharesInfo>> RevokeInvite(string pageId, string email)
    {
        _invites.GetValueOrDefault(pageId)?.RemoveAll(x => x.Email.Equals(email, StringComparison.OrdinalIgnoreCase));
        return Task.FromResult(new PageToolResult<PageSharesInfo>(SharesOf(pageId)));
    }

    public IReadOnlyList<SharedPageInfo> SharedWithMe => _sharedWithMe;

    public Task<string?> LeaveShare(string pageId)
    {
        // A new filtered list replaces the old one, so the list handed out earlier by SharedWithMe
        // is left as it was.
        _sharedWithMe = _sharedWithMe.Where(x => x.Id != pageId).ToList();
        Raise();
        return Task.FromResult<string?>(null);
    }
    // ---------- Locked pages ----------

    public LockInfo LockState => new(_lockPassword is not null, _unlocked, _lockedPages.Count);

    /// <summary>
    /// The first password needs no current one. Changing a password needs the current one to match
    /// exactly. Setting a password also unlocks.
    /// </summary>
    public Task<string?> SetLockPassword(string password, string? current)
    {
        if (_lockPassword is not null && current != _lockPassword)
            return Task.FromResult<string?>("That is not your current locked pages password.");
        _lockPassword = password;
        _unlocked = true;
        Raise();
        return Task.FromResult<string?>(null);
    }

    public Task<string?> UnlockLocked(string password)
    {
        // Unlocking needs a password to exist, then an exact match.
        if (_lockPassword is null) return Task.FromResult<string?>("Set a locked pages password first.");
        if (password != _lockPassword) return Task.FromResult<string?>("Wrong password. Try again.");
        _unlocked = true;
        Log("unlock");
        Raise();
        return Task.FromResult<string?>(null);
    }

    /// <summary>
    /// Sets the Locked flag on the page's summary in whatever section lists it. Only the tree copy
    /// changes here.
    /// </summary>
    private void MarkLocked(string pageId, bool locked) =>
        MapTree(s => s with { Pages = s.Pages.Select(p => p.Id == pageId ? p with { Locked = locked } : p).ToList() });

    public Task<string?> LockPage(string pageId)
    {
        if (_lockPassword is null) return Task.FromResult<string?>("Set a locked pages password first.");
        // A page with any share entry cannot be locked.
        if ((_shares.GetValueOrDefault(pageId)?.Count ?? 0) > 0)
            return Task.FromResult<string?>("Only a page nobody else can see can be locked.");
        // The page id joins _lockedPages, which SharePage checks, and the tree flag is set so
        // views show the lock.
        _lockedPages.Add(pageId);
        MarkLocked(pageId, true);
        Log("lock " + pageId);
        Raise();
        return Task.FromResult<string?>(null);
    }

    public Task<string?> RemovePageLock(string pageId, string password)
    {
        // Needs the current locked-pages password, then drops the page from the locked set and
        // clears its tree flag.
        if (password != _lockPassword) return Task.FromResult<string?>("Wrong password. Try again.");
        _lockedPages.Remove(pageId);
        MarkLocked(pageId, false);
        Log("unlock page " + pageId);
        Raise();
        return Task.FromResult<string?>(null);
    }

    public Task<string?> LockNow()
    {
        // Only hides locked pages again. The password and the set of locked pages stay.
        _unlocked = false;
        Log("lock now");
        Raise();
        return Task.FromResult<string?>(null);
    }
    // ---------- Export & icon ----------

    public Task<PageToolResult<string>> ExportMarkdown(string pageId)
    {
        // The stored page goes through Overlay before export, and a null page gives the "not open"
        // failure.
        var page = Overlay(_pages.GetValueOrDefault(pageId));
        return Task.FromResult(page is null
            ? PageToolResult<string>.Fail("That page is not open.")
            : new PageToolResult<string>(PageToolRules.Markdown(page)));
    }

    public Task<string?> SetPageIcon(string pageId, string? icon)
    {
        // The icon is kept in _icons and copied onto the page's tree summary as Emoji. A null icon
        // clears it and is logged as "none".
        _icons[pageId] = icon;
        MapTree(s => s with
        {
            Pages = s.Pages.Select(p => p.Id == pageId
                ? p with { Emoji = icon }
                : p).ToList()
        });
        Log("icon " + (icon ?? "none"));
        Raise();
        return Task.FromResult<string?>(null);
    }

    public bool CanEditTree => true;

    // Changes whenever any task flips, so a view holding tasks can refresh.
    public long TasksVersion => _tasksVersion;

    /// <summary>
    /// Fires Changed only if there are subscribers.
    /// </summary>
    private void Raise() => Changed?.Invoke(this, EventArgs.Empty);

    /// <summary>
    /// The counter is shared by all prefixes and goes up before use. If it starts at zero,
    /// NewId("nb") then NewId("sec") gives "nb-n1" then "sec-n2".
    /// </summary>
    private string NewId(string p) => p + "-n" + (++_ids);

    /// <summary>
    /// Works bottom up: children are mapped first, then f runs on the rebuilt section. A child for
    /// which the mapping yields null is dropped.
    /// </summary>
    private static Section MapSec(Section s, Func<Section, Section> f) =>
        f(s with { Children = s.Children.Select(c => MapSec(c, f)).Where(c => c is not null).Select(c => c!).ToList() });

    /// <summary>
    /// Rebuilds every notebook's top-level sections through MapSec and assigns a new Notebooks
    /// list.
    /// </summary>
    private void MapTree(Func<Section, Section> f) =>
        Notebooks = Notebooks.Select(n => n with { Sections = n.Sections.Select(s => MapSec(s, f)).Where(s => s is not null).Select(s => s!).ToList() }).ToList();

    private IEnumerable<(Section Sec, string Nb, string? Parent)> AllSections()
    {
        // Each top-level section is walked with its notebook id and no parent, so every yielded
        // entry carries where it sits.
        foreach (var n in Notebooks)
        foreach (var s in n.Sections)
            foreach (var x in Walk(s, n.Id, null)) yield return x;
    }

    /// <summary>
    /// Builds a breadcrumb by following Parent links and inserting each name at the front, then the
    /// notebook name. A section "B" under "A" in notebook "Work" gives "Work › A › B". An unknown
    /// id gives an empty string.
    /// </summary>
    private string PathOfSection(string sectionId)
    {
        var all = AllSections().ToList();
        var parts = new List<string>();
        var cur = all.FirstOrDefault(x => x.Sec.Id == sectionId);
        // At most 12 levels are followed. On deeper nesting the notebook name is never added.
        for (var i = 0; cur.Sec is not null && i < 12; i++)
        {
            parts.Insert(0, cur.Sec.Name);
            if (cur.Parent is null) { parts.Insert(0, Notebooks.First(n => n.Id == cur.Nb).Name); break; }
            cur = all.First(x => x.Sec.Id == cur.Parent);
        }
        return string.Join(" › ", parts);
    }

    /// <summary>
    /// Fills TreeResult's first and third fields and leaves the middle one null.
    /// </summary>
    private static Task<TreeResult> Done(string? id = null, string? note = null) =>
        Task.FromResult(new TreeResult(id, null, note));

    /// <summary>
    /// An unknown section id leaves the tree unchanged.
    /// </summary>
    private void AddPage(string sectionId, PageSummary p) =>
        MapTree(s => s.Id == sectionId ? s with { Pages = s.Pages.Append(p).ToList() } : s);

    private void EnsurePage(PageSummary p, string? source = null)
    {
        // An existing page only takes the summary's title. A new page gets default fields, the
        // source page's boxes when that page is stored, or else one empty paragraph box.
        if (_pages.ContainsKey(p.Id)) { _pages[p.Id] = _pages[p.Id] with { Title = p.Title }; return; }
        var src = source is not null && _pages.TryGetValue(source, out var found) ? found : null;
        _pages[p.Id] = new NotePage(p.Id, p.Title, "Edited just now by you", "Look reference",
            "#ec4899", new[] { "Corpus" }, PageColour.None, RuleLines.None,
            src?.Boxes ?? new[] { new CanvasBox(20, 20, 560, true, new[] { new BoxBlock(BlockKind.Paragraph, "") }) },
            0, 0, PageState.Live, null, false, null, true, false);
    }

    // ---------- Notebook / section / page ----------

    public Task<TreeResult> CreateNotebook(string name)
    {
        var id = NewId("nb");
        // The initial is the first character in upper case, or "N" for an empty name. The new
        // notebook becomes _nb.
        Notebooks = Notebooks.Append(new Notebook(id, name, name.Length > 0 ? name[..1].ToUpperInvariant() : "N", "#6366f1",
            false, [], GrantLevel.Manage)).ToList();
        _nb = id;
        Raise();
        return Done(id);
    }

    public Task<TreeResult> CreateSection(string notebookId, string? parentId, string name)
    {
        var id = NewId("sec");
        var sec = new Section(id, name, "#6366f1", [], []);
        // With no parent the section goes at the end of the notebook's top level. Otherwise it is
        // appended to the children of the parent found anywhere in the tree.
        if (parentId is null)
            Notebooks = Notebooks.Select(n => n.Id == notebookId
                ? n with { Sections = n.Sections.Append(sec).ToList() }
                : n).ToList();
        else
            MapTree(s => s.Id == parentId ? s with { Children = s.Children.Append(sec).ToList() } : s);
        Raise();
        return Done(id);
    }

    public Task<TreeResult> CreatePage(string sectionId, string title)
    {
        // An empty title is stored as "Untitled" but still counts as untitled for the template
        // step below.
        var p = new PageSummary(NewId("page"), title.Length == 0 ? "Untitled" : title, 0, null,
            false);
        AddPage(sectionId, p);
        // The summary goes into the tree first, then EnsurePage creates its stored page.
        EnsurePage(p);
        Log("page create " + p.Id + " " + p.Title + " in " + sectionId);
        if (title.Length == 0)
        {
            // Only untitled pages take a default template. Its id comes from the section's chain
            // and the section defaults, and the page's boxes are replaced only if that saved
            // template exists.
            var tid = TemplateRules.EffectiveDefault(ChainOf(sectionId), _sectionDefaults);
            var tmpl = tid is null ? null : _savedTemplates.FirstOrDefault(t => t.Id == tid);
            if (tmpl is not null)
            {
                _pages[p.Id] = _pages[p.Id] with
                {
                    Boxes = new[] { new CanvasBox(20, 20, 560, true,
                        new[] { new BoxBlock(BlockKind.Heading1, tmpl.Name),
                                new BoxBlock(BlockKind.Paragraph, "Started from the " + tmpl.Name + " template.") }) } };
                Log("page from default template " + tmpl.Id);
            }
        }
        Raise();
        return Done(p.Id);
    }

    public Task<TreeResult> Rename(ContentsKind kind, string id, string name)
    {
        switch (kind)
        {
            case ContentsKind.Notebook:
                // Renaming a notebook also redoes its initial, using the same rule as
                // CreateNotebook.
                Notebooks = Notebooks.Select(n => n.Id == id ? n with { Name = name, Initial = name.Length > 0 ? name[..1].ToUpperInvariant() : "N" } : n).ToList();
                break;
            case ContentsKind.Section:
                MapTree(s => s.Id == id ? s with { Name = name } : s);
                break;
            default:
                // Any kind other than notebook or section is treated as a page. Both the tree
                // summary and the stored page get the new title.
                MapTree(s => s with { Pages = s.Pages.Select(p => p.Id == id ? p with { Title = name } : p).ToList() });
                if (_pages.TryGetValue(id, out var pg)) _pages[id] = pg with { Title = name };
                break;
        }
        Raise();
        return Done();
    }

}
