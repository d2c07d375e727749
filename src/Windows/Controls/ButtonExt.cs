using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;

namespace Jalrivio.Windows.Controls;

internal static class ButtonExt
{
    /// <summary>Clicks the button as a person would (through its automation peer), so Click runs.</summary>
    public static void RaiseClick(this Button button)
    {
        if (!button.IsEnabled) return;
        new ButtonAutomationPeer(button).Invoke();
    }
}
