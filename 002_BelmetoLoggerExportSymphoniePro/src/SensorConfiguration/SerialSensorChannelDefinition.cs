/*
 * Describes one register-based channel of a serial sensor as read from a configuration file. It
 * holds where the channel's registers start and how many there are, plus scaling, units and
 * control settings. Math type and read function code are written as enum names by their
 * converters. The two control flags are computed from the control type and marked to be left out
 * of serialized data.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;
using System.Diagnostics;
using System.Runtime.Serialization;

namespace Belmeto.Logger.Export.SymphoniePro.SensorConfiguration
{
    [DebuggerDisplay("{DescriptionMfr}")]
    public class SerialSensorChannelDefinition
    {
        public string DescriptionMfr { get; set; }
        public string DescriptionShort { get; set; }
        /// <summary>
        /// Channel lookups match on this value, so it must be unique within one sensor
        /// configuration; loading rejects duplicates.
        /// </summary>
        public int StartingRegister { get; set; }
        public int NumberOfRegisters { get; set; }
        public double Scale { get; set; }
        public double Offset { get; set; }
        public double VaneMountingAngle { get; set; }
        public sbyte ThresholdTemp { get; set; }
        public string Units { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public ChannelMathType MathType { get; set; }
        [JsonConverter(typeof(StringEnumConverter))]
        public ReadFunctionCodes ReadFunctionCode { get; set; }
        public WriteFunctionCodes ControlFunctionCode { get; set; }
        public ushort ControlStartAddress { get; set; }
        public byte CommandCode { get; set; }
        public ModbusControlType ControlType { get; set; }
        public ModbusDataType DataType { get; set; }
        public ScaleDataType ScalingDataType { get; set; }
        public ScaleDivisor ScalingDivisor { get; set; }

        [IgnoreDataMember]
        public bool IsFanControlChannel => ControlType == ModbusControlType.FanSpeed;
        [IgnoreDataMember]
        public bool IsHeaterControlChannel => ControlType == ModbusControlType.HeatDutyCycle;

        /// <summary>
        /// Returns the manufacturer description, which is null when a file omits it.
        /// </summary>
        public override string ToString()
        {
            return DescriptionMfr;
        }
    }
}
