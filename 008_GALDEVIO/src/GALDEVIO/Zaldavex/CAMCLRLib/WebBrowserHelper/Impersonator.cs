/*
 * Runs code under other Windows credentials. The constructor logs the user on and impersonates the
 * resulting token on the calling thread, and Dispose reverts it, which suits a using block. If any
 * step fails, the constructor throws a Win32Exception carrying the last Win32 error.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Security.Principal;

namespace GALDEVIO.Zaldavex.CAMCLRLib.WebBrowserHelper {
    public class Impersonator : IDisposable {
        public Impersonator(String userName, String domainName, String password) {
            ImpersonateValidUser(userName, domainName, password);
        }

        public void Dispose() {
            UndoImpersonation();
        }

        /// <summary>
        /// Set only when impersonation succeeds; UndoImpersonation checks it for null.
        /// </summary>
        private WindowsImpersonationContext impersonationContext;

        #region Win32 Constants

        private const int LOGON32_LOGON_INTERACTIVE = 2;
        private const int LOGON32_LOGON_NEWCREDENTIALS = 9;
        private const int LOGON32_PROVIDER_DEFAULT = 0;

        #endregion Win32 Constants

        #region Win32 Functions

        [DllImport("advapi32.dll", SetLastError = true)]
        private static extern int LogonUser(string lpszUserName, string lpszDomain, string lpszPassword, int dwLogonType, int dwLogonProvider, ref IntPtr phToken);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern int DuplicateToken(IntPtr hToken, int impersonationLevel, ref IntPtr hNewToken);

        [DllImport("advapi32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool RevertToSelf();

        [DllImport("kernel32.dll", CharSet = CharSet.Auto)]
        private static extern bool CloseHandle(IntPtr handle);

        #endregion Win32 Functions

        private void ImpersonateValidUser(String userName, String domain, String password) {
            WindowsIdentity tempWindowsIdentity = null;
            IntPtr token = IntPtr.Zero;
            IntPtr tokenDuplicate = IntPtr.Zero;

            try {
                // Drops any impersonation already active on the thread before logging on.
                if (RevertToSelf()) {
                    // A NEWCREDENTIALS logon uses the supplied credentials for outbound network
                    // access while the local identity stays the same. LogonUser and DuplicateToken
                    // both return nonzero on success.
                    if (LogonUser(userName, domain, password, LOGON32_LOGON_NEWCREDENTIALS, LOGON32_PROVIDER_DEFAULT, ref token) != 0) {
                        if (DuplicateToken(token, LOGON32_LOGON_INTERACTIVE, ref tokenDuplicate) != 0) {
                            tempWindowsIdentity = new WindowsIdentity(tokenDuplicate);
                            impersonationContext = tempWindowsIdentity.Impersonate();
                        }
                        else {
                            throw new Win32Exception(Marshal.GetLastWin32Error());
                        }
                    }
                    else {
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }
                }
                else {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
            }
            finally {
                // Both raw handles are closed on every path, whether impersonation succeeded or an
                // exception was thrown.
                if (token != IntPtr.Zero) {
                    CloseHandle(token);
                }
                if (tokenDuplicate != IntPtr.Zero) {
                    CloseHandle(tokenDuplicate);
                }
            }
        }

        private void UndoImpersonation() {
            if (impersonationContext != null) {
                impersonationContext.Undo();
            }
        }
    }
}
