// Stand-ins for the native CAM application's arranger (IArranger), its active output device
// (CAMDeviceLib.ICAMDevice, also answering as IhybridBase and IModulatedLaser, the casts OutputWPF
// makes) and its module manager (IModuleMgr_InterOp), which hands out the device. Their members
// are in the .Generated.cs files and do nothing: OutputWPF reaches them only through the native
// globals library, which a Linux run cannot cross with COM objects.
using CAMInterOpLib;

namespace CAMHost
{
    public partial class HostArranger : IArranger
    {
    }

    public partial class HostCAMDevice : CAMDeviceLib.ICAMDevice, CAMDeviceLib.IhybridBase, CAMDeviceLib.IModulatedLaser
    {
        public string DeviceName { get; set; } = "Emulated device";
    }

    public partial class HostModuleMgr : IModuleMgr_InterOp
    {
        public HostCAMDevice ActiveDevice { get; set; } = new HostCAMDevice();

        public void GetActiveCAMDevice_InterOp(out object u_ppDeviceUnk)
        {
            u_ppDeviceUnk = ActiveDevice;
        }

        public void GetConnectedCAMDevice_InterOp(out uint u_puiConnectedDevice)
        {
            u_puiConnectedDevice = 0;
        }

        public void GetNrOfAvailableCAMDevices_InterOp(out uint u_puiNrOfDevices)
        {
            u_puiNrOfDevices = 1;
        }

        public void GetDeviceName_InterOp(uint u_uiNr, out string u_pstrDeviceName)
        {
            u_pstrDeviceName = ActiveDevice.DeviceName;
        }

        public void GetDisplayDeviceName_InterOp(uint u_uiNr, out string u_pstrDisplayDeviceName)
        {
            u_pstrDisplayDeviceName = ActiveDevice.DeviceName;
        }

        public void GetDevice_InterOp(uint u_uiNr, out object u_ppDeviceUnk)
        {
            u_ppDeviceUnk = ActiveDevice;
        }
    }
}
