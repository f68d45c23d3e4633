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
    }
}
