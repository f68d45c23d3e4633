using System;
using System.Collections.Generic;
using Pridanex.Global.CS.CAM.InterOp;
using Pridanex.Global.CS.DataManager;
using Pridanex.Global.CS.Object;
using Pridanex.Global.CS.IntersectionEx.InterOp;
using Pridanex.Global.CS.Message;
using Pridanex.Global.CS.Encryption;
using Pridanex.Global.CS.FileAccess;
using Pridanex.Global.CS.CAM.InterOp.Arranger;
using Pridanex.Global.CS.CAM.InterOp.GuiLoader;
using Pridanex.Global.CS.CAM.InterOp.Screening;
using Pridanex.Global.CS.CAM.InterOp.Job;
using Pridanex.Global.CS.CAM.InterOp.Data;
using Pridanex.Global.CS.ExceptionHandling;
using Pridanex.Global.CS.Logger;
using Pridanex.Global.CS.CAM.InterOp.GuiCalculation;
using Pridanex.Global.CS.CAM.InterOp.Media;
using GALDEVIO.Zaldavex.BasicCLRLib;
using System.Windows;
using CAMInterOpLib;
using CAMCLRLib;
using UnitMgrLib;
using GALDEVIO.Zaldavex.OutputWPF.Model.Notification;
using GALDEVIO.Zaldavex.OutputWPF.Model.ObjectNotification;
using System.Windows.Threading;
using GALDEVIO.Zaldavex.OutputWPF.View;
using Pridanex.Global.CS.CAM.InterOp.Guard;
using Pridanex.Global.CS.CAM.InterOp.Job.TransferLine;
using Pridanex.Global.CS.CAM.MQTTClient;
using Pridanex.Global.CS.CAM.MQTTClient.Settings.SettingsModel;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public partial class ArrangerVM : ViewModelBase, IArrangerVM, IArrangerPreviewCB, IArrangerInconsistencyCB, IUnitSinkObj
    {
        /// <summary>
        /// Any method this delegate wraps must take exactly this list parameter.
        /// </summary>
        private delegate void AddPendingJobsDelegate(List<PendingJobStruct> u_Jobs);

        private delegate void CheckAndSetForInconsistenciesDelegate();

        /// <summary>
        /// The source and target indices must be distinct positions in the same object list, with
        /// source first; swapping them reverses the copy direction.
        /// </summary>
        private delegate void CopyDataDelegate(int u_inFromObjIdx, int u_inToObjIdx, bool u_boIndividual);

        /// <summary>
        /// The job is identified by its relative path, so callers must pass the same relative form
        /// the list holds.
        /// </summary>
        private delegate void DeleteJobFromListDelegate(String u_strRelativePath);

        /// <summary>
        /// Public, unlike the others, so code outside this class can supply a selector; the page
        /// choice depends on the preprocessing mode plus whether the object is text, whether an
        /// inlay object exists and whether several objects are selected.
        /// </summary>
        public delegate void DetailsPageSelectorCB(_EProductionPreProcessing u_eCurrentPreprocessingMode, Boolean u_boIsTextObj, Boolean u_boIsInlayObjectAvailable, Boolean u_IsMultiSelection);
    }
}
