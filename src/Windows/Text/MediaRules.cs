using System.Globalization;

namespace Jalrivio.Windows.Text;

/// <summary>Pictures and attached files in a box: sizes, names, icons and upload wording.</summary>
internal static class MediaRules
{
    public const double MinWidth = 48;
    public const double MaxWidth = 2000;
    /// <summary>A picture with neither an attribute size nor a loaded size yet shows at this height.</summary>
    public const double PlaceholderHeight = 160;

    public static readonly string[] PictureExtensions = [".png", ".jpg", ".jpeg", ".gif", ".webp", ".bmp"];

    /// <summary>A picture width kept between <see cref="MinWidth"/> and <see cref="MaxWidth"/>; NaN or less gives the minimum.</summary>
    public static double ClampWidth(double w) => double.IsNaN(w) ? MinWidth : Math.Clamp(w, MinWidth, MaxWidth);

    /// <summary>
    /// The size a picture shows at: its attribute size when set, else its loaded size, scaled down
    /// (keeping its shape) to fit the content width, never up.
    /// </summary>
    public static (double W, double H) DisplaySize(double w, double h, double assetW, double assetH, double contentW)
    {
        if (!(w > 0) || !(h > 0)) (w, h) = (assetW, assetH);
        if (!(w > 0) || !(h > 0)) return (contentW, PlaceholderHeight);
        if (w > contentW && contentW > 0) (w, h) = (contentW, h * contentW / w);
        return (w, h);
    }

    /// <summary>The extension with its dot, lower-cased (".png"); "" when there is none. A query or
    /// fragment of an address is not part of it.</summary>
    public static string ExtOf(string name)
    {
        var s = name ?? "";
        var cut = s.IndexOfAny(['?', '#']);
        if (cut >= 0) s = s[..cut];
        var slash = s.LastIndexOfAny(['/', '\\']);
        var dot = s.LastIndexOf('.');
        return dot > slash + 1 && dot < s.Length - 1 ? s[dot..].ToLowerInvariant() : "";
    }

    public static bool IsImage(string? mime) => mime?.StartsWith("image/", StringComparison.OrdinalIgnoreCase) == true;

    /// <summary>The icon name for a file card, from its type and, failing that, its extension.</summary>
    public static string IconOf(string? mime, string name)
    {
        if (IsImage(mime)) return "image";
        return ExtOf(name) switch
        {
            ".pdf" or ".doc" or ".docx" or ".txt" or ".md" or ".rtf" => "file-text",
            ".zip" or ".7z" or ".rar" or ".gz" or ".tar" => "file-archive",
            ".mp3" or ".wav" or ".m4a" or ".ogg" => "file-audio",
            ".mp4" or ".mov" or ".webm" or ".mkv" => "file-video",
            ".xls" or ".xlsx" or ".csv" => "file-spreadsheet",
            _ => "file",
        };
    }

    /// <summary>The file name of a path, or "file" for a blank one.</summary>
    public static string NameOrFile(string? path)
    {
        var n = Path.GetFileName((path ?? "").Trim().TrimEnd('/', '\\'));
        return n.Length == 0 ? "file" : n;
    }

    /// <summary>A name safe to save under: characters Windows refuses become "_", trailing dots and
    /// spaces go, and a blank result is "file".</summary>
    public static string SafeFileName(string? name)
    {
        var bad = Path.GetInvalidFileNameChars().Concat(['<', '>', ':', '"', '/', '\\', '|', '?', '*']).ToHashSet();
        var s = new string((name ?? "").Select(c => bad.Contains(c) || char.IsControl(c) ? '_' : c).ToArray()).Trim().TrimEnd('.', ' ');
        return s.Length == 0 ? "file" : s;
    }

    /// <summary>A byte count in words: "512 B", "1.5 KB", "2.3 MB", "1.1 GB".</summary>
    public static string SizeText(double bytes)
    {
        if (bytes < 1024) return Math.Max(0, bytes).ToString("0", CultureInfo.InvariantCulture) + " B";
        string[] units = ["KB", "MB", "GB", "TB"];
        var v = bytes / 1024;
        var i = 0;
        while (v >= 1024 && i < units.Length - 1) { v /= 1024; i++; }
        return v.ToString(v < 10 ? "0.#" : "0", CultureInfo.InvariantCulture) + " " + units[i];
    }

    /// <summary>Why an upload of <paramref name="name"/> failed, in words.</summary>
    public static string UploadError(int? status, string? code, string? message, string? name, bool offline)
    {
        var what = string.IsNullOrEmpty(name) ? "The file" : "“" + name + "”";
        if (offline) return what + " couldn't be uploaded while offline. Try again when you're connected.";
        if (status == 413 || code == "file_too_large") return what + " is too large to upload. Files can be up to 25 MB.";
        if (status == 415 || code == "unsupported_type") return what + " is a kind of file that can't be uploaded.";
        if (status is 401 or 403) return "You don't have permission to upload to this page.";
        if (status == 507 || code == "storage_full") return "There is no room left in this workspace for " + what + ".";
        return what + " couldn't be uploaded." + (string.IsNullOrWhiteSpace(message) ? "" : " " + message.Trim());
    }
}
