/*
 * Defines the records that cross the native boundary for uploaded files, users and editor view
 * state, and gives each record an internal converter that moves it to and from a BigEndianStream.
 * Each converter handles the record's fields one after another, in declaration order, by handing
 * each field to the string, integer, boolean, optional or sequence converter for its type.
 * AllocationSize adds up the same per-field sizes, so a buffer can be sized before Write fills it.
 * The stream carries no field names, so Read, Write and AllocationSize in one converter must list
 * the same fields in the same order as the other side.
 */
using System;
using System.Runtime.CompilerServices;
using System.Buffers.Binary;

namespace Jalrivio.Native {
    /// <summary>
    /// File attachment metadata.
    /// </summary>
    public record UploadedFile(
        string Id,
        string Url,
        string Name,
        string Mime,
        ulong Size
    ) {
    }

    /// <summary>
    /// Lays out an UploadedFile as four strings followed by an unsigned 64-bit Size, with nothing
    /// added between the fields.
    /// </summary>
    internal class FfiConverterTypeUploadedFile: FfiConverterRustBuffer<UploadedFile>
    {
        /// <summary>
        /// The converter has no instance fields, so this one shared object can serve every
        /// conversion.
        /// </summary>
        public static FfiConverterTypeUploadedFile INSTANCE = new FfiConverterTypeUploadedFile();

        public override UploadedFile Read(BigEndianStream stream)
        {
            // C# evaluates arguments left to right, so the named arguments are read from the
            // stream in exactly the order listed; the names only label the record parameters.
            return new UploadedFile(
                Id: FfiConverterString.INSTANCE.Read(stream),
                Url: FfiConverterString.INSTANCE.Read(stream),
                Name: FfiConverterString.INSTANCE.Read(stream),
                Mime: FfiConverterString.INSTANCE.Read(stream),
                Size: FfiConverterUInt64.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// Must equal what Write emits, so any field added, removed or reordered here must change
        /// the same way in Read and Write.
        /// </summary>
        public override int AllocationSize(UploadedFile value)
        {
            return
                FfiConverterString.INSTANCE.AllocationSize(value.Id) +
                FfiConverterString.INSTANCE.AllocationSize(value.Url) +
                FfiConverterString.INSTANCE.AllocationSize(value.Name) +
                FfiConverterString.INSTANCE.AllocationSize(value.Mime) +
                FfiConverterUInt64.INSTANCE.AllocationSize(value.Size);
        }

        public override void Write(UploadedFile value, BigEndianStream stream)
        {
            // Id goes first; reordering these writes without matching Read would shift every later
            // field and misread the rest of the record.
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.Url, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterString.INSTANCE.Write(value.Mime, stream);
            // Size is written last with the 64-bit unsigned converter, which matches the ulong
            // field it reads back into.
            FfiConverterUInt64.INSTANCE.Write(value.Size, stream);
        }
    }


    /// <summary>
    /// Public user as returned by the API.
    /// </summary>
    public record User(
        string Id,
        string Email,
        string Name,
        string Color,
        bool EmailVerified
    ) {
    }

    /// <summary>
    /// Lays out a User as four strings followed by the EmailVerified flag.
    /// </summary>
    internal class FfiConverterTypeUser: FfiConverterRustBuffer<User>
    {
        public static FfiConverterTypeUser INSTANCE = new FfiConverterTypeUser();

        public override User Read(BigEndianStream stream)
        {
            // Reads in the same order that Write uses, so the boolean is taken only after all four
            // strings.
            return new User(
                Id: FfiConverterString.INSTANCE.Read(stream),
                Email: FfiConverterString.INSTANCE.Read(stream),
                Name: FfiConverterString.INSTANCE.Read(stream),
                Color: FfiConverterString.INSTANCE.Read(stream),
                EmailVerified: FfiConverterBoolean.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(User value)
        {
            // Four string sizes plus one boolean size, which covers every field of the record.
            return
                FfiConverterString.INSTANCE.AllocationSize(value.Id) +
                FfiConverterString.INSTANCE.AllocationSize(value.Email) +
                FfiConverterString.INSTANCE.AllocationSize(value.Name) +
                FfiConverterString.INSTANCE.AllocationSize(value.Color) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.EmailVerified);
        }

        public override void Write(User value, BigEndianStream stream)
        {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.Email, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterString.INSTANCE.Write(value.Color, stream);
            FfiConverterBoolean.INSTANCE.Write(value.EmailVerified, stream);
        }
    }


    /// <summary>
    /// String-coded cursor context at an offset.
    /// </summary>
    public record ViewActive(
        ViewMark[] Marks,
        string Block,
        byte HeadingLevel,
        string? List,
        bool InQuote,
        bool InCode
    ) {
    }

    /// <summary>
    /// Lays out ViewActive with the ViewMark sequence first; the sequence converter handles that
    /// part's own layout, including the element count.
    /// </summary>
    internal class FfiConverterTypeViewActive: FfiConverterRustBuffer<ViewActive>
    {
        public static FfiConverterTypeViewActive INSTANCE = new FfiConverterTypeViewActive();

        public override ViewActive Read(BigEndianStream stream)
        {
            // Marks comes first and must be read in full before Block, because the sequence
            // converter decides how many bytes it uses.
            return new ViewActive(
                Marks: FfiConverterSequenceTypeViewMark.INSTANCE.Read(stream),
                Block: FfiConverterString.INSTANCE.Read(stream),
                HeadingLevel: FfiConverterUInt8.INSTANCE.Read(stream),
                List: FfiConverterOptionalString.INSTANCE.Read(stream),
                InQuote: FfiConverterBoolean.INSTANCE.Read(stream),
                InCode: FfiConverterBoolean.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(ViewActive value)
        {
            // The Marks term grows with the number of marks, so this total changes from call to
            // call even when the strings stay the same.
            return
                FfiConverterSequenceTypeViewMark.INSTANCE.AllocationSize(value.Marks) +
                FfiConverterString.INSTANCE.AllocationSize(value.Block) +
                FfiConverterUInt8.INSTANCE.AllocationSize(value.HeadingLevel) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.List) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.InQuote) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.InCode);
        }

        public override void Write(ViewActive value, BigEndianStream stream)
        {
            FfiConverterSequenceTypeViewMark.INSTANCE.Write(value.Marks, stream);
            FfiConverterString.INSTANCE.Write(value.Block, stream);
            // HeadingLevel takes a single unsigned byte, so only values from 0 to 255 can be
            // carried.
            FfiConverterUInt8.INSTANCE.Write(value.HeadingLevel, stream);
            // List is the only nullable field, so it goes through the optional string converter
            // rather than the plain string converter.
            FfiConverterOptionalString.INSTANCE.Write(value.List, stream);
            // InQuote comes before InCode; since both are booleans, swapping them would not fail
            // but would exchange the two flags on the other side.
            FfiConverterBoolean.INSTANCE.Write(value.InQuote, stream);
            FfiConverterBoolean.INSTANCE.Write(value.InCode, stream);
        }
    }


    /// <summary>
    /// String-coded representation of a Tiptap atom.
    /// </summary>
    public record ViewAtom(
        uint Offset,
        string Kind,
        string Label,
        string AttrsJson
    ) {
    }

    /// <summary>
    /// Lays out a ViewAtom as a 32-bit unsigned Offset followed by three strings; AttrsJson is
    /// carried as an opaque string and is not parsed here.
    /// </summary>
    internal class FfiConverterTypeViewAtom: FfiConverterRustBuffer<ViewAtom>
    {
        public static FfiConverterTypeViewAtom INSTANCE = new FfiConverterTypeViewAtom();

        public override ViewAtom Read(BigEndianStream stream)
        {
            // Offset is read first, matching the first write in Write.
            return new ViewAtom(
                Offset: FfiConverterUInt32.INSTANCE.Read(stream),
                Kind: FfiConverterString.INSTANCE.Read(stream),
                Label: FfiConverterString.INSTANCE.Read(stream),
                AttrsJson: FfiConverterString.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(ViewAtom value)
        {
            // One fixed-size integer term plus three variable string terms.
            return
                FfiConverterUInt32.INSTANCE.AllocationSize(value.Offset) +
                FfiConverterString.INSTANCE.AllocationSize(value.Kind) +
                FfiConverterString.INSTANCE.AllocationSize(value.Label) +
                FfiConverterString.INSTANCE.AllocationSize(value.AttrsJson);
        }

        public override void Write(ViewAtom value, BigEndianStream stream)
        {
            FfiConverterUInt32.INSTANCE.Write(value.Offset, stream);
            FfiConverterString.INSTANCE.Write(value.Kind, stream);
            FfiConverterString.INSTANCE.Write(value.Label, stream);
            FfiConverterString.INSTANCE.Write(value.AttrsJson, stream);
        }
    }


    /// <summary>
    /// String-coded representation of a transient remote cursor.
    /// </summary>
    public record ViewCursor(
        string UserId,
        uint Anchor,
        uint Head
    ) {
    }

    /// <summary>
    /// Lays out a ViewCursor as the UserId string followed by two 32-bit unsigned positions.
    /// </summary>
    internal class FfiConverterTypeViewCursor: FfiConverterRustBuffer<ViewCursor>
    {
        public static FfiConverterTypeViewCursor INSTANCE = new FfiConverterTypeViewCursor();

        public override ViewCursor Read(BigEndianStream stream)
        {
            return new ViewCursor(
                UserId: FfiConverterString.INSTANCE.Read(stream),
                Anchor: FfiConverterUInt32.INSTANCE.Read(stream),
                Head: FfiConverterUInt32.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(ViewCursor value)
        {
            // One string term plus two UInt32 terms.
            return
                FfiConverterString.INSTANCE.AllocationSize(value.UserId) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.Anchor) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.Head);
        }

        public override void Write(ViewCursor value, BigEndianStream stream)
        {
            FfiConverterString.INSTANCE.Write(value.UserId, stream);
            // Anchor is written before Head; both are uint, so a mismatch in order would go
            // undetected and would exchange the two positions when they are read back.
            FfiConverterUInt32.INSTANCE.Write(value.Anchor, stream);
            FfiConverterUInt32.INSTANCE.Write(value.Head, stream);
        }
    }
}
