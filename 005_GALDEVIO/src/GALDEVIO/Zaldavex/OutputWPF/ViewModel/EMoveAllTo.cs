/*
 * Move kinds passed to DrawPositionCB: to a given position, or left, right, up or down.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  public enum EMoveAllTo
  {
    MoveAllTo_Position = 0,
    MoveAllTo_Left = 1,
    MoveAllTo_Right = 2,
    MoveAllTo_Up = 3,
    MoveAllTo_Down = 4
  } //enum EMoveAllTo


} //namespace SPA.Arion.OutputWPF.ViewModel
