using System;
using System.Globalization;
using System.Text;

namespace ZENMETIX.Toolbox.IO.Logging
{
    public class LoggerDNetTrace : ILogger
    {
        public virtual void WriteLog(LogEntryBag logBag)
        {
            var msg = logBag.Message;
            switch (logBag.Level)
            {
                    case LogLevel.Debug:
                        break;
                    case LogLevel.Info:
                        break;
                    case LogLevel.Message:
                        break;
                    case LogLevel.Warning:
                        break;
                    case LogLevel.Error:
                        break;
                    case LogLevel.Fatal:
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
