/*
 * Cleans a suggested export file name into a usable .zip name, falling back to a default, and
 * holds the text that describes what the export contains.
 */
namespace Jalrivio.Windows.Text;

internal static class ExportRules
{
    public const string DefaultName = "jalrivio-data.zip";
    public const string Detail = "A .zip with your profile, every page you can open (as Markdown), files you uploaded, your tasks, your comments and your notification settings.";

    public static string FileName(string? suggested)
    {
        string name = (suggested ?? "").Trim();
        foreach (char c in Path.GetInvalidFileNameChars())
            name = name.Replace(c, '_');
        name = name.Trim().TrimEnd('.');
        if (name.Length == 0) return DefaultName;
        // The cut is trimmed again so no trailing space is left, and the .zip suffix is added
        // after the 120-character cap.
        if (name.Length > 120) name = name[..120].TrimEnd();
        return name.EndsWith(".zip", StringComparison.OrdinalIgnoreCase) ? name : name + ".zip";
    }
}
