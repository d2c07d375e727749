/*
 * Builds the settings page's code-made pieces: label rows, the legal links, the notification
 * extras, the workspace and personal export cards, the locked-pages card and a generic title row.
 * The notification extras load quiet hours and the calendar-feed state from _source. Each row they
 * produce is inserted just before the caller's status TextBlock, so the order is quiet rows, then
 * the feed row, then the test button, then the status line. Handlers close over local state (a
 * save baseline, a shown URL, a busy flag) and report results through Say or SayFail on a status
 * line. Most elements get automation ids and names.
 */
using Microsoft.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Shapes;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using Windows.ApplicationModel.DataTransfer;

namespace Jalrivio.Windows.Views;

sealed partial class SettingsView
{
	UIElement LegalLine()
	{
		// The fixed 130-wide label column matches Line, so legal and label/value rows line up one
		// above another.
		var grid = new Grid { ColumnSpacing = 12 };
		grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(130) });
		grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
		grid.Children.Add(Ui.Text("Legal", 13.5, B("TextMuted")));
		var links = new StackPanel
		{
			Orientation = Orientation.Horizontal, Spacing = 8,
			VerticalAlignment = VerticalAlignment.Center,
		};
		var first = true;
		foreach (var (path, label) in new[] { ("privacy", "Privacy"), ("terms", "Terms"), ("support", "Support") })
		{
			// A middle dot goes before every link except the first, which gives "Privacy · Terms ·
			// Support".
			if (!first) links.Children.Add(Ui.Text("·", 13.5, B("TextMuted")));
			first = false;
			var link = AuthParts.Link(B, label, 13.5, "settings-legal-" + path);
			// The URL is worked out once, when the row is built, and the click handler captures
			// it. A later change to _server does not reach an existing row.
			var url = ShellChromeRules.LegalUrl(_server, path);
			link.Click += async (_, _) => await global::Windows.System.Launcher.LaunchUriAsync(new Uri(url));
			links.Children.Add(link);
		}
		Grid.SetColumn(links, 1);
		grid.Children.Add(links);
		AutomationProperties.SetAutomationId(grid, "settings-legal");
		// The grid's accessible name covers all three links, so a screen reader can announce them
		// from the row alone.
		AutomationProperties.SetName(grid, "Legal: Privacy, Terms, Support");
		return grid;
	}

	UIElement Line(string label, string value, string id)
	{
		var grid = new Grid { ColumnSpacing = 12 };
		grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(130) });
		grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
		grid.Children.Add(Ui.Text(label, 13.5, B("TextMuted")));
		var v = Ui.Text(value, 13.5, B("Text"), 500);
		Grid.SetColumn(v, 1);
		grid.Children.Add(v);
		AutomationProperties.SetAutomationId(grid, id);
		// The accessible name joins label and value, for example "Version: 2.1", so the row can be
		// read as a single item.
		AutomationProperties.SetName(grid, label + ": " + value);
		return grid;
	}
	private StackPanel NsRow(string title, string hint, string? hintId, UIElement controls)
	{
		var body = new StackPanel
		{
			Spacing = 4, Children =
			{
				Ui.Text(title, 13, B("Text"), 600),
				new TextBlock
				{
					Text = hint, FontSize = 12.5, Foreground = B("TextMuted"),
					TextWrapping = TextWrapping.Wrap, TextTrimming = TextTrimming.None, LineHeight = 18,
				},
			},
		};
		// When hintId is given, the id and name go on the hint TextBlock. At this point that block
		// is the last child, so this step must come before the controls are added.
		if (hintId != null)
		{
			AutomationProperties.SetAutomationId(body.Children[^1], hintId);
			AutomationProperties.SetName(body.Children[^1], hint);
		}
		body.Children.Add(controls);
		return body;
	}

	/// <summary>Adds the quiet-hours rows and the calendar-feed row once each load answers,
	/// then a button that sends a test notification.</summary>
	async void AddNotificationExtras(StackPanel body, TextBlock status)
	{
		// The two loads run one after the other. A failed or null quiet-hours result skips only
		// the quiet rows, and the feed load and test button still follow.
		var q = await _source.LoadQuietHours();
		if (q != null && q.Ok)
		{
			var loaded = q.Value;
			if (loaded != null) AddQuietRows(body, status, loaded);
		}
		var f = await _source.LoadCalendarFeed();
		if (f != null && f.Ok)
		{
			var enabled = f.Value;
			AddFeedRow(body, status, enabled);
		}
		// This button is added last and goes before status, so it lands below any quiet and feed
		// rows inserted above it.
		var test = Dialogs.Btn(_h(), "Send a test notification", false, false, "settings-test-notification");
		test.HorizontalAlignment = HorizontalAlignment.Left;
		test.Click += async (_, _) =>
		{
			// The button stays disabled while the send is awaited, so repeated clicks cannot start
			// overlapping sends.
			test.IsEnabled = false;
			var sent = await _source.SendTestNotification();
			test.IsEnabled = true;
			if (sent != null && sent.Ok) Say(status, NotificationExtrasRules.TestResult(sent.Value), B("TextMuted"));
			else SayFail(status, sent !.Offline, sent.Error);
		};
		var at = body.Children.IndexOf(status);
		// If status is not in body, the button is appended at the end.
		body.Children.Insert(at < 0 ? body.Children.Count : at, test);
	}

	/// <summary>One quiet-hours row per workspace, in the workspace list's own order.</summary>
	void AddQuietRows(StackPanel body, TextBlock status, IReadOnlyList<QuietWindow> loaded)
	{
		var ws = _source.Workspaces;
		// The status index is read once and then increased for each row. With status at index 3
		// and two workspaces, the rows go to 3 and 4 and status moves to 5, so the rows keep
		// workspace order.
		var at = body.Children.IndexOf(status);
		foreach (var w in ws)
		{
			var id = w.Id;
			var q = NotificationExtrasRules.Find(loaded, id);
			var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
			// The toggle starts on only when Find returns a window for this workspace id.
			var on = new ToggleSwitch { OnContent = "On", OffContent = "Off", IsOn = q != null };
			AutomationProperties.SetAutomationId(on, "settings-quiet-" + id);
			AutomationProperties.SetName(on, "Quiet hours for " + w.Name);
			// Without a loaded window, the boxes show 22:00 and 07:00 so that turning the toggle
			// on has times to send.
			var start = Box(q?.Start ?? "22:00"); start.Width = 90;
			var end = Box(q?.End ?? "07:00"); end.Width = 90;
			AutomationProperties.SetAutomationId(start, "settings-quiet-start-" + id);
			AutomationProperties.SetName(start, "Quiet hours start for " + w.Name);
			AutomationProperties.SetAutomationId(end, "settings-quiet-end-" + id);
			AutomationProperties.SetName(end, "Quiet hours end for " + w.Name);
			var dash = Ui.Text("–", 14, B("TextMuted"));
			dash.VerticalAlignment = VerticalAlignment.Center;
			row.Children.Add(on); row.Children.Add(start); row.Children.Add(dash); row.Children.Add(end);
			// shown and sent are per row. The toggle handler, the box handlers and Save share them
			// through closures.
			bool shown = true;
			string? sent = null;
			on.Toggled += async (_, _) =>
			{
				// Both boxes go through SetText with the same shown flag and the default times
				// before the save.
				NotificationExtrasRules.SetText(start, ref shown, on.IsOn == true, "22:00");
				NotificationExtrasRules.SetText(end, ref shown, on.IsOn == true, "07:00");
				await Save();
			};
			// A save can start from the toggle, from focus leaving either box, or from Enter in
			// either box. Every path goes through Save.
			start.LostFocus += async (_, _) => await Save();
			end.LostFocus += async (_, _) => await Save();
			foreach (var tb in new[] { start, end })
				tb.KeyDown += async (_, ev) => { if (ev.Key == global::Windows.System.VirtualKey.Enter) await Save(); };
			// Catch records the baseline that Resend later compares against. It is built from the
			// toggle, both box texts and a window.
			void Catch(QuietWindow? w2) { sent = NotificationExtrasRules.Caught(on.IsOn == true, start.Text, end.Text, w2); }
			// The baseline is set from the loaded window before any handler can fire.
			Catch(q);
			async Task Save()
			{
				var resent = NotificationExtrasRules.Resend(shown, on.IsOn == true, start.Text, end.Text, sent);
				// A null from Resend stops the save here, and no server call is made.
				if (resent == null) return;
				// A window is set as its two times, which follow the account's time zone; off clears it.
				var result = NotificationExtrasRules.Save(on.IsOn == true, start.Text, end.Text) is var (from, to) ? await _source.SetQuietHours(id, from, to)
					: await _source.ClearQuietHours(id) is var c ? new AccountResult<QuietWindow>(null, c.Error, c.Offline, c.Code) : null;
				// Clearing returns a different result type. The expression above rewraps its
				// error, offline flag and code as an AccountResult<QuietWindow> with no value, so
				// both paths share this check.
				if (result != null && result.Ok)
				{
					// The baseline moves to the window the server returns; a cleared window returns none,
					// and the baseline is then the row as sent.
					Catch(result.Value);
					Say(status, NotificationExtrasRules.SavedQuiet(), B("TextMuted"));
				}
				else SayFail(status, result!.Offline, result.Error);
			}
			// The title comes from the workspace name and the number of workspaces.
			var rowB = NsRow(NotificationExtrasRules.QuietTitle(w.Name, ws.Count),
				"Reminders for this workspace wait until quiet hours end", null, row);
			AutomationProperties.SetAutomationId(rowB, "settings-quiet-row-" + id);
			AutomationProperties.SetName(rowB, "Quiet hours " + w.Name);
			// When status is absent, rows are appended in workspace order instead.
			if (at < 0) body.Children.Add(rowB);
			else body.Children.Insert(at++, rowB);
		}
	}

	/// <summary>The calendar-feed row: create a subscription link, copy or open it, or turn
	/// the feed off.</summary>
	void AddFeedRow(StackPanel body, TextBlock status, bool enabled)
	{
		var url = new TextBox
		{
			IsReadOnly = true, Height = 36, FontSize = 13,
			Padding = new Thickness(10, 7, 10, 7), CornerRadius = new CornerRadius(8), MinWidth = 280,
			Visibility = Visibility.Collapsed,
		};
		AutomationProperties.SetAutomationId(url, "settings-feed-url");
		AutomationProperties.SetName(url, "Calendar feed URL");
		var create = Dialogs.Btn(_h(), "Create link", false, false, "settings-feed-create");
		var off = Dialogs.Btn(_h(), "Turn off", false, false, "settings-feed-off");
		var copy = Dialogs.Btn(_h(), "Copy", false, false, "settings-feed-copy");
		var sub = Dialogs.Btn(_h(), "Subscribe", false, false, "settings-feed-subscribe");
		var buttons = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
		var link = new StackPanel
		{
			Orientation = Orientation.Horizontal, Spacing = 8, Visibility = Visibility.Collapsed,
			Children = { url, copy, sub },
		};
		var controls = new StackPanel { Spacing = 8 };
		buttons.Children.Add(create);
		buttons.Children.Add(off);
		controls.Children.Add(buttons);
		controls.Children.Add(link);
		var hint = new TextBlock
		{
			FontSize = 12.5, Foreground = B("TextMuted"),
			TextWrapping = TextWrapping.Wrap, TextTrimming = TextTrimming.None, LineHeight = 18,
		};
		AutomationProperties.SetAutomationId(hint, "settings-feed-hint");
		// shownUrl starts null even when the feed is enabled, because a link only exists after
		// Create link succeeds in this row.
		string? shownUrl = null;
		// Show derives all visible state from enabled and shownUrl. The link panel appears only
		// with a URL, and Create and Turn off appear only without one.
		void Show()
		{
			hint.Text = NotificationExtrasRules.FeedHint(enabled, shownUrl != null);
			url.Text = shownUrl ?? "";
			link.Visibility = shownUrl != null ? Visibility.Visible : Visibility.Collapsed;
			create.Visibility = off.Visibility = shownUrl == null ? Visibility.Visible : Visibility.Collapsed;
		}
		async Task TurnOn()
		{
			create.IsEnabled = false;
			var res = await _source.ResetCalendarFeed();
			// Show runs once after the call, whatever the outcome, and again after a success
			// changes shownUrl.
			create.IsEnabled = true; Show();
			// A success with a null value leaves the previous URL in place.
			if (res != null && res.Ok) { if (res.Value != null) shownUrl = res.Value; Show(); Say(status, "", B("TextMuted")); }
			else SayFail(status, res!.Offline, res.Error);
		}
		async Task TurnOff()
		{
			off.IsEnabled = false;
			var res = await _source.DisableCalendarFeed();
			off.IsEnabled = true; Show();
			// Once the feed is off the hint says so rather than offering a reset.
			if (res != null && res.Ok) { enabled = false; Show(); Say(status, "", B("TextMuted")); }
			else SayFail(status, res!.Offline, res.Error);
		}
		create.Click += async (_, _) => await TurnOn();
		off.Click += async (_, _) =>
		{
			// The feed carries the dated tasks still to come, as the Upcoming list counts them.
			var count = _source.GetTaskGroups(TaskViewKind.Upcoming).Sum(g => g.Tasks.Count);
			// Confirmation is asked only when the count is above zero. Zero turns the feed off
			// without asking.
			if (count > 0 && !await Dialogs.ConfirmStyled(XamlRoot!, "Turn off calendar feed",
				NotificationExtrasRules.FeedDeleted(count), "Turn off", "settings-feed-off-confirm"))
			{
				// Declining clears the status line and leaves the feed as it was.
				Say(status, "", B("TextMuted"));
				return;
			}
			await TurnOff();
		};
		copy.Click += (_, _) =>
		{
			// Copy and Subscribe sit in the link panel, which is hidden without a URL. The null
			// check still guards the handlers.
			if (shownUrl == null) return;
			var pkg = new global::Windows.ApplicationModel.DataTransfer.DataPackage();
			pkg.SetText(shownUrl);
			// The URL goes to the system clipboard as plain text through a DataPackage.
			global::Windows.ApplicationModel.DataTransfer.Clipboard.SetContent(pkg);
			Say(status, "Copied.", B("TextMuted"));
		};
		sub.Click += async (_, _) =>
		{
			if (shownUrl == null) return;
			await global::Windows.System.Launcher.LaunchUriAsync(new Uri(shownUrl));
			Say(status, "", B("TextMuted"));
		};
		// The first Show sets the hint text before the row is built.
		Show();
		var row = NsRow("Calendar feed", "", null, controls);
		// NsRow puts a fixed hint TextBlock at index 1. It is swapped for this hint, whose text
		// Show keeps current.
		row.Children.RemoveAt(1); row.Children.Insert(1, hint);
		AutomationProperties.SetAutomationId(row, "settings-feed-row");
		AutomationProperties.SetName(row, "Calendar feed");
		var at = body.Children.IndexOf(status);
		// The feed row goes before status, which places it after the quiet rows already inserted
		// there.
		if (at < 0) body.Children.Add(row); else body.Children.Insert(at, row);
	}
	FrameworkElement WorkspaceDataCard()
	{
		var body = new StackPanel { Spacing = 10 };
		body.Children.Add(Ui.Text("Workspace data", 14, B("Text"), 600));
		var status = Note("ws-data-status");
		// One busy flag covers both buttons, so an export and an import cannot run at the same
		// time from this card.
		bool busy = false;
		var export = Dialogs.Btn(_h(), "Export workspace (.zip)", false, false, "ws-export");
		var import = Dialogs.Btn(_h(), "Import from export…", false, false, "ws-import");
		export.Click += async (_, _) =>
		{
			if (busy) return;
			busy = true;
			export.IsEnabled = false;
			export.Content = Ui.Text("Exporting…", 13.5, B("Text"), 600);
			Say(status, "", B("TextMuted"));
			bool saved = false;
			// Export needs both admin rights and a focused workspace. Otherwise only the refusal
			// message is shown.
			if (IsAdmin && _source.FocusedWorkspaceId is not null)
			{
				var result = await _source.ExportWorkspace();
				// saved becomes true only when SaveAsync reports the file was written. A cancelled
				// save leaves the status empty.
				if (result != null && result.Ok && result.Value is { } file)
					saved = await MediaPicker.SaveAsync(file.FileName, file.Bytes);
				else if (result != null && result.Offline) Say(status, AccountErrorRules.Offline, B("TextMuted"));
				else Say(status, AccountErrorRules.Busy, B("Danger"));
			}
			else
			{
				Say(status, "Only owners and admins can export a workspace.", B("Danger"));
			}
			busy = false;
			export.IsEnabled = true;
			export.Content = Ui.Text("Export workspace (.zip)", 13.5, B("Text"), 600);
			// The done message comes after the button is restored, so it replaces the empty status
			// set at the start.
			if (saved) Say(status, AccountErrorRules.Str(AccountString.ExportDone), B("TextMuted"));
		};
		import.Click += async (_, _) =>
		{
			if (busy) return;
			var pick = (await MediaPicker.PickAsync(false)).FirstOrDefault();
			if (pick == null) return;
			// Any non-null problem from the name and size check gets the same wrong-file message.
			// The specific problem text is not shown.
			if (WorkspaceDataRules.ImportProblem(pick.Name, pick.Size) != null)
			{
				Say(status, AccountErrorRules.Str(AccountString.ImportWrongFile), B("Danger"));
				return;
			}
			Say(status, AccountErrorRules.Str(AccountString.ImportWorking), B("TextMuted"));
			// busy is set only after a file is picked and checked, and both buttons are disabled
			// for the upload.
			busy = true;
			export.IsEnabled = import.IsEnabled = false;
			var result = await _source.ImportWorkspace(await pick.Read());
			busy = false;
			export.IsEnabled = import.IsEnabled = true;
			if (result != null && result.Ok)
			{
				Say(status, AccountErrorRules.Str(AccountString.ImportDone), B("TextMuted"));
			}
			else Say(status, AccountErrorRules.Sync(result!.Error, result.Offline), B("Danger"));
		};
		// Non-admins never see the export row. The import row is always shown.
		if (IsAdmin) body.Children.Add(Row("Export workspace", "A .zip of this workspace: its notebooks, pages, files, tasks and people. Owners and admins can export it.", export));
		body.Children.Add(Row("Import from export", "Make a new workspace from a .zip that Export workspace made. You become its owner.", import));
		body.Children.Add(status);
		var card = Card(body);
		card.Margin = new Thickness(0, 16, 0, 0);
		AutomationProperties.SetAutomationId(card, "ws-data-card");
		AutomationProperties.SetName(card, "Workspace data");
		return card;
	}
	FrameworkElement ExportCard()
	{
		var body = new StackPanel { Spacing = 10 };
		body.Children.Add(Ui.Text("Your data", 15, B("Text"), 700, 22));
		var row = new Grid { ColumnSpacing = 16 };
		row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
		row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
		var left = new StackPanel { Spacing = 2, VerticalAlignment = VerticalAlignment.Center, };
		left.Children.Add(Ui.Text("Export my data", 14, B("Text"), 500));
		left.Children.Add(new TextBlock
		{
			Text = "A .zip with your profile, every page you can open (as Markdown), files you uploaded, your tasks, your comments and your notification settings.",
			FontSize = 13, Foreground = B("TextMuted"), TextWrapping = TextWrapping.Wrap,
			TextTrimming = TextTrimming.None, LineHeight = 18,
		});
		row.Children.Add(left);
		var go = Dialogs.Btn(_h(), "Export my data", false, false, "settings-export");
		go.VerticalAlignment = VerticalAlignment.Center;
		Grid.SetColumn(go, 1);
		row.Children.Add(go);
		body.Children.Add(row);
		var status = Note("settings-export-status");
		body.Children.Add(status);
		bool busy = false;
		go.Click += async (_, _) =>
		{
			if (busy) return;
			busy = true;
			go.IsEnabled = false;
			go.Content = Ui.Text("Exporting…", 13.5, B("Text"), 600);
			Say(status, "", B("TextMuted"));
			// Any exception from the export or the save becomes a Danger message, and the lines
			// after the catch still re-enable the button.
			try
			{
				var r = await _source.ExportMyData();
				if (r != null && r.Ok && r.Value is { } file)
				{
					var saved = await MediaPicker.SaveAsync(file.FileName, file.Bytes);
					// A declined save clears the status instead of reporting a file name.
					Say(status, saved ? "Saved " + file.FileName + "." : "", B("TextMuted"));
				}
				else SayFail(status, r!.Offline, r.Error);
			}
			catch (Exception e) { Say(status, ErrorText.Message(e), B("Danger")); }
			busy = false;
			go.IsEnabled = true;
			go.Content = Ui.Text("Export my data", 13.5, B("Text"), 600);
		};
		var card = Card(body);
		card.Margin = new Thickness(0, 17, 0, 0);
		AutomationProperties.SetAutomationId(card, "settings-export-card");
		AutomationProperties.SetName(card, "Your data");
		return card;
	}
	FrameworkElement LockedNotesCard()
	{
		// The locked-pages password, this device's status, reset and biometric devices, from the
		// source's LockState (buildLockSection).
		return new Border { Background = B("BgElevated"), BorderBrush = B("Border"), BorderThickness = new Thickness(1), CornerRadius = new CornerRadius(12), Padding = new Thickness(20), Child = buildLockSection() };
	}

	// Title row with an optional detail line and extra element, and an optional
	// action in a trailing column.
	UIElement RowOf(string title, string? line, string id, UIElement? action, UIElement? extra = null)
	{
		// The star column takes the text and the auto column sizes to the action, so long detail
		// lines wrap without pushing the action out.
		var grid = new Grid { ColumnSpacing = 16 };
		grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
		grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
		var left = new StackPanel { Spacing = 2 };
		left.Children.Add(Ui.Text(title, 14, B("Text"), 600));
		if (line != null)
		{
			var detail = new TextBlock
			{
				Text = line, FontSize = 12.5, Foreground = B("TextMuted"),
				TextWrapping = TextWrapping.Wrap, TextTrimming = TextTrimming.None, LineHeight = 18,
			};
			// id is applied only to the detail line, so without a line it is unused.
			AutomationProperties.SetAutomationId(detail, id);
			AutomationProperties.SetName(detail, line);
			left.Children.Add(detail);
		}
		if (extra != null) left.Children.Add(extra);
		grid.Children.Add(left);
		if (action != null)
		{
			// The action must be a FrameworkElement for these casts to work. It aligns to the top
			// so it stays beside the title when the detail wraps.
			Grid.SetColumn((FrameworkElement)action, 1);
			((FrameworkElement)action).VerticalAlignment = VerticalAlignment.Top;
			grid.Children.Add(action);
		}
		return grid;
	}
}
