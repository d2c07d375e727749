/*
 * Holds five immutable records with value equality, each paired with a converter derived from
 * FfiConverterRustBuffer that moves it into and out of a BigEndianStream. Each converter's Read
 * builds its record from fields taken off the stream in a fixed order, Write emits the same fields
 * in that same order, and AllocationSize adds up the per-field sizes from the same field
 * converters. Nested values go to other converters: TemplateInfo passes its Sections array to a
 * sequence converter for TemplateSectionScope, and TextRun passes its Marks the same way. Records
 * compare field by field, except that array fields compare by reference.
 */
#nullable enable

using System;
using System.Collections.Generic;

namespace Jalrivio.Native {
    /// <summary>
    /// Immutable description of a template: identity, display and ownership strings, two counts,
    /// two flags and the list of section scopes. Values can only be set through the constructor,
    /// the copy constructor or init accessors, so an instance never changes after construction. The
    /// one exception is the Sections array, whose elements stay writable.
    /// </summary>
    public record TemplateInfo: IEquatable<TemplateInfo> {
        private readonly string id;
        private readonly string workspaceId;
        private readonly string name;
        private readonly string icon;
        private readonly string visibility;
        private readonly string kind;
        private readonly string createdBy;
        private readonly string createdAt;
        private readonly string updatedAt;
        private readonly uint taskCount;
        private readonly uint fileCount;
        private readonly bool canManage;
        private readonly bool scoped;
        private readonly TemplateSectionScope[] sections;
        /// <summary>
        /// Parameter order matches the order in which FfiConverterTypeTemplateInfo.Read takes
        /// values off the stream. Reordering parameters without changing Read would silently assign
        /// fields to the wrong properties wherever two neighbours share a type, such as the six
        /// adjacent strings.
        /// </summary>
        public TemplateInfo(string Id, string WorkspaceId, string Name, string Icon, string Visibility, string Kind, string CreatedBy, string CreatedAt, string UpdatedAt, uint TaskCount, uint FileCount, bool CanManage, bool Scoped, TemplateSectionScope[] Sections) {
            id = Id;
            workspaceId = WorkspaceId;
            name = Name;
            icon = Icon;
            visibility = Visibility;
            kind = Kind;
            createdBy = CreatedBy;
            createdAt = CreatedAt;
            updatedAt = UpdatedAt;
            taskCount = TaskCount;
            fileCount = FileCount;
            canManage = CanManage;
            scoped = Scoped;
            sections = Sections;
        }
        /// <summary>
        /// Equals requires both sides to report the same contract. A derived record that overrides
        /// this never equals a plain TemplateInfo, even when all fields match.
        /// </summary>
        protected virtual Type EqualityContract {
            get => typeof(TemplateInfo);
        }
        public string Id {
            get => id;
            init => id = value;
        }
        public string WorkspaceId {
            get => workspaceId;
            init => workspaceId = value;
        }
        public string Name {
            get => name;
            init => name = value;
        }
        public string Icon {
            get => icon;
            init => icon = value;
        }
        public string Visibility {
            get => visibility;
            init => visibility = value;
        }
        public string Kind {
            get => kind;
            init => kind = value;
        }
        public string CreatedBy {
            get => createdBy;
            init => createdBy = value;
        }
        public string CreatedAt {
            get => createdAt;
            init => createdAt = value;
        }
        public string UpdatedAt {
            get => updatedAt;
            init => updatedAt = value;
        }
        public uint TaskCount {
            get => taskCount;
            init => taskCount = value;
        }
        public uint FileCount {
            get => fileCount;
            init => fileCount = value;
        }
        public bool CanManage {
            get => canManage;
            init => canManage = value;
        }
        public bool Scoped {
            get => scoped;
            init => scoped = value;
        }
        /// <summary>
        /// Only the array reference is stored. Whoever passes the array in, or reads it out, can
        /// still change its elements, and those changes show through every record holding the same
        /// reference.
        /// </summary>
        public TemplateSectionScope[] Sections {
            get => sections;
            init => sections = value;
        }
        /// <summary>
        /// Builds "TemplateInfo { ... }". The space before the closing brace is added only when
        /// PrintMembers returns true, and here it always does.
        /// </summary>
        public override string ToString() {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append("TemplateInfo");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder)) {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }
        /// <summary>
        /// Runs a stack-depth check first, which throws InsufficientExecutionStackException rather
        /// than overflowing if printing nests too deeply. It then appends each property as "Name =
        /// value" separated by commas, in declaration order. A null string appends nothing, so a
        /// null Icon prints as "Icon = ,".
        /// </summary>
        protected virtual bool PrintMembers(System.Text.StringBuilder builder) {
            System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("Id = ");
            builder.Append(Id);
            builder.Append(", WorkspaceId = ");
            builder.Append(WorkspaceId);
            builder.Append(", Name = ");
            builder.Append(Name);
            builder.Append(", Icon = ");
            builder.Append(Icon);
            builder.Append(", Visibility = ");
            builder.Append(Visibility);
            builder.Append(", Kind = ");
            builder.Append(Kind);
            builder.Append(", CreatedBy = ");
            builder.Append(CreatedBy);
            builder.Append(", CreatedAt = ");
            builder.Append(CreatedAt);
            builder.Append(", UpdatedAt = ");
            builder.Append(UpdatedAt);
            builder.Append(", TaskCount = ");
            builder.Append(TaskCount);
            builder.Append(", FileCount = ");
            builder.Append(FileCount);
            builder.Append(", CanManage = ");
            builder.Append(CanManage);
            builder.Append(", Scoped = ");
            builder.Append(Scoped);
            builder.Append(", Sections = ");
            // StringBuilder.Append(object) calls the array's ToString, which yields the array type
            // name, for example "Jalrivio.Native.TemplateSectionScope[]", not the elements.
            builder.Append(Sections);
            return true;
        }

        /// <summary>
        /// Starts from the hash of EqualityContract and, for each property in declaration order,
        /// multiplies by -1521134295 and adds that property's hash, wrapping on overflow in the
        /// default unchecked context. Null strings, including a null Icon, contribute 0. Sections
        /// contributes its reference hash, which matches Equals comparing arrays by reference.
        /// </summary>
        public override int GetHashCode() {
            return (((((((((((((EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Id)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(WorkspaceId)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Name)) * -1521134295 + EqualityComparer<string?>.Default.GetHashCode(Icon)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Visibility)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Kind)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(CreatedBy)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(CreatedAt)) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(UpdatedAt)) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(TaskCount)) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(FileCount)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(CanManage)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(Scoped)) * -1521134295 + EqualityComparer<TemplateSectionScope[]>.Default.GetHashCode(Sections);
        }

        /// <summary>
        /// True for the same instance. Otherwise it needs a non-null other with the same
        /// EqualityContract and every property equal, checked in declaration order and stopping at
        /// the first mismatch. Strings compare by ordinal value, but Sections compares by
        /// reference. Two records with identical values and separately created empty arrays are
        /// therefore unequal.
        /// </summary>
        public virtual bool Equals(TemplateInfo? other) {
            return ReferenceEquals(this, other) || (other is not null && this.EqualityContract == other.EqualityContract && EqualityComparer<string>.Default.Equals(Id, other.Id) && EqualityComparer<string>.Default.Equals(WorkspaceId, other.WorkspaceId) && EqualityComparer<string>.Default.Equals(Name, other.Name) && EqualityComparer<string?>.Default.Equals(Icon, other.Icon) && EqualityComparer<string>.Default.Equals(Visibility, other.Visibility) && EqualityComparer<string>.Default.Equals(Kind, other.Kind) && EqualityComparer<string>.Default.Equals(CreatedBy, other.CreatedBy) && EqualityComparer<string>.Default.Equals(CreatedAt, other.CreatedAt) && EqualityComparer<string>.Default.Equals(UpdatedAt, other.UpdatedAt) && EqualityComparer<uint>.Default.Equals(TaskCount, other.TaskCount) && EqualityComparer<uint>.Default.Equals(FileCount, other.FileCount) && EqualityComparer<bool>.Default.Equals(CanManage, other.CanManage) && EqualityComparer<bool>.Default.Equals(Scoped, other.Scoped) && EqualityComparer<TemplateSectionScope[]>.Default.Equals(Sections, other.Sections));
        }
        /// <summary>
        /// Copies every property through its init accessor. Sections is copied as a reference, so
        /// the copy and the source share one array.
        /// </summary>
        protected TemplateInfo(TemplateInfo original)
        {
            Id = original.Id;
            WorkspaceId = original.WorkspaceId;
            Name = original.Name;
            Icon = original.Icon;
            Visibility = original.Visibility;
            Kind = original.Kind;
            CreatedBy = original.CreatedBy;
            CreatedAt = original.CreatedAt;
            UpdatedAt = original.UpdatedAt;
            TaskCount = original.TaskCount;
            FileCount = original.FileCount;
            CanManage = original.CanManage;
            Scoped = original.Scoped;
            Sections = original.Sections;
        }

        /// <summary>
        /// Hands back all fourteen properties in constructor order, so positional patterns line up
        /// with the constructor. Icon alone is given the out type string?.
        /// </summary>
        public void Deconstruct(out string Id, out string WorkspaceId, out string Name, out string? Icon, out string Visibility, out string Kind, out string CreatedBy, out string CreatedAt, out string UpdatedAt, out uint TaskCount, out uint FileCount, out bool CanManage, out bool Scoped, out TemplateSectionScope[] Sections) {
            Id = this.Id;
            WorkspaceId = this.WorkspaceId;
            Name = this.Name;
            Icon = this.Icon;
            Visibility = this.Visibility;
            Kind = this.Kind;
            CreatedBy = this.CreatedBy;
            CreatedAt = this.CreatedAt;
            UpdatedAt = this.UpdatedAt;
            TaskCount = this.TaskCount;
            FileCount = this.FileCount;
            CanManage = this.CanManage;
            Scoped = this.Scoped;
            Sections = this.Sections;
        }
    }
}

namespace Jalrivio.Native {


    /// <summary>
    /// Reads, sizes and writes a TemplateInfo as its fourteen fields in a fixed sequence. The three
    /// methods must list the same converters in the same order, so a change to one needs the
    /// matching change in the other two.
    /// </summary>
    class FfiConverterTypeTemplateInfo: FfiConverterRustBuffer<TemplateInfo> {
        /// <summary>
        /// The converter keeps no state besides this static field, so one shared instance serves
        /// every call.
        /// </summary>
        public static FfiConverterTypeTemplateInfo INSTANCE = new FfiConverterTypeTemplateInfo();

        /// <summary>
        /// C# evaluates constructor arguments left to right, so each Read call takes the next field
        /// off the stream in parameter order: three strings, the optional Icon, five strings, two
        /// uint counts, two booleans, then the section sequence. This order has to match Write
        /// exactly.
        /// </summary>
        public override TemplateInfo Read(BigEndianStream stream) {
            return new TemplateInfo(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream),
                FfiConverterSequenceTypeTemplateSectionScope.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// Total size is the sum of what each field's converter reports for the current value.
        /// Variable-length parts such as strings, Icon and the Sections sequence therefore depend
        /// on their content.
        /// </summary>
        public override int AllocationSize(TemplateInfo value) {
            return (
                FfiConverterString.INSTANCE.AllocationSize(value.Id) +
                FfiConverterString.INSTANCE.AllocationSize(value.WorkspaceId) +
                FfiConverterString.INSTANCE.AllocationSize(value.Name) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.Icon) +
                FfiConverterString.INSTANCE.AllocationSize(value.Visibility) +
                FfiConverterString.INSTANCE.AllocationSize(value.Kind) +
                FfiConverterString.INSTANCE.AllocationSize(value.CreatedBy) +
                FfiConverterString.INSTANCE.AllocationSize(value.CreatedAt) +
                FfiConverterString.INSTANCE.AllocationSize(value.UpdatedAt) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.TaskCount) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.FileCount) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.CanManage) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.Scoped) +
                FfiConverterSequenceTypeTemplateSectionScope.INSTANCE.AllocationSize(value.Sections)
            );
        }

        /// <summary>
        /// Emits fields in the same order that Read consumes them. Inserting, removing or
        /// reordering a line here without the same change in Read and AllocationSize shifts every
        /// later field.
        /// </summary>
        public override void Write(TemplateInfo value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Id, stream);
            FfiConverterString.INSTANCE.Write(value.WorkspaceId, stream);
            FfiConverterString.INSTANCE.Write(value.Name, stream);
            // Icon is the one string written through FfiConverterOptionalString, not
            // FfiConverterString. Read uses the same converter for it, fourth in order.
            FfiConverterOptionalString.INSTANCE.Write(value.Icon, stream);
            FfiConverterString.INSTANCE.Write(value.Visibility, stream);
            FfiConverterString.INSTANCE.Write(value.Kind, stream);
            FfiConverterString.INSTANCE.Write(value.CreatedBy, stream);
            FfiConverterString.INSTANCE.Write(value.CreatedAt, stream);
            FfiConverterString.INSTANCE.Write(value.UpdatedAt, stream);
            FfiConverterUInt32.INSTANCE.Write(value.TaskCount, stream);
            FfiConverterUInt32.INSTANCE.Write(value.FileCount, stream);
            FfiConverterBoolean.INSTANCE.Write(value.CanManage, stream);
            FfiConverterBoolean.INSTANCE.Write(value.Scoped, stream);
            FfiConverterSequenceTypeTemplateSectionScope.INSTANCE.Write(value.Sections, stream);
        }
    }
    /// <summary>
    /// Pairs a section id with a flag that says whether its subsections are included. TemplateInfo
    /// holds an array of these.
    /// </summary>
    public record TemplateSectionScope: IEquatable<TemplateSectionScope> {
        private readonly string sectionId;
        private readonly bool includeSubsections;
        public TemplateSectionScope(string SectionId, bool IncludeSubsections) {
            sectionId = SectionId;
            includeSubsections = IncludeSubsections;
        }
        protected virtual Type EqualityContract {
            get => typeof(TemplateSectionScope);
        }
        public string SectionId {
            get => sectionId;
            init => sectionId = value;
        }
        public bool IncludeSubsections {
            get => includeSubsections;
            init => includeSubsections = value;
        }
        public override string ToString() {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append("TemplateSectionScope");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder)) {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }
        protected virtual bool PrintMembers(System.Text.StringBuilder builder) {
            System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("SectionId = ");
            builder.Append(SectionId);
            builder.Append(", IncludeSubsections = ");
            builder.Append(IncludeSubsections);
            return true;
        }

        public override int GetHashCode() {
            // Same multiply-and-add scheme as TemplateInfo. The type hash is multiplied by
            // -1521134295, then the SectionId hash is added; the result is multiplied again and
            // the flag's hash is added. The flag adds 1 for true and 0 for false, so two scopes
            // with the same id differ by exactly 1 in hash.
            return (EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(SectionId)) * -1521134295 + EqualityComparer<bool>.Default.GetHashCode(IncludeSubsections);
        }

        /// <summary>
        /// Equal when the contract, SectionId (ordinal string comparison) and IncludeSubsections
        /// all match. Both fields are scalar, so unlike TemplateInfo this is full value equality.
        /// </summary>
        public virtual bool Equals(TemplateSectionScope? other) {
            return ReferenceEquals(this, other) || (other is not null && this.EqualityContract == other.EqualityContract && EqualityComparer<string>.Default.Equals(SectionId, other.SectionId) && EqualityComparer<bool>.Default.Equals(IncludeSubsections, other.IncludeSubsections));
        }
        protected TemplateSectionScope(TemplateSectionScope original)
        {
            SectionId = original.SectionId;
            IncludeSubsections = original.IncludeSubsections;
        }

        public void Deconstruct(out string SectionId, out bool IncludeSubsections) {
            SectionId = this.SectionId;
            IncludeSubsections = this.IncludeSubsections;
        }
    }
}

namespace Jalrivio.Native {


    /// <summary>
    /// Converts a TemplateSectionScope as a string followed by a boolean.
    /// </summary>
    class FfiConverterTypeTemplateSectionScope: FfiConverterRustBuffer<TemplateSectionScope> {
        public static FfiConverterTypeTemplateSectionScope INSTANCE = new FfiConverterTypeTemplateSectionScope();

        /// <summary>
        /// The string is read before the boolean because arguments evaluate left to right. Write
        /// keeps the same order.
        /// </summary>
        public override TemplateSectionScope Read(BigEndianStream stream) {
            return new TemplateSectionScope(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterBoolean.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(TemplateSectionScope value) {
            return (
                FfiConverterString.INSTANCE.AllocationSize(value.SectionId) +
                FfiConverterBoolean.INSTANCE.AllocationSize(value.IncludeSubsections)
            );
        }

        /// <summary>
        /// Order here must mirror Read: SectionId first, then IncludeSubsections.
        /// </summary>
        public override void Write(TemplateSectionScope value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.SectionId, stream);
            FfiConverterBoolean.INSTANCE.Write(value.IncludeSubsections, stream);
        }
    }
    /// <summary>
    /// Three unsigned counters for a test notification. The record does not check how they relate
    /// to one another or to any total.
    /// </summary>
    public record TestNotificationResult: IEquatable<TestNotificationResult> {
        private readonly uint sent;
        private readonly uint failed;
        private readonly uint skipped;
        public TestNotificationResult(uint Sent, uint Failed, uint Skipped) {
            sent = Sent;
            failed = Failed;
            skipped = Skipped;
        }
        protected virtual Type EqualityContract {
            get => typeof(TestNotificationResult);
        }
        public uint Sent {
            get => sent;
            init => sent = value;
        }
        public uint Failed {
            get => failed;
            init => failed = value;
        }
        public uint Skipped {
            get => skipped;
            init => skipped = value;
        }
        public override string ToString() {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append("TestNotificationResult");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder)) {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }
        protected virtual bool PrintMembers(System.Text.StringBuilder builder) {
            System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("Sent = ");
            builder.Append(Sent);
            builder.Append(", Failed = ");
            builder.Append(Failed);
            builder.Append(", Skipped = ");
            builder.Append(Skipped);
            return true;
        }

        public override int GetHashCode() {
            // Folds Sent, Failed and Skipped in that order. A uint hashes as its value
            // reinterpreted as int, so swapping counts generally changes the hash. For example,
            // Sent=1, Failed=0 and Sent=0, Failed=1 differ at that step by 1 - (-1521134295),
            // which wraps to a non-zero value.
            return ((EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(Sent)) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(Failed)) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(Skipped);
        }

        public virtual bool Equals(TestNotificationResult? other) {
            return ReferenceEquals(this, other) || (other is not null && this.EqualityContract == other.EqualityContract && EqualityComparer<uint>.Default.Equals(Sent, other.Sent) && EqualityComparer<uint>.Default.Equals(Failed, other.Failed) && EqualityComparer<uint>.Default.Equals(Skipped, other.Skipped));
        }
        protected TestNotificationResult(TestNotificationResult original)
        {
            Sent = original.Sent;
            Failed = original.Failed;
            Skipped = original.Skipped;
        }

        public void Deconstruct(out uint Sent, out uint Failed, out uint Skipped) {
            Sent = this.Sent;
            Failed = this.Failed;
            Skipped = this.Skipped;
        }
    }
}

namespace Jalrivio.Native {


    /// <summary>
    /// Converts a TestNotificationResult as three uint values: Sent, Failed, Skipped.
    /// </summary>
    class FfiConverterTypeTestNotificationResult: FfiConverterRustBuffer<TestNotificationResult> {
        public static FfiConverterTypeTestNotificationResult INSTANCE = new FfiConverterTypeTestNotificationResult();

        /// <summary>
        /// The three reads fill Sent, Failed and Skipped in argument order, so the stream order
        /// defines which count is which.
        /// </summary>
        public override TestNotificationResult Read(BigEndianStream stream) {
            return new TestNotificationResult(
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream)
            );
        }

        /// <summary>
        /// Each field uses the same uint converter, so the result is three times that converter's
        /// size for one value.
        /// </summary>
        public override int AllocationSize(TestNotificationResult value) {
            return (
                FfiConverterUInt32.INSTANCE.AllocationSize(value.Sent) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.Failed) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.Skipped)
            );
        }

        public override void Write(TestNotificationResult value, BigEndianStream stream) {
            FfiConverterUInt32.INSTANCE.Write(value.Sent, stream);
            FfiConverterUInt32.INSTANCE.Write(value.Failed, stream);
            FfiConverterUInt32.INSTANCE.Write(value.Skipped, stream);
        }
    }
    /// <summary>
    /// Pair of unsigned positions. Nothing here requires From to be at most To, so callers that
    /// need an ordered range must check it themselves.
    /// </summary>
    public record TextRange: IEquatable<TextRange> {
        private readonly uint from;
        private readonly uint to;
        public TextRange(uint From, uint To) {
            from = From;
            to = To;
        }
        protected virtual Type EqualityContract {
            get => typeof(TextRange);
        }
        public uint From {
            get => from;
            init => from = value;
        }
        public uint To {
            get => to;
            init => to = value;
        }
        public override string ToString() {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append("TextRange");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder)) {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }
        protected virtual bool PrintMembers(System.Text.StringBuilder builder) {
            System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("From = ");
            builder.Append(From);
            builder.Append(", To = ");
            builder.Append(To);
            return true;
        }

        public override int GetHashCode() {
            // Order sensitive. With k = -1521134295 and h the type hash, (1,2) hashes to (h*k +
            // 1)*k + 2 and (2,1) to (h*k + 2)*k + 1. These differ by 1 - k = 1521134296, which is
            // non-zero modulo 2^32, so the two get different hashes.
            return (EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(From)) * -1521134295 + EqualityComparer<uint>.Default.GetHashCode(To);
        }

        public virtual bool Equals(TextRange? other) {
            // Equal only when both From and To match, after the contract check, so the reversed
            // pair is not equal.
            return ReferenceEquals(this, other) || (other is not null && this.EqualityContract == other.EqualityContract && EqualityComparer<uint>.Default.Equals(From, other.From) && EqualityComparer<uint>.Default.Equals(To, other.To));
        }
        protected TextRange(TextRange original)
        {
            From = original.From;
            To = original.To;
        }

        public void Deconstruct(out uint From, out uint To) {
            From = this.From;
            To = this.To;
        }
    }
}

namespace Jalrivio.Native {


    /// <summary>
    /// Converts a TextRange as two uint values, From before To.
    /// </summary>
    class FfiConverterTypeTextRange: FfiConverterRustBuffer<TextRange> {
        public static FfiConverterTypeTextRange INSTANCE = new FfiConverterTypeTextRange();

        /// <summary>
        /// From is read first, then To. Write uses the same order, so swapping either side would
        /// swap the endpoints.
        /// </summary>
        public override TextRange Read(BigEndianStream stream) {
            return new TextRange(
                FfiConverterUInt32.INSTANCE.Read(stream),
                FfiConverterUInt32.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(TextRange value) {
            return (
                FfiConverterUInt32.INSTANCE.AllocationSize(value.From) +
                FfiConverterUInt32.INSTANCE.AllocationSize(value.To)
            );
        }

        public override void Write(TextRange value, BigEndianStream stream) {
            FfiConverterUInt32.INSTANCE.Write(value.From, stream);
            FfiConverterUInt32.INSTANCE.Write(value.To, stream);
        }
    }
    /// <summary>
    /// A piece of text together with an array of Mark values. Only the array reference is held, so
    /// elements changed by whoever shares the array show through this record.
    /// </summary>
    public record TextRun: IEquatable<TextRun> {
        private readonly string text;
        private readonly Mark[] marks;
        public TextRun(string Text, Mark[] Marks) {
            text = Text;
            marks = Marks;
        }
        protected virtual Type EqualityContract {
            get => typeof(TextRun);
        }
        public string Text {
            get => text;
            init => text = value;
        }
        public Mark[] Marks {
            get => marks;
            init => marks = value;
        }
        public override string ToString() {
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
            stringBuilder.Append("TextRun");
            stringBuilder.Append(" { ");
            if (PrintMembers(stringBuilder)) {
                stringBuilder.Append(' ');
            }
            stringBuilder.Append('}');
            return stringBuilder.ToString();
        }
        protected virtual bool PrintMembers(System.Text.StringBuilder builder) {
            System.Runtime.CompilerServices.RuntimeHelpers.EnsureSufficientExecutionStack();
            builder.Append("Text = ");
            builder.Append(Text);
            builder.Append(", Marks = ");
            builder.Append(Marks);
            return true;
        }

        public override int GetHashCode() {
            // Marks contributes its reference hash, so equal hashes for equal content are only
            // guaranteed when both records share one array instance.
            return (EqualityComparer<Type>.Default.GetHashCode(EqualityContract) * -1521134295 + EqualityComparer<string>.Default.GetHashCode(Text)) * -1521134295 + EqualityComparer<Mark[]>.Default.GetHashCode(Marks);
        }

        public virtual bool Equals(TextRun? other) {
            // Text compares by ordinal value, but Marks compares by reference. Two runs with the
            // same text and separately built arrays of identical marks are unequal.
            return ReferenceEquals(this, other) || (other is not null && this.EqualityContract == other.EqualityContract && EqualityComparer<string>.Default.Equals(Text, other.Text) && EqualityComparer<Mark[]>.Default.Equals(Marks, other.Marks));
        }
        protected TextRun(TextRun original)
        {
            Text = original.Text;
            Marks = original.Marks;
        }

        public void Deconstruct(out string Text, out Mark[] Marks) {
            Text = this.Text;
            Marks = this.Marks;
        }
    }
}

namespace Jalrivio.Native {


    /// <summary>
    /// Converts a TextRun as its string followed by its Mark sequence, and delegates the sequence
    /// to FfiConverterSequenceTypeMark.
    /// </summary>
    class FfiConverterTypeTextRun: FfiConverterRustBuffer<TextRun> {
        public static FfiConverterTypeTextRun INSTANCE = new FfiConverterTypeTextRun();

        /// <summary>
        /// Text is taken off the stream before the mark sequence, following argument evaluation
        /// order, matching Write.
        /// </summary>
        public override TextRun Read(BigEndianStream stream) {
            return new TextRun(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterSequenceTypeMark.INSTANCE.Read(stream)
            );
        }

        public override int AllocationSize(TextRun value) {
            return (
                FfiConverterString.INSTANCE.AllocationSize(value.Text) +
                FfiConverterSequenceTypeMark.INSTANCE.AllocationSize(value.Marks)
            );
        }

        /// <summary>
        /// Text is written before Marks, the same order Read and AllocationSize use.
        /// </summary>
        public override void Write(TextRun value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Text, stream);
            FfiConverterSequenceTypeMark.INSTANCE.Write(value.Marks, stream);
        }
    }
}
