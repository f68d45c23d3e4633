using System;
using System.Reflection;
using System.Threading;
using CAMHost;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// The single shot of the self calibration page on the CAMHost device stand-in: the
    /// shot window (ShootTimerWindow) calls back into DeviceSettingsVM, which reaches the host.
    /// </summary>
    public class SettingsDialogsTests
    {
        private const BindingFlags NonPublic = BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>The view model on the host's device, stored as SetCAMOutputModule stores it.</summary>
        private static DeviceSettingsVM CreateVM(HostCAMDevice u_Device)
        {
            DeviceSettingsVM vm = new DeviceSettingsVM();
            typeof(DeviceSettingsVM).GetField("m_pOutputModule", NonPublic).SetValue(vm, new HostOutputModule { ModuleMgr = new HostModuleMgr(u_Device) });
            typeof(DeviceSettingsVM).GetField("m_pCAMDevice", NonPublic).SetValue(vm, u_Device);
            return vm;
        }

        // Single shot - when the countdown ends, the shot window asks the view model to open
        // the shutter (ShutterOpenCB); on a device without the 2nd home sensor the host's shutter
        // opens and the answer lets the shot go ahead.
        [Fact]
        public void SingleShotCountdownEnd_OpensHostShutter()
        {
            HostCAMDevice device = new HostCAMDevice();
            DeviceSettingsVM vm = CreateVM(device);

            bool boOpened = (bool)typeof(DeviceSettingsVM).GetMethod("OnSelfCalibShutterOpen", NonPublic).Invoke(vm, null);

            Assert.True(boOpened);
            Assert.True(device.ShutterOpen);
        }

        // Single shot - closing the shot window by the framework's buttons or the title bar
        // (Window.Close) stops the countdown and cancels the shot on the host, as its own Cancel
        // does. The window is WPF (reached here by reflection, on an STA thread), so this runs only
        // where WPF has a run time (Windows).
        [DeviceVMTests.WpfRuntimeFact]
        public void ShotWindowClosed_CancelsShotOnHost()
        {
            HostCAMDevice device = new HostCAMDevice();
            DeviceSettingsVM vm = CreateVM(device);
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                try
                {
                    Type window = Type.GetType("GALDEVIO.Zaldavex.OutputWPF.View.Settings.ShootTimerWindow, OutputWPF", true);
                    Func<string, string, Delegate> callback = (u_strType, u_strMethod) =>
                        typeof(DeviceSettingsVM).GetMethod(u_strMethod, NonPublic).CreateDelegate(window.GetNestedType(u_strType), vm);
                    object dlg = Activator.CreateInstance(window, 5u, 500u, false,
                        callback("SetSingleShotCB", "OnSelfCalibSetSingleShot"),
                        callback("CancelSingleShotCB", "OnSelfCalibCancelSingleShot"),
                        callback("ShutterOpenCB", "OnSelfCalibShutterOpen"));

                    window.GetMethod("Close").Invoke(dlg, null);

                    Assert.Null(window.GetField("m_Timer", NonPublic).GetValue(dlg));
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();

            Assert.Null(error);
            Assert.Equal(new[] { "CancelSingleShot" }, device.Commands);
            Assert.False(device.ShutterOpen);
        }
    }
}
