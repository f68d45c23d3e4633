using Microsoft.Win32;

namespace GALDEVIO.Zaldavex.BasicCLRLib.RegistryWPF
{
    /// <summary>
    /// Reads and writes string values of the user's GALDEVIO Zaldavex key (dialog theme, accent
    /// color, font size, last save folder).
    /// </summary>
    public class ModifyRegistry
    {
        private const string m_cstrSubKey = @"SOFTWARE\GALDEVIO\Zaldavex";

        /// <summary>
        /// Null when the key or the value does not exist.
        /// </summary>
        public string Read(string u_strKeyName)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(m_cstrSubKey))
            {
                return key == null ? null : key.GetValue(u_strKeyName) as string;
            }
        }

        public void Write(string u_strKeyName, string u_strValue)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(m_cstrSubKey))
            {
                key.SetValue(u_strKeyName, u_strValue);
            }
        }
    }
}
