using System.Globalization;
using System.Text;

namespace Jalrivio.Windows.Text;

/// <summary>
/// One paginated page as a JPEG at its own pixel size. Holding the JPEG bytes rather than the
/// image keeps this value object free of WinUI.
/// </summary>
public sealed record PdfSheet(byte[] Jpeg, int PixelWidth, int PixelHeight);

/// <summary>
/// A PDF assembled by hand: each page is an image object with /Filter /DCTDecode holding the
/// JPEG stream untouched, a content stream that paints that image over the whole page, the
/// usual catalog/pages/page tree, and a trailer whose offsets are real.
/// </summary>
public static class PdfWriter
{
    /// ISO A4 and US Letter, in points (1/72 inch).
    public const double A4Width = 595.28, A4Height = 841.89;
    public const double LetterWidth = 612, LetterHeight = 792;

    /// Build the file. Each sheet becomes its own page, in order; a one-sheet note is a one-page PDF.
    public static byte[] Build(string title, IReadOnlyList<PdfSheet> sheets, double pageWidth, double pageHeight)
    {
        using var ms = new MemoryStream();
        // Latin1 writes one byte per char, so string lengths equal byte counts. The content
        // /Length and the xref offsets rely on that.
        void Ascii(string s) { var b = Encoding.Latin1.GetBytes(s); ms.Write(b, 0, b.Length); }
        var inv = CultureInfo.InvariantCulture;
        var offsets = new List<long>();
        Ascii("%PDF-1.4\n%\u00e2\u00e3\u00cf\u00d3\n"); // the binary comment marks the file binary to transports
        // The offset is taken before the header. Entry n-1 belongs to object n only because
        // objects are written in ascending order from 1.
        void Obj(int n) { offsets.Add(ms.Position); Ascii($"{n} 0 obj\n"); }

        Obj(1); Ascii("<< /Type /Catalog /Pages 2 0 R >>\nendobj\n");
        // Page i is object 4+3i, its content stream +1 and its image +2, so two sheets give pages
        // 4 and 7 with images 6 and 9. No sheets gives an empty Kids and Count 0.
        var kids = string.Join(" ", Enumerable.Range(0, sheets.Count).Select(i => $"{4 + i * 3} 0 R"));
        Obj(2); Ascii($"<< /Type /Pages /Kids [{kids}] /Count {sheets.Count} >>\nendobj\n");
        Obj(3); Ascii($"<< /Title <{Utf16Hex(title)}> /Producer <{Utf16Hex("Jalrivio")}> >>\nendobj\n");

        for (int i = 0; i < sheets.Count; i++)
        {
            int page = 4 + i * 3, content = page + 1, image = page + 2;
            // Invariant culture keeps a point, not a comma, as the decimal mark; 595.28 stays
            // "595.28".
            var w = pageWidth.ToString("0.##", inv); var h = pageHeight.ToString("0.##", inv);
            Obj(page);
            Ascii($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {w} {h}] /Resources << /XObject << /Im0 {image} 0 R >> >> /Contents {content} 0 R >>\nendobj\n");
            // The cm matrix scales the unit image square to the full page, so the picture fills
            // the page whatever its pixel aspect.
            var draw = $"q {w} 0 0 {h} 0 0 cm /Im0 Do Q";
            Obj(content); Ascii($"<< /Length {draw.Length} >>\nstream\n{draw}\nendstream\nendobj\n");
            var sheet = sheets[i];
            Obj(image);
            Ascii($"<< /Type /XObject /Subtype /Image /Width {sheet.PixelWidth} /Height {sheet.PixelHeight} /ColorSpace /DeviceRGB /BitsPerComponent 8 /Filter /DCTDecode /Length {sheet.Jpeg.Length} >>\nstream\n");
            ms.Write(sheet.Jpeg, 0, sheet.Jpeg.Length);
            // The newline before endstream is outside /Length.
            Ascii("\nendstream\nendobj\n");
        }

        var xref = ms.Position;
        // Each xref entry is exactly 20 bytes, and entry 0 heads the free list, which is why Size
        // is offsets.Count + 1.
        Ascii($"xref\n0 {offsets.Count + 1}\n0000000000 65535 f \n");
        foreach (var o in offsets) Ascii(o.ToString("D10", inv) + " 00000 n \n");
        Ascii($"trailer\n<< /Size {offsets.Count + 1} /Root 1 0 R /Info 3 0 R >>\nstartxref\n{xref}\n%%EOF\n");
        return ms.ToArray();
    }

    /// PDF text strings are byte strings (UTF-16BE behind a BOM); hex sidesteps escaping every
    /// delimiter a note title can carry.
    static string Utf16Hex(string s) => "FEFF" + Convert.ToHexString(Encoding.BigEndianUnicode.GetBytes(s ?? ""));

    public static (double Width, double Height) PaperFor(bool metric) => metric ? (A4Width, A4Height) : (LetterWidth, LetterHeight);
}
