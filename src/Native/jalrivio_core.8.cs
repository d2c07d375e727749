using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

namespace Jalrivio.Native {
/// <summary>
/// Wire ordinals are one-based and follow declaration order. ANY is 0 as a C# value but travels as
/// 1, and NONE is 3 but travels as 4, so casting a DueFilter to int never gives its wire value. A
/// new member must be appended and given the next free ordinal in both Read and Write.
/// </summary>
public enum DueFilter: int {
    ANY,
    TODAY,
    OVERDUE,
    NONE
}

internal class FfiConverterTypeDueFilter: FfiConverterRustBuffer<DueFilter>{
    public static FfiConverterTypeDueFilter INSTANCE = new FfiConverterTypeDueFilter();

    public override DueFilter Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        // Any ordinal outside 1..4, including 0, raises InternalException instead of falling back
        // to a member. The four bytes of the ordinal have already been consumed when it throws.
        switch (value) {
            case 1:
                return DueFilter.ANY;
            case 2:
                return DueFilter.TODAY;
            case 3:
                return DueFilter.OVERDUE;
            case 4:
                return DueFilter.NONE;
            default:
                throw new InternalException("Unknown DueFilter ordinal: " + value);
        }
    }

    /// <summary>
    /// Every member takes exactly the four bytes of its ordinal, so the size never depends on the
    /// value.
    /// </summary>
    public override int AllocationSize(DueFilter value) {
        return 4;
    }

    public override void Write(DueFilter value, BigEndianStream stream) {
        // This mapping must stay the exact inverse of Read. Changing one side alone makes every
        // DueFilter decode as a different member.
        switch (value) {
            case DueFilter.ANY:
                stream.WriteInt(1);
                break;
            case DueFilter.TODAY:
                stream.WriteInt(2);
                break;
            case DueFilter.OVERDUE:
                stream.WriteInt(3);
                break;
            case DueFilter.NONE:
                stream.WriteInt(4);
                break;
        }
    }
}



/// <summary>
/// Ordinals run 1..4 in declaration order: CREATED travels as 1 and ARCHIVED as 4, one more than
/// their C# values.
/// </summary>
public enum PageChange: int {
    CREATED,
    UPDATED,
    RESTORED,
    ARCHIVED
}

internal class FfiConverterTypePageChange: FfiConverterRustBuffer<PageChange>{
    public static FfiConverterTypePageChange INSTANCE = new FfiConverterTypePageChange();

    public override PageChange Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        // Only 1..4 are accepted. Anything else throws after the ordinal has been read.
        switch (value) {
            case 1:
                return PageChange.CREATED;
            case 2:
                return PageChange.UPDATED;
            case 3:
                return PageChange.RESTORED;
            case 4:
                return PageChange.ARCHIVED;
            default:
                throw new InternalException("Unknown PageChange ordinal: " + value);
        }
    }

    public override int AllocationSize(PageChange value) {
        return 4;
    }

    public override void Write(PageChange value, BigEndianStream stream) {
        // Must mirror Read case for case. Reordering the enum members would not change these
        // numbers, but it would desync them from the declaration-order rule the other enums
        // follow.
        switch (value) {
            case PageChange.CREATED:
                stream.WriteInt(1);
                break;
            case PageChange.UPDATED:
                stream.WriteInt(2);
                break;
            case PageChange.RESTORED:
                stream.WriteInt(3);
                break;
            case PageChange.ARCHIVED:
                stream.WriteInt(4);
                break;
        }
    }
}



/// <summary>
/// Three members with ordinals 1..3: TODAY travels as 1 and ANY as 3, while ANY is 2 as a C# value.
/// </summary>
public enum PageRangeEnum: int {
    TODAY,
    THIS_WEEK,
    ANY
}

internal class FfiConverterTypePageRangeEnum: FfiConverterRustBuffer<PageRangeEnum>{
    public static FfiConverterTypePageRangeEnum INSTANCE = new FfiConverterTypePageRangeEnum();

    public override PageRangeEnum Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        // Ordinal 4 and above, 0 and negatives all throw. PageRangeEnum has no member for them.
        switch (value) {
            case 1:
                return PageRangeEnum.TODAY;
            case 2:
                return PageRangeEnum.THIS_WEEK;
            case 3:
                return PageRangeEnum.ANY;
            default:
                throw new InternalException("Unknown PageRangeEnum ordinal: " + value);
        }
    }

    public override int AllocationSize(PageRangeEnum value) {
        return 4;
    }

    public override void Write(PageRangeEnum value, BigEndianStream stream) {
        // QuickAddToken.dueDateRange goes through here, so a change in these numbers alters the
        // QuickAddToken layout too.
        switch (value) {
            case PageRangeEnum.TODAY:
                stream.WriteInt(1);
                break;
            case PageRangeEnum.THIS_WEEK:
                stream.WriteInt(2);
                break;
            case PageRangeEnum.ANY:
                stream.WriteInt(3);
                break;
        }
    }
}



/// <summary>
/// Two members: TOP travels as 1 and BOTTOM as 2. It still takes a full four-byte int, not a byte
/// or bool.
/// </summary>
public enum PinPosition: int {
    TOP,
    BOTTOM
}

internal class FfiConverterTypePinPosition: FfiConverterRustBuffer<PinPosition>{
    public static FfiConverterTypePinPosition INSTANCE = new FfiConverterTypePinPosition();

    public override PinPosition Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        // 0 is rejected, so a zeroed buffer never decodes as TOP.
        switch (value) {
            case 1:
                return PinPosition.TOP;
            case 2:
                return PinPosition.BOTTOM;
            default:
                throw new InternalException("Unknown PinPosition ordinal: " + value);
        }
    }

    public override int AllocationSize(PinPosition value) {
        return 4;
    }

    public override void Write(PinPosition value, BigEndianStream stream) {
        switch (value) {
            case PinPosition.TOP:
                stream.WriteInt(1);
                break;
            case PinPosition.BOTTOM:
                stream.WriteInt(2);
                break;
        }
    }
}



/// <summary>
/// Ordinals 1..3 in declaration order. The same name ARCHIVED exists in PageChange with ordinal 4,
/// so the two enums must not share a converter.
/// </summary>
public enum QueuedTreeChangeKind: int {
    ACTIVE,
    ARCHIVED,
    TRASHED
}

internal class FfiConverterTypeQueuedTreeChangeKind: FfiConverterRustBuffer<QueuedTreeChangeKind>{
    public static FfiConverterTypeQueuedTreeChangeKind INSTANCE = new FfiConverterTypeQueuedTreeChangeKind();

    public override QueuedTreeChangeKind Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        // Read as the trailing field of QueuedTreeChange. An unknown ordinal here aborts the whole
        // change after its PageMeta has already been consumed.
        switch (value) {
            case 1:
                return QueuedTreeChangeKind.ACTIVE;
            case 2:
                return QueuedTreeChangeKind.ARCHIVED;
            case 3:
                return QueuedTreeChangeKind.TRASHED;
            default:
                throw new InternalException("Unknown QueuedTreeChangeKind ordinal: " + value);
        }
    }

    public override int AllocationSize(QueuedTreeChangeKind value) {
        return 4;
    }

    public override void Write(QueuedTreeChangeKind value, BigEndianStream stream) {
        switch (value) {
            case QueuedTreeChangeKind.ACTIVE:
                stream.WriteInt(1);
                break;
            case QueuedTreeChangeKind.ARCHIVED:
                stream.WriteInt(2);
                break;
            case QueuedTreeChangeKind.TRASHED:
                stream.WriteInt(3);
                break;
        }
    }
}



/// <summary>
/// READER travels as 1 and WRITER as 2. PageInviteEntry and PageShareEntry carry role through this
/// converter.
/// </summary>
public enum RoleString: int {
    READER,
    WRITER
}

internal class FfiConverterTypeRoleString: FfiConverterRustBuffer<RoleString>{
    public static FfiConverterTypeRoleString INSTANCE = new FfiConverterTypeRoleString();

    public override RoleString Read(BigEndianStream stream) {
        var value = stream.ReadInt();
        // Any other ordinal throws, so a role that is not listed cannot reach PageInviteEntry or
        // PageShareEntry.
        switch (value) {
            case 1:
                return RoleString.READER;
            case 2:
                return RoleString.WRITER;
            default:
                throw new InternalException("Unknown RoleString ordinal: " + value);
        }
    }

    public override int AllocationSize(RoleString value) {
        return 4;
    }

    public override void Write(RoleString value, BigEndianStream stream) {
        switch (value) {
            case RoleString.READER:
                stream.WriteInt(1);
                break;
            case RoleString.WRITER:
                stream.WriteInt(2);
                break;
        }
    }
}


public record Account (
    string id, 
    string email, 
    string displayName, 
    string avatarUrl);

internal class FfiConverterTypeAccount: FfiConverterRustBuffer<Account> {
    public static FfiConverterTypeAccount INSTANCE = new FfiConverterTypeAccount();

    /// <summary>
    /// Named arguments are evaluated in the order they are written, not in parameter order, so the
    /// order of these lines is the order fields are consumed from the stream. It must match Write
    /// below field for field.
    /// </summary>
    public override Account Read(BigEndianStream stream) {
        return new Account(
            id: FfiConverterString.INSTANCE.Read(stream),
            email: FfiConverterString.INSTANCE.Read(stream),
            displayName: FfiConverterString.INSTANCE.Read(stream),
            avatarUrl: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Sums the four field sizes term by term in Write's order, so the total equals the bytes Write
    /// emits.
    /// </summary>
    public override int AllocationSize(Account value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.email) +
            FfiConverterString.INSTANCE.AllocationSize(value.displayName) +
            FfiConverterString.INSTANCE.AllocationSize(value.avatarUrl);
    }

    /// <summary>
    /// Field order is the wire layout: id, email, displayName, avatarUrl. Swapping two of these
    /// lines still compiles because all are strings, but each value would then be read back into
    /// its neighbour.
    /// </summary>
    public override void Write(Account value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.id, stream);
        FfiConverterString.INSTANCE.Write(value.email, stream);
        FfiConverterString.INSTANCE.Write(value.displayName, stream);
        FfiConverterString.INSTANCE.Write(value.avatarUrl, stream);
    }
}


/// <summary>
/// Strings and Variant values interleave: size sits between mimeType and localPath, and syncedAt
/// comes last. Each is decoded by its own converter, so position matters as much as type.
/// </summary>
public record Attachment (
    string id, 
    string pageId, 
    string fileName, 
    string mimeType, 
    Variant size, 
    string localPath, 
    Variant syncedAt);

internal class FfiConverterTypeAttachment: FfiConverterRustBuffer<Attachment> {
    public static FfiConverterTypeAttachment INSTANCE = new FfiConverterTypeAttachment();

    /// <summary>
    /// Seven fields, read in the same order Write emits them. Moving size or syncedAt would hand
    /// Variant bytes to the string converter.
    /// </summary>
    public override Attachment Read(BigEndianStream stream) {
        return new Attachment(
            id: FfiConverterString.INSTANCE.Read(stream),
            pageId: FfiConverterString.INSTANCE.Read(stream),
            fileName: FfiConverterString.INSTANCE.Read(stream),
            mimeType: FfiConverterString.INSTANCE.Read(stream),
            size: FfiConverterTypeVariant.INSTANCE.Read(stream),
            localPath: FfiConverterString.INSTANCE.Read(stream),
            syncedAt: FfiConverterTypeVariant.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(Attachment value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.pageId) +
            FfiConverterString.INSTANCE.AllocationSize(value.fileName) +
            FfiConverterString.INSTANCE.AllocationSize(value.mimeType) +
            FfiConverterTypeVariant.INSTANCE.AllocationSize(value.size) +
            FfiConverterString.INSTANCE.AllocationSize(value.localPath) +
            FfiConverterTypeVariant.INSTANCE.AllocationSize(value.syncedAt);
    }

    public override void Write(Attachment value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.id, stream);
        FfiConverterString.INSTANCE.Write(value.pageId, stream);
        FfiConverterString.INSTANCE.Write(value.fileName, stream);
        FfiConverterString.INSTANCE.Write(value.mimeType, stream);
        FfiConverterTypeVariant.INSTANCE.Write(value.size, stream);
        FfiConverterString.INSTANCE.Write(value.localPath, stream);
        FfiConverterTypeVariant.INSTANCE.Write(value.syncedAt, stream);
    }
}


/// <summary>
/// Wraps a single Account with no tag or length of its own, so its bytes are exactly an Account's
/// bytes.
/// </summary>
public record AuthedUser (
    Account account);

internal class FfiConverterTypeAuthedUser: FfiConverterRustBuffer<AuthedUser> {
    public static FfiConverterTypeAuthedUser INSTANCE = new FfiConverterTypeAuthedUser();

    /// <summary>
    /// Reads one Account and nothing else. Any byte after it belongs to the next field of the
    /// enclosing value.
    /// </summary>
    public override AuthedUser Read(BigEndianStream stream) {
        return new AuthedUser(
            account: FfiConverterTypeAccount.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(AuthedUser value) {
        return 
            FfiConverterTypeAccount.INSTANCE.AllocationSize(value.account);
    }

    public override void Write(AuthedUser value, BigEndianStream stream) {
        FfiConverterTypeAccount.INSTANCE.Write(value.account, stream);
    }
}


/// <summary>
/// Four strings followed by one Variant. legacyNotePath is the only field not encoded as a string.
/// </summary>
public record CoreConfig (
    string apiUrl, 
    string localDbPath, 
    string dataDir, 
    string clientVersion, 
    Variant legacyNotePath);

internal class FfiConverterTypeCoreConfig: FfiConverterRustBuffer<CoreConfig> {
    public static FfiConverterTypeCoreConfig INSTANCE = new FfiConverterTypeCoreConfig();

    public override CoreConfig Read(BigEndianStream stream) {
        return new CoreConfig(
            apiUrl: FfiConverterString.INSTANCE.Read(stream),
            localDbPath: FfiConverterString.INSTANCE.Read(stream),
            dataDir: FfiConverterString.INSTANCE.Read(stream),
            clientVersion: FfiConverterString.INSTANCE.Read(stream),
            legacyNotePath: FfiConverterTypeVariant.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(CoreConfig value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.apiUrl) +
            FfiConverterString.INSTANCE.AllocationSize(value.localDbPath) +
            FfiConverterString.INSTANCE.AllocationSize(value.dataDir) +
            FfiConverterString.INSTANCE.AllocationSize(value.clientVersion) +
            FfiConverterTypeVariant.INSTANCE.AllocationSize(value.legacyNotePath);
    }

    /// <summary>
    /// apiUrl, localDbPath, dataDir and clientVersion are all strings, so swapping any two lines
    /// would go unnoticed by the compiler while changing meaning on the other side.
    /// </summary>
    public override void Write(CoreConfig value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.apiUrl, stream);
        FfiConverterString.INSTANCE.Write(value.localDbPath, stream);
        FfiConverterString.INSTANCE.Write(value.dataDir, stream);
        FfiConverterString.INSTANCE.Write(value.clientVersion, stream);
        FfiConverterTypeVariant.INSTANCE.Write(value.legacyNotePath, stream);
    }
}


/// <summary>
/// Four strings, then two ints. interval precedes expiresIn, and both use FfiConverterInt, so their
/// order is only guarded by this layout.
/// </summary>
public record DeviceCodeStart (
    string deviceId, 
    string userCode, 
    string verificationUri, 
    string verificationUriComplete, 
    int interval, 
    int expiresIn);

internal class FfiConverterTypeDeviceCodeStart: FfiConverterRustBuffer<DeviceCodeStart> {
    public static FfiConverterTypeDeviceCodeStart INSTANCE = new FfiConverterTypeDeviceCodeStart();

    public override DeviceCodeStart Read(BigEndianStream stream) {
        return new DeviceCodeStart(
            deviceId: FfiConverterString.INSTANCE.Read(stream),
            userCode: FfiConverterString.INSTANCE.Read(stream),
            verificationUri: FfiConverterString.INSTANCE.Read(stream),
            verificationUriComplete: FfiConverterString.INSTANCE.Read(stream),
            interval: FfiConverterInt.INSTANCE.Read(stream),
            expiresIn: FfiConverterInt.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(DeviceCodeStart value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.deviceId) +
            FfiConverterString.INSTANCE.AllocationSize(value.userCode) +
            FfiConverterString.INSTANCE.AllocationSize(value.verificationUri) +
            FfiConverterString.INSTANCE.AllocationSize(value.verificationUriComplete) +
            FfiConverterInt.INSTANCE.AllocationSize(value.interval) +
            FfiConverterInt.INSTANCE.AllocationSize(value.expiresIn);
    }

    /// <summary>
    /// The two int fields are indistinguishable by type. Writing expiresIn before interval would
    /// swap their values on the reading side.
    /// </summary>
    public override void Write(DeviceCodeStart value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.deviceId, stream);
        FfiConverterString.INSTANCE.Write(value.userCode, stream);
        FfiConverterString.INSTANCE.Write(value.verificationUri, stream);
        FfiConverterString.INSTANCE.Write(value.verificationUriComplete, stream);
        FfiConverterInt.INSTANCE.Write(value.interval, stream);
        FfiConverterInt.INSTANCE.Write(value.expiresIn, stream);
    }
}


/// <summary>
/// Four string fields in the order from, at, text, kind. Nothing here checks their content.
/// </summary>
public record LineDropRow (
    string from, 
    string at, 
    string text, 
    string kind);

internal class FfiConverterTypeLineDropRow: FfiConverterRustBuffer<LineDropRow> {
    public static FfiConverterTypeLineDropRow INSTANCE = new FfiConverterTypeLineDropRow();

    public override LineDropRow Read(BigEndianStream stream) {
        return new LineDropRow(
            from: FfiConverterString.INSTANCE.Read(stream),
            at: FfiConverterString.INSTANCE.Read(stream),
            text: FfiConverterString.INSTANCE.Read(stream),
            kind: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(LineDropRow value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.from) +
            FfiConverterString.INSTANCE.AllocationSize(value.at) +
            FfiConverterString.INSTANCE.AllocationSize(value.text) +
            FfiConverterString.INSTANCE.AllocationSize(value.kind);
    }

    public override void Write(LineDropRow value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.from, stream);
        FfiConverterString.INSTANCE.Write(value.at, stream);
        FfiConverterString.INSTANCE.Write(value.text, stream);
        FfiConverterString.INSTANCE.Write(value.kind, stream);
    }
}


/// <summary>
/// Same shape as LineDropRow, four strings, but a different field order. The two records must not
/// share a converter or a sequence converter.
/// </summary>
public record LineDropSpot (
    string residentName, 
    string previewText, 
    string at, 
    string variant);

internal class FfiConverterTypeLineDropSpot: FfiConverterRustBuffer<LineDropSpot> {
    public static FfiConverterTypeLineDropSpot INSTANCE = new FfiConverterTypeLineDropSpot();

    public override LineDropSpot Read(BigEndianStream stream) {
        return new LineDropSpot(
            residentName: FfiConverterString.INSTANCE.Read(stream),
            previewText: FfiConverterString.INSTANCE.Read(stream),
            at: FfiConverterString.INSTANCE.Read(stream),
            variant: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(LineDropSpot value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.residentName) +
            FfiConverterString.INSTANCE.AllocationSize(value.previewText) +
            FfiConverterString.INSTANCE.AllocationSize(value.at) +
            FfiConverterString.INSTANCE.AllocationSize(value.variant);
    }

    public override void Write(LineDropSpot value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.residentName, stream);
        FfiConverterString.INSTANCE.Write(value.previewText, stream);
        FfiConverterString.INSTANCE.Write(value.at, stream);
        FfiConverterString.INSTANCE.Write(value.variant, stream);
    }
}


/// <summary>
/// position is a uint, so it cannot carry a negative value. syncedAt is the only Variant field and
/// comes last.
/// </summary>
public record Notebook (
    string id, 
    string name, 
    string icon, 
    string color, 
    uint position, 
    string rootFolderId, 
    Variant syncedAt);

internal class FfiConverterTypeNotebook: FfiConverterRustBuffer<Notebook> {
    public static FfiConverterTypeNotebook INSTANCE = new FfiConverterTypeNotebook();

    /// <summary>
    /// rootFolderId is read after the uint position. A mistake in position's size would shift every
    /// later field.
    /// </summary>
    public override Notebook Read(BigEndianStream stream) {
        return new Notebook(
            id: FfiConverterString.INSTANCE.Read(stream),
            name: FfiConverterString.INSTANCE.Read(stream),
            icon: FfiConverterString.INSTANCE.Read(stream),
            color: FfiConverterString.INSTANCE.Read(stream),
            position: FfiConverterUInt.INSTANCE.Read(stream),
            rootFolderId: FfiConverterString.INSTANCE.Read(stream),
            syncedAt: FfiConverterTypeVariant.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(Notebook value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.name) +
            FfiConverterString.INSTANCE.AllocationSize(value.icon) +
            FfiConverterString.INSTANCE.AllocationSize(value.color) +
            FfiConverterUInt.INSTANCE.AllocationSize(value.position) +
            FfiConverterString.INSTANCE.AllocationSize(value.rootFolderId) +
            FfiConverterTypeVariant.INSTANCE.AllocationSize(value.syncedAt);
    }

    public override void Write(Notebook value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.id, stream);
        FfiConverterString.INSTANCE.Write(value.name, stream);
        FfiConverterString.INSTANCE.Write(value.icon, stream);
        FfiConverterString.INSTANCE.Write(value.color, stream);
        FfiConverterUInt.INSTANCE.Write(value.position, stream);
        FfiConverterString.INSTANCE.Write(value.rootFolderId, stream);
        FfiConverterTypeVariant.INSTANCE.Write(value.syncedAt, stream);
    }
}


/// <summary>
/// user and invite are both nullable and go through the Optional converters. Nothing here requires
/// exactly one of them to be set, so both may be null or both present.
/// </summary>
public record NotebookGrant (
    string id, 
    string notebookId, 
    AuthedUser? user, 
    PendingInvite? invite);

internal class FfiConverterTypeNotebookGrant: FfiConverterRustBuffer<NotebookGrant> {
    public static FfiConverterTypeNotebookGrant INSTANCE = new FfiConverterTypeNotebookGrant();

    /// <summary>
    /// id and notebookId are read before the two optional parts, whose encoded size depends on
    /// whether each is present.
    /// </summary>
    public override NotebookGrant Read(BigEndianStream stream) {
        return new NotebookGrant(
            id: FfiConverterString.INSTANCE.Read(stream),
            notebookId: FfiConverterString.INSTANCE.Read(stream),
            user: FfiConverterOptionalTypeAuthedUser.INSTANCE.Read(stream),
            invite: FfiConverterOptionalTypePendingInvite.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// The optional parts add a size that varies with presence, so two grants with equal ids can
    /// differ in length.
    /// </summary>
    public override int AllocationSize(NotebookGrant value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.notebookId) +
            FfiConverterOptionalTypeAuthedUser.INSTANCE.AllocationSize(value.user) +
            FfiConverterOptionalTypePendingInvite.INSTANCE.AllocationSize(value.invite);
    }

    public override void Write(NotebookGrant value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.id, stream);
        FfiConverterString.INSTANCE.Write(value.notebookId, stream);
        FfiConverterOptionalTypeAuthedUser.INSTANCE.Write(value.user, stream);
        FfiConverterOptionalTypePendingInvite.INSTANCE.Write(value.invite, stream);
    }
}


/// <summary>
/// role here is a Variant, unlike PageInviteEntry and PageShareEntry, whose role is a RoleString
/// ordinal.
/// </summary>
public record OtherNotebook (
    string id, 
    string name, 
    string icon, 
    string color, 
    string ownerName, 
    Variant role);

internal class FfiConverterTypeOtherNotebook: FfiConverterRustBuffer<OtherNotebook> {
    public static FfiConverterTypeOtherNotebook INSTANCE = new FfiConverterTypeOtherNotebook();

    public override OtherNotebook Read(BigEndianStream stream) {
        return new OtherNotebook(
            id: FfiConverterString.INSTANCE.Read(stream),
            name: FfiConverterString.INSTANCE.Read(stream),
            icon: FfiConverterString.INSTANCE.Read(stream),
            color: FfiConverterString.INSTANCE.Read(stream),
            ownerName: FfiConverterString.INSTANCE.Read(stream),
            role: FfiConverterTypeVariant.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(OtherNotebook value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.name) +
            FfiConverterString.INSTANCE.AllocationSize(value.icon) +
            FfiConverterString.INSTANCE.AllocationSize(value.color) +
            FfiConverterString.INSTANCE.AllocationSize(value.ownerName) +
            FfiConverterTypeVariant.INSTANCE.AllocationSize(value.role);
    }

    public override void Write(OtherNotebook value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.id, stream);
        FfiConverterString.INSTANCE.Write(value.name, stream);
        FfiConverterString.INSTANCE.Write(value.icon, stream);
        FfiConverterString.INSTANCE.Write(value.color, stream);
        FfiConverterString.INSTANCE.Write(value.ownerName, stream);
        FfiConverterTypeVariant.INSTANCE.Write(value.role, stream);
    }
}


/// <summary>
/// position and pageCount are uint and hasChildren is a bool. Nothing here ties hasChildren to
/// pageCount, so their consistency is not checked.
/// </summary>
public record OutlineItem (
    string id, 
    string name, 
    uint position, 
    bool hasChildren, 
    uint pageCount);

internal class FfiConverterTypeOutlineItem: FfiConverterRustBuffer<OutlineItem> {
    public static FfiConverterTypeOutlineItem INSTANCE = new FfiConverterTypeOutlineItem();

    /// <summary>
    /// Order is string, string, uint, bool, uint. The two uints are separated by the bool and must
    /// not be merged or swapped.
    /// </summary>
    public override OutlineItem Read(BigEndianStream stream) {
        return new OutlineItem(
            id: FfiConverterString.INSTANCE.Read(stream),
            name: FfiConverterString.INSTANCE.Read(stream),
            position: FfiConverterUInt.INSTANCE.Read(stream),
            hasChildren: FfiConverterBool.INSTANCE.Read(stream),
            pageCount: FfiConverterUInt.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(OutlineItem value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.name) +
            FfiConverterUInt.INSTANCE.AllocationSize(value.position) +
            FfiConverterBool.INSTANCE.AllocationSize(value.hasChildren) +
            FfiConverterUInt.INSTANCE.AllocationSize(value.pageCount);
    }

    public override void Write(OutlineItem value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.id, stream);
        FfiConverterString.INSTANCE.Write(value.name, stream);
        FfiConverterUInt.INSTANCE.Write(value.position, stream);
        FfiConverterBool.INSTANCE.Write(value.hasChildren, stream);
        FfiConverterUInt.INSTANCE.Write(value.pageCount, stream);
    }
}


/// <summary>
/// Four signed longs. Nothing here rejects a negative width or height.
/// </summary>
public record PageBox (
    long x, 
    long y, 
    long width, 
    long height);

internal class FfiConverterTypePageBox: FfiConverterRustBuffer<PageBox> {
    public static FfiConverterTypePageBox INSTANCE = new FfiConverterTypePageBox();

    /// <summary>
    /// x, y, width, height are all longs, so a swap between any two would compile and decode
    /// without error.
    /// </summary>
    public override PageBox Read(BigEndianStream stream) {
        return new PageBox(
            x: FfiConverterLong.INSTANCE.Read(stream),
            y: FfiConverterLong.INSTANCE.Read(stream),
            width: FfiConverterLong.INSTANCE.Read(stream),
            height: FfiConverterLong.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(PageBox value) {
        return 
            FfiConverterLong.INSTANCE.AllocationSize(value.x) +
            FfiConverterLong.INSTANCE.AllocationSize(value.y) +
            FfiConverterLong.INSTANCE.AllocationSize(value.width) +
            FfiConverterLong.INSTANCE.AllocationSize(value.height);
    }

    public override void Write(PageBox value, BigEndianStream stream) {
        FfiConverterLong.INSTANCE.Write(value.x, stream);
        FfiConverterLong.INSTANCE.Write(value.y, stream);
        FfiConverterLong.INSTANCE.Write(value.width, stream);
        FfiConverterLong.INSTANCE.Write(value.height, stream);
    }
}


/// <summary>
/// level is a uint and pos a long, with two strings between them. A size mismatch in either number
/// would shift the strings that follow.
/// </summary>
public record PageHeading (
    uint level, 
    string text, 
    string anchor, 
    long pos);

internal class FfiConverterTypePageHeading: FfiConverterRustBuffer<PageHeading> {
    public static FfiConverterTypePageHeading INSTANCE = new FfiConverterTypePageHeading();

    public override PageHeading Read(BigEndianStream stream) {
        return new PageHeading(
            level: FfiConverterUInt.INSTANCE.Read(stream),
            text: FfiConverterString.INSTANCE.Read(stream),
            anchor: FfiConverterString.INSTANCE.Read(stream),
            pos: FfiConverterLong.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(PageHeading value) {
        return 
            FfiConverterUInt.INSTANCE.AllocationSize(value.level) +
            FfiConverterString.INSTANCE.AllocationSize(value.text) +
            FfiConverterString.INSTANCE.AllocationSize(value.anchor) +
            FfiConverterLong.INSTANCE.AllocationSize(value.pos);
    }

    public override void Write(PageHeading value, BigEndianStream stream) {
        FfiConverterUInt.INSTANCE.Write(value.level, stream);
        FfiConverterString.INSTANCE.Write(value.text, stream);
        FfiConverterString.INSTANCE.Write(value.anchor, stream);
        FfiConverterLong.INSTANCE.Write(value.pos, stream);
    }
}


/// <summary>
/// role is encoded as a four-byte RoleString ordinal, not as text. The layout matches
/// PageShareEntry byte for byte.
/// </summary>
public record PageInviteEntry (
    string id, 
    string email, 
    RoleString role, 
    string createdAt);

/// <summary>
/// Shares its exact layout with FfiConverterTypePageShareEntry, so a buffer of one decodes as the
/// other without error.
/// </summary>
internal class FfiConverterTypePageInviteEntry: FfiConverterRustBuffer<PageInviteEntry> {
    public static FfiConverterTypePageInviteEntry INSTANCE = new FfiConverterTypePageInviteEntry();

    public override PageInviteEntry Read(BigEndianStream stream) {
        return new PageInviteEntry(
            id: FfiConverterString.INSTANCE.Read(stream),
            email: FfiConverterString.INSTANCE.Read(stream),
            role: FfiConverterTypeRoleString.INSTANCE.Read(stream),
            createdAt: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(PageInviteEntry value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.email) +
            FfiConverterTypeRoleString.INSTANCE.AllocationSize(value.role) +
            FfiConverterString.INSTANCE.AllocationSize(value.createdAt);
    }

    public override void Write(PageInviteEntry value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.id, stream);
        FfiConverterString.INSTANCE.Write(value.email, stream);
        FfiConverterTypeRoleString.INSTANCE.Write(value.role, stream);
        FfiConverterString.INSTANCE.Write(value.createdAt, stream);
    }
}


/// <summary>
/// Ten fields. tags is a List&lt;string&gt; through FfiConverterSequenceString, while dueAt and
/// remindAt are Variants, and version is a uint between two strings and a bool.
/// </summary>
public record PageMeta (
    string id, 
    string title, 
    List<string> tags, 
    Variant dueAt, 
    bool pinned, 
    Variant remindAt, 
    string createdAt, 
    string updatedAt, 
    uint version, 
    bool archived);

internal class FfiConverterTypePageMeta: FfiConverterRustBuffer<PageMeta> {
    public static FfiConverterTypePageMeta INSTANCE = new FfiConverterTypePageMeta();

    /// <summary>
    /// The length of tags decides where every later field starts, so dueAt onward depends on tags
    /// having been read fully.
    /// </summary>
    public override PageMeta Read(BigEndianStream stream) {
        return new PageMeta(
            id: FfiConverterString.INSTANCE.Read(stream),
            title: FfiConverterString.INSTANCE.Read(stream),
            tags: FfiConverterSequenceString.INSTANCE.Read(stream),
            dueAt: FfiConverterTypeVariant.INSTANCE.Read(stream),
            pinned: FfiConverterBool.INSTANCE.Read(stream),
            remindAt: FfiConverterTypeVariant.INSTANCE.Read(stream),
            createdAt: FfiConverterString.INSTANCE.Read(stream),
            updatedAt: FfiConverterString.INSTANCE.Read(stream),
            version: FfiConverterUInt.INSTANCE.Read(stream),
            archived: FfiConverterBool.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Term for term the same order as Write. tags contributes a size that grows with the number
    /// and length of the tags.
    /// </summary>
    public override int AllocationSize(PageMeta value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.title) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.tags) +
            FfiConverterTypeVariant.INSTANCE.AllocationSize(value.dueAt) +
            FfiConverterBool.INSTANCE.AllocationSize(value.pinned) +
            FfiConverterTypeVariant.INSTANCE.AllocationSize(value.remindAt) +
            FfiConverterString.INSTANCE.AllocationSize(value.createdAt) +
            FfiConverterString.INSTANCE.AllocationSize(value.updatedAt) +
            FfiConverterUInt.INSTANCE.AllocationSize(value.version) +
            FfiConverterBool.INSTANCE.AllocationSize(value.archived);
    }

    public override void Write(PageMeta value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.id, stream);
        FfiConverterString.INSTANCE.Write(value.title, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.tags, stream);
        FfiConverterTypeVariant.INSTANCE.Write(value.dueAt, stream);
        FfiConverterBool.INSTANCE.Write(value.pinned, stream);
        FfiConverterTypeVariant.INSTANCE.Write(value.remindAt, stream);
        FfiConverterString.INSTANCE.Write(value.createdAt, stream);
        FfiConverterString.INSTANCE.Write(value.updatedAt, stream);
        FfiConverterUInt.INSTANCE.Write(value.version, stream);
        FfiConverterBool.INSTANCE.Write(value.archived, stream);
    }
}


/// <summary>
/// Same field names as PageMeta but a different order: dueAt comes before tags here. The two
/// layouts are not interchangeable.
/// </summary>
public record PageSearchHit (
    string id, 
    string title, 
    string notebookName, 
    Variant dueAt, 
    List<string> tags, 
    string snippet, 
    string updatedAt);

internal class FfiConverterTypePageSearchHit: FfiConverterRustBuffer<PageSearchHit> {
    public static FfiConverterTypePageSearchHit INSTANCE = new FfiConverterTypePageSearchHit();

    public override PageSearchHit Read(BigEndianStream stream) {
        return new PageSearchHit(
            id: FfiConverterString.INSTANCE.Read(stream),
            title: FfiConverterString.INSTANCE.Read(stream),
            notebookName: FfiConverterString.INSTANCE.Read(stream),
            dueAt: FfiConverterTypeVariant.INSTANCE.Read(stream),
            tags: FfiConverterSequenceString.INSTANCE.Read(stream),
            snippet: FfiConverterString.INSTANCE.Read(stream),
            updatedAt: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(PageSearchHit value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.title) +
            FfiConverterString.INSTANCE.AllocationSize(value.notebookName) +
            FfiConverterTypeVariant.INSTANCE.AllocationSize(value.dueAt) +
            FfiConverterSequenceString.INSTANCE.AllocationSize(value.tags) +
            FfiConverterString.INSTANCE.AllocationSize(value.snippet) +
            FfiConverterString.INSTANCE.AllocationSize(value.updatedAt);
    }

    public override void Write(PageSearchHit value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.id, stream);
        FfiConverterString.INSTANCE.Write(value.title, stream);
        FfiConverterString.INSTANCE.Write(value.notebookName, stream);
        FfiConverterTypeVariant.INSTANCE.Write(value.dueAt, stream);
        FfiConverterSequenceString.INSTANCE.Write(value.tags, stream);
        FfiConverterString.INSTANCE.Write(value.snippet, stream);
        FfiConverterString.INSTANCE.Write(value.updatedAt, stream);
    }
}


/// <summary>
/// role goes through FfiConverterTypeRoleString as an ordinal, matching PageInviteEntry exactly.
/// </summary>
public record PageShareEntry (
    string id, 
    string email, 
    RoleString role, 
    string createdAt);

internal class FfiConverterTypePageShareEntry: FfiConverterRustBuffer<PageShareEntry> {
    public static FfiConverterTypePageShareEntry INSTANCE = new FfiConverterTypePageShareEntry();

    public override PageShareEntry Read(BigEndianStream stream) {
        return new PageShareEntry(
            id: FfiConverterString.INSTANCE.Read(stream),
            email: FfiConverterString.INSTANCE.Read(stream),
            role: FfiConverterTypeRoleString.INSTANCE.Read(stream),
            createdAt: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(PageShareEntry value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.email) +
            FfiConverterTypeRoleString.INSTANCE.AllocationSize(value.role) +
            FfiConverterString.INSTANCE.AllocationSize(value.createdAt);
    }

    public override void Write(PageShareEntry value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.id, stream);
        FfiConverterString.INSTANCE.Write(value.email, stream);
        FfiConverterTypeRoleString.INSTANCE.Write(value.role, stream);
        FfiConverterString.INSTANCE.Write(value.createdAt, stream);
    }
}


/// <summary>
/// Only id and createdAt are plain strings. title, content and createdBy are Variants.
/// </summary>
public record PageVersion (
    string id, 
    Variant title, 
    Variant content, 
    string createdAt, 
    Variant createdBy);

internal class FfiConverterTypePageVersion: FfiConverterRustBuffer<PageVersion> {
    public static FfiConverterTypePageVersion INSTANCE = new FfiConverterTypePageVersion();

    /// <summary>
    /// Reads string, Variant, Variant, string, Variant. Swapping title and content would compile
    /// and decode into the wrong fields.
    /// </summary>
    public override PageVersion Read(BigEndianStream stream) {
        return new PageVersion(
            id: FfiConverterString.INSTANCE.Read(stream),
            title: FfiConverterTypeVariant.INSTANCE.Read(stream),
            content: FfiConverterTypeVariant.INSTANCE.Read(stream),
            createdAt: FfiConverterString.INSTANCE.Read(stream),
            createdBy: FfiConverterTypeVariant.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(PageVersion value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.id) +
            FfiConverterTypeVariant.INSTANCE.AllocationSize(value.title) +
            FfiConverterTypeVariant.INSTANCE.AllocationSize(value.content) +
            FfiConverterString.INSTANCE.AllocationSize(value.createdAt) +
            FfiConverterTypeVariant.INSTANCE.AllocationSize(value.createdBy);
    }

    public override void Write(PageVersion value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.id, stream);
        FfiConverterTypeVariant.INSTANCE.Write(value.title, stream);
        FfiConverterTypeVariant.INSTANCE.Write(value.content, stream);
        FfiConverterString.INSTANCE.Write(value.createdAt, stream);
        FfiConverterTypeVariant.INSTANCE.Write(value.createdBy, stream);
    }
}


/// <summary>
/// role here is plain text through FfiConverterString, while PageInviteEntry and PageShareEntry
/// carry it as a four-byte RoleString ordinal. The two layouts cannot be swapped, and this role is
/// not limited to READER or WRITER.
/// </summary>
public record PendingInvite (
    string id, 
    string email, 
    string role, 
    string createdAt);

internal class FfiConverterTypePendingInvite: FfiConverterRustBuffer<PendingInvite> {
    public static FfiConverterTypePendingInvite INSTANCE = new FfiConverterTypePendingInvite();

    /// <summary>
    /// Four strings in the order id, email, role, createdAt. Nothing here validates the role text.
    /// </summary>
    public override PendingInvite Read(BigEndianStream stream) {
        return new PendingInvite(
            id: FfiConverterString.INSTANCE.Read(stream),
            email: FfiConverterString.INSTANCE.Read(stream),
            role: FfiConverterString.INSTANCE.Read(stream),
            createdAt: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(PendingInvite value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.id) +
            FfiConverterString.INSTANCE.AllocationSize(value.email) +
            FfiConverterString.INSTANCE.AllocationSize(value.role) +
            FfiConverterString.INSTANCE.AllocationSize(value.createdAt);
    }

    public override void Write(PendingInvite value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.id, stream);
        FfiConverterString.INSTANCE.Write(value.email, stream);
        FfiConverterString.INSTANCE.Write(value.role, stream);
        FfiConverterString.INSTANCE.Write(value.createdAt, stream);
    }
}


/// <summary>
/// page is written in full before kind, so the four bytes of kind sit after a variable-length
/// PageMeta, including its tags.
/// </summary>
public record QueuedTreeChange (
    PageMeta page, 
    QueuedTreeChangeKind kind);

internal class FfiConverterTypeQueuedTreeChange: FfiConverterRustBuffer<QueuedTreeChange> {
    public static FfiConverterTypeQueuedTreeChange INSTANCE = new FfiConverterTypeQueuedTreeChange();

    public override QueuedTreeChange Read(BigEndianStream stream) {
        return new QueuedTreeChange(
            page: FfiConverterTypePageMeta.INSTANCE.Read(stream),
            kind: FfiConverterTypeQueuedTreeChangeKind.INSTANCE.Read(stream)
        );
    }

    /// <summary>
    /// Example: a PageMeta that encodes to 120 bytes gives a total of 124, since kind always adds
    /// 4.
    /// </summary>
    public override int AllocationSize(QueuedTreeChange value) {
        return 
            FfiConverterTypePageMeta.INSTANCE.AllocationSize(value.page) +
            FfiConverterTypeQueuedTreeChangeKind.INSTANCE.AllocationSize(value.kind);
    }

    public override void Write(QueuedTreeChange value, BigEndianStream stream) {
        FfiConverterTypePageMeta.INSTANCE.Write(value.page, stream);
        FfiConverterTypeQueuedTreeChangeKind.INSTANCE.Write(value.kind, stream);
    }
}


/// <summary>
/// dueDateRange is a PageRangeEnum taking four bytes between the dueDate and atTime strings.
/// </summary>
public record QuickAddToken (
    string notebook, 
    string dueDate, 
    PageRangeEnum dueDateRange, 
    string atTime, 
    string label);

internal class FfiConverterTypeQuickAddToken: FfiConverterRustBuffer<QuickAddToken> {
    public static FfiConverterTypeQuickAddToken INSTANCE = new FfiConverterTypeQuickAddToken();

    /// <summary>
    /// The enum read in the middle throws on an unknown ordinal, leaving atTime and label unread.
    /// </summary>
    public override QuickAddToken Read(BigEndianStream stream) {
        return new QuickAddToken(
            notebook: FfiConverterString.INSTANCE.Read(stream),
            dueDate: FfiConverterString.INSTANCE.Read(stream),
            dueDateRange: FfiConverterTypePageRangeEnum.INSTANCE.Read(stream),
            atTime: FfiConverterString.INSTANCE.Read(stream),
            label: FfiConverterString.INSTANCE.Read(stream)
        );
    }

    public override int AllocationSize(QuickAddToken value) {
        return 
            FfiConverterString.INSTANCE.AllocationSize(value.notebook) +
            FfiConverterString.INSTANCE.AllocationSize(value.dueDate) +
            FfiConverterTypePageRangeEnum.INSTANCE.AllocationSize(value.dueDateRange) +
            FfiConverterString.INSTANCE.AllocationSize(value.atTime) +
            FfiConverterString.INSTANCE.AllocationSize(value.label);
    }

    public override void Write(QuickAddToken value, BigEndianStream stream) {
        FfiConverterString.INSTANCE.Write(value.notebook, stream);
        FfiConverterString.INSTANCE.Write(value.dueDate, stream);
        FfiConverterTypePageRangeEnum.INSTANCE.Write(value.dueDateRange, stream);
        FfiConverterString.INSTANCE.Write(value.atTime, stream);
        FfiConverterString.INSTANCE.Write(value.label, stream);
    }
}


/// <summary>
/// Layout: a four-byte element count, then each element's encoding in index order, with no
/// per-element length. An element can only be found by decoding every one before it.
/// </summary>
internal class FfiConverterSequenceTypeLineDropRow: FfiConverterRustBuffer<LineDropRow[]> {
    public static FfiConverterSequenceTypeLineDropRow INSTANCE = new FfiConverterSequenceTypeLineDropRow();

    public override LineDropRow[] Read(BigEndianStream stream) {
        // A negative count makes the array allocation throw OverflowException. A count larger than
        // the elements present fails inside an element read instead.
        var length = stream.ReadInt();
        // Zero yields a fresh empty array, never null. A null written by Write comes back this
        // way.
        if (length == 0) {
            return new LineDropRow[] {};
        }

        var array = new LineDropRow[length];
        var eachFn = FfiConverterTypeLineDropRow.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
            array[i] = eachFn(stream);
        }

        return array;
    }

    public override int AllocationSize(LineDropRow[] value) {
        int sizeForLength = 4;

        // Null is sized as a bare count, matching the single zero Write emits for it. Examples:
        // null or empty gives 4; three rows of 20, 30 and 10 bytes give 4 + 60 = 64.
        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeLineDropRow.INSTANCE.AllocationSize;
        // Enumerable.Sum over int is checked, so a total past int.MaxValue throws
        // OverflowException instead of wrapping.
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    public override void Write(LineDropRow[] value, BigEndianStream stream) {
        // Null is written as count 0, so a null array and an empty one produce identical bytes and
        // cannot be told apart after a round trip.
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeLineDropRow.INSTANCE.Write;

        // Array.ForEach visits elements in index order, the order Read fills the array. A null
        // element is passed to the element writer as is.
        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Same count-prefixed layout as the LineDropRow list, but with LineDropSpot elements. A buffer of
/// one list type will not decode correctly as the other, even though both element types hold four
/// strings.
/// </summary>
internal class FfiConverterSequenceTypeLineDropSpot: FfiConverterRustBuffer<LineDropSpot[]> {
    public static FfiConverterSequenceTypeLineDropSpot INSTANCE = new FfiConverterSequenceTypeLineDropSpot();

    /// <summary>
    /// Zero gives an empty array. Any element failure propagates and the partly filled array is
    /// dropped.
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

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeLineDropSpot.INSTANCE.Write;

        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Count-prefixed list of Notebook. Each element's size varies with its strings and Variant.
/// </summary>
internal class FfiConverterSequenceTypeNotebook: FfiConverterRustBuffer<Notebook[]> {
    public static FfiConverterSequenceTypeNotebook INSTANCE = new FfiConverterSequenceTypeNotebook();

    public override Notebook[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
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
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    /// <summary>
    /// Null and empty both write a single zero count.
    /// </summary>
    public override void Write(Notebook[] value, BigEndianStream stream) {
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
/// Count-prefixed list of NotebookGrant. Element sizes differ with whether user and invite are
/// present.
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

        var allocationSizeFn = FfiConverterTypeNotebookGrant.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    public override void Write(NotebookGrant[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeNotebookGrant.INSTANCE.Write;

        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Count-prefixed list of OtherNotebook.
/// </summary>
internal class FfiConverterSequenceTypeOtherNotebook: FfiConverterRustBuffer<OtherNotebook[]> {
    public static FfiConverterSequenceTypeOtherNotebook INSTANCE = new FfiConverterSequenceTypeOtherNotebook();

    public override OtherNotebook[] Read(BigEndianStream stream) {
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

        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Count-prefixed list of OutlineItem. The order written is the array order, and nothing here sorts
/// by position.
/// </summary>
internal class FfiConverterSequenceTypeOutlineItem: FfiConverterRustBuffer<OutlineItem[]> {
    public static FfiConverterSequenceTypeOutlineItem INSTANCE = new FfiConverterSequenceTypeOutlineItem();

    public override OutlineItem[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return new OutlineItem[] {};
        }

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

        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Count-prefixed list of PageBox. Every element has the same four-long layout, but the size is
/// still summed per item.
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
            array[i] = eachFn(stream);
        }

        return array;
    }

    /// <summary>
    /// Example: an empty array or null gives 4; each PageBox adds four long sizes on top.
    /// </summary>
    public override int AllocationSize(PageBox[] value) {
        int sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypePageBox.INSTANCE.AllocationSize;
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

        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Count-prefixed list of PageHeading. Order is kept exactly as in the array, and nothing here
/// sorts by pos or level.
/// </summary>
internal class FfiConverterSequenceTypePageHeading: FfiConverterRustBuffer<PageHeading[]> {
    public static FfiConverterSequenceTypePageHeading INSTANCE = new FfiConverterSequenceTypePageHeading();

    public override PageHeading[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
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

        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Count-prefixed list of PageInviteEntry. Its bytes equal those of a PageShareEntry list with the
/// same field values.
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

        return sizeForLength + sizeForItems;
    }

    public override void Write(PageInviteEntry[] value, BigEndianStream stream) {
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
/// Count-prefixed list of PageMeta. Each element carries its own tags list, so element sizes vary
/// widely.
/// </summary>
internal class FfiConverterSequenceTypePageMeta: FfiConverterRustBuffer<PageMeta[]> {
    public static FfiConverterSequenceTypePageMeta INSTANCE = new FfiConverterSequenceTypePageMeta();

    public override PageMeta[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return new PageMeta[] {};
        }

        var array = new PageMeta[length];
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
/// Count-prefixed list of PageSearchHit. Result order is the array order as given.
/// </summary>
internal class FfiConverterSequenceTypePageSearchHit: FfiConverterRustBuffer<PageSearchHit[]> {
    public static FfiConverterSequenceTypePageSearchHit INSTANCE = new FfiConverterSequenceTypePageSearchHit();

    public override PageSearchHit[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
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
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    public override void Write(PageSearchHit[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypePageSearchHit.INSTANCE.Write;

        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Count-prefixed list of PageShareEntry, byte-compatible with the PageInviteEntry list.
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
/// Count-prefixed list of PageVersion. Elements are written in array order and nothing here sorts
/// by createdAt.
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
/// Count-prefixed list of PendingInvite, whose role is text rather than an ordinal.
/// </summary>
internal class FfiConverterSequenceTypePendingInvite: FfiConverterRustBuffer<PendingInvite[]> {
    public static FfiConverterSequenceTypePendingInvite INSTANCE = new FfiConverterSequenceTypePendingInvite();

    public override PendingInvite[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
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
/// Count-prefixed list of QueuedTreeChange. Each element is a full PageMeta followed by a four-byte
/// kind.
/// </summary>
internal class FfiConverterSequenceTypeQueuedTreeChange: FfiConverterRustBuffer<QueuedTreeChange[]> {
    public static FfiConverterSequenceTypeQueuedTreeChange INSTANCE = new FfiConverterSequenceTypeQueuedTreeChange();

    /// <summary>
    /// An unknown kind ordinal in any element aborts the whole list read.
    /// </summary>
    public override QueuedTreeChange[] Read(BigEndianStream stream) {
        var length = stream.ReadInt();
        if (length == 0) {
            return new QueuedTreeChange[] {};
        }

        var array = new QueuedTreeChange[length];
        var eachFn = FfiConverterTypeQueuedTreeChange.INSTANCE.Read;
        for (int i = 0; i < length; i++) {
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

        Array.ForEach(value, item => writerFn(item, stream));
    }
}



/// <summary>
/// Count-prefixed list of QuickAddToken. An unknown dueDateRange ordinal in any element aborts the
/// read.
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
            array[i] = eachFn(stream);
        }

        return array;
    }

    /// <summary>
    /// Example: two tokens of 30 and 34 bytes give 4 + 64 = 68.
    /// </summary>
    public override int AllocationSize(QuickAddToken[] value) {
        int sizeForLength = 4;

        if (value == null) {
            return sizeForLength;
        }

        var allocationSizeFn = FfiConverterTypeQuickAddToken.INSTANCE.AllocationSize;
        var sizeForItems = value.Sum(item => allocationSizeFn(item));

        return sizeForLength + sizeForItems;
    }

    public override void Write(QuickAddToken[] value, BigEndianStream stream) {
        if (value == null) {
            stream.WriteInt(0);
            return;
        }

        stream.WriteInt(value.Length);
        var writerFn = FfiConverterTypeQuickAddToken.INSTANCE.Write;

        Array.ForEach(value, item => writerFn(item, stream));
    }
}

}
