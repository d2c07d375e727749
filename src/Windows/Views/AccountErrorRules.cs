namespace Jalrivio.Windows.Views;

/// <summary>The fixed lines of the account and workspace data cards.</summary>
internal enum AccountString { ExportDone, ImportDone, ImportWorking, ImportWrongFile }

/// <summary>The words the data cards show for their outcomes.</summary>
internal static class AccountErrorRules
{
    public const string Busy = "Something went wrong. Try again in a moment.";
    public const string Offline = "You’re offline. Try again when you’re connected.";

    public static string Str(AccountString s) => s switch
    {
        AccountString.ExportDone => "Export saved.",
        AccountString.ImportDone => "Import finished.",
        AccountString.ImportWorking => "Importing…",
        AccountString.ImportWrongFile => "That file isn’t a workspace export (.zip).",
        _ => "",
    };

    /// <summary>A failed sync-backed action: offline first, then the server's own words, else Busy.</summary>
    public static string Sync(string? error, bool offline) =>
        offline ? Offline : string.IsNullOrWhiteSpace(error) ? Busy : error;
}
