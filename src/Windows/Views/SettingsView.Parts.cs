using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Views;

// State and small pieces the settings parts share.
internal sealed partial class SettingsView
{
    /// <summary>The quiet-hours windows last confirmed by the server, one per workspace.</summary>
    private IReadOnlyList<QuietWindow> _extras = [];

    /// <summary>The line under the quiet-hours rows that says how the last save went.</summary>
    private readonly TextBlock _extrasNotice = new() { FontSize = 12.5, TextWrapping = TextWrapping.Wrap };

    /// <summary>A thin rule between two rows of a card.</summary>
    private FrameworkElement Divider() => Ui.HLine(B("Border")).With(h => h.Margin = new Thickness(0, 4, 0, 4));

    /// <summary>A titled row with an optional hint over its control.</summary>
    private StackPanel Row(string title, string? hint, UIElement control, string? hintId = null) =>
        NsRow(title, hint ?? "", hintId, control);
}
