namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  public enum EVariLEXOutMode
  {
    /// <summary>
    /// Output mode of the device; the values map directly to 0 and 1.
    /// </summary>
    IRmode = 0,
    UVmode = 1
  } //enum EVariLEXOutMode


} //namespace SPA.Arion.OutputWPF.ViewModel
