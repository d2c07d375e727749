namespace Jalrivio.Windows.Text;

using Jalrivio.Native;

/// <summary>One heading from a document outline.</summary>
/// <param name="Field">The field key the heading belongs to, when it was gathered across fields.</param>
/// <param name="Level">The heading level, one to six.</param>
/// <param name="Text">The heading's visible text, trimmed.</param>
/// <param name="Offset">The heading's first view offset, used to place the caret when it is chosen.</param>
public sealed record OutlineEntry(string Field, int Level, string Text, int Offset);

/// <summary>Derives an outline from the engine's view lines.</summary>
public static class OutlineRules
{
	/// <summary>The headings of one view, in document order.</summary>
	/// <param name="field">The field key to attach to each heading.</param>
	/// <param name="viewText">The view's text, as <see cref="ViewLine"/> offsets index into it.</param>
	/// <param name="lines">The view's lines.</param>
	public static IReadOnlyList<OutlineEntry> Of(string field, string viewText, IReadOnlyList<ViewLine> lines)
	{
		var entries = new List<OutlineEntry>();

		foreach (var line in lines)
		{
			// Only non-empty text lines of kind "heading" become entries.
			if (!line.IsText || line.Kind != "heading" || line.Len == 0) continue;

			// A heading of only whitespace trims to nothing and is skipped, so the outline never
			// shows a blank row.
			var text = RunMap.TextOf(viewText, line).Trim();
			if (text.Length == 0) continue;

			// The level is clamped to 1–6, so an out-of-range level still yields a bounded indent.
			entries.Add(new OutlineEntry(field, Math.Clamp((int)line.Level, 1, 6), text, (int)line.Offset));
		}

		return entries;
	}

	/// <summary>The headings of a whole page, keeping each field's own run and ordering rows left to right.</summary>
	public static IReadOnlyList<OutlineEntry> Page(
		IEnumerable<(double X, double Y, IReadOnlyList<OutlineEntry> Entries)> boxes) =>
		boxes.OrderBy(b => Math.Round(b.Y)).ThenBy(b => b.X).SelectMany(b => b.Entries).ToList();

	/// <summary>The index of the heading whose section contains <paramref name="caret"/>: the last one starting at or
	/// before it, or <c>-1</c> when the caret is before the first.</summary>
	/// <param name="field">Only consider headings belonging here.</param>
	public static int Active(IReadOnlyList<OutlineEntry> entries, string? field, int caret)
	{
		var active = -1;

		// Entries are in document order, so the last match is the nearest heading at or before the
		// caret; other fields' headings never count.
		for (var i = 0; i < entries.Count; i++)
			if (entries[i].Field == field && entries[i].Offset <= caret) active = i;

		return active;
	}

	/// <summary>The document outline's active heading, by the element each one rests on.
	/// <paramref name="tops"/> are element-space tops in document order.</summary>
	/// <returns>The last heading whose top is at or above <paramref name="line"/>, the first when none is, or <c>-1</c>
	/// when there are no headings.</returns>
	public static int ActiveAt(IReadOnlyList<double> tops, double line)
	{
		if (tops.Count == 0) return -1;

		// Starts at 0 rather than -1, so a line above every heading still marks the first one,
		// unlike Active.
		var active = 0;
		for (var i = 0; i < tops.Count; i++) if (tops[i] <= line) active = i;
		return active;
	}

	/// <summary>How far an entry sits right of the page's outermost heading.</summary>
	public static int Indent(IReadOnlyList<OutlineEntry> entries, OutlineEntry e) =>
		Math.Max(0, e.Level - entries.Min(x => x.Level));

	/// <summary>The indices of the ticks to draw for <paramref name="entries"/>, at most <paramref name="max"/> of them
	/// and at most one per heading, evenly spaced through the page.</summary>
	public static IReadOnlyList<int> Bars(IReadOnlyList<OutlineEntry> entries, int max)
	{
		if (entries.Count == 0) return [];
		// With no more headings than ticks, every heading gets its own tick.
		if (entries.Count <= max) return Enumerable.Range(0, entries.Count).ToList();

		// 10 headings and max 4 give i*9/3, so ticks 0, 3, 6 and 9; Distinct drops repeats that
		// rounding can produce; max 1 yields only the first; a negative max makes Enumerable.Range
		// throw.
		return Enumerable.Range(0, max)
			.Select(i => max > 1 ? (int)Math.Round(i * (entries.Count - 1.0) / (max - 1)) : 0)
			.Distinct()
			.ToList();
	}
}
