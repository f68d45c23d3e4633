using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// ObserverModuleLib and ProgressMgrLib types that the code uses and no first-commit file declares, written from their callers.
namespace ObserverModuleLib
{
    /// <summary>
    /// The global observer manager (ArionGlobals.DllGetObserver): observers register with the ID of
    /// the object they observe.
    /// </summary>
    [ComImport, Guid("417346E4-0635-4035-B9C9-A7856A658372")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IObserver
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AddObserver([In] ulong u_ulObserverID, [In, MarshalAs(UnmanagedType.Interface)] IObserverSink u_pObserverSink);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveObserver([In] ulong u_ulObserverID, [In, MarshalAs(UnmanagedType.Interface)] IObserverSink u_pObserverSink);
    }
}

namespace ProgressMgrLib
{
    /// <summary>
    /// The progress manager (ArionGlobals.DllGetProgressMgr); its progress is queried through
    /// IQueryProgress and observed through ObserverModuleLib.IObserverSink.
    /// </summary>
    [ComImport, Guid("0B8D313A-E0D8-4FC4-99B6-89AF4A5D623F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IProgress
    {
    }
}
