/*
 * Carries jitter settings by value into the raster list methods. With Pack 4 the fields sit at
 * offsets 0, 4, 8 and 10, for 12 bytes in all.
 */
using System.Runtime.InteropServices;

namespace CalibrationLib
{
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _SimpleJitterParameterStruct
    {
        public sbyte boUseJitter;
        public uint uiIntensityPercent;
        public ushort usFadeOutDotSizeBegin;
        public ushort usFadeOutDotSizeEnd;
    }
}
