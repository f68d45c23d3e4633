using GALDEVIO.ModernUI.Presentation;
using Xunit;

namespace Zaldavex.Tests.ModernUI
{
    public class ESubPageTests
    {
        // Guards the OutputWPF menu build (OutputWPFDlg.UpdateVisibleMenuLinks): it keeps one flag
        // per menu page in a bool[30] indexed by (int)Link.SubPage, so every page its rules name and
        // the Arranger pages it returns to must lie below 30.
        [Fact]
        public void MenuPagesIndexTheVisibilityFlags()
        {
            ESubPage[] aeMenuPages =
            {
                ESubPage.ESubPage_Job, ESubPage.ESubPage_Folder, ESubPage.ESubPage_Archive, ESubPage.ESubPage_Pending,
                ESubPage.ESubPage_SaveJob, ESubPage.ESubPage_EditJob, ESubPage.ESubPage_AnalyzePDF, ESubPage.ESubPage_LoadPrintformFromPC,
                ESubPage.ESubPage_AxisZ, ESubPage.ESubPage_AxisZAdvanced, ESubPage.ESubPage_ImageCut, ESubPage.ESubPage_UVLampTest,
                ESubPage.ESubPage_FocusWizard, ESubPage.ESubPage_ClampingForceTest, ESubPage.ESubPage_StartMessage,
                ESubPage.ESubPage_SettingsDevice, ESubPage.ESubPage_SettingsUnit, ESubPage.ESubPage_SettingsIRDryingCalibration,
                ESubPage.ESubPage_SettingsUserDefinedSettings, ESubPage.ESubPage_SettingsDeviceGraph, ESubPage.ESubPage_SettingsAppearance,
                ESubPage.ESubPage_Analyze, ESubPage.ESubPage_Analyze3D, ESubPage.ESubPage_SettingsBowAdmission, ESubPage.ESubPage_SettingsTestPrint,
                ESubPage.eDefaultSubPage, ESubPage.eArrangerPage
            };
            bool[] Visible = new bool[30];

            foreach (ESubPage eSubPage in aeMenuPages)
            {
                Assert.False(Visible[(int)eSubPage], eSubPage + " shares its flag");
                Visible[(int)eSubPage] = true;
            }
        }
    }
}
