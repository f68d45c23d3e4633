namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  public enum EPanDirection
  {
    /// <summary>
    /// Pan_None at zero is the default state; the other values follow implicitly from 1.
    /// </summary>
    Pan_None = 0, // no panning
    Pan_Up,       // moving the viewport up
    Pan_Down,     // moving the viewport down
    Pan_Left,     // moving the viewport left
    Pan_Right     // moving the viewport right
  }

} //namespace SPA.Arion.OutputWPF.ViewModel
