// Stand-in for the Windows event log (System.Diagnostics.EventLog, which throws off Windows): event sources are kept in
// memory and every entry is appended as one line to the text file <log name>.log in the folder named by the
// environment variable EVENTLOG_DIR (default: the temp folder), e.g. Application.log:
//   2026-12-13T10:44:18.123Z<TAB>Information<TAB>1001<TAB>FenreRex<TAB>Starting deployment ...
using System.Collections.Generic;
using System.IO;

namespace System.Diagnostics
{
    public enum EventLogEntryType { Error = 1, Warning = 2, Information = 4, SuccessAudit = 8, FailureAudit = 16 }

    public class EventSourceCreationData
    {
        public EventSourceCreationData(string source, string logName)
        {
            Source = source;
            LogName = logName;
        }

        public string Source { get; set; }
        public string LogName { get; set; }
    }

    public class EventLog
    {
        private static readonly Dictionary<string, string> s_sources = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static bool SourceExists(string source)
        {
            lock (s_sources) return s_sources.ContainsKey(source);
        }

        public static void CreateEventSource(EventSourceCreationData sourceData)
        {
            lock (s_sources)
            {
                if (s_sources.ContainsKey(sourceData.Source))
                    throw new ArgumentException($"Source {sourceData.Source} already exists on the local computer.");
                s_sources[sourceData.Source] = string.IsNullOrEmpty(sourceData.LogName) ? "Application" : sourceData.LogName;
            }
        }

        public static void WriteEntry(string source, string message, EventLogEntryType type, int eventID)
        {
            lock (s_sources)
            {
                // like Windows: an entry from a source not yet registered registers it in the Application log
                if (!s_sources.TryGetValue(source, out var strLogName))
                    s_sources[source] = strLogName = "Application";
                string strDir = Environment.GetEnvironmentVariable("EVENTLOG_DIR");
                string strFile = Path.Combine(string.IsNullOrEmpty(strDir) ? Path.GetTempPath() : strDir, strLogName + ".log");
                File.AppendAllText(strFile, $"{DateTime.UtcNow:yyyy-MM-ddTHH:mm:ss.fffZ}\t{type}\t{eventID}\t{source}\t{message}{Environment.NewLine}");
            }
        }
    }
}
