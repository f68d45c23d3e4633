/*
 * Defines the COM interface a native caller uses to load version entries, show the selection
 * dialog modally, then read the chosen path or a cancel flag.
 */
using System;
using System.Runtime.InteropServices;

namespace GALDEVIO.Zaldavex.OutputWPF.View.JobSpooling
{
	[Guid("43DABCE0-6562-40D3-B636-4B554AE9FD10")] 
	[ComVisible(true)] 
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	public interface IJobVersionSelect
	{
        void ShowVersionSelectDlg([In]IntPtr u_hParentWnd);

        /// <summary>
        /// The three arrays are parallel, so index i of each describes one version.
        /// </summary>
        void SetVersions([In]string[] u_pPaths, [In]string[] u_pCreators, [In]string[] u_pTimes);
        void GetResult(out string u_pstrPath, [MarshalAs(UnmanagedType.I1)] out bool u_pboCanceled);
    }
}
