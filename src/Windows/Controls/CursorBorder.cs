using Microsoft.UI.Input;

namespace Jalrivio.Windows.Controls;

/// <summary>A grid whose only purpose is to show the given pointer cursor over it.</summary>
internal sealed class CursorBorder : Microsoft.UI.Xaml.Controls.Grid
{
    public CursorBorder(InputSystemCursorShape shape) { ProtectedCursor = InputSystemCursor.Create(shape); }
}
