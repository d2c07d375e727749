/*
 * Converts an EditorSession to and from its ulong handle, either directly or as an 8-byte value in
 * a big-endian stream.
 */
namespace Jalrivio.Native {
    internal class FfiConverterTypeEditorSession: FfiConverter<EditorSession, ulong> {
        public static FfiConverterTypeEditorSession INSTANCE = new FfiConverterTypeEditorSession();

        public override ulong Lower(EditorSession value) {
            return value.CallWithPointer((thisPtr) => thisPtr);
        }

        /// <summary>
        /// Each call builds a new EditorSession around the handle, so lifting the same value twice
        /// gives two separate wrapper objects.
        /// </summary>
        public override EditorSession Lift(ulong value) {
            return new EditorSession(value);
        }

        public override EditorSession Read(BigEndianStream stream) {
            return Lift(stream.ReadULong());
        }

        /// <summary>
        /// Always 8, because Write emits exactly one ulong handle.
        /// </summary>
        public override int AllocationSize(EditorSession value) {
            return 8;
        }

        public override void Write(EditorSession value, BigEndianStream stream) {
            stream.WriteULong(Lower(value));
        }
    }
}
