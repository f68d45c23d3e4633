using System;
using System.Linq;
using CAMInterOpLib;
using GALDEVIO.JobReportWPF.JobReportsDefines;
using GALDEVIO.JobReportWPF.ViewModel;
using Xunit;

namespace Zaldavex.Tests.JobReportWPF
{
    /// <summary>
    /// The job report through JobReportVM on the test database (built as in JobReportsDbAccessorTests).
    /// The main window's start opens the database through the host registry (COM); the view model gets the
    /// accessor on the test file instead, as the start leaves it.
    /// </summary>
    public class JobReportVMTests : IDisposable
    {
        public sealed class WpfRuntimeFactAttribute : FactAttribute
        {
            public WpfRuntimeFactAttribute()
            {
                if (Type.GetType("System.Windows.Media.SolidColorBrush, PresentationCore") == null)
                {
                    Skip = "The measurement's graph lines need WPF's run time (PresentationCore), which this machine has not";
                }
            }
        }

        private readonly JobReportsDbAccessorTests m_Db = new JobReportsDbAccessorTests();

        private JobReportVM NewVM()
        {
            JobReportVM vm = new JobReportVM();
            vm.m_DbAccessor = m_Db.CreateJobDb();
            vm.m_boDBPathOK = true;
            return vm;
        }

        public void Dispose()
        {
            m_Db.Dispose();
        }

        // Printform measurement details tab: selecting a measurement job loads its values and one
        // graph line per measured row (JobPrintformMeasureDetailsPage shows them).
        [WpfRuntimeFact]
        public void SelectMeasurementJob_LoadsItsValuesAndRowGraphs()
        {
            JobReportVM vm = NewVM();
            m_Db.Execute("INSERT INTO jobs (job_id, job_name, engrave_time_start, job_status_enum, job_type) VALUES (4, 'Measure D', '2026-03-05 08:00:00', 1, 1);" +
                         "INSERT INTO printform_measure_params (job_id, tolerance, sensor_resolution, ref_pulse_desired_circum, min_value, max_value) VALUES (4, 0.02, 10000, 100000, 99970, 100040);" +
                         "INSERT INTO printform_measure_params_data (job_id, x_pos, row_measure_data) VALUES (4, 12.5, '100000,100040,99970,'), (4, 30, '100010,99990,');");

            vm.SelectedJob = new CJobReportJobData { JobId = 4, JobType = _EPrintformMeasurementMode.PrintformMeasurementMode_Auto };

            CJobReportPrintformMeasureData measure = vm.SelectedJobPrintformMeasureData;
            Assert.Equal(0.02, measure.Tolerance, 3);
            Assert.Equal("4", measure.MaxValueForDescription);
            Assert.Equal(2, measure.PrintformMeasureGraph.Count);
            Assert.Equal(new[] { 100.0, 60.0, 130.0 }, measure.PrintformMeasureGraph[0].Data);
        }

        // Search filter box: the typed text (handed over on leaving the box or Return) lists only
        // the jobs it names; X empties it and every job is listed again. Needs the text manager as the accessor's search test.
        [JobReportsDbAccessorTests.TextManagerFact]
        public void SearchFilter_ListsTheJobsOfTheTypedText()
        {
            JobReportVM vm = NewVM();
            vm.DateSearchFrom = new DateTime(2026, 3, 1);
            vm.DateSearchTo = new DateTime(2026, 3, 31);

            vm.SearchFilter = "Logo";
            Assert.Equal(new[] { 1 }, vm.JobDataList.Select(j => j.JobId));

            vm.SearchFilter = "";
            Assert.Equal(new[] { 1, 2, 3 }, vm.JobDataList.Select(j => j.JobId));
        }
    }
}
