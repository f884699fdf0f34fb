/*
 * Builds a log entry bag from an exception at a given level.
 */
using ZENMETIX.Toolbox.IO.Logging;

namespace ZENMETIX.Toolbox.Exceptions
{
    public interface ILogException
    {
        LogEntryBag GenerateLogMessage( LogLevel level );
    }
}
