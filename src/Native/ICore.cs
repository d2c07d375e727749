/*
 * Declares the operations that the partial class Core implements by forwarding each call to a
 * native function, with matching signatures and nullability.
 */
namespace Jalrivio.Native {
public partial interface ICore {
    NewNotebook CreateNotebook(string workspaceId, string name, string? color, string? visibility);
    Trashed DeleteNotebook(string notebookId);
    /// <summary>
    /// A null index is sent as absent, which is distinct from 0.
    /// </summary>
    double MoveNotebook(string notebookId, uint? index);
    string CreatePage(string sectionId, string? title);
    string CreateSection(string notebookId, string name, string? parentId, string? color);
    bool RestoreTask(string taskId);
    /// <summary>
    /// Nullable because Core lifts it through an optional converter. It takes no CoreError handler.
    /// </summary>
    Task? TaskError();
    uint SendTaskChanges();
    uint UnsentTaskChanges();
    ConnectedApp[] ConnectedApps();
    void DisconnectApp(string clientId);
    Task SetTaskTitle(string taskId, string title);
    void DisableCalendarFeed();
    SnoozeResult SnoozeReminder(string snoozeToken, string option);
    void RegisterPushDevice(string token, string platform);
    void UnregisterPushDevice(string token);
    TemplateInfo[] Templates(string workspaceId);
    TemplateInfo SavePageAsTemplate(string pageId, string name, string? icon, string contentJson, string kind, TemplateSectionScope[]? sections);
    TemplateInfo UpdateTemplate(string id, string? name, string? icon, TemplateSectionScope[]? sections);
    void DeleteTemplate(string id);
    TemplateContent UseTemplate(string templateId, string pageId);
    /// <summary>
    /// Returns null when the optional converter lifts an absent value.
    /// </summary>
    TemplateContent? ClaimPendingTemplate(string pageId, bool discard);
    CreatedPage CreatePageFromTemplate(string sectionId, string? title, string? template);
    SectionDefaultTemplate[] SectionDefaultTemplates(string workspaceId);
    void SetSectionDefaultTemplate(string sectionId, DefaultTemplateChoice choice);
    /// <summary>
    /// Can be null as well as empty, and it carries no CoreError handler.
    /// </summary>
    TrashedPage[]? CachedTrashedPages(string workspaceId);
    string CopyPage(string pageId, string? sectionId, string? title);
    string CopySection(string sectionId, string? notebookId, string? name);
    Trashed DeletePage(string pageId);
    Trashed DeleteSection(string sectionId);
    /// <summary>
    /// The count is returned as a plain uint.
    /// </summary>
    uint EmptyTrash(string workspaceId);
    void DeleteForever(string workspaceId, TrashKind kind, string id);
}
}
