namespace LORVEVIK.CAMServiceToolWPF {
    public enum EValueType {
        Type_Bool, Type_Integer, Type_Real, Type_String, Type_StaticString, Type_Integer64, Type_Double
    };

    public enum EMPage {
        Page_SSC,
        Page_Logging
    };

    public enum ESPage {
        Page_General,
        Page_UCB,
        Page_IO,
        Page_DrumEVRARIA,
        Page_Axis,
        Page_DeviceConfig,
        Page_Facilities,
        Page_AMUOutput,
        Page_Channel,
        Page_ScopeMeasurement,
        Page_SafetyPLC,
        Page_SafetyPLCIO,
        Page_SinamicsInfo,
        Page_SK550PInfo,
        Page_LoggingHistory,
        Page_ServiceControl,
        Page_Last
    };
} // namespace LORVEVIK.CAMServiceToolWPF

/// <summary>
/// DisplayTimeSec and SamplePeriodTimeMSec give 20 s / 50 ms = 400 samples, which equals
/// MaxArraySize; changing one without the others breaks that match.
/// </summary>
static class Constants {
    public const int DisplayTimeSec = 20;
    public const int SamplePeriodTimeMSec = 50;
    public const int ReadingTimeFromDevCtrlSvrMSec = 1000;
    public const int MaxArraySize = 400;

    /// <summary>
    /// EtherCAT addresses of the safety controller's limited topology: NOT_SET marks an address
    /// that is unknown or not configured, NOT_CONNECTED a port that has no neighbour.
    /// </summary>
    public const int LIMITED_TOPOLOGY_MAX_ECATADDR_NOT_SET = 0xFFFF;
    public const int LIMITED_TOPOLOGY_ECATADDR_NOT_CONNECTED = 0;

    public static bool IsModuleNotConnected(int u_inAddress) {
        return u_inAddress == LIMITED_TOPOLOGY_ECATADDR_NOT_CONNECTED;
    }

    public static bool IsModuleNotConnectedOrUndefined(int u_inAddress) {
        return IsModuleNotConnected(u_inAddress) || u_inAddress == LIMITED_TOPOLOGY_MAX_ECATADDR_NOT_SET;
    }

    /// <summary>
    /// The port is desired to have no neighbour, but one is connected to it.
    /// </summary>
    public static bool ShouldNotConnectedButIs(int u_inDesiredAddress, int u_inAddress) {
        return IsModuleNotConnected(u_inDesiredAddress) && !IsModuleNotConnectedOrUndefined(u_inAddress);
    }
} // class Constants
