/*
 * Defines immutable records and, for each one, a converter that moves it to and from a
 * BigEndianStream one field at a time. Each record keeps its constructor arguments in private
 * fields, exposed through init-only properties, so values are set only at construction, in an
 * object initializer or in a with-expression. Each converter is reached through its static
 * INSTANCE field and delegates every field to a per-type converter such as FfiConverterString or
 * FfiConverterUInt32. Read takes fields from the stream in a fixed sequence, and Write emits them
 * in that same sequence, so the field order is the format. AllocationSize adds up the per-field
 * sizes over the same field list.
 */
namespace Jalrivio.Native{

using System;

/// <summary>
/// Record equality compares all six backing fields, and each is a string, so two backlinks with the
/// same text in every field are equal. Icon is the only field that can be null, and it is the only
/// one the converter handles with FfiConverterOptionalString.
/// </summary>
public record BacklinkInfo: IEquatable<BacklinkInfo>
{
    /// <summary>
    /// These fields are what the record's generated Equals and GetHashCode compare, and the init
    /// accessors below write them directly.
    /// </summary>
    private string pageId;
private string title;
private string? icon;
private string sectionName;
private string notebookName;
private string updatedAt;

    /// <summary>
    /// The PascalCase parameter names are used as named arguments in the converter's Read, so
    /// renaming a parameter breaks those calls even though the argument order would still compile.
    /// </summary>
    public BacklinkInfo(
        string PageId, 
            string Title, 
            string? Icon, 
            string SectionName, 
            string NotebookName, 
            string UpdatedAt
        ) {
            this.pageId = PageId;
        this.title = Title;
        this.icon = Icon;
        this.sectionName = SectionName;
        this.notebookName = NotebookName;
        this.updatedAt = UpdatedAt;
            
            }
    
    public string PageId { 
            get { return this.pageId; }
            init { pageId = value; }
            
        }
    public string Title { 
            get { return this.title; }
            init { title = value; }
            
        }
    public string? Icon { 
            get { return this.icon; }
            init { icon = value; }
            
        }
    public string SectionName { 
            get { return this.sectionName; }
            init { sectionName = value; }
            
        }
    public string NotebookName { 
            get { return this.notebookName; }
            init { notebookName = value; }
            
        }
    public string UpdatedAt { 
            get { return this.updatedAt; }
            init { updatedAt = value; }
            
        }
}

/// <summary>
/// Read, AllocationSize and Write all list the six fields in the order PageId, Title, Icon,
/// SectionName, NotebookName, UpdatedAt, and each field uses the same converter in all three
/// methods.
/// </summary>
class FfiConverterTypeBacklinkInfo: FfiConverterRustBuffer<BacklinkInfo> {
    /// <summary>
    /// This class declares no instance fields, so one shared instance serves every caller.
    /// </summary>
    public static FfiConverterTypeBacklinkInfo INSTANCE = new FfiConverterTypeBacklinkInfo();

    /// <summary>
    /// The named arguments only label the values. The C# rule that arguments are evaluated left to
    /// right is what makes the reads consume the stream in the listed order, so this order must
    /// match Write.
    /// </summary>
    public override BacklinkInfo Read(BigEndianStream stream) {
        return new BacklinkInfo(
            PageId: FfiConverterString.INSTANCE.Read(stream),
            Title: FfiConverterString.INSTANCE.Read(stream),
            Icon: FfiConverterOptionalString.INSTANCE.Read(stream),
            SectionName: FfiConverterString.INSTANCE.Read(stream),
            NotebookName: FfiConverterString.INSTANCE.Read(stream),
            UpdatedAt: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Each field's size comes from the same converter Write uses for it, so the total matches what
    /// Write emits only while both methods cover the same fields. The leading 0 just lets every
    /// field line start with a plus sign.
    /// </summary>
    public override int AllocationSize(BacklinkInfo value) {
        return 0
            + FfiConverterString.INSTANCE.AllocationSize(value.PageId)
            + FfiConverterString.INSTANCE.AllocationSize(value.Title)
            + FfiConverterOptionalString.INSTANCE.AllocationSize(value.Icon)
            + FfiConverterString.INSTANCE.AllocationSize(value.SectionName)
            + FfiConverterString.INSTANCE.AllocationSize(value.NotebookName)
            + FfiConverterString.INSTANCE.AllocationSize(value.UpdatedAt);
    }

    /// <summary>
    /// The order here defines where each field sits in the stream. For example, swapping Title and
    /// SectionName would make Read return each value under the other name.
    /// </summary>
    public override void Write(BacklinkInfo value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.PageId, stream);
        FfiConverterString.INSTANCE.Write(value.Title, stream);
        FfiConverterOptionalString.INSTANCE.Write(value.Icon, stream);
        FfiConverterString.INSTANCE.Write(value.SectionName, stream);
        FfiConverterString.INSTANCE.Write(value.NotebookName, stream);
        FfiConverterString.INSTANCE.Write(value.UpdatedAt, stream);
    }
}




/// <summary>
/// Holds three non-nullable strings. The converter encodes all three with the plain string
/// converter in the order Json, Html, Text.
/// </summary>
public record BlockSlice: IEquatable<BlockSlice>
{
    private string json;
private string html;
private string text;

    public BlockSlice(
        string Json, 
            string Html, 
            string Text
        ) {
            this.json = Json;
        this.html = Html;
        this.text = Text;
            
            }
    
    public string Json { 
            get { return this.json; }
            init { json = value; }
            
        }
    public string Html { 
            get { return this.html; }
            init { html = value; }
            
        }
    public string Text { 
            get { return this.text; }
            init { text = value; }
            
        }
}

class FfiConverterTypeBlockSlice: FfiConverterRustBuffer<BlockSlice> {
    /// <summary>
    /// This class declares no instance fields, so one shared instance serves every caller.
    /// </summary>
    public static FfiConverterTypeBlockSlice INSTANCE = new FfiConverterTypeBlockSlice();

    /// <summary>
    /// Reads the three strings in the same order Write emits them.
    /// </summary>
    public override BlockSlice Read(BigEndianStream stream) {
        return new BlockSlice(
            Json: FfiConverterString.INSTANCE.Read(stream),
            Html: FfiConverterString.INSTANCE.Read(stream),
            Text: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the three string sizes from the same converter Write uses for each field.
    /// </summary>
    public override int AllocationSize(BlockSlice value) {
        return 0
            + FfiConverterString.INSTANCE.AllocationSize(value.Json)
            + FfiConverterString.INSTANCE.AllocationSize(value.Html)
            + FfiConverterString.INSTANCE.AllocationSize(value.Text);
    }

    /// <summary>
    /// The field order written here must stay aligned with Read above.
    /// </summary>
    public override void Write(BlockSlice value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Json, stream);
        FfiConverterString.INSTANCE.Write(value.Html, stream);
        FfiConverterString.INSTANCE.Write(value.Text, stream);
    }
}




/// <summary>
/// BoxId can be null and goes through the optional-string converter. Record equality compares Nodes
/// by array reference, so two BoxContent values holding separately built arrays with equal nodes
/// are not equal.
/// </summary>
public record BoxContent: IEquatable<BoxContent>
{
    private string? boxId;
private ContentNode[] nodes;

    public BoxContent(
        string? BoxId, 
            ContentNode[] Nodes
        ) {
            this.boxId = BoxId;
        this.nodes = Nodes;
            
            }
    
    public string? BoxId { 
            get { return this.boxId; }
            init { boxId = value; }
            
        }
    public ContentNode[] Nodes { 
            get { return this.nodes; }
            init { nodes = value; }
            
        }
}

class FfiConverterTypeBoxContent: FfiConverterRustBuffer<BoxContent> {
    public static FfiConverterTypeBoxContent INSTANCE = new FfiConverterTypeBoxContent();

    /// <summary>
    /// BoxId is read first and the node sequence second. The sequence converter decides how many
    /// ContentNode values to read.
    /// </summary>
    public override BoxContent Read(BigEndianStream stream) {
        return new BoxContent(
            BoxId: FfiConverterOptionalString.INSTANCE.Read(stream),
            Nodes: FfiConverterSequenceTypeContentNode.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The size grows with the number and content of nodes, as reported by the sequence converter
    /// for this particular array.
    /// </summary>
    public override int AllocationSize(BoxContent value) {
        return 0
            + FfiConverterOptionalString.INSTANCE.AllocationSize(value.BoxId)
            + FfiConverterSequenceTypeContentNode.INSTANCE.AllocationSize(value.Nodes);
    }

    /// <summary>
    /// Writes BoxId and then the node sequence, which is the order Read expects.
    /// </summary>
    public override void Write(BoxContent value, BigEndianStream stream) {
        FfiConverterOptionalString.INSTANCE.Write(value.BoxId, stream);
        FfiConverterSequenceTypeContentNode.INSTANCE.Write(value.Nodes, stream);
    }
}




/// <summary>
/// Mixes one ulong, four strings and two uint fields. Each numeric width is tied to a matching
/// converter, UInt64 for ClientId and UInt32 for Anchor and Head.
/// </summary>
public record BoxCursor: IEquatable<BoxCursor>
{
    private ulong clientId;
private string userId;
private string name;
private string color;
private string boxId;
private uint anchor;
private uint head;

    /// <summary>
    /// All seven parameters are required, and none of the strings are declared nullable.
    /// </summary>
    public BoxCursor(
        ulong ClientId, 
            string UserId, 
            string Name, 
            string Color, 
            string BoxId, 
            uint Anchor, 
            uint Head
        ) {
            this.clientId = ClientId;
        this.userId = UserId;
        this.name = Name;
        this.color = Color;
        this.boxId = BoxId;
        this.anchor = Anchor;
        this.head = Head;
            
            }
    
    public ulong ClientId { 
            get { return this.clientId; }
            init { clientId = value; }
            
        }
    public string UserId { 
            get { return this.userId; }
            init { userId = value; }
            
        }
    public string Name { 
            get { return this.name; }
            init { name = value; }
            
        }
    public string Color { 
            get { return this.color; }
            init { color = value; }
            
        }
    public string BoxId { 
            get { return this.boxId; }
            init { boxId = value; }
            
        }
    public uint Anchor { 
            get { return this.anchor; }
            init { anchor = value; }
            
        }
    public uint Head { 
            get { return this.head; }
            init { head = value; }
            
        }
}

class FfiConverterTypeBoxCursor: FfiConverterRustBuffer<BoxCursor> {
    public static FfiConverterTypeBoxCursor INSTANCE = new FfiConverterTypeBoxCursor();

    /// <summary>
    /// Reads ClientId first, then the four strings, then Anchor and then Head. Changing a field's
    /// C# type means changing its converter in Read, AllocationSize and Write together.
    /// </summary>
    public override BoxCursor Read(BigEndianStream stream) {
        return new BoxCursor(
            ClientId: FfiConverterUInt64.INSTANCE.Read(stream),
            UserId: FfiConverterString.INSTANCE.Read(stream),
            Name: FfiConverterString.INSTANCE.Read(stream),
            Color: FfiConverterString.INSTANCE.Read(stream),
            BoxId: FfiConverterString.INSTANCE.Read(stream),
            Anchor: FfiConverterUInt32.INSTANCE.Read(stream),
            Head: FfiConverterUInt32.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Adds the sizes of the two fixed-width numeric converters to the four string sizes, using the
    /// same converters Write uses.
    /// </summary>
    public override int AllocationSize(BoxCursor value) {
        return 0
            + FfiConverterUInt64.INSTANCE.AllocationSize(value.ClientId)
            + FfiConverterString.INSTANCE.AllocationSize(value.UserId)
            + FfiConverterString.INSTANCE.AllocationSize(value.Name)
            + FfiConverterString.INSTANCE.AllocationSize(value.Color)
            + FfiConverterString.INSTANCE.AllocationSize(value.BoxId)
            + FfiConverterUInt32.INSTANCE.AllocationSize(value.Anchor)
            + FfiConverterUInt32.INSTANCE.AllocationSize(value.Head);
    }

    /// <summary>
    /// Writes the fields in the same order Read consumes them, ending with Anchor and then Head.
    /// </summary>
    public override void Write(BoxCursor value, BigEndianStream stream) {
        FfiConverterUInt64.INSTANCE.Write(value.ClientId, stream);
        FfiConverterString.INSTANCE.Write(value.UserId, stream);
        FfiConverterString.INSTANCE.Write(value.Name, stream);
        FfiConverterString.INSTANCE.Write(value.Color, stream);
        FfiConverterString.INSTANCE.Write(value.BoxId, stream);
        FfiConverterUInt32.INSTANCE.Write(value.Anchor, stream);
        FfiConverterUInt32.INSTANCE.Write(value.Head, stream);
    }
}




/// <summary>
/// Both fields are declared nullable, and equality treats two instances whose fields are both null
/// as equal.
/// </summary>
public record ClipboardData: IEquatable<ClipboardData>
{
    private string? html;
private string? text;

    public ClipboardData(
        string? Html, 
            string? Text
        ) {
            this.html = Html;
        this.text = Text;
            
            }
    
    public string? Html { 
            get { return this.html; }
            init { html = value; }
            
        }
    public string? Text { 
            get { return this.text; }
            init { text = value; }
            
        }
}

class FfiConverterTypeClipboardData: FfiConverterRustBuffer<ClipboardData> {
    public static FfiConverterTypeClipboardData INSTANCE = new FfiConverterTypeClipboardData();

    public override ClipboardData Read(BigEndianStream stream) {
        return new ClipboardData(
            Html: FfiConverterString.INSTANCE.Read(stream),
            Text: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(ClipboardData value) {
        return 0
            + FfiConverterString.INSTANCE.AllocationSize(value.Html)
            + FfiConverterString.INSTANCE.AllocationSize(value.Text);
    }

    public override void Write(ClipboardData value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Html, stream);
        FfiConverterString.INSTANCE.Write(value.Text, stream);
    }
}




/// <summary>
/// A pair of strings compared by value, so two CodeLanguage records with the same Id and Label are
/// equal.
/// </summary>
public record CodeLanguage: IEquatable<CodeLanguage>
{
    private string id;
private string label;

    public CodeLanguage(
        string Id, 
            string Label
        ) {
            this.id = Id;
        this.label = Label;
            
            }
    
    public string Id { 
            get { return this.id; }
            init { id = value; }
            
        }
    public string Label { 
            get { return this.label; }
            init { label = value; }
            
        }
}

class FfiConverterTypeCodeLanguage: FfiConverterRustBuffer<CodeLanguage> {
    public static FfiConverterTypeCodeLanguage INSTANCE = new FfiConverterTypeCodeLanguage();

    /// <summary>
    /// Reads Id first and then Label, which matches the order Write produces.
    /// </summary>
    public override CodeLanguage Read(BigEndianStream stream) {
        return new CodeLanguage(
            Id: FfiConverterString.INSTANCE.Read(stream),
            Label: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(CodeLanguage value) {
        return 0
            + FfiConverterString.INSTANCE.AllocationSize(value.Id)
            + FfiConverterString.INSTANCE.AllocationSize(value.Label);
    }

    /// <summary>
    /// Writes Id and then Label, the only order that Read above can decode.
    /// </summary>
    public override void Write(CodeLanguage value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.Id, stream);
        FfiConverterString.INSTANCE.Write(value.Label, stream);
    }
}



} // namespace Jalrivio.Native
