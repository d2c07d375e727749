namespace Jalrivio.Windows.Text;

using System.Text.Json;

/// <summary>Connects the native clipboard sentinel with its clear-text fallback.</summary>
internal static class BoxClipboardRules
{
	/// <summary>The clipboard format registered by the native module.</summary>
	public const string Format = "JalrivioBoxes";

	/// <summary>The clear-text fallback carried by a native clipboard envelope.</summary>
	public static string PlainText(string json)
	{
		// Empty or whitespace input is not parsed and yields "".
		if (string.IsNullOrWhiteSpace(json)) return "";
		try
		{
			using var d = JsonDocument.Parse(json);
			// A non-object root, or a missing or non-string "text", yields "".
			return d.RootElement.ValueKind == JsonValueKind.Object
				&& d.RootElement.TryGetProperty("text", out var text)
				&& text.ValueKind == JsonValueKind.String
					? text.GetString() ?? ""
					: "";
		}
		catch (JsonException) { return ""; }
	}

	/// <summary>Whether native clipboard JSON carries at least one box.</summary>
	public static bool IsClip(string json)
	{
		if (string.IsNullOrWhiteSpace(json)) return false;
		try
		{
			using var d = JsonDocument.Parse(json);
			var root = d.RootElement;
			// Accepts a bare array or an object with a "boxes" array; either must be non-empty to
			// count.
			return root.ValueKind == JsonValueKind.Array
				? root.GetArrayLength() > 0
				: root.ValueKind == JsonValueKind.Object
					&& root.TryGetProperty("boxes", out var boxes)
					&& boxes.ValueKind == JsonValueKind.Array
					&& boxes.GetArrayLength() > 0;
		}
		catch (JsonException) { return false; }
	}

	/// <summary>Chooses the native format from the system clipboard without inspecting web formats.</summary>
	public static string? Choose(string systemClip, string systemText, string appClip)
	{
		if (IsClip(systemClip)) return systemClip;
		// The app's copy is used only when the system text equals its fallback text; when that
		// text differs, the app's copy is ignored.
		if (IsClip(appClip) && (systemText ?? "") == PlainText(appClip)) return appClip;
		return null;
	}

	/// <summary>Places repeated pastes at a readable diagonal offset.</summary>
	public static (double X, double Y) Nudge(double x, double y, IEnumerable<(double X, double Y)> existing)
	{
		// Positions are compared after rounding, so 10.4 and 10 count as the same spot.
		var taken = existing.Select(e => (Math.Round(e.X), Math.Round(e.Y))).ToHashSet();
		var rx = Math.Round(x);
		var ry = Math.Round(y);
		// With (10, 10) and (34, 34) taken, (10.4, 10) lands at (58, 58); after 200 steps the
		// position is returned even if taken.
		for (var n = 0; n < 200 && taken.Contains((rx, ry)); ++n) { rx += 24; ry += 24; }
		return (rx, ry);
	}

	/// <summary>Keeps copied boxes in page order.</summary>
	public static IReadOnlyList<string> InOrder(
		IEnumerable<string> selected,
		IEnumerable<string> pageOrder)
	{
		var picked = new HashSet<string>(selected);
		// Output follows pageOrder; selected ids missing from it are dropped.
		return pageOrder.Where(picked.Contains).ToList();
	}

	/// <summary>Names the box shortcut action for a key, or <c>null</c> when it has none.</summary>
	public static string? KeyAction(string key, bool ctrl, bool shift) => key.ToUpperInvariant() switch
	{
		"C" when ctrl && !shift => "copy",
		"X" when ctrl && !shift => "cut",
		"D" when ctrl && !shift => "duplicate",
		"V" when ctrl && !shift => "paste",
		"DELETE" or "BACK" when !ctrl => "delete",
		"ESCAPE" when !ctrl => "deselect",
		_ => null
	};
}
