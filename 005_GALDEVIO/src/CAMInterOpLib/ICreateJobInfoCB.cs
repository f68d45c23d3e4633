using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CAMInterOpLib
{
    /// <summary>
    /// Matched to the native interface by GUID, so it must stay identical to the native one.
    /// Methods sit in vtable order, so never reorder, insert or remove them.
    /// </summary>
    [ComImport]
    [Guid("20CD6793-5C43-4677-882B-FA7F228D3A98")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICreateJobInfoCB
    {
        /// <summary>
        /// The struct goes by reference, so its layout must match the native definition field for
        /// field.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDataFromArranger([In] uint u_uiArrangerInfoObjNr, [In]ref _SimpleCreateJobParamsFromArranger u_pCreateJobStruct);

        /// <summary>
        /// The bitmap travels as a 64-bit integer, not as an object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetTemplateOverview([In] long u_Bitmap);
    }
}
