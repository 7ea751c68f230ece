/*
 * Parameterless exception carrying nothing beyond what base Exception holds.
 */
using System;

namespace Belmeto.Logger.Communication
{
    public class UnknownModemException : Exception
    {
        public UnknownModemException()
        { }
    }
}
