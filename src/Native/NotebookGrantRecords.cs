using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Runtime.CompilerServices;

#pragma warning disable 8625

namespace Jalrivio.Native {
    public record NotebookGrant: System.IEquatable<NotebookGrant> {
        private readonly GrantPrincipalKind kind;
        private readonly String principalId;
        private readonly GrantRole role;
        private readonly String? name;

        public NotebookGrant(GrantPrincipalKind PrincipalKind, String PrincipalId, GrantRole Role, String? Name) {
            kind = PrincipalKind;
            principalId = PrincipalId;
            role = Role;
            name = Name;
        }

        public GrantPrincipalKind PrincipalKind {
            get { return kind; }
            init { kind = value; }
        }

        public String PrincipalId {
            get { return principalId; }
            init { principalId = value; }
        }

        public GrantRole Role {
            get { return role; }
            init { role = value; }
        }

        public String? Name {
            get { return name; }
            init { name = value; }
        }

        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("NotebookGrant");
            builder.Append(" { ");
            if (PrintMembers(builder)) {
                builder.Append(" ");
            }
            builder.Append("}");
            return builder.ToString();
        }

        public virtual bool Equals(NotebookGrant? other) {
            return (object)this == (object?)other || (other != null &&
                EqualityContract == other!.EqualityContract &&
                EqualityComparer<GrantPrincipalKind>.Default.Equals(kind, other.kind) &&
                EqualityComparer<String>.Default.Equals(principalId, other.principalId) &&
                EqualityComparer<GrantRole>.Default.Equals(role, other.role) &&
                EqualityComparer<String?>.Default.Equals(name, other.name));
        }

        // Copy constructor for the record.  We generally don't use this, because
        // records are immutable.
        protected NotebookGrant(NotebookGrant original) {
            kind = original.kind;
            principalId = original.principalId;
            role = original.role;
            name = original.name;
        }

        public void Deconstruct(out GrantPrincipalKind PrincipalKind, out String PrincipalId, out GrantRole Role, out String? Name) {
            PrincipalKind = this.PrincipalKind;
            PrincipalId = this.PrincipalId;
            Role = this.Role;
            Name = this.Name;
        }
    }

    class FfiConverterTypeNotebookGrant: FfiConverterRustBuffer<NotebookGrant> {
        
        public override NotebookGrant Read(BigEndianStream stream) {
            return new NotebookGrant(
                FfiConverterTypeGrantPrincipalKind.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterTypeGrantRole.INSTANCE.Read(stream),
                FfiConverterOptionalString.INSTANCE.Read(stream)
            );
        }
        
        public override int AllocationSize(NotebookGrant value) {
            return (
                FfiConverterTypeGrantPrincipalKind.INSTANCE.AllocationSize(value.PrincipalKind) +
                FfiConverterString.INSTANCE.AllocationSize(value.PrincipalId) +
                FfiConverterTypeGrantRole.INSTANCE.AllocationSize(value.Role) +
                FfiConverterOptionalString.INSTANCE.AllocationSize(value.Name)
            );
        }

        public override void Write(NotebookGrant value, BigEndianStream stream) {
            FfiConverterTypeGrantPrincipalKind.INSTANCE.Write(value.PrincipalKind, stream);
            FfiConverterString.INSTANCE.Write(value.PrincipalId, stream);
            FfiConverterTypeGrantRole.INSTANCE.Write(value.Role, stream);
            FfiConverterOptionalString.INSTANCE.Write(value.Name, stream);
        }

        public static FfiConverterTypeNotebookGrant INSTANCE = new FfiConverterTypeNotebookGrant();
    }
    public record NotebookGrants: System.IEquatable<NotebookGrants> {
        private readonly String notebookId;
        private readonly String workspaceId;
        private readonly String createdBy;
        private readonly String visibility;
        private readonly NotebookGrant[] grants;

        public NotebookGrants(String NotebookId, String WorkspaceId, String CreatedBy, String Visibility, NotebookGrant[] Grants) {
            notebookId = NotebookId;
            workspaceId = WorkspaceId;
            createdBy = CreatedBy;
            visibility = Visibility;
            grants = Grants;
        }

        public String NotebookId {
            get { return notebookId; }
            init { notebookId = value; }
        }

        public String WorkspaceId {
            get { return workspaceId; }
            init { workspaceId = value; }
        }

        public String CreatedBy {
            get { return createdBy; }
            init { createdBy = value; }
        }

        public String Visibility {
            get { return visibility; }
            init { visibility = value; }
        }

        public NotebookGrant[] Grants {
            get { return grants; }
            init { grants = value; }
        }

        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("NotebookGrants");
            builder.Append(" { ");
            if (PrintMembers(builder)) {
                builder.Append(" ");
            }
            builder.Append("}");
            return builder.ToString();
        }

        public virtual bool Equals(NotebookGrants? other) {
            return (object)this == (object?)other || (other != null &&
                EqualityContract == other!.EqualityContract &&
                EqualityComparer<String>.Default.Equals(notebookId, other.notebookId) &&
                EqualityComparer<String>.Default.Equals(workspaceId, other.workspaceId) &&
                EqualityComparer<String>.Default.Equals(createdBy, other.createdBy) &&
                EqualityComparer<String>.Default.Equals(visibility, other.visibility) &&
                EqualityComparer<NotebookGrant[]>.Default.Equals(grants, other.grants));
        }

        // Copy constructor for the record.  We generally don't use this, because
        // records are immutable.
        protected NotebookGrants(NotebookGrants original) {
            notebookId = original.notebookId;
            workspaceId = original.workspaceId;
            createdBy = original.createdBy;
            visibility = original.visibility;
            grants = original.grants;
        }

        public void Deconstruct(out String NotebookId, out String WorkspaceId, out String CreatedBy, out String Visibility, out NotebookGrant[] Grants) {
            NotebookId = this.NotebookId;
            WorkspaceId = this.WorkspaceId;
            CreatedBy = this.CreatedBy;
            Visibility = this.Visibility;
            Grants = this.Grants;
        }
    }

    class FfiConverterTypeNotebookGrants: FfiConverterRustBuffer<NotebookGrants> {
        
        public override NotebookGrants Read(BigEndianStream stream) {
            return new NotebookGrants(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterSequenceTypeNotebookGrant.INSTANCE.Read(stream)
            );
        }
        
        public override int AllocationSize(NotebookGrants value) {
            return (
                FfiConverterString.INSTANCE.AllocationSize(value.NotebookId) +
                FfiConverterString.INSTANCE.AllocationSize(value.WorkspaceId) +
                FfiConverterString.INSTANCE.AllocationSize(value.CreatedBy) +
                FfiConverterString.INSTANCE.AllocationSize(value.Visibility) +
                FfiConverterSequenceTypeNotebookGrant.INSTANCE.AllocationSize(value.Grants)
            );
        }

        public override void Write(NotebookGrants value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.NotebookId, stream);
            FfiConverterString.INSTANCE.Write(value.WorkspaceId, stream);
            FfiConverterString.INSTANCE.Write(value.CreatedBy, stream);
            FfiConverterString.INSTANCE.Write(value.Visibility, stream);
            FfiConverterSequenceTypeNotebookGrant.INSTANCE.Write(value.Grants, stream);
        }

        public static FfiConverterTypeNotebookGrants INSTANCE = new FfiConverterTypeNotebookGrants();
    }
    public record NotebookShares: System.IEquatable<NotebookShares> {
        private readonly String visibility;
        private readonly String createdBy;
        private readonly String[] userIds;

        public NotebookShares(String Visibility, String CreatedBy, String[] UserIds) {
            visibility = Visibility;
            createdBy = CreatedBy;
            userIds = UserIds;
        }

        public String Visibility {
            get { return visibility; }
            init { visibility = value; }
        }

        public String CreatedBy {
            get { return createdBy; }
            init { createdBy = value; }
        }

        public String[] UserIds {
            get { return userIds; }
            init { userIds = value; }
        }

        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.Append("NotebookShares");
            builder.Append(" { ");
            if (PrintMembers(builder)) {
                builder.Append(" ");
            }
            builder.Append("}");
            return builder.ToString();
        }

        public virtual bool Equals(NotebookShares? other) {
            return (object)this == (object?)other || (other != null &&
                EqualityContract == other!.EqualityContract &&
                EqualityComparer<String>.Default.Equals(visibility, other.visibility) &&
                EqualityComparer<String>.Default.Equals(createdBy, other.createdBy) &&
                EqualityComparer<String[]>.Default.Equals(userIds, other.userIds));
        }

        // Copy constructor for the record.  We generally don't use this, because
        // records are immutable.
        protected NotebookShares(NotebookShares original) {
            visibility = original.visibility;
            createdBy = original.createdBy;
            userIds = original.userIds;
        }

        public void Deconstruct(out String Visibility, out String CreatedBy, out String[] UserIds) {
            Visibility = this.Visibility;
            CreatedBy = this.CreatedBy;
            UserIds = this.UserIds;
        }
    }

    class FfiConverterTypeNotebookShares: FfiConverterRustBuffer<NotebookShares> {
        
        public override NotebookShares Read(BigEndianStream stream) {
            return new NotebookShares(
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterString.INSTANCE.Read(stream),
                FfiConverterSequenceString.INSTANCE.Read(stream)
            );
        }
        
        public override int AllocationSize(NotebookShares value) {
            return (
                FfiConverterString.INSTANCE.AllocationSize(value.Visibility) +
                FfiConverterString.INSTANCE.AllocationSize(value.CreatedBy) +
                FfiConverterSequenceString.INSTANCE.AllocationSize(value.UserIds)
            );
        }

        public override void Write(NotebookShares value, BigEndianStream stream) {
            FfiConverterString.INSTANCE.Write(value.Visibility, stream);
            FfiConverterString.INSTANCE.Write(value.CreatedBy, stream);
            FfiConverterSequenceString.INSTANCE.Write(value.UserIds, stream);
        }

        public static FfiConverterTypeNotebookShares INSTANCE = new FfiConverterTypeNotebookShares();
    }

}
