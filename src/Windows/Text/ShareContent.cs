namespace Jalrivio.Windows.Text;

/// <summary>
/// What a shared item turns into: the one line for quick add, a title and paragraphs for a note,
/// and the address it carried.
/// </summary>
public sealed record ShareContent(string QuickAdd, string? Title, IReadOnlyList<string> Paragraphs, string Url);
