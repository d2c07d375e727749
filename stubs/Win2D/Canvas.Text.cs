// Stands in for Win2D's Microsoft.Graphics.Canvas.Text off Windows (package Microsoft.Graphics.Win2D).
// Only the members the app calls. A layout measures nothing: its bounds are empty.
using System.Numerics;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Text;

namespace Microsoft.Graphics.Canvas.Text;

public enum CanvasHorizontalAlignment { Left, Right, Center, Justified }
public enum CanvasVerticalAlignment { Top, Bottom, Center }
public enum CanvasWordWrapping { Wrap, NoWrap, EmergencyBreak, WholeWord, Character }
public enum CanvasTextTrimmingGranularity { None, Character, Word }
public enum CanvasLineSpacingMode { Default, Uniform, Proportional }
[Flags] public enum CanvasDrawTextOptions { Default = 0, NoPixelSnap = 1, Clip = 2, EnableColorFont = 4 }

public sealed class CanvasTextFormat : IDisposable
{
    public string FontFamily { get; set; } = "Segoe UI";
    public float FontSize { get; set; } = 20;
    public FontWeight FontWeight { get; set; }
    public FontStyle FontStyle { get; set; }
    public CanvasWordWrapping WordWrapping { get; set; }
    public CanvasHorizontalAlignment HorizontalAlignment { get; set; }
    public CanvasVerticalAlignment VerticalAlignment { get; set; }
    public float LineSpacing { get; set; }
    public float LineSpacingBaseline { get; set; }
    public CanvasLineSpacingMode LineSpacingMode { get; set; }
    public CanvasTextTrimmingGranularity TrimmingGranularity { get; set; }
    public CanvasDrawTextOptions Options { get; set; }

    /// <summary>
    /// Gives no families here, where Win2D lists the font families installed on the system.
    /// </summary>
    public static string[] GetSystemFontFamilies() => [];
    public void Dispose() { }
}

public struct CanvasTextLayoutRegion
{
    public int CharacterIndex;
    public int CharacterCount;
    public Rect LayoutBounds;
}

public struct CanvasLineMetrics
{
    public int CharacterCount;
    public int TrailingWhitespaceCount;
    public float Height;
    public float Baseline;
}

public sealed class CanvasTextLayout : IDisposable
{
    public CanvasTextLayout(ICanvasResourceCreator resourceCreator, string textString, CanvasTextFormat textFormat, float requestedWidth, float requestedHeight)
    {
        Text = textString;
        RequestedSize = new Size(requestedWidth, requestedHeight);
    }

    string Text { get; }
    public Size RequestedSize { get; set; }
    public Rect LayoutBounds => default;
    /// <summary>
    /// No entries here, where Win2D gives one metrics entry for each laid-out line.
    /// </summary>
    public CanvasLineMetrics[] LineMetrics => [];

    public Vector2 GetCaretPosition(int characterIndex, bool trailingSideOfCharacter) => default;
    public CanvasTextLayoutRegion[] GetCharacterRegions(int characterIndex, int characterCount) => [];
    /// <summary>
    /// Always a miss with an empty region here, where Win2D returns true when the point falls on
    /// the laid-out text.
    /// </summary>
    public bool HitTest(float x, float y, out CanvasTextLayoutRegion textLayoutRegion)
    {
        textLayoutRegion = default;
        return false;
    }

    public void SetColor(int characterIndex, int characterCount, Color color) { }
    public void SetFontFamily(int characterIndex, int characterCount, string fontFamily) { }
    public void SetFontSize(int characterIndex, int characterCount, float fontSize) { }
    public void SetFontStyle(int characterIndex, int characterCount, FontStyle fontStyle) { }
    public void SetFontWeight(int characterIndex, int characterCount, FontWeight fontWeight) { }
    public void SetStrikethrough(int characterIndex, int characterCount, bool hasStrikethrough) { }
    public void SetUnderline(int characterIndex, int characterCount, bool hasUnderline) { }
    public void SetCharacterSpacing(int characterIndex, int characterCount, float leadingSpacing, float trailingSpacing, float minimumAdvance) { }

    public void Dispose() { }
}
