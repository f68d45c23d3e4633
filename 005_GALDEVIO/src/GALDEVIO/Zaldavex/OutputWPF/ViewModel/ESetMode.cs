/*
 * Set modes: set anew, keep position only, or change screen only.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  public enum ESetMode
  {
    SetMode_SetNew = 0,
    SetMode_KeepPosOnly = 1,
    SetMode_ChangeScreenOnly = 2
  }

} //namespace SPA.Arion.OutputWPF.ViewModel
