using System;
using CAMInterOpLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Data of one job of the spooler's pending list (one row of the jobs table of PendingJobs.db);
    /// PendingJobsViewRecord shows it in the list.
    /// </summary>
    public class PendingJobStruct
    {
        protected int m_inDevID = -1;
        protected _EPendingJobState m_eStatus = _EPendingJobState.JobState_NotReady;
        protected int m_inCopies = 1;
        protected int m_inPriority;
        protected string m_strOrderNumber;

        /// <summary>
        /// A job the spooler has just listed: only its path relative to the engraving job
        /// directory is known until its row is read.
        /// </summary>
        public PendingJobStruct(string u_strRelativePath)
        {
            RelativePath = u_strRelativePath;
            Path = u_strRelativePath;
            DevIDLoaded = -1;
        }

        public PendingJobStruct(ref PendingJobStruct u_Other)
        {
            RelativePath = u_Other.RelativePath;
            Path = u_Other.Path;
            JobFileMissing = u_Other.JobFileMissing;
            DevIDLoaded = u_Other.DevIDLoaded;
            AbortedJob = u_Other.AbortedJob;
            ArchivedJob = u_Other.ArchivedJob;
            DoneMissing = u_Other.DoneMissing;
            HasDoneJobs = u_Other.HasDoneJobs;
            I40ParameterValid = u_Other.I40ParameterValid;
            Created = u_Other.Created;
            Creator = u_Other.Creator;
            EstimatedTime = u_Other.EstimatedTime;
            RemainingTime = u_Other.RemainingTime;
            Progress = u_Other.Progress;
            m_inDevID = u_Other.m_inDevID;
            m_eStatus = u_Other.m_eStatus;
            m_inCopies = u_Other.m_inCopies;
            m_inPriority = u_Other.m_inPriority;
            m_strOrderNumber = u_Other.m_strOrderNumber;
        }

        /// <summary>Path relative to the engraving job directory (the key of the jobs table).</summary>
        public string RelativePath { get; set; }
        /// <summary>Absolute path of the job file (in the archive for archived jobs).</summary>
        public string Path { get; set; }
        public bool JobFileMissing { get; set; }
        /// <summary>Device the job is loaded on, -1 if none.</summary>
        public int DevIDLoaded { get; set; }
        public bool AbortedJob { get; set; }
        public bool ArchivedJob { get; set; }
        public bool DoneMissing { get; set; }
        public bool HasDoneJobs { get; set; }
        public bool I40ParameterValid { get; set; }
        public string Created { get; set; }
        public string Creator { get; set; }
        public string EstimatedTime { get; set; }
        public string RemainingTime { get; set; }
        public int Progress { get; set; }

        public int DevID { get { return m_inDevID; } }
        public _EPendingJobState State { get { return m_eStatus; } }
        public string OrderNumber { get { return m_strOrderNumber; } }

        /// <summary>
        /// Takes the data of a row read from the spooler's database.
        /// </summary>
        public void AssignFrom(ref _SimplePendingJobInfoStruct u_Info)
        {
            Path = u_Info.bstrJobFileName;
            ArchivedJob = Convert.ToBoolean(u_Info.boArchivedJob);
            m_eStatus = u_Info.eState;
            Progress = u_Info.inProgress;
            m_inDevID = u_Info.inDevId;
            DevIDLoaded = u_Info.inDevIdLoaded;
            m_inCopies = u_Info.inCopies;
            Creator = u_Info.bstrCreator;
            Created = u_Info.bstrTime;
            RemainingTime = u_Info.bstrRemaining;
            EstimatedTime = u_Info.bstrEstimated;
            m_strOrderNumber = u_Info.bstrOrderNumber;
            I40ParameterValid = Convert.ToBoolean(u_Info.boValidI40Parameters);
            JobFileMissing = !Convert.ToBoolean(u_Info.boJobExists);
            AbortedJob = Convert.ToBoolean(u_Info.boAbortedJob);
            HasDoneJobs = Convert.ToBoolean(u_Info.boHasDoneJobs);
            DoneMissing = Convert.ToBoolean(u_Info.boDoneMissing);
            m_inPriority = u_Info.inPriority;
        }

        /// <summary>
        /// Fills the struct the spooler saves (IJobSpooler.SavePendingJob).
        /// </summary>
        public void AssignTo(ref _SimplePendingJobInfoStruct u_Info)
        {
            u_Info.bstrJobFileName = Path;
            u_Info.boArchivedJob = Convert.ToSByte(ArchivedJob);
            u_Info.eState = m_eStatus;
            u_Info.inProgress = Progress;
            u_Info.inDevId = m_inDevID;
            u_Info.inDevIdLoaded = DevIDLoaded;
            u_Info.inCopies = m_inCopies;
            u_Info.bstrCreator = Creator;
            u_Info.bstrTime = Created;
            u_Info.bstrRemaining = RemainingTime;
            u_Info.bstrEstimated = EstimatedTime;
            u_Info.bstrOrderNumber = m_strOrderNumber;
            u_Info.boValidI40Parameters = Convert.ToSByte(I40ParameterValid);
            u_Info.boJobExists = Convert.ToSByte(!JobFileMissing);
            u_Info.boAbortedJob = Convert.ToSByte(AbortedJob);
            u_Info.boHasDoneJobs = Convert.ToSByte(HasDoneJobs);
            u_Info.boDoneMissing = Convert.ToSByte(DoneMissing);
            u_Info.inPriority = m_inPriority;
        }
    }
}
