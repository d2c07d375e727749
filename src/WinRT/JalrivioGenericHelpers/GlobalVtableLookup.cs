/*
 * Registers this module's vtable-entry and runtime-class-name lookup methods with
 * ComWrappersSupport as soon as the module loads.
 */
#pragma warning disable 0436
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using WinRT;

namespace WinRT.JalrivioGenericHelpers
{
    // Global vtable lookup using C# 9 module initializer
    internal static partial class GlobalVtableLookup
    {
        /// <summary>
        /// The runtime calls this before other code in the module runs, so both lookups are
        /// registered before any of it is used.
        /// </summary>
        [ModuleInitializer]
        internal static void InitializeGlobalVtableLookup()
        {
            ComWrappersSupport.RegisterTypeComInterfaceEntriesLookup(LookupVtableEntries);
            ComWrappersSupport.RegisterTypeRuntimeClassNameLookup(LookupRuntimeClassName);
        }
    }
}
