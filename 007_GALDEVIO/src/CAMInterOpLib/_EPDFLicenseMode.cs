/*
 * Declares a COM-identified enumeration of four PDF license modes, from NoPDF through OnlyImport,
 * OnlyOnfly and ImportAndOnfly.
 */
using System.Runtime.InteropServices;

namespace CAMInterOpLib
{
    [TypeIdentifier("D7B70077-772A-46FC-83C7-B685D6C34814", "CAMInterOpLib._EPDFLicenseMode")]
    public enum _EPDFLicenseMode
    {
        PDFLicenseMode_NoPDF,
        PDFLicenceMode_OnlyImport,
        PDFLicenceMode_OnlyOnfly,
        PDFLicenceMode_ImportAndOnfly
    }
}
