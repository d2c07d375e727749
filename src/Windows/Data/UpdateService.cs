using System.Diagnostics;
using System.Net.Http.Json;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.Json;
using Windows.ApplicationModel;

namespace Jalrivio.Windows.Data;

/// <summary>
/// In-app updates (Windows): <c>latest.json</c> is checked, the installer is downloaded and its signature verified
/// before it is launched. Off for Store builds, dev versions and opt-outs — the decision logic is the shared
/// <see cref="UpdateRules"/>.
/// </summary>
internal static class UpdateService
{
    private const string Latest = "https://downloads.example/releases/latest/download/latest.json";
    /// <summary>
    /// 400 MiB (400 × 1024 × 1024 = 419430400) caps both the declared length and the bytes actually
    /// read.
    /// </summary>
    private const long MaxDownloadBytes = 419430400L;
    private static readonly HttpClient Http = new() { Timeout = TimeSpan.FromMinutes(10) };

    /// <summary>The running version (package version when packaged, else the assembly one).</summary>
    public static string CurrentVersion
    {
        get
        {
            // Package.Current throws when the app runs unpackaged, so the catch falls back to the
            // assembly version, and to 0.0.1 when that has none.
            try { var v = Package.Current.Id.Version; return $"{v.Major}.{v.Minor}.{v.Build}"; }
            catch { return typeof(UpdateService).Assembly.GetName().Version?.ToString(3) ?? "0.0.1"; }
        }
    }

    /// <summary>True for a Store install, where updates come from the Store.</summary>
    public static bool IsStorePackage()
    {
        // Unpackaged runs throw here, so they count as non-Store installs.
        try { return Package.Current.SignatureKind == PackageSignatureKind.Store; }
        catch { return false; }
    }

    /// <summary>Auto-update is on for a direct install, off for dev runs / Store builds / opt-outs.</summary>
    public static bool Enabled =>
        Environment.GetEnvironmentVariable("JALRIVIO_SOURCE") is not { Length: > 0 } &&
        Environment.GetEnvironmentVariable("JALRIVIO_NO_UPDATE") is not { Length: > 0 } &&
        !UpdateRules.IsDevVersion(CurrentVersion) &&
        !IsStorePackage();

    /// <summary>Checks the published feed for an applicable update; null when up to date or the check fails.</summary>
    public static async Task<UpdateOffer?> CheckAsync()
    {
        try
        {
            // The feed check gets its own 20-second limit, well under the client's 10-minute
            // timeout, which is meant for the installer download.
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(20));
            var json = await Http.GetStringAsync(Latest, cts.Token);
            // Oversized feeds are dropped before any parsing.
            if (json.Length > 1000000) return null;
            return UpdateRules.Pick(json, UpdateRules.Arch(RuntimeInformation.ProcessArchitecture), CurrentVersion);
        }
        catch { return null; }
    }

    /// <summary>
    /// Downloads (HTTPS only, size cap) and verifies an offer, then launches its installer. Returns null once the
    /// installer has started or a short reason when it could not be done.
    /// </summary>
    public static async Task<string?> InstallAsync(UpdateOffer offer)
    {
        const string failed = "The update could not be downloaded. Try again later.";
        byte[] data;
        try
        {
            using var cts = new CancellationTokenSource(TimeSpan.FromMinutes(10));
            using var resp = await Http.GetAsync(offer.Url, HttpCompletionOption.ResponseHeadersRead, cts.Token);
            if (!resp.IsSuccessStatusCode) return failed;
            // The header check rejects a declared oversize early, but the header may be missing,
            // so the read loop checks again.
            if (resp.Content.Headers.ContentLength is > MaxDownloadBytes) return failed;
            // RequestUri is the final address after redirects, so a redirect away from HTTPS is
            // rejected.
            if (resp.RequestMessage?.RequestUri is { Scheme: not "https" }) return failed;
            await using var body = await resp.Content.ReadAsStreamAsync(cts.Token);
            using var mem = new MemoryStream();
            var buf = new byte[81920];
            int n;
            while ((n = await body.ReadAsync(buf, cts.Token)) > 0)
            {
                // The check runs before writing, so the buffer never grows past the cap.
                if (mem.Length + n > MaxDownloadBytes) return failed;
                mem.Write(buf, 0, n);
            }
            data = mem.ToArray();
        }
        catch { return "The update could not be downloaded. Check your connection and try again."; }
        // Verification runs on the bytes in memory, before anything is written to disk or started.
        if (!UpdateRules.VerifyOffer(data, offer, "dW50cnVzdGVkIGNvbW1lbnQ6IG1pbmlzaWduIHB1YmxpYyBrZXk6IDJDMENBMjc0RkFGMjIwNDUKUldSRklQTDZkS0lNTE1pVFdVK05mdmRqM05LMHVXRmxoNU83ZU4vWXYwNEVEMjhkMndrWGZycXAK", CurrentVersion))
            return "The update could not be verified, so it was not installed.";
        try
        {
            // A fresh GUID folder per attempt keeps an earlier download from being reused or
            // overwritten.
            var dir = Path.Combine(Path.GetTempPath(), "Jalrivio-update-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var installer = Path.Combine(dir, UpdateRules.FileName(offer.Version, offer.Kind));
            await File.WriteAllBytesAsync(installer, data);
            var (exe, args, useShell) = UpdateRules.InstallCommand(installer, offer.Kind);
            Process.Start(new ProcessStartInfo(exe, args) { UseShellExecute = useShell });
            return null;
        }
        catch { return "The update could not be started."; }
    }
}
