/*
 * Declares a COM-visible contract through which unmanaged callers can request that an SMTP mail
 * message be sent, passing the host, recipient, content and credentials as separate arguments.
 */
using System;
using System.Net.Mail;
using System.Runtime.InteropServices;

namespace GALDEVIO.Zaldavex.BasicCLRLib.InfoService
{   
    /// <summary>
    /// The fixed GUID identifies the interface to COM clients, and InterfaceIsIUnknown exposes it
    /// through IUnknown only, so callers bind to its methods by vtable order rather than by name.
    /// </summary>
    [ComVisible(true), Guid("16E8DC53-EEBC-4BBD-95BA-F080A840F6BE"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISMTPAccessor
    {
        /// <summary>
        /// Every parameter is marked In, so COM marshals each value into the call and copies none
        /// back to the caller.
        /// </summary>
        void SendSmtpMessage
        (
            [In] string u_strMessage,
            [In] string u_strHost,
            [In] string u_strSendTo,
            [In] string u_strSubject,
            [In] string u_strBody,
            [In] string u_strUsername,
            [In] string u_strPassword,
            [In] bool u_boUseImpersonation
        );   
    }
}
