/*
 * COM-visible job outcome: OK is 0, and Canceled and Failed take the implicit values 1 and 2.
 */
using System;
using System.Runtime.InteropServices;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  [ComVisible(true), Guid("2B6CE926-127E-423B-B8AD-677117355DA7")]
  public enum EJobTerminationResult
  {
    OK = 0,
    Canceled,
    Failed
  }

} //namespace SPA.Arion.OutputWPF.ViewModel
