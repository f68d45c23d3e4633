using System.IO;
using System.Linq;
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
    /// Arranger actions that end in an edit of the job: moving it, saving it as a smart template and
    /// replacing it by a wizard job, from ArrangerVM to the CAMHost stand-in.
    /// </summary>
    public class ArrangerEditsTests
    {
        /// <summary>
        /// The extensions of the Save page's file types: the host's job save filter as SavePage reads
        /// it, split as FileSelectionControl.SetFilters does; the index is SavePage's filter index.
        /// </summary>
        private static string[][] SaveFileTypes(HostOutputModule u_Module)
        {
            string strFilter;
            _EPDFLicenseMode ePDFLicenseMode;
            u_Module.GetFileSelectFilter(_EFileSelectFilter.FileSelectFilter_OnlyJobSave, out strFilter, out ePDFLicenseMode);
            return strFilter.Split('#').Select(FileSelectionHelpers.GetFilterExtensions).ToArray();
        }

        // Move job vertically (canvas and pie menus): the distance entered in MoveAllVertDlg
        // goes to MoveAllTo as the job does it, and the host's object moves by it.
        [WpfRuntimeFact]
        public void MoveJobVertically_MovesByEnteredDistance()
        {
            HostOutputModule module;
            ArrangerVM arrangerVM = ArrangerVMTests.CreateEndlessArranger(out module);
            arrangerVM.AddObjectCommand.Execute(EAddObjectType.AddObjectType_Text);
            double dbStartY = module.Arranger.Objects[0].Output.dbStartY;

            MethodInfo moveAllTo = typeof(ArrangerVM).GetMethod("MoveAllTo", BindingFlags.NonPublic | BindingFlags.Instance);
            moveAllTo.Invoke(arrangerVM, new object[] { EMoveAllTo.MoveAllTo_Down, 30.0, 0.0 });

            Assert.Equal(dbStartY + 30.0, module.Arranger.Objects[0].Output.dbStartY);
        }

        // Save as smart template (Save page): the description is handed to the arranger before
        // the job is saved, as SavePage does, under the smart template file type the host offers
        // (filter index 3); the wizard lists the file among its templates (JobLayoutPageVM: *.job)
        // and reads it as the template's description.
        [WpfRuntimeFact]
        public void SaveSmartTemplate_DescriptionShownInWizard()
        {
            HostOutputModule module;
            ArrangerVM arrangerVM = ArrangerVMTests.CreateEndlessArranger(out module);
            string strJobDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "zaldavex_smart_templates")).FullName;
            string strTemplate = Path.Combine(strJobDir, "Label" + SaveFileTypes(module)[3][0]);

            arrangerVM.ArrangerItf.SetJobRemarks("Label 40 x 20");
            arrangerVM.SaveJob(strTemplate, false, false, _EEngravingJobSaveMode.JobSaveMode_SmartTemplate, true, null);

            Assert.Contains(strTemplate, Directory.GetFiles(strJobDir, "*.job"));
            JobTemplateInfo template = (JobTemplateInfo)RuntimeHelpers.GetUninitializedObject(typeof(JobTemplateInfo));
            Assert.True(template.ReadInfosFromArranger(strTemplate, module.Arranger));
            Assert.Equal("Label 40 x 20", template.TemplateDescription);
        }

        // New job with the wizard, a second time: each visit of CreateWizardPage reads the object
        // count and opens the wizard, so the second wizard job replaces the first one's text object
        // by the template's marking; the list holds only that marking, with its own data.
        [WpfRuntimeFact]
        public void WizardJobOverOpenJob_ListsOnlyItsObjects()
        {
            HostOutputModule module;
            ArrangerVM arrangerVM = ArrangerVMTests.CreateEndlessArranger(out module);

            RunWizardJob(arrangerVM, module, _EEngravableObjectType.EngravableObjectType_Text, 50.0);
            RunWizardJob(arrangerVM, module, _EEngravableObjectType.EngravableObjectType_Mark, 80.0);

            EngravableObjectViewRecord record = Assert.Single(arrangerVM.EngrObjList);
            Assert.True(record.IsMarkingObject);
            Assert.Equal(80.0, record.Width);
        }

        /// <summary>
        /// A wizard job as CreateWizardPage runs it when shown: the object count and OpenJobWizard
        /// before the wizard, the arranger's job from a template of one object, OpenJobWizardFinished.
        /// </summary>
        private static void RunWizardJob(ArrangerVM u_ArrangerVM, HostOutputModule u_Module, _EEngravableObjectType u_eType, double u_dbWidth)
        {
            uint uiNrObjectsBefore;
            u_Module.Arranger.GetNrOfObjects(out uiNrObjectsBefore);
            u_ArrangerVM.OpenJobWizard();
            HostArranger templateArranger = new HostArranger();
            templateArranger.AddObject(u_eType, string.Empty, 0.0, 0.0, u_dbWidth, 30.0, -1);
            string strTemplate = Path.Combine(Path.GetTempPath(), "zaldavex_wizard_template.json");
            templateArranger.WriteJob(strTemplate);
            sbyte boAborted;
            u_Module.Arranger.CreateJobFromTemplateAndOpen(strTemplate, null, null, null, 1, out boAborted);
            u_ArrangerVM.OpenJobWizardFinished(u_ArrangerVM.Circumference, u_ArrangerVM.Length, uiNrObjectsBefore, false);
        }
    }
}
