namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  public enum EAxisSpeed
  {
    /// <summary>
    /// Values start at 1, so a default of zero matches no speed.
    /// </summary>
    Slow = 1,
    Fast = 2
  } //enum EAxisSpeed


} //namespace SPA.Arion.OutputWPF.ViewModel
