/*
 * Shows the waiting-for-confirmation screen and rebuilds its whole visual tree in Render from a
 * few fields: two busy flags, an info message, an error message and a resend cooldown. The
 * continue and resend clicks set their flag and clear both messages, then re-render before handing
 * a callback to AppSession. Each callback writes the outcome back into the fields and re-renders
 * only while the control is loaded. A one-second timer counts the cooldown down and updates just
 * the resend button through UpdateResend, which relies on _resend pointing at the button from the
 * latest Render.
 */
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Views;

// The screen shown after signup while the account waits for its confirmation link: it says where the
// link went, lets the person continue once they have clicked it, offers a resend with a visible
// cooldown, and lets them sign out if the address was wrong.
internal sealed class CheckEmailView : UserControl
{
    private readonly AppSession _session;
    /// <summary>
    /// Busy flags for the two server calls; each is set before its call and cleared inside that
    /// call's callback.
    /// </summary>
    private bool _checking, _sending;
    private string? _info, _error;
    /// <summary>
    /// Seconds left before another resend, taken from the server's answer and lowered by the timer
    /// until it reaches zero.
    /// </summary>
    private int _cooldown;
    private readonly DispatcherTimer _tick = new() { Interval = TimeSpan.FromSeconds(1) };
    /// <summary>
    /// Null until the first Render; afterwards it is replaced by the new button on every rebuild.
    /// </summary>
    private Button? _resend;

    public CheckEmailView(AppSession session)
    {
        _session = session;
        HorizontalContentAlignment = HorizontalAlignment.Stretch;
        VerticalContentAlignment = VerticalAlignment.Stretch;
        IsTabStop = false;
        _tick.Tick += (_, _) =>
        {
            // Decrement before testing, so a cooldown of 1 reaches 0 on this tick and stops the
            // timer; the clamp keeps a late tick from leaving the count negative.
            if (--_cooldown <= 0) { _cooldown = 0; _tick.Stop(); }
            UpdateResend();
        };
        // Stopping on unload leaves _cooldown as it is, and the Loaded handler below restarts the
        // countdown from that value.
        Unloaded += (_, _) => _tick.Stop();
        Loaded += (_, _) =>
        {
            Render();
            if (_cooldown > 0) _tick.Start();
        };
        // Rebuilding on a theme change makes every brush fetched through B reflect the new theme.
        ActualThemeChanged += (_, _) => Render();
    }

    private Brush B(string key) => ThemeBrushes.Get(key, this);

    /// <summary>
    /// Each call builds a fresh tree with new buttons and handlers and swaps it into Content, so
    /// every visible state must be held in fields rather than in controls.
    /// </summary>
    private void Render()
    {
        var content = new Grid { Background = B("BgSubtle") };
        var card = new StackPanel
        {
            Spacing = 16,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
            Padding = new(16, 24, 16, 24),
            MaxWidth = 432,
        };

        var form = new StackPanel { Spacing = 0 };
        AutomationProperties.SetAutomationId(form, "check-email");
        AutomationProperties.SetName(form, "Check your email");
        form.Children.Add(AuthParts.Logo(B));
        form.Children.Add(Ui.Text("Check your email", 22, B("Text"), 700,
            tracking: -0.02).With(t => t.Margin = new(0, 20, 0, 0)));
        // With no user or email, the bold run is empty and the sentence reads without an address.
        var email = _session.User?.Email ?? "";
        var note = new TextBlock { TextWrapping = TextWrapping.Wrap, FontSize = 13.5, FontFamily = Ui.Font, Foreground = B("TextMuted"), LineHeight = 20, Margin = new(0, 4, 0, 0) };
        note.Inlines.Add(new Run { Text = "We sent a confirmation link to " });
        note.Inlines.Add(new Run { Text = email, FontWeight = new(600) });
        note.Inlines.Add(new Run { Text = ". Open it to start using Jalrivio. The link works once, for 24 hours." });
        AutomationProperties.SetAutomationId(note, "check-email-text");
        // The three runs are joined into one automation name so a screen reader hears the whole
        // sentence.
        AutomationProperties.SetName(note, "We sent a confirmation link to " + email + ". Open it to start using Jalrivio. The link works once, for 24 hours.");
        form.Children.Add(note);

        if (_info is not null)
        {
            var info = Ui.Text(_info, 12.5, B("TextMuted"));
            info.TextWrapping = TextWrapping.Wrap;
            info.TextTrimming = TextTrimming.None;
            info.Margin = new(0, 14, 0, 0);
            AutomationProperties.SetAutomationId(info, "check-email-info");
            AutomationProperties.SetName(info, _info);
            form.Children.Add(info);
        }
        if (_error is not null)
        {
            var err = Ui.Text(_error, 13, B("Danger"));   // failure colour, never the delight colour
            err.TextWrapping = TextWrapping.Wrap;
            err.TextTrimming = TextTrimming.None;
            err.Margin = new(0, 14, 0, 0);
            AutomationProperties.SetAutomationId(err, "check-email-error");
            AutomationProperties.SetName(err, _error);
            form.Children.Add(err);
        }

        var cont = AuthParts.Accent(B, _checking ? "Checking…" : "I’ve verified, continue", !_checking, "check-email-continue");
        cont.Margin = new(0, 20, 0, 0);
        cont.Click += (_, _) =>
        {
            // Guards against a second click arriving before the re-render has disabled the button.
            if (_checking) return;
            _checking = true; _info = null; _error = null;
            Render();
            // If the control has unloaded, the result is still stored and is shown on the next
            // Loaded render.
            _session.RecheckEmail(message => { _checking = false; _info = message; if (IsLoaded) Render(); });
        };
        form.Children.Add(cont);

        // Uses the same ResendRules pair as UpdateResend, so a full render and a timer tick give
        // the button the same label and state.
        _resend = AuthParts.Secondary(B, ResendRules.Label(_cooldown, _sending), ResendRules.Enabled(_cooldown, _sending), "check-email-resend");
        _resend.Margin = new(0, 10, 0, 0);
        _resend.Click += (_, _) => Resend();
        form.Children.Add(_resend);

        var wrong = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 4, HorizontalAlignment = HorizontalAlignment.Center, Margin = new(0, 20, 0, 0) };
        wrong.Children.Add(Ui.Text("Wrong address?", 12.5, B("TextMuted")));
        var signOut = AuthParts.Link(B, "Sign out", 12.5, "check-email-signout", bold: false);
        signOut.Click += (_, _) => _session.SignOut();
        wrong.Children.Add(signOut);
        form.Children.Add(wrong);

        card.Children.Add(AuthParts.Frame(B, form));
        content.Children.Add(card);
        Content = content;
    }

    // Keep the button's wording and its enabled state current as the timer ticks down — no full re-render.
    private void UpdateResend()
    {
        if (_resend is null) return;
        var label = ResendRules.Label(_cooldown, _sending);
        var enabled = ResendRules.Enabled(_cooldown, _sending);
        _resend.Content = label;
        _resend.IsEnabled = enabled;
        _resend.Opacity = enabled ? 1 : 0.5;
        AutomationProperties.SetName(_resend, label);
    }

    // Asks the server to send the link again; a cooldown in its answer starts the countdown here.
    private void Resend()
    {
        // Checked again here because a click can land before the button's enabled state has caught
        // up.
        if (!ResendRules.Enabled(_cooldown, _sending)) return;
        _sending = true; _info = null; _error = null;
        Render();
        _session.ResendVerification(r =>
        {
            _sending = false;
            _info = r.Info; _error = r.Error;
            // The timer starts only while loaded; otherwise the Loaded handler starts it. A
            // cooldown of 60 reaches zero after 60 one-second ticks.
            if (r.Cooldown > 0) { _cooldown = r.Cooldown; if (IsLoaded) _tick.Start(); }
            if (IsLoaded) Render();
        });
    }
}
