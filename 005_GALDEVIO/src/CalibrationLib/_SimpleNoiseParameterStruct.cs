/*
 * Carries noise settings by value into the raster list methods. Pack 4 puts the fields at offsets
 * 0, 4, 8 and 10, for 12 bytes.
 */
using System.Runtime.InteropServices;

namespace CalibrationLib
{
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct _SimpleNoiseParameterStruct
    {
        public sbyte boUseNoise;
        public uint uiIntensity;
        public ushort usMinShading;
        public ushort usMaxShading;
    }
}
