using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
    public class JobWizardTests
    {
        /// <summary>
        /// A job wizard with a screen of the given geometry and its layout page. The wizard's
        /// constructor builds the printing form page, which needs the native calibrator; the
        /// wizard is therefore made without it and given the values its constructor stores.
        /// </summary>
        internal static JobLayoutPageVM CreateLayoutPage(out JobWizardVM u_Wizard)
        {
            JobWizardVM wizard = (JobWizardVM)RuntimeHelpers.GetUninitializedObject(typeof(JobWizardVM));
            GC.SuppressFinalize(wizard);
            SetField(wizard, "m_dbScreenLengthMM", 1000.0);
            SetField(wizard, "m_dbLeftScreenOffsetMM", 50.0);
            SetField(wizard, "m_dbRightScreenOffsetMM", 30.0);
            SetField(wizard, "m_dbCircumferenceMM", 600.0);
            JobLayoutPageVM page = new JobLayoutPageVM(wizard, _EGUIMode.GUIMode_smart, true, false);
            SetField(wizard, "m_LayoutPageVM", page);
            SetField(wizard, "m_pages", new ReadOnlyCollection<JobWizardPageBaseVM>(new List<JobWizardPageBaseVM> { page }));
            u_Wizard = wizard;
            return page;
        }

        private static void SetField(object u_Obj, string u_strName, object u_Value)
        {
            typeof(JobWizardVM).GetField(u_strName, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(u_Obj, u_Value);
        }

        // The wizard's layout page computes the job's size from the screen: the job fills the
        // screen between the two offsets, and a new screen length from the wizard is cut to it.
        [Fact]
        public void LayoutPage_JobWidthFollowsScreenLengthWithinOffsets()
        {
            JobWizardVM wizard;
            JobLayoutPageVM page = CreateLayoutPage(out wizard);

            page.JobWidthMM = wizard.ScreenLengthMM;
            Assert.Equal(920.0, page.JobWidthMM);
            Assert.Equal(50.0, page.JobStartXMM);
            Assert.Equal(600.0, page.JobHeightMM);

            wizard.ScreenLengthMM = 800.0;
            Assert.Equal(720.0, page.JobWidthMM);
        }

        // Rule: with a job start of its own the job ends before the right offset, and the start
        // never lies left of the left offset.
        [Fact]
        public void LayoutPage_OwnStartCutsWidthAndIsKeptRightOfLeftOffset()
        {
            JobWizardVM wizard;
            JobLayoutPageVM page = CreateLayoutPage(out wizard);
            page.JobWidthMM = 1000.0;

            page.SelectedJobPositioning = (int)_EJobPositioning.JobPositioning_LeftSidedStartX_And_Width;
            page.JobStartXMM = 200.0;
            Assert.Equal(770.0, page.JobWidthMM);

            page.JobStartXMM = 10.0;
            Assert.Equal(50.0, page.JobStartXMM);
            page.JobWidthMM = 2000.0;
            Assert.Equal(920.0, page.JobWidthMM);
        }
    }
}
