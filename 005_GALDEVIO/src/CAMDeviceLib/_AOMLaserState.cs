/*
 * Two ushort fields followed by four sbyte fields; with 2-byte packing the struct takes 8 bytes in
 * total.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._AOMLaserState'
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    public struct _AOMLaserState
    {
        public ushort usVersion;
        public ushort usSize;
        public sbyte boPowerAdjustable;
        public sbyte boPulsLengthAdjustable;
        public sbyte boFocusAdjustable;
        public sbyte boFocusUserAdjustable;
    }
}
