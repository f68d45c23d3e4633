using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using _EPLCType = CAMDeviceLib._EPLCType;
using DeviceCtrlSvr;
using DeviceCtrlSvrLib;
using LORVEVIK.CAMServiceToolWPF;
using Xunit;

namespace Zaldavex.Tests.CAMServiceToolWPF
{
	// The page view models of the service tool as the main view model builds them, on the emulating stand-in
	// of the device control server (stubs/DeviceCtrlSvr).
	public class PageVMTests
	{
		/// <summary>
		/// A fact that runs only where WPF's run time (PresentationCore, WindowsBase) loads: the scope's view model
		/// takes the dispatcher and WPF brushes.
		/// </summary>
		public sealed class WpfRuntimeFactAttribute : FactAttribute
		{
			public WpfRuntimeFactAttribute()
			{
				if (Type.GetType("System.Windows.Media.Brushes, PresentationCore") == null)
				{
					Skip = "ScopeMeasurementVM needs WPF's run time (PresentationCore), which this machine has not";
				}
			}
		}

		private static void WaitFor(Func<bool> u_Condition)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!u_Condition())
			{
				Assert.True(watch.ElapsedMilliseconds < 10000, "timed out");
				Thread.Sleep(10);
			}
		}

		// The device configuration page reads the configuration, and writes it back with the edits and
		// every other field as the device had it; the main view model then follows the new PLC type.
		[Fact]
		public void DeviceConfigIsReadAndWrittenBack()
		{
			CAMDeviceControlEmulation device = new CAMDeviceControlEmulation(_EDeviceTypeID.DeviceTypeID_LEN831X, (byte)_EPLCType.ePLCType_LEN);
			_DeviceConfig sConfig = new _DeviceConfig();
			device.GetDeviceConfig(ref sConfig);
			sConfig.boHasPinBox = 1;
			sConfig.wPLCRev = 7;
			device.SetDeviceConfig(ref sConfig);
			device.SetDeviceStatusBit(_EDeviceStatusBits.DeviceStatus_StatusServiceSwitch, true);
			CAMServiceToolVM tool = new CAMServiceToolVM(device, false);

			tool.ActivePage = ESPage.Page_DeviceConfig;
			DeviceConfigVM config = tool.DeviceConfig;
			Assert.True(config.Successful);
			Assert.True(config.HasPinBox && config.IsAxisX && !config.IsDryerUnit);
			Assert.Equal(7u, config.MaxRevisionNr);
			Assert.Equal(3, config.DriveXConfigIndex); // 255 = no drive configuration: combo entry 3

			config.IsDryerUnit = true;
			config.SelectedPLCType = _EPLCType.ePLCType_Beckhoff;
			config.SetDeviceConfigCommand.Execute(null);

			device.GetDeviceConfig(ref sConfig);
			Assert.True(config.Successful);
			Assert.Equal(1, sConfig.boUseDryerUnit);
			Assert.Equal(1, sConfig.boHasPinBox);
			Assert.Equal(7, sConfig.wPLCRev);
			Assert.Equal(255, sConfig.eDriveXConfigIdx);
			Assert.Equal((byte)_EPLCType.ePLCType_Beckhoff, sConfig.ePLCType);
			Assert.True(tool.PLCTypeBeckhoff && !tool.PLCTypeSiemens);
		}

		// Service access: with the machine's service switch off no page sets, moves or forces anything, not even
		// after opening the device configuration (its Get) or a poll has released the pages' Get/Set; once the
		// switch is on and polled, each page does. On the emulated machine (ATLAS NXT, Beckhoff safety PLC).
		[Fact]
		public void PagesSetOnlyWithTheServiceSwitch()
		{
			CAMDeviceControlEmulation device = new CAMDeviceControlEmulation();
			CAMServiceToolVM tool = new CAMServiceToolVM(device, false);
			PagesBaseVM[] pages = { tool.DeviceConfig, tool.PLCIO, tool.Axis, tool.DrumIPG, tool.AMUOutput };
			tool.ActivePage = ESPage.Page_DeviceConfig;
			tool.DrumIPG.TimerActivated = true;
			tool.ActivePage = ESPage.Page_DrumEVRARIA;
			tool.UpdateActivePage();

			foreach (bool boSwitch in new[] { false, true })
			{
				device.SetDeviceStatusBit(_EDeviceStatusBits.DeviceStatus_StatusServiceSwitch, boSwitch);
				tool.UpdateActivePage();
				Assert.All(pages, p => Assert.Equal(boSwitch, p.GetSetAllowed));

				tool.DeviceConfig.IsDryerUnit = true;
				tool.DeviceConfig.SetDeviceConfigCommand.Execute(null);
				PLCIOVM io = tool.PLCIO;
				io.SetValueDO = io.SetForcedDO = io.SetForcedAO = true;
				io.SetValueAO = 2.5;
				io.SetCommand.Execute("DO");
				io.SetCommand.Execute("AO");
				tool.DrumIPG.DrumTypePID = true;
				tool.DrumIPG.DrumSpeed = 100;
				tool.DrumIPG.SetCommand.Execute("Drum");
				tool.Axis.AxisMoveType = 1; // towards the front
				tool.Axis.ParamsMoves = 1;
				tool.Axis.ParamsDistanceToDo = 1000; // one second
				tool.Axis.ParamsFMin = tool.Axis.ParamsFMax = 1000;
				tool.Axis.SetCommand.Execute("Move");

				_DeviceConfig sConfig = new _DeviceConfig();
				device.GetDeviceConfig(ref sConfig);
				sbyte sbValue = 0, sbForced = 0;
				device.GetSafetyPLCStdDO((_EPLCDigitalOutput)io.SelectedDO1.Prop.ID, ref sbValue, ref sbForced);
				double dbAO = 0;
				sbyte sbForcedAO = 0;
				device.GetSafetyPLCStdAO((_EPLCAnalogOutput)io.SelectedAO.Prop.ID, ref dbAO, ref sbForcedAO);
				uint uiSpeed = 0;
				sbyte sbBelowSSM = 0;
				device.GetRotationSpeed(ref uiSpeed, ref sbBelowSSM);
				Assert.Equal(boSwitch, sConfig.boUseDryerUnit == 1);
				Assert.Equal(boSwitch, sbValue == 1 && sbForced == 1);
				Assert.Equal(boSwitch ? 2.5 : 0.0, dbAO);
				Assert.Equal(boSwitch ? 100u : 0u, uiSpeed);
				Assert.Equal(boSwitch, tool.Axis.AxisInMovement);
			}
		}

		// A digital output of the safety PLC is set (value and forced) and read back into the list the
		// page shows, on a Siemens (LEN) and on a Beckhoff PLC.
		[Theory]
		[InlineData(_EDeviceTypeID.DeviceTypeID_LEN831X, _EPLCType.ePLCType_LEN)]
		[InlineData(_EDeviceTypeID.DT_ATLAS_NXT, _EPLCType.ePLCType_Beckhoff)]
		public void PLCDigitalOutputIsSetAndRead(_EDeviceTypeID u_eDevice, _EPLCType u_ePLCType)
		{
			CAMDeviceControlEmulation device = new CAMDeviceControlEmulation(u_eDevice, (byte)u_ePLCType);
			device.SetDeviceStatusBit(_EDeviceStatusBits.DeviceStatus_StatusServiceSwitch, true);
			PLCIOVM io = new CAMServiceToolVM(device, false).PLCIO;
			DisplayedIOList outputs = u_ePLCType == _EPLCType.ePLCType_Beckhoff ? io.DigitalOutputs1_Beckhoff : io.DigitalOutputs1;
			int inID = io.SelectedDO1.Prop.ID;
			DisplayedIO shown = outputs.IO.Find(x => x.Prop.ID == inID);
			Assert.False(shown.ValueBool);

			io.SetValueDO = true;
			io.SetForcedDO = true;
			io.SetCommand.Execute("DO");

			Assert.True(io.Successful);
			Assert.True(shown.ValueBool && shown.ValueForced);
			sbyte sbValue = 0, sbForced = 0;
			device.GetSafetyPLCStdDO((_EPLCDigitalOutput)inID, ref sbValue, ref sbForced);
			Assert.Equal(1, sbValue);
			Assert.Equal(1, sbForced);
			// a new read of the outputs shows the device state as well
			shown.ValueBool = false;
			io.GetCommand.Execute("DO");
			Assert.True(shown.ValueBool);
		}

		// IO names: the "Names" box works only for the device types the name tables have a row for (38-44);
		// on the emulated ATLAS NXT (46) it stays off and the lists keep their numbers.
		[Theory]
		[InlineData(_EDeviceTypeID.DT_ATLAS_NXT, false)]
		[InlineData(_EDeviceTypeID.DeviceTypeID_LEN831X, true)]
		public void NamesOnlyForDeviceTypesWithNames(_EDeviceTypeID u_eDevice, bool u_boNames)
		{
			PLCIOVM io = new CAMServiceToolVM(new CAMDeviceControlEmulation(u_eDevice, (byte)_EPLCType.ePLCType_Beckhoff), false).PLCIO;
			Assert.Equal(u_boNames, io.DisplayNamesAllowed);
			io.DisplayNames = true;
			Assert.Equal(u_boNames, io.DisplayNames);
			Assert.Equal(u_boNames, io.AnalogInputs_Beckhoff.IO[0].Name.Contains("Ambient humidity"));
		}

		// Analog outputs: a page built while the printform measurement module's hot connect is invalid shows
		// the device's analog outputs in its periodic update once the status turns valid.
		[Fact]
		public void PLCAnalogOutputsAreReadOnceHotConnectTurnsValid()
		{
			CAMDeviceControlEmulation device = new CAMDeviceControlEmulation();
			CAMServiceToolVM tool = new CAMServiceToolVM(device, false);
			tool.PLCInfo.PrintformMeasurementModuleHotConnectStatusInvalid = true;
			PLCIOVM io = tool.PLCIO;
			tool.PLCInfo.PrintformMeasurementModuleHotConnectStatusInvalid = false;
			device.SetSafetyPLCStdAO((_EPLCAnalogOutput)PLCAO_Beckhoff.Prop[0].ID, 2.5, 1);

			io.TimerActivated = true;
			byte[] abyStatus = new byte[24];
			io.Update(ref abyStatus);

			Assert.True(io.Successful);
			Assert.Equal(2.5, io.AnalogOutputs_Beckhoff.IO[0].ValueReal);
			Assert.True(tool.PLCInfo.PLCAnalogOutValuesForced);
		}

		// IO names follow the device the controller reports now: switched on after the machine changed from
		// one without names (ATLAS NXT) to one with names (LEN831X), the lists show the LEN831X names.
		[Fact]
		public void NamesFollowTheDeviceTypeReportedNow()
		{
			CAMDeviceControlEmulation device = new CAMDeviceControlEmulation();
			PLCIOVM io = new CAMServiceToolVM(device, false).PLCIO;
			device.SetDeviceType(_EDeviceTypeID.DeviceTypeID_LEN831X);

			io.DisplayNames = true;

			Assert.True(io.DisplayNames);
			Assert.Contains("Ambient humidity", io.AnalogInputs_Beckhoff.IO[0].Name);
		}

		// The scope lists the flags of _EScopeSignals after member 0, each with its unit.
		[WpfRuntimeFact]
		public void ScopeListsItsSignals()
		{
			ScopeMeasurementVM scope = new CAMServiceToolVM(new CAMDeviceControlEmulation(), false).ScopeMeasurement;
			Assert.Equal(new[] { "LaserPowerDesired [W]", "LaserPowerActual [W]", "LaserModulation [%]", "LaserTemperature [°C]" }, scope.ScopeList.Select(x => x.Name));
			Assert.All(scope.ScopeList, x => Assert.True(x.Selected));
		}

		// An axis move runs in the background until it is stopped; the page then shows the steps done and
		// the position the device reports.
		[Fact]
		public void AxisMovesAndStops()
		{
			CAMDeviceControlEmulation device = new CAMDeviceControlEmulation(_EDeviceTypeID.DeviceTypeID_LEN831X, (byte)_EPLCType.ePLCType_LEN);
			device.SetDeviceStatusBit(_EDeviceStatusBits.DeviceStatus_StatusServiceSwitch, true);
			AxisVM axis = new CAMServiceToolVM(device, false).Axis;
			axis.AxisType = AxisVM.EAxisType.AxisType_X;
			axis.AxisMoveType = 1; // towards the front
			axis.ParamsMoves = 1;
			axis.ParamsDistanceToDo = 100000;
			axis.ParamsFMin = 1000;
			axis.ParamsFMax = 1000;

			bool boMoveDone = false;
			axis.PropertyChanged += (s, e) => boMoveDone |= e.PropertyName == "ParamsDistanceDone";
			axis.SetCommand.Execute("Move");
			Assert.True(axis.AxisInMovement);
			_AxisStatus sStatus = new _AxisStatus();
			WaitFor(() => { device.GetAxisXStatus(ref sStatus, 0); return sStatus.uiAbsolutePositionSlowSteps > 0; });
			axis.SetCommand.Execute("Stop");
			WaitFor(() => boMoveDone);

			device.GetAxisXStatus(ref sStatus, 0);
			Assert.Equal(0, sStatus.boIsMoving);
			Assert.InRange(axis.ParamsDistanceDone, 1, 99999);
			Assert.Equal(axis.ParamsDistanceDone, axis.StatusPosAbsolute);
			Assert.Equal((int)sStatus.uiAbsolutePositionSlowSteps, axis.StatusPosAbsolute);
		}
	}
}
