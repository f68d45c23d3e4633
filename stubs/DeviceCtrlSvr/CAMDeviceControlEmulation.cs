// Stands in for the coclass CAMDeviceControl of the device control server (COM type library DeviceCtrlSvrLib;
// the coclass interface CAMDeviceControl and IUCXDeviceControl are declared in InterOpLibs). The real server drives a
// laser engraving machine over its control boards (UCB/UCX with NIOS, safety PLC, drives). This one keeps an
// emulated machine in memory: hardware info and device configuration, axes that move in time at the requested
// step frequency and can be stopped, drum and EVRARIA, laser channels, an output queue, the standard IOs of the
// safety PLC, board ports and I2C registers, the UHX peripherals and the scope measurement. The service tool's main
// window creates it where no COM class of the server is registered (ProgID "DeviceCtrlSvr.CAMDeviceControl").
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;

using DeviceCtrlSvrLib;

namespace DeviceCtrlSvr
{
    /// <summary>
    /// Keeps the whole emulated machine in private fields and dictionaries guarded by the one lock
    /// m_Lock, which each public call takes while it reads or changes them. Nothing runs in the
    /// background: the drum angle, the draining of the output queue and the scope samples are
    /// worked out from the Stopwatch m_Clock at the moment a caller asks for them. An axis move
    /// runs on the caller's own thread and polls every 5 ms until its steps are done. A stop block
    /// only sets the axis's volatile stop flag, without taking the lock, so it can end a move that
    /// another thread is waiting in. Reads of an IO, port, register or channel power that was never
    /// written return zero.
    /// </summary>
    public class CAMDeviceControlEmulation : CAMDeviceControl, IUCXDeviceControl
    {
        #region Emulated machine
        /// <summary>
        /// Travel of each emulated axis in steps; the home sensor is at 0, the front sensor at the end.
        /// </summary>
        public const uint AxisTravelSteps = 1000000;
        /// <summary>
        /// The rotation drive reports "below SSM limit" (safe speed monitoring) under this speed.
        /// </summary>
        public const uint SSMLimitRpm = 60;
        /// <summary>
        /// Rows of the output queue the emulated output writes per second.
        /// </summary>
        public const uint OutputRowsPerSecond = 1000;

        private readonly object m_Lock = new object();
        private readonly Stopwatch m_Clock = Stopwatch.StartNew();

        private _HardwareInfo m_sHardwareInfo;
        private _DeviceConfig m_sDeviceConfig;

        private class EmulatedAxis
        {
            public uint uiPosition;
            public uint uiRemainingSteps;
            public bool boMoving;
            public volatile bool boStopRequested;
        }
        private readonly EmulatedAxis[] m_aAxes = { new EmulatedAxis(), new EmulatedAxis(), new EmulatedAxis() };
        private readonly Dictionary<_ELinearAxis, _SMotionParaLinPlusStopPara> m_MotionParams = new Dictionary<_ELinearAxis, _SMotionParaLinPlusStopPara>();

        private _DrumParams m_sDrumParams;
        private double m_dbDrumStartMinutes;
        private bool m_boCaptureMinMax;
        private uint m_uiSpeedMin = uint.MaxValue;
        private uint m_uiSpeedMax;

        private readonly Dictionary<uint, uint> m_ChannelPower10Watt = new Dictionary<uint, uint>();
        private ulong m_ui64ChannelStatus;

        private _OutputParams m_sOutputParams;
        private _EOutputQueueMode m_eQueueMode = _EOutputQueueMode.OutputQueueModeIdle;
        private _EFacilities m_eFacilities;
        private _EAMUMode m_eAMUMode;
        private AMURamp m_AMURamp;
        private uint m_uiAMUChannels;
        private double m_dbQueuedRows;
        private double m_dbQueueTime;
        private uint m_uiDelayedRows;
        private uint m_uiMaxBufferedRows;
        private _EBankId m_eBank = _EBankId.PB;

        private readonly Dictionary<int, sbyte> m_DI = new Dictionary<int, sbyte>();
        private readonly Dictionary<int, sbyte[]> m_DO = new Dictionary<int, sbyte[]>();
        private readonly Dictionary<int, double> m_AI = new Dictionary<int, double>();
        private readonly Dictionary<int, Tuple<double, sbyte>> m_AO = new Dictionary<int, Tuple<double, sbyte>>();

        private readonly Dictionary<ushort, ushort> m_Ports = new Dictionary<ushort, ushort>();
        private readonly Dictionary<string, uint> m_PortsExtended = new Dictionary<string, uint>();
        private readonly Dictionary<uint, ushort> m_I2CRegisters = new Dictionary<uint, ushort>();
        private byte m_bySuppressOutput;
        private byte[] m_abyUCXDownload = new byte[0];
        private ushort m_wUHXOutputs;
        private readonly StringBuilder m_Console = new StringBuilder();

        private _SScopeMeasurement m_sScope;
        private double m_dbScopeLastSampleMs;

        /// <summary>
        /// A machine of type u_eDeviceType whose configuration names u_byPLCType (a CAMDeviceLib._EPLCType value),
        /// with X and Z axis, at rest with its service switch off (no service access; only a test's own call turns it on).
        /// </summary>
        public CAMDeviceControlEmulation(_EDeviceTypeID u_eDeviceType, byte u_byPLCType)
        {
            m_sHardwareInfo.eDeviceTypeID = u_eDeviceType;
            m_sHardwareInfo.eDetectedBackplaneID = u_eDeviceType;
            m_sHardwareInfo.eBoardRevisionID = _EBoardRevisionID.BoardRevisionID_2Z;
            m_sHardwareInfo.uiSerialNumber = 1;
            m_sHardwareInfo.acNIOSRevision = new sbyte[256];
            byte[] abyRevision = Encoding.ASCII.GetBytes("Emulation");
            for (int i = 0; i < abyRevision.Length; i++)
                m_sHardwareInfo.acNIOSRevision[i] = (sbyte)abyRevision[i];
            m_sHardwareInfo.abyDeviceStatus = new byte[24];
            m_sDeviceConfig.ePLCType = u_byPLCType;
            m_sDeviceConfig.boUseAxisX = 1;
            m_sDeviceConfig.boUseAxisZ = 1;
            m_sDeviceConfig.eDriveXConfigIdx = 255;
            m_sDeviceConfig.eDriveYConfigIdx = 255;
        }

        /// <summary>
        /// The machine the service tool opens: an ATLAS NXT with its Beckhoff safety PLC.
        /// </summary>
        public CAMDeviceControlEmulation() : this(_EDeviceTypeID.DT_ATLAS_NXT, (byte)CAMDeviceLib._EPLCType.ePLCType_Beckhoff)
        {
        }

        /// <summary>
        /// Reports another device type from now on, as the controller of another machine does.
        /// </summary>
        public void SetDeviceType(_EDeviceTypeID u_eDeviceType)
        {
            lock (m_Lock)
            {
                m_sHardwareInfo.eDeviceTypeID = u_eDeviceType;
                m_sHardwareInfo.eDetectedBackplaneID = u_eDeviceType;
            }
        }

        /// <summary>
        /// Sets or clears one status bit of the emulated machine (e.g. the service switch).
        /// </summary>
        public void SetDeviceStatusBit(_EDeviceStatusBits u_eBit, bool u_boSet)
        {
            lock (m_Lock)
            {
                int inByte = (int)u_eBit / 8;
                byte byMask = (byte)(1 << ((int)u_eBit % 8));
                m_sHardwareInfo.abyDeviceStatus[inByte] = (byte)(u_boSet ? m_sHardwareInfo.abyDeviceStatus[inByte] | byMask : m_sHardwareInfo.abyDeviceStatus[inByte] & ~byMask);
            }
        }
        #endregion

        #region Hardware info, configuration
        /// <summary>
        /// The status bits include the rotation drive being below its SSM limit.
        /// </summary>
        public void GetHardwareInfo(ref _HardwareInfo u_pHardwareInfo)
        {
            lock (m_Lock)
            {
                SetDeviceStatusBit(_EDeviceStatusBits.DeviceStatus_StatusRotationDriveBelowSSMLimit, GetDrumSpeed() < SSMLimitRpm);
                u_pHardwareInfo = m_sHardwareInfo;
                u_pHardwareInfo.acNIOSRevision = (sbyte[])m_sHardwareInfo.acNIOSRevision.Clone();
                u_pHardwareInfo.abyDeviceStatus = (byte[])m_sHardwareInfo.abyDeviceStatus.Clone();
            }
        }

        public void GetDeviceConfig(ref _DeviceConfig u_pDeviceConfig)
        {
            lock (m_Lock)
                u_pDeviceConfig = m_sDeviceConfig;
        }

        public void SetDeviceConfig(ref _DeviceConfig u_pDeviceConfig)
        {
            lock (m_Lock)
                m_sDeviceConfig = u_pDeviceConfig;
        }
        #endregion

        #region Axes
        private EmulatedAxis GetAxis(int u_inAxis, bool u_boConfigured)
        {
            if (!u_boConfigured)
                throw new InvalidOperationException("The axis is not configured on this device");
            return m_aAxes[u_inAxis];
        }

        private void GetAxisStatus(EmulatedAxis u_Axis, ref _AxisStatus u_pAxisStatus)
        {
            lock (m_Lock)
            {
                u_pAxisStatus.uiSteps = u_Axis.uiRemainingSteps;
                u_pAxisStatus.uiAbsolutePositionSlowSteps = u_Axis.uiPosition;
                u_pAxisStatus.uiSTOPositionSlowSteps = u_Axis.uiPosition;
                u_pAxisStatus.boPositionInvalid = 0;
                u_pAxisStatus.boSTOPositionInvalid = 0;
                u_pAxisStatus.boIsMoving = Convert.ToSByte(u_Axis.boMoving);
                u_pAxisStatus.boHomeSensor = u_pAxisStatus.boHomeSwitch = u_pAxisStatus.boHomeSwLimit = Convert.ToSByte(u_Axis.uiPosition == 0);
                u_pAxisStatus.boFrontSensor = u_pAxisStatus.boFrontSwitch = u_pAxisStatus.boFrontSwLimit = Convert.ToSByte(u_Axis.uiPosition == AxisTravelSteps);
            }
        }

        /// <summary>
        /// Moves the axis u_uiSteps steps (a reference run: until the home sensor) at u_uiFrequencyHz steps per
        /// second, stopping at the sensors; returns when the move is done or stopped, with the steps done.
        /// A stop block stops the moving axis and does no steps itself.
        /// </summary>
        private uint MoveAxis(EmulatedAxis u_Axis, bool u_boStop, bool u_boReferencing, bool u_boToFront, uint u_uiSteps, uint u_uiFrequencyHz)
        {
            if (u_boStop)
            {
                u_Axis.boStopRequested = true;
                return 0;
            }
            lock (m_Lock)
            {
                if (u_Axis.boMoving)
                    throw new InvalidOperationException("The axis is moving");
                u_Axis.boMoving = true;
                u_Axis.boStopRequested = false;
                if (u_boReferencing)
                {
                    u_boToFront = false;
                    u_uiSteps = u_Axis.uiPosition;
                }
                u_uiSteps = u_boToFront ? Math.Min(u_uiSteps, AxisTravelSteps - u_Axis.uiPosition) : Math.Min(u_uiSteps, u_Axis.uiPosition);
                u_Axis.uiRemainingSteps = u_uiSteps;
            }
            uint uiStartPos = u_Axis.uiPosition;
            uint uiDone = 0;
            Stopwatch watch = Stopwatch.StartNew();
            while (uiDone < u_uiSteps && !u_Axis.boStopRequested)
            {
                Thread.Sleep(5);
                uiDone = u_uiFrequencyHz == 0 ? u_uiSteps : (uint)Math.Min(u_uiSteps, watch.Elapsed.TotalSeconds * u_uiFrequencyHz);
                lock (m_Lock)
                {
                    u_Axis.uiPosition = u_boToFront ? uiStartPos + uiDone : uiStartPos - uiDone;
                    u_Axis.uiRemainingSteps = u_uiSteps - uiDone;
                }
            }
            lock (m_Lock)
            {
                u_Axis.boMoving = false;
                u_Axis.uiRemainingSteps = 0;
            }
            return uiDone;
        }

        private uint MoveAxis(EmulatedAxis u_Axis, ref _AxisParams u_pAxisParams)
        {
            uint uiFrequency = u_pAxisParams.boFastMode != 0 ? u_pAxisParams.uiFrequencyMaxHz : u_pAxisParams.uiFrequencyMinHz;
            return MoveAxis(u_Axis, u_pAxisParams.boStop != 0, u_pAxisParams.uiStepsReferencing != 0, (int)u_pAxisParams.eAdvanceDirection != 0, u_pAxisParams.uiSteps, uiFrequency);
        }

        public void GetAxisXStatus(ref _AxisStatus u_pAxisStatus, sbyte u_boShowHidden)
        {
            GetAxisStatus(GetAxis(0, m_sDeviceConfig.boUseAxisX != 0), ref u_pAxisStatus);
        }

        public void GetAxisZStatus(ref _AxisStatus u_pAxisStatus, sbyte u_boShowHidden)
        {
            GetAxisStatus(GetAxis(1, m_sDeviceConfig.boUseAxisZ != 0), ref u_pAxisStatus);
        }

        public void GetAxisZMillingStatus(ref _AxisStatus u_pAxisStatus)
        {
            GetAxisStatus(GetAxis(2, m_sDeviceConfig.boHasMillingHead != 0), ref u_pAxisStatus);
        }

        public void SetAxisXParams(ref _AxisParams u_pAxisParams, ref uint u_puiDoneSteps)
        {
            u_puiDoneSteps = MoveAxis(GetAxis(0, m_sDeviceConfig.boUseAxisX != 0), ref u_pAxisParams);
        }

        public void SetAxisZParams(ref _AxisParams u_pAxisParams, ref uint u_puiDoneSteps)
        {
            u_puiDoneSteps = MoveAxis(GetAxis(1, m_sDeviceConfig.boUseAxisZ != 0), ref u_pAxisParams);
        }

        /// <summary>
        /// The milling axis block carries no frequencies: it moves at 1000 steps/s, 10000 in fast mode.
        /// </summary>
        public void SetAxisZMillingParams(ref _AxisParamsMC u_pAxisParams, ref uint u_puiDoneSteps)
        {
            u_puiDoneSteps = MoveAxis(GetAxis(2, m_sDeviceConfig.boHasMillingHead != 0), u_pAxisParams.boStop != 0, u_pAxisParams.boReferencing != 0,
                (int)u_pAxisParams.eAdvanceDirection != 0, u_pAxisParams.uiSteps, u_pAxisParams.boFastMode != 0 ? 10000u : 1000u);
        }

        public void GetLinearAxisMotionParameter(_ELinearAxis u_eLinearAxis, ref _SMotionParaLinPlusStopPara u_pMotionPara)
        {
            lock (m_Lock)
            {
                _SMotionParaLinPlusStopPara sPara;
                if (!m_MotionParams.TryGetValue(u_eLinearAxis, out sPara))
                    sPara.sMotionParaLin.eLinearAxis = u_eLinearAxis;
                u_pMotionPara = sPara;
            }
        }

        public void SetLinearAxisMotionParameter(ref _SMotionParaLin u_pMotionPara)
        {
            lock (m_Lock)
            {
                _SMotionParaLinPlusStopPara sPara;
                m_MotionParams.TryGetValue(u_pMotionPara.eLinearAxis, out sPara);
                sPara.sMotionParaLin = u_pMotionPara;
                m_MotionParams[u_pMotionPara.eLinearAxis] = sPara;
            }
        }
        #endregion

        #region Laser channels
        public void GetChannelStatus(ref _ChannelStatus u_pChannelStatus)
        {
            lock (m_Lock)
                u_pChannelStatus.ui64ChannelStatus = m_ui64ChannelStatus;
        }

        public void GetChannelStatusPID(uint u_uiChannelNr, ref _ChannelStatusPID u_pChannelStatus)
        {
            lock (m_Lock)
            {
                uint uiPower;
                m_ChannelPower10Watt.TryGetValue(u_uiChannelNr, out uiPower);
                u_pChannelStatus.ui64ChannelStatus = m_ui64ChannelStatus;
                u_pChannelStatus.uiPowerSoll10Watt = uiPower;
                u_pChannelStatus.wTimeUnitlWarmUpSec = 0;
            }
        }

        public void SetChannelParams_Managed(ChannelParamsManaged[] u_aChannelParams)
        {
            lock (m_Lock)
            {
                for (uint i = 0; i < u_aChannelParams.Length; i++)
                    m_ChannelPower10Watt[i] = u_aChannelParams[i].uiPower10Watt;
            }
        }
        #endregion

        #region Drum, EVRARIA
        /// <summary>
        /// Maximum speed of the emulated drum (the service tool's default maximum).
        /// </summary>
        public const uint MaxDrumSpeedRpm = 3000;

        /// <summary>
        /// The speed set in rpm; with none (the uncontrolled drum) the share of MaxDrumSpeedRpm set in
        /// 1/10000 (uiDrumSpeed10Permille: 10000 = 100 %).
        /// </summary>
        private uint GetDrumSpeed()
        {
            if (m_sDrumParams.uiDrumSpeedRpm == 0)
                return (uint)((ulong)m_sDrumParams.uiDrumSpeed10Permille * MaxDrumSpeedRpm / 10000);
            return m_sDrumParams.uiDrumSpeedRpm;
        }

        public void SetDrumParams(ref _DrumParams u_pDrumParams)
        {
            lock (m_Lock)
            {
                if (m_sDrumParams.uiDrumSpeedRpm == 0 && u_pDrumParams.uiDrumSpeedRpm != 0)
                    m_dbDrumStartMinutes = m_Clock.Elapsed.TotalMinutes;
                m_sDrumParams = u_pDrumParams;
                if (m_boCaptureMinMax)
                {
                    m_uiSpeedMin = Math.Min(m_uiSpeedMin, GetDrumSpeed());
                    m_uiSpeedMax = Math.Max(m_uiSpeedMax, GetDrumSpeed());
                }
            }
        }

        public void GetRotationSpeed(ref uint u_puiSpeed, ref sbyte u_pboSpeedBelowSSMLimit)
        {
            lock (m_Lock)
            {
                u_puiSpeed = GetDrumSpeed();
                u_pboSpeedBelowSSMLimit = Convert.ToSByte(u_puiSpeed < SSMLimitRpm);
            }
        }

        public void GetRotationSpeedMinMax(ref uint u_puiSpeedMin, ref uint u_puiSpeedMax)
        {
            lock (m_Lock)
            {
                u_puiSpeedMin = m_uiSpeedMin == uint.MaxValue ? 0 : m_uiSpeedMin;
                u_puiSpeedMax = m_uiSpeedMax;
            }
        }

        /// <summary>
        /// Starting the capture starts a new minimum/maximum from the current speed.
        /// </summary>
        public void SetRotationSpeedCapture(sbyte u_boCapture)
        {
            lock (m_Lock)
            {
                m_boCaptureMinMax = u_boCapture != 0;
                if (m_boCaptureMinMax)
                    m_uiSpeedMin = m_uiSpeedMax = GetDrumSpeed();
            }
        }

        public void GetEVRARIAAndEncoderPulses(ref _EVRARIAAndEncoderPulses u_pPulses)
        {
            lock (m_Lock)
            {
                u_pPulses.uiEVRARIAPulses = m_sOutputParams.uiEVRARIAPulses;
                u_pPulses.uiEncoderPulsesA = m_sOutputParams.uiEVRARIAPulses;
                u_pPulses.uiEncoderPulsesB = m_sOutputParams.uiEVRARIAPulses;
                u_pPulses.uiEncoder0Offset = m_sOutputParams.uiEncoder0Offset;
                u_pPulses.eVCOSelectorID = m_sOutputParams.eVCOSelectorID;
                u_pPulses.eEVRARIAStatus = _EIPGStatus.EVRARIAStatusOK;
            }
        }

        /// <summary>
        /// Angle of the drum in degrees, turning at the drum speed since it was started.
        /// </summary>
        public void GetSegmenterPosition(ref double u_pdbPosition)
        {
            lock (m_Lock)
            {
                double dbTurns = (m_Clock.Elapsed.TotalMinutes - m_dbDrumStartMinutes) * GetDrumSpeed();
                u_pdbPosition = (dbTurns - Math.Floor(dbTurns)) * 360.0;
            }
        }

        /// <summary>
        /// The synchronisation impulse comes once per turn while the drum turns.
        /// </summary>
        public void GetSyncImpulse(ref sbyte u_pboSyncImpulse)
        {
            lock (m_Lock)
                u_pboSyncImpulse = Convert.ToSByte(GetDrumSpeed() > 0);
        }
        #endregion

        #region Output
        /// <summary>
        /// The queue is written out at OutputRowsPerSecond while the queue mode is not idle.
        /// </summary>
        private void AdvanceOutput()
        {
            double dbNow = m_Clock.Elapsed.TotalSeconds;
            if (m_eQueueMode != _EOutputQueueMode.OutputQueueModeIdle)
            {
                double dbWritten = Math.Min(m_dbQueuedRows, (dbNow - m_dbQueueTime) * OutputRowsPerSecond);
                m_dbQueuedRows -= dbWritten;
                m_uiDelayedRows += (uint)dbWritten;
            }
            m_dbQueueTime = dbNow;
        }

        public void SetOutputParams(ref _OutputParams u_pOutputParams)
        {
            lock (m_Lock)
                m_sOutputParams = u_pOutputParams;
        }

        public void GetOutputStatus(ref _OutputStatus u_pOutputStatus, sbyte u_boWait)
        {
            lock (m_Lock)
            {
                AdvanceOutput();
                u_pOutputStatus.boOutputActive = Convert.ToSByte(m_dbQueuedRows >= 1);
                u_pOutputStatus.eBankId = m_eBank;
                u_pOutputStatus.uiDelayedRowsAbsolute = m_uiDelayedRows;
                u_pOutputStatus.uiBufferedRows = (uint)m_dbQueuedRows;
                u_pOutputStatus.uiMaxBufferedRows = m_uiMaxBufferedRows;
            }
        }

        public void SetOutputQueueMode(_EOutputQueueMode u_eMode)
        {
            lock (m_Lock)
            {
                AdvanceOutput();
                m_eQueueMode = u_eMode;
            }
        }

        public void SetFacilities(_EFacilities u_eFacilities)
        {
            lock (m_Lock)
                m_eFacilities = u_eFacilities;
        }

        public void SetAMUParams_Managed(_EAMUMode u_eAMUMode, AMURamp u_AMURamp, uint u_uiNrOfChannels)
        {
            lock (m_Lock)
            {
                m_eAMUMode = u_eAMUMode;
                m_AMURamp = u_AMURamp;
                m_uiAMUChannels = u_uiNrOfChannels;
            }
        }

        /// <summary>
        /// Queues one bank of data: its rows are the data size the output parameters recommend.
        /// </summary>
        public void Write_Managed(byte[] u_pucData)
        {
            lock (m_Lock)
            {
                AdvanceOutput();
                m_dbQueuedRows += Math.Max(1, u_pucData.Length / Math.Max(1, m_sOutputParams.uiRecommendedDataSize));
                m_uiMaxBufferedRows = Math.Max(m_uiMaxBufferedRows, (uint)m_dbQueuedRows);
                m_eBank = m_eBank == _EBankId.PA ? _EBankId.PB : _EBankId.PA;
            }
        }
        #endregion

        #region Safety PLC standard IOs
        public void GetSafetyPLCStdDI(_EPLCDigitalInput u_eInput, ref sbyte u_pboValue)
        {
            lock (m_Lock)
            {
                sbyte sbValue;
                m_DI.TryGetValue((int)u_eInput, out sbValue);
                u_pboValue = sbValue;
            }
        }

        public void GetSafetyPLCStdDO(_EPLCDigitalOutput u_eOutput, ref sbyte u_pboValue, ref sbyte u_pboForced)
        {
            lock (m_Lock)
            {
                sbyte[] asbState;
                if (!m_DO.TryGetValue((int)u_eOutput, out asbState))
                    asbState = new sbyte[2];
                u_pboValue = asbState[0];
                u_pboForced = asbState[1];
            }
        }

        /// <summary>
        /// Forcing an output sets it to the value; an output not forced stays as the PLC program drives it,
        /// which in the emulation is off.
        /// </summary>
        public void SetSafetyPLCStdDO(_EPLCDigitalOutput u_eOutput, sbyte u_boValue, sbyte u_boForced)
        {
            lock (m_Lock)
                m_DO[(int)u_eOutput] = new sbyte[] { u_boForced != 0 ? u_boValue : (sbyte)0, u_boForced };
        }

        public void GetSafetyPLCStdAI(_EPLCAnalogInput u_eInput, ref double u_pdbValue)
        {
            lock (m_Lock)
            {
                double dbValue;
                m_AI.TryGetValue((int)u_eInput, out dbValue);
                u_pdbValue = dbValue;
            }
        }

        public void GetSafetyPLCStdAO(_EPLCAnalogOutput u_eOutput, ref double u_pdbValue, ref sbyte u_pboForced)
        {
            lock (m_Lock)
            {
                Tuple<double, sbyte> state;
                if (!m_AO.TryGetValue((int)u_eOutput, out state))
                    state = Tuple.Create(0.0, (sbyte)0);
                u_pdbValue = state.Item1;
                u_pboForced = state.Item2;
            }
        }

        public void SetSafetyPLCStdAO(_EPLCAnalogOutput u_eOutput, double u_dbValue, sbyte u_boForced)
        {
            lock (m_Lock)
                m_AO[(int)u_eOutput] = Tuple.Create(u_boForced != 0 ? u_dbValue : 0.0, u_boForced);
        }
        #endregion

        #region Scope measurement
        public void SetScopeMeasurement(ref _SScopeMeasurement u_pScopeMeasurement)
        {
            lock (m_Lock)
            {
                m_sScope = u_pScopeMeasurement;
                m_dbScopeLastSampleMs = m_Clock.Elapsed.TotalMilliseconds;
            }
        }

        /// <summary>
        /// The samples since the last call (at most 400), each holding the selected signals in bit order: the scope
        /// signals (desired and actual laser power: the power of channel 0 in W, or the wave generator's level; the
        /// modulation and temperature, which nothing sets, 0), then the selected digital inputs (0/1), then the
        /// selected analog inputs.
        /// </summary>
        public void GetScopeMeasurementData(out float[] u_pflData)
        {
            lock (m_Lock)
            {
                List<float> data = new List<float>();
                double dbNow = m_Clock.Elapsed.TotalMilliseconds;
                int inPeriod = Math.Max((int)m_sScope.m_wSamplePeriodMS, 1);
                int inSamples = Math.Min(400, (int)((dbNow - m_dbScopeLastSampleMs) / inPeriod));
                m_dbScopeLastSampleMs += inSamples * inPeriod;
                uint uiPower;
                m_ChannelPower10Watt.TryGetValue(0, out uiPower);
                for (int s = 0; s < inSamples && (m_sScope.m_eSignals != 0 || m_sScope.m_qwDISignals != 0 || m_sScope.m_dwAISignals != 0); s++)
                {
                    double dbPower = uiPower / 10.0;
                    if (m_sScope.m_wDesiredValuePeriodMS > 0)
                        dbPower = ((long)(m_dbScopeLastSampleMs - (inSamples - s) * inPeriod) / m_sScope.m_wDesiredValuePeriodMS) % 2 == 0 ? m_sScope.m_wDesiredLaserPower1_Watt10 / 10.0 : m_sScope.m_wDesiredLaserPower2_Watt10 / 10.0;
                    for (int bit = 0; bit < 32; bit++)
                        if (((int)m_sScope.m_eSignals & (1 << bit)) != 0)
                            data.Add((1 << bit) <= (int)_EScopeSignals.ScopeSignal_LaserPowerActual ? (float)dbPower : 0f);
                    for (int bit = 0; bit < 64; bit++)
                        if ((m_sScope.m_qwDISignals & (1UL << bit)) != 0)
                        {
                            sbyte sbValue;
                            m_DI.TryGetValue(bit, out sbValue);
                            data.Add(sbValue);
                        }
                    for (int bit = 0; bit < 32; bit++)
                        if ((m_sScope.m_dwAISignals & (1U << bit)) != 0)
                        {
                            double dbValue;
                            m_AI.TryGetValue(bit, out dbValue);
                            data.Add((float)dbValue);
                        }
                }
                u_pflData = data.ToArray();
            }
        }
        #endregion

        #region Board ports, I2C, console
        public void ReadPort_Managed(ushort u_usAddress, ushort[] u_ausData)
        {
            lock (m_Lock)
            {
                for (int i = 0; i < u_ausData.Length; i++)
                {
                    ushort usValue;
                    m_Ports.TryGetValue((ushort)(u_usAddress + i), out usValue);
                    u_ausData[i] = usValue;
                }
            }
        }

        public void WritePort_Managed(ushort u_usAddress, ushort[] u_ausData)
        {
            lock (m_Lock)
            {
                for (int i = 0; i < u_ausData.Length; i++)
                    m_Ports[(ushort)(u_usAddress + i)] = u_ausData[i];
            }
        }

        private static string GetPortKey(sbyte u_boNIOSSystemAddress, sbyte u_boSPISlave, sbyte u_boI2CSlave, byte u_bySlave, uint u_uiAddress)
        {
            return string.Format("{0}/{1}/{2}/{3}/{4}", u_boNIOSSystemAddress != 0, u_boSPISlave != 0, u_boI2CSlave != 0, u_bySlave, u_uiAddress);
        }

        public void ReadPortExtended(sbyte u_boNIOSSystemAddress, sbyte u_boSPISlave, sbyte u_boI2CSlave, byte u_bySlave, uint u_uiAddress, ref uint u_puiData)
        {
            lock (m_Lock)
            {
                uint uiValue;
                m_PortsExtended.TryGetValue(GetPortKey(u_boNIOSSystemAddress, u_boSPISlave, u_boI2CSlave, u_bySlave, u_uiAddress), out uiValue);
                u_puiData = uiValue;
            }
        }

        public void WritePortExtended(sbyte u_boNIOSSystemAddress, sbyte u_boSPISlave, sbyte u_boI2CSlave, byte u_bySlave, uint u_uiAddress, uint u_uiData)
        {
            lock (m_Lock)
                m_PortsExtended[GetPortKey(u_boNIOSSystemAddress, u_boSPISlave, u_boI2CSlave, u_bySlave, u_uiAddress)] = u_uiData;
        }

        public void ReadSPItoI2CData(uint u_uiModule, uint u_uiRegisterAddress, ref ushort u_pusData, out sbyte u_pboSuccess)
        {
            lock (m_Lock)
            {
                ushort usValue;
                m_I2CRegisters.TryGetValue((u_uiModule << 16) | u_uiRegisterAddress, out usValue);
                u_pusData = usValue;
                u_pboSuccess = 1;
            }
        }

        public void WriteSPItoI2CData(uint u_uiModule, uint u_uiRegisterAddress, ushort u_usData, sbyte u_boSaveToFlash, out sbyte u_pboSuccess)
        {
            lock (m_Lock)
            {
                m_I2CRegisters[(u_uiModule << 16) | u_uiRegisterAddress] = u_usData;
                u_pboSuccess = 1;
            }
        }

        /// <summary>
        /// Writes one word to the SPI-to-I2C bridge and returns its answer, the word read back.
        /// </summary>
        public void WriteSPItoI2CDataSimple(uint u_uiAddress, ref ushort u_pusData)
        {
            lock (m_Lock)
                m_I2CRegisters[u_uiAddress] = u_pusData;
        }

        public void WriteConsoleString(sbyte[] u_achString)
        {
            lock (m_Lock)
            {
                foreach (sbyte ch in u_achString)
                {
                    if (ch == 8 && m_Console.Length > 0)
                        m_Console.Length--;
                    else if (ch != 8)
                        m_Console.Append((char)ch);
                }
            }
        }
        #endregion

        #region UCX
        public void UCXTest_Managed(_EUCXTestFkt u_eTestFkt, byte[] u_abyData)
        {
            lock (m_Lock)
            {
                if (u_eTestFkt == _EUCXTestFkt.Test_Download)
                    m_abyUCXDownload = (byte[])u_abyData.Clone();
                else if (u_abyData.Length > 0)
                    m_bySuppressOutput = u_abyData[0];
            }
        }

        public void UCXTest(_EUCXTestFkt u_eTestFkt, ref byte u_pbyValue, int u_inSize)
        {
            lock (m_Lock)
            {
                if (u_eTestFkt == _EUCXTestFkt.UCXTestFkt_SuppressOutput)
                    m_bySuppressOutput = u_pbyValue;
            }
        }

        private static _SUHXPeriphValue PeriphValue(int u_inValue, int u_inMin, int u_inMax)
        {
            return new _SUHXPeriphValue { wValue = (short)u_inValue, wMinValue = (short)u_inMin, wMaxValue = (short)u_inMax, bStatus = (byte)(u_inValue < u_inMin || u_inValue > u_inMax ? 3 : 1) };
        }

        /// <summary>
        /// The supplies at their nominal values, 40 % humidity, 25 °C, fans at 3000 rpm; the IO port bits as set.
        /// </summary>
        public void GetUHXPeripheralValues(out _SUHXPeriphValues u_pValues)
        {
            lock (m_Lock)
            {
                u_pValues = new _SUHXPeriphValues
                {
                    s5V_PSU_mV = PeriphValue(5000, 4750, 5250), s5V_Voltage_mV = PeriphValue(5000, 4750, 5250), s5V_Current_mA = PeriphValue(800, 0, 3000),
                    s12V_Voltage_mV = PeriphValue(12000, 11400, 12600), s12V_Current_mA = PeriphValue(500, 0, 2000), s15V_Voltage_mV = PeriphValue(15000, 14250, 15750),
                    s24V_Voltage_mV = PeriphValue(24000, 22800, 25200), s24V_Current_mA = PeriphValue(1200, 0, 5000), sHumidity_RH = PeriphValue(4000, 0, 8000),
                    sTemperature_C = PeriphValue(2500, 0, 6000), sFan_Temp1_C = PeriphValue(2500, 0, 6000), sFan_Temp2_C = PeriphValue(2500, 0, 6000),
                    sFan1_rpm = PeriphValue(3000, 1000, 6000), sFan2_rpm = PeriphValue(3000, 1000, 6000), sFan3_rpm = PeriphValue(3000, 1000, 6000), sFan4_rpm = PeriphValue(3000, 1000, 6000),
                    sX605_Temp_C = PeriphValue(2500, 0, 7000), sX606_Temp_C = PeriphValue(2500, 0, 7000), sX705_Temp_C = PeriphValue(2500, 0, 7000), sX706_Temp_C = PeriphValue(2500, 0, 7000),
                    wIOPorts = m_wUHXOutputs
                };
            }
        }

        public void SetUHXOutputs(ushort u_wPortBits)
        {
            lock (m_Lock)
                m_wUHXOutputs = u_wPortBits;
        }
        #endregion
    }
}
