/*
 * Keeps the sign-in state for one server at a time: the current Core, the phase, the user, the
 * notes source and the error text, and it raises Changed after each state change. Restore starts
 * from the saved token in one of two ways. If the cached profile and workspaces allow it, it opens
 * offline as an unconfirmed session and KeepTryingAsync confirms it in the background; otherwise
 * it resumes online. Every async path snapshots _core before awaiting and drops its result if
 * ToggleStaging or EndSession replaced the core meanwhile. Rotated refresh tokens reach
 * CredentialStore through Store or TokenKeeper. AppSettings lazily loads one JSON file, holds it
 * in memory, and rewrites the whole file on each setter.
 */
using System.Text.Json;

namespace Jalrivio.Windows.Data;
using Jalrivio.Native;
using NetworkStatus = global::Windows.Networking.Connectivity.NetworkStatusChangedEventHandler;
using NetworkInformation = global::Windows.Networking.Connectivity.NetworkInformation;
using NetworkConnectivityLevel = global::Windows.Networking.Connectivity.NetworkConnectivityLevel;
using Microsoft.UI.Dispatching;
using Jalrivio.Windows.Text;

// The apps single source of truth.
internal sealed class AppSession
{
    /// <summary>
    /// These are the only two built-in servers. IsProduction compares ServerUrl with Production by
    /// string, so a URL set from the environment that differs only in case or form reads as not
    /// production.
    /// </summary>
    public const string Production = "https://app.service.example";
    public const string Staging = "https://staging.service.example";

    // JALRIVIO_SERVER fixes the server.
    public string ServerUrl { get; private set; }
    /// <summary>
    /// True when JALRIVIO_SERVER is non-empty after trimming. ToggleStaging then does nothing.
    /// </summary>
    public bool ServerFixedByEnv { get; }
    public string? Error { get; private set; }
    /// <summary>
    /// Set only for the duration of Register and SignIn.
    /// </summary>
    public bool Busy { get; private set; }

    /// Offline start: couldn't open a session while the internet was off.
    public bool CanRetryRestore { get; private set; }
    /// A session is open without a verified bearer; we're confirming before trusting it.
    public bool Unconfirmed { get; private set; }

    public User? User { get; private set; }
    /// <summary>
    /// Exists while signed in with a verified email, or during an offline open. DidSignIn disposes
    /// it and sets it to null when the user is unverified.
    /// </summary>
    public CoreNotesSource? Source { get; private set; }
    /// <summary>
    /// Raised after each state change. Subscribers read the properties again rather than receiving
    /// arguments.
    /// </summary>
    public event System.Action? Changed;

    /// <summary>
    /// Taken from the constructing thread, so AppSession must be built on a thread with a
    /// dispatcher queue for Post to work.
    /// </summary>
    private readonly DispatcherQueue _ui = DispatcherQueue.GetForCurrentThread();
    /// <summary>
    /// Admits one RunAsync call at a time. Restore, KeepTryingAsync and CallBesideAsync call the
    /// core without it.
    /// </summary>
    private readonly SemaphoreSlim _gate = new(1, 1);
    public SessionPhase Phase { get; private set; } = SessionPhase.SignedOut;
    /// <summary>
    /// Replaced by ToggleStaging and EndSession. Async methods compare their snapshot with this
    /// field by reference after each await.
    /// </summary>
    private Core _core;
    /// <summary>
    /// Written both by the UI flow and by TokenKeeper, which can run on whatever thread the core
    /// calls its listener from.
    /// </summary>
    private volatile string? _savedToken;
    /// <summary>
    /// Completed by RetryRestoreNow to cut short a backoff wait in KeepTryingAsync.
    /// </summary>
    private TaskCompletionSource _wake = new(TaskCreationOptions.RunContinuationsAsynchronously);

    public bool Preview { get; }

    public AppSession(bool preview = false)
    {
        Preview = preview;
        var fromEnv = System.Environment.GetEnvironmentVariable("JALRIVIO_SERVER")?.Trim().TrimEnd('/');
        ServerFixedByEnv = !string.IsNullOrEmpty(fromEnv);
        // The environment wins over the saved Staging flag.
        ServerUrl = ServerFixedByEnv ? fromEnv! : (AppSettings.Staging ? Staging : Production);
        _core = NewCore(ServerUrl);
        if (!preview)
        {
            // The event is marshalled to the UI queue. If subscribing fails, network changes
            // simply go unobserved.
            try { NetworkInformation.NetworkStatusChanged += new NetworkStatus((_) => Post(OnNetworkChanged)); }
            catch (System.Exception) { }
        }
    }

    public bool IsProduction => ServerUrl == Production;
    /// <summary>
    /// Authority keeps the port, e.g. "staging.service.example:8443". A URL that is not absolute is
    /// returned unchanged.
    /// </summary>
    public string Host => System.Uri.TryCreate(ServerUrl, System.UriKind.Absolute, out var u) ? u.Authority : ServerUrl;

    // Open the store beside our settings; if it cannot be opened, start without one.
    private static Core MakeCore(string url)
    {
        // Any failure in creating the folder or opening the store falls back to a Core with no
        // store.
        try
        {
            string folder = System.IO.Path.Combine(AppSettings.Folder, "Store");
            System.IO.Directory.CreateDirectory(folder);
            // One store file per server. A port's colon is not valid in a Windows file name, so
            // "staging.service.example:8443" gives "jalrivio-staging.service.example-8443.sqlite".
            string tag = System.Uri.TryCreate(url, System.UriKind.Absolute, out var uri) ? uri.Authority.Replace(':', '-') : "server";
            return Core.WithStore(url, System.IO.Path.Combine(folder, "jalrivio-" + tag + ".sqlite"));
        }
        catch
        {
            return new Core(url);
        }
    }

    // Wire rotated tokens into the credential store. Previews have none.
    private Core NewCore(string url)
    {
        var core = MakeCore(url);
        if (Preview) return core;
        // The keeper ignores rotations until keeper.Core is set. It also ignores them once this
        // core is no longer the session's _core, so a discarded core cannot overwrite the new
        // server's credentials.
        var keeper = new TokenKeeper(this, url);
        try { core.SetTokenListener(keeper); } catch (System.Exception) { }
        keeper.Core = core;
        try { core.SetNetworkReachable(Reachable()); } catch (System.Exception) { }
        return core;
    }

    // Unknown reads as reachable.
    private static bool Reachable()
    {
        try
        {
            // A null profile leaves l null, which reads as unreachable. Only an exception reads as
            // reachable.
            var l = NetworkInformation.GetInternetConnectionProfile()?.GetNetworkConnectivityLevel();
            return l == NetworkConnectivityLevel.InternetAccess || l == NetworkConnectivityLevel.ConstrainedInternetAccess;
        }
        catch (System.Exception) { return true; }
    }

    // A retry on reconnect must not wait out the backoff.
    private void OnNetworkChanged()
    {
        bool network = Reachable();
        var core = _core;
        // The snapshot keeps a later core replacement from receiving this update. The call runs on
        // the thread pool so a slow core call does not block the UI queue.
        System.Threading.Tasks.Task.Run(() =>
        {
            try { core.SetNetworkReachable(network); }
            catch (System.Exception) { }
        });
        // Only regaining the network triggers a retry.
        if (network) RetryRestoreNow();
    }

    private void Raise() => Changed?.Invoke();

    public async void Restore()
    {
        var savedToken = CredentialStore.Read(ServerUrl);
        // With no saved token there is nothing to resume, so no retry is offered.
        if (savedToken is null)
        {
            Phase = SessionPhase.SignedOut;
            CanRetryRestore = false;
            Raise();
            return;
        }
        var core = _core;
        Error = null;
        int cached = 0;
        // The number of cached workspaces. Any failure counts as zero.
        try { cached = (await System.Threading.Tasks.Task.Run(() => core.CachedWorkspaces()))?.Length ?? 0; }
        catch { }
        // ToggleStaging or EndSession may have replaced the core during the await.
        if (!ReferenceEquals(core, _core)) return;
        // Decides from the cached count and the decoded last profile whether an offline open is
        // possible. A null result means resume online.
        User? local = OfflineStart.OpenFromStore(cached, OfflineStart.Decode(AppSettings.LastUser(ServerUrl)));
        if (local is not null)
        {
            // Failures here are ignored. The session still opens signed in but unconfirmed, and
            // KeepTryingAsync later confirms it or ends it.
            try { await System.Threading.Tasks.Task.Run(() => core.ResumeOffline(savedToken, local)); }
            catch (System.Exception) { }
            if (!ReferenceEquals(core, _core)) return;
            _savedToken = savedToken;
            User = local;
            CanRetryRestore = false;
            Unconfirmed = true;
            Phase = SessionPhase.SignedIn;
            Source = new CoreNotesSource(this, local);
            Raise();
            Source.Start();
            // Not awaited. The loop runs on its own until it ends itself.
            _ = KeepTryingAsync(core);
            return;
        }
        Phase = SessionPhase.Restoring;
        Raise();
        var outcome = await System.Threading.Tasks.Task.Run(() => core.ResumeSession(savedToken));
        if (!ReferenceEquals(core, _core)) return;
        switch (outcome)
        {
            case ResumeOutcome.Restored restored:
                // The core's current refresh token takes precedence. The token inside the result
                // is used only when the core returns null.
                DidSignIn(restored.SignedIn.User, core.RefreshToken() ?? restored.SignedIn.RefreshToken);
                break;
            // The server rejected the token, so the credentials and the last profile are removed
            // and no retry is offered.
            case ResumeOutcome.SignedOut:
                Phase = SessionPhase.SignedOut;
                CredentialStore.Delete(ServerUrl);
                AppSettings.ClearLastUser(ServerUrl);
                CanRetryRestore = false;
                Error = "You were signed out. Sign in again.";
                Raise();
                break;
            // Other outcomes keep the token and set CanRetryRestore so that a reconnect calls
            // Restore again.
            default:
                Phase = SessionPhase.SignedOut;
                CanRetryRestore = true;
                Error = OfflineStart.ResumeProblem(outcome);
                Raise();
                break;
        }
    }

    // Losing connectivity is the usual reason restore fails; waiting on a timer left signed out.
    public void RetryRestoreNow()
    {
        // An unconfirmed session only needs its backoff woken. A failed restore clears
        // CanRetryRestore before calling Restore, so repeated network events start at most one
        // restore.
        if (Unconfirmed) _wake.TrySetResult();
        else if (CanRetryRestore && Phase == SessionPhase.SignedOut) { CanRetryRestore = false; Restore(); }
    }

    // Self-ends on signed-out, success, or a sign-in.
    private async System.Threading.Tasks.Task KeepTryingAsync(Core core)
    {
        int tries = 0;
        for (;;) {
            // Prefers the core's latest token over the stored one. Losing both ends the session
            // with no message.
            string? token = core.RefreshToken() ?? CredentialStore.Read(ServerUrl);
            if (token is null) { EndSession(null); return; }
            // Renewed before each attempt, so a wake arriving during ResumeSession completes this
            // instance and skips the following delay.
            _wake = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
            var outcome = await System.Threading.Tasks.Task.Run(() => core.ResumeSession(token));
            // Stops when the core was replaced, the user signed out, or another path such as
            // RecheckEmail already confirmed the session through DidSignIn.
            if (!ReferenceEquals(core, _core) || Phase != SessionPhase.SignedIn || !Unconfirmed) return;
            switch (outcome) {
                case ResumeOutcome.Restored restored:
                    // Unconfirmed is cleared before DidSignIn. For a verified user DidSignIn keeps
                    // the existing Source and does not start it again, so going live and push
                    // registration happen here. For an unverified user it disposes Source, which
                    // skips this block.
                    Unconfirmed = false;
                    DidSignIn(restored.SignedIn.User, core.RefreshToken() ?? restored.SignedIn.RefreshToken);
                    if (Source is not null && restored.SignedIn.User.EmailVerified)
                    {
                        Source.GoLive();
                        PushRegistration.RegisterAsync(this);
                    }
                    return;
                default:
                    // OfflineStart.GiveUp receives whether the server reported sign-out and
                    // decides whether to stop retrying.
                    if (OfflineStart.GiveUp(outcome is ResumeOutcome.SignedOut))
                    {
                        CredentialStore.Delete(ServerUrl);
                        AppSettings.ClearLastUser(ServerUrl);
                        EndSession("You were signed out. Sign in again.");
                        return;
                    }
                    // Waits RetryDelay(tries) or a wake, whichever comes first. tries counts
                    // failed attempts starting from 0.
                    await System.Threading.Tasks.Task.WhenAny(
                        System.Threading.Tasks.Task.Delay(OfflineStart.RetryDelay(tries)), _wake.Task);
                    if (!ReferenceEquals(core, _core) || Phase != SessionPhase.SignedIn || !Unconfirmed) return;
                    tries++;
                    break;
            }
        }
    }


    public bool NeedsEmailCheck => Phase == SessionPhase.SignedIn && User is User u && !u.EmailVerified;

    public void ClearError()
    {
        // Avoids raising Changed when nothing changed.
        if (Error is null) return;
        Error = null;
        Raise();
    }

    public async void Register(string name, string email, string password)
    {
        // Name and email are trimmed before validation. The password is used as typed.
        name = name.Trim(); email = email.Trim();
        var problem = PeopleRules.SignUpProblem(name, email, password);
        if (problem is not null) { Error = problem; Raise(); return; }
        Busy = true; Error = null; Raise();
        if (Preview)
        {
            await System.Threading.Tasks.Task.Delay(150); Busy = false;
            // The preview user is unverified and gets no Source, so the verify gate shows.
            User = new User("preview", email, name, "#6366f1", false); Phase = SessionPhase.SignedIn; Raise();
            return;
        }
        var core = _core;
        try
        {
            // The refresh token is read in the same gated pool call, right after Register returns.
            var (signedIn, rotated) = await RunAsync(core, c => (c.Register(name, email, password), c.RefreshToken()));
            if (!ReferenceEquals(core, _core)) return;
            Busy = false; DidSignIn(signedIn.User, rotated ?? signedIn.RefreshToken);
        }
        catch (System.Exception e)
        {
            if (!ReferenceEquals(core, _core)) return;
            Busy = false; Error = ErrorText.Message(e); Raise();
        }
    }

    public async void ResendVerification(System.Action<ResendOutcome> done)
    {
        // Falls back to an empty email when no user is set.
        string email = User?.Email ?? "";
        if (Preview)
        {
            await System.Threading.Tasks.Task.Delay(150);
            done(new ResendOutcome(ResendRules.Sent(email), null, ResendRules.CooldownSeconds, false));
            return;
        }
        var core = _core;
        try
        {
            bool devCode = await RunAsync(core, c => c.ResendVerification());
            if (!ReferenceEquals(core, _core)) return;
            // When the core reports a dev code, the email is rechecked at once with no cooldown.
            // The last argument is true only when the recheck returned null, meaning the email is
            // confirmed.
            if (devCode)
            {
                RecheckEmail(msg =>
                    done(new ResendOutcome(msg, null, 0, msg is null)));
            }
            else done(new ResendOutcome(ResendRules.Sent(email), null, ResendRules.CooldownSeconds, false));
        }
        catch (System.Exception e)
        {
            if (!ReferenceEquals(core, _core)) return;
            // Both are null for errors that are not server errors. The server's message is
            // preferred, and the cooldown depends on the status.
            int? status = (e as CoreException.Server)?.status;
            string? message = (e as CoreException.Server)?.message;
            done(new ResendOutcome(null, string.IsNullOrEmpty(message) ? ErrorText.Message(e) : message, ResendRules.CooldownAfterError(status), false));
        }
    }

    // Asks the server again for the signed-in user.
    public async void RecheckEmail(System.Action<string?> done)
    {
        if (Preview)
        {
            await System.Threading.Tasks.Task.Delay(150);
            done("Not confirmed yet. Open the link in the email we sent, then try again.");
            return;
        }
        // Uses the token known in memory, falling back to the credential store.
        string? token = _savedToken ?? CredentialStore.Read(ServerUrl);
        if (token is null) { done("Sign in again."); return; }
        var core = _core;
        try
        {
            var (signedIn, rotated) = await RunAsync(core, c => (c.RestoreSession(token), c.RefreshToken()));
            if (!ReferenceEquals(core, _core)) return;
            // DidSignIn updates the user. If the email is now verified, a Source is created and
            // started, since unverified users have none.
            DidSignIn(signedIn.User, rotated ?? signedIn.RefreshToken);
            done(signedIn.User.EmailVerified ? null : "Not confirmed yet. Open the link in the email we sent, then try again.");
        }
        catch (System.Exception e)
        {
            if (!ReferenceEquals(core, _core)) return;
            done(ErrorText.Message(e));
        }
    }

    public async void SignIn(string email, string password)
    {
        if (Preview) { Error = "Sign-in is not available in this preview."; Raise(); return; }
        email = email.Trim();
        if (email.Length == 0 || password.Length == 0) { Error = "Enter your email and password."; Raise(); return; }
        Busy = true; Error = null; Raise();
        var core = _core;
        try
        {
            var (signedIn, rotated) = await RunAsync(core, c => (c.SignIn(email, password), c.RefreshToken()));
            if (!ReferenceEquals(core, _core)) return;
            Busy = false; DidSignIn(signedIn.User, rotated ?? signedIn.RefreshToken);
        }
        catch (System.Exception e)
        {
            if (!ReferenceEquals(core, _core)) return;
            // signingIn: true lets ErrorText phrase the failure for a sign-in.
            Busy = false; Error = ErrorText.Message(e, signingIn: true); Raise();
        }
    }

    public void SignOut()
    {
        var core = _core;
        if (!Preview)
        {
            // Push unregistration and server sign-out run on the old core snapshot without being
            // awaited. Local credentials go at once, and EndSession gives the session a fresh
            // core.
            System.Threading.Tasks.Task.Run(() => { PushRegistration.Unregister(core); try { core.SignOut(); } catch { } });
            CredentialStore.Delete(ServerUrl);
            AppSettings.ClearLastUser(ServerUrl);
        }
        EndSession(null);
    }

    public void ToggleStaging()
    {
        // Switching servers is refused while signed in or when the server is fixed by the
        // environment.
        if (Phase == SessionPhase.SignedIn || ServerFixedByEnv) return; // sign out first
        bool next = IsProduction;
        AppSettings.Staging = next;
        ServerUrl = next ? Staging : Production;
        _core = NewCore(ServerUrl);
        // Restore looks up the new server's saved token. The final Raise covers the error reset
        // even when Restore returns early.
        Error = null; Restore(); Raise();
    }

    private void DidSignIn(User user, string? token)
    {
        // The token is stored first, so it survives even if a Changed handler fails.
        Store(token);
        if (!Preview) AppSettings.SetLastUser(ServerUrl, OfflineStart.Encode(user));
        User = user; Error = null; CanRetryRestore = false; Unconfirmed = false; Phase = SessionPhase.SignedIn;
        // An existing Source, such as one from an offline open, is told the confirmed user.
        Source?.ConfirmUser(user);
        if (!user.EmailVerified)
        {
            // Show the verify gate instead of the app.
            Source?.Dispose(); Source = null; Raise(); return;
        }
        // An existing Source is kept rather than restarted, and push registration is not repeated.
        if (Source is not null) { Raise(); return; }
        Source = new CoreNotesSource(this, user); Raise(); Source.Start();
        PushRegistration.RegisterAsync(this);
    }

    private void EndSession(string? message)
    {
        Source?.Dispose(); Source = null;
        User = null; _savedToken = null; Busy = false; CanRetryRestore = false; Unconfirmed = false;
        // A fresh core ensures the next session does not share the old core's state.
        _core = NewCore(ServerUrl);
        Error = message; Phase = SessionPhase.SignedOut; Raise();
    }

    /// Rotated session token, saved only when it changed.
    public void KeepToken(string? token) => Store(token);

    private void Store(string? token)
    {
        // Skips null and unchanged tokens, so repeated calls do not rewrite the credential store.
        if (token is null || token == _savedToken) return;
        CredentialStore.Write(ServerUrl, token);
        _savedToken = token;
    }

    internal Core Core => _core;
    private async System.Threading.Tasks.Task<T> RunAsync<T>(Core core, System.Func<Core, T> work)
    {
        // Waiting for the gate happens before the pool thread is used, so queued calls do not hold
        // pool threads.
        await _gate.WaitAsync();
        try { return await System.Threading.Tasks.Task.Run(() => work(core)); }
        finally { _gate.Release(); }
    }

    public async System.Threading.Tasks.Task<T> CallAsync<T>(System.Func<Core, T> work)
    {
        var core = _core;
        // Callers receive OperationCanceledException when no session is signed in, or when the
        // session changed while the call ran.
        if (Phase != SessionPhase.SignedIn) throw new System.OperationCanceledException();
        try
        {
            // The work and the token read share one gated call, so the rotated token matches this
            // call.
            var (value, rotated) = await RunAsync(core, c => { var v = work(c); return (v, c.RefreshToken()); });
            if (!ReferenceEquals(core, _core) || Phase != SessionPhase.SignedIn) throw new System.OperationCanceledException();
            Store(rotated);
            return value;
        }
        catch (CoreException.SignedOut e)
        {
            // Ends the session only if it is still current and confirmed. While unconfirmed,
            // KeepTryingAsync decides whether a sign-out is final.
            if (ReferenceEquals(core, _core) && Phase == SessionPhase.SignedIn && !Unconfirmed)
            {
                CredentialStore.Delete(ServerUrl);
                AppSettings.ClearLastUser(ServerUrl);
                EndSession(ErrorText.Message(e));
            }
            throw;
        }
    }

    // Runs beside the signed-in core. Nothing here rotates or replaces a session.
    public async System.Threading.Tasks.Task<T> CallBesideAsync<T>(System.Func<Core, T> work)
    {
        var core = _core;
        if (Phase != SessionPhase.SignedIn) throw new System.OperationCanceledException();
        // Not gated, and no rotated token is saved.
        var value = await System.Threading.Tasks.Task.Run(() => work(core));
        if (!ReferenceEquals(core, _core) || Phase != SessionPhase.SignedIn) throw new System.OperationCanceledException();
        return value;
    }

    internal void Post(System.Action a) => _ui.TryEnqueue(DispatcherQueuePriority.Normal, () => a());

    private sealed class TokenKeeper : TokenListener
    {
        private readonly AppSession _session;
        private readonly string _server;
        public volatile Core? Core;
        public TokenKeeper(AppSession session, string server) { _session = session; _server = server; }
        public void OnTokenRotated(string refreshToken)
        {
            var core = Core;
            // Empty tokens and rotations from a core that has been replaced are ignored.
            if (core is null || !ReferenceEquals(core, _session._core) || string.IsNullOrEmpty(refreshToken)) return;
            CredentialStore.Write(_server, refreshToken);
            _session._savedToken = refreshToken;
        }
    }
}

// User-facing preferences.
internal static class AppSettings
{
    /// <summary>
    /// Serializes the first load and each file write.
    /// </summary>
    private static readonly object Gate = new();
    /// <summary>
    /// Loaded once and then kept. Changes made to the file afterwards are not read.
    /// </summary>
    private static Data? _data;
    private sealed class Data
    {
        /// <summary>
        /// Keyed by server URL, like LastUsers. TaskViews is keyed by view name and Favourites by
        /// workspace id.
        /// </summary>
        public Dictionary<string, string> Workspaces { get; set; } = [];
        public bool Staging { get; set; }
        public uint? PenColor { get; set; }
        public float? PenWidth { get; set; }
        public uint? HighlighterColor { get; set; }
        public float? HighlighterWidth { get; set; }
        public List<string> CalendarTags { get; set; } = [];
        public bool CalendarWeek { get; set; }
        public bool CalendarEveryone { get; set; }
        public int CalendarStatus { get; set; }
        public string? CalendarTeam { get; set; }
        public string? Theme { get; set; }
        public string? Accent { get; set; }
        public bool FullWidth { get; set; }
        public Dictionary<string, string> TaskViews { get; set; } = [];
        public Dictionary<string, string> LastUsers { get; set; } = [];
        public Dictionary<string, List<string>> Favourites { get; set; } = [];
    }

    public static string Folder
    {
        get
        {
            // The directory is created on every access, so callers can write into it right away.
            string folder = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "Jalrivio");
            System.IO.Directory.CreateDirectory(folder);
            return folder;
        }
    }
    private static string FilePath => System.IO.Path.Combine(Folder, "settings.json");
    // The offline source keeps settings in memory so it never rewrites the real file.
    private static bool Memory => System.Environment.GetEnvironmentVariable("JALRIVIO_SOURCE") == "offline";

    private static Data Load()
    {
        lock (Gate)
        {
            if (_data is not null) return _data;
            if (!Memory)
            {
                // A missing or unreadable file, or JSON that is null, leaves defaults.
                try { _data = System.Text.Json.JsonSerializer.Deserialize<Data>(System.IO.File.ReadAllText(FilePath)); }
                catch { }
            }
            // In memory mode the file is never read, and defaults are used.
            return _data ?? (_data = new Data());
        }
    }

    private static void Save()
    {
        if (Memory) return;
        // Writes the whole Data object. Write errors are ignored, so a failed save leaves only the
        // in-memory change.
        lock (Gate) { try { System.IO.File.WriteAllText(FilePath, System.Text.Json.JsonSerializer.Serialize(_data)); } catch { } }
    }

    /// <summary>
    /// FullWidthChanged fires only when the value actually changed, after saving.
    /// </summary>
    public static bool FullWidth { get => Load().FullWidth; set { bool changed = Load().FullWidth != value; Load().FullWidth = value; Save(); if (changed) FullWidthChanged?.Invoke(); } }
    public static event System.Action? FullWidthChanged;
    public static bool Staging { get => Load().Staging; set { Load().Staging = value; Save(); } }

    // Drawing tools.
    public static uint? PenColor { get => Load().PenColor; set { Load().PenColor = value; Save(); } }
    public static float? PenWidth { get => Load().PenWidth; set { Load().PenWidth = value; Save(); } }
    public static uint? HighlighterColor { get => Load().HighlighterColor; set { Load().HighlighterColor = value; Save(); } }
    public static float? HighlighterWidth { get => Load().HighlighterWidth; set { Load().HighlighterWidth = value; Save(); } }

    public static bool CalendarWeek { get => Load().CalendarWeek; set { Load().CalendarWeek = value; Save(); } }
    public static bool CalendarEveryone { get => Load().CalendarEveryone; set { Load().CalendarEveryone = value; Save(); } }

    /// <summary>
    /// ToList stores a new list, so later changes to the caller's collection are not saved.
    /// </summary>
    public static IReadOnlyList<string>? CalendarTags { get => Load().CalendarTags; set { Load().CalendarTags = value!.ToList(); Save(); } }
    public static string? CalendarTeam { get => Load().CalendarTeam; set { Load().CalendarTeam = value; Save(); } }
    public static int CalendarStatus { get => Load().CalendarStatus; set { Load().CalendarStatus = value; Save(); } }

    public static string? Theme { get => Load().Theme; set { Load().Theme = value; Save(); } }
    public static string? Accent { get => Load().Accent; set { Load().Accent = value; Save(); } }

    // A page's tag, sort, and collapsed groups, by name.
    public static string? TaskView(string view) => Load().TaskViews.GetValueOrDefault(view);
    public static void SetTaskView(string view, string json) { Load().TaskViews[view] = json; Save(); }

    // The last profile the server returned, so an open can say who is signed in while it confirms. Kept
    // per server and cleared on sign-out.
    public static string? LastUser(string server) => Load().LastUsers.GetValueOrDefault(server);
    public static void SetLastUser(string server, string json) { Load().LastUsers[server] = json; Save(); }
    /// <summary>
    /// Saves only when an entry was actually removed.
    /// </summary>
    public static void ClearLastUser(string server) { if (Load().LastUsers.Remove(server)) Save(); }

    // The pages the user keeps favourited, in the order they chose, kept per workspace.
    public static List<string> Favourites(string workspaceId) =>
        Load().Favourites.TryGetValue(workspaceId, out var pages) ? [.. pages] : [];
    public static void SetFavourites(string workspaceId, List<string> pages)
    {
        // An empty list removes the workspace's entry. Otherwise the caller's list itself is
        // stored.
        if (pages.Count == 0) Load().Favourites.Remove(workspaceId);
        else Load().Favourites[workspaceId] = pages;
        Save();
    }

    public static string? Workspace(string server) => Load().Workspaces.GetValueOrDefault(server);
    public static void SetWorkspace(string server, string id) { Load().Workspaces[server] = id; Save(); }
}
