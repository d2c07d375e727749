/*
 * Represents text formatting marks as a closed set of record cases and converts them to and from a
 * big-endian byte stream. Each mark is written as a four-byte integer tag from 1 to 10. The cases
 * that carry data then write their payload through the string or optional-string converters. Read,
 * AllocationSize and Write must all use the same tag numbers and payload order, so adding or
 * reordering a case means changing all three together.
 */
using System;

namespace Jalrivio.Native
{
    /// <summary>
    /// The base record is not abstract, so a bare Mark instance can exist. It has no tag, though,
    /// so AllocationSize and Write throw for it. Because these are records, the cases without
    /// fields compare equal to any other instance of the same case.
    /// </summary>
    public record Mark
    {
        public record Bold : Mark;
        public record Italic : Mark;
        public record Underline : Mark;
        public record Strike : Mark;
        public record Code : Mark;
        /// <summary>
        /// Each case from here down carries one string payload, which follows its tag on the
        /// stream. Highlight is the only one whose payload may be null.
        /// </summary>
        public record Link(string Href) : Mark;
        public record TextColor(string Color) : Mark;
        public record Highlight(string? Color) : Mark;
        public record Comment(string ThreadId) : Mark;
        /// <summary>
        /// Unknown is an ordinary case with its own tag, 10. It is separate from the default
        /// branches below, which throw.
        /// </summary>
        public record Unknown(string Name) : Mark;
    }

    class FfiConverterTypeMark : FfiConverterRustBuffer<Mark>
    {
        /// <summary>
        /// The converter keeps no per-call state, so this one shared instance can serve every call.
        /// </summary>
        public static FfiConverterRustBuffer<Mark> INSTANCE = new FfiConverterTypeMark();

        public override Mark Read(BigEndianStream stream)
        {
            // The tag comes first and picks the case. That case's payload is then read from the
            // current stream position. For example, tag 8 reads an optional string, which may
            // yield Highlight(null).
            var value = stream.ReadInt();
            // A tag outside 1 to 10, such as 0 or 11, throws InternalException instead of falling
            // back to some case.
            return value switch
            {
                1 => new Mark.Bold(),
                2 => new Mark.Italic(),
                3 => new Mark.Underline(),
                4 => new Mark.Strike(),
                5 => new Mark.Code(),
                6 => new Mark.Link(
                    Href: FfiConverterString.INSTANCE.Read(stream)
                ),
                7 => new Mark.TextColor(
                    Color: FfiConverterString.INSTANCE.Read(stream)
                ),
                8 => new Mark.Highlight(
                    Color: FfiConverterOptionalString.INSTANCE.Read(stream)
                ),
                9 => new Mark.Comment(
                    ThreadId: FfiConverterString.INSTANCE.Read(stream)
                ),
                10 => new Mark.Unknown(
                    Name: FfiConverterString.INSTANCE.Read(stream)
                ),
                _ => throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeMark.Read()", value)),
            };
        }

        /// <summary>
        /// Must return exactly the number of bytes Write produces for the same value. That is 4 for
        /// the tag plus whatever the string converter reports for the payload, so Bold needs only
        /// 4.
        /// </summary>
        public override int AllocationSize(Mark value)
        {
            switch (value)
            {
                case Mark.Bold:
                    return 4;
                case Mark.Italic:
                    return 4;
                case Mark.Underline:
                    return 4;
                case Mark.Strike:
                    return 4;
                case Mark.Code:
                    return 4;
                case Mark.Link link:
                    return 4
                + FfiConverterString.INSTANCE.AllocationSize(link.Href);
                case Mark.TextColor textColor:
                    return 4
                + FfiConverterString.INSTANCE.AllocationSize(textColor.Color);
                // Highlight is sized with the optional converter rather than the plain string one,
                // matching how Write and Read treat its nullable color.
                case Mark.Highlight highlight:
                    return 4
                + FfiConverterOptionalString.INSTANCE.AllocationSize(highlight.Color);
                case Mark.Comment comment:
                    return 4
                + FfiConverterString.INSTANCE.AllocationSize(comment.ThreadId);
                case Mark.Unknown unknown:
                    return 4
                + FfiConverterString.INSTANCE.AllocationSize(unknown.Name);
                // Reached by a bare Mark, or by any Mark-derived type not listed above.
                default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeMark.AllocationSize()", value));
            }
        }

        /// <summary>
        /// Writes the tag using Read's numbering, then the payload.
        /// </summary>
        public override void Write(Mark value, BigEndianStream stream)
        {
            switch (value)
            {
                case Mark.Bold:
                    stream.WriteInt(1);
                    break;
                case Mark.Italic:
                    stream.WriteInt(2);
                    break;
                case Mark.Underline:
                    stream.WriteInt(3);
                    break;
                case Mark.Strike:
                    stream.WriteInt(4);
                    break;
                case Mark.Code:
                    stream.WriteInt(5);
                    break;
                case Mark.Link link:
                    stream.WriteInt(6);
                    FfiConverterString.INSTANCE.Write(link.Href, stream);
                    break;
                case Mark.TextColor textColor:
                    stream.WriteInt(7);
                    FfiConverterString.INSTANCE.Write(textColor.Color, stream);
                    break;
                // Tag 8 goes with the optional-string writer, so a null Color can be written and
                // later read back through Read's matching branch.
                case Mark.Highlight highlight:
                    stream.WriteInt(8);
                    FfiConverterOptionalString.INSTANCE.Write(highlight.Color, stream);
                    break;
                case Mark.Comment comment:
                    stream.WriteInt(9);
                    FfiConverterString.INSTANCE.Write(comment.ThreadId, stream);
                    break;
                case Mark.Unknown unknown:
                    stream.WriteInt(10);
                    FfiConverterString.INSTANCE.Write(unknown.Name, stream);
                    break;
                default:
                    throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeMark.Write()", value));
            }
        }
    }
}
