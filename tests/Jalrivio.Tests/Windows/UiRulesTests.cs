using System.Reflection;
using System.Runtime.InteropServices;
using Jalrivio.Windows.Data;
using Jalrivio.Windows.Icons;
using Jalrivio.Windows.Text;
using Jalrivio.Windows.Views;
using Xunit;

namespace Jalrivio.Tests.Windows;

/// <summary>The rules the app's shell pieces rest on (hotkey, tray, quick capture, spelling, update,
/// icons), through the classes the window joins them with. Needs the UI folders in the build.</summary>
public class UiRulesTests
{
    /// <summary>RegisterHotKey as the window sees it: answers with <see cref="Ok"/> and <see cref="Error"/>.</summary>
    private sealed class FakeHotkeys : IHotkeyApi
    {
        public bool Ok = true;
        public int Error;
        public Exception? Throws;
        public readonly List<string> Calls = [];

        public bool Register(int id, Hotkey hotkey, out int error)
        {
            Calls.Add($"register {id} {hotkey.Modifiers:X} {hotkey.Vk:X}");
            error = Error;
            return Throws is null ? Ok : throw Throws;
        }

        public bool Unregister(int id)
        {
            Calls.Add($"unregister {id}");
            return true;
        }
    }

    /// <summary>The same source, gone offline.</summary>
    public class OfflineSource : DispatchProxy
    {
        public INotesSource Inner = null!;
        protected override object? Invoke(MethodInfo? m, object?[]? args) =>
            m!.Name == "get_IsOffline" ? true : m.Invoke(Inner, args);
    }

    [Fact]
    public void HotkeyTextParsesToOneKeyWithModifiersOrNothing()
    {
        Assert.Equal(new Hotkey(0x0003, 'N'), HotkeyService.Parse(HotkeyService.QuickCapture));
        Assert.Equal(new Hotkey(0x0006, 0x74), HotkeyService.Parse(" control + SHIFT + f5 "));
        Assert.Equal(new Hotkey(0x0008, 0x7B), HotkeyService.Parse("Win+F12"));
        Assert.Equal(new Hotkey(0x0001, '7'), HotkeyService.Parse("Alt+7"));
        // No modifier, no key, two keys, an empty token, a key out of range or unknown: unparseable.
        foreach (var bad in new[] { "N", "Ctrl+Alt", "Ctrl+N+M", "Ctrl++N", "Ctrl+F13", "Ctrl+F0", "Ctrl+Space", "Ctrl+é", " " })
            Assert.Null(HotkeyService.Parse(bad));
    }

    [Fact]
    public void HotkeyRegistersOnceWithoutRepeatAndSaysWhyItIsOff()
    {
        var api = new FakeHotkeys();
        var keys = new HotkeyService(api);
        Assert.Null(keys.Problem);
        Assert.Equal(HotkeyState.Registered, keys.Register());
        Assert.Equal(["register 1 4003 4E"], api.Calls);
        Assert.True(keys.Owns(HotkeyService.Id));
        Assert.False(keys.Owns(2));
        Assert.Null(keys.Problem);

        // Registering again drops the first registration; unregistering stops owning WM_HOTKEY.
        keys.Register();
        Assert.Equal(["register 1 4003 4E", "unregister 1", "register 1 4003 4E"], api.Calls);
        keys.Unregister();
        Assert.Equal(HotkeyState.NotRegistered, keys.State);
        Assert.False(keys.Owns(HotkeyService.Id));

        // Another app holds it (ERROR_HOTKEY_ALREADY_REGISTERED): Taken, and nothing to release.
        var taken = new FakeHotkeys { Ok = false, Error = 1409 };
        var held = new HotkeyService(taken);
        Assert.Equal(HotkeyState.Taken, held.Register());
        Assert.StartsWith("Ctrl+Alt+N is used by another app", held.Problem);
        held.Unregister();
        Assert.DoesNotContain("unregister 1", taken.Calls);

        Assert.Equal(HotkeyState.RegistrationFailed, new HotkeyService(new FakeHotkeys { Ok = false, Error = 5 }).Register());
        Assert.Equal(HotkeyState.RegistrationFailed, new HotkeyService(new FakeHotkeys { Throws = new InvalidOperationException() }).Register());
        // A text that isn't a hotkey never reaches Win32.
        var unused = new FakeHotkeys();
        var typo = new HotkeyService(unused, "Ctrl+Alt+");
        Assert.Equal(HotkeyState.ParseError, typo.Register());
        Assert.Empty(unused.Calls);
        Assert.Equal("The quick capture shortcut Ctrl+Alt+ could not be set. Use Quick Capture in the tray menu.", typo.Problem);
    }

    [Fact]
    public void TrayMenuListsItsCommandsInOrderAndEachGoesWhereTheWindowSendsIt()
    {
        var menu = TrayRules.Menu(TrayRules.AppName, HotkeyService.QuickCapture);
        Assert.Equal(
            [TrayCommand.Open, TrayCommand.QuickCapture, TrayCommand.None, TrayCommand.Today, TrayCommand.Upcoming,
             TrayCommand.NewPage, TrayCommand.None, TrayCommand.Quit],
            menu.Select(i => i.Command));
        Assert.Equal(["Open Jalrivio", "Quick Capture…\tCtrl+Alt+N", "Today", "Quit Jalrivio"],
            menu.Where(i => i.Command is TrayCommand.Open or TrayCommand.QuickCapture or TrayCommand.Today or TrayCommand.Quit)
                .Select(TrayRules.Text));

        // Navigation shows the window and focuses its sidebar item; quick capture and quit do neither.
        Assert.Equal(
            [(true, ShellKey.None), (false, ShellKey.None), (true, ShellKey.Today), (true, ShellKey.Upcoming),
             (true, ShellKey.NewPage), (false, ShellKey.None)],
            menu.Where(i => !i.IsSeparator).Select(i => (TrayRules.ShowsMain(i.Command), TrayRules.KeyOf(i.Command))));
    }

    [Fact]
    public void TrayTooltipCountsTodayAndCloseHidesOnlyWhileTheTrayIsUp()
    {
        Assert.Equal("Jalrivio: nothing due today", TrayRules.Tooltip(TrayRules.AppName, -2));
        Assert.Equal("Jalrivio: 1 task due today", TrayRules.Tooltip(TrayRules.AppName, 1));
        Assert.Equal("Jalrivio: 12 tasks due today", TrayRules.Tooltip(TrayRules.AppName, 12));
        Assert.Equal(127, TrayRules.Tooltip(new string('J', 200), 3).Length);

        Assert.True(TrayRules.HideOnClose(quitting: false, trayInstalled: true));
        Assert.False(TrayRules.HideOnClose(quitting: true, trayInstalled: true));
        Assert.False(TrayRules.HideOnClose(quitting: false, trayInstalled: false));

        var problem = new HotkeyService(new FakeHotkeys { Ok = false, Error = 1409 });
        problem.Register();
        Assert.Equal("count=0;tip=Jalrivio: nothing due today;menu=open,quick,today,upcoming,newpage,quit;hotkey=taken",
            TrayRules.Readout(-1, TrayRules.AppName, HotkeyService.QuickCapture, problem.Problem));
    }

    [Fact]
    public void InkStartsWithTheSavedPenOrAListedOne()
    {
        // The pen draws with a colour and width from its lists, as saved or, with nothing saved, the defaults.
        var style = new InkTool().StrokeStyle!.Value;
        Assert.Contains(style.Width, InkTool.PenWidths);
        Assert.Contains(style.RGBA >> 8, InkTool.PenColors.Select(c => c.Hex));
    }

    [Fact]
    public void QuickCaptureSavesOnlyWhenSignedInOnlineAndANoteHasASection()
    {
        Assert.Equal(QuickCaptureRules.SignedOut, QuickCaptureWindow.Problem(null, QuickMode.Task));

        var source = new SampleNotesSource();
        Assert.Null(QuickCaptureWindow.Problem(source, QuickMode.Note));
        Assert.Null(QuickCaptureWindow.Problem(source, QuickMode.Task));

        var offline = DispatchProxy.Create<INotesSource, OfflineSource>();
        ((OfflineSource)(object)offline).Inner = source;
        Assert.Equal(QuickCaptureRules.Offline, QuickCaptureWindow.Problem(offline, QuickMode.Task));

        // With every section gone a page has nowhere to go, but a task still does.
        foreach (var s in source.Notebooks.SelectMany(n => n.Sections).ToList())
            source.Delete(ContentsKind.Section, s.Id).Wait();
        Assert.Equal(QuickCaptureRules.NoNotebook, QuickCaptureWindow.Problem(source, QuickMode.Note));
        Assert.Null(QuickCaptureWindow.Problem(source, QuickMode.Task));
    }

    [Fact]
    public void QuickCapturePagesGoToTheInboxSectionElseTheFirst()
    {
        var inbox = new Section("s3", " INBOX ", "#fff", [], []);
        Notebook[] notebooks =
        [
            new("nb1", "One", "O", "#fff", false, [new Section("s1", "Ideas", "#fff", [], [])]),
            new("nb2", "Two", "T", "#fff", false, [new Section("s2", "Work", "#fff", [], [inbox])]),
        ];
        Assert.Equal("s3", ShareRules.InboxSection(notebooks));
        Assert.Equal("s1", ShareRules.InboxSection([notebooks[0]]));
        Assert.Null(ShareRules.InboxSection([]));
    }

    [Fact]
    public void SpellRangesIndexTheTextAndLeaveOutAddressesCapitalsCodeAndTheCaretWord()
    {
        const string text = "Teh fox's NASA mp3 a www.x.com don’t 'quoted' cat";
        Assert.Equal([(0, 3), (4, 5), (31, 5), (38, 6), (46, 3)],
            SpellRules.Words(text, null).Select(w => (w.Start, w.Len)));
        // Blocked spans (code, links, atoms) are half-open: one ending where "cat" starts leaves it.
        Assert.Equal([(0, 3), (31, 5), (38, 6), (46, 3)],
            SpellRules.Words(text, [(5, 6), (45, 46)]).Select(w => (w.Start, w.Len)));

        // The caret right after a word is still in it, so the word being typed isn't underlined.
        Assert.True(SpellRules.CaretInside(46, 3, 49));
        Assert.False(SpellRules.CaretInside(46, 3, 45));
        Assert.Equal("don't", SpellRules.Normalise(text.Substring(31, 5)));
    }

    [Fact]
    public void SpellSuggestionsFollowTheWordsCaseAndEndWithIgnoreAndAdd()
    {
        // As the editor's menu joins them: the engine's suggestions, cased like the word, then the entries.
        string[] engine = ["the", "Teh", " ", "the", "tea", "ten", "tech", "toe", "tee"];
        var entries = SpellRules.Entries("Teh", engine.Select(s => SpellRules.MatchCase("Teh", s)));
        Assert.Equal(["The", "Tea", "Ten", "Tech", "Toe", "Ignore", "Add to dictionary"], entries.Select(e => e.Text));
        Assert.Equal(["spell-suggestion-0", "spell-suggestion-4", "spell-ignore", "spell-add"],
            entries.Where((_, i) => i is 0 or 4 or 5 or 6).Select(e => e.Id));
        Assert.Equal("the", SpellRules.MatchCase("TEh", "the"));

        Assert.Equal(["fr-FR", "en-US"], SpellRules.Languages("fr-FR"));
        Assert.Equal(["en-us"], SpellRules.Languages("en-us"));
        Assert.Equal(["en-US"], SpellRules.Languages(" "));
    }

    [Fact]
    public void UpdatePickForThisMachinePrefersThePlainEntryThenNsisAndSkipsUnsafeOnes()
    {
        // As CheckAsync calls it: this CPU's feed name and the running version, taken as the unpackaged app
        // takes it (the assembly version), since Package.Current would reach a WinRT activation off Windows.
        var arch = UpdateRules.Arch(RuntimeInformation.ProcessArchitecture);
        var current = typeof(UpdateService).Assembly.GetName().Version?.ToString(3) ?? "0.0.1";
        Assert.False(UpdateRules.IsDevVersion(current));
        string Feed(params string[] entries) =>
            "{\"version\": \"999.0.0\", \"platforms\": {" + string.Join(",", entries) + "}}";
        string Entry(string suffix, string url, string sig = "sig") =>
            $"\"windows-{arch}{suffix}\": {{\"url\": \"{url}\", \"signature\": \"{sig}\"}}";

        var all = Feed(Entry("-msi", "https://d.example/a.msi"), Entry("-nsis", "https://d.example/a.exe"), Entry("", "https://d.example/plain.msi"));
        Assert.Equal(new UpdateOffer("999.0.0", "https://d.example/plain.msi", "msi", "sig"), UpdateRules.Pick(all, arch, current));
        var kinds = Feed(Entry("-msi", "https://d.example/a.msi"), Entry("-nsis", "https://d.example/a.exe"));
        Assert.Equal("nsis", UpdateRules.Pick(kinds, arch, current)!.Kind);

        // A plain-http address or a blank signature is passed over for the next entry; none left is no offer.
        var unsafeFirst = Feed(Entry("", "http://d.example/a.exe"), Entry("-nsis", "https://d.example/a.exe", " "), Entry("-msi", "https://d.example/a.msi"));
        Assert.Equal("msi", UpdateRules.Pick(unsafeFirst, arch, current)!.Kind);
        Assert.Null(UpdateRules.Pick(Feed(Entry("", "http://d.example/a.exe")), arch, current));
        Assert.Null(UpdateRules.Pick("<html>", arch, current));
        Assert.True(UpdateRules.IsDevVersion("1.2.0-dev"));
    }

    [Fact]
    public void IconLookupOfAnUnknownNameDrawsNothingInsteadOfThrowing()
    {
        Assert.Equal(IconData.Blank, IconData.Paths["no-such-icon"]);
        Assert.False(IconData.Paths.ContainsKey("no-such-icon"));
        // Names are exact: another case is unknown too.
        Assert.Equal(IconData.Blank, IconData.Paths["Check"]);
        Assert.NotEqual(IconData.Blank, IconData.Paths["check"]);
        Assert.NotEqual(IconData.Blank, IconData.Paths[Directions.ChevronDown]);
        Assert.NotEqual(IconData.Blank, IconData.Paths[Directions.ChevronUp]);
    }

    [Fact]
    public void PaletteListsTheWindowCommandsHoldingEveryTypedWordKeyedAsTheShortcutSheet()
    {
        Assert.Equal(["app.sync", "app.resync"], PaletteCommands.Match(" SYNC ").Select(c => c.Id));
        Assert.Equal(["nav.workspaceSettings"], PaletteCommands.Match("settings work").Select(c => c.Id));
        Assert.Empty(PaletteCommands.Match("  "));
        Assert.Empty(PaletteCommands.Match("sync nothing"));
        foreach (var s in ShellRules.Shortcuts.SelectMany(g => g.Items))
            if (PaletteCommands.All.FirstOrDefault(c => c.Title == s.Title) is { } c) Assert.Equal(string.Join("+", s.Keys), c.Keys);
    }
}
