namespace Jalrivio.Windows.Text;

/// <summary>The sidebar assignee "in flight" hint: open tasks counted per assignee; done assignments
/// don't count.</summary>
internal static class AssigneeCountRules
{
    /// <summary>Open task counts per assignee; <c>Done</c> from the wire's done flag.</summary>
    public static Dictionary<string, int> OpenByAssignee(IEnumerable<(string? Assignee, bool Done)> tasks)
    {
        var open = new Dictionary<string, int>();
        foreach (var (a, done) in tasks)
            if (!done && a is not null) open[a] = open.GetValueOrDefault(a) + 1;
        return open;
    }
    /// <summary>The hint's text from a person's candidate ids (each counted once), or null at zero.</summary>
    public static string? Hint(IEnumerable<string> ids, IReadOnlyDictionary<string, int> open)
    {
        // Distinct keeps an id listed twice from being summed twice. Ids without an entry count as
        // zero.
        var n = ids.Distinct().Sum(i => open.GetValueOrDefault(i));
        return n > 0 ? n.ToString() : null;
    }
}
