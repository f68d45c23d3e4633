/*
 * Declares the callback interface through which the arranger adds warnings per object, for missing
 * objects or for the whole job, flags a job conflict, and clears deletable warnings. A managed
 * implementation is passed to IArranger methods such as LoadJob.
 */
using System;
using System.Runtime.InteropServices;

namespace CAMInterOpLib
{
    [Guid("CC5C2DE0-0C8F-4D30-8D22-94EFF9C8413B"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IArrangerInconsistencyCB
    {
        void AddWarningToObjectList([In] uint u_uiArrangerIndex, [In] _SimpleObjectInconsistenceInfo u_Info);
        void AddWarningToList([In] _SimpleObjectInconsistenceInfo u_Info);
        void SetJobConflict();
        void AddWarningToMissingObjectList([In] uint u_uiIndex, [MarshalAs(UnmanagedType.BStr), In] string u_bstrObjName, [In] _SimpleObjectInconsistenceInfo u_Info);
        void RemoveAllDeletableWarningFromMissingList();
        /// <summary>
        /// The arranger index here is a signed int, unlike the uint indices above, and its default
        /// of -1 is supplied only by C# callers.
        /// </summary>
        void RemoveAllDeletableWarningFromObjectList([In] int u_inArrangerIndex = -1);
        void RemoveAllDeletableWarningFromList();
        void RemoveWarningFromObjectList([In] uint u_uiArrangerIndex, [In] _SimpleObjectInconsistenceInfo u_Info);
    }
}
