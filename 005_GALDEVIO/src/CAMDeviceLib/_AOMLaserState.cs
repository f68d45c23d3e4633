using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._AOMLaserState'
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    [TypeIdentifier("10E6173E-8CD9-43AF-889B-F61606D65935", "CAMDeviceLib._AOMLaserState")]
    public struct _AOMLaserState
    {
        /// <summary>
        /// The version and size fields let the receiver check which layout of the record it was
        /// given.
        /// </summary>
        public ushort usVersion;
        public ushort usSize;
        /// <summary>
        /// Pack = 2 keeps these single-byte flags laid out exactly as the COM side expects.
        /// </summary>
        public sbyte boPowerAdjustable;
        public sbyte boPulsLengthAdjustable;
        public sbyte boFocusAdjustable;
        public sbyte boFocusUserAdjustable;
    }
}
