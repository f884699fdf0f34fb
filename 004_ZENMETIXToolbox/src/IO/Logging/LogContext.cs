namespace ZENMETIX.Toolbox.IO.Logging
{
    /// <summary>
    /// Defines a enumeration for the flavour of a log entry
    /// </summary>
    public enum LogContext
    {
        /// <summary>
        /// a default log entry
        /// </summary>
        Default,

        /// <summary>
        /// a socket raw input
        /// </summary>
        SocketRaw,

        /// <summary>
        /// a socket parsed input
        /// </summary>
        SocketParsed
    }
}
