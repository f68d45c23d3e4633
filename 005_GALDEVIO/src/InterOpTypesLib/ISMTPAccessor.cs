using System.Runtime.InteropServices;

// CAMInterOpLib.ISMTPAccessor: the interface through which the native host sends a service e-mail; written
// from its implementer, BasicCLRLib's InfoService.CSMTPAccessor. The host's IID is not in the project.
namespace CAMInterOpLib
{
    [ComImport, Guid("5E1C5B0A-3D2F-4C8E-9B6A-7F0D2A4E1C93")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ISMTPAccessor
    {
        void SendSmtpMessage([In, MarshalAs(UnmanagedType.BStr)] string u_strMessage,
            [In, MarshalAs(UnmanagedType.BStr)] string u_strHost, [In, MarshalAs(UnmanagedType.BStr)] string u_strSendTo,
            [In, MarshalAs(UnmanagedType.BStr)] string u_strSubject, [In, MarshalAs(UnmanagedType.BStr)] string u_strBody,
            [In, MarshalAs(UnmanagedType.BStr)] string u_strUsername, [In, MarshalAs(UnmanagedType.BStr)] string u_strPassword,
            [In] sbyte u_boUseImpersonation, [In] int u_inCommunicationTypeSMTP, [In] int u_inPort);
    }
}
