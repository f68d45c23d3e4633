/*
 * Declares the callback that IArranger methods receive for saving a job: SaveJob takes a target
 * path and writes the saved path back through a ref string.
 */
using System;
using System.Runtime.InteropServices;

namespace CAMInterOpLib
{
    [Guid("10201F6A-856A-46B2-B5B0-7F66324AE701"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IArrangerInfoCB
    {
        /// <summary>
        /// The defaults apply only to C# callers; the native side always passes every argument
        /// explicitly.
        /// </summary>
        void SaveJob([In, MarshalAs(UnmanagedType.BStr)] string u_bstrJobPath, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string u_pbstrSavedJobPath, [In] SByte u_boCreateCompleteJob = 1, [In] SByte u_boEmbedFonts = 0, [In] _EEngravingJobSaveMode u_eSaveMode = _EEngravingJobSaveMode.JobSaveMode_Complete, [In] SByte u_boOverwrite = 0);
    }
}
