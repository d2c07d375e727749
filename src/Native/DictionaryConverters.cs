/*
 * Converts arrays and dictionaries to and from a big-endian byte stream, each as a 4-byte element
 * count followed by the encoded elements. Every element is handed to the shared INSTANCE converter
 * for its type, whether a member type or String. Read, AllocationSize and Write in each class
 * agree on this layout: AllocationSize counts the bytes Write emits, and Read consumes them in the
 * same order. A null value is written as an empty collection.
 */
using System.Collections.Generic;
using System;
using System.Runtime.CompilerServices;
using System.Linq;
using Jalrivio.Native;

namespace Jalrivio.Native {
    class FfiConverterSequenceTypeWorkspaceMember: FfiConverterRustBuffer<WorkspaceMember[]> {
    public static FfiConverterSequenceTypeWorkspaceMember INSTANCE = new FfiConverterSequenceTypeWorkspaceMember();

    /// <summary>
    /// Reads the count, then decodes exactly that many elements in order with the element
    /// converter, so the stream ends up just past the last element.
    /// </summary>
    public override WorkspaceMember[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        // A zero count returns the shared empty array instead of allocating a new one.
        if (length == 0) {
            return Array.Empty<WorkspaceMember>();
        }
        
        // A negative count makes this array creation throw OverflowException before any element is
        // read.
        var result = new WorkspaceMember[length];
        var readerFn = FfiConverterTypeWorkspaceMember.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            result[i] = readerFn(stream);
        }
        return result;
    }

    /// <summary>
    /// Counts the 4-byte count prefix plus each element's own size. For example, two elements sized
    /// 10 and 12 give 4 + 10 + 12 = 26. Enumerable.Sum over int is checked, so a total above
    /// int.MaxValue throws OverflowException.
    /// </summary>
    public override int AllocationSize(WorkspaceMember[] value) {
        var sizeForLength = 4;

        // Null costs only the prefix, because Write emits just a zero count for it.
        if (value == null) {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeWorkspaceMember.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(WorkspaceMember[] value, BigEndianStream stream) {
        if (value == null) {
            // Null is encoded exactly like an empty array, so reading it back yields an empty
            // array, not null.
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerAction = FfiConverterTypeWorkspaceMember.INSTANCE.Write;
        // Elements are written in index order, the same order Read fills the result.
        value.ForEach(item => writerAction(item, stream));
    }
}
    /// <summary>
    /// Same layout and null handling as the WorkspaceMember sequence, with Mark elements.
    /// </summary>
    class FfiConverterSequenceTypeMark: FfiConverterRustBuffer<Mark[]> {
    public static FfiConverterSequenceTypeMark INSTANCE = new FfiConverterSequenceTypeMark();

    public override Mark[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return Array.Empty<Mark>();
        }
        
        var result = new Mark[length];
        var readerFn = FfiConverterTypeMark.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            result[i] = readerFn(stream);
        }
        return result;
    }

    public override int AllocationSize(Mark[] value) {
        var sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }
        var allocationSizeFn = FfiConverterTypeMark.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));
        return sizeForLength + sizeForItems;
    }

    public override void Write(Mark[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }
        stream.WriteInt(value.Length);
        var writerAction = FfiConverterTypeMark.INSTANCE.Write;
        value.ForEach(item => writerAction(item, stream));
    }
}
    class FfiConverterDictionaryStringString: FfiConverterRustBuffer<Dictionary<String, String>> {
    public static FfiConverterDictionaryStringString INSTANCE = new FfiConverterDictionaryStringString();

    /// <summary>
    /// Entries are read as key then value, pair by pair, matching the order Write emits them.
    /// </summary>
    public override Dictionary<String, String> Read(BigEndianStream stream) {
        int length = stream.ReadInt();
        // The count presizes the dictionary. A negative count throws ArgumentOutOfRangeException
        // here.
        var result = new Dictionary<String, String>(length);
        var keyReaderFn = FfiConverterString.INSTANCE.Read;
        var valueReaderFn = FfiConverterString.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            var key = keyReaderFn(stream);
            var value = valueReaderFn(stream);
            // The indexer overwrites, so if a key appears twice, the later value wins and the
            // result has fewer entries than the count.
            result[key] = value;
        }
        return result;
    }

    public override int AllocationSize(Dictionary<String, String> value) {
        var sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        var allocationKeySizeFn = FfiConverterString.INSTANCE.AllocationSize;
        var allocationKValueSizeFn = FfiConverterString.INSTANCE.AllocationSize;
        // Each entry costs its key's encoded size plus its value's. A null dictionary stops at the
        // 4-byte prefix above.
        var sizeForItems = value.Sum(item => 
            allocationKeySizeFn(item.Key) + allocationKValueSizeFn(item.Value)
        );
        
        return sizeForLength + sizeForItems;
    }

    public override void Write(Dictionary<String, String> value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }


        stream.WriteInt(value.Count);
        var keyWriterFn = FfiConverterString.INSTANCE.Write;
        var valueWriterFn = FfiConverterString.INSTANCE.Write;
        // Entries follow the dictionary's enumeration order, and each key is written immediately
        // before its value, which Read depends on.
        foreach (var kvp in value) {
            keyWriterFn(kvp.Key, stream);
            valueWriterFn(kvp.Value, stream);
        }
    }
}
    /// <summary>
    /// Same layout as the String-to-String dictionary, but values are encoded by the TaskLineInput
    /// converter.
    /// </summary>
    class FfiConverterDictionaryStringTypeTaskLineInput: FfiConverterRustBuffer<Dictionary<String, TaskLineInput>> {
    public static FfiConverterDictionaryStringTypeTaskLineInput INSTANCE = new FfiConverterDictionaryStringTypeTaskLineInput();

    public override Dictionary<String, TaskLineInput> Read(BigEndianStream stream) {
        int length = stream.ReadInt();
        var result = new Dictionary<String, TaskLineInput>(length);
        var keyReaderFn = FfiConverterString.INSTANCE.Read;
        var valueReaderFn = FfiConverterTypeTaskLineInput.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            var key = keyReaderFn(stream);
            var value = valueReaderFn(stream);
            // As above, a repeated key keeps only its last value.
            result[key] = value;
        }
        return result;
    }

    public override int AllocationSize(Dictionary<String, TaskLineInput> value) {
        var sizeForLength = 4;
        if (value == null) {
            return sizeForLength;
        }
        var allocationKeySizeFn = FfiConverterString.INSTANCE.AllocationSize;
        var allocationKValueSizeFn = FfiConverterTypeTaskLineInput.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => 
            allocationKeySizeFn(item.Key) + allocationKValueSizeFn(item.Value)
        );
        
        return sizeForLength + sizeForItems;
    }

    public override void Write(Dictionary<String, TaskLineInput> value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }


        // The count written is the number of entries that follow as key/value pairs.
        stream.WriteInt(value.Count);
        var keyWriterFn = FfiConverterString.INSTANCE.Write;
        var valueWriterFn = FfiConverterTypeTaskLineInput.INSTANCE.Write;
        foreach (var kvp in value) {
            keyWriterFn(kvp.Key, stream);
            valueWriterFn(kvp.Value, stream);
        }
    }
}
}
