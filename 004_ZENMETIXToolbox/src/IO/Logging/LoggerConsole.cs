/*
 * Writes each entry to the console as a single line containing the level, the current local time
 * in the default DateTime format, and the message. Module and context are not written.
 */
using System;

namespace ZENMETIX.Toolbox.IO.Logging
{

    public class LoggerConsole : ILogger
    {
        private readonly Object _lockO = new Object();
        
        public LoggerConsole(Boolean useDate)
        {
            this.AddDate = useDate;
        }

        public Boolean AddDate { get; protected set; }

        public void WriteLog(LogEntryBag logBag)
        {
            GenerateMessage(logBag.Level, logBag.Message);
        }

        private void GenerateMessage( LogLevel level, String msg)
        {
            try
            {
                // The lock keeps lines from concurrent callers intact, and any exception is
                // swallowed so a failed console write never reaches the caller.
                lock (_lockO)
                {
                   Console.WriteLine(new System.Text.StringBuilder(level.ToString()).Append(" @ ")
                                                       .Append(DateTime.Now).Append(" @ ").Append(msg).ToString());
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
