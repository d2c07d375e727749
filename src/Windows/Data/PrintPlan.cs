using Jalrivio.Windows.Text;

namespace Jalrivio.Windows.Data;

// The pure decisions behind "Print…", kept free of any UI.
internal static class PrintPlan {
    // Only the given section's or notebook's own tree is listed.
    public static ContentsNode ContentsOf(Section s) => Node(s);

    /// <summary>
    /// A notebook has no emoji of its own; its node holds only sections.
    /// </summary>
    public static ContentsNode ContentsOf(Notebook nb) => new(ContentsKind.Notebook, nb.Id, nb.Name, null,
        [.. nb.Sections.Select(Node)]);

    /// <summary>
    /// Within a section, its pages come before its subsections, the same order Collect returns ids
    /// in.
    /// </summary>
    private static ContentsNode Node(Section s) => new(ContentsKind.Section, s.Id, s.Name, null,
        [.. s.Pages.Select(p => new ContentsNode(ContentsKind.Page, p.Id, p.Title, p.Emoji, [])), .. s.Children.Select(Node)]);

    // Pages only — locked pages are included only when unlocked.
    public static List<string> PageIds(Section s, bool unlocked) => Collect([s], unlocked);

    public static List<string> PageIds(Notebook nb, bool unlocked) => Collect(nb.Sections, unlocked);

    private static List<string> Collect(IEnumerable<Section> sections, bool unlocked) {
        var ids = new List<string>();
        void Walk(Section s) {
            // Locked pages are skipped unless unlocked; order is depth first, a section's pages
            // before its subsections.
            ids.AddRange(s.Pages.Where(p => unlocked || !p.Locked).Select(p => p.Id));
            foreach (var c in s.Children) Walk(c);
        }
        foreach (var s in sections) Walk(s);
        return ids;
    }

    /// <summary>
    /// Counts locked pages through every subsection, regardless of any unlock.
    /// </summary>
    public static int LockedCount(IEnumerable<Section> sections) {
        var n = 0;
        void Walk(Section s) {
            n += s.Pages.Count(p => p.Locked);
            foreach (var c in s.Children) Walk(c);
        }
        foreach (var s in sections) Walk(s);
        return n;
    }

    // Prompt copy, one place. Strings only — the caller decides the buttons.
    public static string Question(bool notebook, string name) =>
        $"Print every page of “{name}”, or just a contents list of its {(notebook ? "sections" : "subsections")} and pages?";

    // Message for when there are no pages to print.
    public static string NothingToPrint(bool notebook) =>
        notebook ? "This notebook has no pages to print" : "This section has no pages to print";
}
