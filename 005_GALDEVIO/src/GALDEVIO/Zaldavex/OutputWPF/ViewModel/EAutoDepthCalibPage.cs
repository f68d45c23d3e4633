/*
 * Auto depth calibration pages in order 0 to 2, with AutoDepthCalibPage_None as -1 for no page.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  public enum EAutoDepthCalibPage
  { 
    AutoDepthCalibPage_None = -1,
    AutoDepthCalibPage_CheckPowerLimit = 0,
    AutoDepthCalibPage_Calibrate = 1,
    AutoDepthCalibPage_Check = 2
  } //enum EAutoDepthCalibPage


} //namespace SPA.Arion.OutputWPF.ViewModel
