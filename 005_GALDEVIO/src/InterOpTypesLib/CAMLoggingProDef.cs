// Declarations of the CAM logging event numbers the host's ICAMOutputModule.SendCAMLoggingEvent takes,
// written from their callers (values are chosen: the native definitions are not in the project).
namespace CAMLoggingProDef
{
    public enum _ECAMLoggingEvent
    {
        CAMLoggingEvent_DeviceSettingsRestored = 1,
    }
}
