namespace Jalrivio.Windows.Text;

/// <summary>A line's type metrics: font size, line pitch, weight, letter tracking (em) and whether it is monospaced.</summary>
public sealed record LineMetrics(double Size, double Pitch, int Weight, double Tracking, bool Mono);

/// <summary>A line's indents: where its text starts, what it keeps free on the right, and its padding above and below.</summary>
public sealed record LineIndent(double TextX, double RightInset, double TopPad, double BottomPad);
