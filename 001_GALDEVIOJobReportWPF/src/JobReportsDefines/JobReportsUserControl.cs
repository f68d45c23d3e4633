namespace GALDEVIO.JobReportWPF.JobReportsDefines
{
    /// <summary>
    /// Job status codes (jobs.job_status_enum) the statistics queries treat specially.
    /// </summary>
    public static class JobReportsUserControl
    {
        public enum ECommonJobStatus : int
        {
            /// <summary>Measurement cancelled by the user (ConvertDB maps "measure cancelled" to 2).</summary>
            MeasureJobCanceled = 2,
            /// <summary>Job error (GetJobDataFromDB sets jobs with error text 2 to 3).</summary>
            JobError = 3,
        }
    }
}
