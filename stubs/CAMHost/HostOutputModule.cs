// Stand-in for the native CAM application's output module, the object the host hands to every
// OutputWPF view model (ICAMOutputModule) and that also answers as IJobSpooler, IArrangerInfoCB and
// ICAMThreadCB.
// It keeps the job state the real output module keeps and pushes it to the view models the way the
// host does (IJobStatusVM.Update*, IDeviceVM, IArrangerVM). A loaded job's print form goes to DeviceVM
// (HostOutputModule.DeviceState.cs). A started job or test pattern runs on its
// own and ends: its end goes to JobStatusVM and, with its command mode, to IDeviceVM.OnJobTermination.
// Its parts: the job and the spooler
// (this file), the arrangement (HostOutputModule.Arranger.cs), the device (HostOutputModule.Device.cs),
// the measurements (HostOutputModule.Measure.cs), the spool's pending jobs and PendingJobs.db
// (HostOutputModule.Spool.cs), the output preview (HostOutputModule.Preview.cs), the device panel's
// messages (HostOutputModule.PanelMessages.cs).
// Members nothing in the project calls are in HostOutputModule.Generated.cs and do nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using CAMInterOpLib;

namespace CAMHost
{
    public partial class HostOutputModule : ICAMOutputModule, IJobSpooler, IArrangerInfoCB, CAMDeviceLib.ICAMThreadCB
    {
        /// <summary>The job status view model the host pushes job states to (may stay null).</summary>
        public IJobStatusVM JobStatusVM { get; set; }

        /// <summary>The view models the host pushes to (positioning areas, axis positions, device changes); may stay null.</summary>
        public IDeviceSettingsVM DeviceSettingsVM { get; set; }

        /// <summary>Name of the loaded job, sent with the job-active updates.</summary>
        public string JobName { get; set; } = "Job";

        public bool JobActive { get; private set; }
        public bool JobPaused { get; private set; }

        /// <summary>How long a job or test pattern runs on the device until it ends by itself.</summary>
        public int JobDurationMS { get; set; } = 5000;
        /// <summary>Progress of the running job: a tenth of the job each tenth of JobDurationMS, not while paused.</summary>
        public int JobProgressPercent { get; private set; }
        /// <summary>The command mode of the running (or last) job: normal for the loaded job, the mode of a test pattern.</summary>
        public _EEngraveCmdMode JobCmdMode { get; private set; }
        /// <summary>The name of the running (or last) job: the loaded job's, or a test pattern's mode.</summary>
        public string RunningJobName { get; private set; }

        private readonly object m_JobLock = new object();
        private Timer m_JobTimer;
        private SynchronizationContext m_JobContext;

        /// <summary>Every job command received, in order ("Start", "Pause", "Cancel").</summary>
        public List<string> JobCommands { get; } = new List<string>();

        public bool DataPrepareActive { get; set; }
        public bool MainFrameModal { get; private set; }
        public bool PendingListUpdatesEnabled { get; private set; } = true;
        public int LastJobProgressPercent { get; private set; } = -1;
        public string LastRemainingTime { get; private set; }
        public ITestSelfCalibrationSensorCB SensorTestCB { get; private set; }

        /// <summary>
        /// A job was loaded: start (and pause) become allowed, as the host reports it, and its print
        /// form (the arranger's canvas) is pushed.
        /// </summary>
        public void LoadJob(string u_strJobName)
        {
            JobName = u_strJobName;
            JobStatusVM?.UpdateStartAllowed(true, true);
            PushPrintform();
        }

        /// <summary>The device finished the running job.</summary>
        public void FinishJob()
        {
            EndJob(_EJobTerminationResult.OK);
        }

        /// <summary>
        /// The device runs a job: it becomes active and its progress steps on its own until it ends.
        /// The steps come on the starting thread's synchronization context where it has one (the
        /// host's window thread), else on a timer thread.
        /// </summary>
        private void RunJob(_EEngraveCmdMode u_eCmdMode, string u_strJobName)
        {
            lock (m_JobLock)
            {
                JobActive = true;
                JobCmdMode = u_eCmdMode;
                RunningJobName = u_strJobName;
                JobProgressPercent = 0;
                JobStatusVM?.UpdateJobActive(true, u_strJobName);
                m_JobContext = SynchronizationContext.Current;
                m_JobTimer = new Timer(PostJobStep, null, Math.Max(1, JobDurationMS / 10), Timeout.Infinite);
            }
        }

        private void PostJobStep(object u_Timer)
        {
            if (m_JobContext != null)
                m_JobContext.Post(s => StepJob(), null);
            else
                StepJob();
        }

        /// <summary>A tenth of the running job is done; the job ends with the last.</summary>
        private void StepJob()
        {
            lock (m_JobLock)
            {
                if (!JobActive || m_JobTimer == null)
                    return;
                if (!JobPaused)
                    JobProgressPercent += 10;
                StepMeasurement();
                if (JobProgressPercent < 100)
                    m_JobTimer.Change(Math.Max(1, JobDurationMS / 10), Timeout.Infinite);
                else
                    FinishJob();
            }
        }

        /// <summary>
        /// The running job ends: the job status view model is told, a test pattern's mode ends, and
        /// the device view model gets the end with the job's command mode and result.
        /// </summary>
        private void EndJob(_EJobTerminationResult u_eResult)
        {
            lock (m_JobLock)
            {
                if (!JobActive)
                    return;
                m_JobTimer?.Dispose();
                m_JobTimer = null;
                JobActive = false;
                JobPaused = false;
                JobStatusVM?.UpdateJobActive(false, RunningJobName);
                if (JobCmdMode != _EEngraveCmdMode.EngraveCmdMode_Normal)
                    JobStatusVM?.UpdateTestPatternCmdModeActive(_EEngraveCmdMode.EngraveCmdMode_Normal);
                EndMeasurement(u_eResult);
                DeviceVM?.OnJobTermination(JobCmdMode, u_eResult, RunningJobName, new _SimpleMQTT_I40_Data { bstrJobName = RunningJobName });
            }
        }

        #region ICAMOutputModule: job commands
        /// <summary>Starts the loaded job, or continues a paused one.</summary>
        public void StartJob()
        {
            JobCommands.Add("Start");
            if (JobActive && JobPaused)
            {
                JobPaused = false;
                JobStatusVM?.UpdateJobPauseStateReached(false);
                JobStatusVM?.UpdateJobPaused(false);
                return;
            }
            if (JobActive)
                return;
            RunJob(_EEngraveCmdMode.EngraveCmdMode_Normal, JobName);
        }

        /// <summary>Pauses the running job; the device reaches its pause state at once.</summary>
        public void PauseJob()
        {
            JobCommands.Add("Pause");
            if (!JobActive || JobPaused)
                return;
            JobPaused = true;
            JobStatusVM?.UpdateJobPaused(true);
            JobStatusVM?.UpdateJobPauseStateReached(true);
        }

        /// <summary>Aborts the running job: aborting first, then the job ends.</summary>
        public void CancelJob()
        {
            JobCommands.Add("Cancel");
            if (!JobActive)
                return;
            JobStatusVM?.UpdateJobAborting(true, RunningJobName);
            EndJob(_EJobTerminationResult.Canceled);
        }

        public void IsDataPrepareActive(out sbyte u_pboActive)
        {
            u_pboActive = (sbyte)(DataPrepareActive ? 1 : 0);
        }

        public void SetModalStateOfMainFrame(sbyte u_boSetModal)
        {
            MainFrameModal = u_boSetModal != 0;
        }

        public void StartSensorTest(ITestSelfCalibrationSensorCB u_pTestSelfCalibrationSensorCB)
        {
            SensorTestCB = u_pTestSelfCalibrationSensorCB;
        }

        public void StopSensorTest()
        {
            SensorTestCB = null;
        }
        #endregion

        #region IJobSpooler
        public void EnablePendingListUpdates(sbyte u_boEnable)
        {
            PendingListUpdatesEnabled = u_boEnable != 0;
            PushPendingJobs();
        }

        public void UpdateCurrentJobProgress(int u_inProgressPercent, string u_bstrRemainingTime)
        {
            LastJobProgressPercent = u_inProgressPercent;
            LastRemainingTime = u_bstrRemainingTime;
        }

        /// <summary>The devices and job editors of the spooler, name and id.</summary>
        public List<KeyValuePair<string, int>> SpoolerDevices { get; } = new List<KeyValuePair<string, int>>();
        public List<KeyValuePair<string, int>> SpoolerJobEditors { get; } = new List<KeyValuePair<string, int>>();

        public bool ArchiveJobs { get; set; }
        public bool ArchiveIsLocalSetting { get; set; }
        public string ArchiveDirectory { get; set; } = string.Empty;
        public string ArchiveUser { get; set; } = string.Empty;
        public string ArchivePassword { get; set; } = string.Empty;
        public bool CopyToArchive { get; set; }

        public bool ForceOrderNumber { get; set; }
        public int OrderNumberLength { get; set; }
        public string OrderNumberPrefix { get; set; } = string.Empty;
        public string TestOrderNumber { get; set; } = string.Empty;

        /// <summary>The spool: its pending jobs by path relative to the engraving job directory (HostOutputModule.Spool.cs).</summary>
        public Dictionary<string, _SimplePendingJobInfoStruct> PendingJobs { get; } = new Dictionary<string, _SimplePendingJobInfoStruct>();

        public void GetSpoolerDeviceList(out string[] u_ppDevices, out int[] u_ppDeviceIds, out string[] u_ppJobEditors, out int[] u_ppJobEditorIds)
        {
            u_ppDevices = SpoolerDevices.Select(d => d.Key).ToArray();
            u_ppDeviceIds = SpoolerDevices.Select(d => d.Value).ToArray();
            u_ppJobEditors = SpoolerJobEditors.Select(d => d.Key).ToArray();
            u_ppJobEditorIds = SpoolerJobEditors.Select(d => d.Value).ToArray();
        }

        public void GetJobArchivingParams(_EGetJobArchiveSetting u_eGetSetting, out sbyte u_pboArchive, out sbyte u_pboIsLocalSetting, out string u_pbstrDirectory, out string u_pbstrUser, out string u_pbstrPassword, out sbyte u_pboCopyToArchive)
        {
            u_pboArchive = (sbyte)(ArchiveJobs ? 1 : 0);
            u_pboIsLocalSetting = (sbyte)(ArchiveIsLocalSetting ? 1 : 0);
            u_pbstrDirectory = ArchiveDirectory;
            u_pbstrUser = ArchiveUser;
            u_pbstrPassword = ArchivePassword;
            u_pboCopyToArchive = (sbyte)(CopyToArchive ? 1 : 0);
        }

        public void GetOrderNrPolicies(out sbyte u_pboForceOrderNumber, out int u_pinOrderNumberLength, out string u_pbstrOrderNumberPrefix, out string u_pbstrTestOrderNr)
        {
            u_pboForceOrderNumber = (sbyte)(ForceOrderNumber ? 1 : 0);
            u_pinOrderNumberLength = OrderNumberLength;
            u_pbstrOrderNumberPrefix = OrderNumberPrefix;
            u_pbstrTestOrderNr = TestOrderNumber;
        }

        /// <summary>The spooled job takes the saved values as given (and is pushed again); the caller takes them over.</summary>
        public void SavePendingJob(ref _SimplePendingJobInfoStruct u_pPendingJobInfo, out sbyte u_pboUpdateOrderNrAndState)
        {
            PendingJobs[SpoolKey(u_pPendingJobInfo.bstrJobFileName)] = u_pPendingJobInfo;
            u_pboUpdateOrderNrAndState = 1;
            PushPendingJobs();
        }

        /// <summary>The jobs the spooler archived, in order.</summary>
        public List<string> ArchivedJobs { get; } = new List<string>();

        /// <summary>The job goes to the archive: a spooled job is marked archived, its files move to the archive directory.</summary>
        public void ArchiveSpoolerJob(string u_bstrJobPath)
        {
            ArchivedJobs.Add(u_bstrJobPath);
            string strKey = SpoolKey(u_bstrJobPath);
            _SimplePendingJobInfoStruct job;
            if (PendingJobs.TryGetValue(strKey, out job))
            {
                MoveSpoolJobToArchive(strKey);
                job.boArchivedJob = 1;
                PendingJobs[strKey] = job;
                PushPendingJobs();
            }
        }
        #endregion
    }
}
