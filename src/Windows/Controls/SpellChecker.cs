using System.Runtime.InteropServices;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Controls;

/// Windows' own spell engine checks the in-app editor as you type. Called only from the UI
/// thread. One ISpellCheckerFactory, one ISpellChecker for the first supported language,
/// every answer cached (the editor re-checks word by word).
internal static class SpellChecker
{
    /// <summary>
    /// This is the COM class id of the factory. If Windows has no class for it, Init leaves
    /// spellcheck off.
    /// </summary>
    static readonly Guid Clsid = new("7AB36653-1796-484B-BDFA-E74F1DB7C1DC");

    static readonly Dictionary<string, bool> Cache = []; // normalised word -> misspelled
    static ISpellChecker? _sc;
    static bool _tried;

    /// <summary>
    /// Init runs only on the first read. If no checker is created, Available stays false for the
    /// whole process.
    /// </summary>
    public static bool Available { get { if (!_tried) { _tried = true; Init(); } return _sc != null; } }

    /// Bumps whenever the dictionary changes, so the editor knows to recheck its paragraphs.
    public static int Version { get; private set; }

    static void Init()
    {
        try
        {
            // A missing factory just leaves spellcheck off.
            var t = Type.GetTypeFromCLSID(Clsid);
            var f = t is null ? null : Activator.CreateInstance(t) as ISpellCheckerFactory;
            if (f is null) return;
            // Prefer the app's language, else the UI culture.
            string? tag = null;
            try { tag = global::Windows.Globalization.ApplicationLanguages.Languages.FirstOrDefault(); } catch { }
            if (string.IsNullOrWhiteSpace(tag)) tag = System.Globalization.CultureInfo.CurrentUICulture.Name;
            foreach (var lang in SpellRules.Languages(tag))
            {
                try
                {
                    // A nonzero HRESULT or ok == 0 means the language is not usable, so the next
                    // candidate from SpellRules.Languages is tried.
                    if (f.IsSupported(lang, out var ok) != 0 || ok == 0) continue;
                    if (f.CreateSpellChecker(lang, out var sc) == 0 && sc is not null) { _sc = sc; return; }
                }
                catch { }
            }
        }
        catch (Exception e) { BoxTextView.Log("spell init", e); }
    }

    public static bool IsMisspelled(string word)
    {
        if (!Available) return false;
        // The cache is keyed on the normalised form, so words that normalise alike share one
        // answer.
        var key = SpellRules.Normalise(word);
        if (Cache.TryGetValue(key, out var c)) return c;
        bool bad = false;
        try
        {
            if (_sc!.Check(key, out var errs) == 0 && errs is not null)
            {
                // No error in the enumerator means the word is correct; that answer is cached too.
                bad = errs.Next(out var e) == 0 && e is not null;
                if (e is not null) Marshal.ReleaseComObject(e);
                Marshal.ReleaseComObject(errs);
            }
        }
        catch (Exception e) { BoxTextView.Log("spell check", e); return false; }
        if (Cache.Count >= SpellRules.MaxCache) Cache.Clear(); // bounds a very long session
        Cache[key] = bad;
        return bad;
    }

    /// Up to 12 replacements the engine offers for a word.
    public static List<string> Suggest(string word)
    {
        var list = new List<string>();
        if (!Available) return list;
        try
        {
            if (_sc!.Suggest(SpellRules.Normalise(word), out var e) != 0 || e is null) return list;
            var one = new string[1];
            // The loop stops at 12 suggestions, at the end of the enumerator, or at the first
            // empty string.
            while (list.Count < 12 && e.Next(1, one, IntPtr.Zero) == 0 && one[0] is { Length: > 0 } s)
                list.Add(s);
            Marshal.ReleaseComObject(e);
        }
        catch (Exception e) { BoxTextView.Log("spell suggest", e); }
        return list;
    }

    /// Tells the engine to ignore a word from now on.
    public static void Ignore(string word) => Change(c => c.Ignore(SpellRules.Normalise(word)));

    /// Adds a word to the engine's dictionary.
    public static void Add(string word) => Change(c => c.Add(SpellRules.Normalise(word)));

    static void Change(Func<ISpellChecker, int> act)
    {
        if (!Available) return;
        try { act(_sc!); }
        catch (Exception e) { BoxTextView.Log("spell change", e); }
        // The cache is cleared and Version bumped even when the engine call threw.
        Cache.Clear();
        Version++;
    }
}
