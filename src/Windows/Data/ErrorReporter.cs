namespace Jalrivio.Windows.Data;

/// <summary>
/// Sends unhandled errors to the server for the signed-in account. Reports are
/// throttled, and at most five wait for a signed-in session.
/// </summary>
internal static class ErrorReporter
{
    // Repeats of the same error are throttled.
    private static readonly Jalrivio.Windows.Text.ErrorReportRules.Throttle Gate = new(null);

    private static AppSession? _session;
    private static int _busy;
    private static bool _installed;

    private static readonly List<(string Kind, string Error, string? Stack)> Pending = new();
    internal static int Sent => Volatile.Read(ref _sent);
    private static int _sent;

    /// <summary>Switch the reporter on. Installing again just points it at the new
    /// session.</summary>
    public static void Install(AppSession? session)
    {
        _session = session;
        // Flush on every session change, so queued reports go out once the session is signed in.
        if (session != null) session.Changed += () => Flush();
        // The process-wide handlers are hooked only once; later calls only swap the session.
        if (_installed) return;
        _installed = true;

        try
        {
            AppDomain.CurrentDomain.UnhandledException += (_, e) =>
                { if (e.ExceptionObject is Exception ex) Report("error", ex); };
            TaskScheduler.UnobservedTaskException += (_, e) =>
            {
                Report("unhandledrejection", e.Exception);
            };
        }
        catch (Exception) { }
    }

    // A lone inner exception of an AggregateException is described in its place.
    public static void Report(string kind, Exception e)
    {
        // An error raised while reporting, or a report arriving on another thread meanwhile, is
        // dropped rather than recursing or queuing.
        if (Interlocked.Exchange(ref _busy, 1) == 1) return;
        try
        {
            var root = e is AggregateException a && a.InnerExceptions.Count == 1
                ? a.InnerException! : e;
            var (error, stack) = Jalrivio.Windows.Text.ErrorReportRules.Describe(
                root, Environment.GetFolderPath(Environment.SpecialFolder.UserProfile));

            if (Jalrivio.Windows.Text.ErrorReportRules.Ignore(error, root)) return;

            lock (Gate) { if (!Gate.Allow(error, stack)) return; }

            // Only the newest five are kept: adding a sixth drops the oldest.
            lock (Pending)
            {
                Pending.Add((kind, error, stack));
                while (Pending.Count > 5) Pending.RemoveAt(0);
            }
            Flush();
        }
        catch (Exception) { }
        finally { Volatile.Write(ref _busy, 0); }
    }

    private static void Flush()
    {
        try
        {
            var s = _session;
            // Nothing is sent while signed out or in preview; reports stay queued until the next
            // flush.
            if (s == null || s.Phase != SessionPhase.SignedIn || s.Preview) return;
            (string Kind, string Error, string? Stack)[] batch;
            // The batch is taken and cleared under one lock, so two flushes never send the same
            // report.
            lock (Pending) { batch = Pending.ToArray(); Pending.Clear(); }
            if (batch.Length == 0) return;

            // The version as three components; each report is sent off the calling thread.
            var version = typeof(ErrorReporter).Assembly.GetName().Version?.ToString(3);
            // A failed send is dropped, not queued again; Sent counts only sends that completed.
            foreach (var report in batch)
                _ = Task.Run(async () =>
                {
                    try
                    {
                        await s.CallAsync(c =>
                        {
                            c.ReportClientError(report.Kind, report.Error, report.Stack,
                                "windows", version, "Jalrivio native Windows");
                            return true;
                        });
                        Interlocked.Increment(ref _sent);
                    }
                    catch (Exception) { }
                });
        }
        catch (Exception) { }
    }
}
