/*
 * Converts the LiveEnd enum and the LiveStatus record variants to and from a BigEndianStream. Each
 * value starts with a 4-byte integer tag that names its case, followed by that case's fields, each
 * handled by the matching integer, optional or string converter. AllocationSize reports the byte
 * count that Write emits for the same value. Read must take the fields in the same order Write
 * puts them out. An unknown tag or an unlisted value raises InternalException instead of falling
 * back to a default.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Net.Http;
using System.Net.WebSockets;
using System.Security.Cryptography;
using Microsoft.Win32;
namespace Jalrivio.Native {
    class FfiConverterTypeLiveEnd: FfiConverterRustBuffer<LiveEnd> {
        public static FfiConverterTypeLiveEnd INSTANCE = new FfiConverterTypeLiveEnd();

        /// <summary>
        /// Reads one 4-byte tag. 1, 2 and 3 map to Closed, NoAccess and SignedOut, and any other
        /// value, 0 included, throws.
        /// </summary>
        public override LiveEnd Read(BigEndianStream stream) {
            var value = stream.ReadInt();
            switch(value) {
                case 1:
                    return LiveEnd.Closed;
                case 2:
                    return LiveEnd.NoAccess;
                case 3:
                    return LiveEnd.SignedOut;
                default:
                    throw new InternalException(string.Format("invalid enum value '{0}' in FfiConverterTypeLiveEnd.Read()", value));
            }
        }

        /// <summary>
        /// A LiveEnd is encoded as its tag alone, so the size is the same for every value.
        /// </summary>
        public override int AllocationSize(LiveEnd value) {
            return 4;
        }
 
        /// <summary>
        /// The tag numbers here must match the ones Read accepts. An integer cast to LiveEnd that
        /// is none of the three named cases reaches default and throws.
        /// </summary>
        public override void Write(LiveEnd value, BigEndianStream stream) {
            switch(value) {
                case LiveEnd.Closed:
                    stream.WriteInt(1);
                    break;
                case LiveEnd.NoAccess:
                    stream.WriteInt(2);
                    break;
                case LiveEnd.SignedOut:
                    stream.WriteInt(3);
                    break;
                default:
                    throw new InternalException(string.Format("invalid enum value '{0}' in FfiConverterTypeLiveEnd.Write()", value));
            }
        }
    }
    /// <summary>
    /// Base record for the status variants nested inside it. The converter below gives each one a
    /// wire tag, from 1 for Connecting to 5 for Ended.
    /// </summary>
    public record LiveStatus {
        public record Connecting(UInt32 Attempt): LiveStatus {
        }
        public record Connected(): LiveStatus {
        }
        public record Synced(): LiveStatus {
        }
        /// <summary>
        /// Code is nullable, so it goes through the optional UInt16 converter rather than the plain
        /// one.
        /// </summary>
        public record Reconnecting(UInt32 Attempt, UInt64 InMs, UInt16? Code, string Reason): LiveStatus {
        }
        public record Ended(LiveEnd Reason, string Message): LiveStatus {
        }
    }
    class FfiConverterTypeLiveStatus : FfiConverterRustBuffer<LiveStatus> {
        public static FfiConverterRustBuffer<LiveStatus> INSTANCE = new FfiConverterTypeLiveStatus();

        /// <summary>
        /// The tag decides how many fields follow. Connected and Synced carry none, Connecting
        /// carries one, Ended two and Reconnecting four. C# evaluates constructor arguments left to
        /// right, which keeps these reads in wire order.
        /// </summary>
        public override LiveStatus Read(BigEndianStream stream) {
            var value = stream.ReadInt();
            switch(value) {
                case 1:
                    return new LiveStatus.Connecting(
                        FfiConverterUInt32.INSTANCE.Read(stream)
                        );
                case 2:
                    return new LiveStatus.Connected(
                        );
                case 3:
                    return new LiveStatus.Synced(
                        );
                case 4:
                    return new LiveStatus.Reconnecting(
                        FfiConverterUInt32.INSTANCE.Read(stream),
                        FfiConverterUInt64.INSTANCE.Read(stream),
                        FfiConverterOptionalUInt16.INSTANCE.Read(stream),
                        FfiConverterString.INSTANCE.Read(stream)
                        );
                case 5:
                    return new LiveStatus.Ended(
                        FfiConverterTypeLiveEnd.INSTANCE.Read(stream),
                        FfiConverterString.INSTANCE.Read(stream)
                        );
                default:
                    throw new InternalException(string.Format("invalid enum value '{0}' in FfiConverterTypeLiveStatus.Read()", value));
            }
        }

        /// <summary>
        /// Each case adds the 4-byte tag to the sizes of its fields. For example, Connected is just
        /// 4, and Ended is 4 plus 4 for its LiveEnd tag plus whatever the string converter reports
        /// for Message.
        /// </summary>
        public override int AllocationSize(LiveStatus value) {
            switch(value) {
                case LiveStatus.Connecting variant_value:
                    return 4
                        + FfiConverterUInt32.INSTANCE.AllocationSize(variant_value.Attempt);
                case LiveStatus.Connected variant_value:
                    return 4;
                case LiveStatus.Synced variant_value:
                    return 4;
                case LiveStatus.Reconnecting variant_value:
                    return 4
                        + FfiConverterUInt32.INSTANCE.AllocationSize(variant_value.Attempt)
                        + FfiConverterUInt64.INSTANCE.AllocationSize(variant_value.InMs)
                        + FfiConverterOptionalUInt16.INSTANCE.AllocationSize(variant_value.Code)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Reason);
                case LiveStatus.Ended variant_value:
                    return 4
                        + FfiConverterTypeLiveEnd.INSTANCE.AllocationSize(variant_value.Reason)
                        + FfiConverterString.INSTANCE.AllocationSize(variant_value.Message);
                // Also reached when value is null, because type patterns never match null.
                default:
                    throw new InternalException(string.Format("invalid enum value '{0}' in FfiConverterTypeLiveStatus.AllocationSize()", value));
                
            }
        }
 
        /// <summary>
        /// The field order for each variant must mirror Read exactly. Swapping two writes here
        /// without changing Read would misalign every field that follows.
        /// </summary>
        public override void Write(LiveStatus value, BigEndianStream stream) {
            switch(value) {
                case LiveStatus.Connecting variant_value:
                    stream.WriteInt(1);
                    FfiConverterUInt32.INSTANCE.Write(variant_value.Attempt, stream);
                    break;
                case LiveStatus.Connected variant_value:
                    stream.WriteInt(2);
                    break;
                case LiveStatus.Synced variant_value:
                    stream.WriteInt(3);
                    break;
                case LiveStatus.Reconnecting variant_value:
                    stream.WriteInt(4);
                    FfiConverterUInt32.INSTANCE.Write(variant_value.Attempt, stream);
                    FfiConverterUInt64.INSTANCE.Write(variant_value.InMs, stream);
                    FfiConverterOptionalUInt16.INSTANCE.Write(variant_value.Code, stream);
                    FfiConverterString.INSTANCE.Write(variant_value.Reason, stream);
                    break;
                case LiveStatus.Ended variant_value:
                    stream.WriteInt(5);
                    FfiConverterTypeLiveEnd.INSTANCE.Write(variant_value.Reason, stream);
                    FfiConverterString.INSTANCE.Write(variant_value.Message, stream);
                    break;
                // As in AllocationSize, null and any unlisted LiveStatus subtype end up here.
                // Nothing is written for them before the exception.
                default:
                    throw new InternalException(string.Format("invalid enum value '{0}' in FfiConverterTypeLiveStatus.Write()", value));
            }
        }
    }
}
