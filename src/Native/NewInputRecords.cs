/*
 * Defines the plain record types that describe notebooks, new notebooks, new tasks, unlock devices
 * and markdown parts, and pairs each with a converter that moves it across a byte stream. Each
 * converter reads, sizes and writes a record field by field, passing every field to the converter
 * for its own type. The order of fields is the whole wire contract: Write and Read must visit
 * fields in the same order, while AllocationSize only has to count the same fields. Each converter
 * keeps one shared INSTANCE that other code can call.
 */
using System;
using System.Runtime.CompilerServices;
#pragma warning disable 8625
namespace Jalrivio {
namespace Native {
/// <summary>
/// Moves a MarkdownParts as an optional Title followed by a required Body. Read depends on C#
/// evaluating constructor arguments left to right, so the first value read from the stream becomes
/// Title.
/// </summary>
internal class FfiConverterTypeMarkdownParts: FfiConverterRustBuffer<MarkdownParts> {
    /// <summary>
    /// One shared converter, used wherever a MarkdownParts has to be read, sized or written.
    /// </summary>
    public static FfiConverterTypeMarkdownParts INSTANCE = new FfiConverterTypeMarkdownParts();

    public override MarkdownParts Read(BigEndianStream stream) {
        return new MarkdownParts(
        
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The size is the sum of each field's own encoded size. It must count every field that Write
    /// emits, because the buffer is sized from this total before anything is written.
    /// </summary>
    public override int AllocationSize(MarkdownParts value) {
        return 
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Title)
            + FfiConverterString.INSTANCE.AllocationSize(value.Body);
    }

    /// <summary>
    /// The order here must mirror Read: Title first, then Body.
    /// </summary>
    public override void Write(MarkdownParts value, BigEndianStream stream) {
            FfiConverterOptionalString.INSTANCE.Write(value.Title, stream);
            FfiConverterString.INSTANCE.Write(value.Body, stream);
    }
}
/// <summary>
/// A record gives value equality over Id and SectionId. The init setters let callers make changed
/// copies with a with-expression without mutating the original.
/// </summary>
public record NewNotebook: IEquatable<NewNotebook> {
    private string id;
    private string sectionId;

    public NewNotebook(string Id, string SectionId) {
        id = Id;
        sectionId = SectionId;
    }

    public string Id {
        get { return id; }
        init { id = value; }
    }
    public string SectionId {
        get { return sectionId; }
        init { sectionId = value; }
    }
}
/// <summary>
/// Moves a NewNotebook as two strings in the order Id, SectionId.
/// </summary>
internal class FfiConverterTypeNewNotebook: FfiConverterRustBuffer<NewNotebook> {
    public static FfiConverterTypeNewNotebook INSTANCE = new FfiConverterTypeNewNotebook();

    /// <summary>
    /// The first string read becomes Id and the second becomes SectionId, matching the order Write
    /// uses.
    /// </summary>
    public override NewNotebook Read(BigEndianStream stream) {
        return new NewNotebook(
        
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(NewNotebook value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Id)
            + FfiConverterString.INSTANCE.AllocationSize(value.SectionId);
    }

    public override void Write(NewNotebook value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.SectionId, stream);
    }
}
/// <summary>
/// Only Title is required. Every other field defaults to null, or to false for Done, so callers can
/// set just the fields they need through named arguments.
/// </summary>
public record NewTaskInput: IEquatable<NewTaskInput> {
    private string title;
    private string? id;
    private string? pageId;
    private string? parentId;
    private bool done;
    private string? description;
    private byte? priority;
    private string? dueDate;
    private string? dueTime;
    private TaskRecurrence? recurrence;
    private string? reminderAt;
    private string? assigneeId;
    private string? teamId;
    /// <summary>
    /// Because this is an array, record equality compares the reference and not the contents. Two
    /// inputs holding equal tag lists in different arrays are not equal.
    /// </summary>
    private string[]? tagIds;

    public NewTaskInput(string Title, string? Id = default, string? PageId = default, string? ParentId = default, bool Done = default, string? Description = default, byte? Priority = default, string? DueDate = default, string? DueTime = default, TaskRecurrence? Recurrence = default, string? ReminderAt = default, string? AssigneeId = default, string? TeamId = default, string[]? TagIds = default) {
        title = Title;
        id = Id;
        pageId = PageId;
        parentId = ParentId;
        done = Done;
        description = Description;
        priority = Priority;
        dueDate = DueDate;
        dueTime = DueTime;
        recurrence = Recurrence;
        reminderAt = ReminderAt;
        assigneeId = AssigneeId;
        teamId = TeamId;
        tagIds = TagIds;
    }

    public string Title {
        get { return title; }
        init { title = value; }
    }
    public string? Id {
        get { return id; }
        init { id = value; }
    }
    public string? PageId {
        get { return pageId; }
        init { pageId = value; }
    }
    public string? ParentId {
        get { return parentId; }
        init { parentId = value; }
    }
    public bool Done {
        get { return done; }
        init { done = value; }
    }
    public string? Description {
        get { return description; }
        init { description = value; }
    }
    public byte? Priority {
        get { return priority; }
        init { priority = value; }
    }
    public string? DueDate {
        get { return dueDate; }
        init { dueDate = value; }
    }
    public string? DueTime {
        get { return dueTime; }
        init { dueTime = value; }
    }
    public TaskRecurrence? Recurrence {
        get { return recurrence; }
        init { recurrence = value; }
    }
    public string? ReminderAt {
        get { return reminderAt; }
        init { reminderAt = value; }
    }
    public string? AssigneeId {
        get { return assigneeId; }
        init { assigneeId = value; }
    }
    public string? TeamId {
        get { return teamId; }
        init { teamId = value; }
    }
    public string[]? TagIds {
        get { return tagIds; }
        init { tagIds = value; }
    }
}
/// <summary>
/// Moves a NewTaskInput as fourteen fields. Id comes first on the wire even though Title comes
/// first in the constructor.
/// </summary>
internal class FfiConverterTypeNewTaskInput: FfiConverterRustBuffer<NewTaskInput> {
    public static FfiConverterTypeNewTaskInput INSTANCE = new FfiConverterTypeNewTaskInput();

    /// <summary>
    /// Id is read into a local before the constructor call because the wire puts Id ahead of Title.
    /// The remaining arguments are then read left to right in the order Write uses. Moving this
    /// read into the argument list would swap Id and Title, and every later field would decode from
    /// the wrong bytes.
    /// </summary>
    public override NewTaskInput Read(BigEndianStream stream) {
        var Id = FfiConverterOptionalString.INSTANCE.Read(stream);
        return  new NewTaskInput(
            FfiConverterString.INSTANCE.Read(stream),
            Id,
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalUInt8.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalTypeTaskRecurrence.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalSequenceString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Addition does not depend on order, but listing the fields in wire order makes it easy to
    /// check against Write that none is missing.
    /// </summary>
    public override int AllocationSize(NewTaskInput value) {
        return 
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Id)
            + FfiConverterString.INSTANCE.AllocationSize(value.Title)
            + FfiConverterOptionalString.INSTANCE.AllocationSize(value.PageId)
            + FfiConverterOptionalString.INSTANCE.AllocationSize(value.ParentId)
            + FfiConverterBoolean.INSTANCE.AllocationSize(value.Done)
            + FfiConverterOptionalString.INSTANCE.AllocationSize(value.Description)
            + FfiConverterOptionalUInt8.INSTANCE.AllocationSize(value.Priority)
            + FfiConverterOptionalString.INSTANCE.AllocationSize(value.DueDate)
            + FfiConverterOptionalString.INSTANCE.AllocationSize(value.DueTime)
            + FfiConverterOptionalTypeTaskRecurrence.INSTANCE.AllocationSize(value.Recurrence)
            + FfiConverterOptionalString.INSTANCE.AllocationSize(value.ReminderAt)
            + FfiConverterOptionalString.INSTANCE.AllocationSize(value.AssigneeId)
            + FfiConverterOptionalString.INSTANCE.AllocationSize(value.TeamId)
            + FfiConverterOptionalSequenceString.INSTANCE.AllocationSize(value.TagIds);
    }

    /// <summary>
    /// Wire order is Id, Title, PageId, ParentId, Done, Description, Priority, DueDate, DueTime,
    /// Recurrence, ReminderAt, AssigneeId, TeamId, TagIds. Any change here must be made in the same
    /// place in Read.
    /// </summary>
    public override void Write(NewTaskInput value, BigEndianStream stream) {
            FfiConverterOptionalString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.PageId, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.ParentId, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Done, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Description, stream);
            // Priority travels as an optional unsigned byte, so it can be null or any value from 0
            // to 255.
            FfiConverterOptionalUInt8.INSTANCE.Write(value.Priority, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.DueDate, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.DueTime, stream);
            // Recurrence goes through its own optional converter, which encodes both an absent
            // value and the TaskRecurrence contents.
            FfiConverterOptionalTypeTaskRecurrence.INSTANCE.Write(value.Recurrence, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.ReminderAt, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.AssigneeId, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.TeamId, stream);
            FfiConverterOptionalSequenceString.INSTANCE.Write(value.TagIds, stream);
    }
}
/// <summary>
/// All three fields are required strings. ExpiresAt is kept as text, and no date parsing or range
/// checking happens here.
/// </summary>
public record NewUnlockDevice: IEquatable<NewUnlockDevice> {
    private string id;
    private string secret;
    private string expiresAt;

    public NewUnlockDevice(string Id, string Secret, string ExpiresAt) {
        id = Id;
        secret = Secret;
        expiresAt = ExpiresAt;
    }

    public string Id {
        get { return id; }
        init { id = value; }
    }
    public string Secret {
        get { return secret; }
        init { secret = value; }
    }
    public string ExpiresAt {
        get { return expiresAt; }
        init { expiresAt = value; }
    }
}
/// <summary>
/// Moves a NewUnlockDevice as three strings in the order Id, Secret, ExpiresAt.
/// </summary>
internal class FfiConverterTypeNewUnlockDevice: FfiConverterRustBuffer<NewUnlockDevice> {
    public static FfiConverterTypeNewUnlockDevice INSTANCE = new FfiConverterTypeNewUnlockDevice();

    /// <summary>
    /// The three reads are positional, so swapping two lines in Write without changing this order
    /// would put each value in the wrong property.
    /// </summary>
    public override NewUnlockDevice Read(BigEndianStream stream) {
        return new NewUnlockDevice(
        
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(NewUnlockDevice value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Id)
            + FfiConverterString.INSTANCE.AllocationSize(value.Secret)
            + FfiConverterString.INSTANCE.AllocationSize(value.ExpiresAt);
    }

    public override void Write(NewUnlockDevice value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.Secret, stream);
            FfiConverterString.INSTANCE.Write(value.ExpiresAt, stream);
    }
}
/// <summary>
/// Color and Visibility are kept as free text, and nothing here restricts their values. Position is
/// a double.
/// </summary>
public record Notebook: IEquatable<Notebook> {
    private string id;
    private string name;
    private string color;
    private string visibility;
    private double position;

    public Notebook(string Id, string Name, string Color, string Visibility, double Position) {
        id = Id;
        name = Name;
        color = Color;
        visibility = Visibility;
        position = Position;
    }

    public string Id {
        get { return id; }
        init { id = value; }
    }
    public string Name {
        get { return name; }
        init { name = value; }
    }
    public string Color {
        get { return color; }
        init { color = value; }
    }
    public string Visibility {
        get { return visibility; }
        init { visibility = value; }
    }
    public double Position {
        get { return position; }
        init { position = value; }
    }
}
/// <summary>
/// Moves a Notebook as four strings followed by one double.
/// </summary>
internal class FfiConverterTypeNotebook: FfiConverterRustBuffer<Notebook> {
    public static FfiConverterTypeNotebook INSTANCE = new FfiConverterTypeNotebook();

    /// <summary>
    /// The four strings fill Id, Name, Color and Visibility in that order, and the final double
    /// becomes Position.
    /// </summary>
    public override Notebook Read(BigEndianStream stream) {
        return new Notebook(
        
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterDouble.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(Notebook value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Id)
            + FfiConverterString.INSTANCE.AllocationSize(value.Name)
            + FfiConverterString.INSTANCE.AllocationSize(value.Color)
            + FfiConverterString.INSTANCE.AllocationSize(value.Visibility)
            + FfiConverterDouble.INSTANCE.AllocationSize(value.Position);
    }

    /// <summary>
    /// The order matches Read, with Position written last as a double.
    /// </summary>
    public override void Write(Notebook value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterString.INSTANCE.Write(value.Color, stream);
            FfiConverterString.INSTANCE.Write(value.Visibility, stream);
            FfiConverterDouble.INSTANCE.Write(value.Position, stream);
    }
}
}
}
#pragma warning restore 8625
