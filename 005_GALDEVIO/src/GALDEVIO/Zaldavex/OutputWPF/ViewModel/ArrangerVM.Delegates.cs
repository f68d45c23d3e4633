/*
 * Declares delegate types inside the ArrangerVM view model, each fixing a method signature that a
 * call can be bound to. Four are private to the class, and one callback type is public.
 */
using System;
using System.Collections.Generic;
using GALDEVIO.Zaldavex.BasicCLRLib;
using System.Windows;
using CAMInterOpLib;
using UnitMgrLib;
using System.Windows.Threading;
using GALDEVIO.Zaldavex.OutputWPF.View;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public partial class ArrangerVM : ViewModelBase, IArrangerVM, IArrangerPreviewCB, IArrangerInconsistencyCB, IUnitSinkObj
    {
        private delegate void AddPendingJobsDelegate(List<PendingJobStruct> u_Jobs);

        private delegate void CheckAndSetForInconsistenciesDelegate();

        private delegate void CopyDataDelegate(int u_inFromObjIdx, int u_inToObjIdx, bool u_boIndividual);

        private delegate void DeleteJobFromListDelegate(String u_strRelativePath);

        /// <summary>
        /// This type is public, so code outside the class can supply a callback that takes the
        /// current preprocessing mode and three flags.
        /// </summary>
        public delegate void DetailsPageSelectorCB(_EProductionPreProcessing u_eCurrentPreprocessingMode, Boolean u_boIsTextObj, Boolean u_boIsInlayObjectAvailable, Boolean u_IsMultiSelection);
    }
}
