#pragma warning disable 168
#pragma warning disable 1591

namespace Jalrivio.Native {
using System;


/// <summary>
/// Holds two string arrays. The constructor stores them as given, with no null or duplicate check.
/// </summary>
public record InkEraseResult {
    public string[] Removed { get; init; }
    public string[] Added { get; init; }
    public InkEraseResult(
        string[] Removed,
        string[] Added
    ) {
            
            this.Removed = Removed;
        
            this.Added = Added;
        }
}
/// <summary>
/// The encoded layout is the Removed sequence followed directly by the Added sequence.
/// </summary>
class FfiConverterTypeInkEraseResult: FfiConverterRustBuffer<InkEraseResult> {
    public static FfiConverterTypeInkEraseResult INSTANCE = new FfiConverterTypeInkEraseResult();
    public override InkEraseResult Read(BigEndianStream stream) {
        // C# evaluates arguments left to right, so the first Read fills Removed and the second
        // fills Added, matching the order used by Write.
        return new InkEraseResult(
                FfiConverterSequenceString.INSTANCE.Read(stream),
                FfiConverterSequenceString.INSTANCE.Read(stream)
                );
    }

    /// <summary>
    /// The size is the sum of both sequence sizes. An empty array still adds whatever the sequence
    /// converter reports for zero elements.
    /// </summary>
    public override int AllocationSize(InkEraseResult value) {
        return
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.Removed) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.Added);
    }

    /// <summary>
    /// The write order must stay Removed then Added. Swapping it would make Read put each array in
    /// the other's property.
    /// </summary>
    public override void Write(InkEraseResult value, BigEndianStream stream) {
            FfiConverterSequenceString.INSTANCE.Write(value.Removed, stream);
            FfiConverterSequenceString.INSTANCE.Write(value.Added, stream);
    }
}



/// <summary>
/// Pairs two string ids and stores them without validation.
/// </summary>
public record InkMovedStroke {
    public string OldId { get; init; }
    public string NewId { get; init; }
    public InkMovedStroke(
        string OldId,
        string NewId
    ) {
            
            this.OldId = OldId;
        
            this.NewId = NewId;
        }
}
class FfiConverterTypeInkMovedStroke: FfiConverterRustBuffer<InkMovedStroke> {
    public static FfiConverterTypeInkMovedStroke INSTANCE = new FfiConverterTypeInkMovedStroke();
    /// <summary>
    /// The stream holds OldId then NewId, and left-to-right argument evaluation keeps that pairing.
    /// </summary>
    public override InkMovedStroke Read(BigEndianStream stream) {
        return new InkMovedStroke(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream)
                );
    }

    public override int AllocationSize(InkMovedStroke value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.OldId) +
            FfiConverterString.INSTANCE.AllocationSize(value.NewId);
    }

    public override void Write(InkMovedStroke value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.OldId, stream);
            FfiConverterString.INSTANCE.Write(value.NewId, stream);
    }
}



/// <summary>
/// Holds four floats. Nothing here checks that MinX ≤ MaxX or MinY ≤ MaxY.
/// </summary>
public record InkRect {
    public float MinX { get; init; }
    public float MinY { get; init; }
    public float MaxX { get; init; }
    public float MaxY { get; init; }
    public InkRect(
        float MinX,
        float MinY,
        float MaxX,
        float MaxY
    ) {
            
            this.MinX = MinX;
        
            this.MinY = MinY;
        
            this.MaxX = MaxX;
        
            this.MaxY = MaxY;
        }
}
class FfiConverterTypeInkRect: FfiConverterRustBuffer<InkRect> {
    public static FfiConverterTypeInkRect INSTANCE = new FfiConverterTypeInkRect();
    /// <summary>
    /// Fields are read as MinX, MinY, MaxX, MaxY. Reordering these calls without changing Write
    /// would transpose the corners.
    /// </summary>
    public override InkRect Read(BigEndianStream stream) {
        return new InkRect(
                FfiConverterFloat.INSTANCE.Read(stream),
                FfiConverterFloat.INSTANCE.Read(stream),
                FfiConverterFloat.INSTANCE.Read(stream),
                FfiConverterFloat.INSTANCE.Read(stream)
                );
    }

    /// <summary>
    /// Adds the four float sizes. If each float takes 4 bytes, the total is 16.
    /// </summary>
    public override int AllocationSize(InkRect value) {
        return
            FfiConverterFloat.INSTANCE.AllocationSize(value.MinX) +
            FfiConverterFloat.INSTANCE.AllocationSize(value.MinY) +
            FfiConverterFloat.INSTANCE.AllocationSize(value.MaxX) +
            FfiConverterFloat.INSTANCE.AllocationSize(value.MaxY);
    }

    /// <summary>
    /// This order must mirror Read exactly.
    /// </summary>
    public override void Write(InkRect value, BigEndianStream stream) {
            FfiConverterFloat.INSTANCE.Write(value.MinX, stream);
            FfiConverterFloat.INSTANCE.Write(value.MinY, stream);
            FfiConverterFloat.INSTANCE.Write(value.MaxX, stream);
            FfiConverterFloat.INSTANCE.Write(value.MaxY, stream);
    }
}



/// <summary>
/// Has twelve fields. PointCount and Points are stored separately, and nothing here requires
/// PointCount to equal the Points length.
/// </summary>
public record InkStrokeInfo {
    public string Id { get; init; }
    public bool Readable { get; init; }
    public byte Tool { get; init; }
    public uint Color { get; init; }
    public float Width { get; init; }
    public string Z { get; init; }
    public byte Flags { get; init; }
    public ulong CreatedMs { get; init; }
    public uint PointCount { get; init; }
    public InkBounds? Bounds { get; init; }
    public float[] Points { get; init; }
    public byte[] Data { get; init; }
    public InkStrokeInfo(
        string Id,
        bool Readable,
        byte Tool,
        uint Color,
        float Width,
        string Z,
        byte Flags,
        ulong CreatedMs,
        uint PointCount,
        InkBounds? Bounds,
        float[] Points,
        byte[] Data
    ) {
            
            this.Id = Id;
        
            this.Readable = Readable;
        
            this.Tool = Tool;
        
            this.Color = Color;
        
            this.Width = Width;
        
            this.Z = Z;
        
            this.Flags = Flags;
        
            this.CreatedMs = CreatedMs;
        
            this.PointCount = PointCount;
        
            this.Bounds = Bounds;
        
            this.Points = Points;
        
            this.Data = Data;
        }
}
class FfiConverterTypeInkStrokeInfo: FfiConverterRustBuffer<InkStrokeInfo> {
    public static FfiConverterTypeInkStrokeInfo INSTANCE = new FfiConverterTypeInkStrokeInfo();
    /// <summary>
    /// The constructor argument order is the wire order, so each Read call must line up with the
    /// matching parameter position. Inserting a field means adding it at the same position here, in
    /// AllocationSize and in Write.
    /// </summary>
    public override InkStrokeInfo Read(BigEndianStream stream) {
        return new InkStrokeInfo(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterUInt8.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterFloat.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterUInt8.INSTANCE.Read(stream),
                FfiConverterUInt64.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterOptionalTypeInkBounds.INSTANCE.Read(stream),
                FfiConverterSequenceFloat.INSTANCE.Read(stream),
                FfiConverterByteArray.INSTANCE.Read(stream)
                );
    }

    /// <summary>
    /// The total mixes fixed-size scalars with variable-size parts: the two strings, the optional
    /// bounds, the float sequence and the byte array. It therefore depends on the lengths of Id, Z,
    /// Points and Data.
    /// </summary>
    public override int AllocationSize(InkStrokeInfo value) {
        return
            FfiConverterString.INSTANCE.AllocationSize(value.Id) +
            FfiConverterBoolean.INSTANCE.AllocationSize(value.Readable) +
            FfiConverterUInt8.INSTANCE.AllocationSize(value.Tool) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.Color) +
            FfiConverterFloat.INSTANCE.AllocationSize(value.Width) +
            FfiConverterString.INSTANCE.AllocationSize(value.Z) +
            FfiConverterUInt8.INSTANCE.AllocationSize(value.Flags) +
            FfiConverterUInt64.INSTANCE.AllocationSize(value.CreatedMs) +
            FfiConverterUInt32.INSTANCE.AllocationSize(value.PointCount) +
            FfiConverterOptionalTypeInkBounds.INSTANCE.AllocationSize(value.Bounds) +
            FfiConverterSequenceFloat.INSTANCE.AllocationSize(value.Points) +
            FfiConverterByteArray.INSTANCE.AllocationSize(value.Data);
    }

    /// <summary>
    /// Writes the twelve fields in the same order Read consumes them. Any mismatch would shift
    /// every later field.
    /// </summary>
    public override void Write(InkStrokeInfo value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Readable, stream);
            FfiConverterUInt8.INSTANCE.Write(value.Tool, stream);
            FfiConverterUInt32.INSTANCE.Write(value.Color, stream);
            FfiConverterFloat.INSTANCE.Write(value.Width, stream);
            FfiConverterString.INSTANCE.Write(value.Z, stream);
            FfiConverterUInt8.INSTANCE.Write(value.Flags, stream);
            FfiConverterUInt64.INSTANCE.Write(value.CreatedMs, stream);
            FfiConverterUInt32.INSTANCE.Write(value.PointCount, stream);
            // A null Bounds is handed to the optional converter, so this line does not need a null
            // check.
            FfiConverterOptionalTypeInkBounds.INSTANCE.Write(value.Bounds, stream);
            FfiConverterSequenceFloat.INSTANCE.Write(value.Points, stream);
            // Data is written last. Each earlier field's byte count must match what Read consumes,
            // or Data would be read from the wrong offset.
            FfiConverterByteArray.INSTANCE.Write(value.Data, stream);
    }
}



}
#pragma warning restore 168
#pragma warning restore 1591
