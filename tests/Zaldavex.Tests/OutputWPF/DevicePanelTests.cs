using CAMHost;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// The device panel's messages on the CAMHost stand-in: its device keeps them, the output module
    /// pushes them to DeviceVM and a message's button runs its command on the host. DeviceVM needs
    /// WPF's run time, so the facts run on Windows and are skipped elsewhere.
    /// </summary>
    public class DevicePanelTests
    {
        private static HostPanelMessage Msg(string u_strText, _EPanelMsgType u_eType, _EPanelMsgButtonID u_eButton)
        {
            return new HostPanelMessage { Text = u_strText, MsgType = u_eType, ButtonText = u_eButton.ToString(), ButtonCmdID = (int)u_eButton };
        }

        private static DeviceVM NewPanel(params HostPanelMessage[] u_aMsgs)
        {
            HostCAMDevice device = new HostCAMDevice();
            device.PanelMessages.AddRange(u_aMsgs);
            HostOutputModule module = new HostOutputModule { ModuleMgr = new HostModuleMgr(device) };
            DeviceVM vm = DeviceVMTests.NewDeviceVM(module, device);
            module.DeviceVM = vm;
            return vm;
        }

        // Device panel messages - the host device's message is listed once the view model is set,
        // and its button's command takes it off the panel.
        [DeviceVMTests.WpfRuntimeFact]
        public void PanelMessage_IsListedAndItsButtonTakesItAway()
        {
            DeviceVM vm = NewPanel(Msg("Cover unlocked", _EPanelMsgType.WarningMsg, _EPanelMsgButtonID.PanelMsgButtonID_LockCover));

            DeviceVM.PanelMsgInfo msg = Assert.Single(vm.DevicePanelMsgList);
            Assert.Equal("Cover unlocked", msg.MsgText);
            Assert.True(msg.ButtonCommand.CanExecute(null));
            msg.ButtonCommand.Execute(null);
            Assert.Empty(vm.DevicePanelMsgList);
        }

        // Quitting errors on the device panel - the Quit button takes every error message off and
        // keeps the warning.
        [DeviceVMTests.WpfRuntimeFact]
        public void QuitErrors_RemovesEveryErrorKeepsWarning()
        {
            DeviceVM vm = NewPanel(Msg("Cover opened", _EPanelMsgType.ColdErrorMsg, _EPanelMsgButtonID.PanelMsgButtonID_QuitErrors),
                Msg("Drive fault", _EPanelMsgType.ErrorMsg, _EPanelMsgButtonID.PanelMsgButtonID_None),
                Msg("Filter dirty", _EPanelMsgType.WarningMsg, _EPanelMsgButtonID.PanelMsgButtonID_ShowWarnings));

            vm.DevicePanelMsgList[0].ButtonCommand.Execute(null);
            Assert.Equal("Filter dirty", Assert.Single(vm.DevicePanelMsgList).MsgText);
        }
    }
}
