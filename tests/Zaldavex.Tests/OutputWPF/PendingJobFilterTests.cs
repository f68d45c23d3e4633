using System;
using System.Collections.Generic;
using System.Linq;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF.View;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
    public class PendingJobFilterTests
    {
        /// <summary>
        /// A job of the spooler's list with the data its row carries (JobSpoolingView.UpdateJobData
        /// hands it on in the same struct).
        /// </summary>
        private static PendingJobStruct Job(string u_strPath, _EPendingJobState u_eState, string u_strCreator, string u_strCreated, string u_strOrder)
        {
            PendingJobStruct job = new PendingJobStruct(u_strPath);
            _SimplePendingJobInfoStruct info = new _SimplePendingJobInfoStruct();
            info.bstrJobFileName = u_strPath;
            info.eState = u_eState;
            info.bstrCreator = u_strCreator;
            info.bstrTime = u_strCreated;
            info.bstrOrderNumber = u_strOrder;
            info.inDevIdLoaded = -1;
            job.AssignFrom(ref info);
            return job;
        }

        private static readonly List<PendingJobStruct> s_Jobs = new List<PendingJobStruct>
        {
            Job("a/alpha.ejb", _EPendingJobState.JobState_NotReady, "anna", "2026-12-01 08:00:00", "A-100"),
            Job("b/beta.ejb", _EPendingJobState.JobState_Done, "bert", "2026-12-03 08:00:00", "B-200"),
            Job("c/gamma.ejb", _EPendingJobState.JobState_ReadyForOutput, "anna", "2026-12-02 08:00:00", "C-300"),
        };

        private static IEnumerable<string> Shown(PendingJobFilter u_Filter, string u_strDevice = "")
        {
            return s_Jobs.Where(j => u_Filter.Accepts(j, u_strDevice)).Select(j => j.RelativePath);
        }

        // The filter bar of the pending list (JobSpoolingVM applies PendingJobFilter to the
        // list's rows): done jobs, other users' jobs and jobs not matching the text are hidden.
        [Fact]
        public void Filter_HidesDoneForeignAndNonMatchingJobs()
        {
            Assert.Equal(new[] { "a/alpha.ejb", "c/gamma.ejb" }, Shown(new PendingJobFilter { FilterDone = true }));
            Assert.Equal(new[] { "c/gamma.ejb" }, Shown(new PendingJobFilter { FilterForeignUsers = true, UserFilter = "anna", FilterText = "C-3" }));
            Assert.Equal(new[] { "b/beta.ejb" }, Shown(new PendingJobFilter { FilterText = "BET" }));
        }

        // Rule: a date picked on the page filters by the creation day even when the stored date
        // filter is off; other machines' jobs are hidden, jobs of no device stay.
        [Fact]
        public void Filter_PickedDatesAndOtherMachines()
        {
            PendingJobFilter filter = new PendingJobFilter { DateFrom = new DateTime(2026, 12, 2), DateTo = new DateTime(2026, 12, 2) };
            Assert.Equal(new[] { "c/gamma.ejb" }, Shown(filter));

            filter = new PendingJobFilter { FilterOtherMachines = true, MachineFilter = "Laser 1" };
            Assert.Empty(Shown(filter, "Laser 2"));
            Assert.Equal(3, Shown(filter, "laser 1").Count());
            Assert.Equal(3, Shown(filter, "").Count());
        }
    }
}
