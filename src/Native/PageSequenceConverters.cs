/*
 * Turns arrays of sixteen element types into a count-prefixed byte sequence on a BigEndianStream
 * and back, with one converter class per element type. Each class handles only the outer frame: an
 * int item count read or written with ReadInt/WriteInt, then the items in array order, each
 * encoded by the matching single-item converter's INSTANCE. AllocationSize counts 4 bytes for that
 * count and adds each item's own size, giving the byte total Write emits for the same value. A
 * null array and an empty array produce the same bytes, and both read back as an empty array,
 * never as null.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace Jalrivio.Native {


/// <summary>
/// Frames LineDropRow arrays; the element bytes come entirely from FfiConverterTypeLineDropRow, so
/// a change to that element layout needs no change here.
/// </summary>
internal class FfiConverterSequenceTypeLineDropRow: FfiConverterRustBuffer<LineDropRow[]> {
    /// <summary>
    /// Shared instance used to reach this converter; the class keeps no fields of its own, so one
    /// instance serves every call.
    /// </summary>
    public static FfiConverterSequenceTypeLineDropRow INSTANCE = new FfiConverterSequenceTypeLineDropRow();

    /// <summary>
    /// Reads the count first, then exactly that many elements back to back, leaving the stream just
    /// past the last element so whatever follows can be read next.
    /// </summary>
    public override LineDropRow[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        // A zero count returns a fresh empty array without touching the element converter. A
        // negative count is not handled here, so new LineDropRow[length] throws OverflowException
        // for it.
        if (length == 0) {
            return new LineDropRow[] {};
        }

        var array = new LineDropRow[length];
        // Taking the method group once gives a delegate bound to the singleton, which is reused
        // for every element instead of looking up INSTANCE on each pass.
        var eachFn = FfiConverterTypeLineDropRow.INSTANCE.Read;
        // Elements are decoded strictly in index order because each Read consumes its bytes from
        // the shared stream, so a different order would misalign every later element.
        for (int i = 0; i < length; i++) {
            array[i] = eachFn(stream);
        }

        return array;
    }

    /// <summary>
    /// Counts the bytes Write emits for the same value: 4 for the count plus each element's own
    /// size. For example, three rows sized 10, 12 and 8 give 4 + 30 = 34.
    /// </summary>
    public override int AllocationSize(LineDropRow[] value) {
        int sizeForLength = 4;

        // A null array is sized as the bare count, matching Write, which emits only a zero count
        // for null.
        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeLineDropRow.INSTANCE.AllocationSize;
        // Enumerable.Sum over int uses checked arithmetic, so element sizes totalling more than
        // int.MaxValue raise OverflowException instead of wrapping to a negative size.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    /// <summary>
    /// Emits the count, then each element in array order, which is the order Read expects.
    /// </summary>
    public override void Write(LineDropRow[] value, BigEndianStream stream) {
        // Null is encoded as an empty sequence, so the reading side cannot tell it from a
        // zero-length array and returns an empty array.
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeLineDropRow.INSTANCE.Write;

        // Array.ForEach walks from index 0 upward, and each element write appends to the same
        // stream, so the elements follow the count contiguously.
        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Same framing as the row converter, here for LineDropSpot elements, with each element delegated
/// to FfiConverterTypeLineDropSpot.
/// </summary>
internal class FfiConverterSequenceTypeLineDropSpot: FfiConverterRustBuffer<LineDropSpot[]> {
    public static FfiConverterSequenceTypeLineDropSpot INSTANCE = new FfiConverterSequenceTypeLineDropSpot();

    /// <summary>
    /// Returns an array whose length equals the decoded count. For example, a count of 2 reads two
    /// spots and leaves the stream after the second.
    /// </summary>
    public override LineDropSpot[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return new LineDropSpot[] {};
        }

        var array = new LineDropSpot[length];
        var eachFn = FfiConverterTypeLineDropSpot.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            array[i] = eachFn(stream);
        }

        return array;
    }

    /// <summary>
    /// Returns 4 plus the sum of the element sizes, so an empty array yields just 4, the same as
    /// the null case.
    /// </summary>
    public override int AllocationSize(LineDropSpot[] value) {
        int sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeLineDropSpot.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    public override void Write(LineDropSpot[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        // The count goes first so that Read can allocate the array before it decodes any element.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeLineDropSpot.INSTANCE.Write;

        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Count-prefixed Notebook arrays; the bytes of each notebook come from FfiConverterTypeNotebook.
/// </summary>
internal class FfiConverterSequenceTypeNotebook: FfiConverterRustBuffer<Notebook[]> {
    public static FfiConverterSequenceTypeNotebook INSTANCE = new FfiConverterSequenceTypeNotebook();

    public override Notebook[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        // An empty result consumes only the count from the stream, because no element read
        // happens.
        if (length == 0) {
            return new Notebook[] {};
        }

        var array = new Notebook[length];
        var eachFn = FfiConverterTypeNotebook.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            array[i] = eachFn(stream);
        }

        return array;
    }

    public override int AllocationSize(Notebook[] value) {
        int sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeNotebook.INSTANCE.AllocationSize;
        // For two notebooks of 20 and 36 bytes this sum is 56, and the method returns 60.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    public override void Write(Notebook[] value, BigEndianStream stream) {
        // Writes a zero count for null, so the output matches the 4 bytes AllocationSize reported
        // for null.
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeNotebook.INSTANCE.Write;

        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Frames NotebookGrant arrays around FfiConverterTypeNotebookGrant.
/// </summary>
internal class FfiConverterSequenceTypeNotebookGrant: FfiConverterRustBuffer<NotebookGrant[]> {
    public static FfiConverterSequenceTypeNotebookGrant INSTANCE = new FfiConverterSequenceTypeNotebookGrant();

    public override NotebookGrant[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return new NotebookGrant[] {};
        }

        var array = new NotebookGrant[length];
        var eachFn = FfiConverterTypeNotebookGrant.INSTANCE.Read;
        // If an element read throws, the exception leaves the method and no partly filled array is
        // returned.
        for (int i = 0; i < length; i++) {
            array[i] = eachFn(stream);
        }

        return array;
    }

    public override int AllocationSize(NotebookGrant[] value) {
        int sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        // Sizes come from the element converter one grant at a time, so grants of different
        // encoded lengths are each counted at their own size rather than at one fixed width.
        var allocationSizeFn = FfiConverterTypeNotebookGrant.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    public override void Write(NotebookGrant[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        // value.Length is written before any element so the reader knows the count up front.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeNotebookGrant.INSTANCE.Write;

        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Frames OtherNotebook arrays under the same count-then-elements layout as the other converters
/// here.
/// </summary>
internal class FfiConverterSequenceTypeOtherNotebook: FfiConverterRustBuffer<OtherNotebook[]> {
    public static FfiConverterSequenceTypeOtherNotebook INSTANCE = new FfiConverterSequenceTypeOtherNotebook();

    public override OtherNotebook[] Read(BigEndianStream stream) {
        // ReadInt here is the counterpart of the WriteInt call in Write, and the two must stay the
        // same width for round trips to line up.
        var length = stream.ReadInt();
        if (length == 0) {
            return new OtherNotebook[] {};
        }

        var array = new OtherNotebook[length];
        var eachFn = FfiConverterTypeOtherNotebook.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            array[i] = eachFn(stream);
        }

        return array;
    }

    public override int AllocationSize(OtherNotebook[] value) {
        int sizeForLength = 4;

        // Null costs 4 bytes, which is the zero count that Write puts out.
        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeOtherNotebook.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    public override void Write(OtherNotebook[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeOtherNotebook.INSTANCE.Write;

        // Each element is written by FfiConverterTypeOtherNotebook directly after the previous
        // one, with no separators between them.
        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Frames OutlineItem arrays; the order Write emits is the order Read restores, so item order
/// survives a round trip.
/// </summary>
internal class FfiConverterSequenceTypeOutlineItem: FfiConverterRustBuffer<OutlineItem[]> {
    public static FfiConverterSequenceTypeOutlineItem INSTANCE = new FfiConverterSequenceTypeOutlineItem();

    public override OutlineItem[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return new OutlineItem[] {};
        }

        // The array is sized to the count before decoding, so a count of 1 gives a single-slot
        // array filled by one element read.
        var array = new OutlineItem[length];
        var eachFn = FfiConverterTypeOutlineItem.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            array[i] = eachFn(stream);
        }

        return array;
    }

    public override int AllocationSize(OutlineItem[] value) {
        int sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeOutlineItem.INSTANCE.AllocationSize;
        // With no items Sum returns 0, so a zero-length array also sizes to 4.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    public override void Write(OutlineItem[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeOutlineItem.INSTANCE.Write;

        // Items are written in array index order, which is the order the outline items come back
        // in.
        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Frames PageBox arrays, using FfiConverterTypePageBox for each box.
/// </summary>
internal class FfiConverterSequenceTypePageBox: FfiConverterRustBuffer<PageBox[]> {
    public static FfiConverterSequenceTypePageBox INSTANCE = new FfiConverterSequenceTypePageBox();

    public override PageBox[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return new PageBox[] {};
        }

        var array = new PageBox[length];
        var eachFn = FfiConverterTypePageBox.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            // Each slot is assigned from one call to the element reader, in ascending index order.
            array[i] = eachFn(stream);
        }

        return array;
    }

    public override int AllocationSize(PageBox[] value) {
        int sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypePageBox.INSTANCE.AllocationSize;
        // Five boxes of 16 bytes each total 80 here, so the method returns 84.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    public override void Write(PageBox[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypePageBox.INSTANCE.Write;

        // The element writer appends each box straight after the previous one, matching the
        // sequential reads in Read.
        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Frames PageHeading arrays through FfiConverterTypePageHeading.
/// </summary>
internal class FfiConverterSequenceTypePageHeading: FfiConverterRustBuffer<PageHeading[]> {
    public static FfiConverterSequenceTypePageHeading INSTANCE = new FfiConverterSequenceTypePageHeading();

    public override PageHeading[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        // The zero-count branch returns a new empty array, so callers receive an array even when
        // the stream held no headings.
        if (length == 0) {
            return new PageHeading[] {};
        }

        var array = new PageHeading[length];
        var eachFn = FfiConverterTypePageHeading.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            array[i] = eachFn(stream);
        }

        return array;
    }

    public override int AllocationSize(PageHeading[] value) {
        int sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypePageHeading.INSTANCE.AllocationSize;
        // A heading that encodes to 0 bytes adds nothing to this sum, and the count prefix is
        // always counted.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    public override void Write(PageHeading[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypePageHeading.INSTANCE.Write;

        // The headings follow the count in the stream in the same order they sit in the array.
        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Frames PageInviteEntry arrays through FfiConverterTypePageInviteEntry.
/// </summary>
internal class FfiConverterSequenceTypePageInviteEntry: FfiConverterRustBuffer<PageInviteEntry[]> {
    public static FfiConverterSequenceTypePageInviteEntry INSTANCE = new FfiConverterSequenceTypePageInviteEntry();

    public override PageInviteEntry[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return new PageInviteEntry[] {};
        }

        var array = new PageInviteEntry[length];
        var eachFn = FfiConverterTypePageInviteEntry.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            // Each entry's Read advances the shared stream, so the loop depends on the entries
            // being laid out contiguously after the count.
            array[i] = eachFn(stream);
        }

        return array;
    }

    public override int AllocationSize(PageInviteEntry[] value) {
        int sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypePageInviteEntry.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        // Adds the 4-byte count prefix to the summed entry sizes; for entries of 9 and 11 bytes
        // this returns 24.
        return sizeForLength + sizeForItems;
    }

    public override void Write(PageInviteEntry[] value, BigEndianStream stream) {
        // A null list is written as count 0, which reads back as an empty array, not null.
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypePageInviteEntry.INSTANCE.Write;

        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Frames PageMeta arrays through FfiConverterTypePageMeta.
/// </summary>
internal class FfiConverterSequenceTypePageMeta: FfiConverterRustBuffer<PageMeta[]> {
    public static FfiConverterSequenceTypePageMeta INSTANCE = new FfiConverterSequenceTypePageMeta();

    public override PageMeta[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return new PageMeta[] {};
        }

        var array = new PageMeta[length];
        // The element reader is bound once, before the loop, and reused for every slot.
        var eachFn = FfiConverterTypePageMeta.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            array[i] = eachFn(stream);
        }

        return array;
    }

    public override int AllocationSize(PageMeta[] value) {
        int sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypePageMeta.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        // This total includes the count prefix, so it equals what Write emits for the same array.
        return sizeForLength + sizeForItems;
    }

    public override void Write(PageMeta[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypePageMeta.INSTANCE.Write;

        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Frames PageSearchHit arrays through FfiConverterTypePageSearchHit.
/// </summary>
internal class FfiConverterSequenceTypePageSearchHit: FfiConverterRustBuffer<PageSearchHit[]> {
    public static FfiConverterSequenceTypePageSearchHit INSTANCE = new FfiConverterSequenceTypePageSearchHit();

    public override PageSearchHit[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        // A count of zero returns at once, and the loop below never runs for an empty result.
        if (length == 0) {
            return new PageSearchHit[] {};
        }

        var array = new PageSearchHit[length];
        var eachFn = FfiConverterTypePageSearchHit.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            array[i] = eachFn(stream);
        }

        return array;
    }

    public override int AllocationSize(PageSearchHit[] value) {
        int sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypePageSearchHit.INSTANCE.AllocationSize;
        // Each hit's size is asked of the element converter, so hits of different lengths are
        // summed exactly.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    public override void Write(PageSearchHit[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        // The hit count is written before any hit so Read can size its array first.
        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypePageSearchHit.INSTANCE.Write;

        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Frames PageShareEntry arrays through FfiConverterTypePageShareEntry.
/// </summary>
internal class FfiConverterSequenceTypePageShareEntry: FfiConverterRustBuffer<PageShareEntry[]> {
    public static FfiConverterSequenceTypePageShareEntry INSTANCE = new FfiConverterSequenceTypePageShareEntry();

    public override PageShareEntry[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return new PageShareEntry[] {};
        }

        var array = new PageShareEntry[length];
        var eachFn = FfiConverterTypePageShareEntry.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            // Slots are filled in index order, mirroring the order in which Write emitted the
            // entries.
            array[i] = eachFn(stream);
        }

        return array;
    }

    public override int AllocationSize(PageShareEntry[] value) {
        int sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypePageShareEntry.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        // For an empty array this returns 4, the same value as for null.
        return sizeForLength + sizeForItems;
    }

    public override void Write(PageShareEntry[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypePageShareEntry.INSTANCE.Write;

        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Frames PageVersion arrays through FfiConverterTypePageVersion.
/// </summary>
internal class FfiConverterSequenceTypePageVersion: FfiConverterRustBuffer<PageVersion[]> {
    public static FfiConverterSequenceTypePageVersion INSTANCE = new FfiConverterSequenceTypePageVersion();

    public override PageVersion[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return new PageVersion[] {};
        }

        var array = new PageVersion[length];
        var eachFn = FfiConverterTypePageVersion.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            // Versions come back in the order they were written, since each Read consumes the next
            // bytes in the stream.
            array[i] = eachFn(stream);
        }

        return array;
    }

    public override int AllocationSize(PageVersion[] value) {
        int sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypePageVersion.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        // For three versions sized 12, 12 and 20 bytes, the sum is 44 and the method returns 48.
        return sizeForLength + sizeForItems;
    }

    public override void Write(PageVersion[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypePageVersion.INSTANCE.Write;

        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Frames PendingInvite arrays through FfiConverterTypePendingInvite.
/// </summary>
internal class FfiConverterSequenceTypePendingInvite: FfiConverterRustBuffer<PendingInvite[]> {
    public static FfiConverterSequenceTypePendingInvite INSTANCE = new FfiConverterSequenceTypePendingInvite();

    public override PendingInvite[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        // Both a written null and a written empty array arrive here as count 0 and come back as an
        // empty array.
        if (length == 0) {
            return new PendingInvite[] {};
        }

        var array = new PendingInvite[length];
        var eachFn = FfiConverterTypePendingInvite.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            array[i] = eachFn(stream);
        }

        return array;
    }

    public override int AllocationSize(PendingInvite[] value) {
        int sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypePendingInvite.INSTANCE.AllocationSize;
        // Checked summation throws OverflowException rather than returning a wrapped size when the
        // item sizes are too large in total.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    public override void Write(PendingInvite[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypePendingInvite.INSTANCE.Write;

        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Frames QueuedTreeChange arrays through FfiConverterTypeQueuedTreeChange; changes keep their
/// array order across a round trip.
/// </summary>
internal class FfiConverterSequenceTypeQueuedTreeChange: FfiConverterRustBuffer<QueuedTreeChange[]> {
    public static FfiConverterSequenceTypeQueuedTreeChange INSTANCE = new FfiConverterSequenceTypeQueuedTreeChange();

    public override QueuedTreeChange[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return new QueuedTreeChange[] {};
        }

        var array = new QueuedTreeChange[length];
        var eachFn = FfiConverterTypeQueuedTreeChange.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            // The changes are decoded in stream order, so index 0 holds the first change that
            // Write emitted.
            array[i] = eachFn(stream);
        }

        return array;
    }

    public override int AllocationSize(QueuedTreeChange[] value) {
        int sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeQueuedTreeChange.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    public override void Write(QueuedTreeChange[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeQueuedTreeChange.INSTANCE.Write;

        // Writes the changes from index 0 upward, the same order Read fills its slots.
        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Frames QuickAddToken arrays through FfiConverterTypeQuickAddToken.
/// </summary>
internal class FfiConverterSequenceTypeQuickAddToken: FfiConverterRustBuffer<QuickAddToken[]> {
    public static FfiConverterSequenceTypeQuickAddToken INSTANCE = new FfiConverterSequenceTypeQuickAddToken();

    public override QuickAddToken[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return new QuickAddToken[] {};
        }

        var array = new QuickAddToken[length];
        var eachFn = FfiConverterTypeQuickAddToken.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            // Each token is read in turn from the shared stream until the decoded count is
            // reached.
            array[i] = eachFn(stream);
        }

        return array;
    }

    public override int AllocationSize(QuickAddToken[] value) {
        int sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeQuickAddToken.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        // Adds the 4-byte count prefix to the summed token sizes; two tokens of 6 bytes each give
        // 16.
        return sizeForLength + sizeForItems;
    }

    public override void Write(QuickAddToken[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeQuickAddToken.INSTANCE.Write;

        // The tokens follow the count in array order, which is the layout Read expects when it
        // decodes them.
        Array.ForEach(value, item => writerFn(item, stream));
    }
}

}
