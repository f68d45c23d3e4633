/*
 * Wraps one pending job as a bindable WPF list row, exposing its fields as properties that raise
 * PropertyChanged. The constructor reads the main window's arranger and device view models to
 * resolve a device display name, capture the Industry 4.0 flag and fetch the order-number prefix
 * from the job spooler. Update merges a refreshed _SimplePendingJobInfoStruct field by field,
 * raising notifications only for values that changed and for the computed flags that depend on
 * them. Setters for status, copies, order number, device and priority write the edit back through
 * SavePendingJob, which hands a struct to the spooler and, on success, feeds the returned struct
 * through Update again.
 */
using GALDEVIO.Zaldavex.BasicCLRLib;
using CAMInterOpLib;
using System;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.ComponentModel;
using System.IO;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Class for one record in the pending job list
    /// </summary>
    public class PendingJobsViewRecord : PendingJobStruct, INotifyPropertyChanged
    {
        /// <summary>
        /// Filled through an out parameter of the spooler's order-number policy call; it stays null
        /// when no device view model is reachable. OrderNrEditing uses it as a placeholder for an
        /// empty order number.
        /// </summary>
        readonly string m_strJobPolicyOrderPrefix;//job policy order prefix
        /// <summary>
        /// Backing value of JobDevice, set to "" when the id matches neither dictionary;
        /// SavePendingJob looks this name up to derive m_inDevID.
        /// </summary>
        string m_strSelectedDevice; // selected device for job
        /// <summary>
        /// False whenever the arranger view model cannot be reached.
        /// </summary>
        bool m_boCheckForI40Parameters;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="u_structPendingJob"></param>
        public PendingJobsViewRecord(PendingJobStruct u_structPendingJob)
            : base(ref u_structPendingJob)
        {
            // The text ends with the bare file name, e.g. a path of C:\jobs\A1.xml contributes
            // "A1.xml".
            if (this.JobFileMissing)
            {
                this.FileMissingText = Resources.Strings.PendingJobMissing + System.IO.Path.GetFileName(this.Path);
            }
            // If MainWindow is not an OutputWPFDlg the cast yields null, so both view models stay
            // null, the device name stays "" and the Industry 4.0 check stays off.
            OutputWPF.OutputWPFDlg projectWin = Application.Current.MainWindow as OutputWPF.OutputWPFDlg;
            ArrangerVM objArrangerVM = projectWin == null ? null : projectWin.GetArrangerVM();
            this.m_boCheckForI40Parameters = objArrangerVM != null && objArrangerVM.GetDeviceSettingsVM.GetInfoServiceSettings.Industry4_0_Support;
            // A loaded device id wins over the configured one: DevIDLoaded 3 with m_inDevID 1
            // gives 3, while DevIDLoaded -1 gives 1.
            int inId = (this.DevIDLoaded >= 0) ? this.DevIDLoaded : this.m_inDevID;
            string strDevice = "";
            if (objArrangerVM != null)
            {
                // Real devices are searched first, then job editor entries; a failed TryGetValue
                // leaves strDevice null, which is why it is reset to "" afterwards.
                if (!objArrangerVM.DeviceIdToNameDict.TryGetValue(inId, out strDevice))
                {
                    if (!objArrangerVM.JobEditorIdToNameDict.TryGetValue(inId, out strDevice)) //query for not existing device
                    {
                        strDevice = "";
                    }
                }
            }
            m_strSelectedDevice = strDevice;
            DeviceVM objDevVM = projectWin == null ? null : projectWin.GetDeviceVM();
            if (objDevVM != null)
            {
                // Only the prefix is kept from this call; the uniqueness flag, start value and
                // output strategy are discarded.
                sbyte boUnique;
                int inStart;
                string strOrderNrOutputStrategy;
                (objDevVM.GetCAMOutputModule() as IJobSpooler).GetOrderNrPolicies(out boUnique, out inStart, out m_strJobPolicyOrderPrefix, out strOrderNrOutputStrategy);
            }
        }

        /// <summary>
        /// Updates an existing pending job
        /// </summary>
        /// <param name="u_structPendingJob"></param>
        public void Update(ref _SimplePendingJobInfoStruct u_structPendingJob)
        {
            // SavePendingJob clears IsJobEditing before calling Update, so results of a save are
            // still applied even though polled updates are skipped during editing.
            if (IsJobEditing) //prohibit any update while editing
            {
                return;
            }
            // Each block below compares, assigns, then notifies the property and any computed ones
            // depending on it; Name is derived from Path, so both are raised.
            if (u_structPendingJob.bstrJobFileName != this.Path)
            {
                this.Path = u_structPendingJob.bstrJobFileName;
                OnPropertyChanged("Name");
                OnPropertyChanged("Path");
            }
            if (u_structPendingJob.bstrOrderNumber != this.m_strOrderNumber)
            {
                this.m_strOrderNumber = u_structPendingJob.bstrOrderNumber;
                OnPropertyChanged("OrderNr");
                OnPropertyChanged("OrderNrEditing");
                OnPropertyChanged("OrderNrChangeNotAllowed");
            }
            if (u_structPendingJob.bstrTime != this.Created)
            {
                this.Created = u_structPendingJob.bstrTime;
                OnPropertyChanged("Created");
            }
            if (u_structPendingJob.bstrCreator != this.Creator)
            {
                this.Creator = u_structPendingJob.bstrCreator;
                OnPropertyChanged("Creator");
            }
            // The three state flags are projections of m_eStatus and must be refreshed with it.
            if (u_structPendingJob.eState != this.m_eStatus)
            {
                this.m_eStatus = u_structPendingJob.eState;
                OnPropertyChanged("JobStatus");
                OnPropertyChanged("IsUnderConstruction");
                OnPropertyChanged("IsReadyForOutput");
                OnPropertyChanged("IsDone");
            }
            // Boolean fields arrive as numeric flags; Convert.ToBoolean maps any nonzero value to
            // true, and boJobExists is inverted into a missing flag.
            bool boJobFileMissing = !Convert.ToBoolean(u_structPendingJob.boJobExists);
            if (boJobFileMissing != JobFileMissing)
            {
                JobFileMissing = boJobFileMissing;
                // Uses Path, which has already been updated above, so a renamed missing file shows
                // its new name.
                if (JobFileMissing)
                {
                    FileMissingText = Resources.Strings.PendingJobMissing + System.IO.Path.GetFileName(Path);
                }
                else
                {
                    FileMissingText = "";
                }
                OnPropertyChanged("FileMissingText");
                OnPropertyChanged("JobFileMissing");
                OnPropertyChanged("JobEditingNotAllowed");
                OnPropertyChanged("OpenJob");
            }
            if (m_inCopies != u_structPendingJob.inCopies)
            {
                m_inCopies = u_structPendingJob.inCopies;
                OnPropertyChanged("NrOfCopies");
            }
            if (ArchivedJob != Convert.ToBoolean(u_structPendingJob.boArchivedJob))
            {
                ArchivedJob = Convert.ToBoolean(u_structPendingJob.boArchivedJob);
                OnPropertyChanged("ArchivedJob");
            }
            if (AbortedJob != Convert.ToBoolean(u_structPendingJob.boAbortedJob))
            {
                AbortedJob = Convert.ToBoolean(u_structPendingJob.boAbortedJob);
                OnPropertyChanged("AbortedJob");
            }
            if (I40ParameterValid != Convert.ToBoolean(u_structPendingJob.boValidI40Parameters))
            {
                I40ParameterValid = Convert.ToBoolean(u_structPendingJob.boValidI40Parameters);
                OnPropertyChanged("I40ParameterValid");
            }
            if (Progress != u_structPendingJob.inProgress)
            {
                this.Progress = u_structPendingJob.inProgress;
                OnPropertyChanged("Progress");
            }
            if (this.RemainingTime != u_structPendingJob.bstrRemaining)
            {
                this.RemainingTime = u_structPendingJob.bstrRemaining;
                OnPropertyChanged("RemainingTime");
            }
            if (this.EstimatedTime != u_structPendingJob.bstrEstimated)
            {
                this.EstimatedTime = u_structPendingJob.bstrEstimated;
                OnPropertyChanged("EstimatedTime");
            }
            // HasDoneJobs and DoneMissing both feed OrderNrChangeNotAllowed, so each change
            // re-raises it.
            if (HasDoneJobs != Convert.ToBoolean(u_structPendingJob.boHasDoneJobs))
            {
                HasDoneJobs = Convert.ToBoolean(u_structPendingJob.boHasDoneJobs);
                OnPropertyChanged("HasDoneJobs");
                OnPropertyChanged("OrderNrChangeNotAllowed");
            }
            if (DoneMissing != Convert.ToBoolean(u_structPendingJob.boDoneMissing))
            {
                DoneMissing = Convert.ToBoolean(u_structPendingJob.boDoneMissing);
                OnPropertyChanged("DoneMissing");
                OnPropertyChanged("OrderNrChangeNotAllowed");
            }
            if (this.m_inPriority != u_structPendingJob.inPriority)
            {
                this.m_inPriority = u_structPendingJob.inPriority;
                OnPropertyChanged("Priority");
            }
            // A null name means no name has been resolved yet, which forces a lookup even when
            // neither id changed.
            bool boCheckDevice = m_strSelectedDevice == null;
            if (DevIDLoaded != u_structPendingJob.inDevIdLoaded)
            {
                DevIDLoaded = u_structPendingJob.inDevIdLoaded;
                OnPropertyChanged("DevIDLoaded");
                OnPropertyChanged("JobEditingNotAllowed");
                OnPropertyChanged("OpenJob");
                boCheckDevice = true;
            }
            if (m_inDevID != u_structPendingJob.inDevId)
            {
                m_inDevID = u_structPendingJob.inDevId; //DevId is always from jobinfo.xml
                boCheckDevice = true;
            }
            if (boCheckDevice)
            {
                // Same precedence and fallback as in the constructor: loaded id first, then device
                // names, then job editor names, else "".
                ArrangerVM objArrangerVM = (Application.Current.MainWindow as OutputWPF.OutputWPFDlg).GetArrangerVM();
                int inId = (this.DevIDLoaded >= 0) ? this.DevIDLoaded : this.m_inDevID;
                string strDevice;
                if (!objArrangerVM.DeviceIdToNameDict.TryGetValue(inId, out strDevice))
                {
                    if (!objArrangerVM.JobEditorIdToNameDict.TryGetValue(inId, out strDevice)) //query for not existing device
                    {
                        strDevice = "";
                    }
                }
                // The field is set directly instead of through the JobDevice setter, so a remote
                // change is shown without being saved back.
                if (strDevice != JobDevice)
                {
                    m_strSelectedDevice = strDevice;
                    OnPropertyChanged("JobDevice");
                }
            }
        }

        /// <summary>
        /// Name property (windows 7 style)
        /// </summary>
        public string Name
        {
            get
            {
                // E.g. "C:\jobs\Order12.xml" becomes "Order12".
                return System.IO.Path.GetFileNameWithoutExtension(this.Path);
            }
        }

        /// <summary>
        /// Property indicating if a job is under construction
        /// </summary>
        public bool IsUnderConstruction
        {
            get
            {
                return this.m_eStatus == _EPendingJobState.JobState_NotReady;
            }
        }

        /// <summary>
        /// Property indicating if a job is ready for output
        /// </summary>
        public bool IsReadyForOutput
        {
            get
            {
                return this.m_eStatus == _EPendingJobState.JobState_ReadyForOutput;
            }
        }

        /// <summary>
        /// Property indicating if a job is done
        /// </summary>
        public bool IsDone
        {
            get
            {
                return this.m_eStatus == _EPendingJobState.JobState_Done;
            }
        }

        /// <summary>
        /// Property indicating if a job is open
        /// </summary>
        public bool OpenJob
        {
            get
            {
                // True only when the job is loaded on a device and its file still exists.
                return DevIDLoaded >= 0 && JobFileMissing == false;
            }
        }

        /// <summary>
        /// Property indicating that user is editing related order no
        /// </summary>
        public bool IsJobEditing
        {
            get;
            set;
        }

        /// <summary>
        /// Property indicating if changing order nr is not allowed
        /// </summary>
        public bool OrderNrChangeNotAllowed
        {
            get
            {
                // The order number is locked once done jobs exist or their done data is reported
                // missing.
                return DoneMissing || HasDoneJobs;
            }
        }

        /// <summary>
        /// Property indicating job editing is not allowed
        /// </summary>
        public bool JobEditingNotAllowed
        {
            get
            {
                // Not the negation of OpenJob: a loaded job whose file is missing is neither open
                // nor editable.
                return DevIDLoaded >= 0 || JobFileMissing;
            }
        }

        /// <summary>
        /// Set by the constructor and Update; Update clears it to "" when the file reappears, while
        /// a record created with its file present keeps the null default.
        /// </summary>
        public string FileMissingText
        {
            get;
            set;
        }

        /// <summary>
        /// Property for status
        /// </summary>
        public int JobStatus
        {
            get
            {
                return (int)m_eStatus;
            }
            set
            {
                // Only real changes raise notifications and call the spooler, so rebinding the
                // same value causes no save.
                if (value != (int)this.m_eStatus)
                {
                    this.m_eStatus = (_EPendingJobState)value;
                    OnPropertyChanged("JobStatus");
                    OnPropertyChanged("IsUnderConstruction");
                    OnPropertyChanged("IsReadyForOutput");
                    OnPropertyChanged("IsDone");
                    SavePendingJob();
                }
            }
        }

        /// <summary>
        /// Property for NrOfCopies
        /// </summary>
        public string NrOfCopies
        {
            get
            {
                return m_inCopies.ToString();
            }
            set
            {
                if (value != m_inCopies.ToString())
                {
                    // Comparison is textual, so "05" differs from "5" and triggers a save storing
                    // 5; non-numeric text makes Convert.ToInt32 throw before the field changes.
                    this.m_inCopies = Convert.ToInt32(value);
                    OnPropertyChanged("NrOfCopies");
                    SavePendingJob();
                }
            }
        }

        /// <summary>
        /// Property for OrderNr
        /// </summary>
        public string OrderNr
        {
            get
            {
                return this.m_strOrderNumber;
            }
        }

        /// <summary>
        /// Property for OrderNrEditing
        /// </summary>
        public string OrderNrEditing
        {
            get
            {
                // The getter writes the prefix into m_strOrderNumber, so an empty order number
                // starts editing as the prefix, e.g. "PO-".
                if ((!string.IsNullOrEmpty(this.m_strJobPolicyOrderPrefix)) && string.IsNullOrEmpty(m_strOrderNumber))
                {
                    this.m_strOrderNumber = this.m_strJobPolicyOrderPrefix;
                }
                return this.m_strOrderNumber;
            }
            set
            {
                // Leaving only the prefix counts as no order number: with prefix "PO-", entering
                // "PO-" stores "" and returns without saving.
                if ((!string.IsNullOrEmpty(this.m_strJobPolicyOrderPrefix)) && (value == this.m_strJobPolicyOrderPrefix))
                {
                    value = "";
                    m_strOrderNumber = value;
                    OnPropertyChanged("OrderNr");
                    OnPropertyChanged("OrderNrEditing");
                    return;
                }
                if (value != this.m_strOrderNumber)
                {
                    // These are the characters Windows forbids in file names; any of them shows a
                    // warning and leaves the stored order number unchanged.
                    char[] invalidFileNameChars = { '\\', '/', ':', '*', '?', '\"', '<', '>', '|' };
                    if (value.IndexOfAny(invalidFileNameChars) >= 0)
                    {
                        ZaldavexTextMgr.ShowWarningDialog(TextMgrLib.EWarningNr.WarningNr_FileAndFolderCharacterNotAllowed);
                        return;
                    }
                    this.m_strOrderNumber = value;
                    OnPropertyChanged("OrderNr");
                    OnPropertyChanged("OrderNrEditing");
                    OnPropertyChanged("OrderNrChangeNotAllowed");
                    SavePendingJob();
                }
            }
        }

        /// <summary>
        /// Property for job device
        /// </summary>
        public string JobDevice
        {
            get
            {
                return this.m_strSelectedDevice;
            }
            set
            {
                // When the job is not loaded, SavePendingJob maps this new name back to a device
                // id.
                if (value != this.m_strSelectedDevice)
                {
                    this.m_strSelectedDevice = value;
                    OnPropertyChanged("JobDevice");
                    SavePendingJob();
                }
            }
        }

        /// <summary>
        /// Property for job priority
        /// </summary>
        public int Priority
        {
            get
            {
                return m_inPriority;
            }
            set
            {
                if (value != this.m_inPriority)
                {
                    this.m_inPriority = value;
                    OnPropertyChanged("Priority");
                    SavePendingJob();
                }
            }
        }

        /// <summary>
        /// save job change
        /// </summary>
        void SavePendingJob()
        {
            try
            {
                OutputWPF.OutputWPFDlg projectWin = Application.Current.MainWindow as OutputWPF.OutputWPFDlg;
                DeviceVM objDevVM = projectWin.GetDeviceVM();
                ArrangerVM objArrangerVM = projectWin.GetArrangerVM();
                // Only unloaded jobs take their device id from the selected name; a name missing
                // from DeviceNameToIdDict stores -1.
                if (DevIDLoaded < 0)
                {
                    int inDevId;
                    if (objArrangerVM.DeviceNameToIdDict.TryGetValue(m_strSelectedDevice, out inDevId))
                    {
                        this.m_inDevID = inDevId;
                    }
                    else
                    {
                        this.m_inDevID = -1;
                    }
                }
                // A fresh struct is passed to AssignTo by reference, then handed to the spooler's
                // SavePendingJob.
                var structPendingJob = new _SimplePendingJobInfoStruct();
                AssignTo(ref structPendingJob);
                sbyte boDone;
                (objDevVM.GetCAMOutputModule() as IJobSpooler).SavePendingJob(ref structPendingJob, out boDone);
                // Cleared before Update so Update's editing guard does not discard the returned
                // struct.
                IsJobEditing = false;
                if (Convert.ToBoolean(boDone))
                {
                    Update(ref structPendingJob); //remote sync; anyway response no modification
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the spooler or a missing window, is shown as
                // an error dialog and not rethrown; field changes already made on this record
                // remain.
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        /// <summary>
        /// Reads the child element's text and converts it with en-US culture so decimals use a dot,
        /// e.g. "1.5" as double gives 1.5; a missing child or a failed conversion returns
        /// u_Fallback.
        /// </summary>
        protected T GetValue<T>(XElement u_xParent, string u_strName, T u_Fallback) where T : IConvertible
        {
            XElement xChild = u_xParent.Element(u_strName);

            if (xChild != null)
            {
                try
                {
                    return (T)Convert.ChangeType(xChild.Value, typeof(T), new CultureInfo("en-US"));
                }
                catch (Exception)
                {
                    return u_Fallback;
                }
            }
            else
            {
                return u_Fallback;
            }
        }
        /// <summary>
        /// Same conversion and fallback as the overload above, applied to a string instead of an
        /// element's text.
        /// </summary>
        protected T GetValue<T>(string u_strValue, T u_Fallback) where T : IConvertible
        {
            try
            {
                return (T)Convert.ChangeType(u_strValue, typeof(T), new CultureInfo("en-US"));
            }
            catch (Exception)
            {
                return u_Fallback;
            }

        }
        /// <summary>
        /// Raises a notification on change but, unlike the job field setters, does not call
        /// SavePendingJob.
        /// </summary>
        public bool CheckForI40Parameters
        {
            get
            {
                return m_boCheckForI40Parameters;
            }
            set
            {
                if (m_boCheckForI40Parameters != value)
                {
                    m_boCheckForI40Parameters = value;
                    OnPropertyChanged("CheckForI40Parameters");
                }
            }
        }
        #region Property change logging

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        ///     Raises the event.
        /// </summary>
        /// <param name="propertyName">Name of property that is changed.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first keeps a handler removed between the null check and the
            // call from causing a null invocation.
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// Conditional("DEBUG") removes calls to this method from builds without DEBUG; the name is
        /// checked against the properties TypeDescriptor reports for this instance.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object. 
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                // An unknown name throws only when ThrowOnInvalidPropertyName returns true.
                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// The private setter is not called in this class, so the value stays false unless a
        /// subclass overrides the property.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
        #endregion
    }
}
