using System.Text.Json;
using Microsoft.UI.Dispatching;
using Jalrivio.Native;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Data;

/// <summary>
/// The notes backend: a worker thread driving the in-process core.
/// </summary>
internal sealed partial class CoreNotesSource : INotesSource
{
    public async Task<string?> AddTask(NewTask t)
    {
        // The page's own workspace wins over any explicit choice, so a task made on a page always
        // lands beside it; only a loose task falls back through the explicit id, the rule and then
        // the current workspace.
        var ws = (t.PageId is string page ? WorkspaceOfPage(page) : null)
            ?? (t.WorkspaceId ?? UnifiedRules.TaskWorkspace(_taskWs, DefaultWorkspaceId, Workspaces) ?? _wsId);
        if (ws == null) return "Not signed in.";
        try
        {
            var title = t.Title;
            // A null assignee means the current user, while an empty one means nobody.
            var assigneeId = t.AssigneeId is { Length: 0 } ? null : t.AssigneeId ?? UserId; // an unassigned task passes "" — keep it unassigned
            // A mention is only looked at when no assignee id was given, including "", which it
            // never overrides.
            if (t.AssigneeId == null && t.AssigneeMention is { } handle)
            {
                var who = NvCore.ResolveMember(handle, _members, UserId ?? "");
                if (who != null) assigneeId = who;
                else title += " @" + handle;                        // no such member → keep it, as typed
            }
            var teamId = t.TeamId;
            if (teamId == null && t.TeamText is { } teamText)
            {
                var teams = await _session.CallAsync(c => c.Teams(ws));
                var hit = NvCore.ResolveTeam(teamText, teams);
                if (hit != null) teamId = hit; else title += " +" + teamText;   // no such team → keep the words, as typed
            }
            // Trimming comes after unresolved words are appended, so a title made only of an
            // unknown mention still passes the empty check.
            title = title.Trim();
            if (title.Length == 0) return "Give the task a title.";

            // Tag names → tag ids, creating the ones that don't exist yet.
            string[]? tagIds = null;
            if (t.Tags.Count > 0)
            {
                // Existing tags are fetched once; names are matched case-insensitively and
                // unmatched ones are created one call at a time.
                var have = await _session.CallAsync(c => c.Tags(ws));
                var ids = new List<string>();
                foreach (var name in t.Tags)
                {
                    var tag = have.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));
                    if (tag is null)
                    {
                        tag = await _session.CallAsync(c => c.CreateTag(ws, name, null));
                        FoldTag(ws, tag);
                    }
                    ids.Add(tag.Id);
                }
                tagIds = ids.ToArray();
            }

            var input = new NewTaskInput(
                title,
                PageId: t.PageId,
                Description: t.Description.Length == 0 ? null : t.Description,
                Priority: t.Priority,
                DueDate: t.DueDate, DueTime: t.DueTime, Recurrence: t.Recurrence,
                AssigneeId: assigneeId, TeamId: teamId,
                TagIds: tagIds);
            // A page-owned task inherits the page's own scope; a loose one carries the explicit choice.
            var audience = t.PageId != null ? TaskAudienceKind.Shared : t.Audience;
            var made = await CreateWithAudience(ws, input, audience);
            // Rows read the team from the detail, as the loads fill it.
            var detail = await _session.CallAsync(c => c.CachedTaskDetail(made.Id));

            // After disposal the task still exists in the core, and success is returned without
            // touching the cache.
            if (!_disposed)
            {
                // Any copy with the same id is dropped first, so a refresh that already picked the
                // task up doesn't leave it listed twice.
                _tasks = _tasks.Where(x => x.Id != made.Id).Append(made).ToArray();
                if (detail is not null) _details[made.Id] = detail;
                _tasksVersion++;
                Raise();
            }
            return null;
        }
        catch (Exception e) { return ErrorText.Message(e); }
    }

    /// <summary>Fill a page from a template — a built-in or a saved custom one.</summary>
    public async void ApplyTemplateAsync(string pageId, string what, LivePage live)
    {
        // This is async void, so every failure must end here as a notice rather than escape to the
        // caller.
        try
        {
            var now = DateTime.Now;
            string json, kind = "canvas";
            string title, name;
            string? icon;
            if (what == "claim")
            {
                var c = await _session.CallAsync(n => n.ClaimPendingTemplate(pageId, false));
                if (c == null) return;                                                  // the claimed template isn't there
                (json, kind, title, icon, name) = (c.ContentJson, c.Kind, FillWords(c.Title, now), c.Icon, c.Title);
            }
            else
            {
                json = TemplateRules.ContentJson(what, now);
                title = TemplateRules.TitleOf(what, now);
                // An unknown id throws here and surfaces through the catch as a notice.
                var builtin = TemplateRules.Builtins.First(b => b.Id == what);
                icon = builtin.Icon;
                name = builtin.Name;
            }
            if (LivePageOf(pageId) != live) return;                                      // it got replaced while we filled it in
            live.InsertTemplateContent(json, kind, TemplateRules.LongDate(now), TemplateRules.ShortTime(now));
            _info = live.Info(); Raise();
            var meta = _tree?.Pages.FirstOrDefault(p => p.Id == pageId);
            // Without a loaded tree, meta is null and neither the title nor the icon is touched.
            if (meta is { Title.Length: 0 } && title.Length > 0) await Rename(ContentsKind.Page, pageId, title);
            if (meta is { Icon: null or "" } && !string.IsNullOrEmpty(icon)) await SetPageIcon(pageId, icon);
            Notice?.Invoke("Started from " + name);
        }
        catch (Exception e) { Notice?.Invoke("Couldn't fill the page from the template. " + ErrorText.Message(e)); }
    }

    /// <summary>Drop a template into a page that's open; the page as it ends up lands in the editor.
    /// A page without a title or icon takes the template's.</summary>
    public async Task<TemplateApplied> ApplyTemplate(string pageId, TemplateItem t)
    {
        var live = LivePageOf(pageId);
        // Nothing is fetched until the page is open, because the content goes straight into its
        // live editor.
        if (live == null) return new TemplateApplied("Wait until the page has loaded.", "", null);
        try
        {
            var now = DateTime.Now;
            var kind = "canvas";
            string json, title, icon;
            var tasks = Array.Empty<string>();
            var name = t.Name;
            if (t.Builtin)
            {
                json = TemplateRules.ContentJson(t.Id, now);
                title = TemplateRules.TitleOf(t.Id, now);
                icon = t.Icon;
            }
            else
            {
                var c = await _session.CallAsync(n => n.UseTemplate(t.Id, pageId));
                (json, kind, title, icon, tasks) = (c.ContentJson, c.Kind, FillWords(c.Title, now), c.Icon, c.TaskIds);
                icon = c.Icon ?? t.Icon;                                                // a custom template without one keeps its card's
            }
            if (LivePageOf(pageId) != live) return new TemplateApplied("The page changed. Try again.", "", null);   // the page moved on while we did
            live.InsertTemplateContent(json, kind, TemplateRules.LongDate(now), TemplateRules.ShortTime(now));
            _info = live.Info(); Raise();
            var meta = _tree?.Pages.FirstOrDefault(p => p.Id == pageId);
            // Here a page titled "Untitled" also counts as untitled, unlike ApplyTemplateAsync.
            var setTitle = meta != null && (meta.Title.Length == 0 || meta.Title == "Untitled") && title.Length > 0;
            var setIcon = meta is { Icon: null or "" } && !string.IsNullOrEmpty(icon);
            // Tasks are refreshed before renaming so they show even if the rename fails.
            if (tasks.Length > 0) await RefreshTasksNow();                              // the template added tasks
            if (setTitle) await Rename(ContentsKind.Page, pageId, title);
            if (setIcon) await SetPageIcon(pageId, icon!);
            return new TemplateApplied(null, name, null);
        }
        catch (OperationCanceledException) { return new TemplateApplied("You were signed out. Sign in again.", "", null); }
        catch (Exception e) { NoteNetwork(e); return new TemplateApplied(ErrorText.Message(e), "", null); }
    }
}
