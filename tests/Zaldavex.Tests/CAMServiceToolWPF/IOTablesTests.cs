using System;
using System.Reflection;
using LORVEVIK.CAMServiceToolWPF;
using Xunit;

namespace Zaldavex.Tests.CAMServiceToolWPF
{
	// The IO pages (PLC IO, scope inputs) show these tables by their IO enum positions and pick a per-device
	// row by device type - FirstDeviceID; each table must be as long as its enum and have one row per device type.
	public class IOTablesTests
	{
		[Theory]
		[InlineData(typeof(DI))]
		[InlineData(typeof(DO))]
		[InlineData(typeof(AI))]
		[InlineData(typeof(PLCDI1))]
		[InlineData(typeof(PLCDI2))]
		[InlineData(typeof(PLCDI3))]
		[InlineData(typeof(PLCAI))]
		[InlineData(typeof(PLCDO1))]
		[InlineData(typeof(PLCDO2))]
		[InlineData(typeof(PLCDO3))]
		[InlineData(typeof(PLCDO4))]
		[InlineData(typeof(PLCDO5))]
		[InlineData(typeof(PLCDI1_Beckhoff))]
		[InlineData(typeof(PLCDI2_Beckhoff))]
		[InlineData(typeof(PLCDI4_Beckhoff))]
		[InlineData(typeof(PLCDO1_Beckhoff))]
		[InlineData(typeof(PLCDO2_Beckhoff))]
		[InlineData(typeof(PLCDO3_Beckhoff))]
		[InlineData(typeof(PLCDO4_Beckhoff))]
		[InlineData(typeof(PLCAI_Beckhoff))]
		[InlineData(typeof(PLCAO_Beckhoff))]
		public void TableMatchesItsEnumAndDeviceRows(Type u_Table)
		{
			Type enumIO = u_Table.GetNestedType("IO", BindingFlags.Public | BindingFlags.NonPublic);
			int inMarkerEnd = (int)Enum.Parse(enumIO, "MarkerEnd");
			IOProperty[] aProp = (IOProperty[])u_Table.GetField("Prop").GetValue(null);
			Assert.Equal(inMarkerEnd, aProp.Length);

			FieldInfo rows = u_Table.GetField("PropNamesPerDevice");
			if (rows == null)
				return;
			IOProperty[][] aRows = (IOProperty[][])rows.GetValue(null);
			Assert.Equal((int)DeviceCtrlSvrLib._EDeviceTypeID.DeviceTypeID_MarkerEnd - (int)PLCIOVM.FirstDeviceID, aRows.Length);
			foreach (IOProperty[] aRow in aRows)
				Assert.Equal(inMarkerEnd, aRow.Length);
		}
	}
}
