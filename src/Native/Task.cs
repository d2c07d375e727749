/*
 * Defines three immutable records: a set of table flags, a single task row, and the result of a
 * task change. Each record has explicit value equality, hashing, printing, copying and positional
 * deconstruction. Converters serialize the first two records to and from a BigEndianStream. Each
 * converter's Read, Write and AllocationSize walk the record's fields in declaration order using
 * shared per-type field converters. All three methods must stay in the same order, or every later
 * field is misread.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Text;

namespace Jalrivio.Native;


/// <summary>
/// Three independent flags with value semantics. Two instances are equal when they have the same
/// runtime type and all three flags match.
/// </summary>
public record TableState : IEquatable<TableState>
{
    private readonly bool _HeaderRow;
    private readonly bool _CanMerge;
    private readonly bool _CanSplit;
    /// <summary>
    /// Stores the flags as given. Any combination of the three booleans is accepted, since nothing
    /// here constrains them against each other.
    /// </summary>
    public TableState(bool HeaderRow, bool CanMerge, bool CanSplit) {
        _HeaderRow =  HeaderRow;
        _CanMerge =  CanMerge;
        _CanSplit =  CanSplit;
    }

    /// <summary>
    /// Equals compares this value, so an instance of a type derived from TableState never equals a
    /// plain TableState, even when the flags match.
    /// </summary>
    protected virtual System.Type EqualityContract {
        get {
            return typeof(TableState);
        }
    }

    /// <summary>
    /// The init accessors may write the readonly backing fields because init runs only during
    /// construction or object initialisation, so the value cannot change after that.
    /// </summary>
    public bool HeaderRow { get => _HeaderRow; init => _HeaderRow = value; }
    public bool CanMerge { get => _CanMerge; init => _CanMerge = value; }
    public bool CanSplit { get => _CanSplit; init => _CanSplit = value; }

    /// <summary>
    /// Wraps the member list from PrintMembers in the type name and braces. For example, flags
    /// (true, false, true) print as "TableState { HeaderRow = True, CanMerge = False, CanSplit =
    /// True }".
    /// </summary>
    public override string ToString() 
    {
        StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("TableState");
            stringBuilder.Append(" { ");
            // PrintMembers always returns true here, so a space is always added before the closing
            // brace.
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(" ");
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        
    }

    protected virtual bool PrintMembers(StringBuilder builder) 
    {
        // Throws InsufficientExecutionStackException when the stack is nearly exhausted. This
        // keeps deep or recursive printing through derived PrintMembers overrides from crashing
        // the process.
        RuntimeHelpers.EnsureSufficientExecutionStack();
         // bool.ToString yields "True" or "False", capitalised, so the printed form is not
         // lowercase.
         builder.Append("HeaderRow = "); builder.Append(HeaderRow.ToString()); builder.Append(", "); builder.Append("CanMerge = "); builder.Append(CanMerge.ToString()); builder.Append(", "); builder.Append("CanSplit = "); builder.Append(CanSplit.ToString()); 
        return true;
        
    }

    public override int GetHashCode()
    {
        // Folds the type hash and each flag into one value by repeated multiply-and-add with the
        // same constant, where true hashes as 1 and false as 0. With type hash h and flags (true,
        // false, true), the result is ((h*k+1)*k+0)*k+1 for the constant k. In the default
        // unchecked context, overflow wraps instead of throwing.
        return ((EqualityComparer<System.Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(_HeaderRow)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(_CanMerge)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(_CanSplit);
    }

    public virtual bool Equals(TableState? other)
    {
        // The reference check returns true immediately for the same instance. Otherwise a null
        // other is unequal, and the type contract must match before the fields are compared one by
        // one.
        return (object)this == other || ((object)other != null 
            && EqualityContract == other.EqualityContract
            && EqualityComparer<bool>.Default.Equals(_HeaderRow, other._HeaderRow)
            && EqualityComparer<bool>.Default.Equals(_CanMerge, other._CanMerge)
            && EqualityComparer<bool>.Default.Equals(_CanSplit, other._CanSplit));
    }

    /// <summary>
    /// Copy constructor used when a with-expression clones the record. The new instance starts from
    /// the original's three flags before any init assignments are applied.
    /// </summary>
    protected TableState(TableState original)
    {
        _HeaderRow = original._HeaderRow;
        _CanMerge = original._CanMerge;
        _CanSplit = original._CanSplit;
    }
    /// <summary>
    /// Output order matches the constructor's parameter order, so positional patterns such as var
    /// (h, m, s) = state line up with construction.
    /// </summary>
    public void Deconstruct(out bool HeaderRow, out bool CanMerge, out bool CanSplit)
    {
        HeaderRow = this.HeaderRow;
        CanMerge = this.CanMerge;
        CanSplit = this.CanSplit;
    }
}

/// <summary>
/// Serializes TableState as its three booleans in the order HeaderRow, CanMerge, CanSplit. Read,
/// AllocationSize and Write must all follow this order.
/// </summary>
class FfiConverterTypeTableState: FfiConverterRustBuffer<TableState> {
    public override TableState Read(BigEndianStream stream) {
        // Arguments are evaluated left to right, so the three reads consume the stream in field
        // order and map onto the constructor's parameters in that same order.
        return new TableState(
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the per-field sizes reported by the boolean converter, so a caller can size the buffer
    /// before calling Write.
    /// </summary>
    public override int AllocationSize(TableState value) {
        return (
            FfiConverterBoolean.INSTANCE.AllocationSize(value.HeaderRow) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.CanMerge) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.CanSplit)
        );
    }

    /// <summary>
    /// Writes the three flags in the same order that Read consumes them. The stream position
    /// advances past all three.
    /// </summary>
    public override void Write(TableState value, BigEndianStream stream) {
            FfiConverterBoolean.INSTANCE.Write(value.HeaderRow, stream);
            FfiConverterBoolean.INSTANCE.Write(value.CanMerge, stream);
            FfiConverterBoolean.INSTANCE.Write(value.CanSplit, stream);
    }


    
    /// <summary>
    /// Shared converter instance that other converters and callers use instead of creating their
    /// own.
    /// </summary>
    public static FfiConverterTypeTableState INSTANCE = new FfiConverterTypeTableState();
}


// One task in display shape.
public record Task : IEquatable<Task>
{
    private readonly string _Id;
    private readonly string _WorkspaceId;
    private readonly string _Title;
    private readonly string _Description;
    private readonly bool _Done;
    private readonly byte _Priority;
    private readonly string? _DueDate;
    private readonly string? _DueTime;
    private readonly string? _AssigneeId;
    private readonly string? _PageId;
    private readonly string? _ParentId;
    /// <summary>
    /// An array reference. Equality and hashing treat two Tasks as equal only when they hold the
    /// same array object, not merely arrays with the same tag strings.
    /// </summary>
    private readonly string[] _TagIds;
    /// <summary>
    /// Both checklist counts are optional, independent values. The constructor does not check them
    /// against each other or require both to be present together.
    /// </summary>
    private readonly uint? _ChecklistDone;
    private readonly uint? _ChecklistTotal;
    private readonly string? _CompletedAt;
    private readonly string _CreatedAt;
    private readonly string _UpdatedAt;
    private readonly bool _Locked;
    private readonly string? _AssignedBy;
    private readonly string? _BoxId;
    private readonly bool _HasNotes;
    /// <summary>
    /// Requires the first eighteen values in order. AssignedBy and BoxId default to null and
    /// HasNotes to false when omitted. Nothing is validated, so a null passed for a non-nullable
    /// string is stored as is.
    /// </summary>
    public Task(string Id, string WorkspaceId, string Title, string Description, bool Done, byte Priority, string? DueDate, string? DueTime, string? AssigneeId, string? PageId, string? ParentId, string[] TagIds, uint? ChecklistDone, uint? ChecklistTotal, string? CompletedAt, string CreatedAt, string UpdatedAt, bool Locked, string? AssignedBy = default, string? BoxId = default, bool HasNotes = default) {
        _Id =  Id;
        _WorkspaceId =  WorkspaceId;
        _Title =  Title;
        _Description =  Description;
        _Done =  Done;
        _Priority =  Priority;
        _DueDate =  DueDate;
        _DueTime =  DueTime;
        _AssigneeId =  AssigneeId;
        _PageId =  PageId;
        _ParentId =  ParentId;
        _TagIds =  TagIds;
        _ChecklistDone =  ChecklistDone;
        _ChecklistTotal =  ChecklistTotal;
        _CompletedAt =  CompletedAt;
        _CreatedAt =  CreatedAt;
        _UpdatedAt =  UpdatedAt;
        _Locked =  Locked;
        _AssignedBy =  AssignedBy;
        _BoxId =  BoxId;
        _HasNotes =  HasNotes;
    }

    /// <summary>
    /// Same role as in TableState: equality requires the exact runtime type Task, so a derived
    /// record never equals a base Task instance.
    /// </summary>
    protected virtual System.Type EqualityContract {
        get {
            return typeof(Task);
        }
    }

    // Task ID
    public string Id { get => _Id; init => _Id = value; }
    // Owning workspace ID
    public string WorkspaceId { get => _WorkspaceId; init => _WorkspaceId = value; }
    // Task title
    public string Title { get => _Title; init => _Title = value; }
    // Task description body
    public string Description { get => _Description; init => _Description = value; }
    // Whether the task is completed
    public bool Done { get => _Done; init => _Done = value; }
    // Priority level
    public byte Priority { get => _Priority; init => _Priority = value; }
    // Due date, or null
    public string? DueDate { get => _DueDate; init => _DueDate = value; }
    // Due time, or null
    public string? DueTime { get => _DueTime; init => _DueTime = value; }
    // Assigned member ID, or null
    public string? AssigneeId { get => _AssigneeId; init => _AssigneeId = value; }
    // Page ID this task belongs to, or null
    public string? PageId { get => _PageId; init => _PageId = value; }
    // Parent task ID for subtasks, or null
    public string? ParentId { get => _ParentId; init => _ParentId = value; }
    // Attached tag IDs
    public string[] TagIds { get => _TagIds; init => _TagIds = value; }
    // Number of completed checklist items, or null
    public uint? ChecklistDone { get => _ChecklistDone; init => _ChecklistDone = value; }
    // Total checklist items, or null
    public uint? ChecklistTotal { get => _ChecklistTotal; init => _ChecklistTotal = value; }
    // Completion time, or null
    public string? CompletedAt { get => _CompletedAt; init => _CompletedAt = value; }
    // Creation time
    public string CreatedAt { get => _CreatedAt; init => _CreatedAt = value; }
    // Last update time
    public string UpdatedAt { get => _UpdatedAt; init => _UpdatedAt = value; }
    // Whether the task is locked
    public bool Locked { get => _Locked; init => _Locked = value; }
    // Who assigned the task, or null
    public string? AssignedBy { get => _AssignedBy; init => _AssignedBy = value; }
    // Box ID, or null
    public string? BoxId { get => _BoxId; init => _BoxId = value; }
    // Whether the task has notes
    public bool HasNotes { get => _HasNotes; init => _HasNotes = value; }

    /// <summary>
    /// Builds "Task { ... }" from PrintMembers. Nullable strings that are null print as nothing
    /// after their "Name = " label.
    /// </summary>
    public override string ToString() 
    {
        StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("Task");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(" ");
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        
    }

    protected virtual bool PrintMembers(StringBuilder builder) 
    {
        RuntimeHelpers.EnsureSufficientExecutionStack();
         // Strings are appended as objects, so null adds no text. TagIds goes through the array's
         // own ToString, which gives the array's type name rather than the tag values. A null
         // ChecklistDone or ChecklistTotal prints as an empty string, because
         // Nullable<uint>.ToString returns "" when it has no value.
         builder.Append("Id = "); builder.Append((object?)Id); builder.Append(", "); builder.Append("WorkspaceId = "); builder.Append((object?)WorkspaceId); builder.Append(", "); builder.Append("Title = "); builder.Append((object?)Title); builder.Append(", "); builder.Append("Description = "); builder.Append((object?)Description); builder.Append(", "); builder.Append("Done = "); builder.Append(Done.ToString()); builder.Append(", "); builder.Append("Priority = "); builder.Append(Priority.ToString()); builder.Append(", "); builder.Append("DueDate = "); builder.Append((object?)DueDate); builder.Append(", "); builder.Append("DueTime = "); builder.Append((object?)DueTime); builder.Append(", "); builder.Append("AssigneeId = "); builder.Append((object?)AssigneeId); builder.Append(", "); builder.Append("PageId = "); builder.Append((object?)PageId); builder.Append(", "); builder.Append("ParentId = "); builder.Append((object?)ParentId); builder.Append(", "); builder.Append("TagIds = "); builder.Append((object?)TagIds); builder.Append(", "); builder.Append("ChecklistDone = "); builder.Append(ChecklistDone.ToString()); builder.Append(", "); builder.Append("ChecklistTotal = "); builder.Append(ChecklistTotal.ToString()); builder.Append(", "); builder.Append("CompletedAt = "); builder.Append((object?)CompletedAt); builder.Append(", "); builder.Append("CreatedAt = "); builder.Append((object?)CreatedAt); builder.Append(", "); builder.Append("UpdatedAt = "); builder.Append((object?)UpdatedAt); builder.Append(", "); builder.Append("Locked = "); builder.Append(Locked.ToString()); builder.Append(", "); builder.Append("AssignedBy = "); builder.Append((object?)AssignedBy); builder.Append(", "); builder.Append("BoxId = "); builder.Append((object?)BoxId); builder.Append(", "); builder.Append("HasNotes = "); builder.Append(HasNotes.ToString()); 
        return true;
        
    }

    public override int GetHashCode()
    {
        // Combines the type hash with all twenty-one fields in declaration order, multiplying by
        // the same constant before each addition. Changing any field, including the order of
        // fields, changes the hash. TagIds contributes the array's reference hash, not a hash of
        // its contents.
        return ((((((((((((((((((((EqualityComparer<System.Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_Id)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_WorkspaceId)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_Title)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_Description)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(_Done)) * -1521134295 + EqualityComparer<byte>.Default.GetHashCode(_Priority)) * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(_DueDate)) * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(_DueTime)) * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(_AssigneeId)) * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(_PageId)) * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(_ParentId)) * -1521134295 + EqualityComparer<string[]>.Default.GetHashCode(_TagIds)) * -1521134295 + EqualityComparer<uint?>.Default.GetHashCode(_ChecklistDone)) * -1521134295 + EqualityComparer<uint?>.Default.GetHashCode(_ChecklistTotal)) * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(_CompletedAt)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_CreatedAt)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(_UpdatedAt)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(_Locked)) * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(_AssignedBy)) * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(_BoxId)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(_HasNotes);
    }

    public virtual bool Equals(Task? other)
    {
        // Comparison stops at the first field that differs. TagIds is compared by reference
        // through the default array comparer, so two Tasks with equal-content but distinct tag
        // arrays are unequal.
        return (object)this == other || ((object)other != null 
            && EqualityContract == other.EqualityContract
            && EqualityComparer<string>.Default.Equals(_Id, other._Id)
            && EqualityComparer<string>.Default.Equals(_WorkspaceId, other._WorkspaceId)
            && EqualityComparer<string>.Default.Equals(_Title, other._Title)
            && EqualityComparer<string>.Default.Equals(_Description, other._Description)
            && EqualityComparer<bool>.Default.Equals(_Done, other._Done)
            && EqualityComparer<byte>.Default.Equals(_Priority, other._Priority)
            && EqualityComparer<string?>.Default.Equals(_DueDate, other._DueDate)
            && EqualityComparer<string?>.Default.Equals(_DueTime, other._DueTime)
            && EqualityComparer<string?>.Default.Equals(_AssigneeId, other._AssigneeId)
            && EqualityComparer<string?>.Default.Equals(_PageId, other._PageId)
            && EqualityComparer<string?>.Default.Equals(_ParentId, other._ParentId)
            && EqualityComparer<string[]>.Default.Equals(_TagIds, other._TagIds)
            && EqualityComparer<uint?>.Default.Equals(_ChecklistDone, other._ChecklistDone)
            && EqualityComparer<uint?>.Default.Equals(_ChecklistTotal, other._ChecklistTotal)
            && EqualityComparer<string?>.Default.Equals(_CompletedAt, other._CompletedAt)
            && EqualityComparer<string>.Default.Equals(_CreatedAt, other._CreatedAt)
            && EqualityComparer<string>.Default.Equals(_UpdatedAt, other._UpdatedAt)
            && EqualityComparer<bool>.Default.Equals(_Locked, other._Locked)
            && EqualityComparer<string?>.Default.Equals(_AssignedBy, other._AssignedBy)
            && EqualityComparer<string?>.Default.Equals(_BoxId, other._BoxId)
            && EqualityComparer<bool>.Default.Equals(_HasNotes, other._HasNotes));
    }

    /// <summary>
    /// Copies each field as is. The clone therefore shares the same TagIds array object with the
    /// original.
    /// </summary>
    protected Task(Task original)
    {
        _Id = original._Id;
        _WorkspaceId = original._WorkspaceId;
        _Title = original._Title;
        _Description = original._Description;
        _Done = original._Done;
        _Priority = original._Priority;
        _DueDate = original._DueDate;
        _DueTime = original._DueTime;
        _AssigneeId = original._AssigneeId;
        _PageId = original._PageId;
        _ParentId = original._ParentId;
        _TagIds = original._TagIds;
        _ChecklistDone = original._ChecklistDone;
        _ChecklistTotal = original._ChecklistTotal;
        _CompletedAt = original._CompletedAt;
        _CreatedAt = original._CreatedAt;
        _UpdatedAt = original._UpdatedAt;
        _Locked = original._Locked;
        _AssignedBy = original._AssignedBy;
        _BoxId = original._BoxId;
        _HasNotes = original._HasNotes;
    }
    /// <summary>
    /// Output parameters follow the constructor order, including the three trailing optional
    /// members, so a deconstructed Task can be passed straight back to the constructor.
    /// </summary>
    public void Deconstruct(out string Id, out string WorkspaceId, out string Title, out string Description, out bool Done, out byte Priority, out string? DueDate, out string? DueTime, out string? AssigneeId, out string? PageId, out string? ParentId, out string[] TagIds, out uint? ChecklistDone, out uint? ChecklistTotal, out string? CompletedAt, out string CreatedAt, out string UpdatedAt, out bool Locked, out string? AssignedBy, out string? BoxId, out bool HasNotes)
    {
        Id = this.Id;
        WorkspaceId = this.WorkspaceId;
        Title = this.Title;
        Description = this.Description;
        Done = this.Done;
        Priority = this.Priority;
        DueDate = this.DueDate;
        DueTime = this.DueTime;
        AssigneeId = this.AssigneeId;
        PageId = this.PageId;
        ParentId = this.ParentId;
        TagIds = this.TagIds;
        ChecklistDone = this.ChecklistDone;
        ChecklistTotal = this.ChecklistTotal;
        CompletedAt = this.CompletedAt;
        CreatedAt = this.CreatedAt;
        UpdatedAt = this.UpdatedAt;
        Locked = this.Locked;
        AssignedBy = this.AssignedBy;
        BoxId = this.BoxId;
        HasNotes = this.HasNotes;
    }
}

/// <summary>
/// Serializes a Task as twenty-one consecutive fields in declaration order. Required strings,
/// optional strings, a string sequence, optional 32-bit counts, booleans and a single byte for
/// Priority each use their own field converter.
/// </summary>
class FfiConverterTypeTask: FfiConverterRustBuffer<Task> {
    public override Task Read(BigEndianStream stream) {
        // Positional arguments and left-to-right evaluation tie each read to one constructor
        // parameter. Inserting a read anywhere shifts every later field into the wrong slot. All
        // three trailing optional parameters are read explicitly, so their defaults never apply
        // here.
        return new Task(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterUInt8.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterSequenceString.INSTANCE.Read(stream),
            FfiConverterOptionalUInt32.INSTANCE.Read(stream),
            FfiConverterOptionalUInt32.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the size of every field, using the same converter per field as Write, so the total
    /// matches exactly what Write will emit.
    /// </summary>
    public override int AllocationSize(Task value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.Id) +
            FfiConverterString.INSTANCE.AllocationSize(value.WorkspaceId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterString.INSTANCE.AllocationSize(value.Description) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Done) +
            FfiConverterUInt8.INSTANCE.AllocationSize(value.Priority) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.DueDate) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.DueTime) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.AssigneeId) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.PageId) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.ParentId) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.TagIds) +
            FfiConverterOptionalUInt32.INSTANCE.AllocationSize(value.ChecklistDone) +
            FfiConverterOptionalUInt32.INSTANCE.AllocationSize(value.ChecklistTotal) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.CompletedAt) +
            FfiConverterString.INSTANCE.AllocationSize(value.CreatedAt) +
            FfiConverterString.INSTANCE.AllocationSize(value.UpdatedAt) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Locked) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.AssignedBy) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.BoxId) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.HasNotes)
        );
    }

    /// <summary>
    /// Emits the fields in the same sequence Read consumes them. Optional fields go through the
    /// optional converters, which handle a null value.
    /// </summary>
    public override void Write(Task value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.WorkspaceId, stream);
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterString.INSTANCE.Write(value.Description, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Done, stream);
            FfiConverterUInt8.INSTANCE.Write(value.Priority, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.DueDate, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.DueTime, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.AssigneeId, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.PageId, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.ParentId, stream);
            // The tag sequence sits between ParentId and ChecklistDone on the stream, so Read must
            // take it at the same position.
            FfiConverterSequenceString.INSTANCE.Write(value.TagIds, stream);
            FfiConverterOptionalUInt32.INSTANCE.Write(value.ChecklistDone, stream);
            FfiConverterOptionalUInt32.INSTANCE.Write(value.ChecklistTotal, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.CompletedAt, stream);
            FfiConverterString.INSTANCE.Write(value.CreatedAt, stream);
            FfiConverterString.INSTANCE.Write(value.UpdatedAt, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Locked, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.AssignedBy, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.BoxId, stream);
            FfiConverterBoolean.INSTANCE.Write(value.HasNotes, stream);
    }


    
    /// <summary>
    /// Shared converter instance for Task.
    /// </summary>
    public static FfiConverterTypeTask INSTANCE = new FfiConverterTypeTask();
}


// Task mutation result with refreshed task rows.
public record TaskChangeResult : IEquatable<TaskChangeResult>
{
    /// <summary>
    /// Holds the array passed in. Equality and hashing use the array reference, so two results with
    /// equal task lists in different arrays compare unequal.
    /// </summary>
    private readonly Task[] _Tasks;
    private readonly string[] _Changes;
    private readonly bool _Queued;
    /// <summary>
    /// Equality and hashing of the result delegate to TaskUndo's own Equals and GetHashCode through
    /// the default comparer.
    /// </summary>
    private readonly TaskUndo _Undo;
    /// <summary>
    /// Stores all four values without copying the arrays, so later changes to a caller's array
    /// elements are visible through Tasks and Changes.
    /// </summary>
    public TaskChangeResult(Task[] Tasks, string[] Changes, bool Queued, TaskUndo Undo) {
        _Tasks =  Tasks;
        _Changes =  Changes;
        _Queued =  Queued;
        _Undo =  Undo;
    }

    /// <summary>
    /// Restricts equality to instances whose runtime type is exactly TaskChangeResult.
    /// </summary>
    protected virtual System.Type EqualityContract {
        get {
            return typeof(TaskChangeResult);
        }
    }

    // Refreshed task rows
    public Task[] Tasks { get => _Tasks; init => _Tasks = value; }
    // Labels for each change applied
    public string[] Changes { get => _Changes; init => _Changes = value; }
    // True when the change was queued locally
    public bool Queued { get => _Queued; init => _Queued = value; }
    // Undo data
    public TaskUndo Undo { get => _Undo; init => _Undo = value; }

    /// <summary>
    /// Prints "TaskChangeResult { ... }". Tasks and Changes show only the array type names.
    /// </summary>
    public override string ToString() 
    {
        StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("TaskChangeResult");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder))
            {
                stringBuilder.Append(" ");
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        
    }

    protected virtual bool PrintMembers(StringBuilder builder) 
    {
        RuntimeHelpers.EnsureSufficientExecutionStack();
         // Undo is printed through its own ToString. The stack check above guards against deep
         // nesting when that value prints further records.
         builder.Append("Tasks = "); builder.Append((object?)Tasks); builder.Append(", "); builder.Append("Changes = "); builder.Append((object?)Changes); builder.Append(", "); builder.Append("Queued = "); builder.Append(Queued.ToString()); builder.Append(", "); builder.Append("Undo = "); builder.Append((object?)Undo); 
        return true;
        
    }

    public override int GetHashCode()
    {
        // Same multiply-and-add scheme over the type and four fields. The arrays contribute
        // reference hashes, and Undo contributes whatever its own GetHashCode returns.
        return (((EqualityComparer<System.Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<Task[]>.Default.GetHashCode(_Tasks)) * -1521134295 + EqualityComparer<string[]>.Default.GetHashCode(_Changes)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(_Queued)) * -1521134295 + EqualityComparer<TaskUndo>.Default.GetHashCode(_Undo);
    }

    public virtual bool Equals(TaskChangeResult? other)
    {
        // Beyond the type match, both array fields must be the same objects, the Queued flags must
        // match, and the Undo values must be equal by their own Equals.
        return (object)this == other || ((object)other != null 
            && EqualityContract == other.EqualityContract
            && EqualityComparer<Task[]>.Default.Equals(_Tasks, other._Tasks)
            && EqualityComparer<string[]>.Default.Equals(_Changes, other._Changes)
            && EqualityComparer<bool>.Default.Equals(_Queued, other._Queued)
            && EqualityComparer<TaskUndo>.Default.Equals(_Undo, other._Undo));
    }

    /// <summary>
    /// Clone target for with-expressions. The copy shares the original's Tasks and Changes arrays
    /// and its Undo reference.
    /// </summary>
    protected TaskChangeResult(TaskChangeResult original)
    {
        _Tasks = original._Tasks;
        _Changes = original._Changes;
        _Queued = original._Queued;
        _Undo = original._Undo;
    }
    /// <summary>
    /// Returns the four members in constructor order, so var (tasks, changes, queued, undo) =
    /// result matches how the result was built.
    /// </summary>
    public void Deconstruct(out Task[] Tasks, out string[] Changes, out bool Queued, out TaskUndo Undo)
    {
        Tasks = this.Tasks;
        Changes = this.Changes;
        Queued = this.Queued;
        Undo = this.Undo;
    }
}
