/*
 * Declares a COM interface, bound by its GUID and called through IUnknown, with one method that
 * takes no arguments and returns nothing.
 */
namespace UnitMgrLib
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [
        ComImport,
        Guid("DC7D4917-56C2-4486-A0BF-DA7453CF5465"),
        InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
        TypeIdentifier,
    ]
    public interface IUnitManager
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveAllUnitSinkObjsFromList();
    }
}
