namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public partial class DeviceVM
    {
        public void UpdateAdditionalErrorInfos()
        {
            // we use this method to update possible ErrorHelp Buttons after the System/Main language changes.
            // calling handler for Error/Warning msg help buttons with 2 different values (false, true) to reload and show the help button for the last error/warning
            foreach (PanelMsgInfo msgInfo in DevicePanelMsgList)
            {
                if (msgInfo.ErrorHelpStatus)
                {
                    // Setting the flag false and then true forces change handling on both edges,
                    // so the help button is reloaded in the new language.
                    msgInfo.ErrorHelpStatus = false;
                    msgInfo.ErrorHelpStatus = true;
                }
            }
        }
    }
}
