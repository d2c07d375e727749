/*
 * Builds and shows a dimmed overlay for sending feedback, with a multi-line box, a live counter, a
 * notice, an error line and Cancel/Send buttons. Typed text survives closing in the static Draft,
 * but only while the host keeps the same notes source. Each edit stores the text and calls
 * Refresh, which sets the counter and Send's state from FeedbackRules. Send or Ctrl+Enter runs
 * Submit, which awaits SendFeedback, then either clears the draft, closes and shows a toast, or
 * shows the returned error.
 */
using System;
using Microsoft.UI;
using Microsoft.UI.Input;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using Windows.System;
using Windows.UI.Core;
namespace Jalrivio.Windows.Views;

internal static class FeedbackDialog
{
  public static string Draft { get; set; } = "";

  /// <summary>
  /// Held weakly so a source the host has dropped is not kept alive; it is only ever compared by
  /// reference.
  /// </summary>
  private static WeakReference<INotesSource>? _draftOwner;

  public static void Show(ShellHost h, Func<string> pagePath)
  {
    OverlayHost o = h.Overlay;
    Microsoft.UI.Xaml.Media.Brush Brush(string key) => ThemeBrushes.Get(key, o);

    // The draft is cleared when no owner is recorded, the recorded owner was collected, or the
    // host now holds a different source; otherwise the earlier unsent text comes back.
    if (_draftOwner == null || !_draftOwner.TryGetTarget(out var owner) || !ReferenceEquals(owner, h.Source))
    {
      Draft = "";
      _draftOwner = new WeakReference<INotesSource>(h.Source);
    }

    // Any overlay already open is closed first, so this dialog replaces it rather than stacking on
    // it.
    if (o.IsOpen) o.CloseAll();
    var card = PageDialogs.Named(
      "feedback-dialog",
      "Send feedback",
      10.0
    );
    card.Children.Add(Ui.Text("Send feedback", 16.0, Brush("Text"), 650));

    var form = new StackPanel();
    form.Spacing = 6.0;
    form.Children.Add(Ui.Text("What’s on your mind?", 12.5, Brush("Text2"), 500));

    TextBox input = new();
    input.Text = Draft;
    input.AcceptsReturn = true;
    input.TextWrapping = TextWrapping.Wrap;
    input.MinHeight = 120.0;
    input.MaxHeight = 220.0;
    input.FontSize = 14.0;
    input.Padding = new(10.0, 8.0, 10.0, 8.0);
    input.CornerRadius = new(8.0);
    input.PlaceholderText = "A bug, an idea, something confusing…";
    input.FontFamily = Ui.Font;
    ScrollViewer.SetVerticalScrollBarVisibility(input, ScrollBarVisibility.Auto);
    AutomationProperties.SetAutomationId(input, "feedback-input");
    AutomationProperties.SetName(input, "What’s on your mind?");
    form.Children.Add(input);

    TextBlock count = Ui.Text(FeedbackRules.Counter(Draft), 12.5, Brush("TextMuted"), 400);
    count.HorizontalAlignment = HorizontalAlignment.Right;
    AutomationProperties.SetAutomationId(count, "feedback-count");
    AutomationProperties.SetName(count, FeedbackRules.Counter(Draft));
    form.Children.Add(count);

    card.Children.Add(form);
    card.Children.Add(PageDialogs.Wrap(
      Ui.Text("This goes to the Jalrivio team along with your name and email, the page you are on, and your app version and device type. We may reply by email.", 12.5, Brush("TextMuted"), 400, 18.0)
    ));

    TextBlock error = Ui.Text("", 12.5, Brush("Danger"), 400);
    error.TextWrapping = TextWrapping.Wrap;
    error.TextTrimming = TextTrimming.None;
    error.Visibility = Visibility.Collapsed;
    AutomationProperties.SetAutomationId(error, "feedback-error");
    card.Children.Add(error);

    StackPanel actions = new();
    actions.Orientation = Orientation.Horizontal;
    actions.Spacing = 8.0;
    actions.HorizontalAlignment = HorizontalAlignment.Right;
    actions.Margin = new(0.0, 6.0, 0.0, 0.0);
    Button cancel = Dialogs.Btn(o, "Cancel", primary: false, danger: false, id: "feedback-cancel");
    Button send = Dialogs.Btn(o, "Send", true, false, id: "feedback-send");
    actions.Children.Add(cancel);
    actions.Children.Add(send);
    card.Children.Add(actions);

    OverlayHost.Layer layer = o.Show(
      Dialogs.Card(o, 480.0, card),
      h: HorizontalAlignment.Center,
      v: VerticalAlignment.Top,
      margin: new(0.0, 100.0, 0.0, 0.0),
      closed: null,
      dim: true
    );

    // Set while SendFeedback is pending; Refresh folds it into Send's enabled state so a second
    // send cannot start.
    var busy = false;
    void Refresh()
    {
      String counter = FeedbackRules.Counter(input.Text);
      count.Text = counter;
      AutomationProperties.SetName(count, counter);
      count.Foreground = FeedbackRules.TooLong(input.Text) ? Brush("Danger") : Brush("TextMuted");
      send.IsEnabled = FeedbackRules.CanSend(input.Text) && !busy;
    }

    async void Submit()
    {
      // Clicks or Ctrl+Enter during a send, or on text the rules reject, end here without effect.
      if (busy || !FeedbackRules.CanSend(input.Text)) return;
      busy = true;
      Refresh();
      error.Visibility = Visibility.Collapsed;
      // A null result means success and any string is shown as the error; pagePath is read at send
      // time, not when the dialog opened.
      String? failure = await h.Source.SendFeedback(input.Text, pagePath());
      // Cleared before both branches so that Refresh on failure can re-enable Send while the text
      // is still valid.
      busy = false;
      if (failure == null)
      {
        Draft = "";
        layer.Close();
        h.Toast("Thanks, your feedback was sent.");
      }
      else
      {
        error.Text = failure;
        AutomationProperties.SetName(error, failure);
        error.Visibility = Visibility.Visible;
        Refresh();
      }
    }

    input.TextChanged += (_, _) =>
    {
      Draft = input.Text;
      Refresh();
    };
    input.PreviewKeyDown += (_, e) =>
    {
      // AcceptsReturn keeps plain Enter as a newline; only with Control held is it submitted, and
      // Handled stops the newline being inserted.
      if (e.Key == VirtualKey.Enter && InputKeyboardSource.GetKeyStateForCurrentThread(VirtualKey.Control).HasFlag(CoreVirtualKeyStates.Down))
      {
        e.Handled = true;
        Submit();
      }
    };
    send.Click += (_, _) => Submit();
    cancel.Click += (_, _) => layer.Close();
    // Run once up front so the counter colour and Send state match a restored draft before any
    // typing.
    Refresh();
    input.Loaded += (_, _) =>
    {
      input.Focus(FocusState.Programmatic);
      // Puts the caret after a restored draft instead of at its start.
      input.Select(input.Text.Length, 0);
    };
  }
}
