using CAMInterOpLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// Job state published on the IoT broker (Current_Job/Status).
    /// </summary>
    public enum EJobStatus
    {
        IDLE,
        RUNNING
    }

    /// <summary>
    /// Snapshot of the current job for the MQTT publisher; a struct, so a copy taken under the
    /// lock stays unchanged while it is published.
    /// </summary>
    public struct SMQTTJobData
    {
        public EJobStatus eJobStatus;
        public string strJobName;
        public uint uiProgressPercent;
        public _EJobTerminationResult? eJobTerminationResult;
        public _SimpleMQTT_I40_Data? structI40Data;
        public bool boI40Update;
    }

    /// <summary>
    /// The current job as written to the broker in JSON form.
    /// </summary>
    public class JSONCurrentJob
    {
        public string JobName { get; set; }
        public string Status { get; set; }
        public string Result { get; set; }
        public uint Progress_Percent { get; set; }
        public _SimpleMQTT_I40_Data? structI40Data { get; set; }
    }
}
