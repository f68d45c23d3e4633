using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using CAMHost;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF.TemplateInfo;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.WPFControlLib;
using Xunit;
using WpfRuntimeFact = Zaldavex.Tests.OutputWPF.ArrangerVMTests.WpfRuntimeFactAttribute;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// The Open page, the object data page and the job wizard's layout step, from the
    /// view models to the CAMHost stand-in.
    /// </summary>
    public class ArrangerPagesTests
    {
        private static void SetField(object u_Obj, string u_strName, object u_Value)
        {
            u_Obj.GetType().GetField(u_strName, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(u_Obj, u_Value);
        }

        // Open page (Job > Open): Load hands the page's load parameters (chosen file, rotation)
        // to the arranger's load; the host opens the file as an object and it is listed.
        [WpfRuntimeFact]
        public void OpenPageLoad_OpensChosenFileAsObject()
        {
            HostOutputModule module;
            ArrangerVM arrangerVM = ArrangerVMTests.CreateEndlessArranger(out module);
            string strFile = Path.Combine(Path.GetTempPath(), "zaldavex_open.tif");
            LoadFileParams loadParams = new LoadFileParams();
            loadParams.SelectedFiles = strFile;
            loadParams.Rotate = _ERotateMode.RotateMode_CW;

            arrangerVM.LoadFileCommand.Execute(loadParams);

            HostArrangerObject obj = Assert.Single(module.Arranger.Objects);
            Assert.Equal(strFile, obj.FileName);
            Assert.Equal(_ERotateMode.RotateMode_CW, obj.Rotate);
            Assert.Equal(strFile, Assert.Single(arrangerVM.EngrObjList).ObjectFileNameAndPath);
        }

        // Object data page: a text object's text and flip and a marking's inlay text are the
        // host's: what the user types reaches the arranger, and after reselecting the page shows
        // what the arranger holds.
        [WpfRuntimeFact]
        public void ObjectDataPage_TextFlipAndInlayTextAreTheHosts()
        {
            HostOutputModule module;
            ArrangerVM arrangerVM = ArrangerVMTests.CreateEndlessArranger(out module);
            arrangerVM.AddObjectCommand.Execute(EAddObjectType.AddObjectType_Text);
            arrangerVM.AddObjectCommand.Execute(EAddObjectType.AddObjectType_Mark);

            arrangerVM.CurSelObjListIdx = 0;
            arrangerVM.TextObj_Text = "Order 4711";
            arrangerVM.TextObj_Flip = true;
            arrangerVM.CurSelObjListIdx = 1;
            arrangerVM.MarkingObj_InlayText = "C1";

            Assert.Equal("Order 4711", module.Arranger.Objects[0].TextParams.bstrText);
            Assert.Equal(_EFlipMode.FlipMode_X, module.Arranger.Objects[0].FlipMode);
            Assert.Equal("C1", module.Arranger.Objects[1].Marking.bstrInlayText);

            module.Arranger.Objects[0].TextParams.bstrText = "Order 4712";
            arrangerVM.CurSelObjListIdx = 0;
            Assert.Equal("Order 4712", arrangerVM.TextObj_Text);
            Assert.True(arrangerVM.TextObj_Flip);
            arrangerVM.CurSelObjListIdx = 1;
            Assert.Equal("C1", arrangerVM.MarkingObj_InlayText);
        }

        // Job wizard, layout step: a job created with left-sided positioning starts at the
        // Start X the user entered, not at the left screen offset.
        [Fact]
        public void JobWizard_LeftSidedJobStartsAtEnteredX()
        {
            HostArranger arranger = new HostArranger();
            arranger.AddObject(_EEngravableObjectType.EngravableObjectType_Text, string.Empty, 10.0, 0.0, 50.0, 20.0, -1);
            string strTemplate = Path.Combine(Path.GetTempPath(), "zaldavex_layout_template.json");
            arranger.WriteJob(strTemplate);

            // The printing form page needs the native calibrator: it is made without it and given
            // the data set it holds.
            JobWizardVM wizard;
            JobLayoutPageVM layoutPage = JobWizardTests.CreateLayoutPage(out wizard);
            PrintingFormPageVM printingForm = (PrintingFormPageVM)RuntimeHelpers.GetUninitializedObject(typeof(PrintingFormPageVM));
            System.GC.SuppressFinalize(printingForm);
            SetField(printingForm, "m_SelectedDataSet", new PrintingFormPageVM.DataSetCollection { Customer = "default", Calibration = "standard" });
            SetField(wizard, "m_PrintingFormVM", printingForm);
            JobTemplateInfo template = (JobTemplateInfo)RuntimeHelpers.GetUninitializedObject(typeof(JobTemplateInfo));
            SetField(template, "m_strTemplateFileName", strTemplate);
            SetField(layoutPage, "m_SelectedTemplate", template);
            SelectJobFilesPageVM filesPage = new SelectJobFilesPageVM(wizard, _EGUIMode.GUIMode_professionalWPF, true, false);
            filesPage.TemplateFileList.Add(new SelectedFileTemplateInfo(filesPage, 0, new SingleArrangerInfo()));
            SetField(wizard, "m_SelectJobFilesPageVM", filesPage);
            SetField(wizard, "m_SpecialsPageVM", new JobSpecialsPageVM(wizard, _EGUIMode.GUIMode_professionalWPF, true, false, true, false));

            layoutPage.SelectedJobPositioning = (int)_EJobPositioning.JobPositioning_LeftSidedStartX_And_Width;
            layoutPage.JobStartXMM = 200.0;
            wizard.CreateJobFromTemplateAndOpen(arranger, null, null);

            Assert.Equal(200.0, Assert.Single(arranger.Objects).Output.dbStartX);
        }
    }
}
