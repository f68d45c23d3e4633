/*
 * Declares a COM interface for reading and editing info-service users and servers by numeric ID.
 * Callers first list IDs with GetInfoServiceUsers or GetInfoServiceServer, then fetch parameters
 * for one ID at a time; users can also be added, modified or deleted. None of the methods set
 * PreserveSig, so a failing HRESULT is thrown as an exception.
 */
#pragma warning disable 1591

namespace CAMInterOpLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The runtime maps these methods to vtable slots in declaration order, so reordering,
    /// inserting or removing members would call the wrong native method.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("E7BFA52D-F6C7-487B-A021-9E5EFCA363F6")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IInfoServiceAccess {
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetInfoServiceUserSettings([InAttribute()] uint u_uiUserID, out _SimpleInfoServiceParamsStruct u_pstctServerParams);
        
        /// <summary>
        /// The count and the SAFEARRAY of IDs come back separately, and the signature does not tie
        /// one to the other.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetInfoServiceUsers(out uint u_uiNrOfUsers, [MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UINT)] out uint[] u_uiUserIDs);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetInfoServiceServerParams([InAttribute()] uint u_uiServerID, out _SimpleInfoServiceParamsStruct u_pstctServerParams);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetInfoServiceServer(out uint u_uiNrOfServers, [MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UINT)] out uint[] u_uiServerIDs);
        
        /// <summary>
        /// User and server IDs are signed int here, while the getters and delete use uint, so
        /// callers must convert; the flag is a one-byte sbyte.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void AddModifyInfoServiceUser([InAttribute()] int u_uiUserID, [InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string u_bstrUserName, [InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string u_bstrSendTo, [InAttribute()] sbyte u_boIsInfoServiceActive, [InAttribute()] int u_uiInfoServerID, [InAttribute()] uint u_uiErrors);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void DeleteInfoServiceUser([InAttribute()] uint u_uiUserID);
    }
}
