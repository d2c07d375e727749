/*
 * Defines four immutable records, and for each one a converter that writes it to a stream of
 * encoded fields and reads it back. Each converter extends a shared generic base. It builds its
 * result from field-level converters for strings, optional strings, booleans, optional booleans,
 * unsigned 32-bit integers and doubles, which it reaches through their static INSTANCE fields.
 * Within one converter, Read, AllocationSize and Write must name the same fields in the same
 * order, because nothing in the stream labels a field. AllocationSize sums the sizes that the
 * field converters report for exactly the fields Write emits.
 */
using System;
using System.Runtime.CompilerServices;
using System.Buffers.Binary;
using System.Diagnostics.CodeAnalysis;
#pragma warning disable 8019
using Microsoft.Win32.SafeHandles;

namespace Jalrivio.Native {
    /// <summary>
    /// Every property is nullable, so a change can carry any subset of the five settings. Records
    /// compare by value, so two changes with equal fields are equal.
    /// </summary>
    public record NotificationSettingsChange(string? @TimeZone, bool? @EmailEnabled, string? @DefaultReminderTime, bool? @DigestEnabled, string? @DigestTime): System.IEquatable<NotificationSettingsChange> {
    }

    /// <summary>
    /// Fields go in the order TimeZone, EmailEnabled, DefaultReminderTime, DigestEnabled,
    /// DigestTime. Reordering a line in one method but not the other two would shift every later
    /// field on decode.
    /// </summary>
    class FfiConverterTypeNotificationSettingsChange: FfiConverterRustBuffer<NotificationSettingsChange> {
        /// <summary>
        /// The class holds no instance fields, so this one shared object serves every caller, as
        /// the field converters used below are shared.
        /// </summary>
        public static FfiConverterTypeNotificationSettingsChange INSTANCE = new FfiConverterTypeNotificationSettingsChange();

        /// <summary>
        /// Arguments are evaluated left to right, so each Read call consumes the next field in the
        /// stream. The constructor's parameter order must therefore match the order used in Write.
        /// </summary>
        public override NotificationSettingsChange Read(BigEndianStream stream) {
            return new NotificationSettingsChange(
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterOptionalBoolean.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterOptionalBoolean.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// A change here must track the same field list as Write, or the reported size would differ
        /// from what is actually written.
        /// </summary>
        public override int AllocationSize(NotificationSettingsChange value) {
            return 
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.@TimeZone) +
                FfiConverterOptionalBoolean.INSTANCE.AllocationSize(value.@EmailEnabled) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.@DefaultReminderTime) +
                FfiConverterOptionalBoolean.INSTANCE.AllocationSize(value.@DigestEnabled) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.@DigestTime);
        }

        public override void Write(NotificationSettingsChange value, BigEndianStream stream) {
            FfiConverterOptionalString.INSTANCE.Write(value.@TimeZone, stream);
            FfiConverterOptionalBoolean.INSTANCE.Write(value.@EmailEnabled, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.@DefaultReminderTime, stream);
            FfiConverterOptionalBoolean.INSTANCE.Write(value.@DigestEnabled, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.@DigestTime, stream);
        }
    }





    /// <summary>
    /// Only CreatedByName may be null. The other five strings go through the non-optional string
    /// converter.
    /// </summary>
    public record OtherNotebook(string @Id, string @WorkspaceId, string @Name, string @Color, string @CreatedBy, string? @CreatedByName): System.IEquatable<OtherNotebook> {
    }

    /// <summary>
    /// Same pattern: five required strings followed by one optional string, in identical order in
    /// all three methods.
    /// </summary>
    class FfiConverterTypeOtherNotebook: FfiConverterRustBuffer<OtherNotebook> {
        public static FfiConverterTypeOtherNotebook INSTANCE = new FfiConverterTypeOtherNotebook();

        public override OtherNotebook Read(BigEndianStream stream) {
            return new OtherNotebook(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(OtherNotebook value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.@Id) +
                FfiConverterString.INSTANCE.AllocationSize(value.@WorkspaceId) +
                FfiConverterString.INSTANCE.AllocationSize(value.@Name) +
                FfiConverterString.INSTANCE.AllocationSize(value.@Color) +
                FfiConverterString.INSTANCE.AllocationSize(value.@CreatedBy) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.@CreatedByName);
        }

        public override void Write(OtherNotebook value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.@Id, stream);
            FfiConverterString.INSTANCE.Write(value.@WorkspaceId, stream);
            FfiConverterString.INSTANCE.Write(value.@Name, stream);
            FfiConverterString.INSTANCE.Write(value.@Color, stream);
            FfiConverterString.INSTANCE.Write(value.@CreatedBy, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.@CreatedByName, stream);
        }
    }





    /// <summary>
    /// Level and Offset are unsigned, so negative values cannot be represented. Both go through the
    /// 32-bit unsigned converter.
    /// </summary>
    public record OutlineItem(string @BoxId, uint @Level, string @Text, uint @Offset): System.IEquatable<OutlineItem> {
    }

    class FfiConverterTypeOutlineItem: FfiConverterRustBuffer<OutlineItem> {
        public static FfiConverterTypeOutlineItem INSTANCE = new FfiConverterTypeOutlineItem();

        /// <summary>
        /// Reads string, uint, string, uint in that order, matching Write. Swapping BoxId and Text
        /// in only one method would still decode without error, but with the two values exchanged.
        /// </summary>
        public override OutlineItem Read(BigEndianStream stream) {
            return new OutlineItem(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(OutlineItem value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.@BoxId) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.@Level) +
                FfiConverterString.INSTANCE.AllocationSize(value.@Text) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.@Offset);
        }

        public override void Write(OutlineItem value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.@BoxId, stream);
            FfiConverterUInt32.INSTANCE.Write(value.@Level, stream);
            FfiConverterString.INSTANCE.Write(value.@Text, stream);
            FfiConverterUInt32.INSTANCE.Write(value.@Offset, stream);
        }
    }





    /// <summary>
    /// Holds four double fields X, Y, W and Z plus a required bool. None are optional, so there is
    /// no null case to encode.
    /// </summary>
    public record PageBox(string @Id, double @X, double @Y, double @W, double @Z, bool @Wide): System.IEquatable<PageBox> {
    }

    class FfiConverterTypePageBox: FfiConverterRustBuffer<PageBox> {
        public static FfiConverterTypePageBox INSTANCE = new FfiConverterTypePageBox();

        /// <summary>
        /// The four doubles are positional: the second through fifth values read become X, Y, W and
        /// Z. Same-typed fields swapped in Write would decode without error into the wrong
        /// properties.
        /// </summary>
        public override PageBox Read(BigEndianStream stream) {
            return new PageBox(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterDouble.INSTANCE.Read(stream),
                FfiConverterDouble.INSTANCE.Read(stream),
                FfiConverterDouble.INSTANCE.Read(stream),
                FfiConverterDouble.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// With no optional fields, the only variable-length part of the sum is the Id string.
        /// </summary>
        public override int AllocationSize(PageBox value) {
            return 
                FfiConverterString.INSTANCE.AllocationSize(value.@Id) +
                FfiConverterDouble.INSTANCE.AllocationSize(value.@X) +
                FfiConverterDouble.INSTANCE.AllocationSize(value.@Y) +
                FfiConverterDouble.INSTANCE.AllocationSize(value.@W) +
                FfiConverterDouble.INSTANCE.AllocationSize(value.@Z) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.@Wide);
        }

        /// <summary>
        /// The bool is written last, so Read must take it last to keep the stream aligned.
        /// </summary>
        public override void Write(PageBox value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.@Id, stream);
            FfiConverterDouble.INSTANCE.Write(value.@X, stream);
            FfiConverterDouble.INSTANCE.Write(value.@Y, stream);
            FfiConverterDouble.INSTANCE.Write(value.@W, stream);
            FfiConverterDouble.INSTANCE.Write(value.@Z, stream);
            FfiConverterBoolean.INSTANCE.Write(value.@Wide, stream);
        }
    }




}
