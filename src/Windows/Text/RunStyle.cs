using Jalrivio.Native;

namespace Jalrivio.Windows.Text;

/// <summary>
/// Character-level formatting resolved from the marks that cover a run of text. The declarative
/// RUI text node renders per run, so this is what carries bold/italic/color/link/code styling to
/// the screen.
/// </summary>
public sealed record RunStyle
{
    public static readonly RunStyle Plain = new();

    public bool Bold { get; init; }
    public bool Italic { get; init; }
    public bool Underline { get; init; }
    public bool Strike { get; init; }
    public bool Code { get; init; }
    public string? Href { get; init; }
    public string? Color { get; init; }
    public bool Highlighted { get; init; }
    public string? Highlight { get; init; }
    public bool Comment { get; init; }

    /// <summary>
    /// Applies marks in order, so a later Link, TextColor or Highlight mark overwrites an earlier
    /// one's value. No marks yields Plain.
    /// </summary>
    public static RunStyle Of(System.Collections.Generic.IEnumerable<ViewMark> marks)
    {
        var style = Plain;
        foreach (var mark in marks)
        {
            // Kinds not listed leave the style unchanged. A link without a value still gets a
            // non-null empty Href.
            style = mark.Kind switch
            {
                ViewMarkKind.Bold => style with { Bold = true },
                ViewMarkKind.Italic => style with { Italic = true },
                ViewMarkKind.Underline => style with { Underline = true },
                ViewMarkKind.Strike => style with { Strike = true },
                ViewMarkKind.Code => style with { Code = true },
                ViewMarkKind.Link => style with { Href = mark.Value ?? "" },
                ViewMarkKind.TextColor => style with { Color = mark.Value },
                ViewMarkKind.Highlight => style with { Highlighted = true, Highlight = mark.Value },
                ViewMarkKind.Comment => style with { Comment = true },
                _ => style,
            };
        }
        return style;
    }
}
