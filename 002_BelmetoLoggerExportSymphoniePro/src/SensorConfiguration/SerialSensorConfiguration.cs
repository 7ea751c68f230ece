/*
 * Holds a serial sensor's configuration file contents: device identity, register byte order, line
 * settings and its channel list. The channel list hides the base class's SensorChannels with a
 * typed list. Code holding a reference of the base type therefore sees the base member instead of
 * this one.
 */
using Belmeto.SymProCommon;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace Belmeto.Logger.Export.SymphoniePro.SensorConfiguration
{
    [DebuggerDisplay("{Device}")]
    public class SerialSensorConfiguration : BaseSensorConfiguration
    {
        public string Device { get; set; }
        public string DeviceShort { get; set; }
        public ushort DeviceId { get; set; }
        public EndianType EndianTypeReg16 { get; set; }
        public EndianType EndianTypeReg32 { get; set; }
        public BaudRateSpecs BaudRate { get; set; }
        public Duplex Duplex { get; set; }
        [DefaultValue(false)]
        public bool RequiresLongControlStartAddress { get; set; }
        public new List<SerialSensorChannelDefinition> SensorChannels { get; set; }

        public override string ToString()
        {
            return Device;
        }

        /// <summary>
        /// Returns the first channel whose starting register equals the address, or null. It throws
        /// if the channel list is null.
        /// </summary>
        public SerialSensorChannelDefinition GetSerialConfiguration(int registerAddress)
        {
            return SensorChannels.FirstOrDefault(s => s.StartingRegister == registerAddress);
        }
    }
}
