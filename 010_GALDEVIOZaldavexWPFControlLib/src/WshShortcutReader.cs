using System;
using System.Reflection;

namespace IWshRuntimeLibrary
{
    /// <summary>
    /// The Windows Script Host shell ("WScript.Shell", wshom.ocx) that DirectoryRecord uses to read
    /// shortcut files. Reached late-bound, so no interop assembly is needed; where the COM class is
    /// missing (not Windows), the constructor throws.
    /// </summary>
    public class WshShell
    {
        private object m_Shell;

        public WshShell()
        {
            Type type = Type.GetTypeFromProgID("WScript.Shell");
            if (type == null)
                throw new NotSupportedException("WScript.Shell is not available");
            m_Shell = Activator.CreateInstance(type);
        }

        /// <summary>
        /// Opens the shortcut file (.lnk) of the given path.
        /// </summary>
        public object CreateShortcut(string u_strPathLink)
        {
            return new WshShortcut(m_Shell.GetType().InvokeMember("CreateShortcut", BindingFlags.InvokeMethod, null, m_Shell, new object[] { u_strPathLink }));
        }
    }

    /// <summary>
    /// One shortcut opened by WshShell.CreateShortcut.
    /// </summary>
    public class WshShortcut
    {
        private object m_Link;

        internal WshShortcut(object u_Link)
        {
            m_Link = u_Link;
        }

        public string TargetPath
        {
            get { return (string)m_Link.GetType().InvokeMember("TargetPath", BindingFlags.GetProperty, null, m_Link, null); }
        }
    }
}
