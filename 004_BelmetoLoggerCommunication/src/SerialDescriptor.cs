/*
 * Serializable description of one serial sensor channel: mounting geometry such as height,
 * bearing, slope and vane angle, identification such as description and serial number, and bus
 * settings such as slave address, starting register, byte count, endianness, function codes, data
 * type and scaling used on an RS-485 port. It holds data only; ToString renders the fields as
 * name: value lines.
 */
using System;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Communication
{
    [Serializable]
    public class SerialDescriptor : BaseDomainType
    {
        #region Construction

        /// <summary>
        /// Leaves every property at its type default: Height and Bearing null, numbers zero,
        /// strings null and each enum at its zero value.
        /// </summary>
        public SerialDescriptor()
        {}

        #endregion Construction

        #region Operations

        /// <summary>
        /// Builds one line per property using the raw property name as the label, and every line,
        /// including the last, ends with a newline, unlike SiteDescriptor.ToString.
        /// </summary>
        public override string ToString()
        {
            var sb = new System.Text.StringBuilder();

            // Nullable values and null strings interpolate as nothing, so an unset Height prints
            // as "Height: " with no value after it.
            sb.AppendLine($@"{nameof(Height)}: {Height}");
            sb.AppendLine($@"{nameof(Bearing)}: {Bearing}");
            sb.AppendLine($@"{nameof(Slope)}: {Slope}");
            sb.AppendLine($@"{nameof(VaneMountingAngle)}: {VaneMountingAngle}");
            sb.AppendLine($@"{nameof(Description)}: {Description}");
            sb.AppendLine($@"{nameof(SerialNum)}: {SerialNum}");
            sb.AppendLine($@"{nameof(Units)}: {Units}");
            sb.AppendLine($@"{nameof(DeviceId)}: {DeviceId}");
            sb.AppendLine($@"{nameof(SlaveAddress)}: {SlaveAddress}");
            sb.AppendLine($@"{nameof(StartingRegister)}: {StartingRegister}");
            sb.AppendLine($@"{nameof(NumRegBytesToRead)}: {NumRegBytesToRead}");
            sb.AppendLine($@"{nameof(EndianTypeReg16)}: {EndianTypeReg16}");
            sb.AppendLine($@"{nameof(EndianTypeReg32)}: {EndianTypeReg32}");
            sb.AppendLine($@"{nameof(CommChannel)}: {CommChannel}");
            sb.AppendLine($@"{nameof(DuplexType)}: {DuplexType}");
            sb.AppendLine($@"{nameof(BaudRateSpecs)}: {BaudRateSpecs}");
            sb.AppendLine($@"{nameof(ReadFunctionCode)}: {ReadFunctionCode}");
            sb.AppendLine($@"{nameof(FunctionCode)}: {FunctionCode}");
            sb.AppendLine($@"{nameof(CommandCode)}: {CommandCode}");
            sb.AppendLine($@"{nameof(SelectedTempChannel)}: {SelectedTempChannel}");
            sb.AppendLine($@"{nameof(TemperatureThreshold)}: {TemperatureThreshold}");
            sb.AppendLine($@"{nameof(ControlStartAddress)}: {ControlStartAddress}");
            sb.AppendLine($@"{nameof(MathType)}: {MathType}");
            sb.AppendLine($@"{nameof(ControlType)}: {ControlType}");
            sb.AppendLine($@"{nameof(DataType)}: {DataType}");
            sb.AppendLine($@"{nameof(ScalingDataType)}: {ScalingDataType}");
            sb.AppendLine($@"{nameof(ScalingDivisor)}: {ScalingDivisor}");

            return sb.ToString();
        }

        #endregion Operations

        #region Properties

        /// <summary>
        /// Height and Bearing are nullable, so an unset value stays distinct from 0; every other
        /// number here defaults to 0 and cannot mark absence.
        /// </summary>
        public double? Height { get; set; }
        public double? Bearing { get; set; }
        public double Slope { get; set; }
        public double Offset { get; set; }
        public double VaneMountingAngle { get; set; }
        public string Description { get; set; }
        public string SerialNum { get; set; }
        public string Units { get; set; }
        public ushort DeviceId { get; set; }
        public byte SlaveAddress { get; set; }
        public ushort StartingRegister { get; set; }
        /// <summary>
        /// A byte, so the count is limited to 0 through 255.
        /// </summary>
        public byte NumRegBytesToRead { get; set; }
        /// <summary>
        /// Byte order is kept separately for 16-bit and 32-bit register values.
        /// </summary>
        public EndianType EndianTypeReg16 { get; set; }
        public EndianType EndianTypeReg32 { get; set; }
        public Rs485SerialPort CommChannel { get; set; }
        public Duplex DuplexType { get; set; }
        public BaudRateSpecs BaudRateSpecs { get; set; }
        public ReadFunctionCodes ReadFunctionCode { get; set; }
        public WriteFunctionCodes FunctionCode { get; set; }
        public ushort ControlStartAddress { get; set; }
        public byte CommandCode { get; set; }
        public byte SelectedTempChannel { get; set; }
        public byte TemperatureThreshold { get; set; }
        public ChannelMathType MathType { get; set; }
        public ModbusControlType ControlType { get; set; }
        public ModbusDataType DataType { get; set; }
        public ScaleDataType ScalingDataType { get; set; }
        public ScaleDivisor ScalingDivisor { get; set; }

        #endregion Properties
    }
}
