using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;

namespace Jalrivio.Windows.Controls;

/// <summary>A plain borderless button named by a text: callers put any content in it.</summary>
internal sealed class TextButton : Button
{
    public TextButton(string text)
    {
        Style = Ui.Style("GhostButtonStyle");
        Content = text;
        AutomationProperties.SetName(this, text);
    }
}
