/*
 * Declares a COM interface through which status is pushed into a view-model object. Most members
 * are Update* setters that pass one or two flags, sometimes with the current job name. IsJobActive
 * and IsStartAllowed read values back through out parameters rather than return values.
 * SetCAMOutputModule hands over an ICAMOutputModule reference.
 */
#pragma warning disable 1591

namespace CAMInterOpLib {
    using System.Runtime.InteropServices;
    
    
    [ComImportAttribute()]
    [GuidAttribute("CBDE9972-5BCB-4EEC-97DD-C66B784C7495")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IJobStatusVM {
        
        /// <summary>
        /// The module is marshalled as an interface pointer, so the COM object receives a reference
        /// to the caller's object rather than a copy of it.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetCAMOutputModule([InAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] ICAMOutputModule u_pOutputModule);
        
        /// <summary>
        /// Unlike the sbyte flags in the other spooler interfaces, these flags are bool. Without
        /// MarshalAs, COM calls marshal bool as VARIANT_BOOL.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UpdateJobActive([InAttribute()] bool u_boActive, [InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string u_bstrCurrentJobName);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UpdateJobAborting([InAttribute()] bool u_boAborting, [InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string u_bstrCurrentJobName);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UpdateJobPaused([InAttribute()] bool u_boPaused);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UpdateJobPauseStateReached([InAttribute()] bool u_boPauseStateReached);

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UpdateSelfCalibrationActive([InAttribute()] bool u_boActive);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UpdateMachineToolActionActive([InAttribute()] bool u_boAnyToolActionActive);
        
        /// <summary>
        /// The result arrives through the out parameter, because the method's HRESULT is turned
        /// into an exception instead of being returned.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IsJobActive(out bool u_pboActive);
        
        /// <summary>
        /// Both permissions are set in one call, so changing one of them means passing the current
        /// value of the other.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UpdateStartAllowed([InAttribute()] bool u_boStartJobAllowed, [InAttribute()] bool u_boPauseAllowed);

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void IsStartAllowed(out bool u_pboAllowed);
        
        /// <summary>
        /// The mode is passed as the _EEngraveCmdMode enum, which is marshalled by its underlying
        /// integer value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UpdateTestPatternCmdModeActive([InAttribute()] _EEngraveCmdMode u_eMode);

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void UpdateMultiLayerPauseActive([InAttribute()] bool u_boActive);
    }
}
