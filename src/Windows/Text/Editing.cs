using System;
using System.Collections.Generic;
using System.Linq;

namespace Jalrivio.Windows.Text;

/// <summary>
/// The half-open character range [Start, End) over the editor's text, where a "\n" marks
/// each line boundary and U+FFFC stands for each embedded object.
/// </summary>
public readonly record struct Span(int Start, int End)
{
    public int Length => End - Start;
    public bool IsEmpty => End == Start;
}

/// <summary>
/// Pure input math for the editor: text diffs and edit classification, key chords,
/// word and caret motion, and hit testing against line rects.
/// </summary>
public static class InputMap
{
    /// The changed region between two texts: (start, end in the old text, length of the new
    /// text in between). Neither edge splits a surrogate pair.
    public static (int, int, int) DiffRange(string a, string b)
    {
        var max = Math.Min(a.Length, b.Length);
        var prefix = 0;
        while (prefix < max && a[prefix] == b[prefix]) prefix++;
        // Stepping back one puts the edge before the high surrogate, so the whole pair falls
        // inside the changed region.
        if (prefix > 0 && IsSplit(a, prefix)) prefix--;
        var suffix = 0;
        while (suffix < max - prefix && a[a.Length - 1 - suffix] == b[b.Length - 1 - suffix]) suffix++;
        if (suffix > 0 && IsSplit(a, a.Length - suffix)) suffix--;
        return (prefix, a.Length - suffix, b.Length - suffix - prefix);
    }

    /// True when 'at' falls between the two halves of a surrogate pair.
    static bool IsSplit(string t, int at) =>
        at > 0 && at < t.Length && char.IsHighSurrogate(t[at - 1]) && char.IsLowSurrogate(t[at]);

    /// Replaces [from, to) of 's' with 'insert', clamping both ends into the string.
    public static string Splice(string s, int from, int to, string insert)
    {
        from = Math.Clamp(from, 0, s.Length);
        // to is clamped to at least from, so a reversed range becomes a plain insertion at from.
        to = Math.Clamp(to, from, s.Length);
        return string.Concat(s.AsSpan(0, from), insert.AsSpan(), s.AsSpan(to));
    }

    /// What a text update over the current selection amounts to: a line break or tab typed
    /// over the selection, a one-character delete just before a collapsed caret (not a
    /// surrogate half, break or object), a replacement elsewhere, or plain insertion.
    public static UpdateKind ClassifyUpdate(string viewText, int selFrom, int selTo, int rangeFrom, int rangeTo, string text)
    {
        var atSelection = rangeFrom == selFrom && rangeTo == selTo;
        if (atSelection && text is "\r" or "\n" or "\r\n")
            return UpdateKind.Enter;
        if (atSelection && text == "\t")
            return UpdateKind.Tab;
        // This only matches one character removed right before a collapsed caret. Deleting a low
        // surrogate, a break or an object here falls through to Replace, since the range is not
        // the selection.
        if (text.Length == 0 && selFrom == selTo && rangeTo == selFrom && rangeFrom == selFrom - 1
            && selFrom >= 1 && selFrom <= viewText.Length)
        {
            var prev = viewText[selFrom - 1];
            if (!char.IsLowSurrogate(prev) && prev != '\n' && prev != '\uFFFC')
                return UpdateKind.Backspace;
        }
        return atSelection ? UpdateKind.Insert : UpdateKind.Replace;
    }

    /// Keys that edit or collapse locally — never a cross-boundary range selection.
    static readonly HashSet<string> Editing = new() { "Enter", "Backspace", "Delete", "Tab", "Escape" };

    /// Navigation keys — chords only in the cases ChordOf names.
    static readonly HashSet<string> Moves = new() { "ArrowLeft", "ArrowRight", "ArrowUp", "ArrowDown", "Home", "End", "PageUp", "PageDown" };

    /// Chord strings: [Mod+][Alt+][Shift+]Key, single-character keys lowercased,
    /// e.g. Alt+Shift+ArrowUp. Null when the key is not a chord.
    public static string? ChordOf(string key, bool ctrl, bool alt, bool shift, bool altGr = false, bool menuOpen = false)
    {
        // AltGr = Ctrl+Alt (Windows and Linux both): a typed character, never a chord — neither side binds it.
        if (altGr) { ctrl = false; alt = false; }
        var named = Editing.Contains(key);
        if (Moves.Contains(key))
        {
            // navigational keys are chords only with their own modifiers; Alt+Shift+Up/Down move
            // the block, and an open dropdown claims Up/Down
            var blockMove = alt && shift && (key == "ArrowUp" || key == "ArrowDown");
            var menuNav = menuOpen && !ctrl && !alt && !shift && (key == "ArrowUp" || key == "ArrowDown");
            // Any other navigation key returns null even with Ctrl, e.g. Ctrl+ArrowLeft, so it
            // stays native.
            if (!blockMove && !menuNav) return null;
        }
        else if (!ctrl && !alt && !named)
            return null; // ordinary typing stays native

        // Example: Ctrl+Shift with "K" gives Mod+Shift+k; Shift with Tab gives Shift+Tab.
        if (key.Length == 1) key = key.ToLowerInvariant();
        // case-aware callers may already hand lowercase; a no-op
        return (ctrl ? "Mod+" : "") + (alt ? "Alt+" : "") + (shift ? "Shift+" : "") + key;
    }

    /// Character classes for word motion: word characters (letters, digits, underscore,
    /// apostrophe, surrogates), whitespace, other characters, and line breaks.
    enum CharClass
    {
        Word,
        Space,
        Other,
        Break
    }

    /// <summary>
    /// '\n' is matched before the whitespace test, which would otherwise class it as Space. The
    /// apostrophe keeps "don't" as one word.
    /// </summary>
    static CharClass ClassOf(char c) => c switch
    {
        '\n' => CharClass.Break,
        _ when char.IsWhiteSpace(c) => CharClass.Space,
        _ when char.IsLetterOrDigit(c) || c == '_' || char.IsSurrogate(c) || c == '\'' => CharClass.Word,
        '\uFFFC' => CharClass.Other, // embed placeholders
        _ => CharClass.Other
    };

    /// The word or object at 'offset' — the character at the offset, or the one before it
    /// at a line end; a space right after a word selects the word. An empty span at a break.
    public static Span WordAt(string text, int offset)
    {
        if (text.Length == 0) return new(0, 0);
        offset = Math.Clamp(offset, 0, text.Length);
        var at = offset < text.Length && text[offset] != '\n' ? offset : offset - 1;
        if (at < 0 || text[at] == '\n') return new(offset, offset);
        // Example: in "ab cd", offset 2 sits on the space after "ab" and selects (0, 2); offset 5,
        // at the end, selects (3, 5).
        if (at == offset && at > 0 && ClassOf(text[at]) == CharClass.Space && ClassOf(text[at - 1]) == CharClass.Word) at--;
        var cls = ClassOf(text[at]);
        if (text[at] == '\uFFFC') return new(at, at + 1); // an object owns exactly its star
        var begin = at;
        while (begin > 0 && ClassOf(text[begin - 1]) == cls && text[begin - 1] != '\uFFFC') begin--;
        var end = at + 1;
        while (end < text.Length && ClassOf(text[end]) == cls && text[end] != '\uFFFC') end++;
        return new(begin, end);
    }

    /// Word left: skips whitespace, then the class run before it; a line break or an
    /// object is a single step.
    public static int WordLeft(string text, int offset)
    {
        var at = Math.Clamp(offset, 0, text.Length);
        if (at == 0) return 0;
        if (text[at - 1] == '\n') return at - 1;
        while (at > 0 && ClassOf(text[at - 1]) == CharClass.Space) at--;
        if (at == 0 || text[at - 1] == '\n') return at;
        if (text[at - 1] == '\uFFFC') return at - 1;
        var cls = ClassOf(text[at - 1]);
        while (at > 0 && ClassOf(text[at - 1]) == cls && text[at - 1] != '\uFFFC') at--;
        return at;
    }

    /// Word right — moves to the end of the word, past it and any trailing space; a line
    /// break or an object is a single step.
    public static int WordRight(string text, int offset)
    {
        var at = Math.Clamp(offset, 0, text.Length);
        if (at >= text.Length) return text.Length;
        if (text[at] == '\n') return at + 1;
        if (text[at] == '\uFFFC') return at + 1;
        var cls = ClassOf(text[at]);
        while (cls != CharClass.Space && at < text.Length && ClassOf(text[at]) == cls && text[at] != '\uFFFC') at++;
        while (at < text.Length && ClassOf(text[at]) == CharClass.Space) at++;
        return at;
    }

    /// The caret position one character to the left, never crossing a line break.
    /// Combining sequences move as one caret position: the step is the whole text element
    /// the caret is on.
    public static int Prev(string text, int offset)
    {
        var at = Math.Clamp(offset, 0, text.Length);
        if (at == 0) return 0;
        if (text[at - 1] == '\n' || text[at - 1] == '\uFFFC') return at - 1;
        var cut = at - 1;
        foreach (var start in System.Globalization.StringInfo.ParseCombiningCharacters(
                     text.Substring(Math.Max(0, at - 64), Math.Min(64, at))))
            if (Math.Max(0, at - 64) + start < at) cut = Math.Max(0, at - 64) + start;
        var brk = text.LastIndexOf('\n', at - 1, at - cut);
        return brk < cut ? cut : brk + 1;
    }

    /// The caret position one character to the right, never crossing a line break —
    /// the step extends forward to the whole text element (see Prev).
    public static int Next(string text, int offset)
    {
        var at = Math.Clamp(offset, 0, text.Length);
        if (at >= text.Length) return text.Length;
        if (text[at] == '\n' || text[at] == '\uFFFC') return at + 1;
        var len = System.Globalization.StringInfo.GetNextTextElementLength(text, at);
        var end = Math.Min(text.Length, at + Math.Max(1, len));
        var brk = text.IndexOf('\n', at, end - at);
        // An element may contain a break. Example: "\r\n" from 0 has length 2, and the caret stops
        // at 1, before the '\n'.
        return brk < 0 ? end : Math.Max(brk, at + 1);
    }

    /// The index of the rect nearest a point, skipping rects marked Skip; -1 when none is left.
    /// Distance compares vertically first, then horizontally; a point inside a rect returns
    /// that rect at once.
    public static int NearestRect(System.Collections.Generic.IReadOnlyList<(double X, double Y, double W, double H, bool Skip)> rects,
                                  double x, double y)
    {
        var best = -1;
        var bestKey = (double.MaxValue, double.MaxValue); // (vertical dist, horizontal dist)
        for (var i = 0; i < rects.Count; i++)
        {
            var (rx, ry, rw, rh, skip) = rects[i];
            if (skip) continue;

            double dy = y < ry ? ry - y : y > ry + rh ? y - (ry + rh) : 0;
            double dx = x < rx ? rx - x : x > rx + rw ? x - (rx + rw) : 0;
            var key = (dy, dx); // dy first, then dx
            // Vertical distance wins outright, so a rect on the point's line beats a nearer one
            // above or below, and ties keep the earlier rect. Example: for the point (50, 10), a
            // rect spanning x 100–200, y 0–20 (dy 0, dx 50) beats one spanning x 40–60, y 30–50
            // (dy 20).
            if (key.dy < bestKey.Item1 || key.dy == bestKey.Item1 && key.dx < bestKey.Item2)
            {
                bestKey = key;
                best = i;
            }
            if (dy == 0 && dx == 0) return i; // inside a rect — no later rect can beat zero
        }
        return best;
    }

    /// A click on an object (U+FFFC) places the caret after it when the pointer lands right
    /// of its midpoint, before it otherwise.
    public static int ObjectOffset(int lineOffset, double x, double left, double width) =>
        lineOffset + (x > left + width / 2 ? 1 : 0); // exclusive midpoint: the dead centre stays before the star
}
