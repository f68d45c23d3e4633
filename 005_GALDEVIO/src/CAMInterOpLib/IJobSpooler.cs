/*
 * Declares a COM interface that drives a job spooler. Jobs are identified by path strings: they
 * can be marked loaded, removed, archived, or sent through version selection. The interface also
 * reports progress and exposes paired Set/Get methods for archiving parameters and order-number
 * policies. Like the other interop interfaces, a failing HRESULT becomes an exception, and slot
 * order follows member order.
 */
#pragma warning disable 1591

namespace CAMInterOpLib {
    using System.Runtime.InteropServices;
    
    
    [ComImportAttribute()]
    [GuidAttribute("BF58C89D-145F-40D7-9899-35BD37F27B4A")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IJobSpooler {
        
        /// <summary>
        /// Flags in this interface are passed as sbyte, a single signed byte, rather than bool, so
        /// callers supply numeric values such as 0 or 1.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetJobLoadedForSpooler([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string u_bstrJobPath, [InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string u_bstrJobTempPath, [InAttribute()] sbyte u_boLoaded);
        
        /// <summary>
        /// u_pboCanceled is filled by the COM object, so the caller learns whether the removal was
        /// cancelled.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveJobFromSpooler([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string u_bstrJobPath, out sbyte u_pboCanceled);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetCurrentSpoolerUser([MarshalAsAttribute(UnmanagedType.BStr)] out string u_pbstrUser);
        
        /// <summary>
        /// u_pbstrJobPath is in/out: the caller's string goes in as a BSTR and may be replaced on
        /// return. u_pbstrSelectedJob and u_pboCanceled are output only.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void JobVersionSelect([InAttribute()] [OutAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] ref string u_pbstrJobPath, [MarshalAsAttribute(UnmanagedType.BStr)] out string u_pbstrSelectedJob, out sbyte u_pboCanceled);
        
        /// <summary>
        /// The progress is a plain int, and the remaining time is passed as a preformatted string,
        /// not a number.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UpdateCurrentJobProgress([InAttribute()] int u_inProgressPercent, [InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string u_bstrRemainingTime);
        
        /// <summary>
        /// This takes the same six values that GetJobArchivingParams returns, in the same order, so
        /// a read-modify-write round trip is simply those two calls.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetJobArchivingParams([InAttribute()] sbyte u_boArchive, [InAttribute()] sbyte u_boLocalSetting, [InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string u_bstrDirectory, [InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string u_bstrUser, [InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string u_bstrPassword, [InAttribute()] sbyte u_boCopyToArchive);
        
        /// <summary>
        /// The _EGetJobArchiveSetting argument chooses which stored setting to read. All six
        /// outputs are written on each call, including the local-setting flag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetJobArchivingParams([InAttribute()] _EGetJobArchiveSetting u_eGetSetting, out sbyte u_pboArchive, out sbyte u_pboIsLocalSetting, [MarshalAsAttribute(UnmanagedType.BStr)] out string u_pbstrDirectory, [MarshalAsAttribute(UnmanagedType.BStr)] out string u_pbstrUser, [MarshalAsAttribute(UnmanagedType.BStr)] out string u_pbstrPassword, out sbyte u_pboCopyToArchive);
        
        /// <summary>
        /// This mirrors GetOrderNrPolicies: it takes the force flag, the length, the prefix and the
        /// test number, in that order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetOrderNrPolicies([InAttribute()] sbyte u_boForceOrderNumber, [InAttribute()] int u_inOrderNumberLength, [InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string u_bstrOrderNumberPrefix, [InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string u_bstrTestOrderNr);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetOrderNrPolicies(out sbyte u_pboForceOrderNumber, out int u_pinOrderNumberLength, [MarshalAsAttribute(UnmanagedType.BStr)] out string u_pbstrOrderNumberPrefix, [MarshalAsAttribute(UnmanagedType.BStr)] out string u_pbstrTestOrderNr);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void EnablePendingListUpdates([InAttribute()] sbyte u_boEnable);
        
        /// <summary>
        /// Four SAFEARRAYs are returned, two of BSTR and two of int. Each one is marshalled into a
        /// new managed array; nothing in the signature enforces that their lengths match.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetSpoolerDeviceList([MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] out string[] u_ppDevices, [MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_INT)] out int[] u_ppDeviceIds, [MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] out string[] u_ppJobEditors, [MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_INT)] out int[] u_ppJobEditorIds);
        
        /// <summary>
        /// The struct is passed by reference in both directions, so the COM object can change
        /// fields of the caller's copy. The separate out flag reports whether the order number and
        /// state should be updated.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SavePendingJob([InAttribute()] [OutAttribute()] ref _SimplePendingJobInfoStruct u_pPendingJobInfo, out sbyte u_pboUpdateOrderNrAndState);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ArchiveSpoolerJob([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string u_bstrJobPath);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void JobVersionSelectForEngrProtID([InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string u_bstrJobPath);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void RemoveAllMissingJobs();
    }
}
