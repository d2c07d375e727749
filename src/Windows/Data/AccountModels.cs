namespace Jalrivio.Windows.Data;

/// <summary>
/// An account call's outcome: the value, or the error to show (with the server's code when it
/// gave one), or Offline when the service could not be reached.
/// </summary>
public sealed record AccountResult<T>(T? Value, string? Error, bool Offline, string? Code = null)
{
    public bool Ok => Error is null && !Offline;

    public static AccountResult<T> Off() => new(default, null, true);
}

/// <summary>The signed-in person as the account page shows them.</summary>
public sealed record AccountProfile(string Name, string Email, string Color);

/// <summary>A data export ready to save: its bytes and the file name to offer.</summary>
public sealed record ExportedData(byte[] Bytes, string FileName);

/// <summary>An app connected to the account; Access is the scopes in words.</summary>
public sealed record ConnectedAppInfo(string ClientId, string Name, string Access, string ConnectedAt, string? LastUsed);

public sealed record NotificationPrefs(string TimeZone, bool EmailEnabled, string DefaultReminderTime, bool DigestEnabled, string DigestTime);

/// <summary>A change to the notification settings; a null field is left as it is.</summary>
public sealed record NotificationChange(string? TimeZone, bool? EmailEnabled, string? DefaultReminderTime, bool? DigestEnabled, string? DigestTime);

/// <summary>A notebook as the workspace admin sees it, with who can open it.</summary>
public sealed record AdminNotebookInfo(string Id, string Name, string ColorHex, string CreatedBy, string? OwnerName, bool Mine,
    bool InTrash, IReadOnlyList<GrantInfo> Grants);
