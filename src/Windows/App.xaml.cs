using System.Runtime.InteropServices;
using Microsoft.UI.Xaml;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows;

public partial class App : Application
{
    private Window? _window;
    private Mutex? _single;

    public App()
    {
        InitializeComponent();
        UnhandledException += (_, e) =>
        {
            // The log is overwritten on each crash, and any write failure is ignored.
            try { File.WriteAllText(Path.Combine(Path.GetTempPath(), "jalrivio-crash.log"), e.Exception.ToString()); }
            catch { }
            ErrorReporter.Report("error", e.Exception);
        };
        ErrorReporter.Install(null);
    }

    protected override void OnLaunched(LaunchActivatedEventArgs args)
    {
        PushRegistration.Initialise();
        // A snooze tapped on a toast is resolved here, once, and the process ends without a window.
        var tapped = PushRegistration.LaunchToast();
        if (tapped is { Kind: PushToastKind.Snooze })
        {
            var sent = System.Threading.Tasks.Task.Run(
                () => PushRegistration.Snooze(PushRegistration.ServerUrl, tapped.SnoozeToken, tapped.Option));
            // The wait is capped at 8 seconds, and the process exits whether or not the snooze
            // finished.
            sent.Wait(TimeSpan.FromSeconds(8));
            Environment.Exit(0);
            return;
        }

        var share = ShareActivation();
        var link = share is null ? ActivationLink() : null;
        if (!IsFirstInstance(link, sharing: share is not null))
        {
            // Without a share, the second copy exits at once. With one, it stays until the share
            // is read and forwarded.
            if (share is null) { Environment.Exit(0); return; }
            _ = HandleShareAsync(share, null);          // the first instance saves from its own window
            return;
        }

        // Best-effort housekeeping at launch, off the UI thread.
        _ = Task.Run(Jalrivio.Windows.Views.TextPdf.SweepStale);

        var window = new MainWindow();
        _window = window;
        window.Activate();
        if (link != null)
        {
            // A launch that carries a link opens it.
            window.OpenLink(link);
        }

        if (share is not null) _ = HandleShareAsync(share, window);
    }

    // A share activation is checked first; the link is only looked up when there is none.
    private static global::Windows.ApplicationModel.Activation.IShareTargetActivatedEventArgs? ShareActivation()
    {
        try
        {
            var activation = Microsoft.Windows.AppLifecycle.AppInstance.GetCurrent().GetActivatedEventArgs();
            if (activation?.Kind == Microsoft.Windows.AppLifecycle.ExtendedActivationKind.ShareTarget)
                return activation.Data as global::Windows.ApplicationModel.Activation.IShareTargetActivatedEventArgs;
        }
        catch (Exception) { }
        return null;
    }

    // Completion is reported once: by the instance with a window, or after the payload has been
    // handed to the running one.
    private static async Task HandleShareAsync(global::Windows.ApplicationModel.Activation.IShareTargetActivatedEventArgs share, MainWindow? window)
    {
        SharedItem? item = null;
        try
        {
            var package = share.ShareOperation.Data;
            string? text = null;
            string? link = null;
            if (package.Contains(global::Windows.ApplicationModel.DataTransfer.StandardDataFormats.Text))
            {
                text = await package.GetTextAsync();
            }
            // A web link takes precedence over a plain Uri. Only one of them is read.
            if (package.Contains(global::Windows.ApplicationModel.DataTransfer.StandardDataFormats.WebLink))
            {
                var web = await package.GetWebLinkAsync();
                link = web?.AbsoluteUri;
            }
            else if (package.Contains(global::Windows.ApplicationModel.DataTransfer.StandardDataFormats.Uri))
            {
                var uri = await package.GetUriAsync();
                link = uri?.AbsoluteUri;
            }

            var candidate = ShareRules.Normalise(text, link, package.Properties.Title);
            if (ShareRules.CanSave(candidate)) item = candidate;
        }
        catch (Exception) { }                            // never save a share we could not read

        if (window != null)
        {
            try { share.ShareOperation.ReportCompleted(); }
            catch (Exception) { }
            if (item != null) window.OfferShare(item);
            return;
        }

        try
        {
            // The running window is found by its exact title. If none is found, the share is
            // dropped but still reported complete.
            var hwnd2 = FindWindow(null, "Jalrivio");
            if (item != null && hwnd2 != IntPtr.Zero) SendData(hwnd2, ShareData, ShareRules.ToWire(item));
        }
        catch (Exception) { }
        try { share.ShareOperation.ReportCompleted(); }
        catch (Exception) { }
        Environment.Exit(0);
    }

    // A running instance stays running: a second copy passes its link (or a request to show the
    // window) to the running one and exits.
    private bool IsFirstInstance(string? link, bool sharing = false)
    {
        // A non-empty JALRIVIO_SOURCE always skips the single-instance check.
        if (Environment.GetEnvironmentVariable("JALRIVIO_SOURCE") is { Length: > 0 }) return true;
        // If the mutex cannot be created, this copy runs as the first instance.
        try
        {
            // The mutex is created owned and kept in a field so it lives as long as the process.
            _single = new Mutex(true, "Local\\Jalrivio.Main", out bool created);
            if (created) return true;
            var hwnd = FindWindow(null, "Jalrivio");
            // A share is forwarded separately, once it has been read.
            if (hwnd != IntPtr.Zero && !sharing)
            {
                // Posting does not block this copy, which exits right after.
                if (link is null) PostMessage(hwnd, ShowMessage, IntPtr.Zero, IntPtr.Zero);
                else SendData(hwnd, LinkData, link);
            }
            return false;
        }
        catch (Exception) { return true; }
    }

    // The link comes from a protocol activation, then from a tapped push toast, then from the
    // command line.
    private static string? ActivationLink()
    {
        try
        {
            var activation = Microsoft.Windows.AppLifecycle.AppInstance.GetCurrent().GetActivatedEventArgs();
            if (activation?.Kind == Microsoft.Windows.AppLifecycle.ExtendedActivationKind.Protocol
                && activation.Data is global::Windows.ApplicationModel.Activation.IProtocolActivatedEventArgs p
                && Jalrivio.Windows.Text.AppLinkRules.IsOurs(p.Uri.AbsoluteUri)
                && TaskFilterAndLinkRules.ParseLink(p.Uri.AbsoluteUri) != null)
                return p.Uri.AbsoluteUri;
        }
        catch (Exception) { }
        // A tapped push toast names its link in its launch argument.
        var push = PushRegistration.LaunchToast();
        if (push != null && push.Kind == PushToastKind.Open)
        {
            var v = PushRules.LinkOf(push.Url);
            if (v != null && TaskFilterAndLinkRules.ParseLink(v) != null) return v;
        }

        // Used as a fallback only, so a protocol or push activation still wins.
        return TaskFilterAndLinkRules.LinkFromArgs(Environment.GetCommandLineArgs().Skip(1));
    }

    private static void SendData(IntPtr hwnd, int id, string text)
    {
        // UTF-16 matches PtrToStringUni on the receiving side. No terminator is sent, and an empty
        // string gives Size 0, which the receiver rejects.
        var bytes = System.Text.Encoding.Unicode.GetBytes(text);
        IntPtr data = Marshal.AllocHGlobal(bytes.Length), cds = Marshal.AllocHGlobal(Marshal.SizeOf<CopyData>());
        try
        {
            Marshal.Copy(bytes, 0, data, bytes.Length);
            Marshal.StructureToPtr(new CopyData { Id = id, Size = bytes.Length, Data = data }, cds, false);
            // 0x004A is WM_COPYDATA. SendMessage returns only after the receiver has handled it,
            // so the buffers freed below stay valid while they are read.
            SendMessage(hwnd, 0x004A, IntPtr.Zero, cds);
        }
        finally { Marshal.FreeHGlobal(cds); Marshal.FreeHGlobal(data); }
    }

    /// <summary>
    /// This value lies in the WM_APP range (0x8000–0xBFFF), so it cannot clash with system
    /// messages.
    /// </summary>
    public const uint ShowMessage = 0x8002;              // asks the running window to show itself
    /// <summary>
    /// These ids must match on both sides. The receiver tells a link from a share only by
    /// CopyData.Id.
    /// </summary>
    private const int LinkData = 20044;                  // WM_COPYDATA id of a link
    private const int ShareData = 20051;                 // WM_COPYDATA id of a share

    [DllImport("user32.dll")] private static extern IntPtr SendMessage(IntPtr hwnd, uint msg, IntPtr w, IntPtr l);
    [DllImport("user32.dll", CharSet = CharSet.Unicode)] private static extern IntPtr FindWindow(string cls, string title);
    [DllImport("user32.dll")] private static extern bool PostMessage(IntPtr hwnd, uint msg, IntPtr w, IntPtr l);

    public static string? LinkFromCopyData(IntPtr lParam) => TextFromCopyData(lParam, LinkData);

    // A share may be much longer than a link, so it gets a larger cap.
    public static SharedItem? ShareFromCopyData(IntPtr lParam) => ShareRules.FromWire(TextFromCopyData(lParam, ShareData, maxBytes: 400_000));

    private static string? TextFromCopyData(IntPtr lParam, int id, int maxBytes = 4096)
    {
        try
        {
            var cds = Marshal.PtrToStructure<CopyData>(lParam);
            // Other ids, empty payloads, null data and anything over the cap are rejected. The
            // default 4096 bytes allows 2048 characters, and the share cap of 400_000 bytes allows
            // 200_000.
            if (cds.Id != id || cds.Size <= 0 || cds.Size > maxBytes || cds.Data == IntPtr.Zero) return null;
            // Size counts bytes of UTF-16, so the character count is half of it. For example, 10
            // bytes read as 5 characters, and an odd trailing byte is dropped.
            return Marshal.PtrToStringUni(cds.Data, cds.Size / 2);
        }
        catch (Exception) { return null; }
    }

    private struct CopyData
    {
        /// <summary>
        /// Field order and sizes mirror the Win32 COPYDATASTRUCT. Id is pointer-sized because its
        /// dwData field is ULONG_PTR, so an int here would shift Size and Data.
        /// </summary>
        public IntPtr Id;
        public int Size;
        public IntPtr Data;
    }
}
