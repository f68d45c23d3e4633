/*
 * Turns CAMInterOpLib enum values and a numeric priority into display text, and checks whether
 * files or directories carry the hidden attribute. Each StringUtils method is one switch that
 * picks an ETextNr entry and fetches its text with ZaldavexTextMgr.GetSingleText. The methods
 * share no state and need no call order, and the text itself lives only in the text manager.
 * InfoHelper reads attributes through DirectoryInfo and FileInfo and gives a three-way result:
 * true for hidden, false for not hidden, and null when any exception is thrown along the way.
 */
using CAMInterOpLib;
using System;
using System.IO;
using System.Linq;
using System.Windows;
using TextMgrLib;

namespace GALDEVIO.Zaldavex.BasicCLRLib
{
    /// <summary>
    /// String utils.
    /// </summary>
    public static class StringUtils
    {
        /// <summary>
        /// Get text for raster mode
        /// </summary>
        /// <param name="u_eMode">Raster mode of type CAMInterOpLib._ERasterMode</param>
        /// <returns></returns>
        public static string GetStringFromRasterMode(CAMInterOpLib._ERasterMode u_eMode)
        {
            // Every listed raster mode has its own text entry. An unlisted value falls to the
            // default and gets the TextNr_None text instead of making this method throw.
            switch (u_eMode)
            {
                case CAMInterOpLib._ERasterMode.RasterMode_2Level:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_RasterMode_TwoLevel);

                case CAMInterOpLib._ERasterMode.RasterMode_CrossLine:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_RasterMode_Crossline);

                case CAMInterOpLib._ERasterMode.RasterMode_Magenta:
                    // The Magenta mode is shown with the chessboard text, so the label and the
                    // enum member name differ here.
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_RasterMode_Chessboard);

                case CAMInterOpLib._ERasterMode.RasterMode_Hexagon:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_RasterMode_Hex);

                case CAMInterOpLib._ERasterMode.RasterMode_FMRandom:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_RasterMode_Random);

                case CAMInterOpLib._ERasterMode.RasterMode_Circle:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_RasterMode_Circle);

                case CAMInterOpLib._ERasterMode.RasterMode_CrossSymetric:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_RasterMode_CrossSym);

                case CAMInterOpLib._ERasterMode.RasterMode_UserDefined:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_RasterMode_UserDef);

                case CAMInterOpLib._ERasterMode.RasterMode_RoundChess:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_RasterMode_RoundChess);

                case CAMInterOpLib._ERasterMode.RasterMode_HexagonRound:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_RasterMode_HexagonRound);

                case CAMInterOpLib._ERasterMode.RasterMode_EqualCircle:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_RasterMode_EqualCircle);

                case CAMInterOpLib._ERasterMode.RasterMode_EqualLine:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_RasterMode_EqualLine);

                case CAMInterOpLib._ERasterMode.RasterMode_FMOrderedRandom:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_RasterMode_OrderedRandom);

                case CAMInterOpLib._ERasterMode.RasterMode_FMVoidAndCluster:
                    // FMVoidAndCluster is labelled with the ClearDots text entry.
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_RasterMode_ClearDots);

                default:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_None); ;
            }
        }


        /// <summary>
        /// Returns Text for raster Correction
        /// </summary>
        /// <param name="u_eRasterCorr">raster correction mode</param>
        /// <returns></returns>
        public static string GetStringFromRasterCorrection(CAMInterOpLib._ERasterCorr u_eRasterCorr)
        {
            // The three correction modes map to three different entries. Any other value falls
            // back to TextNr_None, the same fallback the raster-mode lookup uses.
            switch (u_eRasterCorr)
            {

                case CAMInterOpLib._ERasterCorr.RasterCorr_Y: // Y only
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_RasterCorr_None);


                case CAMInterOpLib._ERasterCorr.RasterCorr_XY: // X&Y
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_RasterCorr_Raster);

                case CAMInterOpLib._ERasterCorr.RasterCorr_Uncorrected: // uncorrected
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_RasterCorr_Uncorrected);

                default:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_None);
            }
        }

        /// <summary>
        /// Returns a Text from Printing mode
        /// </summary>
        /// <param name="u_ePrintingMethod"></param>
        /// <returns></returns>
        public static string GetStringFromPrintingMethod(CAMInterOpLib._EPrintingMethod u_ePrintingMethod)
        {

            // Only screen, relief and gravure printing have their own texts. Every other printing
            // method gets the TextNr_None text.
            switch (u_ePrintingMethod)
            {

                case CAMInterOpLib._EPrintingMethod.PrintingMethod_Screen: // Screen Printing
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_ScreenPrinting);

                case CAMInterOpLib._EPrintingMethod.PrintingMethod_Relief: //Relief Printing
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_ReliefPrinting);

                case CAMInterOpLib._EPrintingMethod.PrintingMethod_Gravure: // Gravure Printing
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_GravurePrinting);

                default:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_None);
            }
        }

        /// <summary>
        /// Returns a text for FM raster dot shape
        /// </summary>
        /// <param name="u_eFMDotShape"></param>
        /// <returns></returns>
        public static string GetStringFromRasterFMDotShape(CAMInterOpLib._EFMDotShape u_eFMDotShape)
        {

            // Box and Circle are the only distinct labels. Any other value reads as Box, the same
            // text the Box case returns.
            switch (u_eFMDotShape)
            {

                case CAMInterOpLib._EFMDotShape.FMDotShape_Box:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_Box);

                case CAMInterOpLib._EFMDotShape.FMDotShape_Circle:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_Circle);

                default:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_Box);
            }

        }

        /// <summary>
        /// Returns a text for FM raster dot drop
        /// </summary>
        /// <param name="u_eFMDotDrop"></param>
        /// <returns></returns>
        public static string GetStringFromRasterFMDotDrop(CAMInterOpLib._EFMDotDrop u_eFMDotDrop)
        {

            // The None and Half dot-drop values each have their own text entry.
            switch (u_eFMDotDrop)
            {

                case CAMInterOpLib._EFMDotDrop.FMDotDrop_None:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_None);

                case CAMInterOpLib._EFMDotDrop.FMDotDrop_Half:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_Half);

                default:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_Box);
            }
        }

        /// <summary>
        /// Returns a text for dot optimize mode
        /// </summary>
        /// <param name="u_eMode"></param>
        /// <returns></returns>
        public static string GetStringFromOptimizeDotDotMode(CAMInterOpLib._EOptimizeDotMode u_eMode)
        {
            // Normal, Advanced and None have fixed texts. Every other value is labelled with the
            // AutoNoneNormal text, which makes that entry the catch-all label here.
            switch (u_eMode)
            {
                case CAMInterOpLib._EOptimizeDotMode.OptimizeDotMode_Normal:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_Normal);

                case CAMInterOpLib._EOptimizeDotMode.OptimizeDotMode_Advanced:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_Advanced);

                case CAMInterOpLib._EOptimizeDotMode.OptimizeDotMode_None:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_None);

                default:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_AutoNoneNormal);
            }
        }

        /// <summary>
        /// Returns a text for priority
        /// </summary>
        /// <param name="u_uiPriority"></param>
        /// <returns></returns>
        public static string GetStringFromPriority(uint u_uiPriority)
        {

            // Priority is a plain number rather than an enum: 0 reads as Low, 1 as Normal and 2 as
            // High. Anything from 3 up, for example 5, gets the TextNr_None text. Because the type
            // is uint, negative values cannot reach this switch.
            switch (u_uiPriority)
            {
                case 0:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_Low);

                case 1:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_Normal);

                case 2:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_High);

                default:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_None);

            }
        }

        /// <summary>
        /// Returns a text for canvas snao mode
        /// </summary>
        /// <param name="u_eSnapMode"></param>
        /// <returns></returns>
        public static string GetStringFromCanvasSnapMode(CAMInterOpLib._ESnapCanvas u_eSnapMode)
        {
            // Each of the five snap positions has its own text. SnapCanvas_None and any unknown
            // value share the TextNr_None text.
            switch (u_eSnapMode)
            {
                case CAMInterOpLib._ESnapCanvas.SnapCanvas_None:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_None);

                case CAMInterOpLib._ESnapCanvas.SnapCanvas_Center:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_Center);

                case CAMInterOpLib._ESnapCanvas.SnapCanvas_LeftBottom:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_LeftBottom);

                case CAMInterOpLib._ESnapCanvas.SnapCanvas_LeftTop:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_LeftTop);

                case CAMInterOpLib._ESnapCanvas.SnapCanvas_RightBottom:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_RightBottom);

                case CAMInterOpLib._ESnapCanvas.SnapCanvas_RightTop:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_RightTop);

                default:
                    return ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_None);
            }
        }


    }


    /// <summary>
    /// File and Directory Infos
    /// </summary>
    public static class InfoHelper
    {

        /// <summary>
        /// Checks if directory or one of its parents is set hiden
        /// </summary>
        /// <param name="u_strPath"></param>
        /// <returns></returns>
        public static bool? IsHiddenDir(string u_strPath)
        {
            // A null or empty path makes the DirectoryInfo constructor throw, and the catch turns
            // that into null rather than false.
            try
            {
                // The walk starts at the given directory itself, so the method returns true for a
                // hidden target as well as for a hidden ancestor.
                DirectoryInfo di = new DirectoryInfo(u_strPath);

                // Walk up the directory chain to 
                // see if any directory is hidden
                while (!string.IsNullOrEmpty(di.Name))
                {

                    // Reached root directory
                    if (null == di.Parent)
                        return false;

                    // Hidden
                    if ((di.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                        return true;

                    // The root check runs before the hidden check, so the root's own attributes
                    // are never tested. For C:\a\b, b is tested (its parent is a), then a (its
                    // parent is C:\). C:\ has no parent, so the method returns false.
                    di = di.Parent;
                }

                // Parent of root directory.
                return false;
            }
            catch (Exception)
            {
                // Any exception from building the DirectoryInfo or reading attributes yields null,
                // so callers must handle three outcomes, not two.
                return null;
            }

        }

        /// <summary>
        /// Checks if a file and path is hidden.
        /// </summary>
        /// <param name="u_strFileAndPath"></param>
        /// <returns></returns>
        public static bool? IsHiddenFile(string u_strFileAndPath)
        {
            try
            {
                // Only the file's own attribute is read. A visible file inside a hidden directory
                // returns false here, unlike the upward walk in IsHiddenDir.
                FileInfo fileInfo = new FileInfo(u_strFileAndPath);

                // Hidden
                if ((fileInfo.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                    return true;

                // Not Hidden
                return false;

            }
            catch (Exception)
            {
                // Exceptions, such as one from a null or malformed path, give null instead of
                // false.
                return null;
            }

        }

    }


    

}
