/*
 * Declares the COM interfaces of the Windows Spell Checking API. A factory makes a checker for a
 * language tag, Check or ComprehensiveCheck hands back an enumerator of errors, and each error
 * gives a start and length in the checked text plus a corrective action and a replacement. Strings
 * cross as UTF-16 pointers.
 */
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace Jalrivio.Windows.Controls;

// The Windows Spell Checking API (spellcheck.h) that SpellChecker reaches through COM. Methods are
// declared in vtable order; each returns its HRESULT (PreserveSig), 0 meaning success.

[ComImport, Guid("8E018A9D-2415-4677-BF08-794EA61F94BB"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface ISpellCheckerFactory
{
    [PreserveSig] int get_SupportedLanguages(out IEnumString value);
    /// <summary>
    /// The out value is a Win32 BOOL, nonzero when a checker exists for the tag; the HRESULT only
    /// says whether the question itself succeeded.
    /// </summary>
    [PreserveSig] int IsSupported([MarshalAs(UnmanagedType.LPWStr)] string languageTag, out int value);
    [PreserveSig] int CreateSpellChecker([MarshalAs(UnmanagedType.LPWStr)] string languageTag, out ISpellChecker value);
}

[ComImport, Guid("B6FD0B71-E2BC-4653-8D05-F197E412770B"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface ISpellChecker
{
    /// <summary>
    /// Each get_ name is a property getter of the native interface, so its value comes back through
    /// the out parameter, not the return value.
    /// </summary>
    [PreserveSig] int get_LanguageTag([MarshalAs(UnmanagedType.LPWStr)] out string value);
    [PreserveSig] int Check([MarshalAs(UnmanagedType.LPWStr)] string text, out IEnumSpellingError value);
    [PreserveSig] int Suggest([MarshalAs(UnmanagedType.LPWStr)] string word, out IEnumString value);
    [PreserveSig] int Add([MarshalAs(UnmanagedType.LPWStr)] string word);
    [PreserveSig] int Ignore([MarshalAs(UnmanagedType.LPWStr)] string word);
    [PreserveSig] int AutoCorrect([MarshalAs(UnmanagedType.LPWStr)] string from, [MarshalAs(UnmanagedType.LPWStr)] string to);
    [PreserveSig] int GetOptionValue([MarshalAs(UnmanagedType.LPWStr)] string optionId, out byte value);
    [PreserveSig] int get_Id([MarshalAs(UnmanagedType.LPWStr)] out string value);
    [PreserveSig] int get_LocalizedName([MarshalAs(UnmanagedType.LPWStr)] out string value);
    /// <summary>
    /// The change event and option description travel as raw pointers; their slots are declared
    /// anyway, since leaving one out would move every later method onto the wrong vtable entry.
    /// </summary>
    [PreserveSig] int add_SpellCheckerChanged(IntPtr handler, out uint eventCookie);
    [PreserveSig] int remove_SpellCheckerChanged(uint eventCookie);
    [PreserveSig] int GetOptionDescription([MarshalAs(UnmanagedType.LPWStr)] string optionId, out IntPtr value);
    [PreserveSig] int ComprehensiveCheck([MarshalAs(UnmanagedType.LPWStr)] string text, out IEnumSpellingError value);
}

[ComImport, Guid("803E3BD4-2828-4410-8290-418D1D73C762"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface IEnumSpellingError
{
    /// <summary>0 (S_OK) with an error, 1 (S_FALSE) at the end.</summary>
    [PreserveSig] int Next(out ISpellingError value);
}

[ComImport, Guid("B7C82D61-FBE8-4B47-9B27-6C0D2E0DE0A3"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
internal interface ISpellingError
{
    [PreserveSig] int get_StartIndex(out uint value);
    [PreserveSig] int get_Length(out uint value);
    [PreserveSig] int get_CorrectiveAction(out int value);
    [PreserveSig] int get_Replacement([MarshalAs(UnmanagedType.LPWStr)] out string value);
}
