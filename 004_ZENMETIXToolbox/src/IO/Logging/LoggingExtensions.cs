/*
 * Gives every object Log helpers that build a LogEntryBag and write it to Globals.Logger, doing
 * nothing when that logger is null. The object itself is not used, and the module stays general
 * except in the overload that takes one. On a Logable, its own instance methods with matching
 * signatures are picked by the compiler ahead of these extensions.
 */
using System;

namespace ZENMETIX.Toolbox.IO.Logging
{
    public static class LoggingExtensions
    {
        public static void Log(this Object self, LogLevel level, String message)
        {
            self.Log(new LogEntryBag(level, message));
        }

        public static void Log(this Object self, LogLevel level, LogContext errCode, String message)
        {
            self.Log(new LogEntryBag(level, errCode, message));
        }

        public static void Log(this Object self, LogLevel level, LogContext errCode, String module, String message)
        {
            self.Log(new LogEntryBag(level, errCode,  module, message));
        }

        public static void Log(this Object self, LogEntryBag logBag)
        {
            // WriteLog is called directly, so this path skips any PrivateLogger a Logable might
            // hold.
            ZENMETIX.Toolbox.Enviroment.Globals.Logger?.WriteLog(logBag);
        }

        public static void LogError(this Object self, String msg)
        {
            self.Log(new LogEntryBag(LogLevel.Error, msg));
        }

        public static void LogFatal(this Object self, String msg)
        {
            self.Log(new LogEntryBag(LogLevel.Fatal, msg));
        }

        public static void LogWarning(this Object self, String msg)
        {
            self.Log(new LogEntryBag(LogLevel.Warning, msg));
        }

        public static void LogInfo(this Object self, String msg)
        {
            self.Log(new LogEntryBag(LogLevel.Info, msg));
        }

        public static void LogMessage(this Object self, String msg)
        {
            self.Log(new LogEntryBag(LogLevel.Message, msg));
        }

        public static void LogDebug(this Object self, String msg)
        {
            self.Log(new LogEntryBag(LogLevel.Debug, msg));
        }
    }
}
