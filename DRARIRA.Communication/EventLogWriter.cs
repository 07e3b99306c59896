/*
 * Writes messages to the Windows event log under a given source, registering that source in the
 * "Enlight" log on first use if needed.
 */
using System.Diagnostics;

namespace DRARIRA.Communication
{
    public class EventLogWriter
    {
        private string _sSource;
        private string _sLog = "Enlight";

        public EventLogWriter(string source)
        {
            _sSource = source;
        }

        public void WriteToLog(EventLogEntryType status, string message)
        {
            // Registering here, before any write, ties the source to the Enlight log rather than
            // the default log.
            if (!EventLog.SourceExists(_sSource))
                EventLog.CreateEventSource(_sSource, _sLog);

            EventLog.WriteEntry(_sSource, message, status);
        }
    }
}
