using System;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    /// <summary>
    /// Combine values with bitwise OR; each option uses its own power-of-two bit.
    /// </summary>
    [Flags]
    public enum FileSelectOptions
    {
        None = 0,
        Rotate = 1,
        Invert = 2,
        PDFPreset = 4,
        Sep = 8,
        PDFPage = 16,
        /// <summary>
        /// All sets bits 0-7, covering every defined option plus three unused bits.
        /// </summary>
        All = 255,
        /// <summary>
        /// Options of the other callers (open page, job wizard); All does not include them.
        /// </summary>
        ClearOldFile = 256,
        Duplicate = 512,
        ClippingPath = 1024,
        EraseBorder = 2048,
        ContinuousRaster = 4096,
        IgnoreProfilePDFX = 8192,
        AllowCompressed = 16384,
        AllowCompressedFolders = 32768,
        AllowLocalFolders = 65536,
        ShowHiddenFolders = 131072,
        ShowNewFolder = 262144,
        ShowRemove = 524288,
        ShowSubFolders = 1048576,
    }
}
