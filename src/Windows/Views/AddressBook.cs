using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Jalrivio.Windows.Controls;

namespace Jalrivio.Windows.Views;

/// <summary>A workspace's address: its text split into lines, and the lines as a small block.</summary>
internal static class AddressBook
{
    /// <summary>The non-blank lines of an address, trimmed; none for a null or blank text.</summary>
    public static IReadOnlyList<string> ReadLines(string? text) =>
        (text ?? "").Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToList();

    /// <summary>
    /// The lines one under another, or a muted "No address" when there are none. The source has
    /// no member that saves an address, so the block only shows it, for admins too.
    /// </summary>
    public static FrameworkElement ViewOf(ShellHost host, IReadOnlyList<string> lines, bool admin, bool compact)
    {
        Microsoft.UI.Xaml.Media.Brush B(string k) => ThemeBrushes.Get(k, host.Overlay);
        var block = new StackPanel { Spacing = compact ? 0 : 2 };
        if (lines.Count == 0) block.Children.Add(Ui.Text("No address", 13, B("TextMuted")));
        foreach (var line in lines) block.Children.Add(Ui.Text(line, 13, B("Text")));
        AutomationProperties.SetName(block, lines.Count == 0 ? "No address" : string.Join(", ", lines));
        return block;
    }
}
