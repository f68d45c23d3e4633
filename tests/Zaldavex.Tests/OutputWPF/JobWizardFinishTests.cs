using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.TemplateInfo;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
    public class JobWizardFinishTests
    {
        private static void SetField(object u_Obj, string u_strName, object u_Value)
        {
            typeof(JobWizardVM).GetField(u_strName, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(u_Obj, u_Value);
        }

        /// <summary>
        /// A job wizard on the host stand-in with its files page and its last page (the specials).
        /// The wizard's constructor builds the printing form page, which needs the native
        /// calibrator; the wizard is therefore made without it and given what its constructor sets:
        /// the output module, the pages and the Next command.
        /// </summary>
        private static JobWizardVM CreateWizard(out SelectJobFilesPageVM u_FilesPage)
        {
            JobWizardVM wizard = (JobWizardVM)RuntimeHelpers.GetUninitializedObject(typeof(JobWizardVM));
            GC.SuppressFinalize(wizard);
            SetField(wizard, "m_pOutputModule", new CAMHost.HostOutputModule());
            u_FilesPage = new SelectJobFilesPageVM(wizard, _EGUIMode.GUIMode_professionalWPF, true, false);
            JobSpecialsPageVM specialsPage = new JobSpecialsPageVM(wizard, _EGUIMode.GUIMode_professionalWPF, true, false, true, false);
            SetField(wizard, "m_pages", new ReadOnlyCollection<JobWizardPageBaseVM>(new List<JobWizardPageBaseVM> { u_FilesPage, specialsPage }));
            MethodInfo moveNext = typeof(JobWizardVM).GetMethod("MoveToNextPage", BindingFlags.NonPublic | BindingFlags.Instance);
            PropertyInfo canMoveNext = typeof(JobWizardVM).GetProperty("CanMoveToNextPage", BindingFlags.NonPublic | BindingFlags.Instance);
            SetField(wizard, "m_moveNextCommand", new RelayCommand(() => moveNext.Invoke(wizard, null), () => (bool)canMoveNext.GetValue(wizard)));
            wizard.MoveToPage(0);
            return wizard;
        }

        // Finishing the new-job wizard (CreateWizardPage creates the job on the close request):
        // Next waits for the file of each file object, then the last page's Next ends the wizard
        // with a result once; a second click creates no second job.
        [Fact]
        public void Wizard_NextNeedsFiles_LastPageFinishesOnce()
        {
            SelectJobFilesPageVM filesPage;
            JobWizardVM wizard = CreateWizard(out filesPage);
            int inCloseRequests = 0;
            wizard.RequestClose += (s, e) => inCloseRequests++;

            SelectedFileTemplateInfo fileObject = new SelectedFileTemplateInfo(filesPage, 0, new SingleArrangerInfo());
            filesPage.TemplateFileList.Add(fileObject);
            Assert.False(wizard.MoveNextCommand.CanExecute(null));
            wizard.MoveNextCommand.Execute(null);
            Assert.Same(filesPage, wizard.CurrentPage);

            fileObject.FileName = "layer.pdf";
            wizard.MoveNextCommand.Execute(null);
            Assert.True(wizard.IsOnLastPage);
            Assert.Equal(0, inCloseRequests);

            wizard.MoveNextCommand.Execute(null);
            Assert.True(wizard.GetResult());
            Assert.Equal(1, inCloseRequests);
            Assert.False(wizard.MoveNextCommand.CanExecute(null));
            wizard.MoveNextCommand.Execute(null);
            Assert.Equal(1, inCloseRequests);
        }
    }
}
