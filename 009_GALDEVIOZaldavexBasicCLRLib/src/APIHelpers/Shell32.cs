/*
 * Declares the shell32 SHGetFileInfo import along with the SHFILEINFO structure it fills and the
 * SHGFI flag values it accepts. A caller passes a SHFILEINFO by reference together with its
 * marshalled size and an OR of flags, then reads the icon handle, icon index or type name back out
 * of the structure.
 */
using System;
using System.Runtime.InteropServices;

namespace GALDEVIO.Zaldavex.BasicCLRLib.APIHelpers
{
    public class Shell32 
    {
        #region Structures
        [StructLayout(LayoutKind.Sequential)]
        internal struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            /// <summary>
            /// ByValTStr with SizeConst marshals each string as a fixed inline character array, so
            /// the managed struct has the same size and layout as the native one passed through
            /// cbSizeFileInfo.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        };
        #endregion

        #region Enumerations
        internal const uint SHGFI_ICON = 0x000000100;     // get icon
        internal const uint SHGFI_TYPENAME = 0x000000400;     // get type name
        /// <summary>
        /// This flag is zero, so OR-ing it in changes nothing; leaving out SHGFI_SMALLICON is what
        /// selects the large icon.
        /// </summary>
        internal const uint SHGFI_LARGEICON = 0x000000000;     // get large icon
        internal const uint SHGFI_SMALLICON = 0x000000001;     // get small icon
        internal const uint SHGFI_SYSICONINDEX = 0x000004000;     // get system icon index
        internal const uint SHGFI_USEFILEATTRIBUTES = 0x000000010;     // use passed dwFileAttribute
        #endregion

        #region Functions
        [DllImport("shell32.dll")]
        internal static extern IntPtr SHGetFileInfo(
            string pszPath,
            uint dwFileAttributes,
            ref SHFILEINFO psfi,
            uint cbSizeFileInfo,
            uint uFlags
            );

        #endregion

      };
}
