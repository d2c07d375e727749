/*
 * Immutable record of a drop's source, optional neighbours, spot, coordinates and hint.
 */
namespace Jalrivio.Windows.Controls;

internal sealed record LineDropTarget(uint From, uint? Above, uint? Below, uint Spot, double X, double Y, string Hint);
