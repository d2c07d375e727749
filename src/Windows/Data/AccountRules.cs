using System.Globalization;

namespace Jalrivio.Windows.Data;

/// <summary>The account page's checks and wording: initials, names, passwords, times, zones and connected apps.</summary>
public static class AccountRules
{
    /// <summary>The profile colours offered.</summary>
    public static readonly string[] Swatches =
        ["#6366f1", "#3b82f6", "#14b8a6", "#22c55e", "#f59e0b", "#ea580c", "#dc2626", "#ec4899", "#8b5cf6", "#64748b"];

    public const int NameMax = 100;
    public const int PasswordMin = 8;

    /// <summary>Two letters from a name ("Ada Lovelace" → "AL", "Ada" → "AD"), else the email's first letter, else "?".</summary>
    public static string Initials(string name, string? email = "")
    {
        var parts = (name ?? "").Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length >= 2)
            return (parts[0][..1] + parts[^1][..1]).ToUpperInvariant();
        if (parts.Length == 1)
            return parts[0][..Math.Min(2, parts[0].Length)].ToUpperInvariant();
        if (!string.IsNullOrEmpty(email))
            return email[..1].ToUpperInvariant();
        return "?";
    }

    /// <summary>Why a display name can't be saved; null when it can.</summary>
    public static string? NameProblem(string name)
    {
        var n = (name ?? "").Trim();
        if (n.Length == 0) return "Enter your name.";
        if (n.Length > NameMax) return $"Use {NameMax} characters or fewer.";
        return null;
    }

    /// <summary>Why a password change can't be sent; null when it can.</summary>
    public static string? PasswordProblem(string current, string next)
    {
        if (string.IsNullOrEmpty(current)) return "Enter your current password.";
        if ((next ?? "").Length < PasswordMin) return $"Use at least {PasswordMin} characters for the new password.";
        if (next == current) return "Choose a new password that differs from the current one.";
        return null;
    }

    /// <summary>A typed time as "HH:mm" ("9" → "09:00", "930" → "09:30", "9:30 pm" → "21:30"); null when it isn't one.</summary>
    public static string? NormalizeTime(string text)
    {
        var s = (text ?? "").Trim().ToLowerInvariant().Replace(".", ":");
        bool pm = false, am = false;
        if (s.EndsWith("pm")) { pm = true; s = s[..^2].Trim(); }
        else if (s.EndsWith("am")) { am = true; s = s[..^2].Trim(); }
        int h, m = 0;
        if (s.Contains(':'))
        {
            var p = s.Split(':');
            if (p.Length != 2 || p[1].Length != 2 || !int.TryParse(p[0], NumberStyles.None, CultureInfo.InvariantCulture, out h)
                || !int.TryParse(p[1], NumberStyles.None, CultureInfo.InvariantCulture, out m)) return null;
        }
        else if (s.Length is 1 or 2 && int.TryParse(s, NumberStyles.None, CultureInfo.InvariantCulture, out h)) { }
        else if (s.Length is 3 or 4 && int.TryParse(s, NumberStyles.None, CultureInfo.InvariantCulture, out var hm)) { h = hm / 100; m = hm % 100; }
        else return null;
        if (am || pm)
        {
            if (h is < 1 or > 12) return null;
            h = h % 12 + (pm ? 12 : 0);
        }
        if (h > 23 || m > 59) return null;
        return $"{h:00}:{m:00}";
    }

    /// <summary>The IANA time zones to choose from, with the saved one among them.</summary>
    public static IReadOnlyList<string> ZonesWith(string? zone)
    {
        var zones = new SortedSet<string>(StringComparer.Ordinal);
        foreach (var z in TimeZoneInfo.GetSystemTimeZones())
        {
            if (z.HasIanaId) zones.Add(z.Id);
            else if (TimeZoneInfo.TryConvertWindowsIdToIanaId(z.Id, out var iana)) zones.Add(iana);
        }
        zones.Add("UTC");
        if (!string.IsNullOrWhiteSpace(zone)) zones.Add(zone.Trim());
        return [.. zones];
    }

    /// <summary>A stored ISO time as a local date ("3 Nov 2026"); the text itself when it doesn't parse.</summary>
    public static string DateLabel(string? iso) =>
        DateTimeOffset.TryParse(iso, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal, out var d)
            ? d.ToLocalTime().ToString("d MMM yyyy", CultureInfo.CurrentCulture) : iso ?? "";

    /// <summary>What a connected app may do, from its granted scopes.</summary>
    public static string AccessLabel(string[] scopes)
    {
        bool write = scopes.Any(s => s.Contains("write", StringComparison.OrdinalIgnoreCase));
        bool read = write || scopes.Any(s => s.Contains("read", StringComparison.OrdinalIgnoreCase));
        return write ? "Read and write notes" : read ? "Read notes" : scopes.Length == 0 ? "No access" : string.Join(", ", scopes);
    }
}
