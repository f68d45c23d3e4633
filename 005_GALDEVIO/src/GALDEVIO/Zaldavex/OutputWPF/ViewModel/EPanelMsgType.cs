/*
 * COM-visible panel message kinds with sequential values 0 to 29; each value is one kind, not a
 * combination of bits like EPanelMsgAnimation.
 */
using System;
using System.Runtime.InteropServices;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  //non bit masked enum
  [ComVisible(true), Guid("73D28F34-1E31-46ED-B0ED-0FF26F1F395B")]
  public enum EPanelMsgType
  {
    StatusMsg = 0,
    OKMsg = 1,
    ColdErrorMsg = 2,
    SubSequentErrorMsg = 3,
    WarningMsg = 4,
    /// <summary>
    /// Twenty-four numbered warning steps fill 5 to 28; step n has value n + 4, so step 10 is 14.
    /// </summary>
    WarningMsgStep_1 = 5,
    WarningMsgStep_2 = 6,
    WarningMsgStep_3 = 7,
    WarningMsgStep_4 = 8,
    WarningMsgStep_5 = 9,
    WarningMsgStep_6 = 10,
    WarningMsgStep_7 = 11,
    WarningMsgStep_8 = 12,
    WarningMsgStep_9 = 13,
    WarningMsgStep_10 = 14,
    WarningMsgStep_11 = 15,
    WarningMsgStep_12 = 16,
    WarningMsgStep_13 = 17,
    WarningMsgStep_14 = 18,
    WarningMsgStep_15 = 19,
    WarningMsgStep_16 = 20,
    WarningMsgStep_17 = 21,
    WarningMsgStep_18 = 22,
    WarningMsgStep_19 = 23,
    WarningMsgStep_20 = 24,
    WarningMsgStep_21 = 25,
    WarningMsgStep_22 = 26,
    WarningMsgStep_23 = 27,
    WarningMsgStep_24 = 28,
    /// <summary>
    /// ErrorMsg sits directly after step 24 at 29, so a new step's value would collide with it.
    /// </summary>
    ErrorMsg = 29
  }

} //namespace SPA.Arion.OutputWPF.ViewModel
