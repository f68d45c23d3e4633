/*
 * Named LOGFONT field values from wingdi.h, which FontHelper writes into a _StructLogFont. The
 * family and clip values are shifted left by four because those flags occupy the upper four bits
 * of their field.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// LOGFONT constants (wingdi.h) FontHelper writes into a _StructLogFont.
    /// </summary>
    public static class FontCharSet
    {
        public const int DEFAULT_CHARSET = 1;
    }

    public static class FontClipPrecision
    {
        public const int CLIP_DFA_DISABLE = 4 << 4;
    }

    public static class FontOutputPrecision
    {
        public const int OUT_DEFAULT_PRECIS = 0;
    }

    public static class FontPitch
    {
        public const int DEFAULT_PITCH = 0;
    }

    public static class FontPitchFamily
    {
        public const int FF_DONTCARE = 0 << 4;
    }

    public static class FontQuality
    {
        public const int CLEARTYPE_QUALITY = 5;
    }
}
