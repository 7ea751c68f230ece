using System.Text.Json;
using System.Text.Json.Serialization;

namespace Belmeto.SymProCommon.Cloud
{
    /// <summary>
    /// Defines the types of sensors that will be found on a channel.
    /// </summary>
    [JsonConverter(typeof(SensorChannelTypeConverter))]
    public enum SensorChannelType
    {
        /// <summary>
        /// The sensor's type is not correctly defined in this version of the software
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// The channel is an anemometer.
        /// </summary>
        Anemometer,

        /// <summary>
        /// The channel is a counter or pulse based wind speed
        /// </summary>
        Totalizer,

        /// <summary>
        /// The channel is an analog sensor
        /// </summary>
        Analog,


        /// <summary>
        /// The channel is a standard wind vane
        /// </summary>
        WindVane,

        /// <summary>
        /// The channel is a thermistor (temperature)
        /// </summary>
        Thermistor,

        /// <summary>
        /// Serial channel (generic).
        /// </summary>
        Serial,

        /// <summary>
        /// The channel is a heater control channel
        /// </summary>
        SerialHeaterControl,

        /// <summary>
        /// The channel is a fan control channel
        /// </summary>
        SerialFanControl,

        /// <summary>
        /// The channel is a soiling sensor control point
        /// </summary>
        SerialSoilingSensor,

        /// <summary>
        /// The channel is a serial based vane
        /// </summary>
        SerialWindVane,

        /// <summary>
        /// Calculated DNI channel.
        /// </summary>
        CalculatedDni,

        /// <summary>
        /// Calculated solar zenith angle (SZA) channel.
        /// </summary>
        CalculatedSolarZenithAngle,

        /// <summary>
        /// Calculated solar azimuth angle (SAA) channel.
        /// </summary>
        CalculatedSolarAzimuthAngle,

        /// <summary>
        /// Calculated albedo channel.
        /// </summary>
        CalculatedAlbedo,

        /// <summary>
        /// Calculated ratio channel.
        /// </summary>
        CalculatedRatio,

        /// <summary>
        /// Calculated daily insolation channel.
        /// </summary>
        CalculatedDailyInsolation,

        /// <summary>
        /// Calculated daily sum channel.
        /// </summary>
        CalculatedDailySum,
    }
}
