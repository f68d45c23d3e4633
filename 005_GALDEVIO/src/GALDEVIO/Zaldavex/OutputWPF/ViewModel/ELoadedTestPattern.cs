/*
 * Internal marker of which test pattern is loaded; None, value 0, is the default.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  enum ELoadedTestPattern
  {
    None = 0,
    FocusWizard = 1,
    FocusWizardDigital = 2,
    ChannelAlignment = 3,
    Stripping = 4,
    AutoPowerLimit = 5,
    AutoDepthCalibration = 6
  }
}
