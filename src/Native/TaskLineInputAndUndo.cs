/*
 * Defines two closed families of immutable value records and the converters that write them to a
 * byte stream and read them back. TaskLineInput is either Shown, with a title, a done flag and
 * optional due text, or Hidden. TaskUndo is Nothing, Restore, Patches, Places or Delete. Each
 * converter writes a four-byte integer tag counted from 1 and then the variant's fields in a fixed
 * order: Read switches on the tag, while Write and AllocationSize switch on the runtime type or
 * enum member, so the three methods of one converter must agree on tags and field order. Unknown
 * tags or unmatched values throw InternalException, and the optional integer converters put a
 * one-byte presence flag before the wrapped converter's bytes.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Runtime.CompilerServices;

#pragma warning disable 8625
namespace Jalrivio.Native { 
    /// <summary>
    /// Base of the two line-input variants. It carries no data, so its equality and hash depend
    /// only on EqualityContract, which each variant overrides with its own type. This is what keeps
    /// a Shown from ever equalling a Hidden.
    /// </summary>
    public record TaskLineInput: IEquatable<TaskLineInput> { 
        /// <summary>
        /// Builds "Name { members }", adding the extra space only when PrintMembers reports it
        /// wrote something. A bare base instance therefore prints "TaskLineInput { }": the name,
        /// then " { ", no members, then "}".
        /// </summary>
        override public string ToString() {
        var sb = new System.Text.StringBuilder();
    sb.Append("TaskLineInput");
    sb.Append(" { ");
    if (PrintMembers(sb))
        sb.Append(' ');
    sb.Append('}');
    return sb.ToString();
        }
        
        /// <summary>
        /// Returning false tells derived PrintMembers that nothing was written yet, so they do not
        /// put a ", " separator before their first member.
        /// </summary>
        protected virtual bool PrintMembers(System.Text.StringBuilder builder) { 
        return false;
        }
        
        /// <summary>
        /// Hashes only the runtime type from EqualityContract, so all instances of a variant
        /// without fields share one hash value.
        /// </summary>
        override public int GetHashCode() {
        return EqualityComparer<System.Type>.Default.GetHashCode(this.EqualityContract);
        }
        
        /// <summary>
        /// Same reference gives true at once and null gives false. Otherwise two values are equal
        /// only when their concrete variant types match. Derived Equals call this first and then
        /// compare their own fields.
        /// </summary>
        virtual public bool Equals(TaskLineInput? other) {
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }
            if (other != null)
            {
                return this.EqualityContract == other.EqualityContract;
            }
            return false;
        }
        
        /// <summary>
        /// Copy constructor that derived copy constructors chain into when a `with` expression
        /// clones a variant; the base has no state to copy.
        /// </summary>
        protected TaskLineInput(TaskLineInput original) { 
        }
        
        public TaskLineInput() : base() { 
        }

        /// <summary>
        /// Each variant overrides this with its own type. Base Equals and GetHashCode read it,
        /// which makes equality depend on the concrete variant.
        /// </summary>
        virtual protected System.Type EqualityContract
        {
            get  {
            return typeof(TaskLineInput);
            }
        }
        /// <summary>
        /// Variant carrying the line's title, completion flag and optional due text. The backing
        /// fields are readonly and are set only by the constructor or init setters, so they cannot
        /// be reassigned after creation.
        /// </summary>
        public record Shown: TaskLineInput, IEquatable<Shown> { 
            private readonly string _Title;
            private readonly bool _Done;
            /// <summary>
            /// Due is the only nullable field. On the wire, null is carried as the absent case of
            /// FfiConverterOptionalString.
            /// </summary>
            private readonly string? _Due;
            public Shown(string Title, bool Done, string? Due) : base() { 
            this._Title = Title;
            this._Done = Done;
            this._Due = Due;
            }
            
            /// <summary>
            /// Gives Shown its own contract, so base Equals rejects any other variant before the
            /// field comparison in Equals(Shown) runs.
            /// </summary>
            override protected System.Type EqualityContract
            {
                get  {
                return typeof(Shown);
                }
            }
            public string Title
            {
                get  {
                return this._Title;
                }
                init { 
                this._Title = value;
                } 
            }
            public bool Done
            {
                get  {
                return this._Done;
                }
                init { 
                this._Done = value;
                } 
            }
            public string? Due
            {
                get  {
                return this._Due;
                }
                init { 
                this._Due = value;
                } 
            }
            override public string ToString() {
        var sb = new System.Text.StringBuilder();
    sb.Append("Shown");
    sb.Append(" { ");
    if (PrintMembers(sb))
        sb.Append(' ');
    sb.Append('}');
    return sb.ToString();
            }
            
            /// <summary>
            /// Writes "Title = …, Done = …, Due = …" after any base members. For example,
            /// Shown("Buy milk", false, null) prints "Shown { Title = Buy milk, Done = False, Due =
            /// }": appending a null string adds nothing, and the closing space comes from ToString.
            /// </summary>
            protected override bool PrintMembers(System.Text.StringBuilder builder) { 
                if (base.PrintMembers(builder)) { 
                builder.Append(", ");
                }
            builder.Append("Title = ");
            builder.Append((this.Title));
            builder.Append(", Done = ");
            builder.Append((this.Done));
            builder.Append(", Due = ");
            builder.Append((this.Due));
            return true;
            }
            
            /// <summary>
            /// Starts from the type hash and folds in Title, Done and Due in that order,
            /// multiplying the running value before each addition. The unchecked block lets the
            /// multiplication wrap around rather than throw in a checked build.
            /// </summary>
            override public int GetHashCode() {
            unchecked {
            var hashCode = base.GetHashCode();
            hashCode = (hashCode * -1521134295) + EqualityComparer<System.String>.Default.GetHashCode(this.Title);
            hashCode = (hashCode * -1521134295) + EqualityComparer<System.Boolean>.Default.GetHashCode(this.Done);
            hashCode = (hashCode * -1521134295) + EqualityComparer<System.String?>.Default.GetHashCode(this.Due);
            return hashCode;
            } // unchecked
            }
            
            /// <summary>
            /// After the base type check, compares each field with its default comparer. Strings
            /// are compared by value, so two separately built Shown with the same text, flag and
            /// due are equal, and a null Due equals only another null Due.
            /// </summary>
            virtual public bool Equals(Shown? other) {
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }
            if (other != null)
            {
                return base.Equals(other) && EqualityComparer<System.String>.Default.Equals(this.Title, other.Title) && EqualityComparer<System.Boolean>.Default.Equals(this.Done, other.Done) && EqualityComparer<System.String?>.Default.Equals(this.Due, other.Due);
            }
            return false;
            }
            
            /// <summary>
            /// Copies all three backing fields; a `with` expression then applies its init setters
            /// to the copy and leaves the original unchanged.
            /// </summary>
            protected Shown(Shown original) : base(original) { 
                this._Title = original._Title;
                this._Done = original._Done;
                this._Due = original._Due;
            }

            /// <summary>
            /// Enables `var (title, done, due) = shown;` and positional patterns, in the same order
            /// as the constructor parameters.
            /// </summary>
            public void Deconstruct(out string Title, out bool Done, out string? Due) { 
                Title = this.Title;
                Done = this.Done;
                Due = this.Due;
            }
        }
        
        /// <summary>
        /// Variant with no data. Every Hidden equals every other Hidden, all share one hash, and
        /// each prints as "Hidden { }".
        /// </summary>
        public record Hidden: TaskLineInput, IEquatable<Hidden> { 
            override protected System.Type EqualityContract
            {
                get  {
                return typeof(Hidden);
                }
            }
            override public string ToString() {
        var sb = new System.Text.StringBuilder();
    sb.Append("Hidden");
    sb.Append(" { ");
    if (PrintMembers(sb))
        sb.Append(' ');
    sb.Append('}');
    return sb.ToString();
            }
            
            protected override bool PrintMembers(System.Text.StringBuilder builder) { 
            return base.PrintMembers(builder);
            }
            
            override public int GetHashCode() {
            unchecked {
            var hashCode = base.GetHashCode();
            return hashCode;
            } // unchecked
            }
            
            virtual public bool Equals(Hidden? other) {
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }
            if (other != null)
            {
                return base.Equals(other);
            }
            return false;
            }
            
            protected Hidden(Hidden original) : base(original) { 
            }
            
            public Hidden() : base() { 
            }
        }

    }
    
    /// <summary>
    /// Serializes TaskLineInput as tag 1 for Shown, followed by a string, a bool and an optional
    /// string, or as tag 2 for Hidden with nothing after the tag.
    /// </summary>
    class FfiConverterTypeTaskLineInput : FfiConverterRustBuffer<TaskLineInput> {
        public static FfiConverterRustBuffer<TaskLineInput> INSTANCE = new FfiConverterTypeTaskLineInput();

        /// <summary>
        /// Consumes the tag first, then reads the constructor arguments. C# evaluates arguments
        /// left to right, so the stream must hold Title, Done and Due in exactly the order Write
        /// puts them.
        /// </summary>
        override public TaskLineInput Read(BigEndianStream stream) {
            var value = stream.ReadInt();
            switch(value) {
                case 1: return new TaskLineInput.Shown(
                    FfiConverterString.INSTANCE.Read(stream),
                    FfiConverterBoolean.INSTANCE.Read(stream),
                    FfiConverterOptionalString.INSTANCE.Read(stream)
                    );
                case 2: return new TaskLineInput.Hidden();
                // Tag 0, negative tags and anything above 2 are rejected. The message includes the
                // offending integer.
                default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTaskLineInput.Read()", value));
            }
        }


        /// <summary>
        /// Counts the same pieces Write emits: four bytes of tag plus each field's size from its
        /// own converter. Hidden is exactly 4 bytes.
        /// </summary>
        override public int AllocationSize(TaskLineInput value) {
            switch(value) {
                case TaskLineInput.Shown variant_value: {
                    return 4
                    + FfiConverterString.INSTANCE.AllocationSize(variant_value.Title)
                    + FfiConverterBoolean.INSTANCE.AllocationSize(variant_value.Done)
                    + FfiConverterOptionalString.INSTANCE.AllocationSize(variant_value.Due)
                    ;
                }
                case TaskLineInput.Hidden variant_value: {
                    return 4;
                }
                // Reached for null, since a type pattern never matches null, and for a bare
                // TaskLineInput built through the base's public constructor.
                default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTaskLineInput.AllocationSize()", value));
            }
        }


        /// <summary>
        /// Writes the tag and then the fields in the order Read consumes them; changing either side
        /// alone would misalign every later field on the stream.
        /// </summary>
        override public void Write(TaskLineInput value, BigEndianStream stream) {
            switch(value) {
                case TaskLineInput.Shown variant_value: {
                    stream.WriteInt(1);
                    FfiConverterString.INSTANCE.Write(variant_value.Title, stream);
                    FfiConverterBoolean.INSTANCE.Write(variant_value.Done, stream);
                    FfiConverterOptionalString.INSTANCE.Write(variant_value.Due, stream);
                    break;
                }
                case TaskLineInput.Hidden variant_value: {
                    stream.WriteInt(2);
                    break;
                }
                default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTaskLineInput.Write()", value));
            }
        }



    }
    
    /// <summary>
    /// Maps the four TaskPasteKind members to tags 1 to 4 in the order listed.
    /// </summary>
    class FfiConverterTypeTaskPasteKind : FfiConverterRustBuffer<TaskPasteKind> {
        public static FfiConverterTypeTaskPasteKind INSTANCE = new FfiConverterTypeTaskPasteKind();

        override public TaskPasteKind Read(BigEndianStream stream) {
            var value = stream.ReadInt();
            switch(value) {
                case 1: return TaskPasteKind.Moved;
                case 2: return TaskPasteKind.Duplicated;
                case 3: return TaskPasteKind.Linked;
                case 4: return TaskPasteKind.Detached;
                default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTaskPasteKind.Read()", value));
            }
        }


        /// <summary>
        /// Constant size, because only the four-byte tag is ever written.
        /// </summary>
        override public int AllocationSize(TaskPasteKind value) {
            return 4;
        }


        override public void Write(TaskPasteKind value, BigEndianStream stream) {
            switch(value) {
                case TaskPasteKind.Moved:
                    stream.WriteInt(1);
                    break;
                case TaskPasteKind.Duplicated:
                    stream.WriteInt(2);
                    break;
                case TaskPasteKind.Linked:
                    stream.WriteInt(3);
                    break;
                case TaskPasteKind.Detached:
                    stream.WriteInt(4);
                    break;
                // Any integer cast to TaskPasteKind that is not one of the four named members
                // lands here and throws instead of being written.
                default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTaskPasteKind.Write()", value));
            }
        }



    }
    
    /// <summary>
    /// Base of the five undo variants. Like TaskLineInput it has no data, so equality and hashing
    /// come only from the concrete variant type.
    /// </summary>
    public record TaskUndo: IEquatable<TaskUndo> { 
        override public string ToString() {
        var sb = new System.Text.StringBuilder();
    sb.Append("TaskUndo");
    sb.Append(" { ");
    if (PrintMembers(sb))
        sb.Append(' ');
    sb.Append('}');
    return sb.ToString();
        }
        
        protected virtual bool PrintMembers(System.Text.StringBuilder builder) { 
        return false;
        }
        
        override public int GetHashCode() {
        return EqualityComparer<System.Type>.Default.GetHashCode(this.EqualityContract);
        }
        
        virtual public bool Equals(TaskUndo? other) {
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }
            if (other != null)
            {
                return this.EqualityContract == other.EqualityContract;
            }
            return false;
        }
        
        protected TaskUndo(TaskUndo original) { 
        }
        
        public TaskUndo() : base() { 
        }

        virtual protected System.Type EqualityContract
        {
            get  {
            return typeof(TaskUndo);
            }
        }
        /// <summary>
        /// Variant with no data. All Nothing values are equal, share one hash and print as "Nothing
        /// { }".
        /// </summary>
        public record Nothing: TaskUndo, IEquatable<Nothing> { 
            override protected System.Type EqualityContract
            {
                get  {
                return typeof(Nothing);
                }
            }
            override public string ToString() {
        var sb = new System.Text.StringBuilder();
    sb.Append("Nothing");
    sb.Append(" { ");
    if (PrintMembers(sb))
        sb.Append(' ');
    sb.Append('}');
    return sb.ToString();
            }
            
            protected override bool PrintMembers(System.Text.StringBuilder builder) { 
            return base.PrintMembers(builder);
            }
            
            override public int GetHashCode() {
            unchecked {
            var hashCode = base.GetHashCode();
            return hashCode;
            } // unchecked
            }
            
            virtual public bool Equals(Nothing? other) {
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }
            if (other != null)
            {
                return base.Equals(other);
            }
            return false;
            }
            
            protected Nothing(Nothing original) : base(original) { 
            }
            
            public Nothing() : base() { 
            }
        }
        
        /// <summary>
        /// Variant holding an array of trash ids; it uses tag 2 on the wire.
        /// </summary>
        public record Restore: TaskUndo, IEquatable<Restore> { 
            /// <summary>
            /// The array passed in is stored as is. The field cannot be reassigned, but its
            /// elements can still be changed through the caller's array or through TrashIds.
            /// </summary>
            private readonly string[] _TrashIds;
            public Restore(string[] TrashIds) : base() { 
            this._TrashIds = TrashIds;
            }
            
            override protected System.Type EqualityContract
            {
                get  {
                return typeof(Restore);
                }
            }
            public string[] TrashIds
            {
                get  {
                return this._TrashIds;
                }
                init { 
                this._TrashIds = value;
                } 
            }
            override public string ToString() {
        var sb = new System.Text.StringBuilder();
    sb.Append("Restore");
    sb.Append(" { ");
    if (PrintMembers(sb))
        sb.Append(' ');
    sb.Append('}');
    return sb.ToString();
            }
            
            /// <summary>
            /// Append(object) on an array writes the array's type name, not its contents, so this
            /// prints "Restore { TrashIds = System.String[] }" whatever ids it holds.
            /// </summary>
            protected override bool PrintMembers(System.Text.StringBuilder builder) { 
                if (base.PrintMembers(builder)) { 
                builder.Append(", ");
                }
            builder.Append("TrashIds = ");
            builder.Append((this.TrashIds));
            return true;
            }
            
            override public int GetHashCode() {
            unchecked {
            var hashCode = base.GetHashCode();
            // The default comparer for an array hashes by reference, so the hash follows array
            // identity and stays consistent with Equals below.
            hashCode = (hashCode * -1521134295) + EqualityComparer<System.String[]>.Default.GetHashCode(this.TrashIds);
            return hashCode;
            } // unchecked
            }
            
            virtual public bool Equals(Restore? other) {
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }
            if (other != null)
            {
                // Arrays are compared by reference here. Two Restore values built from different
                // arrays with the same ids are not equal, while a `with` copy shares the array and
                // is equal.
                return base.Equals(other) && EqualityComparer<System.String[]>.Default.Equals(this.TrashIds, other.TrashIds);
            }
            return false;
            }
            
            /// <summary>
            /// Copies the array reference, so the original and the copy share one array.
            /// </summary>
            protected Restore(Restore original) : base(original) { 
                this._TrashIds = original._TrashIds;
            }

            public void Deconstruct(out string[] TrashIds) { 
                TrashIds = this.TrashIds;
            }
        }
        
        /// <summary>
        /// Variant holding an array of TaskWas entries; it uses tag 3 on the wire. Its array is
        /// stored and compared by reference, as in Restore.
        /// </summary>
        public record Patches: TaskUndo, IEquatable<Patches> { 
            private readonly TaskWas[] _Tasks;
            public Patches(TaskWas[] Tasks) : base() { 
            this._Tasks = Tasks;
            }
            
            override protected System.Type EqualityContract
            {
                get  {
                return typeof(Patches);
                }
            }
            public TaskWas[] Tasks
            {
                get  {
                return this._Tasks;
                }
                init { 
                this._Tasks = value;
                } 
            }
            override public string ToString() {
        var sb = new System.Text.StringBuilder();
    sb.Append("Patches");
    sb.Append(" { ");
    if (PrintMembers(sb))
        sb.Append(' ');
    sb.Append('}');
    return sb.ToString();
            }
            
            protected override bool PrintMembers(System.Text.StringBuilder builder) { 
                if (base.PrintMembers(builder)) { 
                builder.Append(", ");
                }
            builder.Append("Tasks = ");
            // As in Restore, this prints the array's type name, not the entries.
            builder.Append((this.Tasks));
            return true;
            }
            
            override public int GetHashCode() {
            unchecked {
            var hashCode = base.GetHashCode();
            hashCode = (hashCode * -1521134295) + EqualityComparer<Jalrivio.Native.TaskWas[]>.Default.GetHashCode(this.Tasks);
            return hashCode;
            } // unchecked
            }
            
            virtual public bool Equals(Patches? other) {
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }
            if (other != null)
            {
                return base.Equals(other) && EqualityComparer<Jalrivio.Native.TaskWas[]>.Default.Equals(this.Tasks, other.Tasks);
            }
            return false;
            }
            
            protected Patches(Patches original) : base(original) { 
                this._Tasks = original._Tasks;
            }

            public void Deconstruct(out TaskWas[] Tasks) { 
                Tasks = this.Tasks;
            }
        }
        
        /// <summary>
        /// Same shape as Patches but a distinct variant with tag 4. Its own EqualityContract means
        /// a Places never equals a Patches, even when both hold the same array.
        /// </summary>
        public record Places: TaskUndo, IEquatable<Places> { 
            private readonly TaskWas[] _Tasks;
            public Places(TaskWas[] Tasks) : base() { 
            this._Tasks = Tasks;
            }
            
            override protected System.Type EqualityContract
            {
                get  {
                return typeof(Places);
                }
            }
            public TaskWas[] Tasks
            {
                get  {
                return this._Tasks;
                }
                init { 
                this._Tasks = value;
                } 
            }
            override public string ToString() {
        var sb = new System.Text.StringBuilder();
    sb.Append("Places");
    sb.Append(" { ");
    if (PrintMembers(sb))
        sb.Append(' ');
    sb.Append('}');
    return sb.ToString();
            }
            
            protected override bool PrintMembers(System.Text.StringBuilder builder) { 
                if (base.PrintMembers(builder)) { 
                builder.Append(", ");
                }
            builder.Append("Tasks = ");
            builder.Append((this.Tasks));
            return true;
            }
            
            override public int GetHashCode() {
            unchecked {
            var hashCode = base.GetHashCode();
            hashCode = (hashCode * -1521134295) + EqualityComparer<Jalrivio.Native.TaskWas[]>.Default.GetHashCode(this.Tasks);
            return hashCode;
            } // unchecked
            }
            
            virtual public bool Equals(Places? other) {
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }
            if (other != null)
            {
                return base.Equals(other) && EqualityComparer<Jalrivio.Native.TaskWas[]>.Default.Equals(this.Tasks, other.Tasks);
            }
            return false;
            }
            
            protected Places(Places original) : base(original) { 
                this._Tasks = original._Tasks;
            }

            public void Deconstruct(out TaskWas[] Tasks) { 
                Tasks = this.Tasks;
            }
        }
        
        /// <summary>
        /// Variant holding an array of task ids; it uses tag 5 on the wire. Storage, printing and
        /// equality of the array work as in Restore.
        /// </summary>
        public record Delete: TaskUndo, IEquatable<Delete> { 
            private readonly string[] _TaskIds;
            public Delete(string[] TaskIds) : base() { 
            this._TaskIds = TaskIds;
            }
            
            override protected System.Type EqualityContract
            {
                get  {
                return typeof(Delete);
                }
            }
            public string[] TaskIds
            {
                get  {
                return this._TaskIds;
                }
                init { 
                this._TaskIds = value;
                } 
            }
            override public string ToString() {
        var sb = new System.Text.StringBuilder();
    sb.Append("Delete");
    sb.Append(" { ");
    if (PrintMembers(sb))
        sb.Append(' ');
    sb.Append('}');
    return sb.ToString();
            }
            
            protected override bool PrintMembers(System.Text.StringBuilder builder) { 
                if (base.PrintMembers(builder)) { 
                builder.Append(", ");
                }
            builder.Append("TaskIds = ");
            builder.Append((this.TaskIds));
            return true;
            }
            
            override public int GetHashCode() {
            unchecked {
            var hashCode = base.GetHashCode();
            hashCode = (hashCode * -1521134295) + EqualityComparer<System.String[]>.Default.GetHashCode(this.TaskIds);
            return hashCode;
            } // unchecked
            }
            
            virtual public bool Equals(Delete? other) {
            if (object.ReferenceEquals(this, other))
            {
                return true;
            }
            if (other != null)
            {
                return base.Equals(other) && EqualityComparer<System.String[]>.Default.Equals(this.TaskIds, other.TaskIds);
            }
            return false;
            }
            
            protected Delete(Delete original) : base(original) { 
                this._TaskIds = original._TaskIds;
            }

            public void Deconstruct(out string[] TaskIds) { 
                TaskIds = this.TaskIds;
            }
        }

    }
    
    /// <summary>
    /// Serializes TaskUndo with tags 1 to 5 in the order the variants are declared. Restore and
    /// Delete carry a string sequence, Patches and Places a TaskWas sequence, and Nothing carries
    /// only its tag.
    /// </summary>
    class FfiConverterTypeTaskUndo : FfiConverterRustBuffer<TaskUndo> {
        public static FfiConverterRustBuffer<TaskUndo> INSTANCE = new FfiConverterTypeTaskUndo();

        /// <summary>
        /// The tag decides both the variant and which sequence converter reads the rest of the
        /// value.
        /// </summary>
        override public TaskUndo Read(BigEndianStream stream) {
            var value = stream.ReadInt();
            switch(value) {
                case 1: return new TaskUndo.Nothing();
                case 2: return new TaskUndo.Restore(
                    FfiConverterSequenceString.INSTANCE.Read(stream)
                    );
                case 3: return new TaskUndo.Patches(
                    FfiConverterSequenceTypeTaskWas.INSTANCE.Read(stream)
                    );
                case 4: return new TaskUndo.Places(
                    FfiConverterSequenceTypeTaskWas.INSTANCE.Read(stream)
                    );
                case 5: return new TaskUndo.Delete(
                    FfiConverterSequenceString.INSTANCE.Read(stream)
                    );
                default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTaskUndo.Read()", value));
            }
        }


        /// <summary>
        /// Four bytes of tag plus the size the sequence converter reports for the payload. Nothing
        /// needs only the 4-byte tag.
        /// </summary>
        override public int AllocationSize(TaskUndo value) {
            switch(value) {
                case TaskUndo.Nothing variant_value: {
                    return 4;
                }
                case TaskUndo.Restore variant_value: {
                    return 4
                    + FfiConverterSequenceString.INSTANCE.AllocationSize(variant_value.TrashIds)
                    ;
                }
                case TaskUndo.Patches variant_value: {
                    return 4
                    + FfiConverterSequenceTypeTaskWas.INSTANCE.AllocationSize(variant_value.Tasks)
                    ;
                }
                case TaskUndo.Places variant_value: {
                    return 4
                    + FfiConverterSequenceTypeTaskWas.INSTANCE.AllocationSize(variant_value.Tasks)
                    ;
                }
                case TaskUndo.Delete variant_value: {
                    return 4
                    + FfiConverterSequenceString.INSTANCE.AllocationSize(variant_value.TaskIds)
                    ;
                }
                // Reached for null or for a bare TaskUndo created through the base's public
                // constructor.
                default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTaskUndo.AllocationSize()", value));
            }
        }


        /// <summary>
        /// Patches and Places write identical bodies, so the tag alone tells them apart; exchanging
        /// tags 3 and 4 on one side only would silently swap the variants on read.
        /// </summary>
        override public void Write(TaskUndo value, BigEndianStream stream) {
            switch(value) {
                case TaskUndo.Nothing variant_value: {
                    stream.WriteInt(1);
                    break;
                }
                case TaskUndo.Restore variant_value: {
                    stream.WriteInt(2);
                    FfiConverterSequenceString.INSTANCE.Write(variant_value.TrashIds, stream);
                    break;
                }
                case TaskUndo.Patches variant_value: {
                    stream.WriteInt(3);
                    FfiConverterSequenceTypeTaskWas.INSTANCE.Write(variant_value.Tasks, stream);
                    break;
                }
                case TaskUndo.Places variant_value: {
                    stream.WriteInt(4);
                    FfiConverterSequenceTypeTaskWas.INSTANCE.Write(variant_value.Tasks, stream);
                    break;
                }
                case TaskUndo.Delete variant_value: {
                    stream.WriteInt(5);
                    FfiConverterSequenceString.INSTANCE.Write(variant_value.TaskIds, stream);
                    break;
                }
                default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTaskUndo.Write()", value));
            }
        }



    }
    
    /// <summary>
    /// Maps Page, Section and Notebook to tags 1, 2 and 3; any other tag or member value throws.
    /// </summary>
    class FfiConverterTypeTrashKind : FfiConverterRustBuffer<TrashKind> {
        public static FfiConverterTypeTrashKind INSTANCE = new FfiConverterTypeTrashKind();

        override public TrashKind Read(BigEndianStream stream) {
            var value = stream.ReadInt();
            switch(value) {
                case 1: return TrashKind.Page;
                case 2: return TrashKind.Section;
                case 3: return TrashKind.Notebook;
                default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTrashKind.Read()", value));
            }
        }


        override public int AllocationSize(TrashKind value) {
            return 4;
        }


        override public void Write(TrashKind value, BigEndianStream stream) {
            switch(value) {
                case TrashKind.Page:
                    stream.WriteInt(1);
                    break;
                case TrashKind.Section:
                    stream.WriteInt(2);
                    break;
                case TrashKind.Notebook:
                    stream.WriteInt(3);
                    break;
                default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeTrashKind.Write()", value));
            }
        }



    }
    
    /// <summary>
    /// Maps the ten ViewMarkKind members to tags 1 to 10 in the order listed. Unknown is an
    /// ordinary member with tag 10, not a fallback: unrecognized tags still throw.
    /// </summary>
    class FfiConverterTypeViewMarkKind : FfiConverterRustBuffer<ViewMarkKind> {
        public static FfiConverterTypeViewMarkKind INSTANCE = new FfiConverterTypeViewMarkKind();

        override public ViewMarkKind Read(BigEndianStream stream) {
            var value = stream.ReadInt();
            switch(value) {
                case 1: return ViewMarkKind.Bold;
                case 2: return ViewMarkKind.Italic;
                case 3: return ViewMarkKind.Underline;
                case 4: return ViewMarkKind.Strike;
                case 5: return ViewMarkKind.Code;
                case 6: return ViewMarkKind.Link;
                case 7: return ViewMarkKind.TextColor;
                case 8: return ViewMarkKind.Highlight;
                case 9: return ViewMarkKind.Comment;
                case 10: return ViewMarkKind.Unknown;
                default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeViewMarkKind.Read()", value));
            }
        }


        /// <summary>
        /// Constant four-byte size, because only the tag is written.
        /// </summary>
        override public int AllocationSize(ViewMarkKind value) {
            return 4;
        }


        override public void Write(ViewMarkKind value, BigEndianStream stream) {
            switch(value) {
                case ViewMarkKind.Bold:
                    stream.WriteInt(1);
                    break;
                case ViewMarkKind.Italic:
                    stream.WriteInt(2);
                    break;
                case ViewMarkKind.Underline:
                    stream.WriteInt(3);
                    break;
                case ViewMarkKind.Strike:
                    stream.WriteInt(4);
                    break;
                case ViewMarkKind.Code:
                    stream.WriteInt(5);
                    break;
                case ViewMarkKind.Link:
                    stream.WriteInt(6);
                    break;
                case ViewMarkKind.TextColor:
                    stream.WriteInt(7);
                    break;
                case ViewMarkKind.Highlight:
                    stream.WriteInt(8);
                    break;
                case ViewMarkKind.Comment:
                    stream.WriteInt(9);
                    break;
                case ViewMarkKind.Unknown:
                    stream.WriteInt(10);
                    break;
                default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeViewMarkKind.Write()", value));
            }
        }



    }
    /// <summary>
    /// Optional byte: a one-byte flag comes first, followed by the wrapped converter's bytes only
    /// when a value is present. Null costs 1 byte, and a value costs 1 plus FfiConverterUInt8's
    /// size for it.
    /// </summary>
    class FfiConverterOptionalUInt8: FfiConverterRustBuffer<byte?> {
    public static FfiConverterOptionalUInt8 INSTANCE = new FfiConverterOptionalUInt8();

    override public byte? Read(BigEndianStream stream) {
    // Any nonzero flag counts as present, though Write only ever emits 0 or 1.
    if (stream.ReadByte() == 0) {
        return null;
    }
    return FfiConverterUInt8.INSTANCE.Read(stream);
    }

    override public int AllocationSize(byte? value) {
        if (value == null) {
            return 1;
        } else {
            // The cast unwraps the nullable, which cannot throw because null was handled above.
            return 1 + FfiConverterUInt8.INSTANCE.AllocationSize((byte)value);
        }
    }

    override public void Write(byte? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterUInt8.INSTANCE.Write((byte)value, stream);
        }
    }
    }
    /// <summary>
    /// Optional ushort, using the same flag-then-value layout as FfiConverterOptionalUInt8 with
    /// FfiConverterUInt16 for the payload.
    /// </summary>
    class FfiConverterOptionalUInt16: FfiConverterRustBuffer<ushort?> {
    public static FfiConverterOptionalUInt16 INSTANCE = new FfiConverterOptionalUInt16();

    override public ushort? Read(BigEndianStream stream) {
    if (stream.ReadByte() == 0) {
        return null;
    }
    return FfiConverterUInt16.INSTANCE.Read(stream);
    }

    override public int AllocationSize(ushort? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterUInt16.INSTANCE.AllocationSize((ushort)value);
        }
    }

    override public void Write(ushort? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterUInt16.INSTANCE.Write((ushort)value, stream);
        }
    }
    }
    /// <summary>
    /// Optional uint, using the same flag-then-value layout with FfiConverterUInt32 for the
    /// payload.
    /// </summary>
    class FfiConverterOptionalUInt32: FfiConverterRustBuffer<uint?> {
    public static FfiConverterOptionalUInt32 INSTANCE = new FfiConverterOptionalUInt32();

    override public uint? Read(BigEndianStream stream) {
    if (stream.ReadByte() == 0) {
        return null;
    }
    return FfiConverterUInt32.INSTANCE.Read(stream);
    }

    override public int AllocationSize(uint? value) {
        if (value == null) {
            return 1;
        } else {
            return 1 + FfiConverterUInt32.INSTANCE.AllocationSize((uint)value);
        }
    }

    override public void Write(uint? value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteByte(0);
        } else {
            stream.WriteByte(1);
            FfiConverterUInt32.INSTANCE.Write((uint)value, stream);
        }
    }
    }
}
