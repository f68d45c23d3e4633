using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.InteropServices;
using CAMDeviceLib;
using CAMHost;
using GALDEVIO.Zaldavex.OutputWPF.View.Settings;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.WPFControlLib;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// The calibration and parameter dialogs the device settings pages open: what each
    /// shows comes from the CAMHost stand-in of the native CAM application, and what the user
    /// accepts reaches it. The dialogs are WPF windows; their DeviceSettingsVM side runs here as
    /// DeviceSettingsVM.OpenSettingsDialog calls it before and after ShowDialog. The curves of an
    /// object (undercut, fall-off) and its raster resolution are the host's defaults of a new object.
    /// </summary>
    public class CalibrationDialogsTests
    {
        // Tailstock force sensor dialog (CalibrateTailstockForceSensorDialog) - it shows the
        // sensor's reading, assign copies it into the sensor value field (bound TwoWay), OK writes
        // the calibration; the force it stands for stays.
        [Fact]
        public void TailstockForceSensor_ShowsReadingAndWritesCalibration()
        {
            HostCAMDevice device = new HostCAMDevice();
            device.Settings.TailstockForceSensorPercent = 42;
            device.Settings.TailstockForceCalibSensorPercent = 40;
            device.Settings.TailstockForceCalibForceN = 1000;
            DeviceSettingsVM vm = DeviceSettingsVMTests.CreateVM(device);

            vm.ReadSensorCalibration("TailstockForceSensor");
            Assert.Equal(42, vm.GetSensorCalibration.SensorValue);
            Assert.Equal(40, vm.GetSensorCalibration.SensorRefValue);

            vm.GetSensorCalibration.SensorRefValue = vm.GetSensorCalibration.SensorValue;
            vm.WriteSensorCalibration("TailstockForceSensor");

            Assert.Equal(42, device.Settings.TailstockForceCalibSensorPercent);
            Assert.Equal(1000, device.Settings.TailstockForceCalibForceN);
        }

        // Blow-up sensor dialog (CalibrateBlowUpSensorDialog) - the pressure sensor's reading in
        // percent is shown and, assigned, written as the sensor reference; the pressure reference stays.
        [Fact]
        public void BlowUpSensor_ShowsReadingInPercentAndWritesCalibration()
        {
            HostCAMDevice device = new HostCAMDevice();
            device.Settings.BlowUpSensorPercent = 30;
            device.Settings.BlowUpSensorRefPercent = 60;
            device.Settings.BlowUpPressureRefMb = 500;
            DeviceSettingsVM vm = DeviceSettingsVMTests.CreateVM(device);

            vm.ReadSensorCalibration("BlowUpSensor");
            Assert.Equal(30, vm.GetSensorCalibration.SensorValue);

            vm.GetSensorCalibration.SensorRefValue = vm.GetSensorCalibration.SensorValue;
            vm.WriteSensorCalibration("BlowUpSensor");

            Assert.Equal(30, device.Settings.BlowUpSensorRefPercent);
            Assert.Equal(500, device.Settings.BlowUpPressureRefMb);
        }

        // Drum clamping bar dialog (CalibrateDrumClampingBarDialog) - the sensor's reading is
        // assigned to the calibration's maximum point by its button, the thickness and the retainer's
        // error tolerance are typed; OK writes both calibration points and the tolerance, the
        // retainer's clamping bar stays on.
        [Fact]
        public void DrumClampingBar_AssignAndOkReachHost()
        {
            HostCAMDevice device = new HostCAMDevice();
            device.Settings.DrumClampingBarSensorPercent = 80;
            device.Settings.DrumClampingSensorMinPercent = 10;
            device.Settings.DrumClampingThicknessMinMm = 1;
            device.Settings.Fixings[1] = new HostFixing { DrumClampingBar = 1, DrumClampingBarErrorTolerancePercent = 5 };
            DeviceSettingsVM vm = DeviceSettingsVMTests.CreateVM(device);

            vm.ReadSensorCalibration("DrumClampingBar");
            Assert.Equal(80, vm.GetSensorCalibration.SensorValue);
            Assert.Equal(5, vm.GetSensorCalibration.ErrorTolerancePercent);

            vm.AssignSensorValueCommand.Execute("Max");
            vm.GetSensorCalibration.MaxRefValue = 6;
            vm.GetSensorCalibration.ErrorTolerancePercent = 8;
            vm.WriteSensorCalibration("DrumClampingBar");

            Assert.Equal(10, device.Settings.DrumClampingSensorMinPercent);
            Assert.Equal(1, device.Settings.DrumClampingThicknessMinMm);
            Assert.Equal(80, device.Settings.DrumClampingSensorMaxPercent);
            Assert.Equal(6, device.Settings.DrumClampingThicknessMaxMm);
            Assert.Equal(8, device.Settings.Fixings[1].DrumClampingBarErrorTolerancePercent);
            Assert.Equal(1, device.Settings.Fixings[1].DrumClampingBar);
        }

        // Axis ramp dialog (CAxisRampDialog) - the retainer's inverter ramps are shown and the
        // changed ones written on OK (WriteRetainerSettingsToDevice); the device's default ramps are shown.
        [Fact]
        public void AxisRamp_ShowsAndWritesRetainerRamps()
        {
            HostCAMDevice device = new HostCAMDevice();
            device.Settings.Fixings[1] = new HostFixing { UseRampSettings = 1, RampUpTimeSec = 2, RampDownTimeSec = 3, OFF3RampDownSec = 4 };
            device.Settings.NormalRampDownTimeSec = 7;
            DeviceSettingsVM vm = DeviceSettingsVMTests.CreateVM(device);

            vm.ReadRetainerSettingsFromDevice(false, true);
            vm.ReadRotationDriveParameters();
            Assert.Equal(3, vm.GetRetainerPageSettings.RampDownTimeSec);
            Assert.Equal(7, vm.GetDevicePageParameters.NormalRampDownTimeSec);

            vm.GetRetainerPageSettings.RampUpTimeSec = 5;
            vm.GetRetainerPageSettings.RampFinalRoundingSec = 0.5;
            vm.WriteRetainerSettingsToDevice();

            HostFixing f = device.Settings.Fixings[1];
            Assert.Equal(5, f.RampUpTimeSec);
            Assert.Equal(0.5, f.RampFinalRoundingSec);
            Assert.Equal(3, f.RampDownTimeSec);
            Assert.Equal(4, f.OFF3RampDownSec);
            Assert.Equal(1, f.UseRampSettings);
        }

        // Axis protocol dialog (CAxisProtocolDialog) - the X axis protocol (values, step width,
        // on/off) is shown; the changed step width and switch are written when it is applied.
        [Fact]
        public void AxisProtocol_ShowsProtocolAndWritesSwitchAndStep()
        {
            HostCAMDevice device = new HostCAMDevice();
            device.Settings.AxisXProtocol = new float[] { 0.1f, 0.2f };
            device.Settings.AxisXProtocolStepWidthMM = 10;
            DeviceSettingsVM vm = DeviceSettingsVMTests.CreateVM(device);

            vm.ReadAxisParameters();
            Assert.Equal(new float[] { 0.1f, 0.2f }, vm.GetAxisParameters.AxisX_Protocol);
            Assert.Equal(10, vm.GetAxisParameters.AxisX_ProtocolStepWidthMM);
            Assert.False(vm.GetAxisParameters.AxisX_ProtocolEnabled);

            vm.GetAxisParameters.AxisX_ProtocolEnabled = true;
            vm.GetAxisParameters.AxisX_ProtocolStepWidthMM = 5;
            vm.WriteAxisParameters();

            Assert.Equal(1, device.Settings.AxisXProtocolEnabled);
            Assert.Equal(5, device.Settings.AxisXProtocolStepWidthMM);
        }

        // Retainer power dialog (PowerToRetainerDlg) - on OK the new powers it computed become
        // the retainers' reference powers of the channel (channel 2: the second power, as the dialog
        // reads them); the retainers' other parameters stay, rows past the used retainers are not written.
        [Fact]
        public void PowerToRetainer_NewPowersReachHost()
        {
            HostCAMDevice device = new HostCAMDevice();
            device.Settings.Fixings[1] = new HostFixing { PowerRequired0 = 20, PowerRequired1 = 50, RepeatMinMm = 300 };
            device.Settings.Fixings[2] = new HostFixing { PowerRequired1 = 60 };
            DeviceSettingsVM vm = DeviceSettingsVMTests.CreateVM(device);
            RetainerPowerItem[] powers = { new RetainerPowerItem(1, 50, 40), new RetainerPowerItem(2, 60, 48), new RetainerPowerItem(3, 0, 0) };

            vm.WriteRetainerPowers(2, powers, 2);

            Assert.Equal(40, device.Settings.Fixings[1].PowerRequired1);
            Assert.Equal(48, device.Settings.Fixings[2].PowerRequired1);
            Assert.Equal(20, device.Settings.Fixings[1].PowerRequired0);
            Assert.Equal(300, device.Settings.Fixings[1].RepeatMinMm);
            Assert.False(device.Settings.Fixings.ContainsKey(3));
        }

        // Undercut curve dialog (UndercutCurvesDlg) - choosing a curve shows the host's values
        // in the graph's series (UndercutCurveData), which SaveUndercutCurve writes back.
        [ArrangerVMTests.WpfRuntimeFact]
        public void UndercutCurve_LoadedIntoGraphSeries()
        {
            HostOutputModule module = new HostOutputModule();
            module.UndercutCurves["Soft"] = new ushort[] { 0, 100, 200 };
            ArrangerVM arrangerVM = new ArrangerVM();
            arrangerVM.SetCAMOutputModule(module, module.Arranger);

            arrangerVM.InitUndercutSettings("Soft");

            Assert.Equal(new double[] { 0, 100, 200 }, Assert.Single(arrangerVM.UndercutCurveData).Data);
            Assert.False(arrangerVM.UndercutSaveNeccessary);
        }

        // Undercut curve dialog (UndercutCurvesDlg) - answering No to saving the curve edited in
        // the graph loads the stored curve again: the dialog opened again shows the host's values.
        // CheckForUnsavedUndercutCurve asks through the host's native text manager, which a test
        // cannot answer, so the answer No is handed to UndercutSaveAnswered as it hands it on.
        [ArrangerVMTests.WpfRuntimeFact]
        public void DeclinedUndercutEdit_GoneWhenDialogOpensAgain()
        {
            HostOutputModule module = new HostOutputModule();
            module.UndercutCurves["Soft"] = new ushort[] { 0, 100, 200 };
            ArrangerVM arrangerVM = new ArrangerVM();
            arrangerVM.SetCAMOutputModule(module, module.Arranger);
            arrangerVM.InitUndercutSettings("Soft");
            arrangerVM.UndercutCurveData[0].Data[1] = 150;
            arrangerVM.UndercutCurveData = new ObservableCollection<ChartRequestInfo>(arrangerVM.UndercutCurveData);
            Assert.True(arrangerVM.UndercutSaveNeccessary);

            typeof(ArrangerVM).GetMethod("UndercutSaveAnswered", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(arrangerVM, new object[] { false });
            arrangerVM.InitUndercutSettings("Soft");

            Assert.Equal(new double[] { 0, 100, 200 }, Assert.Single(arrangerVM.UndercutCurveData).Data);
            Assert.False(arrangerVM.UndercutSaveNeccessary);
        }

        // Undercut curve dialog on the host's default curve: a new object takes it, the dialog
        // lists it, an edit of its graph asks to be saved and the save (the question's Yes) stores
        // the edited values in the host.
        [ArrangerVMTests.WpfRuntimeFact]
        public void DefaultUndercutCurve_ListedEditedAndSaved()
        {
            HostOutputModule module;
            ArrangerVM arrangerVM = ArrangerVMTests.CreateEndlessArranger(out module);
            module.UndercutCurves["Standard"] = new ushort[] { 0, 100, 200 };
            module.DefaultUndercutCurve = "Standard";
            arrangerVM.AddObjectCommand.Execute(EAddObjectType.AddObjectType_Text);

            arrangerVM.InitUndercutSettings(arrangerVM.EngrObjList[0].GetRelief3DParameter.UndercutCurveName);
            Assert.Contains("Standard", arrangerVM.DisplayedAvailableUndercutCurveList);
            Assert.Single(arrangerVM.UndercutCurveData).Data[1] = 150;
            arrangerVM.UndercutCurveData = new ObservableCollection<ChartRequestInfo>(arrangerVM.UndercutCurveData);
            Assert.True(arrangerVM.UndercutSaveNeccessary);

            typeof(ArrangerVM).GetMethod("SaveUndercutCurve", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(arrangerVM, null);
            Assert.Equal(new ushort[] { 0, 150, 200 }, module.UndercutCurves["Standard"]);
            Assert.False(arrangerVM.UndercutSaveNeccessary);
        }

        // The raster page's fall-off graph of a new object: it shows the points of the curve
        // the host gave the object, and a point moved in the graph is written into the host's curve.
        [ArrangerVMTests.WpfRuntimeFact]
        public void NewObject_FallOffGraphHasPointsAndEditReachesHost()
        {
            HostOutputModule module;
            ArrangerVM arrangerVM = ArrangerVMTests.CreateEndlessArranger(out module);
            arrangerVM.AddObjectCommand.Execute(EAddObjectType.AddObjectType_Text);
            CRelief3DParameterProperties relief3D = arrangerVM.EngrObjList[0].GetRelief3DParameter;

            ChartRequestInfo graph = Assert.Single(relief3D.FallOffGraphData);
            Assert.Equal((int)module.Arranger.DefaultFallOffArraySize, graph.Data.Count);
            graph.Data[0] = 100;
            relief3D.FallOffGraphData = new ObservableCollection<ChartRequestInfo>(relief3D.FallOffGraphData);

            Assert.Equal(100, Marshal.ReadInt16(module.Arranger.Objects[0].Relief3D.pusFallOffArray));
        }

        // Output preview of a rasterized object: its output resolution is the raster resolution
        // the host gave the object, so the rendered preview of the selected area shows the object.
        [ArrangerVMTests.WpfRuntimeFact]
        public void RasterizedObject_PreviewShowsObject()
        {
            HostOutputModule module;
            ArrangerVM arrangerVM = ArrangerVMTests.CreateEndlessArranger(out module);
            arrangerVM.AddObjectCommand.Execute(EAddObjectType.AddObjectType_Text);
            EngravableObjectViewRecord record = arrangerVM.EngrObjList[0];
            record.GetOutputParameter.ProductionPreProcessing = (int)CAMInterOpLib._EProductionPreProcessing.ProductionPreProcessing_Rasterize;
            arrangerVM.OutputPreviewActive = true;
            arrangerVM.OutputPreviewHeight = 64;

            arrangerVM.OutputPreviewSelObj = 0;
            ArrangerCanvasTests.SetSelectionRect(arrangerVM, record.X, record.Y, 20.0, 20.0);
            Type priority = Type.GetType("System.Windows.Threading.DispatcherPriority, WindowsBase");
            ((dynamic)Type.GetType("System.Windows.Threading.Dispatcher, WindowsBase").GetProperty("CurrentDispatcher").GetValue(null))
                .Invoke(new Action(() => { }), (dynamic)Enum.Parse(priority, "Background"));

            int[] ainPixels = new int[64 * 64];
            ((dynamic)typeof(ArrangerVM).GetProperty("OutputPreview").GetValue(arrangerVM)).CopyPixels(ainPixels, 64 * 4, 0);
            Assert.Contains(ainPixels, inPixel => inPixel != -1);
        }

        // Raster list dialog on an inch system: a row of 60 lines per cm shows 152.4 lines per
        // inch, and unchecking its point limit switches the limit off.
        [Fact]
        public void RasterListRow_ShowsInchLinesAndSwitchesPointLimitOff()
        {
            GALDEVIO.Zaldavex.OutputWPF.View.RasterListItem item = new GALDEVIO.Zaldavex.OutputWPF.View.RasterListItem(false);
            item.Lines = 60;
            item.UsePointLimit = true;

            item.UsePointLimit = false;

            Assert.Equal(152.4, item.LinesToDisplay, 6);
            Assert.Equal(0, item.PointLimit);
            Assert.False(item.UsePointLimit);
        }
    }
}
