/*
 * Eight graph edits: four moves, horizontal and vertical flips, smoothing and making linear; the
 * default value 0 is MoveLeft, so an unset field means a move.
 */
namespace GALDEVIO.Zaldavex.WPFControlLib
{
    public enum EManipulateGraph
    {
        ManipulateGraph_MoveLeft = 0,
        ManipulateGraph_MoveRight = 1,
        ManipulateGraph_MoveUp = 2,
        ManipulateGraph_MoveDown = 3,
        ManipulateGraph_FlipHor = 4,
        ManipulateGraph_FlipVer = 5,
        ManipulateGraph_Smooth = 6,
        ManipulateGraph_MakeLinear = 7,
    }
}
