/*
 * Declares a COM interface, bound by its GUID and called through IUnknown, that fetches an info
 * text by its number.
 */
namespace TextMgrLib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System;

    [
      ComImport(),
	  Guid("98C08A2A-DA6A-11D3-9507-00902788D7C1"),
	  InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
      TypeIdentifier
    ]
    public interface ITextManager
    {
        /// <summary>
        /// The text comes back as a BSTR marshaled into a managed string.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetInfoText(
            [In] int u_inInfoNr, 
			[Out, MarshalAs(UnmanagedType.BStr)] out string String);
    }
}
