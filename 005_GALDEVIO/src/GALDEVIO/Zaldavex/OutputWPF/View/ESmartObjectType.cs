/*
 * Three smart object kinds numbered 0 to 2; values 0 and 1 match EAddObjectType's file and text.
 */
using GALDEVIO;
using GALDEVIO.Zaldavex.OutputWPF;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
  public enum ESmartObjectType
  {
    SmartObj_File = 0,
    SmartObj_Text = 1,
    SmartObj_Pico = 2
  }

} //namespace SPA.Arion.OutputWPF.View
