/*
 * Wraps a native hardware-information record from the device control server and exposes its fields
 * as .NET properties. Most getters pass a field straight through. DeviceStatus and NIOSRevision
 * turn raw byte arrays into display strings, with fixed placeholders when an array is null, and
 * the flag getters convert native values to Boolean. Only the board revision, device type,
 * retainer and serial number can be written back into the record, which StructBase returns. Equals
 * compares two wrappers, or a wrapper and a raw record, through these derived property values
 * rather than through the raw fields.
 */
using System;
using DeviceCtrlSvrLib;

namespace GALDEVIO.Zaldavex.CAMCLRLib {
    /*! \brief HardwareInfo
     * .NET Interface wrapper class for _HardwareInfo structure
     */
    public class HardwareInfo
    {
        //Data
        private _HardwareInfo m_HWInfo;

        //Constructors

        public HardwareInfo()
        {
        }

        /// <summary>
        /// Wraps the record as received; no field is checked or normalized here.
        /// </summary>
        public HardwareInfo(_HardwareInfo u_HWInfo)
        {
            m_HWInfo = u_HWInfo;
        }

        /// <summary>
        /// Takes over the other wrapper's record by reading its private field directly.
        /// </summary>
        public HardwareInfo(HardwareInfo u_HWInfo)
        {
            m_HWInfo = u_HWInfo.m_HWInfo;
        }

        public _HardwareInfo StructBase
        {
            get
            {
                return m_HWInfo;
            }
        }

        public String DeviceStatus
        {
            get
            {
                if (m_HWInfo.abyDeviceStatus == null)
                    return "0x00000000:00000000:00000000:00000000:00000000";

                // Works on a copy, so reversing the bytes leaves the record's own array in its
                // original order.
                byte[] tmpByteArray = new byte[m_HWInfo.abyDeviceStatus.Length];
                Array.Copy(m_HWInfo.abyDeviceStatus, tmpByteArray, m_HWInfo.abyDeviceStatus.Length);

                // Reversed so the highest-index byte is printed first, which reads the array as
                // one big-endian value.
                Array.Reverse(tmpByteArray);

                // BitConverter gives uppercase hex pairs joined by dashes, such as "0A-FF-...";
                // the dashes are stripped next.
                string theString = BitConverter.ToString(tmpByteArray);

                theString = theString.Replace("-", "");
                // Drops the first eight hex digits, which are the four highest-index bytes of the
                // original array; an array shorter than four bytes makes Remove throw.
                theString = theString.Remove(0, 8);
                // Colons go in from the highest position down, so each insert leaves the lower
                // positions where they were. With a 24-byte array there are 48 digits, 40 after
                // the removal, split into five groups of eight: the same shape as the null
                // placeholder. Fewer than 20 bytes make this first Insert throw.
                theString = theString.Insert(32, ":");
                theString = theString.Insert(24, ":");
                theString = theString.Insert(16, ":");
                theString = theString.Insert(8, ":");
                theString = "0x" + theString;

                return theString;
            }
        }

        public String NIOSRevision
        {
            get
            {
                if (m_HWInfo.acNIOSRevision == null)
                    return "xxxxxxxxxx";

                // Reads only up to the first zero byte, so trailing zero padding is not part of
                // the string.
                return NativeConverter.SByteCharArrayToString(m_HWInfo.acNIOSRevision);
            }
        }

        public Boolean SupportsAnalogMode
        {
            get
            {
                // Convert.ToBoolean turns any nonzero numeric flag into true; the three flag
                // getters below work the same way.
                return Convert.ToBoolean(m_HWInfo.boSupportsAnalogMode);
            }
        }

        public Boolean SupportsDigitalGauge
        {
            get
            {
                return Convert.ToBoolean(m_HWInfo.boSupportsDigitalGauge);
            }
        }

        public Boolean SupportsSimmerMode
        {
            get
            {
                return Convert.ToBoolean(m_HWInfo.boSupportsSimmerMode);
            }
        }

        public Boolean SvcKeyActiveButExpired
        {
            get
            {
                return Convert.ToBoolean(m_HWInfo.boSvcKeyActiveButExpired);
            }
        }

        /// <summary>
        /// Writable, like DeviceTypeID, Retainer and SerialNumber; the new value goes into the
        /// wrapped record and is what StructBase then returns.
        /// </summary>
        public _EBoardRevisionID BoardRevisionID
        {
            get
            {
                return m_HWInfo.eBoardRevisionID;
            }

            set
            {
                m_HWInfo.eBoardRevisionID = value;
            }
        }

        public _EDeviceTypeID DetectedBackplaneID
        {
            get
            {
                return m_HWInfo.eDetectedBackplaneID;
            }
        }

        public _EDeviceTypeID DeviceTypeID
        {
            get
            {
                return m_HWInfo.eDeviceTypeID;
            }

            set
            {
                m_HWInfo.eDeviceTypeID = value;
            }
        }

        public UInt32 EPU_MBU_ID
        {
            get
            {
                return m_HWInfo.uiEPU_MBU_ID;
            }
        }

        public UInt32 MaxPulses
        {
            get
            {
                return m_HWInfo.uiMaxPulses;
            }
        }

        public UInt32 MinPulses
        {
            get
            {
                return m_HWInfo.uiMinPulses;
            }
        }

        public UInt32 NIOSModuleID
        {
            get
            {
                return m_HWInfo.uiNIOSModuleID;
            }
        }

        public UInt32 RandomMode
        {
            get
            {
                return m_HWInfo.uiRandomMode;
            }
        }

        public UInt32 Retainer
        {
            get
            {
                return m_HWInfo.uiRetainer;
            }

            set
            {
                m_HWInfo.uiRetainer = value;
            }
        }

        public UInt32 SerialNumber
        {
            get
            {
                return m_HWInfo.uiSerialNumber;
            }

            set
            {
                m_HWInfo.uiSerialNumber = value;
            }
        }

        public UInt32 UABID
        {
            get
            {
                return m_HWInfo.uiUABID;
            }
        }

        public UInt16 RemainingBrakeCoolingTimeSec
        {
            get
            {
                return m_HWInfo.usRemainingBrakeCoolingTimeSec;
            }
        }

        public UInt16 RemainingSvcTimeSec
        {
            get
            {
                return m_HWInfo.usRemainingSvcTimeSec;
            }
        }

        /// <summary>
        /// Accepts a raw _HardwareInfo, which is wrapped on the fly, or another HardwareInfo; null
        /// or any other type gives false.
        /// </summary>
        public override Boolean Equals(Object obj)
        {
            if (obj == null)
                return false;

            HardwareInfo tmpHardwareInfo;

            // Checking if the object is of type _HardwareInfo
            if (obj is _HardwareInfo)
                tmpHardwareInfo = new HardwareInfo((_HardwareInfo)obj);
            else
                if (obj is HardwareInfo) // Check if the object is of type HardwareInfo
                tmpHardwareInfo = obj as HardwareInfo;
            else
                return false;

            // Compares through the properties, so the status and revision arrays are matched as
            // formatted strings. For example, a null status array equals an all-zero 24-byte one,
            // because both format to the zero placeholder. RemainingBrakeCoolingTimeSec and
            // RemainingSvcTimeSec take no part in the comparison.
            return (tmpHardwareInfo.BoardRevisionID             == this.BoardRevisionID) &&
                   (tmpHardwareInfo.DeviceStatus                == this.DeviceStatus) &&
                   (tmpHardwareInfo.NIOSRevision                == this.NIOSRevision) &&
                   (tmpHardwareInfo.SupportsDigitalGauge        == this.SupportsDigitalGauge) &&
                   (tmpHardwareInfo.SupportsSimmerMode          == this.SupportsSimmerMode) &&
                   (tmpHardwareInfo.SupportsAnalogMode          == this.SupportsAnalogMode) &&
                   (tmpHardwareInfo.Retainer                    == this.Retainer) &&
                   (tmpHardwareInfo.UABID                       == this.UABID) &&
                   (tmpHardwareInfo.SerialNumber                == this.SerialNumber) &&
                   (tmpHardwareInfo.EPU_MBU_ID                  == this.EPU_MBU_ID) &&
                   (tmpHardwareInfo.MaxPulses                   == this.MaxPulses) &&
                   (tmpHardwareInfo.MinPulses                   == this.MinPulses) &&
                   (tmpHardwareInfo.RandomMode                  == this.RandomMode) &&
                   (tmpHardwareInfo.DetectedBackplaneID         == this.DetectedBackplaneID) &&
                   (tmpHardwareInfo.DeviceTypeID                == this.DeviceTypeID) &&
                   (tmpHardwareInfo.NIOSModuleID                == this.NIOSModuleID) &&
                   (tmpHardwareInfo.SvcKeyActiveButExpired      == this.SvcKeyActiveButExpired);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
