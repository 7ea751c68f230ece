/*
 * Converts one daily analog channel settings record between its packed binary form and object
 * settings, and prints it as XML or as a comma-separated row. FromBytes copies the raw record into
 * the packed structure and then rebuilds the Rate and Desc objects from it. ToBytes works the
 * other way: it copies Rate and Desc back into the structure, serializes it, trims it when the
 * record is not extended and stamps a CRC at the front. Channel, ReferenceVoltage and MathType
 * read and write the structure directly, but Rate and Desc reach it only when ToBytes runs.
 * IsExtendedDailyChannel must be set before either conversion, because it decides whether the last
 * 18 bytes exist.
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
    /// Holds the packed record in _elementStructure, together with the friendlier Rate and Desc
    /// copies of it that callers edit.
    /// </summary>
    [Serializable]
    public class DailyAnalogChannel : DataPoint, IBaseElement<DailyAnalogChannel.DataPointStructure>
    {
        /// <summary>
        /// Holds analog channel settings
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        public struct DataPointStructure
        {
            /// <summary>
            /// The first two bytes hold the checksum. ToBytes computes the CRC from byte 2 onward,
            /// so this field is not part of its own checksum.
            /// </summary>
            public ushort Crc;
            /// <summary>
            /// ToBytes rebuilds this byte from the extended element class and DataPointType,
            /// whatever was read in.
            /// </summary>
            public byte ElementClassAndDataPointType;

            public ChannelDescriptorsStructure Desc;
            public ChannelRatesStructure Rate;
            /// <summary>
            /// Stored as a raw index; the Channel property adds 13 when reading it.
            /// </summary>
            public byte Channel;

            /// <summary>
            /// Together with the two bytes after it, this makes up the 18 trailing bytes (16 + 1 +
            /// 1) that only extended records carry. What the 16 bytes mean depends on MathType.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] SensorSpecificBytes;

            public byte UnusedByte;
            /// <summary>
            /// Packs the reference voltage in the high nibble and the math type in the low nibble.
            /// </summary>
            public byte VoltageAndMathType;


            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct SensorDescriptorStructure
            {
                /// <summary>
                /// Height and Bearing are stored in hundredths, and 0xFFFF stands for no value. See
                /// ConvertToNullableValue.
                /// </summary>
                public ushort Height;
                public ushort Bearing;
                public float Slope;
                public float Offset;

                /// <summary>
                /// Fixed-width text fields. Their sizes must match the lengths passed to
                /// StringToBytes in SetSensorDescriptorStructure.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
                public byte[] Description;
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
                public byte[] SerialNum;
            }

            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct ChannelDescriptorsStructure
            {
                public SensorDescriptorStructure Sensor;
                public byte SCMType;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
                public byte[] Units;
                /// <summary>
                /// Dead band in tenths: a stored 25 reads back as 2.5.
                /// </summary>
                public byte EastSide;
                public byte WestSide;
            }

            [Serializable]
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
            public struct ChannelRatesStructure
            {
                public ushort DataPointPeriodSec;
                public ushort SampleRateMs;
                /// <summary>
                /// Bit 7 is statistical data, bit 6 is raw samples, and bits 2 to 5 hold the data
                /// type.
                /// </summary>
                public byte Flags;
            }
        }

        private const string COMMA = ",";

        private DateTime _timeStamp;
        private DataPointStructure _elementStructure;

        public DailyAnalogChannel()
        {
            // The ByValArray fields get arrays of exactly their SizeConst length, so the structure
            // has a full buffer for each fixed text field.
            _elementStructure = new DataPointStructure
            {
                Desc = new DataPointStructure.ChannelDescriptorsStructure(),
                Rate = new DataPointStructure.ChannelRatesStructure(),
            };

            Rate = new ChannelRates();
            Desc = new AnalogChannelDescriptor();
            _elementStructure.Desc = new DataPointStructure.ChannelDescriptorsStructure() { Units = new byte[10] };
            _elementStructure.Desc.Sensor = new DataPointStructure.SensorDescriptorStructure() { Description = new byte[20], SerialNum = new byte[15] };
        }

        public override DateTime TimeStamp
        {
            get { return _timeStamp; }
            // Drops the sub-second part, so 12:00:00.750 is stored as 12:00:00.
            set { _timeStamp = new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second); }
        }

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

        #region Structure converters

        /// <summary>
        /// Decodes the Flags byte. Flags 0xCC gives statistical = true (bit 7), raw = true (bit 6),
        /// and data type 3 from bits 2 to 5.
        /// </summary>
        internal ChannelRates GetChannelRates()
        {
            var chartRates = new ChannelRates();
            chartRates.DataPointPeriodSec = _elementStructure.Rate.DataPointPeriodSec;
            chartRates.SampleRateMs = _elementStructure.Rate.SampleRateMs;
            chartRates.StatisticalDataEnabled = _elementStructure.Rate.Flags.IsBitSet(7);
            chartRates.RawSamplesEnabled = _elementStructure.Rate.Flags.IsBitSet(6);
            chartRates.DataType = (SVDataType)(byte)Conversion.BitPackToUInt(new[] { _elementStructure.Rate.Flags }, 0, 2, 4);

            return chartRates;
        }

        internal void SetChannelRatesStructure()
        {
            _elementStructure.Rate.DataPointPeriodSec = Rate.DataPointPeriodSec;
            _elementStructure.Rate.SampleRateMs = Rate.SampleRateMs;
            _elementStructure.Rate.Flags = _elementStructure.Rate.Flags.UpdateBit(7, Rate.StatisticalDataEnabled);
            _elementStructure.Rate.Flags = _elementStructure.Rate.Flags.UpdateBit(6, Rate.RawSamplesEnabled);
            // 0xC3 is 11000011, which keeps bits 7, 6, 1 and 0. This order matters: OR-ing the new
            // type without clearing first would mix in bits from the old type.
            _elementStructure.Rate.Flags &= 0xC3; // This unsets the bits that will be overwritten with the data type
            // Data type 3 shifted left by 2 gives 0x0C, so with both flags set the byte becomes
            // 0xCC.
            _elementStructure.Rate.Flags |= (byte)(((byte)Rate.DataType) << 2);
        }

        /// <summary>
        /// Height and Bearing become null when they hold the 0xFFFF sentinel. Slope and Offset are
        /// widened from float through SingleToDoubleWithSigFigs.
        /// </summary>
        internal SensorDescriptor GetSensorDescriptor()
        {
            return new SensorDescriptor
            {
                Bearing = ConvertToNullableValue(_elementStructure.Desc.Sensor.Bearing),
                Height = ConvertToNullableValue(_elementStructure.Desc.Sensor.Height),
                Offset = Conversion.SingleToDoubleWithSigFigs(_elementStructure.Desc.Sensor.Offset),
                Slope = Conversion.SingleToDoubleWithSigFigs(_elementStructure.Desc.Sensor.Slope),
                Description = _elementStructure.Desc.Sensor.Description.BytesToString(),
                SerialNum = _elementStructure.Desc.Sensor.SerialNum.BytesToString()
            };
        }

        /// <summary>
        /// The double-to-float casts can lose precision. Text fields are fitted to 20 and 15 bytes
        /// so they match the marshaled sizes.
        /// </summary>
        internal void SetSensorDescriptorStructure()
        {
            _elementStructure.Desc.Sensor.Bearing = ConvertFromNullableValue(Desc.Sensor.Bearing);
            _elementStructure.Desc.Sensor.Height = ConvertFromNullableValue(Desc.Sensor.Height);
            _elementStructure.Desc.Sensor.Offset = (float)Desc.Sensor.Offset;
            _elementStructure.Desc.Sensor.Slope = (float)Desc.Sensor.Slope;
            _elementStructure.Desc.Sensor.Description = Desc.Sensor.Description.StringToBytes(20);
            _elementStructure.Desc.Sensor.SerialNum = Desc.Sensor.SerialNum.StringToBytes(15);
        }

        /// <summary>
        /// Dead bands are divided by 10, so the stored byte 25 becomes 2.5.
        /// </summary>
        internal AnalogChannelDescriptor GetAnalogChannelDescriptor()
        {
            return new AnalogChannelDescriptor
            {
                SCMType = (SVSCMTYPE)_elementStructure.Desc.SCMType,
                Units = _elementStructure.Desc.Units.BytesToString(),
                DeadBandEastSide = _elementStructure.Desc.EastSide / 10d,
                DeadBandWestSide = _elementStructure.Desc.WestSide / 10d,
                Sensor = GetSensorDescriptor()
            };
        }

        /// <summary>
        /// Dead bands are multiplied by 10 and truncated to a byte: 2.57 becomes 25. This method
        /// also writes the sensor block, so ToBytes needs only this call for Desc.
        /// </summary>
        internal void SetAnalogChannelDescriptorStructure()
        {
            _elementStructure.Desc.SCMType = (byte)Desc.SCMType;
            _elementStructure.Desc.Units = Desc.Units.StringToBytes(10);
            _elementStructure.Desc.EastSide = (byte)(Desc.DeadBandEastSide * 10);
            _elementStructure.Desc.WestSide = (byte)(Desc.DeadBandWestSide * 10);

            SetSensorDescriptorStructure();
        }

        protected static ushort ConvertFromNullableValue(double? val)
        {
            // Null becomes the 0xFFFF sentinel. Otherwise the value is scaled by 100 and
            // truncated, so 12.345 is stored as 1234.
            return val.HasValue ? (ushort)(val * 100) : (ushort)0xFFFF;
        }

        protected static double? ConvertToNullableValue(ushort val)
        {
            // 0xFFFF maps back to null; 1234 reads as 12.34.
            return (double)val == 0xFFFF ? null as double? : (val) / 100d;
        }

        #endregion Structure converters

        public ChannelRates Rate { get; set; }
        public AnalogChannelDescriptor Desc { get; set; }
        
        public byte Channel
        {
            // Adds 13 to the stored index, so stored 2 reads as channel 15. The setter subtracts
            // the same 13.
            get { return (byte)(_elementStructure.Channel + 1 + 12); }
            set { _elementStructure.Channel = (byte)(value - 1 - 12); }
        }

        internal byte Unused
        {
            get { return _elementStructure.UnusedByte; }
            set { _elementStructure.UnusedByte = value; }
        }

        public ChannelReferenceVoltage ReferenceVoltage
        {
            // Reads the high nibble. The setter keeps the current math-type nibble, so the two
            // properties can be set in either order.
            get { return (ChannelReferenceVoltage)GetSensor(_elementStructure.VoltageAndMathType); }
            set { _elementStructure.VoltageAndMathType = MakeMathAndReference((byte)value, GetMath(_elementStructure.VoltageAndMathType)); }
        }


        public ChannelMathType MathType
        {
            get { return (ChannelMathType)GetMath(_elementStructure.VoltageAndMathType); }
            // With reference 2 and math type 5, the byte is 0x25. Setting MathType keeps the
            // reference nibble.
            set { _elementStructure.VoltageAndMathType = MakeMathAndReference(GetSensor(_elementStructure.VoltageAndMathType), (byte)value); }
        }

        /// <summary>
        /// Filled only for extended Wind channels. The thermistor coefficients below are filled
        /// only for extended Temperature channels.
        /// </summary>
        public double VaneMountingAngle { get; set; }

        public float ThermistorA { get; set; }
        public float ThermistorB { get; set; }
        public float ThermistorC { get; set; }

        public bool IsExtendedDailyChannel { get; set; }

        /// <summary>
        /// On success, this replaces the structure, Rate, Desc and TimeStamp. It returns false,
        /// with only RawStart and RawLength updated, when the record would run past the end of the
        /// buffer.
        /// </summary>
        internal override bool FromBytes(byte[] bytes, IPackage pkg, int Start)
        {
            RawStart = (uint)Start;
            // Extended records are 18 bytes longer than the base length for this data point type.
            RawLength = (uint)(IsExtendedDailyChannel ? DataPoint.ByteLength(DataPointType, pkg) + 18 : DataPoint.ByteLength(DataPointType, pkg));

            if((Start + RawLength) > bytes.Length)
                return false;

            // The timestamp comes from the enclosing package, not from the record bytes.
            TimeStamp = pkg.TimeStamp;

            var rawBytes = bytes.Skip(Start).Take((int)RawLength).ToArray();

            if(!IsExtendedDailyChannel)
                Array.Resize(ref rawBytes, DataPoint.ByteLength(DataPointType, pkg) + 18);

            _elementStructure = rawBytes.BytesToStructure<DataPointStructure>();

            // Rate and Desc are rebuilt only here. Later edits to them reach the bytes only
            // through ToBytes.
            Rate = GetChannelRates();
            Desc = GetAnalogChannelDescriptor();

            if (IsExtendedDailyChannel)
            {
                // The sensor-specific bytes are decoded according to MathType. Any other math type
                // leaves the vane angle and thermistor values unchanged.
                switch (MathType)
                {
                    case ChannelMathType.Wind:
                    {
                        var vsd = new VaneSpecificData();
                        vsd.FromBytes(_elementStructure.SensorSpecificBytes);
                        VaneMountingAngle = vsd.VaneMountingAngle;
                    }
                        break;
                    case ChannelMathType.Temperature:
                        var tsd = new ThermistorSpecificData();
                        tsd.FromBytes(_elementStructure.SensorSpecificBytes);

                        ThermistorA = tsd.ThermistorA;
                        ThermistorB = tsd.ThermistorB;
                        ThermistorC = tsd.ThermistorC;
                        break;
                }
            }
            return true;
        }

        public override byte[] ToBytes()
        {
            // The header byte is set before serializing, so it falls inside the CRC range.
            _elementStructure.ElementClassAndDataPointType = new ElementClassAndTypeByte(RawFileReader.ElementClass.ExtendedElement, (byte)DataPointType).ByteValue;
            
            // The object-side settings must be copied into the structure before StructureToBytes,
            // or stale values from the last read would be written.
            SetChannelRatesStructure();
            SetAnalogChannelDescriptorStructure();

            // For extended Wind and Temperature channels, the 16 sensor bytes are rebuilt. Other
            // math types keep whatever the structure already holds.
            if (IsExtendedDailyChannel)
            {
                switch (MathType)
                {
                    case ChannelMathType.Wind:
                    {
                        var vsd = new VaneSpecificData();
                        vsd.VaneMountingAngle = VaneMountingAngle;

                        _elementStructure.SensorSpecificBytes = vsd.ToBytes();
                    }
                        break;
                    case ChannelMathType.Temperature:
                    {
                        var tsd = new ThermistorSpecificData();
                        tsd.ThermistorA = ThermistorA;
                        tsd.ThermistorB = ThermistorB;
                        tsd.ThermistorC = ThermistorC;

                        _elementStructure.SensorSpecificBytes = tsd.ToBytes();
                    }
                        break;
                }
            }
            var bytes = _elementStructure.StructureToBytes();
            if(!IsExtendedDailyChannel)
                Array.Resize(ref bytes, bytes.Length - 18);

            // The CRC covers everything after the two CRC bytes. That is why it must run after
            // trimming and after every other field is set.
            var crc = CyclicRedundancyChecker.CalculateCrc(bytes, 2, bytes.Length - 1);
            var crcBytes = BitConverter.GetBytes(crc);
            // The first two bytes of BitConverter's output are written swapped. On a little-endian
            // host, that puts the high byte of the CRC first.
            bytes[0] = crcBytes[1];
            bytes[0 + 1] = crcBytes[0];

            return bytes;
        }

        /// <summary>
        /// Builds nested Channel, Desc, Sensor, DeadBand and Rate elements at increasing indents.
        /// Numbers use the current culture's format here, unlike ToColumnData.
        /// </summary>
        public override string ToXML(int Indent)
        {
            var sb = new StringBuilder();

            sb.Append(XMLSimple.XMLOpen("Channel", Indent));
            sb.Append(XMLSimple.XMLTag("TimeStamp", Indent + 1, TimeStamp.ToString("MM/dd/yyyy HH:mm:ss")));
            sb.Append(XMLSimple.XMLOpen("Desc", Indent + 1));
            sb.Append(XMLSimple.XMLOpen("Sensor", Indent + 2));
            // A null Height or Bearing produces an empty tag value.
            sb.Append(XMLSimple.XMLTag("Height", Indent + 3, Desc.Sensor.Height.ToString()));
            sb.Append(XMLSimple.XMLTag("Bearing", Indent + 3, Desc.Sensor.Bearing.ToString()));
            sb.Append(XMLSimple.XMLTag("Slope", Indent + 3, Desc.Sensor.Slope.ToString()));
            sb.Append(XMLSimple.XMLTag("Offset", Indent + 3, Desc.Sensor.Offset.ToString()));
            sb.Append(XMLSimple.XMLTag("Description", Indent + 3, Desc.Sensor.Description));
            sb.Append(XMLSimple.XMLTag("SerialNum", Indent + 3, Desc.Sensor.SerialNum));
            sb.Append(XMLSimple.XMLClose("Sensor", Indent + 2));
            sb.Append(XMLSimple.XMLTag("SCMType", Indent + 2, Desc.SCMType.ToString()));
            sb.Append(XMLSimple.XMLTag("Units", Indent + 2, Desc.Units));
            sb.Append(XMLSimple.XMLOpen("DeadBand", Indent + 2));
            sb.Append(XMLSimple.XMLTag("EastSide", Indent + 3, Desc.DeadBandEastSide.ToString()));
            sb.Append(XMLSimple.XMLTag("WestSide", Indent + 3, Desc.DeadBandWestSide.ToString()));
            sb.Append(XMLSimple.XMLClose("DeadBand", Indent + 2));
            sb.Append(XMLSimple.XMLClose("Desc", Indent + 1));

            sb.Append(XMLSimple.XMLOpen("Rate", Indent + 1));
            sb.Append(XMLSimple.XMLTag("DataPointPeriodSec", Indent + 2, Rate.DataPointPeriodSec.ToString()));
            sb.Append(XMLSimple.XMLTag("SampleRateMs", Indent + 2, Rate.SampleRateMs.ToString()));
            sb.Append(XMLSimple.XMLTag("StatisticalDataEnabled", Indent + 2, Rate.StatisticalDataEnabled.ToString()));
            sb.Append(XMLSimple.XMLTag("RawSamplesEnabled", Indent + 2, Rate.RawSamplesEnabled.ToString()));
            sb.Append(XMLSimple.XMLTag("DataType", Indent + 2, Rate.DataType.ToString()));
            sb.Append(XMLSimple.XMLClose("Rate", Indent + 1));

            sb.Append(XMLSimple.XMLTag("Channel", Indent + 1, Channel.ToString()));
            sb.Append(XMLSimple.XMLClose("Channel", Indent));

            return sb.ToString();
        }

        /// <summary>
        /// The column order must stay in step with ToColumnData.
        /// </summary>
        public override string ToColumnHeaders()
        {
            return "TimeStamp,Sensor Height,Sensor Bearing,Sensor Slope,Sensor Offset,Sensor Description,Sensor Serial Number,SCM Type,Units,DeadBand East Side,DeadBand West Side,DataPoint Period Sec,Sample Rate Ms,Statistical Data Enabled,Raw Samples Enabled,Data Type,Channel";
        }

        public override string ToColumnData()
        {
            // Numbers use the invariant culture, so decimals always print with a period. A null
            // Height or Bearing leaves an empty field between commas.
            return TimeStamp.ToString("MM/dd/yyyy HH:mm:ss") + COMMA + Desc.Sensor.Height?.ToString(CultureInfo.InvariantCulture) 
                + COMMA + Desc.Sensor.Bearing?.ToString(CultureInfo.InvariantCulture) 
                + COMMA + Desc.Sensor.Slope.ToString(CultureInfo.InvariantCulture) 
                + COMMA + Desc.Sensor.Offset.ToString(CultureInfo.InvariantCulture) 
                + COMMA + Desc.Sensor.Description
                + COMMA + Desc.Sensor.SerialNum
                + COMMA + Desc.SCMType 
                + COMMA + Desc.Units 
                + COMMA + Desc.DeadBandEastSide.ToString(CultureInfo.InvariantCulture)
                + COMMA + Desc.DeadBandWestSide.ToString(CultureInfo.InvariantCulture) 
                + COMMA + Rate.DataPointPeriodSec 
                + COMMA + Rate.SampleRateMs
                + COMMA + Rate.StatisticalDataEnabled
                + COMMA + Rate.RawSamplesEnabled
                + COMMA + Rate.DataType 
                + COMMA + Channel;
        }

        #region Structure related methods

        //The Reference Voltage and Math types are stored as one byte
        //using the MSB 4 bits for the Ref Voltage and the LSB 4 bits for Math type

        private static byte MakeMathAndReference(byte Ref, byte Math)
        {
            return (byte)((Ref << 4) | Math);
        }

        private byte GetSensor(byte Val)
        {
            return (byte)((Val >> 4) & 0x0F);
        }

        private byte GetMath(byte Val)
        {
            return (byte)((Val) & 0x0F);
        }

        /// <summary>
        /// Reads the vane angle in hundredths from bytes 0 and 1, and three thermistor floats from
        /// offsets 0, 4 and 8.
        /// </summary>
        private void FillSensorSpecificStructure(ChannelMathType sensor, byte[] bytes)
        {
            switch (sensor)
            {
                case ChannelMathType.Wind:
                    VaneMountingAngle = Conversion.TwoByteToUShort(bytes, 0) / 100d;
                    break;
                case ChannelMathType.Temperature:
                    ThermistorA = Conversion.FourByteToSingle(bytes, 0);
                    ThermistorB = Conversion.FourByteToSingle(bytes, 4);
                    ThermistorC = Conversion.FourByteToSingle(bytes, 8);
                    break;
            }
        }

        #endregion Structure related methods

        /// <summary>
        /// Fixed to DailySVAnalogChannel. It feeds both ByteLength in FromBytes and the class/type
        /// byte written by ToBytes.
        /// </summary>
        public override DataPoint.DATAPOINTTYPES DataPointType
        {
            get { return DataPoint.DATAPOINTTYPES.DailySVAnalogChannel; }
        }
    }
}
