// Stand-in for the native CAM application's output module, the object the host hands to every
// OutputWPF view model (ICAMOutputModule) and that also answers as IJobSpooler and IArrangerInfoCB.
// It keeps the job state the real output module keeps and pushes it to the job status view model
// the way the host does (IJobStatusVM.Update*). Members nothing in the project calls are in
// HostOutputModule.Generated.cs and do nothing.
using System.Collections.Generic;
using CAMInterOpLib;

namespace CAMHost
{
    public partial class HostOutputModule : ICAMOutputModule, IJobSpooler, IArrangerInfoCB
    {
        /// <summary>The job status view model the host pushes job states to (may stay null).</summary>
        public IJobStatusVM JobStatusVM { get; set; }

        /// <summary>Name of the loaded job, sent with the job-active updates.</summary>
        public string JobName { get; set; } = "Job";

        public bool JobActive { get; private set; }
        public bool JobPaused { get; private set; }

        /// <summary>Every job command received, in order ("Start", "Pause", "Cancel").</summary>
        public List<string> JobCommands { get; } = new List<string>();

        public bool DataPrepareActive { get; set; }
        public bool MainFrameModal { get; private set; }
        public bool PendingListUpdatesEnabled { get; private set; } = true;
        public int LastJobProgressPercent { get; private set; } = -1;
        public string LastRemainingTime { get; private set; }
        public ITestSelfCalibrationSensorCB SensorTestCB { get; private set; }

        /// <summary>
        /// A job was loaded: start (and pause) become allowed, as the host reports it.
        /// </summary>
        public void LoadJob(string u_strJobName)
        {
            JobName = u_strJobName;
            JobStatusVM?.UpdateStartAllowed(true, true);
        }

        /// <summary>The device finished the running job.</summary>
        public void FinishJob()
        {
            if (!JobActive)
                return;
            JobActive = false;
            JobPaused = false;
            JobStatusVM?.UpdateJobActive(false, JobName);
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
            JobActive = true;
            JobStatusVM?.UpdateJobActive(true, JobName);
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
            JobStatusVM?.UpdateJobAborting(true, JobName);
            JobActive = false;
            JobPaused = false;
            JobStatusVM?.UpdateJobActive(false, JobName);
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
        }

        public void UpdateCurrentJobProgress(int u_inProgressPercent, string u_bstrRemainingTime)
        {
            LastJobProgressPercent = u_inProgressPercent;
            LastRemainingTime = u_bstrRemainingTime;
        }
        #endregion
    }
}
