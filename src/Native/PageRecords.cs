/*
 * Converts page records to and from a big-endian byte stream, with one converter class per record
 * type. Each converter has three methods that must agree on field order. Read rebuilds a record by
 * reading its fields one after another. AllocationSize adds up the size of each field. Write emits
 * the fields in the same order that Read consumes them. Field values are handled by shared
 * per-type converters (string, optional string, double, boolean, snippet sequence), each reached
 * through a static INSTANCE. Nested types therefore compose by delegation rather than by custom
 * byte handling.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using Microsoft.Win32.SafeHandles;
using System.Runtime.CompilerServices;
using UniffiHandle = System.UInt64;

#pragma warning disable 8019
namespace Jalrivio.Native {
    /// <summary>
    /// Serializes PageMeta as seven fields in this order: Id, SectionId, Title, Icon, Position,
    /// UpdatedAt, Locked.
    /// </summary>
    internal class FfiConverterTypePageMeta: FfiConverterRustBuffer<PageMeta>
    {
        public override PageMeta Read(BigEndianStream stream)
        {
            // Arguments are passed by position, so the reads must follow the record's parameter
            // order exactly. The first three fields are all strings, so swapping two of those
            // reads would still compile but would put values into the wrong properties.
            return new PageMeta(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterDouble.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream)
                );
        }

        public override int AllocationSize(PageMeta value)
        {
            // The total is the sum of the sizes of the same seven fields that Write emits. Adding
            // a field to Write without adding it here would make the computed size smaller than
            // the bytes actually written.
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Id) +
                FfiConverterString.INSTANCE.AllocationSize(value.SectionId) +
                FfiConverterString.INSTANCE.AllocationSize(value.Title) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.Icon) +
                FfiConverterDouble.INSTANCE.AllocationSize(value.Position) +
                FfiConverterString.INSTANCE.AllocationSize(value.UpdatedAt) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Locked);
        }

        public override void Write(PageMeta value, BigEndianStream stream)
        {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.SectionId, stream);
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            // Icon may be null, so it goes through the optional-string converter rather than the
            // plain string one, in all three methods.
            FfiConverterOptionalString.INSTANCE.Write(value.Icon, stream);
            FfiConverterDouble.INSTANCE.Write(value.Position, stream);
            FfiConverterString.INSTANCE.Write(value.UpdatedAt, stream);
            // Locked is written last, matching its final position in Read.
            FfiConverterBoolean.INSTANCE.Write(value.Locked, stream);
        }

        /// <summary>
        /// One shared converter instance. The class keeps no per-call state, so callers and other
        /// converters can reuse it.
        /// </summary>
        public static FfiConverterTypePageMeta INSTANCE = new FfiConverterTypePageMeta();
    }
    
    /*
     * A page pointer: parent section + position.
     */
    public record PagePlace (
        string SectionId, 
        double Position
        );
    
    /// <summary>
    /// Encodes PagePlace as a string followed by a double: SectionId, then Position.
    /// </summary>
    internal class FfiConverterTypePagePlace: FfiConverterRustBuffer<PagePlace>
    {
        public override PagePlace Read(BigEndianStream stream)
        {
            // SectionId is read first and Position second, mirroring Write below. Reversing them
            // would read string bytes as a double.
            return new PagePlace(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterDouble.INSTANCE.Read(stream)
                );
        }

        public override int AllocationSize(PagePlace value)
        {
            // The size is the string's size plus the double's size, the two values Write emits.
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.SectionId) +
                FfiConverterDouble.INSTANCE.AllocationSize(value.Position);
        }

        public override void Write(PagePlace value, BigEndianStream stream)
        {
            FfiConverterString.INSTANCE.Write(value.SectionId, stream);
            FfiConverterDouble.INSTANCE.Write(value.Position, stream);
        }

        /// <summary>
        /// Shared instance for nesting PagePlace inside other converters.
        /// </summary>
        public static FfiConverterTypePagePlace INSTANCE = new FfiConverterTypePagePlace();
    }
    
    /*
     * A page-level search hit: one page, carrying a metadata path and a
     * snippet.
     */
    public record PageSearchHit (
        string PageId, 
        string Title, 
        string? Icon, 
        SnippetRun[] Snippet, 
        string NotebookName, 
        string SectionName, 
        string Path
        );
    
    /// <summary>
    /// Encodes PageSearchHit in this order: PageId, Title, optional Icon, the Snippet sequence, and
    /// then the three strings NotebookName, SectionName and Path.
    /// </summary>
    internal class FfiConverterTypePageSearchHit: FfiConverterRustBuffer<PageSearchHit>
    {
        public override PageSearchHit Read(BigEndianStream stream)
        {
            // The snippet array is handled entirely by the sequence converter. The three trailing
            // strings start wherever that converter stops reading, so they depend on it consuming
            // exactly the bytes that its Write produced.
            return new PageSearchHit(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterSequenceTypeSnippetRun.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
                );
        }

        public override int AllocationSize(PageSearchHit value)
        {
            // Snippet's share of the size comes from the sequence converter, so it grows with the
            // number and content of the snippet runs.
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.PageId) +
                FfiConverterString.INSTANCE.AllocationSize(value.Title) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.Icon) +
                FfiConverterSequenceTypeSnippetRun.INSTANCE.AllocationSize(value.Snippet) +
                FfiConverterString.INSTANCE.AllocationSize(value.NotebookName) +
                FfiConverterString.INSTANCE.AllocationSize(value.SectionName) +
                FfiConverterString.INSTANCE.AllocationSize(value.Path);
        }

        public override void Write(PageSearchHit value, BigEndianStream stream)
        {
            FfiConverterString.INSTANCE.Write(value.PageId, stream);
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Icon, stream);
            // Written fourth, between Icon and NotebookName, which is the same slot Read uses.
            FfiConverterSequenceTypeSnippetRun.INSTANCE.Write(value.Snippet, stream);
            FfiConverterString.INSTANCE.Write(value.NotebookName, stream);
            FfiConverterString.INSTANCE.Write(value.SectionName, stream);
            FfiConverterString.INSTANCE.Write(value.Path, stream);
        }

        public static FfiConverterTypePageSearchHit INSTANCE = new FfiConverterTypePageSearchHit();
    }
    
    /*
     * Per-page settings: color and rules, as strings.
     */
    public record PageSettings (
        string Color, 
        string Rules
        );
    
    /// <summary>
    /// Encodes PageSettings as two strings: Color, then Rules.
    /// </summary>
    internal class FfiConverterTypePageSettings: FfiConverterRustBuffer<PageSettings>
    {
        public override PageSettings Read(BigEndianStream stream)
        {
            // Both fields are strings, so a swapped read order would compile and silently exchange
            // Color and Rules.
            return new PageSettings(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
                );
        }

        public override int AllocationSize(PageSettings value)
        {
            // Two string sizes, one for each field that Write emits.
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Color) +
                FfiConverterString.INSTANCE.AllocationSize(value.Rules);
        }

        public override void Write(PageSettings value, BigEndianStream stream)
        {
            FfiConverterString.INSTANCE.Write(value.Color, stream);
            FfiConverterString.INSTANCE.Write(value.Rules, stream);
        }

        /// <summary>
        /// Shared instance for PageSettings.
        /// </summary>
        public static FfiConverterTypePageSettings INSTANCE = new FfiConverterTypePageSettings();
    }
    
    /*
     * One member row for page sharing: the user plus their edit and
     * membership flags.
     */
    public record PageShareEntry (
        string UserId, 
        string Name, 
        string Email, 
        string Color, 
        bool CanEdit, 
        bool Member
        );
    
    /// <summary>
    /// Encodes PageShareEntry as four strings (UserId, Name, Email, Color) followed by two booleans
    /// (CanEdit, Member).
    /// </summary>
    internal class FfiConverterTypePageShareEntry: FfiConverterRustBuffer<PageShareEntry>
    {
        public override PageShareEntry Read(BigEndianStream stream)
        {
            // The final two reads are both booleans. Only their position separates CanEdit from
            // Member, so this order must match Write.
            return new PageShareEntry(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream)
                );
        }

        public override int AllocationSize(PageShareEntry value)
        {
            // Four string sizes plus two boolean sizes, covering the same six fields that Write
            // emits.
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.UserId) +
                FfiConverterString.INSTANCE.AllocationSize(value.Name) +
                FfiConverterString.INSTANCE.AllocationSize(value.Email) +
                FfiConverterString.INSTANCE.AllocationSize(value.Color) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.CanEdit) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Member);
        }

        public override void Write(PageShareEntry value, BigEndianStream stream)
        {
            FfiConverterString.INSTANCE.Write(value.UserId, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            FfiConverterString.INSTANCE.Write(value.Email, stream);
            FfiConverterString.INSTANCE.Write(value.Color, stream);
            // CanEdit comes before Member, which Read relies on to assign the two flags correctly.
            FfiConverterBoolean.INSTANCE.Write(value.CanEdit, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Member, stream);
        }

        /// <summary>
        /// Shared instance for PageShareEntry.
        /// </summary>
        public static FfiConverterTypePageShareEntry INSTANCE = new FfiConverterTypePageShareEntry();
    }
    
    /*
     * The composed page share link.
     */
    public record PageShareLink (
        string Url
        );
    
    /// <summary>
    /// Encodes PageShareLink as its single Url string.
    /// </summary>
    internal class FfiConverterTypePageShareLink: FfiConverterRustBuffer<PageShareLink>
    {
        public override PageShareLink Read(BigEndianStream stream)
        {
            // The record has one field, so a read consumes one string and nothing else.
            return new PageShareLink(
                FfiConverterString.INSTANCE.Read(stream)
                );
        }

        public override int AllocationSize(PageShareLink value)
        {
            // The size equals the size of the Url string alone.
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.Url);
        }

        public override void Write(PageShareLink value, BigEndianStream stream)
        {
            FfiConverterString.INSTANCE.Write(value.Url, stream);
        }

        /// <summary>
        /// Shared instance for PageShareLink.
        /// </summary>
        public static FfiConverterTypePageShareLink INSTANCE = new FfiConverterTypePageShareLink();
    }
}
#pragma warning restore 8019
