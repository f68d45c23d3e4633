/*
 * Enumerates three modify flags, circumference, screen length and value, numbered 0 to 2.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.View
{
  public enum EModifyFlag
  { 
    ModifyFlag_Circumference=0,
    ModifyFlag_ScreenLength=1,
    ModifyFlag_Value=2,
  } //enum EModifyFlag


} //namespace SPA.Arion.OutputWPF.View
