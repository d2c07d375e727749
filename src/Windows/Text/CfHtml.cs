using System;
using System.Globalization;
using System.Text;

namespace Jalrivio.Windows.Text;

/// <summary>
/// Clipboard HTML, both directions — Windows' "HTML Format" (CF_HTML), UTF-8 throughout.
/// Create frames a fragment; Fragment extracts it with a fallback chain:
/// StartFragment/EndFragment byte offsets, comment markers, the <html tag, the raw payload.
/// </summary>
public static class CfHtml
{
    private const string StartMark = "<!--StartFragment-->";
    private const string EndMark = "<!--EndFragment-->";

    /// Frames a fragment as CF_HTML: a fixed-width header of UTF-8 byte offsets, then the
    /// fragment inside html/body and the fragment markers.
    public static string Create(string fragment)
    {
        var prefix = "<html><body>\r\n" + StartMark;
        var suffix = EndMark + "\r\n</body></html>";
        const string template = "Version:1.0\r\nStartHTML:{0:D10}\r\nEndHTML:{1:D10}\r\nStartFragment:{2:D10}\r\nEndFragment:{3:D10}\r\n";
        // Formatting zeros gives the header's final length, because D10 always yields ten digits
        // and the header is ASCII, so chars equal bytes. It comes to 105; the 34-byte prefix then
        // puts StartFragment at 139.
        var header = string.Format(CultureInfo.InvariantCulture, template, 0, 0, 0, 0).Length;
        var prefixB = Encoding.UTF8.GetByteCount(prefix);
        // Offsets are UTF-8 byte counts, not string lengths, so non-ASCII text in the fragment
        // moves every later offset.
        var fragmentB = Encoding.UTF8.GetByteCount(fragment);
        var suffixB = Encoding.UTF8.GetByteCount(suffix);
        var startFragment = header + prefixB;
        var endFragment = startFragment + fragmentB;
        var endHtml = endFragment + suffixB;
        return string.Format(CultureInfo.InvariantCulture, template, header, endHtml, startFragment, endFragment)
            + prefix + fragment + suffix;
    }

    /// The fragment of a CF_HTML payload; an empty string for null or empty input.
    public static string Fragment(string cf)
    {
        if (string.IsNullOrEmpty(cf))
            return "";

        // Byte offsets over the UTF-8 bytes first.
        if (cf.IndexOf("StartFragment:", StringComparison.Ordinal) is >= 0)
        {
            var bytes = Encoding.UTF8.GetBytes(cf);
            var from = Header(cf, "StartFragment:");
            var to = Header(cf, "EndFragment:");
            // Header gives -1 for a missing name or missing digits, which fails this check and
            // falls through to the markers.
            if (from >= 0 && to >= from && to <= bytes.Length)
                return Encoding.UTF8.GetString(bytes, from, to - from);
        }

        // Markers next, then the <html tag, then the raw payload.
        var start = cf.IndexOf(StartMark, StringComparison.Ordinal);
        var end = cf.IndexOf(EndMark, StringComparison.Ordinal);
        // These are char indices into the string, not byte offsets.
        if (start >= 0 && end > start)
            return cf[(start + StartMark.Length)..end];

        var htmlTag = cf.IndexOf("<html", StringComparison.OrdinalIgnoreCase);
        return htmlTag >= 0 ? cf[htmlTag..] : cf;
    }

    private static int Header(string cf, string name)
    {
        var value = cf.IndexOf(name, StringComparison.Ordinal);
        if (value < 0)
            return -1;
        var start = value + name.Length;
        var end = start;
        while (end < cf.Length && char.IsDigit(cf[end]))
            end++;
        return int.TryParse(cf.AsSpan(start, end - start), NumberStyles.None, CultureInfo.InvariantCulture, out var n) ? n : -1;
    }
}
