/*
 * Holds only value declarations with no behavior; the enums differ in underlying type (int, short,
 * uint), which sets the range each value can take when it is stored or passed on.
 */
namespace GALDEVIO.InfoServiceSettingsWPF
{
    public enum ApplicationExitCode
    {
        Success = 0,
        Failure = 1
    }
}

namespace GALDEVIO.InfoServiceSettingsWPF.ViewModel
{
    public enum ECharSet : short
    { 
        CharSet_GSM = 0, 
        CharSet_UCS2 
    };

    public enum EEndLineString : short
    {
        LF_CR,
        CR,
        CR_LF
    }

    public enum EHandshake : short
    {
        Xon_Xoff,
        Hardware,
        Software
    }

    public enum EParity
    { 
        None,
        Odd, 
        Even 
    };
    
    public enum EReset : uint
    {
        /// <summary>
        /// All sets every bit of the uint, so it also covers the InfoServiceSettings bit.
        /// </summary>
        All = 0xFFFFFFFF, 
        InfoServiceSettings = 0x00000001
    }
    
    public enum EStopBits : short
    {
        StopBitsUnknown = -1,
        StopBits1 = 0,
        StopBits1_5 = 1,
        StopBits2 = 2
    }

    public enum ETimeout : short
    { 
        Nonblocking, 
        Blocking
    };
}
