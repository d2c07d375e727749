namespace Jalrivio.Windows.Text;

public enum PKind
{
    Paragraph,
    H1,
    H2,
    H3
}

/// <summary>
/// Inherit is zero, so an uninitialized DefaultChoice field reads as Inherit.
/// </summary>
public enum DefaultChoice
{
    Inherit,
    None,
    Template
}

/// <summary>What a tree row (sidebar, trash, move target) or a printed contents entry is.</summary>
public enum ContentsKind
{
    Notebook,
    Section,
    Page
}

public enum UpdateKind
{
    Insert,
    Replace,
    Enter,
    Tab,
    Backspace
}

public enum DeepLinkKind
{
    Page,
    Notes,
    Tasks,
    Task,
    Settings,
    Trash
}

public enum RibbonTight
{
    None,
    Snug,
    Tight,
    Tightest
}
