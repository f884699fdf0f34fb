/*
 * Sends entries to System.Diagnostics.Trace, choosing the trace call by level and prefixing the
 * message with the current time formatted with the invariant culture.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;

namespace ZENMETIX.Toolbox.IO.Logging
{
    public class LoggerDNetTrace : ILogger
    {
        public virtual void WriteLog(LogEntryBag logBag)
        {
            var msg = GenerateMessage(logBag.Message);
            // Info and Message both use TraceInformation, and Error and Fatal both use TraceError.
            // Debug uses plain WriteLine, and any other level is not written.
            switch (logBag.Level)
            {
                    case LogLevel.Debug:
                        Trace.WriteLine(msg);
                        break;
                    case LogLevel.Info:
                    case LogLevel.Message:
                        Trace.TraceInformation(msg);
                        break;
                    case LogLevel.Warning:
                        Trace.TraceWarning(msg);
                        break;
                    case LogLevel.Error:
                    case LogLevel.Fatal:
                        Trace.TraceError(msg);
                        break;

            }
        }

        private static String GenerateMessage(String msg)
        {
            return new StringBuilder(DateTime.Now.ToString(CultureInfo.InvariantCulture))
                .Append(" @ ").Append(msg).ToString();
        }
    }
}
