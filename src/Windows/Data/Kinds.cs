namespace Jalrivio.Windows.Data;

/// <summary>The task views of the rail and ribbon.</summary>
public enum TaskViewKind { Today, MyTasks, Upcoming, Team, All }

/// <summary>The app theme; System follows Windows. Parsed from its name, case-insensitively.</summary>
public enum ThemeMode { System, Light, Dark, Hybrid }

/// <summary>The open page's save readout; Saved is the default.</summary>
public enum SaveState { Saved, Saving, Offline, OfflineKept }

/// <summary>A notebook or page grant's level; None is no access.</summary>
public enum GrantLevel { None, View, Edit, Manage }

/// <summary>Who a grant is for.</summary>
public enum GrantKind { User, Team, Workspace }

/// <summary>What quick capture makes.</summary>
public enum QuickMode { Note, Task }

/// <summary>How a due date reads against today.</summary>
public enum DueTone { None, Overdue, Today, Soon, Later }

public enum TaskSort { Due, Priority, Created, Title }

public enum TaskGrouping { None, Due, Assignee, Team, Page, Priority }

public enum TaskStatusFilter { Open, Done, Any }

public enum TaskDueFilter { Any, Overdue, Today, Week, None }

/// <summary>Who a task is visible to.</summary>
public enum TaskAudienceKind { Private, Shared, Team, Workspace }

/// <summary>A shell shortcut or rail destination; None maps to nothing.</summary>
public enum ShellKey { None, Notes, Today, MyTasks, Upcoming, AllTasks, Team, Calendar, Settings, NewPage, NewTask, QuickCapture }

/// <summary>A tray menu command; None is a separator.</summary>
public enum TrayCommand { None, Open, NewPage, QuickCapture, Today, Upcoming, Quit }

/// <summary>A page's paper colour; the names are <see cref="Text.PageSettingsRules.Colours"/>.</summary>
public enum PageColour { None, Yellow, Green, Blue, Purple, Pink, Grey }

/// <summary>A page's ruling; the names are <see cref="Text.PageSettingsRules.Lines"/>.</summary>
public enum RuleLines { None, Lines, Grid }

/// <summary>The open page's connection.</summary>
public enum PageState { Live, Connecting, Offline, Locked, Missing, Ended }

public enum SessionPhase { SignedOut, Restoring, SignedIn }

public enum HotkeyState { NotRegistered, Registered, Taken, RegistrationFailed, ParseError }

/// <summary>The ink tool; Pen is the default.</summary>
public enum InkKind { Pen, Highlighter, Eraser, PartialEraser, Lasso, Select }

/// <summary>Which tasks the calendar shows; stored as its number in the settings.</summary>
public enum CalendarStatus { Open, Completed, All }

/// <summary>What a content block is.</summary>
public enum BlockKind { Paragraph, Heading1, Heading2, Heading3, ListItem, CheckItem, Task, TaskItem, Code, Quote, Rule }

/// <summary>What a push toast's button does.</summary>
public enum PushToastKind { Open, Snooze }
