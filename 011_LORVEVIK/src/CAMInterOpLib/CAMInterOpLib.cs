/*
 * Declares two enums embedded as interop types. TypeIdentifierAttribute gives each a type library
 * GUID and a full name, so the runtime treats them as equivalent to other types that carry the
 * same identity.
 */
#pragma warning disable 108, 114, 219, 162, 1591

namespace CAMInterOpLib
{
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    
    [TypeIdentifierAttribute("D7B70077-772A-46FC-83C7-B685D6C34814", "CAMInterOpLib._EPDFLicenseMode")]
    public enum _EPDFLicenseMode
    {
        
        PDFLicenseMode_NoPDF = 0,
        
        PDFLicenceMode_OnlyImport = 1,
        
        PDFLicenceMode_OnlyOnfly = 2,
        
        /// <summary>
        /// ImportAndOnfly equals 3, the OR of OnlyImport 1 and OnlyOnfly 2, though the enum has no
        /// Flags attribute.
        /// </summary>
        PDFLicenceMode_ImportAndOnfly = 3,
    }
    
    [TypeIdentifierAttribute("D7B70077-772A-46FC-83C7-B685D6C34814", "CAMInterOpLib._ERasterGraphMode")]
    public enum _ERasterGraphMode
    {
        
        RasterGraphMode_Normal = 0,
        
        RasterGraphMode_Spline = 1,
        
        RasterGraphMode_Linear = 2,
    }
}
#pragma warning restore 1591
