using System;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  using System.Runtime.InteropServices;
  /// <summary>
  /// Exposed to COM under a fixed GUID; the values are implicit, 0 to 2.
  /// </summary>
  [ComVisible(true), Guid("801961FD-F895-4C54-9F78-7EC082E06838")]
  public enum EReminderResult
  {
    /// <summary>
    /// The user clicked the 'x' button or ESC key instead of one of the options
    /// </summary>
    Undefined = 0,
    /// <summary>
    /// Clicked the "reset" option button
    /// </summary>
    Reset,
    /// <summary>
    /// Clicked the "postpone" option button
    /// </summary>
    Postpone
  } //enum EReminderResult


} //namespace SPA.Arion.OutputWPF.ViewModel
