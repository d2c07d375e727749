/*
 * Turns arrays of sixteen element types into a byte stream and back, each array laid out as a
 * 4-byte element count followed by its elements in index order. Each element is encoded by that
 * element type's own converter, reached through its static INSTANCE field. In every class the
 * three overrides form one contract. AllocationSize reports the bytes Write will emit, as long as
 * each element converter's size and write agree. Write emits the count and then the elements, and
 * Read consumes the count and calls the element reader that many times. All three must stay in
 * step, because a reader that consumes a different number of bytes than the writer produced shifts
 * every later value on the same stream.
 */
using System.Runtime.CompilerServices;
using System;
using System.Linq;

#pragma warning disable 8625

namespace Jalrivio.Native;

#pragma warning restore 8625


/// <summary>
/// Encodes TemplateSectionScope arrays. The element layout lives entirely in
/// FfiConverterTypeTemplateSectionScope, so changing that layout needs no change in this class,
/// only in the element converter.
/// </summary>
internal class FfiConverterSequenceTypeTemplateSectionScope : FfiConverterRustBuffer<TemplateSectionScope[]>
{
    public static FfiConverterSequenceTypeTemplateSectionScope INSTANCE = new FfiConverterSequenceTypeTemplateSectionScope();

    public override TemplateSectionScope[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        // A zero count returns the shared Array.Empty instance instead of allocating, so every
        // empty result is the same object. A negative count skips this branch, and the allocation
        // below then throws OverflowException.
        if (length == 0)
        {
            return Array.Empty<TemplateSectionScope>();
        }
        var rr = new TemplateSectionScope[length];
        // The method group is bound to a delegate once here, outside the loop, rather than once
        // per element.
        Func<BigEndianStream, TemplateSectionScope> readFn = FfiConverterTypeTemplateSectionScope.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            rr[i] = readFn(stream);
        }
        return rr;
    }


    public override int AllocationSize(TemplateSectionScope[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeTemplateSectionScope.INSTANCE.AllocationSize;
        // The element converter is asked about each item separately. For three elements of 6, 10
        // and 9 bytes the sum is 25, and with the 4-byte count the method returns 29.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(TemplateSectionScope[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            // A null array is written as count 0 with no elements, which matches the 4 bytes
            // AllocationSize reports for null. Read turns that into an empty array, so null does
            // not survive a round trip.
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeTemplateSectionScope.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }
}

internal class FfiConverterSequenceTypeTextRun : FfiConverterRustBuffer<TextRun[]>
{
    public static FfiConverterSequenceTypeTextRun INSTANCE = new FfiConverterSequenceTypeTextRun();

    public override TextRun[] Read(BigEndianStream stream)
    {
        // The count prefix is consumed first, and every element read that follows assumes the
        // stream sits right after it.
        var length = stream.ReadInt();
        if (length == 0)
        {
            return Array.Empty<TextRun>();
        }
        var rr = new TextRun[length];
        Func<BigEndianStream, TextRun> readFn = FfiConverterTypeTextRun.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            // Slots are filled in index order with one readFn call each, so element i is decoded
            // from the bytes written for value[i].
            rr[i] = readFn(stream);
        }
        return rr;
    }


    public override int AllocationSize(TextRun[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeTextRun.INSTANCE.AllocationSize;
        // Enumerable.Sum over int values uses checked arithmetic, so a total beyond int.MaxValue
        // throws OverflowException instead of wrapping to a negative size.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(TextRun[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }

        // The count written here is value.Length, the same number Read uses to size its array.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeTextRun.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }
}

internal class FfiConverterSequenceTypeThreadComment : FfiConverterRustBuffer<ThreadComment[]>
{
    /// <summary>
    /// One shared converter object. The class declares no instance fields of its own, so this
    /// single object serves every call.
    /// </summary>
    public static FfiConverterSequenceTypeThreadComment INSTANCE = new FfiConverterSequenceTypeThreadComment();

    public override ThreadComment[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0)
        {
            return Array.Empty<ThreadComment>();
        }
        var rr = new ThreadComment[length];
        Func<BigEndianStream, ThreadComment> readFn = FfiConverterTypeThreadComment.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            rr[i] = readFn(stream);
        }
        return rr;
    }


    public override int AllocationSize(ThreadComment[] value)
    {
        // The count prefix costs 4 bytes whether the array is null, empty or full, so 4 is the
        // smallest result this method can give.
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeThreadComment.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(ThreadComment[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeThreadComment.INSTANCE.Write;
        // Elements follow one another with no separator and no per-element length. Read can
        // therefore find each boundary only by fully decoding the element before it.
        value.ForEach(item => writerFn(item, stream));
    }
}

internal class FfiConverterSequenceTypeTransferredWorkspace : FfiConverterRustBuffer<TransferredWorkspace[]>
{
    public static FfiConverterSequenceTypeTransferredWorkspace INSTANCE = new FfiConverterSequenceTypeTransferredWorkspace();

    public override TransferredWorkspace[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0)
        {
            // A stream holding count 0 yields an empty array, and Read consumes only the 4 count
            // bytes.
            return Array.Empty<TransferredWorkspace>();
        }
        var rr = new TransferredWorkspace[length];
        Func<BigEndianStream, TransferredWorkspace> readFn = FfiConverterTypeTransferredWorkspace.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            rr[i] = readFn(stream);
        }
        return rr;
    }


    public override int AllocationSize(TransferredWorkspace[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeTransferredWorkspace.INSTANCE.AllocationSize;
        // For a non-null array with no elements the sum is 0 and the result is 4, the same as for
        // null. This matches Write, which emits only the count in both cases.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(TransferredWorkspace[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }

        // Because the count comes before any element, Read can allocate the array at its final
        // size up front.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeTransferredWorkspace.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }
}

internal class FfiConverterSequenceTypeTrashEntry : FfiConverterRustBuffer<TrashEntry[]>
{
    public static FfiConverterSequenceTypeTrashEntry INSTANCE = new FfiConverterSequenceTypeTrashEntry();

    public override TrashEntry[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0)
        {
            return Array.Empty<TrashEntry>();
        }
        // For a count of 2 the array starts with two default slots, and the loop replaces both
        // before the array is returned.
        var rr = new TrashEntry[length];
        Func<BigEndianStream, TrashEntry> readFn = FfiConverterTypeTrashEntry.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            rr[i] = readFn(stream);
        }
        return rr;
    }


    public override int AllocationSize(TrashEntry[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeTrashEntry.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(TrashEntry[] value, BigEndianStream stream)
    {
        // This check must come before value.Length is read, which would otherwise throw
        // NullReferenceException.
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeTrashEntry.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }
}

internal class FfiConverterSequenceTypeTrashedPage : FfiConverterRustBuffer<TrashedPage[]>
{
    public static FfiConverterSequenceTypeTrashedPage INSTANCE = new FfiConverterSequenceTypeTrashedPage();

    public override TrashedPage[] Read(BigEndianStream stream)
    {
        // The count is used as read. A large positive count allocates that many slots before any
        // element is decoded.
        var length = stream.ReadInt();
        if (length == 0)
        {
            return Array.Empty<TrashedPage>();
        }
        var rr = new TrashedPage[length];
        Func<BigEndianStream, TrashedPage> readFn = FfiConverterTypeTrashedPage.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            rr[i] = readFn(stream);
        }
        return rr;
    }


    public override int AllocationSize(TrashedPage[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeTrashedPage.INSTANCE.AllocationSize;
        // Two pages sized 30 and 42 bytes give 72, and adding the 4-byte count returns 76.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(TrashedPage[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }

        // The prefix is written before the element converter is even looked up, so the count
        // always leads the sequence's bytes.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeTrashedPage.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }
}

internal class FfiConverterSequenceTypeTreeNotebook : FfiConverterRustBuffer<TreeNotebook[]>
{
    public static FfiConverterSequenceTypeTreeNotebook INSTANCE = new FfiConverterSequenceTypeTreeNotebook();

    public override TreeNotebook[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0)
        {
            return Array.Empty<TreeNotebook>();
        }
        var rr = new TreeNotebook[length];
        // Read uses the element converter's Read and Write uses its Write, so both directions
        // share one element layout.
        Func<BigEndianStream, TreeNotebook> readFn = FfiConverterTypeTreeNotebook.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            rr[i] = readFn(stream);
        }
        return rr;
    }


    public override int AllocationSize(TreeNotebook[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        // The size comes from the same element converter that Write uses, which keeps the reported
        // size tied to what is actually written.
        var allocationSizeFn = FfiConverterTypeTreeNotebook.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(TreeNotebook[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeTreeNotebook.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }
}

internal class FfiConverterSequenceTypeTreeWorkspace : FfiConverterRustBuffer<TreeWorkspace[]>
{
    public static FfiConverterSequenceTypeTreeWorkspace INSTANCE = new FfiConverterSequenceTypeTreeWorkspace();

    public override TreeWorkspace[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0)
        {
            return Array.Empty<TreeWorkspace>();
        }
        // A count of 3 allocates three slots, and the loop then calls the TreeWorkspace reader
        // exactly three times.
        var rr = new TreeWorkspace[length];
        Func<BigEndianStream, TreeWorkspace> readFn = FfiConverterTypeTreeWorkspace.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            rr[i] = readFn(stream);
        }
        return rr;
    }


    public override int AllocationSize(TreeWorkspace[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeTreeWorkspace.INSTANCE.AllocationSize;
        // The total covers the whole sequence, count included, so a caller sizing a buffer for
        // this array needs no extra bytes for framing.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(TreeWorkspace[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeTreeWorkspace.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }
}

internal class FfiConverterSequenceTypeUnlockDevice : FfiConverterRustBuffer<UnlockDevice[]>
{
    public static FfiConverterSequenceTypeUnlockDevice INSTANCE = new FfiConverterSequenceTypeUnlockDevice();

    public override UnlockDevice[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0)
        {
            // Returning early also skips looking up the element reader, so an empty sequence never
            // reaches FfiConverterTypeUnlockDevice.
            return Array.Empty<UnlockDevice>();
        }
        var rr = new UnlockDevice[length];
        Func<BigEndianStream, UnlockDevice> readFn = FfiConverterTypeUnlockDevice.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            rr[i] = readFn(stream);
        }
        return rr;
    }


    public override int AllocationSize(UnlockDevice[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeUnlockDevice.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        // With two devices of 20 and 24 bytes the items total 44, and the method returns 48.
        return sizeForLength + sizeForItems;
    }

    public override void Write(UnlockDevice[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeUnlockDevice.INSTANCE.Write;
        // There is no null check on individual entries here. A null element is handed to the
        // element writer unchanged, and that writer decides what bytes it produces.
        value.ForEach(item => writerFn(item, stream));
    }
}

internal class FfiConverterSequenceTypeViewAtom : FfiConverterRustBuffer<ViewAtom[]>
{
    public static FfiConverterSequenceTypeViewAtom INSTANCE = new FfiConverterSequenceTypeViewAtom();

    public override ViewAtom[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0)
        {
            return Array.Empty<ViewAtom>();
        }
        // The array length equals the decoded count exactly, so the result has no spare slots and
        // its Length writes back as the same count.
        var rr = new ViewAtom[length];
        Func<BigEndianStream, ViewAtom> readFn = FfiConverterTypeViewAtom.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            rr[i] = readFn(stream);
        }
        return rr;
    }


    public override int AllocationSize(ViewAtom[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeViewAtom.INSTANCE.AllocationSize;
        // The element converter's sizing method is bound once and then applied to each item
        // through the Sum lambda.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(ViewAtom[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeViewAtom.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }
}

internal class FfiConverterSequenceTypeViewCursor : FfiConverterRustBuffer<ViewCursor[]>
{
    public static FfiConverterSequenceTypeViewCursor INSTANCE = new FfiConverterSequenceTypeViewCursor();

    public override ViewCursor[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0)
        {
            return Array.Empty<ViewCursor>();
        }
        var rr = new ViewCursor[length];
        // readFn receives only the stream. Each call relies on the previous element read having
        // left the stream at the start of the next element.
        Func<BigEndianStream, ViewCursor> readFn = FfiConverterTypeViewCursor.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            rr[i] = readFn(stream);
        }
        return rr;
    }


    public override int AllocationSize(ViewCursor[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            // Returning 4 here mirrors Write's null branch, which writes only the count.
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeViewCursor.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(ViewCursor[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeViewCursor.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }
}

internal class FfiConverterSequenceTypeViewLine : FfiConverterRustBuffer<ViewLine[]>
{
    public static FfiConverterSequenceTypeViewLine INSTANCE = new FfiConverterSequenceTypeViewLine();

    public override ViewLine[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0)
        {
            return Array.Empty<ViewLine>();
        }
        var rr = new ViewLine[length];
        Func<BigEndianStream, ViewLine> readFn = FfiConverterTypeViewLine.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            // No element is skipped or checked. Every slot from 0 to length - 1 holds whatever the
            // element reader returned.
            rr[i] = readFn(stream);
        }
        return rr;
    }


    public override int AllocationSize(ViewLine[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeViewLine.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(ViewLine[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            // Writing 0 instead of throwing lets callers pass null where an empty list is meant,
            // and the reader sees both cases the same way.
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeViewLine.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }
}

internal class FfiConverterSequenceTypeViewMark : FfiConverterRustBuffer<ViewMark[]>
{
    public static FfiConverterSequenceTypeViewMark INSTANCE = new FfiConverterSequenceTypeViewMark();

    public override ViewMark[] Read(BigEndianStream stream)
    {
        // The count is the first value of the sequence, so the stream must already be positioned
        // at the start of this sequence when Read is called.
        var length = stream.ReadInt();
        if (length == 0)
        {
            return Array.Empty<ViewMark>();
        }
        var rr = new ViewMark[length];
        Func<BigEndianStream, ViewMark> readFn = FfiConverterTypeViewMark.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            rr[i] = readFn(stream);
        }
        return rr;
    }


    public override int AllocationSize(ViewMark[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeViewMark.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(ViewMark[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }

        // The count must precede the elements, because Read takes the first int it finds as the
        // count.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeViewMark.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }
}

internal class FfiConverterSequenceTypeViewRange : FfiConverterRustBuffer<ViewRange[]>
{
    public static FfiConverterSequenceTypeViewRange INSTANCE = new FfiConverterSequenceTypeViewRange();

    public override ViewRange[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0)
        {
            // Array.Empty caches one empty array per element type, so repeated empty reads
            // allocate nothing.
            return Array.Empty<ViewRange>();
        }
        var rr = new ViewRange[length];
        Func<BigEndianStream, ViewRange> readFn = FfiConverterTypeViewRange.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            rr[i] = readFn(stream);
        }
        return rr;
    }


    public override int AllocationSize(ViewRange[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeViewRange.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        // The result counts bytes, not elements. Five ranges of 12 bytes each report 64, not 5.
        return sizeForLength + sizeForItems;
    }

    public override void Write(ViewRange[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeViewRange.INSTANCE.Write;
        value.ForEach(item => writerFn(item, stream));
    }
}

internal class FfiConverterSequenceTypeViewRun : FfiConverterRustBuffer<ViewRun[]>
{
    public static FfiConverterSequenceTypeViewRun INSTANCE = new FfiConverterSequenceTypeViewRun();

    public override ViewRun[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0)
        {
            return Array.Empty<ViewRun>();
        }
        // The array is allocated before any element is read, so it is sized from the count alone
        // and never grows.
        var rr = new ViewRun[length];
        Func<BigEndianStream, ViewRun> readFn = FfiConverterTypeViewRun.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            rr[i] = readFn(stream);
        }
        return rr;
    }


    public override int AllocationSize(ViewRun[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeViewRun.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        // Each item contributes its own size, and sizes are not assumed equal. Runs of 8, 8 and 16
        // bytes total 32, and with the 4-byte count the method returns 36.
        return sizeForLength + sizeForItems;
    }

    public override void Write(ViewRun[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeViewRun.INSTANCE.Write;
        // Items are written through the same element converter whose sizes were summed above, so
        // each item's bytes match the size counted for it.
        value.ForEach(item => writerFn(item, stream));
    }
}

/// <summary>
/// Workspace arrays and TransferredWorkspace arrays use separate converters with separate element
/// converters. Their framing is the same, but their element bytes need not match.
/// </summary>
internal class FfiConverterSequenceTypeWorkspace : FfiConverterRustBuffer<Workspace[]>
{
    public static FfiConverterSequenceTypeWorkspace INSTANCE = new FfiConverterSequenceTypeWorkspace();

    public override Workspace[] Read(BigEndianStream stream)
    {
        var length = stream.ReadInt();
        if (length == 0)
        {
            return Array.Empty<Workspace>();
        }
        var rr = new Workspace[length];
        Func<BigEndianStream, Workspace> readFn = FfiConverterTypeWorkspace.INSTANCE.Read;
        for (var i = 0; i < length; i++)
        {
            rr[i] = readFn(stream);
        }
        return rr;
    }


    public override int AllocationSize(Workspace[] value)
    {
        var sizeForLength = 4;
        if (value == null)
        {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeWorkspace.INSTANCE.AllocationSize;
        // For an array of one Workspace sized 50 bytes the sum is 50, and the method returns 54.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(Workspace[] value, BigEndianStream stream)
    {
        if (value == null)
        {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeWorkspace.INSTANCE.Write;
        // Each element is written right after the count with nothing in between. This is the order
        // Read expects when it fills slot 0 first.
        value.ForEach(item => writerFn(item, stream));
    }
}
