using System;

namespace ZENMETIX.Toolbox.IO.Logging
{
    public abstract class LoggerBase : Logable, ILogger
    {
        public override Object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Logs informations to the channel.
        /// </summary>
        /// <param name="logBag"></param>
        public abstract void WriteLog(LogEntryBag logBag);
    }
}
