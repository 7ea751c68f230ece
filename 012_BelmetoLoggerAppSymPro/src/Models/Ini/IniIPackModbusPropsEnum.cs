using System.ComponentModel;

namespace Belmeto.LoggerApp.SymPro.Models.Ini
{
    /// <summary>
    /// These keys belong to the iPackModbus section.
    /// </summary>
    public enum IniIPackModbusPropsEnum
    {
        [Description("EnableModbus")]
        EnableModbus,
        [Description("ModbusSlaveAddress")]
        ModbusSlaveAddress,
        [Description("ModbusPort")]
        ModbusPort,

        // Other names the main program (020) uses for the same keys: its writer and its reader
        // name a key differently, so each stands for the key it means.
        [Description("EnableModbus")] Enabled = EnableModbus,
        [Description("ModbusSlaveAddress")] SlaveAddress = ModbusSlaveAddress,
    }
}
