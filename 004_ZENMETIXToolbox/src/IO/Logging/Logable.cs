/*
 * Base class for objects that log. Its level-named helpers build a LogEntryBag whose module name
 * comes from Assembly.GetCallingAssembly and pass it to Log, which sends it to PrivateLogger when
 * one is set and to Globals.Logger otherwise. An exception becomes either the entry its
 * ILogException implementation generates, or a complex entry with the exception message at the
 * requested level and the full ToString text under the Debug key, so a level window further on
 * chooses between them. Deriving from MarshalByRefObject lets instances be used by reference
 * across application domains.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ZENMETIX.Toolbox.Exceptions;

namespace ZENMETIX.Toolbox.IO.Logging
{
    public class Logable : MarshalByRefObject
    {
        public delegate LogEntryBag LogEntryBagFactory();

        /// <summary>
        /// Stays null unless a subclass assigns it, and while it is null every entry goes to the
        /// global logger.
        /// </summary>
        protected ILogger PrivateLogger;

        public Logable()
        {
            this.PrivateLogger = null;
        }

        public virtual void Log(LogEntryBagFactory factory)
        {
            // The factory is invoked immediately, whether or not any channel later keeps the
            // entry.
            Log(factory());
        }

        public virtual void Log(LogEntryBag leb)
        {
            if (this.PrivateLogger != null)
            {
                this.PrivateLogger.WriteLog(leb);
                return;
            }

            ZENMETIX.Toolbox.Enviroment.Globals.Logger.Log(leb);
        }

        public virtual void Log(LogLevel level, LogContext context, String msg)
        {
            // GetCallingAssembly reports the immediate caller of this method, so calls that arrive
            // through the helpers below name the assembly declaring those helpers, not the code
            // that called them.
            var module = Assembly.GetCallingAssembly().ManifestModule.Name;

            this.Log(new LogEntryBag(level, context, module, msg));
        }

        public virtual void Log(LogLevel level, String msg)
        {
            var module = Assembly.GetCallingAssembly().ManifestModule.Name;

            this.Log(new LogEntryBag(level, module, msg));
        }

        public virtual void LogError(String msg)
        {
            this.Log(LogLevel.Error, msg);
        }

        public virtual void LogFatal(String msg)
        {
            this.Log(LogLevel.Fatal, msg);
        }

        public virtual void LogWarning(String msg)
        {
            this.Log(LogLevel.Warning, msg);
        }

        public virtual void LogMessage(String msg)
        {
            this.Log(LogLevel.Message, msg);
        }

        public virtual void LogInfo(String msg)
        {
            this.Log(LogLevel.Info, msg);
        }

        public virtual void LogDebug(String msg)
        {
            this.Log(LogLevel.Debug, msg);
        }

        public virtual void LogError(LogContext context, String msg)
        {
            this.Log(LogLevel.Error, context, msg);
        }

        public virtual void LogFatal(LogContext context, String msg)
        {
            this.Log(LogLevel.Fatal, context, msg);
        }

        public virtual void LogWarning(LogContext context, String msg)
        {
            this.Log(LogLevel.Warning, context, msg);
        }

        public virtual void LogInfo(LogContext context, String msg)
        {
            this.Log(LogLevel.Info, context, msg);
        }

        public virtual void LogMessage(LogContext context, String msg)
        {
            this.Log(LogLevel.Message, context, msg);
        }

        public virtual void LogDebug(LogContext context, String msg)
        {
            this.Log(LogLevel.Debug, context, msg);
        }


        public virtual void ComplexLog(LogLevel level, SortedList<LogLevel, String> messages)
        {
            var module = Assembly.GetCallingAssembly().ManifestModule.Name;
            Log(CreateLogComplexExtryBag(level, module, messages));
        }

        protected LogComplexEntryBag CreateLogComplexExtryBag(LogLevel level, String module,  SortedList<LogLevel, String> messages)
        {
            // Every inner bag gets the same level and module and only the keys differ, so the key
            // decides which message a level window selects.
            SortedList<LogLevel, LogEntryBag> bags = new SortedList<LogLevel, LogEntryBag>();
            foreach (var pair in messages)
            {
                bags[pair.Key] = new LogEntryBag(level, module,  pair.Value);
            }

            return new LogComplexEntryBag(bags);
        }


        public virtual void Log(LogLevel level, Exception ex)
        {
            LogEntryBag bag = null;
            var iEx = ex as ILogException;
            if(iEx != null)
            {
                // An exception implementing ILogException may build its own entry. A null result
                // falls back to the default entry built below.
                bag = iEx.GenerateLogMessage(level);
            }
            
            if(bag == null)
            {
                var module = Assembly.GetCallingAssembly().ManifestModule.Name;
                var messages = new SortedList<LogLevel, String>();
                messages[level] = ex.Message;

                // At Debug level only the short message is stored, because adding ToString under
                // the same key would replace it.
                if (level != LogLevel.Debug)
                {
                    messages[LogLevel.Debug] = ex.ToString();
                }

                bag = CreateLogComplexExtryBag(level, module, messages);
            }

            Log(bag);
        }

        public virtual void LogError(Exception ex)
        {
            this.Log(LogLevel.Error, ex);
        }

        public virtual void LogFatal(Exception ex)
        {
            this.Log(LogLevel.Fatal, ex);
        }

        public virtual void LogWarning(Exception ex)
        {
            this.Log(LogLevel.Warning, ex);
        }

        public virtual void LogInfo(Exception ex)
        {
            this.Log(LogLevel.Info, ex);
        }

        public virtual void LogDebug(Exception ex)
        {
            this.Log(LogLevel.Debug, ex);
        }
    }
}
