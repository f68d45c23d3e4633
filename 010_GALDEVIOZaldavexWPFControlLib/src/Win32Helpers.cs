using System;
using System.Runtime.InteropServices;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    /// <summary>
    /// gdi32 calls of the file selection (SPAFileInfo frees the HBITMAPs of GetHbitmap).
    /// </summary>
    internal static class Gdi32
    {
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool DeleteObject(IntPtr hObject);
    }

    /// <summary>
    /// user32 calls of the file selection: the system colour replaced in dark overviews, and the
    /// icon handles FileToIconConverter gets from the shell.
    /// </summary>
    internal static class User32
    {
        [DllImport("user32.dll")]
        internal static extern int GetSysColor(int nIndex);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool DestroyIcon(IntPtr hIcon);
    }

    /// <summary>
    /// shell32 call that gives the icon of a file, as the explorer shows it.
    /// </summary>
    internal static class Shell32
    {
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        internal struct SHFILEINFO
        {
            public IntPtr hIcon;
            public int iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        internal const uint SHGFI_ICON = 0x100;
        internal const uint SHGFI_LARGEICON = 0x0;
        internal const uint SHGFI_SMALLICON = 0x1;

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        internal static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);
    }

    /// <summary>
    /// Overview picture of a pattern file (lyr, sep, grt, ...), made by the native pattern library of
    /// the CAM application. The pixels (Bgr32, u_uiSizeX * u_uiSizeY) are allocated with
    /// CoTaskMemAlloc; the caller frees them. A file without overview gives size 0 or no data.
    /// </summary>
    internal static class PatternTools
    {
        [DllImport("PatternTools.dll", CharSet = CharSet.Unicode)]
        internal static extern void GetPatternOverview(string u_strFileName, out uint u_uiSizeX, out uint u_uiSizeY, out IntPtr u_pData);
    }
}
