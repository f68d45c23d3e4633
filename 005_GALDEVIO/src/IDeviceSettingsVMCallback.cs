using System.Runtime.InteropServices;

/// <summary>
/// Callback interface for the DeviceSettingsVM. Used for sequence control (i.e. wait for button click in dialog window)
/// </summary>

[ComVisible(true)]
[Guid("26BA32AB-BF25-434A-8F77-8AAC5B894848")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IDeviceSettingsVMCallback
{
    /// <summary>
    /// Native callers bind by vtable slot, so keep method order and signatures unchanged.
    /// </summary>
    void OnFocusWizardDigitalDialogOK();
    /// <summary>
    /// The bool is marshaled as a 4-byte Win32 BOOL.
    /// </summary>
    void OnLENFocusAdjustmentDialogOK(bool u_boResult);
}
