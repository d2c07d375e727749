// The public surface of the native object classes, one interface each.
#nullable enable

namespace Jalrivio.Native {

/// <summary>
/// Every member takes and returns managed values such as strings, arrays, uint offsets and records,
/// so callers never deal with pointers. Offsets and positions are unsigned, so negative values
/// cannot be expressed.
/// </summary>
public interface IEditorSession {
    string AddSubtask(string parentTaskId);
    void ApplyUpdate(byte[] update);
    ViewRange BlockExtent(uint offset);
    string[] BoxTaskIds();
    bool CanRedo();
    bool CanUndo();
    /// <summary>
    /// CancelComposition, CommitComposition, FinishComposition and SetComposition form one group.
    /// Only CommitComposition and SetComposition carry text, and only SetComposition adds a
    /// selection within it.
    /// </summary>
    void CancelComposition();
    string ChecklistItemToSubtask();
    string CodeLanguage();
    CodeLanguage[] CodeLanguages();
    double[] ColumnWidths();
    bool Command(string name, string argsJson);
    void CommitComposition(string text);
    ClipboardData Copy();
    BlockSlice CopyBlock(uint offset);
    ClipboardData Cut();
    bool DismissSuggestion();
    bool DropTaskLines(string[] taskIds);
    /// <summary>
    /// Takes a byte array of the same type StateVector returns and produces a byte array of the
    /// type ApplyUpdate accepts.
    /// </summary>
    byte[] EncodeUpdateSince(byte[] stateVector);
    void FinishComposition();
    bool InsertBlockAt(uint offset, BlockSlice slice, bool after);
    bool InsertMarkdown(string markdown);
    bool InsertTaskLinks(string[] taskIds);
    void InsertText(string text);
    bool Key(string chord);
    /// <summary>
    /// above and below are nullable, so either neighbour can be left out. LineDropSpots takes the
    /// same from/above/below triple, and LineDrop adds the chosen spot.
    /// </summary>
    bool LineDrop(uint from, uint? above, uint? below, uint spot);
    LineDropRow[] LineDropRows(uint from);
    LineDropSpot[] LineDropSpots(uint from, uint? above, uint? below);
    bool MoveBlock(uint from, uint to, bool after);
    /// <summary>
    /// delta is signed, so the highlight can move in either direction by any amount the int allows.
    /// </summary>
    bool MoveSuggestionHighlight(int delta);
    bool Paste(string html, string text);
    bool PasteFragmentJson(string json);
    /// <summary>
    /// The Pick members share one pick set. PickAdd, PickLine and PickToggleLine return bool, while
    /// PickClear and PickClick return nothing.
    /// </summary>
    bool PickAdd(uint from, uint to);
    void PickClear(bool collapse);
    void PickClick(uint offset);
    bool PickCommitSelection();
    ClipboardData PickCopy();
    uint PickCount();
    ClipboardData PickCut();
    bool PickDelete();
    PickHit PickHit(uint offset);
    bool PickIndent();
    bool PickLine(uint offset);
    bool PickMove(bool up);
    bool PickMoveTo(uint to, bool after);
    bool PickOutdent();
    ViewRange[] PickRanges();
    bool PickSuggestion();
    string PickText();
    bool PickToggleLine(uint offset);
    ViewRange[] Picks();
    uint PosToViewOffset(uint pos);
    bool Redo();
    RemoteCursor[] RemoteCursors();
    bool ReplaceRange(uint from, uint to, string text);
    bool ReplaceViewRange(uint from, uint to, string text);
    ulong Revision();
    void SelectNode(uint pos);
    string[] SelectedTaskIds();
    string SelectionJson();
    void SetComposition(string text, uint selStart, uint selEnd);
    void SetRemoteCursors(RemoteCursor[] cursors);
    void SetSelection(uint anchor, uint head);
    void SetViewSelection(uint anchor, uint head);
    EditorState State();
    byte[] StateVector();
    TableState TableState();
    BlockSlice TakeBlock(uint offset);
    BlockSlice TakePicks();
    void TaskPickAll();
    void TaskPickClear();
    void TaskPickExtend(string taskId);
    void TaskPickToggle(string taskId);
    string[] TaskPicks();
    TaskPlace TaskPlace();
    /// <summary>
    /// The @ prefix lets the C# keyword checked serve as the parameter name. Callers still pass it
    /// as checked.
    /// </summary>
    bool TaskToChecklistItem(string taskId, bool @checked);
    string TextForView();
    bool Undo();
    uint ViewOffsetToPos(uint offset);
    ViewRender ViewRender();
    ViewRange ViewSelection();
    ViewState ViewState();
}

/// <summary>
/// ILivePage's methods cover boxes, presence and cursors, ink strokes and undo.
/// </summary>
public interface ILivePage {
    string BoxesJson(string[] boxIds);
    string CanvasTemplateJson();
    string[] DuplicateBoxes(string[] boxIds);
    /// <summary>
    /// y is nullable, so the import can be made without giving a vertical position.
    /// </summary>
    MarkdownImported ImportMarkdownFile(string markdown, bool namePage, double? y);
    string[] InsertTemplateContent(string contentJson, string kind, string date, string time);
    /// <summary>
    /// atX and atY are separately nullable. taskMap is a string-to-string dictionary handed over
    /// together with the pasted JSON.
    /// </summary>
    string[] PasteBoxes(string json, double? atX, double? atY, Dictionary<string, string> taskMap);
    double BringToFront(string id);
    /// <summary>
    /// CreateBox returns the new box's id as a string, while CreateBoxWithId takes the id from the
    /// caller and returns nothing.
    /// </summary>
    string CreateBox(double x, double y, double w, double z);
    void CreateBoxWithId(string id, double x, double y, double w, double z);
    void DeleteBox(string id);
    void DeleteBoxWithContent(string id);
    void MoveBox(string id, double x, double y);
    void ResizeBox(string id, double w);
    /// <summary>
    /// Both settings are nullable, so a call can pass one, both or neither. The bool result reports
    /// the outcome.
    /// </summary>
    bool SetPageSettings(string? color, string? rules);
    void AnnouncePresence(bool canEdit);
    void ApplyUpdate(byte[] update);
    void ClearLocalCursor();
    void Close();
    byte[] Document();
    PageInfo Info();
    string PageId();
    string[] Presence();
    BoxCursor[] RemoteCursors();
    void SetLocalCursor(string boxId, uint anchor, uint head);
    uint UnsentUpdates();
    /// <summary>
    /// AddInkStroke takes an InkStrokeBuilder object, and AddInkStrokeFromSamples takes the samples
    /// as one flat double array. Both may return null.
    /// </summary>
    InkStrokeInfo? AddInkStroke(InkStrokeBuilder builder);
    InkStrokeInfo? AddInkStrokeFromSamples(byte tool, uint color, float width, bool pressure, bool tilt, double[] samples);
    string[] DeleteInkStrokes(string[] ids);
    InkEraseResult EraseInk(float[] track, float radius, bool partial);
    bool InkCanRedo();
    bool InkCanUndo();
    string[] InkHitLasso(float[] polygon, float minFraction);
    string[] InkHitPath(float[] track, float radius);
    string[] InkHitPoint(float x, float y, float radius);
    float[] InkOutline(string id);
    bool InkRedo();
    InkStrokeInfo[] InkStrokes();
    bool InkUndo();
    InkMovedStroke[] MoveInkStrokes(string[] ids, float dx, float dy);
    string[] CommitInkEdit(InkEdit edit);
    /// <summary>
    /// Returns an InkPageModel. CommitInkEdit takes an InkEdit, the same type most IInkPageModel
    /// methods return.
    /// </summary>
    InkPageModel InkModel();
    bool CanRedo();
    bool CanUndo();
    /// <summary>
    /// Takes an array of EditorSession objects and reports through its bool whether the link was
    /// made.
    /// </summary>
    bool LinkUndoSteps(EditorSession[] sessions);
    bool Redo();
    bool Undo();
    OutlineItem[] Outline();
}

/// <summary>
/// Most editing methods return an InkEdit, and Commit and ApplyRemote each take one. Undo and Redo
/// return a nullable InkEdit, so they can come back with nothing.
/// </summary>
public interface IInkPageModel {
    InkEdit AddFromSamples(byte tool, uint color, float width, bool pressure, bool tilt, double[] samples, ulong createdMs);
    void ApplyRemote(InkEdit edit);
    InkBlob[] Blobs();
    InkEdit BringToFront(string[] ids);
    bool CanRedo();
    bool CanUndo();
    void Commit(InkEdit edit);
    byte[] Copy(string[] ids);
    InkEdit Delete(string[] ids);
    /// <summary>
    /// layer is a single byte, and view is nullable, so a draw list can be requested without an
    /// InkRect.
    /// </summary>
    InkDrawItem[] DrawList(byte layer, InkRect? view, bool dark);
    InkEdit Duplicate(string[] ids, float dx, float dy);
    InkEdit Erase(float[] track, float radius, bool partial);
    string[] HitLasso(float[] polygon, float minFraction);
    string[] HitPath(float[] track, float radius);
    string[] HitPoint(float x, float y, float radius);
    InkEdit Paste(byte[] clip, float x, float y);
    InkEdit? Redo();
    void Reset(InkBlob[] blobs);
    InkEdit Restyle(string[] ids, uint? color, float? width);
    InkRect? SelectionBounds(string[] ids);
    InkEdit SendToBack(string[] ids);
    /// <summary>
    /// data is nullable, so an entry id can be passed with no bytes.
    /// </summary>
    void SetEntry(string id, byte[]? data);
    InkStrokeSummary[] Strokes();
    /// <summary>
    /// The result is nullable, and maxWidth is optional while pad is always given.
    /// </summary>
    string? Svg(float pad, float? maxWidth);
    InkEdit Transform(string[] ids, float[] matrix, bool scaleWidth);
    InkEdit Translate(string[] ids, float dx, float dy);
    float[] Triangles(string id);
    InkEdit? Undo();
}

/// <summary>
/// Push takes one sample as six separate values, while PushMany takes samples in a single flat
/// double array. HeldShape and SnapShape each return a nullable byte.
/// </summary>
public interface IInkStrokeBuilder {
    byte? HeldShape();
    uint PointCount();
    float[] Preview(float[] predicted);
    void Push(float x, float y, float pressure, float altitude, float azimuth, double tMs);
    void PushMany(double[] samples);
    byte? SnapShape();
}

internal class FfiConverterTypeLivePage : FfiConverter<LivePage, ulong> {
    public static FfiConverterTypeLivePage INSTANCE = new FfiConverterTypeLivePage();
    /// <summary>
    /// Lowering returns the pointer value that LivePage.CallWithPointer hands to its function, so
    /// the LivePage's own rules decide what that number is.
    /// </summary>
    public override ulong Lower(LivePage value) => value.CallWithPointer((thisPtr) => thisPtr);
    /// <summary>
    /// Each lift wraps the number in a new LivePage, so lifting the same value twice gives two
    /// distinct objects.
    /// </summary>
    public override LivePage Lift(ulong value) => new LivePage(value);
    public override LivePage Read(BigEndianStream stream) => Lift(stream.ReadULong());
    /// <summary>
    /// A LivePage crosses as one u64 pointer, so it takes 8 bytes.
    /// </summary>
    public override int AllocationSize(LivePage value) => 8;
    public override void Write(LivePage value, BigEndianStream stream) => stream.WriteULong(Lower(value));
}

}
