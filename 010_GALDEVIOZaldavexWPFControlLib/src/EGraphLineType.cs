/*
 * Four graph line styles, polyline or Bezier, each plain or with knots; the default is Polyline.
 */
namespace GALDEVIO.Zaldavex.WPFControlLib
{
    public enum EGraphLineType
    {
        GraphLineType_Polyline = 0,
        GraphLineType_Bezier = 1,
        GraphLineType_PolylineKnots = 2,
        GraphLineType_BezierKnots = 3,
    }
}
