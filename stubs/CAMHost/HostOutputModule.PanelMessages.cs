// The device panel's messages (stand-in, see HostOutputModule.cs): the host's device keeps the messages
// its panel shows (HostCAMDevice.PanelMessages: text, error id, type, button text and command, animation,
// as IDeviceVM.UpdateDevicePanelMsgList carries them), which its caller sets. The output module pushes
// them with the device's other state (PushDeviceState) and again once a panel button's command is done
// (DoPanelMessageButtonCmd): the command takes the messages with its button off the list (quitting the
// errors takes every error message), and confirming the variable retainer also confirms it to the
// arranger view model. The stand-in shows no debug messages and no buffer underrun text.
using System.Collections.Generic;
using System.Linq;
using CAMInterOpLib;

namespace CAMHost
{
    /// <summary>One message of the device panel, as IDeviceVM.UpdateDevicePanelMsgList carries it.</summary>
    public class HostPanelMessage
    {
        public string Text = string.Empty;
        public int ErrorID;
        public _EPanelMsgType MsgType;
        public string ButtonText = string.Empty;
        /// <summary>The button's command (_EPanelMsgButtonID; none: no button); a progress message carries its percent here.</summary>
        public int ButtonCmdID;
        public _EPanelMsgAnimation Animation;
    }

    public partial class HostCAMDevice
    {
        /// <summary>The messages of the device panel, in the order it lists them.</summary>
        public List<HostPanelMessage> PanelMessages { get; } = new List<HostPanelMessage>();
    }

    public partial class HostOutputModule
    {
        /// <summary>The device's panel messages to the device view model.</summary>
        private void PushPanelMessages(HostCAMDevice u_Device)
        {
            if (DeviceVM == null)
            {
                return;
            }
            List<HostPanelMessage> msgs = u_Device.PanelMessages;
            DeviceVM.UpdateDevicePanelMsgList(msgs.Select(m => m.Text).ToArray(), msgs.Select(m => m.ErrorID).ToArray(), msgs.Select(m => m.MsgType).ToArray(),
                msgs.Select(m => m.ButtonText).ToArray(), msgs.Select(m => m.ButtonCmdID).ToArray(), msgs.Select(m => m.Animation).ToArray(), false, string.Empty, string.Empty, false);
        }

        /// <summary>A message of the active device has the button (a progress message has none).</summary>
        private bool HasPanelMessageButton(_EPanelMsgButtonID u_ePanelMsgButtonID)
        {
            return ModuleMgr.ActiveDevice.PanelMessages.Any(m => IsPanelMessageButton(m, u_ePanelMsgButtonID));
        }

        private static bool IsPanelMessageButton(HostPanelMessage u_Msg, _EPanelMsgButtonID u_ePanelMsgButtonID)
        {
            return u_Msg.Animation != _EPanelMsgAnimation.Progress && u_Msg.ButtonCmdID == (int)u_ePanelMsgButtonID;
        }

        /// <summary>
        /// The command is done: its messages leave the active device's panel (quitting the errors: every
        /// error message), the variable retainer is confirmed to the arranger view model, the list is pushed.
        /// </summary>
        private void PanelMessageButtonCmdDone(_EPanelMsgButtonID u_ePanelMsgButtonID)
        {
            HostCAMDevice device = ModuleMgr.ActiveDevice;
            bool boQuitErrors = u_ePanelMsgButtonID == _EPanelMsgButtonID.PanelMsgButtonID_QuitErrors;
            device.PanelMessages.RemoveAll(m => IsPanelMessageButton(m, u_ePanelMsgButtonID) || (boQuitErrors && IsErrorMessage(m.MsgType)));
            if (u_ePanelMsgButtonID == _EPanelMsgButtonID.PanelMsgButtonID_ConfirmVariableRetainer)
            {
                ArrangerVM?.ConfirmVariableRetainer();
            }
            PushPanelMessages(device);
        }

        private static bool IsErrorMessage(_EPanelMsgType u_eMsgType)
        {
            return u_eMsgType == _EPanelMsgType.ColdErrorMsg || u_eMsgType == _EPanelMsgType.SubSequentErrorMsg || u_eMsgType == _EPanelMsgType.ErrorMsg;
        }
    }
}
