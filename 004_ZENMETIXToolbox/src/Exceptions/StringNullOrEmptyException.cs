/*
 * ArgumentNullException for a string argument that was null or empty; when given a parameter name,
 * it uses a fixed message.
 */
using System;

namespace ZENMETIX.Toolbox.Exceptions
{
    public class StringNullOrEmptyException : ArgumentNullException
    {

        public StringNullOrEmptyException()
        {
        }

        public StringNullOrEmptyException(string paramName)
            : base(paramName, "Value can not be null or empty.")
        {

        }

    }
}
