/*
 * With 8-byte packing the uints sit at offsets 0 and 4, the doubles at 8 and 16, the sbytes at 24
 * and 25, and the size pads to 32.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._ChannelInfo'
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _ChannelInfo
    {
        public uint uiChannelId;
        public uint uiBondingId;
        public double dbOffsetXMM;
        public double dbOffsetYMM;
        public sbyte boEnabled;
        public sbyte boIsParallel;
    }
}
