/*
 * Declares the imported COM interface for reading and writing general settings: the data, log,
 * pattern and engraving job directories, the last used directory, unit and decimal display,
 * default language, numbered configuration flags, EJB list and save options, file filter indexes
 * and named PDF import presets. Because it is IUnknown-based, every call goes through the COM
 * object's vtable in declaration order, so members must not be reordered, inserted or removed.
 * Results come back through out parameters rather than return values, and strings are marshalled
 * as BStr in both directions.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace RegistryModuleLib
{
    [ComImport]
    [Guid("73E05561-E50A-11D3-ABAA-00902788CDDD")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IGeneralSettings
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDataDir([MarshalAs(UnmanagedType.BStr)] out string DataDir);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLogName([MarshalAs(UnmanagedType.BStr)] out string LogName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDefaultLogName([MarshalAs(UnmanagedType.BStr)] out string LogName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLastUsedDir([MarshalAs(UnmanagedType.BStr)] out string u_pbstrDir);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetLastUsedDir([In, MarshalAs(UnmanagedType.BStr)] string u_bstrDir);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPatternDir([MarshalAs(UnmanagedType.BStr)] out string u_pbstrDir);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetEngravingJobDir([MarshalAs(UnmanagedType.BStr)] out string u_pbstrDir);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSQLiteDbCacheSize(out int u_pinCacheSizeKB);

        /// <summary>
        /// Unit mode and length unit are reported separately, each as its own imported enumeration.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetUnitMode(out _EUnitMode u_peUnitMode);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetUnit(out _ELengthUnit u_peLengthUnit);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAfterComma(out int u_pinAfterComma);

        /// <summary>
        /// Language and locale come back together as two 16-bit identifiers from a single call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDefaultLanguage(out ushort u_pusLanguageId, out ushort u_pusLocaleId);

        /// <summary>
        /// SetDefaultUnitMode, SetDefaultUnit and SetDefaultAfterComma take no argument; whatever
        /// default each applies is chosen by the COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDefaultUnitMode();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDefaultUnit();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDefaultAfterComma();

        /// <summary>
        /// Flags cross the boundary as sbyte, one signed byte each, and the configuration number
        /// selects which flag is read or written.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetConfiguration([In] int u_inConfigurationNr, out sbyte u_pboValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetConfiguration([In] int u_inConfigurationNr, [In] sbyte u_boValue);

        /// <summary>
        /// Returns eleven list options in a single call; SetEJBListSettings takes the same eleven
        /// in the same order, so a read-modify-write must pass every value back, including the
        /// three strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetEJBListSettings(out sbyte u_pboFilterDone, out sbyte u_pboFilterOtherMachines, out sbyte u_pboFilterForeignUsers, out sbyte u_pboSortDESC, out int u_pinSortField, out sbyte u_pboPapersRollFrame, [MarshalAs(UnmanagedType.BStr)] out string u_pbstrClientAddr, [MarshalAs(UnmanagedType.BStr)] out string u_pbstrUserFilter, [MarshalAs(UnmanagedType.BStr)] out string u_pbstrMachineFilter, out sbyte u_pboFilterByDate, out int u_pinFilters);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetEJBListSettings([In] sbyte u_boFilterDone, [In] sbyte u_boFilterOtherMachines, [In] sbyte u_boFilterForeignUsers, [In] sbyte u_boSortDESC, [In] int u_inSortField, [In] sbyte u_boPapersRollFrame, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrClientAddr, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrUserFilter, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrMachineFilter, [In] sbyte u_boFilterByDate, [In] int u_inFilters);

        /// <summary>
        /// The filter index here is unsigned, while the job wizard and WPF filter index calls use
        /// int.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetEJBSaveSettings(out sbyte u_pboCreateCompleteJob, out uint u_puiFilterIdx);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetEJBSaveSettings([In] sbyte u_boCreateCompleteJob, [In] uint u_uiFilterIdx);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetJobWizardFileFilterIndex(out int u_pinFilterIdx);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetJobWizardFileFilterIndex([In] int u_inFilterIdx);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetWPFFileFilterIndex(out int u_pinFilterIdx);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetWPFFileFilterIndex([In] int u_inFilterIdx);

        /// <summary>
        /// The WPF job open filter is a string, stored separately from the numeric WPF file filter
        /// index above.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetWPFJobOpenFilter([MarshalAs(UnmanagedType.BStr)] out string u_pbstrFilter);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetWPFJobOpenFilter([In, MarshalAs(UnmanagedType.BStr)] string u_bstrFilter);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetShowAllRasterData(out sbyte u_pboShowAll);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetShowAllRasterData([In] sbyte u_boShowAll);

        /// <summary>
        /// Presets are addressed by name across the get, set, select-current and delete calls.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPDFImportPreset([In, MarshalAs(UnmanagedType.BStr)] string u_bstrName, out _SimplePDFPresetParams u_pParams);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetPDFImportPreset([In, MarshalAs(UnmanagedType.BStr)] string u_bstrName, [In] _SimplePDFPresetParams u_Params);

        /// <summary>
        /// Takes only a preset name, with no parameters, to choose the current import preset.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetPDFCurrentImportPreset([In, MarshalAs(UnmanagedType.BStr)] string u_bstrName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeletePDFImportPreset([In, MarshalAs(UnmanagedType.BStr)] string u_bstrName);
    }
}
