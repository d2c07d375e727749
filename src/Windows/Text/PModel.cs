/*
 * Immutable records model text as blocks; each block has an indent, text blocks hold spans with
 * optional marker and check state, and quotes, callouts and table cells nest further blocks.
 */
using System.Collections.Generic;
using System.Linq;

namespace Jalrivio.Windows.Text;

public abstract record PBlock
{
    public int Indent { get; init; }
}
public sealed record PText(PKind Kind, IReadOnlyList<PSpan> Spans) : PBlock
{
    public string? Marker { get; init; }
    public bool? Check { get; init; }
    public bool Summary { get; init; }
    /// <summary>
    /// Joins span texts in order on each read, giving an empty string when there are no spans.
    /// </summary>
    public string Plain => string.Concat(Spans.Select(s => s.Text));
}
public sealed record PTask(string Title, bool Done, string? Meta, bool Missing = false) : PBlock;
public sealed record PCode(string Text) : PBlock;
public sealed record PRule() : PBlock;
public sealed record PImage(string Src, string? Alt, double Width, double Height) : PBlock;
public sealed record PFile(string Name) : PBlock;
public sealed record PQuote(IReadOnlyList<PBlock> Blocks) : PBlock;
public sealed record PCallout(string Emoji, IReadOnlyList<PBlock> Blocks) : PBlock;

/// <summary>
/// Not itself a block; each span defaults to one.
/// </summary>
public sealed record PCell(IReadOnlyList<PBlock> Blocks, bool Header, int ColSpan = 1, int RowSpan = 1);
