using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

namespace Jalrivio.Windows.Data;

/// <summary>
/// The colours for one theme. AccentChoice holds one set for light and one for dark.
/// </summary>
public sealed record AccentSet(uint Accent, uint Hover, uint Solid, uint SolidHover, uint Inverse);

/// <summary>One nameable colour and what it looks like per theme.</summary>
public sealed record AccentChoice(string Key, string Label, uint Swatch, AccentSet Light, AccentSet Dark);
