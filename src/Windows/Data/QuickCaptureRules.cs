namespace Jalrivio.Windows.Data;

/// <summary>
/// The quick-capture box's words, with no window around it, so they can be tested.
/// </summary>
public static class QuickCaptureRules
{
    // What the box says when it cannot save.
    public const string SignedOut = "Sign in to the app first. ↵ opens it.";

    public const string Offline =
        "You’re offline. Your text is kept; try again when you’re connected.";
    public const string NoNotebook = "Create a notebook in the app first.";

    /// <summary>
    /// There are two modes: Note switches to Task, and anything else switches to Note.
    /// </summary>
    public static QuickMode Toggle(QuickMode m) =>
        m == QuickMode.Note ? QuickMode.Task : QuickMode.Note;

    /// <summary>
    /// Any mode other than Note shows the task example, which includes a date word and a priority.
    /// </summary>
    public static string Placeholder(QuickMode m) =>
        m == QuickMode.Note ? "New page title" : "Add a task: “Send invoice tomorrow p1”";

    // The label and name of a mode, and the one it switches to.
    public static string Label(QuickMode m) => m == QuickMode.Note ? "New page" : "New task";
    public static string Name(QuickMode m) => m == QuickMode.Note ? "Page" : "Task";
    /// <summary>
    /// Lowercase, naming the mode Toggle would switch to, e.g. "task" while in Note.
    /// </summary>
    public static string Other(QuickMode m) => m == QuickMode.Note ? "task" : "page";

    /// <summary>The box's state as one line of text.</summary>
    public static string Readout(QuickMode m, bool busy, bool signedOut) =>
        $"mode={(m == QuickMode.Note ? "note" : "task")};busy={(busy ? 1 : 0)};signedout={(signedOut ? 1 : 0)}";
}
