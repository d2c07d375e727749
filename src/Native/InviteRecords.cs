/*
 * Defines five immutable records that cross the native boundary, each paired with a converter that
 * reads it from or writes it to a big-endian stream. Every converter's Read, AllocationSize and
 * Write visit the record's fields in one shared order, handing each field to the converter for its
 * type. Nullable fields go through the optional converters, as InviteInfo does with InvitedPage.
 * AllocationSize reports the byte count Write will produce, so a buffer can be sized before
 * writing. Each converter is reached through its static INSTANCE field.
 */
#pragma warning disable 105

#nullable enable

using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Numerics;
using System.Security.Cryptography;
using Microsoft.Win32.SafeHandles;

namespace Jalrivio.Native {
    /// <summary>
    /// Bounds may be null. Its bytes are handled by FfiConverterOptionalTypeInkRect rather than by
    /// a converter for plain InkRect values.
    /// </summary>
    public record InkStrokeSummary (
        string Id,
        bool Readable,
        byte Tool,
        uint Color,
        float Width,
        string Z,
        uint PointCount,
        InkRect? Bounds
    ) {
    }

    /// <summary>
    /// Maps InkStrokeSummary to a RustBuffer byte layout made of its eight fields in declaration
    /// order.
    /// </summary>
    internal class FfiConverterTypeInkStrokeSummary: FfiConverterRustBuffer<InkStrokeSummary> {
        /// <summary>
        /// Shared instance used by callers. The class holds no fields of its own, so this one
        /// object can serve every call.
        /// </summary>
        public static FfiConverterTypeInkStrokeSummary INSTANCE = new FfiConverterTypeInkStrokeSummary();

        /// <summary>
        /// C# evaluates constructor arguments left to right, so the stream is consumed in the
        /// record's positional order: Id, Readable, Tool, Color, Width, Z, PointCount, then Bounds.
        /// Reordering either the arguments or the record's parameters would misread every field
        /// that follows.
        /// </summary>
        public override InkStrokeSummary Read(BigEndianStream stream) {
            return new InkStrokeSummary(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterUInt8.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterFloat.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterOptionalTypeInkRect.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// Adds up each field's size as reported by its own converter. The total therefore follows
        /// the actual contents, such as the lengths of Id and Z, rather than being one fixed
        /// number.
        /// </summary>
        public override int AllocationSize(InkStrokeSummary value) {
            return
                FfiConverterString.INSTANCE.AllocationSize(value.Id) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Readable) +
                FfiConverterUInt8.INSTANCE.AllocationSize(value.Tool) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.Color) +
                FfiConverterFloat.INSTANCE.AllocationSize(value.Width) +
                FfiConverterString.INSTANCE.AllocationSize(value.Z) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.PointCount) +
                FfiConverterOptionalTypeInkRect.INSTANCE.AllocationSize(value.Bounds);
        }

        /// <summary>
        /// Writes in exactly the order Read expects. A new field needs matching lines here, in Read
        /// and in AllocationSize, all at the same position.
        /// </summary>
        public override void Write(InkStrokeSummary value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Readable, stream);
            FfiConverterUInt8.INSTANCE.Write(value.Tool, stream);
            FfiConverterUInt32.INSTANCE.Write(value.Color, stream);
            FfiConverterFloat.INSTANCE.Write(value.Width, stream);
            FfiConverterString.INSTANCE.Write(value.Z, stream);
            FfiConverterUInt32.INSTANCE.Write(value.PointCount, stream);
            FfiConverterOptionalTypeInkRect.INSTANCE.Write(value.Bounds, stream);
        }
    }



    /// <summary>
    /// Holds five strings, then Expired, then Page, which may be null.
    /// </summary>
    public record InviteInfo (
        string WorkspaceId,
        string WorkspaceName,
        string InvitedByName,
        string Email,
        string Role,
        bool Expired,
        InvitedPage? Page
    ) {
    }

    internal class FfiConverterTypeInviteInfo: FfiConverterRustBuffer<InviteInfo> {
        public static FfiConverterTypeInviteInfo INSTANCE = new FfiConverterTypeInviteInfo();

        /// <summary>
        /// Five string reads in a row fill WorkspaceId, WorkspaceName, InvitedByName, Email and
        /// Role purely by position. Swapping two string parameters in the record would still
        /// compile but would put each value in the wrong property.
        /// </summary>
        public override InviteInfo Read(BigEndianStream stream) {
            return new InviteInfo(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterOptionalTypeInvitedPage.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// The five string sizes depend on their contents, so two InviteInfo values can need
        /// different buffer sizes.
        /// </summary>
        public override int AllocationSize(InviteInfo value) {
            return
                FfiConverterString.INSTANCE.AllocationSize(value.WorkspaceId) +
                FfiConverterString.INSTANCE.AllocationSize(value.WorkspaceName) +
                FfiConverterString.INSTANCE.AllocationSize(value.InvitedByName) +
                FfiConverterString.INSTANCE.AllocationSize(value.Email) +
                FfiConverterString.INSTANCE.AllocationSize(value.Role) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Expired) +
                FfiConverterOptionalTypeInvitedPage.INSTANCE.AllocationSize(value.Page);
        }

        public override void Write(InviteInfo value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.WorkspaceId, stream);
            FfiConverterString.INSTANCE.Write(value.WorkspaceName, stream);
            FfiConverterString.INSTANCE.Write(value.InvitedByName, stream);
            FfiConverterString.INSTANCE.Write(value.Email, stream);
            FfiConverterString.INSTANCE.Write(value.Role, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Expired, stream);
            // Page goes last and may be null. The optional converter takes the nullable value
            // directly, so no null check is made here.
            FfiConverterOptionalTypeInvitedPage.INSTANCE.Write(value.Page, stream);
        }
    }



    /// <summary>
    /// InviteUrl is the only nullable field. It goes through the optional string converter, while
    /// Status uses the plain one.
    /// </summary>
    public record InviteResult (
        string Status,
        bool Emailed,
        string? InviteUrl
    ) {
    }

    internal class FfiConverterTypeInviteResult: FfiConverterRustBuffer<InviteResult> {
        public static FfiConverterTypeInviteResult INSTANCE = new FfiConverterTypeInviteResult();

        public override InviteResult Read(BigEndianStream stream) {
            return new InviteResult(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// Mirrors Read's order of Status, Emailed and InviteUrl. The size must match what Write
        /// produces, or a buffer sized from it would not fit the written bytes.
        /// </summary>
        public override int AllocationSize(InviteResult value) {
            return
                FfiConverterString.INSTANCE.AllocationSize(value.Status) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Emailed) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.InviteUrl);
        }

        public override void Write(InviteResult value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Status, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Emailed, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.InviteUrl, stream);
        }
    }



    /// <summary>
    /// Carried inside InviteInfo.Page as well as on its own. A change to its fields alters the byte
    /// layout of InviteInfo too.
    /// </summary>
    public record InvitedPage (
        string Id,
        string Title,
        bool CanEdit
    ) {
    }

    internal class FfiConverterTypeInvitedPage: FfiConverterRustBuffer<InvitedPage> {
        public static FfiConverterTypeInvitedPage INSTANCE = new FfiConverterTypeInvitedPage();

        /// <summary>
        /// Id and Title are both strings read back to back, so their order here must match Write
        /// and the record's parameter order.
        /// </summary>
        public override InvitedPage Read(BigEndianStream stream) {
            return new InvitedPage(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(InvitedPage value) {
            return
                FfiConverterString.INSTANCE.AllocationSize(value.Id) +
                FfiConverterString.INSTANCE.AllocationSize(value.Title) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.CanEdit);
        }

        public override void Write(InvitedPage value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.Title, stream);
            FfiConverterBoolean.INSTANCE.Write(value.CanEdit, stream);
        }
    }



    /// <summary>
    /// Both fields are uint and use the same 32-bit converter. Swapping Gap and Hovered anywhere
    /// would keep the byte layout valid but exchange the two values.
    /// </summary>
    public record LineDropGap (
        uint Gap,
        uint Hovered
    ) {
    }

    internal class FfiConverterTypeLineDropGap: FfiConverterRustBuffer<LineDropGap> {
        public static FfiConverterTypeLineDropGap INSTANCE = new FfiConverterTypeLineDropGap();

        public override LineDropGap Read(BigEndianStream stream) {
            return new LineDropGap(
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(LineDropGap value) {
            return
                FfiConverterUInt32.INSTANCE.AllocationSize(value.Gap) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.Hovered);
        }

        /// <summary>
        /// Gap is written before Hovered, matching Read, so a value written here reads back with
        /// the same Gap and Hovered.
        /// </summary>
        public override void Write(LineDropGap value, BigEndianStream stream) {
            FfiConverterUInt32.INSTANCE.Write(value.Gap, stream);
            FfiConverterUInt32.INSTANCE.Write(value.Hovered, stream);
        }
    }

}
