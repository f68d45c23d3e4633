using System;
using System.Runtime.InteropServices;

namespace GALDEVIO.Zaldavex.OutputWPF
{
#region 接口声明
    /// <summary>
    /// 功率传感器对话框接口
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    Guid("74748EE9-CDFA-4404-AC6E-D1AD50F69C21")]
    public interface ILEXPowerSensorDlg
    {
        /// <summary>
        /// 显示UI界面
        /// </summary>
        void ShowUI([In]IntPtr u_hParentWnd, 
            [In]bool u_boIsSmartGUI, 
            [In]CAMInterOpLib.ITestSelfCalibrationSensorDlgCB u_pPowerSensorCalibCB, 
            [In]CAMInterOpLib.ICAMOutputModule u_pCAMOutputModule);
        /// <summary>
        /// 隐藏UI界面
        /// </summary>
        void HideUI();
        /// <summary>
        /// 获取功率传感器矫正接口
        /// </summary>
        void GetLEXPowerSensorCalibItf(out CAMInterOpLib.ITestSelfCalibrationSensorCB u_pLEXPowerSensorCalib);
    }
#endregion
}
