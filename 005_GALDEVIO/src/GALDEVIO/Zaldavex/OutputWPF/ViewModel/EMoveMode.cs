/*
 * Move modes 0 to 6: left, right, all, all vertically, and centring on X, Y or both.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  public enum EMoveMode
  {
    MoveMode_Left = 0,
    MoveMode_Right = 1,
    MoveMode_All = 2,
    MoveMode_AllVert = 3,
    MoveMode_CenterX = 4,
    MoveMode_CenterY = 5,
    MoveMode_CenterAll = 6
  }

} //namespace SPA.Arion.OutputWPF.ViewModel
