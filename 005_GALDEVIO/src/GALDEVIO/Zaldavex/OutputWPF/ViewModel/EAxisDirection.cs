namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  public enum EAxisDirection
  {
    /// <summary>
    /// Values start at 1, so a default of zero matches no direction.
    /// </summary>
    Home = 1, //= Back, Left
    Front = 2 //= Right
  } //enum EAxisDirection


} //namespace SPA.Arion.OutputWPF.ViewModel
