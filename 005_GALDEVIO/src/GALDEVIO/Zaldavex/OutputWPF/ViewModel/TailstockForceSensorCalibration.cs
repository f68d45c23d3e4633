/*
 * Declares an internal class in the view model namespace with no members.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    class TailstockForceSensorCalibration
    {
    }
}
