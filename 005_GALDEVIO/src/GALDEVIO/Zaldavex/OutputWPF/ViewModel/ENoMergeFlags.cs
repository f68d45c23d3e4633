/*
 * Bit flags naming thirteen job settings, from engraving mode to expose intensity.
 */
using System;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  /// <summary>
  /// As flags over ulong, members combine by bitwise OR; each is a distinct power of two from 1 to
  /// 4096, so Speed|Power gives 80.
  /// </summary>
  [Flags]
  public enum ENoMergeFlags : ulong
  {
    NoMergeFlag_EngravingMode = 1,
    NoMergeFlag_PrintMedium = 2,
    NoMergeFlag_Material = 4,
    NoMergeFlag_OutputMode = 8,
    NoMergeFlag_Speed = 16,
    NoMergeFlag_Focus = 32,
    NoMergeFlag_Power = 64,
    NoMergeFlag_PulseDelay = 128,
    NoMergeFlag_ResX = 256,
    NoMergeFlag_ResY = 512,
    NoMergeFlag_PrintingMethod = 1024,
    NoMergeFlag_ResYDistortionTolerance = 2048,
    NoMergeFlag_ExposeIntensity = 4096
  }

} //namespace SPA.Arion.OutputWPF.ViewModel
