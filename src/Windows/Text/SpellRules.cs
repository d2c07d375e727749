/*
 * Finds the words in a text that should be spell-checked. It skips address-like tokens, words with
 * digits or underscores, single letters, all-caps words and caller-given ranges. It also builds
 * the suggestion menu, matches a suggestion's case to the word, and lists the languages to check
 * in.
 */
namespace Jalrivio.Windows.Text;

public static class SpellRules
{
    public const int MaxSuggestions = 5;
    public const int MaxCache = 20_000;

    public readonly record struct Word(int Start, int Len)
    {
        public int End => Start + Len;
    }

    // Letters, digits and underscores. An apostrophe joins a word only when another
    // word character follows it, so a leading or trailing one is punctuation.
    private static bool Inner(char c) => char.IsLetter(c) || char.IsDigit(c) || c == '_';

    private static bool Apos(char c) => c == '\'' || c == '\u2019';

    public static List<Word> Words(string text, IReadOnlyList<(int s, int e)>? skip)
    {
        var result = new List<Word>();
        int n = text.Length;
        int i = 0;
        while (i < n)
        {
            while (i < n && char.IsWhiteSpace(text[i])) i++;
            if (i >= n) break;
            int tokenStart = i;
            while (i < n && !char.IsWhiteSpace(text[i])) i++;
            string token = text.Substring(tokenStart, i - tokenStart);
            // The whole whitespace-delimited token is dropped, so none of its words is checked; i
            // has already moved past it.
            if (IsAddress(token)) continue;

            int p = tokenStart;
            int end = tokenStart + token.Length;
            while (p < end)
            {
                while (p < end && !Inner(text[p])) p++;
                if (p >= end) break;
                int ws = p;
                while (p < end && (Inner(text[p]) || (Apos(text[p]) && p + 1 < end && Inner(text[p + 1])))) p++;
                int we = p;

                if (Skipped(text.AsSpan(ws, we - ws))) continue;
                // Any overlap with a skip range drops the word, and ranges are treated as
                // start-inclusive and end-exclusive.
                if (skip != null && skip.Any(r => r.s < we && r.e > ws)) continue;
                result.Add(new Word(ws, we - ws));
            }
        }
        return result;
    }

    public static bool IsAddress(string t) =>
        t.Contains("://") ||
        t.StartsWith("www.", StringComparison.OrdinalIgnoreCase) ||
        t.Contains('@') ||
        t.StartsWith("mailto:", StringComparison.OrdinalIgnoreCase) ||
        t.Contains('\\') ||
        (t.Contains('/') && t.Contains('.'));

    public static bool Skipped(ReadOnlySpan<char> word)
    {
        int letters = 0, upper = 0;
        foreach (char c in word)
        {
            if (char.IsDigit(c) || c == '_') return true;
            if (char.IsLetter(c))
            {
                letters++;
                if (char.IsUpper(c)) upper++;
            }
        }
        // For example, "a" and "NASA" are skipped, while "Nasa" is checked.
        return letters < 2 || upper == letters;
    }

    /// <summary>
    /// The end is inclusive, so a caret right after the last letter still counts as inside.
    /// </summary>
    public static bool CaretInside(int start, int len, int caret) =>
        caret >= start && caret <= start + len;

    // Maps the typographic apostrophe to the straight one.
    public static string Normalise(string word) => word.Replace('\u2019', '\'');

    public static List<SpellEntry> Entries(string word, IEnumerable<string> suggestions)
    {
        var list = new List<SpellEntry>();
        foreach (var s in suggestions
                     .Where(s => !string.IsNullOrWhiteSpace(s) && !string.Equals(s, word, StringComparison.Ordinal))
                     .Distinct()
                     .Take(MaxSuggestions))
            list.Add(new SpellEntry("suggest", s, $"spell-suggestion-{list.Count}"));

        list.Add(new SpellEntry("ignore", "Ignore", "spell-ignore"));
        list.Add(new SpellEntry("add", "Add to dictionary", "spell-add"));
        return list;
    }

    public static string MatchCase(string original, string suggestion)
    {
        if (original.Length == 0 || suggestion.Length == 0) return suggestion;
        // Only plain title case is copied: "Teh" with "the" gives "The", while "TEH", or a
        // suggestion that already starts upper, is returned unchanged.
        if (char.IsUpper(original[0]) && char.IsLower(suggestion[0]) && !original.Skip(1).Any(char.IsUpper))
            return char.ToUpperInvariant(suggestion[0]) + suggestion[1..];
        return suggestion;
    }

    public static IEnumerable<string> Languages(string? ui)
    {
        if (!string.IsNullOrWhiteSpace(ui)) yield return ui;
        // en-US is added as a fallback unless the UI language already is en-US, so a null or blank
        // UI yields only en-US.
        if (!string.Equals(ui, "en-US", StringComparison.OrdinalIgnoreCase)) yield return "en-US";
    }
}
