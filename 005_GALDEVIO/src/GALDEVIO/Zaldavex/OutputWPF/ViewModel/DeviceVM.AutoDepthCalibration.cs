/*
 * Forwards auto depth calibration events from the device side to the auto depth calibration view
 * model, and shows a calibration curve dialog. The two measuring callbacks pass their inputs
 * unchanged to the object returned by GetAutoDepthCalibrationVM. The first of them also hands back
 * every computed result through out parameters. ShowAutoDepthCalibrationCurve copies the curve
 * values into a chart series and opens a modal dialog, and any exception it meets is shown in the
 * error dialog instead of escaping.
 */
using CAMDeviceLib;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using System;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    #region LCM
    public partial class DeviceVM
    {
        /// <summary>
        /// Called when measuring for auto depth calibration is ready; surface data arrive in pulses
        /// and the measured circumference in mm. Every out value, including the surface
        /// compensation array and its size, is filled by the view model call below, and u_pboOk
        /// carries that call's return value.
        /// </summary>
        public void OnAutoDepthCalibrationMeasuringReady(
            bool u_boOnlyForCheck,
            bool u_boSurfaceCompensation,
            uint u_uiArraySize,
            Int32[] u_pinSurfaceArray, // != null
            Int32 u_inMinValue,        // in Pulse
            Int32 u_inMaxValue,        // in Pulse
            Int32 u_inReferencePulseValue,
            double u_dbMeasuredCircumference, // in mm

            out double u_dbStartY,            // in mm
            out double u_dbEngraveHeight,     // in mm
            out double u_dbCircumferenceMaterial, // in mm
            out double u_dbCircumference,     // in mm
            out double u_dbSpeedMPS,          // in mm/s
            out double u_dbRes,               // in mm/pulse
            out uint u_uiMoveOffset,
            out uint u_uiStepWidth,
            out uint u_uiIndexForMeasureBegin,
            out uint u_uiDepthArraySize,
            out uint u_uiArraySizeSurfaceCompensation, // 0 -> u_pinArraySurfaceCompensation == null
            out Int32[] u_pinArraySurfaceCompensation,
            out bool u_pboOk
            )
        {
            // The out parameters are passed straight through, so the callee meets C#'s definite
            // assignment rule; any early return added before this call would first have to assign
            // every out value itself.
            u_pboOk = GetAutoDepthCalibrationVM().SetAutoDepthCalibrationMeasuringReady(
                        u_boOnlyForCheck,
                        u_boSurfaceCompensation,
                        u_uiArraySize,
                        u_pinSurfaceArray,
                        u_inMinValue,
                        u_inMaxValue,
                        u_inReferencePulseValue,
                        u_dbMeasuredCircumference,
                        out u_dbStartY,
                        out u_dbEngraveHeight,
                        out u_dbCircumferenceMaterial, // in mm
                        out u_dbCircumference,
                        out u_dbSpeedMPS,
                        out u_dbRes,
                        out u_uiMoveOffset,
                        out u_uiStepWidth,
                        out u_uiIndexForMeasureBegin,
                        out u_uiDepthArraySize,
                        out u_uiArraySizeSurfaceCompensation,
                        out u_pinArraySurfaceCompensation);
        }

        /// <summary>
        /// Surface compensation variant of the measuring callback; it has no outputs, and whatever
        /// the view model call returns is discarded.
        /// </summary>
        public void OnAutoDepthCalibrationMeasuringSurfaceCompensationReady(
            bool u_boOnlyForCheck,
            uint u_uiArraySize,
            Int32[] u_pinSurfaceArray, // != null
            Int32 u_inMinValue,        // in Pulse
            Int32 u_inMaxValue,        // in Pulse
            Int32 u_inReferencePulseValue)
        {
            GetAutoDepthCalibrationVM().SetAutoDepthCalibrationMeasuringSurfaceCompensationReady(
                u_boOnlyForCheck,
                u_uiArraySize,
                u_pinSurfaceArray,
                u_inMinValue,
                u_inMaxValue,
                u_inReferencePulseValue);
        }

        /// <summary>
        /// Shows the calibration curve as a modal chart, with u_dbMaxDepthMM passed to the dialog
        /// as MaxDepth.
        /// </summary>
        public void ShowAutoDepthCalibrationCurve(UInt32 u_uiCalibrationCurveSize, UInt32[] u_puiCalibrationCurveValues, Double u_dbMaxDepthMM)
        {
            try
            {
                var wnd = new GALDEVIO.Zaldavex.OutputWPF.View.Measurement.AutoMeasureGraphCalibratedDlg();
                var adbCurve = new System.Collections.ObjectModel.ObservableCollection<double>();
                // The loop stops at the smaller of the stated size and the real array length, so a
                // size of 10 with a 6-element array plots 6 points and never indexes past the end;
                // a size of 0 gives an empty series.
                for (uint i = 0; i < u_uiCalibrationCurveSize && i < u_puiCalibrationCurveValues.Length; i++)
                {
                    // Each uint value widens to double without loss.
                    adbCurve.Add(u_puiCalibrationCurveValues[i]);
                }
                wnd.MaxDepth = u_dbMaxDepthMM;
                wnd.GraphData = new System.Collections.ObjectModel.ObservableCollection<GALDEVIO.Zaldavex.WPFControlLib.ChartRequestInfo>()
                {
                    new GALDEVIO.Zaldavex.WPFControlLib.ChartRequestInfo(System.Windows.Media.Brushes.Blue, 1, 1, adbCurve, GALDEVIO.Zaldavex.WPFControlLib.EGraphLineType.GraphLineType_Polyline)
                };
                // ShowDialog blocks until the dialog closes, so this method returns only after the
                // user dismisses it.
                wnd.ShowDialog();
            }
            catch (Exception e)
            {
                // Any exception from building or showing the dialog, including a null curve array
                // hitting the Length check, is converted and shown to the user rather than
                // rethrown.
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(e));
            }
        }
    }
    #endregion LCM
}
