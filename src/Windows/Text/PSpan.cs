namespace Jalrivio.Windows.Text;

/// <summary>A run of text with its inline marks, link and colors.</summary>
public sealed record PSpan(string Text, bool Bold = false, bool Italic = false, bool Underline = false, bool Strike = false,
    bool Code = false, string? Href = null, string? Color = null, string? Highlight = null);
