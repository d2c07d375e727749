using System.IO;
using System.Linq;

namespace Jalrivio.Windows.Text;

internal static class PrintRules
{
    /// <summary>How a flow-width block scales onto the paper: the single uniform factor
    /// (capped at 1 — never enlarge) and the page count the scaled height needs.</summary>
    public static (double Scale, int Pages) Layout(
        double contentW, double contentH, double pageW, double pageH)
    {
        const double eps = 1e-6;
        // Any non-positive dimension means no scaling and one page.
        if (contentW <= 0 || contentH <= 0 || pageW <= 0 || pageH <= 0) return (1, 1);
        var scale = Math.Min(1.0, pageW / contentW);
        // The epsilon stops float error from adding a page on an exact fit, so 2.0000000001 pages
        // counts as 2. For content 1000×3000 on an 800×1100 page, the scale is 0.8 and 2400/1100 ≈
        // 2.18 rounds up to 3 pages.
        var pages = (int)Math.Ceiling(contentH * scale / pageH - eps);
        // At least one page, even when the ratio falls below the epsilon.
        return (scale, Math.Max(1, pages));
    }

    /// <summary>The job's display name from the title ("Jalrivio page" when untitled),
    /// with file-invalid characters replaced and capped at 80 characters.</summary>
    public static string JobName(string? title)
    {
        var raw = string.IsNullOrWhiteSpace(title) ? "Jalrivio page" : title!;
        // Each invalid file-name character becomes a space before trimming. A name made only of
        // such characters falls back to the default.
        var name = new string(raw.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? ' ' : c).ToArray()).Trim();
        // The name is trimmed again after the 80-character cut so it doesn't end in a space.
        return name.Length == 0 ? "Jalrivio page" : name.Length <= 80 ? name : name[..80].Trim();
    }
}
