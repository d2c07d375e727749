using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Jalrivio.Native;

namespace Jalrivio.Windows.Data;

/// <summary>
/// The Windows client's notes source. It drives the shared core through the
/// `Jalrivio.Native` `Core` wrapper and exposes it through `INotesSource`.
/// </summary>
internal sealed partial class CoreNotesSource : INotesSource, IDisposable {

    /// <summary>
    /// Persist a saved view's tweaked query. Writes the row, swaps the refreshed view into
    /// the loaded list in place of the old one, and returns it.
    /// </summary>
    public async Task<SavedView?> UpdateSavedViewAsync(string id, string name, string queryJson,
        bool? shared) {
        // Only the name is trimmed. The query JSON goes through unchanged.
        var clean = name.Trim();
        var v = Map(await _session.CallAsync(c => c.UpdateTaskView(id, clean, queryJson, shared)));
        // The view keeps its position in the list. If no loaded view has this id, the list stays
        // as it was and the result is not added. The list is replaced, not edited in place.
        _views = SavedViews.Select(x => x.Id == id ? v : x).ToList();
        return v;
    }

    // ── Comments (comment threads) ──

    public async Task<IReadOnlyList<CommentThreadInfo>> LoadCommentsForAsync(string pageId) {
        // Each load replaces the page's cached threads. Duplicate thread ids make ToDictionary
        // throw, so the call fails before anything is cached or returned.
        var threads = await _session.CallAsync(c => c.PageComments(pageId));
        // Remember what we fetched.
        _threads[pageId] = threads.ToDictionary(t => t.Id);
        return threads.Select(Map).ToList();
    }

    public async Task<bool> DeleteCommentThreadAsync(string threadId) {
        // Returns true whenever the core call completes. Failures surface as exceptions, never as
        // false.
        await _session.CallAsync(c => { c.DeleteCommentThread(threadId); return true; });
        return true;
    }

    /// <summary>One page's version history.</summary>
    public async Task<IReadOnlyList<VersionInfo>> PageVersionsAsync(string pageId) =>
        (await _session.CallAsync(c => c.PageVersions(pageId)))
            .Select(v => new VersionInfo(v.Id,
                PageToolRules.WhenLabel(v.At),
                v.AuthorId is { } a ? PersonName(a) : "Unknown",
                PageToolRules.Ago(v.At) + PageToolRules.VersionTag(v.Reason)))
            .ToList();

    // ── Page sharing: invite members to a page, with or without edit access ──

    /// <summary>The current shares on a page, for share-sheet refreshes.</summary>
    public async Task<PageSharesInfo> PageSharesAsync(string pageId) =>
        Map(await _session.CallAsync(c => c.PageShares(pageId)));

    /// <summary>Invite a member by user id, or by email for someone without an account yet;
    /// the model status says which the invite became.</summary>
    public async Task<ShareOutcome> SharePageAsync(
        string pageId, string? userId, string? email, bool canEdit) {
        // A user id takes precedence over an email when both are given. With neither, the core
        // receives an empty email.
        var r = await _session.CallAsync(c => userId is not null
            ? c.SharePageWithMember(pageId, userId, canEdit)
            : c.SharePageByEmail(pageId, email ?? "", canEdit));
        return new ShareOutcome(Map(r.Shares), r.Status, r.Emailed, r.InviteUrl);
    }

    /// <summary>Cancel an outstanding email invite before its recipient signs up.</summary>
    public async Task<PageSharesInfo> RevokePageInviteAsync(
        string pageId, string email) =>
        Map(await _session.CallAsync(c => c.RevokePageInvite(pageId, email)));

    /// <summary>Grant or revoke another member's edit right on a shared page.</summary>
    public async Task<PageSharesInfo> SetPageShareEditAsync(
        string pageId, string userId, bool canEdit) =>
        Map(await _session.CallAsync(c => c.SetPageShareEdit(pageId, userId, canEdit)));

    /// <summary>Stop sharing a page with a member.</summary>
    public async Task<PageSharesInfo> RemovePageShareAsync(
        string pageId, string userId) =>
        Map(await _session.CallAsync(c => c.RemovePageShare(pageId, userId)));

    // ── Public page link: read, create and delete a page's share link ──
    public async Task<string?> PageShareLinkAsync(string pageId) =>
        (await _session.CallAsync(c => c.PageShareLink(pageId)))?.Url;

    /// <summary>
    /// Unlike the read above, the created link is assumed present, so its Url is returned without a
    /// null check.
    /// </summary>
    public async Task<string> CreatePageShareLinkAsync(string pageId) =>
        (await _session.CallAsync(c => c.CreatePageShareLink(pageId))).Url;

    public async Task<bool> DeletePageShareLinkAsync(string pageId) {
        // As with thread deletion, true only means the call completed.
        await _session.CallAsync(c => { c.DeletePageShareLink(pageId); return true; });
        return true;
    }

    // ── Backlinks: the other pages that link to this one ──

    public async Task<IReadOnlyList<BacklinkItem>> PageBacklinksAsync(string pageId) =>
        (await _session.CallAsync(c => c.Backlinks(pageId)))
            .Select(b => new BacklinkItem(b.PageId, b.Title, b.Icon,
                b.NotebookName.Length > 0 ? $"{b.NotebookName} › {b.SectionName}" : b.SectionName,
                Ago(b.UpdatedAt)))
            .ToList();
}
