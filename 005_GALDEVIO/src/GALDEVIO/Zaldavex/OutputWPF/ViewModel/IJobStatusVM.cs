/*
 * Declares an IUnknown-based COM interface for a job status view model. The caller pushes job,
 * abort, pause, calibration, tool action and permission states through Update methods, and reads
 * the active and start-allowed flags back through out parameters. Every bool crosses as a single
 * byte.
 */
using CAMInterOpLib;
using System.Runtime.InteropServices;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
   [GuidAttribute("059a3c18-90c3-4bdf-b3cb-c2d4ebc1c9fe")]
   [ComVisibleAttribute(true)]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   public interface IJobStatusVM
   {
      void SetCAMOutputModule([In] ICAMOutputModule u_pOutputModule);
      void UpdateJobActive([In, MarshalAs(UnmanagedType.I1)] bool u_boActive);
      void UpdateJobAborting([In, MarshalAs(UnmanagedType.I1)] bool u_boAborting);
      void UpdateJobPaused([In, MarshalAs(UnmanagedType.I1)] bool u_boPaused);
      void UpdateJobPauseStateReached([In, MarshalAs(UnmanagedType.I1)] bool u_boPauseStateReached);
      void UpdateSelfCalibrationActive([In, MarshalAs(UnmanagedType.I1)] bool u_boActive);
      void UpdateMachineToolActionActive([In, MarshalAs(UnmanagedType.I1)] bool u_boAnyToolActionActive);
      /// <summary>
      /// Query methods return their answer in an out parameter, not a return value.
      /// </summary>
      void IsJobActive([MarshalAs(UnmanagedType.I1), Out] out bool u_pboActive);
      void UpdateStartAllowed([In, MarshalAs(UnmanagedType.I1)] bool u_boStartJobAllowed, [In, MarshalAs(UnmanagedType.I1)] bool u_boPauseAllowed);
      void IsStartAllowed([MarshalAs(UnmanagedType.I1), Out] out bool u_pboAllowed);
      void UpdateTestPatternCmdModeActive([In, MarshalAs(UnmanagedType.I4)] _EEngraveCmdMode u_eMode);
   }




}
