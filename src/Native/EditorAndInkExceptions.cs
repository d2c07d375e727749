/*
 * Maps the native layer's error and choice types to C# objects and back, using a tagged binary
 * format read from and written to a BigEndianStream. Each converter writes a 4-byte variant tag
 * (tags start at 1), then that variant's fields in a fixed order. Read decodes the tag and reads
 * the same fields in the same order to rebuild the object. AllocationSize counts the same tag and
 * fields that Write emits, using each field converter's own size. The error types are exception
 * subclasses with one nested class per variant, DefaultTemplateChoice and EditorSelection are
 * record hierarchies, and the grant kinds are plain enums; each converter exposes a shared static
 * INSTANCE.
 */
#pragma warning disable 219
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;
namespace Jalrivio.Native {
#pragma warning disable 8625


/// <summary>
/// Decodes and encodes CoreException, where tags 1 to 4 select InvalidPage, Network, Server and
/// SignedOut. Like the editor and ink error converters, it also implements CallStatusErrorHandler,
/// which the record and enum converters in this namespace do not.
/// </summary>
class FfiConverterTypeCoreError: FfiConverterRustBuffer<CoreException>, CallStatusErrorHandler<CoreException> {
    public override CoreException Read(BigEndianStream stream) {
        // The leading 4-byte tag is read before any field, so the stream must be positioned at the
        // start of a value.
        var value = stream.ReadInt();
        switch(value) {
            case 1: return new CoreException.InvalidPage(FfiConverterString.INSTANCE.Read(stream));
            case 2: return new CoreException.Network(FfiConverterString.INSTANCE.Read(stream));
            // Server has three fields, read as status, message, then optional code. C# evaluates
            // constructor arguments left to right, so the stream order follows the parameter
            // order, and it must stay equal to the order in Write's Server case.
            case 3: return new CoreException.Server(FfiConverterUInt16.INSTANCE.Read(stream), FfiConverterString.INSTANCE.Read(stream), FfiConverterOptionalString.INSTANCE.Read(stream));
            case 4: return new CoreException.SignedOut();

            // Any other tag, for example 0 or 5, throws InternalException instead of falling back
            // to a default variant.
            default: throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeCoreError.Read()", value));

        }
    }

    /// <summary>
    /// The size is the 4-byte tag plus the encoded size of each field, so SignedOut, which has no
    /// fields, needs exactly 4.
    /// </summary>
    public override int AllocationSize(CoreException value) {
        switch(value) {
            case CoreException.InvalidPage { message: var message }:
                return 4 + FfiConverterString.INSTANCE.AllocationSize(message);
            case CoreException.Network { message: var message }:
                return 4 + FfiConverterString.INSTANCE.AllocationSize(message);
            // For Server the status, message and optional code sizes are added together, one term
            // for each of the three field writes in Write.
            case CoreException.Server { status: var status, message: var message, code: var code }:
                return 4 + FfiConverterUInt16.INSTANCE.AllocationSize(status) + FfiConverterString.INSTANCE.AllocationSize(message) + FfiConverterOptionalString.INSTANCE.AllocationSize(code);
            case CoreException.SignedOut:
                return 4;
            // A null value matches none of the type patterns and lands here, as does any
            // CoreException subclass not listed above.
            default: throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeCoreError.AllocationSize()", value));

        }
    }

    /// <summary>
    /// Writes the tag first, then the fields in the order Read consumes them; changing the tag or
    /// the field order on one side only breaks round-tripping.
    /// </summary>
    public override void Write(CoreException value, BigEndianStream stream) {
        switch(value) {
            case CoreException.InvalidPage { message: var message }:
                stream.WriteInt(1);
                FfiConverterString.INSTANCE.Write(message, stream);
                break;
            case CoreException.Network { message: var message }:
                stream.WriteInt(2);
                FfiConverterString.INSTANCE.Write(message, stream);
                break;
            case CoreException.Server { status: var status, message: var message, code: var code }:
                stream.WriteInt(3);
                FfiConverterUInt16.INSTANCE.Write(status, stream);
                FfiConverterString.INSTANCE.Write(message, stream);
                FfiConverterOptionalString.INSTANCE.Write(code, stream);
                break;
            case CoreException.SignedOut:
                stream.WriteInt(4);
                break;
            default: throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeCoreError.Write()", value));
        }
    }



    /// <summary>
    /// The class holds no instance state, so this single object can serve every read, size and
    /// write.
    /// </summary>
    public static FfiConverterTypeCoreError INSTANCE = new FfiConverterTypeCoreError();
}

/// <summary>
/// Closed set of choices built as a record hierarchy. Because they are records, variants compare by
/// value, so two Template instances with the same Id are equal.
/// </summary>
public record DefaultTemplateChoice : IEquatable<DefaultTemplateChoice>
{
    
    // Each variant is a nested class
    public record Inherit: DefaultTemplateChoice, IEquatable<Inherit>
    {
        
    }
    public record NoDefault: DefaultTemplateChoice, IEquatable<NoDefault>
    {
        
    }
    /// <summary>
    /// The only variant that carries data; its Id travels as a string after tag 3.
    /// </summary>
    public record Template(string Id): DefaultTemplateChoice, IEquatable<Template>
    {
    }



}


class FfiConverterTypeDefaultTemplateChoice: FfiConverterRustBuffer<DefaultTemplateChoice> {
    override public DefaultTemplateChoice Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            case 1: return new DefaultTemplateChoice.Inherit();
            case 2: return new DefaultTemplateChoice.NoDefault();
            // Tag 3 is followed by the template Id string, while tags 1 and 2 have nothing after
            // the tag.
            case 3: return new DefaultTemplateChoice.Template(FfiConverterString.INSTANCE.Read(stream));

            default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeDefaultTemplateChoice.Read()", value));

        }
    }

    /// <summary>
    /// Inherit and NoDefault are tag-only and need 4; Template adds the encoded size of its Id.
    /// </summary>
    public override int AllocationSize(DefaultTemplateChoice value) {
        switch(value) {
            case DefaultTemplateChoice.Inherit:
                return 4;
            case DefaultTemplateChoice.NoDefault:
                return 4;
            case DefaultTemplateChoice.Template template:
                return 4 + FfiConverterString.INSTANCE.AllocationSize(template.Id);
            default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeDefaultTemplateChoice.AllocationSize()", value));

        }
    }

    /// <summary>
    /// The tag numbers here must match those in Read: 1 Inherit, 2 NoDefault, 3 Template.
    /// </summary>
    public override void Write(DefaultTemplateChoice value, BigEndianStream stream) {
        switch(value) {
            case DefaultTemplateChoice.Inherit:
                stream.WriteInt(1);
                break;
            case DefaultTemplateChoice.NoDefault:
                stream.WriteInt(2);
                break;
            case DefaultTemplateChoice.Template template:
                stream.WriteInt(3);
                FfiConverterString.INSTANCE.Write(template.Id, stream);
                break;
            default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeDefaultTemplateChoice.Write()", value));
        }
    }

    /// <summary>
    /// Typed as the base converter, so code reaching it through this field sees only
    /// FfiConverterRustBuffer members.
    /// </summary>
    public static FfiConverterRustBuffer<DefaultTemplateChoice> INSTANCE = new FfiConverterTypeDefaultTemplateChoice();
}



/// <summary>
/// Exception family for editor calls. Both constructors are private, so only the nested variant
/// classes can derive from it, which keeps the converter's four cases complete.
/// </summary>
public class EditorException: UniffiException {
    // Each variant is a nested class
    private EditorException() : base() {
    }

    private EditorException(string Message): base(Message) {
    }

    public class InvalidPage : EditorException {
        public string message;

        public InvalidPage(string message): base("@message=" + ""+(message)) {
            this.message = message;
        }
    }
    public class NoSuchBox : EditorException {
        public string field;

        public NoSuchBox(string field): base("@field=" + ""+(field)) {
            this.field = field;
        }
    }
    public class UnknownCommand : EditorException {
        public string name;

        public UnknownCommand(string name): base("@name=" + ""+(name)) {
            this.name = name;
        }
    }
    public class InvalidArgs : EditorException {
        public string message;

        public InvalidArgs(string message): base("@message=" + ""+(message)) {
            this.message = message;
        }
    }
}


/// <summary>
/// Tags 1 to 4 follow the order in which the nested variants are declared in EditorException.
/// </summary>
class FfiConverterTypeEditorError: FfiConverterRustBuffer<EditorException>, CallStatusErrorHandler<EditorException> {
    public override EditorException Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            case 1: return new EditorException.InvalidPage(FfiConverterString.INSTANCE.Read(stream));
            case 2: return new EditorException.NoSuchBox(FfiConverterString.INSTANCE.Read(stream));
            case 3: return new EditorException.UnknownCommand(FfiConverterString.INSTANCE.Read(stream));
            case 4: return new EditorException.InvalidArgs(FfiConverterString.INSTANCE.Read(stream));

            default: throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeEditorError.Read()", value));

        }
    }

    /// <summary>
    /// Every variant carries exactly one string, so each size is 4 plus that string's encoded size.
    /// </summary>
    public override int AllocationSize(EditorException value) {
        switch(value) {
            case EditorException.InvalidPage { message: var message }:
                return 4 + FfiConverterString.INSTANCE.AllocationSize(message);
            case EditorException.NoSuchBox { field: var field }:
                return 4 + FfiConverterString.INSTANCE.AllocationSize(field);
            case EditorException.UnknownCommand { name: var name }:
                return 4 + FfiConverterString.INSTANCE.AllocationSize(name);
            case EditorException.InvalidArgs { message: var message }:
                return 4 + FfiConverterString.INSTANCE.AllocationSize(message);
            default: throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeEditorError.AllocationSize()", value));

        }
    }

    /// <summary>
    /// Writes the tag, then the variant's single string; the tag numbers must stay equal to those
    /// in Read.
    /// </summary>
    public override void Write(EditorException value, BigEndianStream stream) {
        switch(value) {
            case EditorException.InvalidPage { message: var message }:
                stream.WriteInt(1);
                FfiConverterString.INSTANCE.Write(message, stream);
                break;
            case EditorException.NoSuchBox { field: var field }:
                stream.WriteInt(2);
                FfiConverterString.INSTANCE.Write(field, stream);
                break;
            case EditorException.UnknownCommand { name: var name }:
                stream.WriteInt(3);
                FfiConverterString.INSTANCE.Write(name, stream);
                break;
            case EditorException.InvalidArgs { message: var message }:
                stream.WriteInt(4);
                FfiConverterString.INSTANCE.Write(message, stream);
                break;
            default: throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeEditorError.Write()", value));
        }
    }



    public static FfiConverterTypeEditorError INSTANCE = new FfiConverterTypeEditorError();
}

/// <summary>
/// Three shapes of editor selection: Text with two uint positions, Node with one, and All with
/// none.
/// </summary>
public record EditorSelection : IEquatable<EditorSelection>
{
    
    // Each variant is a nested class
    public record Text(uint Anchor, uint Head): EditorSelection, IEquatable<Text>
    {
    }
    public record Node(uint Pos): EditorSelection, IEquatable<Node>
    {
    }
    public record All: EditorSelection, IEquatable<All>
    {
        
    }



}


class FfiConverterTypeEditorSelection: FfiConverterRustBuffer<EditorSelection> {
    override public EditorSelection Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            // Anchor is read before Head because arguments evaluate left to right, which mirrors
            // the Anchor-then-Head writes in Write.
            case 1: return new EditorSelection.Text(FfiConverterUInt32.INSTANCE.Read(stream), FfiConverterUInt32.INSTANCE.Read(stream));
            case 2: return new EditorSelection.Node(FfiConverterUInt32.INSTANCE.Read(stream));
            case 3: return new EditorSelection.All();

            default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeEditorSelection.Read()", value));

        }
    }

    /// <summary>
    /// Text adds two uint sizes after the tag, Node adds one, and All is the bare 4-byte tag.
    /// </summary>
    public override int AllocationSize(EditorSelection value) {
        switch(value) {
            case EditorSelection.Text text:
                return 4 + FfiConverterUInt32.INSTANCE.AllocationSize(text.Anchor) + FfiConverterUInt32.INSTANCE.AllocationSize(text.Head);
            case EditorSelection.Node node:
                return 4 + FfiConverterUInt32.INSTANCE.AllocationSize(node.Pos);
            case EditorSelection.All:
                return 4;
            default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeEditorSelection.AllocationSize()", value));

        }
    }

    /// <summary>
    /// Field order per variant must match Read: Text writes Anchor then Head, and Node writes Pos.
    /// </summary>
    public override void Write(EditorSelection value, BigEndianStream stream) {
        switch(value) {
            case EditorSelection.Text text:
                stream.WriteInt(1);
                FfiConverterUInt32.INSTANCE.Write(text.Anchor, stream);
                FfiConverterUInt32.INSTANCE.Write(text.Head, stream);
                break;
            case EditorSelection.Node node:
                stream.WriteInt(2);
                FfiConverterUInt32.INSTANCE.Write(node.Pos, stream);
                break;
            case EditorSelection.All:
                stream.WriteInt(3);
                break;
            default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeEditorSelection.Write()", value));
        }
    }

    public static FfiConverterRustBuffer<EditorSelection> INSTANCE = new FfiConverterTypeEditorSelection();
}

/// <summary>
/// On the wire these values are tags 1, 2 and 3, mapped by explicit switches. The enum's own
/// underlying numbers start at 0 and are not used for encoding.
/// </summary>
public enum GrantPrincipalKind {
    
    User,Team,Workspace
}


/// <summary>
/// Tag 2 decodes to Team even though (int)Team is 1, so a plain cast in either direction would
/// shift every value by one.
/// </summary>
class FfiConverterTypeGrantPrincipalKind: FfiConverterRustBuffer<GrantPrincipalKind> {
    override public GrantPrincipalKind Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            case 1: return GrantPrincipalKind.User;
            case 2: return GrantPrincipalKind.Team;
            case 3: return GrantPrincipalKind.Workspace;

            default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeGrantPrincipalKind.Read()", value));

        }
    }

    /// <summary>
    /// Enum values carry no payload, so every value needs only the 4-byte tag.
    /// </summary>
    public override int AllocationSize(GrantPrincipalKind value) {
        return 4;
    }

    /// <summary>
    /// A value outside the declared members, such as (GrantPrincipalKind)7, reaches the default
    /// case and throws.
    /// </summary>
    public override void Write(GrantPrincipalKind value, BigEndianStream stream) {
        switch(value) {
            case GrantPrincipalKind.User:
                stream.WriteInt(1);
                break;
            case GrantPrincipalKind.Team:
                stream.WriteInt(2);
                break;
            case GrantPrincipalKind.Workspace:
                stream.WriteInt(3);
                break;
            default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeGrantPrincipalKind.Write()", value));
        }
    }

    public static FfiConverterTypeGrantPrincipalKind INSTANCE = new FfiConverterTypeGrantPrincipalKind();
}

/// <summary>
/// Encoded as tags 1, 2 and 3 for View, Edit and Manage, while the enum's own numbers run from 0 to
/// 2.
/// </summary>
public enum GrantRole {
    
    View,Edit,Manage
}


/// <summary>
/// Uses the same switch-based mapping as the principal-kind converter, so casting is never used to
/// turn tags into values.
/// </summary>
class FfiConverterTypeGrantRole: FfiConverterRustBuffer<GrantRole> {
    override public GrantRole Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            case 1: return GrantRole.View;
            case 2: return GrantRole.Edit;
            case 3: return GrantRole.Manage;

            default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeGrantRole.Read()", value));

        }
    }

    /// <summary>
    /// Always 4, because Write emits only the tag.
    /// </summary>
    public override int AllocationSize(GrantRole value) {
        return 4;
    }

    /// <summary>
    /// An undeclared numeric value, such as (GrantRole)3, is rejected here rather than written as
    /// tag 4.
    /// </summary>
    public override void Write(GrantRole value, BigEndianStream stream) {
        switch(value) {
            case GrantRole.View:
                stream.WriteInt(1);
                break;
            case GrantRole.Edit:
                stream.WriteInt(2);
                break;
            case GrantRole.Manage:
                stream.WriteInt(3);
                break;
            default: throw new InternalException(String.Format("invalid enum value '{0}' in FfiConverterTypeGrantRole.Write()", value));
        }
    }

    public static FfiConverterTypeGrantRole INSTANCE = new FfiConverterTypeGrantRole();
}



/// <summary>
/// Ink errors. As with EditorException, the private constructors limit subclasses to the nested
/// Invalid and Closed.
/// </summary>
public class InkException: UniffiException {
    // Each variant is a nested class
    private InkException() : base() {
    }

    private InkException(string Message): base(Message) {
    }

    public class Invalid : InkException {
        public string message;

        public Invalid(string message): base("@message=" + ""+(message)) {
            this.message = message;
        }
    }
    /// <summary>
    /// Closed has no fields and uses the parameterless base constructor, so it is encoded as tag 2
    /// alone.
    /// </summary>
    public class Closed : InkException {
    }
}


/// <summary>
/// Two variants: tag 1 is Invalid with a message string, and tag 2 is Closed with nothing after the
/// tag.
/// </summary>
class FfiConverterTypeInkError: FfiConverterRustBuffer<InkException>, CallStatusErrorHandler<InkException> {
    public override InkException Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        switch(value) {
            case 1: return new InkException.Invalid(FfiConverterString.INSTANCE.Read(stream));
            case 2: return new InkException.Closed();

            default: throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeInkError.Read()", value));

        }
    }

    /// <summary>
    /// Invalid takes 4 plus its message size, and Closed is only the tag.
    /// </summary>
    public override int AllocationSize(InkException value) {
        switch(value) {
            case InkException.Invalid { message: var message }:
                return 4 + FfiConverterString.INSTANCE.AllocationSize(message);
            case InkException.Closed:
                return 4;
            default: throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeInkError.AllocationSize()", value));

        }
    }

    /// <summary>
    /// Tags here must match Read: 1 followed by the message for Invalid, and 2 alone for Closed.
    /// </summary>
    public override void Write(InkException value, BigEndianStream stream) {
        switch(value) {
            case InkException.Invalid { message: var message }:
                stream.WriteInt(1);
                FfiConverterString.INSTANCE.Write(message, stream);
                break;
            case InkException.Closed:
                stream.WriteInt(2);
                break;
            default: throw new InternalException(String.Format("invalid error value '{0}' in FfiConverterTypeInkError.Write()", value));
        }
    }



    /// <summary>
    /// Shared stateless instance, declared with the concrete converter type, unlike the record
    /// converters' INSTANCE fields.
    /// </summary>
    public static FfiConverterTypeInkError INSTANCE = new FfiConverterTypeInkError();
}


}
