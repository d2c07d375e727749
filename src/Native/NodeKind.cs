/*
 * Node kinds are nested records deriving from NodeKind, so a kind is told apart by its runtime
 * type, for example through pattern matching, and one kind carries data: the original name of an
 * unrecognised kind.
 */
namespace Jalrivio.Native;

/// <summary>
/// Discriminator for the kinds of nodes in a rendered document.
/// </summary>
public record NodeKind
{
    /// <summary>
    /// These kinds hold no fields, so record equality compares only runtime type: two Text
    /// instances are equal, while Text and Paragraph are not.
    /// </summary>
    public record Text           : NodeKind;
    public record Paragraph      : NodeKind;
    public record Heading        : NodeKind;
    public record Blockquote     : NodeKind;
    public record CodeBlock      : NodeKind;
    public record HorizontalRule : NodeKind;
    public record HardBreak      : NodeKind;

    public record BulletList : NodeKind;
    public record OrderedList : NodeKind;
    public record ListItem    : NodeKind;

    public record TaskList : NodeKind;
    public record TaskItem : NodeKind;

    public record TaskRef : NodeKind;

    public record Callout        : NodeKind;
    public record Details        : NodeKind;
    public record DetailsSummary : NodeKind;
    public record DetailsContent : NodeKind;

    /// <summary>
    /// Table structure is expressed purely by kind; nothing here links a row to its cells.
    /// </summary>
    public record Table    : NodeKind;
    public record TableRow : NodeKind;
    public record TableCell : NodeKind;
    public record TableHeader : NodeKind;

    public record Image         : NodeKind;
    public record FileAttachment : NodeKind;

    public record Mention  : NodeKind;
    public record PageLink : NodeKind;

    /// <summary>A kind that is not recognised, carrying its original name.</summary>
    public record Unknown(string Name) : NodeKind;
}
