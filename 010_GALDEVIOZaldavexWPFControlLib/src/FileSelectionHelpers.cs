using System;
using System.IO;
using System.Linq;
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
            bool boResult = false;
            // Lower-casing lets ".PDF" or ".Tif" match the cases below.
            string strExtension = System.IO.Path.GetExtension(u_strSelFileNames).ToLower();
            if (!string.IsNullOrEmpty(strExtension))
            {
                switch (strExtension)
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
                        boResult = true;
                        break;
                }
            }
            return boResult;
        }

        /// <summary>
        /// Extensions (".pdf") of a filter entry "Text (*.pdf;*.ps)|*.pdf;*.ps||" or ".pdf": those
        /// of the pattern part after the first '|', or of the whole entry without '|'. "*.*" (and an
        /// entry without any extension) gives "": DirectoryRecord's match then takes every file, and
        /// adding it to a name changes nothing.
        /// </summary>
        public static string[] GetFilterExtensions(string u_strFilter)
        {
            string[] astrParts = (u_strFilter ?? "").Split('|');
            string strPatterns = astrParts.Length > 1 ? astrParts[1] : astrParts[0];
            string[] astrExt = System.Text.RegularExpressions.Regex.Matches(strPatterns, @"\.[\w\-\*]+")
                                    .Cast<System.Text.RegularExpressions.Match>().Select(m => m.Value == ".*" ? "" : m.Value).Distinct().ToArray();
            return astrExt.Length > 0 ? astrExt : new string[] { "" };
        }

        /// <summary>
        /// The text shown for a filter entry: the part before the first '|'.
        /// </summary>
        public static string GetFilterText(string u_strFilter)
        {
            return (u_strFilter ?? "").Split('|')[0];
        }
    }
}
