/*
 * Keys of the iPack Modbus INI section: an enable flag, slave address and port.
 */
using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    public enum IniIPackModbusPropsEnum
    {
        [Description("EnableModbus")]
        EnableModbus,
        [Description("ModbusSlaveAddress")]
        ModbusSlaveAddress,
        [Description("ModbusPort")]
        ModbusPort
    }
}
