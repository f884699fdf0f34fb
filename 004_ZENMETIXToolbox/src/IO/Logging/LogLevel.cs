namespace ZENMETIX.Toolbox.IO.Logging
{
    /// <summary>
    /// Summarizes all available Loglevel states
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// Defines a debug log entry
        /// </summary>
        Debug,

        /// <summary>
        /// Defines a info log entry
        /// </summary>
        Info,

        /// <summary>
        /// Defines a message log entry
        /// </summary>
        Message,

        /// <summary>
        /// Defines a warning log entry
        /// </summary>
        Warning,

        /// <summary>
        /// Defines a error log entry
        /// </summary>
        Error,

        /// <summary>
        /// Defines a fatal log entry
        /// </summary>
        Fatal
    }
}
