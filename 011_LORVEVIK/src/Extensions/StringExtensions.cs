/*
 * Computes an FNV-1a style 32-bit hash over a string's UTF-16 chars and returns 0 for null.
 */
namespace Extensions
{
    static class StringExtensions
    {
        internal static uint ComputeStringHash(this string s) 
        {
            unchecked 
            {
                uint hash = 0u;
                if(s != null) 
                {
                    hash = 2166136261u;
                    for(int i = 0; i < s.Length; i ++)
                    {
                        // unchecked lets the multiply wrap modulo 2^32, and an empty string
                        // returns 2166136261.
                        hash = ((uint) s[i] ^ hash) * 16777619u;
                    }
                }
                return hash;
             }
        } // ComputeStringHash()
    }
}
