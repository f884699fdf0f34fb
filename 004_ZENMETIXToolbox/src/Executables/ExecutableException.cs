/*
 * A distinct exception type whose constructors only forward to System.Exception, adding no fields
 * or behavior.
 */
using System;
using System.Runtime.Serialization;

namespace ZENMETIX.Toolbox.Executables
{
    /// <summary>
    /// Exception for executables
    /// </summary>
    [Serializable]
    public class ExecutableException : Exception
    {
        public ExecutableException() { }
        public ExecutableException(string message) : base(message) { }
        public ExecutableException(string message, Exception innerException) : base(message, innerException) { }
        /// <summary>
        /// Called during deserialization so the base class can restore the message and inner
        /// exception from the serialized data.
        /// </summary>
        protected ExecutableException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
