/*
 * Holds serial modem parameters in two forms. One is a full set with defaults and a copy
 * constructor. The other is a reduced set of name, init string and line ending, built from a full
 * set.
 */
namespace GALDEVIO.InfoServiceSettingsWPF.ViewModel
{
	public class ModemParams
	{
		#region Standard Constructors
		//--------------------------------------------------------------------------------------------------
		public ModemParams()
		{
			this.ModemName = "";
			this.PortName = "";
			this.InitString = "";
			this.Parity = EParity.None;
			this.StopBits = EStopBits.StopBits1;
			this.Timeout = ETimeout.Nonblocking;
			this.EndLineString = EEndLineString.LF_CR;
			// Together the defaults give 9600 baud, 8 data bits, no parity and one stop bit, with
			// Xon/Xoff handshake.
			this.BaudRate = 9600;
			this.DataBit = 8;
			this.Handshake = EHandshake.Xon_Xoff;
			this.CharSet = ECharSet.CharSet_GSM;
		}
		#endregion

		#region Copy Constructor
		//--------------------------------------------------------------------------------------------------
		public ModemParams(ModemParams other)
		{
			// Copies all eleven properties. The strings are shared but immutable, so later changes
			// to either object do not affect the other. A null argument throws.
			this.ModemName = other.ModemName;
			this.PortName = other.PortName;
			this.Parity = other.Parity;
			this.StopBits = other.StopBits;
			this.Timeout = other.Timeout;
			this.EndLineString = other.EndLineString;
			this.BaudRate = other.BaudRate;
			this.DataBit = other.DataBit;
			this.Handshake = other.Handshake;
			this.CharSet = other.CharSet;
			this.InitString = other.InitString;
		}
		#endregion

		// Properties
		public string ModemName { get; set; }
		public string PortName { get; set; }
		public EParity Parity { get; set; }
		public EStopBits StopBits { get; set; }
		public ETimeout Timeout { get; set; }
		public EEndLineString EndLineString { get; set; }
		public int BaudRate { get; set; }
		public int DataBit { get; set; }
		public EHandshake Handshake { get; set; }
		public ECharSet CharSet { get; set; }
		public string InitString { get; set; }
	}

	public class ModemConfParams
	{
		#region Standard Constructors
		//--------------------------------------------------------------------------------------------------
		public ModemConfParams()
		{
			this.ModemName = "";
			this.InitString = "";
			// Uses the same line-ending default as ModemParams.
			this.EndLineString = EEndLineString.LF_CR;
		}
		#endregion

		#region Copy Constructor
		//--------------------------------------------------------------------------------------------------
		public ModemConfParams(ModemParams other)
		{
			// Takes a full ModemParams and keeps only three values, dropping the port, framing,
			// handshake, timeout and character set.
			this.ModemName = other.ModemName;
			this.InitString = other.InitString;
			this.EndLineString = other.EndLineString;
		}
		#endregion

		// Properties
		public string ModemName { get; set; }
		public EEndLineString EndLineString { get; set; }
		public string InitString { get; set; }
	}
}
