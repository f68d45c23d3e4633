/*
 * Declares a COM interface over a list of raster entries kept per device and screen name. It
 * offers a count, a read by number, add, modify and delete, an existence test, and file export and
 * import. Strings cross as BSTRs, and the noise and jitter settings cross by value as the two
 * sequential structs of this library. No method is marked PreserveSig, so the runtime turns a
 * failing HRESULT into an exception. Results come back only through out parameters.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CalibrationLib
{
    /// <summary>
    /// COM interop type: the GUID and vtable order must match the native interface, so
    /// methods must not be reordered, added or removed here.
    /// </summary>
    [ComImport]
    [Guid("C5D0B276-8B06-41E5-959B-CC518B7CB7C1")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDBRasterListe
    {
        /// <summary>
        /// Yields in u_puiNrOfRasters how many entries are stored for this device and screen pair.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNrOfRasters([MarshalAs(UnmanagedType.BStr), In] string u_strDeviceName, [MarshalAs(UnmanagedType.BStr), In] string u_strScreenName, out uint u_puiNrOfRasters);

        /// <summary>
        /// Reads entry number u_uiRasterNr of the pair and fills every field through out
        /// parameters. Its numeric, flag and struct outputs follow the same order as the inputs of
        /// AddRasterDetails, and the screen and device names are among the outputs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetRasterDetails([MarshalAs(UnmanagedType.BStr), In] string u_strDeviceName, [MarshalAs(UnmanagedType.BStr), In] string u_strScreenName, [In] uint u_uiRasterNr, out double u_pdbAngle, out double u_pdbLinesPerCM, out double u_pdbResX, out double u_pdbResY, out double u_pdbFormFactor, out int u_pinMode, out int u_pinCorrection, [MarshalAs(UnmanagedType.BStr)] out string u_pstrScreenName, [MarshalAs(UnmanagedType.BStr)] out string u_pstrDeviceName, out double u_pdbXMLevel, out _SimpleNoiseParameterStruct u_pStruct, out _SimpleJitterParameterStruct u_pJitterStruct, out uint u_inPrioity, out int u_pinPrintingMethod, out int u_peFMDotShape, out int u_peFMDotDrop, out double u_pdbFMDotFreeSpace, out int u_peSmallDotOptimizeMode, out double u_pdbSmallDotOptimizeValuePercent);

        /// <summary>
        /// u_bstrScreenMesh sits in the slot where GetRasterDetails returns a screen name.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddRasterDetails([MarshalAs(UnmanagedType.BStr), In] string u_strDeviceName, [MarshalAs(UnmanagedType.BStr), In] string u_strScreenName, [In] double u_dbAngle, [In] double u_dbLinesPerCM, [In] double u_dbResX, [In] double u_dbResY, [In] double u_dbFormFactor, [In] int u_inMode, [In] int u_inCorrection, [MarshalAs(UnmanagedType.BStr), In] string u_bstrScreenMesh, [In] double u_dbXMLevel, [In] _SimpleNoiseParameterStruct u_struct, [In] _SimpleJitterParameterStruct u_JitterStruct, [In] uint u_uiPriority, [In] int u_inPrintingMethod, [In] int u_eFMDotShape, [In] int u_eFMDotDrop, [In] double u_dbFMDotFreeSpace, [In] int u_eSmallDotOptimizeMode, [In] double u_dbSmallDotOptimizeValuePercent);

        /// <summary>
        /// Takes no entry number. The first full value set (Old) names the entry to change and the
        /// second (New) gives its replacement, each in AddRasterDetails order, so the old values
        /// must be supplied in full.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ModifyRasterDetails([MarshalAs(UnmanagedType.BStr), In] string u_strDeviceName, [MarshalAs(UnmanagedType.BStr), In] string u_strScreenName, [In] double u_dbOldAngle, [In] double u_dbOldLinesPerCM, [In] double u_dbOldResX, [In] double u_dbOldResY, [In] double u_dbOldFormFactor, [In] int u_inOldMode, [In] int u_inOldCorrection, [MarshalAs(UnmanagedType.BStr), In] string u_bstrOldScreenMesh, [In] double u_dbOldXMLevel, [In] _SimpleNoiseParameterStruct u_OldStruct, [In] _SimpleJitterParameterStruct u_OldJitterStruct, [In] uint u_uiOldPriority, [In] int u_inOldPrintingMethod, [In] int u_eOldFMDotShape, [In] int u_eOldFMDotDrop, [In] double u_dbOldFMDotFreeSpace, [In] int u_eOldSmallDotOptimizeMode, [In] double u_dbOldSmallDotOptimizeValuePercent, [In] double u_dbNewAngle, [In] double u_dbNewLinesPerCM, [In] double u_dbNewResX, [In] double u_dbNewResY, [In] double u_dbNewFormFactor, [In] int u_inNewMode, [In] int u_inNewCorrection, [MarshalAs(UnmanagedType.BStr), In] string u_bstrNewScreenMesh, [In] double u_dbNewXMLevel, [In] _SimpleNoiseParameterStruct u_NewStruct, [In] _SimpleJitterParameterStruct u_NewJitterStruct, [In] uint u_uiNewPriority, [In] int u_inNewPrintingMethod, [In] int u_eNewFMDotShape, [In] int u_eNewFMDotDrop, [In] double u_dbNewFMDotFreeSpace, [In] int u_eNewSmallDotOptimizeMode, [In] double u_dbNewSmallDotOptimizeValuePercent);

        /// <summary>
        /// Like ModifyRasterDetails, this names the entry by its whole value set rather than by
        /// number.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteRasterDetails([MarshalAs(UnmanagedType.BStr), In] string u_strDeviceName, [MarshalAs(UnmanagedType.BStr), In] string u_strScreenName, [In] double u_dbAngle, [In] double u_dbLinesPerCM, [In] double u_dbResX, [In] double u_dbResY, [In] double u_dbFormFactor, [In] int u_inMode, [In] int u_inCorrection, [MarshalAs(UnmanagedType.BStr), In] string u_bstrScreenMesh, [In] double u_dbXMLevel, [In] _SimpleNoiseParameterStruct u_struct, [In] _SimpleJitterParameterStruct u_JitterStruct, [In] uint u_uiPriority, [In] int u_inPrintingMethod, [In] int u_eFMDotShape, [In] int u_eFMDotDrop, [In] double u_dbFMDotFreeSpace, [In] int u_eSmallDotOptimizeMode, [In] double u_dbSmallDotOptimizeValuePercent);

        /// <summary>
        /// Here the screen mesh string comes second, where the other methods put the screen name.
        /// The u_boUsePriorityForCompair flag is added, and the answer comes back as a one-byte
        /// value in u_pboExist.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ExistRasterInList([MarshalAs(UnmanagedType.BStr), In] string u_strDeviceName, [MarshalAs(UnmanagedType.BStr), In] string u_bstrScreenMesh, [In] double u_dbAngle, [In] double u_dbLinesPerCM, [In] double u_dbResX, [In] double u_dbResY, [In] double u_dbFormFactor, [In] int u_inMode, [In] int u_inCorrection, [In] double u_dbXMLevel, [In] _SimpleNoiseParameterStruct u_struct, [In] _SimpleJitterParameterStruct u_JitterStruct, [In] uint u_uiPriority, [In] sbyte u_boUsePriorityForCompair, [In] int u_inPrintingMethod, [In] int u_eFMDotShape, [In] int u_eFMDotDrop, [In] double u_dbFMDotFreeSpace, [In] int u_eSmallDotOptimizeMode, [In] double u_dbSmallDotOptimizeValuePercent, out sbyte u_pboExist);

        /// <summary>
        /// Export is scoped by a device name argument, while ImportRasterList takes only a file
        /// name.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ExportRasterList([MarshalAs(UnmanagedType.BStr), In] string u_strFileName, [MarshalAs(UnmanagedType.BStr), In] string u_bstrDeviceName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ImportRasterList([MarshalAs(UnmanagedType.BStr), In] string u_strFileName);
    }
}
