using System.Text;

namespace Jalrivio.Windows.Text;

/// <summary>
/// Bringing a Markdown file into a canvas page: reading its text, where the next imported content
/// starts, and whether it may name the page.
/// </summary>
internal static class MarkdownImportRules
{
    /// <summary>What the file picker offers, and what the drop target takes.</summary>
    public static readonly string[] Extensions = [".md", ".markdown", ".txt"];

    /// <summary>UTF-8, with a leading byte-order mark taken off — left in, it would become a stray
    /// character at the start of the page.</summary>
    public static string Decode(byte[] bytes)
    {
        // GetString keeps a leading byte-order mark as U+FEFF instead of removing it, so the check
        // below does that. Invalid bytes turn into U+FFFD instead of throwing.
        var text = new UTF8Encoding(false).GetString(bytes);
        return text.Length > 0 && text[0] == '\uFEFF' ? text[1..] : text;
    }

    /// <summary>
    /// Where the next import starts: clear of the lowest box already on the page, or at 0 on a page
    /// with no boxes at all.
    /// </summary>
    public static double NextY(IEnumerable<(double Y, double H)> boxes)
    {
        // NaN stands for "no box seen yet". Starting at 0 would misplace imports on a page whose
        // boxes all sit above 0.
        double bottom = double.NaN;
        foreach (var (y, h) in boxes)
        {
            // A negative height counts as 0, so the box's bottom is never above its top.
            var b = y + Math.Max(0, h);
            if (double.IsNaN(bottom) || b > bottom) bottom = b;
        }
        // Leaves a 24-unit gap, rounded. A box at y 100 with height 50.4 puts the next import at
        // 174.
        return double.IsNaN(bottom) ? 0 : Math.Round(bottom + 24);
    }

    public const string NothingToImport = "That file has no text to import";
    public const string NeedsCanvas = "Markdown can only be imported into a canvas page";

    /// <summary>The first file may title an untitled page; every later one only adds to the page.</summary>
    public static bool NamesPage(int index, string? currentTitle) =>
        index == 0 && (string.IsNullOrWhiteSpace(currentTitle) || currentTitle.Trim() == "Untitled");

    /// <summary>"Imported foo.md" — one summary for the whole import.</summary>
    public static string Imported(string fileName) => "Imported " + fileName;
}

/// <summary>What a Markdown import produced: the page title and the box it landed in.</summary>
public sealed record MarkdownImportResult(string Title, string BoxId);
