using System.Text.RegularExpressions;

namespace Jalrivio.Windows.Data;

/// <summary>Pure rules behind the page tools — export naming, mentions, history
/// labels, icons, and password lines. No UI, so each rule can be tested alone.</summary>
public static class PageToolRules
{
    /// <summary>A mention written into a block: `@[Name](uuid)`.</summary>
    private static readonly Regex Mention =
        new(@"@\[([^\]\n]{1,100})\]\(([0-9a-fA-F-]{36})\)",
            RegexOptions.Compiled);

    /// <summary>A filename that is safe everywhere and keeps the page's own words.</summary>
    public static string ExportFileName(string title)
    {
        var bad = new HashSet<char>("/\\:*?\"<>|\n\r");
        // Each forbidden character becomes a space, so a title made only of them trims to empty
        // and falls back below.
        var cleaned = new string(title.Select(c => bad.Contains(c) ? ' ' : c).ToArray()).Trim();
        if (cleaned.Length == 0) cleaned = "Untitled";
        // Trimmed again after the cut so the name never ends in a space; the result is at most 84
        // characters with ".md".
        if (cleaned.Length > 80) cleaned = cleaned[..80].TrimEnd();
        return cleaned + ".md";
    }

    /// <summary>A plausible email shape — one `@`, a dot after it, no spaces.</summary>
    public static bool LooksLikeEmail(string s)
    {
        var t = s.Trim();
        var parts = t.Split('@');
        if (parts.Length != 2 || parts[0].Length == 0 || t.Contains(' ')) return false;
        var domain = parts[1];
        return domain.Contains('.') && !domain.StartsWith('.') && !domain.EndsWith('.');
    }

    /// <summary>The one-line description of the password tile.</summary>
    public static string PasswordLine(bool hasPassword, int lockedPages) => hasPassword
        ? $"Set · {lockedPages} locked page{(lockedPages == 1 ? "" : "s")}"
        : "Not set yet. You’ll be asked to create one when you first lock a page.";

    /// <summary>What the password button says.</summary>
    public static string PasswordButton(bool hasPassword) => hasPassword ? "Change…" : "Create…";

    /// <summary>The lock tile's status line.</summary>
    public static string StatusLine(bool unlocked) =>
        (unlocked ? "Unlocked. " : "Locked: open a locked page to unlock. ")
        + "Locked pages lock again after 5 minutes without activity, and when you sign out.";

    /// <summary>The two passwords must match, be at least 6 and at most 72 bytes — the
    /// server accepts 6..72; a longer one is cut down at bcrypt at login time, so two long
    /// ones that differ only later would log back in as the same password. Null when valid.</summary>
    public static string? PasswordProblem(string first, string again)
    {
        // Limits are counted in UTF-8 bytes, not characters: "ééé" is 3 characters but 6 bytes and
        // passes. Length is checked on the first entry only, before the match, so a too-short pair
        // reports length rather than a mismatch.
        var bytes = System.Text.Encoding.UTF8.GetByteCount(first);
        if (bytes < 6) return "Use at least 6 characters.";
        if (bytes > 72) return "Use at most 72 characters.";
        if (first != again) return "The two passwords differ.";
        return null;
    }

    /// <summary>When a page was saved, in words a person can place — a local date and
    /// time, not the raw ISO string the wire carries.</summary>
    public static string WhenLabel(string iso) =>
        System.DateTimeOffset.TryParse(iso, System.Globalization.CultureInfo.InvariantCulture,
            System.Globalization.DateTimeStyles.AssumeUniversal, out var when)
            ? when.ToLocalTime().ToString("d MMM yyyy, HH:mm", System.Globalization.CultureInfo.InvariantCulture)
            : iso;

    /// <summary>"5 minutes ago" and the like, for comfortable to read the editor
    /// history — a version is picked by when a person remembers it, not its date.</summary>
    public static string Ago(string iso, System.DateTimeOffset? now = null)
    {
        if (!System.DateTimeOffset.TryParse(iso, System.Globalization.CultureInfo.InvariantCulture,
                System.Globalization.DateTimeStyles.AssumeUniversal, out var when)) return "";
        // A time after `now` gives a negative span and reads "just now". Text with no offset is
        // taken as UTC.
        var span = (now ?? System.DateTimeOffset.UtcNow) - when;
        string Plural(double n, string unit) => $"{(int)n} {unit}{((int)n == 1 ? "" : "s")} ago";
        if (span.TotalSeconds < 45) return "just now";
        // Counts are truncated, not rounded: 90 seconds is 1.5 minutes and reads "1 minute ago".
        // Max(1, …) keeps 45–59 seconds from reading "0 minutes ago".
        if (span.TotalMinutes < 60) return Plural(System.Math.Max(1, span.TotalMinutes), "minute");
        if (span.TotalHours < 24) return Plural(span.TotalHours, "hour");
        if (span.TotalDays < 31) return Plural(span.TotalDays, "day");
        return when.ToLocalTime().ToString("d MMM yyyy", System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>Why a version was kept — so a saved version is told apart from one kept
    /// only so a restore can be undone.</summary>
    public static string VersionTag(string reason) => reason switch
    {
        "restore" => " · before restore",
        "manual" => " · saved",
        _ => "",
    };

    /// <summary>
    /// MentionId is null for plain text and holds the id for a mention.
    /// </summary>
    public sealed record Piece(string Text, string? MentionId = null);

    /// <summary>Split a block's text at its @[Name](uuid) mentions — the blue chips a
    /// person can open. Every other piece is plain text; each mention becomes its name
    /// after an `@`, with the id it points at kept beside it.</summary>
    public static IReadOnlyList<Piece> Pieces(string body)
    {
        var pieces = new List<Piece>();
        var at = 0;
        foreach (Match m in Mention.Matches(body))
        {
            // Skips empty text between back-to-back mentions; an empty body returns an empty list.
            if (m.Index > at) pieces.Add(new Piece(body[at..m.Index]));
            pieces.Add(new Piece("@" + m.Groups[1].Value, m.Groups[2].Value));
            at = m.Index + m.Length;
        }
        if (at < body.Length) pieces.Add(new Piece(body[at..]));
        return pieces;
    }

    /// <summary>The word after a trailing `@` in a block's text — all the reader has
    /// typed so far of the name they are mentioning — or null when the text does not
    /// end in one. Same trigger, same name character set as the macOS and web clients.</summary>
    public static string? MentionQuery(string text)
    {
        // The '@' must begin the text or follow whitespace, so "a@b" in an email is no trigger. A
        // bare "@" yields "", not null, and still opens the picker; past 30 name characters it is
        // null.
        var m = Regex.Match(text, @"(^|\s)@([\w.\-]{0,30})$");
        return m.Success ? m.Groups[2].Value : null;
    }

    /// <summary>`text` with its trailing "@query" replaced by the chosen mention — `@[Name](uuid) `.
    /// The trailing space keeps the next word from running on.</summary>
    public static string InsertMention(string text, string name, string id)
    {
        var query = MentionQuery(text);
        // Cuts the query plus its '@' (+1). With no trigger at the end, the mention is appended
        // after the whole text.
        var head = query != null ? text[..^(query.Length + 1)] : text;
        return head + $"@[{name}]({id}) ";
    }

    /// <summary>The page as a Markdown file — the same formatting the macOS and web
    /// clients write out, so an exported page reads the same on every platform.</summary>
    public static string Markdown(NotePage page)
    {
        var sb = new System.Text.StringBuilder();
        sb.Append("# ").Append(page.Title).Append("\n\n");
        // Boxes are read top to bottom, then left to right, so the file follows the page's layout
        // rather than the order the boxes were made.
        foreach (var box in page.Boxes.OrderBy(b => b.Y).ThenBy(b => b.X))
            foreach (var block in box.Blocks)
            {
                var t = block.Text;
                switch (block.Kind)
                {
                    case BlockKind.Heading1: sb.Append("# ").Append(t).Append("\n\n"); break;
                    case BlockKind.Heading2: sb.Append("## ").Append(t).Append("\n\n"); break;
                    case BlockKind.Heading3: sb.Append("### ").Append(t).Append("\n\n"); break;
                    // Tasks write their task's title, not the block text; a block with no task
                    // writes "- [ ] ".
                    case BlockKind.Task: sb.Append($"- [{(block.Task?.Done == true ? "x" : " ")}] {block.Task?.Title}\n"); break;
                    // List and check items end in a single newline so neighbours stay one Markdown
                    // list. Indent 2 gives 4 spaces.
                    case BlockKind.ListItem: sb.Append(new string(' ', 2 * block.Indent)).Append("- ").Append(t).Append('\n'); break;
                    case BlockKind.CheckItem: sb.Append("- [").Append(block.Checked ? "x" : " ").Append("] ").Append(t).Append('\n'); break;
                    case BlockKind.Quote: sb.Append("> ").Append(t).Append("\n\n"); break;
                    case BlockKind.Code: sb.Append("```\n").Append(t).Append("\n```\n\n"); break;
                    case BlockKind.Rule: sb.Append("---\n\n"); break;
                    default: sb.Append(t).Append("\n\n"); break;
                }
            }
        // Whatever the last block wrote, the file ends in exactly one newline.
        return sb.ToString().TrimEnd() + "\n";
    }

    /// <summary>The icon set — simple words that already mean something on every
    /// platform, so "Change icon…" reads the same wherever a page travels.</summary>
    public static readonly IReadOnlyList<(string Glyph, string Words)> Icons = new[]
    {
        ("📄", "page document doc"), ("📝", "memo note write"), ("📓", "notebook"),
        ("📒", "ledger notebook"), ("📚", "books library"), ("📌", "pin"),
        ("📎", "clip attachment"), ("🗂\uFE0F", "folders index"), ("🗓\uFE0F", "calendar date"),
        ("⏰", "alarm clock time"), ("✅", "done check tick"), ("☑\uFE0F", "checkbox"),
        ("🎯", "goal target"), ("🚀", "launch rocket ship"), ("💡", "idea bulb"),
        ("🔥", "fire hot"), ("⭐", "star favourite"), ("❤\uFE0F", "heart love"),
        ("⚠\uFE0F", "warning"), ("❗", "important"), ("❓", "question"),
        ("🔒", "lock private secret"), ("🔑", "key password"), ("🛠\uFE0F", "tools build"),
        ("⚙\uFE0F", "settings gear"), ("🐛", "bug"), ("💻", "computer laptop code"),
        ("🧪", "test experiment"), ("📊", "chart bar stats"), ("📈", "growth up chart"),
        ("💰", "money budget"), ("💳", "card payment"), ("🧾", "receipt invoice"),
        ("🏠", "home house"), ("🏢", "office work"), ("✈\uFE0F", "travel plane flight"),
        ("🌍", "world globe"), ("🍽\uFE0F", "food meal recipe"), ("☕", "coffee"),
        ("🏋\uFE0F", "gym workout"), ("🧘", "health calm"), ("🎨", "design art"),
        ("🎵", "music"), ("🎬", "film movie video"), ("📷", "photo camera"),
        ("🎉", "party celebrate"), ("🎁", "gift"), ("👥", "team people"),
        ("🤝", "meeting deal"), ("💬", "chat discussion"), ("📣", "announce"),
        ("📧", "email mail"), ("📞", "phone call"), ("🧠", "brain think"),
        ("📖", "read book"), ("🌱", "plant growth"), ("🌟", "sparkle"), ("🧭", "compass direction"),
        ("🗺\uFE0F", "map roadmap"), ("🏁", "finish flag"),
    };

    /// <summary>Icons matching a word — each set carries English keywords besides
    /// its glyph, so searching "lock" finds 🔒 and searching "travel" finds ✈️.</summary>
    public static IReadOnlyList<(string Glyph, string Words)> FilterIcons(string query)
    {
        var q = query.Trim().ToLowerInvariant();
        // Keywords match by substring, so "note" also finds "notebook". An empty query returns the
        // whole set.
        return q.Length == 0 ? Icons : Icons.Where(i => i.Words.Contains(q)).ToList();
    }

    /// <summary>Whether `text` is an emoji — at most 16 characters, holding a pictographic
    /// code point before any other plain character; joiners, keycaps and variation
    /// selectors are let through wherever they stand.</summary>
    public static string? AsEmoji(string text)
    {
        var t = text.Trim();
        if (t.Length == 0 || t.Length > 16) return null;
        var sawPictographic = false;
        for (var i = 0; i < t.Length; i++)
        {
            var c = t[i];
            var cp = char.ConvertToUtf32(t, i);
            if (char.IsHighSurrogate(c)) i++; // consumed both halves of the astral pair
            // The surrogate step must run before the range checks so the loop index lands on the
            // low half and the pair counts once; cp already holds the full code point.
            if (cp >= 0x1F000 || cp is >= 0x2190 and <= 0x2BFF && cp != 0x2022) { sawPictographic = true; continue; }
            if (cp is 0x200D or 0x20E3 or 0xFE0F) continue; // joiner, keycap, variation selector
            // A plain character is refused only before the first pictographic one; after it,
            // anything is let through, so "⭐ab" returns the whole text.
            if (!sawPictographic) return null;
        }
        return sawPictographic ? t : null;
    }
}
