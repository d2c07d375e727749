using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Windows.Controls;
using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Views;

/// <summary>The task view's settings (WorkspaceSettings.swift + its tab views). The
/// task view makes it a page and adds a Team tab; that is the whole difference, so
/// it takes a source and shares nothing else with the main window, which keeps its
/// AppStore rail of workspace icons.</summary>
internal sealed partial class SettingsView : ThemedControl
{
	/// <summary>The team member picker (TeamSettings.swift teamMembersMenu): a
	/// flyout with a checkbox per member of the workspace that toggles them in the
	/// team. Every change is sent at once, keeping the rest, and the list reloads.</summary>
	MenuFlyout TeamMembersMenu(TeamDetail t, string slug, IReadOnlyList<MemberInfo> members, Func<Task> reload, TextBlock status)
	{
		var m = new MenuFlyout();
		var items = new List<(ToggleMenuFlyoutItem Item, string id)>();
		foreach (var member in members)
		{
			var item = new ToggleMenuFlyoutItem
			{
				Text = member.Name.Length > 0 ? member.Name : member.Email,
				IsChecked = t.MemberIds.Contains(member.Id)
			};
			// The id comes from Name even when the item shows the email, so members without a name
			// all end in the same suffix.
			AutomationProperties.SetAutomationId(item, "team-member-" + slug + "-" + Slug(member.Name));
			AutomationProperties.SetName(item, item.Text);
			items.Add((item, member.Id));
			item.Click += async (_, _) =>
			{
				// Read after the toggle has flipped, so this is the whole new membership, not a
				// delta. Every other checked member is sent again alongside the one just changed.
				var keep = items.Where(x => x.Item.IsChecked).Select(x => x.id).ToList();
				var err = await _source.SetTeamMembers(t.Id, keep);
				if (err is not null) Say(status, err, B("Danger"));
				// Reloads even on failure, so the checkboxes return to the stored membership
				// instead of keeping the rejected toggle.
				await reload();
			};
			m.Items.Add(item);
		}
		if (members.Count == 0)
			m.Items.Add(new MenuFlyoutItem { Text = "No members yet", IsEnabled = false });
		return m;
	}

	/// <summary>Tags (TagSettings.swift): the workspace's labels. One row each
	/// carries the colour swatch (a flyout over the shared palette), the name, rename
	/// and delete; a new tag comes from the toolbar button. The colour picker fires
	/// on picking, exactly as the Mac's: the choice is the act.</summary>
	FrameworkElement WsTags()
	{
		// Read once when the page is built; rows and the toolbar keep this value until the page is
		// built again.
		var admin = IsAdmin;
		var body = Page("Tags",
			"Tags label tasks. Rename or recolour one and every task that has it follows; deleting one takes it off every task." +
			(admin ? "" : " Owners and admins manage tags."));
		var list = new StackPanel { Spacing = 0 };
		AutomationProperties.SetAutomationId(list, "ws-tags-list");
		AutomationProperties.SetName(list, "Tags");
		var status = Note("ws-tags-status");
		async Task reload()
		{
			// A failed load is treated as an empty list and shows "No tags yet."
			var tags = (await _source.LoadTags()).Value ?? new List<TagInfo>();
			list.Children.Clear();
			if (tags.Count == 0) { list.Children.Add(Note("ws-tags-none").With(t => t.Text = "No tags yet.")); return; }
			foreach (var tag in tags) list.Children.Add(TagRow(tag, admin, reload, status));
		}
		var toolbar = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8,
			Margin = new Thickness(0, 0, 0, 12), Visibility = admin ? Visibility.Visible : Visibility.Collapsed };
		var add = Act("New tag", "tag-new");
		add.Click += async (_, _) =>
		{
			// The colour is chosen first and the name prompt opens from its callback, so a tag is
			// never created without a colour. The colour step itself reports no error; only the
			// create call can fail.
			PromptColour(_h(), "New tag", "Colour", "ff3b30", async color =>
			{
				Dialogs.Prompt(_h(), "New tag", "Tag name", "", "Create", async name =>
				{
					var err = await _source.CreateTag(name, color);
					// Reload only on success; on failure the error goes back to the name prompt.
					if (err is null) await reload();
					return err;
				});
				return null;
			});
		};
		toolbar.Children.Add(add);
		body.Children.Add(toolbar);
		body.Children.Add(Card(list));
		body.Children.Add(status);
		// Not awaited: the page is returned empty and fills in when the tags arrive.
		_ = reload();
		return body;
	}

	/// <summary>One tag row (TagSettings.swift struct TagRow): the swatch that opens
	/// the colour menu, the name, and rename / delete behind the admin rule.</summary>
	UIElement TagRow(TagInfo t, bool admin, Func<Task> reload, TextBlock status)
	{
		// Automation ids come from the name, so renaming a tag changes every id in its row.
		var slug = Slug(t.Name);
		var g = new Grid { ColumnSpacing = 10, Padding = new Thickness(0, 6, 0, 6), MinHeight = 44 };
		g.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
		g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
		g.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
		var swatch = new Button { Style = Ui.Style("GhostButtonStyle"), Width = 30, Height = 30,
			Padding = new Thickness(0), CornerRadius = new CornerRadius(15),
			Content = Dot(Ui.Hex(t.Color), 16), IsEnabled = admin };
		AutomationProperties.SetAutomationId(swatch, "tag-color-" + slug);
		AutomationProperties.SetName(swatch, "Colour of " + t.Name + ", " + t.Color);
		var palette = new MenuFlyout();
		foreach (var hex in AdminRules.Colors)
		{
			var c = hex;
			var item = new MenuFlyoutItem
			{
				Text = c,
				Icon = new FontIcon { Glyph = "\uE91F", Foreground = Ui.Hex(c) }
			};
			// Ids carry the colour without its leading '#'.
			AutomationProperties.SetAutomationId(item, "tag-color-" + slug + "-" + c.TrimStart('#'));
			AutomationProperties.SetName(item, c);
			// TagSettings.swift ColorPicker(onChange:): picking is the action.
			item.Click += async (_, _) =>
			{
				var err = await _source.RecolorTag(t.Id, c);
				if (err is not null) Say(status, err, B("Danger"));
				// Reloads even when the recolour fails, so the swatch falls back to the stored
				// colour.
				await reload();
			};
			palette.Items.Add(item);
		}
		swatch.Flyout = palette;
		g.Children.Add(swatch);
		var name = Ui.Text("#" + t.Name, 14, B("Text"), 600).With(x => x.VerticalAlignment = VerticalAlignment.Center);
		Grid.SetColumn(name, 1);
		g.Children.Add(name);
		AutomationProperties.SetAutomationId(g, "tag-row-" + slug);
		AutomationProperties.SetName(g, "Tag " + t.Name + ", " + t.Color);
		if (admin)
		{
			var actions = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 2 };
			var rename = Small("pencil", "Rename " + t.Name, "tag-rename-" + slug);
			rename.Click += (_, _) => Dialogs.Prompt(_h(), "Rename tag", "Tag name", t.Name, "Rename", async n =>
			{
				var err = await _source.RenameTag(t.Id, n);
				if (err is null) await reload();
				return err;
			});
			actions.Children.Add(rename);
			var delete = Small("trash", "Delete " + t.Name, "tag-delete-" + slug);
			delete.Click += (_, _) => Dialogs.Confirm(_h(), "Delete the tag “" + t.Name + "”?",
				"It comes off every task that has it. This can’t be undone.", "Delete tag", true,
				async () => { var err = await _source.DeleteTag(t.Id);
					if (err is null) await reload();
					return err; });
			actions.Children.Add(delete);
			Grid.SetColumn(actions, 2);
			g.Children.Add(actions);
		}
		return new Border { BorderBrush = B("Border"), BorderThickness = new Thickness(0, 0, 0, 1), Child = g };
	}

	/// <summary>This workspace's activity log (WorkspaceActivity.swift in the task
	/// window): who did what, most recent first, 50 at a time with a Show older
	/// button. Opening a row takes you to its page or, for a task, the task viewer;
	/// things that were deleted say what they were.</summary>
	FrameworkElement WsActivity()
	{
		var body = Page("Activity", "What people did in this workspace lately: pages, tasks and people. Entries appear a moment after the change.");
		var list = new StackPanel { Spacing = 0 };
		AutomationProperties.SetAutomationId(list, "activity-list");
		AutomationProperties.SetName(list, "Activity");
		var more = Act("Show older", "activity-more");
		more.HorizontalAlignment = HorizontalAlignment.Left;
		more.Margin = new Thickness(0, 12, 0, 0);
		more.Visibility = Visibility.Collapsed;
		var status = Sentence("Loading…", "activity-status");
		// Null asks for the newest entries; afterwards it is the id of the oldest entry shown.
		long? last = null;
		async Task page(bool first)
		{
			// A first page starts over: drops the cursor and the rows already listed.
			if (first) { last = null; list.Children.Clear(); status.Visibility = Visibility.Visible; }
			var rows = (await _source.LoadActivity(last)).Value ?? new List<ActivityItem>();
			foreach (var a in rows) list.Children.Add(ActivityRow(a));
			// An empty page leaves the cursor where it was.
			if (rows.Count > 0) last = rows[^1].Id;
			// Only a full page of 50 suggests more exist. With 120 entries the pages are 50, 50
			// and 20, and the button hides after the third. With exactly 100, a third click
			// returns nothing and hides it.
			more.Visibility = rows.Count == AuditRules.PageSize ? Visibility.Visible : Visibility.Collapsed;
			// Counts every row shown so far, not just this page, e.g. "1 entry" or "100 entries".
			status.Text = list.Children.Count + (list.Children.Count == 1 ? " entry" : " entries");
		}
		more.Click += async (_, _) => await page(false);
		body.Children.Add(Card(list));
		body.Children.Add(status);
		body.Children.Add(more);
		_ = page(true);
		return body;
	}

	/// <summary>One activity row: the actor's dot, "actor what, when", and for a page,
	/// folder or task a click through to it.</summary>
	UIElement ActivityRow(ActivityItem a)
	{
		var when = AdminRules.When(a.CreatedAt, DateTimeOffset.UtcNow);
		var g = new Grid { ColumnSpacing = 10, Padding = new Thickness(0, 8, 0, 8) };
		g.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
		g.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
		// Falls back to a grey dot when the entry has no actor colour.
		g.Children.Add(Ui.Avatar(AccountRules.Initials(a.Actor), 28, a.ActorColor ?? "#888888"));
		var line = new TextBlock { TextWrapping = TextWrapping.Wrap, FontSize = 13.5, Foreground = B("Text2"), LineHeight = 20 };
		var actor = new Run { Text = a.Actor };
		actor.FontWeight = FontWeights.SemiBold; actor.Foreground = B("Text");
		line.Inlines.Add(actor);
		line.Inlines.Add(new Run { Text = " " + a.Summary });
		var texts = new StackPanel { Spacing = 1 };
		texts.Children.Add(line);
		texts.Children.Add(Ui.Text(when, 12, B("TextMuted")));
		Grid.SetColumn(texts, 1);
		g.Children.Add(texts);
		var label = a.Actor + " " + a.Summary + ", " + when;
		// Rows that can't be opened are plain, not buttons, but keep the same automation id and
		// name.
		if (!AdminRules.CanOpen(a.TargetType))
		{
			AutomationProperties.SetAutomationId(g, "activity-" + a.Id);
			AutomationProperties.SetName(g, label);
			return HoverHighlight(g);
		}
		var go = new Button { Style = Ui.Style("GhostButtonStyle"), HorizontalAlignment = HorizontalAlignment.Stretch,
			HorizontalContentAlignment = HorizontalAlignment.Stretch, Padding = new Thickness(0),
			CornerRadius = new CornerRadius(6), Content = g };
		AutomationProperties.SetAutomationId(go, "activity-" + a.Id);
		AutomationProperties.SetName(go, label);
		go.Click += (_, _) =>
		{
			// A task opens its sheet; anything else that can be opened is a page.
			if (a.TargetType == "task") Host?.OpenTask(a.TargetId);
			else Host?.OpenPage(a.TargetId);
		};
		return HoverHighlight(go);
	}

	/// <summary>The listed workspace that has the focus, if any.</summary>
	WorkspaceInfo FocusedInfo => _source.Workspaces.FirstOrDefault(w => w.Id == _source.FocusedWorkspaceId);

	/// <summary>The focused workspace (keeping the header's live name) or, before the
	/// first load, the primary one.</summary>
	Workspace FocusedWs()
		=> FocusedInfo is { } f
			? _source.Workspace with { Name = f.Name, Initial = f.Name.Length > 0 ? f.Name[..1].ToUpperInvariant() : "W" }
			: _source.Workspace;

	/// <summary>Open a workspace for real: focus it, then land on People so the
	/// whole kit (name, members, leave) is in front of you. The tab is a parameter
	/// so any of the workspace's settings tabs can be opened.</summary>
	void OpenWorkspace(string id, string tab = "ws-people")
	{
		// Focus first, so the tab is shown for the newly focused workspace.
		_source.FocusWorkspace(id);
		Show(tab);
	}

	/// <summary>A rounded square with the name's first letter, as a workspace icon.</summary>
	static Border Tile(Brush bg, Brush fg, string name, double size)
		=> new Border
		{
			Width = size, Height = size, CornerRadius = new CornerRadius(size / 4.5), Background = bg,
			Child = Ui.Text(name.Length > 0 ? name[..1].ToUpperInvariant() : "W", size * 0.45, fg, 700).With(t =>
			{
				t.HorizontalAlignment = HorizontalAlignment.Center;
				t.VerticalAlignment = VerticalAlignment.Center;
			})
		};
}
