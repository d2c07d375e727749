using Microsoft.UI.Xaml.Controls;
using System;
using Windows.Foundation;
using Windows.System;

namespace Jalrivio.Windows.Controls;

internal sealed partial class BoxTextView : UserControl
{
    /// <summary>A hit area on a table column edge, with the column's current geometry.</summary>
    sealed record ColEdge(Rect Hit, int Table, int Col, double Left, double Width, int CellLine);

    /// <summary>An in-progress column resize drag.</summary>
    sealed record ColDrag(int Table, int Col, double Width, double StartX, double StartWidth, int CellLine);

    /// <summary>Opens a link address with the system handler when it is openable.</summary>
    static async void OpenAddress(string href)
    {
        if (Openable(href) is not { } uri) return;
        // An exception escaping this async void method would be rethrown on the UI context, so
        // launch failures are swallowed here.
        try
        {
            // A false result, meaning nothing was launched, is ignored as well.
            await Launcher.LaunchUriAsync(uri);
        }
        catch
        {
        }
    }
}
