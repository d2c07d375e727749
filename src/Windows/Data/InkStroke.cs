namespace Jalrivio.Windows.Data;

/// <summary>One pen stroke.</summary>
public sealed record InkStroke(string Id, bool Highlighter, uint Color, float[] Ops,
    float MaxX, float MaxY, float MinX = 0, float MinY = 0);
