/*
 * COM-visible state of a three-state LED: off, red or green.
 */
using System;
using System.Runtime.InteropServices;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  [ComVisible(true), Guid("F63AC5E7-DA60-4061-980E-86CBF5857E6A")]
  public enum E3StateLEDStatus
  { 
    Off =0,
    On_Red = 1,
    On_Green = 2,

    /// <summary>
    /// FirstColor and LastColor alias Off and On_Green, marking the range 0 to 2.
    /// </summary>
    FirstColor = Off,
    LastColor = On_Green
  } //enum E3StateLEDStatus


} //namespace SPA.Arion.OutputWPF.ViewModel
