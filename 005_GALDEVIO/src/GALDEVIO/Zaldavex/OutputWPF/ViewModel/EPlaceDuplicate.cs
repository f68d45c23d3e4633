/*
 * Where a duplicate goes: left, right, top or bottom, the next free template position, or none
 * (5).
 */
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  public enum EPlaceDuplicate
  {
    PlaceDuplicate_Left = 0,
    PlaceDuplicate_Right = 1,
    PlaceDuplicate_Top = 2,
    PlaceDuplicate_Bottom = 3,
    PlaceDuplicate_NextFreeTemplatePos = 4,
    PlaceDuplicate_None = 5
  }

} //namespace SPA.Arion.OutputWPF.ViewModel
