/*
 * Output device type; Finite is 0 and so the default, though listed after Endless.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  public enum ETypeOfOutputDevice
  {
    Endless = 1,
    Finite = 0,
    Both = 2
  }

} //namespace SPA.Arion.OutputWPF.ViewModel
