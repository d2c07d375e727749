namespace Jalrivio.Windows.Text;

/// <summary>
/// Moving a workspace's content: export it as a zip, or make a new workspace from one.
/// </summary>
internal static class WorkspaceDataRules
{
    /// <summary>The largest import the server takes.</summary>
    public const long MaxImportBytes = 100L << 20;

    /// <summary>What the Export button says.</summary>
    public const string ExportWords =
        "A .zip of this workspace: its notebooks, pages, files, tasks and people. Owners and admins can export it.";

    public const string ImportWords =
        "Make a new workspace from a .zip that Export workspace made. You become its owner.";

    /// <summary>Why a picked file can't be imported, or null when it looks right, so the person is
    /// told before anything goes up.</summary>
    public static string? ImportProblem(string name, long size)
    {
        // Only the name's extension is checked. The contents are not looked at.
        if (!name.EndsWith(".zip", StringComparison.OrdinalIgnoreCase))
            return "Pick the .zip that Export workspace made.";
        // A zero or negative size is reported as empty before the cap is checked.
        if (size <= 0) return "That file is empty.";
        // MaxImportBytes is 100 × 1,048,576 = 104,857,600 bytes, and a file of exactly that size
        // passes. The "100 MB" in this message has to follow the constant.
        if (size > MaxImportBytes) return "That file is over the 100 MB the server takes.";
        return null;
    }

    /// <summary>What "Import as new" announces once it has worked.</summary>
    public static string Imported(string name) => "Imported as “" + name + "”";
}
