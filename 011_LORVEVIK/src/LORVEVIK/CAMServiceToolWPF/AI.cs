/*
 * Holds fixed description tables for eight analog input channels as static data, with no instance
 * state. Prop gives one generic entry per channel. PropNamesPerDevice gives seven alternative rows
 * of the same eight channels, each keeping Prop's order and first-argument numbers while using its
 * own texts, so slot k of any row describes the same channel as Prop[k]. The private IO enum
 * numbers the channels by their position in Prop.
 */
namespace LORVEVIK.CAMServiceToolWPF
{
    /// <summary>
    /// Contains various property sets for all (supported) CAM-Devices.
    /// </summary>
    public class AI
	{
		/// <summary>
		/// Every member of the class is static, so an instance carries no data and the tables are
		/// reached through the type name.
		/// </summary>
		public AI()
		{
		}
        /// <summary>
        /// The first constructor arguments run 1,0,2,3,7,6,5,4, so an entry's array position and
        /// that number differ for six of the eight channels; for example Prop[4] (CO4.3) carries 7.
        /// Each entry is a double formatted with two decimals and a percent sign, so 42.5 renders
        /// as "42.50 %", with the decimal separator taken from the current culture.
        /// </summary>
        public static readonly IOProperty[] Prop = new IOProperty[]
        {
            new IOProperty(1, "IA30", "X2.15", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(0, "IA31", "X1.16", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(2, "IC31", "X6.16", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(3, "IC32", "X5.16", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(7, "CO4.3", "X1.24", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(6, "CO4.5", "X1.25", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(5, "CO4.7", "X1.26", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(4, "CO4.9", "X3.23", null, true, EValueType.Type_Double, "{0:0.00} %", null)
        };
		
		/// <summary>
		/// Each of the seven rows lists the same eight channels in the same order and with the same
		/// first arguments as Prop, so a row can be matched to Prop position by position. Where a
		/// row gives a channel no description, the text is the connector string and the third
		/// argument is empty, as for X1.25 in the first row. The last row is the only one whose
		/// third arguments hold Prop's channel codes (IA30, IC32) instead of connector strings, and
		/// the sixth row describes no channel at all.
		/// </summary>
		public static readonly IOProperty[][] PropNamesPerDevice = new IOProperty[][]
		{			
		  new IOProperty[]
		  {
            new IOProperty(1, "Suction under pressure [0..20mA]", "X2.15", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(0, "Tailstock pressure", "X1.16", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(2, "Beam dump temperature", "X6.16", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(3, "Cooling water temperature", "X5.16", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(7, "Printing form sensor [4..20mA]", "X1.24", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(6, "X1.25", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(5, "X1.26", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(4, "Laser power (int.) [5V]", "X3.23", null, true, EValueType.Type_Double, "{0:0.00} %", null)
          },
		  new IOProperty[]
		  {
            new IOProperty(1, "Suction under pressure [0..20mA]", "X2.15", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(0, "X1.16", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(2, "Beam dump temperature", "X6.16", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(3, "Cooling water temperature", "X5.16", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(7, "Printing form sensor [4..20mA]", "X1.24", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(6, "Drum vacuum [0..20mA]", "X1.25", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(5, "X1.26", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(4, "Laser power (int.) [5V]", "X3.23", null, true, EValueType.Type_Double, "{0:0.00} %", null)
          },
		  new IOProperty[]
		  {
            new IOProperty(1, "Suction under pressure [0..20mA]", "X2.15", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(0, "X1.16", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(2, "Beam dump temperature", "X6.16", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(3, "Cooling water temperature", "X5.16", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(7, "X1.24", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(6, "X1.25", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(5, "X1.26", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(4, "X3.23", "", null, true, EValueType.Type_Double, "{0:0.00} %", null)
          },
		  new IOProperty[]
		  {
            new IOProperty(1, "Suction under pressure [0..20mA]", "X2.15", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(0, "X1.16", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(2, "Beam dump temperature", "X6.16", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(3, "Cooling water temperature", "X5.16", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(7, "X1.24", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(6, "X1.25", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(5, "X1.26", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(4, "Laser power (int.) [5V]", "X3.23", null, true, EValueType.Type_Double, "{0:0.00} %", null)
          },
		  new IOProperty[]
		  {
            new IOProperty(1, "X2.15", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(0, "Laser power (cal.) [10V]", "X1.16", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(2, "Laser-Diode-Mod1 temp.", "X6.16", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(3, "X5.16", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(7, "X1.24", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(6, "X1.25", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(5, "Laser-Diode-Mod2 temp.", "X1.26", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(4, "Screen pressure [0..20mA]", "X3.23", null, true, EValueType.Type_Double, "{0:0.00} %", null)
          },
		  new IOProperty[]
		  {
            new IOProperty(1, "X2.15", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(0, "X1.16", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(2, "X6.16", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(3, "X5.16", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(7, "X1.24", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(6, "X1.25", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(5, "X1.26", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(4, "X3.23", "", null, true, EValueType.Type_Double, "{0:0.00} %", null)
          },
		  new IOProperty[]
		  {
            new IOProperty(1, "Suction vacuum pump inlet [0..20mA]", "IA30", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(0, "X1.16", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(2, "X6.16", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(3, "Suction vacuum pump outlet [0..20mA]", "IC32", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(7, "X1.24", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(6, "X1.25", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(5, "X1.26", "", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(4, "X3.23", "", null, true, EValueType.Type_Double, "{0:0.00} %", null)
          }
		};
		
		/// <summary>
		/// Numbers the channels 0 to 7 in the order they appear in Prop, not by the first
		/// constructor argument: IA30 is 0 here while its Prop entry carries 1.
		/// </summary>
		private enum IO : int
		{
            IA30,
            IA31,
            IC31,
            IC32,
            /// <summary>
            /// By position this is the Prop entry written CO4.3, with the dot dropped because it
            /// cannot appear in an identifier; the next three members follow the same pattern for
            /// CO4.5, CO4.7 and CO4.9.
            /// </summary>
            CO43,
            CO45,
            CO47,
            CO49,
            /// <summary>
            /// MarkerEnd takes the value 8, which equals the number of entries in Prop and in each
            /// row of PropNamesPerDevice.
            /// </summary>
            MarkerEnd   // internal marker, don't use!
		}
    }
}
