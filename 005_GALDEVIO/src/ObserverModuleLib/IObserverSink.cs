/*
 * Declares the COM callback interface an observer exposes. It receives an event with a 64-bit
 * source value, a reason and a byte buffer, and it reports its own 64-bit ID.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using CalibrationLib;

namespace ObserverModuleLib
{
    [ComImport]
    [Guid("DA232AC1-DE4C-11D3-823C-00508B03223A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IObserverSink
    {
        /// <summary>
        /// The buffer is passed as a reference to its first byte, and its length goes separately in
        /// u_inDataSize.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InformedAction([In] ulong u_ulInfoSource, [In] _EObserverEvent u_eReason, [In] ref byte u_pvData, [In] int u_inDataSize);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetObserverID(out ulong u_ploloObserverID);
    }
}
