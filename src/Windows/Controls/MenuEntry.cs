using System.Linq;
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Windows.System;
namespace Jalrivio.Windows.Controls;

/// <summary>The popup menu opened by the feeder, the root-click and table context menus (as the web's
/// <c>DropdownMenu.jsx</c>): a native-feeling menu, with a grey rounded rail rather than a main slice.
/// A row can be:
/// <list type="bullet">
/// <item><description>a <b>tinted tile</b> like the mockup's rail: the row picks up a colour wash and an
/// icon on a tinted square (outlined on long hover), the ink tinting to match.</description></item>
/// <item><description>the <b>disabled</b> row: nothing there, greyed and unclickable, a hover
/// "Disabled for active filters" pill above it.</description></item>
/// <item><description>the <b>docked</b> row: Lock / Done / New record above a thin rail, distinct from
/// the hover hint, clickable.</description></item></list>
/// </summary>
internal sealed record MenuEntry(string Text, string? Icon = null, Action? Click = null, bool Danger = false,
    string? Hint = null, bool Separator = false, string? TileColor = null, bool Check = false, bool Lock = false,
    bool Heading = false, Func<Func<string, Brush>, Action, UIElement>? Custom = null, double CustomHeight = 0,
    string? Id = null,
    string? DragId = null, Action<string, bool>? DropOn = null,
    int Indent = 0, bool Partial = false)
{
    /// <summary>A heading: a small muted label that starts a list group; not clickable.</summary>
    public static MenuEntry Label(string text) => new(text, null, null, false, null, false, null, false, false, true);
    /// <summary>A custom "block" row of its own height (the nudge panel), no hover band.</summary>
    public static MenuEntry Block(Func<Func<string, Brush>, Action, UIElement> build, double height) => new("", null, null, false, null, false, null, false, false, false, build, height);
    /// <summary>
    /// A separator row has empty text and no click, and is 13 high by the Height rule below.
    /// </summary>
    public static MenuEntry Sep() => new("", null, null, false, null, true);

    /// <summary>The colour swatches as a menu block: the tints the app can actually draw at a node, one
    /// tap recolours the card or table node. The same palette the node style sheet paints.</summary>
    public static MenuEntry Colours(string? current, Action<string> pick) =>
        Block((b, close) =>
        {
            // The row is 22 high plus 7 above and 7 below, giving 36, which is the block height
            // passed to Block. Change both together.
            var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4, Margin = new Thickness(6, 7, 6, 7), Height = 22 };
            AutomationProperties.SetAutomationId(row, "menu-colours");
            AutomationProperties.SetName(row, "Colour");
            foreach (var (hex, name) in Data.ShellRules.TreeColours)
            {
                var selected = Data.ShellRules.SameColour(hex, current);
                // A 20-pixel dot sits inside a 22-pixel button whose corner radius of 11 is half
                // its side. The hit and focus area is therefore a circle one pixel wider than the
                // dot.
                var sw = new Grid { Width = 20, Height = 20 };
                sw.Children.Add(new Microsoft.UI.Xaml.Shapes.Ellipse { Fill = Ui.Hex(hex) });
                // The check glyph on the selected swatch colours its own surface (white on any tint,
                // always readable) rather than the theme ink.
                if (selected)
                    sw.Children.Add(new Icon("check", 12, new SolidColorBrush(Colors.White)) { HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center });
                // A bare Border with a PointerPressed handler is out of reach of the accessibility tree
                // and the keyboard, so a focusable ghost Button around the swatch carries the tap,
                // Enter/Space and the colour name for the reader.
                var btn = new Button { Style = Ui.Style("GhostButtonStyle"), Width = 22, Height = 22, Padding = new Thickness(0), CornerRadius = new CornerRadius(11), Content = sw };
                // The leading # is trimmed, so "#FF0000" yields the id "colour-FF0000".
                AutomationProperties.SetAutomationId(btn, "colour-" + hex.TrimStart('#'));
                // The selected state goes into the spoken name, because the check glyph is visual
                // only.
                AutomationProperties.SetName(btn, name + (selected ? " (selected)" : ""));
                var capturedHex = hex;
                // The menu is dismissed first, then the colour is applied.
                btn.Click += (_, _) => { close(); pick(capturedHex); };
                row.Children.Add(btn);
            }
            return row;
        }, 36);

    /// <summary>
    /// Separator takes precedence over Custom, and Custom over Heading. For example, two plain
    /// rows, a heading and a separator take 32 + 32 + 24 + 13 = 101.
    /// </summary>
    internal double Height => Separator ? 13 : Custom is not null ? CustomHeight : (Heading ? 24 : 32);
}
