using System.Globalization;

namespace Jalrivio.Windows.Data;

/// <summary>One inbox row (kinds: mention | comment | shared | invite |
/// assigned | reminder; the workspace, page and task ids are null for
/// kinds that carry no deep-link target).</summary>
public sealed record InboxItem(
	string Id, string Kind, string ActorName, string ActorColor,
	string Title, string Body, string CreatedAt, bool IsRead,
	string? WorkspaceId, string? PageId, string? TaskId);

/// <summary>One cursor page plus the total unread count (kept separate
/// from paging — the badge shows the FULL unread total).</summary>
public sealed record InboxPage(
	IReadOnlyList<InboxItem> Items, int Unread, string NextBefore);

/// <summary>The picture shown before deleting a workspace you own:
/// workspaces deleted, handed to a new owner, kept by another owner or
/// left, plus the number of private notebooks that go with them.</summary>
public sealed record DeletionPreviewInfo(
	IReadOnlyList<string> Deleted,
	IReadOnlyList<(string Name, string NewOwner)> Transferred,
	IReadOnlyList<string> SharedOwnership,
	IReadOnlyList<string> Left,
	int PrivateNotebooks);

/// <summary>The platform-independent audit logic: save-state derivation,
/// relative times, badge and bell text, the inbox's receipt/merge rules,
/// deletion wording, and the display-only link check.</summary>
public static class AuditRules
{
	/// <summary>Rows fetched per page of the activity log and the inbox.</summary>
	public const uint PageSize = 50;

	/// <summary>The save state from the pending write queue: anything
	/// unsent means saving (online) or changes kept (offline).</summary>
	public static SaveState SaveOf(bool offline, long unsentUpdates, int unsentPages)
	{
		var unsynced = unsentUpdates > 0 || unsentPages > 0;
		return !offline ? (unsynced ? SaveState.Saving : SaveState.Saved)
			: !unsynced ? SaveState.Offline : SaveState.OfflineKept;
	}

	/// <summary>Combines the connectivity flag with a polled save state.</summary>
	public static SaveState Combine(bool offline, SaveState polled)
	{
		if (!offline) return polled is SaveState.Saving or SaveState.OfflineKept ? SaveState.Saving : SaveState.Saved;
		// While offline, pending saves count as changes kept.
		return polled is SaveState.Saving or SaveState.OfflineKept ? SaveState.OfflineKept : SaveState.Offline;
	}

	/// <summary>Status text per state.</summary>
	public static string SaveText(SaveState s) => s switch
	{
		SaveState.Saving => "Saving…",
		SaveState.Offline => "Offline",
		SaveState.OfflineKept => "Offline — changes kept",
		_ => "Saved",
	};

	/// <summary>Relative time ("less than a minute ago",
	/// "N minutes/hours/days/months/years ago").</summary>
	public static string Ago(string iso, DateTimeOffset now)
	{
		// Strings without an offset are read as UTC; an unparsable value yields an empty label
		// instead of throwing.
		if (!DateTimeOffset.TryParse(iso, CultureInfo.InvariantCulture,
			DateTimeStyles.AssumeUniversal, out var then)) return "";
		// The plural is decided on the rounded value, so 1.4 gives "1 minute". Math.Round rounds
		// halves to even, so 2.5 gives 2.
		static string N(double n, string unit) =>
			$"{(int)Math.Round(n)} {unit}{(Math.Round(n) == 1 ? "" : "s")} ago";
		// A future time gives a negative span and falls into "less than a minute ago".
		var s = (now - then).TotalSeconds;
		if (s < 45) return "less than a minute ago";
		if (s < 90) return "1 minute ago";
		if (s < 45 * 60) return N(s / 60, "minute");
		if (s < 90 * 60) return "about 1 hour ago";
		// For example, 6000 s is 1.67 h, which prints "about 2 hours ago".
		if (s < 22 * 3600) return "about " + N(s / 3600, "hour");
		if (s < 36 * 3600) return "1 day ago";
		if (s < 26 * 86400) return N(s / 86400, "day");
		// A month is counted as 30 days. At 26 days the result is 0.87, which rounds to "about 1
		// month ago". At 329 days it is 10.97, which gives "about 11 months ago".
		if (s < 330 * 86400) return "about " + N(s / 2592000, "month");
		// A year is counted as 365 days. At 330 days the result is 0.90, which prints "1 year
		// ago".
		return N(s / 31536000, "year");
	}

	/// <summary>The badge XML carrying the unread count.</summary>
	public static string BadgeXml(int count) =>
		$"<badge value=\"{count.ToString(CultureInfo.InvariantCulture)}\"/>";

	/// <summary>The bell's accessible name.</summary>
	public static string BellLabel(int unread) =>
		unread <= 0 ? "Notifications" : $"Notifications, {unread} unread";

	/// <summary>The numeric unread count for the badge, capped at "99+".</summary>
	public static string BadgeText(int unread) => unread <= 99 ? unread.ToString(CultureInfo.InvariantCulture) : "99+";

	/// <summary>The notification kind's icon resource name.</summary>
	public static string InboxIcon(string kind) => kind switch
	{
		"mention" => "at-sign",
		"comment" => "message-square",
		"shared" => "share-2",
		"invite" => "user-plus",
		"assigned" => "user-plus",
		"reminder" => "alarm-clock",
		_ => "bell",
	};

	/// <summary>One optimistic local receipt: flip one row read and
	/// decrement the badge, at most once.</summary>
	public static (IReadOnlyList<InboxItem> Items, int Unread) MarkRead(
		IReadOnlyList<InboxItem> items, int unread, string id)
	{
		var list = items.ToList();
		var i = list.FindIndex(x => x.Id == id);
		// An unknown id or an already-read row returns the input unchanged, so a repeated receipt
		// never decrements twice.
		if (i < 0 || list[i].IsRead) return (items, unread);
		list[i] = list[i] with { IsRead = true };
		// Clamped so a stale count never goes below zero.
		return (list, Math.Max(0, unread - 1));
	}

	/// <summary>Optimistic mark-all-read with the badge cleared at once.</summary>
	public static (IReadOnlyList<InboxItem> Items, int Unread) MarkAll(
		IReadOnlyList<InboxItem> items) =>
		(items.Select(x => x with { IsRead = true }).ToList(), 0);

	/// <summary>Append a newer page, deduping ids so an overlap can never
	/// sit twice.</summary>
	public static IReadOnlyList<InboxItem> Append(
		IReadOnlyList<InboxItem> have, IReadOnlyList<InboxItem> more)
	{
		// Only ids already held are checked. Duplicates inside `more` itself are kept, and the
		// existing row wins over an incoming copy.
		var ids = have.Select(x => x.Id).ToHashSet();
		return have.Concat(more.Where(x => !ids.Contains(x.Id))).ToList();
	}

	/// <summary>The plain-language lines for the deletion preview.</summary>
	public static IReadOnlyList<string> DeletionLines(DeletionPreviewInfo p)
	{
		var lines = new List<string>();
		foreach (var deleted in p.Deleted)
			lines.Add($"“{deleted}” will be deleted for everyone: you are its only member who can run it.");
		foreach (var (name, newOwner) in p.Transferred)
			lines.Add($"“{name}” will go to {newOwner}, who becomes its owner.");
		foreach (var other in p.SharedOwnership)
			lines.Add($"“{other}” has another owner and carries on without you.");
		foreach (var left in p.Left)
			lines.Add($"You will be removed from “{left}”.");
		// Zero adds no line, and so does a negative count.
		if (p.PrivateNotebooks > 0)
			lines.Add($"{p.PrivateNotebooks} private notebook{(p.PrivateNotebooks == 1 ? "" : "s")} and " +
				$"everything in {(p.PrivateNotebooks == 1 ? "it" : "them")} will be deleted.");
		return lines;
	}

	/// <summary>Display-only link check: the affordance appears, nothing
	/// loads.</summary>
	public static bool LooksLikeLink(string? url) =>
		url != null && url.Length > 8 && (url.StartsWith("https://", StringComparison.Ordinal)
			|| url.StartsWith("http://", StringComparison.Ordinal));
}
