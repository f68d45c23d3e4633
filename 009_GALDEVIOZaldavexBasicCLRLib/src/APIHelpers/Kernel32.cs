using System.Runtime.InteropServices;

namespace GALDEVIO.Zaldavex.BasicCLRLib.APIHelpers
{
    public class Kernel32
    {
        /// <summary>
        /// Sets the UI languages of the process; with MUI_LANGUAGE_NAME (0x8) the buffer holds
        /// language names such as "en-US".
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        public static extern bool SetProcessPreferredUILanguages(uint dwFlags, string pwszLanguagesBuffer, ref uint pulNumLanguages);
    }
}
