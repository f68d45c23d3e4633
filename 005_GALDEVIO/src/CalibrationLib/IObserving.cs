/*
 * Declares a COM interface that hands an event reason and a raw byte buffer on to observers.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CalibrationLib
{
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("DA232AC3-DE4C-11D3-823C-00508B03223A")]
    public interface IObserving
    {
        /// <summary>
        /// u_pvData goes as a reference to a buffer's first byte, and u_inDataSize gives the
        /// buffer's length.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InformObservers([In] _EObserverEvent u_eReason, [In] ref byte u_pvData, [In] int u_inDataSize);
    }
}
