/*
 * Converts six record types to and from a big-endian byte stream, with one converter class per
 * record. Each converter has three members that must agree: AllocationSize adds up the per-field
 * sizes, Write emits the fields one after another, and Read passes the fields straight into the
 * record's positional constructor. All three must therefore visit the fields in the same order.
 * Nested values such as users, member arrays and team arrays are handed to their own converters,
 * and every converter is reached through its static INSTANCE field.
 */
#pragma warning disable 169, 1998, 603, 649, 8625
namespace Jalrivio.Native;

using System.Buffers;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
#nullable enable
internal class FfiConverterTypeSection: FfiConverterRustBuffer<Section> {
    /// <summary>
    /// Constructor arguments are positional, so the read order here fixes the mapping Id,
    /// NotebookId, ParentId, Name, Color, Position, matching Write. Swapping the Name and Color
    /// lines in Write alone would raise no error, because both are strings; the two values would
    /// just come back swapped.
    /// </summary>
    public override Section Read(BigEndianStream stream) {
        return new Section(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterDouble.INSTANCE.Read(stream)
        );
    }
    /// <summary>
    /// The total is the sum of the six field sizes from the same converters Write uses, so it has
    /// to name the same fields as Write or it will not match the byte count Write emits.
    /// </summary>
    public override int AllocationSize(Section value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Id) +
                FfiConverterString.INSTANCE.AllocationSize(value.NotebookId) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.ParentId) +
                FfiConverterString.INSTANCE.AllocationSize(value.Name) +
                FfiConverterString.INSTANCE.AllocationSize(value.Color) +
                FfiConverterDouble.INSTANCE.AllocationSize(value.Position);
    }

    /// <summary>
    /// ParentId goes through the optional-string converter so that a null parent can be written,
    /// while the other four strings use the plain string converter.
    /// </summary>
    public override void Write(Section value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.NotebookId, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.ParentId, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterString.INSTANCE.Write(value.Color, stream);
            FfiConverterDouble.INSTANCE.Write(value.Position, stream);
    }
    /// <summary>
    /// The class holds no state besides this field, so one shared instance serves every call.
    /// </summary>
    public static FfiConverterTypeSection INSTANCE = new FfiConverterTypeSection();
}



/// <summary>
/// The parameter order of this positional record is the order its converter reads and writes, so
/// reordering it means changing Read, Write and AllocationSize together.
/// </summary>
public record SectionDefaultTemplate (
    string SectionId, 
    string? DefaultTemplateId, 
    bool NoDefaultTemplate
   ) {
}

internal class FfiConverterTypeSectionDefaultTemplate: FfiConverterRustBuffer<SectionDefaultTemplate> {
    /// <summary>
    /// Reads SectionId, then the nullable DefaultTemplateId, then the NoDefaultTemplate flag, in
    /// the same order Write emits them.
    /// </summary>
    public override SectionDefaultTemplate Read(BigEndianStream stream) {
        return new SectionDefaultTemplate(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream)
        );
    }
    public override int AllocationSize(SectionDefaultTemplate value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.SectionId) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.DefaultTemplateId) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.NoDefaultTemplate);
    }

    public override void Write(SectionDefaultTemplate value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.SectionId, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.DefaultTemplateId, stream);
            FfiConverterBoolean.INSTANCE.Write(value.NoDefaultTemplate, stream);
    }
    public static FfiConverterTypeSectionDefaultTemplate INSTANCE = new FfiConverterTypeSectionDefaultTemplate();
}



/// <summary>
/// Carries the same NotebookId, ParentId and Position fields that the Section converter handles, in
/// the same relative order and through the same field converters.
/// </summary>
public record SectionPlace (
    string NotebookId, 
    string? ParentId, 
    double Position
   ) {
}

internal class FfiConverterTypeSectionPlace: FfiConverterRustBuffer<SectionPlace> {
    public override SectionPlace Read(BigEndianStream stream) {
        return new SectionPlace(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterDouble.INSTANCE.Read(stream)
        );
    }
    public override int AllocationSize(SectionPlace value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.NotebookId) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.ParentId) +
                FfiConverterDouble.INSTANCE.AllocationSize(value.Position);
    }

    public override void Write(SectionPlace value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.NotebookId, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.ParentId, stream);
            FfiConverterDouble.INSTANCE.Write(value.Position, stream);
    }
    public static FfiConverterTypeSectionPlace INSTANCE = new FfiConverterTypeSectionPlace();
}



public record ShareCandidates (
    string WorkspaceId, 
    string WorkspaceName, 
    WorkspaceMember[] People, 
    TaskTeam[] Teams
   ) {
}

internal class FfiConverterTypeShareCandidates: FfiConverterRustBuffer<ShareCandidates> {
    /// <summary>
    /// People and Teams are read through the sequence converters for WorkspaceMember and TaskTeam,
    /// and the constructor receives whatever arrays those return.
    /// </summary>
    public override ShareCandidates Read(BigEndianStream stream) {
        return new ShareCandidates(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterSequenceTypeWorkspaceMember.INSTANCE.Read(stream),
            FfiConverterSequenceTypeTaskTeam.INSTANCE.Read(stream)
        );
    }
    /// <summary>
    /// The sizes of the two array fields come from the sequence converters, so the total grows with
    /// the number of people and teams on top of the two string sizes.
    /// </summary>
    public override int AllocationSize(ShareCandidates value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.WorkspaceId) +
                FfiConverterString.INSTANCE.AllocationSize(value.WorkspaceName) +
                FfiConverterSequenceTypeWorkspaceMember.INSTANCE.AllocationSize(value.People) +
                FfiConverterSequenceTypeTaskTeam.INSTANCE.AllocationSize(value.Teams);
    }

    public override void Write(ShareCandidates value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.WorkspaceId, stream);
            FfiConverterString.INSTANCE.Write(value.WorkspaceName, stream);
            FfiConverterSequenceTypeWorkspaceMember.INSTANCE.Write(value.People, stream);
            FfiConverterSequenceTypeTaskTeam.INSTANCE.Write(value.Teams, stream);
    }
    public static FfiConverterTypeShareCandidates INSTANCE = new FfiConverterTypeShareCandidates();
}



/// <summary>
/// Nine positional fields, of which Icon and SharedByName are the nullable ones; the converter
/// below follows this order exactly.
/// </summary>
public record SharedPageEntry (
    string Id, 
    string Title, 
    string? Icon, 
    string WorkspaceId, 
    string WorkspaceName, 
    bool Member, 
    bool CanEdit, 
    string? SharedByName, 
    string SharedAt
   ) {
}

internal class FfiConverterTypeSharedPageEntry: FfiConverterRustBuffer<SharedPageEntry> {
    /// <summary>
    /// Member and CanEdit are two booleans read back to back, so their order must match Write.
    /// Swapping those two Write lines would silently swap the flags on read, for example turning a
    /// member who cannot edit into a non-member who can.
    /// </summary>
    public override SharedPageEntry Read(BigEndianStream stream) {
        return new SharedPageEntry(
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterBoolean.INSTANCE.Read(stream),
            FfiConverterOptionalString.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }
    public override int AllocationSize(SharedPageEntry value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Id) +
                FfiConverterString.INSTANCE.AllocationSize(value.Title) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.Icon) +
                FfiConverterString.INSTANCE.AllocationSize(value.WorkspaceId) +
                FfiConverterString.INSTANCE.AllocationSize(value.WorkspaceName) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Member) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.CanEdit) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.SharedByName) +
                FfiConverterString.INSTANCE.AllocationSize(value.SharedAt);
    }

    /// <summary>
    /// Icon and SharedByName go through the optional-string converter, which keeps a null icon or
    /// sharer name writable; SharedAt is written as a plain string.
    /// </summary>
    public override void Write(SharedPageEntry value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Icon, stream);
            FfiConverterString.INSTANCE.Write(value.WorkspaceId, stream);
            FfiConverterString.INSTANCE.Write(value.WorkspaceName, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Member, stream);
            FfiConverterBoolean.INSTANCE.Write(value.CanEdit, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.SharedByName, stream);
            FfiConverterString.INSTANCE.Write(value.SharedAt, stream);
    }
    public static FfiConverterTypeSharedPageEntry INSTANCE = new FfiConverterTypeSharedPageEntry();
}



public record SignedIn (
    User User, 
    string RefreshToken
   ) {
}

internal class FfiConverterTypeSignedIn: FfiConverterRustBuffer<SignedIn> {
    /// <summary>
    /// The User is read first by its own converter, and the RefreshToken string is read from
    /// wherever that converter leaves the stream, so Write must emit the User before the token.
    /// </summary>
    public override SignedIn Read(BigEndianStream stream) {
        return new SignedIn(
            FfiConverterTypeUser.INSTANCE.Read(stream),
            FfiConverterString.INSTANCE.Read(stream)
        );
    }
    /// <summary>
    /// The User converter supplies the size of the nested user, and the token's string size is
    /// added to it.
    /// </summary>
    public override int AllocationSize(SignedIn value) {
            return 
                FfiConverterTypeUser.INSTANCE.AllocationSize(value.User) +
                FfiConverterString.INSTANCE.AllocationSize(value.RefreshToken);
    }

    public override void Write(SignedIn value, BigEndianStream stream) {
            FfiConverterTypeUser.INSTANCE.Write(value.User, stream);
            FfiConverterString.INSTANCE.Write(value.RefreshToken, stream);
    }
    public static FfiConverterTypeSignedIn INSTANCE = new FfiConverterTypeSignedIn();
}

#pragma warning restore 169
