/*
 * Plain property holders describing one serial channel and the sensor attached to it, with no
 * behaviour beyond their constructors. SerialChannelDescriptor creates its SensorDescriptor and
 * sets Units to an empty string, so both start out non-null.
 */
using System;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    [Serializable]
    public class SensorDescriptor
    {
        public SensorDescriptor()
        {
        }

        /// <summary>
        /// Height and Bearing are nullable, so an unset value stays distinct from zero, while Slope
        /// and Offset default to 0.
        /// </summary>
        public double? Height {get; set;}
        public double? Bearing {get; set;}
        public double Slope {get; set;}
        public double Offset {get; set;}
        public string Description {get; set;}
        public string SerialNum {get; set;}

    }

    [Serializable]
    public class SerialChannelDescriptor
    {
        public SerialChannelDescriptor()
        {
            Sensor = new SensorDescriptor();
            Units = String.Empty;
        }

        public SensorDescriptor Sensor { get; set; }

        public string Units { get; set; }

        public ushort DeviceId {get; set;}
        public byte SlaveAddress {get; set;}
        public ushort StartingRegister {get; set;}
        public byte RegisterBytesToRead {get; set;}
        public byte ModbusFunctionCode {get; set;}
        public Rs485SerialPort CommPort {get; set;}
        public byte FunctionCode {get; set;}

        public byte ControlCommand { get; set; }
        public byte ControlInput1 { get; set; }
        public byte ControlInput2 { get; set; }
        public byte ControlInput3 { get; set; }
        public byte ControlInput4 { get; set; }

        public ChannelMathType MathType { get; set; }

        public ModbusControlType ControlType { get; set; }
        public ModbusDataType DataType { get; set; }

    }
}
