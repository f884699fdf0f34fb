/*
 * Accepts a bag of log entries to write.
 */
namespace ZENMETIX.Toolbox.IO.Logging
{
    public interface ILogger
    {
        void WriteLog(LogEntryBag logBag);
    }
}
