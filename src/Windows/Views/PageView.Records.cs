/*
 * Adds private nested record types to the partial PageView class.
 */
using Jalrivio.Windows.Controls;

namespace Jalrivio.Windows.Views;

internal sealed partial class PageView : ThemedControl
{
    private sealed partial record Target;

    /// <summary>
    /// Equality compares both BoxId and Html.
    /// </summary>
    private readonly record struct Pick(string BoxId, string Html);
}
