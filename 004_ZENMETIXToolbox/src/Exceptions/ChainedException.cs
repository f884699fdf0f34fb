/*
 * Exception that records a related parent through Chain. Chain returns the same instance, so the
 * exception can be chained and thrown in one expression. GenerateLogMessage supplies no log
 * entries and returns null.
 */
using System;
using ZENMETIX.Toolbox.IO.Logging;

namespace ZENMETIX.Toolbox.Exceptions
{
    public class ChainedException : Exception, ILogException
    {

        #region == PUBLIC PROPERTIES ==

        public Exception Parent { get; protected set; }

        #endregion


        public ChainedException(string msg)
            : base(msg)
        {
        }

        public LogEntryBag GenerateLogMessage(LogLevel level)
        {
            return null;
        }

        public ChainedException Chain(Exception parent)
        {
            Parent = parent;
            return this;
        }
    }
}
