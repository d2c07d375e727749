/*
 * Holds an admin notebook view (id, name, color, creator, two flags, grants) and converts it to
 * and from a big-endian stream. Read, AllocationSize and Write all visit the seven fields in one
 * fixed order: four strings, two booleans, then the grant sequence. That order is the wire format,
 * so changing it in one method but not the others would misalign every later field.
 */
#pragma warning disable 8625
using Jalrivio.Native;

namespace Jalrivio {
    namespace Native {
        
        
        
        public record AdminNotebook(
            string Id, 
            string Name, 
            string Color, 
            string CreatedBy, 
            bool Mine, 
            bool InTrash, 
            NotebookGrant[] Grants
        ) {}
        
        class FfiConverterTypeAdminNotebook: FfiConverterRustBuffer<AdminNotebook> {
            /// <summary>
            /// One shared converter instance; other converters can reuse it without allocating.
            /// </summary>
            public static FfiConverterTypeAdminNotebook INSTANCE = new FfiConverterTypeAdminNotebook();

            public override AdminNotebook Read(BigEndianStream stream) {
                // C# evaluates arguments left to right, so each Read call consumes the stream in
                // the record's positional parameter order.
                return new AdminNotebook(
                    FfiConverterString.INSTANCE.Read(stream),
                    FfiConverterString.INSTANCE.Read(stream),
                    FfiConverterString.INSTANCE.Read(stream),
                    FfiConverterString.INSTANCE.Read(stream),
                    FfiConverterBoolean.INSTANCE.Read(stream),
                    FfiConverterBoolean.INSTANCE.Read(stream),
                    FfiConverterSequenceTypeNotebookGrant.INSTANCE.Read(stream)
                );
            }

            /// <summary>
            /// Returns the total byte count Write produces for this value, summing each field
            /// converter's size.
            /// </summary>
            public override int AllocationSize(AdminNotebook value) {
                return 
                    FfiConverterString.INSTANCE.AllocationSize(value.Id) +
                    FfiConverterString.INSTANCE.AllocationSize(value.Name) +
                    FfiConverterString.INSTANCE.AllocationSize(value.Color) +
                    FfiConverterString.INSTANCE.AllocationSize(value.CreatedBy) +
                    FfiConverterBoolean.INSTANCE.AllocationSize(value.Mine) +
                    FfiConverterBoolean.INSTANCE.AllocationSize(value.InTrash) +
                    FfiConverterSequenceTypeNotebookGrant.INSTANCE.AllocationSize(value.Grants);
            }

            /// <summary>
            /// Must emit fields in exactly the order Read consumes them.
            /// </summary>
            public override void Write(AdminNotebook value, BigEndianStream stream) {
                FfiConverterString.INSTANCE.Write(value.Id, stream);
                FfiConverterString.INSTANCE.Write(value.Name, stream);
                FfiConverterString.INSTANCE.Write(value.Color, stream);
                FfiConverterString.INSTANCE.Write(value.CreatedBy, stream);
                FfiConverterBoolean.INSTANCE.Write(value.Mine, stream);
                FfiConverterBoolean.INSTANCE.Write(value.InTrash, stream);
                FfiConverterSequenceTypeNotebookGrant.INSTANCE.Write(value.Grants, stream);
            }
        }
    }
}
#pragma warning restore 8625
