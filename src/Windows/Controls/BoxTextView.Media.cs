using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Jalrivio.Native;
using Task = System.Threading.Tasks.Task;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Controls;

// Line drop, link editing and opening, media and files.
internal sealed partial class BoxTextView : UserControl
{
	// MARK: Line drop

	// The gap under the pointer while dragging one of this box's own lines.
	// The rows come from the native core.
	public LineDropTarget? LineDropAt(int line, global::Windows.Foundation.Point p)
	{
		if (!Interactive || _r is null || line < 0) return null;
		try
		{
			var o = LineOffset(line);
			var rows = _session.LineDropRows(o);
			var tops = new List<(uint Seam, double Top, double Bottom, double Left, string[] Containers)>();
			for (var i = 0; i < rows.Length; i++)
			{
				var a = LineIndexAt(rows[i].Offset);
				if (a < 0 || _boxes[a].Hidden) continue;
				// The core gathers child rows too, and a table's children are
				// laid out beyond the cells — compose one band topped by the
				// enclosing line and bottomed by the box's real last row.
				var b = LineIndexAt(rows[i].End);
				// Falls back to the enclosing line when the end row comes before it or is hidden,
				// so the band never ends above where it starts.
				var bottom = b < a || _boxes[b].Hidden ? _boxes[a] : _boxes[b];
				// Seam is the row's index in the core's list, not in tops, so hidden rows leave
				// holes in the seam numbers. The band is at least 20 tall, so an empty or short
				// last row still has room to catch the pointer.
				tops.Add(((uint)i, _boxes[a].Y, bottom.Y + Math.Max(bottom.H, 20), _boxes[a].X, rows[i].Containers));
			}
			if (tops.Count == 0) return null;
			var gap = NvCore.LineDropGap(tops.Select(r => r.Top).ToArray(), tops.Select(r => r.Bottom).ToArray(), p.Y);
			if (gap is null) return null;
			// Gap g sits between tops[g - 1] and tops[g]: 0 is above the first band and tops.Count
			// is below the last, so one neighbour is then null.
			var g = (int)gap.Gap;
			(uint Seam, double Top, double Bottom, double Left, string[] Containers)? above = g > 0 ? tops[g - 1] : null;
			(uint Seam, double Top, double Bottom, double Left, string[] Containers)? below = g < tops.Count ? tops[g] : null;
			var spots = _session.LineDropSpots(o, above?.Seam, below?.Seam);
			if (spots.Length == 0) return null;
			// Depths are absolute indentation, measured from the first row's
			// left edge; the native point picker compares positions only.
			var origin = tops[0].Left - IndentOf(tops[0].Containers);
			var depths = spots.Select(s => origin + IndentOf(s.Containers)).ToArray();
			var pick = NvCore.LineDropPick(depths, tops[(int)gap.Hovered].Left, p.X);
			if (pick is not uint spot) return null;
			// Between two bands the marker sits midway (above bottom 100, below top 110 gives
			// 105); at either end it sits 2 outside the only band.
			var y = above is { } ra && below is { } rb ? (ra.Bottom + rb.Top) / 2
				: above is { } ra2 ? ra2.Bottom + 2 : below!.Value.Top - 2;
			return new LineDropTarget(o, above?.Seam, below?.Seam, spot, depths[(int)spot], y, spots[(int)spot].Hint);
		}
		catch (Exception e) { Log("line drop target", e); return null; }
	}
	public bool LineDrop(LineDropTarget t)
		=> BlockEdit(s => s.LineDrop(t.From, t.Above!, t.Below!, t.Spot));

	/// <summary>A page-link chip was clicked, with the chip's page id.</summary>
	public event Action<string>? PageLinkOpened;

	// MARK: Links

	// A floating editor for the text and link at the selection, placed in
	// page coordinates next to the selected text.

	/// <summary>Whether this page has a link editor open.</summary>
	public bool LinkEditorOpen => _linkPopup?.IsOpen == true;

	/// <summary>Whether any page has a link editor open — an open editor covers the rail.</summary>
	public static bool AnyLinkEditorOpen => _linkOwner?.LinkEditorOpen == true;


	/// <summary>Whether the box holds nothing at all — collapsed to the line height, typed attachments included.</summary>
	public bool IsEmptyBox => _r is { View.Lines.Length: <= 1 } r
		&& r.View.Text.Trim().Length == 0 && !r.View.Text.Contains('￼');

	/// <summary>Close whichever page's link editor is open, dropping unsaved edits.</summary>
	public static void CloseLinkEditor() => _linkOwner?.HideLinkEditor(false);

	// The href under an offset, when one is set.
	private string? HrefAt(int offset)
	{
		if (_r is not { View.Lines.Length: > 0 } r) return null;
		var line = RunMap.LineAt(r.View.Lines, offset);
		if (line < 0) return null;
		var vl = r.View.Lines[line];
		// Runs are measured from the line start, so the document offset is made line-relative
		// first.
		var local = offset - (int)vl.Offset;
		foreach (var run in RunMap.Resolve(vl))
			if (local >= run.Start && local < run.End) return run.Style.Href;
		return null;
	}

	// The full span of one link around an offset, across runs.
	private (int Start, int End)? LinkSpanAt(int offset, string? href)
	{
		if (_r is not { } r) return null;
		var line = RunMap.LineAt(r.View.Lines, offset);
		if (line < 0) return null;
		var vl = r.View.Lines[line];
		int start = -1, end = -1;
		foreach (var run in RunMap.Resolve(vl))
		{
			// Once a match has begun, the first run with another href that starts at or before its
			// end stops the scan. Two links with the same href on one line stay apart, and a span
			// never crosses lines.
			if (run.Style.Href != href) { if (start >= 0 && end >= (int)vl.Offset + run.Start) break; continue; }
			if (start < 0) start = (int)vl.Offset + run.Start;
			end = (int)vl.Offset + run.End;
		}
		return start >= 0 ? (start, end) : null;
	}

	// Open the edit-link strip for whatever is selected (empty → insert),
	// seeded with the whole link when inside one, the selection text otherwise.
	public void ShowLinkEditor()
	{
		if (_r is not { } r || _composing) return;
		try
		{
			HideMenu();
			var text = r.View.Text;
			var (from, to) = (SelFrom(r.View), SelTo(r.View));
			string href = "", seed;
			// A caret inside a link is one link: select it whole first.
			if (from == to)
			{
				// The character before the caret is tried first because run ends are exclusive: a
				// caret just after a link's last letter still counts as inside it.
				if ((HrefAt(from - 1) ?? HrefAt(from)) is { } caretHref
					&& LinkSpanAt(HrefAt(from - 1) != null ? from - 1 : from, caretHref) is { } span)
				{
					(from, to, href) = (span.Start, span.End, caretHref);
					// The core selection is widened to the whole link so editLink replaces all of
					// it, and the render shows the new selection under the editor.
					_session.SetViewSelection((uint)from, (uint)to);
					Render();
				}
			}
			else href = HrefAt(from) ?? "";
			// The text field is one line, so newlines become spaces. The length check keeps a
			// selection past the end of the text from throwing.
			seed = to > from && to <= text.Length ? text[from..to].Replace("\n", " ") : "";
			var rects = to > from ? RectsForRange(from, to) : new List<global::Windows.Foundation.Rect>();
			// Anchors to the last rect so the editor opens under the end of a multi-line
			// selection. With no caret rect it falls back to the box's top-left with a 27-tall
			// line.
			var anchor = rects.Count > 0 ? rects[^1] : CaretRect(from) ?? new global::Windows.Foundation.Rect(0, 0, 0, 27);
			OpenLinkEditor(seed, href, anchor);
		}
		catch (Exception ex) { Log("link editor", ex); }
	}

	// The strip, in page coordinates so it scrolls with the content, anchored
	// to the box. Focus goes to the address (or the text when both are empty).
	private void OpenLinkEditor(string text, string href, global::Windows.Foundation.Rect anchor)
	{
		var editing = href.Length > 0;
		_linkText = Field("Text to display", text, "link-text");
		_linkAddress = Field("Paste or type a link…", href, "link-address");
		var grid = new Grid { RowSpacing = 4, ColumnSpacing = 4, Width = 348 };
		grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
		grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
		grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
		grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
		grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
		grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
		var textLabel = FieldLabel("Text"); var addressLabel = FieldLabel("Address");
		Grid.SetRow(addressLabel, 1);
		Grid.SetColumn(_linkText, 1); Grid.SetColumnSpan(_linkText, 3);
		Grid.SetRow(_linkAddress!, 1); Grid.SetColumn(_linkAddress!, 1);
		// Without the open and remove buttons the address takes all three remaining columns.
		if (!editing) Grid.SetColumnSpan(_linkAddress!, 3);
		grid.Children.Add(textLabel); grid.Children.Add(_linkText); grid.Children.Add(addressLabel); grid.Children.Add(_linkAddress);
		if (editing)
		{
			var open = Ui.IconButton("external-link", 15, tooltip: "Open link");
			// Reads the href under the session's selection at click time, which ShowLinkEditor has
			// already widened to the link.
			open.Click += (_, _) => { if (HrefAt(_r is { } sr ? (int)Math.Min(sr.View.Selection.Anchor, sr.View.Selection.Head) : 0) is { } h) OpenAddress(h); };
			var unlink = Ui.IconButton("link-2-off", 15, tooltip: "Remove link");
			unlink.Click += (_, _) => RemoveLink();
			Grid.SetRow(open, 1); Grid.SetColumn(open, 2);
			Grid.SetRow(unlink, 1); Grid.SetColumn(unlink, 3);
			grid.Children.Add(open); grid.Children.Add(unlink);
		}

		// Surface card with a soft shadow.
		var card = new Border
		{
			Padding = new Thickness(6), CornerRadius = new CornerRadius(12),
			Background = C2("BgElevated"), BorderBrush = C2("Border"), BorderThickness = new Thickness(1),
			Child = grid, Tag = "link-editor",
		};
		try
		{
			card.Shadow = new ThemeShadow();
			card.Translation = new System.Numerics.Vector3(0, 0, 24);
		}
		catch { }
		// Measured only to learn the height for placement. The width is fixed.
		card.Measure(new global::Windows.Foundation.Size(400, 200));
		var width = 372d;
		var height = card.DesiredSize.Height;
		var top = anchor.Bottom + 8;
		// Page coordinates: below unless that runs off the viewport, then above.
		var toPage = TransformToVisual(null);
		var bottom = toPage.TransformPoint(new global::Windows.Foundation.Point(0, top)).Y;
		var viewport = XamlRoot?.Size.Height ?? 800;
		// Opens below the anchor when 8 plus the card's height fits under it in the window, and
		// above it otherwise.
		var y = viewport - bottom >= height + 8 ? top : anchor.Y - 8 - height;
		var left = -toPage.TransformPoint(new global::Windows.Foundation.Point(0, 0)).X + 8;
		// Clamped so the card stays at least 8 from the window's left edge and, where possible,
		// inside its right edge.
		var x = Math.Max(left, Math.Min(anchor.X, (XamlRoot?.Size.Width ?? 1000) - width - toPage.TransformPoint(new global::Windows.Foundation.Point(0, 0)).X));
		if (_linkPopup is null)
		{
			// Light dismiss is off, so only Enter, Escape, the buttons or CloseLinkEditor close
			// it.
			_linkPopup = new Popup { IsLightDismissEnabled = false, IsTabStop = false };
			_root.Children.Add(_linkPopup);
		}
		_linkPopup.XamlRoot = XamlRoot;
		_linkPopup.Child = card;
		_linkPopup.HorizontalOffset = x;
		_linkPopup.VerticalOffset = y;
		_linkPopup.IsOpen = true;
		// The owner is static, so one editor is tracked across all pages.
		_linkOwner = this;
		var focus = editing || text.Length > 0 ? _linkAddress! : _linkText!;
		// Focus is queued so it runs after the popup has opened and laid out its content.
		DispatcherQueue.TryEnqueue(() => { focus.Focus(FocusState.Programmatic); if (focus == _linkAddress) _linkAddress!.SelectAll(); });
		FocusedStateChanged?.Invoke();

		TextBox Field(string placeholder, string value, string id)
		{
			var box = new TextBox { PlaceholderText = placeholder, Text = value, FontSize = 13, MinHeight = 32, Padding = new Thickness(10, 6, 10, 6), Background = C2("Bg"), BorderThickness = new Thickness(1), BorderBrush = C2("BorderStrong"), CornerRadius = new CornerRadius(8) };
			AutomationProperties.SetAutomationId(box, id);
			box.KeyDown += (_, e) => { if (e.Key is global::Windows.System.VirtualKey.Enter) { ApplyLink(); e.Handled = true; } else if (e.Key is global::Windows.System.VirtualKey.Escape) { HideLinkEditor(true); e.Handled = true; } };
			return box;
		}
		TextBlock FieldLabel(string label) => new() { Text = label, FontSize = 11, Foreground = C2("Text3"), VerticalAlignment = VerticalAlignment.Center };
	}

	private void HideLinkEditor(bool refocus)
	{
		if (_linkPopup is { IsOpen: true }) _linkPopup.IsOpen = false;
		// Clears the owner only when it is this page, so another page's open editor stays tracked.
		if (ReferenceEquals(_linkOwner, this)) _linkOwner = null;
		if (refocus) Focus(FocusState.Programmatic);
	}

	private void ApplyLink()
	{
		var text = _linkText?.Text ?? "";
		var href = (_linkAddress?.Text ?? "").Trim();
		// The fields are read before hiding. The address is trimmed but the display text is kept
		// as typed.
		HideLinkEditor(false);
		Focus(FocusState.Programmatic);
		// With both fields empty nothing is sent to the core.
		if (href.Length == 0 && text.Length == 0) return;
		RunCommand("editLink", JsonSerializer.Serialize(new { text, href }));
	}

	private void RemoveLink()
	{
		HideLinkEditor(false);
		Focus(FocusState.Programmatic);
		RunCommand("unsetLink", "{}");
	}

	// Only web URLs, bare domains and e-mail addresses open.
	internal static Uri? Openable(string href)
	{
		var value = href.Trim();
		if (value.Length == 0) return null;
		// A bare host with dots and no scheme gets https; anything with a
		// scheme is taken as is.
		if (!value.Contains(':') && value.Contains('.') && !value.Contains(' ')) value = "https://" + value;
		// Any scheme other than http, https or mailto gives null, so the caller opens nothing.
		return Uri.TryCreate(value, UriKind.Absolute, out var uri)
			&& uri.Scheme is "http" or "https" or "mailto" ? uri : null;
	}

	// MARK: Mouse — atom clicks, links

	// A click on a page-link chip opens that page. A link opens on a
	// deliberate click: Ctrl+click, or a plain click while the box isn't
	// focused. True when handled.
	private bool TryOpenAt(global::Windows.Foundation.Point p, int offset, bool ctrl, bool wasFocused)
	{
		if (_r is not { } r) return false;
		var li = RunMap.LineAt(r.View.Lines, offset);
		if (li >= 0 && li < _boxes.Count)
			foreach (var a in _boxes[li].Atoms)
				if (a.Kind == "pageLink" && !a.Missing && new global::Windows.Foundation.Rect(
						_boxes[li].X + a.Rect.X, _boxes[li].Y + a.Rect.Y, a.Rect.Width, a.Rect.Height).Contains(p)
					&& !string.IsNullOrEmpty(a.PageId))
				{ PageLinkOpened?.Invoke(a.PageId!); return true; }
		// Ctrl+click opens, and so does a plain click while the box isn't focused. A plain click
		// in a focused box places the caret instead.
		if (!ctrl && wasFocused) return false;
		var href = HrefAt(offset);
		// The hit offset can land on a nearby character, so the point must also lie on that
		// character's rect.
		if (href is null || !LinkHit(p, offset) || Openable(href) is null) return false;
		OpenAddress(href);
		return true;
	}

	private bool LinkHit(global::Windows.Foundation.Point p, int offset)
	{
		// Allows 1 of slack on each side horizontally but none vertically.
		foreach (var rect in RectsForRange(offset, Math.Min(offset + 1, _r?.View.Text.Length ?? 0)))
			if (p.X >= rect.X - 1 && p.X <= rect.Right + 1 && p.Y >= rect.Y && p.Y <= rect.Bottom) return true;
		return false;
	}

	// MARK: Notices

	/// <summary>Shell notice for failures, shown by the host.</summary>
	public static event Action<string, bool>? Notice;
	private static void Tell(string text, bool error = false)
	{ try { Notice?.Invoke(text, error); } catch (Exception e) { Log("notice", e); } }
	// MARK: Page links, media, drag & drop

	/// <summary>Make the body a drop target and re-render when an image is decoded or fetched.</summary>
	private void InitMedia()
	{
		// The body is the drop target: a local file lands on the line under
		// the pointer; web content (from a browser) stays navigation.
		_root.AllowDrop = true;
		_root.DragOver += OnDragOver;
		_root.Drop += OnDrop;
		// Posted to the UI queue; disposal is checked when it runs, not when it is posted.
		_mediaLoaded = () => _dq?.TryEnqueue(() =>
		{
			if (_disposed) return;
			_textRev = ulong.MaxValue; // force a repaint with the new atoms
			Render();
		});
	}

	/// <summary>
	/// Count an upload in/out behind a floating pill at the box's bottom edge,
	/// rather than a blocking modal.
	/// </summary>
	private void SetUploading(int delta, string? name)
	{
		// Clamped at zero so an extra decrement can't leave a negative count.
		_uploading = Math.Max(0, _uploading + delta);
		// The name changes only when an upload starts, so the label shows the latest one started.
		if (delta > 0) _uploadName = name;
		if (_uploadBar is null)
		{
			_uploadText = new TextBlock { FontSize = 12, FontFamily = Ui.Font, Foreground = C2("Text2"), VerticalAlignment = VerticalAlignment.Center };
			AutomationProperties.SetAutomationId(_uploadText, "upload-status");
			var row = new StackPanel { Orientation = Orientation.Horizontal, Spacing = 8 };
			row.Children.Add(new ProgressRing { Width = 14, Height = 14, IsActive = true, VerticalAlignment = VerticalAlignment.Center });
			row.Children.Add(_uploadText);
			_uploadBar = new Border
			{
				Padding = new Thickness(10, 5, 12, 5), CornerRadius = new CornerRadius(14),
				Background = C2("BgElevated"), BorderBrush = C2("Border"), BorderThickness = new Thickness(1),
				HorizontalAlignment = HorizontalAlignment.Left, VerticalAlignment = VerticalAlignment.Bottom,
				Margin = new Thickness(0, 0, 0, 2), IsHitTestVisible = false, Visibility = Visibility.Collapsed,
				Child = row,
			};
			_root.Children.Add(_uploadBar);
		}
		_uploadBar.Visibility = _uploading > 0 ? Visibility.Visible : Visibility.Collapsed;
		// One upload reads "Uploading photo.png…"; three read "Uploading 3 files…".
		if (_uploading > 0) _uploadText!.Text = _uploading == 1 ? "Uploading " + _uploadName + "…" : $"Uploading {_uploading} files…";
	}

	public async Task PickMediaAsync(bool picture)
	{
		if (!CanAddFiles()) return;
		try
		{
			var files = await MediaPicker.PickAsync(picture);
			// The box can be disposed while the picker is open.
			if (_disposed) return;
			Focus(FocusState.Programmatic);
			if (files.Count > 0) await AddFilesAsync(files);
		}
		catch (Exception e)
		{
			Log("pick", e);
			Tell("Couldn't open the file dialog.", true);
		}
	}

	private bool CanAddFiles()
	{
		if (!Interactive) return false;
		if (PageId is null || !_source.CanUpload(PageId))
		{
			Tell("Pictures and files can be added once the page has connected.", true);
			return false;
		}
		return true;
	}

	// Upload each file and put the right embed at the caret or over the
	// selection: images as pictures, anything else as a file attachment.
	public async Task AddFilesAsync(IReadOnlyList<PickedFile> files)
	{
		foreach (var file in files)
		{
			// Checked again for each file because the box can close or lose its page while earlier
			// files upload.
			if (!CanAddFiles()) return;
			var name = MediaRules.NameOrFile(file.Name);
			// 26214400 is 25 × 1024 × 1024 bytes. A larger file gets the same message as a server
			// 413, and the remaining files still go.
			if (file.Size > 26214400) { Tell(MediaRules.UploadError(413, "file_too_large", null, name, false), true); continue; }
			byte[] bytes;
			try { bytes = await file.Read(); }
			catch (Exception e) { Log("read " + name, e); Tell("Couldn't read “" + name + "”.", true); continue; }
			await UploadAndInsertAsync(name, bytes);
		}
	}

	private async Task UploadAndInsertAsync(string name, byte[] bytes)
	{
		// The page id is taken before the await so the upload and the count use one page.
		var id = PageId;
		if (id is null) return;
		SetUploading(1, name);
		MediaResult<UploadedMedia> result;
		try { result = await _source.UploadFile(id, name, bytes); }
		catch (Exception e) { Log("upload", e); result = MediaResult<UploadedMedia>.Fail("Couldn't add “" + name + "”."); }
		finally { SetUploading(-1, name); }
		if (!result.Ok) { Tell(result.Error ?? "Couldn't add “" + name + "”.", true); return; }
		// closing the box ends the session: after that there is nowhere left
		// to put it
		if (!Interactive) { Tell("“" + name + "” was uploaded, but the box was closed before it could be added.", true); return; }
		var media = result.Value!;
		var placed = MediaRules.IsImage(media.Mime)
			? RunCommand("insertImage", JsonSerializer.Serialize(new { url = media.Url, name = media.Name }))
			: RunCommand("insertFile", JsonSerializer.Serialize(new { url = media.Url, name = media.Name, size = media.Size, mime = media.Mime }));
		if (!placed) Tell("Couldn't put “" + media.Name + "” on the page here. Click where it should go and try again.", true);
	}

	// An image on the clipboard enters exactly the way choosing it from the
	// browse dialog does.
	private async Task<bool> PasteMediaAsync(global::Windows.ApplicationModel.DataTransfer.DataPackageView v)
	{
		if (!v.Contains(global::Windows.ApplicationModel.DataTransfer.StandardDataFormats.StorageItems)
			&& !v.Contains(global::Windows.ApplicationModel.DataTransfer.StandardDataFormats.Bitmap)) return false;
		List<PickedFile> files;
		try { files = await MediaPicker.FromDataView(v, true); }
		catch (Exception e) { Log("paste media", e); return false; }
		if (files.Count == 0) return false;
		await AddFilesAsync(files);
		return true;
	}

	// Media only. Web content keeps the OS behaviour of navigating the page it
	// is being dropped onto, and only a copy is offered.
	private void OnDragOver(object sender, DragEventArgs e)
	{
		var v = e.DataView;
		// Accepts files, or a bitmap without HTML. A bitmap that comes with HTML is left to the
		// default handling.
		if (!Interactive || !v.Contains(global::Windows.ApplicationModel.DataTransfer.StandardDataFormats.StorageItems)
			&& (!v.Contains(global::Windows.ApplicationModel.DataTransfer.StandardDataFormats.Bitmap)
				|| v.Contains(global::Windows.ApplicationModel.DataTransfer.StandardDataFormats.Html))) return;
		e.AcceptedOperation = global::Windows.ApplicationModel.DataTransfer.DataPackageOperation.Copy;
		e.DragUIOverride.Caption = "Add to page";
		e.DragUIOverride.IsGlyphVisible = true;
		e.Handled = true;
	}

	[System.Diagnostics.CodeAnalysis.SuppressMessage("Design", "CA1031:Do not catch general exception types", Justification = "Ported behaviour")]
	private async void OnDrop(object sender, DragEventArgs e)
	{
		if (!Interactive) return;
		// The deferral holds the drag data for the await. It is completed before uploading, so the
		// drop finishes without waiting on the network.
		var def = e.GetDeferral();
		List<PickedFile> files;
		try
		{
			files = await MediaPicker.FromDataView(e.DataView, true);
			e.Handled = files.Count > 0;
			// a local file lands on the line the pointer is over
			if (files.Count > 0 && _r is not null)
			{
				var hit = HitOffset(e.GetPosition(_root));
				// A collapsed selection at the drop point makes the insert commands place the
				// files there.
				_session.SetViewSelection((uint)hit, (uint)hit);
				Render();
			}
		}
		catch (Exception ex)
		{
			Log("drop", ex);
			files = [];
		}
		finally { def.Complete(); }
		if (files.Count > 0) await AddFilesAsync(files);
	}
	private static bool IsMediaKind(string kind) => kind == "image" || kind == "fileAttachment";
}
