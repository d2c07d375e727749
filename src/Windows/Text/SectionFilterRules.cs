using Jalrivio.Windows.Data;

namespace Jalrivio.Windows.Text;

/// <summary>
/// The section picker shows the workspace's sections as a tree: each notebook that has sections is a
/// choice of its own and its sections nest under it. Depth marks the nesting, and the "› path" is what
/// tells two same-named sections apart.
/// </summary>
internal static class SectionFilterRules
{
    public static IReadOnlyList<PopOption> Options(IEnumerable<Notebook> notebooks)
    {
        var rows = new List<PopOption>();
        foreach (var n in notebooks)
        {
            // A notebook without sections gets no row at all, not even an empty header.
            if (n.Sections.Count == 0) continue;
            rows.Add(new PopOption("notebook:" + n.Id, n.Name, null, 0, true, null, null, null, null));
            foreach (var s in n.Sections) Walk(s, 0, n.Name, null);
        }
        return rows;

        void Walk(Section s, int depth, string path, string? parent)
        {
            // The path grows one " › name" per level, e.g. "Work › Plans › Q3".
            var p = path + " › " + s.Name;
            rows.Add(new PopOption(s.Id, s.Name, p, depth, false, null, null, "menu-section-" + s.Id, parent));
            // Children sit one level deeper and carry this section's id as their parent.
            foreach (var c in s.Children) Walk(c, depth + 1, p, s.Id);
        }
    }
}
