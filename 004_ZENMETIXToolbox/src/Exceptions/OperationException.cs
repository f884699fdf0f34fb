using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace ZENMETIX.Toolbox.Exceptions
{
    public class OperationException
        : Exception
    {
        public string Key { get; }
        public string Module { get; }
        public int Code { get; }
        public IList<object> Parameters { get; }

        /// <summary>
        /// Human readable description of exception.
        /// </summary>
        public string DisplayText { get { return $"ERROR [{Code} | {Key}] in module [{Module}]: {Message}"; } }

        public OperationException(Enum error)
            : this(error, new List<object>()) { }

        public OperationException(Enum error, IList<object> parameters)
            : this(error, parameters, null, null) { }

        public OperationException(Enum error, IList<object> parameters, string message)
            : this(error, parameters, message, null) { }

        public OperationException(Enum error, string message)
            : this(error, new List<object>(), message, null) { }

        public OperationException(Enum error, string message, Exception innerException)
            : this(error, new List<object>(), message, innerException) { }

        /// <summary>
        /// Construction of exception containing the following parameters: 
        ///  - Error key in upper case (e.g. PLUGIN_NOT_FOUND), this is a reserved string for translation.
        ///  - Error message and/or inner exception are printed as is.
        ///  - Parameter information with order of appearance.
        /// </summary>
        public OperationException(Enum error, IList<object> parameters, string message, Exception innerException)
            : base(message, innerException)
        {
            Module = error.GetType().Name.Replace("Error", "").ToUpperInvariant();
            Code = Convert.ToInt32(error);
            Key = error.ToString().ToUpperInvariant();
            Parameters = parameters;
        }
    }
}
