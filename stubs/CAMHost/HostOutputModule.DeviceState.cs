// The output module's report of the device's state (stand-in, see HostOutputModule.cs): as the host,
// it pushes the active device's retainer, channels, focus wizard support, axes, drum, pressure,
// laser power and suction setup to the device and arranger view models once they are set and after
// a device change; a change of the drum's counter bearing, clamps or vacuum on the device, a suction
// test and a UV lamp test are pushed as they happen. The job's print form (the arranger's canvas:
// circumference and screen length, with the device's screen offsets, crash sensor and type of
// output) is pushed with them, and again when the job is loaded or its size changes. The device
// capabilities the settings do not keep are the HostCAMDevice properties below. The device's panel
// messages are pushed with its state (HostOutputModule.PanelMessages.cs).
using System;
using CAMInterOpLib;

namespace CAMHost
{
    public partial class HostCAMDevice
    {
        /// <summary>The focus wizard support the host reports (0: none).</summary>
        public _ESupportFocusWizard FocusWizardSupport { get; set; }
        public _EZAxisType ZAxisType { get; set; }
        public double AxisZDistanceMaxMM { get; set; } = double.MaxValue;
        /// <summary>The counter bearing locks the printform (SetBearingStatus).</summary>
        public bool PrintformLockingSupported { get; set; }
        /// <summary>The drum has tension roller claws (SetClampStatus).</summary>
        public bool TensionRollerClawsSupported { get; set; }

        /// <summary>The counter bearing, the clamps or the drum vacuum changed.</summary>
        public event EventHandler DrumStateChanged;

        private void OnDrumStateChanged()
        {
            DrumStateChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The fixing of the current retainer.</summary>
        internal HostFixing CurrentFixing
        {
            get { return Fixing(Settings.CurrentRetainerNr); }
        }
    }

    public partial class HostOutputModule
    {
        private IArrangerVM m_ArrangerVM;
        private IDeviceVM m_DeviceVM;
        private HostCAMDevice m_WatchedDevice;
        private HostArranger m_WatchedArranger;

        /// <summary>The arranger view model the host pushes to (positioning areas, retainer, device changes); may stay null.</summary>
        public IArrangerVM ArrangerVM
        {
            get { return m_ArrangerVM; }
            set
            {
                m_ArrangerVM = value;
                PushDeviceState();
            }
        }

        /// <summary>The device view model the host pushes to (device state, axis positions, job ends); may stay null.</summary>
        public IDeviceVM DeviceVM
        {
            get { return m_DeviceVM; }
            set
            {
                m_DeviceVM = value;
                PushDeviceState();
            }
        }

        /// <summary>
        /// Pushes the active device's state to the view models set, as the host does when they are
        /// handed to it and after a device change; the device's drum changes are pushed from then on.
        /// </summary>
        public void PushDeviceState()
        {
            HostCAMDevice device = ModuleMgr.ActiveDevice;
            if (m_WatchedDevice != device)
            {
                if (m_WatchedDevice != null)
                {
                    m_WatchedDevice.DrumStateChanged -= OnDeviceDrumStateChanged;
                }
                m_WatchedDevice = device;
                device.DrumStateChanged += OnDeviceDrumStateChanged;
            }
            HostDeviceSettings s = device.Settings;
            HostFixing f = device.CurrentFixing;
            ArrangerVM?.RetainerValid(s.CurrentRetainerValid, s.CurrentRetainerNr, f.ManualXZeroPosAllowed, f.SupportVariableRetainerSize);
            if (DeviceVM == null)
            {
                return;
            }
            PushPanelMessages(device);
            DeviceVM.SetNrOfChannels((uint)s.Channels.Count);
            DeviceVM.SetFocusWizardSupport(device.FocusWizardSupport);
            DeviceVM.UpdateAxisParameter(s.AxisXSpindleAscent, s.AxisXSpeedFactor, s.AxisXDistanceHomeStart, s.AxisXDistanceMax, s.Configuration.eSupportsAxisZ != 0, device.ZAxisType, s.AxisZSpindleAscent, device.AxisZDistanceMaxMM);
            DeviceVM.UpdateRotationDriveParameter(s.MinSpeedMPS, s.MaxSpeedMPS, device.PrintformLockingSupported, device.TensionRollerClawsSupported);
            DeviceVM.UpdateAirPressureSetup(s.Configuration.boDisplayInflatedPressure != 0, "Pressure [mbar]", 0.0, 0.0, 0.0, 0.0, 0);
            DeviceVM.UpdateLaserPowerSetup((uint)s.RequiredPower.Length, s.RequiredPower, s.PowerWarningTolerance, s.PowerErrorTolerance);
            // The device is a suction device (ISuction) without analog vacuum sensors.
            DeviceVM.UpdateSuctionSetup(true, default(_EVacuumSensorAvailability), s.Suction[0], s.Suction[1], s.Suction[2], s.Suction[3]);
            DeviceVM.RetainerValid(s.CurrentRetainerValid != 0, s.CurrentRetainerNr, f.ManualXZeroPosAllowed != 0, f.SupportVariableRetainerSize != 0, (_EPrintformMeasurementMode)f.PrintformMeasurementMode, f.PrintformMeasurementAutoFocus != 0);
            PushDrumState(device);
            PushPrintform();
        }

        private void OnDeviceDrumStateChanged(object u_Device, EventArgs u_Args)
        {
            if (u_Device == ModuleMgr.ActiveDevice)
            {
                PushDrumState((HostCAMDevice)u_Device);
            }
        }

        /// <summary>
        /// The blow-up pressure (mbar) and the drum vacuum (full while on) with the current
        /// retainer's gauge and error level; the counter bearing down locks the printform, the
        /// clamps open are the opened tension roller claws. The stand-in's cover is closed, not locked.
        /// </summary>
        private void PushDrumState(HostCAMDevice u_Device)
        {
            if (DeviceVM == null)
            {
                return;
            }
            HostDeviceSettings s = u_Device.Settings;
            HostFixing f = u_Device.CurrentFixing;
            double dbPressure;
            u_Device.GetCurrrentBlowUpSensorValue(CAMDeviceLib._EBlowupValueUnit.BlowupValueUnit_mbar, out dbPressure);
            DeviceVM.UpdatePressure(dbPressure, f.DrumVacuumDisplayGauge != 0, s.DrumVacuumOn != 0 ? 100.0 : 0.0, f.DrumVacuumErrorLevelPercent);
            DeviceVM.UpdateCoverAndPrintformLockStateAndTensionRollerClaws(true, false, s.BearingStatus == CAMDeviceLib._EBearingStatus.BearingStatus_Down, s.ClampStatus == CAMDeviceLib._EClampStatus.ClampStatus_Open);
        }

        /// <summary>
        /// The job's print form: the arranger's canvas height is its circumference, its width the
        /// screen length; the active device adds its screen offsets, its crash sensor (a facility)
        /// and whether it outputs endless. The canvas size changes are pushed from then on.
        /// </summary>
        private void PushPrintform()
        {
            if (m_WatchedArranger != Arranger)
            {
                if (m_WatchedArranger != null)
                {
                    m_WatchedArranger.CanvasSizeChanged -= OnArrangerCanvasSizeChanged;
                }
                m_WatchedArranger = Arranger;
                Arranger.CanvasSizeChanged += OnArrangerCanvasSizeChanged;
            }
            HostDeviceSettings s = ModuleMgr.ActiveDevice.Settings;
            bool boCrashSensor = (s.Facilities & (uint)CAMDeviceLib._EFacilities.Facilities_CrashSensor) != 0;
            bool boEndless = s.TypeOfOutputDevice == CAMDeviceLib._ETypeOfOutputDevice.TypeOfOutputDevice_Endless;
            DeviceVM?.UpdatePrintingFormParameter(Arranger.CanvasHeight, Arranger.CanvasWidth, s.Capabilities[4], s.Capabilities[5], boCrashSensor, boEndless);
        }

        private void OnArrangerCanvasSizeChanged(object u_Arranger, EventArgs u_Args)
        {
            PushPrintform();
        }

        /// <summary>
        /// The suction runs at the test's power until stopped; warning and error come from the
        /// device's suction thresholds.
        /// </summary>
        private void PushSuction(_ESuctionCmd u_eCmd, double u_dbValuePercent)
        {
            bool boOn = u_eCmd == _ESuctionCmd.SuctionCmd_Start;
            double dbValue = boOn ? u_dbValuePercent : 0.0;
            double[] s = ModuleMgr.ActiveDevice.Settings.Suction;
            DeviceVM?.UpdateSuctionParameter(boOn, dbValue, 0.0, boOn && (dbValue < s[0] || dbValue > s[1]), boOn && (dbValue < s[2] || dbValue > s[3]));
        }

        /// <summary>The lamp exposes with the desired intensity until stopped.</summary>
        private void PushExposure(_EUVLampCmd u_eCmd, double u_dbDesiredIntensityPercent)
        {
            double dbIntensity = u_eCmd == _EUVLampCmd.UVLampCmd_Start ? u_dbDesiredIntensityPercent : 0.0;
            DeviceVM?.UpdateExposureIntensity(dbIntensity, dbIntensity);
        }
    }
}
