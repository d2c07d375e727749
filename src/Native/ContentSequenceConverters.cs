/*
 * Turns arrays of content records into bytes on a big-endian stream, reads them back, and computes
 * how many bytes each array will take. Every class uses the same layout: a four-byte signed count,
 * then each element encoded by the matching per-element converter's INSTANCE, in index order.
 * AllocationSize, Write and Read must agree on that layout, so the size reported for a value
 * equals what Write emits, and Read, started at the same position, rebuilds the array. A null
 * array is written exactly like an empty one, so it reads back as an empty array, never null. The
 * classes keep no per-call state, so each exposes one shared INSTANCE.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Jalrivio.Native;








namespace Jalrivio.Native {
    /// <summary>
    /// Converts Attr arrays. Like every class here, it handles only the length prefix and the loop,
    /// and leaves each element's bytes to the Attr element converter, so changing how one Attr is
    /// encoded needs no edit here.
    /// </summary>
    class FfiConverterSequenceTypeAttr: FfiConverterRustBuffer<Attr[]> {
        /// <summary>
        /// Shared converter object for Attr arrays. The class has no fields, so one instance can
        /// serve every call.
        /// </summary>
        public static FfiConverterSequenceTypeAttr INSTANCE = new FfiConverterSequenceTypeAttr();

        /// <summary>
        /// Reads the count, then exactly that many Attr values. The stream is left just past the
        /// last element, ready for whatever field follows.
        /// </summary>
        public override Attr[] Read(BigEndianStream stream) {
            var length = stream.ReadInt();
            // A zero count returns an empty array at once. Read therefore never yields null, even
            // when the array that was written was null.
            if (length == 0) {
                return [];
            } else {
                // The array is sized from the count on the wire before any element is read. A
                // negative count makes this allocation throw. A count larger than the data that
                // remains fails inside the element reader.
                var result = new Attr[length];
                Func<BigEndianStream, Attr> readFn = FfiConverterTypeAttr.INSTANCE.Read;
                for (int i = 0; i < length; i++) {
                    // Elements are stored by index, so their order matches the order Write emitted
                    // them in.
                    result[i] = readFn(stream);
                }
                return result;
            }
        }

        /// <summary>
        /// Returns the exact byte count Write produces: four for the prefix plus each element's own
        /// size. Example: three Attr values of 5, 7 and 9 bytes give 4 + 21 = 25. An empty array
        /// gives 4.
        /// </summary>
        public override int AllocationSize(Attr[] value) {
            var sizeForLength = 4;
            // Null costs only the prefix. This matches Write, which emits a single zero count for
            // null.
            if (value == null) {
                return sizeForLength;
            }

            Func<Attr, int> sizeFn = FfiConverterTypeAttr.INSTANCE.AllocationSize;
            // LINQ's integer Sum is checked, so element sizes whose total exceeds int range throw
            // OverflowException instead of wrapping.
            var sizeForItems = value.Sum(item => sizeFn(item));
            return sizeForLength + sizeForItems;
        }

        /// <summary>
        /// Writes the count, then each element. The bytes written must match AllocationSize for the
        /// same value.
        /// </summary>
        public override void Write(Attr[] value, BigEndianStream stream) {
            if (value == null) {
                // Null and an empty array produce the same bytes, a zero count, so a reader cannot
                // tell them apart.
                stream.WriteInt(0);
                return;
            }
            stream.WriteInt(value.Length);
            Action<Attr, BigEndianStream> writeFn = FfiConverterTypeAttr.INSTANCE.Write;
            // Elements must be written in array order, because Read assigns them to indices 0
            // upward.
            value.ForEach((item) => {
                writeFn(item, stream);
            });
        }
    }

    /// <summary>
    /// Uses the same count-then-elements layout for BacklinkInfo arrays. The element bytes come
    /// entirely from the BacklinkInfo element converter.
    /// </summary>
    class FfiConverterSequenceTypeBacklinkInfo: FfiConverterRustBuffer<BacklinkInfo[]> {
        public static FfiConverterSequenceTypeBacklinkInfo INSTANCE = new FfiConverterSequenceTypeBacklinkInfo();

        public override BacklinkInfo[] Read(BigEndianStream stream) {
            // Example: a stored array of two BacklinkInfo values reads as the count 2, followed by
            // two element reads back to back.
            var length = stream.ReadInt();
            if (length == 0) {
                return [];
            } else {
                var result = new BacklinkInfo[length];
                Func<BigEndianStream, BacklinkInfo> readFn = FfiConverterTypeBacklinkInfo.INSTANCE.Read;
                for (int i = 0; i < length; i++) {
                    result[i] = readFn(stream);
                }
                return result;
            }
        }

        /// <summary>
        /// Mirrors Write. Null and empty arrays both give 4; any other array gives 4 plus each
        /// element's reported size.
        /// </summary>
        public override int AllocationSize(BacklinkInfo[] value) {
            var sizeForLength = 4;
            if (value == null) {
                return sizeForLength;
            }

            Func<BacklinkInfo, int> sizeFn = FfiConverterTypeBacklinkInfo.INSTANCE.AllocationSize;
            var sizeForItems = value.Sum(item => sizeFn(item));
            return sizeForLength + sizeForItems;
        }

        public override void Write(BacklinkInfo[] value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteInt(0);
                return;
            }
            // The prefix is the array's Length, so it always equals the number of elements written
            // after it.
            stream.WriteInt(value.Length);
            Action<BacklinkInfo, BigEndianStream> writeFn = FfiConverterTypeBacklinkInfo.INSTANCE.Write;
            value.ForEach((item) => {
                writeFn(item, stream);
            });
        }
    }

    /// <summary>
    /// Converter for BlockSlice arrays, encoded as a count followed by the elements in order.
    /// </summary>
    class FfiConverterSequenceTypeBlockSlice: FfiConverterRustBuffer<BlockSlice[]> {
        public static FfiConverterSequenceTypeBlockSlice INSTANCE = new FfiConverterSequenceTypeBlockSlice();

        public override BlockSlice[] Read(BigEndianStream stream) {
            var length = stream.ReadInt();
            // A zero count returns a new empty array without calling the element converter, so no
            // bytes beyond the prefix are consumed.
            if (length == 0) {
                return [];
            } else {
                var result = new BlockSlice[length];
                Func<BigEndianStream, BlockSlice> readFn = FfiConverterTypeBlockSlice.INSTANCE.Read;
                for (int i = 0; i < length; i++) {
                    result[i] = readFn(stream);
                }
                return result;
            }
        }

        /// <summary>
        /// Reports the same total that Write emits. Example: two BlockSlice entries of 12 bytes
        /// each give 4 + 24 = 28.
        /// </summary>
        public override int AllocationSize(BlockSlice[] value) {
            var sizeForLength = 4;
            if (value == null) {
                return sizeForLength;
            }

            Func<BlockSlice, int> sizeFn = FfiConverterTypeBlockSlice.INSTANCE.AllocationSize;
            var sizeForItems = value.Sum(item => sizeFn(item));
            return sizeForLength + sizeForItems;
        }

        public override void Write(BlockSlice[] value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteInt(0);
                return;
            }
            // The count goes out before any element, so the reader knows how many elements to
            // expect and needs no end marker.
            stream.WriteInt(value.Length);
            Action<BlockSlice, BigEndianStream> writeFn = FfiConverterTypeBlockSlice.INSTANCE.Write;
            value.ForEach((item) => {
                writeFn(item, stream);
            });
        }
    }

    /// <summary>
    /// Converter for BoxContent arrays, using the shared count-then-elements layout.
    /// </summary>
    class FfiConverterSequenceTypeBoxContent: FfiConverterRustBuffer<BoxContent[]> {
        public static FfiConverterSequenceTypeBoxContent INSTANCE = new FfiConverterSequenceTypeBoxContent();

        public override BoxContent[] Read(BigEndianStream stream) {
            var length = stream.ReadInt();
            if (length == 0) {
                return [];
            } else {
                var result = new BoxContent[length];
                Func<BigEndianStream, BoxContent> readFn = FfiConverterTypeBoxContent.INSTANCE.Read;
                for (int i = 0; i < length; i++) {
                    // Each readFn call moves the stream past one BoxContent, so the next pass of
                    // the loop starts at the following element.
                    result[i] = readFn(stream);
                }
                return result;
            }
        }

        public override int AllocationSize(BoxContent[] value) {
            var sizeForLength = 4;
            if (value == null) {
                return sizeForLength;
            }

            // The element converter's method is bound to a delegate once, so the per-item lambda
            // is a plain call.
            Func<BoxContent, int> sizeFn = FfiConverterTypeBoxContent.INSTANCE.AllocationSize;
            var sizeForItems = value.Sum(item => sizeFn(item));
            return sizeForLength + sizeForItems;
        }

        public override void Write(BoxContent[] value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteInt(0);
                return;
            }
            // Writing the count first lets Read allocate the whole array before decoding any
            // element.
            stream.WriteInt(value.Length);
            Action<BoxContent, BigEndianStream> writeFn = FfiConverterTypeBoxContent.INSTANCE.Write;
            value.ForEach((item) => {
                writeFn(item, stream);
            });
        }
    }

    /// <summary>
    /// Converter for BoxCursor arrays.
    /// </summary>
    class FfiConverterSequenceTypeBoxCursor: FfiConverterRustBuffer<BoxCursor[]> {
        public static FfiConverterSequenceTypeBoxCursor INSTANCE = new FfiConverterSequenceTypeBoxCursor();

        public override BoxCursor[] Read(BigEndianStream stream) {
            // ReadInt returns the count that WriteInt stored for this array in Write.
            var length = stream.ReadInt();
            if (length == 0) {
                return [];
            } else {
                var result = new BoxCursor[length];
                Func<BigEndianStream, BoxCursor> readFn = FfiConverterTypeBoxCursor.INSTANCE.Read;
                for (int i = 0; i < length; i++) {
                    result[i] = readFn(stream);
                }
                return result;
            }
        }

        /// <summary>
        /// Example: an array holding one BoxCursor of 16 bytes reports 4 + 16 = 20.
        /// </summary>
        public override int AllocationSize(BoxCursor[] value) {
            var sizeForLength = 4;
            if (value == null) {
                return sizeForLength;
            }

            Func<BoxCursor, int> sizeFn = FfiConverterTypeBoxCursor.INSTANCE.AllocationSize;
            var sizeForItems = value.Sum(item => sizeFn(item));
            return sizeForLength + sizeForItems;
        }

        public override void Write(BoxCursor[] value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteInt(0);
                return;
            }
            stream.WriteInt(value.Length);
            // Element encoding is left to the BoxCursor converter; this method adds only the
            // prefix.
            Action<BoxCursor, BigEndianStream> writeFn = FfiConverterTypeBoxCursor.INSTANCE.Write;
            value.ForEach((item) => {
                writeFn(item, stream);
            });
        }
    }

    /// <summary>
    /// Converter for CodeLanguage arrays, with the same layout as the others in this namespace.
    /// </summary>
    class FfiConverterSequenceTypeCodeLanguage: FfiConverterRustBuffer<CodeLanguage[]> {
        public static FfiConverterSequenceTypeCodeLanguage INSTANCE = new FfiConverterSequenceTypeCodeLanguage();

        public override CodeLanguage[] Read(BigEndianStream stream) {
            var length = stream.ReadInt();
            if (length == 0) {
                return [];
            } else {
                // The result has one slot per counted element, and each slot is filled before
                // return, so none keeps its default value.
                var result = new CodeLanguage[length];
                Func<BigEndianStream, CodeLanguage> readFn = FfiConverterTypeCodeLanguage.INSTANCE.Read;
                for (int i = 0; i < length; i++) {
                    result[i] = readFn(stream);
                }
                return result;
            }
        }

        public override int AllocationSize(CodeLanguage[] value) {
            var sizeForLength = 4;
            if (value == null) {
                return sizeForLength;
            }

            Func<CodeLanguage, int> sizeFn = FfiConverterTypeCodeLanguage.INSTANCE.AllocationSize;
            // Sizes are summed per element, so CodeLanguage values of different sizes are each
            // counted at their own size.
            var sizeForItems = value.Sum(item => sizeFn(item));
            return sizeForLength + sizeForItems;
        }

        public override void Write(CodeLanguage[] value, BigEndianStream stream) {
            // Null produces one zero count and no element bytes.
            if (value == null) {
                stream.WriteInt(0);
                return;
            }
            stream.WriteInt(value.Length);
            Action<CodeLanguage, BigEndianStream> writeFn = FfiConverterTypeCodeLanguage.INSTANCE.Write;
            value.ForEach((item) => {
                writeFn(item, stream);
            });
        }
    }

    /// <summary>
    /// Converter for CommentThread arrays.
    /// </summary>
    class FfiConverterSequenceTypeCommentThread: FfiConverterRustBuffer<CommentThread[]> {
        public static FfiConverterSequenceTypeCommentThread INSTANCE = new FfiConverterSequenceTypeCommentThread();

        public override CommentThread[] Read(BigEndianStream stream) {
            var length = stream.ReadInt();
            // An empty result depends on nothing after the prefix; only the four count bytes are
            // consumed.
            if (length == 0) {
                return [];
            } else {
                var result = new CommentThread[length];
                Func<BigEndianStream, CommentThread> readFn = FfiConverterTypeCommentThread.INSTANCE.Read;
                for (int i = 0; i < length; i++) {
                    result[i] = readFn(stream);
                }
                return result;
            }
        }

        public override int AllocationSize(CommentThread[] value) {
            var sizeForLength = 4;
            // Null is sized as an empty array, which matches what Write emits for it.
            if (value == null) {
                return sizeForLength;
            }

            Func<CommentThread, int> sizeFn = FfiConverterTypeCommentThread.INSTANCE.AllocationSize;
            var sizeForItems = value.Sum(item => sizeFn(item));
            return sizeForLength + sizeForItems;
        }

        public override void Write(CommentThread[] value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteInt(0);
                return;
            }
            // Example: a CommentThread array of length 3 is written as the count 3 followed by
            // three element encodings.
            stream.WriteInt(value.Length);
            Action<CommentThread, BigEndianStream> writeFn = FfiConverterTypeCommentThread.INSTANCE.Write;
            value.ForEach((item) => {
                writeFn(item, stream);
            });
        }
    }

    /// <summary>
    /// Converter for ConnectedApp arrays. It handles only the length prefix and the loop.
    /// </summary>
    class FfiConverterSequenceTypeConnectedApp: FfiConverterRustBuffer<ConnectedApp[]> {
        public static FfiConverterSequenceTypeConnectedApp INSTANCE = new FfiConverterSequenceTypeConnectedApp();

        public override ConnectedApp[] Read(BigEndianStream stream) {
            var length = stream.ReadInt();
            if (length == 0) {
                return [];
            } else {
                // The array is allocated once at its final size, and elements are stored into it
                // directly.
                var result = new ConnectedApp[length];
                Func<BigEndianStream, ConnectedApp> readFn = FfiConverterTypeConnectedApp.INSTANCE.Read;
                for (int i = 0; i < length; i++) {
                    result[i] = readFn(stream);
                }
                return result;
            }
        }

        public override int AllocationSize(ConnectedApp[] value) {
            var sizeForLength = 4;
            if (value == null) {
                return sizeForLength;
            }

            Func<ConnectedApp, int> sizeFn = FfiConverterTypeConnectedApp.INSTANCE.AllocationSize;
            // Example: ConnectedApp elements of 10 and 14 bytes sum to 24, so the method returns
            // 28.
            var sizeForItems = value.Sum(item => sizeFn(item));
            return sizeForLength + sizeForItems;
        }

        public override void Write(ConnectedApp[] value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteInt(0);
                return;
            }
            stream.WriteInt(value.Length);
            Action<ConnectedApp, BigEndianStream> writeFn = FfiConverterTypeConnectedApp.INSTANCE.Write;
            // The lambda captures the stream, so every element writes into the same stream, after
            // the prefix.
            value.ForEach((item) => {
                writeFn(item, stream);
            });
        }
    }

    /// <summary>
    /// Converter for ContentNode arrays.
    /// </summary>
    class FfiConverterSequenceTypeContentNode: FfiConverterRustBuffer<ContentNode[]> {
        public static FfiConverterSequenceTypeContentNode INSTANCE = new FfiConverterSequenceTypeContentNode();

        public override ContentNode[] Read(BigEndianStream stream) {
            var length = stream.ReadInt();
            if (length == 0) {
                return [];
            } else {
                var result = new ContentNode[length];
                Func<BigEndianStream, ContentNode> readFn = FfiConverterTypeContentNode.INSTANCE.Read;
                for (int i = 0; i < length; i++) {
                    // If an element read throws, the exception propagates and the partly filled
                    // array is discarded.
                    result[i] = readFn(stream);
                }
                return result;
            }
        }

        public override int AllocationSize(ContentNode[] value) {
            var sizeForLength = 4;
            if (value == null) {
                return sizeForLength;
            }

            Func<ContentNode, int> sizeFn = FfiConverterTypeContentNode.INSTANCE.AllocationSize;
            // An empty ContentNode array sums to 0, so the total is just the four-byte prefix.
            var sizeForItems = value.Sum(item => sizeFn(item));
            return sizeForLength + sizeForItems;
        }

        public override void Write(ContentNode[] value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteInt(0);
                return;
            }
            // The count and the elements that follow always agree, because the count is taken from
            // the same array that is then written.
            stream.WriteInt(value.Length);
            Action<ContentNode, BigEndianStream> writeFn = FfiConverterTypeContentNode.INSTANCE.Write;
            value.ForEach((item) => {
                writeFn(item, stream);
            });
        }
    }

    /// <summary>
    /// Converter for DeletionWorkspace arrays.
    /// </summary>
    class FfiConverterSequenceTypeDeletionWorkspace: FfiConverterRustBuffer<DeletionWorkspace[]> {
        public static FfiConverterSequenceTypeDeletionWorkspace INSTANCE = new FfiConverterSequenceTypeDeletionWorkspace();

        public override DeletionWorkspace[] Read(BigEndianStream stream) {
            var length = stream.ReadInt();
            if (length == 0) {
                return [];
            } else {
                var result = new DeletionWorkspace[length];
                Func<BigEndianStream, DeletionWorkspace> readFn = FfiConverterTypeDeletionWorkspace.INSTANCE.Read;
                for (int i = 0; i < length; i++) {
                    // Elements are decoded strictly one after another; each read starts where the
                    // previous one ended.
                    result[i] = readFn(stream);
                }
                return result;
            }
        }

        public override int AllocationSize(DeletionWorkspace[] value) {
            var sizeForLength = 4;
            if (value == null) {
                return sizeForLength;
            }

            Func<DeletionWorkspace, int> sizeFn = FfiConverterTypeDeletionWorkspace.INSTANCE.AllocationSize;
            // The result must equal the bytes Write emits for the same array, element sizes
            // included.
            var sizeForItems = value.Sum(item => sizeFn(item));
            return sizeForLength + sizeForItems;
        }

        public override void Write(DeletionWorkspace[] value, BigEndianStream stream) {
            if (value == null) {
                // Writing a zero count for null keeps the stream readable: Read sees an empty
                // array and continues after it.
                stream.WriteInt(0);
                return;
            }
            stream.WriteInt(value.Length);
            Action<DeletionWorkspace, BigEndianStream> writeFn = FfiConverterTypeDeletionWorkspace.INSTANCE.Write;
            value.ForEach((item) => {
                writeFn(item, stream);
            });
        }
    }

    /// <summary>
    /// Converter for IdRemap arrays.
    /// </summary>
    class FfiConverterSequenceTypeIdRemap: FfiConverterRustBuffer<IdRemap[]> {
        public static FfiConverterSequenceTypeIdRemap INSTANCE = new FfiConverterSequenceTypeIdRemap();

        public override IdRemap[] Read(BigEndianStream stream) {
            var length = stream.ReadInt();
            if (length == 0) {
                // A zero count yields an empty array, never null, so callers can loop over the
                // result without a null check.
                return [];
            } else {
                var result = new IdRemap[length];
                Func<BigEndianStream, IdRemap> readFn = FfiConverterTypeIdRemap.INSTANCE.Read;
                for (int i = 0; i < length; i++) {
                    result[i] = readFn(stream);
                }
                return result;
            }
        }

        public override int AllocationSize(IdRemap[] value) {
            var sizeForLength = 4;
            if (value == null) {
                return sizeForLength;
            }

            // Example: four IdRemap entries of 8 bytes each give 4 + 32 = 36.
            Func<IdRemap, int> sizeFn = FfiConverterTypeIdRemap.INSTANCE.AllocationSize;
            var sizeForItems = value.Sum(item => sizeFn(item));
            return sizeForLength + sizeForItems;
        }

        public override void Write(IdRemap[] value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteInt(0);
                return;
            }
            stream.WriteInt(value.Length);
            Action<IdRemap, BigEndianStream> writeFn = FfiConverterTypeIdRemap.INSTANCE.Write;
            value.ForEach((item) => {
                // The order of the IdRemap entries is kept, because Read fills indices in the same
                // order.
                writeFn(item, stream);
            });
        }
    }

    /// <summary>
    /// Converter for InkBlob arrays.
    /// </summary>
    class FfiConverterSequenceTypeInkBlob: FfiConverterRustBuffer<InkBlob[]> {
        public static FfiConverterSequenceTypeInkBlob INSTANCE = new FfiConverterSequenceTypeInkBlob();

        public override InkBlob[] Read(BigEndianStream stream) {
            var length = stream.ReadInt();
            if (length == 0) {
                return [];
            } else {
                // The length comes straight from the stream and is not checked against the data
                // that remains. A negative value makes the allocation throw.
                var result = new InkBlob[length];
                Func<BigEndianStream, InkBlob> readFn = FfiConverterTypeInkBlob.INSTANCE.Read;
                for (int i = 0; i < length; i++) {
                    result[i] = readFn(stream);
                }
                return result;
            }
        }

        public override int AllocationSize(InkBlob[] value) {
            var sizeForLength = 4;
            if (value == null) {
                return sizeForLength;
            }

            Func<InkBlob, int> sizeFn = FfiConverterTypeInkBlob.INSTANCE.AllocationSize;
            // Each InkBlob is sized by its own converter, so elements of different lengths are
            // each counted at their own size.
            var sizeForItems = value.Sum(item => sizeFn(item));
            return sizeForLength + sizeForItems;
        }

        public override void Write(InkBlob[] value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteInt(0);
                return;
            }
            // The prefix is written before any element.
            stream.WriteInt(value.Length);
            Action<InkBlob, BigEndianStream> writeFn = FfiConverterTypeInkBlob.INSTANCE.Write;
            value.ForEach((item) => {
                writeFn(item, stream);
            });
        }
    }

    /// <summary>
    /// Converter for InkDrawItem arrays.
    /// </summary>
    class FfiConverterSequenceTypeInkDrawItem: FfiConverterRustBuffer<InkDrawItem[]> {
        public static FfiConverterSequenceTypeInkDrawItem INSTANCE = new FfiConverterSequenceTypeInkDrawItem();

        public override InkDrawItem[] Read(BigEndianStream stream) {
            var length = stream.ReadInt();
            if (length == 0) {
                return [];
            } else {
                var result = new InkDrawItem[length];
                Func<BigEndianStream, InkDrawItem> readFn = FfiConverterTypeInkDrawItem.INSTANCE.Read;
                for (int i = 0; i < length; i++) {
                    // The element reader is called once per counted item; no separator is read
                    // between items.
                    result[i] = readFn(stream);
                }
                return result;
            }
        }

        public override int AllocationSize(InkDrawItem[] value) {
            var sizeForLength = 4;
            // Null reports 4, the size of the single zero count Write emits for it.
            if (value == null) {
                return sizeForLength;
            }

            Func<InkDrawItem, int> sizeFn = FfiConverterTypeInkDrawItem.INSTANCE.AllocationSize;
            var sizeForItems = value.Sum(item => sizeFn(item));
            return sizeForLength + sizeForItems;
        }

        public override void Write(InkDrawItem[] value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteInt(0);
                return;
            }
            stream.WriteInt(value.Length);
            Action<InkDrawItem, BigEndianStream> writeFn = FfiConverterTypeInkDrawItem.INSTANCE.Write;
            // No separator is written between elements, matching Read's back-to-back decoding.
            value.ForEach((item) => {
                writeFn(item, stream);
            });
        }
    }

    /// <summary>
    /// Converter for InkMovedStroke arrays.
    /// </summary>
    class FfiConverterSequenceTypeInkMovedStroke: FfiConverterRustBuffer<InkMovedStroke[]> {
        public static FfiConverterSequenceTypeInkMovedStroke INSTANCE = new FfiConverterSequenceTypeInkMovedStroke();

        public override InkMovedStroke[] Read(BigEndianStream stream) {
            var length = stream.ReadInt();
            if (length == 0) {
                return [];
            } else {
                var result = new InkMovedStroke[length];
                Func<BigEndianStream, InkMovedStroke> readFn = FfiConverterTypeInkMovedStroke.INSTANCE.Read;
                for (int i = 0; i < length; i++) {
                    // Example: a count of 2 leads to two InkMovedStroke reads, at indices 0 and 1,
                    // before the array is returned.
                    result[i] = readFn(stream);
                }
                return result;
            }
        }

        public override int AllocationSize(InkMovedStroke[] value) {
            var sizeForLength = 4;
            if (value == null) {
                return sizeForLength;
            }

            Func<InkMovedStroke, int> sizeFn = FfiConverterTypeInkMovedStroke.INSTANCE.AllocationSize;
            // The checked Sum throws OverflowException if the combined InkMovedStroke sizes
            // overflow int.
            var sizeForItems = value.Sum(item => sizeFn(item));
            return sizeForLength + sizeForItems;
        }

        public override void Write(InkMovedStroke[] value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteInt(0);
                return;
            }
            // For an empty array this writes only the zero count, which is byte for byte the same
            // as the null case above.
            stream.WriteInt(value.Length);
            Action<InkMovedStroke, BigEndianStream> writeFn = FfiConverterTypeInkMovedStroke.INSTANCE.Write;
            value.ForEach((item) => {
                writeFn(item, stream);
            });
        }
    }

    /// <summary>
    /// Converter for InkStrokeInfo arrays.
    /// </summary>
    class FfiConverterSequenceTypeInkStrokeInfo: FfiConverterRustBuffer<InkStrokeInfo[]> {
        public static FfiConverterSequenceTypeInkStrokeInfo INSTANCE = new FfiConverterSequenceTypeInkStrokeInfo();

        public override InkStrokeInfo[] Read(BigEndianStream stream) {
            var length = stream.ReadInt();
            if (length == 0) {
                return [];
            } else {
                var result = new InkStrokeInfo[length];
                Func<BigEndianStream, InkStrokeInfo> readFn = FfiConverterTypeInkStrokeInfo.INSTANCE.Read;
                for (int i = 0; i < length; i++) {
                    // Each InkStrokeInfo is decoded by its element converter, in the order the
                    // elements were written.
                    result[i] = readFn(stream);
                }
                return result;
            }
        }

        public override int AllocationSize(InkStrokeInfo[] value) {
            var sizeForLength = 4;
            if (value == null) {
                return sizeForLength;
            }

            Func<InkStrokeInfo, int> sizeFn = FfiConverterTypeInkStrokeInfo.INSTANCE.AllocationSize;
            // The total is the four-byte prefix plus the summed element sizes, as Write emits
            // them.
            var sizeForItems = value.Sum(item => sizeFn(item));
            return sizeForLength + sizeForItems;
        }

        public override void Write(InkStrokeInfo[] value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteInt(0);
                return;
            }
            stream.WriteInt(value.Length);
            Action<InkStrokeInfo, BigEndianStream> writeFn = FfiConverterTypeInkStrokeInfo.INSTANCE.Write;
            // Elements are written in index order, so Read rebuilds the same sequence.
            value.ForEach((item) => {
                writeFn(item, stream);
            });
        }
    }

    /// <summary>
    /// Converter for InkStrokeSummary arrays, using the same layout as every other class here.
    /// </summary>
    class FfiConverterSequenceTypeInkStrokeSummary: FfiConverterRustBuffer<InkStrokeSummary[]> {
        public static FfiConverterSequenceTypeInkStrokeSummary INSTANCE = new FfiConverterSequenceTypeInkStrokeSummary();

        public override InkStrokeSummary[] Read(BigEndianStream stream) {
            var length = stream.ReadInt();
            // A zero count ends the read after the prefix and returns an empty array.
            if (length == 0) {
                return [];
            } else {
                var result = new InkStrokeSummary[length];
                Func<BigEndianStream, InkStrokeSummary> readFn = FfiConverterTypeInkStrokeSummary.INSTANCE.Read;
                for (int i = 0; i < length; i++) {
                    result[i] = readFn(stream);
                }
                return result;
            }
        }

        public override int AllocationSize(InkStrokeSummary[] value) {
            var sizeForLength = 4;
            if (value == null) {
                return sizeForLength;
            }

            Func<InkStrokeSummary, int> sizeFn = FfiConverterTypeInkStrokeSummary.INSTANCE.AllocationSize;
            // Example: InkStrokeSummary elements of 6, 6 and 20 bytes give 4 + 32 = 36.
            var sizeForItems = value.Sum(item => sizeFn(item));
            return sizeForLength + sizeForItems;
        }

        public override void Write(InkStrokeSummary[] value, BigEndianStream stream) {
            if (value == null) {
                stream.WriteInt(0);
                return;
            }
            stream.WriteInt(value.Length);
            Action<InkStrokeSummary, BigEndianStream> writeFn = FfiConverterTypeInkStrokeSummary.INSTANCE.Write;
            // Each element is written right after the one before it, with no padding, so the byte
            // total matches AllocationSize.
            value.ForEach((item) => {
                writeFn(item, stream);
            });
        }
    }


}
