using System;
using System.Diagnostics;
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
		private static void WaitFor(Func<bool> u_Condition)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!u_Condition())
			{
				Assert.True(watch.ElapsedMilliseconds < 10000, "timed out");
				Thread.Sleep(10);
			}
		}

		// Job J2: the device configuration page reads the configuration, and writes it back with the edits and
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

		// Get and Set on the pages follow the machine's service switch, read with each poll of the hardware info.
		[Fact]
		public void PagesFollowTheServiceSwitch()
		{
			CAMDeviceControlEmulation device = new CAMDeviceControlEmulation(_EDeviceTypeID.DeviceTypeID_LEN831X, (byte)_EPLCType.ePLCType_LEN);
			device.SetDeviceStatusBit(_EDeviceStatusBits.DeviceStatus_StatusServiceSwitch, false);
			CAMServiceToolVM tool = new CAMServiceToolVM(device, false);
			Assert.False(tool.DeviceConfig.GetSetAllowed);

			device.SetDeviceStatusBit(_EDeviceStatusBits.DeviceStatus_StatusServiceSwitch, true);
			tool.UpdateActivePage();
			Assert.True(tool.ServiceAccess);
			Assert.True(tool.DeviceConfig.GetSetAllowed);
		}

		// Job J3: a digital output of the safety PLC is set (value and forced) and read back into the list the
		// page shows, on a Siemens (LEN) and on a Beckhoff PLC.
		[Theory]
		[InlineData(_EDeviceTypeID.DeviceTypeID_LEN831X, _EPLCType.ePLCType_LEN)]
		[InlineData(_EDeviceTypeID.DT_ATLAS_NXT, _EPLCType.ePLCType_Beckhoff)]
		public void PLCDigitalOutputIsSetAndRead(_EDeviceTypeID u_eDevice, _EPLCType u_ePLCType)
		{
			CAMDeviceControlEmulation device = new CAMDeviceControlEmulation(u_eDevice, (byte)u_ePLCType);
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

		// Job J4: an axis move runs in the background until it is stopped; the page then shows the steps done and
		// the position the device reports.
		[Fact]
		public void AxisMovesAndStops()
		{
			CAMDeviceControlEmulation device = new CAMDeviceControlEmulation(_EDeviceTypeID.DeviceTypeID_LEN831X, (byte)_EPLCType.ePLCType_LEN);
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
