/*
 * Preview zoom choices, selection, in, out and Zoom_1, valued 0 to 3.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
  public enum EPreviewZoomMode
  {
    Zoom_Selection = 0,
    Zoom_In = 1,
    Zoom_Out = 2,
    Zoom_1 = 3
  }  //enum EPreviewZoomMode


} //namespace SPA.Arion.OutputWPF.ViewModel
