/*
 * Builds the sign-in and account-creation screen entirely in code and rebuilds the whole tree in
 * Render whenever the session raises Changed, the theme changes, or the user switches modes. The
 * three input boxes are fields that outlive each rebuild, so typed text carries over; Render
 * detaches them from their old parents before the new tree adopts them. Submit hands the fields to
 * AppSession's SignIn or Register depending on _register, and the card reflects the session's
 * Phase, Busy and Error. Pressing and holding the version text for 1.5 seconds toggles the staging
 * server through _hold, and on load two environment variables can prefill and submit against a
 * loopback server.
 */
using System;
using System.Runtime.InteropServices;
using Windows.Foundation;
using Windows.UI.Text;
using Windows.System;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls.Primitives;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Native;

namespace Jalrivio.Windows.Views;

/// <summary>
/// Mobile-proportioned sign-in: centered card, press-and-hold server-environment
/// toggle, dev autofill. Network work runs in AppSession.
/// </summary>
internal sealed class SignInView : UserControl
{
    /// <summary>
    /// Shared session: the view only reads its state and calls its actions, and re-renders through
    /// the Changed subscription.
    /// </summary>
    private readonly AppSession _session;
    /// <summary>
    /// Created once and reused by every Render, so the entered name, email and password survive
    /// rebuilds and mode switches.
    /// </summary>
    private readonly TextBox _name = new();
    private readonly TextBox _email = new();
    private readonly PasswordBox _password = new();
    /// <summary>
    /// Hold timer for the environment toggle, started from the version text's PointerPressed and
    /// stopped on release or pointer exit.
    /// </summary>
    private readonly DispatcherTimer _hold = new() { Interval = TimeSpan.FromMilliseconds(1500) };
    /// <summary>
    /// False shows the sign-in form, true the registration form; changing it has no effect until
    /// Render runs.
    /// </summary>
    private bool _register;

    public SignInView(AppSession session)
    {
        _session = session;
        HorizontalContentAlignment = HorizontalAlignment.Stretch;
        VerticalContentAlignment = VerticalAlignment.Stretch;
        IsTabStop = false;

        // Stopping first makes one hold toggle once, instead of toggling again every 1500 ms while
        // the pointer stays down.
        _hold.Tick += (_, _) => { _hold.Stop(); _session.ToggleStaging(); };
        // Enter walks focus name, then email, then password; Enter in the password box submits.
        _name.KeyDown += (_, e) => { if (e.Key == VirtualKey.Enter) _email.Focus(FocusState.Programmatic); };
        _email.KeyDown += (_, e) => { if (e.Key == VirtualKey.Enter) _password.Focus(FocusState.Programmatic); };

        AutomationProperties.SetAutomationId(_name, "signup-name");
        AutomationProperties.SetName(_name, "Name");
        AutomationProperties.SetAutomationId(_email, "signin-email");
        AutomationProperties.SetName(_email, "Email");
        AutomationProperties.SetAutomationId(_password, "signin-password");
        AutomationProperties.SetName(_password, "Password");
        _password.KeyDown += (_, e) => { if (e.Key == VirtualKey.Enter) Submit(); };
        // Removing before adding keeps a single handler even though the constructor already
        // subscribed and Loaded can fire again after Unloaded.
        Loaded += (_, _) => { _session.Changed -= OnChanged; _session.Changed += OnChanged; Render(); DevAutoSignIn(); };
        // Brushes are looked up once at build time rather than bound, so a theme switch needs a
        // full rebuild.
        ActualThemeChanged += (_, _) => Render();
        _session.Changed += OnChanged;
        Unloaded += (_, _) => _session.Changed -= OnChanged;
    }

    /// <summary>Dev seed only: prefill + auto sign-in against a LOOPBACK server,
    /// and only while signed out. Both env vars must be set.</summary>
    private void DevAutoSignIn()
    {
        var email = Environment.GetEnvironmentVariable("JALRIVIO_DEV_EMAIL");
        var pass = Environment.GetEnvironmentVariable("JALRIVIO_DEV_PASSWORD");
        // Both variables must be non-empty, otherwise nothing is prefilled.
        if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(pass)) return;
        // ServerUrl must parse as an absolute URI with a loopback host such as localhost; any
        // other server skips autofill.
        if (!Uri.TryCreate(_session.ServerUrl, UriKind.Absolute, out var u) || !u.IsLoopback) return;
        // Skipped while restoring or already signed in.
        if (_session.Phase != SessionPhase.SignedOut) return;
        _email.Text = email;
        _password.Password = pass;
        Submit();
    }

    /// <summary>
    /// Changed can arrive before Loaded or after Unloaded; Loaded renders anyway, so those calls
    /// are dropped.
    /// </summary>
    private void OnChanged() { if (IsLoaded) Render(); }
    /// <summary>
    /// Short delegate-shaped helper so it can be passed to AuthParts, which resolves brushes the
    /// same way.
    /// </summary>
    private Brush B(string key) => ThemeBrushes.Get(key, this);

    private void Submit()
    {
        // Enter and the button can both fire; while a request is in flight, further submits are
        // ignored.
        if (_session.Busy) return;
        // Only registration sends the name; sign-in ignores _name.
        if (_register) _session.Register(_name.Text, _email.Text, _password.Password);
        else _session.SignIn(_email.Text, _password.Password);
    }

    private void Render()
    {
        // A XAML element can have only one parent, and the reused boxes still sit in the previous
        // tree's panels, so adding them to the new form would fail without this detach.
        foreach (FrameworkElement box in new FrameworkElement[] { _name, _email, _password })
            (box.Parent as Panel)?.Children.Remove(box);

        var page = new Grid { Background = B("BgSubtle") };
        // Centered column capped at 432 pixels wide, giving the phone-like proportions.
        var column = new StackPanel
        {
            Spacing = 16,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Padding = new Thickness(16, 24, 16, 24),
            MaxWidth = 432
        };
        column.Children.Add(Card());
        column.Children.Add(Footer());
        page.Children.Add(column);
        Content = page;
    }

    private UIElement Card()
    {
        // While the session restores, a status line replaces the form, error, button and links.
        bool restoring = _session.Phase == SessionPhase.Restoring;
        var panel = new StackPanel { Spacing = 0 };
        panel.Children.Add(AuthParts.Logo(B));
        panel.Children.Add(Ui.Text(_register ? "Create your account" : "Welcome back", 22, B("Text"),
            weight: 700, tracking: -0.02).With(t => t.Margin = new Thickness(0, 20, 0, 0)));
        panel.Children.Add(Ui.Text("Notes and tasks, connected — for you and your team.", 13.5, B("TextMuted"))
            .With(t => t.Margin = new Thickness(0, 4, 0, 0)));

        if (restoring)
        {
            panel.Children.Add(Ui.Text("Signing in…", 14, B("TextMuted")).With(t =>
            { t.Margin = new Thickness(0, 40, 0, 40); t.HorizontalAlignment = HorizontalAlignment.Center; }));
        }
        else
        {
            // Disabling hit testing while busy blocks pointer input to the fields during a
            // request.
            var form = new StackPanel { Spacing = 14, Margin = new Thickness(0, 24, 0, 18), IsHitTestVisible = !_session.Busy };
            // Restyled on every render so the resolved brushes match the current theme; no
            // placeholder text is used.
            Style(_name, "");
            Style(_email, "");
            Style(_password, "");
            if (_register) form.Children.Add(Field("Name", _name));
            form.Children.Add(Field("Email", _email));
            form.Children.Add(Field("Password", _password));
            if (!_register) form.Children.Add(Link("Forgot password?", 12.5, "/forgot"));
            panel.Children.Add(form);

            // Copied to a local so the automation name and the displayed text use the same string.
            var error = _session.Error;
            if (error is not null)
                panel.Children.Add(Ui.Text(error, 13, B("Danger")).With(t =>
                {
                    AutomationProperties.SetAutomationId(t, "signin-error");
                    AutomationProperties.SetName(t, error);
                    t.TextWrapping = TextWrapping.Wrap;
                    t.TextTrimming = TextTrimming.None;
                    t.Margin = new Thickness(0, 0, 0, 12);
                }));

            // Four labels: Create account, Creating…, Sign in or Signing in…, and the button is
            // disabled while busy.
            var button = AuthParts.Accent(B,
                _register ? (_session.Busy ? "Creating…" : "Create account") : (_session.Busy ? "Signing in…" : "Sign in"), !_session.Busy, "signin-submit");
            button.Click += (_, _) => Submit();
            panel.Children.Add(button);

            // Shown when the session reports a failed restore that can be retried; it calls
            // Restore, not SignIn.
            if (_session.CanRetryRestore)
            {
                var retry = new Button
                {
                    Content = "Try again",
                    Height = 32,
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    HorizontalContentAlignment = HorizontalAlignment.Center,
                    CornerRadius = new CornerRadius(8),
                    FontSize = 14,
                    FontWeight = new FontWeight(500),
                    FontFamily = Ui.Font,
                    Foreground = B("Text"),
                    Background = B("BgElevated"),
                    BorderBrush = B("Border"),
                    BorderThickness = new Thickness(1),
                    Margin = new Thickness(0, 8, 0, 0),
                };
                retry.Click += (_, _) => _session.Restore();
                panel.Children.Add(retry);
            }

            if (_register)
            {
                var terms = new StackPanel { Orientation = Orientation.Vertical, Spacing = 2,
                    HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(0, 12, 0, 0) };
                var legal = Ui.Text("By creating an account you agree to the", 12.5, B("TextMuted"));
                legal.HorizontalAlignment = HorizontalAlignment.Center;
                terms.Children.Add(legal);
                var links = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4, HorizontalAlignment = HorizontalAlignment.Center };
                links.Children.Add(Link("Terms", 12.5, "/terms", muted: false));
                links.Children.Add(Ui.Text("and", 12.5, B("TextMuted")));
                links.Children.Add(Link("Privacy Policy", 12.5, "/privacy", muted: false));
                links.Children.Add(Ui.Text(".", 12.5, B("TextMuted")));
                terms.Children.Add(links);
                panel.Children.Add(terms);
            }

            var toggle = new StackPanel
            {
                Orientation = Orientation.Horizontal,
                Spacing = 4,
                HorizontalAlignment = HorizontalAlignment.Center,
                Margin = new Thickness(0, 20, 0, 0)
            };
            toggle.Children.Add(Ui.Text(_register ? "Already have an account?" : "New here?", 12.5, B("TextMuted")));
            var swapButton = AuthParts.Link(B, _register ? "Sign in" : "Create an account", 12.5, "signin-toggle-mode", false);
            // Switching mode clears the other mode's error and rebuilds; email and password stay
            // filled because the boxes are reused.
            swapButton.Click += (_, _) => { _register = !_register; _session.ClearError(); Render(); };
            toggle.Children.Add(swapButton);
            panel.Children.Add(toggle);
            var linksRow = new StackPanel { Orientation = Orientation.Horizontal,
                HorizontalAlignment = HorizontalAlignment.Center, Margin = new Thickness(0, 14, 0, 0) };
            linksRow.Children.Add(Link("Privacy", 12.5, "/privacy", muted: true));
            linksRow.Children.Add(Ui.Text("·", 12.5, B("TextMuted")).With(t => t.Margin = new Thickness(6, 0, 6, 0)));
            linksRow.Children.Add(Link("Terms", 12.5, "/terms", muted: true));
            linksRow.Children.Add(Ui.Text("·", 12.5, B("TextMuted")).With(t => t.Margin = new Thickness(6, 0, 6, 0)));
            linksRow.Children.Add(Link("Support", 12.5, "/support", muted: true));
            panel.Children.Add(linksRow);
        }

        var frame = AuthParts.Frame(B, panel);
        // Automation id and name go on the inner panel, while the framed element is what gets
        // returned.
        AutomationProperties.SetAutomationId(panel, _register ? "signup" : "signin");
        AutomationProperties.SetName(panel, _register ? "Create your account" : "Sign in");
        return frame;
    }

    /// <summary>
    /// Besides direct properties, overrides the TextControl theme resources on the control itself
    /// so hover and focus states keep these brushes; only the focused border uses Accent.
    /// </summary>
    private void Style(Control box, string placeholder)
    {
        box.Height = 40;
        box.Padding = new Thickness(10, 9, 10, 0);
        box.CornerRadius = new CornerRadius(8);
        box.FontSize = 14;
        box.FontFamily = Ui.Font;
        box.Background = B("Bg");
        box.BorderBrush = B("Border");
        box.BorderThickness = new Thickness(1);
        box.Foreground = B("Text");
        foreach (var key in new[] { "TextControlBackground", "TextControlBackgroundPointerOver", "TextControlBackgroundFocused" })
            box.Resources[key] = B("Bg");
        foreach (var key in new[] { "TextControlForeground", "TextControlForegroundPointerOver", "TextControlForegroundFocused" })
            box.Resources[key] = B("Text");
        foreach (var key in new[] { "TextControlBorderBrush", "TextControlBorderBrushPointerOver" })
            box.Resources[key] = B("Border");
        box.Resources["TextControlBorderBrushFocused"] = B("Accent");
        box.Resources["TextControlPlaceholderForeground"] = B("TextPlaceholder");
        box.Resources["TextControlPlaceholderForegroundFocused"] = B("TextPlaceholder");
        if (box is TextBox textBox) textBox.PlaceholderText = placeholder;
        // Hidden mode removes the reveal button, so the password cannot be shown.
        if (box is PasswordBox passwordBox) passwordBox.PasswordRevealMode = PasswordRevealMode.Hidden;
    }

    private UIElement Field(string label, UIElement input) =>
        new StackPanel { Spacing = 6, Children = { Ui.Text(label, 13, B("Text"), weight: 500), input } };

    /// <summary>
    /// Builds a transparent-background hyperlink whose click opens ServerUrl plus path in the
    /// system browser, e.g. a server URL followed by /terms.
    /// </summary>
    private UIElement Link(string text, double size, string path, bool muted = false)
    {
        var link = new HyperlinkButton
        {
            Content = Ui.Text(text, size, muted ? B("TextMuted") : B("Accent"), weight: muted ? 400 : 500),
            Padding = new Thickness(0),
            MinHeight = 0,
            MinWidth = 0,
            HorizontalAlignment = HorizontalAlignment.Left
        };
        foreach (var key in new[] { "HyperlinkButtonBackground", "HyperlinkButtonBackgroundPointerOver", "HyperlinkButtonBackgroundPressed" })
            link.Resources[key] = new SolidColorBrush(Colors.Transparent);
        // async void event handler: any exception, including a bad URI from the Uri constructor,
        // is caught so a failed launch leaves the screen unchanged.
        async void Open(object _, RoutedEventArgs __)
        {
            try { await global::Windows.System.Launcher.LaunchUriAsync(new Uri(_session.ServerUrl + path)); } catch { }
        }
        link.Click += Open;
        return link;
    }

    private UIElement Footer()
    {
        var footer = new StackPanel { Spacing = 6, HorizontalAlignment = HorizontalAlignment.Center };
        // Outside production the footer names the current host in amber, making the staging toggle
        // visible.
        if (!_session.IsProduction)
            footer.Children.Add(Ui.Text("Server: " + _session.Host, 12, Ui.Hex("#f59e0b"), weight: 600).With(t => t.HorizontalAlignment = HorizontalAlignment.Center));

        string coreVersion;
        // The native core call may throw, in which case the footer says the core is unavailable.
        try { coreVersion = "core " + NvCore.CoreVersion(); } catch { coreVersion = "core unavailable"; }
        var version = Ui.Text("Native preview · " + (typeof(SignInView).Assembly.GetName().Version?.ToString(3) ?? "0.0.1") + " · " + coreVersion, 11.5, B("TextMuted"));
        version.HorizontalAlignment = HorizontalAlignment.Center;
        // The hold only starts when the server is not fixed by environment; releasing or leaving
        // before 1500 ms stops the timer, so Tick never fires.
        version.PointerPressed += (_, _) => { if (!_session.ServerFixedByEnv) _hold.Start(); };
        version.PointerReleased += (_, _) => _hold.Stop();
        version.PointerExited += (_, _) => _hold.Stop();
        footer.Children.Add(version);
        return footer;
    }
}
