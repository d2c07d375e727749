/*
 * Defines seven immutable records that cross the native boundary, each paired with a converter
 * that writes the record's fields one after another into a BigEndianStream and reads them back in
 * the same order. Each record keeps its data in readonly fields behind init-only properties and
 * supplies its own equality, hashing, text form, copy constructor and deconstruction over those
 * fields. Converters hand each field to a shared per-type converter singleton, and nested records
 * reuse the converters of their parts: InkEdit's converter goes through an InkBlob sequence
 * converter and InkDrawItem's through InkRect's converter. AllocationSize adds up the sizes
 * reported by the same per-field converters that Write calls.
 */
using System;
using System.Runtime.CompilerServices;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Win32.SafeHandles;
#pragma warning disable 8625
namespace Jalrivio.Native {
/// <summary>
/// Holds a byte payload and a MIME string; nothing checks either for null, and the array is kept by
/// reference, so later changes made through the caller's array show through Bytes.
/// </summary>
public record FileContents: IEquatable<FileContents>
{
    private readonly byte[] bytes;
    private readonly string mime;
    public FileContents(
        byte[] Bytes
        , string Mime
    )
    {
        bytes = Bytes;
        mime = Mime;
    }
    /// <summary>
    /// Equals compares this value on both sides, so a derived record that overrides it with its own
    /// type never equals a plain FileContents holding the same fields.
    /// </summary>
    protected virtual Type EqualityContract
    {
        get
        {
            return typeof(FileContents);
        }
    }
    public byte[] Bytes {
        get {
            return bytes;
        }
        // The init accessor lets Bytes be set in an object initializer or a with expression, after
        // which it cannot change.
        init => bytes = value;
    }
    public string Mime {
        get {
            return mime;
        }
        init => mime = value;
    }
    /// <summary>
    /// Builds the type name, " { ", the members and a closing brace; PrintMembers returns true
    /// here, so the space before the brace is always added. For Bytes {1, 2} and Mime "image/png"
    /// the result is "FileContents { Bytes = System.Byte[], Mime = image/png }".
    /// </summary>
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("FileContents");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }
        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected virtual bool PrintMembers(StringBuilder builder)
    {
        // Throws InsufficientExecutionStackException when the stack is nearly exhausted, which
        // stops deeply nested printing before it overflows the stack.
        RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("Bytes = ");
        // A byte array goes through Append(object), which prints the array's type name rather than
        // its contents.
        builder.Append(Bytes);
        builder.Append(", Mime = ");
        builder.Append(Mime);
        return true;
    }

    public override int GetHashCode()
    {
        // Starts from the hash of EqualityContract, then for each field multiplies the running
        // value by a fixed constant and adds that field's hash. The array contributes a
        // reference-based hash, which keeps equal objects hashing equally under the
        // reference-based Equals below.
        return ((EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295
            + EqualityComparer<byte[]>.Default.GetHashCode(bytes)) * -1521134295
            + EqualityComparer<string>.Default.GetHashCode(mime));
    }

    public virtual bool Equals(FileContents? other)
    {
        // The same instance is equal to itself without comparing fields.
        if ((object)this == other)
        {
            return true;
        }
        // A null argument or a different EqualityContract makes the records unequal before any
        // field is looked at.
        if ((object)other != null && EqualityContract == other.EqualityContract)
        {
            // The default comparer for byte[] compares references, so two FileContents built from
            // separate arrays with identical bytes are not equal.
            return EqualityComparer<byte[]>.Default.Equals(bytes, other.bytes) && EqualityComparer<string>.Default.Equals(mime, other.mime);
        }
        return false;
    }

    /// <summary>
    /// with expressions start from this copy constructor; it copies the array reference, so the
    /// copy and the original share one Bytes array.
    /// </summary>
    protected FileContents(FileContents original)
    {
        bytes = original.bytes;
        mime = original.mime;
    }

    /// <summary>
    /// Lets callers write var (bytes, mime) = contents; the outputs come in constructor order.
    /// </summary>
    public void Deconstruct(out byte[] Bytes, out string Mime)
    {
        Bytes = this.Bytes;
        Mime = this.Mime;
    }
}
/// <summary>
/// Serializes a FileContents as its byte array followed by its MIME string.
/// </summary>
class FfiConverterTypeFileContents: FfiConverterRustBuffer<FileContents> {
    /// <summary>
    /// Shared instance through which other converters reach this one.
    /// </summary>
    public static FfiConverterTypeFileContents INSTANCE = new FfiConverterTypeFileContents();

    /// <summary>
    /// C# evaluates arguments left to right, so the byte array is read before the string, matching
    /// the order Write uses.
    /// </summary>
    public override FileContents Read(BigEndianStream stream) {
        return new FileContents(
            FfiConverterByteArray.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The size is the byte array's size plus the string's size as the field converters report
    /// them; it must cover exactly what Write emits.
    /// </summary>
    public override int AllocationSize(FileContents value) {
        return (
            FfiConverterByteArray.INSTANCE.AllocationSize(value.Bytes) +
            FfiConverterString.INSTANCE.AllocationSize(value.Mime)
        );
    }

    /// <summary>
    /// This order must stay in step with Read; reordering only one side would hand the wrong bytes
    /// to each field on the way back.
    /// </summary>
    public override void Write(FileContents value, BigEndianStream stream) {
        FfiConverterByteArray.INSTANCE.Write(value.Bytes, stream);
        FfiConverterString.INSTANCE.Write(value.Mime, stream);
    }
}


/// <summary>
/// Pairs a local id with a server id; both are plain strings with no checks on content or null.
/// </summary>
public record IdRemap: IEquatable<IdRemap>
{
    private readonly string localId;
    private readonly string serverId;
    public IdRemap(
        string LocalId
        , string ServerId
    )
    {
        localId = LocalId;
        serverId = ServerId;
    }
    protected virtual Type EqualityContract
    {
        get
        {
            return typeof(IdRemap);
        }
    }
    public string LocalId {
        get {
            return localId;
        }
        init => localId = value;
    }
    public string ServerId {
        get {
            return serverId;
        }
        init => serverId = value;
    }
    /// <summary>
    /// For LocalId "a" and ServerId "b", this yields "IdRemap { LocalId = a, ServerId = b }".
    /// </summary>
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("IdRemap");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }
        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected virtual bool PrintMembers(StringBuilder builder)
    {
        RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("LocalId = ");
        builder.Append(LocalId);
        builder.Append(", ServerId = ");
        builder.Append(ServerId);
        return true;
    }

    public override int GetHashCode()
    {
        // The default string comparer gives a null string a hash of 0, so records holding null ids
        // still hash without throwing.
        return ((EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295
            + EqualityComparer<string>.Default.GetHashCode(localId)) * -1521134295
            + EqualityComparer<string>.Default.GetHashCode(serverId));
    }

    /// <summary>
    /// String fields are compared with ordinal, case-sensitive equality, so "abc" and "ABC" make
    /// two IdRemaps unequal.
    /// </summary>
    public virtual bool Equals(IdRemap? other)
    {
        if ((object)this == other)
        {
            return true;
        }
        if ((object)other != null && EqualityContract == other.EqualityContract)
        {
            return EqualityComparer<string>.Default.Equals(localId, other.localId) && EqualityComparer<string>.Default.Equals(serverId, other.serverId);
        }
        return false;
    }

    /// <summary>
    /// Strings are immutable, so sharing the references between the copy and the original is
    /// harmless here.
    /// </summary>
    protected IdRemap(IdRemap original)
    {
        localId = original.localId;
        serverId = original.serverId;
    }

    public void Deconstruct(out string LocalId, out string ServerId)
    {
        LocalId = this.LocalId;
        ServerId = this.ServerId;
    }
}
/// <summary>
/// Both fields are strings, so only their order tells them apart in the stream; swapping the Write
/// lines alone would silently exchange LocalId and ServerId when read back.
/// </summary>
class FfiConverterTypeIdRemap: FfiConverterRustBuffer<IdRemap> {
    public static FfiConverterTypeIdRemap INSTANCE = new FfiConverterTypeIdRemap();

    /// <summary>
    /// LocalId is read first, then ServerId, which is the order Write puts them in.
    /// </summary>
    public override IdRemap Read(BigEndianStream stream) {
        return new IdRemap(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(IdRemap value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.LocalId) +
            FfiConverterString.INSTANCE.AllocationSize(value.ServerId)
        );
    }

    public override void Write(IdRemap value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.LocalId, stream);
        FfiConverterString.INSTANCE.Write(value.ServerId, stream);
    }
}


/// <summary>
/// Holds a workspace id and a display name, both strings, compared and hashed field by field.
/// </summary>
public record ImportedWorkspaceInfo: IEquatable<ImportedWorkspaceInfo>
{
    private readonly string workspaceId;
    private readonly string name;
    public ImportedWorkspaceInfo(
        string WorkspaceId
        , string Name
    )
    {
        workspaceId = WorkspaceId;
        name = Name;
    }
    protected virtual Type EqualityContract
    {
        get
        {
            return typeof(ImportedWorkspaceInfo);
        }
    }
    public string WorkspaceId {
        get {
            return workspaceId;
        }
        init => workspaceId = value;
    }
    public string Name {
        get {
            return name;
        }
        init => name = value;
    }
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("ImportedWorkspaceInfo");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }
        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected virtual bool PrintMembers(StringBuilder builder)
    {
        RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("WorkspaceId = ");
        builder.Append(WorkspaceId);
        builder.Append(", Name = ");
        builder.Append(Name);
        return true;
    }

    public override int GetHashCode()
    {
        return ((EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295
            + EqualityComparer<string>.Default.GetHashCode(workspaceId)) * -1521134295
            + EqualityComparer<string>.Default.GetHashCode(name));
    }

    public virtual bool Equals(ImportedWorkspaceInfo? other)
    {
        if ((object)this == other)
        {
            return true;
        }
        // Two instances whose fields are both null compare equal, because the default comparer
        // treats null and null as equal.
        if ((object)other != null && EqualityContract == other.EqualityContract)
        {
            return EqualityComparer<string>.Default.Equals(workspaceId, other.workspaceId) && EqualityComparer<string>.Default.Equals(name, other.name);
        }
        return false;
    }

    /// <summary>
    /// Copies both string references for a with expression; no field is recomputed.
    /// </summary>
    protected ImportedWorkspaceInfo(ImportedWorkspaceInfo original)
    {
        workspaceId = original.workspaceId;
        name = original.name;
    }

    public void Deconstruct(out string WorkspaceId, out string Name)
    {
        WorkspaceId = this.WorkspaceId;
        Name = this.Name;
    }
}
/// <summary>
/// Writes WorkspaceId then Name, and Read takes them back in that same order.
/// </summary>
class FfiConverterTypeImportedWorkspaceInfo: FfiConverterRustBuffer<ImportedWorkspaceInfo> {
    public static FfiConverterTypeImportedWorkspaceInfo INSTANCE = new FfiConverterTypeImportedWorkspaceInfo();

    public override ImportedWorkspaceInfo Read(BigEndianStream stream) {
        return new ImportedWorkspaceInfo(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the two string sizes; changing the field set means editing Read, AllocationSize and
    /// Write together.
    /// </summary>
    public override int AllocationSize(ImportedWorkspaceInfo value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.WorkspaceId) +
            FfiConverterString.INSTANCE.AllocationSize(value.Name)
        );
    }

    public override void Write(ImportedWorkspaceInfo value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.WorkspaceId, stream);
        FfiConverterString.INSTANCE.Write(value.Name, stream);
    }
}


/// <summary>
/// Pairs an id string with a byte payload; its field order, string then bytes, is the reverse of
/// FileContents.
/// </summary>
public record InkBlob: IEquatable<InkBlob>
{
    private readonly string id;
    private readonly byte[] data;
    public InkBlob(
        string Id
        , byte[] Data
    )
    {
        id = Id;
        data = Data;
    }
    protected virtual Type EqualityContract
    {
        get
        {
            return typeof(InkBlob);
        }
    }
    public string Id {
        get {
            return id;
        }
        init => id = value;
    }
    public byte[] Data {
        get {
            return data;
        }
        init => data = value;
    }
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("InkBlob");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }
        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected virtual bool PrintMembers(StringBuilder builder)
    {
        RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("Id = ");
        builder.Append(Id);
        builder.Append(", Data = ");
        // Like other arrays, Data is printed by its type name, "System.Byte[]", not by its bytes.
        builder.Append(Data);
        return true;
    }

    public override int GetHashCode()
    {
        return ((EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295
            + EqualityComparer<string>.Default.GetHashCode(id)) * -1521134295
            + EqualityComparer<byte[]>.Default.GetHashCode(data));
    }

    public virtual bool Equals(InkBlob? other)
    {
        if ((object)this == other)
        {
            return true;
        }
        if ((object)other != null && EqualityContract == other.EqualityContract)
        {
            // Data is compared by reference, so blobs with equal ids and equal bytes in different
            // arrays are not equal.
            return EqualityComparer<string>.Default.Equals(id, other.id) && EqualityComparer<byte[]>.Default.Equals(data, other.data);
        }
        return false;
    }

    /// <summary>
    /// The copy shares the Data array with the original, so mutating one array's elements shows in
    /// both records.
    /// </summary>
    protected InkBlob(InkBlob original)
    {
        id = original.id;
        data = original.data;
    }

    public void Deconstruct(out string Id, out byte[] Data)
    {
        Id = this.Id;
        Data = this.Data;
    }
}
class FfiConverterTypeInkBlob: FfiConverterRustBuffer<InkBlob> {
    public static FfiConverterTypeInkBlob INSTANCE = new FfiConverterTypeInkBlob();

    /// <summary>
    /// Id is read before Data; Write emits them in the same order.
    /// </summary>
    public override InkBlob Read(BigEndianStream stream) {
        return new InkBlob(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterByteArray.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(InkBlob value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.Id) +
            FfiConverterByteArray.INSTANCE.AllocationSize(value.Data)
        );
    }

    public override void Write(InkBlob value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Id, stream);
        FfiConverterByteArray.INSTANCE.Write(value.Data, stream);
    }
}


/// <summary>
/// Holds four float extents; nothing enforces that MinX is at most MaxX or MinY at most MaxY.
/// </summary>
public record InkBounds: IEquatable<InkBounds>
{
    private readonly float minX;
    private readonly float minY;
    private readonly float maxX;
    private readonly float maxY;
    public InkBounds(
        float MinX
        , float MinY
        , float MaxX
        , float MaxY
    )
    {
        minX = MinX;
        minY = MinY;
        maxX = MaxX;
        maxY = MaxY;
    }
    protected virtual Type EqualityContract
    {
        get
        {
            return typeof(InkBounds);
        }
    }
    public float MinX {
        get {
            return minX;
        }
        init => minX = value;
    }
    public float MinY {
        get {
            return minY;
        }
        init => minY = value;
    }
    public float MaxX {
        get {
            return maxX;
        }
        init => maxX = value;
    }
    public float MaxY {
        get {
            return maxY;
        }
        init => maxY = value;
    }
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("InkBounds");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }
        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected virtual bool PrintMembers(StringBuilder builder)
    {
        // Floats are appended with the current culture's formatting, so the decimal separator in
        // the text can vary by machine.
        RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("MinX = ");
        builder.Append(MinX);
        builder.Append(", MinY = ");
        builder.Append(MinY);
        builder.Append(", MaxX = ");
        builder.Append(MaxX);
        builder.Append(", MaxY = ");
        builder.Append(MaxY);
        return true;
    }

    public override int GetHashCode()
    {
        // Each float's hash is folded in turn in the order MinX, MinY, MaxX, MaxY, the same order
        // the fields are compared in.
        return ((((EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295
            + EqualityComparer<float>.Default.GetHashCode(minX)) * -1521134295
            + EqualityComparer<float>.Default.GetHashCode(minY)) * -1521134295
            + EqualityComparer<float>.Default.GetHashCode(maxX)) * -1521134295
            + EqualityComparer<float>.Default.GetHashCode(maxY));
    }

    public virtual bool Equals(InkBounds? other)
    {
        if ((object)this == other)
        {
            return true;
        }
        if ((object)other != null && EqualityContract == other.EqualityContract)
        {
            // Comparison goes through float.Equals, which, unlike the == operator, treats NaN as
            // equal to NaN, so bounds holding NaN still equal an identical copy.
            return EqualityComparer<float>.Default.Equals(minX, other.minX) && EqualityComparer<float>.Default.Equals(minY, other.minY) && EqualityComparer<float>.Default.Equals(maxX, other.maxX) && EqualityComparer<float>.Default.Equals(maxY, other.maxY);
        }
        return false;
    }

    protected InkBounds(InkBounds original)
    {
        minX = original.minX;
        minY = original.minY;
        maxX = original.maxX;
        maxY = original.maxY;
    }

    public void Deconstruct(out float MinX, out float MinY, out float MaxX, out float MaxY)
    {
        MinX = this.MinX;
        MinY = this.MinY;
        MaxX = this.MaxX;
        MaxY = this.MaxY;
    }
}
/// <summary>
/// Serializes the four floats in the order MinX, MinY, MaxX, MaxY and reads them back in that
/// order.
/// </summary>
class FfiConverterTypeInkBounds: FfiConverterRustBuffer<InkBounds> {
    public static FfiConverterTypeInkBounds INSTANCE = new FfiConverterTypeInkBounds();

    public override InkBounds Read(BigEndianStream stream) {
        return new InkBounds(
            FfiConverterFloat.INSTANCE.Read(stream),
            FfiConverterFloat.INSTANCE.Read(stream),
            FfiConverterFloat.INSTANCE.Read(stream),
            FfiConverterFloat.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The size is four times whatever the float converter reports for one value.
    /// </summary>
    public override int AllocationSize(InkBounds value) {
        return (
            FfiConverterFloat.INSTANCE.AllocationSize(value.MinX) +
            FfiConverterFloat.INSTANCE.AllocationSize(value.MinY) +
            FfiConverterFloat.INSTANCE.AllocationSize(value.MaxX) +
            FfiConverterFloat.INSTANCE.AllocationSize(value.MaxY)
        );
    }

    public override void Write(InkBounds value, BigEndianStream stream) {
        FfiConverterFloat.INSTANCE.Write(value.MinX, stream);
        FfiConverterFloat.INSTANCE.Write(value.MinY, stream);
        FfiConverterFloat.INSTANCE.Write(value.MaxX, stream);
        FfiConverterFloat.INSTANCE.Write(value.MaxY, stream);
    }
}


/// <summary>
/// Describes one drawable item by id, layer byte, colour word, bounding rectangle and a flat float
/// array of operations.
/// </summary>
public record InkDrawItem: IEquatable<InkDrawItem>
{
    private readonly string id;
    private readonly byte layer;
    private readonly uint color;
    /// <summary>
    /// Bounds is an InkRect, not an InkBounds, so its equality, hash and wire form come from
    /// InkRect's own code.
    /// </summary>
    private readonly InkRect bounds;
    private readonly float[] ops;
    public InkDrawItem(
        string Id
        , byte Layer
        , uint Color
        , InkRect Bounds
        , float[] Ops
    )
    {
        id = Id;
        layer = Layer;
        color = Color;
        bounds = Bounds;
        ops = Ops;
    }
    protected virtual Type EqualityContract
    {
        get
        {
            return typeof(InkDrawItem);
        }
    }
    public string Id {
        get {
            return id;
        }
        init => id = value;
    }
    public byte Layer {
        get {
            return layer;
        }
        init => layer = value;
    }
    public uint Color {
        get {
            return color;
        }
        init => color = value;
    }
    public InkRect Bounds {
        get {
            return bounds;
        }
        init => bounds = value;
    }
    public float[] Ops {
        get {
            return ops;
        }
        init => ops = value;
    }
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("InkDrawItem");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }
        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected virtual bool PrintMembers(StringBuilder builder)
    {
        RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("Id = ");
        builder.Append(Id);
        builder.Append(", Layer = ");
        builder.Append(Layer);
        builder.Append(", Color = ");
        // Color is a uint, so it prints as a decimal number, not in hex.
        builder.Append(Color);
        builder.Append(", Bounds = ");
        builder.Append(Bounds);
        builder.Append(", Ops = ");
        builder.Append(Ops);
        return true;
    }

    public override int GetHashCode()
    {
        // The fold runs over id, layer, color, bounds and ops in that order; ops adds a
        // reference-based array hash.
        return (((((EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295
            + EqualityComparer<string>.Default.GetHashCode(id)) * -1521134295
            + EqualityComparer<byte>.Default.GetHashCode(layer)) * -1521134295
            + EqualityComparer<uint>.Default.GetHashCode(color)) * -1521134295
            + EqualityComparer<InkRect>.Default.GetHashCode(bounds)) * -1521134295
            + EqualityComparer<float[]>.Default.GetHashCode(ops));
    }

    public virtual bool Equals(InkDrawItem? other)
    {
        if ((object)this == other)
        {
            return true;
        }
        if ((object)other != null && EqualityContract == other.EqualityContract)
        {
            // Fields are checked left to right and stop at the first mismatch; Ops is compared by
            // array reference, so equal float sequences in separate arrays make items unequal.
            return EqualityComparer<string>.Default.Equals(id, other.id) && EqualityComparer<byte>.Default.Equals(layer, other.layer) && EqualityComparer<uint>.Default.Equals(color, other.color) && EqualityComparer<InkRect>.Default.Equals(bounds, other.bounds) && EqualityComparer<float[]>.Default.Equals(ops, other.ops);
        }
        return false;
    }

    /// <summary>
    /// Shares the Ops array with the original, so a with expression that changes only Id still
    /// points at the same operations.
    /// </summary>
    protected InkDrawItem(InkDrawItem original)
    {
        id = original.id;
        layer = original.layer;
        color = original.color;
        bounds = original.bounds;
        ops = original.ops;
    }

    public void Deconstruct(out string Id, out byte Layer, out uint Color, out InkRect Bounds, out float[] Ops)
    {
        Id = this.Id;
        Layer = this.Layer;
        Color = this.Color;
        Bounds = this.Bounds;
        Ops = this.Ops;
    }
}
/// <summary>
/// Serializes an InkDrawItem as id, layer byte, 32-bit colour, InkRect, then the float sequence.
/// </summary>
class FfiConverterTypeInkDrawItem: FfiConverterRustBuffer<InkDrawItem> {
    public static FfiConverterTypeInkDrawItem INSTANCE = new FfiConverterTypeInkDrawItem();

    /// <summary>
    /// Argument order fixes the read order, which must match Write field for field; Bounds and Ops
    /// are decoded by the InkRect and float-sequence converters.
    /// </summary>
    public override InkDrawItem Read(BigEndianStream stream) {
        return new InkDrawItem(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterUInt8.INSTANCE.Read(stream),
            FfiConverterUInt32.INSTANCE.Read(stream),
            FfiConverterTypeInkRect.INSTANCE.Read(stream),
            FfiConverterSequenceFloat.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Adds the five field sizes, with Bounds and Ops sized by their own converters so a longer Ops
    /// array increases the total.
    /// </summary>
    public override int AllocationSize(InkDrawItem value) {
        return (
            FfiConverterString.INSTANCE.AllocationSize(value.Id) +
            FfiConverterUInt8.INSTANCE.AllocationSize(value.Layer) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Color) +
            FfiConverterTypeInkRect.INSTANCE.AllocationSize(value.Bounds) +
            FfiConverterSequenceFloat.INSTANCE.AllocationSize(value.Ops)
        );
    }

    /// <summary>
    /// Any field added to the record needs a matching call here, in Read and in AllocationSize, at
    /// the same position.
    /// </summary>
    public override void Write(InkDrawItem value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Id, stream);
        FfiConverterUInt8.INSTANCE.Write(value.Layer, stream);
        FfiConverterUInt32.INSTANCE.Write(value.Color, stream);
        FfiConverterTypeInkRect.INSTANCE.Write(value.Bounds, stream);
        FfiConverterSequenceFloat.INSTANCE.Write(value.Ops, stream);
    }
}


/// <summary>
/// Groups blobs removed and blobs added by a single edit, as two arrays of InkBlob.
/// </summary>
public record InkEdit: IEquatable<InkEdit>
{
    private readonly InkBlob[] removed;
    private readonly InkBlob[] added;
    public InkEdit(
        InkBlob[] Removed
        , InkBlob[] Added
    )
    {
        removed = Removed;
        added = Added;
    }
    protected virtual Type EqualityContract
    {
        get
        {
            return typeof(InkEdit);
        }
    }
    public InkBlob[] Removed {
        get {
            return removed;
        }
        init => removed = value;
    }
    public InkBlob[] Added {
        get {
            return added;
        }
        init => added = value;
    }
    public override string ToString()
    {
        StringBuilder stringBuilder = new StringBuilder();
        stringBuilder.Append("InkEdit");
        stringBuilder.Append(" { ");
        if (PrintMembers(stringBuilder))
        {
            stringBuilder.Append(' ');
        }
        stringBuilder.Append('}');
        return stringBuilder.ToString();
    }

    protected virtual bool PrintMembers(StringBuilder builder)
    {
        RuntimeHelpers.EnsureSufficientExecutionStack();
        builder.Append("Removed = ");
        // Both arrays print as their type name, so the text shows neither the count nor the blob
        // ids.
        builder.Append(Removed);
        builder.Append(", Added = ");
        builder.Append(Added);
        return true;
    }

    public override int GetHashCode()
    {
        return ((EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295
            + EqualityComparer<InkBlob[]>.Default.GetHashCode(removed)) * -1521134295
            + EqualityComparer<InkBlob[]>.Default.GetHashCode(added));
    }

    public virtual bool Equals(InkEdit? other)
    {
        if ((object)this == other)
        {
            return true;
        }
        if ((object)other != null && EqualityContract == other.EqualityContract)
        {
            // Each array is compared by reference, not element by element, so two edits holding
            // equal blobs in separate arrays are unequal.
            return EqualityComparer<InkBlob[]>.Default.Equals(removed, other.removed) && EqualityComparer<InkBlob[]>.Default.Equals(added, other.added);
        }
        return false;
    }

    /// <summary>
    /// Both arrays are shared with the copy; replacing one array in a with expression leaves the
    /// other shared.
    /// </summary>
    protected InkEdit(InkEdit original)
    {
        removed = original.removed;
        added = original.added;
    }

    public void Deconstruct(out InkBlob[] Removed, out InkBlob[] Added)
    {
        Removed = this.Removed;
        Added = this.Added;
    }
}
/// <summary>
/// Writes the Removed sequence and then the Added sequence, each through the InkBlob sequence
/// converter.
/// </summary>
class FfiConverterTypeInkEdit: FfiConverterRustBuffer<InkEdit> {
    public static FfiConverterTypeInkEdit INSTANCE = new FfiConverterTypeInkEdit();

    /// <summary>
    /// Removed is read before Added; swapping these arguments would invert the meaning of every
    /// edit read back.
    /// </summary>
    public override InkEdit Read(BigEndianStream stream) {
        return new InkEdit(
            FfiConverterSequenceTypeInkBlob.INSTANCE.Read(stream),
            FfiConverterSequenceTypeInkBlob.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(InkEdit value) {
        return (
            FfiConverterSequenceTypeInkBlob.INSTANCE.AllocationSize(value.Removed) +
            FfiConverterSequenceTypeInkBlob.INSTANCE.AllocationSize(value.Added)
        );
    }

    public override void Write(InkEdit value, BigEndianStream stream) {
        FfiConverterSequenceTypeInkBlob.INSTANCE.Write(value.Removed, stream);
        FfiConverterSequenceTypeInkBlob.INSTANCE.Write(value.Added, stream);
    }
}




#pragma warning restore 8625
}
