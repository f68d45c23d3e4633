using Datalogics.PDFL;
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using Microsoft.Win32;
using TextMgrLib;
using CAMInterOpLib;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    public static class FileSelectionHelpers
    {
        /// <summary>
        /// Returns true only for the listed extensions. A name with no extension returns false. A
        /// null name throws, because GetExtension returns null and ToLower is then called on it.
        /// </summary>
        public static bool SupportedOverviews(string u_strSelFileNames)
        {
            bool u_boResult = false;
            // Lower-casing lets ".PDF" or ".Tif" match the cases below.
            string u_strActualFileExtension = System.IO.Path.GetExtension(u_strSelFileNames).ToLower();
            if (!string.IsNullOrEmpty(u_strActualFileExtension))
            {
                switch (u_strActualFileExtension)
                {
                    case ".pdf":
                    case ".tif":
                    case ".tiff":
                    case ".arv":
                    case ".sep":
                    case ".dle":
                    case ".d08":
                    case ".d16":
                    case ".g08":
                    case ".grt":
                    case ".lyr":
                        u_boResult = true;
                        break;
                }
            }
            return u_boResult;
        }
    }
}
