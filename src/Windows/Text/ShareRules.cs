/*
 * Turns shared text, link and title into a trimmed, length-capped SharedItem and builds everything
 * shown or saved from it: a preview, a heading with body paragraphs, and escaped Markdown. It also
 * picks the section shared items file into and writes the success line. Items round-trip through a
 * small JSON form, and reading that form runs Normalise and CanSave again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Text;

public static class ShareRules
{
    public const int MaxText  = 20000;
    public const int MaxTitle = 300;

    static bool IsWebUrl(string s) =>
        s.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ||
        s.StartsWith("https://", StringComparison.OrdinalIgnoreCase);

    public static SharedItem Normalise(string? text, string? url, string? title)
    {
        var te = (text ?? "").Trim();
        var u  = url?.Trim();
        if (string.IsNullOrEmpty(u) || !IsWebUrl(u) || u.Any(char.IsWhiteSpace)) u = null;
        if (u == null && IsWebUrl(te) && !te.Any(char.IsWhiteSpace)) { u = te; te = ""; }
        // Text that just repeats the link is dropped so it is not shown twice.
        if (u != null && te == u) te = "";
        var h = (title ?? "").Trim();

        if (te.Length > MaxText)  te = te[..MaxText];
        if (h.Length  > MaxTitle) h  = h[..MaxTitle];

        // An empty title becomes null, so CanSave and Preview treat it as absent.
        return new SharedItem(te, u, h.Length == 0 ? null : h);
    }

    public static bool CanSave(SharedItem i) => i.Text.Length > 0 || i.Url != null || i.Title != null;

    public static string Preview(SharedItem i)
    {
        var p = new[] { i.Title, i.Text.Length > 0 ? i.Text : null, i.Url }
            .Where(p => !string.IsNullOrEmpty(p));
        var j = string.Join("\n", p);
        return j.Length == 0 ? "Nothing to share" : j;
    }

    static string Cut(string s, int n) => s.Length > n ? s[..n] : s;

    public static ShareContent Content(SharedItem i)
    {
        // The link is checked again because a SharedItem may not have come through Normalise.
        var url  = i.Url is { } u && IsWebUrl(u) ? u : null;
        var lines = i.Text.Split(new[] { "\r\n", "\n", "\r" }, StringSplitOptions.None)
            .Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
        var t    = (i.Title ?? "").Trim();
        var host = "";
        if (url != null && Uri.TryCreate(url, UriKind.Absolute, out var uu))
            host = uu.Host.StartsWith("www.", StringComparison.OrdinalIgnoreCase) ? uu.Host[4..] : uu.Host;
        var first = lines.Count > 0 ? lines[0] : "";
        // Falls back from title to first line to host, then to "Shared note".
        var heading = t.Length > 0 ? t : first.Length > 0 ? first : host.Length > 0 ? host : "Shared note";
        // Without a title the first line becomes the heading and leaves the body.
        var bodyLines = t.Length > 0 ? lines : lines.Skip(1).ToList();
        // A first line over 120 characters would be cut as a heading, so it is put back into the
        // body in full.
        if (t.Length == 0 && first.Length > 120) bodyLines.Insert(0, first);
        var head = t.Length > 0 ? t : first;
        var label = string.Join(" ", new[] { Cut(head, 200), url }.Where(p => !string.IsNullOrEmpty(p)));
        return new ShareContent(label, Cut(heading, 120), bodyLines, url);
    }

    public static string? BodyMarkdown(ShareContent c)
    {
        var esc = c.Paragraphs.Select(EscapeLine).ToList();
        if (c.Url is { } u)
        {
            // Spaces and parentheses are percent-encoded so they cannot end the Markdown link
            // target early.
            var escaped = u.Replace(" ", "%20").Replace("(", "%28").Replace(")", "%29");
            esc.Add($"[{EscapeLine(u)}]({escaped})");
        }
        // A blank line separates paragraphs; with no paragraphs and no link the result is null.
        return esc.Count == 0 ? null : string.Join("\n\n", esc);
    }

    public static string EscapeLine(string line)
    {
        var sb = new System.Text.StringBuilder();
        foreach (var ch in line)
        {
            if (ch is '*' or '<' or '>' or '[' or ']' or '\\' or '`' or '_') sb.Append('\\');
            sb.Append(ch);
        }
        var s = sb.ToString();
        // A leading +, -, =, ~, | or # is escaped so the line cannot start a list, heading or
        // table.
        if (s.Length > 0 && s[0] is '+' or '-' or '=' or '~' or '|' or '#') s = "\\" + s;
        int i = 0; while (i < s.Length && char.IsAsciiDigit(s[i])) i++;
        // A leading digit run followed by ')' or '.' is escaped, so "12. x" becomes "12\. x"
        // rather than an ordered list.
        if (i > 0 && i < s.Length && (s[i] == ')' || s[i] == '.')) s = s[..i] + "\\" + s[i..];
        return s;
    }

    /// <summary>The section name shared links file into. Same rule everywhere; null if there are none.</summary>
    public static string? InboxSection(IReadOnlyList<Notebook> notebooks)
    {
        var all = new List<Section>();
        // The walk is depth-first, parents before children, so the fallback is the first section
        // of the first notebook that has any.
        void Walk(IReadOnlyList<Section> list) { foreach (var s in list) { all.Add(s); Walk(s.Children); } }
        foreach (var nb in notebooks) Walk(nb.Sections);
        var pick = all.FirstOrDefault(s => s.Name.Trim().Equals("inbox", StringComparison.OrdinalIgnoreCase))
                   ?? all.FirstOrDefault();
        return pick?.Id;
    }

    /// <summary>The success line after a share, naming the section — or plain "Saved" when the id does not
    /// resolve, so it never lies about a section.</summary>
    public static string SavedTo(IReadOnlyList<Notebook> notebooks, string? sectionId)
    {
        foreach (var nb in notebooks)
        {
            var name = MatchName(nb.Sections, sectionId);
            // A blank name does not end the search; later notebooks are still checked.
            if (name != null && name.Trim().Length > 0) return $"Saved to {name.Trim()}";
        }
        return "Saved";
    }

    static string? MatchName(IReadOnlyList<Section> list, string? id)
    {
        foreach (var s in list)
        {
            if (s.Id == id) return s.Name;
            var deeper = MatchName(s.Children, id);
            if (deeper != null) return deeper;
        }
        return null;
    }

    public static string ToWire(SharedItem i) =>
        System.Text.Json.JsonSerializer.Serialize(
            new Dictionary<string, string?> { ["t"] = i.Text, ["u"] = i.Url, ["h"] = i.Title });

    public static SharedItem? FromWire(string? wire)
    {
        if (string.IsNullOrEmpty(wire)) return null;
        try
        {
            var d = System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string?>>(wire);
            if (d == null) return null;
            // Missing keys leave their value null.
            d.TryGetValue("t", out var te); d.TryGetValue("u", out var u); d.TryGetValue("h", out var h);
            var n = Normalise(te, u, h);
            // Input that normalises to nothing to save gives null, as malformed JSON does.
            return CanSave(n) ? n : null;
        }
        catch (System.Text.Json.JsonException) { return null; }
    }
}
