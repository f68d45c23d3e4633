namespace GALDEVIO.ModernUI.Presentation
{
    /// <summary>
    /// The pages behind the menu, title and tab links. OutputWPFDlg keeps one visibility flag per
    /// menu page in a bool[30] indexed by this value, so every page that may stand in its menu
    /// comes first and stays below 30.
    /// </summary>
    public enum ESubPage
    {
        // OutputWPF menu pages (0..29)
        ESubPage_Job,
        ESubPage_Folder,
        ESubPage_Archive,
        ESubPage_Pending,
        ESubPage_SaveJob,
        ESubPage_EditJob,
        ESubPage_AnalyzePDF,
        ESubPage_LoadPrintformFromPC,
        ESubPage_AxisZ,
        ESubPage_AxisZAdvanced,
        ESubPage_ImageCut,
        ESubPage_UVLampTest,
        ESubPage_FocusWizard,
        ESubPage_ClampingForceTest,
        ESubPage_StartMessage,
        ESubPage_SettingsDevice,
        ESubPage_SettingsUnit,
        ESubPage_SettingsIRDryingCalibration,
        ESubPage_SettingsUserDefinedSettings,
        ESubPage_SettingsDeviceGraph,
        ESubPage_SettingsAppearance,
        ESubPage_Analyze,
        ESubPage_Analyze3D,
        ESubPage_SettingsBowAdmission,
        ESubPage_SettingsTestPrint,
        SubPage_ArrangerToolbox,
        SubPage_ItemDetails,
        SubPage_Areas_JobEditor,
        SubPage_Areas_Lasing,
        ShowModeSmartIPM1,

        // Pages outside the OutputWPF menu (title links, tabs, other windows)
        JobEditorAlignMode,
        ESubPage_PolicyMessage,
        JobReports_ObjectSummary,
        JobReports_ObjectDetails_Left,
        SubPage_Parameter_BaseProperties,
        SubPage_Parameter_VectorProperties,
        SubPage_Parameter_RasterizeProperties,
        SubPage_Parameter_Text,
        SubPage_Parameter_Text_Multi,
        SubPage_Production,
        SubPage_RasterRelief2D3D,
        SubPage_InlayObject,
        SubPage_OrderData,
        DetailsOutput_SourceImage,
        DetailsOutput_HeightmapImage,
        DetailsOutput_PrinterData,
        DetailsOutput_Halftoning,
        DetailsOutput_Raster,
        PageDevice,
        PageCooling,
        PagePulseOverlap,
        PageLaserSimmer,
        PageLaserOutputSettings,
        PageAOMUMD40,
        PageAirNitro,
        PageSelfCalibration,
        PageChannelSettings,
        PageSkipAndMillSettings,
        PageServiceInformationsSettings,
        RasterParams,
        CalibrationOutputParams,

        /// <summary>The Arranger pages OutputWPF returns to after opening a job.</summary>
        eArrangerPage = SubPage_ItemDetails,
        eDefaultSubPage = SubPage_ArrangerToolbox
    }
}
