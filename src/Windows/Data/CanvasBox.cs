using System.Collections.Generic;

namespace Jalrivio.Windows.Data;

/// <summary>One canvas box: position + blocks.</summary>
public sealed record CanvasBox(double X, double Y, double Width, bool Wide,
    IReadOnlyList<BoxBlock> Blocks, string? Field = null, string? Id = null, double Z = 0);
