// Enums whose converters stand in the bindings; the variants follow the converters' tags.
namespace Jalrivio.Native {

public enum TrashKind { Page, Section, Notebook }

public enum TaskPasteKind { Moved, Duplicated, Linked, Detached }

public enum QuickAddKind { Date, Time, Priority, Recurrence, Assignee, Tag, Team }

public enum ViewMarkKind { Bold, Italic, Underline, Strike, Code, Link, TextColor, Highlight, Comment, Unknown }

public enum PickHit { Outside, Pick, Selection }

public enum PageKind { Canvas, Document }

public enum LiveEnd { Closed, NoAccess, SignedOut }

static class UniffiArrayExtensions {
    /// <summary>The sequence converters walk arrays as lists do.</summary>
    public static void ForEach<T>(this T[] array, Action<T> action) => Array.ForEach(array, action);
}

}
