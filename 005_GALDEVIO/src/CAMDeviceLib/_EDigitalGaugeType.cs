/*
 * Gauge signal kind as int codes: 0 none, 1 pulses, 2 analog.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EDigitalGaugeType'
    public enum _EDigitalGaugeType // : int 
    {
        DigitalGaugeType_None = 0,
        DigitalGaugeType_Pulses = 1,
        DigitalGaugeType_Analog = 2,
    }
}
