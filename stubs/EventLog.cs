// Stand-in for the Windows event log (System.Diagnostics.EventLog), which exists only on Windows.
// It keeps the members that RoyalLogStoreWindowsEventLog calls and appends each entry (time,
// source, type, id, message) to a text file per log, <temp>/EventLog/<log name>.log, so that what
// was written can be read back.
using System.Collections.Generic;
using System.IO;

namespace System.Diagnostics
{
    public enum EventLogEntryType
    {
        Error = 1,
        Warning = 2,
        Information = 4
    }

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

    public static class EventLog
    {
        private static readonly Dictionary<string, string> s_logNamesBySource = new Dictionary<string, string>();

        public static void CreateEventSource(EventSourceCreationData sourceData)
        {
            lock (s_logNamesBySource)
            {
                if (s_logNamesBySource.ContainsKey(sourceData.Source))
                {
                    throw new ArgumentException(string.Format("Source {0} already exists on the local computer.", sourceData.Source));
                }
                s_logNamesBySource[sourceData.Source] = sourceData.LogName;
            }
        }

        public static void WriteEntry(string source, string message, EventLogEntryType type, int eventID)
        {
            string logName;
            lock (s_logNamesBySource)
            {
                // Like Windows, a source that was never created writes to the Application log.
                if (!s_logNamesBySource.TryGetValue(source, out logName))
                {
                    logName = "Application";
                }
            }
            string folder = Path.Combine(Path.GetTempPath(), "EventLog");
            Directory.CreateDirectory(folder);
            File.AppendAllText(Path.Combine(folder, logName + ".log"),
                string.Format("{0:o}\t{1}\t{2}\t{3}{4}{5}{4}", DateTime.Now, source, type, eventID, Environment.NewLine, message));
        }
    }
}
