using System.Reflection;
using Microsoft.Windows.AppLifecycle;
using Jalrivio.Native;
using Jalrivio.Windows.Text;
using Task = System.Threading.Tasks.Task;
using WindowsPushNotificationManager = Microsoft.Windows.PushNotifications.PushNotificationManager;

namespace Jalrivio.Windows.Data;

/// <summary>
/// Windows push: a WNS channel registered with the server through the core. Gated on the
/// configured object id and a networked source; with either absent the launch and sign-in flows
/// are exactly as before. PushRules is the decision surface, its tests run without package identity.
/// </summary>
internal static class PushRegistration
{
    private static bool _registered;
    private static int _retrying;
    /// <summary>The URI this process uploaded, for unregister at sign-out.</summary>
    public static string? Uri { get; private set; }

    /// <summary>
    /// The env override, else the object id stamped into the assembly by AssemblyMetadata.
    /// </summary>
    public static string ConfiguredObjectId
    {
        get
        {
            // An empty variable counts as unset.
            string env = Environment.GetEnvironmentVariable("JALRIVIO_WNS_OBJECT_ID") ?? "";
            if (env.Length > 0) return env;

            var attrs = typeof(PushRegistration).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>();
            // With neither source set this is "", which ObjectId turns into null, so push stays
            // off.
            return attrs.FirstOrDefault(a => a.Key == "WnsEntraObjectId")?.Value ?? "";
        }
    }

    // Push needs a configured object id and a networked source
    // (JALRIVIO_SOURCE=offline goes nowhere near the network).
    private static bool Enabled => PushRules.ObjectId(ConfiguredObjectId) is not null
        && !string.Equals(Environment.GetEnvironmentVariable("JALRIVIO_SOURCE"), "offline",
            StringComparison.OrdinalIgnoreCase);

    /// <summary>Call once at launch. Cheap and idempotent; a failure leaves the app running
    /// without push.</summary>
    public static void Initialise()
    {
        if (_registered || !Enabled) return;
        try
        {
            if (!WindowsPushNotificationManager.IsSupported()) return;
            WindowsPushNotificationManager.Default.Register();
            // Set only after Register succeeds, so a failed or unsupported launch lets a later
            // Initialise try again.
            _registered = true;
        }
        catch (Exception)
        {
            // Not registering is a supported state: the app works exactly as before, without push.
        }
    }

    /// <summary>Create the WNS channel and hand it to the core. Best-effort, and bounded: retries
    /// follow PushRetryRules while the session stays signed in and no channel is registered.</summary>
    public static async Task RegisterAsync(AppSession session)
    {
        // Requires a successful Initialise; without it no channel is created.
        if (!Enabled || !_registered) return;
        var objectId = PushRules.ObjectId(ConfiguredObjectId);
        // Binds the non-null Guid; ObjectId already rejects Guid.Empty.
        if (objectId is not { } id) return;
        // Single-flight: a second caller while a cycle runs leaves it to that cycle.
        if (Interlocked.Exchange(ref _retrying, 1) == 1) return;
        try
        {
            int failures = 0;
            // After each pause the loop stops once the session leaves SignedIn or another path,
            // such as Reregister, has set Uri.
            do
            {
                if (await TryRegisterAsync(session, id)) return;
                // The first failure passes 1. A null delay ends the cycle with no channel
                // registered.
                var delay = PushRetryRules.NextDelay(++failures, true);
                if (delay is not { } pause) return;
                await Task.Delay(pause);
            }
            while (session.Phase == SessionPhase.SignedIn && Uri is null);
        }
        finally
        {
            // Reset even when the cycle ends early or throws, so a later call can start a fresh
            // cycle.
            Volatile.Write(ref _retrying, 0);
        }
    }

    private static async Task<bool> TryRegisterAsync(AppSession session, Guid id)
    {
        try
        {
            var result = await WindowsPushNotificationManager.Default.CreateChannelAsync(id);
            // The channel URI is checked before it reaches the server.
            if (result.Status != Microsoft.Windows.PushNotifications.PushNotificationChannelStatus.CompletedSuccess
                || !PushRules.IsChannelUri(result.Channel.Uri.ToString()))
                return false;
            var uri = result.Channel.Uri.ToString();
            await session.CallAsync(c =>
            {
                c.RegisterPushDevice(uri, "windows");
                return 0;
            });
            // Set only after the server accepted the device, so Uri never names a channel the
            // server doesn't hold from this process.
            Uri = uri;
            return true;
        }
        catch (Exception)
        {
            return false; // WNS reachable but failing, transient by nature: retry
        }
    }

    /// <summary>Remove the channel's server row at sign-out, while the session still holds the
    /// token.</summary>
    public static void Unregister(Jalrivio.Native.Core core)
    {
        var uri = Uri;
        if (uri is null) return;
        // Uri is cleared only when the server call succeeds; after a failure it still holds the
        // old channel.
        try { core.UnregisterPushDevice(uri); Uri = null; }
        catch (Exception) { } // sign-out proceeds regardless
    }

    /// <summary>Register a known channel URI under the core's current session.</summary>
    public static void Reregister(Jalrivio.Native.Core core, string uri)
    {
        // Guards callers that pass null despite the non-nullable parameter.
        if (uri is null) return;
        try { core.RegisterPushDevice(uri, "windows"); Uri = uri; }
        catch (Exception) { } // push just won't be live; nothing else changes
    }

    /// <summary>The configured server: the env override, else production or staging as the app
    /// is built.</summary>
    public static string ServerUrl =>
        Environment.GetEnvironmentVariable("JALRIVIO_SERVER")?.Trim().TrimEnd('/') switch
        {
            { Length: > 0 } url => url,
            _ => AppSettings.Staging
                ? "https://staging.remindhub.example"
                : "https://app.remindhub.example",
        };

    /// <summary>The push toast the app was launched with, if any.</summary>
    public static PushToast? LaunchToast()
    {
        try
        {
            // Only app-notification activations are read; any other launch gives null.
            if (AppInstance.GetCurrent().GetActivatedEventArgs() is
                { Kind: Microsoft.Windows.AppLifecycle.ExtendedActivationKind.AppNotification } args &&
                args.Data is Microsoft.Windows.AppNotifications.AppNotificationActivatedEventArgs a)
                return PushRules.Parse(a.Argument);
        }
        catch (Exception) { } // activation data shouldn't be able to fail us; absent is absent
        return null;
    }

    /// <summary>Snooze a reminder on the server with a core client of its own. Null on success,
    /// else the error text.</summary>
    public static string? Snooze(string serverUrl, string token, string option)
    {
        try
        {
            // Its own client, disposed on return, so the snooze doesn't go through a session.
            using var core = new Jalrivio.Native.Core(serverUrl);
            core.SnoozeReminder(token, option);
            return null;
        }
        catch (Exception e) { return ErrorText.Message(e, false); }
    }
}

/// <summary>What a push toast's activation asks for: Open carries a URL and/or a task id,
/// Snooze carries the reminder's token and a validated option.</summary>
internal sealed record PushToast(
    PushToastKind Kind, string SnoozeToken, string Option, string Url, string TaskId);

/// <summary>The decision surface for push notifications, separate from the WNS/WinAppSDK calls
/// in PushRegistration so it's testable without package identity.</summary>
internal static class PushRules
{
    private const string Acc = "https://app.notes-service.example";

    /// <summary>The snooze option vocabulary. A toast carrying anything else is dropped.</summary>
    public static readonly string[] SnoozeOptions = ["10m", "1h", "tomorrow"];

    /// <summary>Parse a toast's argument string.</summary>
    public static PushToast? Parse(string arguments) =>
        Parse(ReminderRules.ParseArguments(arguments));

    /// <summary>Parse a toast's arguments into what the app should do. Empty values count as
    /// absent.</summary>
    public static PushToast? Parse(IReadOnlyDictionary<string, string> p)
    {
        // A missing key and an empty value both read as null.
        string? Value(string key) =>
            p.TryGetValue(key, out var value) && value.Length > 0 ? value : null;

        switch (Value("action"))
        {
            case "snooze":
            {
                var token = Value("snoozeToken");
                if (token is null) return null;
                var option = Value("option");
                // Ordinal match against the vocabulary, so "1H" or " 1h" drops the toast.
                if (option is null || !SnoozeOptions.Contains(option)) return null;
                // Only the fields for the kind are filled. Snooze leaves Url and TaskId null
                // despite their non-nullable types.
                return new PushToast(PushToastKind.Snooze, token, option, null!, null!);
            }
            case "open":
            {
                var url = Value("url");
                var taskId = Value("taskId");
                if (url is null && taskId is null) return null;
                // At least one of url and taskId is non-null; the other may be null.
                return new PushToast(PushToastKind.Open, null!, null!, url!, taskId!);
            }
            default:
                return null;
        }
    }

    /// <summary>An app link for a rooted path; null for anything else, including
    /// protocol-relative paths.</summary>
    public static string? LinkOf(string? path)
    {
        // "/" gives null, as do "//host/x" and "/\host", which would otherwise leave the app's
        // host. "/tasks/5" gives Acc + "/tasks/5".
        if (path is null || path.Length <= 1 || path[0] != '/' || path[1] == '/' || path[1] == '\\')
            return null;
        return Acc + path;
    }

    /// <summary>Only an https WNS endpoint on the default port, without user info, is accepted
    /// as a channel.</summary>
    public static bool IsChannelUri(string? uri) =>
        uri is not null
        && uri.Length <= 2048
        && System.Uri.TryCreate(uri, UriKind.Absolute, out var parsed)
        && parsed.Scheme == System.Uri.UriSchemeHttps
        && parsed.IsDefaultPort
        && string.IsNullOrEmpty(parsed.UserInfo)
        && parsed.Host.EndsWith(".notify.windows.com", StringComparison.OrdinalIgnoreCase);

    /// <summary>The configured object id, or null when it's missing, malformed or empty.</summary>
    public static Guid? ObjectId(string? config) =>
        Guid.TryParse(config?.Trim(), out var id) && id != Guid.Empty ? id : null;
}
