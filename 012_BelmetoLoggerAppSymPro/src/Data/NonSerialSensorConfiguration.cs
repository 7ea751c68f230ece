/*
 * Holds the settings of one non-serial sensor channel on top of the shared members of
 * BaseSensorConfiguration, in a form that Newtonsoft.Json can write and read back. Enum-typed
 * settings go through StringEnumConverter, so the stored JSON holds member names rather than
 * numbers.
 */
using Belmeto.Logger.Export.SymphoniePro.SensorConfiguration;
using static Belmeto.SymProCommon.Enums;
using Belmeto.SymProCommon;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Belmeto.LoggerApp.SymPro.Data
{
    public class NonSerialSensorConfiguration : BaseSensorConfiguration
    {

        /// <summary>
        /// Json.NET can create the object with this parameterless constructor and then fill each
        /// property from the JSON.
        /// </summary>
        public NonSerialSensorConfiguration() { }
        public string Device { get; set; }
        public string DeviceShort { get; set; }

        public ushort DeviceId { get; set; }

        public string Description { get; set; }

        public string LongDescription { get; set; }

        public double Slope { get; set; }

        public double Offset { get; set; }

        public bool ClearSN { get; set; }

        /// <summary>
        /// The blank line does not detach this attribute from ChannelType. Enum values are written
        /// by name, so renaming an enum member breaks reading JSON that is already stored.
        /// </summary>
        [JsonConverter(typeof(StringEnumConverter))]

        public SVChannelType ChannelType { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public ChannelBitfields ApplicableChannels { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public SVDataType DataType { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public SVDataMode DataMode { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public SVAnalogMode AnalogMode { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public SVChannelExcitationMode ExcitationMode { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public SVChannelExcitation Excitation { get; set; }

        [JsonConverter(typeof(StringEnumConverter))]
        public SVSCMTYPE SCMType { get; set; }

        /// <summary>
        /// There is no converter here, so Json.NET's default handling for this type applies.
        /// </summary>
        public ChannelReferenceVoltage ReferenceVoltage { get; set; }

        /// <summary>
        /// Nullable, so null marks an unset value and is written as null.
        /// </summary>
        public double? Height { get; set; }
        public double? Bearing { get; set; }

        public bool Pullup { get; set; }

        public bool Coil { get; set; }

        public bool FastFilter { get; set; }

        /// <summary>
        /// The vane values are nullable in the same way, so each one can be missing independently.
        /// </summary>
        public double? VaneDeadBandEast { get; set; }
        public double? VaneDeadBandWest { get; set; }
        public double? VaneMountingAngle { get; set; }

        public decimal ThermistorA { get; set; }
        public decimal ThermistorB { get; set; }
        public decimal ThermistorC { get; set; }

        public string Units { get; set; }

        public bool IsReleased { get; set; }

        /// <summary>
        /// Returns Device, which is null if it was never set.
        /// </summary>
        public override string ToString()
        {
            return Device;
        }

    }
}
