using System;
using System.Globalization;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF.View;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// The filters of the pending job list (EJB list settings of the registry plus the text and
    /// date filter of the page).
    /// </summary>
    public class PendingJobFilter
    {
        public bool FilterDone { get; set; }
        public bool FilterOtherMachines { get; set; }
        public bool FilterForeignUsers { get; set; }
        public bool FilterByDate { get; set; }
        public string ClientAddr { get; set; }
        public string UserFilter { get; set; }
        public string MachineFilter { get; set; }
        public bool SortDESC { get; set; }
        public int Filters { get; set; }
        public string FilterText { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }

        /// <summary>
        /// True if the job stays in the list. u_strJobDevice is the name of the device the job is
        /// assigned to ("" if none).
        /// </summary>
        public bool Accepts(PendingJobStruct u_Job, string u_strJobDevice)
        {
            if (u_Job == null)
            {
                return false;
            }
            if (FilterDone && u_Job.State == _EPendingJobState.JobState_Done)
            {
                return false;
            }
            // Jobs of no device are kept; only jobs assigned to another machine are hidden.
            if (FilterOtherMachines && !string.IsNullOrEmpty(MachineFilter) && !string.IsNullOrEmpty(u_strJobDevice)
                && !string.Equals(u_strJobDevice, MachineFilter, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            if (FilterForeignUsers)
            {
                string strUser = string.IsNullOrEmpty(UserFilter) ? Environment.UserName : UserFilter;
                if (!string.Equals(u_Job.Creator ?? "", strUser, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            // A date picked on the page filters as the stored date filter does.
            if (FilterByDate || DateFrom.HasValue || DateTo.HasValue)
            {
                DateTime dtCreated;
                if (!DateTime.TryParse(u_Job.Created, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtCreated))
                {
                    return false;
                }
                if ((DateFrom.HasValue && dtCreated.Date < DateFrom.Value.Date) || (DateTo.HasValue && dtCreated.Date > DateTo.Value.Date))
                {
                    return false;
                }
            }
            if (!string.IsNullOrEmpty(FilterText))
            {
                string strName = System.IO.Path.GetFileNameWithoutExtension(u_Job.RelativePath ?? "");
                if (strName.IndexOf(FilterText, StringComparison.OrdinalIgnoreCase) < 0
                    && (u_Job.OrderNumber ?? "").IndexOf(FilterText, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
