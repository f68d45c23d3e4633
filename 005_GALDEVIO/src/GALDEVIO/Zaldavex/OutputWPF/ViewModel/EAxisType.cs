/*
 * Axis selector: X or Z alone, both together, or a ramped X or Z.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  public enum EAxisType
  {
    AxisType_X = 0,
    AxisType_Z = 1,
    AxisType_Both = 2,
    AxisType_XRamp = 3,
    AxisType_ZRamp = 4
  } //enum EAxisType


} //namespace SPA.Arion.OutputWPF.ViewModel
