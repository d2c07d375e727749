namespace Jalrivio.Windows.Data;

/// <summary>One inline run of a block.</summary>
public sealed record TextSpan(string Text, bool Bold = false, bool Italic = false,
    bool Underline = false, bool Strike = false, bool Code = false,
    string? Href = null, string? ColorHex = null, string? HighlightHex = null);
