// The output module's measurements with the focus sensor of the active device (stand-in, see
// HostOutputModule.cs), answered as the host answers them: the print form measurement runs as a job of
// the device (its progress, its measured rows and its end go to the device view model; a valid one
// ends in the analyzed print form dialog, shown with the measurement's tolerance) and the auto
// depth calibration's measurement hands the surface and the depth profile of the engraved test pattern
// to the device view model, which shows them for alignment. The values come from the device's state:
// the sensor's resolution (pulses per mm) and its reading at the surface, the test pattern last
// engraved, the depth the device reaches at full power, the arranged print form and the measured
// circumference.
using System;
using System.Linq;
using CAMInterOpLib;

namespace CAMHost
{
    public partial class HostOutputModule
    {
        /// <summary>Values the focus sensor takes in one revolution of the drum.</summary>
        public const int MeasureSamplesPerRevolution = 5000;

        /// <summary>Name of the print form measurement while it runs as the device's job.</summary>
        public string PrintformMeasurementName { get; set; } = "Printform measurement";

        /// <summary>Whether the device view model accepted the last auto depth calibration measurement.</summary>
        public bool AutoDepthMeasurementAccepted { get; private set; }

        private bool m_boMeasuringPrintform;

        /// <summary>
        /// The device measures the print form as a job with these parameters, which become the
        /// device's; nothing happens while a job runs.
        /// </summary>
        public void StartMeasurePrintform(int u_inAlignmentMode, uint u_uiNrOfRows, double u_dbOffset, double u_dbTolerance, int u_inDisplayMode, sbyte u_boInformSMS)
        {
            Record("StartMeasurePrintform {0} {1} {2} {3} {4} {5}", u_inAlignmentMode, u_uiNrOfRows, u_dbOffset, u_dbTolerance, u_inDisplayMode, u_boInformSMS);
            if (JobActive)
            {
                return;
            }
            HostDeviceSettings s = ModuleMgr.ActiveDevice.Settings;
            s.MeasureAlignment = u_inAlignmentMode;
            s.MeasureRows = u_uiNrOfRows;
            s.MeasureStartOffset = u_dbOffset;
            s.MeasurePrintformTolerance = u_dbTolerance;
            s.MeasureShowMode = u_inDisplayMode;
            s.MeasureInformPerSMS = u_boInformSMS;
            m_boMeasuringPrintform = true;
            DeviceVM?.UpdateMeasureProgress(true, false, 0);
            RunJob(_EEngraveCmdMode.EngraveCmdMode_Normal, PrintformMeasurementName);
        }

        /// <summary>A step of the running job: a print form measurement reports its progress.</summary>
        private void StepMeasurement()
        {
            if (m_boMeasuringPrintform)
            {
                DeviceVM?.UpdateMeasureProgress(false, false, JobProgressPercent);
            }
        }

        /// <summary>
        /// The running job ended. A finished print form measurement hands over its rows, one
        /// revolution each: the sensor reads the surface of a print form of the measured
        /// circumference (the arranged one where none was measured) against its reading at the
        /// arranged circumference; the analysis becomes valid. A cancelled one leaves it invalid.
        /// Its progress ends; then a valid analysis is shown (Show3DPrintformData, the analyzed print
        /// form dialog) with the measurement's tolerance.
        /// </summary>
        private void EndMeasurement(_EJobTerminationResult u_eResult)
        {
            if (!m_boMeasuringPrintform)
            {
                return;
            }
            m_boMeasuringPrintform = false;
            if (u_eResult == _EJobTerminationResult.OK)
            {
                HostDeviceSettings s = ModuleMgr.ActiveDevice.Settings;
                double dbCircumference = Arranger.CanvasHeight;
                double dbRadiusMM = ((MeasuredCircumference > 0 ? MeasuredCircumference : dbCircumference) - dbCircumference) / (2.0 * Math.PI);
                int inValue = s.FocusSensorPulseValue - (int)Math.Round(dbRadiusMM * s.FocusSensorResolution);
                int[] ainRows = Enumerable.Repeat(inValue, (int)s.MeasureRows * MeasureSamplesPerRevolution).ToArray();
                DeviceVM?.SetRawDataFor3DPrintform((float)dbCircumference, (float)Arranger.CanvasWidth, (float)s.MeasureStartOffset, (float)s.MeasurePrintformTolerance,
                    s.FocusSensorPulseValue, (float)s.FocusSensorResolution, inValue, inValue, s.MeasureRows, MeasureSamplesPerRevolution, ainRows);
                DeviceVM?.SetPrintformMeasurementValid();
            }
            else
            {
                DeviceVM?.SetPrintformMeasurementInvalid();
            }
            DeviceVM?.UpdateMeasureProgress(false, true, JobProgressPercent);
            if (u_eResult == _EJobTerminationResult.OK && DeviceVM != null)
            {
                DeviceVM.Show3DPrintformData(ref ModuleMgr.ActiveDevice.Settings.MeasurePrintformTolerance);
            }
        }

        /// <summary>
        /// The focus sensor measures one revolution of the material (circumference plus thickness) on
        /// the track u_dbStartX..+u_dbEngraveWidth: with surface compensation the surface first, then
        /// the depth profile, which the device view model shows for alignment and accepts or not.
        /// Where the track crosses the auto depth test pattern engraved last, its height holds the
        /// stripes the device engraves (30, 33 or 40 by its channels), stripe k at k parts of the
        /// depth the pattern's power (percent) reaches of the device's maximum depth.
        /// </summary>
        public void StartAutoDepthCalibrationMeasure(double u_dbCircumference, double u_dbThickness, double u_dbStartX, double u_dbEngraveWidth, sbyte u_boOnlyForCheck, sbyte u_boSurfaceCompensation)
        {
            Record("StartAutoDepthCalibrationMeasure {0} {1} {2} {3} {4} {5}", u_dbCircumference, u_dbThickness, u_dbStartX, u_dbEngraveWidth, u_boOnlyForCheck, u_boSurfaceCompensation);
            HostDeviceSettings s = ModuleMgr.ActiveDevice.Settings;
            _EEngraveTestPatternInfo p = LastTestPattern;
            bool boOnPattern = p.eEngraveCmdMode == _EEngraveCmdMode.EngraveCmdMode_AutoDepthCalibration && u_dbStartX < p.dbStartX + p.dbOutputWidth && p.dbStartX < u_dbStartX + u_dbEngraveWidth;
            int inStripes = s.Channels.Count >= 3 ? 40 : (s.Channels.Count == 2 ? 33 : 30);
            double dbDepthMM = s.Capabilities[8] * p.dbPower / 100.0;
            double dbCircumferenceMaterial = u_dbCircumference + 2.0 * Math.PI * u_dbThickness;
            int[] ainSurface = Enumerable.Repeat(s.FocusSensorPulseValue, MeasureSamplesPerRevolution).ToArray();
            int[] ainProfile = new int[MeasureSamplesPerRevolution];
            for (int i = 0; i < MeasureSamplesPerRevolution; i++)
            {
                double dbY = i * dbCircumferenceMaterial / MeasureSamplesPerRevolution - p.dbStartY;
                int inStripe = boOnPattern && dbY >= 0 && dbY < p.dbOutputHeight ? (int)(dbY * inStripes / p.dbOutputHeight) + 1 : 0;
                ainProfile[i] = s.FocusSensorPulseValue + (int)Math.Round(dbDepthMM * inStripe / inStripes * s.FocusSensorResolution);
            }
            if (DeviceVM == null)
            {
                return;
            }
            if (u_boSurfaceCompensation != 0)
            {
                DeviceVM.OnAutoDepthCalibrationMeasuringSurfaceCompensationReady(u_boOnlyForCheck != 0, MeasureSamplesPerRevolution, ainSurface, s.FocusSensorPulseValue, s.FocusSensorPulseValue, s.FocusSensorPulseValue);
            }
            double dbStartY, dbEngraveHeight, dbMaterial, dbCircumference, dbSpeedMPS, dbRes;
            uint uiMoveOffset, uiStepWidth, uiMeasureBegin, uiDepthArraySize, uiCompensationSize;
            int[] ainCompensation;
            bool boOk;
            DeviceVM.OnAutoDepthCalibrationMeasuringReady(u_boOnlyForCheck != 0, u_boSurfaceCompensation != 0, MeasureSamplesPerRevolution, ainProfile, ainProfile.Min(), ainProfile.Max(), s.FocusSensorPulseValue, dbCircumferenceMaterial,
                out dbStartY, out dbEngraveHeight, out dbMaterial, out dbCircumference, out dbSpeedMPS, out dbRes, out uiMoveOffset, out uiStepWidth, out uiMeasureBegin, out uiDepthArraySize, out uiCompensationSize, out ainCompensation, out boOk);
            AutoDepthMeasurementAccepted = boOk;
        }
    }
}
