using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.ModernUI.App;

/// <summary>
/// The COM entry the native MFC host calls to show WPF wait animations in its own windows: each
/// animation is the root of an HwndSource child window of the host's window, kept in Globals by its ID.
/// </summary>
[ComVisible(true)]
[Guid("5B0E3A52-6C1D-4F7B-9E08-2D4C7A1F9B63")]
[ClassInterface(ClassInterfaceType.AutoDispatch)]
public class WaitAnimationCCW
{
    private const int WS_CHILD = 0x40000000;

    /// <summary>
    /// Creates the animation hidden, as a child of u_hwndParent at the given place and size.
    /// </summary>
    public void CreateAnimation(ulong ID, IntPtr u_hwndParent, int u_inX, int u_inY, int u_inWidth, int u_inHeight)
    {
        // The ModernUI resources the control uses come from the application object; the MFC host has none.
        if (GlobalApp.theApp == null && Application.Current == null)
        {
            GlobalApp.theApp = new ModernUIApp();
        }

        HwndSourceParameters srcParams = new HwndSourceParameters("WPFWaitAnimation", u_inWidth, u_inHeight);
        srcParams.ParentWindow = u_hwndParent;
        srcParams.WindowStyle = WS_CHILD;
        srcParams.PositionX = u_inX;
        srcParams.PositionY = u_inY;

        HwndSource src = new HwndSource(srcParams);
        WPFWaitAnimation ctrl = new WPFWaitAnimation(true);
        src.RootVisual = ctrl;
        Globals.AddControl(ID, src, ctrl);
    }

    public void StartStopAnimation(ulong ID, bool boStart)
    {
        Globals.StartStopAnimation(ID, boStart);
    }

    public void SetAnimationOffset(ulong ID, double dbX, double dbY)
    {
        Globals.SetAnimationOffset(ID, dbX, dbY);
    }

    public void RemoveAnimation(ulong ID)
    {
        Globals.RemoveControl(ID);
    }
}
