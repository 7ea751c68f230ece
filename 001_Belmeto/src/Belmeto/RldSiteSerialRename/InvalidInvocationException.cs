/*
 * Exception that Renamer throws when reading the input file fails, keeping the reader's message
 * and the original exception.
 */
using System;

namespace Belmeto.RldSiteSerialRename
{
    class InvalidInvocationException : Exception
    {
        public InvalidInvocationException(string message)
            : base(message)
        {

        }

        public InvalidInvocationException(string message, Exception innerException)
            : base(message, innerException)
        {

        }
    }
}
