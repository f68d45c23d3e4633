/*
 * Declares a callback delegate that receives an EMoveAllTo move kind plus X, Y and distance values
 * as doubles.
 */
using GALDEVIO;
using GALDEVIO.Zaldavex;
using GALDEVIO.Zaldavex.OutputWPF;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.OutputWPF.View;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
  public delegate void DrawPositionCB(EMoveAllTo u_eMoveMode, double u_dbX, double u_dbY, double u_dbDistance);

} //namespace SPA.Arion.OutputWPF.View
