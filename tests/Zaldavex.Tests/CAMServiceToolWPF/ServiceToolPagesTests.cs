using _EZAxisType = CAMDeviceLib._EZAxisType;
using DeviceCtrlSvr;
using DeviceCtrlSvrLib;
using LORVEVIK.CAMServiceToolWPF;
using Xunit;

namespace Zaldavex.Tests.CAMServiceToolWPF
{
	// The service tool's items: UCB extended port and I2C stop, servo Z before the configuration page,
	// the drum's uncontrolled speed, the AMU output, the IO page's inputs and the UCX board's sensors; through the
	// page view models on the emulating stand-in (stubs/DeviceCtrlSvr).
	public class ServiceToolPagesTests
	{
		private static CAMServiceToolVM NewTool(CAMDeviceControlEmulation u_Device)
		{
			u_Device.SetDeviceStatusBit(_EDeviceStatusBits.DeviceStatus_StatusServiceSwitch, true);
			return new CAMServiceToolVM(u_Device, false);
		}

		// UCB extended port: Write writes the value the Data box holds (PortDataEx); a read shows it.
		// Write and read let the UI pump its messages (DoIdle), hence WPF's run time.
		[PageVMTests.WpfRuntimeFact]
		public void ExtendedPortWritesTheTypedData()
		{
			UCBVM ucb = NewTool(new CAMDeviceControlEmulation()).UCB;
			ucb.PortAddressEx = 0x10;
			ucb.PortDataEx = 0x5A;
			ucb.SetCommand.Execute("WritePortEx");
			ucb.PortDataEx = 0;
			ucb.GetCommand.Execute("ReadPortEx");
			Assert.Equal(0x5A, ucb.PortData2Ex);
		}

		// UCB I2C Stop: with the simple-mode switch on, Stop sends the stop word (0x1000) to the bridge
		// and not I2CData to the register. DoIdle: WPF's run time.
		[PageVMTests.WpfRuntimeFact]
		public void I2CStopSendsTheStopWordInSimpleMode()
		{
			CAMDeviceControlEmulation device = new CAMDeviceControlEmulation();
			sbyte sbSuccess;
			device.WriteSPItoI2CData(0, 0x1000, 7, 0, out sbSuccess);
			UCBVM ucb = NewTool(device).UCB;
			ucb.I2CModule = 1;
			ucb.I2CRegisterAddress = 2;
			ucb.I2CData = 5;
			ucb.SetSimpleCommand = true;
			ucb.SetCommand.Execute("WritePortI2C_Stop");

			ushort usStopWord = 7, usRegister = 0;
			device.ReadSPItoI2CData(0, 0x1000, ref usStopWord, out sbSuccess);
			device.ReadSPItoI2CData(1, 2, ref usRegister, out sbSuccess);
			Assert.Equal(0, usStopWord);
			Assert.Equal(0, usRegister);
		}

		// Servo Z: the configuration is read when the tool shows its first page (General, at start), so
		// the Axis page sets the servo Z motion without the configuration page having been opened.
		[Fact]
		public void ServoZIsSetBeforeTheConfigPageWasOpened()
		{
			CAMDeviceControlEmulation device = new CAMDeviceControlEmulation();
			_DeviceConfig sConfig = new _DeviceConfig();
			device.GetDeviceConfig(ref sConfig);
			sConfig.eZAxisType = (byte)_EZAxisType.ZAxisType_ServoOnNC;
			device.SetDeviceConfig(ref sConfig);
			CAMServiceToolVM tool = NewTool(device);
			tool.ActivePage = ESPage.Page_General;

			tool.Axis.AxisZ_Servo_VelocityFast = 12.5;
			tool.Axis.SetCommand.Execute("Motion");

			_SMotionParaLinPlusStopPara sPara = new _SMotionParaLinPlusStopPara();
			device.GetLinearAxisMotionParameter(_ELinearAxis.EWHOLEAXIS_Z, ref sPara);
			Assert.Equal(12.5f, sPara.sMotionParaLin.flVelocityFastMMPerSEC);
		}

		// Drum uncontrolled: 50 % of the drum's maximum (3000 rpm on the stand-in) turns it at 1500 rpm,
		// which the page reads back.
		[Fact]
		public void UncontrolledDrumTurnsAtItsShareOfTheMaximum()
		{
			CAMServiceToolVM tool = NewTool(new CAMDeviceControlEmulation());
			DrumIPGVM drum = tool.DrumIPG;
			drum.DrumTypeUncontrolled = true;
			drum.DrumSpeedPercent = 50;
			drum.SetCommand.Execute("Drum");
			drum.TimerActivated = true;
			tool.ActivePage = ESPage.Page_DrumEVRARIA;
			tool.UpdateActivePage();
			Assert.Equal(1500, drum.DrumSpeedReal);
		}

		// AMU output: writing the output with an output height of 0 sends no data, and the page stays open
		// for editing.
		[Fact]
		public void ZeroHeightOutputLeavesThePageEditable()
		{
			CAMServiceToolVM tool = NewTool(new CAMDeviceControlEmulation());
			tool.ActivePage = ESPage.Page_AMUOutput;
			AMUOutputVM amu = tool.AMUOutput;
			amu.OutputHeightPulses = 0;
			amu.WriteOutputParamsCommand.Execute(null);
			Assert.True(tool.ServiceAccess);
			Assert.True(amu.GetSetAllowed);
		}

		// IO page: a digital input that turns on is shown checked once its list is updated from a new
		// reading.
		[Fact]
		public void UpdatedDigitalInputIsShownChecked()
		{
			IOProperty prop = new IOProperty(1, "DI 1");
			DisplayedIO shown = new DisplayedIO(prop, false);
			DisplayedIO read = new DisplayedIO(prop, false);
			read.ValueBool = true;
			bool boChecked = shown.ValueBool;
			shown.PropertyChanged += (s, e) => { if (e.PropertyName == "ValueBool") boChecked = shown.ValueBool; };
			shown.Update(read);
			Assert.True(boChecked);
		}

		// UCX board: a sensor turns available in the update that first brings its value; its row then
		// shows that value, as a binding reads it on each notice.
		[Fact]
		public void PeripheralShowsItsValueOnceAvailable()
		{
			UCBVM.UHXPeripheral sensor = new UCBVM.UHXPeripheral("U701", "ADS1100", "5V (U)", "V");
			string strShown = sensor.Value;
			sensor.PropertyChanged += (s, e) => { if (e.PropertyName == "Value") strShown = sensor.Value; };
			sensor.Update(u_dbValue: 5.0, u_dbMin: 4.75, u_dbMax: 5.25, u_byState: 1);
			Assert.Equal(string.Format("{0:0.000}", 5.0), strShown);
		}
	}
}
