namespace Jalrivio.Windows.Text;

using Jalrivio.Native;

/// <summary>Where in the document a block's lines stand.</summary>
/// <param name="FirstLine">The first line of the block.</param>
/// <param name="LastLine">The block's last line.</param>
/// <param name="From">The first view offset of the block.</param>
/// <param name="To">The offset just past the block's last character.</param>
public sealed record BlockSpan(int FirstLine, int LastLine, int From, int To);

/// <summary>Moves, deletes and duplicates blocks through the engine's own commands.</summary>
public static class BlockOps
{
	/// <summary>The list nesting depth of a line: how many list items contain it.</summary>
	private static int Items(ViewLine l) => l.Containers.Count(c => c is "listItem" or "taskItem");

	/// <summary>The range a block occupies: the line itself, a list item with everything nested in it, or the run of
	/// lines sharing its outer container.</summary>
	public static BlockSpan? Of(IReadOnlyList<ViewLine> lines, int line)
	{
		if (line < 0 || line >= lines.Count) return null;

		var l = lines[line];
		var first = line;
		var last = line;

		// A depth above zero means the line sits in a list item, so the span covers that item
		// rather than the line.
		var depth = Items(l);
		if (depth > 0)
		{
			// A list nests inside an item, so a deeper marker belongs to an item of this list and a shallower one ends it.
			while (first > 0 && (lines[first].Marker == null && lines[first].Checked == null || Items(lines[first]) != depth) && Items(lines[first - 1]) >= depth)
				first--;

			// Extends over deeper lines (nested items) and same-depth lines without a marker
			// (continuations), stopping at the next marker at this depth or any shallower line.
			while (last + 1 < lines.Count &&
				(Items(lines[last + 1]) > depth || (Items(lines[last + 1]) == depth && lines[last + 1].Marker == null && lines[last + 1].Checked == null)))
				last++;
		}
		else if (l.Containers.Length > 0)
		{
			// Outside list items, neighbours whose outermost container matches join the span;
			// lines inside list items never do.
			var list = l.Containers[0];
			while (first > 0 && lines[first - 1].Containers.Length > 0 && lines[first - 1].Containers[0] == list
				&& Items(lines[first - 1]) == 0)
				first--;

			while (last + 1 < lines.Count && lines[last + 1].Containers.Length > 0
				&& lines[last + 1].Containers[0] == list && Items(lines[last + 1]) == 0)
				last++;
		}

		var from = (int)lines[first].Offset;
		// To is the last line's end, which excludes any break after it.
		var to = (int)(lines[last].Offset + lines[last].Len);

		return new BlockSpan(first, last, from, to);
	}

	/// <summary>The line the caret is on, by view offset.</summary>
	public static int CaretLine(ViewState v) => RunMap.LineAt(v.Lines, (int)v.Selection.Head);

	/// <summary>Puts the caret at a line's start, which is where the engine's block commands act.</summary>
	public static void Place(EditorSession s, int line)
	{
		var lines = s.ViewState().Lines;
		// An out-of-range line leaves the selection untouched.
		if (line < 0 || line >= lines.Length) return;

		var at = lines[line].Offset;
		s.SetViewSelection(at, at);
	}

	/// <summary>Moves the block holding <paramref name="line"/> one block up or down.</summary>
	/// <returns>Whether the engine moved it.</returns>
	public static bool Move(EditorSession s, int line, bool up)
	{
		// The engine's block commands act on the caret's block, so the caret is placed first.
		Place(s, line);
		return s.Command(up ? "moveBlockUp" : "moveBlockDown", "{}");
	}

	/// <summary>Turns a line into another kind, keeping it where it stands.</summary>
	public static bool Turn(EditorSession s, int line, string command, string args)
	{
		Place(s, line);
		return s.Command(command, args);
	}

	/// <summary>The kinds a block can be, in the order a menu shows them.</summary>
	public static readonly IReadOnlyList<(string Label, string Command, string Args)> TurnInto =
	[
		("Text", "setParagraph", "{}"),
		("Heading 1", "setHeading", """{"level":1}"""),
		("Heading 2", "setHeading", """{"level":2}"""),
		("Heading 3", "setHeading", """{"level":3}"""),
		("Bulleted list", "toggleBulletList", "{}"),
		("Numbered list", "toggleOrderedList", "{}"),
		("Quote", "toggleQuote", "{}"),
		("Code block", "toggleCodeBlock", "{}")
	];

	/// <summary>Removes the block holding <paramref name="line"/>, its item alone when it is one of a list.</summary>
	/// <remarks>The last block becomes an empty paragraph rather than nothing.</remarks>
	public static bool Delete(EditorSession s, int line)
	{
		var v = s.ViewState();
		var span = Of(v.Lines, line);
		if (span == null) return false;

		// The span is the whole document: turn it into a paragraph, then empty it, leaving one
		// empty paragraph.
		if (span.FirstLine == 0 && span.LastLine == v.Lines.Length - 1)
		{
			Place(s, line);
			// The non-short-circuit & runs the replacement even when setParagraph fails, and
			// reports failure if either fails.
			return s.Command("setParagraph", "{}") & s.ReplaceViewRange((uint)span.From, (uint)span.To, "");
		}

		if (span.FirstLine == 0)
		{
			// The first block has no block before it, so it is moved down first and then removed from there.
			if (!Move(s, line, up: false)) return false;

			// The block moved down, so it is one line further along and the one before it is the previous block's last.
			var after = s.ViewState();
			var moved = RunMap.LineAt(after.Lines, (int)after.Selection.Head);
			return moved > 0 && DeleteLater(s, moved);
		}

		return DeleteLater(s, line);
	}

	/// <summary>Removes a block by taking everything from the end of the line before it to the block's end.</summary>
	private static bool DeleteLater(EditorSession s, int line)
	{
		var v = s.ViewState();
		var span = Of(v.Lines, line);
		if (span == null || span.FirstLine == 0) return false;

		var above = v.Lines[span.FirstLine - 1];
		// Starting at the end of the line above also removes the break between them, so no empty
		// line is left behind.
		return s.ReplaceViewRange(above.Offset + above.Len, (uint)span.To, "");
	}

	/// <summary>Copies the block holding <paramref name="line"/> to a point of its own, leaving the original in place.</summary>
	public static bool Duplicate(EditorSession s, int line)
	{
		var v = s.ViewState();
		var span = Of(v.Lines, line);
		// Non-text lines and task lines are never duplicated.
		if (span == null || !v.Lines[line].IsText || v.Lines[line].TaskId != null) return false;

		// Copying serialises the selection, so the block has to be selected to be copied at all.
		s.SetViewSelection((uint)span.From, (uint)span.To);
		var copy = s.Copy();

		// The caret goes to the block's end so Enter opens the new block after the original.
		var at = (uint)span.To;
		s.SetViewSelection(at, at);

		// A fresh block, then the copy into it.
		if (!s.Key("Enter")) return false;

		// A list item takes the text alone; everything else keeps the rich copy.
		if (!s.Paste(v.Lines[line].Marker != null ? "" : copy.Html, copy.Text)) return false;

		// Restore the block's own kind when what arrived differs from it.
		var after = s.ViewState();
		var landed = RunMap.LineAt(after.Lines, (int)after.Selection.Head);
		// v is the snapshot from before the edit, so v.Lines[line] still describes the original
		// block.
		if (landed >= 0 && after.Lines[landed].Kind != v.Lines[line].Kind)
		{
			// Only headings and code blocks are restored; these command results are ignored and
			// the method still returns true.
			if (v.Lines[line].Kind == "heading")
				s.Command("setHeading", "{\"level\":" + v.Lines[line].Level + "}");
			else if (v.Lines[line].Kind == "codeBlock")
				s.Command("toggleCodeBlock", "{}");
		}

		return true;
	}
}
