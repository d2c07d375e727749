namespace Jalrivio.Windows.Text;

/// <summary>
/// What arrives when something is shared to the app: its text, address and title, kept apart.
/// </summary>
public sealed record SharedItem(string? Text, string? Url, string? Title);
