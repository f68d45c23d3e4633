// Stand-in for the native CAM application's module manager (IModuleMgr_InterOp): it holds the CAM
// devices of the machine (HostCAMDevice.cs) and hands out the active one. OutputWPF reaches it through
// the native globals library (ArionGlobals.DllGetModuleMgr_InterOp), which no managed call can fill
// and a Linux run cannot cross with COM objects: the host example gives the module manager to its
// output module (device name, device change), the tests hand its active device to the view models
// as their SetCAMOutputModule stores it.
using System.Collections.Generic;
using CAMInterOpLib;

namespace CAMHost
{
    public class HostModuleMgr : IModuleMgr_InterOp
    {
        /// <summary>The devices of the machine; the number of a device is its index.</summary>
        public List<HostCAMDevice> Devices { get; } = new List<HostCAMDevice>();

        public HostCAMDevice ActiveDevice { get; set; }

        /// <summary>The given devices (one new device without any); the first is the active one.</summary>
        public HostModuleMgr(params HostCAMDevice[] u_aDevices)
        {
            Devices.AddRange(u_aDevices.Length > 0 ? u_aDevices : new HostCAMDevice[] { new HostCAMDevice() });
            ActiveDevice = Devices[0];
        }

        public void GetActiveCAMDevice_InterOp(out object u_ppDeviceUnk)
        {
            u_ppDeviceUnk = ActiveDevice;
        }

        public void GetConnectedCAMDevice_InterOp(out uint u_puiConnectedDevice)
        {
            u_puiConnectedDevice = (uint)Devices.IndexOf(ActiveDevice);
        }

        public void GetNrOfAvailableCAMDevices_InterOp(out uint u_puiNrOfDevices)
        {
            u_puiNrOfDevices = (uint)Devices.Count;
        }

        public void GetDeviceName_InterOp(uint u_uiNr, out string u_pstrDeviceName)
        {
            u_pstrDeviceName = Devices[(int)u_uiNr].DeviceName;
        }

        public void GetDisplayDeviceName_InterOp(uint u_uiNr, out string u_pstrDisplayDeviceName)
        {
            u_pstrDisplayDeviceName = Devices[(int)u_uiNr].DisplayName;
        }

        public void GetDevice_InterOp(uint u_uiNr, out object u_ppDeviceUnk)
        {
            u_ppDeviceUnk = Devices[(int)u_uiNr];
        }
    }
}
