namespace Jalrivio.Windows.Data;

/// <summary>Which tasks a bulk action applies to, and how the selection moves under Shift.</summary>
public sealed class TaskSelection
{
    private readonly HashSet<string> _ids = [];

    public IReadOnlyCollection<string> Ids => _ids;

    public int Count => _ids.Count;

    /// <summary>True once the person has selected anything this pass. Only <see cref="Clear"/> resets it.</summary>
    public bool Active { get; private set; }

    public bool Contains(string id) => _ids.Contains(id);

    /// <summary>Marks the selection active without picking a row.</summary>
    public void Begin() => Active = true;

    /// <summary>Anchor for the next shift-click. Cleared by <see cref="Clear"/>, or by <see cref="Prune"/> once
    /// its row is no longer shown.</summary>
    public string? Anchor { get; private set; }

    /// <summary>Keyboard focus.</summary>
    public string? Cursor { get; set; }

    public void Toggle(string id)
    {
        // Remove returns false only when the id was absent, so one lookup either drops or adds the
        // row.
        if (!_ids.Remove(id)) _ids.Add(id);
        Anchor = id;
        Cursor = id;
        Active = true;
    }

    /// <summary>Everything from the anchor to <paramref name="id"/> in <paramref name="order"/>. Rows between
    /// them that were never selected become selected too: shift raises the floor, it does not flip each row
    /// it crosses. With no anchor there is no range, so this toggles the one row.</summary>
    public void ExtendTo(string id, IReadOnlyList<string> order)
    {
        var from = Anchor is null ? -1 : IndexOf(order, Anchor);
        var to = IndexOf(order, id);
        // If the anchor or the target is not in the current order, there is no range to fill, so
        // this falls back to a single toggle.
        if (from < 0 || to < 0) { Toggle(id); return; }

        // This only adds rows, and the anchor stays where it was. A later shift-click to a nearer
        // row keeps the rows beyond it selected.
        for (var i = Math.Min(from, to); i <= Math.Max(from, to); i++) _ids.Add(order[i]);
        Cursor = id;
        Active = true;
    }

    private static int IndexOf(IReadOnlyList<string> list, string id)
    {
        for (var i = 0; i < list.Count; i++) if (list[i] == id) return i;
        return -1;
    }

    public void SelectAll(IEnumerable<string> order)
    {
        foreach (var id in order) _ids.Add(id);
        Active = true;
    }

    public void Clear()
    {
        _ids.Clear();
        Anchor = null;
        Cursor = null;
        Active = false;
    }

    /// <summary>Drops ids that are no longer shown, and the anchor or cursor with them.</summary>
    public void Prune(IEnumerable<string> shown)
    {
        // Builds a set once so that each of the checks below is a hash lookup, not a scan of the
        // list.
        var live = shown.ToHashSet();
        _ids.RemoveWhere(id => !live.Contains(id));
        if (Anchor is not null && !live.Contains(Anchor)) Anchor = null;
        if (Cursor is not null && !live.Contains(Cursor)) Cursor = null;
    }

    /// <summary>One arrow-key step. Shift builds the range instead of reporting it, so a further step keeps
    /// growing from the anchor rather than starting a second selection beside it.</summary>
    public string? Step(IReadOnlyList<string> order, int step, bool extend)
    {
        // On an empty list there is nowhere to move, and the cursor is left as it was.
        if (order.Count == 0) return null;

        var at = Cursor is null ? -1 : IndexOf(order, Cursor);
        // With no cursor on a shown row, down lands on the first row and any other step lands on
        // the last. Otherwise the move stops at the ends: in five rows, +1 from index 4 stays at
        // 4.
        var to = at < 0 ? (step > 0 ? 0 : order.Count - 1) : Math.Clamp(at + step, 0, order.Count - 1);
        var on = order[to];

        if (extend)
        {
            // The anchor is taken from where the cursor was before this step, so the first
            // shift-step selects both the old row and the new one.
            if (Anchor is null) { Anchor = Cursor ?? on; _ids.Add(Anchor); }
            ExtendTo(on, order);
        }
        else Cursor = on;

        return on;
    }
}
