using System.Collections.Generic;

namespace iPackAccessDemoClient.Models
{
    /// <summary>
    /// What ModbusClient.GetRegisters gives: the requests it made and the registers read (null when
    /// a read failed).
    /// </summary>
    public class ModbusClientGetRegisterResult
    {
        public List<ModbusClientCallData> Calls { get; private set; }
        public ushort[] Data { get; set; }

        public ModbusClientGetRegisterResult()
        {
            Calls = new List<ModbusClientCallData>();
        }
    }
}
