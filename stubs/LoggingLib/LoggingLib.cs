// Stands in for the coclasses Logger and LoggingListenerText of the native logging library (COM type library
// LoggingLib; interfaces ILogger and ILoggingListener are declared in InterOpLibs). There is no COM here, so
// `new Logger()` creates these managed classes. The logger hands each line to its listener, the text listener
// appends it to its Destination file.
using System;
using System.IO;

namespace LoggingLib
{
	public class Logger : ILogger
	{
		public object Listener { get; set; }

		/// <summary>
		/// Takes one log message in the form ArionGlobals.DllLogMsg passes it (module, source file, line, text)
		/// and writes it through the listener.
		/// </summary>
		public void LogMsg(int u_inModule, string u_strFile, int u_inLineNr, string u_strMsg)
		{
			LoggingListenerText pListener = Listener as LoggingListenerText;
			if (pListener != null)
				pListener.WriteLine(string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}({3}): {4}", DateTime.Now, u_inModule, u_strFile, u_inLineNr, u_strMsg));
		}
	}

	public class LoggingListenerText : ILoggingListener
	{
		private readonly object m_Lock = new object();

		public string Destination { get; set; }

		public void WriteLine(string u_strLine)
		{
			lock (m_Lock)
				File.AppendAllText(Destination, u_strLine + Environment.NewLine);
		}
	}
}
