/*
 * Checks how the HardwareInfo wrapper formats and compares the raw _HardwareInfo struct, and the
 * bit test and struct copy of NativeConverter. MakeInfo builds a struct whose status bytes equal
 * their index and whose revision text is "R2". That makes each check's expected byte order and
 * field offsets readable in the test itself.
 */
using System;
using DeviceCtrlSvrLib;
using GALDEVIO.Zaldavex.CAMCLRLib;
using Xunit;

namespace Zaldavex.Tests.CAMCLRLib
{
    // Guards the service tool's hardware status display (HardwareInfo over the device server's
    // _HardwareInfo) and the status-bit tests the page view models make with NativeConverter.
    public class HardwareInfoTests
    {
        private static _HardwareInfo MakeInfo(uint u_uiSerial)
        {
            _HardwareInfo hwInfo = new _HardwareInfo();
            hwInfo.uiSerialNumber = u_uiSerial;
            // Each status byte equals its index, so the expected hex string shows exactly which
            // bytes appear and in what order.
            hwInfo.abyDeviceStatus = new byte[24];
            for (int i = 0; i < 24; i++)
                hwInfo.abyDeviceStatus[i] = (byte)i;
            // The remaining 254 revision bytes stay zero after "R2".
            hwInfo.acNIOSRevision = new sbyte[256];
            hwInfo.acNIOSRevision[0] = (sbyte)'R';
            hwInfo.acNIOSRevision[1] = (sbyte)'2';
            return hwInfo;
        }

        [Fact]
        public void DeviceStatus_ShowsTheLowTwentyBytesHighestFirstInFiveGroups()
        {
            // Bytes 19 down to 0 are written four per group (0x13 is byte 19), and bytes 20 to 23
            // are left out. A default-constructed HardwareInfo shows all zeros.
            Assert.Equal("0x13121110:0F0E0D0C:0B0A0908:07060504:03020100", new HardwareInfo(MakeInfo(1)).DeviceStatus);
            Assert.Equal("0x00000000:00000000:00000000:00000000:00000000", new HardwareInfo().DeviceStatus);
        }

        [Fact]
        public void Equals_ComparesWrapperAndRawStructByValue()
        {
            HardwareInfo hwInfo = new HardwareInfo(MakeInfo(4711));
            // Equals accepts a raw struct as well as a wrapper. A different serial (4712) or an
            // object of another type such as a string compares unequal.
            Assert.True(hwInfo.Equals(MakeInfo(4711)));
            Assert.True(hwInfo.Equals(new HardwareInfo(MakeInfo(4711))));
            Assert.False(hwInfo.Equals(MakeInfo(4712)));
            Assert.False(hwInfo.Equals("4711"));
            Assert.Equal("R2", hwInfo.NIOSRevision);
        }

        [Fact]
        public void IsBitSet_CountsFromBitZeroOfByteZero_AndReadsPastTheEndAsNotSet()
        {
            // Byte 0 = 0x01 sets only bit 0, and byte 1 = 0x04 sets only bit 10 (8 + 2). Any other
            // bit, including one past bit 15, must read as not set.
            byte[] abyStatus = new byte[] { 0x01, 0x04 };
            Assert.True(NativeConverter.IsBitSet(_EDeviceStatusBits.DeviceStatus_Ready, abyStatus));
            Assert.True(NativeConverter.IsBitSet(_EDeviceStatusBits.DeviceStatus_ErrorWatchdogOverrun, abyStatus));
            Assert.False(NativeConverter.IsBitSet(_EDeviceStatusBits.DeviceStatus_ErrorAxisY, abyStatus));
            Assert.False(NativeConverter.IsBitSet(_EDeviceStatusBits.DeviceStatus_ErrorConnectionLost, abyStatus));
        }

        // The AMU output page puts the trigger parameters in front of the row data of each
        // buffer bank in their native layout (NativeConverter.CopyStructToArray).
        [Fact]
        public void CopyStructToArray_WritesTheNativeLayoutAtTheOffset()
        {
            _HardwareInfo hwInfo = MakeInfo(0x01020304);
            // The extra 4 bytes put the struct at offset 4, so the check also covers the offset
            // argument.
            byte[] abyBuffer = new byte[4 + System.Runtime.InteropServices.Marshal.SizeOf<_HardwareInfo>()];
            NativeConverter.CopyStructToArray(ref hwInfo, ref abyBuffer, 4);
            // uiSerialNumber is the 8th 4-byte field
            Assert.Equal(0x01020304u, BitConverter.ToUInt32(abyBuffer, 4 + 7 * 4));
            // The first revision character 'R' must land at struct offset 11*4+3, which is byte 51
            // of the buffer.
            Assert.Equal((byte)'R', abyBuffer[4 + 11 * 4 + 3]);
        }
    }
}
