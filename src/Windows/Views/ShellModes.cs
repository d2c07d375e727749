/*
 * Plain enums for app routes, lock actions, ribbon sizes and share targets, with no logic.
 */
namespace Jalrivio.Windows.Views;

public enum AppRoute { Notes, Tasks, Calendar, Settings }

public enum LockMode { SetPassword, ChangePassword, LockPage, RemoveLock }
public enum RibbonMode { Smallest, Compact, Full }

internal enum ShareChoice { Task, Note }
