using System.Collections.Generic;

namespace Jalrivio.Windows.Text
{
	/// <summary>
	/// An absolutely-positioned box in print units, holding its content blocks.
	/// </summary>
	public sealed record PBox(string Id, double X, double Y, double W, bool Wide, double H, IReadOnlyList<PBlock> Blocks);

	/// <summary>A flattened ink stroke: draw ops plus its color and bounds.</summary>
	public sealed record PInk(float[] Ops, uint Color, float MinX, float MinY, float MaxX, float MaxY);

	/// <summary>
	/// Base of the two printable document kinds: a single page or the contents page.
	/// </summary>
	public abstract record PrintDoc;

	/// <summary>
	/// One printed page: an id, a page header, and boxes in print units, with optional ink.
	/// </summary>
	public sealed record PrintPageDoc(string PageId, string Title, string Icon, string Sub, IReadOnlyList<PBox> Boxes,
		bool Selection = false, IReadOnlyList<PInk>? Ink = null) : PrintDoc;

	/// <summary>An entry in the printed table of contents (notebook, section or page; ContentsNode
	/// does not enforce any nesting order among them).</summary>
	public sealed record ContentsNode(ContentsKind Kind, string Id, string Title, string Icon, IReadOnlyList<ContentsNode> Children);

	/// <summary>The printed contents page: a tree of contents entries.</summary>
	public sealed record PrintContentsDoc(ContentsNode Root) : PrintDoc;
}
