namespace Jalrivio.Windows.Text;

/// <summary>
/// Which temporary print files are the app's own and old enough to clear.
/// </summary>
public static class PrintTempRules
{
    /// <summary>The start of a print file's name; matched case-blind.</summary>
    public const string Prefix = "jalrivio-print-";

    /// <summary>True when the file name is one of the app's print files: the prefix and an .html end.</summary>
    public static bool IsPrintTemp(string fileName) =>
        fileName.StartsWith(Prefix, StringComparison.OrdinalIgnoreCase)
        && fileName.EndsWith(".html", StringComparison.OrdinalIgnoreCase);

    /// <summary>How old a print file must be before it is cleared, so one still in use is left alone.</summary>
    public static readonly TimeSpan MinAge = TimeSpan.FromMinutes(5);

    /// <summary>Whether this entry is a print file and old enough to clear.</summary>
    public static bool IsStale(string fileName, DateTime lastWriteUtc, DateTime nowUtc) =>
        IsPrintTemp(fileName) && nowUtc - lastWriteUtc >= MinAge;
}
