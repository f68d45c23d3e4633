namespace GALDEVIO.JobReportWPF.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GALDEVIO.JobReportWPF.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        internal static string EnumString_FileType_Inlayobject {
            get {
                return ResourceManager.GetString("EnumString_FileType_Inlayobject", resourceCulture);
            }
        }
        internal static string EnumString_FileType_Markingobject {
            get {
                return ResourceManager.GetString("EnumString_FileType_Markingobject", resourceCulture);
            }
        }
        internal static string EnumString_FileType_Textobject {
            get {
                return ResourceManager.GetString("EnumString_FileType_Textobject", resourceCulture);
            }
        }
        internal static string EnumString_FlipMode_None {
            get {
                return ResourceManager.GetString("EnumString_FlipMode_None", resourceCulture);
            }
        }
        internal static string EnumString_FlipMode_X {
            get {
                return ResourceManager.GetString("EnumString_FlipMode_X", resourceCulture);
            }
        }
        internal static string EnumString_FlipMode_Y {
            get {
                return ResourceManager.GetString("EnumString_FlipMode_Y", resourceCulture);
            }
        }
        internal static string EnumString_FlipMode_YX {
            get {
                return ResourceManager.GetString("EnumString_FlipMode_YX", resourceCulture);
            }
        }
        internal static string EnumString_FMDotDrop_Half {
            get {
                return ResourceManager.GetString("EnumString_FMDotDrop_Half", resourceCulture);
            }
        }
        internal static string EnumString_FMDotDrop_None {
            get {
                return ResourceManager.GetString("EnumString_FMDotDrop_None", resourceCulture);
            }
        }
        internal static string EnumString_FMDotShape_Box {
            get {
                return ResourceManager.GetString("EnumString_FMDotShape_Box", resourceCulture);
            }
        }
        internal static string EnumString_FMDotShape_Circle {
            get {
                return ResourceManager.GetString("EnumString_FMDotShape_Circle", resourceCulture);
            }
        }
        internal static string EnumString_InlayDisplayMode_MaskOut {
            get {
                return ResourceManager.GetString("EnumString_InlayDisplayMode_MaskOut", resourceCulture);
            }
        }
        internal static string EnumString_InlayDisplayMode_MaskOutNotAtFirst {
            get {
                return ResourceManager.GetString("EnumString_InlayDisplayMode_MaskOutNotAtFirst", resourceCulture);
            }
        }
        internal static string EnumString_InlayDisplayMode_Normal {
            get {
                return ResourceManager.GetString("EnumString_InlayDisplayMode_Normal", resourceCulture);
            }
        }
        internal static string EnumString_InlayPrintingMode_BelowSurface {
            get {
                return ResourceManager.GetString("EnumString_InlayPrintingMode_BelowSurface", resourceCulture);
            }
        }
        internal static string EnumString_InlayPrintingMode_Normal {
            get {
                return ResourceManager.GetString("EnumString_InlayPrintingMode_Normal", resourceCulture);
            }
        }
        internal static string EnumString_InlayType_BelowSurface {
            get {
                return ResourceManager.GetString("EnumString_InlayType_BelowSurface", resourceCulture);
            }
        }
        internal static string EnumString_InlayType_Limiter {
            get {
                return ResourceManager.GetString("EnumString_InlayType_Limiter", resourceCulture);
            }
        }
        internal static string EnumString_InlayType_Logo {
            get {
                return ResourceManager.GetString("EnumString_InlayType_Logo", resourceCulture);
            }
        }
        internal static string EnumString_InlayType_Text {
            get {
                return ResourceManager.GetString("EnumString_InlayType_Text", resourceCulture);
            }
        }
        internal static string EnumString_LenghtUnit_Inch {
            get {
                return ResourceManager.GetString("EnumString_LenghtUnit_Inch", resourceCulture);
            }
        }
        internal static string EnumString_LenghtUnit_Mm {
            get {
                return ResourceManager.GetString("EnumString_LenghtUnit_Mm", resourceCulture);
            }
        }
        internal static string EnumString_MarkingObjectMode_Binding {
            get {
                return ResourceManager.GetString("EnumString_MarkingObjectMode_Binding", resourceCulture);
            }
        }
        internal static string EnumString_MarkingObjectMode_Edit {
            get {
                return ResourceManager.GetString("EnumString_MarkingObjectMode_Edit", resourceCulture);
            }
        }
        internal static string EnumString_MaskExposeMode_ExposeOnly {
            get {
                return ResourceManager.GetString("EnumString_MaskExposeMode_ExposeOnly", resourceCulture);
            }
        }
        internal static string EnumString_MaskExposeMode_MaskExpose {
            get {
                return ResourceManager.GetString("EnumString_MaskExposeMode_MaskExpose", resourceCulture);
            }
        }
        internal static string EnumString_MaskExposeMode_MaskOnly {
            get {
                return ResourceManager.GetString("EnumString_MaskExposeMode_MaskOnly", resourceCulture);
            }
        }
        internal static string EnumString_MoveAfterOutput_Front {
            get {
                return ResourceManager.GetString("EnumString_MoveAfterOutput_Front", resourceCulture);
            }
        }
        internal static string EnumString_MoveAfterOutput_Home {
            get {
                return ResourceManager.GetString("EnumString_MoveAfterOutput_Home", resourceCulture);
            }
        }
        internal static string EnumString_MoveAfterOutput_Left {
            get {
                return ResourceManager.GetString("EnumString_MoveAfterOutput_Left", resourceCulture);
            }
        }
        internal static string EnumString_MoveAfterOutput_NoMovement {
            get {
                return ResourceManager.GetString("EnumString_MoveAfterOutput_NoMovement", resourceCulture);
            }
        }
        internal static string EnumString_MoveAfterOutput_Position {
            get {
                return ResourceManager.GetString("EnumString_MoveAfterOutput_Position", resourceCulture);
            }
        }
        internal static string EnumString_MoveAfterOutput_Right {
            get {
                return ResourceManager.GetString("EnumString_MoveAfterOutput_Right", resourceCulture);
            }
        }
        internal static string EnumString_MoveAfterOutput_ScreenCenter {
            get {
                return ResourceManager.GetString("EnumString_MoveAfterOutput_ScreenCenter", resourceCulture);
            }
        }
        internal static string EnumString_MoveAfterOutput_ScreenEnd {
            get {
                return ResourceManager.GetString("EnumString_MoveAfterOutput_ScreenEnd", resourceCulture);
            }
        }
        internal static string EnumString_MoveAfterOutput_ScreenStart {
            get {
                return ResourceManager.GetString("EnumString_MoveAfterOutput_ScreenStart", resourceCulture);
            }
        }
        internal static string EnumString_OptimizeDotMode_Advanced {
            get {
                return ResourceManager.GetString("EnumString_OptimizeDotMode_Advanced", resourceCulture);
            }
        }
        internal static string EnumString_OptimizeDotMode_Auto_NoneNormal {
            get {
                return ResourceManager.GetString("EnumString_OptimizeDotMode_Auto_NoneNormal", resourceCulture);
            }
        }
        internal static string EnumString_OptimizeDotMode_None {
            get {
                return ResourceManager.GetString("EnumString_OptimizeDotMode_None", resourceCulture);
            }
        }
        internal static string EnumString_OptimizeDotMode_Normal {
            get {
                return ResourceManager.GetString("EnumString_OptimizeDotMode_Normal", resourceCulture);
            }
        }
        internal static string EnumString_Orientation_0 {
            get {
                return ResourceManager.GetString("EnumString_Orientation_0", resourceCulture);
            }
        }
        internal static string EnumString_Orientation_180 {
            get {
                return ResourceManager.GetString("EnumString_Orientation_180", resourceCulture);
            }
        }
        internal static string EnumString_Orientation_270 {
            get {
                return ResourceManager.GetString("EnumString_Orientation_270", resourceCulture);
            }
        }
        internal static string EnumString_Orientation_90 {
            get {
                return ResourceManager.GetString("EnumString_Orientation_90", resourceCulture);
            }
        }
        internal static string EnumString_OutputDevice_Endless {
            get {
                return ResourceManager.GetString("EnumString_OutputDevice_Endless", resourceCulture);
            }
        }
        internal static string EnumString_OutputDevice_Finite {
            get {
                return ResourceManager.GetString("EnumString_OutputDevice_Finite", resourceCulture);
            }
        }
        internal static string EnumString_OutputMode_Combined {
            get {
                return ResourceManager.GetString("EnumString_OutputMode_Combined", resourceCulture);
            }
        }
        internal static string EnumString_OutputMode_CombinedInvers {
            get {
                return ResourceManager.GetString("EnumString_OutputMode_CombinedInvers", resourceCulture);
            }
        }
        internal static string EnumString_OutputMode_Last {
            get {
                return ResourceManager.GetString("EnumString_OutputMode_Last", resourceCulture);
            }
        }
        internal static string EnumString_OutputMode_Spiral {
            get {
                return ResourceManager.GetString("EnumString_OutputMode_Spiral", resourceCulture);
            }
        }
        internal static string EnumString_OutputMode_SpiralInvers {
            get {
                return ResourceManager.GetString("EnumString_OutputMode_SpiralInvers", resourceCulture);
            }
        }
        internal static string EnumString_OutputMode_Zylindrisch {
            get {
                return ResourceManager.GetString("EnumString_OutputMode_Zylindrisch", resourceCulture);
            }
        }
        internal static string EnumString_OutputMode_ZylindrischInvers {
            get {
                return ResourceManager.GetString("EnumString_OutputMode_ZylindrischInvers", resourceCulture);
            }
        }
        internal static string EnumString_OutputTechnology_IR_Mode {
            get {
                return ResourceManager.GetString("EnumString_OutputTechnology_IR_Mode", resourceCulture);
            }
        }
        internal static string EnumString_OutputTechnology_UV_Mode {
            get {
                return ResourceManager.GetString("EnumString_OutputTechnology_UV_Mode", resourceCulture);
            }
        }
        internal static string EnumString_PrintingMethod_Gravure {
            get {
                return ResourceManager.GetString("EnumString_PrintingMethod_Gravure", resourceCulture);
            }
        }
        internal static string EnumString_PrintingMethod_Relief {
            get {
                return ResourceManager.GetString("EnumString_PrintingMethod_Relief", resourceCulture);
            }
        }
        internal static string EnumString_PrintingMethod_Screen {
            get {
                return ResourceManager.GetString("EnumString_PrintingMethod_Screen", resourceCulture);
            }
        }
        internal static string EnumString_PrintMedium_PlateOnDrum {
            get {
                return ResourceManager.GetString("EnumString_PrintMedium_PlateOnDrum", resourceCulture);
            }
        }
        internal static string EnumString_PrintMedium_Screen {
            get {
                return ResourceManager.GetString("EnumString_PrintMedium_Screen", resourceCulture);
            }
        }
        internal static string EnumString_PrintMedium_ScreenOnDrum {
            get {
                return ResourceManager.GetString("EnumString_PrintMedium_ScreenOnDrum", resourceCulture);
            }
        }
        internal static string EnumString_PrintMedium_Sleeve {
            get {
                return ResourceManager.GetString("EnumString_PrintMedium_Sleeve", resourceCulture);
            }
        }
        internal static string EnumString_ProductionPreProcessing_AnalogScreenCalc {
            get {
                return ResourceManager.GetString("EnumString_ProductionPreProcessing_AnalogScreenCalc", resourceCulture);
            }
        }
        internal static string EnumString_ProductionPreProcessing_DotGenerate {
            get {
                return ResourceManager.GetString("EnumString_ProductionPreProcessing_DotGenerate", resourceCulture);
            }
        }
        internal static string EnumString_ProductionPreProcessing_None {
            get {
                return ResourceManager.GetString("EnumString_ProductionPreProcessing_None", resourceCulture);
            }
        }
        internal static string EnumString_ProductionPreProcessing_Rasterize {
            get {
                return ResourceManager.GetString("EnumString_ProductionPreProcessing_Rasterize", resourceCulture);
            }
        }
        internal static string EnumString_ProductionPreProcessing_Rasterize_AnalogScreenCalc {
            get {
                return ResourceManager.GetString("EnumString_ProductionPreProcessing_Rasterize_AnalogScreenCalc", resourceCulture);
            }
        }
        internal static string EnumString_ProductionPreProcessing_Rasterize_DotGenerate {
            get {
                return ResourceManager.GetString("EnumString_ProductionPreProcessing_Rasterize_DotGenerate", resourceCulture);
            }
        }
        internal static string EnumString_RasterCorr_Uncorrected {
            get {
                return ResourceManager.GetString("EnumString_RasterCorr_Uncorrected", resourceCulture);
            }
        }
        internal static string EnumString_RasterCorr_XY {
            get {
                return ResourceManager.GetString("EnumString_RasterCorr_XY", resourceCulture);
            }
        }
        internal static string EnumString_RasterCorr_Y {
            get {
                return ResourceManager.GetString("EnumString_RasterCorr_Y", resourceCulture);
            }
        }
        internal static string EnumString_RasterMode_2Level {
            get {
                return ResourceManager.GetString("EnumString_RasterMode_2Level", resourceCulture);
            }
        }
        internal static string EnumString_RasterMode_ChessBoard {
            get {
                return ResourceManager.GetString("EnumString_RasterMode_ChessBoard", resourceCulture);
            }
        }
        internal static string EnumString_RasterMode_Circle {
            get {
                return ResourceManager.GetString("EnumString_RasterMode_Circle", resourceCulture);
            }
        }
        internal static string EnumString_RasterMode_CrossLine {
            get {
                return ResourceManager.GetString("EnumString_RasterMode_CrossLine", resourceCulture);
            }
        }
        internal static string EnumString_RasterMode_CrossSymetric {
            get {
                return ResourceManager.GetString("EnumString_RasterMode_CrossSymetric", resourceCulture);
            }
        }
        internal static string EnumString_RasterMode_EqualCircle {
            get {
                return ResourceManager.GetString("EnumString_RasterMode_EqualCircle", resourceCulture);
            }
        }
        internal static string EnumString_RasterMode_EqualLine {
            get {
                return ResourceManager.GetString("EnumString_RasterMode_EqualLine", resourceCulture);
            }
        }
        internal static string EnumString_RasterMode_FMOrderedRandom {
            get {
                return ResourceManager.GetString("EnumString_RasterMode_FMOrderedRandom", resourceCulture);
            }
        }
        internal static string EnumString_RasterMode_FMRandom {
            get {
                return ResourceManager.GetString("EnumString_RasterMode_FMRandom", resourceCulture);
            }
        }
        internal static string EnumString_RasterMode_FMVoidAndCluster {
            get {
                return ResourceManager.GetString("EnumString_RasterMode_FMVoidAndCluster", resourceCulture);
            }
        }
        internal static string EnumString_RasterMode_Hexagon {
            get {
                return ResourceManager.GetString("EnumString_RasterMode_Hexagon", resourceCulture);
            }
        }
        internal static string EnumString_RasterMode_HexagonRound {
            get {
                return ResourceManager.GetString("EnumString_RasterMode_HexagonRound", resourceCulture);
            }
        }
        internal static string EnumString_RasterMode_Magenta {
            get {
                return ResourceManager.GetString("EnumString_RasterMode_Magenta", resourceCulture);
            }
        }
        internal static string EnumString_RasterMode_RoundChess {
            get {
                return ResourceManager.GetString("EnumString_RasterMode_RoundChess", resourceCulture);
            }
        }
        internal static string EnumString_RasterMode_UserDefined {
            get {
                return ResourceManager.GetString("EnumString_RasterMode_UserDefined", resourceCulture);
            }
        }
        internal static string EnumString_ResUnit_dpi {
            get {
                return ResourceManager.GetString("EnumString_ResUnit_dpi", resourceCulture);
            }
        }
        internal static string EnumString_ResUnit_Pixel {
            get {
                return ResourceManager.GetString("EnumString_ResUnit_Pixel", resourceCulture);
            }
        }
        internal static string EnumString_Round {
            get {
                return ResourceManager.GetString("EnumString_Round", resourceCulture);
            }
        }
        internal static string EnumString_ScreenType_Flat {
            get {
                return ResourceManager.GetString("EnumString_ScreenType_Flat", resourceCulture);
            }
        }
        internal static string EnumString_ScreenType_Galvano {
            get {
                return ResourceManager.GetString("EnumString_ScreenType_Galvano", resourceCulture);
            }
        }
        internal static string EnumString_ScreenType_Lack {
            get {
                return ResourceManager.GetString("EnumString_ScreenType_Lack", resourceCulture);
            }
        }
        internal static string EnumString_Square {
            get {
                return ResourceManager.GetString("EnumString_Square", resourceCulture);
            }
        }
        internal static string String_3DGravure {
            get {
                return ResourceManager.GetString("String_3DGravure", resourceCulture);
            }
        }
        internal static string String_AllDevices {
            get {
                return ResourceManager.GetString("String_AllDevices", resourceCulture);
            }
        }
        internal static string String_AllDeviceSerials {
            get {
                return ResourceManager.GetString("String_AllDeviceSerials", resourceCulture);
            }
        }
        internal static string String_Analog_Screen {
            get {
                return ResourceManager.GetString("String_Analog_Screen", resourceCulture);
            }
        }
        internal static string String_Angle {
            get {
                return ResourceManager.GetString("String_Angle", resourceCulture);
            }
        }
        internal static string String_ConnectToDBFailed {
            get {
                return ResourceManager.GetString("String_ConnectToDBFailed", resourceCulture);
            }
        }
        internal static string String_Degree {
            get {
                return ResourceManager.GetString("String_Degree", resourceCulture);
            }
        }
        internal static string String_Dotsize {
            get {
                return ResourceManager.GetString("String_Dotsize", resourceCulture);
            }
        }
        internal static string String_EmptyDBName {
            get {
                return ResourceManager.GetString("String_EmptyDBName", resourceCulture);
            }
        }
        internal static string String_Error {
            get {
                return ResourceManager.GetString("String_Error", resourceCulture);
            }
        }
        internal static string String_Error_LoadPrinterPageSettings {
            get {
                return ResourceManager.GetString("String_Error_LoadPrinterPageSettings", resourceCulture);
            }
        }
        internal static string String_ErrorReadingTable {
            get {
                return ResourceManager.GetString("String_ErrorReadingTable", resourceCulture);
            }
        }
        internal static string String_FirstStep {
            get {
                return ResourceManager.GetString("String_FirstStep", resourceCulture);
            }
        }
        internal static string String_JobCriteria_Circumference {
            get {
                return ResourceManager.GetString("String_JobCriteria_Circumference", resourceCulture);
            }
        }
        internal static string String_JobCriteria_MediumLength {
            get {
                return ResourceManager.GetString("String_JobCriteria_MediumLength", resourceCulture);
            }
        }
        internal static string String_JobCriteria_Mesh {
            get {
                return ResourceManager.GetString("String_JobCriteria_Mesh", resourceCulture);
            }
        }
        internal static string String_Jobs {
            get {
                return ResourceManager.GetString("String_Jobs", resourceCulture);
            }
        }
        internal static string String_JobStarted {
            get {
                return ResourceManager.GetString("String_JobStarted", resourceCulture);
            }
        }
        internal static string String_JobStatus_Aborted {
            get {
                return ResourceManager.GetString("String_JobStatus_Aborted", resourceCulture);
            }
        }
        internal static string String_JobStatus_All {
            get {
                return ResourceManager.GetString("String_JobStatus_All", resourceCulture);
            }
        }
        internal static string String_JobStatus_Cancelled {
            get {
                return ResourceManager.GetString("String_JobStatus_Cancelled", resourceCulture);
            }
        }
        internal static string String_JobStatus_Failed {
            get {
                return ResourceManager.GetString("String_JobStatus_Failed", resourceCulture);
            }
        }
        internal static string String_JobStatus_MeasureCancelled {
            get {
                return ResourceManager.GetString("String_JobStatus_MeasureCancelled", resourceCulture);
            }
        }
        internal static string String_JobStatus_MeasureOK {
            get {
                return ResourceManager.GetString("String_JobStatus_MeasureOK", resourceCulture);
            }
        }
        internal static string String_JobStatus_None {
            get {
                return ResourceManager.GetString("String_JobStatus_None", resourceCulture);
            }
        }
        internal static string String_JobStatus_OutputCancelled {
            get {
                return ResourceManager.GetString("String_JobStatus_OutputCancelled", resourceCulture);
            }
        }
        internal static string String_JobStatus_OutputMasterFaild {
            get {
                return ResourceManager.GetString("String_JobStatus_OutputMasterFaild", resourceCulture);
            }
        }
        internal static string String_JobStatus_OutputOK {
            get {
                return ResourceManager.GetString("String_JobStatus_OutputOK", resourceCulture);
            }
        }
        internal static string String_JobStatus_Started {
            get {
                return ResourceManager.GetString("String_JobStatus_Started", resourceCulture);
            }
        }
        internal static string String_JobStatus_Succeeded {
            get {
                return ResourceManager.GetString("String_JobStatus_Succeeded", resourceCulture);
            }
        }
        internal static string String_MarkingObjectType_RegisterMark {
            get {
                return ResourceManager.GetString("String_MarkingObjectType_RegisterMark", resourceCulture);
            }
        }
        internal static string String_MarkingObjectType_Single {
            get {
                return ResourceManager.GetString("String_MarkingObjectType_Single", resourceCulture);
            }
        }
        internal static string String_MarkingObjectType_Single_RegisterMark {
            get {
                return ResourceManager.GetString("String_MarkingObjectType_Single_RegisterMark", resourceCulture);
            }
        }
        internal static string String_MarkingObjectType_Table {
            get {
                return ResourceManager.GetString("String_MarkingObjectType_Table", resourceCulture);
            }
        }
        internal static string String_MarkingObjectType_Table_RegisterMark {
            get {
                return ResourceManager.GetString("String_MarkingObjectType_Table_RegisterMark", resourceCulture);
            }
        }
        internal static string String_MarkingObjectType_TableAt {
            get {
                return ResourceManager.GetString("String_MarkingObjectType_TableAt", resourceCulture);
            }
        }
        internal static string String_MarkingObjectType_TableAt_RegisterMark {
            get {
                return ResourceManager.GetString("String_MarkingObjectType_TableAt_RegisterMark", resourceCulture);
            }
        }
        internal static string String_NotSupportedByVersion {
            get {
                return ResourceManager.GetString("String_NotSupportedByVersion", resourceCulture);
            }
        }
        internal static string String_Period_Day {
            get {
                return ResourceManager.GetString("String_Period_Day", resourceCulture);
            }
        }
        internal static string String_Period_Month {
            get {
                return ResourceManager.GetString("String_Period_Month", resourceCulture);
            }
        }
        internal static string String_Period_Quarter {
            get {
                return ResourceManager.GetString("String_Period_Quarter", resourceCulture);
            }
        }
        internal static string String_Period_Week {
            get {
                return ResourceManager.GetString("String_Period_Week", resourceCulture);
            }
        }
        internal static string String_Period_WeekDay {
            get {
                return ResourceManager.GetString("String_Period_WeekDay", resourceCulture);
            }
        }
        internal static string String_Period_Year {
            get {
                return ResourceManager.GetString("String_Period_Year", resourceCulture);
            }
        }
        internal static string String_Size {
            get {
                return ResourceManager.GetString("String_Size", resourceCulture);
            }
        }
        internal static string String_Warning {
            get {
                return ResourceManager.GetString("String_Warning", resourceCulture);
            }
        }
        internal static string String_Warning_DeleteJobs {
            get {
                return ResourceManager.GetString("String_Warning_DeleteJobs", resourceCulture);
            }
        }
        internal static string String_Warning_WrongDBVersion {
            get {
                return ResourceManager.GetString("String_Warning_WrongDBVersion", resourceCulture);
            }
        }
        internal static string String_WrongDB {
            get {
                return ResourceManager.GetString("String_WrongDB", resourceCulture);
            }
        }
        internal static string String_YDescr_Gravure {
            get {
                return ResourceManager.GetString("String_YDescr_Gravure", resourceCulture);
            }
        }
        internal static string String_YDescr_Screen {
            get {
                return ResourceManager.GetString("String_YDescr_Screen", resourceCulture);
            }
        }
    }
}
