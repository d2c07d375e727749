namespace Jalrivio.Windows.Text;

/// <summary>One named spelling.</summary>
public sealed record SpellEntry(string Kind, string Text, string? Id);
