/*
 * Tests the app's window-free rule helpers directly, with no Core: key mapping and nudges, deep
 * links, checklist spans, page settings, task views and saved filters, quick capture and shell
 * shortcuts, update picking with a minisign-style signature built here through BouncyCastle,
 * sharing and grants, print plans, save state, legal links, content mapping and template defaults.
 * Each test builds its inputs inline and calls static members, so the tests share no state.
 */
using System.Runtime.InteropServices;
using System.Text;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Text;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using Org.BouncyCastle.Security;
using Xunit;
using VirtualKey = global::Windows.System.VirtualKey;

namespace Jalrivio.Tests.Windows;

/// <summary>The window-free rules the app's jobs rest on, one group each.</summary>
public class RulesTests
{
    [Fact]
    public void ASelectedBoxTakesItsShortcutsAndArrowNudges()
    {
        // The second value of each pair is the Ctrl flag, and the third argument is false
        // throughout. Delete and Back both map to delete, and Escape needs no Ctrl.
        Assert.Equal(["copy", "cut", "duplicate", "paste", "delete", "delete", "deselect"],
            new[] { ("C", true), ("X", true), ("D", true), ("V", true), ("Delete", false), ("Back", false), ("Escape", false) }
                .Select(k => BoxClipboardRules.KeyAction(k.Item1, k.Item2, false)));
        // Without Ctrl a letter is not a shortcut, and Ctrl+Delete is left to the text.
        Assert.Null(BoxClipboardRules.KeyAction("C", false, false));
        Assert.Null(BoxClipboardRules.KeyAction("Delete", true, false));

        // With the fourth argument false, an arrow moves the box 10 units. With it true, the step
        // is 1, as Up from 50 to 49 shows.
        Assert.Equal((110, 50), BoxKeyRules.Nudge(100, 50, "Right", false, false));
        Assert.Equal((100, 49), BoxKeyRules.Nudge(100, 50, "Up", true, false));
        // Clamped at the page's edge; a ruled box hops to the next rule line.
        Assert.Equal((0, 50), BoxKeyRules.Nudge(4, 50, "Left", false, false));
        // With the fifth argument true, the Y is whatever PageSettingsRules.NudgeY gives for 56
        // with a spacing of 28, so box nudges and page rules share one snapping rule.
        Assert.Equal(PageSettingsRules.NudgeY(56, false, 28), BoxKeyRules.Nudge(10, 56, "Down", true, true)!.Value.Y);
        // A key that isn't an arrow gives null.
        Assert.Null(BoxKeyRules.Nudge(10, 56, "Tab", false, false));
    }

    [Fact]
    public void DeepLinksOpenTheirPlaceAndForeignAddressesDoNot()
    {
        // In the app's own scheme, w/ws1/p/page-7 parses into the workspace, the Page kind and the
        // page id.
        var page = TaskFilterAndLinkRules.ParseLink("jalrivio://w/ws1/p/page-7");
        Assert.Equal(new DeepLink("ws1", DeepLinkKind.Page, "page-7"), page);

        // An https address with the same /w/ path parses too. The segment after tasks becomes the
        // link's Id, which TasksKey maps to a shell view.
        var tasks = TaskFilterAndLinkRules.ParseLink("https://app.notes-service.example/w/ws1/tasks/upcoming")!;
        Assert.Equal(DeepLinkKind.Tasks, tasks.Kind);
        Assert.Equal(ShellKey.Upcoming, TaskFilterAndLinkRules.TasksKey(tasks.Id));
        // Under tasks, a segment that isn't a view name parses as a single task.
        Assert.Equal(DeepLinkKind.Task, TaskFilterAndLinkRules.ParseLink("jalrivio://w/ws1/tasks/t-42")!.Kind);
        // A third slash, which leaves the host empty, still parses.
        Assert.Equal(DeepLinkKind.Trash, TaskFilterAndLinkRules.ParseLink("jalrivio:///w/ws1/trash")!.Kind);

        // A web address outside /w/ and a path the app doesn't know are not links.
        Assert.Null(TaskFilterAndLinkRules.ParseLink("https://example.com/about"));
        Assert.Null(TaskFilterAndLinkRules.ParseLink("jalrivio://w/ws1/nowhere"));
        // LinkFromArgs skips the flag and returns the argument that is a link.
        Assert.Equal("jalrivio://w/ws1/p/page-7",
            TaskFilterAndLinkRules.LinkFromArgs(["--minimized", "jalrivio://w/ws1/p/page-7"]));

        // A tapped push toast names a path; the link made of it opens that page.
        Assert.Equal(new DeepLink("ws1", DeepLinkKind.Page, "page-7"), TaskFilterAndLinkRules.ParseLink(PushRules.LinkOf("/w/ws1/p/page-7")));
    }

    [Fact]
    public void ABlockInAChecklistIsOneItem()
    {
        // Builds a checklist paragraph line at offset at, one unit long, nested in taskList and
        // taskItem.
        Jalrivio.Native.ViewLine Item(uint at) => new(at, 1, at, true, "paragraph", 0, ["taskList", "taskItem"], null!, false, null!, [], [], null!);
        var lines = new[] { Item(0), Item(2), Item(4) };
        Assert.Equal(new BlockSpan(1, 1, 2, 3), BlockOps.Of(lines, 1));
    }

    [Fact]
    public void PageSettingsPatchOnlyKnownValuesAndSnapBoxesOnRuledPages()
    {
        // Patch returns a colour/rules pair with only one side set. The colour is trimmed and
        // lower-cased before it is checked.
        Assert.Equal(("yellow", (string?)null), PageSettingsRules.Patch("colour", " Yellow "));
        Assert.Equal(((string?)null, "grid"), PageSettingsRules.Patch("rules", "grid"));
        // A colour the page doesn't offer is no patch at all.
        Assert.Null(PageSettingsRules.Patch("colour", "teal"));

        // On a lined page a box at 20 moves down to the line at 28. With no rules it stays where
        // it is.
        Assert.Equal(28, PageSettingsRules.BoxY(20, RuleLines.Lines));
        Assert.Equal(20, PageSettingsRules.BoxY(20, RuleLines.None));
        // The readout writes key=value pairs joined by semicolons, with the two flags as 0 and 1.
        Assert.Equal("colour=blue;rules=grid;trashed=0;edit=1",
            PageSettingsRules.Readout(PageColour.Blue, RuleLines.Grid, false, true));
        // With the first flag true, the refusal is the trash message.
        Assert.StartsWith("This page is in the Trash", PageSettingsRules.Refusal(true, false, false));
    }

    [Fact]
    public void TaskViewsTakeMineAndFiltersNarrowThem()
    {
        // A fixed today puts the due dates below on known sides of it: a is a day late, b is after
        // today, c is due today, and e is long past but done.
        var today = new DateOnly(2026, 11, 21);
        // Only id, title, priority, due date, assignee and done vary. The priority is passed both
        // to the item and to the fact.
        TaskFact Fact(string id, string title, int priority, string? due, string? assignee, bool done = false) =>
            new(new TaskItem(id, title, done, priority, null!, DueTone.None, false, null!, null!, null!, [], 0, 0),
                priority, due, null, assignee, null, [], null, null, null, "");
        var all = new[]
        {
            Fact("a", "Pay rent", 1, "2026-11-20", "me"),
            Fact("b", "Plan trip", 3, "2026-11-25", "me"),
            Fact("c", "Sam's report", 2, "2026-11-21", "sam"),
            Fact("d", "Water plants", 0, null, "me"),
            Fact("e", "Old chore", 1, "2026-11-01", "me", done: true),
        };
        // The current user is "me", and the last argument passes ids through unchanged.
        var ctx = new TaskContext("me", today, [], [], id => id);

        // Today keeps my open tasks due on or before today. c is due today but assigned to someone
        // else, and e is done, so only a remains.
        Assert.Equal(["a"], TaskViewLogic.Base(TaskViewKind.Today, all, ctx).Select(t => t.Item.Id));
        // Upcoming keeps only my open task due after today.
        Assert.Equal(["b"], TaskViewLogic.Base(TaskViewKind.Upcoming, all, ctx).Select(t => t.Item.Id));
        // My tasks holds every open task assigned to me, dated or not. The done task and someone
        // else's task are left out.
        Assert.Equal(["a", "b", "d"], TaskViewLogic.Base(TaskViewKind.MyTasks, all, ctx).Select(t => t.Item.Id));

        var mine = TaskViewLogic.Base(TaskViewKind.MyTasks, all, ctx);
        var overdue = new TaskViewState { Due = TaskDueFilter.Overdue };
        // Overdue narrows my tasks to the one due before today.
        Assert.Equal(["a"], TaskViewLogic.Filter(mine, overdue, ctx).Select(t => t.Item.Id));
        var undated = new TaskViewState { Due = TaskDueFilter.None };
        // The None due filter keeps only the task with no due date.
        Assert.Equal(["d"], TaskViewLogic.Filter(mine, undated, ctx).Select(t => t.Item.Id));
        // A query that matches no title or description leaves nothing.
        Assert.Empty(TaskViewLogic.Filter(mine, new TaskViewState { Q = "  zebra " }, ctx));

        // A state survives the round trip through its query JSON. Text that isn't JSON reads back
        // as defaults, such as no grouping, instead of throwing.
        var view = SavedViewRules.ToQueryJson(overdue);
        Assert.Equal(TaskDueFilter.Overdue, SavedViewRules.FromQueryJson(view).Due);
        Assert.Equal(TaskGrouping.None, SavedViewRules.FromQueryJson("not json").Group);
    }

    [Fact]
    public void QuickCaptureModesAndShellKeysMapTheirChords()
    {
        // Toggle flips between the two modes in both directions.
        Assert.Equal(QuickMode.Task, QuickCaptureRules.Toggle(QuickMode.Note));
        Assert.Equal(QuickMode.Note, QuickCaptureRules.Toggle(QuickMode.Task));
        // Same readout pattern as page settings: key=value pairs joined by semicolons, with flags
        // as 0 and 1.
        Assert.Equal("mode=task;busy=1;signedout=0", QuickCaptureRules.Readout(QuickMode.Task, true, false));

        // With the third flag set, the N chord becomes quick capture instead of a new page.
        Assert.Equal(ShellKey.QuickCapture, ShellKeys.Of(true, false, true, (int)VirtualKey.N));
        Assert.Equal(ShellKey.NewPage, ShellKeys.Of(true, false, false, (int)VirtualKey.N));
        Assert.Equal(ShellKey.Today, ShellKeys.Of(true, false, false, (int)VirtualKey.Number1));
        // Digits on the number pad count as shortcuts, like digits on the main row.
        Assert.Equal(ShellKey.Notes, ShellKeys.Of(true, false, false, (int)VirtualKey.NumberPad8));
        // With the second flag added, T gives a new task.
        Assert.Equal(ShellKey.NewTask, ShellKeys.Of(true, true, false, (int)VirtualKey.T));
        // A digit without Ctrl is typing, not a shortcut.
        Assert.Equal(ShellKey.None, ShellKeys.Of(false, false, false, (int)VirtualKey.Number1));

        // nb1 holds s1. nb2 holds s2, which nests s3, and s3 holds page p1.
        var page = new PageSummary("p1", "Page", 0);
        Notebook[] notebooks =
        [
            new("nb1", "One", "O", "#fff", false, [new Section("s1", "S1", "#fff", [], [])]),
            new("nb2", "Two", "T", "#fff", false, [new Section("s2", "S2", "#fff", [], [new Section("s3", "S3", "#fff", [page], [])])]),
        ];
        // The section that holds the open page wins, even when that section is in a notebook other
        // than the one passed.
        Assert.Equal("s3", ShellKeys.SectionForNewPage(notebooks, "nb1", "p1"));
        // An open page that no section holds falls back to the current notebook's first section.
        Assert.Equal("s2", ShellKeys.SectionForNewPage(notebooks, "nb2", "gone"));
    }

    [Fact]
    public void UpdatePickFitsThisMachineAndVerifyChecksTheReleaseSignature()
    {
        // A fresh Ed25519 key pair is made on each run, so the test needs no stored key.
        var gen = new Org.BouncyCastle.Crypto.Generators.Ed25519KeyPairGenerator();
        gen.Init(new Ed25519KeyGenerationParameters(new SecureRandom()));
        var pair = gen.GenerateKeyPair();
        var secret = (Ed25519PrivateKeyParameters)pair.Private;
        var pub = ((Ed25519PublicKeyParameters)pair.Public).GetEncoded();
        // The same eight key id bytes go into both the public key and the signature line.
        byte[] keyId = [1, 2, 3, 4, 5, 6, 7, 8];
        byte[] Sign(byte[] m)
        {
            var s = new Ed25519Signer();
            s.Init(true, secret);
            s.BlockUpdate(m, 0, m.Length);
            return s.GenerateSignature();
        }
        string B64(string text) => Convert.ToBase64String(Encoding.UTF8.GetBytes(text));

        // The public key follows minisign's layout: an untrusted comment line, then base64 of
        // "Ed", the key id and the raw key. The whole text is base64-encoded again in the form
        // VerifyOffer takes.
        var publicKey = B64("untrusted comment: minisign public key\n" + Convert.ToBase64String([(byte)'E', (byte)'d', .. keyId, .. pub]) + "\n");
        var installer = Encoding.UTF8.GetBytes("installer bytes");
        // The file signature covers the 64-byte BLAKE2b-512 hash of the installer, not its raw
        // bytes. The "ED" tag in the signature line marks this hashed form.
        var hash = new byte[64];
        var blake = new Blake2bDigest(512);
        blake.BlockUpdate(installer, 0, installer.Length);
        blake.DoFinal(hash, 0);
        var fileSig = Sign(hash);
        const string trusted = "timestamp:1790000000\tfile:Jalrivio-1.4.0-setup.exe";
        // The global signature covers the file signature followed by the trusted comment text,
        // which binds the comment to the file signature.
        var globalSig = Sign([.. fileSig, .. Encoding.UTF8.GetBytes(trusted)]);
        var signature = B64("untrusted comment: signature from minisign\n"
            + Convert.ToBase64String([(byte)'E', (byte)'D', .. keyId, .. fileSig]) + "\n"
            + "trusted comment: " + trusted + "\n" + Convert.ToBase64String(globalSig) + "\n");
        // Only the x86_64 msi entry carries the real signature. If the arm entry were picked, the
        // equality below would fail.
        var feed = "{\"version\": \"v1.4.0\", \"platforms\": {\"windows-aarch64\": {\"url\": \"https://downloads.example/arm.exe\", \"signature\": \"x\"},"
            + " \"windows-x86_64-msi\": {\"url\": \"https://downloads.example/Jalrivio-1.4.0.msi\", \"signature\": \"" + signature + "\"}}}";

        var arch = UpdateRules.Arch(Architecture.X64);
        // Pick drops the leading v. It returns an offer because 1.4.0 is newer than the running
        // 1.3.2.
        var offer = UpdateRules.Pick(feed, arch, "1.3.2")!;
        Assert.Equal(new UpdateOffer("1.4.0", "https://downloads.example/Jalrivio-1.4.0.msi", "msi", signature), offer);
        // With the same offer and key, verification passes for the signed bytes and fails once the
        // bytes differ.
        Assert.True(UpdateRules.VerifyOffer(installer, offer, publicKey, "1.3.2"));
        Assert.False(UpdateRules.VerifyOffer(Encoding.UTF8.GetBytes("tampered bytes"), offer, publicKey, "1.3.2"));
        Assert.Equal("Jalrivio-1.4.0.msi", UpdateRules.FileName(offer.Version, offer.Kind));
        // An msi offer installs through msiexec with /i and /passive on the quoted download path.
        // The third value is false here.
        Assert.Equal(("msiexec.exe", "/i \"C:\\t\\Jalrivio-1.4.0.msi\" /passive", false),
            UpdateRules.InstallCommand("C:\\t\\Jalrivio-1.4.0.msi", offer.Kind));

        // Already on that version (or newer): nothing to offer.
        Assert.Null(UpdateRules.Pick(feed, arch, "1.4.0"));
        // 0.0.1 counts as a development build, and an ordinary release version does not.
        Assert.True(UpdateRules.IsDevVersion("0.0.1"));
        Assert.False(UpdateRules.IsDevVersion("1.3.2"));
    }

    [Fact]
    public void SharedContentAndGrantRules()
    {
        // Normalise trims each field. The address given as the first argument ends up in Url,
        // leaving Text empty, and a title of only spaces becomes null.
        var link = ShareRules.Normalise("  https://example.com/a  ", null, "  ");
        Assert.Equal(("", "https://example.com/a", (string?)null), (link.Text, link.Url, link.Title));
        Assert.True(ShareRules.CanSave(link));
        // An empty share, once trimmed, has nothing to save.
        Assert.False(ShareRules.CanSave(ShareRules.Normalise("   ", "not a url", null)));

        Assert.Equal([GrantLevel.View, GrantLevel.Edit, GrantLevel.Manage], UnifiedRules.Roles);
        // Only known server codes such as last_manager get a message. Others give null.
        Assert.NotNull(UnifiedRules.GrantError("last_manager"));
        Assert.Null(UnifiedRules.GrantError("something_else"));
        // With two workspaces, the label shows for an empty list and is hidden once a workspace id
        // is listed.
        Assert.True(UnifiedRules.ShowWorkspaceLabel(2, []));
        Assert.False(UnifiedRules.ShowWorkspaceLabel(2, ["ws1"]));
        WorkspaceInfo[] spaces = [new("ws1", "Home", "owner"), new("ws2", "Work", "member")];
        // A single listed workspace wins over the current one. With none listed, the current one
        // is used if it is among the known spaces, and otherwise the result is null.
        Assert.Equal("ws2", UnifiedRules.TaskWorkspace(["ws2"], "ws1", spaces));
        Assert.Equal("ws1", UnifiedRules.TaskWorkspace([], "ws1", spaces));
        Assert.Null(UnifiedRules.TaskWorkspace([], "gone", spaces));
    }

    [Fact]
    public void PrintPlanListsTheTreeAndLeavesLockedPagesOutUntilUnlocked()
    {
        // Sub holds one locked page. Top holds two pages, one of them with an icon, and then Sub.
        var sub = new Section("s2", "Sub", "#fff", [new PageSummary("p3", "Secret", 0, Locked: true)], []);
        var top = new Section("s1", "Top", "#fff", [new PageSummary("p1", "One", 0, "📘"), new PageSummary("p2", "Two", 0)], [sub]);
        var nb = new Notebook("nb", "Book", "B", "#fff", false, [top]);

        var contents = PrintPlan.ContentsOf(nb);
        Assert.Equal(ContentsKind.Notebook, contents.Kind);
        var section = Assert.Single(contents.Children);
        // Within a section, its pages come before its subsections.
        Assert.Equal([ContentsKind.Page, ContentsKind.Page, ContentsKind.Section], section.Children.Select(c => c.Kind));
        Assert.Equal("📘", section.Children[0].Icon);

        // Locked pages stay out of the id list until unlocked is true, and the ids follow tree
        // order.
        Assert.Equal(["p1", "p2"], PrintPlan.PageIds(nb, unlocked: false));
        Assert.Equal(["p1", "p2", "p3"], PrintPlan.PageIds(nb, unlocked: true));
        // LockedCount reaches into subsections: the one locked page sits in Sub, below Top.
        Assert.Equal(1, PrintPlan.LockedCount(nb.Sections));

        // A ticked task item prints ticked, an open one open.
        var items = PrintHtml.Parse("<ul data-type=\"taskList\"><li data-checked=\"true\"><p>Done</p></li><li data-checked=\"false\"><p>Open</p></li></ul>");
        // Each item's data-checked attribute becomes its text block's Check flag, in document
        // order.
        Assert.Equal([true, false], items.OfType<PText>().Select(t => t.Check));
    }

    [Fact]
    public void ChangesKeptOfflineStillReadAsSavingWhenTheConnectionReturns()
    {
        // Two changes still pending keep the combined state at Saving. With none pending it reads
        // Saved.
        Assert.Equal(SaveState.Saving, AuditRules.Combine(false, AuditRules.SaveOf(true, 2, 0)));
        Assert.Equal(SaveState.Saved, AuditRules.Combine(false, AuditRules.SaveOf(true, 0, 0)));
    }

    [Fact]
    public void LegalLinksAndTheOneNoteLinkAreHttpsAtTheServersHost()
    {
        // The host is wrapped as an https address with the page name appended as the path.
        Assert.Equal("https://app.service.example/privacy", ShellChromeRules.LegalUrl("app.service.example", "privacy"));
        // With no server (sample mode) the product's own address.
        Assert.Equal("https://app.service.example/terms", ShellChromeRules.LegalUrl(null!, "terms"));
        // The link opens the workspace's settings with the scope set to workspace.
        Assert.Equal("https://app.service.example/w/ws1/settings?scope=workspace", OneNoteLinkRules.Url("app.service.example", "ws1"));
    }

    [Fact]
    public void ALevelOneHeadingMapsToHeading1()
    {
        var h1 = new Jalrivio.Native.ContentNode(new Jalrivio.Native.NodeKind.Heading(), [], [new("Plan", [])], [], []);
        // A heading node that carries only its text maps to a single Heading1 block. Both of the
        // mapper's lookups return nothing here.
        Assert.Equal(BlockKind.Heading1, Assert.Single(new ContentMapper(_ => null, _ => "").Blocks([h1])).Kind);
    }

    [Fact]
    public void ASectionsOwnNoDefaultStopsItsParentsTemplate()
    {
        var own = new Dictionary<string, string?> { ["parent"] = "t1", ["child"] = null };
        // The list runs from the section up through its ancestors. The child's own null entry
        // stops the walk, so the parent's t1 is not inherited.
        Assert.Null(TemplateRules.EffectiveDefault(["child", "parent"], own!));
        // A section with no entry in the map is passed over, so the walk reaches the parent and
        // takes t1.
        Assert.Equal("t1", TemplateRules.EffectiveDefault(["grandchild", "parent"], own!));
    }
}
