namespace Jalrivio.Windows.Data;

/// <summary>How well a title matches what was typed: lower is better, below zero is no match.</summary>
public static class TextRank
{
    /// <summary>
    /// 0 for an empty query or a title starting with it, 1 when a later word starts with it, 2 for
    /// a match inside a word, 3 when its letters appear in order; -1 otherwise. Case is ignored.
    /// </summary>
    public static int Score(string query, string text)
    {
        var q = (query ?? "").Trim().ToLowerInvariant();
        var t = (text ?? "").ToLowerInvariant();
        if (q.Length == 0) return 0;
        var i = t.IndexOf(q, StringComparison.Ordinal);
        if (i == 0) return 0;
        if (i > 0)
        {
            for (; i > 0; i = t.IndexOf(q, i + 1, StringComparison.Ordinal))
                if (!char.IsLetterOrDigit(t[i - 1])) return 1;
            return 2;
        }
        var k = 0;
        foreach (var c in t)
            if (k < q.Length && c == q[k]) k++;
        return k == q.Length ? 3 : -1;
    }
}
