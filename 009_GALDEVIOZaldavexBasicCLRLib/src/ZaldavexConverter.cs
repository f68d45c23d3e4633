/*
 * Turns an array of sbyte values into a string by copying them to bytes and decoding those as
 * UTF-7. With zero-termination, which is the default, copying stops before the first zero, so {72,
 * 105, 0, 65} gives "Hi". Otherwise every element is copied and decoded.
 */
using System;
using System.Drawing.Imaging;
using System.Text;

namespace GALDEVIO.Zaldavex.BasicCLRLib
{
    public static class ZaldavexConverter
    {
        public static String SbyteToString(System.Array sArray, bool u_bo0Terminated = true)
        {
            byte[] l_bArray = new byte[sArray.Length];
            UTF7Encoding l_Encoder = new UTF7Encoding();

            if(u_bo0Terminated)
            {
                int i = 0;
                foreach (sbyte b in sArray)
                {
                    if (0 == b)
                        break;

                    l_bArray[i++] = (byte)b;
                }
                Array.Resize<byte>(ref l_bArray, i);
            }
            else
            {
                Buffer.BlockCopy(sArray, 0, l_bArray, 0, sArray.Length);
            }

            return l_Encoder.GetString(l_bArray);
        }
    }
}
