/*
 * Gathers a code block's text from per-line spans: it widens from the chosen line to its
 * neighbours with the same kind and id, slices each span out of the text and joins them with
 * newlines.
 */
namespace Jalrivio.Windows.Text;

/// <summary>Code-block copy collection: the whole contiguous same-block run of the right-clicked line
/// joined by newlines, clipped to the text.</summary>
internal static class CodeCopyRules
{
    public static string CodeBlockText(IReadOnlyList<(uint Id, string Kind, uint Start, uint Len)> lines,
        string text, int line)
    {
        // An out-of-range or non-code line gives an empty string.
        if (line < 0 || line >= lines.Count || lines[line].Kind != "codeBlock") return "";
        var id = lines[line].Id;
        var first = line;
        while (first > 0 && lines[first - 1].Kind == "codeBlock" && lines[first - 1].Id == id) first--;
        var last = line;
        while (last + 1 < lines.Count && lines[last + 1].Kind == "codeBlock" && lines[last + 1].Id == id) last++;
        var parts = new List<string>();
        for (var i = first; i <= last; i++)
        {
            var (_, _, start, len) = lines[i];
            // A span starting past the text's end is skipped. The length is clipped to what
            // remains: start 8 and length 10 on 12 characters take 4.
            if (start > (uint)text.Length) continue;
            parts.Add(text.Substring((int)start, (int)Math.Min((long)len, text.Length - start)));
        }
        return string.Join("\n", parts);
    }
}
