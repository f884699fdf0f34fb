/*
 * Formats messages with String.Format and passes them to Log as entries whose module is the name
 * of the assembly that declares T. Each level has an override taking only a message, which logs
 * the text unchanged, and an overload taking format arguments. When the constructor flag is set,
 * arguments that do not parse as Int32 are wrapped in double quotes before formatting.
 */
using System;
using ZENMETIX.Toolbox.Base;

namespace ZENMETIX.Toolbox.IO.Logging
{
    public sealed class LogFormatter<T> : ObjectBase where T : class
    {
        private readonly Boolean mApostropheParams__;

        public LogFormatter(Boolean apostropheAlphaNumerics = true)
        {
            mApostropheParams__ = apostropheAlphaNumerics;
        }

        public String GetTypeAssembly()
        {
            return $"{typeof (T).Assembly.GetName().Name}";
        }

        public void WriteLog(LogLevel logLevel, String msg)
        {
            Log(new LogEntryBag(logLevel,GetTypeAssembly(), msg));
        }

        private void FormatLog(LogLevel logLevel, String msg, params Object[] args)
        {
            if (args != null && args.Length > 0)
            {
                for (Int32 i = 0; i < args.Length; i++)
                {
                    Int32 value;
                    // Arguments are rewritten in place, so the caller's array changes. A null
                    // argument turns into an empty string for the parse test and is logged as two
                    // quote marks. For example, "Open {0} with {1} retries" with abc and 3 gives
                    // Open "abc" with 3 retries.
                    if (!Int32.TryParse(Convert.ToString(args[i]), out value) && mApostropheParams__)
                    {
                        args[i] = $"\"{args[i]}\"";
                    }
                }
                WriteLog(logLevel, String.Format(msg, args));
            }
            else
            {
                WriteLog(logLevel, msg);
            }
        }

        public override void LogDebug(String msg)
        {
            // The null literal binds as the argument array itself, so FormatLog skips
            // String.Format and braces in msg need no escaping.
            LogDebug(msg, null);
        }

        public void LogDebug(String msg, params Object[] args)
        {
            FormatLog(LogLevel.Debug, msg, args);
        }

        public override void LogError(String msg)
        {
            LogError(msg, null);
        }

        public void LogError(String msg, params Object[] args)
        {
            FormatLog(LogLevel.Error, msg, args);
        }

        public override void LogFatal(String msg)
        {
            LogFatal(msg, null);
        }

        public void LogFatal(String msg, params Object[] args)
        {
            FormatLog(LogLevel.Fatal, msg, args);
        }


        public override void LogWarning(String msg)
        {
            LogWarning(msg, null);
        }

        public void LogWarning(String msg, params Object[] args)
        {
            FormatLog(LogLevel.Warning, msg, args);
        }


        public override void LogInfo(String msg)
        {
            LogInfo(msg, null);
        }

        public void LogInfo(String msg, params Object[] args)
        {
            FormatLog(LogLevel.Info, msg, args);
        }
    }
}
