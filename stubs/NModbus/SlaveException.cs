// Stand-in for NModbus's Modbus.SlaveException: the server answered with a Modbus exception
// reply. The message gives the function code and the exception code on lines of their own.
using System;

namespace Modbus
{
    public class SlaveException : Exception
    {
        internal SlaveException(byte functionCode, byte exceptionCode)
            : base("Modbus exception reply.\r\nFunction Code: " + functionCode + "\r\nException Code: " + exceptionCode
                   + " - " + Describe(exceptionCode))
        {
        }

        /// <summary>The exception codes of the Modbus application protocol.</summary>
        private static string Describe(byte exceptionCode)
        {
            switch (exceptionCode)
            {
                case 1: return "Illegal function";
                case 2: return "Illegal data address";
                case 3: return "Illegal data value";
                case 4: return "Server device failure";
                default: return "Exception code " + exceptionCode;
            }
        }
    }
}
