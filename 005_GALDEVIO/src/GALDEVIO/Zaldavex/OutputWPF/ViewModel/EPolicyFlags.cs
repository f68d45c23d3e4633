/*
 * Bit flags for job policies: allowed features, fixed settings, flexo distortion and plateau
 * options, and limits on loading, saving or creating jobs.
 */
using System;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  /// <summary>
  /// Members combine by OR and are tested by masking bits; DropAllowed|MeshAllowed, for example, is
  /// 20.
  /// </summary>
  [Flags]
  public enum EPolicyFlags : ulong
  {
    Policy_BeginAtAllowed = 1,
    Policy_ScaleXAllowed = 2,
    Policy_DropAllowed = 4,
    Policy_SetPreEngraveBorder = 8,
    Policy_MeshAllowed = 16,
    Policy_FlexoDistortionX = 32,
    Policy_FlexoDistortionY = 64,
    Policy_FlexoPlateau = 128,
    Policy_FlexoUndercut = 256,
    Policy_RepeatOrCutAllowed = 512,
    Policy_OutputModeFixed = 1024,
    Policy_OrientationFixed = 2048,
    Policy_NoiseAllowed = 4096,
    Policy_PointLimitAllowed = 8192,
    Policy_RasterModeFixed = 16384,
    Policy_RasterResYSameAsResX = 32768,
    Policy_LineWorkAllowed = 65536,
    Policy_LineWorkSettingsFixed = 131072,
    Policy_OutputModeInvertedFor = 262144,
    Policy_JitterAllowed = 524288,
    Policy_ExposureIntensityFixed = 1048576,
    Policy_DefaultInlayBelowSurface = 2097152,
    Policy_ScaleYAllowed = 4194304,
    Policy_PreLinearizePrintformAllowed = 8388608,
    Policy_TemplateRepeatScaling = 16777216,
    /// <summary>
    /// Bits 25 to 30 are unused; values from 2^31 up to 2^35 exceed int range, so the ulong base is
    /// needed.
    /// </summary>
    Policy_DisplayControls = 2147483648,
    Policy_AutoLoadJobs = 4294967296,
    Policy_LoadOnlyFromPendingList = 8589934592,
    Policy_NoSaveJob = 17179869184,
    Policy_NoCreateJob = 34359738368,
  }

} //namespace SPA.Arion.OutputWPF.ViewModel
