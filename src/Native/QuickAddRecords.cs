/*
 * Defines immutable value records for quick-add tokens, quiet hours, remote cursors, sanitized
 * pages, search results and sections, together with converters that turn several of these values
 * into a big-endian byte stream and back. Each converter's Read, AllocationSize and Write visit
 * the same fields in the same order and hand each field to a per-type converter. Read takes fields
 * purely by position, so all three methods must list fields identically. The records keep their
 * data in readonly backing fields set by a constructor or by init accessors, and derive equality,
 * hashing and printing from those fields.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;


#pragma warning disable 1591
#nullable enable

namespace Jalrivio.Native {

/// <summary>
/// Serializes a QuickAddResult as nine fields in sequence: the title string, optional due date,
/// optional due time, optional 8-bit priority, optional recurrence, optional assignee, the tag
/// list, optional team and the token list.
/// </summary>
internal class FfiConverterTypeQuickAddResult: FfiConverterRustBuffer<QuickAddResult> {
    /// <summary>
    /// Shared instance that callers use instead of constructing a new converter.
    /// </summary>
    public static FfiConverterTypeQuickAddResult INSTANCE = new FfiConverterTypeQuickAddResult();

    /// <summary>
    /// C# evaluates constructor arguments left to right, so these nine reads consume the stream in
    /// the listed order. Moving one argument here without moving the matching write would shift
    /// every later field.
    /// </summary>
    public override QuickAddResult Read(BigEndianStream stream) {
        return new QuickAddResult(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterOptionalUInt8.INSTANCE.Read(stream),
            FfiConverterOptionalTypeTaskRecurrence.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterSequenceString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterSequenceTypeQuickAddToken.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the size each field converter reports for the same nine properties that Write emits, so
    /// the total stays in step with Write only while the two lists name the same fields.
    /// </summary>
    public override int AllocationSize(QuickAddResult value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.DueDate) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.DueTime) +
            FfiConverterOptionalUInt8.INSTANCE.AllocationSize(value.Priority) +
            FfiConverterOptionalTypeTaskRecurrence.INSTANCE.AllocationSize(value.Recurrence) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Assignee) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.Tags) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Team) +
            FfiConverterSequenceTypeQuickAddToken.INSTANCE.AllocationSize(value.Tokens);
    }

    /// <summary>
    /// Title goes first and Tokens last, matching the argument order in Read exactly.
    /// </summary>
    public override void Write(QuickAddResult value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.DueDate, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.DueTime, stream);
            FfiConverterOptionalUInt8.INSTANCE.Write(value.Priority, stream);
            FfiConverterOptionalTypeTaskRecurrence.INSTANCE.Write(value.Recurrence, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Assignee, stream);
            FfiConverterSequenceString.INSTANCE.Write(value.Tags, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Team, stream);
            FfiConverterSequenceTypeQuickAddToken.INSTANCE.Write(value.Tokens, stream);
    }
}



/// <summary>
/// Holds two unsigned positions, Start and End, and a Kind. Two tokens are equal when all three
/// values match and both have the same runtime type.
/// </summary>
public record QuickAddToken: System.IEquatable<QuickAddToken> {
    private readonly uint _start;
    private readonly uint _end;
    private readonly QuickAddKind _kind;
    /// <summary>
    /// Stores the values as given; nothing here checks that Start is at most End.
    /// </summary>
    public QuickAddToken(uint Start, uint End, QuickAddKind Kind) {
        _start = Start;
        _end = End;
        _kind = Kind;
    }
    /// <summary>
    /// Equals requires both sides to report the same contract. A derived record that overrides this
    /// therefore never equals a plain QuickAddToken, even when the fields match.
    /// </summary>
    protected virtual System.Type EqualityContract {
        get {
            return typeof(QuickAddToken);
        }
    }
    /// <summary>
    /// The init accessors write the readonly fields, so values can be set in an object initializer
    /// or a with expression but not changed afterwards.
    /// </summary>
    public uint Start {
        get { return _start; }
        init { _start = value; }
    }
    public uint End {
        get { return _end; }
        init { _end = value; }
    }
    public QuickAddKind Kind {
        get { return _kind; }
        init { _kind = value; }
    }

    /// <summary>
    /// Produces text such as QuickAddToken { Start = 2, End = 5, Kind = … }, where Kind appears as
    /// its own string form.
    /// </summary>
    public override string ToString() {
        var sb = new System.Text.StringBuilder();
        sb.Append(nameof(QuickAddToken));
        sb.Append(" { ");
        // PrintMembers returns true once it has written members, which adds the space before the
        // closing brace.
        if (PrintMembers(sb)) {
            sb.Append(' ');
        }
        sb.Append('}');
        return sb.ToString();
    }

    /// <summary>
    /// Appends each member as Name = value, separated by commas and in declaration order. Returning
    /// true tells ToString that something was written.
    /// </summary>
    protected virtual bool PrintMembers(System.Text.StringBuilder builder) {
        // Throws InsufficientExecutionStackException when too little stack remains, instead of
        // overflowing if printing recurses through nested values.
        System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append(nameof(Start)); builder.Append(" = "); builder.Append(Start); builder.Append(", "); builder.Append(nameof(End)); builder.Append(" = "); builder.Append(End); builder.Append(", "); builder.Append(nameof(Kind)); builder.Append(" = "); builder.Append(Kind);
        return true;
    }

    /// <summary>
    /// Starts from the hash of EqualityContract, then for each field multiplies the running value
    /// by the constant and adds that field's hash. It uses the same inputs as Equals, so equal
    /// tokens hash alike.
    /// </summary>
    public override int GetHashCode() {
            return ((((((EqualityComparer<System.Type>.Default.GetHashCode(EqualityContract) * -1521134295) + EqualityComparer<uint>.Default.GetHashCode(_start))* -1521134295) + EqualityComparer<uint>.Default.GetHashCode(_end))* -1521134295) + EqualityComparer<QuickAddKind>.Default.GetHashCode(_kind));
    }

    /// <summary>
    /// The same reference returns true at once, and a null argument returns false. Otherwise the
    /// contract, Start, End and Kind must all match.
    /// </summary>
    public virtual bool Equals(QuickAddToken? other) {
        return ((object)this == (object?)other) || (((object?)other != null) && (this.EqualityContract == other.EqualityContract) && EqualityComparer<uint>.Default.Equals(_start, other._start) && EqualityComparer<uint>.Default.Equals(_end, other._end) && EqualityComparer<QuickAddKind>.Default.Equals(_kind, other._kind));
    }

    /// <summary>
    /// Copies each field. A with expression starts from such a copy and then applies its init
    /// assignments.
    /// </summary>
    protected QuickAddToken(QuickAddToken original) {
        _start = original._start;
        _end = original._end;
        _kind = original._kind;
    }

    /// <summary>
    /// Lets callers write var (start, end, kind) = token; each out value comes from the matching
    /// property.
    /// </summary>
    public void Deconstruct(out uint Start, out uint End, out QuickAddKind Kind) {
        Start = this.Start;
        End = this.End;
        Kind = this.Kind;
    }
}

/// <summary>
/// Encodes a token as Start, End and Kind, in that order.
/// </summary>
internal class FfiConverterTypeQuickAddToken: FfiConverterRustBuffer<QuickAddToken> {
    public static FfiConverterTypeQuickAddToken INSTANCE = new FfiConverterTypeQuickAddToken();

    /// <summary>
    /// Start is read before End, matching the constructor's parameter order.
    /// </summary>
    public override QuickAddToken Read(BigEndianStream stream) {
        return new QuickAddToken(
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterTypeQuickAddKind.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Two unsigned 32-bit sizes, plus whatever the kind converter reports for this Kind.
    /// </summary>
    public override int AllocationSize(QuickAddToken value) {
        return
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Start) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.End) +
            FfiConverterTypeQuickAddKind.INSTANCE.AllocationSize(value.Kind);
    }

    /// <summary>
    /// The write order mirrors Read. Swapping the two integer writes would silently swap Start and
    /// End after a round trip, with no error raised.
    /// </summary>
    public override void Write(QuickAddToken value, BigEndianStream stream) {
            FfiConverterUInt32.INSTANCE.Write(value.Start, stream);
            FfiConverterUInt32.INSTANCE.Write(value.End, stream);
            FfiConverterTypeQuickAddKind.INSTANCE.Write(value.Kind, stream);
    }
}



/// <summary>
/// Holds a workspace identifier and Start and End values kept as strings. Nothing here parses or
/// range-checks them, and equality compares the three strings by value.
/// </summary>
public record QuietHours: System.IEquatable<QuietHours> {
    private readonly string _workspaceId;
    private readonly string _start;
    private readonly string _end;
    /// <summary>
    /// Stores the strings as given, without validating their format.
    /// </summary>
    public QuietHours(string WorkspaceId, string Start, string End) {
        _workspaceId = WorkspaceId;
        _start = Start;
        _end = End;
    }
    protected virtual System.Type EqualityContract {
        get {
            return typeof(QuietHours);
        }
    }
    public string WorkspaceId {
        get { return _workspaceId; }
        init { _workspaceId = value; }
    }
    public string Start {
        get { return _start; }
        init { _start = value; }
    }
    public string End {
        get { return _end; }
        init { _end = value; }
    }

    public override string ToString() {
        var sb = new System.Text.StringBuilder();
        sb.Append(nameof(QuietHours));
        sb.Append(" { ");
        if (PrintMembers(sb)) {
            sb.Append(' ');
        }
        sb.Append('}');
        return sb.ToString();
    }

    /// <summary>
    /// Strings appear without quotes, so a typical result reads QuietHours { WorkspaceId = w, Start
    /// = s, End = e }.
    /// </summary>
    protected virtual bool PrintMembers(System.Text.StringBuilder builder) {
        System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append(nameof(WorkspaceId)); builder.Append(" = "); builder.Append(WorkspaceId); builder.Append(", "); builder.Append(nameof(Start)); builder.Append(" = "); builder.Append(Start); builder.Append(", "); builder.Append(nameof(End)); builder.Append(" = "); builder.Append(End);
        return true;
    }

    /// <summary>
    /// Combines the type hash with the three string hashes in declaration order.
    /// EqualityComparer&lt;string&gt;.Default gives a null string the hash 0 rather than throwing.
    /// </summary>
    public override int GetHashCode() {
            return ((((((EqualityComparer<System.Type>.Default.GetHashCode(EqualityContract) * -1521134295) + EqualityComparer<string>.Default.GetHashCode(_workspaceId))* -1521134295) + EqualityComparer<string>.Default.GetHashCode(_start))* -1521134295) + EqualityComparer<string>.Default.GetHashCode(_end));
    }

    /// <summary>
    /// Strings are compared ordinally by value, so two QuietHours built from separate but equal
    /// strings are equal.
    /// </summary>
    public virtual bool Equals(QuietHours? other) {
        return ((object)this == (object?)other) || (((object?)other != null) && (this.EqualityContract == other.EqualityContract) && EqualityComparer<string>.Default.Equals(_workspaceId, other._workspaceId) && EqualityComparer<string>.Default.Equals(_start, other._start) && EqualityComparer<string>.Default.Equals(_end, other._end));
    }

    /// <summary>
    /// Copies the three string references. Strings are immutable, so the copy and the original
    /// cannot affect each other.
    /// </summary>
    protected QuietHours(QuietHours original) {
        _workspaceId = original._workspaceId;
        _start = original._start;
        _end = original._end;
    }

    public void Deconstruct(out string WorkspaceId, out string Start, out string End) {
        WorkspaceId = this.WorkspaceId;
        Start = this.Start;
        End = this.End;
    }
}

/// <summary>
/// Encodes QuietHours as three consecutive strings: WorkspaceId, Start, End.
/// </summary>
internal class FfiConverterTypeQuietHours: FfiConverterRustBuffer<QuietHours> {
    public static FfiConverterTypeQuietHours INSTANCE = new FfiConverterTypeQuietHours();

    /// <summary>
    /// Three string reads in a row. Which value lands in which property depends only on position,
    /// so the order must stay WorkspaceId, Start, End.
    /// </summary>
    public override QuietHours Read(BigEndianStream stream) {
        return new QuietHours(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(QuietHours value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.WorkspaceId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Start) +
            FfiConverterString.INSTANCE.AllocationSize(value.End);
    }

    public override void Write(QuietHours value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.WorkspaceId, stream);
            FfiConverterString.INSTANCE.Write(value.Start, stream);
            FfiConverterString.INSTANCE.Write(value.End, stream);
    }
}



/// <summary>
/// Holds a user identifier and two unsigned positions, Anchor and Head. The record keeps them as
/// given and does not order them, so Anchor may be greater than Head.
/// </summary>
public record RemoteCursor: System.IEquatable<RemoteCursor> {
    private readonly string _userId;
    private readonly uint _anchor;
    private readonly uint _head;
    /// <summary>
    /// No check ties Anchor or Head to any length; the values are stored exactly as passed.
    /// </summary>
    public RemoteCursor(string UserId, uint Anchor, uint Head) {
        _userId = UserId;
        _anchor = Anchor;
        _head = Head;
    }
    protected virtual System.Type EqualityContract {
        get {
            return typeof(RemoteCursor);
        }
    }
    public string UserId {
        get { return _userId; }
        init { _userId = value; }
    }
    public uint Anchor {
        get { return _anchor; }
        init { _anchor = value; }
    }
    public uint Head {
        get { return _head; }
        init { _head = value; }
    }

    public override string ToString() {
        var sb = new System.Text.StringBuilder();
        sb.Append(nameof(RemoteCursor));
        sb.Append(" { ");
        if (PrintMembers(sb)) {
            sb.Append(' ');
        }
        sb.Append('}');
        return sb.ToString();
    }

    /// <summary>
    /// Gives output such as RemoteCursor { UserId = u1, Anchor = 3, Head = 7 }.
    /// </summary>
    protected virtual bool PrintMembers(System.Text.StringBuilder builder) {
        System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append(nameof(UserId)); builder.Append(" = "); builder.Append(UserId); builder.Append(", "); builder.Append(nameof(Anchor)); builder.Append(" = "); builder.Append(Anchor); builder.Append(", "); builder.Append(nameof(Head)); builder.Append(" = "); builder.Append(Head);
        return true;
    }

    /// <summary>
    /// Hashes the type, then UserId, Anchor and Head. Swapping Anchor and Head feeds the values in
    /// a different order and so usually changes the hash.
    /// </summary>
    public override int GetHashCode() {
            return ((((((EqualityComparer<System.Type>.Default.GetHashCode(EqualityContract) * -1521134295) + EqualityComparer<string>.Default.GetHashCode(_userId))* -1521134295) + EqualityComparer<uint>.Default.GetHashCode(_anchor))* -1521134295) + EqualityComparer<uint>.Default.GetHashCode(_head));
    }

    /// <summary>
    /// Equal only when the user identifier and both positions match. A cursor with Anchor 7 and
    /// Head 3 is a different value from one with Anchor 3 and Head 7.
    /// </summary>
    public virtual bool Equals(RemoteCursor? other) {
        return ((object)this == (object?)other) || (((object?)other != null) && (this.EqualityContract == other.EqualityContract) && EqualityComparer<string>.Default.Equals(_userId, other._userId) && EqualityComparer<uint>.Default.Equals(_anchor, other._anchor) && EqualityComparer<uint>.Default.Equals(_head, other._head));
    }

    /// <summary>
    /// Copies all three fields. Copies made by a with expression keep the same UserId string
    /// reference.
    /// </summary>
    protected RemoteCursor(RemoteCursor original) {
        _userId = original._userId;
        _anchor = original._anchor;
        _head = original._head;
    }

    public void Deconstruct(out string UserId, out uint Anchor, out uint Head) {
        UserId = this.UserId;
        Anchor = this.Anchor;
        Head = this.Head;
    }
}

/// <summary>
/// Encodes a cursor as the UserId string followed by Anchor and Head as unsigned 32-bit integers.
/// </summary>
internal class FfiConverterTypeRemoteCursor: FfiConverterRustBuffer<RemoteCursor> {
    public static FfiConverterTypeRemoteCursor INSTANCE = new FfiConverterTypeRemoteCursor();

    /// <summary>
    /// UserId is read first, then Anchor, then Head, the same order Write uses.
    /// </summary>
    public override RemoteCursor Read(BigEndianStream stream) {
        return new RemoteCursor(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(RemoteCursor value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.UserId) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Anchor) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Head);
    }

    /// <summary>
    /// Anchor is written before Head, and Read relies on this order.
    /// </summary>
    public override void Write(RemoteCursor value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.UserId, stream);
            FfiConverterUInt32.INSTANCE.Write(value.Anchor, stream);
            FfiConverterUInt32.INSTANCE.Write(value.Head, stream);
    }
}



/// <summary>
/// Pairs a byte array named Update with an unsigned count named Removed.
/// </summary>
public record SanitizedPage: System.IEquatable<SanitizedPage> {
    /// <summary>
    /// Holds the array reference itself and never copies it. Changes made to the array by whoever
    /// holds it show through this record and through any with-copy of it.
    /// </summary>
    private readonly byte[] _update;
    private readonly uint _removed;
    public SanitizedPage(byte[] Update, uint Removed) {
        _update = Update;
        _removed = Removed;
    }
    protected virtual System.Type EqualityContract {
        get {
            return typeof(SanitizedPage);
        }
    }
    public byte[] Update {
        get { return _update; }
        init { _update = value; }
    }
    public uint Removed {
        get { return _removed; }
        init { _removed = value; }
    }

    public override string ToString() {
        var sb = new System.Text.StringBuilder();
        sb.Append(nameof(SanitizedPage));
        sb.Append(" { ");
        if (PrintMembers(sb)) {
            sb.Append(' ');
        }
        sb.Append('}');
        return sb.ToString();
    }

    /// <summary>
    /// The array is appended through its own ToString, which for a byte array gives System.Byte[]
    /// rather than its bytes. A page therefore prints as SanitizedPage { Update = System.Byte[],
    /// Removed = 4 }.
    /// </summary>
    protected virtual bool PrintMembers(System.Text.StringBuilder builder) {
        System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append(nameof(Update)); builder.Append(" = "); builder.Append(Update); builder.Append(", "); builder.Append(nameof(Removed)); builder.Append(" = "); builder.Append(Removed);
        return true;
    }

    /// <summary>
    /// The default comparer for byte[] hashes the array object, not its contents, so two arrays
    /// holding equal bytes usually hash differently.
    /// </summary>
    public override int GetHashCode() {
            return ((((EqualityComparer<System.Type>.Default.GetHashCode(EqualityContract) * -1521134295) + EqualityComparer<byte[]>.Default.GetHashCode(_update))* -1521134295) + EqualityComparer<uint>.Default.GetHashCode(_removed));
    }

    /// <summary>
    /// Arrays are compared by reference. Two pages holding separate arrays with identical bytes and
    /// the same Removed count are not equal, while a page and its with-copy are equal because they
    /// share one array.
    /// </summary>
    public virtual bool Equals(SanitizedPage? other) {
        return ((object)this == (object?)other) || (((object?)other != null) && (this.EqualityContract == other.EqualityContract) && EqualityComparer<byte[]>.Default.Equals(_update, other._update) && EqualityComparer<uint>.Default.Equals(_removed, other._removed));
    }

    /// <summary>
    /// Copies the array reference only, so the copy and the original share the same byte buffer.
    /// </summary>
    protected SanitizedPage(SanitizedPage original) {
        _update = original._update;
        _removed = original._removed;
    }

    public void Deconstruct(out byte[] Update, out uint Removed) {
        Update = this.Update;
        Removed = this.Removed;
    }
}

/// <summary>
/// Encodes a page as the Update bytes followed by the Removed count.
/// </summary>
internal class FfiConverterTypeSanitizedPage: FfiConverterRustBuffer<SanitizedPage> {
    public static FfiConverterTypeSanitizedPage INSTANCE = new FfiConverterTypeSanitizedPage();

    /// <summary>
    /// Update is read before Removed, the same order Write uses.
    /// </summary>
    public override SanitizedPage Read(BigEndianStream stream) {
        return new SanitizedPage(
            FfiConverterByteArray.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(SanitizedPage value) {
        return
            FfiConverterByteArray.INSTANCE.AllocationSize(value.Update) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Removed);
    }

    public override void Write(SanitizedPage value, BigEndianStream stream) {
            FfiConverterByteArray.INSTANCE.Write(value.Update, stream);
            FfiConverterUInt32.INSTANCE.Write(value.Removed, stream);
    }
}



/// <summary>
/// Groups page hits and task hits as two arrays. As with the byte array in SanitizedPage, both are
/// held and compared by reference.
/// </summary>
public record SearchResults: System.IEquatable<SearchResults> {
    private readonly PageSearchHit[] _pages;
    private readonly TaskSearchHit[] _tasks;
    public SearchResults(PageSearchHit[] Pages, TaskSearchHit[] Tasks) {
        _pages = Pages;
        _tasks = Tasks;
    }
    protected virtual System.Type EqualityContract {
        get {
            return typeof(SearchResults);
        }
    }
    public PageSearchHit[] Pages {
        get { return _pages; }
        init { _pages = value; }
    }
    public TaskSearchHit[] Tasks {
        get { return _tasks; }
        init { _tasks = value; }
    }

    public override string ToString() {
        var sb = new System.Text.StringBuilder();
        sb.Append(nameof(SearchResults));
        sb.Append(" { ");
        if (PrintMembers(sb)) {
            sb.Append(' ');
        }
        sb.Append('}');
        return sb.ToString();
    }

    /// <summary>
    /// Arrays print as their type name, so the text names the two hit array types but lists none of
    /// the hits.
    /// </summary>
    protected virtual bool PrintMembers(System.Text.StringBuilder builder) {
        System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append(nameof(Pages)); builder.Append(" = "); builder.Append(Pages); builder.Append(", "); builder.Append(nameof(Tasks)); builder.Append(" = "); builder.Append(Tasks);
        return true;
    }

    /// <summary>
    /// Hashes the two array objects, not their elements, so results with equal hits in distinct
    /// arrays usually hash differently.
    /// </summary>
    public override int GetHashCode() {
            return ((((EqualityComparer<System.Type>.Default.GetHashCode(EqualityContract) * -1521134295) + EqualityComparer<PageSearchHit[]>.Default.GetHashCode(_pages))* -1521134295) + EqualityComparer<TaskSearchHit[]>.Default.GetHashCode(_tasks));
    }

    /// <summary>
    /// Equal only when both records point at the same two array objects. Equal contents in
    /// different arrays compare as unequal.
    /// </summary>
    public virtual bool Equals(SearchResults? other) {
        return ((object)this == (object?)other) || (((object?)other != null) && (this.EqualityContract == other.EqualityContract) && EqualityComparer<PageSearchHit[]>.Default.Equals(_pages, other._pages) && EqualityComparer<TaskSearchHit[]>.Default.Equals(_tasks, other._tasks));
    }

    /// <summary>
    /// Shares both arrays with the original rather than copying them.
    /// </summary>
    protected SearchResults(SearchResults original) {
        _pages = original._pages;
        _tasks = original._tasks;
    }

    public void Deconstruct(out PageSearchHit[] Pages, out TaskSearchHit[] Tasks) {
        Pages = this.Pages;
        Tasks = this.Tasks;
    }
}

/// <summary>
/// Encodes page hits as one sequence followed by task hits as another.
/// </summary>
internal class FfiConverterTypeSearchResults: FfiConverterRustBuffer<SearchResults> {
    public static FfiConverterTypeSearchResults INSTANCE = new FfiConverterTypeSearchResults();

    /// <summary>
    /// Pages are read before Tasks; the sequence converters decide how each list's length is
    /// carried in the stream.
    /// </summary>
    public override SearchResults Read(BigEndianStream stream) {
        return new SearchResults(
            FfiConverterSequenceTypePageSearchHit.INSTANCE.Read(stream),
            FfiConverterSequenceTypeTaskSearchHit.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(SearchResults value) {
        return
            FfiConverterSequenceTypePageSearchHit.INSTANCE.AllocationSize(value.Pages) +
            FfiConverterSequenceTypeTaskSearchHit.INSTANCE.AllocationSize(value.Tasks);
    }

    public override void Write(SearchResults value, BigEndianStream stream) {
            FfiConverterSequenceTypePageSearchHit.INSTANCE.Write(value.Pages, stream);
            FfiConverterSequenceTypeTaskSearchHit.INSTANCE.Write(value.Tasks, stream);
    }
}



/// <summary>
/// Holds a section's identifier, notebook and parent identifiers, name, color and a double
/// Position. Equality covers all six values.
/// </summary>
public record Section: System.IEquatable<Section> {
    private readonly string _id;
    private readonly string _notebookId;
    private readonly string _parentId;
    private readonly string _name;
    private readonly string _color;
    /// <summary>
    /// Position is a double, and equality on it uses double.Equals, under which NaN equals NaN and
    /// 0.0 equals -0.0.
    /// </summary>
    private readonly double _position;
    public Section(string Id, string NotebookId, string ParentId, string Name, string Color, double Position) {
        _id = Id;
        _notebookId = NotebookId;
        _parentId = ParentId;
        _name = Name;
        _color = Color;
        _position = Position;
    }
    protected virtual System.Type EqualityContract {
        get {
            return typeof(Section);
        }
    }
    public string Id {
        get { return _id; }
        init { _id = value; }
    }
    public string NotebookId {
        get { return _notebookId; }
        init { _notebookId = value; }
    }
    public string ParentId {
        get { return _parentId; }
        init { _parentId = value; }
    }
    public string Name {
        get { return _name; }
        init { _name = value; }
    }
    public string Color {
        get { return _color; }
        init { _color = value; }
    }
    public double Position {
        get { return _position; }
        init { _position = value; }
    }

    public override string ToString() {
        var sb = new System.Text.StringBuilder();
        sb.Append(nameof(Section));
        sb.Append(" { ");
        if (PrintMembers(sb)) {
            sb.Append(' ');
        }
        sb.Append('}');
        return sb.ToString();
    }

    protected virtual bool PrintMembers(System.Text.StringBuilder builder) {
        System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
        // Position goes through StringBuilder.Append(double), which formats with the current
        // culture, so the decimal separator in the text depends on the thread's culture.
        builder.Append(nameof(Id)); builder.Append(" = "); builder.Append(Id); builder.Append(", "); builder.Append(nameof(NotebookId)); builder.Append(" = "); builder.Append(NotebookId); builder.Append(", "); builder.Append(nameof(ParentId)); builder.Append(" = "); builder.Append(ParentId); builder.Append(", "); builder.Append(nameof(Name)); builder.Append(" = "); builder.Append(Name); builder.Append(", "); builder.Append(nameof(Color)); builder.Append(" = "); builder.Append(Color); builder.Append(", "); builder.Append(nameof(Position)); builder.Append(" = "); builder.Append(Position);
        return true;
    }

    /// <summary>
    /// Chains the type hash with all six field hashes in declaration order, so a change in any one
    /// field, Position included, changes the input to the hash.
    /// </summary>
    public override int GetHashCode() {
            return ((((((((((((EqualityComparer<System.Type>.Default.GetHashCode(EqualityContract) * -1521134295) + EqualityComparer<string>.Default.GetHashCode(_id))* -1521134295) + EqualityComparer<string>.Default.GetHashCode(_notebookId))* -1521134295) + EqualityComparer<string>.Default.GetHashCode(_parentId))* -1521134295) + EqualityComparer<string>.Default.GetHashCode(_name))* -1521134295) + EqualityComparer<string>.Default.GetHashCode(_color))* -1521134295) + EqualityComparer<double>.Default.GetHashCode(_position));
    }

    /// <summary>
    /// All six fields must match. Identifiers and text compare ordinally, and Position uses double
    /// equality.
    /// </summary>
    public virtual bool Equals(Section? other) {
        return ((object)this == (object?)other) || (((object?)other != null) && (this.EqualityContract == other.EqualityContract) && EqualityComparer<string>.Default.Equals(_id, other._id) && EqualityComparer<string>.Default.Equals(_notebookId, other._notebookId) && EqualityComparer<string>.Default.Equals(_parentId, other._parentId) && EqualityComparer<string>.Default.Equals(_name, other._name) && EqualityComparer<string>.Default.Equals(_color, other._color) && EqualityComparer<double>.Default.Equals(_position, other._position));
    }

    /// <summary>
    /// Copies every field. A with expression then overrides only the properties it names.
    /// </summary>
    protected Section(Section original) {
        _id = original._id;
        _notebookId = original._notebookId;
        _parentId = original._parentId;
        _name = original._name;
        _color = original._color;
        _position = original._position;
    }

    /// <summary>
    /// Deconstructs into six values in the same order as the constructor's parameters.
    /// </summary>
    public void Deconstruct(out string Id, out string NotebookId, out string ParentId, out string Name, out string Color, out double Position) {
        Id = this.Id;
        NotebookId = this.NotebookId;
        ParentId = this.ParentId;
        Name = this.Name;
        Color = this.Color;
        Position = this.Position;
    }
}

}
