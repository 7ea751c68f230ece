/*
 * Reads and writes one daily serial-channel data point as a packed 83-byte record, and exposes it
 * as ChannelRates and SerialChannelDescriptor objects. FromBytes copies a slice of the raw buffer
 * into DataPointStructure, then unpacks its bit fields, fixed-length text and scaled numbers into
 * Rate and Descriptor. ToBytes runs the reverse path: it packs Rate and Descriptor back into the
 * same structure, serializes it and writes a CRC into the first two bytes. The structure is the
 * state both directions share, so edits to Rate or Descriptor reach the bytes only when ToBytes
 * runs. ToXML and ToColumnData render the unpacked objects as text.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Belmeto.SymProCommon;
using static Belmeto.SymProCommon.Enums;

namespace Belmeto.Logger.Parser.SymphoniePro.SymProDataPoints
{
    /// <summary>
    /// ElementStructure hands out a copy of the struct, so edits to the returned value do not
    /// change this instance until the value is assigned back.
    /// </summary>
    [System.Serializable]
    public class DailySerialChannel : DataPoint, IBaseElement<DailySerialChannel.DataPointStructure>
    {
        /// <summary>
        /// Pack = 1 lays the fields out in declared order with no padding. Crc takes bytes 0–1 and
        /// the class/type byte is byte 2. The 74-byte descriptor takes bytes 3–76, the 5-byte rates
        /// take 77–81 and the channel is byte 82, for 83 bytes in all. Reordering or resizing any
        /// field changes this layout.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        [Serializable]
        public struct DataPointStructure
        {
            public UInt16 Crc; // CRC on bytes 2 to the last byte of the record
            /// <summary>
            /// ToBytes sets this from the extended element class and the DailySerialChannel type
            /// before serializing; FromBytes keeps whatever was read.
            /// </summary>
            public byte ElementClassAndDataPointType;
            public SerialDescriptorsStructure Descriptor;
            public ChannelRatesStructure Rate;
            public byte Channel;

            /// <summary>
            /// Five packed bytes; GetChannelRates and SetChannelRatesStructure show how Flags is
            /// split into bits.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            public struct ChannelRatesStructure
            {
                public ushort DataPointPeriodSec; //Period (seconds)  
                public ushort SampleRateMs; //Sample Rate (milliseconds)
                /// <summary>
                /// Bit 7 is the statistical-data flag, bit 6 the raw-samples flag and bits 2 to 5
                /// the data type. Bits 0 and 1 are left as read.
                /// </summary>
                public byte Flags;
            }

            /// <summary>
            /// 47 packed bytes: two scaled ushorts, two floats, then 20 and 15 bytes of
            /// fixed-length text.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            public struct SensorDescriptorStructure
            {
                /// <summary>
                /// Stored in hundredths, with ushort.MaxValue meaning no value; see
                /// ConvertToNullableValue.
                /// </summary>
                public ushort Height;
                public ushort Bearing;
                public float Slope;
                public float Offset;
                /// <summary>
                /// The constructor sizes this array to 20 to match SizeConst, and
                /// SetSensorDescriptorStructure converts to 20 as well.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
                public byte[] Description;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
                public byte[] SerialNum;
            }

            /// <summary>
            /// 74 packed bytes: the 47-byte sensor block followed by the Modbus and control
            /// settings.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            [Serializable]
            public struct SerialDescriptorsStructure
            {
                public SensorDescriptorStructure Sensor;  //Port serial sensor information structure
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
                public byte[] Units;				//the units are configurable
                public ushort DeviceId;				//Modbus Unit ID for 485 or TCP/IP configurations.
                public byte SlaveAddress;		// The slave address, only used for 485 connections
                public ushort Register;			// the starting register to start reading from the serial sensor
                public byte RegisterBytesToRead;
                public byte ModbusFunctionCode;
                public byte DataOptions;		//Determines which com-port to use.
                public byte FunctionCode;
                public byte ControlCommand;
                public byte ControlInput1;
                public byte ControlInput2;
                public byte ControlInput3;
                public byte ControlInput4;
                /// <summary>
                /// The descriptor get/set methods neither read nor write this byte. It is reached
                /// only through the Unused property, so ToBytes writes back whatever value it
                /// holds.
                /// </summary>
                public byte UnusedByte;
                public byte MathType;
                /// <summary>
                /// The high four bits hold the Modbus control type and the low four bits the Modbus
                /// data type; see MakeControlAndDataTypeByte.
                /// </summary>
                public byte ControlAndDataType;
            }
        }

        /// <summary>
        /// Holds the timestamp cut to whole seconds by the TimeStamp setter.
        /// </summary>
        private DateTime _timeStamp;
        /// <summary>
        /// The packed record shared by FromBytes, ToBytes and all the Get/Set helpers; byte-level
        /// values live only here.
        /// </summary>
        private DataPointStructure _elementStructure = new DataPointStructure();

        /// <summary>
        /// Allocates Units, Description and SerialNum at their SizeConst lengths, so a freshly
        /// built element has non-null arrays before it is first serialized. Sensor is assigned
        /// after the descriptor because the descriptor initializer leaves Sensor at its default,
        /// with null arrays.
        /// </summary>
        public DailySerialChannel()
        {
            Rate = new ChannelRates();
            Descriptor = new SerialChannelDescriptor();

            _elementStructure.Descriptor = new DataPointStructure.SerialDescriptorsStructure
            {
                Units = new byte[10]
            };
            _elementStructure.Descriptor.Sensor = new DataPointStructure.SensorDescriptorStructure
            {
                Description = new byte[20],
                SerialNum = new byte[15]
            };

        }

        public override DateTime TimeStamp
        {
            get { return _timeStamp; }
            set
            {
                // Rebuilding from the date parts drops sub-second ticks and leaves Kind as
                // Unspecified. For example, 10:15:30.750 becomes 10:15:30, which matches the
                // whole-second text that ToXML and ToColumnData write.
                _timeStamp = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second);
            }
        }

        /// <summary>
        /// Unpacked view of the rate bytes; FromBytes fills it, and it is packed back only inside
        /// ToBytes.
        /// </summary>
        public ChannelRates Rate { get; set; }

        public SerialChannelDescriptor Descriptor { get; set; }

        public DataPointStructure ElementStructure
        {
            get
            {
                return _elementStructure;
            }
            set
            {
                _elementStructure = value;
            }
        }

        public override DataPoint.DATAPOINTTYPES DataPointType => DATAPOINTTYPES.DailySerialChannel;

        /// <summary>
        /// Unpacks the rate bytes into a new ChannelRates without touching the Rate property. The
        /// data type is taken from the part of Flags that SetChannelRatesStructure writes with a
        /// shift of 2.
        /// </summary>
        internal ChannelRates GetChannelRates()
        {
            var rate = new ChannelRates();

            rate.DataPointPeriodSec = _elementStructure.Rate.DataPointPeriodSec; //Period (seconds)  
            rate.SampleRateMs = _elementStructure.Rate.SampleRateMs; //Sample Rate (milliseconds)
            rate.StatisticalDataEnabled = StructureConverters.IsBitSet(_elementStructure.Rate.Flags, 7);
            rate.RawSamplesEnabled = StructureConverters.IsBitSet(_elementStructure.Rate.Flags, 6);
            rate.DataType = (SVDataType)Conversion.BitPackToUInt(new[] { _elementStructure.Rate.Flags }, 0, 2, 4);

            return rate;
        }

        /// <summary>
        /// Copies Rate into the packed rate bytes. Bits 7 and 6 are updated first, then the 0xC3
        /// mask clears bits 2 to 5 and the shifted DataType fills them. Example: with DataType 3, a
        /// Flags value of 0x81 after the bit updates stays 0x81 after the mask and becomes 0x8D
        /// after OR-ing 0x0C.
        /// </summary>
        internal void SetChannelRatesStructure()
        {
            _elementStructure.Rate.DataPointPeriodSec = Rate.DataPointPeriodSec;
            _elementStructure.Rate.SampleRateMs = Rate.SampleRateMs;
            _elementStructure.Rate.Flags = StructureConverters.UpdateBit(_elementStructure.Rate.Flags, 7, Rate.StatisticalDataEnabled);
            _elementStructure.Rate.Flags = StructureConverters.UpdateBit(_elementStructure.Rate.Flags, 6, Rate.RawSamplesEnabled);
            _elementStructure.Rate.Flags &= 0xC3; //1100 0011
            // The cleared field is four bits wide, so DataType values 0 to 15 fit in it.
            _elementStructure.Rate.Flags |= (byte)((byte)Rate.DataType << 2);
        }

        /// <summary>
        /// Builds a new SensorDescriptor from the packed sensor block. Height and bearing go
        /// through the hundredths/null decoding, the floats are widened to double with
        /// SingleToDoubleWithSigFigs, and the byte arrays are turned into strings.
        /// </summary>
        internal SensorDescriptor GetSensorDescriptor()
        {
            var sensor = new SensorDescriptor();
            sensor.Bearing = ConvertToNullableValue(_elementStructure.Descriptor.Sensor.Bearing);
            sensor.Height = ConvertToNullableValue(_elementStructure.Descriptor.Sensor.Height);
            sensor.Offset = _elementStructure.Descriptor.Sensor.Offset.SingleToDoubleWithSigFigs();
            sensor.Slope = _elementStructure.Descriptor.Sensor.Slope.SingleToDoubleWithSigFigs();
            sensor.Description = StructureConverters.BytesToString(_elementStructure.Descriptor.Sensor.Description);
            sensor.SerialNum = StructureConverters.BytesToString(_elementStructure.Descriptor.Sensor.SerialNum);

            return sensor;
        }

        /// <summary>
        /// Reverse of GetSensorDescriptor. The doubles are narrowed to float, so precision beyond
        /// single can be lost, and the text is converted using the 20 and 15 byte lengths that
        /// match SizeConst.
        /// </summary>
        internal void SetSensorDescriptorStructure()
        {
            _elementStructure.Descriptor.Sensor.Bearing = ConvertFromNullableValue(Descriptor.Sensor.Bearing);
            _elementStructure.Descriptor.Sensor.Height = ConvertFromNullableValue(Descriptor.Sensor.Height);
            _elementStructure.Descriptor.Sensor.Offset = (float)Descriptor.Sensor.Offset;
            _elementStructure.Descriptor.Sensor.Slope = (float)Descriptor.Sensor.Slope;
            _elementStructure.Descriptor.Sensor.Description = StructureConverters.StringToBytes(Descriptor.Sensor.Description, 20);
            _elementStructure.Descriptor.Sensor.SerialNum = StructureConverters.StringToBytes(Descriptor.Sensor.SerialNum, 15);
        }

        /// <summary>
        /// Builds a new SerialChannelDescriptor from the packed descriptor. It splits
        /// ControlAndDataType into its two nibbles and takes the sensor block from
        /// GetSensorDescriptor; UnusedByte is not read.
        /// </summary>
        internal SerialChannelDescriptor GetSerialChannelDescriptor()
        {
            var descriptor = new SerialChannelDescriptor();
            descriptor.Units = StructureConverters.BytesToString(_elementStructure.Descriptor.Units);
            descriptor.DeviceId = _elementStructure.Descriptor.DeviceId;
            descriptor.SlaveAddress = _elementStructure.Descriptor.SlaveAddress;
            descriptor.StartingRegister = _elementStructure.Descriptor.Register;
            descriptor.RegisterBytesToRead = _elementStructure.Descriptor.RegisterBytesToRead;
            descriptor.ModbusFunctionCode = _elementStructure.Descriptor.ModbusFunctionCode;
            descriptor.CommPort = (Rs485SerialPort)Conversion.BitPackToUInt(new[] { _elementStructure.Descriptor.DataOptions }, 0, 2, 1);
            descriptor.FunctionCode = _elementStructure.Descriptor.FunctionCode;
            descriptor.ControlCommand = _elementStructure.Descriptor.ControlCommand;
            descriptor.ControlInput1 = _elementStructure.Descriptor.ControlInput1;
            descriptor.ControlInput2 = _elementStructure.Descriptor.ControlInput2;
            descriptor.ControlInput3 = _elementStructure.Descriptor.ControlInput3;
            descriptor.ControlInput4 = _elementStructure.Descriptor.ControlInput4;
            descriptor.MathType = (ChannelMathType)_elementStructure.Descriptor.MathType;
            descriptor.ControlType = (ModbusControlType)HighBits(_elementStructure.Descriptor.ControlAndDataType);
            descriptor.DataType = (ModbusDataType)LowBits(_elementStructure.Descriptor.ControlAndDataType);
            descriptor.Sensor = GetSensorDescriptor();

            return descriptor;
        }

        /// <summary>
        /// Packs Descriptor into the structure, with the sensor block last via
        /// SetSensorDescriptorStructure. Of DataOptions only bit 5 is updated, turned on when
        /// CommPort is COM2 and off otherwise; its other bits keep their current value.
        /// </summary>
        internal void SetSerialChannelDescriptorStructure()
        {
            _elementStructure.Descriptor.Units = StructureConverters.StringToBytes(Descriptor.Units, 10);
            _elementStructure.Descriptor.DeviceId = Descriptor.DeviceId;
            _elementStructure.Descriptor.SlaveAddress = Descriptor.SlaveAddress;
            _elementStructure.Descriptor.Register = Descriptor.StartingRegister;
            _elementStructure.Descriptor.RegisterBytesToRead = Descriptor.RegisterBytesToRead;
            _elementStructure.Descriptor.ModbusFunctionCode = Descriptor.ModbusFunctionCode;
            _elementStructure.Descriptor.DataOptions = StructureConverters.UpdateBit(_elementStructure.Descriptor.DataOptions, 5, Descriptor.CommPort == Rs485SerialPort.COM2);
            _elementStructure.Descriptor.FunctionCode = Descriptor.FunctionCode;
            _elementStructure.Descriptor.ControlCommand = Descriptor.ControlCommand;
            _elementStructure.Descriptor.ControlInput1 = Descriptor.ControlInput1;
            _elementStructure.Descriptor.ControlInput2 = Descriptor.ControlInput2;
            _elementStructure.Descriptor.ControlInput3 = Descriptor.ControlInput3;
            _elementStructure.Descriptor.ControlInput4 = Descriptor.ControlInput4;
            _elementStructure.Descriptor.MathType = (byte)Descriptor.MathType;
            _elementStructure.Descriptor.ControlAndDataType = MakeControlAndDataTypeByte((byte)Descriptor.ControlType, (byte)Descriptor.DataType);
            SetSensorDescriptorStructure();
        }

        /// <summary>
        /// Puts control in the high nibble and data in the low one. Control 2 and data 5 give 0x25,
        /// which HighBits and LowBits split back into 2 and 5.
        /// </summary>
        private static byte MakeControlAndDataTypeByte(byte control, byte data)
        {
            return (byte)((control << 4) | data);
        }

        private byte HighBits(byte value)
        {
            return (byte)((value >> 4) & 0x0f);
        }

        private byte LowBits(byte value)
        {
            return (byte)(value & 0x0F);
        }

        /// <summary>
        /// Encodes an optional value as hundredths in a ushort, with ushort.MaxValue (65535)
        /// standing for null. Example: 12.5 becomes 1250. The cast truncates, so any fraction below
        /// a hundredth is dropped.
        /// </summary>
        protected static UInt16 ConvertFromNullableValue(double? val)
        {
            if (val.HasValue)
            {
                return (UInt16)(val * 100);
            }
            else
            {
                return UInt16.MaxValue;
            }
        }

        /// <summary>
        /// Inverse of ConvertFromNullableValue: 65535 decodes to null and 1250 to 12.5. A value of
        /// 655.35 would encode to 65535 and come back as null.
        /// </summary>
        protected static double? ConvertToNullableValue(UInt16 val)
        {
            if (val == UInt16.MaxValue)
            {
                return null;
            }
            else
            {
                return (double)val / 100;
            }
        }


        /// <summary>
        /// Example: a Channel of 27 is stored as 0, and a stored 11 reads back as 38.
        /// </summary>
        public Byte Channel
        {
            get
            {//channel is saved as byte + 1 + 26 (26 is for the analog channels and the +1 is to make channels 1 - 12)
                return (byte)(_elementStructure.Channel + 1 + 26);
            }
            set
            {
                _elementStructure.Channel = (byte)(value - 1 - 26);
            }
        }

        /// <summary>
        /// Gives direct access to the descriptor byte that the Get/Set descriptor methods skip.
        /// </summary>
        internal byte Unused
        {
            get
            {
                return _elementStructure.Descriptor.UnusedByte;
            }
            set
            {
                _elementStructure.Descriptor.UnusedByte = value;
            }
        }

        /// <summary>
        /// Records where the element starts and its expected length, then returns false if the
        /// buffer is too short; RawStart and RawLength are already set in that case. The sum is
        /// taken as long so a large start cannot overflow int. On success the structure is filled
        /// first, because GetChannelRates and GetSerialChannelDescriptor read from it to rebuild
        /// Rate and Descriptor.
        /// </summary>
        internal override bool FromBytes(byte[] bytes, IPackage pkg, int start)
        {
            RawStart = (uint)start;
            RawLength = (uint)DataPoint.ByteLength(DataPointType, pkg);

            if (start + (long)RawLength > bytes.Length)
                return false;

            // The element takes the package's timestamp, cut to whole seconds by the setter.
            TimeStamp = pkg.TimeStamp;
            var tmp = bytes.Skip(start).Take((int)RawLength).ToArray();
            _elementStructure = StructureConverters.BytesToStructure<DataPointStructure>(tmp);
            Rate = GetChannelRates();
            Descriptor = GetSerialChannelDescriptor();
            return true;
        }

        /// <summary>
        /// Rewrites the type byte and packs Rate and Descriptor into the structure before
        /// serializing, so edits to those objects reach the output. The structure keeps these
        /// packed values afterwards.
        /// </summary>
        public override byte[] ToBytes()
        {
            var elementClassAndType = new ElementClassAndTypeByte(RawFileReader.ElementClass.ExtendedElement, DATAPOINTTYPES.DailySerialChannel);

            _elementStructure.ElementClassAndDataPointType = elementClassAndType.ByteValue;
            SetChannelRatesStructure();
            SetSerialChannelDescriptorStructure();

            var bytes = StructureConverters.StructureToBytes(ElementStructure);
            // The checksum gets start index 2 and the last index, so it covers everything after
            // the two Crc bytes, and whatever Crc held before plays no part in it.
            var crcVal = BitConverter.GetBytes(CyclicRedundancyChecker.CalculateCrc(bytes, 2, bytes.Length - 1));
            // Byte 0 gets element 1 of the BitConverter output and byte 1 gets element 0. For a
            // 16-bit result on a little-endian machine, this stores the high byte first.
            bytes[0] = crcVal[1];
            bytes[1] = crcVal[0];
            return bytes;
        }

        /// <summary>
        /// Writes the unpacked Descriptor, Rate and Channel as nested elements. Numbers use the
        /// current culture's ToString, and a null height or bearing gives an empty tag value.
        /// </summary>
        public override string ToXML(int Indent)
        {
            StringBuilder bld = new StringBuilder();

            bld.Append(XMLSimple.XMLOpen("dailyserialchan", Indent));
            bld.Append(XMLSimple.XMLTag("t-dt", Indent + 1, TimeStamp.ToString("yyyy-MM-dd HH:mm:ss"))); //time stamp
            bld.Append(XMLSimple.XMLOpen("descriptor", Indent + 1));
            bld.Append(XMLSimple.XMLOpen("sensor", Indent + 2));
            bld.Append(XMLSimple.XMLTag("height", Indent + 3, Descriptor.Sensor.Height.ToString()));
            bld.Append(XMLSimple.XMLTag("bearing", Indent + 3, Descriptor.Sensor.Bearing.ToString()));
            bld.Append(XMLSimple.XMLTag("slope", Indent + 3, Descriptor.Sensor.Slope.ToString()));
            bld.Append(XMLSimple.XMLTag("offset", Indent + 3, Descriptor.Sensor.Offset.ToString()));
            bld.Append(XMLSimple.XMLTag("description", Indent + 3, Descriptor.Sensor.Description.ToString()));
            bld.Append(XMLSimple.XMLTag("serial", Indent + 3, Descriptor.Sensor.SerialNum.ToString()));
            bld.Append(XMLSimple.XMLClose("sensor", Indent + 2));
            bld.Append(XMLSimple.XMLTag("units", Indent + 2, Descriptor.Units.ToString()));
            bld.Append(XMLSimple.XMLTag("deviceDd", Indent + 2, Descriptor.DeviceId.ToString()));
            bld.Append(XMLSimple.XMLTag("slaveAddress", Indent + 2, Descriptor.SlaveAddress.ToString()));
            bld.Append(XMLSimple.XMLTag("startingRegister", Indent + 2, Descriptor.StartingRegister.ToString()));
            bld.Append(XMLSimple.XMLTag("registerBytes", Indent + 2, Descriptor.RegisterBytesToRead.ToString()));
            bld.Append(XMLSimple.XMLTag("modbusFunctionCode", Indent + 2, Descriptor.ModbusFunctionCode.ToString()));
            bld.Append(XMLSimple.XMLTag("functionCode", Indent + 2, Descriptor.FunctionCode.ToString()));
            bld.Append(XMLSimple.XMLTag("controlCommand", Indent + 2, Descriptor.ControlCommand.ToString()));
            bld.Append(XMLSimple.XMLTag("controlNutA", Indent + 2, Descriptor.ControlInput1.ToString()));
            bld.Append(XMLSimple.XMLTag("controlNutB", Indent + 2, Descriptor.ControlInput2.ToString()));
            bld.Append(XMLSimple.XMLTag("controlNutC", Indent + 2, Descriptor.ControlInput3.ToString()));
            bld.Append(XMLSimple.XMLTag("controlNutD", Indent + 2, Descriptor.ControlInput4.ToString()));
            bld.Append(XMLSimple.XMLTag("mathMode", Indent + 2, Descriptor.MathType.ToString()));
            bld.Append(XMLSimple.XMLTag("controlType", Indent + 2, Descriptor.ControlType.ToString()));
            bld.Append(XMLSimple.XMLTag("dataType", Indent + 2, Descriptor.DataType.ToString()));
            bld.Append(XMLSimple.XMLClose("descriptor", Indent + 1));
            bld.Append(XMLSimple.XMLOpen("rates", Indent + 1));
            bld.Append(XMLSimple.XMLTag("dpPeriodSeconds", Indent + 2, Rate.DataPointPeriodSec.ToString()));
            bld.Append(XMLSimple.XMLTag("sampleRateMilliseconds", Indent + 2, Rate.SampleRateMs.ToString()));
            bld.Append(XMLSimple.XMLTag("statisticalDataEnabled", Indent + 2, Rate.StatisticalDataEnabled.ToString()));
            bld.Append(XMLSimple.XMLTag("rawSamplesEnabled", Indent + 2, Rate.RawSamplesEnabled.ToString()));
            bld.Append(XMLSimple.XMLTag("dataType", Indent + 2, Rate.DataType.ToString()));
            bld.Append(XMLSimple.XMLClose("rates", Indent + 1));
            bld.Append(XMLSimple.XMLTag("aInChannel", Indent + 1, Channel.ToString()));
            bld.Append(XMLSimple.XMLClose("dailyserialchan", Indent));
            return bld.ToString();
        }

        /// <summary>
        /// Lists 28 names in the same order as the 28 values from ToColumnData. dataType appears
        /// twice, first for the Modbus data type and then for the rate data type.
        /// </summary>
        public override string ToColumnHeaders()
        {
            return "t-dt,sensorHeight,bearing,slope,offset,description,serial,units,deviceId,slaveAddress,startingRegister,registerBytes,modbusFunctionCode,functionCode,controlCommand,controlNutA,controlNutB,controlNutC,controlNutD,mathmode,ModbustControlType,dataType,dpPeriodSeconds,sampleRateMilliseconds,statisticalDataEnabled,rawSamplesEnabled,dataType,aInChannel";
        }

        /// <summary>
        /// Decimal values use the invariant culture. A null height or bearing leaves its field
        /// empty through ?., which keeps the column count at 28.
        /// </summary>
        public override string ToColumnData()
        {
            return TimeStamp.ToString("yyyy-MM-dd HH:mm:ss") + "," +//time stamp
            Descriptor.Sensor.Height?.ToString(CultureInfo.InvariantCulture) + "," + //height
            Descriptor.Sensor.Bearing?.ToString(CultureInfo.InvariantCulture) + "," + //bearing
            Descriptor.Sensor.Slope.ToString(CultureInfo.InvariantCulture) + "," + //slope
            Descriptor.Sensor.Offset.ToString(CultureInfo.InvariantCulture) + "," + //offset
            Descriptor.Sensor.Description + "," + //description
            Descriptor.Sensor.SerialNum + "," + //serial number
            Descriptor.Units + "," + //units
            Descriptor.DeviceId.ToString() + "," + //device id
            Descriptor.SlaveAddress.ToString() + "," + //slave Address
            Descriptor.StartingRegister.ToString() + "," + //starting Register
            Descriptor.RegisterBytesToRead.ToString() + "," +//Register Bytes
            Descriptor.ModbusFunctionCode.ToString() + "," + //modbus Function Code
            Descriptor.FunctionCode.ToString() + "," + //Read function
            Descriptor.ControlCommand.ToString() + "," +//Control Command
            Descriptor.ControlInput1.ToString() + "," + //Control Input 1
            Descriptor.ControlInput2.ToString() + "," + //Control Input 2
            Descriptor.ControlInput3.ToString() + "," + //Control Input 3
            Descriptor.ControlInput4.ToString() + "," + //Control Input 4
            Descriptor.MathType.ToString() + "," + //Math Type
            Descriptor.ControlType.ToString() + "," + //Modbus Control Type
            Descriptor.DataType.ToString() + "," + //Modbus DataType
            Rate.DataPointPeriodSec.ToString() + "," + //data period
            Rate.SampleRateMs.ToString() + "," + //sample rate
            Rate.StatisticalDataEnabled.ToString() + "," + //statistical data enabled
            Rate.RawSamplesEnabled.ToString() + "," + //raw samples enabled
            Rate.DataType.ToString() + "," + //data type
            Channel.ToString();//A In Channel
        }

    }
}
