/*
 * COM-visible bit mask for panel message animation: Button_Animated (1) and Progress (2) can
 * combine to 3, and None is 0.
 */
using System;
using System.Runtime.InteropServices;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  //bit masked enum
  [ComVisible(true), Guid("0E729F01-3640-428C-BC79-09355ACB0873")]
  public enum EPanelMsgAnimation
  {
    None = 0x000,

    Button_Animated = 0x001,
    Progress = 0x002

  }

} //namespace SPA.Arion.OutputWPF.ViewModel
