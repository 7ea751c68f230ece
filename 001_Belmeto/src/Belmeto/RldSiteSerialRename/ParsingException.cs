/*
 * Exception that Renamer throws when the reader reports errors, which means the input did not
 * parse as an .RLD file.
 */
using System;

namespace Belmeto.RldSiteSerialRename
{
    class ParsingException : Exception
    {
        public ParsingException(string message)
            : base(message)
        {
            
        }

        public ParsingException(string message, Exception innerException)
            : base(message, innerException)
        {
            
        }
    }
}
