/*
 * Defines four immutable records that cross the native boundary, each paired with a converter that
 * moves it to and from a big-endian byte stream. Each converter handles one field at a time, in
 * declaration order, by handing it to a shared per-type converter instance. AllocationSize adds up
 * the sizes of the fields that Write emits. Read, AllocationSize and Write within one converter
 * must visit the same fields in the same order with the same converters, or the bytes on the two
 * sides stop lining up.
 */
namespace Jalrivio.Native;

/// <summary>
/// The order of the positional parameters is the wire order that Read passes to this constructor.
/// Reordering them shifts every field that follows.
/// </summary>
public record TaskTeam(
    string Id, 
    string Name, 
    string Color, 
    string? ParentId, 
    string[] MemberIds
) {
    
}

/// <summary>
/// Encodes TaskTeam as Id, Name, Color, optional ParentId, then the MemberIds sequence.
/// </summary>
class FfiConverterTypeTaskTeam: FfiConverterRustBuffer<TaskTeam> {
    /// <summary>
    /// A single shared instance that other converters can reference for nested or optional TaskTeam
    /// values.
    /// </summary>
    public static FfiConverterTypeTaskTeam INSTANCE = new FfiConverterTypeTaskTeam();

    
    /// <summary>
    /// Consumes exactly the bytes Write produced, in the same order. C# evaluates the constructor
    /// arguments left to right, so each Read takes the next field from the stream.
    /// </summary>
    public override TaskTeam Read(BigEndianStream stream) {
        return new TaskTeam(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterSequenceString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The total is the sum of the five field sizes, so it matches what Write emits for the same
    /// value.
    /// </summary>
    public override int AllocationSize(TaskTeam value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Id) +
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterString.INSTANCE.AllocationSize(value.Color) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.ParentId) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.MemberIds);
    }

    /// <summary>
    /// A null ParentId goes through the optional converter rather than the plain string converter.
    /// An empty MemberIds array is written as an empty sequence.
    /// </summary>
    public override void Write(TaskTeam value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterString.INSTANCE.Write(value.Color, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.ParentId, stream);
            FfiConverterSequenceString.INSTANCE.Write(value.MemberIds, stream);
    }
}



/// <summary>
/// Shared and Position are the only non-string fields, so they are the only places where this
/// layout uses the boolean and double converters.
/// </summary>
public record TaskViewInfo(
    string Id, 
    string WorkspaceId, 
    string OwnerId, 
    bool Shared, 
    string Name, 
    string QueryJson, 
    double Position, 
    string CreatedAt
) {
    
}

/// <summary>
/// Encodes TaskViewInfo as eight fields in record order. None of them is optional, so Write does
/// not accept a null string here.
/// </summary>
class FfiConverterTypeTaskViewInfo: FfiConverterRustBuffer<TaskViewInfo> {
    public static FfiConverterTypeTaskViewInfo INSTANCE = new FfiConverterTypeTaskViewInfo();

    
    /// <summary>
    /// The fourth value read is a boolean and the seventh is a double. The converter kinds in this
    /// list must line up with Write field by field.
    /// </summary>
    public override TaskViewInfo Read(BigEndianStream stream) {
        return new TaskViewInfo(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterDouble.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Has eight terms, one per field, using the same converter for each field as Write does.
    /// </summary>
    public override int AllocationSize(TaskViewInfo value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Id) +
            FfiConverterString.INSTANCE.AllocationSize(value.WorkspaceId) +
            FfiConverterString.INSTANCE.AllocationSize(value.OwnerId) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Shared) +
            FfiConverterString.INSTANCE.AllocationSize(value.Name) +
            FfiConverterString.INSTANCE.AllocationSize(value.QueryJson) +
            FfiConverterDouble.INSTANCE.AllocationSize(value.Position) +
            FfiConverterString.INSTANCE.AllocationSize(value.CreatedAt);
    }

    /// <summary>
    /// QueryJson and CreatedAt are passed through as plain strings. This converter does not parse
    /// or check their contents.
    /// </summary>
    public override void Write(TaskViewInfo value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.WorkspaceId, stream);
            FfiConverterString.INSTANCE.Write(value.OwnerId, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Shared, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterString.INSTANCE.Write(value.QueryJson, stream);
            FfiConverterDouble.INSTANCE.Write(value.Position, stream);
            FfiConverterString.INSTANCE.Write(value.CreatedAt, stream);
    }
}



/// <summary>
/// Place is the only nested record in this file. Null is allowed, and it is carried by the optional
/// TaskPlace converter.
/// </summary>
public record TaskWas(
    string TaskId, 
    string PatchJson, 
    TaskPlace? Place
) {
    
}

/// <summary>
/// Encodes TaskWas as two strings followed by an optional TaskPlace.
/// </summary>
class FfiConverterTypeTaskWas: FfiConverterRustBuffer<TaskWas> {
    public static FfiConverterTypeTaskWas INSTANCE = new FfiConverterTypeTaskWas();

    
    /// <summary>
    /// The TaskPlace layout comes from its own converter, which is reached through the optional
    /// wrapper.
    /// </summary>
    public override TaskWas Read(BigEndianStream stream) {
        return new TaskWas(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalTypeTaskPlace.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The size of Place depends on whether it is null, and the optional converter accounts for
    /// that.
    /// </summary>
    public override int AllocationSize(TaskWas value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.TaskId) +
            FfiConverterString.INSTANCE.AllocationSize(value.PatchJson) +
            FfiConverterOptionalTypeTaskPlace.INSTANCE.AllocationSize(value.Place);
    }

    /// <summary>
    /// The write order must stay TaskId, PatchJson, Place so that Read reconstructs the same value.
    /// </summary>
    public override void Write(TaskWas value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.TaskId, stream);
            FfiConverterString.INSTANCE.Write(value.PatchJson, stream);
            FfiConverterOptionalTypeTaskPlace.INSTANCE.Write(value.Place, stream);
    }
}



/// <summary>
/// Icon and TemplateId are nullable, and TaskIds is a string array. Each of these uses a different
/// converter in the layout.
/// </summary>
public record TemplateContent(
    string Title, 
    string? Icon, 
    string Kind, 
    string ContentJson, 
    string[] TaskIds, 
    string? TemplateId
) {
    
}

/// <summary>
/// Encodes TemplateContent as six fields: string, optional string, string, string, string sequence,
/// optional string.
/// </summary>
class FfiConverterTypeTemplateContent: FfiConverterRustBuffer<TemplateContent> {
    public static FfiConverterTypeTemplateContent INSTANCE = new FfiConverterTypeTemplateContent();

    
    /// <summary>
    /// The two optional reads sit at the second and sixth positions. Moving either one would
    /// misread every field that follows.
    /// </summary>
    public override TemplateContent Read(BigEndianStream stream) {
        return new TemplateContent(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Adds the six field sizes with the same converter kinds that Write uses.
    /// </summary>
    public override int AllocationSize(TemplateContent value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.Title) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.Icon) +
            FfiConverterString.INSTANCE.AllocationSize(value.Kind) +
            FfiConverterString.INSTANCE.AllocationSize(value.ContentJson) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.TaskIds) +
            FfiConverterOptionalString.INSTANCE.AllocationSize(value.TemplateId);
    }

    /// <summary>
    /// Writes in record order, which is the same order Read consumes.
    /// </summary>
    public override void Write(TemplateContent value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Icon, stream);
            FfiConverterString.INSTANCE.Write(value.Kind, stream);
            FfiConverterString.INSTANCE.Write(value.ContentJson, stream);
            FfiConverterSequenceString.INSTANCE.Write(value.TaskIds, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.TemplateId, stream);
    }
}
