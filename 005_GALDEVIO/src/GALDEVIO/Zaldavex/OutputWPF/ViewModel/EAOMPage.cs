/*
 * AOM pages are indexed from 0, with -1 for none; SelfCalibrationAOM equals PowerAOM, both 2.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  public enum EAOMPage
  { 
    AOMPage_None = -1,
    AOMPage_CalibrateSensor = 0,
    AOMPage_CalibrateAOM = 1,
    AOMPage_PowerAOM = 2,
    AOMPage_VerifyAOM = 3,
    AOMPage_SelfCalibrationAOM = 2,
  } //enum EAOMPage


} //namespace SPA.Arion.OutputWPF.ViewModel
