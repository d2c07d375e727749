using Jalrivio.Native;

namespace Jalrivio.Windows.Data;

/// <summary>Turns what the core says a page holds into drawable boxes.</summary>
internal static class PageBoxes
{
    /// <summary>Width in points of the single column of a document page.</summary>
    public const double DocumentWidth = 686;

    public static IReadOnlyList<CanvasBox> Of(PageInfo info, ContentMapper mapper)
    {
        // Content with no BoxId is the page's loose content. Only the first such entry is used.
        var loose = info.Content.FirstOrDefault(c => c.BoxId is null)?.Nodes
                    ?? Array.Empty<ContentNode>();
        if (info.Kind != Jalrivio.Native.PageKind.Canvas)
        {
            // A document page is one full-width column of loose content, and its boxes are
            // ignored.
            return new[] { new CanvasBox(0, 0, DocumentWidth, true, mapper.Blocks(loose), Field: "default") };
        }
        var list = new List<CanvasBox>();
        // On a canvas, loose content whose text is all whitespace adds no column.
        if (HasContent(loose))
        {
            // Sit it behind every box on the page, whatever order its boxes came in.
            var z = info.Boxes.Length == 0 ? 0 : info.Boxes.Min(b => b.Z) - 1;
            list.Add(new CanvasBox(0, 0, DocumentWidth, true, mapper.Blocks(loose), Field: "default", Z: z));
        }
        foreach (var b in info.Boxes)
        {
            // A box with no content entry gets an empty block list.
            var nodes = info.Content.FirstOrDefault(c => c.BoxId == b.Id)?.Nodes ?? Array.Empty<ContentNode>();
            list.Add(new CanvasBox(b.X, b.Y, b.W, b.Wide, mapper.Blocks(nodes), "box:" + b.Id, b.Id, b.Z));
        }
        return list;
    }

    /// <summary>
    /// A paragraph counts only if a child is non-text or has a non-blank run. Any other node kind
    /// always counts.
    /// </summary>
    public static bool HasContent(IEnumerable<ContentNode> nodes) => nodes.Any(n => n.Kind switch
    {
        NodeKind.Paragraph => n.Children.Any(c => c.Kind is not NodeKind.Text || c.Runs.Any(r => r.Text.Trim().Length > 0)),
        NodeKind.Text => n.Runs.Any(r => r.Text.Trim().Length > 0),
        _ => true,
    });
}
