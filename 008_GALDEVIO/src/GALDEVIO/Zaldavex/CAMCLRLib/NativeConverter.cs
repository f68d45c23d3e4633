/*
 * Static helpers for native data: null-terminated sbyte text to string, bit tests on a status byte
 * array, and marshaling a structure into a byte buffer.
 */
using System;
using System.Runtime.InteropServices;

namespace GALDEVIO.Zaldavex.CAMCLRLib
{
    public class NativeConverter
    {
        public static string SByteCharArrayToString(sbyte[] u_rArray)
        {
            Int32 iLength = 0;
            char[] cTmpId = new char[u_rArray.Length];

            for (int i = 0; i < u_rArray.Length; i++)
            {
                // Masking to the low byte maps negative sbytes to chars 0x80–0xFF; for example,
                // -23 becomes 0xE9. The loop stops at the first zero.
                cTmpId[i] = (char)((UInt16)u_rArray[i] & 0x00ff);

                if (cTmpId[i] == 0x00)
                    break;

                iLength++;
            }

            return new string(cTmpId, 0, iLength);
        }

        public static Boolean IsBitSet(DeviceCtrlSvrLib._EDeviceStatusBits u_eBitIdx, byte[] u_rBitStream)
        {
            // Bit 10, for example, is byte 1 under mask 0x04; an index past the end of the array
            // gives false.
            Int32 iByteIdx = (Int32)u_eBitIdx / 8;
            return ((iByteIdx < u_rBitStream.Length) && ((u_rBitStream[iByteIdx] & (0x01 << (byte)((Int32)u_eBitIdx % 8))) != 0));
        }

        public static void CopyStructToArray<T>(ref T u_Struct, ref byte[] u_rArray, int u_inStart = 0)
        {
            Int32 theSize = Marshal.SizeOf<T>(u_Struct);
            IntPtr theBuffer = Marshal.AllocHGlobal(theSize);

            Marshal.StructureToPtr<T>(u_Struct, theBuffer, false);

            Marshal.Copy(theBuffer, u_rArray, u_inStart, theSize);

            Marshal.FreeHGlobal(theBuffer);
        }
    }
}
